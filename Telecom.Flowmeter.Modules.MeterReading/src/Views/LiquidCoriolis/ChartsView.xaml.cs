/*
 * Container control whose Dispose forwards disposal to five named child views in a fixed order;
 * its own data context is not disposed or cleared.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.MeterReading.Views.LiquidCoriolis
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

            // These run one after another, so an exception thrown by one child leaves the children
            // listed after it undisposed.
            ChartPathValuesView.Dispose();
            ChartDriveCoilCurrentView.Dispose();
            ChartTubeVibrationFrequencyView.Dispose();
            CharRightSignalAmplitudeView.Dispose();
            CharLeftSignalAmplitudeView.Dispose();
        }
    }
}
