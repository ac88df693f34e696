using System;
using System.Windows;
using System.Windows.Controls;
using Telecom.Flowmeter.Modules.MeterReading.ViewModels;

namespace Telecom.Flowmeter.Modules.MeterReading.Views
{
    public partial class ChartTimeLineView : UserControl, IDisposable
    {
        public ChartTimeLineView()
        {
            InitializeComponent();
            // The view model builds its plot and chart list once it knows the window hosting it.
            Loaded += (s, e) =>
            {
                if (DataContext is ChartTimeLineViewModel viewModel && viewModel.MainWindow == null)
                    viewModel.MainWindow = Window.GetWindow(this);
            };
        }

        public void Dispose()
        {
            (DataContext as IDisposable)?.Dispose();
            DataContext = null;
        }
    }
}
