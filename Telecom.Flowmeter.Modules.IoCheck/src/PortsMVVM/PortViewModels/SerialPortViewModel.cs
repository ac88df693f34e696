/*
 * View model for one RS485 serial port, bound to a single configuration register chosen by the
 * junction's port number. The constructor builds that register mapping and starts an asynchronous
 * read that sets IsAccessible. Bit 0x100 of PortConfig is exposed as IsResistorConnected; toggling
 * it writes the register through the Modbus service and refreshes the connection image, which
 * GetImageSource picks from SelectedIndex and that bit.
 */
using NLog;
using System;
using System.Linq;
using System.Windows.Media;
using Telecom.Flowmeter.Modules.IoCheck.Models;
using Telecom.Flowmeter.Modules.IoCheck.Properties;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Telecom.Flowmeter.Services.Notification;
using StaticReflection = Telecom.Flowmeter.Infrastructure.Common.StaticReflection;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Modules.IoCheck.Enums;
using Telecom.Flowmeter.Modules.IoCheck.Services;

namespace Telecom.Flowmeter.Modules.IoCheck.PortsMVVM.PortViewModels
{
    internal sealed class SerialPortViewModel : PortViewModel
    {
        private int _SelectedIndex;
        private string _DisplayName;
        private ushort _portConfig;

        /// <summary>
        /// If no mapping exists for the port number, the constructor returns early: IsValid stays
        /// false, no read starts, DisplayName stays unset and WriteRegisters will return false.
        /// </summary>
        public SerialPortViewModel(IModbus modbusService, INotificationService notificationService, ILogger logger, JunctionModel junction) : base(modbusService, notificationService, logger, junction)
        {
            if (!InitRegisterMappings())
            {
                return;
            }

            IsValid = true;

            InitValues();
            DisplayName = Resources.Serial + string.Format(" {0}", junction.PortNumber);
        }

        protected override bool InitRegisterMappings()
        {
            try
            {
                switch (Junction.PortNumber)
                {
                    // Each case binds the port's config register to PortConfig through an
                    // accessor, which WriteRegisters reads as the mapping's DisplayProperty.
                    case 1: RegisterMappings.Add(new RegisterMapping(ModbusService, RegisterCodeEnum.Field_RS485Port1Config, StaticReflection.Accessor.Dynamic().From(() => PortConfig))); break;
                    case 2: RegisterMappings.Add(new RegisterMapping(ModbusService, RegisterCodeEnum.Field_RS485Port2Config, StaticReflection.Accessor.Dynamic().From(() => PortConfig))); break;
                    // Any other port number throws; the catch logs it, empties RegisterMappings
                    // and returns false.
                    default: throw new Exception(string.Format(Resources.MessageRegistersForPortNumberIsNotDefined, Junction.PortNumber, Junction.ShortName));
                }

                return true;
            }
            catch (Exception exception)
            {
                _logger.Error(exception);
                RegisterMappings.Clear();
                return false;
            }
        }

        /// <summary>
        /// async void: the constructor does not wait, so IsAccessible is set only after
        /// ReadRegisters finishes.
        /// </summary>
        private async void InitValues()
        {
            IsAccessible = await ReadRegisters();
        }

        /// <summary>
        /// Writes the current PortConfig and shows a success or error notification for the outcome.
        /// </summary>
        public override async void StartTestExecute()
        {
            if (await WriteRegisters())
            {
                _notificationService.ShowSuccess(Resources.CompletedSuccessfully, true);
            }
            else
            {
                _notificationService.ShowError(Resources.ExecutedWithError, true);
            }

        }

        public string DisplayName
        {
            get { return _DisplayName; }
            set { SetProperty(ref _DisplayName, value); }
        }

        /// <summary>
        /// Returns false without touching the device when the port is invalid, has no mappings, or
        /// Modbus is not connected.
        /// </summary>
        public override async System.Threading.Tasks.Task<bool> WriteRegisters()
        {
            if (!IsValid)
            {
                return false;
            }

            if (!RegisterMappings.Any())
            {
                return false;
            }

            if (!ModbusService.IsConnected)
            {
                return false;
            }

            bool isWrite = false;

            try
            {
                // Each property value is converted to bytes of the device register's system type
                // and stored in its memory register before the batch write.
                RegisterMappings.ForEach(e => e.MemoryRegister.Value = ModbusConverter.Convert(e.DisplayProperty.Get(), e.DeviceRegister.RegisterSystemType));
                var registers = RegisterMappings.Select(e => new Tuple<RegisterModel, byte[]>(e.DeviceRegister, e.MemoryRegister.Value)).ToArray();

                var promise = await ModbusService.WriteMultipleRegistersAsync(registers, true);
                isWrite = promise.IsSuccess;

                // A failed write, like an exception below, calls ParseRegistersData before false
                // is returned.
                if (!isWrite)
                {
                    ParseRegistersData();
                }
            }
            catch (Exception exception)
            {
                _logger.Error(exception, Resources.MessageDeviceSettingsWriteFail);
                ParseRegistersData();
            }

            return isWrite;
        }

        public int SelectedIndex
        {
            get { return _SelectedIndex; }
            set
            {
                SetProperty(ref _SelectedIndex, value);
                // The image is refreshed on every assignment, even when the value is unchanged.
                UpdateImageSource();
            }
        }

        protected override DrawingImage GetImageSource()
        {
            IImageSource imageSource = null;

            // Index 0 shows the plain RS485 image; other indices pick the resistor-on or
            // resistor-off variant from bit 0x100.
            if (SelectedIndex == 0)
            {
                imageSource = ImageSourceFactory.Create(ModbusService.ConnectedDevice.Device.Name, ModbusService.DeviceProperties.HeadType, Junction.Contacts, JunctionTypeEnum.RS485);
            }
            else if (IsResistorConnected)
            {
                imageSource = ImageSourceFactory.Create(ModbusService.ConnectedDevice.Device.Name, ModbusService.DeviceProperties.HeadType, Junction.Contacts, JunctionTypeEnum.RS485, IoCheckFunctionEnum.ResistorOn);
            }
            else
            {
                imageSource = ImageSourceFactory.Create(ModbusService.ConnectedDevice.Device.Name, ModbusService.DeviceProperties.HeadType, Junction.Contacts, JunctionTypeEnum.RS485, IoCheckFunctionEnum.ResistorOff);
            }

            return imageSource?.GetImage();
        }

        public ushort PortConfig
        {
            get { return _portConfig; }
            set
            {
                SetProperty(ref _portConfig, value);
                // IsResistorConnected derives from the same field, so it is announced on every
                // PortConfig assignment.
                RaisePropertyChanged(nameof(IsResistorConnected));
            }
        }

        public bool IsResistorConnected
        {
            // Tests bit 0x100: 0x0103 gives true, 0x0003 gives false.
            get { return (_portConfig & 0x100) > 0; }
            set
            {
                // Sets or clears only bit 0x100: 0x0003 becomes 0x0103 when true, 0x0103 becomes
                // 0x0003 when false.
                PortConfig = value ? (ushort)(PortConfig | 0x100) : (ushort)(PortConfig & ~0x100);
                // StartTestExecute is async void, so the write is not awaited and
                // UpdateImageSource may run before it completes.
                StartTestExecute();
                UpdateImageSource();
            }
        }
    }
}
