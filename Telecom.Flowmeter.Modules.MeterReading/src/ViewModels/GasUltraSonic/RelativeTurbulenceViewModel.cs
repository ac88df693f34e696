/*
 * Charts one turbulence-related value for the first measuring point and lets the user choose which
 * value. The constructor builds Parameters from whichever swirl number, profile factor and
 * asymmetry factor registers the device has. Choosing an entry replaces the contents of Registers
 * with that single register. GetChartRegisters starts on the first available of the same three
 * codes, which is the entry GetParameters selects first, and CreateLabel gives the single row a
 * measuring-point label.
 */
using System.Collections.ObjectModel;
using System.Linq;
using LiveCharts.Wpf;
using NLog;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Modules.MeterReading.Enums;
using Telecom.Flowmeter.Modules.MeterReading.Models;
using Telecom.Flowmeter.Modules.MeterReading.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Units;

namespace Telecom.Flowmeter.Modules.MeterReading.ViewModels.GasUltraSonic
{
    /// <seealso cref="Telecom.Flowmeter.Modules.MeterReading.ViewModels.ChartRowSeriesViewModel" />
    internal class RelativeTurbulenceViewModel : ChartRowSeriesViewModel
    {
        #region Properties

        public ComboBoxItem SelectedParameter
        {
            get => _SelectedParameter;

            set
            {
                // A null selection is stored but leaves Registers unchanged. Any other value, even
                // the same item again, reloads the register, because the call below does not
                // depend on whether SetProperty saw a change.
                SetProperty(ref _SelectedParameter, value);

                if (SelectedParameter != null)
                {
                    SelectedParameterChanged();
                }
            }
        }

        public ObservableCollection<ComboBoxItem> Parameters
        {
            get => _Parameters;

            set => SetProperty(ref this._Parameters, value);
        }

        private ObservableCollection<ComboBoxItem> _Parameters;
        private ComboBoxItem _SelectedParameter;

        /// <summary>
        /// This order sets both the order of the combo entries and which register is charted first.
        /// </summary>
        private readonly RegisterCodeEnum[] _registers =
        {
            RegisterCodeEnum.SwirlNumber,
            RegisterCodeEnum.ProfileFactor,
            RegisterCodeEnum.AsymmetryFactor
        };



        private bool IsCross
        {
            get;
            set;
        }

        #endregion

        #region Constructors

        public RelativeTurbulenceViewModel(IModbus modbusService, ILogger logger, ISqliteAccessService sqliteAccessService, IUnitsService unitsService) : base(modbusService, sqliteAccessService, unitsService, logger, ChartTypeEnum.RelativeTurbulence)
        {
            GetParameters();
        }

        #endregion

        #region Methods

        private void GetParameters()
        {
            var currentMp = _modbusService.DeviceProperties.MeasuringPoints.FirstOrDefault();
            // Codes the device lacks come back null and are dropped. A device with only profile
            // and asymmetry factors therefore offers those two entries and starts on profile
            // factor.
            var registers = _registers
                .Select(item => _modbusService.GetRegisterByCode(item, currentMp.Code))
                .Where(register => register != null)
                .ToList();

            Parameters = new ObservableCollection<ComboBoxItem>();

            foreach (var register in registers)
            {
                switch (register.RegisterCode.Code)
                {
                    case RegisterCodeEnum.SwirlNumber:
                        Parameters.Add(new ComboBoxItem(SeriesTypeEnum.SwirlNumber, Resources.Turbulence));
                        break;
                    case RegisterCodeEnum.ProfileFactor:
                        Parameters.Add(new ComboBoxItem(SeriesTypeEnum.ProfileFactor, Resources.ProfileFactor));
                        break;
                    case RegisterCodeEnum.AsymmetryFactor:
                        Parameters.Add(new ComboBoxItem(SeriesTypeEnum.AsymmetryFactor, Resources.AsymmetryFactor));
                        break;
                }
            }

            // Assigning through the property loads the chosen register. When no register matched,
            // the selection is null and Registers stays as it was.
            SelectedParameter = Parameters?.FirstOrDefault();
        }

        private void SelectedParameterChanged()
        {
            // Maps the selected series type back to its register code, and a series type outside
            // these three does nothing.
            switch (_SelectedParameter.SeriesType)
            {
                case SeriesTypeEnum.SwirlNumber:
                    UpdateRegisters(RegisterCodeEnum.SwirlNumber);
                    break;
                case SeriesTypeEnum.ProfileFactor:
                    UpdateRegisters(RegisterCodeEnum.ProfileFactor);
                    break;
                case SeriesTypeEnum.AsymmetryFactor:
                    UpdateRegisters(RegisterCodeEnum.AsymmetryFactor);
                    break;
            }
        }

        private void UpdateRegisters(RegisterCodeEnum registerCodeEnum)
        {
            var currentMeasurePoint = _modbusService.DeviceProperties.MeasuringPoints.FirstOrDefault();

            try
            {
                // Clearing first keeps exactly one register in the chart. A failed lookup or add
                // is logged and not passed on to the property setter.
                Registers?.Clear();
                Registers?.Add(_modbusService.GetRegisterByCode(registerCodeEnum, currentMeasurePoint.Code));
            }
            catch (System.Exception e)
            {
                _logger.Error(e);
            }
        }

        protected override void GetChartRegisters()
        {
            base.GetChartRegisters();

            var currentMeasurePoint = _modbusService.DeviceProperties.MeasuringPoints.First();

            // Takes the first code in _registers order that the device provides, which matches the
            // entry GetParameters selects.
            var register = _registers
                .Select(item => _modbusService.GetRegisterByCode(item, currentMeasurePoint.Code))
                .FirstOrDefault(item => item != null);

            if (register != null)
                Registers.Add(register);
        }


        protected override void CreateLabel()
        {
            // Only one register is charted at a time, so one label for measuring point 1 covers
            // it.
            Labels.Add($"{Resources.Mp}1");
        }


        protected override string GetFormatter()
        {
            if (!IsMaximize)
            {
                return "0.00";
            }

            return "0.0000000";
        }

        protected override string GetTitle()
        {
            return "%";
        }

        #endregion
    }
}
