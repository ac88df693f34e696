using System;
using System.Windows;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Solver.Enums
{
    /// <summary>
    /// Value 0 uses the fixed operating temperature. Values 1 to 3 pick the temperature channel
    /// with the same number.
    /// </summary>
    internal enum TemperatureSource : UInt16 // Источник измерения температуры
    {
        /// Константное значение задается в поле "Температура в рабочих условиях"
        ConstValue = 0,

        ///  Используется канал температуры 1
        MeasTemperature1 = 1,

        ///  Используется канал температуры 2
        MeasTemperature2 = 2,

        ///  Используется канал температуры 3   
        MeasTemperature3 = 3,
    }
}
