/*
 * Runs one simulated control step per call and reports the outcome. The constructor wires one
 * MapMatcher into both the planning receiver, which updates it from received maps, and
 * PostureControl, which matches the pose against it. Init() starts the map subscription and the
 * once-a-second info publisher, and Init(OperatingType) can swap in a matcher loaded with ReadMap.
 * Each CalcMotion call matches, steers, picks a speed target, runs MotionControl and copies the
 * results into the report that ControlInfoTransfer sends on its next tick.
 */
using obu_lcm;
using LCM.LCM;
using Obmelor.Map;
using Obmelor.Sensor;
using Obmelor.Control;
using Obmelor.Obu;
using Obmelor.System;

namespace Obmelor.Sim
{
    public class SimControl
    {
        protected int LcmIndex = 1;

        public InsTransfer insUnit;
        public MapMatcher mapMatcher;
        public PostureControl postureControl;
        public MotionControl motionControl;

        public PlanningTransfer planningTransfer;

        public ControlInfoTransfer infoTransfer;

        public SimControl(int index)
        {
            this.LcmIndex = index;
            mapMatcher = new MapMatcher();
            planningTransfer = new PlanningTransfer(LcmIndex);
            planningTransfer.mapMatcher = mapMatcher;
            postureControl = new PostureControl();
            postureControl.mapMatcher = mapMatcher;
            motionControl = new MotionControl();
            this.infoTransfer = new ControlInfoTransfer(LcmIndex);
        }

        public void Init()
        {
           
            planningTransfer.StartSubscribe();
            this.infoTransfer.StartSend();
        }

        public void Init(OperatingType operatingType)
        {
            // Hand keeps the objects the constructor built. Unity and LCM also rebuild
            // PostureControl and MotionControl around the new matcher, so any state they held
            // before is dropped.
            switch (operatingType)
            {
                case OperatingType.Hand:
                    break;
                case OperatingType.Unity:
                    // Both non-Hand modes replace the matcher with one that reads a stored map.
                    mapMatcher = new MapMatcher();
                    mapMatcher.ReadMap();
                    postureControl = new PostureControl();
                    postureControl.mapMatcher = mapMatcher;
                    motionControl = new MotionControl();
                    break;
                case OperatingType.LCM:
                    mapMatcher = new MapMatcher();
                    mapMatcher.ReadMap();
                    postureControl = new PostureControl();
                    postureControl.mapMatcher = mapMatcher;
                    motionControl = new MotionControl();
                    break;
            }
            // The planning receiver takes the new matcher too, so received maps reach control.
            planningTransfer.mapMatcher = mapMatcher;
        }

        public void CalcMotion(double curSpeed)
        {
            // Uses whatever postureControl.currentLocation already holds, so the caller must set
            // it (for example through a FreshMatch overload) before this call.
            postureControl.FreshMatch();
            // 15 is the tRate ratio, so a 10° wheel angle becomes a steer angle of 150.
            postureControl.CalcSteer(15);
            // On a circular line the angle-based SpeedLimit is followed. Otherwise the target is
            // SpeedTarget, which FreshMatch has already capped by SpeedLimit.
            if (mapMatcher.circleLine)
                motionControl.targetSpeed = postureControl.SpeedLimit;
            else
                motionControl.targetSpeed = postureControl.SpeedTarget;
            motionControl.CalcOutput(curSpeed);
            // In P the brake is set to 30000 after CalcOutput, replacing whatever value it
            // computed.
            switch (postureControl.currentGear)
            {
                case GearType.P:
                    motionControl.BrakeValue = 30000;
                    break;
                case GearType.R:
                    break;
                case GearType.D:
                    break;
            }//end_switch
            // infoTransfer's timer thread reads this report, so these values go out on its next
            // one-second tick. The status numbers are fixed constants here.
            infoTransfer.data.lat= postureControl.currentLocation.lat;
            infoTransfer.data.lon = postureControl.currentLocation.lon;
            infoTransfer.data.yaw = postureControl.currentLocation.h;
            infoTransfer.data.vehicle_speed = curSpeed;
            infoTransfer.data.steer_angle = postureControl.SteerAngle;
            infoTransfer.data.steer_status = 3;
            infoTransfer.data.accel_value = motionControl.AccelValue;
            infoTransfer.data.accel_status = 3;
            infoTransfer.data.brake_value = motionControl.BrakeValue;
            infoTransfer.data.brake_status = 3;
            infoTransfer.data.flashing_status = 0;
            infoTransfer.data.at_status = 3;
            infoTransfer.data.epb_status = 0;
        }

        public void CalcMotion(GearType gearType, double curSpeed)
        {
            // The forced gear lasts only if FreshMatch finds no match or the matched point's gear
            // code is outside 0 to 3. Otherwise the path's gear replaces it.
            postureControl.currentGear = gearType;
            this.CalcMotion(curSpeed);
        }

        public void Stop()
        {
        }

        public void Close()
        {
            // Each transfer is checked for null, so Close works whichever of them exist.
            if (insUnit != null)
            {
                insUnit.Close();
            }
            if (planningTransfer != null)
            {
                planningTransfer.Close();
            }
            if (infoTransfer != null)
            {
                this.infoTransfer.Close();
            }
        }
    }
}
