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
        /// Tab for corrective factors. Its markup declares no content, so the tab shows nothing of
        /// its own.
        /// </summary>
        public CorrectiveFactorsGalderixView()
        {
            InitializeComponent();
        }
    }
}
