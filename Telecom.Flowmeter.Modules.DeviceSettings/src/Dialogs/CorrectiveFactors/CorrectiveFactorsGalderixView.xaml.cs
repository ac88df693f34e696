using System.Windows;

using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Common.Validations;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.CorrectiveFactors
{
    /// <summary>
    /// Логика взаимодействия для CorrectiveFactorsGalderixView.xaml
    /// </summary>
    public partial class CorrectiveFactorsGalderixView : System.Windows.Controls.TabItem
    {
        /// <summary>
        /// Tab for the Galderix corrective factors; its view model comes by the naming convention.
        /// </summary>
        public CorrectiveFactorsGalderixView()
        {
            InitializeComponent();
        }
    }
}
