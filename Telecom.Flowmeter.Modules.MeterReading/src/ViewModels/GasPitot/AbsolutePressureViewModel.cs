/*
 * Feeds the ChartRowSeriesViewModel base with absolute pressure at the device's first measuring
 * point. Its overrides choose the register to read, convert each reading to the pressure unit
 * picked in the units service, label the row, and set the number format and the axis title.
 */
using NLog;
using Prism.Mvvm;
using System.Linq;
using System.Timers;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Common.ViewModels;
using Telecom.Flowmeter.Modules.MeterReading.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Units;

namespace Telecom.Flowmeter.Modules.MeterReading.ViewModels.GasPitot
{
    /// <summary>
    /// P322 Предоставляет данные для построения тренда абсолютного давления.
    /// </summary>
    internal class AbsolutePressureViewModel :  ChartRowSeriesViewModel
    {
        public AbsolutePressureViewModel(IModbus modbusService, ILogger logger, ISqliteAccessService sqliteAccessService, IUnitsService unitsService) :
            base(modbusService, sqliteAccessService, unitsService, logger, ChartTypeEnum.AbsolutePressure)
        {
        }

        /// <summary>
        /// Получение регистров для построения тренда
        /// </summary>
        protected override void GetChartRegisters()
        {
            base.GetChartRegisters();
            // Only the first measuring point is read, and First throws if the device reports none.
            // A register the service cannot find is skipped.
            IMeasurePoint measurePoint = _modbusService.DeviceProperties.MeasuringPoints.First();
            RegisterModel register = _modbusService.GetRegisterByCode(RegisterCodeEnum.MeasurementPointAbsolutePressure, measurePoint.Code);
            if (register != null) Registers.Add(register);
        }

        protected override double ExpressionValue(double currentValue)
        {
            // Converts into the selected pressure unit before the base expression step runs.
            return base.ExpressionValue(UnitsService.GetUnitsValue(UnitsEnum.Pressure, currentValue));
        }

        /// <summary>
        /// Метод создания меток графика
        /// </summary>
        protected override void CreateLabel()
        {
            // Counts down, so two registers give Resources.Mp with 2 first and then Resources.Mp
            // with 1. No registers give no label.
            for (int i = Registers.Count; i >= 1; i--)
            {
               Labels.Add($"{Resources.Mp}{i}");
            }
        }

        protected override string GetFormatter()
        {
            var unit = UnitsService.GetCaption(UnitsEnum.Pressure);

            if (IsMaximize) return "0.0000000";

            if (unit.Formula == null) return "0.00";
            // Factors of 1000 and above, or 0.001 and below (zero and negatives included), switch
            // to two significant digits. A Formula of 0.5 keeps "0.00".
            if (unit.Formula >= 1000 || unit.Formula <= 0.001) return "G2";
            return "0.00";
        }

        protected override string GetTitle()
        {
            return UnitsService?.Captions.PressureCaption.Caption;
        }
    }
}
