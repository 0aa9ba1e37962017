/*
 * Declares an empty public class whose constructor does nothing; it holds no state.
 */
namespace Obmelor.Sim
{
    public class SimObu
    {
        public SimObu()
        {
        }
    }
}
