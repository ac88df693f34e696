/*
 * Code-behind for a WPF user control: the constructor builds the XAML-declared layout, and Dispose
 * releases the bound data context before clearing it.
 */
using System;
using System.Windows.Controls;
using LiveCharts;
using LiveCharts.Wpf;
using Telecom.Flowmeter.Modules.MeterReading.ViewModels;
using Telecom.Flowmeter.Services.Units;
using Telecom.Flowmeter.Modules.MeterReading;
using NLog;
using Telecom.Flowmeter.Common.Scales.Enums;
using System.Windows;
using Telecom.Flowmeter.BusinessAccess;
using Prism.Events;
using Telecom.Flowmeter.BusinessAccess.Utility;
using Unity;
using Telecom.Flowmeter.Services.Modbus;
using Prism.Mvvm;
using Telecom.Flowmeter.Common.Scale;

namespace Telecom.Flowmeter.Modules.MeterReading.Views.GasPitot
{
    /// <summary>
    /// ReynoldsNumberView.xaml 的交互逻辑
    /// </summary>
    public partial class ReynoldsNumberView : UserControl, IDisposable
    {
        public ReynoldsNumberView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A null context, or one that is not IDisposable, makes the cast yield null, so the
        /// null-conditional call skips disposal without throwing.
        /// </summary>
        public void Dispose()
        {
            (this.DataContext as IDisposable)?.Dispose();
            this.DataContext = null;
        }
    }
}
