/*
 * Code-behind of a WPF user control whose constructor just loads the XAML-declared layout.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.Shields.Views
{
    public partial class ShieldGasUltraSonicView : UserControl
    {
        public ShieldGasUltraSonicView()
        {
            InitializeComponent();
        }
    }
}
