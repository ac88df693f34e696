using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using NLog;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Modules.DeviceSettings.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.DataRanges
{
    /// <summary>
    /// View model for the tab that edits the allowed upper and lower limits of measured values. It
    /// builds its list on first activation and disposes it on deactivation.
    /// </summary>
    internal sealed class DataRangeSettingsViewModel : ActiveAwareDecorator
    {
        #region Private fields

        /// <summary>
        /// Null until the first call of GetDataFromDevice, and again after Deactivated. Null means
        /// the list must be rebuilt from the device registers.
        /// </summary>
        private ObservableCollection<RangeModel> _Ranges;

        #endregion
        #region Constructors

        /// <summary>
        /// Создает экземпляр модели представления типа
        /// <see cref="DataRangeSettingsViewModel"/>.
        /// </summary>
        /// <param name="modbusService">
        /// Сервис обмена данными с устройствами по протоколу MODBUS.
        /// </param>
        /// <param name="notificationService">
        /// Сервис обработки событий средств дополнительного функционала и 
        /// отправки извещений об этом событии.
        /// </param>
        /// <param name="logger">Сервис протоколирования работы приложения.</param>
        public DataRangeSettingsViewModel(IModbus modbusService, INotificationService notificationService, ILogger logger)
            : base(modbusService, notificationService, logger) => IsEnabled = true;

        #endregion
        #region Private methods

        /// <summary>
        /// Возвращает обертку-регистр, соответствующую указанному коду 
        /// параметра прибора.
        /// </summary>
        /// <param name="code">Код параметра прибора.</param>
        private WrapperRegister GetWrapper(RegisterCodeEnum code) => 
            new WrapperRegister(ModbusService.GetRegisterByCode(code, (string)null));

        #endregion
        #region Public properties

        /// <summary>
        /// Возвращает или задает перечень установленных диапазонов параметров 
        /// прибора.
        /// </summary>
        public ObservableCollection<RangeModel> Ranges
        {
            get => _Ranges;
            set => SetProperty(ref _Ranges, value);
        }

        #endregion
        #region Public methods

        /// <summary>
        /// Извлекает из прибора текущие установки числовых диапазонов.
        /// </summary>
        public override async Task<bool> GetDataFromDevice()
        {
            // The first call builds the list; later calls only refresh the ranges already in it.
            if (Ranges == null)
            {
                // Each range pairs the lower and upper limit register of one measured value. The order
                // of the Add calls is the order the user sees.
                Ranges = new ObservableCollection<RangeModel>();
                Ranges.Add(new RangeModel(
                    Resources.DataRangeVolumeFlowOperating,
                    GetWrapper(RegisterCodeEnum.Field_DataRangeVolumeFlowOperatingLower),
                    GetWrapper(RegisterCodeEnum.Field_DataRangeVolumeFlowOperatingUpper)));
                Ranges.Add(new RangeModel(
                    Resources.DataRangeVolumeFlowNormalized,
                    GetWrapper(RegisterCodeEnum.Field_DataRangeVolumeFlowNormalizedLower),
                    GetWrapper(RegisterCodeEnum.Field_DataRangeVolumeFlowNormalizedUpper)));
                Ranges.Add(new RangeModel(
                    Resources.DataRangeVoG,
                    GetWrapper(RegisterCodeEnum.Field_DataRangeVoGLower),
                    GetWrapper(RegisterCodeEnum.Field_DataRangeVoGUpper)));
                Ranges.Add(new RangeModel(
                    Resources.DataRangeVoS,
                    GetWrapper(RegisterCodeEnum.Field_DataRangeVoSLower),
                    GetWrapper(RegisterCodeEnum.Field_DataRangeVoSUpper)));
                Ranges.Add(new RangeModel(
                    Resources.DataRangeMolarMass,
                    GetWrapper(RegisterCodeEnum.Field_DataRangeMolarMassLower),
                    GetWrapper(RegisterCodeEnum.Field_DataRangeMolarMassUpper)));
                Ranges.Add(new RangeModel(
                    Resources.DataRangeMassFlow,
                    GetWrapper(RegisterCodeEnum.Field_DataRangeMassFlowLower),
                    GetWrapper(RegisterCodeEnum.Field_DataRangeMassFlowUpper)));
                Ranges.Add(new RangeModel(
                    Resources.DataRangeDensityOperating,
                    GetWrapper(RegisterCodeEnum.Field_DataRangeDensityOperatingLower),
                    GetWrapper(RegisterCodeEnum.Field_DataRangeDensityOperatingUpper)));
                Ranges.Add(new RangeModel(
                    Resources.DataRangeDensityNormalized,
                    GetWrapper(RegisterCodeEnum.Field_DataRangeDensityNormalizedLower),
                    GetWrapper(RegisterCodeEnum.Field_DataRangeDensityNormalizedUpper)));
                Ranges.Add(new RangeModel(
                    Resources.DataRangeTemperature,
                    GetWrapper(RegisterCodeEnum.Field_DataRangeTemperatureLower),
                    GetWrapper(RegisterCodeEnum.Field_DataRangeTemperatureUpper)));
                Ranges.Add(new RangeModel(
                    Resources.DataRangePressure,
                    GetWrapper(RegisterCodeEnum.Field_DataRangePressureLower),
                    GetWrapper(RegisterCodeEnum.Field_DataRangePressureUpper)));
                // Walks backwards so that RemoveAt does not shift entries not yet checked. For
                // example, with 10 entries, removing index 9 leaves indices 0 to 8 in place.
                for (var i = Ranges.Count - 1; i >= 0; i--)
                {
                    // A range that did not initialize is removed from the list rather than shown.
                    // On the first call this makes the result below true even when some ranges
                    // were dropped.
                    if (!Ranges[i].IsInit) { Ranges.RemoveAt(i); }
                }
            }
            else
            {
                // Only the ranges kept on the first call are read again, so a range removed then
                // stays absent until Deactivated clears the list.
                foreach (var range in Ranges.ToArray()) { await range.ReadAsync(); }
            }
            // True only when every range left in the list reports IsInit. An empty list gives
            // true.
            return await Task.FromResult(Ranges.ToArray().All(e => e.IsInit));
        }

        /// <summary>
        /// Записывает в прибор установленные пользователем числовые диапазоны.
        /// </summary>
        public override async Task<bool> PutDataToDevice()
        {
            // запросить подтверждение на запись
            if (MessageBox.Show(Resources.MessageConfirmWriteAction, 
                Resources.TitleConfirmWriteAction, MessageBoxButton.YesNoCancel, 
                MessageBoxImage.Question) != MessageBoxResult.Yes) return false;
            // проверить правильность установки диапазонов
            var changed = Ranges.Where(e => e.IsChanged).ToList();
            // Validation covers only changed ranges and runs before any write. One invalid range
            // stops the whole write, and none of the changed ranges are sent.
            if (!changed.All(e => e.IsValid)) { throw new FormatException(); }
            // установить их в приборе
            return await Task.FromResult(changed.All(e => e.Write()));
        }

        #endregion
        #region Protected methods
        
        /// <summary>
        /// Выполняет действия при активизации модели представления.
        /// </summary>
        protected override async Task Activated() => await GetDataFromDevice();

        /// <summary>
        /// Выполняет действия при деактивизации модели представления.
        /// </summary>
        protected override async Task Deactivated()
        {
            // Each range is disposed before the list is dropped. Setting the list to null makes
            // the next activation rebuild it with fresh wrappers.
            Array.ForEach(Ranges.ToArray(), e => e.Dispose());
            Ranges = null;
        }

        #endregion
    }
}
