using System;
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.MeterReading.Views
{
    public partial class ChartTimeLineView : UserControl, IDisposable
    {
        public ChartTimeLineView()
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
