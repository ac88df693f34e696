/*
 * Code-behind for a control that builds its markup; Dispose hands disposal to an IDisposable data
 * context and then clears the context.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Telecom.Flowmeter.Services.Units.Configs;

namespace Telecom.Flowmeter.Modules.MeterReading.Views.GasUltraSonic
{
    /// <summary>
    /// VelocityOfGasView.xaml 的交互逻辑
    /// </summary>
    public partial class VelocityOfGasView : UserControl, IDisposable
    {
        
        public VelocityOfGasView()
        {
            InitializeComponent();
           
        }

        public void Dispose()
        {

            (DataContext as IDisposable)?.Dispose();
            // The local null value is inherited by child elements, so bindings beneath this
            // control also lose their source.
            DataContext = null;
        }
    }
}
