/*
 * Declares an internal class with no state; its constructor does nothing.
 */
namespace Obmelor.Sim
{
    class SimPlan
    {
        public SimPlan()
        {
        }
    }
}
