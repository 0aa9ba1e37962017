/*
 * Publishes the INS record held in data on the "ins_info" channel every 20 ms, about 50 times a
 * second. The index-only constructor always starts publishing. The InsFunc constructor starts
 * publishing only for Output; Sleep and Input just create the bus. Callers may update or replace
 * data between ticks, because each tick reads the current field. Send, StartSend, StartRecieve,
 * StopRecieve and StopSend have empty bodies, so publishing is controlled only by construction and
 * Close.
 */
using System;
using System.Threading;
using System.Timers;
using obu_lcm;
using Obmelor.Obu;

namespace Obmelor.Sensor
{
    public class InsTransfer : StandardTransfer
    {
    
        private global::System.Timers.Timer RUtimer;

        private LCM.LCM.LCM lcm;

        public ins_info data;

        private InsFunc funcType;

        public InsTransfer(int index=1)//构造函数
        {
            this.data = new ins_info();
            // The bus must exist before StartPublish, because the first tick publishes through it.
            this.Init(index);
            this.StartPublish();
        }

        public InsTransfer(InsFunc func,int index=1)
        {
            this.lcm = new LCM.LCM.LCM(new string[] { Platoon.LcmUrl(index) });
            this.funcType = func;
            this.data = new ins_info();
            switch (func)
            {
                case InsFunc.Sleep:
                    break;
                case InsFunc.Output:
                    this.StartPublish();
                    break;
                case InsFunc.Input:
                    break;
            }
        }

        public void Close()
        {
            // The stop is guarded against a missing timer, so Close also works on Sleep and Input
            // instances, which never start one.
            this.StopPublish();
            this.lcm.Close();
        }

        public void Init(int index = 1)
        {
            this.lcm = new LCM.LCM.LCM(new string[] { Platoon.LcmUrl(index) });
        }

        public void Send()
        {
        }

        private void StartPublish()
        {
            try
            {
                RUtimer = new global::System.Timers.Timer(20);
                RUtimer.Elapsed += new global::System.Timers.ElapsedEventHandler(OnTimedUEvent);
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

        private void StopPublish()
        {
            if (RUtimer != null)
            {
                RUtimer.Stop();
            }
        }

        private void OnTimedUEvent(object sender, global::System.Timers.ElapsedEventArgs e)
        {
            this.lcm.Publish("ins_info", this.data);
        }

        public void StartRecieve()
        {
        }

        public void StartSend()
        {
        }

        public void StopRecieve()
        {
        }

        public void StopSend()
        {
        }
        
    }
}
