/*
 * Holds the state that BaseSettingsViewModel reads to enable its Read and Write commands: input
 * validity, whether register content is modified, the last device exchange status, and whether the
 * form is initiated. Setters go through SetProperty, so change notifications and the extra events
 * fire only when a value really changes. Derived classes store register-backed fields with
 * SetPropertyWithIntegrity, which turns ContentIntegrity to Modified and stamps
 * IntegrityTimestamp. ExchangeStatus changes only through DeviceManager_ExchangeStatusChanged,
 * which copies the status from the event arguments and forwards the same arguments to this
 * object's subscribers.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Runtime.CompilerServices;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Common.Validations;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Enums;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.EventArgs;

namespace Telecom.Flowmeter.Infrastructure.ModbusHelpers.Components.Base
{
   public class BaseNotification : ConfirmationNotifyPropertyChanged, INotifyRules
   {
      #region Classes
      public Dictionary<string, bool> Rules { get; set; }
      #endregion Classes

      #region Delegates
      #endregion Delegates

      #region Events
      public event EventHandler IsValidChanged;
      public event EventHandler IntegrityChanged;
      public event EventHandler<DeviceExchangeStatusEventArgs> ExchangeStatusChanged;
      #endregion Events

      #region Fiedls
      private bool _IsValid;
      private ContentIntegrityEnum _ContentIntegrity;
      private ExchangeStatusEnum _ExchangeStatus;
      private bool _IsInitiated;
      #endregion Fiedls

      #region Properties
      public bool IsValid
      {
         get => _IsValid;

         set
         {
            // SetProperty returns true only when the value differs, so assigning the same value
            // twice raises IsValidChanged once.
            if (SetProperty(ref _IsValid, value)) { IsValidChanged?.Invoke(this, System.EventArgs.Empty); }
         }
      }
      public DateTimeOffset IntegrityTimestamp { get; set; }
      public ContentIntegrityEnum ContentIntegrity
      {
         get => _ContentIntegrity;

         set
         {
            if (SetProperty(ref _ContentIntegrity, value))
            {
               // The timestamp moves only on a real change; setting Modified while already
               // Modified keeps the old time.
               IntegrityTimestamp = DateTimeOffset.Now;
               IntegrityChanged?.Invoke(this, System.EventArgs.Empty);
            }
         }
      }
      public ExchangeStatusEnum ExchangeStatus
      {
         get => _ExchangeStatus;

         private set => SetProperty(ref _ExchangeStatus, value);
      }
      public bool IsInitiated
      {
         get => _IsInitiated;
         set => SetProperty(ref _IsInitiated, value);
      }

      #endregion Properties

      #region Indexers
      #endregion Indexers

      #region Methods
      /// <summary>
      /// Setter for register-backed fields: any real change marks the content as Modified, which is
      /// what enables writing to the device.
      /// </summary>
      protected void SetPropertyWithIntegrity<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
      {
         if (SetProperty(ref storage, value, propertyName))
         {
            ContentIntegrity = ContentIntegrityEnum.Modified;
         }
      }
      protected void DeviceManager_ExchangeStatusChanged(object sender, DeviceExchangeStatusEventArgs e)
      {
         // Assigned before forwarding, so ExchangeStatusChanged handlers already see the new
         // ExchangeStatus; the event is forwarded even when the status did not change.
         ExchangeStatus = e.Status;
         ExchangeStatusChanged?.Invoke(this, e);
      }
      #endregion Methods
   }
}
