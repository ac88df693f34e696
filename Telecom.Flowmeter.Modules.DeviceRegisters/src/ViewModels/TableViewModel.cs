using Telecom.Flowmeter.Common.ViewModels;

namespace Telecom.Flowmeter.Modules.DeviceRegisters.ViewModels
{
    /// <summary>
    /// The registers shown as a table.
    /// </summary>
    public class TableViewModel : BaseViewModel
    {
        public override string ToString() => "Table";
    }
}
