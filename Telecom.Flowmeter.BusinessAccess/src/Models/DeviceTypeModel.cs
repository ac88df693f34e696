using System;
using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    /// <summary>
    /// Тип прибора
    /// </summary>
    public class DeviceTypeModel : BaseModel, ICloneable
    {
        #region Поля

        /// <summary>
        /// Наименование типа прибора
        /// </summary>
        private string _Name = default(string);

        /// <summary>
        /// Описание типа прибора
        /// </summary>
        private string _Description = default(string);

        /// <summary>
        /// Идентификатор типа прибора
        /// </summary>
        private byte[] _DeviceType = default(byte[]);

        /// <summary>
        /// Идентификатор группы устройств
        /// </summary>
        private int _DeviceGroupId = default(int);

        /// <summary>
        /// Приоритет типа прибора
        /// </summary>
        private int _Priority = default(int);

        /// <summary>
        /// Модель группы устройств
        /// </summary>
        private DeviceGroupModel _DeviceGroup = default(DeviceGroupModel);

        /// <summary>
        /// Серийный номер или идентификатор типа прибора
        /// </summary>
        private DeviceTypeEnum _Code = default(DeviceTypeEnum);

        /// <summary>
        /// Возможные пользователи, имеющие доступ к типу прибора
        /// </summary>
        private List<UserModel> _Users = default(List<UserModel>);
        #endregion

        #region Свойства
        /// <summary>
        /// Приоритет типа прибора
        /// </summary>
        public int Priority
        {
            get { return _Priority; }
            set { SetProperty(ref _Priority, value); }
        }

        /// <summary>
        /// Идентификатор группы устройств
        /// </summary>
        public int DeviceGroupId
        {
            get { return _DeviceGroupId; }
            set { SetProperty(ref _DeviceGroupId, value); }
        }

        /// <summary>
        /// Модель группы устройств
        /// </summary>
        public DeviceGroupModel DeviceGroup
        {
            get { return _DeviceGroup; }
            set { SetProperty(ref _DeviceGroup, value); }
        }

        /// <summary>
        /// Идентификатор типа прибора
        /// </summary>
        /// <remarks>Переменная должна быть байтовой для сравнения с байтовой переменной в DeviceModel</remarks>
        public byte[] DeviceType
        {
            // Byte form so it can be compared with the byte serial data of a device, as the
            // remarks state.
            get { return _DeviceType; }
            set { SetProperty(ref _DeviceType, value); }
        }

        /// <summary>
        /// Серийный номер или идентификатор типа прибора
        /// </summary>
        public DeviceTypeEnum Code
        {
            get { return _Code; }
            set { SetProperty(ref _Code, value); }
        }

        /// <summary>
        /// Наименование типа прибора
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { SetProperty(ref _Name, value); }
        }

        /// <summary>
        /// Описание типа прибора
        /// </summary>
        public string Description
        {
            get { return _Description; }
            set { SetProperty(ref _Description, value); }
        }
        #endregion

        /// <summary>
        /// Производит создание объекта - копирование всех отправленных по связям полей из BaseModel
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // The DeviceType array and Users list are shared with the original.
            return new DeviceTypeModel()
            {
                Code = this.Code,
                DeviceGroupId = this.DeviceGroupId,
                DeviceGroup = this.DeviceGroup,
                Priority = this.Priority,
                Description = this.Description,
                DeviceType = this.DeviceType,
                Id = this.Id,
                Name = this.Name,
                Users = this.Users
            };
        }

        /// <summary>
        /// Пользователи, имеющие доступ к типу прибора
        /// </summary>
        public List<UserModel> Users 
        {
            get { return _Users; }
            set { SetProperty(ref _Users, value); }
        }
    }
}
