/*
 * Three modes, Sleep, Output and Input, numbered 0 to 2 in declaration order.
 */
namespace Obmelor.Sensor
{
    public enum InsFunc
    {
        Sleep,
        Output,
        Input
    }
}
