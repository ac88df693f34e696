/*
 * Code-behind that only builds the slave port dialog's content from its markup.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.Analog.Components.Settings.Dialogs
{
    public partial class SlaveConfigureView : UserControl
    {
        public SlaveConfigureView()
        {
            InitializeComponent();
        }
    }
}
