/*
 * Holds an editable SettingsModel and exchanges it with a device over Modbus through a
 * SettingsDeviceManager. The constructor that takes a model keeps the caller's instance as
 * ResultModel, edits a clone, and passes the clone's integrity changes on to ContentIntegrity.
 * Successful reads and writes copy the new state into both models, while failures leave them
 * untouched. Dispose unhooks the event handlers.
 */
using System;
using System.Threading.Tasks;
using NLog;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Components.Base;
using Telecom.Flowmeter.Modules.Splitter.Models;
using Telecom.Flowmeter.Services.Modbus;

namespace Telecom.Flowmeter.Modules.Splitter.Components.Settings.Notifications
{
    internal sealed class SettingsConfigureNotification : BaseNotification, IDisposable
    {
        private SettingsModel _Model;
        private SettingsDeviceManager _deviceManager;

        public SettingsModel Model
        {
            get { return _Model; }
            set { SetProperty(ref _Model, value); }
        }

        /// <summary>
        /// Committed state, changed only after a successful device read or write, so edits in Model
        /// stay separate until then.
        /// </summary>
        public SettingsModel ResultModel { get; set; }

        public SettingsConfigureNotification(IModbus modbusService, ILogger logger)
        {
            _deviceManager = new SettingsDeviceManager(modbusService, logger);
            _deviceManager.ExchangeStatusChanged += DeviceManager_ExchangeStatusChanged;

            ContentIntegrity = ContentIntegrityEnum.Undefined;
            IsInitiated = _deviceManager.IsInitiated;
            Model = new SettingsModel();
            ResultModel = new SettingsModel();
        }

        public SettingsConfigureNotification(IModbus modbusService, ILogger logger, SettingsModel model)
            : this(modbusService, logger)
        {
            // The caller's object is stored as is, so later CopyFrom calls update that same
            // instance.
            ResultModel = model;
            // Edits go to a clone so that unconfirmed changes never reach ResultModel.
            Model = (SettingsModel)model.Clone();
            Model.IntegrityChanged += Model_IntegrityChanged;
        }

        private void Model_IntegrityChanged(object sender, ContentIntegrityEnum e)
        {
            ContentIntegrity = e;
        }

        public void Dispose()
        {
            _deviceManager.ExchangeStatusChanged -= DeviceManager_ExchangeStatusChanged;
            Model.IntegrityChanged -= Model_IntegrityChanged;
        }

        public async Task<bool> ReadFromDevice()
        {
            var promiseReadResult = await _deviceManager.ReadRegisters();
            // On a failed read neither model is changed.
            if (!promiseReadResult.IsSuccess)
                return false;

            var model = promiseReadResult.Result.ToModel();
            Model.CopyFrom(model);
            Model.ContentIntegrity = (ContentIntegrityEnum.Initiated);
            ResultModel.CopyFrom(model);

            return true;
        }

        public async Task<bool> WriteToDevice()
        {
            // Invalid content is never sent, and the device is not contacted.
            if (!IsValid)
                return false;

            var dto = Model.ToDto();
            if (!await _deviceManager.WriteRegisters(dto, true)) 
                return false;
            
            Model.ContentIntegrity = (ContentIntegrityEnum.Initiated);
            // The edited state is committed only after the device accepted the write.
            ResultModel.CopyFrom(Model);

            return true;
        }
    }
}
