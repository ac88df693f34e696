using System;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Solver.Enums
{
    /// <summary>
    /// ConstValue (0) and ConstPressure (5) are both constant sources. Odd codes are gauge sensors
    /// and even nonzero codes are absolute sensors.
    /// </summary>
    internal enum PressureSource : UInt16 // Источник давления
    {
        ConstValue = 0,         /// Постоянное значение

        GaugePressureSensor1 = 1,  /// Пьезодатчик избыточного давления 1

        AbsolutePressureSensor1 = 2,     /// Пьезодатчик абсолютного давления 1

        GaugePressureSensor2 = 3,   /// Пьезодатчик избыточного давления 2

        AbsolutePressureSensor2 = 4,     /// Пьезодатчик абсолютного давления 2

        ConstPressure = 5,     /// Постоянное значение
    }
}
