namespace Telecom.Flowmeter.Modules.IoCheck.Enums
{
    /// <summary>
    /// How an analog input is checked: by the measured current alone, or through the HART sensors
    /// on the line, whose addresses the test writes.
    /// </summary>
    public enum TestModeEnum
    {
        AnalogInTestByCurrent = 0,
        AnalogInTestByHart = 1,
    }
}
