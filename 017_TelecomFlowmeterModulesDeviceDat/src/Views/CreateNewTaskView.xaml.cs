namespace Telecom.Flowmeter.Modules.DeviceDataWriting.Views
{
    using System.Windows.Controls;

    using Unity;

    /// <summary>
    /// Interaction logic for CreateNewTaskView.xaml
    /// </summary>
    public partial class CreateNewTaskView : UserControl
    {
        /// <summary>
        /// Builds the element tree from the paired XAML; named elements are null until
        /// InitializeComponent returns.
        /// </summary>
        public CreateNewTaskView()
        {
            this.InitializeComponent();
        }
    }
}
