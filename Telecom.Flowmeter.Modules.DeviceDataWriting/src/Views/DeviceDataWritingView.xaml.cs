namespace Telecom.Flowmeter.Modules.DeviceDataWriting.Views
{
    using System.Linq;
    using System.Windows.Controls;

    using Unity;

    /// <summary>
    /// Interaction logic for DeviceDataWritingView.xaml
    /// </summary>
    public partial class DeviceDataWritingView : UserControl
    {
        public DeviceDataWritingView()
        {
            // InitializeComponent creates the controls declared in XAML, so code touching them
            // must come after this call.
            this.InitializeComponent();
            // The grid's selection goes to the view model, which keeps the deletable tasks of it.
            Tasks.SelectionChanged += (sender, e) =>
                (DataContext as ViewModels.DeviceDataWritingViewModel)?.SelectionChangedCommand.Execute(Tasks.SelectedItems.Cast<object>().ToList());
        }
    }
}
