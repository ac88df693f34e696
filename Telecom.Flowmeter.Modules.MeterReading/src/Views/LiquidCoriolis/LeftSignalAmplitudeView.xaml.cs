/*
 * User control that builds its markup and, on Dispose, passes disposal to any IDisposable data
 * context before clearing that context.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Telecom.Flowmeter.Modules.MeterReading.ViewModels.LiquidCoriolis;

namespace Telecom.Flowmeter.Modules.MeterReading.Views.LiquidCoriolis
{
    /// <summary>
    /// LeftSignalAmplitudeView.xaml 的交互逻辑
    /// </summary>
    public partial class LeftSignalAmplitudeView : UserControl, IDisposable
    {
        public LeftSignalAmplitudeView()
        {
            InitializeComponent();
        }

        public void Dispose()
        {

            (DataContext as IDisposable)?.Dispose();
            // A null local value is inherited by descendants, so every binding inside this control
            // loses its source along with it.
            DataContext = null;
        }
    }
}
