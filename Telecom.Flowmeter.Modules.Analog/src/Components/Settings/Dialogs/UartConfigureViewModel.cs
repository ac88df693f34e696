/*
 * Handles the UART settings dialog, whose write changes how the device itself communicates. After
 * a confirmed and successful write, it stores the new bus address, baud rate, parity and stop bits
 * in the local device record. It then closes the dialog and reconnects with those settings. Reads,
 * and failed writes, only report the outcome through the notification service.
 */
using Prism.Events;
using Prism.Services.Dialogs;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Design.BusyIndicators;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Components.Base;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Services;
using Telecom.Flowmeter.Modules.Analog.Components.Settings.Notifications;
using Telecom.Flowmeter.Modules.Analog.DeviceSpecific;
using Telecom.Flowmeter.Modules.Analog.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Notification;
using NLog;
using System;
using System.IO.Ports;
using System.Threading.Tasks;
using System.Windows;

namespace Telecom.Flowmeter.Modules.Analog.Components.Settings.Dialogs
{
    internal sealed class UartConfigureViewModel : BaseSettingsViewModel
    {
        private INotificationService _notificationService;
        private ISqliteAccessService _sqliteAccessService;
        private IEventAggregator _eventAggregatorService;
        private ILogger _logger;
        private IBusyIndicatorService _indicatorService;

        public UartConfigureNotification Parameters
            => Notification as UartConfigureNotification;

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
            if (notificationService == null)
            {
                throw new ArgumentNullException(nameof(notificationService));
            }
            if (sqliteAccessService == null)
            {
                throw new ArgumentNullException(nameof(sqliteAccessService));
            }
            if (eventAggregatorService == null)
            {
                throw new ArgumentNullException(nameof(eventAggregatorService));
            }
            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }
            if (indicatorService == null)
            {
                throw new ArgumentNullException(nameof(indicatorService));
            }

            _indicatorService = indicatorService;
            _notificationService = notificationService;
            _sqliteAccessService = sqliteAccessService;
            _eventAggregatorService = eventAggregatorService;
            _logger = logger;
        }

        public override async void ReadExecute()
        {
            if (await Parameters.ReadFromDevice())
            {
                _notificationService.ShowSuccess(Resources.MessageExchangeSuccess, true);
            }
            else
            {
                _notificationService.ShowError(Resources.MessageExchangeError, true);
            }
        }

        public override async void WriteExecute()
        {
            /// Проверка ввода полей на корректность
            if (!Parameters.IsValid)
            {
                return;
            }

            // Only Yes goes on; No, Cancel or closing the box leaves the device untouched.
            if (MessageBox.Show(
                Resources.MessageConfirmWriteWithReconnectAction,
                Resources.TitleConfirmWriteAction,
                MessageBoxButton.YesNoCancel,
                MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return;
            }

            /// Попытка записи новых данных в устройство
            if (await Parameters.WriteToDevice())
            {
                _notificationService.ShowSuccess(Resources.MessageExchangeSuccess, true);

                // Запись новых данных в БД
                DeviceModel device = GetDeviceModel();
                // Raw register values are cast or converted to the serial-port types, for example
                // the raw parity value goes through RawToParityEnum.
                SaveConnectionData(device,
                                       (byte)Parameters.Model.BusAddress.Value,
                                       (int)Parameters.Model.BaudRate.Value,
                                       DeviceValueConverter.RawToParityEnum(Parameters.Model.Parity.Value),
                                       DeviceValueConverter.RawToStopBitEnum(Parameters.Model.StopBit.Value));

                // Закрытие формы
                CloseCommand.Execute();

                // Переподключение к устройству
                await Reconnect(device);
            }
            else
            {
                _notificationService.ShowError(Resources.MessageExchangeError, true);
            }
        }

        private void SaveConnectionData(DeviceModel device, byte slaveAddress, int baudRate, Parity parity, StopBits stopBits)
        {
            try
            {
                // Deserialises the stored settings, overwrites only the four serial fields and
                // serialises them back, so the other stored settings keep their values.
                SerialPortSettingModel setting = ModbusConverter.Deserialize<SerialPortSettingModel>(device.ConnectionSetting);
                setting.SlaveAddress = slaveAddress;
                setting.BaudRate = baudRate;
                setting.Parity = parity;
                setting.StopBits = stopBits;

                device.ConnectionSetting = ModbusConverter.Serialize(setting);
                _sqliteAccessService.Devices.Update(device);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                MessageBox.Show(
                    Resources.MessageSaveDatabaseFailed,
                    Resources.TitleError,
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning);
            }
        }

        private DeviceModel GetDeviceModel()
        {
            var dev = _modbusService.ConnectedDevice.Device;
            // Matches the record by the connected device's serial number together with its device
            // type code.
            return _sqliteAccessService.Devices.GetDeviceBySerialNumber(dev.SerialNumber, dev.DeviceType.Code);
        }

        private async Task Reconnect(DeviceModel device)
        {
            // Stays false when the reconnect throws, so the finally block shows the warning both
            // on a false result and on an exception.
            bool result = false;
            try
            {
                var connectionService = new DeviceConnectionService(
                    _modbusService, _sqliteAccessService, _eventAggregatorService, _indicatorService);
                result = await connectionService.Reconnect(device);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
            }
            finally
            {
                if (!result)
                {
                    MessageBox.Show(
                        Resources.MessageReconnectFailed,
                        Resources.TitleWarning,
                        MessageBoxButton.OK,
                        MessageBoxImage.Warning);
                }
            }
        }
    }
}
