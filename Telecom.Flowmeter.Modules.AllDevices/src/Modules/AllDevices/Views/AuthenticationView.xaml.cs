/*
 * Code-behind that only builds the authentication view from its markup.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.AllDevices.Views
{
    public partial class AuthenticationView : UserControl
    {
        public AuthenticationView()
        {
            InitializeComponent();
        }
    }
}
