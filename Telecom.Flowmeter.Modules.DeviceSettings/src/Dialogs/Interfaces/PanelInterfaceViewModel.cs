/*
 * Builds a fixed list of seven junctions. Only when the Modbus connection is online does the
 * constructor read the device group, head type and board version, and it reads each just once.
 * Running ShowJunctionSettingsCommand on a junction builds a fresh settings view model and passes
 * it to the dialog under "inViewModel". On OK, the dialog's "outViewModel" is copied back into
 * that same instance.
 */
using System;
using System.Collections.ObjectModel;
using NLog;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.AnalogIn;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.AnalogOut;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Ethernet;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.PulseOut;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Serial;
using Telecom.Flowmeter.Modules.DeviceSettings.Enums;
using Telecom.Flowmeter.Modules.DeviceSettings.Models;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Interfaces
{
    /// <summary>
    /// Panel of the meter's interface junctions. The head type and board version read from the
    /// meter pick the panel drawing (InterfaceTemplateSelector); a junction opens its settings view
    /// model in the shared "ConfigurationDialogView".
    /// </summary>
    internal class PanelInterfaceViewModel : BindableBase
    {
        private readonly IModbus _modbusService;
        private readonly IDialogService _dialogService;
        private readonly INotificationService _notificationService;
        private readonly ILogger _logger;

        /// <summary>
        /// Null unless the connection was online when the constructor ran; nothing else in this
        /// class assigns it.
        /// </summary>
        public DeviceGroupEnum? groupCode;

        public PanelInterfaceViewModel(IModbus modbusService, IDialogService dialogService, INotificationService notificationService, ILogger logger)
        {
            _modbusService = modbusService;
            _dialogService = dialogService;
            _notificationService = notificationService;
            _logger = logger;

            // The numbers tell apart the two analog inputs and the two RS-485 ports. The list
            // exists even when offline.
            Junctions = new ObservableCollection<Junction>
            {
                new Junction(JunctionType.AnalogIn, 1),
                new Junction(JunctionType.AnalogIn, 2),
                new Junction(JunctionType.AnalogOut, 1),
                new Junction(JunctionType.PulseOut, 1),
                new Junction(JunctionType.Rs485, 1),
                new Junction(JunctionType.Rs485, 2),
                new Junction(JunctionType.Ethernet),
            };
            ShowJunctionSettingsCommand = new DelegateCommand<Junction>(ShowJunctionSettingsExecute);

            // When offline, HeadType and BoardVersion keep their zero defaults and groupCode stays
            // null.
            if (_modbusService.ConnectionType == ConnectionTypeEnum.OnLine)
            {
                groupCode = _modbusService.ConnectedDevice.Device.DeviceType.DeviceGroup.Code;
                // A failed read gives 0. The ushort is cast to the enum without any check, so an
                // undefined value such as 7 stays as (HeadTypeEnum)7.
                HeadType = (HeadTypeEnum)ReadUShort(RegisterCodeEnum.HeadType);
                BoardVersion = ReadUShort(RegisterCodeEnum.BoardVersion);
            }
        }

        public HeadTypeEnum HeadType { get; }

        public int BoardVersion { get; }

        public ObservableCollection<Junction> Junctions { get; }

        public DelegateCommand<Junction> ShowJunctionSettingsCommand { get; }

        /// <summary>
        /// The settings view model that the last opened dialog worked on.
        /// </summary>
        public BaseSettingsViewModel JunctionSettings { get; private set; }

        /// <summary>
        /// Builds the settings view model for the junction's type; types without settings give null.
        /// </summary>
        public BaseSettingsViewModel CreateSettings(Junction junction)
        {
            // Each call builds a new instance, so nothing is cached between openings.
            switch (junction.JunctionType)
            {
                case JunctionType.AnalogIn:
                    return new AnalogInSettingsViewModel(_modbusService, _logger, _notificationService, junction);
                case JunctionType.AnalogOut:
                    return new AnalogOutSettingsViewModel(_modbusService, _logger, _notificationService, junction);
                case JunctionType.PulseOut:
                    return new PulseOutSettingsViewModel(_modbusService, _logger, _notificationService, junction);
                case JunctionType.Rs485:
                    return new SerialSettingsViewModel(_modbusService, _logger, _notificationService, junction);
                case JunctionType.Ethernet:
                    return new EthernetSettingsViewModel(_modbusService, _logger, _notificationService, junction);
                default:
                    return null;
            }
        }

        private void ShowJunctionSettingsExecute(Junction junction)
        {
            // A null junction, or a type with no settings, returns before JunctionSettings is
            // touched, so it keeps the last opened value.
            var settings = junction == null ? null : CreateSettings(junction);
            if (settings == null)
            {
                return;
            }

            JunctionSettings = settings;
            var dialogParameters = new DialogParameters();
            dialogParameters.Add("inViewModel", settings);
            // The dialog name and the keys "inViewModel" and "outViewModel" must match what the
            // registered dialog reads and returns.
            _dialogService.ShowDialog("ConfigurationDialogView", dialogParameters, dialogResult =>
            {
                // Any result other than OK skips the copy, so settings receive nothing from the
                // dialog.
                if (dialogResult.Result != ButtonResult.OK)
                {
                    return;
                }

                // The returned data goes into the same object JunctionSettings refers to, so
                // bindings on it see the result.
                settings.CopyDataFrom(dialogResult.Parameters.GetValue<BaseSettingsViewModel>("outViewModel"));
            });
        }

        private ushort ReadUShort(RegisterCodeEnum code)
        {
            try
            {
                var wrapper = new WrapperRegister(_modbusService.GetRegisterByCode(code));
                wrapper.Read();
                // Convert.ToUInt16 throws on values outside 0..65535 or on text that is not a
                // number; those cases reach the catch just like read errors.
                return Convert.ToUInt16(wrapper.Value);
            }
            catch (Exception e)
            {
                // The error is only logged. The fallback 0 cannot be told apart from a real 0 read
                // from the meter.
                _logger.Error(e);
                return 0;
            }
        }
    }
}
