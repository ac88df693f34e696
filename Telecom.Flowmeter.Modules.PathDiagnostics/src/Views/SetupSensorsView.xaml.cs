/*
 * Code-behind of the sensor setup view; it only loads the XAML.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.PathDiagnostics.Views
{
    public partial class SetupSensorsView : UserControl
    {
        public SetupSensorsView()
        {
            InitializeComponent();
        }
    }
}
