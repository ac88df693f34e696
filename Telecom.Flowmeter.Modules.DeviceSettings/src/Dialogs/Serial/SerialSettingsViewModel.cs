/*
 * View model for one RS-485 port's serial settings. It wraps three device registers, chosen by the
 * junction's port number, and splits the port configuration register into baud rate, parity, stop
 * bit and resistor state fields for binding; writing recombines those fields into the register.
 * The first GetDataFromDevice call, made by the constructor, only builds the wrappers, while later
 * calls read all three registers in parallel. Writes ask the user to confirm and then send only
 * the changed registers.
 */
using NLog;
using System;
using System.Collections.ObjectModel;
using System.IO.Ports;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Modules.DeviceSettings.Enums;
using Telecom.Flowmeter.Modules.DeviceSettings.Models;
using Telecom.Flowmeter.Modules.DeviceSettings.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Exceptions;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Serial
{
    #region models

    internal sealed class SerialSettingsViewModel : BaseSettingsViewModel
    {
        #region members

        private ushort _BaudRate;
        private ushort _Parity;
        private ushort _StopBit;
        private ushort _ResistorState;
        private ObservableCollection<ItemDescriptor<ushort>> _Protocols;
        private ObservableCollection<ItemDescriptor<ushort>> _Addresses;
        private ObservableCollection<ItemDescriptor<ushort>> _BaudRates;
        private ObservableCollection<ItemDescriptor<ushort>> _Parities;
        private ObservableCollection<ItemDescriptor<ushort>> _StopBits;
        private ObservableCollection<ItemDescriptor<ushort>> _ResistorStates;
        private WrapperRegister _ProtocolW;
        private WrapperRegister _SlaveAddressW;
        private WrapperRegister _PortConfigW;

        /// <summary>
        /// Holds the three wrappers in one array, built on the first GetDataFromDevice call and
        /// used for reading, validation, writing and disposal.
        /// </summary>
        private WrapperRegister[] _wrappers;

        #endregion

        /// <summary>
        /// The junction must be non-null and of type Rs485; anything else throws before any
        /// register is touched.
        /// </summary>
        public SerialSettingsViewModel(IModbus modbusService, ILogger logger, INotificationService notificationService, Junction junction)
            : base(modbusService, notificationService, logger)
        {
            this.Title = Resources.TitleSerialSettings;

            if (junction == null)
                throw new ArgumentNullException("junction");

            if (junction.JunctionType != JunctionType.Rs485)
                throw new ArgumentException("junction");

            this.Junction = junction;

            InitFormDefaults();
            this.IsEnabled = true;

            // Not awaited. With _wrappers still null, the call only builds the wrappers and awaits
            // nothing pending, so it runs to completion synchronously.
            GetDataFromDevice();
        }

        private void InitFormDefaults()
        {
            // Slave addresses 1 to 246, each shown as its decimal text.
            Addresses = new ObservableCollection<ItemDescriptor<ushort>>(
                            Enumerable.Range(1, 246)
                                      .Select(e => new ItemDescriptor<ushort>(e.ToString(), (ushort)e))
                                      );

            Protocols = new ObservableCollection<ItemDescriptor<ushort>> {
                new ItemDescriptor<ushort>("Modbus RTU", (ushort)0),
                new ItemDescriptor<ushort>("Modbus ASCII", (ushort)1)
            };

            // Option values are already placed at their bit positions in the port configuration
            // word, so GetPortConfig can OR them together: baud codes use bits 4 to 7, parity bits
            // 0 and 1, stop bits bit 2, and the resistor bit 8.
            BaudRates = new ObservableCollection<ItemDescriptor<ushort>> {
                new ItemDescriptor<ushort>("9600", (ushort)0x10),
                new ItemDescriptor<ushort>("19200", (ushort)0x20),
                new ItemDescriptor<ushort>("38400", (ushort)0x30),
                new ItemDescriptor<ushort>("57600", (ushort)0x40),
                new ItemDescriptor<ushort>("115200", (ushort)0x50),
                new ItemDescriptor<ushort>("128000", (ushort)0x60)
            };

            Parities = new ObservableCollection<ItemDescriptor<ushort>>
            {
                new ItemDescriptor<ushort>(Resources.UartParityNone, (ushort)0x00),
                new ItemDescriptor<ushort>(Resources.UartParityEven, (ushort)0x01),
                new ItemDescriptor<ushort>(Resources.UartParityOdd, (ushort)0x02)
            };

            StopBits = new ObservableCollection<ItemDescriptor<ushort>>
            {
                new ItemDescriptor<ushort>(Resources.UartStopBitsOne, (ushort)0x00),
                new ItemDescriptor<ushort>(Resources.UartStopBitsTwo, (ushort)0x04)
            };

            ResistorStates = new ObservableCollection<ItemDescriptor<ushort>>
            {
                new ItemDescriptor<ushort>(Resources.Off, (ushort)0x00),
                new ItemDescriptor<ushort>(Resources.On, (ushort)0x100)
            };
        }

        public async override Task<bool> GetDataFromDevice()
        {
            // Wrappers are created only once: port 1 selects the first set of registers, and any
            // other port number selects the second. On later calls, all three registers are read
            // concurrently and awaited together.
            if (_wrappers == null)
            {
                if (this.Junction.PortNumber == 1)
                {
                    this.ProtocolW = new WrapperRegister(
                                     ModbusService.GetRegisterByCode(RegisterCodeEnum.SettingsTransmitProtocol1)
                                     );
                    this.SlaveAddressW = new WrapperRegister(
                                     ModbusService.GetRegisterByCode(RegisterCodeEnum.SettingsTransmitIp1)
                                     );
                    this.PortConfigW = new WrapperRegister(
                                     ModbusService.GetRegisterByCode(RegisterCodeEnum.SettingsTransmitPortConfigurationProtocol1)
                                     );
                }
                else
                {
                    this.ProtocolW = new WrapperRegister(
                                      ModbusService.GetRegisterByCode(RegisterCodeEnum.SettingsTransmitProtocol2)
                                      );
                    this.SlaveAddressW = new WrapperRegister(
                                      ModbusService.GetRegisterByCode(RegisterCodeEnum.SettingsTransmitIp2)
                                      );
                    this.PortConfigW = new WrapperRegister(
                                      ModbusService.GetRegisterByCode(RegisterCodeEnum.SettingsTransmitPortConfigurationProtocol2)
                                      );
                }

                _wrappers = new WrapperRegister[]
                {
                    ProtocolW,
                    SlaveAddressW,
                    PortConfigW
                };
            }
            else
                await Task.WhenAll(_wrappers.Select(_ => _.ReadAsync()));

            // The bound fields are refreshed only when the wrapper holds a ushort value, so an
            // uninitialised or differently typed register leaves them unchanged.
            if (this.PortConfigW.IsInit && PortConfigW.Value is ushort)
                this.SetPortConfig((ushort)PortConfigW.Value);

            // Success means every wrapper is initialised; wrapping the bool in Task.FromResult
            // just returns it.
            return await Task.FromResult(_wrappers.All(e => e.IsInit));
        }

        public async override Task<bool> PutDataToDevice()
        {
            // IsValid stays false until something sets it, and WriteExecute shows this
            // FormatException as an invalid-format message.
            if (!IsValid)
                throw new FormatException();

            // No and Cancel both return false, which WriteExecute reports as saved with errors.
            if (MessageBox.Show(Resources.MessageConfirmWriteAction,
                Resources.TitleConfirmWriteAction,
                MessageBoxButton.YesNoCancel, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return false;

            // The bound fields are folded back into the port configuration register before change
            // detection.
            _PortConfigW.Value = GetPortConfig();
            // Lazy query, evaluated again by each All below.
            var wrappersForProcessing = _wrappers.Where(e => e.IsChanged);

            if (!wrappersForProcessing.All(e => e.IsValid))
                throw new FormatException();

            // Writes are synchronous, and All stops at the first unsuccessful Write, so later
            // changed registers are not written. An empty set of changes yields true.
            return await Task.FromResult(
                            wrappersForProcessing.All(e => e.Write().IsSuccess));
        }

        private UInt16 GetPortConfig()
        {
            // Example: baud 0x20, stop bit 0x04, parity 0x01 and resistor 0x100 combine to 0x125.
            return (ushort)(this.BaudRate | this.Parity | this.StopBit | this.ResistorState);
        }

        /// <summary>
        /// Each assignment goes through SetProperty, so every field change is also reported through
        /// DataChanged.
        /// </summary>
        private void SetPortConfig(UInt16 value)
        {
            // Masks 240 (0xF0), 4, 3 and 256 undo GetPortConfig. From 0x125 they give baud 0x20
            // (the 19200 item), stop bit 0x04, parity 0x01 and resistor 0x100; bits outside these
            // masks are dropped.
            this.BaudRate = (ushort)(value & 240);
            this.StopBit = (ushort)(value & 4);
            this.Parity = (ushort)(value & 3);
            this.ResistorState = (ushort)(value & 256);
        }

        #region properties for binding

        public ObservableCollection<ItemDescriptor<ushort>> Protocols
        {
            get { return _Protocols; }
            set { SetProperty(ref _Protocols, value); }
        }

        public ObservableCollection<ItemDescriptor<ushort>> Addresses
        {
            get { return _Addresses; }
            set { SetProperty(ref _Addresses, value); }
        }

        public ObservableCollection<ItemDescriptor<ushort>> BaudRates
        {
            get { return _BaudRates; }
            set { SetProperty(ref _BaudRates, value); }
        }


        public ObservableCollection<ItemDescriptor<ushort>> Parities
        {
            get { return _Parities; }
            set { SetProperty(ref _Parities, value); }
        }

        public ObservableCollection<ItemDescriptor<ushort>> StopBits
        {
            get { return _StopBits; }
            set { SetProperty(ref _StopBits, value); }
        }


        public ObservableCollection<ItemDescriptor<ushort>> ResistorStates
        {
            get { return _ResistorStates; }
            set { SetProperty(ref _ResistorStates, value); }
        }

        public WrapperRegister ProtocolW
        {
            get { return _ProtocolW; }
            set { SetProperty(ref _ProtocolW, value); }
        }

        public WrapperRegister SlaveAddressW
        {
            get { return _SlaveAddressW; }
            set { SetProperty(ref _SlaveAddressW, value); }
        }

        public WrapperRegister PortConfigW
        {
            get { return _PortConfigW; }
            set { SetProperty(ref _PortConfigW, value); }
        }

        public ushort BaudRate
        {
            get { return _BaudRate; }
            set { SetProperty(ref _BaudRate, value); }
        }

        public ushort Parity
        {
            get { return _Parity; }
            set { SetProperty(ref _Parity, value); }
        }

        public ushort StopBit
        {
            get { return _StopBit; }
            set { SetProperty(ref _StopBit, value); }
        }

        public ushort ResistorState
        {
            get { return _ResistorState; }
            set { SetProperty(ref _ResistorState, value); }
        }

        #endregion

        #region utils

        public override void Dispose()
        {
            // Requires _wrappers to be assigned, as the constructor's first GetDataFromDevice call
            // does. Each wrapper is disposed before the references are cleared.
            Array.ForEach(_wrappers, e => e.Dispose());
            _wrappers = null;

            _ProtocolW = null;
            _SlaveAddressW = null;
            _PortConfigW = null;

            _Protocols = null;
            _Addresses = null;
            _BaudRates = null;
            _Parities = null;
            _StopBits = null;
            _ResistorStates = null;

            // Base disposal clears the services and the self-subscription after the local state is
            // released.
            base.Dispose();
        }

        #endregion
    }

    #endregion
}
