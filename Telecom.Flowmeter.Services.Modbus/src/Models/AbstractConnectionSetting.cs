using NModbus;
using System;
using System.Collections.Generic;
using System.Linq;
using Telecom.Flowmeter.Services.Modbus.Enums;
using Telecom.Flowmeter.Services.Modbus.Services;

namespace Telecom.Flowmeter.Services.Modbus.Models
{
    /// <summary>
    /// What serial and Ethernet settings share: the Modbus factory, built with the custom file
    /// functions (read file 20, write file 21), which is not serialized with the settings.
    /// </summary>
    [Serializable]
    public abstract class AbstractConnectionSetting
    {
        [NonSerialized]
        private IModbusFactory _Factory;

        [NonSerialized]
        private List<IModbusFunctionService> _Services;

        protected IModbusFactory Factory
        {
            get => _Factory;
            set => _Factory = value;
        }

        /// <summary>
        /// The custom function services handed to the factory; built once per setting.
        /// </summary>
        protected IEnumerable<IModbusFunctionService> GetServices()
        {
            return _Services ??= new List<IModbusFunctionService>
            {
                new ReadFileFunctionService(),
                new WriteFileFunctionService()
            };
        }

        public IWriteCustomFunctionService GetFunctionService(CustomServiceEnum customService)
        {
            return GetServices().OfType<IWriteCustomFunctionService>()
                .FirstOrDefault(a => a.FunctionCode == (byte)customService);
        }
    }
}
