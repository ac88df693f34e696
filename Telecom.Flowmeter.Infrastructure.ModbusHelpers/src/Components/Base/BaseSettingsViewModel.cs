/*
 * Base for settings popups that read and write device registers through IModbus, leaving
 * ReadExecute and WriteExecute to derived classes. The notification object arrives through the
 * Notification setter, which accepts only a BaseNotification and then calls OnLoaded to subscribe
 * to its validity, integrity and exchange-status events. Each of those events, and the service's
 * ConnectionChanged, re-queries the Read and Write CanExecute predicates, so the buttons follow
 * device and form state without polling. Dispose removes the same subscriptions.
 */
using System;
using Prism.Commands;
using Prism.Interactivity.InteractionRequest;
using Prism.Mvvm;
using Prism.Regions;
using Prism.Services.Dialogs;
using Telecom.Flowmeter.Common.Helpers;
using Telecom.Flowmeter.Common.Modbus;
using Telecom.Flowmeter.Common.Validations;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Components.Base;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Enums;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Models;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Promises;

namespace Telecom.Flowmeter.Infrastructure.ModbusHelpers.Components.Base
{
   public abstract class BaseSettingsViewModel : BindableBase, IInteractionRequestAware, IDisposable
   {
      #region Classes

      #endregion Classes

      #region Delegates

      #endregion Delegates

      #region Events

      #endregion Events

      #region Fiedls

      INotification _Notification;
      protected IModbus _modbusService;
      protected IDialogService _dialogService;

      #endregion Fiedls

      #region Properties

      public Action FinishInteraction { get; set; }
      public INotification Notification
      {
         get => _Notification;
         set
         {
            // Any value that is not a BaseNotification, including null, is ignored, leaving the
            // previous notification and its subscriptions in place.
            if (!(value is BaseNotification notification)) { return; }
            SetProperty(ref _Notification, notification);
            OnLoaded();
         }
      }
      public BaseNotification BaseNotification => Notification as BaseNotification;

      #endregion Properties

      #region Indexers

      #endregion Indexers

      #region Methods

      public BaseSettingsViewModel(IModbus modbusService, IDialogService dialogService)
      {
         if (modbusService == null) { throw new ArgumentNullException(nameof(modbusService)); }
         if (dialogService == null) { throw new ArgumentNullException(nameof(dialogService)); }
         _modbusService = modbusService;
         _dialogService = dialogService;
         _modbusService.ConnectionChanged += ModbusService_ConnectionChanged;
         // Read is enabled only when a notification is set, it is initiated, no exchange is
         // InProcess and the service reports a connection.
         ReadCommand = new DelegateCommand(ReadExecute, () => (BaseNotification != null ? (BaseNotification.IsInitiated ? (BaseNotification.ExchangeStatus != ExchangeStatusEnum.InProcess ? _modbusService.IsConnected : false) : false) : false));
         // Write adds two conditions to Read's: IsValid must be true and ContentIntegrity must be
         // Modified, which SetPropertyWithIntegrity sets on any edited register field; a valid,
         // initiated, connected form with no edits keeps Write disabled.
         WriteCommand = new DelegateCommand(WriteExecute, () => (BaseNotification != null ? (BaseNotification.IsInitiated ? (BaseNotification.IsValid ? (BaseNotification.ExchangeStatus != ExchangeStatusEnum.InProcess ? (_modbusService.IsConnected ? BaseNotification.ContentIntegrity == BusinessAccess.Enums.ContentIntegrityEnum.Modified : false) : false) : false) : false) : false));
         CloseCommand = new DelegateCommand(CloseExecute);
      }
      /// <summary>
      /// Runs after each accepted Notification assignment; the immediate RaiseCanExecuteChanged
      /// calls make the buttons reflect the new notification at once. Overrides should call the
      /// base so the subscriptions are made.
      /// </summary>
      protected virtual void OnLoaded()
      {
         BaseNotification.IsValidChanged += Notification_IsValidChanged;
         BaseNotification.IntegrityChanged += Notification_IntegrityChanged;
         BaseNotification.ExchangeStatusChanged += Notification_ExchangeStatusChanged;
         ReadCommand.RaiseCanExecuteChanged();
         WriteCommand.RaiseCanExecuteChanged();
      }
      public virtual void Dispose()
      {
         _modbusService.ConnectionChanged -= ModbusService_ConnectionChanged;
         BaseNotification.IsValidChanged -= Notification_IsValidChanged;
         BaseNotification.IntegrityChanged -= Notification_IntegrityChanged;
         BaseNotification.ExchangeStatusChanged -= Notification_ExchangeStatusChanged;
      }
      private void ModbusService_ConnectionChanged(Telecom.Flowmeter.Services.Modbus.EventArgs.ConnectDeviceEventArg status)
      {
         ReadCommand.RaiseCanExecuteChanged();
         WriteCommand.RaiseCanExecuteChanged();
      }
      private void Notification_IsValidChanged(object sender, System.EventArgs e)
      {
         WriteCommand.RaiseCanExecuteChanged();
      }
      /// <summary>
      /// Integrity affects only the Write predicate, so only that command is refreshed; being
      /// protected, derived classes can also reach it.
      /// </summary>
      protected void Notification_IntegrityChanged(object sender, System.EventArgs e)
      {
         WriteCommand.RaiseCanExecuteChanged();
      }
      private void Notification_ExchangeStatusChanged(object sender, Infrastructure.ModbusHelpers.EventArgs.DeviceExchangeStatusEventArgs e)
      {
         ReadCommand.RaiseCanExecuteChanged();
         WriteCommand.RaiseCanExecuteChanged();
      }
      /// <summary>
      /// Marks the interaction as not confirmed before invoking FinishInteraction, which Prism's
      /// interaction request assigns to close the popup.
      /// </summary>
      private void CloseExecute()
      {
         BaseNotification.Confirmed = false;
         FinishInteraction?.Invoke();
      }
      #region Commands
      public abstract void ReadExecute();
      public abstract void WriteExecute();

      public DelegateCommand ReadCommand { get; }
      public DelegateCommand WriteCommand { get; }
      public DelegateCommand CloseCommand { get; }
      #endregion Commands
      #endregion Methods
   }
}
