/*
 * Builds a read-only device information sheet in a single pass from the constructor. FillFields
 * copies stored static information for the connected device type into a new DeviceModel by
 * reflection. It then adds the names and serial number from the connected device, and the
 * measuring ranges read from Modbus registers. Last, some parameter blocks are cleared according
 * to the board version. The Modbus service must already have a connected device when this view
 * model is created.
 */
using Prism.Mvvm;
using System;
using System.CodeDom;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Interfaces;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.ViewModels;
using Telecom.Flowmeter.Modules.Shields.Models;
using DeviceModel = Telecom.Flowmeter.Modules.Shields.Models.DeviceModel;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.StaticDeviceInfo;
using Unity;

namespace Telecom.Flowmeter.Modules.Shields.ViewModels
{
    class ReadableFormUltraSonicViewModel : BindableBase
    {
        private readonly IModbus modbusService;
        private readonly NLog.ILogger logger;
        private DeviceModel deviceModel;
        /// <summary>
        /// Stored static information for the device type code, or null when none exists;
        /// FillModelStaticFields reads its values from this field.
        /// </summary>
        private StaticInfoModel staticInfo;
        private readonly IStaticDeviceInfo staticInfoService;


        public ReadableFormUltraSonicViewModel(IModbus _modbusService, NLog.ILogger _logger, IStaticDeviceInfo _staticInfoService)
        {
            modbusService = _modbusService;
            logger = _logger;
            deviceModel = new DeviceModel();
            staticInfoService = _staticInfoService;
            FillFields();
        }
        private void FillFields()
        {
            // The lookup key is the device type code as text, the same text the writeable forms
            // give to the StaticInfoModel they save.
            staticInfo = staticInfoService.GetModelByName(modbusService.ConnectedDevice.Device.DeviceType.Code.ToString());

            if (staticInfo != null)
            {
                FillModelStaticFields(staticInfo, deviceModel);
            }

            // Group name and code joined by one space, for example "X" and a code printing as "Y"
            // give "X Y".
            deviceModel.TopModelName = modbusService.ConnectedDevice.Device.DeviceType.DeviceGroup.Name + " " + modbusService.ConnectedDevice.Device.DeviceType.Code;
            deviceModel.FullModelName = modbusService.ConnectedDevice.Device.DeviceType.Code.ToString();
            // The first four bytes of SerialNumber are read as one Int32 in machine byte order; on
            // little-endian bytes 01 02 00 00 give 513. Fewer than four bytes make BitConverter
            // throw, uncaught here.
            deviceModel.SerialNumber = BitConverter.ToInt32(modbusService.ConnectedDevice.Device.SerialNumber, 0).ToString();
            // Any failed read or conversion leaves the range at 0, the default(float) that
            // GetParameter returns.
            deviceModel.TsrMin = GetParameter<float>(RegisterCodeEnum.Field_DataRangeTemperatureLower);
            deviceModel.TsrMax = GetParameter<float>(RegisterCodeEnum.Field_DataRangeTemperatureUpper);
            deviceModel.Pmax = GetParameter<float>(RegisterCodeEnum.Field_DataRangePressureUpper);
            deviceModel.Qmin = GetParameter<float>(RegisterCodeEnum.Field_DataRangeVolumeFlowOperatingLower);
            deviceModel.Qmax = GetParameter<float>(RegisterCodeEnum.Field_DataRangeVolumeFlowOperatingUpper);
            deviceModel.Vmax = GetParameter<float>(RegisterCodeEnum.Field_DataRangeVoGUpper);
            // Board version only matters when the head type is not Torich (the main board); versions outside 1
            // to 5 leave every parameter block in place.
            if (modbusService.DeviceProperties.HeadType != HeadTypeEnum.Torich)
            {
                var boardVersion = modbusService.DeviceProperties.BoardVersion;
                // Each case clears a different set of blocks, for example version 4 keeps
                // EthernetParams but nulls AnalogOutParams and RS485Params.
                switch (boardVersion)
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
        }
        private void FillModelStaticFields(StaticInfoModel sim, DeviceModel dm)
        {
            // Matches attributes by exact short type name, so the attribute class must itself be
            // named StaticInformation; properties without a stored key keep their value.
            var properties = dm.GetType().GetProperties().Where(pi => pi.CustomAttributes.Select(p => p.AttributeType.Name).ToList().Contains("StaticInformation")).ToList();
            foreach (PropertyInfo item in properties)
            {
                if (sim.Parameters.ContainsKey(item.Name))
                {
                    // The value comes from the staticInfo field, the same object FillFields passes
                    // as sim, and is assigned without conversion, so a type that does not fit the
                    // property makes SetValue throw.
                    dm.GetType().GetProperty(item.Name).SetValue(dm, staticInfo.Parameters[item.Name]);
                }
            }
        }
        public DeviceModel DeviceModel
        {
            get => deviceModel;
            // SetProperty notifies only on a new reference; the extra call notifies again, so
            // bindings refresh even for the same instance.
            set
            {
                SetProperty(ref deviceModel, value);
                RaisePropertyChanged("DeviceModel");
            }
        }
        /// <summary>
        /// Convert parameter based on RegisterCodeEnum parameter
        /// </summary>
        /// <typeparam name="T">Type of returning value</typeparam>
        /// <param name="parameter">Register which read value</param>
        /// <returns>Return parameter</returns>
        private T GetParameter<T>(RegisterCodeEnum parameter)
        {
            try
            {
                if (typeof(T) != null)
                {
                    // The register value is converted to T by the Convert extension and cast;
                    // errors from lookup, conversion or cast all reach the catch below.
                    return (T)modbusService.GetRegisterByCode(parameter).Value.Convert(typeof(T));
                }
            }
            catch
            {
                // Failure yields default(T), so the form shows zero instead of the constructor
                // failing.
                return default;
            }
            return default;
        }
    }
}
