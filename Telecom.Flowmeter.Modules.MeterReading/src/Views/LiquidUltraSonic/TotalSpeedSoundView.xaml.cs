/*
 * Total speed of sound chart view; Dispose disposes the view model if IDisposable and then sets
 * DataContext to null.
 */
using System;
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.MeterReading.Views.LiquidUltraSonic
{
    public partial class TotalSpeedSoundView : UserControl, IDisposable
    {
        public TotalSpeedSoundView()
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
