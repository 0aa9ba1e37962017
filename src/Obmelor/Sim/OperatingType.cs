/*
 * Selects the control source in WheelDrive.Update: keyboard, SimControl, received LCM data, or
 * feeding a map recorder.
 */
namespace Obmelor.Sim
{
    public enum OperatingType
    {
        Hand,
        Unity,
        LCM,
        MapRecording
    }
}
