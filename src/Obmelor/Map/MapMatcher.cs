using System;
using System.Globalization;
using System.IO;
using obu_lcm;

namespace Obmelor.Map
{
    /// <summary>
    /// Holds the route and matches positions on it through a PathMatcher. The aim indices look
    /// ahead or behind the matched point, wrapping round a circle line and held inside any other.
    /// </summary>
    public class MapMatcher
    {
        /// <summary>
        /// The local route file in the working folder, the text map: one point a line,
        /// lat,lon,heading,speed, invariant-culture numbers.
        /// </summary>
        public const string TextMapFile = "map_trajectory_center.txt";

        public int aimDistance = 10;
        public bool circleLine = false;

        private MatchingPath path;
        private PathMatcher pathMatcher;

        public MapMatcher()
        {
            pathMatcher = new PathMatcher();
            SetPath(new MatchingPath());
        }

        /// <summary>
        /// A missing file leaves the route empty. A recorded route is driven forward, so every
        /// point gets the gear code 3 (D).
        /// </summary>
        public void ReadMap()
        {
            MatchingPath route = new MatchingPath();
            if (File.Exists(TextMapFile))
            {
                foreach (string line in File.ReadAllLines(TextMapFile))
                {
                    string[] values = line.Split(',');
                    SimpleLocation location = new SimpleLocation();
                    location.lat = double.Parse(values[0], CultureInfo.InvariantCulture);
                    location.lon = double.Parse(values[1], CultureInfo.InvariantCulture);
                    location.CalcXY();
                    nav_points p = new nav_points();
                    p.p_x = location.X;
                    p.p_y = location.Y;
                    p.p_h = double.Parse(values[2], CultureInfo.InvariantCulture);
                    p.p_v = double.Parse(values[3], CultureInfo.InvariantCulture);
                    p.p_g = 3;
                    route.point.Add(p);
                }
            }
            SetPath(route);
        }

        public void FreshMap(mt_info_report info)
        {
            MatchingPath route = new MatchingPath();
            route.point.AddRange(info.points);
            SetPath(route);
        }

        private void SetPath(MatchingPath route)
        {
            pathMatcher.path = route;
            path = route;
        }

        public void CalcMatch(iPoint p)
        {
            CalcMatch(p.X, p.Y);
        }

        public void CalcMatch(double x, double y)
        {
            pathMatcher.CalcMatch(x, y);
        }

        public MatchingPath GetPath()
        {
            return path;
        }

        public int GetLength()
        {
            return path.pointCount;
        }

        public int GetIndex()
        {
            return path.index;
        }

        public int GetAimIndex()
        {
            return GetOffsetIndex(aimDistance);
        }

        public int GetBackIndex()
        {
            return GetOffsetIndex(-aimDistance);
        }

        public int GetAim1Index()
        {
            return GetOffsetIndex(2 * aimDistance);
        }

        public int GetAim2Index()
        {
            return GetOffsetIndex(3 * aimDistance);
        }

        private int GetOffsetIndex(int offset)
        {
            int count = path.pointCount;
            int i = path.index + offset;
            if (circleLine)
            {
                return (i % count + count) % count;
            }
            return Math.Max(0, Math.Min(i, count - 1));
        }

        public bool Available
        {
            get
            {
                return path.pointCount > 0;
            }
        }

        public bool Aimable
        {
            get
            {
                return Available && path.index >= 0;
            }
        }
    }
}//end_Obmelor.Map
