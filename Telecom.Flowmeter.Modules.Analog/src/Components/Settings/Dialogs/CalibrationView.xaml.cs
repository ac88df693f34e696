/*
 * Code-behind that only builds the calibration dialog's content from its markup.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.Analog.Components.Settings.Dialogs
{
    public partial class CalibrationView : UserControl
    {
        public CalibrationView()
        {
            InitializeComponent();
        }
    }
}
