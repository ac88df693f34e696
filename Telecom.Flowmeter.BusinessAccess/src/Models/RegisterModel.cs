/*
 * A device register built on the shared register base. It adds the owning device, per-register
 * permissions and the raw value bytes, plus a Clone that copies it.
 */
using System;
using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    /// <summary>
    /// Регистр прибора.
    /// </summary>
    public class RegisterModel : BaseRegisterModel, ICloneable
    {
        private int _DeviceId;
        public int DeviceId
        {
            get { return _DeviceId; }
            set { SetProperty(ref _DeviceId, value); }
        }

        private DeviceModel _Device;
        public DeviceModel Device
        {
            get { return _Device; }
            set { SetProperty(ref _Device, value); }
        }

        private List<PermissionModel> _Permissions;
        public List<PermissionModel> Permissions
        {
            get { return _Permissions; }
            set { SetProperty(ref _Permissions, value); }
        }

        private byte[] _Value;
        public byte[] Value
        {
            get { return _Value; }
            set { SetProperty(ref _Value, value); }
        }

        /// <summary>
        /// Копия регистра: массивы значений копируются, связанные модели и права общие с оригиналом.
        /// </summary>
        public object Clone()
        {
            var clone = new RegisterModel();
            // Copies by reference every public property that has both a getter and a setter,
            // inherited ones included. This copies Id too, so the clone refers to the same
            // database row as the original.
            foreach (var property in typeof(RegisterModel).GetProperties())
            {
                if (property.CanRead && property.CanWrite)
                    property.SetValue(clone, property.GetValue(this));
            }
            // The four byte arrays are then replaced with fresh copies, and a null array stays
            // null. Permissions is still the same List, so adding to the clone's list also changes
            // the original's.
            clone.Value = (byte[])Value?.Clone();
            clone.DefaultValue = (byte[])DefaultValue?.Clone();
            clone.MinValue = (byte[])MinValue?.Clone();
            clone.MaxValue = (byte[])MaxValue?.Clone();
            return clone;
        }
    }
}
