/*
 * Backs a Prism dialog that edits the firing order of the sensors of the first measuring point,
 * with two sensors per path. The order is stored in the ShotOrder register as one 4-bit field per
 * sensor, starting at the lowest bits. The constructor reads the register and unpacks the fields
 * into ShotOrderModel items. It falls back to the order 0, 1, 2 … when the value is zero or
 * contains a repeated field. The user reorders the items. Accept packs their Order values back in
 * list order, writes the register, and closes only if the write succeeds. A disconnection reported
 * by the Modbus service closes the dialog with Abort. OnDialogClosed detaches both event handlers.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using NLog;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Modules.PathDiagnostics.Models;
using Telecom.Flowmeter.Modules.PathDiagnostics.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.EventArgs;
using Telecom.Flowmeter.Services.Notification;

#endregion

namespace Telecom.Flowmeter.Modules.PathDiagnostics.ViewModels
{
    internal class ShootingOrderViewModel : BindableBase, IDialogAware, IDisposable
    {
        #region Fields

        private IModbus _modbusService;
        private RegisterModel _shotOrder;
        private ObservableCollection<ShotOrderModel> _Sensors;
        private ILogger _logger;
        private INotificationService _notificationService;
        private DelegateCommand _SetDefaultCommand;
        private DelegateCommand _CancelCommand;
        private DelegateCommand _AcceptCommand;

        #endregion
        #region Constructors

        public ShootingOrderViewModel(IModbus modbusService, ILogger logger, INotificationService notificationService)
        {
            _modbusService = modbusService;
            _notificationService = notificationService;
            _logger = logger;
            _modbusService.ConnectionChanged += ModbusService_ConnectionChanged;
            // Accept and SetDefault can execute only when Init has found the ShotOrder register.
            // Init runs below, after both commands are created.
            SetDefaultCommand = new DelegateCommand(SetDefaultExecute, () => _shotOrder != null);
            CancelCommand = new DelegateCommand(CancelExecute);
            AcceptCommand = new DelegateCommand(AcceptExecute, () => _shotOrder != null);
            Init();
        }
        #endregion
        #region Methods

        private void ModbusService_ConnectionChanged(ConnectDeviceEventArg e)
        {
            if (e.ConnectionType == ConnectionTypeEnum.Disconnection)
            {
                // Closing is posted to the dispatcher with InvokeAsync, so the handler returns
                // without waiting for the dialog to close.
                DispatcherExtension.Dispatcher.InvokeAsync(() =>
                {
                    RequestClose?.Invoke(new DialogResult(ButtonResult.Abort));
                });
            }
        }

        private void Init()
        {
            try
            {
                _shotOrder = _modbusService.GetRegisterByCode(RegisterCodeEnum.ShotOrder);

                if (_shotOrder is null)
                {
                    // If the register is missing, Sensors stays null and both commands that need
                    // the register stay disabled.
                    MessageBox.Show(Resources.NoRegisterOrderFire, Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // The register value is refreshed from the device before it is unpacked, so the
                // dialog opens with the current order.
                _modbusService.ReadHoldingRegister(_shotOrder);

                var shootingOrder = _shotOrder.Value.Convert<ulong>();

                Sensors = GetSensors(shootingOrder);
            }
            finally
            {
                // These notifications are raised in finally, so bindings re-read both commands
                // whether Init succeeds or returns early. It also runs before an exception leaves
                // the constructor; Init itself catches nothing.
                RaisePropertyChanged(nameof(AcceptCommand));
                RaisePropertyChanged(nameof(SetDefaultCommand));
            }
        }

        private ObservableCollection<ShotOrderModel> GetSensors(ulong shotOrder)
        {
            // The sensor count is two per path. For example, 4 paths give 8 sensors, which use the
            // low 32 bits of the value.
            var numberSensors = _modbusService.DeviceProperties.MeasuringPoints.First().NumberPath * 2;
            var sensorIds = new byte[numberSensors];

            var offset = 0;

            // A value of zero means the order was never set. The user is told so, and the default
            // order is used instead.
            if (shotOrder == 0)
            {
                var text = Resources.FiringPeriodNotSet;
                MessageBox.Show(text, "", MessageBoxButton.OK, MessageBoxImage.Information);

                return GetDefaultSensors();
            }

            for (int i = 0; i < numberSensors; i++)
            {
                // Reads the 4-bit field for sensor i, starting from the lowest bits. For 0x3210
                // with 4 sensors the fields are 0, 1, 2, 3.
                sensorIds[i] = (byte)((shotOrder >> offset) & 0xf);
                offset = offset + 4;
            }

            for (int i = 0; i < sensorIds.Length; i++)
            {
                // A repeated value makes the whole stored order unusable, so everything falls back
                // to the default. For example, 0x0010 with 4 sensors reads as 0, 1, 0, 0, which
                // contains repeats, so the default is used.
                var duplicates = sensorIds.Count(e => sensorIds[i] == e);

                if (duplicates > 1)
                {
                    return GetDefaultSensors();
                }
            }


            return GetSensors(sensorIds);
        }

        private ObservableCollection<ShotOrderModel> GetSensors(byte[] shotOrder)
        {
            List<ShotOrderModel> shotOrderModels = new List<ShotOrderModel>();

            for (int i = 0; i < shotOrder.Length; i++)
            {
                // Pairs the 1-based position i + 1 with the field that was read for that position.
                shotOrderModels.Add(new ShotOrderModel((byte)(i + 1), shotOrder[i]));
            }

            return new ObservableCollection<ShotOrderModel>(shotOrderModels);
        }

        private ObservableCollection<ShotOrderModel> GetDefaultSensors()
        {
            var numberSensors = _modbusService.DeviceProperties.MeasuringPoints.First().NumberPath * 2;
            var sensorIds = new List<ShotOrderModel>();

            for (int i = 0; i < numberSensors; i++)
            {
                // The default pairs position i + 1 with value i. This is the same result a
                // register value counting up from zero would give.
                sensorIds.Add(new ShotOrderModel((byte)(i + 1), (ulong)(i)));
            }

            return new ObservableCollection<ShotOrderModel>(sensorIds);
        }

        private void SetDefaultExecute()
        {
            if (Sensors is null) return;

            // The collection is replaced through the property, so the setter attaches the
            // CollectionChanged handler to the new collection.
            Sensors = new ObservableCollection<ShotOrderModel>(Sensors.OrderBy(e => e.Order));

            byte id = 1;

            foreach (var item in Sensors)
            {
                // Ids are renumbered after sorting, so Id 1 goes to the item with the lowest
                // Order.
                item.Id = id;
                id++;
            }
        }

        private void CancelExecute()
        {
            RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
        }

        private void AcceptExecute()
        {
            var saved = false;
            try
            {
                ulong shotOrder = 0;
                int i = 0;

                foreach (var item in Sensors)
                {
                    // Packing is the reverse of unpacking: the item at list position k fills bits
                    // 4k to 4k+3. For example, Orders 2, 0, 1, 3 give 0x3102. Addition matches a
                    // bitwise OR only while every Order is below 16.
                    shotOrder = shotOrder + (((ulong)item.Order) << i);
                    i = i + 4;
                }

                // Success is shown only for a successful write. Exceptions are logged. The dialog
                // closes with OK only after a successful write and otherwise stays open.
                if (_modbusService.WriteRegister(_shotOrder, shotOrder.Convert(typeof(ulong))).IsSuccess)
                {
                    _notificationService.ShowSuccess(Resources.SavedSuccessfully);
                    saved = true;
                }
            }
            catch (Exception thrown)
            {

                // The exception is only logged here. The user sees the generic error box below.
                _logger.Error(thrown);
            }
            if (!saved)
            {
                // This box covers both a write that reports failure and any exception caught
                // above.
                MessageBox.Show(Resources.Error, Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            RequestClose?.Invoke(new DialogResult(ButtonResult.OK));
        }
        #endregion

        #region IDialogAware

        public string Title => Resources.ShootingOrder;

        public ObservableCollection<ShotOrderModel> Sensors
        {
            get => _Sensors;
            set
            {
                // The handler is removed before it is added, so assigning the same collection
                // again does not attach it twice.
                SetProperty(ref _Sensors, value);

                if (Sensors is not null)
                {
                    Sensors.CollectionChanged -= Sensors_CollectionChanged;
                    Sensors.CollectionChanged += Sensors_CollectionChanged;
                }
            }
        }

        private void Sensors_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only additions renumber the Ids, giving 1, 2, 3 … in the current list order.
            // Removals, moves and resets leave the Ids unchanged.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                byte id = 1;

                foreach (var item in Sensors)
                {
                    item.Id = id;
                    id++;
                }
            }
        }

        public event Action<IDialogResult> RequestClose;

        public bool CanCloseDialog() => true;

        public void OnDialogClosed()
        {
            // Once the handler is removed, the service's event no longer points at this dialog
            // after it closes.
            _modbusService.ConnectionChanged -= ModbusService_ConnectionChanged;
            if (Sensors != null)
            {
                Sensors.CollectionChanged -= Sensors_CollectionChanged;
            }
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
        }

        #endregion

        public void Dispose()
        {
            this._modbusService = null;
            this._logger = null;
            this._notificationService = null;
            this._shotOrder = null;

            // Clear raises a Reset, which Sensors_CollectionChanged ignores, so the Ids are not
            // renumbered during disposal.
            Sensors?.Clear();

            Sensors = null;
            SetDefaultCommand = null;
            CancelCommand = null;
            AcceptCommand = null;
        }

        public DelegateCommand SetDefaultCommand { get => _SetDefaultCommand; private set => _SetDefaultCommand = value; }
        public DelegateCommand AcceptCommand { get => _AcceptCommand; private set => _AcceptCommand = value; }
        public DelegateCommand CancelCommand { get => _CancelCommand; private set => _CancelCommand = value; }
    }
}
