/*
 * Builds a read-only DeviceModel for a Pitot device, filled once in the constructor from static
 * information keyed by the device type code, identity strings from the connected device, and three
 * range values read from Modbus registers. Static values reach the model by reflection, copied
 * onto properties that carry an attribute named StaticInformation. Unless the head type is Torich,
 * the board version then sets some parameter groups to null. The model is not refreshed after
 * construction.
 */
using System;
using System.Linq;
using NLog;
using Prism.Commands;
using Prism.Mvvm;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Modules.Shields.Models;
using DeviceModel = Telecom.Flowmeter.Modules.Shields.Models.DeviceModel;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using System.Reflection;
using Prism.Ioc;
using Telecom.Flowmeter.Modules.Shields.Views;
using Telecom.Flowmeter.Services.StaticDeviceInfo;

namespace Telecom.Flowmeter.Modules.Shields.ViewModels
{
    class ReadableFormPitoViewModel : BindableBase
    {
        private readonly IModbus modbusService;

        private readonly ILogger logger;
        /// <summary>
        /// Created in the constructor ahead of FillFields, so all filling steps share this
        /// instance.
        /// </summary>
        private DeviceModel deviceModel;
        private StaticInfoModel staticInfo;
        private readonly IStaticDeviceInfo staticInfoService;

        public DeviceModel DeviceModel
        {
            get => deviceModel;
            set
            {
                SetProperty(ref deviceModel, value);
                RaisePropertyChanged();
            }
        }

        public ReadableFormPitoViewModel(IModbus _modbusService, ILogger _logger, IStaticDeviceInfo _staticInfoService)
        {
            modbusService = _modbusService;
            logger = _logger;
            deviceModel = new DeviceModel();
            staticInfoService = _staticInfoService;

            // Called from the constructor, so the Modbus service must already hold a connected
            // device and its properties when this view model is built.
            FillFields();
        }

        private void FillFields()
        {
            // The type code's string form is the lookup key; when nothing is found the static copy
            // is skipped but the other fields are still set.
            staticInfo = staticInfoService.GetModelByName(modbusService.ConnectedDevice.Device.DeviceType.Code.ToString());
            if (staticInfo != null)
                FillModelStaticFields(staticInfo, deviceModel);

            deviceModel.TopModelName = $"{modbusService.ConnectedDevice.Device.DeviceType.DeviceGroup.Name} {modbusService.ConnectedDevice.Device.DeviceType.Code}";
            deviceModel.FullModelName = $"{modbusService.ConnectedDevice.Device.DeviceType.Code}";
            // Reads bytes 0 to 3 of the serial number as an Int32 in the platform's byte order;
            // fewer than four bytes makes BitConverter throw.
            deviceModel.SerialNumber = $"{BitConverter.ToInt32(modbusService.ConnectedDevice.Device.SerialNumber, 0)}";

            // A register that fails to read or convert leaves its value at 0 rather than aborting
            // the fill.
            deviceModel.TsrMin = GetParameter<float>(RegisterCodeEnum.Field_DataRangeTemperatureLower);
            deviceModel.TsrMax = GetParameter<float>(RegisterCodeEnum.Field_DataRangeTemperatureUpper);
            deviceModel.Pmax = GetParameter<float>(RegisterCodeEnum.Field_DataRangePressureUpper);

            // Torich heads stop here, so no parameter group is cleared for them.
            if (modbusService.DeviceProperties.HeadType == HeadTypeEnum.Torich)
            {
                return;
            }
            // Versions 1 to 5 each clear a fixed set; for example, version 5 clears analog output,
            // analog input and Ethernet, leaving digital output and RS485. Other versions clear
            // nothing.
            switch (modbusService.DeviceProperties.BoardVersion)
            {
                case 1:
                    deviceModel.AnalogOutParams = null;
                    deviceModel.EthernetParams = null;
                    break;
                case 2:
                    deviceModel.DigitalOutParams = null;
                    deviceModel.EthernetParams = null;
                    break;
                case 3:
                    deviceModel.AnalogInParams = null;
                    deviceModel.EthernetParams = null;
                    break;
                case 4:
                    deviceModel.AnalogOutParams = null;
                    deviceModel.RS485Params = null;
                    break;
                case 5:
                    deviceModel.AnalogOutParams = null;
                    deviceModel.AnalogInParams = null;
                    deviceModel.EthernetParams = null;
                    break;
                default:
                    break;
            }
        }

        private void FillModelStaticFields(StaticInfoModel sim, DeviceModel dm)
        {
            // Only the attribute's type name is compared, and a property is set only when its
            // exact name is a key in the static parameters; a value whose type does not fit the
            // property makes SetValue throw.
            foreach (var property in dm.GetType().GetProperties().Where(pi => pi.CustomAttributes.Select(p => p.AttributeType.Name).ToList().Contains("StaticInformation")))
                if (sim.Parameters.ContainsKey(property.Name))
                    dm.GetType().GetProperty(property.Name).SetValue(dm, staticInfo.Parameters[property.Name]);
        }

        /// <summary>
        /// Looks the register up by code, converts its raw value to T through
        /// ModbusConverter.Convert1 and casts it; any exception on the way yields default(T), for
        /// example 0 for float.
        /// </summary>
        private T GetParameter<T>(RegisterCodeEnum parameter)
        {
            try
            {
                if (typeof(T) != null)
                {
                    return (T)ModbusConverter.Convert1(modbusService.GetRegisterByCode(parameter).Value, typeof(T));
                }

            }
            catch (Exception)
            {
                return default(T);
            }

            return default(T);
        }
    }
}
