/*
 * Actual frequency chart view; Dispose disposes the view model when it is IDisposable, then sets
 * DataContext to null.
 */
using System;
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.MeterReading.Views.LiquidUltraSonic
{
    public partial class ActualFrequencyView : UserControl, IDisposable
    {
        public ActualFrequencyView()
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
