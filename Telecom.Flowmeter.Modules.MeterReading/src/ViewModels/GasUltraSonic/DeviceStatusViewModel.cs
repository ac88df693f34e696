/*
 * Charts one status value per path of the first measuring point, shown in the user's speed unit.
 * GetChartRegisters collects one register per path and CreateLabel names the rows in reverse path
 * order. ExpressionValue and GetFormatter both depend on the speed unit currently chosen in the
 * units service.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media;
using LiveCharts.Wpf;
using NLog;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Modules.MeterReading.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Units;

namespace Telecom.Flowmeter.Modules.MeterReading.ViewModels.GasUltraSonic
{
    /// <seealso cref="Telecom.Flowmeter.Modules.MeterReading.ViewModels.ChartRowSeriesViewModel" />
    internal class DeviceStatusViewModel : ChartRowSeriesViewModel
    {
        #region Constructors

        /// <summary>
        /// Passes ChartTypeEnum.DeviceStatus to the base class, and its values go through speed unit
        /// conversion.
        /// </summary>
        public DeviceStatusViewModel(IModbus modbusService, ILogger logger, ISqliteAccessService sqliteAccessService, IUnitsService unitsService) : base(modbusService, sqliteAccessService, unitsService, logger, ChartTypeEnum.DeviceStatus)
        {
            IsCross = modbusService.DeviceProperties.IsCross;
            // FindResource throws for a key missing from the application resources, and a resource
            // that is not a Brush leaves the color null.
            MinusValuesColor = Application.Current.FindResource("LiveCharts.RowAlternative.Static.Background") as Brush;
        }

        #endregion

        #region Properties

        protected Brush MinusValuesColor
        {
            get;
            private set;
        }

        private bool IsCross
        {
            get;
            set;
        }

        #endregion

        #region Methods

        protected override void GetChartRegisters()
        {
            base.GetChartRegisters();

            var currentMeasurePoint = _modbusService.DeviceProperties.MeasuringPoints.First();

            foreach (var path in currentMeasurePoint.Paths)
            {
                // A path without this register is skipped, so label numbers count the registers
                // found, not the device's path codes.
                var value = _modbusService.GetRegisterByCode(RegisterCodeEnum.PathStatus, path.Code);

                if (value != null)
                    Registers.Add(value);
            }
        }

        protected override double ExpressionValue(double currentValue)
        {
            // The raw value is converted to the selected speed unit before the base class applies
            // its own expression.
            return base.ExpressionValue(UnitsService.GetUnitsValue(UnitsEnum.Speed, currentValue));
        }

        protected override void CreateLabel()
        {
            for (var i = Registers.Count; i >= 1; i--)
            {
                Labels.Add($"{Resources.Path}{i}");
            }
        }

        protected override string GetFormatter()
        {
            var speedCaption = UnitsService.GetCaption(UnitsEnum.Speed);

            if (IsMaximize)
            {
                return "0.0000000";
            }

            // A maximized chart has already returned seven decimals above. Otherwise, a missing
            // formula or a factor such as 3.6 keeps two decimals, while a factor of 3600 or 0.0005
            // switches to two significant digits.
            if (speedCaption.Formula == null)
            {
                return "0.00";
            }

            if (speedCaption.Formula >= 1000 || speedCaption.Formula <= 0.001)
            {
                return "G2";
            }

            return "0.00";
        }

        protected override string GetTitle()
        {
            return UnitsService?.Captions.SpeedCaption.Caption;
        }

        #endregion
    }
}
