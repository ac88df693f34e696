using System.Collections.Generic;
using Prism.Mvvm;

namespace Telecom.Flowmeter.Design.BitStatus.Models
{
    /// <summary>
    /// A diagnostic group (system, interfaces, paths, ...) split into subgroups.
    /// </summary>
    public class GroupUnits
    {
        public string GroupName { get; set; }
        public List<SubGroupUnit> Content { get; set; }
    }

    /// <summary>
    /// The warnings or the errors of one diagnostic group.
    /// </summary>
    public class SubGroupUnit
    {
        public string SubgroupName { get; set; }
        /// <summary>
        /// Name of the group this subgroup belongs to.
        /// </summary>
        public string NameUnitGroup { get; set; }
        public List<DataUnit> SubgroupContent { get; set; }
    }

    /// <summary>
    /// One diagnostic message and whether its bit is set: one flag, or one per path for path
    /// messages. StatusFlag is replaced on every poll, so it notifies.
    /// </summary>
    public class DataUnit : BindableBase
    {
        private bool[] _StatusFlag;

        public string Description { get; set; }
        public int BitPosition { get; set; }
        /// <summary>
        /// Severity id of the message: 2 warning, 3 error.
        /// </summary>
        public int TypeUnit { get; set; }

        public bool[] StatusFlag
        {
            get => _StatusFlag;
            set => SetProperty(ref _StatusFlag, value);
        }
    }
}
