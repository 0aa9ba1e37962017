/*
 * Implements iPoint by storing latitude/longitude and planar x/y with a heading h, and converts
 * between the two through SphericalMercator. Conversions happen only on request: setting lat/lon
 * leaves x/y unchanged until CalcXY runs, and setting x/y leaves lat/lon unchanged until
 * CalcLatLon runs. Height, Curvature, Speed and Gear always read 0 and ignore writes.
 */
using obu_lcm;
using Obmelor.Localisation;

namespace Obmelor.Map
{
    public class SimpleLocation:iPoint
    {
        /// <summary>
        /// Each instance owns a converter for the parameterless CalcXY and CalcLatLon; the
        /// overloads let a caller pass a shared one instead.
        /// </summary>
        private SphericalMercator sphericalMercator;

        public double lat;
        public double lon;
        public double x;
        public double y;
        public double h; 

        public SimpleLocation()
        {
            sphericalMercator = new SphericalMercator();
        }

        /// <summary>
        /// Properties and public fields share storage, so writing lat and reading Lat give the same
        /// value.
        /// </summary>
        public double Lat
        {
            get
            {
                return lat;
            }
            set
            {
                lat = value;
            }
        }

        public double Lon
        {
            get
            {
                return lon;
            }
            set
            {
                lon = value;
            }
        }

        public double X
        {
            get
            {
                return x;
            }
            set
            {
                x = value;
            }
        }

        public double Y
        {
            get
            {
                return y;
            }
            set
            {
                y = value;
            }
        }

        public double Height
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public double Yaw
        {
            get
            {
                return h;
            }
            set
            {
                h = value;
            }
        }

        public double Curvature
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public double Speed
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public byte Gear
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public void CalcXY()
        {
            this.CalcXY(sphericalMercator);
        }

        public void CalcXY(SphericalMercator smt)
        {
            // The converter receives this object itself. Only the X and Y of its result are copied
            // back, so lat, lon and heading stay as they were.
            iPoint p = smt.CalcXY(this);
            this.x = p.X;
            this.y = p.Y;
        }

        public void CalcLatLon()
        {
            this.CalcLatLon(sphericalMercator);
        }

        public void CalcLatLon(SphericalMercator smt)
        {
            // Only Lat and Lon of the result are copied back; x, y and h stay as they were.
            SimpleLocation p = smt.CalcLatLon(this);
            this.lat = p.Lat;
            this.lon = p.Lon;
        }
    }
}
