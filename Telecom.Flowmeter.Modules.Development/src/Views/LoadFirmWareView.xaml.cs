/*
 * Code-behind for this view; its constructor only builds the XAML content.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.Development.Views
{
    public partial class LoadFirmWareView : UserControl
    {
        public LoadFirmWareView()
        {
            InitializeComponent();
        }
    }
}
