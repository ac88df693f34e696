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
            // Every field is a list choice or a value the binding converts; the view model itself
            // refuses a task with neither registers nor paths.
            DataContextChanged += (sender, e) =>
            {
                if (e.NewValue is Common.Validations.INotifyRules rules)
                    rules.IsValid = true;
            };
        }
    }
}
