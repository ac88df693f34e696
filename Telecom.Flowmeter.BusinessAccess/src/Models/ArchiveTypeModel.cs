/*
 * Bindable archive type within a device group, with a numeric Code and a display Name. Each setter
 * goes through SetProperty, which raises PropertyChanged only when the value actually changes.
 */
using System;
using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    /// <summary>
    /// Тип архива группы приборов.
    /// </summary>
    public class ArchiveTypeModel : BaseModel
    {
        /// <summary>
        /// The id and the DeviceGroup reference are set separately, and assigning one does not
        /// update the other.
        /// </summary>
        private int _DeviceGroupId;
        public int DeviceGroupId
        {
            get { return _DeviceGroupId; }
            set { SetProperty(ref _DeviceGroupId, value); }
        }

        private DeviceGroupModel _DeviceGroup;
        public DeviceGroupModel DeviceGroup
        {
            get { return _DeviceGroup; }
            set { SetProperty(ref _DeviceGroup, value); }
        }

        private int _Code;
        public int Code
        {
            get { return _Code; }
            set { SetProperty(ref _Code, value); }
        }

        private string _Name;
        public string Name
        {
            get { return _Name; }
            set { SetProperty(ref _Name, value); }
        }

    }
}
