using System.Windows;
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.MeasuringPointsConfig.Views
{
    public partial class MeasuringPointsConfigView : UserControl
    {
        public MeasuringPointsConfigView()
        {
            InitializeComponent();
        }

        // TreeView.SelectedItem cannot be bound, so the chosen node is handed to the view model here.
        private void OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            DataContext?.GetType().GetProperty("SelectedItem")?.SetValue(DataContext, e.NewValue);
        }
    }
}
