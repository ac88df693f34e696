/*
 * Code-behind that only builds this view's content from its markup when constructed.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.AirCalibration.Views
{
    public partial class AirCalibrationView : UserControl
    {
        public AirCalibrationView()
        {
            InitializeComponent();
        }
    }
}
