/*
 * Test helpers that write a straight route to the map matcher's text file, then poll a condition
 * until it holds or a time budget runs out.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using Obmelor.Map;

namespace Obmelor.Tests
{
    public static class TestRoute
    {
        /// <summary>
        /// Writes the local route file: count points 1 m apart northward along x, at speed.
        /// </summary>
        public static void Write(double x, int count, double speed)
        {
            List<string> lines = new List<string>();
            for (int i = 0; i < count; i++)
            {
                SimpleLocation p = new SimpleLocation { X = x, Y = i };
                p.CalcLatLon();
                // Invariant culture keeps '.' as the decimal separator, so each line reads
                // lat,lon,0,speed on any locale.
                lines.Add(string.Format(CultureInfo.InvariantCulture, "{0},{1},0,{2}", p.lat, p.lon, speed));
            }
            File.WriteAllLines(MapMatcher.TextMapFile, lines);
        }

        public static bool WaitFor(Func<bool> condition, int milliseconds = 3000)
        {
            // Counts 20 ms sleeps rather than measured time, so the default 3000 allows at most
            // 150 sleeps.
            for (int waited = 0; !condition() && waited < milliseconds; waited += 20)
            {
                Thread.Sleep(20);
            }
            // A last check reports the condition's state after the final sleep.
            return condition();
        }
    }
}
