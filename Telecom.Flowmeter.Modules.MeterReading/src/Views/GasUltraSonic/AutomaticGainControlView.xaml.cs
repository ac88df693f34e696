/*
 * Automatic gain control view; Dispose disposes the view model if it is IDisposable, then clears
 * DataContext to detach bindings.
 */
using System;
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.MeterReading.Views.GasUltraSonic
{
    public partial class AutomaticGainControlView : UserControl, IDisposable
    {
        public AutomaticGainControlView()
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
