/*
 * Lets the user view and edit a device's Ethernet settings (MAC address, addressing mode, static
 * IP, mask and gateway), reading them through an EthernetDeviceManager and writing them back after
 * the user confirms. The constructor checks the junction, builds the manager, prepares its
 * registers and reads the dynamic IP, mask and gateway straight from the Modbus service; the form
 * is enabled and a device read started only if both steps succeed. Addresses are shown as dotted
 * strings but exchanged as uint values with the first octet in the lowest byte. The MAC is shown
 * as six hex pairs but exchanged as three ushort words. Choosing dynamic mode copies the dynamic
 * values read at start-up into the static fields.
 */
namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Ethernet
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using Common.Extensions;
    using Common.Models;
    using Enums;
    using global::NLog;
    using Telecom.Flowmeter.Services.Modbus;
    using Telecom.Flowmeter.Services.Modbus.Extensions;
    using Telecom.Flowmeter.Services.Modbus.Promises;
    using Telecom.Flowmeter.Services.Notification;

    internal sealed class EthernetSettingsViewModel : BaseSettingsViewModel
    {
        public List<ItemDescriptor<ushort>> AddressingModes { get; set; }

        private EthernetDeviceManager EthernetDeviceManager { get; set; }

        public EthernetSettingsViewModel(IModbus modbusService, ILogger logger, INotificationService notificationService, Models.Junction junction)
            : base(modbusService, notificationService, logger)
        {
            Title = Properties.Resources.TitleEthernetSettings;

            if (junction == null)
            {
                throw new ArgumentNullException(nameof(junction));
            }

            if (junction.JunctionType != JunctionType.Ethernet)
            {
                throw new ArgumentException(nameof(junction));
            }

            EthernetDeviceManager = new EthernetDeviceManager(modbusService, logger, Device_OperationStatusChanged, junction);

            // The non-short-circuit & makes InitFormDefaults run even when InitRegisters fails, so
            // AddressingModes is always filled, which the AddressingMode getter relies on.
            IsEnabled = EthernetDeviceManager.InitRegisters() & InitFormDefaults();
            if (IsEnabled)
                GetDataFromDevice();
        }

        private bool InitFormDefaults()
        {
            // Value 1 means dynamic and 0 means static; any other mode value makes AddressingMode
            // return null.
            AddressingModes = new List<ItemDescriptor<ushort>>
                {
                    new ItemDescriptor<ushort>(Properties.Resources.EthernetAddressingModeDynamic, 1),
                    new ItemDescriptor<ushort>(Properties.Resources.EthernetAddressingModeStatic, 0),
                };

            var dynamicIpRegister = ModbusService.GetRegisterByCode(BusinessAccess.Enums.RegisterCodeEnum.PRM_DYN_IP);
            var dynamicMaskRegister = ModbusService.GetRegisterByCode(BusinessAccess.Enums.RegisterCodeEnum.PRM_DYN_MASK);
            var dynamicGatewayRegister = ModbusService.GetRegisterByCode(BusinessAccess.Enums.RegisterCodeEnum.PRM_DYN_GW);

            // An unknown register code disables the form.
            if (dynamicIpRegister == null || dynamicMaskRegister == null || dynamicGatewayRegister == null)
            {
                return false;
            }

            try
            {
                // A failed read jumps to the catch and returns false, leaving the dynamic fields
                // null.
                if (!ModbusService.ReadHoldingRegister(dynamicIpRegister).IsSuccess) throw new Exception();
                if (!ModbusService.ReadHoldingRegister(dynamicMaskRegister).IsSuccess) throw new Exception();
                if (!ModbusService.ReadHoldingRegister(dynamicGatewayRegister).IsSuccess) throw new Exception();

                DynamicIp = ConvertIPToString(dynamicIpRegister.Value.Convert<uint>());
                DynamicMask = ConvertIPToString(dynamicMaskRegister.Value.Convert<uint>());
                DynamicGateway = ConvertIPToString(dynamicGatewayRegister.Value.Convert<uint>());

                return true;
            }
            catch
            {
                return false;
            }
        }

        public override void CopyDataFrom(BaseSettingsViewModel viewModel)
        {
            var ethVm = viewModel as EthernetSettingsViewModel;
            if (ethVm == null)
            {
                throw new ArgumentException();
            }

            // AddressingMode is set first because a value of 1 makes its setter overwrite the
            // static fields with this instance's dynamic values; the lines below then replace them
            // with the source's values.
            AddressingMode = ethVm.AddressingMode;
            MACAddress = ethVm.MACAddress;
            StaticIP = ethVm.StaticIP;
            NetMask = ethVm.NetMask;
            Gateway = ethVm.Gateway;

            base.CopyDataFrom(viewModel);
        }

        public override async Task<bool> GetDataFromDevice()
        {
            var data = new EthernetSettingsDto();
            if (!await EthernetDeviceManager.ReadRegisters(data))
            {
                return false;
            }

            // Each call rewrites two octets of the current MACAddress, so octets a word does not
            // cover keep their earlier value.
            SetPartOfMAC(data.MACAddressPart0, 0);
            SetPartOfMAC(data.MACAddressPart1, 1);
            SetPartOfMAC(data.MACAddressPart2, 2);

            // With mode 1, the setter fills the static fields from the dynamic values, so the
            // device's static values are applied only for mode 0.
            AddressingMode = data.AddressingMode;

            if (AddressingMode.HasValue)
            {
                if (AddressingMode.Value == 0)
                {
                    StaticIP = ConvertIPToString(data.StaticIP);
                    NetMask = ConvertIPToString(data.NetMask);
                    Gateway = ConvertIPToString(data.Gateway);
                }
            }
            return true;
        }

        public override async Task<bool> PutDataToDevice()
        {
            // An invalid form throws instead of returning false.
            if (!IsValid) throw new System.FormatException();

            // Any answer except Yes, including Cancel, returns false without writing.
            if (MessageBox.Show(
                    Properties.Resources.MessageConfirmWriteAction,
                    Properties.Resources.TitleConfirmWriteAction,
                    MessageBoxButton.YesNoCancel,
                    MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return false;
            }

            // AddressingMode.Value throws if the mode is null. In dynamic mode the static fields
            // hold the dynamic values, and those are what get written.
            var dto = new EthernetSettingsDto
            {
                MACAddressPart0 = GetPartOfMAC(0),
                MACAddressPart1 = GetPartOfMAC(1),
                MACAddressPart2 = GetPartOfMAC(2),
                AddressingMode = AddressingMode.Value,
                StaticIP = ConvertIPToUint(StaticIP),
                NetMask = ConvertIPToUint(NetMask),
                Gateway = ConvertIPToUint(Gateway),
            };


            if (!await EthernetDeviceManager.WriteRegisters(dto))
            {
                return false;
            }

            return true;
        }

        private ushort GetPartOfMAC(int partNumber)
        {
            // An empty MAC gives 0 for every word.
            if (string.IsNullOrWhiteSpace(MACAddress))
            {
                return 0;
            }
            // For "00-1A-2B-3C-4D-5E" and part 1, count is 2, so the high byte is 0x3C and the low
            // byte 0x2B, giving 0x3C2B. A non-hex pair makes byte.Parse throw.
            var parts = MACAddress.Split('-').Select(e => byte.Parse(e, System.Globalization.NumberStyles.HexNumber)).ToArray();
            var count = partNumber * 2;
            return (ushort)((parts[count + 1] << 8) + (parts[count]));
        }

        private void SetPartOfMAC(ushort value, int partNumber)
        {
            // The zero MAC gives the first call six slots to fill.
            var newMacAddress = "00-00-00-00-00-00";
            if (!string.IsNullOrWhiteSpace(MACAddress))
            {
                newMacAddress = MACAddress;
            }
            var parts = newMacAddress.Split('-');
            var count = partNumber * 2;

            // The low byte goes into the first octet of the pair: 0x3C2B for part 1 writes "2B"
            // then "3C", the reverse of GetPartOfMAC.
            parts[count] = (value & 0xFF).ToString("X2");
            parts[count + 1] = ((value >> 8) & 0xFF).ToString("X2");

            MACAddress = string.Join("-", parts);
        }

        private string ConvertIPToString(uint ip)
        {
            // The least significant byte is printed first.
            return string.Join(".", new string[] { (ip & 0xFFu).ToString(), ((ip >> 8) & 0xFFu).ToString(), ((ip >> 16) & 0xFFu).ToString(), ((ip >> 24) & 0xFFu).ToString() });
        }

        private uint ConvertIPToUint(string ip)
        {
            var parts = ip.Split('.').Select(e => byte.Parse(e)).ToArray();
            return (uint)(parts[0] + (parts[1] << 8) + (parts[2] << 16) + (parts[3] << 24));
        }

        /// <summary>
        /// These are set only by InitFormDefaults and serve as the source for dynamic mode.
        /// </summary>
        private string DynamicIp { get; set; }

        private string DynamicMask { get; set; }

        private string DynamicGateway { get; set; }

        private string _MACAddress;
        public string MACAddress
        {
            get { return _MACAddress; }
            set { SetPropertyWithIntegrity(ref _MACAddress, value); }
        }

        private ushort? _AddressingMode;
        public ushort? AddressingMode
        {
            get
            {
                // A stored value missing from AddressingModes, such as 2 read from the device, is
                // reported as null.
                if (!AddressingModes.Any(e => e.Value == _AddressingMode))
                {
                    return null;
                }
                return _AddressingMode;
            }
            set
            {
                SetPropertyWithIntegrity(ref _AddressingMode, value);
                // This reads through the getter, so only a listed mode value can trigger the copy.
                if (AddressingMode.HasValue)
                {
                    if (AddressingMode.Value == 1)
                    {
                        StaticIP = DynamicIp;
                        NetMask = DynamicMask;
                        Gateway = DynamicGateway;
                    }
                }
            }
        }

        private string _StaticIP;
        public string StaticIP
        {
            get { return _StaticIP; }
            set { SetPropertyWithIntegrity(ref _StaticIP, value); }
        }

        private string _NetMask;
        public string NetMask
        {
            get { return _NetMask; }
            set { SetPropertyWithIntegrity(ref _NetMask, value); }
        }

        private string _Gateway;
        public string Gateway
        {
            get { return _Gateway; }
            set { SetPropertyWithIntegrity(ref _Gateway, value); }
        }

        public override void Dispose()
        {
            // The manager is disposed before the base and then set to null, so a second Dispose
            // skips it.
            EthernetDeviceManager?.Dispose();

            base.Dispose();

            EthernetDeviceManager = null;
        }
    }
}
