/*
 * Code-behind that only loads the external display view's XAML.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.ExternalDisplay.Views
{
    /// <summary>
    /// ExternalDisplayView.xaml
    /// </summary>
    public partial class ExternalDisplayView : UserControl
    {
        public ExternalDisplayView()
        {
            InitializeComponent();
        }
    }
}
