/*
 * Holds a device group's enum code and display name with change notification, and can produce a
 * field-by-field copy of itself.
 */
using System;
using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    /// <summary>
    /// Группа устройств
    /// </summary>
    public class DeviceGroupModel : BaseModel, ICloneable
    {
        #region Поля
        /// <summary>
        /// Код
        /// </summary>
        private DeviceGroupEnum _Code = default(DeviceGroupEnum);

        /// <summary>
        /// Наименование группы
        /// </summary>
        private string _Name = default(string);
        #endregion

        #region Свойства
        /// <summary>
        /// Код
        /// </summary>
        public DeviceGroupEnum Code
        {
            get { return _Code; }
            set { SetProperty(ref _Code, value); }
        }

        /// <summary>
        /// Наименование группы
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { SetProperty(ref _Name, value); }
        }
        #endregion

        /// <summary>
        /// Копировать себя
        /// </summary>
        /// <returns>Копия</returns>
        public object Clone()
        {
            // The copy carries Code, Id and Name through the property setters, so it raises its
            // own notifications. Code is an enum and Name is an immutable string, so editing
            // either on the copy leaves the original untouched.
            return new DeviceGroupModel()
            {
                Code = this.Code,
                Id = this.Id,
                Name = this.Name
            };
        }
    }
}
