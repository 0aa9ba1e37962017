/*
 * Runs one vehicle control step from LCM messages. Control sets up LCM channels that receive pose
 * ("ins_info") and vehicle state, and channels that send commands and a status report. CalcOutput
 * takes the latest pose, matches it against a MapMatcher shared by posture control and planning,
 * computes steering and a target speed, and turns that speed into accelerator and brake values
 * through MotionControl. The LCM subscriber classes copy each incoming message into public fields
 * or pass it to a map matcher. ControllerLogger prints a fixed banner on a timer.
 */
using Obmelor.iPort;
using LCM.LCM;
using obu_lcm;
using System;
using System.Linq;
using System.Threading;
using System.Timers;

namespace Obmelor.Control
{
    public class Control : StandardController
    {
        public Map.MapMatcher mapMatcher;
        public Map.PostureControl postureControl;
        public MotionControl motionControl;

        public PlanningTransfer planningTransfer;

        public Message.LcmTransfer<ins_info> insTransfer;
        public Message.LcmTransfer<control_cmd> cmdTransfer;
        public Message.LcmTransfer<control_info_report> infoTransfer;
        public Message.LcmTransfer<vehicle_info> vehiTransfer;

        /// <summary>
        /// Holds the index given to the constructor; Init uses its own parameter, not this field.
        /// </summary>
        protected int LcmIndex = 1;

        public Control(int index = 1)
        {
            LcmIndex = index;
            // Channels start inside Init, so a new Control is already receiving and sending when
            // the constructor returns.
            Init(index);
        }

        /// <summary>
        /// Each transfer gets an empty data object before its receive or send starts. The map is
        /// read before the receivers start, after the one MapMatcher has been handed to posture
        /// control and planning.
        /// </summary>
        public void Init(int index = 1)
        {
            insTransfer = new Message.LcmTransfer<ins_info>("ins_info", index, 1000);
            insTransfer.data = new ins_info();

            infoTransfer = new Message.LcmTransfer<control_info_report>("control_info_report", index, 1000);
            infoTransfer.data = new control_info_report();

            cmdTransfer = new Message.LcmTransfer<control_cmd>("control_cmd", index, 50);
            cmdTransfer.data = new control_cmd();

            vehiTransfer = new Message.LcmTransfer<vehicle_info>("vehicle_info", index, 1000);
            vehiTransfer.data = new vehicle_info();

            mapMatcher = new Map.MapMatcher();
            postureControl = new Map.PostureControl();
            // Posture control and planning share this one matcher object, so a map read or refresh
            // through either one is seen by both.
            postureControl.mapMatcher = mapMatcher;

            motionControl = new MotionControl();

            planningTransfer = new PlanningTransfer(index);
            planningTransfer.mapMatcher = mapMatcher;

            mapMatcher.ReadMap();
            insTransfer.StartRecieve();
            vehiTransfer.StartRecieve();
            infoTransfer.StartSend();
            cmdTransfer.StartSend();
        }


        /// <summary>
        /// Call once per control cycle; it reads whatever pose the ins receiver last stored.
        /// </summary>
        public void CalcOutput()
        {
            // Speed is read once, so the motion step and the report use the same value even if a
            // new message arrives during the call.
            var speed = insTransfer.data.longitudinal_speed;
            postureControl.FreshMatch(insTransfer.data);
            postureControl.CalcSteer(15);
            // On a circle line the speed limit becomes the target; otherwise the planned target
            // speed is used.
            if (mapMatcher.circleLine)
            {
                motionControl.targetSpeed = postureControl.SpeedLimit;
            }
            else
            {
                motionControl.targetSpeed = postureControl.SpeedTarget;
            }
            motionControl.CalcOutput(speed);
            // Outside P the computed brake value stands. In P the brake is forced to 30000 and the
            // accelerator keeps its computed value.
            if (postureControl.currentGear != GearType.P)
            {
            }
            else
            {
                motionControl.BrakeValue = 30000;
            }
            cmdTransfer.data.steer_angle = postureControl.SteerAngle;
            cmdTransfer.data.accel_value = motionControl.AccelValue;
            cmdTransfer.data.brake_value = motionControl.BrakeValue;
            // The gear enum is narrowed to a byte for the message field.
            cmdTransfer.data.gear_level = (byte)postureControl.currentGear;

            infoTransfer.data.lat = postureControl.currentLocation.lat;
            infoTransfer.data.lon = postureControl.currentLocation.lon;
            infoTransfer.data.yaw = postureControl.currentLocation.h;
            infoTransfer.data.vehicle_speed = speed;
            infoTransfer.data.steer_angle = postureControl.SteerAngle;
            // Status fields are fixed constants; nothing here reads them back.
            infoTransfer.data.steer_status = 3;
            infoTransfer.data.accel_value = motionControl.AccelValue;
            infoTransfer.data.accel_status = 3;
            infoTransfer.data.brake_value = motionControl.BrakeValue;
            infoTransfer.data.brake_status = 3;
            infoTransfer.data.flashing_status = 0;
            infoTransfer.data.at_status = 3;
            infoTransfer.data.epb_status = 0;

            // Prints one comma-separated line per call: map length, matched index, latitude,
            // longitude.
            Console.WriteLine("{0},{1},{2},{3}", mapMatcher.GetLength(), mapMatcher.GetIndex(),insTransfer.data.lat, insTransfer.data.lon);

        }


        /// <summary>
        /// Re-reads the map into the shared matcher, so posture control and planning see the new
        /// data.
        /// </summary>
        public void ReadLocalMap()
        {
            mapMatcher.ReadMap();
        }

    }


    /// <summary>
    /// Proportional speed controller that turns the gap between target and current speed into an
    /// accelerator or brake value.
    /// </summary>
    public class MotionControl
    {
        public double targetSpeed;

        public double accelLimit = 100;

        public double AccelValue;

        public double BrakeValue;


        public MotionControl()
        {
        }
        /// <summary>
        /// The accelerator is clamped to 0..accelLimit and the brake only has a lower bound of 0,
        /// so at most one is non-zero. Example: target 8, current 5 gives accel 30 and brake 0.
        /// Target 5, current 20 gives accel 0 and brake 150.
        /// </summary>
        public void CalcOutput(double currentSpeed)
        {
            double accelK = 10;
            double brakeK = 10;
            AccelValue = (targetSpeed - currentSpeed) * accelK;
            if (AccelValue > accelLimit)
            {
                AccelValue = accelLimit;
            }
            if (AccelValue < 0)
            {
                AccelValue = 0;
            }

            BrakeValue = (currentSpeed - targetSpeed) * brakeK;
            if (BrakeValue < 0)
            {
                BrakeValue = 0;
            }
        }
    }

    /// <summary>
    /// Decodes each control_cmd message and copies its fields into public members for other code to
    /// read.
    /// </summary>
    public class ControlCmdTransfer : LCMSubscriber
    {
        public int count = 0;
        public double steer_angle;
        public double steering_angle_speed;
        public int steer_driving_mode;
        public double accel_value;
        public int accel_driving_mode;
        public double brake_value;
        public int brake_driving_mode;
        public int epb_enable;
        public int epb_driving_mode;
        public int gear_level;

        public ControlCmdTransfer()
        {
        }

        public void MessageReceived(LCM.LCM.LCM lcm, String channel, LCMDataInputStream ins)
        {
            control_cmd cmd = new control_cmd(ins);
            steer_angle = cmd.steer_angle;
            steer_driving_mode = cmd.steer_driving_mode;
            accel_value = cmd.accel_value;
            accel_driving_mode = cmd.accel_driving_mode;
            brake_value = cmd.brake_value;
            brake_driving_mode = cmd.brake_driving_mode;
            epb_enable = cmd.epb_enable;
            epb_driving_mode = cmd.epb_driving_mode;
            gear_level = cmd.gear_level;

            // Counts decoded messages, one per callback.
            count++;
            Thread.Sleep(1);
        }
    }

    /// <summary>
    /// Prints a fixed lowercase banner every second while EnableLog is true. StartLog is protected,
    /// so only a subclass can start the timer.
    /// </summary>
    public class ControllerLogger
    {
        public bool EnableLog;

        protected global::System.Timers.Timer LogTimer;


        public ControllerLogger()
        {
        }

        void ShowLogEvent(object sender, ElapsedEventArgs e)
        {
            if (EnableLog)
            {
                global::System.Text.StringBuilder message = new global::System.Text.StringBuilder();
                message.Append("\n");
                message.Append("\n");
                message.Append("\n");
                message.Append("\n");
                message.Append("\n");
                message.Append("\n");
                message.Append("\n");
                message.Append("controller\n");
                message.Append("\n");
                message.Append("\n");
                message.Append("\n");
                message.Append("\n");

                Console.WriteLine(message.ToString().ToLower());
            }

        }

        /// <summary>
        /// The timer auto-resets, so the banner repeats until the timer is stopped. If the timer
        /// cannot be set up, the error is written and the process exits with code 1.
        /// </summary>
        protected void StartLog()
        {
            try
            {
                this.LogTimer = new global::System.Timers.Timer(1000);
                this.LogTimer.Elapsed += new global::System.Timers.ElapsedEventHandler(ShowLogEvent);
                this.LogTimer.AutoReset = true;
                this.LogTimer.Enabled = true;
                this.LogTimer.Start();
            }
            catch (Exception Ex)
            {
                Console.Error.WriteLine("Ex: " + Ex);
                Environment.Exit(1);
            }
        }

    }
    /// <summary>
    /// Decodes ins_info messages into latitude, longitude, heading and speed, projects the position
    /// to planar X/Y, and passes X/Y to a map matcher for matching.
    /// </summary>
    public class InsListener : LCMSubscriber
    {
        public int count = 0;

        public Map.SimpleLocation location = new Map.SimpleLocation();

        public double tar_speed = 8;
        public double heading;
        public double speed;
        public Localisation.SphericalMercator sphericalMercator;
        public double x;
        public double y;

        public MotionListener motionListener;

        public InsListener()
        {
            sphericalMercator = new Localisation.SphericalMercator();
            motionListener = new MotionListener();
        }

        public void MessageReceived(LCM.LCM.LCM lcm, String channel, LCMDataInputStream ins)
        {
            ins_info data = new ins_info(ins);
            location.Lat = data.lat;
            location.Lon = data.lon;
            heading = data.heading;
            speed = data.longitudinal_speed;

            // CalcXY writes the projected coordinates into location, and they are read back from
            // there on the next lines.
            sphericalMercator.CalcXY(location);
            x = location.X;
            y = location.Y;

            motionListener.mapMatcher.CalcMatch(x, y);
            count++;
            Thread.Sleep(1);
        }
    }

    /// <summary>
    /// Decodes each mt_info_report message and passes it to FreshMap on its map matcher.
    /// </summary>
    public class MotionListener : LCMSubscriber
    {
        public double count = 0;

        public Map.MapMatcher mapMatcher;



        public MotionListener()
        {
        }

        public void MessageReceived(LCM.LCM.LCM lcm, String channel, LCMDataInputStream ins)
        {
            mt_info_report info = new mt_info_report(ins);
            mapMatcher.FreshMap(info);
            count++;
            Thread.Sleep(1);
        }
    }
}
