/*
 * A planner contract holding a global path and a planning path as lists of iPoint, plus a call
 * that sends the path.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Obmelor
{
    public interface StandardPlanner
    {
        List<iPoint> GlobalPath { get; set; }
        List<iPoint> PlanningPath { get; set; }
        void SendPath();//发送路径规划数据
    }
}
