/*
 * Chart view model for the medium temperature. It adds one register to the chart's register list
 * and converts each value to the chosen temperature units before the base class processes it. It
 * also supplies the labels, the number format and the title from the units service, while
 * ChartRowSeriesViewModel decides when these overrides run.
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
    class TemperatureViewModel : ChartRowSeriesViewModel
    {
        /// <summary>
        /// Passing ChartTypeEnum.Temperature tells the base class which chart this instance serves.
        /// </summary>
        public TemperatureViewModel(IModbus modbusService, ILogger logger, ISqliteAccessService sqliteAccessService, IUnitsService unitsService)
            : base(modbusService, sqliteAccessService, unitsService, logger, ChartTypeEnum.Temperature)
        {
        }

        protected override void GetChartRegisters()
        {
            // Whatever the base implementation adds is kept, and the temperature register is
            // appended after it.
            base.GetChartRegisters();

            // First() throws if the device lists no measuring points, and only the first point is
            // charted.
            IMeasurePoint measurePoint = _modbusService.DeviceProperties.MeasuringPoints.First();
            RegisterModel registerModel = _modbusService.GetRegisterByCode(RegisterCodeEnum.ExtraMediumTemperature, measurePoint);
            // If the device has no such register, the list is left as it is rather than getting a
            // null entry.
            if (registerModel != null)
            {
                Registers.Add(registerModel);
            }
        }
        protected override double ExpressionValue(double currentValue)
        {
            // The units conversion happens first, so the base expression receives temperature
            // already in the user's units.
            return base.ExpressionValue(UnitsService.GetUnitsValue(UnitsEnum.Temperature, currentValue));
        }

        protected override void CreateLabel()
        {
            // Labels run in descending order. One register gives a single label made of Path text
            // plus "1", and an empty list gives none.
            for (int i = Registers.Count; i >= 1; i--)
            {
                Labels.Add($"{Resources.Path}{i}");
            }
        }

        /// <summary>
        /// The maximized view uses seven decimals whatever the unit. Otherwise a Formula of 1000 or
        /// more, or of 0.001 or less, selects G2 with two significant digits, and a Formula of 1
        /// gives two fixed decimals (21.456 shows as 21.46).
        /// </summary>
        protected override string GetFormatter()
        {
            var unitsModel = UnitsService.GetCaption(UnitsEnum.Temperature);
            if (IsMaximize)
            {
                return "0.0000000";
            }

            if (unitsModel.Formula >= 1000 || unitsModel.Formula <= 0.001)
            {
                return "G2";
            }

            return "0.00";
        }
        protected override string GetTitle()
        {
            // The null-conditional operator yields null only when UnitsService itself is null.
            return UnitsService?.Captions.TemperatureCaption.Caption;
        }
    }

}
