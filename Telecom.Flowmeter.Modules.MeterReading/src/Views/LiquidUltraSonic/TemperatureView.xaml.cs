/*
 * Code-behind whose Dispose disposes any disposable view model before detaching it.
 */
using System;
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.MeterReading.Views.LiquidUltraSonic
{
    public partial class TemperatureView : UserControl, IDisposable
    {
        public TemperatureView()
        {
            InitializeComponent();
        }

        public void Dispose()
        {
            (DataContext as IDisposable)?.Dispose();
            // Cleared after disposing, so a repeat call does nothing.
            DataContext = null;
        }
    }
}
