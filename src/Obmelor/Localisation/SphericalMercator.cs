using System;
using Obmelor.Map;

namespace Obmelor.Localisation
{
    /// <summary>
    /// Spherical Mercator on the radius 6378137 m: X = R·lon, Y = R·ln(tan(π/4 + lat/2)), angles
    /// in radians. Each method writes its result into the point it is given and returns it.
    /// </summary>
    public class SphericalMercator
    {
        public double radius = 6378137;

        public SphericalMercator()
        {
        }

        public iPoint CalcXY(iPoint p)
        {
            p.X = radius * p.Lon * Math.PI / 180;
            p.Y = radius * Math.Log(Math.Tan(Math.PI / 4 + p.Lat * Math.PI / 360));
            return p;
        }

        public SimpleLocation CalcLatLon(SimpleLocation p)
        {
            p.Lon = p.X / radius * 180 / Math.PI;
            p.Lat = (2 * Math.Atan(Math.Exp(p.Y / radius)) - Math.PI / 2) * 180 / Math.PI;
            return p;
        }
    }
}
