/*
 * Code-behind of the shooting order view; it only loads the XAML.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.PathDiagnostics.Views
{
    public partial class ShootingOrderView : UserControl
    {
        public ShootingOrderView()
        {
            InitializeComponent();
        }
    }
}
