/*
 * Code-behind for the help screen; it only loads its XAML.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.Help.Views
{
    public partial class HelpView : UserControl
    {
        public HelpView()
        {
            InitializeComponent();
        }
    }
}
