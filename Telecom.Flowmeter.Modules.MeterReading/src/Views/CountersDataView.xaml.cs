/*
 * Counters view whose Dispose disposes a disposable view model, then clears DataContext so its
 * bindings release it.
 */
using System;
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.MeterReading.Views
{
    public partial class CountersDataView : UserControl, IDisposable
    {
        public CountersDataView()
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
