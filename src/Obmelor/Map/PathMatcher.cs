using obu_lcm;

namespace Obmelor.Map {
    /// <summary>
    /// 这是一个用来匹配投影点的组件
    /// </summary>
    public class PathMatcher
    {
        /// <summary>
        /// Shared with the caller; CalcMatch writes index and lastPoint back into this object.
        /// </summary>
        public MatchingPath path;

        /// <summary>
        /// 默认在预瞄区和缓存区之内搜索
        /// </summary>
        public int overSearch = 100;

        /// <summary>
        /// 点的数量
        /// </summary>
        public int pointCount
        {
            get
            {
                return path.point.Count;
            }
        }

        public PathMatcher()
        {
        }

        /// <summary>
        /// 查找投影点
        /// </summary>
        /// <param name="x">墨卡托坐标系的X坐标</param>
        /// <param name="y">墨卡托坐标系的Y坐标</param>
        public void CalcMatch(double x, double y)
        {
            // An empty path marks both indices -1 so readers can tell there is no match.
            if (pointCount <= 0)
            {
                path.index = -1;
                path.lastPoint = -1;
                return;
            }
            // The previous index is kept before overwriting so the windowed search can centre on
            // it.
            path.lastPoint = path.index;
            path.index = GetBestIndex(x, y, false);
        }

        /// <summary>
        /// 查找最优路径
        /// </summary>
        /// <returns>最优路径的索引值</returns>
        /// <param name="x">墨卡托坐标系的X坐标</param>
        /// <param name="y">墨卡托坐标系的Y坐标</param>
        /// <param name="cur_index">备选的索引点</param>
        /// <param name="from">开始查找的索引点</param>
        /// <param name="to">结束查找的索引点</param>
        private int GetBestIndex(int cur_index, int from, int to, double x, double y)
        {
            // The candidate index is the starting best, so a point must be strictly closer to
            // replace it; ties keep the earlier choice.
            double dist = GetDistance(cur_index, x, y);
            // The upper bound is exclusive, so point "to" itself is never tested.
            for (int i = from; i < to; i++)
            //最预瞄的索引值搜索到最后瞄点的索引值
            {
                double dx = path.point[i].p_x - x;
                double dy = path.point[i].p_y - y;
                double d_tmp = Obmelor.System.MathTool.CalcDistance(dx, dy);
                //查找点i是否为更优的点
                if (d_tmp< dist)
                {
                    cur_index = i;
                    dist = d_tmp;
                }
            }//endl
            return cur_index;
        }


        /// <summary>
        /// 查找投影点
        /// </summary>
        /// <param name="x">墨卡托坐标系的X坐标</param>
        /// <param name="y">墨卡托坐标系的Y坐标</param>
        /// <param name="searchAll">是否进行全部搜素</param>
        private int GetBestIndex(double x, double y, bool searchAll = false)
        {
            int lastIndex = path.lastPoint < 0 ? 0 : path.lastPoint;//上一次匹配的索引
            int curIdx = -1;//当前匹配的索引

            // 如果地图中点的数量小于预瞄区的长度，进行全部点的搜索。
            if (path.pointCount <= overSearch * 2 || searchAll)
            {
                // A full scan seeds with lastPoint, or with point 0 after a call that found no match.
                curIdx = GetBestIndex(lastIndex, 0, pointCount, x, y);
            }
            else
            {
                int from, to, from2, to2;
                // Window example: lastIndex 500 and overSearch 100 give 400 to 600.
                int testStart = lastIndex - overSearch;//从上一个点向当前车辆后方搜索
                int testEnd = lastIndex + overSearch;//从上一个点向当前车辆前方搜索

                //如果索引点是大于零的，小于地图总点数的，正向搜索。
                if (testStart >= 0 && testEnd < pointCount)
                {
                    curIdx = GetBestIndex(lastIndex, testStart, testEnd, x, y);
                }//end_正向搜索
                //如果向搜索的预瞄点小于零，搜索的缓存区端点小于总点数，反向搜索。
                else if (testStart < 0 && testEnd < pointCount)
                {
                    from = 0;
                    to = testEnd;
                    // The second pass is seeded with the first pass's winner so the best of both
                    // ranges wins.
                    from2 = testStart + pointCount;
                    to2 = pointCount;
                    curIdx = GetBestIndex(lastIndex, from, to, x, y);
                    curIdx = GetBestIndex(curIdx, from2, to2, x, y);
                }//end_反向搜索
                //向上搜索端点大于零，搜索预瞄区端点大于总点数，反向搜索。
                else if (testStart >= 0 && testEnd >= pointCount)
                {
                    from = 0;
                    to = testEnd - pointCount;
                    from2 = testStart;
                    to2 = pointCount;
                    curIdx = GetBestIndex(lastIndex, from, to, x, y);
                    curIdx = GetBestIndex(curIdx, from2 , to2, x, y);
                }//end_反向搜索
            }//end_else
            // If both ends overflow, no branch runs and -1 is returned.
            return curIdx;
        }//end_GetBestIndex

        /// <summary>
        /// 估算点的距离
        /// </summary>
        /// <returns>返回距离 预估距离算法需要优化</returns>
        /// <param name="index">索引点</param>
        /// <param name="x">墨卡托坐标系的X坐标</param>
        /// <param name="y">墨卡托坐标系的Y坐标</param>
        private double GetDistance(int index, double x, double y)
        {
            //索引点
            //x，y基准相对坐标
            double dx = path.point[index].p_x - x;
            double dy = path.point[index].p_y - y;
            return Obmelor.System.MathTool.CalcDistance(dx, dy);
        }//end_GetDistance
    }//end_PathMatcher
}//end_Obmelor.Map
