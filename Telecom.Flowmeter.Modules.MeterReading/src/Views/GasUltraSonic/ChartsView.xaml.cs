/*
 * Container control that loads its markup; Dispose walks eight named child chart views in turn and
 * lets each release its own resources, while its own data context is left as is.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Telecom.Flowmeter.Modules.MeterReading.ViewModels.GasUltraSonic;

namespace Telecom.Flowmeter.Modules.MeterReading.Views.GasUltraSonic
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
            // These are plain sequential calls, so if one child throws, the children listed after
            // it are not disposed.
            ChartVelocityOfGasView.Dispose();
            ChartVelocityOfSoundView.Dispose();
            ChartPerformanceView.Dispose();
            ChartAutomaticGainControlView.Dispose();
            ChartSignalNoiseRelationView.Dispose();
            ChartRelativeTurbulenceView.Dispose();
            ChartProfileCorrectionView.Dispose();
            ChartDeviceStatusView.Dispose();

        }
    }
}
