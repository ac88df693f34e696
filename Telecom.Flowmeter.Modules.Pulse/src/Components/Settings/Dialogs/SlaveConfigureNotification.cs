/*
 * Backs the slave-configuration dialog by keeping an editable copy of a SlaveModel, reading the
 * slave registers from the device into it and writing it back. Reads and writes go through a
 * SettingsDeviceManager that each instance creates for itself, and the base notification handles
 * its exchange status events until Dispose. ResultModel is the object the caller gets back. It is
 * updated only after a read or write succeeds, so edits to Model that fail to reach the device
 * never reach it.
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
    internal sealed class SlaveConfigureNotification : BaseNotification, IDisposable
    {
        #region Property

        private SlaveModel _Model;
        public SlaveModel Model { get => _Model; set => SetProperty(ref _Model, value); }

        private SettingsDeviceManager _deviceManager;

        public SlaveModel ResultModel { get; set; }

        #endregion

        #region Constructor
        public SlaveConfigureNotification(IModbus modbusService,
            ILogger logger) : base()
        {
            _deviceManager = new SettingsDeviceManager(modbusService, logger);
            _deviceManager.ExchangeStatusChanged += DeviceManager_ExchangeStatusChanged;

            // The dialog starts out marked as modified until a read or write marks the model as
            // matching the device.
            ContentIntegrity = ContentIntegrityEnum.Modified;
            IsInitiated = _deviceManager.IsInitiated;

            Model = new SlaveModel();
            Model.IntegrityChanged += Model_IntegrityChanged;
            ResultModel = new SlaveModel();
        }
        public SlaveConfigureNotification(IModbus modbusService,
            ILogger logger,
            SlaveModel model) : this(modbusService, logger)
        {
            // ResultModel is the caller's own instance, so later CopyFrom calls update that object
            // in place while editing happens on a clone.
            ResultModel = model;
            // Detaches from the placeholder model created by the chained constructor before
            // replacing it, so only the clone forwards integrity changes.
            Model.IntegrityChanged -= Model_IntegrityChanged;
            Model = (SlaveModel)model.Clone();
            // The clone's integrity changes are forwarded to the dialog.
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
            Model.IntegrityChanged -= Model_IntegrityChanged;
        }

        public async Task<bool> ReadFromDevice()
        {
            var promise = await _deviceManager.ReadRegistersOfSlave();
            // A failed read returns false and leaves both Model and ResultModel as they were.
            if (!promise.IsSuccess) return false;

            var temp = promise.Result.ToSlaveModel();

            Model.CopyFrom(temp);
            // The freshly read values are marked as matching the device.
            Model.ContentIntegrity = ContentIntegrityEnum.Initiated;

            ResultModel.CopyFrom(temp);

            return true;
        }
        public async Task<bool> WriteToDevice()
        {
            // IsValid comes from the base notification; an invalid model is never converted or
            // sent.
            if (!IsValid) return false;

            SettingsDeviceManager.Dto dto = Model.ToSlaveDto();
            if (!await _deviceManager.WriteRegistersOfSlave(dto)) return false;
            Model.ContentIntegrity = ContentIntegrityEnum.Initiated;
            // The caller's object receives the edited values only after the device has accepted
            // the write.
            ResultModel.CopyFrom(Model);
            return true;
        }
        #endregion
    }
}
