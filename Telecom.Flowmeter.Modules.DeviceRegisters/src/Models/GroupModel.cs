using System.Collections.Generic;
using System.Linq;
using Prism.Mvvm;

namespace Telecom.Flowmeter.Modules.DeviceRegisters.Models
{
    /// <summary>
    /// A node of the register tree: a group of the database with its sub-groups and registers
    /// turned into this module's models.
    /// </summary>
    public class GroupModel : BindableBase
    {
        private bool _isExpanded;

        public GroupModel(BusinessAccess.Models.GroupModel group)
        {
            Name = group.Name;
            Description = group.Description;
            Items = group.Items?.Select(ToItem).ToList();
        }

        public string Name { get; }

        public string Description { get; }

        /// <summary>
        /// Sub-groups (GroupModel) and registers (RegisterModel) of the group.
        /// </summary>
        public List<object> Items { get; }

        public bool IsExpanded
        {
            get => _isExpanded;
            set => SetProperty(ref _isExpanded, value);
        }

        private static object ToItem(object item)
        {
            if (item is BusinessAccess.Models.GroupModel group)
                return new GroupModel(group);
            if (item is BusinessAccess.Models.RegisterModel register)
                return new RegisterModel(register);
            return item;
        }
    }
}
