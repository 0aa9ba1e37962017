/*
 * Publishes one control_info_report on the "control_info_report" channel once a second, on the bus
 * that Platoon.LcmUrl derives from the index. Other code fills the public data fields between
 * ticks. Each tick first increments gps_time and then publishes the whole record, so gps_time
 * counts ticks and reads 1 in the first message. Nothing is sent until StartSend runs, and Close
 * stops the timer before it closes the bus.
 */
using System;
using System.Threading;
using obu_lcm;
using Obmelor.Control;
using Obmelor.Obu;
using System.Timers;
using LCM.LCM;

namespace Obmelor.Control
{
    public class ControlInfoTransfer
    {
        /// <summary>
        /// The timer thread reads this record on every tick, so changes made by callers go out with
        /// the next publish.
        /// </summary>
        public control_info_report data;

        private global::System.Timers.Timer ReportTimer;//发布监控信息

        protected LCM.LCM.LCM lcm;
        public ControlInfoTransfer(int index)
        {
            this.lcm = new LCM.LCM.LCM(new string[] { Platoon.LcmUrl(index) });
            this.data = new obu_lcm.control_info_report();
            this.data.gps_time = 0;
        }


        public void StartSend()
        {
            try
            {
                ReportTimer = new global::System.Timers.Timer(1000);
                ReportTimer.Elapsed += new global::System.Timers.ElapsedEventHandler(ReportProcess);
                ReportTimer.AutoReset = true;
                ReportTimer.Enabled = true;
                ReportTimer.Start();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Ex: " + e);
                // A timer that cannot be set up ends the whole process with exit code 1.
                global::System.Environment.Exit(1);
            }
        }

        private void ReportProcess(object sender, global::System.Timers.ElapsedEventArgs e)
        {
            this.data.gps_time += 1;
            this.lcm.Publish("control_info_report", this.data);
        }


        public void StopPublish()
        {
            if (ReportTimer != null)
            {
                this.ReportTimer.Stop();
            }
        }

        public void Close()
        {
            this.StopPublish();
            this.lcm.Close();
        }
    }//end_ControlInfoTransfer
}//end_Obmelor
