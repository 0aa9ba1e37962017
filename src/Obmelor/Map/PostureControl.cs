/*
 * Turns the vehicle's current pose and a MapMatcher's path into a matched path point, an aim
 * point, a gear, a target speed, a speed limit, and wheel and steer angles. A FreshMatch overload
 * loads currentLocation, either from INS data (lat/lon converted to planar X/Y) or from a planar
 * point. FreshMatch() then matches that location to the path and sets the gear, SpeedTarget and
 * aimLocation. CalcSteer turns aimLocation into angles and refreshes SpeedLimit on every tenth
 * call in R or D. SpeedLimit starts at 0 and caps SpeedTarget, so SpeedTarget stays 0 until the
 * first refresh. mapMatcher must be assigned before any of these calls.
 */
using System;
using obu_lcm;
using Obmelor.System;

namespace Obmelor.Map
{
    public class PostureControl
    {
        //控制相关
        public GearType currentGear;
        /// <summary>
        /// Counts CalcSteer calls in R and D. It wraps to 0 each time it reaches
        /// FrequencyReductionStep, and each wrap triggers one speed-limit refresh.
        /// </summary>
        public int FrequencyReductionCount;
        public int FrequencyReductionStep = 10;
        public double SteerAngle;
        public double WheelAngle;
        public double SpeedTarget;
        public double SpeedLimit;
        /// <summary>
        /// Clamp in degrees, applied in CalcWheelAngle before the gear's sign is applied.
        /// </summary>
        public double MaxWheelAngle = 30;
        /// <summary>
        /// Starting value of both speed-limit formulas in CalcSpeedLimit; a wheel-angle term is
        /// subtracted from it.
        /// </summary>
        public double SpeedFull = 50;
        public ins_info insInfo;
        public SimpleLocation currentLocation;
        public SimpleLocation matchLocation;
        public SimpleLocation aimLocation;
        public SimpleLocation t1Location;
        public SimpleLocation t2Location;
        public MapMatcher mapMatcher;

        public PostureControl()
        {
            currentLocation = new SimpleLocation();
            matchLocation = new SimpleLocation();
            aimLocation = new SimpleLocation();
            t1Location = new SimpleLocation();
            t2Location = new SimpleLocation();
            currentGear = GearType.P;
        }

        /// <summary>
        /// Fills the geographic fields and heading, then derives X/Y, because matching works on
        /// planar coordinates.
        /// </summary>
        public void FreshMatch(ins_info insInfo)
        {
            currentLocation.lat = insInfo.lat;
            currentLocation.lon = insInfo.lon;
            currentLocation.Yaw = insInfo.heading;
            currentLocation.CalcXY();
            FreshMatch();
        }

        /// <summary>
        /// Takes planar coordinates directly, so lat and lon keep whatever values they had before.
        /// </summary>
        public void FreshMatch(iPoint curLocation)
        {
            currentLocation.X = curLocation.X;
            currentLocation.Y = curLocation.Y;
            currentLocation.Yaw = curLocation.Yaw;
            FreshMatch();
        }

        public void FreshMatch()
        {
            //白色瞄点，当前路径的相关信息
            mapMatcher.CalcMatch(currentLocation);
            //蓝色瞄点，普通预览算法
            int index = mapMatcher.GetIndex();

            // A negative index means no match. The gear, speeds and aim point then keep their
            // previous values.
            if (index >= 0)
            {
                nav_points currentPrepoint = mapMatcher.GetPath().point[index];
                nav_points targetPrepoint = mapMatcher.GetPath().point[mapMatcher.GetAimIndex()];
                matchLocation.X = currentPrepoint.p_x;
                matchLocation.Y = currentPrepoint.p_y;
                matchLocation.Yaw = currentPrepoint.p_h;
                // Speed comes from the aim point when its speed is positive, otherwise from the
                // matched point. For example, an aim p_v of 0 and a matched p_v of 12 give 12, and
                // the SpeedLimit cap below then applies.
                SpeedTarget = targetPrepoint.p_v > 0 ? targetPrepoint.p_v : currentPrepoint.p_v;
                if (SpeedTarget > SpeedLimit)
                {
                    SpeedTarget = SpeedLimit;
                }
                // Only codes 0 to 3 change the gear. Any other code keeps the gear from before
                // this call, including a gear the caller set.
                switch (currentPrepoint.p_g)
                {
                    case 0:
                        currentGear = GearType.P;
                        break;
                    case 1:
                        currentGear = GearType.R;
                        break;
                    case 2:
                        currentGear = GearType.N;
                        break;
                    case 3:
                        currentGear = GearType.D;
                        break;
                }
                // Reverse aims at the point from GetBackIndex; P, N and D all aim at the point
                // from GetAimIndex.
                switch (currentGear)
                {
                    case GearType.P:
                        int ida = mapMatcher.GetAimIndex();
                        aimLocation.X = mapMatcher.GetPath().point[ida].p_x;
                        aimLocation.Y = mapMatcher.GetPath().point[ida].p_y;
                        aimLocation.Yaw = mapMatcher.GetPath().point[ida].p_h;
                        break;
                    case GearType.R:
                        int idb = mapMatcher.GetBackIndex();
                        aimLocation.X = mapMatcher.GetPath().point[idb].p_x;
                        aimLocation.Y = mapMatcher.GetPath().point[idb].p_y;
                        aimLocation.Yaw = mapMatcher.GetPath().point[idb].p_h;
                        break;
                    case GearType.N:
                        int idc = mapMatcher.GetAimIndex();
                        aimLocation.X = mapMatcher.GetPath().point[idc].p_x;
                        aimLocation.Y = mapMatcher.GetPath().point[idc].p_y;
                        aimLocation.Yaw = mapMatcher.GetPath().point[idc].p_h;
                        break;
                    case GearType.D:
                        int idd = mapMatcher.GetAimIndex();
                        aimLocation.X = mapMatcher.GetPath().point[idd].p_x;
                        aimLocation.Y = mapMatcher.GetPath().point[idd].p_y;
                        aimLocation.Yaw = mapMatcher.GetPath().point[idd].p_h;
                        break;
                }
            }//end_if_index
        }

        /// <summary>
        /// Copies two more path points into t1Location and t2Location. t1's heading is then
        /// replaced by the bearing from aimLocation to t2, and that pair is what the D branch of
        /// CalcSteer passes through CalcWheelAngle into CalcSpeedLimit.
        /// </summary>
        public void FreshAim()
        {
            if (mapMatcher.Available)
            {
                int idt1 = mapMatcher.GetAim1Index();
                int idt2 = mapMatcher.GetAim2Index();
                t1Location.X = mapMatcher.GetPath().point[idt1].p_x;
                t1Location.Y = mapMatcher.GetPath().point[idt1].p_y;
                t1Location.Yaw = mapMatcher.GetPath().point[idt1].p_h;
                t2Location.X = mapMatcher.GetPath().point[idt2].p_x;
                t2Location.Y = mapMatcher.GetPath().point[idt2].p_y;
                t2Location.Yaw = mapMatcher.GetPath().point[idt2].p_h;
                t1Location.Yaw = MathTool.CalcAngle(aimLocation, t2Location);
            }//end_if
        }
        /// <summary>
        /// WheelAngle is in degrees, and SteerAngle scales it by tRate: 10 × 15 gives 150.
        /// </summary>
        public void CalcSteer(double tRate = 15)
        {
            if (mapMatcher.Available)
            {
                WheelAngle = CalcWheelAngle(currentLocation, aimLocation);
                SteerAngle = WheelAngle * tRate;
                switch (currentGear)
                {
                    case GearType.R:
                        FrequencyReductionCount += 1;
                        // With the default step of 10, the limit is refreshed on every tenth call
                        // in this gear, and the modulo resets the count to 0.
                        if (FrequencyReductionCount >= FrequencyReductionStep)
                        {
                            FrequencyReductionCount %= FrequencyReductionStep;
                            CalcSpeedLimit(WheelAngle);
                        }
                        break;
                    case GearType.D:
                        FrequencyReductionCount += 1;
                        if (FrequencyReductionCount >= FrequencyReductionStep)
                        {
                            // FreshAim runs first, so in D the limit uses fresh t1/t2 points
                            // rather than the current wheel angle.
                            FreshAim();
                            FrequencyReductionCount %= FrequencyReductionStep;
                            CalcSpeedLimit(CalcWheelAngle(t1Location, t2Location));
                        }
                        break;
                }//end_switch
            }
            else
            {
                // Without an available map, both angles are held at zero.
                WheelAngle = 0;
                SteerAngle = 0;
            }
        }

        /***
         * vehi:当前车辆的位置
         * tar:目标位置
         * 
         */
        private double CalcWheelAngle(iPoint vehi, iPoint tar)
        {
            double absAngle = 0;
            // Stays −1 for P, N and D and becomes +1 in R, which flips the sign of the result.
            double direction = -1;
            // Bearing from vehi to tar in degrees, measured from +Y toward +X (see
            // MathTool.CalcAngle).
            absAngle = MathTool.CalcAngle(vehi, tar);
            switch (currentGear)
            {
                case GearType.R:
                    direction = 1;
                    break;
                case GearType.D:
                    break;
            }//end_switch
            // Heading minus bearing, wrapped to ±180. Example in D: heading 0 and target bearing
            // 20 give −20, times −1 gives +20. A bearing of 50 gives −50, which is clamped to −30
            // and returned as +30.
            double val = MathTool.DeltaAngle(absAngle, vehi.Yaw);
            // When the matcher is not aimable, the angle is 0 whatever the geometry.
            if (mapMatcher.Aimable)
            {
                if (val > MaxWheelAngle)
                {
                    val = MaxWheelAngle;
                }
                if (val < -MaxWheelAngle)
                {
                    val = -MaxWheelAngle;
                }
            }
            else
            {
                val = 0;
            }
            return val * direction;
        }

        /// <summary>
        /// Only sets SpeedLimit. The value is 0 unless the matcher is both available and aimable
        /// and the gear is R or D.
        /// </summary>
        public void CalcSpeedLimit(double wheelAngle)
        {
            if (mapMatcher.Available)
            {
                if (mapMatcher.Aimable)
                {
                    double wbase = 1.88; //前后轴的距离
                    double val = Math.Abs(wheelAngle);
                    double to = 0;
                    switch (currentGear)
                    {
                        case GearType.R:
                            // Reverse subtracts twice the forward term and keeps the result within
                            // 5 to 20. For example, 5° gives 50 − 26.1 = 23.9, which is capped to
                            // 20.
                            to = SpeedFull - val / 3.6 * 5 * wbase * 2;
                            if (to > 20) to = 20;
                            if (to < 5) to = 5;
                            break;
                        case GearType.D:
                            // Example: 10° gives 10 / 3.6 × 5 × 1.88 ≈ 26.1, so the limit is 50 −
                            // 26.1 = 23.9. 30° falls below zero and is raised to the floor of 10.
                            to = SpeedFull - val / 3.6 * 5 * wbase;
                            if (to < 10) to = 10;
                            break;
                    }//end_switch
                    SpeedLimit = to;
                }
                else
                {
                    SpeedLimit = 0; ;
                }
            }
            else
            {
                SpeedLimit = 0;
            }
        }
    }
}
