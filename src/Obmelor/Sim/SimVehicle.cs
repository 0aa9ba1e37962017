/*
 * Simulates the vehicle side of the bus. From construction it publishes INS data every 20 ms and
 * vehicle_info every 500 ms, and it receives control_cmd only between Start and Stop. VehicleInfo
 * and data refer to the same objects the publisher and the subscriber use. Writing VehicleInfo
 * therefore changes what is published, and data is the object that handles control_cmd.
 */
using Obmelor.Control;
using Obmelor.Sensor;

namespace Obmelor.Sim
{
    public class SimVehicle
    {
        public InsTransfer ins;
        public VehiclePublisher vehiInfoTransfer;
        public VehicleSubscriber controlCmdTransfer;
        public obu_lcm.vehicle_info VehicleInfo;
        public ControlCmdTransfer data;

        public SimVehicle(int index)
        {
            this.ins = new InsTransfer(InsFunc.Output, index);
            this.vehiInfoTransfer = new VehiclePublisher(index);
            this.controlCmdTransfer = new VehicleSubscriber(index);
            this.VehicleInfo = vehiInfoTransfer.VehicleInfo;
            this.data = this.controlCmdTransfer.data;
            this.vehiInfoTransfer.StartPublish();
        }

        public void Init()
        {
        }
        public void Close()
        {
            // Closing each transfer stops its timer or subscription before its bus is closed.
            this.ins.Close();
            this.vehiInfoTransfer.Close();
            this.controlCmdTransfer.Close();
        }

        internal void Stop()
        {
            this.controlCmdTransfer.StopSubscribe();
        }

        internal void Start()
        {
            this.controlCmdTransfer.StartSubscribe();
        }
    }
}
