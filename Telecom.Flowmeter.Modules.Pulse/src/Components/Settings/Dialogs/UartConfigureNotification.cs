/*
 * Backs the UART-configuration dialog in the same way as the slave dialog. Model holds an editable
 * clone, a SettingsDeviceManager created per instance does the register reads and writes, and
 * ResultModel is updated only after the device exchange succeeds. Model's integrity changes are
 * forwarded to the dialog's ContentIntegrity only by the constructor that takes an existing model;
 * the other constructor leaves its fresh model unsubscribed.
 */
using System;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Components.Base;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.EventArgs;
using Telecom.Flowmeter.Modules.Pulse.Models;
using Telecom.Flowmeter.Services.Modbus;
using ILogger = NLog.ILogger;

namespace Telecom.Flowmeter.Modules.Pulse.Components.Settings.Dialogs
{
    internal sealed class UartConfigureNotification : BaseNotification, IDisposable
    {
        #region Property

        private UartModel _Model;
        public UartModel Model { get => _Model; set => SetProperty(ref _Model, value); }

        private SettingsDeviceManager _deviceManager;

        public UartModel ResultModel { get; set; }

        #endregion

        #region Constructor

        public UartConfigureNotification(IModbus modbusService,
            ILogger logger) : base()
        {
            _deviceManager = new SettingsDeviceManager(modbusService, logger);
            _deviceManager.ExchangeStatusChanged += DeviceManager_ExchangeStatusChanged;

            ContentIntegrity = ContentIntegrityEnum.Modified;
            IsInitiated = _deviceManager.IsInitiated;

            Model = new UartModel();
            ResultModel = new UartModel();
        }
        public UartConfigureNotification(IModbus modbusService,
            ILogger logger,
            UartModel model) : this(modbusService, logger)
        {
            // The caller's object becomes ResultModel and receives results through CopyFrom, while
            // edits go to the clone.
            ResultModel = model;
            Model = (UartModel)model.Clone();
            Model.IntegrityChanged += Model_IntegrityChanged;
        }

        private void Model_IntegrityChanged(object sender, ContentIntegrityEnum e)
        {
            ContentIntegrity = e;
        }
        #endregion

        #region Methods

        public void Dispose()
        {
            _deviceManager.ExchangeStatusChanged -= DeviceManager_ExchangeStatusChanged;
            // Removing a handler that was never added, as after the model-less constructor, has no
            // effect.
            Model.IntegrityChanged -= Model_IntegrityChanged;
        }
        public async Task<bool> ReadFromDevice()
        {
            var promise = await _deviceManager.ReadRegistersOfUart();
            // A failed read returns false and leaves Model and ResultModel unchanged.
            if (!promise.IsSuccess) return false;

            var temp = promise.Result.ToUartModel();

            Model.CopyFrom(temp);
            Model.ContentIntegrity = ContentIntegrityEnum.Initiated;

            ResultModel.CopyFrom(temp);

            return true;
        }
        public async Task<bool> WriteToDevice()
        {
            if (!IsValid) return false;

            var dto = Model.ToUartDto();
            // ResultModel is updated only once the device has accepted the write, so a failed
            // write keeps the caller's values as they were.
            if (!await _deviceManager.WriteRegistersOfUart(dto)) return false;
            Model.ContentIntegrity = ContentIntegrityEnum.Initiated;
            ResultModel.CopyFrom(Model);
            return true; 
        }
        #endregion
    }
}
