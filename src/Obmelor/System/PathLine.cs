/*
 * Holds two path helpers. LineSmooth is a five-point smoothing filter over a series of numbers.
 * LineTranslation builds a parallel copy of a path offset one unit sideways. Both return new
 * objects and leave their inputs unchanged.
 */
using System;
using obu_lcm;
using Obmelor.Map;

namespace Obmelor.System
{
    public class PathLine
    {
        public PathLine()
        {
        }

        public static double[] LineSmooth(double[] data)
        {
            int n = data.Length; int i; double[] temp = new double[n];
            // Series shorter than five are copied unchanged, because the edge formulas need five
            // values; an empty array returns an empty one.
            if (n < 5)
            {
                for (i = 0; i <= n - 1; i++) temp[i] = data[i];
            }
            else
            {
                // The edge weights keep a straight series unchanged: 0, 1, 2, 3, 4 comes back as
                // 0, 1, 2, 3, 4. Each interior point is the mean of five neighbours; for 1, 2, 3,
                // 4, 5, index 2 gives 3.
                temp[0] = (3 * data[0] + 2 * data[1] + data[2] - data[4]) / 5;
                temp[1] = (4 * data[0] + 3 * data[1] + 2 * data[2] + data[3]) / 10;
                for (i = 2; i <= n - 3; i++) temp[i] = (data[i - 2] + data[i - 1] + data[i] + data[i + 1] + data[i + 2]) / 5;
                temp[n - 2] = (4 * data[n - 1] + 3 * data[n - 2] + 2 * data[n - 3] + data[n - 4]) / 10;
                temp[n - 1] = (3 * data[n - 1] + 2 * data[n - 2] + data[n - 3] - data[n - 5]) / 5;
            }
            return temp;
        }

        public static MatchingPath LineTranslation(MatchingPath path, bool isLeft)
        {
            MatchingPath line = new MatchingPath();
            for (int i = 0; i < path.pointCount; i++)
            {
                nav_points p1 = path.point[i];
                // Only p_h is copied to the new point; its other fields keep their default values.
                nav_points p2 = new nav_points();
                p2.p_h = p1.p_h;
                double yaw = 0;
                if (isLeft)
                {
                    // Example: heading 0 with isLeft gives a yaw of −90, which moves the point to
                    // x − 1 with y unchanged.
                    yaw = p1.p_h - 90;
                }
                else
                {
                    yaw = p1.p_h + 90;
                }
                // Headings are degrees from +Y toward +X, so x takes the sine.
                p2.p_x = p1.p_x + Math.Sin(yaw * Math.PI / 180);
                p2.p_y = p1.p_y + Math.Cos(yaw * Math.PI / 180);
                line.point.Add(p2);
            }
            return line;
        }
    }
}
