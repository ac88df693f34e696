/*
 * Liquid meter chart page hosting ten chart views. Dispose disposes each named child view first,
 * then its own view model if disposable, and finally clears DataContext. Children go first, so
 * each child releases its own view model before the page lets go of its own.
 */
using System;
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.MeterReading.Views.LiquidUltraSonic
{
    public partial class ChartsView : UserControl, IDisposable
    {
        public ChartsView()
        {
            InitializeComponent();
        }

        public void Dispose()
        {
            ChartPathValuesView.Dispose();
            ChartVolumeFlowRateACView.Dispose();
            ChartVelocityFlowRateView.Dispose();
            ChartTotalSpeedSoundView.Dispose();
            ChartTotalVolumePosView.Dispose();
            ChartTotalVolumeNegView.Dispose();
            ChartTemperatureView.Dispose();
            ChartHydrodynamicCoeffView.Dispose();
            ChartActualCurrentView.Dispose();
            ChartActualFrequencyView.Dispose();
            (DataContext as IDisposable)?.Dispose();
            DataContext = null;
        }
    }
}
