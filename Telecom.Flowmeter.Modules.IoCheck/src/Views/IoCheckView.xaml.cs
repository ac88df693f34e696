/*
 * Code-behind for the I/O check screen; it only loads its XAML.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.IoCheck.Views
{
    public partial class IoCheckView : UserControl
    {
        public IoCheckView()
        {
            InitializeComponent();
        }
    }
}
