/*
 * Feeds the ChartRowSeriesViewModel base with the RadToPeakFloGasEnrgyHet register of the device's
 * first measuring point. Unlike the pressure charts, it does not override ExpressionValue, so
 * readings reach the base expression step unconverted. Its number format does not depend on a unit
 * factor.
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
    /// P333 Представляет данные для построения тренда тепловой энергии потока, протекающего по трубопроводу.
    /// </summary>
    internal class ThermalEnergyViewModel : ChartRowSeriesViewModel
    {
        public ThermalEnergyViewModel(IModbus modbusService, ILogger logger, ISqliteAccessService sqliteAccessService, IUnitsService unitsService) :
            base(modbusService, sqliteAccessService, unitsService, logger, ChartTypeEnum.ThermalEnergy)
        {

        }

        /// <summary>
        /// Получение регистров для построения тренда
        /// </summary>
        protected override void GetChartRegisters()
        {
            base.GetChartRegisters();
            // First throws if no measuring point exists, and an unknown register is skipped.
            IMeasurePoint measurePoint = _modbusService.DeviceProperties.MeasuringPoints.First();
            RegisterModel register = _modbusService.GetRegisterByCode(RegisterCodeEnum.RadToPeakFloGasEnrgyHet, measurePoint.Code);
            if (register != null) Registers.Add(register);
        }

        /// <summary>
        /// Метод создания меток графика
        /// </summary>
        protected override void CreateLabel()
        {
            // With one register this adds one label, Resources.Mp followed by 1.
            for (int i = Registers.Count; i >= 1; i--)
            {
                Labels.Add($"{Resources.Mp}{i}");
            }
        }

        protected override string GetFormatter()
        {
            // Seven significant digits when maximized, two otherwise; no unit factor is consulted.
            if (IsMaximize) return "G7";
            return "G2";
        }

        protected override string GetTitle()
        {
            // The title comes from the heat quantity caption and is null when there is no units
            // service.
            return UnitsService?.Captions.HeatQuantityCaption.Caption;
        }
    }
}
