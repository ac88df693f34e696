/*
 * Builds a read-only DeviceModel for a Coriolis device, filled once in the constructor from three
 * sources: static information looked up by the device type code, identity strings from the
 * connected device, and range values read from Modbus registers. Static values are copied by
 * reflection onto properties carrying an attribute named StaticInformation. The board version then
 * decides which parameter groups are set to null, unless the head type is Torich, in which case
 * every group is kept. Nothing is read again after construction.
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
    class ReadableFormCoriolisViewModel : BindableBase
    {
        private readonly IModbus modbusService;

        private readonly ILogger logger;
        /// <summary>
        /// Created in the constructor before FillFields, so every filling step writes into this one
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

        public ReadableFormCoriolisViewModel(IModbus _modbusService, ILogger _logger, IStaticDeviceInfo _staticInfoService)
        {
            modbusService = _modbusService;
            logger = _logger;
            deviceModel = new DeviceModel();
            staticInfoService = _staticInfoService;

            // Runs inside the constructor, so ConnectedDevice and DeviceProperties must already be
            // populated when this view model is created.
            FillFields();
        }

        private void FillFields()
        {
            // A null lookup result only skips the reflection copy; the names, serial number and
            // ranges below are still filled.
            staticInfo = staticInfoService.GetModelByName(modbusService.ConnectedDevice.Device.DeviceType.Code.ToString());
            if (staticInfo != null)
                FillModelStaticFields(staticInfo, deviceModel);

            deviceModel.TopModelName = $"{modbusService.ConnectedDevice.Device.DeviceType.DeviceGroup.Name} {modbusService.ConnectedDevice.Device.DeviceType.Code}";
            deviceModel.FullModelName = $"{modbusService.ConnectedDevice.Device.DeviceType.Code}";
            // Takes the first four bytes of the serial number array as an Int32 in the platform's
            // byte order; an array shorter than four bytes throws here.
            deviceModel.SerialNumber = $"{BitConverter.ToInt32(modbusService.ConnectedDevice.Device.SerialNumber, 0)}";

            // Each range value falls back to 0 when its register read or conversion throws, so an
            // unreadable register shows as zero instead of stopping the form.
            deviceModel.TsrMin = GetParameter<float>(RegisterCodeEnum.Field_DataRangeTemperatureLower);
            deviceModel.TsrMax = GetParameter<float>(RegisterCodeEnum.Field_DataRangeTemperatureUpper);
            deviceModel.Pmax = GetParameter<float>(RegisterCodeEnum.Field_DataRangePressureUpper);

            // Torich heads return here, so all parameter groups keep whatever the new DeviceModel
            // or the static info gave them.
            if (modbusService.DeviceProperties.HeadType == HeadTypeEnum.Torich)
            {
                return;
            }
            // Known versions clear two or three groups; for example, version 4 clears analog
            // output and RS485 but keeps Ethernet, digital output and analog input. Any other
            // version clears nothing.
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
            // The attribute is matched by its type name alone, and a property is written only when
            // the static parameters hold a key equal to its name; SetValue throws if the stored
            // value's type does not fit the property.
            foreach (var property in dm.GetType().GetProperties().Where(pi => pi.CustomAttributes.Select(p => p.AttributeType.Name).ToList().Contains("StaticInformation")))
                if (sim.Parameters.ContainsKey(property.Name))
                    dm.GetType().GetProperty(property.Name).SetValue(dm, staticInfo.Parameters[property.Name]);
        }

        /// <summary>
        /// Fetches the register by code, converts its raw value with ModbusConverter.Convert1 to T
        /// and casts; an exception from any of these steps returns default(T).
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
