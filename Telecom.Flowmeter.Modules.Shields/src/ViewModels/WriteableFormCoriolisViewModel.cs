/*
 * Backs the editable static-information form for the connected device. The constructor loads
 * stored values for the device type code into a fresh DeviceModel by reflection. The save command
 * reverses this, reading the same attribute-marked properties into a new StaticInfoModel that goes
 * to the static info service. Both FillModelStaticFields overloads use the property name as the
 * storage key, so renaming a property loses its saved value.
 */
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Interfaces;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.ViewModels;
using Telecom.Flowmeter.Modules.Shields.Models;
using DeviceModel = Telecom.Flowmeter.Modules.Shields.Models.DeviceModel;
using Telecom.Flowmeter.Modules.Shields.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.StaticDeviceInfo;
using Unity;

namespace Telecom.Flowmeter.Modules.Shields.ViewModels
{
    class WriteableFormCoriolisViewModel : CommonViewModel
    {
        private readonly IModbus modbusService;
        private readonly NLog.ILogger logger;
        private DeviceModel deviceModel;
        private DelegateCommand _saveStaticInfoCommand;
        private readonly IStaticDeviceInfo staticInfoService;
        /// <summary>
        /// Set by FillFields and read by the loading overload; the save path never reads it.
        /// </summary>
        private StaticInfoModel staticInfo;

        public WriteableFormCoriolisViewModel(IModbus _modbusService, NLog.ILogger _logger, IStaticDeviceInfo _staticInfoService, IUnityContainer container) : base(container, Resources.EditModuleTitle)
        {
            logger = _logger;
            modbusService = _modbusService;
            deviceModel = new DeviceModel();

            staticInfoService = _staticInfoService;
            SaveStaticInfoCommand = new DelegateCommand(SaveCommandExecute);

            FillFields();
        }

        private void FillFields()
        {
            // No stored entry leaves staticInfo null and the model at its defaults.
            staticInfo = staticInfoService.GetModelByName(modbusService.ConnectedDevice.Device.DeviceType.Code.ToString());

            if (staticInfo != null)
            {
                FillModelStaticFields(staticInfo, deviceModel);
            }
        }
        private void FillModelStaticFields(StaticInfoModel sim, DeviceModel dm)
        {
            var properties = dm.GetType().GetProperties().Where(pi => pi.CustomAttributes.Select(p => p.AttributeType.Name).ToList().Contains("StaticInformation")).ToList();
            foreach (PropertyInfo item in properties)
            {
                if (sim.Parameters.ContainsKey(item.Name))
                {
                    // Reads from the staticInfo field, here the same object as sim, and assigns
                    // without conversion; a value whose type does not fit the property makes
                    // SetValue throw.
                    dm.GetType().GetProperty(item.Name).SetValue(dm, staticInfo.Parameters[item.Name]);
                }
            }
        }

        /// <summary>
        /// Execute SaveCommand using StaticDeviceInfo service 
        /// </summary>
        private void SaveCommandExecute()
        {
            // Saves whichever instance DeviceModel holds at this moment, including one assigned
            // through the setter after loading.
            staticInfoService.SetModel(FillModelStaticFields(DeviceModel));

        }
        private StaticInfoModel FillModelStaticFields(DeviceModel dm)
        {
            // Named by the device type code text, the same key FillFields uses for the lookup.
            StaticInfoModel sim = new StaticInfoModel(modbusService.ConnectedDevice.Device.DeviceType.Code.ToString());
            var properties = dm.GetType().GetProperties().Where(pi => pi.CustomAttributes.Select(p => p.AttributeType.Name).ToList().Contains("StaticInformation")).ToList();


            foreach (PropertyInfo item in properties)
            {

                // A null property becomes an empty string, so the blank check below skips it.
                var value = dm.GetType().GetProperty(item.Name).GetValue(dm) ?? "";
                // Blank or whitespace values are left out, so clearing a field drops its key. Kept
                // values are stored as ToString() text, so a float 12.5 becomes "12.5" under the
                // current culture.
                if (!string.IsNullOrWhiteSpace(value.ToString()))
                {
                    sim.Parameters.Add(item.Name, value.ToString());
                }
            }
            return sim;
        }

        public DelegateCommand SaveStaticInfoCommand
        {
            get => _saveStaticInfoCommand;
            set => SetProperty(ref _saveStaticInfoCommand, value);
        }
        public DeviceModel DeviceModel
        {
            get => deviceModel;
            set
            {
                SetProperty(ref deviceModel, value);
                RaisePropertyChanged("DeviceModel");
            }
        }

    }
}
