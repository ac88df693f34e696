/*
 * Chart view model for the hydrodynamic coefficient. It adds one register to the chart's register
 * list and supplies the labels, a number format and a fixed title. Unlike the unit-based charts,
 * it overrides no value conversion and never queries the units service, so values reach the base
 * ExpressionValue exactly as the base class produces them.
 */
using Prism.Mvvm;
using System.Linq;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Settings.Common;
using LiveCharts;
using LiveCharts.Wpf;
using System.Windows;
using Telecom.Flowmeter.Common.Cultures;
using Telecom.Flowmeter.Common.Helpers;
using System.Windows.Threading;
using Telecom.Flowmeter.Modules.MeterReading.Properties;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;
using Telecom.Flowmeter.BusinessAccess.Models.Values;
using Unity;
using NLog;
using Telecom.Flowmeter.BusinessAccess.Models.Devices;
using OxyPlot;
using Telecom.Flowmeter.Common.Interfaces;
using OxyPlot.Series;
using OxyPlot.Axes;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.Services.Units;

namespace Telecom.Flowmeter.Modules.MeterReading.ViewModels.LiquidUltraSonic
{
    class HydrodynamicCoeffViewModel : ChartRowSeriesViewModel
    {
        /// <summary>
        /// Passing ChartTypeEnum.HydrodynamicCoeff tells the base class which chart this instance
        /// serves.
        /// </summary>
        public HydrodynamicCoeffViewModel(IModbus modbusService, ILogger logger, ISqliteAccessService sqliteAccessService, IUnitsService unitsService)
            : base(modbusService, sqliteAccessService, unitsService, logger, ChartTypeEnum.HydrodynamicCoeff)
        {
        }

        protected override void GetChartRegisters()
        {
            // Whatever the base implementation adds is kept, and the coefficient register is
            // appended after it.
            base.GetChartRegisters();

            // First() throws if the device lists no measuring points, and only the first point is
            // charted.
            IMeasurePoint measurePoint = _modbusService.DeviceProperties.MeasuringPoints.First();
            RegisterModel registerModel = _modbusService.GetRegisterByCode(RegisterCodeEnum.ExtraHydrodynamicCoeff, measurePoint);
            if (registerModel != null)
            {
                Registers.Add(registerModel);
            }
        }

        protected override void CreateLabel()
        {
            // Labels run in descending order from Registers.Count down to 1, and an empty list
            // gives no labels.
            for (int i = Registers.Count; i >= 1; i--)
            {
                Labels.Add($"{Resources.Path}{i}");
            }
        }

        /// <summary>
        /// The format does not depend on any unit: seven decimals when maximized, otherwise two, so
        /// 0.123456 shows as 0.12.
        /// </summary>
        protected override string GetFormatter()
        {
            if (IsMaximize)
            {
                return "0.0000000";
            }

            return "0.00";
        }
        protected override string GetTitle()
        {
            // The title is a fixed string because the coefficient has no unit caption.
            return "-/-";
        }
    }

}
