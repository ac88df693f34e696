/*
 * Charts gas velocity for every path of the first measuring point in the user's speed unit, with
 * one register per path. GetChartRegisters collects the registers. CreateLabel names the rows and
 * GetRegister tells the base class which register belongs to each row, and both use the same
 * crossed order when IsCross is set. ExpressionValue converts values to the chosen speed unit, and
 * GetFormatter picks precision from that unit's formula.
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
    internal class VelocityOfGasViewModel : ChartRowSeriesViewModel
    {
        #region Constructors

        public VelocityOfGasViewModel(IModbus modbusService, ILogger logger, ISqliteAccessService sqliteAccessService, IUnitsService unitsService) : base(modbusService, sqliteAccessService, unitsService, logger, ChartTypeEnum.VelocityOfGas)
        {
            IsCross = modbusService.DeviceProperties.IsCross;
            // FindResource throws for a missing key, and a resource that is not a Brush leaves the
            // color null.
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
                var value = _modbusService.GetRegisterByCode(RegisterCodeEnum.VelocityOfGas, path.Code);

                if (value != null)
                    Registers.Add(value);
            }
        }

        protected override RegisterModel GetRegister(int index, int count)
        {
            if (IsCross)
            {
                // With 4 registers, rows 0..3 give r = 0, 2, 1, 3 and read Registers 3, 1, 2, 0,
                // which are paths 4, 2, 3, 1, the same order CreateLabel writes.
                var r = index / 2 + index % 2 * count / 2;

                return Registers[count - 1 - r];
            }

            return base.GetRegister(index, count);
        }

        protected override double ExpressionValue(double currentValue)
        {
            // Unit conversion happens before the base expression is applied.
            return base.ExpressionValue(UnitsService.GetUnitsValue(UnitsEnum.Speed, currentValue));
        }

        protected override void CreateLabel()
        {
            if (IsCross)
            {
                // Row i is labeled as path i/2 + (i%2*Count)/2 + 1, so 4 registers give Path4,
                // Path2, Path3, Path1.
                for (var i = Registers.Count - 1; i >= 0; i--)
                {
                    Labels.Add($"{Resources.Path}{i / 2 + i % 2 * Registers.Count / 2 + 1}");
                }
            }
            else
            {
                for (var i = Registers.Count; i >= 1; i--)
                {
                    Labels.Add($"{Resources.Path}{i}");
                }
            }
        }

        protected override string GetFormatter()
        {
            var speedCaption = UnitsService.GetCaption(UnitsEnum.Speed);

            if (IsMaximize)
            {
                return "0.0000000";
            }

            // A maximized chart has already returned seven decimals. Otherwise, a missing formula
            // or a factor such as 3.6 keeps two decimals, while a factor of 1000 or more, or 0.001
            // or less, switches to two significant digits.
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
