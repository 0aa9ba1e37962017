/*
 * Provides the planar geometry used by matching and steering: Euclidean distance, bearings in
 * degrees, and angle wrapping.
 */
using System;
using Obmelor.Map;

namespace Obmelor.System
{
    public class MathTool
    {
        public MathTool()
        {
        }

        public static double CalcDistance(double dx, double dy)
        {
            return Math.Sqrt((dx * dx) + (dy * dy));
        }

        public static double CalcDistance(double x1, double y1, double x2, double y2)
        {
            double dx = x1 - x2;
            double dy = y1 - y2;
            return MathTool.CalcDistance(dx, dy);
        }

        public static double CalcAngle(double xFrom, double yFrom, double xTo, double yTo)
        {
            // Atan2 with dx first measures from +Y toward +X. From (0,0), the point (1,1) gives
            // 45, (1,0) gives 90 and (0,−1) gives 180.
            return Math.Atan2(xTo - xFrom, yTo - yFrom) * 180 / Math.PI;
        }

        public static double CalcAngle(iPoint from, iPoint to)
        {
            return CalcAngle(from.X, from.Y, to.X, to.Y);
        }

        public static double DeltaAngle(double angleFrom, double angleTo)
        {
            // The result is angleTo − angleFrom, wrapped. For example, from 350 to 10 gives −340,
            // which becomes +20.
            return AngleFormat(angleTo - angleFrom);
        }
   
        public static double AngleFormat(double temp)
        {
            // Only one ±360 step is taken, so inputs in (−540, 540) land in [−180, 180]. For
            // example, 190 becomes −170.
            if (temp > 180) temp -= 360;
            if (temp < -180) temp += 360;
            return temp;
        }

        public static double AngleFormatIns(double temp){
            // Maps into [0, 360] with one step: −10 becomes 350, 370 becomes 10, and 360 stays
            // 360.
            if (temp > 360) temp -= 360;
            if (temp < 0) temp += 360;
            return temp;
        }
        }
}//end_Obmelor
