/*
 * Chart view model for the measured frequency. It adds one register to the chart's register list
 * and converts each value to the chosen frequency units before the base class processes it. It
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
    class ActualFrequencyViewModel : ChartRowSeriesViewModel
    {
        /// <summary>
        /// Passing ChartTypeEnum.ActualFrequency tells the base class which chart this instance
        /// serves.
        /// </summary>
        public ActualFrequencyViewModel(IModbus modbusService, ILogger logger, ISqliteAccessService sqliteAccessService, IUnitsService unitsService)
            : base(modbusService, sqliteAccessService, unitsService, logger, ChartTypeEnum.ActualFrequency)
        {
        }

        protected override void GetChartRegisters()
        {
            // Whatever the base implementation adds is kept, and the frequency register is
            // appended after it.
            base.GetChartRegisters();

            // First() throws if the device lists no measuring points, and only the first point is
            // charted.
            IMeasurePoint measurePoint = _modbusService.DeviceProperties.MeasuringPoints.First();
            RegisterModel registerModel = _modbusService.GetRegisterByCode(RegisterCodeEnum.ExtraFrequency, measurePoint);
            // If the device has no such register, the list is left as it is rather than getting a
            // null entry.
            if (registerModel != null)
            {
                Registers.Add(registerModel);
            }
        }

        protected override double ExpressionValue(double currentValue)
        {
            // The units conversion happens first, so the base expression receives frequency
            // already in the user's units.
            return base.ExpressionValue(UnitsService.GetUnitsValue(UnitsEnum.Frequency, currentValue));
        }

        protected override void CreateLabel()
        {
            // Labels run in descending order. Three registers give Path text plus "3", "2" and
            // "1", and an empty list gives no labels.
            for (int i = Registers.Count; i >= 1; i--)
            {
                Labels.Add($"{Resources.Path}{i}");
            }
        }

        /// <summary>
        /// The maximized view uses seven decimals whatever the unit. Otherwise a Formula of 1000 or
        /// more, or of 0.001 or less, selects G2 (0.000123 shows as 0.00012), and a Formula of 1
        /// gives two fixed decimals.
        /// </summary>
        protected override string GetFormatter()
        {
            var unitsModel = UnitsService.GetCaption(UnitsEnum.Frequency);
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
            return UnitsService?.Captions.FrequencyCaption.Caption;
        }
    }

}
