namespace Telecom.Flowmeter.Modules.Pulse.Components.Settings.Dialogs
{
    using System;
    using System.Threading.Tasks;
    using System.Windows;
    using NLog;
    using Prism.Events;
    using Prism.Services.Dialogs;
    using Telecom.Flowmeter.BusinessAccess;
    using Telecom.Flowmeter.BusinessAccess.Models;
    using Telecom.Flowmeter.Design.BusyIndicators;
    using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Components.Base;
    using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Services;
    using Telecom.Flowmeter.Modules.Pulse.DeviceSpecific;
    using Telecom.Flowmeter.Services.Modbus;
    using Telecom.Flowmeter.Services.Modbus.Extensions;
    using Telecom.Flowmeter.Services.Modbus.Models;
    using Telecom.Flowmeter.Services.Notification;

    /// <summary>
    /// The uart configure view model.
    /// </summary>
    internal sealed class UartConfigureViewModel : BaseSettingsViewModel
    {
        /// <summary>
        /// The _notification service.
        /// </summary>
        private INotificationService _notificationService;

        /// <summary>
        /// The _sqlite access service.
        /// </summary>
        private ISqliteAccessService _sqliteAccessService;

        /// <summary>
        /// The _event aggregator service.
        /// </summary>
        private IEventAggregator _eventAggregatorService;

        /// <summary>
        /// The _logger.
        /// </summary>
        private ILogger _logger;

        /// <summary>
        /// The _indicator service.
        /// </summary>
        private IBusyIndicatorService _indicatorService;

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        public UartConfigureNotification Parameters => Notification as UartConfigureNotification;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="UartConfigureViewModel" /> class.
        /// </summary>
        /// <param name="modbusService">
        /// The modbus service.
        /// </param>
        /// <param name="dialogService">
        /// The dialog Service.
        /// </param>
        /// <param name="notificationService">
        /// The notification service.
        /// </param>
        /// <param name="sqliteAccessService">
        /// The sqlite Access Service.
        /// </param>
        /// <param name="eventAggregatorService">
        /// The event Aggregator Service.
        /// </param>
        /// <param name="logger">
        /// The logger.
        /// </param>
        /// <param name="indicatorService">
        /// The indicator Service.
        /// </param>
        public UartConfigureViewModel(
            IModbus modbusService, 
            IDialogService dialogService, 
            INotificationService notificationService, 
            ISqliteAccessService sqliteAccessService, 
            IEventAggregator eventAggregatorService, 
            ILogger logger, 
            IBusyIndicatorService indicatorService) 
            : base(modbusService, dialogService)
        {
            // All injected services are required. A missing one fails construction instead of
            // failing later during a write.
            if (notificationService == null)
            {
                throw new ArgumentNullException("notificationService");
            }

            if (sqliteAccessService == null)
            {
                throw new ArgumentNullException("sqliteAccessService");
            }

            if (eventAggregatorService == null)
            {
                throw new ArgumentNullException("eventAggregatorService");
            }

            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            if (indicatorService == null)
            {
                throw new ArgumentNullException("indicatorService");
            }

            _indicatorService = indicatorService;
            _notificationService = notificationService;
            _sqliteAccessService = sqliteAccessService;
            _eventAggregatorService = eventAggregatorService;
            _logger = logger;
        }
        #endregion

        #region Commands Implementations

        /// <summary>
        /// The read execute.
        /// </summary>
        public override async void ReadExecute()
        {
            if (await Parameters.ReadFromDevice())
            {
                _notificationService.ShowSuccess(Properties.Resources.MessageExchangeSuccess, true);
            }
            else
            {
                _notificationService.ShowError(Properties.Resources.MessageExchangeError, true);
            }
        }

        /// <summary>
        /// The write execute.
        /// </summary>
        public override async void WriteExecute()
        {
            if (!Parameters.IsValid)
            {
                return;
            }

            var result = MessageBox.Show(
                Properties.Resources.MessageConfirmWriteWithReconnectAction,
                Properties.Resources.TitleConfirmWriteAction,
                MessageBoxButton.YesNoCancel,
                MessageBoxImage.Question);
            if (result != MessageBoxResult.Yes)
            {
                return;
            }

            // Storing and reconnecting happen only after the device accepted the new settings. On
            // failure, the database record and the current connection are left untouched.
            if (await Parameters.WriteToDevice())
            {
                _notificationService.ShowSuccess(Properties.Resources.MessageExchangeSuccess, true);
                // The record is looked up while the current connection still identifies the
                // device, before anything is reconnected.
                DeviceModel deviceModel = GetDeviceModel();

                // Values are taken from the model as written. The bus address is cast to byte and
                // the baud rate to int, and raw parity and stop-bit codes are mapped to
                // System.IO.Ports enums.
                SaveConnectionData(
                    deviceModel,
                    (byte)Parameters.Model.BusAddress.Value, 
                    (int)Parameters.Model.BaudRate.Value, 
                    Parameters.Model.Parity.Value.RawToParityEnum(), 
                    Parameters.Model.StopBit.Value.RawToStopBitEnum());
                // The dialog closes before reconnecting, so any reconnect warning appears after
                // the dialog is gone.
                CloseCommand.Execute();

                // Once the device uses the new line settings, the old connection parameters no
                // longer match. Reconnecting therefore uses the just-updated record.
                await Reconnect(deviceModel);
            }
            else
            {
                _notificationService.ShowError(Properties.Resources.MessageExchangeError, true);
            }
        }
        #endregion

        #region Additional Methods

        /// <summary>
        /// Сохранение информации о соединении в БД.
        /// </summary>
        /// <param name="device">
        /// Информация о подключенном устройстве.
        /// </param>
        /// <param name="slaveAddress">
        /// Значение адреса устройства.
        /// </param>
        /// <param name="baudRate">
        /// Значение скорости передачи данных через последовательный интерфейс.
        /// </param>
        /// <param name="parity">
        /// Значения битов контроля четностью.
        /// </param>
        /// <param name="stopBits">
        /// Количество стоп-битов.
        /// </param>
        private void SaveConnectionData(
            DeviceModel device, 
            byte slaveAddress, 
            int baudRate, 
            System.IO.Ports.Parity parity, 
            System.IO.Ports.StopBits stopBits)
        {
            // Изменяем значения в бд
            try
            {
                // Only the address, baud rate, parity and stop bits are replaced. All other stored
                // serial settings are kept as deserialized.
                var modbusConnection = device.ConnectionSetting.Deserialize<SerialPortSettingModel>();
                modbusConnection.SlaveAddress = slaveAddress;
                modbusConnection.BaudRate = baudRate;
                modbusConnection.Parity = parity;
                modbusConnection.StopBits = stopBits;

                device.ConnectionSetting = modbusConnection.Serialize();

                _sqliteAccessService.Devices.Update(device);
            }
            catch (Exception ex)
            {
                // A failed save is logged and shown but not rethrown, so the caller still goes on
                // to close the dialog and reconnect.
                _logger.Error(ex);
                MessageBox.Show(
                    Properties.Resources.MessageSaveDatabaseFailed,
                    Properties.Resources.TitleError,
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Получение доступного устройства.
        /// </summary>
        /// <returns>
        /// Информация о подключенном устройстве.
        /// </returns>
        private DeviceModel GetDeviceModel()
        {
            var device = _modbusService.ConnectedDevice.Device;
            // The record is matched by serial number together with the device type code.
            return _sqliteAccessService.Devices.GetDeviceBySerialNumber(device.SerialNumber, device.DeviceType.Code);
        }

        /// <summary>
        /// Переподключение к устройству.
        /// </summary>
        /// <param name="device">
        /// Информация об устройстве.
        /// </param>
        private async Task Reconnect(DeviceModel device)
        {
            // result stays false if Reconnect throws, so the finally block warns both on a false
            // return and on an exception.
            bool result = false;
            try
            {
                result = await new DeviceConnectionService(
                             _modbusService, 
                             _sqliteAccessService, 
                             _eventAggregatorService, 
                             _indicatorService).Reconnect(device);
                // This return still passes through finally, which shows nothing when result is
                // true.
                return;
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed here. The user sees only the generic
                // reconnect warning from finally.
                _logger.Error(ex);
            }
            finally
            {
                if (!result)
                {
                    MessageBox.Show(
                        Properties.Resources.MessageReconnectFailed,
                        Properties.Resources.TitleWarning,
                        MessageBoxButton.OK,
                        MessageBoxImage.Warning);
                }
            }
        }
        #endregion
    }
}
