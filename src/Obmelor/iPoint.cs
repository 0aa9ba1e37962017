/*
 * A point contract carrying geographic (Lat, Lon) and planar (X, Y) coordinates together with
 * height, yaw, curvature, speed and a byte gear code.
 */
using UnityEngine;

namespace Obmelor
{
    public interface iPoint
    {
        double Lat { get; set; }
        double Lon { get; set; }
        double X { get; set; }
        double Y { get; set; }
        double Height { get; set; }
        double Yaw { get; set; }
        double Curvature { get; set; }
        double Speed { get; set; }
        byte Gear { get; set; }
    }
}
