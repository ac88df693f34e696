namespace Telecom.Flowmeter.BusinessAccess.Models
{
    /// <summary>
    /// Альбом конфигураций прибора
    /// </summary>
    public class ConfigurationSetModel : BaseModel
    {
        #region Поля

        /// <summary>
        /// Идентификатор типа прибора
        /// </summary>
        private int _DeviceTypeId = default(int);

        /// <summary>
        /// Имя альбома конфигураций
        /// </summary>
        private string _Name = default(string);

        /// <summary>
        /// Модель типа прибора
        /// </summary>
        private DeviceTypeModel _DeviceType = default(DeviceTypeModel);

        /// <summary>
        /// Конфигурация прибора
        /// </summary>
        private byte[] _Configuration = default(byte[]);

        #endregion

        #region Свойства

        /// <summary>
        /// Идентификатор типа прибора
        /// </summary>
        public int DeviceTypeId
        {
            // Foreign key to the device type; kept separately from DeviceType, and the two are not
            // synchronised here.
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
        /// Имя альбома конфигураций
        /// </summary>
        public string Name
        {
            get { return _Name; }

            set { SetProperty(ref _Name, value); }
        }

        /// <summary>
        /// Конфигурация прибора
        /// </summary>
        public byte[] Configuration
        {
            // Opaque configuration blob; the array reference is stored, so in-place edits are not
            // noticed by SetProperty.
            get { return _Configuration; }

            set { SetProperty(ref _Configuration, value); }
        }

        #endregion
    }
}
