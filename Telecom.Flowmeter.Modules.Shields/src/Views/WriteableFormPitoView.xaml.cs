/*
 * WPF user control code-behind; InitializeComponent builds the layout its XAML declares.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.Shields.Views
{
    public partial class WriteableFormPitoView : UserControl
    {
        public WriteableFormPitoView()
        {
            InitializeComponent();
        }
    }
}
