// The host example: it does the Unity engine's part for WheelDrive on the Unity stand-in, and no
// more. It builds the car, calls Start, Update at 50 frames a second in real time, and
// OnApplicationQuit, and stands in for Unity's physics with one kinematic step a frame.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;
using Obmelor.Sim;

public class UnityHost
{
    public GameObject car;
    public WheelDrive drive;
    public double speed;
    public int frame;

    private Stopwatch clock = new Stopwatch();

    /// <summary>
    /// Arguments: the vehicle index, readLocalMap, then the steps in order, each
    /// Mode:frames[:horizontal:vertical[:key...]], for example Hand:100:0.3:0.5 MapRecording:1500
    /// Hand:50:0:0:X.
    /// </summary>
    public static void Main(string[] args)
    {
        UnityHost host = new UnityHost(int.Parse(args[0]), bool.Parse(args[1]));
        for (int i = 2; i < args.Length; i++)
        {
            host.Run(args[i]);
        }
        host.Quit();
    }

    /// <summary>
    /// A car with a Rigidbody and four WheelColliders on child objects, two front (z > 0) and two
    /// rear, placed as VehicleBody gives them.
    /// </summary>
    public UnityHost(int vehicleIndex, bool readLocalMap)
    {
        VehicleBody body = new VehicleBody();
        car = new GameObject("car");
        car.AddComponent<Rigidbody>();
        foreach (double z in new double[] { body.lFront, -body.lRear })
        {
            foreach (double x in new double[] { -body.width / 2, body.width / 2 })
            {
                GameObject wheel = new GameObject("wheel");
                wheel.AddComponent<WheelCollider>();
                wheel.transform.parent = car.transform;
                wheel.transform.localPosition = new Vector3((float)x, 0, (float)z);
            }
        }
        drive = car.AddComponent<WheelDrive>();
        drive.vehicleIndex = vehicleIndex;
        drive.readLocalMap = readLocalMap;
        Time.deltaTime = 0.02f;
        drive.SendMessage("Start");
        clock.Start();
    }

    public void Run(string step)
    {
        string[] parts = step.Split(':');
        drive.operatingType = Enum.Parse<OperatingType>(parts[0]);
        Input.SetAxis("Horizontal", parts.Length > 2 ? float.Parse(parts[2], CultureInfo.InvariantCulture) : 0);
        Input.SetAxis("Vertical", parts.Length > 3 ? float.Parse(parts[3], CultureInfo.InvariantCulture) : 0);
        foreach (KeyCode key in Enum.GetValues<KeyCode>())
        {
            Input.SetKey(key, Array.IndexOf(parts, key.ToString()) >= 4);
        }
        for (int n = int.Parse(parts[1]); n > 0; n--)
        {
            drive.SendMessage("Update");
            Move();
            if (frame % 50 == 0)
            {
                Console.WriteLine("frame {0} {1} x {2:F2} z {3:F2} yaw {4:F1} Speed {5:F1} Steer {6:F1} Accel {7:F1} Brake {8:F0} {9}",
                    frame, drive.operatingType, car.transform.position.x, car.transform.position.z, car.transform.eulerAngles.y,
                    drive.Speed, drive.Steer, drive.Accel, drive.Brake, drive.gearType);
            }
            frame++;
            int wait = (int)(frame * 20 - clock.ElapsedMilliseconds);
            if (wait > 0)
            {
                Thread.Sleep(wait);
            }
        }
    }

    public void Quit()
    {
        drive.SendMessage("OnApplicationQuit");
    }

    /// <summary>
    /// Acceleration is motor torque / 100 - 0.02 × speed, brake torque / 100 slows toward a stop,
    /// and the heading turns by speed × tan(front steer angle) / wheelbase.
    /// </summary>
    private void Move()
    {
        double dt = Time.deltaTime;
        double torque = 0, brake = 0, steer = 0, front = 0, rear = 0;
        foreach (WheelCollider wheel in car.transform.GetComponentsInChildren<WheelCollider>())
        {
            if (Math.Abs(wheel.motorTorque) > Math.Abs(torque))
            {
                torque = wheel.motorTorque;
            }
            brake = Math.Max(brake, wheel.brakeTorque);
            if (wheel.transform.localPosition.z > 0)
            {
                steer = wheel.steerAngle;
                front = wheel.transform.localPosition.z;
            }
            else
            {
                rear = wheel.transform.localPosition.z;
            }
        }
        speed += (torque / 100 - 0.02 * speed) * dt;
        double slow = brake / 100 * dt;
        speed = Math.Abs(speed) <= slow ? 0 : speed - Math.Sign(speed) * slow;

        Transform transform = car.transform;
        double yaw = transform.eulerAngles.y + speed * Math.Tan(steer * Math.PI / 180) / (front - rear) * dt * 180 / Math.PI;
        double vx = speed * Math.Sin(yaw * Math.PI / 180);
        double vz = speed * Math.Cos(yaw * Math.PI / 180);
        transform.rotation = Quaternion.Euler(new Vector3(0, (float)yaw, 0));
        transform.position = new Vector3(transform.position.x + (float)(vx * dt), transform.position.y, transform.position.z + (float)(vz * dt));
        car.GetComponent<Rigidbody>().velocity = new Vector3((float)vx, 0, (float)vz);
    }
}
