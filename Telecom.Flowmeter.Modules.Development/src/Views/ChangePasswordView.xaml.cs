/*
 * Code-behind for the change-password dialog; it only builds the XAML content.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.Development.Views
{
    public partial class ChangePasswordView : UserControl
    {
        public ChangePasswordView()
        {
            InitializeComponent();
        }
    }
}
