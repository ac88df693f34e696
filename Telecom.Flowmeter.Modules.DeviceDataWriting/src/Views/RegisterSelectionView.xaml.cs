/*
 * Code-behind for a user control whose constructor only loads the layout defined in its XAML.
 */
namespace Telecom.Flowmeter.Modules.DeviceDataWriting.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for RegisterSelectionView.xaml
    /// </summary>
    public partial class RegisterSelectionView : UserControl
    {
        public RegisterSelectionView()
        {
            // Builds the XAML-declared elements; without this call the control stays empty.
            this.InitializeComponent();
        }
    }
}
