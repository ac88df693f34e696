namespace Telecom.Flowmeter.Modules.IoCheck.Enums
{
    /// <summary>
    /// The check a port's wiring picture is drawn for.
    /// </summary>
    public enum IoCheckFunctionEnum
    {
        HartCheck,
        WaveformCheck,
        ResistorOn,
        ResistorOff,
    }
}
