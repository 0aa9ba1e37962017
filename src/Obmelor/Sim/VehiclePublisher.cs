/*
 * Publishes the VehicleInfo record on the "vehicle_info" channel every 500 ms once StartPublish
 * runs; construction only opens the bus. Callers change VehicleInfo's fields, and the next tick
 * sends them because each tick reads the field again. A failure while setting up the timer prints
 * the exception and exits the process with code 1.
 */
using System;
using System.Threading;
using obu_lcm;
using Obmelor.Obu;
using System.Timers;
using LCM.LCM;

namespace Obmelor.Sim
{
    public class VehiclePublisher
    {
        public vehicle_info VehicleInfo;

        private global::System.Timers.Timer RUtimer;//发布车辆信息

        private LCM.LCM.LCM lcm;

        public VehiclePublisher(int index)
        {
            this.lcm = new LCM.LCM.LCM(new string[] { Platoon.LcmUrl(index) });
            this.VehicleInfo = new vehicle_info();
            
        }

        public void StartPublish()//开始发送
        {
            try
            {
                RUtimer = new global::System.Timers.Timer(500);
                RUtimer.Elapsed += new global::System.Timers.ElapsedEventHandler(VehiclePublishProcess);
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

        private void VehiclePublishProcess(object sender, global::System.Timers.ElapsedEventArgs e)
        {
            this.lcm.Publish("vehicle_info", this.VehicleInfo);
        }

        public void StopPublish()
        {
            // Does nothing if StartPublish never ran, so Close can be called whether or not
            // publishing started.
            if (RUtimer != null)
            {
                RUtimer.Stop();
            }
        }

        /// <summary>
        /// Stops the timer, then closes the bus.
        /// </summary>
        public void Close()
        {
            this.StopPublish();
            if (this.lcm != null)
            {
                this.lcm.Close();
            }
        }

    }//end_VehiclePublisher
}//end_Obmelor
