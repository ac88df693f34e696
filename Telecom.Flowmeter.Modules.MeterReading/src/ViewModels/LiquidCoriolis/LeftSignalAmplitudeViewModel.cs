/*
 * Builds the left signal chart row for the device's first measuring point, shown in the selected
 * voltage unit. The base class gathers its registers before this class appends one more. The
 * labels come from the final register count. The raw values, number format and title all follow
 * the voltage unit chosen in the units service.
 */
namespace Telecom.Flowmeter.Modules.MeterReading.ViewModels.LiquidCoriolis
{
    using System.Linq;

    using Telecom.Flowmeter.BusinessAccess;
    using Telecom.Flowmeter.BusinessAccess.Enums;
    using Telecom.Flowmeter.Services.Modbus;
    using Telecom.Flowmeter.Services.Units;

    /// <summary>
    /// <see cref="LeftSignalAmplitudeViewModel"/>
    /// </summary>
    internal class LeftSignalAmplitudeViewModel : ChartRowSeriesViewModel
    {
        /// <summary>
        /// Passes ChartTypeEnum.LeftSignalAmplitude so the base chart is tied to this chart type.
        /// </summary>
        public LeftSignalAmplitudeViewModel(IModbus modbusService, NLog.ILogger logger, ISqliteAccessService sqliteAccessService, IUnitsService unitsService)
            : base(modbusService, sqliteAccessService, unitsService, logger, ChartTypeEnum.LeftSignalAmplitude)
        {
        }

        /// <summary>
        /// Base registers must be collected first, because this override only appends to Registers.
        /// </summary>
        protected override void GetChartRegisters()
        {
            base.GetChartRegisters();

            // Uses the register coded LeftSignalAzimuthMeasurePoint1 for the first point. First()
            // throws if the device has no measuring points.
            var mp = _modbusService.DeviceProperties.MeasuringPoints.First();
            var registerModel = _modbusService.GetRegisterByCode(RegisterCodeEnum.LeftSignalAzimuthMeasurePoint1, mp.Code);

            // A register the device lacks is skipped, so no null entry reaches the chart.
            if (registerModel != null)
            {
                Registers.Add(registerModel);
            }
        }

        protected override void CreateLabel()
        {
            // Counts down, so with two registers the labels are the prefix plus 2, then the prefix
            // plus 1. An empty Registers list adds no label.
            for (var i = Registers.Count; i >= 1; i--)
            {
                Labels.Add($"{Properties.Resources.Mp}{i}");
            }
        }

        protected override double ExpressionValue(double currentValue)
        {
            // The raw value is converted into the chosen voltage unit before the base expression
            // sees it.
            return base.ExpressionValue(UnitsService.GetUnitsValue(UnitsEnum.Voltage, currentValue));
        }

        protected override string GetFormatter()
        {
            var caption = UnitsService.GetCaption(UnitsEnum.Voltage);

            // The maximized view takes priority and always gets seven decimals.
            if (IsMaximize)
            {
                return "0.0000000";
            }

            if (caption.Formula == null)
            {
                return "0.00";
            }

            // Very large or very small Formula values use G2, two significant digits. Formula 1000
            // or 0.001 matches, while 0.01 gives two decimals.
            if (caption.Formula >= 1000 || caption.Formula <= 0.001)
            {
                return "G2";
            }

            return "0.00";
        }

        protected override string GetTitle()
        {
            // Returns null when UnitsService is null, because ?. skips the rest of the chain.
            return UnitsService?.Captions.VoltageCaption.Caption;
        }
    }
}
