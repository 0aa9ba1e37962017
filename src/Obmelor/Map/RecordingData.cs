/*
 * Adds a record number and a steering angle to the INS fields it inherits from ins_info.
 */
using System.Xml.Serialization;
using System.Runtime.CompilerServices;

namespace Obmelor.Map
{
    public class RecordingData:obu_lcm.ins_info
    {
        public int id;

        public double steer_angle;

        public RecordingData()
        {
        }
    }
}//end_Obmelor.Map
