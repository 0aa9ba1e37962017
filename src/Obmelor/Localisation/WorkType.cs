/*
 * Three named work modes, numbered 0 to 2 in declaration order.
 */
namespace Obmelor.Localisation
{
    public enum WorkType
    {
        Default,
        MapMaking,
        LongLingShan
    }
}
