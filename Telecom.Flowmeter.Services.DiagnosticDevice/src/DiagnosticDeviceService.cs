/*
 * Follows diagnostics for whichever device is connected. Each connection change releases the
 * current data provider. A new connection then picks a provider by the device's group, loads its
 * bit flags and subscribes to its data. Each data event updates device time, clock difference,
 * work mode and integrity. It also raises PropertyChanged and the specific events. Work mode can
 * also be set by writing the device's system mode register. Dispose stops following connections
 * and releases the current provider.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Design.BitStatus.Models;
using Telecom.Flowmeter.Services.DiagnosticDevice.DataProviders;
using Telecom.Flowmeter.Services.DiagnosticDevice.DataProviders.Strategy;
using Telecom.Flowmeter.Services.DiagnosticDevice.EventModels;
using Telecom.Flowmeter.Services.MasterService;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.EventArgs;
using Unity;

namespace Telecom.Flowmeter.Services.DiagnosticDevice
{
    /// <summary>
    /// Follows the connected device's diagnostics through the data provider of its device group:
    /// device time and its difference from the computer's, work mode, integrity, status bits and
    /// diagnostic units. A provider is chosen on each connection and dropped on disconnection.
    /// </summary>
    public class DiagnosticDeviceService : CommonService, IDiagnosticDeviceService
    {
        /// <summary>
        /// A device clock further than this from the computer's is flagged.
        /// </summary>
        private const double MaxTimeDifferenceInSeconds = 60;

        private readonly IModbus _modbusService;
        /// <summary>
        /// Holds the current provider as its strategy, or null when none is active. The two
        /// collections below read through it.
        /// </summary>
        private readonly ContextDiagnosticDataProvider _context = new ContextDiagnosticDataProvider();

        private DateTime _deviceTime;
        private DateTime _systemTimeSnapshot;
        private double _timeDifferenceInSeconds;
        private OperationModeEnum _deviceWorkMode;
        private DeviceInformationStatus _deviceIntegrity;
        private bool _deviceTimeHasBigDifference;

        public DiagnosticDeviceService(IUnityContainer container, IModbus modbusService) : base(container)
        {
            _modbusService = modbusService;
            _modbusService.ConnectionChanged += ModbusService_ConnectionChanged;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<WorkModeEventArgs> WorkModeChanged;
        public event EventHandler<DeviceInformationStatus> DeviceInformationStatusChanged;
        public event EventHandler<TimeSnapshotEventArgs> TimeDifferenceChanged;

        public DateTime DeviceTime
        {
            get => _deviceTime;
            private set => SetProperty(ref _deviceTime, value);
        }

        public DateTime SystemTimeSnapshot
        {
            get => _systemTimeSnapshot;
            private set => SetProperty(ref _systemTimeSnapshot, value);
        }

        public double TimeDifferenceInSeconds
        {
            get => _timeDifferenceInSeconds;
            private set => SetProperty(ref _timeDifferenceInSeconds, value);
        }

        public OperationModeEnum DeviceWorkMode
        {
            get => _deviceWorkMode;
            private set
            {
                // The old value is captured before SetProperty overwrites it, so the event carries
                // both old and new.
                var old = _deviceWorkMode;
                if (SetProperty(ref _deviceWorkMode, value))
                    WorkModeChanged?.Invoke(this, new WorkModeEventArgs(old, value));
            }
        }

        public DeviceInformationStatus DeviceIntegrity
        {
            get => _deviceIntegrity;
            private set
            {
                if (SetProperty(ref _deviceIntegrity, value))
                    DeviceInformationStatusChanged?.Invoke(this, value);
            }
        }

        public bool DeviceTimeHasBigDifference
        {
            get => _deviceTimeHasBigDifference;
            private set => SetProperty(ref _deviceTimeHasBigDifference, value);
        }

        /// <summary>
        /// Null while no provider is active.
        /// </summary>
        public IReadOnlyList<BitFlag> BitFlagCollection => _context.Context?.BitFlagCollection;

        public IReadOnlyList<GroupUnits> CollectionDiagnosticUnit => _context.Context?.CollectionDiagnosticUnit;

        /// <summary>
        /// Writes the mode into the device's system mode register; false when the device refuses
        /// or cannot be reached.
        /// </summary>
        public async Task<bool> WorkModeChangeAsync(OperationModeEnum mode)
        {
            try
            {
                // A failure in looking up the register or writing it is caught below, logged and
                // reported as false.
                var register = _modbusService.GetRegisterByCode(RegisterCodeEnum.SystemMode);
                var promise = await _modbusService.WriteCoilsAsync(register, mode);
                if (!promise.IsSuccess)
                    return false;

                // Set only after the device accepts the write. A later data event can still
                // replace it with what the device reports.
                DeviceWorkMode = mode;
                return true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// The handler is async void, so every exception is caught inside it. Releasing first means
        /// both disconnection and reconnection drop the previous provider.
        /// </summary>
        private async void ModbusService_ConnectionChanged(ConnectDeviceEventArg e)
        {
            ReleaseProvider();
            if (e.ConnectionType == ConnectionTypeEnum.Disconnection)
                return;

            try
            {
                // If ConnectedDevice or any object along this chain is null, the resulting
                // NullReferenceException is logged and no provider is set.
                var provider = CreateProvider(_modbusService.ConnectedDevice.Device.DeviceType.DeviceGroup.Code);
                if (provider == null)
                    return;

                _context.SetStrategy(provider);
                // Bit flags are loaded before subscribing to data. The collection notifications
                // are raised only after loading finishes.
                await provider.LoadBitFlagAsync();
                provider.DataReceived += Provider_DataReceived;
                OnPropertyChanged(nameof(BitFlagCollection));
                OnPropertyChanged(nameof(CollectionDiagnosticUnit));
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Device groups without diagnostics of their own get no provider.
        /// </summary>
        private IDiagnosticDataProvider CreateProvider(DeviceGroupEnum deviceGroup)
        {
            switch (deviceGroup)
            {
                case DeviceGroupEnum.GasUltraSonic:
                    return new GasUltraSonicDataProvider(_modbusService, SqliteAccessService);
                case DeviceGroupEnum.GasPitot:
                    return new GasPitotDataProvider(_modbusService, SqliteAccessService);
                case DeviceGroupEnum.LiquidCoriolis:
                    return new LiquidCoriolisDataProvider(_modbusService, SqliteAccessService);
                default:
                    return null;
            }
        }

        private void ReleaseProvider()
        {
            var provider = _context.Context;
            if (provider == null)
                return;

            // Unsubscribing before Dispose stops late data from updating this service. After
            // SetStrategy(null) both collections read null, and the notifications make bindings
            // see that.
            provider.DataReceived -= Provider_DataReceived;
            provider.Dispose();
            _context.SetStrategy(null);
            OnPropertyChanged(nameof(BitFlagCollection));
            OnPropertyChanged(nameof(CollectionDiagnosticUnit));
        }

        private void Provider_DataReceived(object sender, DiagnosticDataEventArgs e)
        {
            DeviceTime = e.DeviceTime;
            SystemTimeSnapshot = e.SystemTimeSnapshot;
            TimeDifferenceInSeconds = e.TimeDifferenceInSeconds;
            // With a difference of -75 s, Math.Abs gives 75 > 60, so the flag is true. At exactly
            // 60 s it stays false.
            DeviceTimeHasBigDifference = Math.Abs(e.TimeDifferenceInSeconds) > MaxTimeDifferenceInSeconds;
            // Raised on every data event, even when the values did not change, unlike the
            // property-based events.
            TimeDifferenceChanged?.Invoke(this,
                new TimeSnapshotEventArgs(e.DeviceTime, e.SystemTimeSnapshot, e.TimeDifferenceInSeconds));
            DeviceWorkMode = e.DeviceWorkMode;
            DeviceIntegrity = e.DeviceInformationStatus;
        }

        public override void Dispose()
        {
            // The base is disposed first, then the connection handler is removed and the provider
            // released.
            base.Dispose();
            _modbusService.ConnectionChanged -= ModbusService_ConnectionChanged;
            ReleaseProvider();
        }

        private bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // The default comparer decides equality, so an equal value raises no notification and
            // returns false to the caller.
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;

            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
