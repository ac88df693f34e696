using System;
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.Calibration.Views.LiquidCoriolis
{
    public partial class CalibrationView : UserControl
    {
        public CalibrationView()
        {
            InitializeComponent();
            // The view model gives the device back (mode, polling) when the screen is left.
            Unloaded += (sender, e) => (DataContext as IDisposable)?.Dispose();
        }
    }
}
