using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Telecom.Flowmeter.Modules.EventLog.Views
{
    /// <summary>
    /// Event log screen: the header grid of event sources over the grid of records. Each grid is
    /// handed to the view model's Loaded command.
    /// </summary>
    public partial class EventLogV1View : UserControl
    {
        public EventLogV1View()
        {
            InitializeComponent();
        }

        private void HeaderGrid_Loaded(object sender, RoutedEventArgs e) => Run("DataGridLoadedCommand1", HeaderGrid);

        private void RecordsGrid_Loaded(object sender, RoutedEventArgs e) => Run("DataGridLoadedCommand", RecordsGrid);

        private void Run(string commandName, DataGrid grid)
        {
            var command = DataContext?.GetType().GetProperty(commandName)?.GetValue(DataContext) as ICommand;
            if (command != null && command.CanExecute(grid))
            {
                command.Execute(grid);
            }
        }
    }
}
