/*
 * Container control whose Dispose passes disposal down to six named child views in a fixed order,
 * leaving its own data context untouched.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.MeterReading.Views.GasPitot
{
    /// <summary>
    /// ChartsView.xaml 的交互逻辑
    /// </summary>
    public partial class ChartsView : UserControl, IDisposable
    {
        public ChartsView()
        {
            InitializeComponent();
        }
        public void Dispose()
        {
            // The calls run one after another, so an exception from one child stops the children
            // listed after it from being disposed.
            ChartPathValuesView.Dispose();
            TemperatureView.Dispose();
            AbsolutePressureView.Dispose();
            ThermalEnergyView.Dispose();
            ReynoldsNumberView.Dispose();
            LossPressureView.Dispose();
        }
    }
}
