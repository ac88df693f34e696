/*
 * Chart view model for the velocity rate. It appends up to four registers: VelocityRate for each
 * of the row codes "Row1" to "Row3", then VelocityRateForward for the first measuring point. It
 * labels the series with an all-paths entry followed by numbered paths, and takes the format and
 * the title from the Speed units. It overrides no value conversion, so values reach the base
 * ExpressionValue as the base class produces them.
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
    class VelocityFlowRateViewModel : ChartRowSeriesViewModel
    {
        /// <summary>
        /// Passing ChartTypeEnum.VolumeFlowRate tells the base class which chart this instance
        /// serves.
        /// </summary>
        public VelocityFlowRateViewModel(IModbus modbusService, ILogger logger, ISqliteAccessService sqliteAccessService, IUnitsService unitsService)
            : base(modbusService, sqliteAccessService, unitsService, logger, ChartTypeEnum.VolumeFlowRate)
        {
        }

        protected override void GetChartRegisters()
        {
            // Whatever the base implementation adds is kept, and the lookups below append after it
            // in a fixed order: Row1, Row2, Row3, then the measuring point.
            base.GetChartRegisters();
            // First() throws if the device has no measuring points, and it runs before any row
            // lookup.
            IMeasurePoint measurePoint = _modbusService.DeviceProperties.MeasuringPoints.First();
            var firstRegister = _modbusService.GetRegisterByCode(RegisterCodeEnum.VelocityRate, "Row1");
            // Each lookup is skipped when it returns null, so a device with fewer rows simply adds
            // fewer registers.
            if (firstRegister != null)
            {
                Registers.Add(firstRegister);
            }

            var secondRegister = _modbusService.GetRegisterByCode(RegisterCodeEnum.VelocityRate, "Row2");
            if (secondRegister != null)
            {
                Registers.Add(secondRegister);
            }

            var thirdRegister = _modbusService.GetRegisterByCode(RegisterCodeEnum.VelocityRate, "Row3");
            if (thirdRegister != null)
            {
                Registers.Add(thirdRegister);
            }

            // This lookup uses a different register code, VelocityRateForward, and looks it up by
            // measuring point rather than by row code.
            RegisterModel registerModel = _modbusService.GetRegisterByCode(RegisterCodeEnum.VelocityRateForward, measurePoint);
            if (registerModel != null)
            {
                Registers.Add(registerModel);
            }
        }

        protected override void CreateLabel()
        {
            // The all-paths label is always added first, even when Registers is empty.
            Labels.Add(Resources.AllPath);
            // The loop stops at Count - 1 because the all-paths label stands for one register.
            // With three registers this gives AllPath, Path2, Path1.
            for (int i = Registers.Count - 1; i >= 1; i--)
            {
                Labels.Add($"{Resources.Path}{i}");
            }
        }



        /// <summary>
        /// The maximized view uses seven decimals. Otherwise a Speed Formula of 1000 or more, or of
        /// 0.001 or less, selects G2, and a Formula of 1 gives two fixed decimals (2.345 shows as
        /// 2.35).
        /// </summary>
        protected override string GetFormatter()
        {
            var unitsModel = UnitsService.GetCaption(UnitsEnum.Speed);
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
            return UnitsService?.Captions.SpeedCaption.Caption;
        }
    }
}
