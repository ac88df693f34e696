/*
 * WPF user control code-behind; InitializeComponent builds the layout its XAML declares.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.Shields.Views
{
    public partial class ReadableFormPitoView : UserControl
    {
        public ReadableFormPitoView()
        {
            InitializeComponent();
        }
    }
}
