/*
 * Code-behind of a WPF user control whose constructor just loads the XAML-declared layout.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.Splitter.Components.Settings.Dialogs
{
    public partial class PortSelectionView : UserControl
    {
        public PortSelectionView()
        {
            InitializeComponent();
        }
    }
}
