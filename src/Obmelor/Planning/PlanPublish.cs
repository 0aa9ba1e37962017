/*
 * Declares an internal class with only an empty constructor and no state.
 */
namespace Obmelor.Planning
{
    class PlanPublish
    {
        public PlanPublish()
        {
        }
    }
}
