namespace Telecom.Flowmeter.Modules.Pulse.Composition.Settings
{
    /// <summary>
    /// Режим работы модуля СИ.
    /// </summary>
    internal enum PulseWorkModeEnum
    {
        /// <summary>
        /// 1 - раздельная работа каналов с общей перефазировкой.
        /// </summary>
        OperatingPhaseShift = 1,

        /// <summary>
        /// 2 - раздельная работа каналов, перефазировка произвольная.
        /// </summary>
        OperatingSeparateOutputs = 2,

        /// <summary>
        /// 3 -  раздельная работа каналов, произвольная перефазировка, формирование частоты
        /// последовательности импульсов задается регистром частоты импульсов.
        /// </summary>
        Testing = 3,

        /// <summary>
        /// 4 - сон, без считывания текущего состояния прибора
        /// </summary>
        Sleep = 4
    }
}
