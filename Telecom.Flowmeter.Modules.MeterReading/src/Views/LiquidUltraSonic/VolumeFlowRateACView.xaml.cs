/*
 * Volume flow rate chart view; Dispose disposes a disposable view model, then clears DataContext
 * so its bindings release it.
 */
using System;
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.MeterReading.Views.LiquidUltraSonic
{
    public partial class VolumeFlowRateACView : UserControl, IDisposable
    {
        public VolumeFlowRateACView()
        {
            InitializeComponent();
        }

        public void Dispose()
        {
            (DataContext as IDisposable)?.Dispose();
            DataContext = null;
        }
    }
}
