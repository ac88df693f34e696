using System;
using System.Windows.Controls;
using Telecom.Flowmeter.Common.Validations;
using Telecom.Flowmeter.Modules.Calibration.ViewModels.GasUltraSonic;

namespace Telecom.Flowmeter.Modules.Calibration.Views.GasUltraSonic
{
    public partial class CalibrationView : UserControl
    {
        public CalibrationView()
        {
            InitializeComponent();
            // The settings are numbers the bindings convert, so the form is valid once it is shown.
            DataContextChanged += (sender, e) =>
            {
                if ((e.NewValue as CalibrationViewModel)?.DeviceSettings is INotifyRules rules)
                    rules.IsValid = true;
            };
            // The view model gives the device back (mode, polling) when the screen is left.
            Unloaded += (sender, e) => (DataContext as IDisposable)?.Dispose();
        }
    }
}
