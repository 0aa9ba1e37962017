/*
 * Sends and receives control_cmd on a single bus. MessageReceived replaces data with each decoded
 * message and counts it, while Send publishes whatever data holds at that moment. StartSend
 * repeats Send every second on a timer thread, and StartRecieve and StopRecieve add or remove this
 * object as the channel's subscriber. A received message swaps in a new data object, so a caller
 * that kept the old reference stops seeing updates.
 */
using System;
using System.Threading;
using obu_lcm;
using Obmelor.Obu;
using System.Timers;
using LCM.LCM;

namespace Obmelor
{
    public class ControlTransfer : LCMSubscriber, StandardTransfer
    {
        private global::System.Timers.Timer RUtimer;

        public int count;
        public obu_lcm.control_cmd data;
        public LCM.LCM.LCM lcm;

        public ControlTransfer(int index = 1)
        {
            count = 0;
            data = new obu_lcm.control_cmd();
            // The bus is created here, so Send, StartRecieve and StartSend can be called right
            // after construction.
            Init(index);
        }
        //关闭
        public void Close()
        {
            if (RUtimer != null)
            {
                RUtimer.Stop();
            }
            lcm.Close();
        }

        public void Init(int index = 1)
        {
            lcm = new LCM.LCM.LCM(new string[] { Platoon.LcmUrl(index) });
        }

        //消息
        public void MessageReceived(LCM.LCM.LCM lcm, string channel, LCMDataInputStream ins)
        {
            // The decoded message replaces the whole object instead of updating fields, and the
            // timer's next Send publishes it as received.
            data = new obu_lcm.control_cmd(ins);
            count++;
            Thread.Sleep(1);
        }

        public void Send()
        {
            lcm.Publish("control_cmd", data);
        }

        //接受数据
        public void StartRecieve()
        {
            lcm.Subscribe("control_cmd", this);
        }

        //发送数据
        public void StartSend()
        {
            try
            {
                RUtimer = new global::System.Timers.Timer(1000);
                RUtimer.Elapsed += new global::System.Timers.ElapsedEventHandler(ProcessFunc);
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

        private void ProcessFunc(object sender, global::System.Timers.ElapsedEventArgs e)
        {
            Send();
        }

        public void StopRecieve()
        {
            lcm.Unsubscribe("control_cmd", this);
        }

        public void StopSend()
        {
            // Unlike Close, this does not check the timer for null, so StartSend must have run
            // first.
            RUtimer.Stop();
        }



    }

}
