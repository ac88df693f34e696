/*
 * Code-behind that resolves its view model from the service locator, uses it as the data context,
 * and disposes it when the control is unloaded.
 */
using System.Windows.Controls;
using CommonServiceLocator;

namespace Telecom.Flowmeter.Modules.ExternalDisplay.Components.Settings
{
    public partial class SettingsComponentView : UserControl
    {
        public SettingsComponentView()
        {
            InitializeComponent();

            var viewModel = ServiceLocator.Current.GetInstance<SettingsComponentViewModel>();
            DataContext = viewModel;
            Unloaded += (s, e) => viewModel.Dispose();
        }
    }
}
