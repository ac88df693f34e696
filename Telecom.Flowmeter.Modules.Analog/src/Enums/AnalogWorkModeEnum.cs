namespace Telecom.Flowmeter.Modules.Analog.Enums
{
    /// <summary>
    /// Defines the operating mode of the current loop controller
    /// </summary>
    internal enum AnalogWorkModeEnum
    {
        /// <summary>
        /// Current loop in operating mode
        /// </summary>
        Operating = 1,
        /// <summary>
        /// Current loop in test mode
        /// </summary>
        Testing = 2,
        /// <summary>
        /// Current loop in sleep mode
        /// </summary>
        Sleep = 3
    }
}
