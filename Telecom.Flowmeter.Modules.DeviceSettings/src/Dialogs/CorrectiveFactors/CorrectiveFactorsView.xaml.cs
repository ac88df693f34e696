using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.CorrectiveFactors
{
    /// <summary>
    /// Corrective factors tab; its view model comes by the naming convention.
    /// </summary>
    public partial class CorrectiveFactorsView : TabItem
    {
        public CorrectiveFactorsView()
        {
            InitializeComponent();
        }
    }
}
