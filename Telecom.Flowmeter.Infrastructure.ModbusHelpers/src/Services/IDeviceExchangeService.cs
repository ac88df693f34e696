/*
 * Contract for moving a register-mapped object to and from a device, reporting progress through an
 * event whose argument type matches what BaseNotification.DeviceManager_ExchangeStatusChanged
 * accepts.
 */
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.EventArgs;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Models;
using Telecom.Flowmeter.Services.Modbus.Promises;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Telecom.Flowmeter.Common.Modbus;
using Telecom.Flowmeter.Common.Validations;
using Telecom.Flowmeter.Design.Attributes;
using Telecom.Flowmeter.Infrastructure.Common.Helpers;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Attributes;

namespace Telecom.Flowmeter.Infrastructure.ModbusHelpers.Services
{
   public interface IDeviceExchangeService : IDisposable, INotifyPropertyChanged
   {
      #region Delegats
      #endregion Delegats
      #region Events
      event EventHandler<DeviceExchangeStatusEventArgs> ExchangeStatusChanged;
      #endregion Events
      #region Properties
      bool IsDeviceOnline { get; }
      #endregion Properties

      #region Methods
      /// <summary>
      /// Writes the values of instance described by registers; the result is a Promise rather than
      /// the written object.
      /// </summary>
      Task<Promise> WriteToDevice<T>(RegisterPropertyCollection<T> registers, T instance, bool bIsSaveSessionDetail) where T : class;
      /// <summary>
      /// The class and new() constraints let an implementation construct a T from the registers'
      /// values.
      /// </summary>
      Task<PromiseResult<T>> ReadFromDevice<T>(RegisterPropertyCollection<T> registers) where T : class, new();
      #endregion Methods
   }
}
