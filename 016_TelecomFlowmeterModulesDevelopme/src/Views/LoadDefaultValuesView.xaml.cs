using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.Development.Views
{
    public partial class LoadDefaultValuesView : UserControl
    {
        public LoadDefaultValuesView()
        {
            InitializeComponent();
        }
    }
}
