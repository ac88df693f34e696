/*
 * A WPF user control whose Dispose disposes its data context only when that object implements
 * IDisposable, then sets the context to null.
 */
using System;
using System.Windows.Controls;
using NLog;
using Prism.Events;


namespace Telecom.Flowmeter.Modules.MeterReading.Views.GasPitot
{    
    /// <summary>
    /// PathValuesView.xaml 的交互逻辑
    /// </summary>
    public partial class PathValuesView : UserControl, IDisposable
    {
        public PathValuesView()
        {
            InitializeComponent();
        }

        public void Dispose()
        {
            (this.DataContext as IDisposable)?.Dispose();
            this.DataContext = null;
        }
    }
}
