/*
 * Registers data, a ControlCmdTransfer, as the handler for control_cmd messages on the indexed
 * bus, so that object processes incoming commands, not this class. StartSubscribe and
 * StopSubscribe turn delivery on and off. Close unsubscribes before closing the bus. A failure to
 * subscribe prints the exception and exits the process with code 1.
 */
using System;
using obu_lcm;
using Obmelor.Obu;
using Obmelor.Control;
using System.Timers;
using LCM.LCM;

namespace Obmelor.Sim
{
    public class VehicleSubscriber
    {
        public ControlCmdTransfer data;

        protected LCM.LCM.LCM lcm;

        public VehicleSubscriber(int index)
        {
            this.data = new ControlCmdTransfer();
            this.lcm = new LCM.LCM.LCM(new string[] { Platoon.LcmUrl(index) });

        }

        public void StartSubscribe()
        {
            try
            {
                this.lcm.Subscribe("control_cmd", this.data);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Ex: " + e);
                global::System.Environment.Exit(1);
            }
        }

        public void StopSubscribe()
        {
            if (this.lcm != null)
            {
                this.lcm.Unsubscribe("control_cmd", this.data);
            }
        }

        public void Close()
        {
            this.StopSubscribe();
            if (this.lcm != null)
            {
                this.lcm.Close();
            }
        }
    }
}
