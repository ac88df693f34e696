/*
 * Runs a Prism dialog that asks for a serial number and a password and checks them against the
 * serial string held in MessageHolder.LastMessage. At construction it loads every stored device
 * through the SQLite service. If one device's DisplaySerialNumber equals that string, it queues an
 * OK close, so the dialog dismisses itself. Otherwise AcceptExecute parses the string, derives the
 * expected password with ConvertToBase64.Encoder after setting its static _vector to 0, and
 * compares both entries. Every close is queued on the dispatcher at ContextIdle priority rather
 * than raised directly.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.Common.Validations;
using Telecom.Flowmeter.Modbus.CustomServiceApp;
using Telecom.Flowmeter.Modbus.CustomServiceApp.Common;
using Telecom.Flowmeter.Modules.AllDevices.Models;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.SharedData;
using Telecom.Flowmeter.Services.Notification;
using Unity;

namespace Telecom.Flowmeter.Modules.AllDevices.ViewModels
{
  internal class PasswordViewModel : BindableBase, IDialogAware, INotifyRules
  {
    private DelegateCommand _AcceptCommand;
    private DelegateCommand _CancelCommand;
    private ISqliteAccessService _sqliteAccessService;
    private ulong _Serial;
    private bool _IsValid;
    private string _Password;
    private IEventAggregator _eventAggregator;
    private ObservableCollection<DeviceWithStatusModel> Devices;
    string SerialNumberFromDevice;

    public event Action<IDialogResult> RequestClose;
    public event EventHandler IsValidChanged;

    public PasswordViewModel(
      ISqliteAccessService sqliteAccessService, 
      IModbus ModbusService,
      IUnityContainer container,
      IEventAggregator eventAggregator,
      INotificationService notification
      )
    {
      _eventAggregator = eventAggregator;

      // Read once here, so a later change to MessageHolder.LastMessage is not seen by this dialog;
      // both the auto-close check and AcceptExecute use this copy.
      SerialNumberFromDevice = MessageHolder.LastMessage;

      _AcceptCommand = new DelegateCommand(AcceptExecute);
      _CancelCommand = new DelegateCommand(CancelExecute);

      _notificationService = notification;

      try
      {
        _sqliteAccessService = sqliteAccessService;
        Devices = new ObservableCollection<DeviceWithStatusModel>(
          _sqliteAccessService.Devices.GetAll().Select(e => new DeviceWithStatusModel(e, ModbusService))
        );
        // The first matching device queues a single OK close, and break stops later matches from
        // queuing more.
        foreach (var d in Devices)
        {
          if (SerialNumberFromDevice == d.BaseDevice.DisplaySerialNumber)
          {
            // While the constructor runs, nothing can have subscribed to RequestClose yet, so a
            // direct invoke would do nothing; queuing it lets the dialog finish opening first.
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => {
              RequestClose?.Invoke(new DialogResult(ButtonResult.OK));
            }), DispatcherPriority.ContextIdle, null);            
            break;
          }
        }
      }
      catch(Exception)
      {
      }     
    }

    public string Title { get => "Активация лицензии"; }

    private string _receivedMessage;

    public string ReceivedMessage
    {
      get => _receivedMessage;
      set => SetProperty(ref _receivedMessage, value);
    }

    private void OnMessageReceived(string message)
    {
      ReceivedMessage = "Получено: " + message;
    }

    public ulong Serial
    {
      get => _Serial;
      set => SetProperty(ref _Serial, value);
    }
    public string Password
    {
      get => _Password;
      set => SetProperty(ref _Password, value);
    }
    public bool CanCloseDialog() => true;
    public void OnDialogOpened(IDialogParameters parameters)
    {
    }
    public void OnDialogClosed()
    {
    }

    public Dictionary<string, bool> Rules { get; set; }
    /// <summary>
    /// AcceptExecute returns at once while this is false; nothing in this class sets it, so its
    /// value comes from outside.
    /// </summary>
    public bool IsValid 
    {
      get => _IsValid;
      set
      {
        SetProperty(ref _IsValid, value);
      }
    }
    public DelegateCommand AcceptCommand 
    {
      get => _AcceptCommand;
      private set => SetProperty(ref _AcceptCommand, value);
    }
    public DelegateCommand CancelCommand 
    {
      get => _CancelCommand;
      private set => SetProperty(ref _CancelCommand, value);
    }
    private void CancelExecute()
    {
      CloseDialog();
    }
    /// <summary>
    /// Shared by Cancel and by a failed password check; both close with ButtonResult.Cancel after
    /// the same ContextIdle deferral.
    /// </summary>
    private void CloseDialog()
    {
      Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => {
        RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
      }), DispatcherPriority.ContextIdle, null);
    }

    private INotificationService _notificationService;

    private void AcceptExecute()
    {
      if (!IsValid)
        return;

      DialogParameters dialogParameters = new DialogParameters();
      ulong serialNumber = 0;
      string pass = "";
      
      // The expected password is derived only from the serial string captured at construction, not
      // from what the user typed.
      if (ulong.TryParse(SerialNumberFromDevice, out serialNumber)) {
        ConvertToBase64._vector = 0;
        pass = ConvertToBase64.Encoder(serialNumber, 1u);
      }

      // Order matters: a wrong serial shows an error and leaves the dialog open, while a wrong
      // password, checked only after the serial matches, shows an error and closes with Cancel.
      if(serialNumber != Serial) {
        _notificationService.ShowError("Серийный номер не соответствует прибору", true);
        return;
      }

      ConvertToBase64._vector = 0;
      ConvertToBase64.Encoder(Serial, 1u);
      if (pass != Password) {
        _notificationService.ShowError("Авторизация не пройдена", true);
        CloseDialog();
        return;
      }      

      Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => {
        RequestClose?.Invoke(new DialogResult(ButtonResult.OK));
      }), DispatcherPriority.ContextIdle, null);
    }
  }
}
