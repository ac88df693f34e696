/*
 * Code-behind for the solver settings tab. Its constructor only loads the XAML-defined content
 * through InitializeComponent.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Solver
{
    /// <summary>
    /// Логика взаимодействия для SolverSettingsView.xaml
    /// </summary>
    public partial class SolverSettingsView : TabItem
    {
        public SolverSettingsView()
        {
            InitializeComponent();
        }
    }
}
