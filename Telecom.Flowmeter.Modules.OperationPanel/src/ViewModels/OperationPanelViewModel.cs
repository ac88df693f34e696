/*
 * Decides whether the operation panel is visible, driven by two inputs. One is an
 * OperationPanelVisibilityEvent carrying a flag. The other is the Modbus interrupt signal, which
 * hides the panel on Pause and shows it on Resume, but only for gas and liquid ultrasonic devices.
 * Whichever input arrives last sets the state. Dispose detaches the interrupt handler.
 */
using Prism.Events;
using System;
using Telecom.Flowmeter.Common.Events;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Enums;
using Telecom.Flowmeter.Services.Settings;

namespace Telecom.Flowmeter.Modules.OperationPanel.ViewModels
{
    internal class OperationPanelViewModel : Prism.Mvvm.BindableBase, IDisposable
    {
        public OperationPanelViewModel(IModbus modbusService, IEventAggregator eventAggregator, ISettingsService settingsService)
        {
            _modbusService = modbusService;
            _settingsService = settingsService;
            _eventAggregator = eventAggregator;

            // With no Modbus service the interrupt handler is never attached, and Dispose applies
            // the same null check before detaching it.
            if (_modbusService != null)
                _modbusService.InterruptChanged += ModbusService_InterruptChanged;

            // Each published flag is applied as is, overriding any state an earlier interrupt set.
            eventAggregator.GetEvent<OperationPanelVisibilityEvent>().Subscribe(EventAggregatorVisibilityState);
        }

        private void EventAggregatorVisibilityState(bool state)
        {
            IsVisible = state;
        }

        private void ModbusService_InterruptChanged(object sender, InterruptStateEnum e)
        {
            // Only gas and liquid ultrasonic devices react to the interrupt line; for other groups the
            // interrupt is ignored.
            switch (_modbusService.ConnectedDevice.Device.DeviceType.DeviceGroup.Code)
            {
                case BusinessAccess.Enums.DeviceGroupEnum.GasUltraSonic:
                case BusinessAccess.Enums.DeviceGroupEnum.LiquidUltraSonic:
                    // Interrupt states other than Resume and Pause leave visibility unchanged.
                    switch (e)
                    {
                        case InterruptStateEnum.Resume:
                            IsVisible = true;
                            break;
                        case InterruptStateEnum.Pause:
                            IsVisible = false;
                            break;
                    }
                    break;
            }
        }


        #region Properties

        IModbus _modbusService;
        ISettingsService _settingsService;
        IEventAggregator _eventAggregator;

        public void Dispose()
        {
            if (_modbusService != null)
                _modbusService.InterruptChanged -= ModbusService_InterruptChanged;
        }

        /// <summary>
        /// Read from settings on every access, with no change notification raised here.
        /// </summary>
        public bool IsAnimated => _settingsService.IsAnimated;

        /// <summary>
        /// Starts visible, so the panel is shown until a Pause interrupt or an event hides it.
        /// </summary>
        bool _IsVisible = true;
        public bool IsVisible
        {
            get { return _IsVisible; }
            private set
            {
                // Returns early when the value is unchanged, so no notification is raised for a
                // repeated Pause or Resume.
                if (_IsVisible == value) return;
                SetProperty(ref this._IsVisible, value);
            }
        }
        #endregion
    }
}
