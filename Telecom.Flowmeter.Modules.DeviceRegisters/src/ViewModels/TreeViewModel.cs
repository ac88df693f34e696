using Telecom.Flowmeter.Common.ViewModels;

namespace Telecom.Flowmeter.Modules.DeviceRegisters.ViewModels
{
    /// <summary>
    /// The registers shown as a tree of their groups.
    /// </summary>
    public class TreeViewModel : BaseViewModel
    {
        public override string ToString() => "Tree";
    }
}
