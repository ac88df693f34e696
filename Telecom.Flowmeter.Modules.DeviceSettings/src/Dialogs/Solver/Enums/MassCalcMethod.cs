#pragma warning disable 1591

using System;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Solver.Enums
{
    /// <summary>
    /// Zero selects ByVolumeCalcMethod, so a zeroed field means the volume-based method.
    /// </summary>
    internal enum MassCalcMethod : UInt16 // Метод расчета массы
    {
        /// Плотность ОК умножается на постоянную составляющую молярной массы. 
        ByVolumeCalcMethod = 0,

        /// Определяется молярная масса с учетом подключенного датчика углекислого газа.
        HydroCarbon = 1,
    }

}
