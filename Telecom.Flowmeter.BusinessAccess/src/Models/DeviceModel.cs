using System;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    /// <summary>
    /// Прибор
    /// </summary>
    public class DeviceModel : BaseModel, ICloneable
    {
        /// <summary>
        /// Данные о версии программного обеспечения
        /// </summary>
        private FirmWareModel _FirmWare = default(FirmWareModel);

        /// <summary>
        /// Имя прибора
        /// </summary>
        private string _Name = default(string);

        /// <summary>
        /// Серийный номер в отображаемом варианте
        /// </summary>
        private string _DisplaySerialNumber = default(string);

        /// <summary>
        /// Идентификатора типа прибора
        /// </summary>
        private int _DeviceTypeId = default(int);

        /// <summary>
        /// Идентификатор версии программного обеспечения прибора
        /// </summary>
        private int _FirmWareId = default(int);

        /// <summary>
        /// Дата и время создания
        /// </summary>
        private DateTimeOffset _Created = default(DateTimeOffset);

        /// <summary>
        /// Серийный номер
        /// </summary>
        private byte[] _SerialNumber = default(byte[]);

        /// <summary>
        /// Модель типа прибора
        /// </summary>
        private DeviceTypeModel _DeviceType = default(DeviceTypeModel);

        /// <summary>
        /// Описание прибора
        /// </summary>
        private string _Description = default(string);

        /// <summary>
        /// Настройки подключения к прибору
        /// </summary>
        private byte[] _ConnectionSetting = default(byte[]);

        /// <summary>
        /// Идентификатор версии программного обеспечения прибора
        /// </summary>
        public int FirmWareId
        {
            get { return _FirmWareId; }

            set { SetProperty(ref _FirmWareId, value); }
        }

        /// <summary>
        /// Данные о версии программного обеспечения
        /// </summary>
        public FirmWareModel FirmWare
        {
            get { return _FirmWare; }

            set { SetProperty(ref _FirmWare, value); }
        }

        /// <summary>
        /// Настройки подключения к прибору
        /// </summary>
        public byte[] ConnectionSetting
        {
            get { return _ConnectionSetting; }

            set { SetProperty(ref _ConnectionSetting, value); }
        }

        /// <summary>
        /// Дата и время создания
        /// </summary>
        public DateTimeOffset Created
        {
            get { return _Created; }

            set { SetProperty(ref _Created, value); }
        }

        /// <summary>
        /// Серийный номер
        /// </summary>
        public byte[] SerialNumber
        {
            get { return _SerialNumber; }

            set { SetProperty(ref _SerialNumber, value); }
        }

        /// <summary>
        /// Серийный номер в отображаемом варианте
        /// </summary>
        public string DisplaySerialNumber
        {
            get { return _DisplaySerialNumber; }

            set { SetProperty(ref _DisplaySerialNumber, value); }
        }

        /// <summary>
        /// Имя прибора
        /// </summary>
        public string Name
        {
            get { return _Name; }

            set { SetProperty(ref _Name, value); }
        }

        /// <summary>
        /// Идентификатора типа прибора
        /// </summary>
        public int DeviceTypeId
        {
            get { return _DeviceTypeId; }

            set { SetProperty(ref _DeviceTypeId, value); }
        }

        /// <summary>
        /// Модель типа прибора
        /// </summary>
        public DeviceTypeModel DeviceType
        {
            get { return _DeviceType; }

            set { SetProperty(ref _DeviceType, value); }
        }

        /// <summary>
        /// Описание прибора
        /// </summary>
        public string Description
        {
            get { return _Description; }

            set { SetProperty(ref _Description, value); }
        }

        /// <summary>
        /// Производит создание объекта - копирование всех отправленных по связям полей из BaseModel
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Nested FirmWare and DeviceType are cloned, but the byte arrays SerialNumber and
            // ConnectionSetting are shared with the original.
            return new DeviceModel()
            {
                Created = this.Created,
                Description = this.Description,
                DeviceTypeId = this.DeviceTypeId,
                Id = this.Id,
                DisplaySerialNumber = this.DisplaySerialNumber,
                FirmWare = this.FirmWare?.Clone() as FirmWareModel,
                FirmWareId = this.FirmWareId,
                Name = this.Name,
                SerialNumber = this.SerialNumber,
                ConnectionSetting = this.ConnectionSetting,
                DeviceType = this.DeviceType?.Clone() as DeviceTypeModel
            };
        }
    }
}
