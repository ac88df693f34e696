/*
 * User control that loads its markup and, when disposed, disposes its data context if it supports
 * that and then sets the context to null.
 */
using OxyPlot;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.VisualStyles;
using Telecom.Flowmeter.Services.Units.Configs;

namespace Telecom.Flowmeter.Modules.MeterReading.Views.GasUltraSonic
{
    /// <summary>
    /// VelocityOfSoundView.xaml 的交互逻辑
    /// </summary>
    public partial class VelocityOfSoundView : UserControl, IDisposable
    {
        public VelocityOfSoundView()
        {
            InitializeComponent();
        }

        public void Dispose()
        {

            (DataContext as IDisposable)?.Dispose();
            // Cleared after the dispose call so the object can still be reached; on a later call
            // the null context makes the method do nothing.
            DataContext = null;
        }
    }
}
