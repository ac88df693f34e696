/*
 * Edits a UART configuration through a settings device manager, keeping two models. Model is the
 * working copy bound to user edits, and ResultModel holds the last values confirmed with the
 * device. A successful read copies the device values into both models. A successful write sends
 * Model and then copies it into ResultModel. The notification's ContentIntegrity follows the
 * model's IntegrityChanged event, and Dispose detaches the event handlers.
 */
#region using

using System;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Components.Base;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.EventArgs;
using Telecom.Flowmeter.Modules.Analog.Models;
using Telecom.Flowmeter.Modules.Analog.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Promises;
using NLog;

#endregion

namespace Telecom.Flowmeter.Modules.Analog.Components.Settings.Notifications
{
    internal sealed class UartConfigureNotification : BaseNotification, IDisposable
    {
        #region Properties

        private UartModel _Model;
        public UartModel Model
        {
            get => _Model;
            set => SetProperty(ref _Model, value);
        }

        /// <summary>
        /// When a model is passed to the constructor, this refers to the caller's object itself, so
        /// each CopyFrom into it updates that object.
        /// </summary>
        public UartModel ResultModel { get; set; }

        #endregion

        #region Ctor

        private SettingsDeviceManager _deviceManager;

        public UartConfigureNotification(IModbus modbusService, ILogger logger)
        {
            _deviceManager =
                new SettingsDeviceManager(modbusService, logger);

            _deviceManager.ExchangeStatusChanged += DeviceManager_ExchangeStatusChanged;

            ContentIntegrity = ContentIntegrityEnum.Undefined;
            // Copied once from the device manager at construction.
            IsInitiated = _deviceManager.IsInitiated;

            Model = new UartModel();
            ResultModel = new UartModel();
        }

        public UartConfigureNotification(IModbus modbusService, ILogger logger, UartModel model) : this(modbusService, logger)
        {
            ResultModel = model;
            // Edits go to a clone, so the caller's model changes only when a successful read or
            // write copies into ResultModel.
            Model = (UartModel)model.Clone();

            Model.IntegrityChanged += Model_IntegrityChanged;
        }

        #endregion

        #region Public methods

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
            var promise = await _deviceManager.ReadRegistersOfUart();
            // On a failed read, both models keep their current values.
            if (!promise.IsSuccess) return false;

            var model = promise.Result.ToUartModel();

            Model.CopyFrom(model);
            Model.ContentIntegrity = ContentIntegrityEnum.Initiated;

            ResultModel.CopyFrom(model);

            return true;
        }

        public async Task<bool> WriteToDevice()
        {
            // When validation fails, nothing is sent to the device.
            if (!IsValid) return false;

            var model = Model.ToUartDto();

            var promise = await _deviceManager.WriteRegistersOfUart(model);

            // On a failed write, ResultModel keeps its previous values and Model keeps the user's
            // edits.
            if (!promise) return false;

            Model.ContentIntegrity = ContentIntegrityEnum.Initiated;

            ResultModel.CopyFrom(Model);

            return true;
        }

        #endregion
    }
}
