/*
 * Reads and writes an external display's whole configuration over Modbus using one settings
 * manager, one screen manager per screen slot, and a separate manager built for screen 1 that is
 * used here only for the screen-count register. Exchange-status events from the settings and slot
 * managers go to one handler, which stores the status and re-raises it. Reading goes settings,
 * count, then each screen, and any failed step returns null. Writing goes settings, count, then
 * screens in Number order, and any failed step returns false with the earlier writes already sent.
 */
using NLog;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Enums;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.EventArgs;
using Telecom.Flowmeter.Modules.ExternalDisplay.Components.Screens;
using Telecom.Flowmeter.Modules.ExternalDisplay.DeviceSpecific;
using Telecom.Flowmeter.Modules.ExternalDisplay.Models;
using Telecom.Flowmeter.Services.Modbus;

namespace Telecom.Flowmeter.Modules.ExternalDisplay.Components.Settings.Notifications
{
    internal sealed class ConfigurationDataProvider : BindableBase, IDisposable
    {
        private SettingsDeviceManager _settingsDeviceManager;
        private List<ScreensDeviceManager> _screenDeviceManagers;
        private ScreensDeviceManager _tempScreenDeviceManager;
        private ExchangeStatusEnum _ExchangeStatus;
        private bool _IsInitiated;

        /// <summary>
        /// Sets both the number of slot managers and the cap on the screen count in both
        /// directions.
        /// </summary>
        public int MaxScreens => ConstantsRangeValues.Instance.MaxScreens;
        public event EventHandler<DeviceExchangeStatusEventArgs> ExchangeStatusChanged;
        public ExchangeStatusEnum ExchangeStatus
        {
            get => _ExchangeStatus;
            private set => SetProperty(ref _ExchangeStatus, value);
        }
        public bool IsInitiated
        {
            get => this._IsInitiated;
            set => SetProperty(ref _IsInitiated, value);
        }

        public ConfigurationDataProvider(IModbus modbusService, ILogger logger)
        {
            this._settingsDeviceManager = new SettingsDeviceManager(modbusService, logger);
            this._settingsDeviceManager.ExchangeStatusChanged += DeviceManager_ExchangeStatusChanged;
            
            this._screenDeviceManagers = new List<ScreensDeviceManager>(MaxScreens);
            // Creates managers for screen numbers 1 to MaxScreens, so list index i serves screen i
            // + 1.
            Enumerable.Range(1, MaxScreens).ForEach(e =>
            {
                var manager = new ScreensDeviceManager(modbusService, logger, e);
                manager.ExchangeStatusChanged += DeviceManager_ExchangeStatusChanged;
                _screenDeviceManagers.Add(manager);
            });

            // Its ExchangeStatusChanged is not subscribed, so count reads and writes do not update
            // ExchangeStatus.
            this._tempScreenDeviceManager = new ScreensDeviceManager(modbusService, logger, 1);
            // Evaluated once here, and only the settings and slot managers count toward it.
            this.IsInitiated = this._settingsDeviceManager.IsInitiated && this._screenDeviceManagers.All(e => e.IsInitiated);
        }

        public void Dispose()
        {
            this._settingsDeviceManager.ExchangeStatusChanged -= DeviceManager_ExchangeStatusChanged;
            this._screenDeviceManagers.ForEach(e =>
            {
                e.ExchangeStatusChanged -= DeviceManager_ExchangeStatusChanged;
            });
            this._tempScreenDeviceManager.Dispose();
        }
        
        protected void DeviceManager_ExchangeStatusChanged(object sender, DeviceExchangeStatusEventArgs e)
        {
            // The latest event from any manager decides the status. It is re-raised with this
            // provider as the sender and the same arguments.
            this.ExchangeStatus = e.Status;
            this.ExchangeStatusChanged?.Invoke(this, e);
        }

        public async Task<ConfigurationModel> ReadFromDevice()
        {
            // Settings are read first, and a failure returns null before any screen register is
            // read.
            var readedSettings = await this._settingsDeviceManager.ReadRegisters();
            if (!readedSettings.IsSuccess)
                return null;

            var screens = new List<ScreenModel>();
            var readedCountScreens = await this._tempScreenDeviceManager.ReadRegistersOfScreenCount();
            if (!readedCountScreens.IsSuccess)
                return null;

            var countScreens = readedCountScreens.Result.ScreenCount;
            // A register reading of 65535 is treated as zero screens, which gives settings with an
            // empty screen list. Any other value above MaxScreens throws.
            countScreens = countScreens == ushort.MaxValue ? (ushort)0 : countScreens;
            if (countScreens > this.MaxScreens)
                throw new Exception(@"count of screens register invalid data");

            for (var i = 0; i < countScreens; ++i)
            {
                // Screens are read one after another, and one failed read discards everything read
                // so far and returns null.
                var readedScreen = await this._screenDeviceManagers[i].ReadRegisters();
                if (!readedScreen.IsSuccess)
                    return null;

                var screen = ScreenModel.FromDto(readedScreen.Result);
                // The number comes from the slot position, not from the device data.
                screen.Number = i + 1;
                screens.Add(screen);
            }
            
            var result = new ConfigurationModel
            {
                Settings = readedSettings.Result.ToModel(),
                Screens = new ScreenCollection(screens),
            };
            return result;
        }

        public async Task<bool> WriteToDevice(ConfigurationModel configuration)
        {
            var writeSettings = configuration.Settings.ToDto();
            var okSettings = await this._settingsDeviceManager.WriteRegisters(writeSettings, true);
            if (!okSettings)
                return false;

            var countScreens = configuration.Screens.Count;
            // This check runs after the settings write, so an oversized collection throws with the
            // settings already written.
            if (countScreens > this.MaxScreens)
                throw new Exception(@"count of screens register invalid data");

            // Sorting by Number means writeScreens[k] holds the screen with the k-th lowest number
            // and goes to slot k + 1, whatever the numbers themselves are.
            var orderedScreens = configuration.Screens.OrderBy(e => e.Number).ToList();
            var writeScreens = new List<ScreensDeviceManager.Dto>();
            foreach (var screen in orderedScreens)
            {
                var dto = ScreenModel.ToDto(screen);
                writeScreens.Add(dto);
            }

            // The count is written before any screen body.
            var okCountScreens = await this._tempScreenDeviceManager.WriteRegistersOfScreenCount(new ScreensDeviceManager.ScreenCountDto
            {
                ScreenCount = (ushort)countScreens,
            });
            if (!okCountScreens)
                return false;

            var numScreen = 0;
            // Slot managers are walked in order and the loop stops after countScreens writes, so
            // slots beyond that are not written.
            foreach (var manager in this._screenDeviceManagers)
            { 
                if (numScreen == countScreens)
                    break;
                  
                var okScreen = await manager.WriteRegisters(writeScreens[numScreen], true);
                if (!okScreen)
                    return false;

                ++numScreen;
            }

            return true;
        }
    }
}
