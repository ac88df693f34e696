/*
 * Code-behind that loads the control's markup and, on disposal, releases the bound view model.
 */
using System;
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.MeterReading.Views.LiquidUltraSonic
{
    public partial class PathValuesView : UserControl, IDisposable
    {
        public PathValuesView()
        {
            InitializeComponent();
        }

        public void Dispose()
        {
            (DataContext as IDisposable)?.Dispose();
            // Cleared last, so a second Dispose call does nothing.
            DataContext = null;
        }
    }
}
