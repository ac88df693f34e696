using System.Collections.Generic;

namespace Telecom.Flowmeter.Modules.DeviceRegisters.Models
{
    /// <summary>
    /// A named group of registers the user chose, kept by register name.
    /// </summary>
    public class GroupRegistersModel
    {
        public GroupRegistersModel(string groupName)
        {
            GroupName = groupName;
        }

        public string GroupName { get; set; }

        public List<string> Registers { get; set; } = new List<string>();
    }
}
