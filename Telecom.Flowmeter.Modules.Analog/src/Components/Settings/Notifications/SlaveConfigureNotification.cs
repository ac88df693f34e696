/*
 * Edits a slave device's settings through a working copy and synchronises it with the device over
 * Modbus. When a model is passed in, it becomes ResultModel and a clone becomes Model, so edits
 * reach the caller's object only after a successful read or write copies Model into it. Integrity
 * changes on the clone are forwarded to this notification's ContentIntegrity, and Dispose removes
 * both event subscriptions. Reads and writes each run in two stages, exchange registers then range
 * registers, and a failure in either stage returns false without updating ResultModel.
 */
using System;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Components.Base;
using Telecom.Flowmeter.Modules.Analog.Models;
using Telecom.Flowmeter.Services.Modbus;
using NLog;
using Telecom.Flowmeter.Services.Modbus.Promises;

namespace Telecom.Flowmeter.Modules.Analog.Components.Settings.Notifications
{
    internal sealed class SlaveConfigureNotification : BaseNotification, IDisposable
    {
        // ------------ PRIVATE ------------
        private SlaveModel _Model;
        /// <summary>
        /// Created and subscribed to in the constructor; all register reads and writes go through
        /// it.
        /// </summary>
        private SettingsDeviceManager _deviceManager = null;
        // ------------ PUBLIC ------------
        public SlaveModel Model { get => _Model; set => base.SetProperty(ref _Model, value); }
        public SlaveModel ResultModel { get; set;}
        public SlaveConfigureNotification(IModbus modbusService, ILogger logger) : base()
        {
            _deviceManager = new SettingsDeviceManager(modbusService, logger);
            _deviceManager.ExchangeStatusChanged += DeviceManager_ExchangeStatusChanged;
            this.ContentIntegrity = ContentIntegrityEnum.Undefined;
            // Copied once at construction, so later changes on the manager are not reflected here.
            this.IsInitiated = _deviceManager.IsInitiated;
            Model = new SlaveModel();
            ResultModel = new SlaveModel();
        }

        /// <summary>
        /// Runs the base constructor first, then replaces the default models created there.
        /// </summary>
        public SlaveConfigureNotification(IModbus modbusService, ILogger logger, SlaveModel model) : this(modbusService, logger)
        {
            this.ResultModel = model;
            // Edits go to this clone, leaving the caller's model untouched until a read or write
            // succeeds.
            this.Model = (SlaveModel)model.Clone();
            this.Model.IntegrityChanged += Model_IntegrityChanged;
        }
        private void Model_IntegrityChanged(object sender, ContentIntegrityEnum e) { this.ContentIntegrity = e; }
        public void Dispose()
        {
            _deviceManager.ExchangeStatusChanged -= DeviceManager_ExchangeStatusChanged;
            Model.IntegrityChanged -= Model_IntegrityChanged;
        }
        public async Task<bool> ReadFromDevice()
        {
            // ------------ Регистры обмена ------------
            PromiseResult<SettingsDeviceManager.Dto> readDeviceResult = await _deviceManager.ReadRegistersOfSlave();
            if (!readDeviceResult.IsSuccess) { return false; }
            SettingsDeviceManager.Dto settingsDataDto = readDeviceResult.Result;
            Model.BusAddress = settingsDataDto.BaseAddressRS485;
            Model.BaudRate = settingsDataDto.BaudRateRS485;
            Model.Parity = settingsDataDto.ParityRS485;
            Model.StopBit = settingsDataDto.StopBitsRS485;
            Model.PollSlavePeriod = settingsDataDto.PollSlavePeriod;
            Model.RegisterSlaveAddress = settingsDataDto.RegisterSlaveAddress;
            Model.RegisterSlaveFormat = settingsDataDto.RegisterSlaveFormat;
            Model.CurrentOutputMode = settingsDataDto.CurrentOutputMode;
            Model.TestCurrent = settingsDataDto.TestCurrent;
            // Data bits are not read from the device and are always set to 8.
            Model.DataBit = 8;
            // ------------ Регистры диапазонов ------------
            readDeviceResult = await _deviceManager.ReadRegistersRanges();
            // Returning here leaves Model holding the exchange values already read, while
            // ResultModel stays unchanged.
            if (!readDeviceResult.IsSuccess) { return false; }
            settingsDataDto = readDeviceResult.Result;
            Model.MinValue = settingsDataDto.MinValue;
            Model.MaxValue = settingsDataDto.MaxValue;
            Model.ContentIntegrity = ContentIntegrityEnum.Initiated;
            ResultModel.CopyFrom(Model);
            return true;
        }
        public async Task<bool> WriteToDevice()
        {
            // Nothing is sent when validation fails.
            if (!IsValid) { return false; }
            // One DTO carries both register groups, so both writes below use the same snapshot of
            // Model.
            SettingsDeviceManager.Dto settingsDataDto = Model.ToSlaveDto();
            // ------------ Регистры обмена ------------
            bool writeDeviceResult = await _deviceManager.WriteRegistersOfSlave(settingsDataDto);
            if (!writeDeviceResult) { return false; }
            // ------------ Регистры диапазонов ------------
            writeDeviceResult = await _deviceManager.WriteRegistersRanges(settingsDataDto);
            if (!writeDeviceResult) { return false; }
            Model.ContentIntegrity = ContentIntegrityEnum.Initiated;
            // Publishes the confirmed values to the caller's model only after both writes succeed.
            ResultModel.CopyFrom(Model);
            return true;
        }
    }
}
