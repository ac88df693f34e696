/*
 * Actual current chart view; Dispose disposes a disposable view model and then drops it from
 * DataContext.
 */
using System;
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.MeterReading.Views.LiquidUltraSonic
{
    public partial class ActualCurrentView : UserControl, IDisposable
    {
        public ActualCurrentView()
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
