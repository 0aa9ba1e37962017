/*
 * Drives a Unity wheeled car from one of four control sources and copies its state into a
 * simulated vehicle each frame. Start collects the child WheelColliders, optionally attaches
 * copies of wheelShape, and creates SimVehicle and SimControl for vehicleIndex. Update fills
 * simVehicle's ins data and VehicleInfo from the transform and the current controls, and handles a
 * change of operatingType. It then sets Steer, Accel and Brake from the keyboard, from SimControl
 * or from received LCM data; while recording, it leaves them unchanged. Next, the gear decides the
 * torque sign or forces full braking, and the results are applied to the wheels. OnApplicationQuit
 * stops and closes both simulation objects.
 */
using System;
using UnityEngine;
using Obmelor;
using Obmelor.Map;
using Obmelor.Obu;
using Obmelor.Sim;
using Obmelor.Localisation;

/// <summary>
/// Decides which wheels get motor torque in Update: rear wheels (local z below 0), front wheels (z
/// at or above 0), or both.
/// </summary>
[Serializable]

public enum DriveType
{
    RearWheelDrive,
    FrontWheelDrive,
    AllWheelDrive
}

/// <summary>
/// Expects a Rigidbody on this object and at least one WheelCollider among its children, because
/// Update indexes m_Wheels[0] every frame.
/// </summary>
public class WheelDrive : MonoBehaviour
{
    [Tooltip("If you need the visual wheels to be attached automatically, drag the wheel shape here.")]
    public GameObject wheelShape;
    [Tooltip("The vehicle's drive type: rear-wheels drive, front-wheels drive or all-wheels drive.")]
    public DriveType driveType;
    /// <summary>
    /// Filled once in Start and walked every frame in Update; an empty array makes the m_Wheels[0]
    /// access fail.
    /// </summary>
    private WheelCollider[] m_Wheels;

    // 根据 obu 数据驱动模型和物理
    [Tooltip("Maximum steering angle of the wheels")]
    public float maxAngle = 30f;
    [Tooltip("Maximum torque applied to the driving wheels")]
    public float maxTorque = 300f;
    [Tooltip("Maximum brake torque applied to the driving wheels")]
    public float brakeTorque = 30000f;
    [Tooltip("The vehicle's speed when the physics engine can use different amount of sub-steps (in m/s).")]
    public float criticalSpeed = 5f;
    [Tooltip("Simulation sub-steps when the speed is above critical.")]
    public int stepsBelow = 5;
    [Tooltip("Simulation sub-steps when the speed is below critical.")]
    public int stepsAbove = 1;
    /// <summary>
    /// The same index is passed to Platoon.LcmUrl, SimVehicle and SimControl.
    /// </summary>
    [Range(1, 79)]
    [Tooltip("车辆编号")]
    public int vehicleIndex = 1;

    [Tooltip("录取车辆轨迹")]
    public bool RecordPath = false;
    /// <summary>
    /// Created on each switch into MapRecording; Update uses it in that mode and when leaving it,
    /// and OnApplicationQuit releases it.
    /// </summary>
    MapRecorder mapRecorder;
    /// <summary>
    /// Taken from simControl.postureControl.currentLocation in Start; Update sets its X, Y and Yaw
    /// from the transform and derives its latitude and longitude.
    /// </summary>
    SimpleLocation location;
    /// <summary>
    /// Degrees given to the front wheels; VehicleInfo reports it times 15, and LCM input is divided
    /// by 15.
    /// </summary>
    [Range(-30, 30)]
    [Tooltip("当前方向盘值")]
    public double Steer = 0;

    /// <summary>
    /// Torque magnitude; the gear decides its sign when it is applied.
    /// </summary>
    [Tooltip("当前油门值")]
    public double Accel = 0;

    /// <summary>
    /// Applied only to rear wheels; gear P overwrites it with brakeTorque.
    /// </summary>
    [Tooltip("当前刹车值")]
    public double Brake = 0;

    /// <summary>
    /// Display value equal to the rigidbody speed times 3.6, so 10 gives 36; the unscaled speed
    /// goes to simVehicle.
    /// </summary>
    [Tooltip("当前车速")]
    public double Speed = 0;

    /// <summary>
    /// Replaced in Start by GetComponent, so any Inspector value is discarded.
    /// </summary>
    [Tooltip("车辆运动模型")]
    public Rigidbody rigidbody;

    /// <summary>
    /// Optional; in Unity mode, Update moves it to aimLocation at height 0.
    /// </summary>
    [Tooltip("预瞄点")]
    public GameObject targetObject;

    [Tooltip("匹配点")]
    public GameObject matchObject;

    /// <summary>
    /// Defaults to P, so in Hand mode the car stays braked until throttle switches it to D.
    /// </summary>
    [Tooltip("当前档位")]
    public GearType gearType;

    [Tooltip("控制源")]
    public OperatingType operatingType = OperatingType.Hand;
    /// <summary>
    /// The last mode Update acted on; it starts as Hand, so a Unity or MapRecording choice made
    /// before play is set up on the first frame.
    /// </summary>
    private OperatingType tempType = OperatingType.Hand;

    /// <summary>
    /// Set from Platoon.LcmUrl(vehicleIndex) in OnEnable and again in Start.
    /// </summary>
    public string obuUrl;

    /// <summary>
    /// Read only in Start, so changing it later has no effect.
    /// </summary>
    [Tooltip("读取本地地图")]
    public bool readLocalMap = false;

    private SimVehicle simVehicle;
    private SimControl simControl;

    // Find all the WheelColliders down in the hierarchy.
    void Start()
    {
        obuUrl = Platoon.LcmUrl(vehicleIndex);
        rigidbody = GetComponent<Rigidbody>();

        m_Wheels = GetComponentsInChildren<WheelCollider>();

        for (int i = 0; i < m_Wheels.Length; ++i)
        {
            var wheel = m_Wheels[i];

            // Create wheel shapes only when needed.
            if (wheelShape != null)
            {
                // The copy becomes a child of the wheel; Update later positions it through
                // GetChild(0).
                var ws = GameObject.Instantiate(wheelShape);
                ws.transform.parent = wheel.transform;
            }
        }

        // SimVehicle is started here, but SimControl.Init runs only when Update switches into
        // Unity mode.
        simVehicle = new SimVehicle(vehicleIndex);
        simVehicle.Start();

        simControl = new SimControl(vehicleIndex);

        // Must follow the SimControl construction, because Update writes to location from the
        // first frame.
        location = simControl.postureControl.currentLocation;

        if (readLocalMap)
        {
            simControl.mapMatcher.ReadMap();
        }

    }
    void OnEnable()
    {
        obuUrl = Platoon.LcmUrl(vehicleIndex);
    }
    void OnDisable()
    {

    }
    /// <summary>
    /// Each object is stopped before it is closed, then released.
    /// </summary>
    void OnApplicationQuit()
    {
        if (simVehicle != null)
        {
            simVehicle.Stop();
            simVehicle.Close();
            simVehicle = null;
        }

        if (simControl != null)
        {
            simControl.Stop();
            simControl.Close();
            simControl = null;
        }

        mapRecorder = null;
    }

    void Update()
    {
        // While G is held, the car is put back at a fixed pose every frame.
        if (Input.GetKey(KeyCode.G))
        {
            transform.position = new Vector3(9.200014f, -4.5f, -8.800428f);
            transform.rotation = Quaternion.Euler(new Vector3(0, -30.918f, 0));
        }

        double speed = U3dUtility.GetSpeed(rigidbody);

        Speed = speed * 3.6;

        double yaw = U3dUtility.GetYaw(transform);
        double yawSpeed = U3dUtility.GetYawSpeed(yaw);

        // Unity's ground plane is x-z, so world z becomes the planar Y.
        location.X = transform.position.x;
        location.Y = transform.position.z;
        location.Yaw = yaw;
        // Must follow the X and Y writes so that latitude and longitude match this frame.
        location.CalcLatLon();

        simVehicle.ins.data.lat = location.Lat;
        simVehicle.ins.data.lon = location.Lon;
        simVehicle.ins.data.heading = location.Yaw;
        simVehicle.ins.data.longitudinal_speed = speed;
        simVehicle.ins.data.heading_speed = yawSpeed;

        // Steer goes out times 15, so 30 becomes 450; this is the inverse of the LCM input
        // scaling.
        simVehicle.VehicleInfo.chassis_error = 0;
        simVehicle.VehicleInfo.steer_angle = Steer * 15;
        simVehicle.VehicleInfo.accel_value = Accel;
        simVehicle.VehicleInfo.brake_value = Brake;
        simVehicle.VehicleInfo.vehicle_speed = speed;//雷达指示表速用
        simVehicle.VehicleInfo.gear_level = (byte)gearType;

        // On a mode change, the old mode is torn down first (only MapRecording needs it), then
        // tempType is updated so the change is handled once, then the new mode is set up.
        if (tempType != operatingType)
        {
            switch (tempType)
            {
                case OperatingType.Hand:
                    {
                        break;
                    }
                case OperatingType.Unity:
                    {
                        break;
                    }
                case OperatingType.LCM:
                    {
                        break;
                    }
                case OperatingType.MapRecording:
                    {
                        mapRecorder.StopRecord();
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            tempType = operatingType;

            switch (operatingType)
            {
                case OperatingType.Hand:
                    {
                        break;
                    }
                case OperatingType.Unity:
                    {
                        simControl.Init();
                        break;
                    }
                case OperatingType.LCM:
                    {
                        break;
                    }
                case OperatingType.MapRecording:
                    {
                        // Each entry creates a fresh recorder and replaces any earlier one.
                        mapRecorder = new MapRecorder();
                        mapRecorder.StartRecord();
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        switch (operatingType)
        {
            case OperatingType.Hand:
                {
                    // Axis values from -1 to 1 scale to ±maxAngle and ±maxTorque; any nonzero
                    // throttle selects D, so reverse input gives negative torque in D rather than
                    // gear R.
                    Steer = maxAngle * Input.GetAxis("Horizontal");
                    Accel = maxTorque * Input.GetAxis("Vertical");

                    if (Accel != 0)
                    {
                        gearType = GearType.D;
                    }

                    // Holding X applies the full brakeTorque, and releasing it clears Brake.
                    Brake = Input.GetKey(KeyCode.X) ? brakeTorque : 0f;

                    Debug.Log($"{yaw},{yawSpeed},{Time.deltaTime}");
                    break;
                }
            case OperatingType.Unity:
                {
                    if (simControl != null)
                    {
                        // CalcMotion takes this frame's speed; the gear, wheel angle, accel and
                        // brake are then read back from its posture and motion parts.
                        simControl.CalcMotion(speed);

                        gearType = simControl.postureControl.currentGear;
                        Steer = simControl.postureControl.WheelAngle;
                        Accel = simControl.motionControl.AccelValue;
                        Brake = simControl.motionControl.BrakeValue;

                        if (matchObject)
                        {
                            // Planar Y maps back to world z, reversing the location mapping above.
                            matchObject.transform.position = new Vector3((float)simControl.postureControl.matchLocation.X, 0, (float)simControl.postureControl.matchLocation.Y);
                        }

                        if (targetObject)
                        {
                            targetObject.transform.position = new Vector3((float)simControl.postureControl.aimLocation.X, 0, (float)simControl.postureControl.aimLocation.Y);
                        }

                        Debug.Log($"{simControl.postureControl.SpeedTarget},{simControl.postureControl.SpeedLimit}");
                    }

                    break;
                }
            case OperatingType.LCM:
                {
                    // Codes outside 0 to 3 leave gearType unchanged.
                    switch (simVehicle.data.gear_level)
                    {
                        case 0://P
                            gearType = GearType.P;
                            break;
                        case 1://R
                            gearType = GearType.R;
                            break;
                        case 2:
                            gearType = GearType.N;
                            break;//N
                        case 3://D
                            gearType = GearType.D;
                            break;
                    }

                    // For example, steer_angle 600 gives 40, which is clamped to maxAngle, 30. The
                    // ±30 range matches the Steer slider.
                    Steer = simVehicle.data.steer_angle / 15;

                    Steer = Steer > maxAngle ? maxAngle : Steer;
                    Steer = Steer < -maxAngle ? -maxAngle : Steer;

                    // The received accel_value is scaled by 8, so 25 gives a torque of 200.
                    Accel = simVehicle.data.accel_value * 8;

                    // Only a negative brake_value brakes: its magnitude times brakeTorque, divided
                    // by 15, times 0.1. With the default 30000, -15 gives 3000; zero or a positive
                    // value gives 0.
                    Brake = simVehicle.data.brake_value < 0 ? Math.Abs(simVehicle.data.brake_value) * brakeTorque / 15 * 0.1 : 0;

                    Debug.Log($"{simVehicle.ins.data.lat},{simVehicle.ins.data.lon},{simVehicle.ins.data.heading},{Speed}");
                    break;
                }
            case OperatingType.MapRecording:
                {
                    // Only the recorder's data is filled here; Steer, Accel and Brake keep their
                    // last values.
                    mapRecorder.data.lat = location.lat;
                    mapRecorder.data.lon = location.lon;
                    mapRecorder.data.heading = location.h;
                    mapRecorder.data.longitudinal_speed = speed;
                    break;
                }
            default:
                {
                    break;
                }
        }

        // Runs every frame on the first wheel to set the sub-step counts below and above
        // criticalSpeed.
        m_Wheels[0].ConfigureVehicleSubsteps(criticalSpeed, stepsBelow, stepsAbove);

        float _angle = 0;
        float _torque = 0;
        float _brake = 0;

        _angle = (float)Steer;

        // P writes brakeTorque into the Brake field itself, so next frame's VehicleInfo reports
        // it; N leaves the torque at 0; R negates Accel so positive throttle drives backwards.
        switch (gearType)
        {
            case GearType.P:
                Brake = brakeTorque;
                break;
            case GearType.N:
                break;
            case GearType.R:
                _torque = -(float)Accel;
                break;
            case GearType.D:
                _torque = (float)Accel;
                break;
            default:
                break;
        }

        _brake = (float)Brake;

        // Update visual wheels if any.
        foreach (WheelCollider wheel in m_Wheels)
        {
            // A wheel with z above 0 steers and one with z below 0 brakes; a wheel at exactly 0
            // does neither, but can still get front-drive torque.
            if (wheel.transform.localPosition.z > 0)
            {
                wheel.steerAngle = _angle;
            }

            if (wheel.transform.localPosition.z < 0)
            {
                wheel.brakeTorque = _brake;
            }

            if (wheel.transform.localPosition.z < 0 && driveType != DriveType.FrontWheelDrive)
            {
                wheel.motorTorque = _torque;
            }

            if (wheel.transform.localPosition.z >= 0 && driveType != DriveType.RearWheelDrive)
            {
                wheel.motorTorque = _torque;
            }

            // The visual wheel is taken as the collider's first child and given the collider's
            // world pose.
            if (wheelShape)
            {
                Quaternion quat;
                Vector3 position;
                wheel.GetWorldPose(out position, out quat);

                var shapeTransform = wheel.transform.GetChild(0);
                shapeTransform.position = position;
                shapeTransform.rotation = quat;
            }
        }
    }
}
