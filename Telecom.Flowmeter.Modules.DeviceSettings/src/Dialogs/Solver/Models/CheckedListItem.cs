/*
 * Plain data item: an integer Id and a display Name, plus a checked flag.
 */
namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Solver.Models
{
    public class CheckedListItem
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public bool IsChecked { get; set; }
    }
}
