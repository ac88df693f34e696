namespace Telecom.Flowmeter.Modules.ExternalDisplay.Enums
{
    /// <summary>
    /// Physical quantity a display unit belongs to. Invalid, the default, holds the units of no
    /// quantity (none, decibel, percent).
    /// </summary>
    public enum HartDataGroupEnum
    {
        Invalid = 0,
        Temperature,
        Pressure,
        VolumetricFlow,
        Velocity,
        Volume,
        MassFlow,
        MolarMassFlow,
        Mass
    }
}
