using System.Collections.Generic;
using obu_lcm;

namespace Obmelor.Map
{
    /// <summary>
    /// A route and where the vehicle is matched on it. index starts at 0, so a full search can seed
    /// with lastPoint; -1 marks no match.
    /// </summary>
    public class MatchingPath
    {
        public List<nav_points> point = new List<nav_points>();
        public int index = 0;
        public int lastPoint = 0;

        public MatchingPath()
        {
        }

        public int pointCount
        {
            get
            {
                return point.Count;
            }
        }
    }
}//end_Obmelor.Map
