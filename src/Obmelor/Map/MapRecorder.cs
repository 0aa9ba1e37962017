/*
 * Records a driven route: between StartRecord and StopRecord a timer thread copies the public data
 * sample into a fresh RecordingPath, and StopRecord turns the samples into the text route that
 * MapMatcher.ReadMap loads. The owner keeps data current from its own thread, and the lock on the
 * path keeps the timer's additions apart from StopRecord's pass. StopRecord needs a prior
 * StartRecord, which creates both the timer and the path.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using obu_lcm;

namespace Obmelor.Map
{
    /// <summary>
    /// Samples data every 100 ms while recording; StopRecord thins and smooths the samples and
    /// writes them as the local route file that MapMatcher.ReadMap reads.
    /// </summary>
    public class MapRecorder
    {
        public ins_info data;

        private RecordingPath path;

        private global::System.Timers.Timer RUtimer;

        public MapRecorder()
        {
            data = new ins_info();
        }

        public void StartRecord()
        {
            path = new RecordingPath();
            try
            {
                // Interval 100 ms; any setup failure ends the process.
                RUtimer = new global::System.Timers.Timer(100);
                RUtimer.Elapsed += new global::System.Timers.ElapsedEventHandler(RecordProcess);
                RUtimer.AutoReset = true;
                RUtimer.Enabled = true;
                RUtimer.Start();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Ex: " + e);
                global::System.Environment.Exit(1);
            }
        }

        private void RecordProcess(object sender, global::System.Timers.ElapsedEventArgs e)
        {
            lock (path)
            {
                // A copy rather than the shared object, so each stored sample keeps the values of
                // its own tick.
                path.Add(data.Copy());
            }
        }

        /// <summary>
        /// Keeps points over 1 m apart, then smooths them.
        /// </summary>
        public void StopRecord()
        {
            RUtimer.Stop();
            List<string> lines = new List<string>();
            lock (path)
            {
                // CalcRearrange and CalcSmooth run after this pass, so they see X and Y filled in
                // from each sample's lat and lon.
                foreach (ins_info sample in path)
                {
                    SimpleLocation location = new SimpleLocation();
                    location.lat = sample.lat;
                    location.lon = sample.lon;
                    location.CalcXY();
                    sample.X = location.X;
                    sample.Y = location.Y;
                }
                path.CalcRearrange(1.0);
                path.CalcSmooth();
                foreach (ins_info sample in path)
                {
                    // Same field order and invariant culture that ReadMap parses:
                    // lat,lon,heading,speed; ReadMap adds the gear code itself.
                    lines.Add(string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", sample.lat, sample.lon, sample.heading, sample.longitudinal_speed));
                }
            }
            // Replaces any earlier route file in the working folder.
            File.WriteAllLines(MapMatcher.TextMapFile, lines);
        }
    }
}//end_Obmelor.Map
