/*
 * Builds the live zero chart row for the device's first measuring point, in the selected mass flow
 * rate unit. GetChartRegisters appends this point's register after the base registers. CreateLabel
 * then numbers the series from the total count. The number format and title are taken from the
 * same mass flow rate unit that ExpressionValue converts into.
 */
namespace Telecom.Flowmeter.Modules.MeterReading.ViewModels.LiquidCoriolis
{
    using System.Linq;

    using Telecom.Flowmeter.BusinessAccess;
    using Telecom.Flowmeter.BusinessAccess.Enums;
    using Telecom.Flowmeter.Services.Modbus;
    using Telecom.Flowmeter.Services.Units;

    /// <summary>
    /// <see cref="LiveZeroViewModel"/>
    /// </summary>
    internal class LiveZeroViewModel : ChartRowSeriesViewModel
    {
        /// <summary>
        /// Passes ChartTypeEnum.LiveZero so the base chart is tied to this chart type.
        /// </summary>
        public LiveZeroViewModel(IModbus modbusService, NLog.ILogger logger, ISqliteAccessService sqliteAccessService, IUnitsService unitsService)
            : base(modbusService, sqliteAccessService, unitsService, logger, ChartTypeEnum.LiveZero)
        {
        }

        /// <summary>
        /// Runs the base lookup first, so its registers stay ahead of the one appended here.
        /// </summary>
        protected override void GetChartRegisters()
        {
            base.GetChartRegisters();

            // First() throws InvalidOperationException when the device reports no measuring
            // points. Only the first point's register is looked up.
            var mp = _modbusService.DeviceProperties.MeasuringPoints.First();
            var registerModel = _modbusService.GetRegisterByCode(RegisterCodeEnum.LiveZeroMeasurePoint1, mp.Code);

            // Null means the device has no such register, and it is left out rather than added.
            if (registerModel != null)
            {
                Registers.Add(registerModel);
            }
        }

        protected override void CreateLabel()
        {
            // Labels are added in descending order. Three registers give the prefix plus 3, 2 and
            // 1, and zero registers give none.
            for (var i = Registers.Count; i >= 1; i--)
            {
                Labels.Add($"{Properties.Resources.Mp}{i}");
            }
        }

        protected override double ExpressionValue(double currentValue)
        {
            // The raw reading is converted to the chosen mass rate unit, the unit of the title,
            // before the base expression is applied.
            return base.ExpressionValue(UnitsService.GetUnitsValue(UnitsEnum.FlowRateMass, currentValue));
        }

        protected override string GetFormatter()
        {
            var caption = UnitsService.GetCaption(UnitsEnum.FlowRateMass);

            // Seven decimals apply whenever the chart is maximized, before the unit Formula is
            // checked.
            if (IsMaximize)
            {
                return "0.0000000";
            }

            // A unit without a Formula value falls back to two decimals.
            if (caption.Formula == null)
            {
                return "0.00";
            }

            // Formula values at or beyond 1000 or 0.001, zero and negatives included, use G2 with
            // two significant digits. For example, 0.5 stays at two decimals.
            if (caption.Formula >= 1000 || caption.Formula <= 0.001)
            {
                return "G2";
            }

            return "0.00";
        }

        protected override string GetTitle()
        {
            // The whole member chain short-circuits to null if UnitsService is null.
            return UnitsService?.Captions.FlowRateMassCaption.Caption;
        }
    }
}
