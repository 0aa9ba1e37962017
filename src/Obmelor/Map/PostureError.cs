/*
 * Holds three error terms, ForwardValue, YawErr and LatErr, and combines them into a steering
 * output in OutputSteer. SetForward stores a forward value with tiny magnitudes set to zero.
 * CalcLatError both returns and stores the lateral offset, but CalcYawError only returns a wrapped
 * heading difference, so the caller must assign YawErr before calling OutputSteer.
 */
using System;

namespace Obmelor.Map
{
    public class PostureError
    {
        public double ForwardValue;
        public double YawErr;
        public double LatErr;

        public PostureError()
        {
        }
        //怀疑浮点数精度不够
        public void SetForward(double val)
        {
            ForwardValue = (Math.Abs(val) < 0.001) ? 0 : val;
        }

        public double CalcYawError(
            double cur_yaw,
            double tar_yaw)
        {
            double yawErr = tar_yaw - cur_yaw;
            // A single ±360 step, enough for headings in [0, 360]. Example: target 10 and current
            // 350 give −340, which wraps to +20.
            if (yawErr > 180) yawErr -= 360;
            if (yawErr < -180) yawErr += 360;
            return yawErr;
        }

        /// <summary>
        /// 连接当前点，瞄点
        /// </summary>
        /// <param name="cur_x">墨卡托坐标系下的瞄点X坐标</param>
        /// <param name="cur_y">墨卡托坐标系下的瞄点Y坐标</param>
        /// <param name="cur_yaw">瞄点方向的角度</param>
        /// <param name="tar_x">当前点的X坐标</param>
        /// <param name="tar_y">当前点的Y坐标</param>
        /// <param name="tar_yaw">当前点方向的偏差角度</param>
        /// <returns>返回横向间距</returns>
        public double CalcLatError(double cur_x, double cur_y, double cur_yaw,
            double tar_x, double tar_y, double tar_yaw)
        {
            // Builds a unit-length line through the tar point along tar_yaw (degrees from +Y
            // toward +X) and measures the perpendicular distance of the cur point from it.
            double x1, y1, x2, y2;//直线上的点
            x1 = tar_x;
            y1 = tar_y;
            x2 = tar_x + 1 * Math.Sin(tar_yaw * Math.PI / 180);
            y2 = tar_y + 1 * Math.Cos(tar_yaw * Math.PI / 180);
            double x = cur_x;
            double y = cur_y;
            // The sign of the cross product gives the side. Example: tar at (0,0) with heading 0
            // and cur at (1,0) give a = −1 and distance 1, so LatErr = +1; the mirrored point on
            // the −X side gives −1.
            double a = (x2 - x1) * (y - y1) - (x - x1) * (y2 - y1);//向量叉乘
            double m = Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2));
            double distance = m == 0 ? 0 : Math.Abs(a / m);
            if (a > 0)
            {
                LatErr = -1.0 * distance;
                return LatErr;
            }
            else if (a == 0)
            {
                LatErr = 0;
                return LatErr;
            }
            LatErr = 1 * distance;
            return LatErr;
        }

        /// <summary>
        /// 参数
        /// </summary>
        /// <param name="forward">前进与否</param>
        /// <returns>返回控制脉冲量</returns>
        public double OutputSteer(bool forward)
        {
            if (forward)
            {
                // Forward example: ForwardValue 0.01, YawErr 2 and LatErr 0.5 give 50 + 20 − 5 =
                // 65. In reverse only the yaw term flips, giving 50 − 20 − 5 = 25.
                return ForwardValue * 5000 + YawErr * 10.0 - LatErr * 10.0;
            }
            return ForwardValue * 5000 - YawErr * 10.0 - LatErr * 10.0;
        }
    }


}//end_Obmelor.Map
