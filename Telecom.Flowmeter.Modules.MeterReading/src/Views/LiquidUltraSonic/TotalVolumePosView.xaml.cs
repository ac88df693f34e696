/*
 * Positive total volume chart view; Dispose disposes a disposable view model and clears
 * DataContext afterwards.
 */
using System;
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.MeterReading.Views.LiquidUltraSonic
{
    public partial class TotalVolumePosView : UserControl, IDisposable
    {
        public TotalVolumePosView()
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
