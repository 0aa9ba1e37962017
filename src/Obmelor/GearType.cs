/*
 * Gear positions whose declaration order gives the codes P 0, R 1, N 2 and D 3 that WheelDrive
 * sends and decodes as gear_level.
 */
namespace Obmelor
{
    public enum GearType
    {
        P,
        R,
        N,
        D
    }
}
