/*
 * Holds fixed default body dimensions and limits. The constructor assigns the same values as the
 * field initialisers, so every new instance starts with them; callers may change them afterwards.
 */
namespace Obmelor.Sim
{
    public class VehicleBody
    {
        public double length = 2.64;
        public double height = 1.7;
        public double lFront = 1.2;
        public double lRear = 1.64;
        public double width = 1.72;
        public double weight = 1577;
        public double steer_max = 450;

        public VehicleBody()
        {
            length = 2.64;
            height = 1.7;
            lFront = 1.2;
            lRear = 1.64;
            width = 1.72;
            weight = 1577;
            steer_max = 450;
        }
    }

}//end_Obmelor.Sim
