/*
 * Code-behind for the development page; its constructor only builds the XAML content.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.Development.Views
{
    public partial class DevelopmentView : UserControl
    {
        public DevelopmentView()
        {
            InitializeComponent();
        }
    }
}
