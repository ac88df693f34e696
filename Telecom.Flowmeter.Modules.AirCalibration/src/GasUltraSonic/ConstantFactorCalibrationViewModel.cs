/*
 * Holds the single adjust factor of a constant-factor calibration and shows it as a horizontal
 * line on a LiveCharts chart. ReadFromDevice gets the value through the device manager and either
 * stores it or clears it. WriteToDevice sends the current value back. Both report failures through
 * the notification service. Every change to AdjustFactor, from the device or from the UI, moves
 * both chart points to the new value, so the chart and the property stay in step.
 */
using LiveCharts;
using LiveCharts.Configurations;
using LiveCharts.Defaults;
using LiveCharts.Definitions.Series;
using LiveCharts.Wpf;
using Prism.Mvvm;
using System;
using System.Threading.Tasks;
using Telecom.Flowmeter.Modules.AirCalibration.Properties;
using Telecom.Flowmeter.Modules.AirCalibration.Services;
using Telecom.Flowmeter.Modules.AirCalibration.ViewModels;
using Telecom.Flowmeter.Services.Notification;
using Color = System.Windows.Media.Color;
using GeometryCombineMode = System.Windows.Media.GeometryCombineMode;
using Point = System.Windows.Point;

namespace Telecom.Flowmeter.Modules.AirCalibration.GasUltraSonic
{
    internal sealed class ConstantFactorCalibrationViewModel : BindableBase, ICalibrationViewModel
    {
        #region Data members

        /// <summary>
        /// Two points at consecutive indices whose shared value draws the horizontal line; created
        /// in InitChart and changed only through SetChartLineYPosition.
        /// </summary>
        private LiveCharts.ChartValues<ObservableValue> _chartValues;

        private readonly ConstantFactorCalibrationDeviceManager _deviceManager;
        private readonly INotificationService _notificationService;

        private float? _adjustFactor;
        #endregion Data members

        #region Properties

        public Func<double, string> YFormatter { get; private set; }

        public SeriesCollection Series { get; private set; }

        public float? AdjustFactor
        {
            get => _adjustFactor;
            set
            {
                if (SetProperty(ref _adjustFactor, value))
                {
                    // Runs only when the value actually changed; null is passed on as NaN so the
                    // line has no numeric position.
                    SetChartLineYPosition(value ?? double.NaN);
                }
            }
        }

        #endregion Properties

        #region Constructors

        public ConstantFactorCalibrationViewModel(ConstantFactorCalibrationDeviceManager deviceManager,
                                                  INotificationService notificationService)
        {
            _deviceManager = deviceManager;
            _notificationService = notificationService;

            InitChart();
        }

        #endregion Constructors

        #region Methods

        private void InitChart()
        {
            _chartValues = new ChartValues<ObservableValue>();

            Series = new SeriesCollection();
            var lineSeries = new LineSeries
            {
                LineSmoothness = 0,
                Fill = System.Windows.Media.Brushes.Transparent,
                Title = Resources.ChartAxisYTitleConstantFactor,
                PointGeometry = null,
                Values = _chartValues
            };
            Series.Add(lineSeries);

            // Axis labels use two decimals, e.g. 2 shows as 2.00.
            YFormatter = value => value.ToString("0.00");

            // The starting values 0 and 1 only give the series its two points; the first
            // AdjustFactor change sets both to the same y.
            _chartValues.Add(new ObservableValue(0));
            _chartValues.Add(new ObservableValue(1));
        }

        private void SetChartLineYPosition(double yCoord)
        {
            // Both points must get the same value, otherwise the line would slant between them.
            _chartValues[0].Value = yCoord;
            _chartValues[1].Value = yCoord;
        }

        public async Task<bool> ReadFromDevice()
        {
            var readResult = await _deviceManager.ReadRegisters().ConfigureAwait(false);
            if (readResult.IsSuccess)
            {
                UpdateViewModel(readResult.Result);
            }
            else
            {
                // On a failed read the stored factor is cleared, so the view does not keep showing
                // the previous value.
                ClearViewModel();
            }
            if (!readResult.IsSuccess)
            {
                _notificationService.ShowError(string.Format(Resources.MessageErrorRequestData, Resources.Calibration), true);
            }

            return readResult.IsSuccess;
        }

        public async Task<bool> WriteToDevice()
        {
            // With no value there is nothing to send: returns false with no device call and no
            // error message.
            if (!AdjustFactor.HasValue) return false;

            var dto = new ConstantFactorCalibrationDeviceManager.Dto { AdjustFactor = AdjustFactor.Value };
            var writeResult = await _deviceManager.WriteRegisters(dto, true).ConfigureAwait(false);
            if (!writeResult)
            {
                _notificationService.ShowError(string.Format(Resources.MessageErrorWriteData, Resources.Calibration), true);
            }

            return writeResult;
        }

        public void ClearViewModel()
        {
            AdjustFactor = null;
        }

        private void UpdateViewModel(ConstantFactorCalibrationDeviceManager.Dto readResult)
        {
            AdjustFactor = readResult.AdjustFactor;
        }
       #endregion Methods
    }
}
