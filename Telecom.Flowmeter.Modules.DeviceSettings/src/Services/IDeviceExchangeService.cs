/*
 * Contract for writing an object's register-mapped properties to a device and reading them back,
 * with an observable online flag.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Models;
using Telecom.Flowmeter.Services.Modbus.Promises;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Services
{
    internal interface IDeviceExchangeService : IDisposable, INotifyPropertyChanged
    {
        bool IsDeviceOnline { get; }

        Task<Promise> WriteToDevice<T>(RegisterPropertyCollection<T> registers, T instance) where T : class;
        /// <summary>
        /// Read carries a boolean result inside its promise, while write returns a plain Promise.
        /// </summary>
        Task<PromiseResult<bool>> ReadFromDevice<T>(RegisterPropertyCollection<T> registers, T instance) where T : class;
    }
}
