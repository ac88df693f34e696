namespace Telecom.Flowmeter.Modules.Calibration.Models.Common
{
    /// <summary>
    /// Imported by the liquid ultrasonic device settings view model (using static); it reads none
    /// of its members.
    /// </summary>
    public static class Enums
    {
    }
}
