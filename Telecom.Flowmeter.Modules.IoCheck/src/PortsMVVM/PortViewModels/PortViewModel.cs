/*
 * Abstract base for the view model of one device port. It keeps a list of register-to-property
 * mappings, reads those registers from the Modbus service into bound display properties, and
 * writes edited values back after the user confirms. Derived classes supply the port image and
 * fill RegisterMappings; both ReadRegisters and WriteRegisters work on that list and both finish
 * through ParseRegistersData. The start-test command is enabled only while the service is
 * connected and the view model is both valid and accessible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Prism.Commands;
using Prism.Mvvm;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Common.Validations;
using Telecom.Flowmeter.Modules.IoCheck.Models;
using Telecom.Flowmeter.Modules.IoCheck.Properties;
using Telecom.Flowmeter.Modules.IoCheck.Services;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Telecom.Flowmeter.Services.Notification;
using NLog;

namespace Telecom.Flowmeter.Modules.IoCheck.PortsMVVM.PortViewModels
{
    internal abstract class PortViewModel : BindableBase, IPortViewModel
    {
        #region Поля

        private bool _IsValid;

        private IImageSource _imageSourceService;

        private DrawingImage _ImageSource;

        private IModbus _modbusService;

        protected INotificationService _notificationService;

        protected ILogger _logger;

        private bool _IsAccessible;

        #endregion

        #region Методы

        /// <summary>
        /// Invoked from the base constructor through UpdateImageSource, so an override runs before
        /// the derived constructor body and can rely only on ModbusService and Junction, which are
        /// assigned first.
        /// </summary>
        protected abstract DrawingImage GetImageSource();

        protected abstract bool InitRegisterMappings();

        public virtual void Dispose()
        {
        }

        #endregion


        #region События

        public event EventHandler IsValidChanged;

        #endregion

        #region Свойства

        public Dictionary<string, bool> Rules { get; set; }

        public bool IsValid
        {
            get { return _IsValid; }
            set
            {
                // IsValidChanged fires only when the value actually changes, and its handler
                // re-evaluates StartTestCommand.
                if (SetProperty(ref _IsValid, value))
                {
                    IsValidChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public IModbus ModbusService => _modbusService;
        public List<RegisterMapping> RegisterMappings { get; set; } = new List<RegisterMapping>();

        public DelegateCommand StartTestCommand
        {
            get;
        }

        public bool IsAccessible
        {
            get { return _IsAccessible; }
            set
            {
                // Unlike IsValid, the command refresh runs on every assignment, even when the
                // value is unchanged, so a poller that keeps re-setting this property keeps
                // re-querying CanExecute.
                SetProperty(ref _IsAccessible, value);

                StartTestCommand.RaiseCanExecuteChanged();
            }
        }

        public DrawingImage ImageSource
        {
            get { return _ImageSource; }
            protected set
            {
                SetProperty(ref _ImageSource, value);
            }
        }

        public JunctionModel Junction
        {
            get;
            set;
        }

        public ConstantsRangeValues RangeValuesConstants => ConstantsRangeValues.Instance;

        /// <summary>
        /// The service role counts only while connected; the developer role grants access even when
        /// disconnected.
        /// </summary>
        public bool IsWriteAccessPermitted => (ModbusService.IsConnected && ModbusService.AuthService.IsService) || ModbusService.AuthService.IsDeveloper;
            
        #endregion

        #region Конструкторы

        public PortViewModel(IModbus modbusService, INotificationService notificationService, ILogger logger, JunctionModel junction)
        {
            if (modbusService == null)
            {
                throw new ArgumentNullException(nameof(modbusService));
            }
            _modbusService = modbusService;

            _notificationService = notificationService;

            if (junction == null)
            {
                throw new ArgumentNullException(nameof(junction));
            }

            Junction = junction;

            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }
            _logger = logger;

            IsValidChanged += Notification_IsValidChanged;

            // IsValid and IsAccessible re-raise CanExecuteChanged themselves, but nothing in this
            // class raises it when only the connection state changes.
            StartTestCommand = new DelegateCommand(StartTestExecute, () => _modbusService.IsConnected && IsValid && IsAccessible);

            UpdateImageSource();
        }

        #endregion

        protected void UpdateImageSource()
        {
            ImageSource = GetImageSource();
        }

        private void Notification_IsValidChanged(object sender, EventArgs e)
        {
            StartTestCommand.RaiseCanExecuteChanged();
        }

        public virtual void StartTestExecute()
        {

        }

        public virtual async System.Threading.Tasks.Task<bool> ReadRegisters()
        {
            if (RegisterMappings.Count() == 0)
            {
                return false;
            }

            if (!ModbusService.IsConnected)
            {
                return false;
            }

            // The span runs from the register of the lowest-addressed mapping to that of the
            // highest; with mappings at addresses 10, 12 and 14, a single request is bounded by
            // the registers at 10 and 14.
            var addressFrom = RegisterMappings.MinBy(e => e.Address).DeviceRegister;
            var addressTo = RegisterMappings.MaxBy(e => e.Address).DeviceRegister;

            try
            {
                PromiseResult<IReadOnlyList<BusinessAccess.Models.RegisterModel>> registers = await ModbusService.ReadHoldingRegistersAsync(addressFrom, addressTo);

                // A null or unsuccessful result counts as a failed read and leaves the display as it was.
                bool isRead = registers != null && registers.IsSuccess;

                if (isRead)
                {
                    // The returned list is not read; parsing takes each mapping's
                    // DeviceRegister.Value, so the display shows whatever those register models
                    // hold after the read.
                    ParseRegistersData();
                }

                return isRead;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and reported as a failed read rather than propagated, so
                // pollers simply see false.
                _logger.Error(ex, Resources.MessageDeviceSettingsReadFail);

                return false;
            }
        }

        public virtual async System.Threading.Tasks.Task<bool> WriteRegisters()
        {
            if (!IsValid)
            {
                return false;
            }

            if (RegisterMappings.Count() == 0)
            {
                return false;
            }

            if (!ModbusService.IsConnected)
            {
                return false;
            }

            // Any answer other than Yes, including No, Cancel or closing the box, aborts before
            // anything is converted or sent.
            MessageBoxResult result = MessageBox.Show(Resources.MessageConfirmWriteAction, Resources.TitleConfirmWriteAction, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);

            if (result != MessageBoxResult.Yes)
            {
                return false;
            }

            bool isWrited = false;
            try
            {
                foreach (var reg in RegisterMappings)
                {
                    var memoryReg = reg.MemoryRegister;
                    // Each display value is encoded into bytes according to the device register's
                    // system type and stored on the memory register, whose bytes become the write
                    // payload.
                    memoryReg.Value = ModbusConverter.Convert(reg.DisplayProperty.Get(), reg.DeviceRegister.RegisterSystemType);
                }

                var mappingRegisters = RegisterMappings.Select(e => new Tuple<BusinessAccess.Models.RegisterModel, byte[]>(e.DeviceRegister, e.MemoryRegister.Value)).ToArray();

                Promise promise;
                promise = await ModbusService.WriteMultipleRegistersAsync(mappingRegisters, true);

                isWrited = promise.IsSuccess;
                // On a rejected write the display is reset from the device register values,
                // discarding the edits; after a successful write the edits stay as entered.
                if (!isWrited)
                {
                    ParseRegistersData();
                }
            }
            catch (Exception e)
            {
                // An exception skips that reset, so the edited values remain on screen while false
                // is returned.
                _logger.Error(e, Resources.MessageDeviceSettingsWriteFail);
            }

            return isWrited;
        }

        /// <summary>
        /// This is the inverse of the encoding in WriteRegisters: each device register's raw value
        /// is decoded by its system type and pushed into the bound property, overwriting what the
        /// UI held.
        /// </summary>
        public virtual void ParseRegistersData()
        {
            foreach (var reg in RegisterMappings)
            {
                object result = ModbusConverter.Convert(reg.DeviceRegister.Value, reg.DeviceRegister.RegisterSystemType);
                reg.DisplayProperty.Set(result);
            }
        }
    }
}
