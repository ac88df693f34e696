using System;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Solver.Enums
{
    /// <summary>
    /// No member has value 0. Codes 1, 2 and 5 match the PressureSource codes for sensor 1 and for
    /// the constant.
    /// </summary>
    internal enum PressureGagPitoSource : UInt16 // Манометрическое давление Pitot-газа
    {
        OverPressureSensor      = 1,  /// (>=1.0 МПа или RCFG_BIT_LCD_16RNG_OVER_ABSOL == 0) Пьезорезистивный датчик избыточного давления
        AbsolutePressureSensor  = 2,  /// (<1.0 МПа или RCFG_BIT_LCD_16RNG_OVER_ABSOL == 1) Пьезорезистивный датчик абсолютного давления
        ConstPressure           = 5,  /// Постоянное значение
    }
}
