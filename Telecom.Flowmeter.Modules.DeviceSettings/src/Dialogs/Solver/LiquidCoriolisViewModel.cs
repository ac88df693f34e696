/*
 * Edits a liquid Coriolis solver's settings on the device. These are the temperature and pressure
 * source codes, their constant fallbacks and ambient pressure, and it also shows the calculated
 * temperature and pressure in CalcResult. Activated builds a LiquidCoriolisManager on the
 * dispatcher, reads the registers and fills the source lists and fields. Deactivated clears every
 * field and disposes the manager. GetDataFromDevice and PutDataToDevice move a SolverSettingsDto
 * between the fields and the device through that manager, and each finishes by re-reading the two
 * calculated registers. Before Activated, or after Deactivated, the manager is null, so both calls
 * throw inside their try blocks and return false.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Common.Serialize;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using NLog;
using Telecom.Flowmeter.Services.Notification;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Solver.Managers;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Solver.Models;

using Resources = Telecom.Flowmeter.Modules.DeviceSettings.Properties.Resources;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Solver
{
    internal sealed class LiquidCoriolisViewModel : ActiveAwareDecorator
    {
        /// <summary>
        /// Created in Activated and disposed and set to null in Deactivated, so it is non-null only
        /// between those two calls.
        /// </summary>
        private LiquidCoriolisManager SolverDeviceManager { get; set; }

        #region Properties

        private ObservableCollection<ItemDescriptor<ushort>> _PressureSources;
        private ObservableCollection<ItemDescriptor<ushort>> _TemperatureSources;

        private ushort? _PressureSource;
        private ushort? _TemperatureSource;

        private float _TemperatureConst;
        private float _PressureConst;
        private float _AmbientPressure;

        private CalcResult _calcResult;

        public float PressureConst
        {
            get => _PressureConst;
            set => SetProperty(ref _PressureConst, value);
        }

        public float TemperatureConst
        {
            get => _TemperatureConst;
            set => SetProperty(ref _TemperatureConst, value);
        }

        public float AmbientPressure
        {
            get => _AmbientPressure;
            set => SetProperty(ref _AmbientPressure, value);
        }

        public ObservableCollection<ItemDescriptor<ushort>> PressureSources
        {
            get => _PressureSources;
            set => SetProperty(ref _PressureSources, value);
        }

        public ObservableCollection<ItemDescriptor<ushort>> TemperatureSources
        {
            get => _TemperatureSources;
            set => SetProperty(ref _TemperatureSources, value);
        }

        public CalcResult CalcResult
        {
            get => _calcResult;
            set => SetProperty(ref _calcResult, value);
        }

        /// <summary>
        /// The getter returns null while PressureSources is unloaded or when the stored code is not
        /// listed. For example, a stored 7 against codes 0–4 reads as null, while the setter still
        /// keeps 7.
        /// </summary>
        public ushort? PressureSource
        {
            get
            {
                if (PressureSources == null) return null;
                return !PressureSources.Any(e => e.Value == _PressureSource) ? default : _PressureSource;
            }
            set => SetProperty(ref _PressureSource, value);
        }

        /// <summary>
        /// Same filtering as PressureSource. With codes 0–3 listed, a device value of 4 reads back
        /// as null.
        /// </summary>
        public ushort? TemperatureSource
        {
            get
            {
                if (TemperatureSources == null) return null;
                return !TemperatureSources.Any(e => e.Value == _TemperatureSource) ? default : _TemperatureSource;
            }
            set => SetProperty(ref _TemperatureSource, value);
        }
        #endregion

        #region DataContext

        public LiquidCoriolisViewModel(IModbus modbusService, ILogger logger, INotificationService notificationService)
            : base(modbusService, notificationService, logger)
        {
        }

        /// <summary>
        /// Runs on the dispatcher thread and blocks on the register read through
        /// Task.Run(...).Result. If the read fails, it returns early, so the lists stay null and
        /// both source getters return null.
        /// </summary>
        private void InitFormDefaults()
        {
            var data = new SolverSettingsDto();

            if (!Task.Run(() => SolverDeviceManager.ReadRegisters(data)).Result) return;

            // The item values are the raw source codes stored in the device registers. The lists
            // are assigned before the source values, so the filtering getters see them when the
            // sources are set.
            TemperatureSources = new ObservableCollection<ItemDescriptor<ushort>>
            {
                new ItemDescriptor<ushort>(Resources.Constant, 0),
                new ItemDescriptor<ushort>(string.Format(Resources.TemperatureSensor2, 1), 1),
                new ItemDescriptor<ushort>(string.Format(Resources.TemperatureSensor2, 2), 2),
                new ItemDescriptor<ushort>(Resources.BuiltinSensor, 3)
            };

            PressureSources = new ObservableCollection<ItemDescriptor<ushort>>
            {
                new ItemDescriptor<ushort>(Resources.Constant, 0),
                new ItemDescriptor<ushort>(string.Format(Resources.GaugePressureSensor, 1), 1),
                new ItemDescriptor<ushort>(string.Format(Resources.AbsolutePressureSensor, 1), 2),
                new ItemDescriptor<ushort>(string.Format(Resources.GaugePressureSensor, 2), 3),
                new ItemDescriptor<ushort>(string.Format(Resources.AbsolutePressureSensor, 2), 4)
            };

            TemperatureConst = data.TemperatureConst;

            PressureConst = data.PressureConst;

            AmbientPressure = data.AmbientPressure;

            TemperatureSource = data.TemperatureSource;

            PressureSource = data.PressureSource;

            LoadCalcResult();
        }

        /// <summary>
        /// Any exception, including one from a null manager, turns into a false result instead of
        /// propagating.
        /// </summary>
        public override async Task<bool> GetDataFromDevice()
        {
            try
            {
                var data = new SolverSettingsDto();

                if (!await SolverDeviceManager.ReadRegisters(data)) return false;

                // Creates CalcResult here when an earlier LoadCalcResult left it unset.
                SetProperty(data);

                LoadCalcResult();

                return true;
            }
            catch
            {
                return false;
            }
        }

        public override async Task<bool> PutDataToDevice()
        {
            try
            {
                // IsValid comes from the base class. An invalid form is never written.
                if (!IsValid) return false;

                // Only Yes proceeds. No and Cancel both return false without touching the device.
                if (MessageBox.Show(Resources.MessageConfirmWriteAction,
                        Resources.TitleConfirmWriteAction,
                        MessageBoxButton.YesNoCancel, MessageBoxImage.Question) != MessageBoxResult.Yes) return false;

                // GetProperty calls .Value on both sources and reads CalcResult. A null source or
                // a null CalcResult throws here, and the catch returns false.
                var data = GetProperty();

                if (!await SolverDeviceManager.WriteRegisters(data)) return false;

                await Task.Delay(250);

                LoadCalcResult();

                return true;
            }
            catch
            {
                return false;
            }
        }

        public override void CopyDataFrom(BaseSettingsViewModel viewModel)
        {
            // Any other view model type throws ArgumentException. Only the editable fields are
            // copied, not CalcResult.
            if (!(viewModel is LiquidCoriolisViewModel vm)) throw new ArgumentException();

            TemperatureSource = vm.TemperatureSource;

            PressureSource = vm.PressureSource;

            TemperatureConst = vm.TemperatureConst;

            PressureConst = vm.PressureConst;

            AmbientPressure = vm.AmbientPressure;
        }

        /// <summary>
        /// Everything runs on the dispatcher. InitFormDefaults runs even when the manager reports
        /// it is not initiated; IsEnabled only reflects that state.
        /// </summary>
        protected override async Task Activated()
        {
            await DispatcherExtension.Dispatcher.InvokeAsync(() =>
            {
                SolverDeviceManager = new LiquidCoriolisManager(ModbusService, NotificationService, Logger, Device_OperationStatusChanged);

                IsEnabled = SolverDeviceManager.IsInitiated;

                InitFormDefaults();
            });
        }

        /// <summary>
        /// The null-conditional dispose allows deactivation when no manager was ever created.
        /// </summary>
        protected override async Task Deactivated()
        {
            await DispatcherExtension.Dispatcher.InvokeAsync(() =>
            {
                PressureSource = null;

                TemperatureSource = null;

                AmbientPressure = 0;

                TemperatureConst = 0;

                PressureConst = 0;

                IsEnabled = false;

                SolverDeviceManager?.Dispose();

                SolverDeviceManager = null;

                CalcResult = null;
            });
        }

        private void SetProperty(SolverSettingsDto data)
        {
            PressureSource = data.PressureSource;

            TemperatureSource = data.TemperatureSource;

            TemperatureConst = data.TemperatureConst;

            PressureConst = data.PressureConst;

            AmbientPressure = data.AmbientPressure;

            // Calculated values are copied into CalcResult, created if absent; LoadCalcResult then
            // replaces it with fresh reads.
            if (CalcResult == null) CalcResult = new CalcResult();

            CalcResult.Temperature = data.Temperature;

            CalcResult.Pressure = data.Pressure;
        }

        /// <summary>
        /// Besides the edited fields, the current calculated temperature and pressure are sent back
        /// in the DTO.
        /// </summary>
        private SolverSettingsDto GetProperty()
        {
            return new SolverSettingsDto
            {
                TemperatureSource = TemperatureSource.Value,
                PressureSource = PressureSource.Value,
                TemperatureConst = TemperatureConst,
                PressureConst = PressureConst,
                AmbientPressure = AmbientPressure,
                Temperature = CalcResult.Temperature,
                Pressure = CalcResult.Pressure
            };
        }

        /// <summary>
        /// Both register reads block through .Result on the calling thread, temperature first and
        /// then pressure. If either one fails, the object initializer throws before the assignment,
        /// so the previous CalcResult stays and an error notification is shown.
        /// </summary>
        private void LoadCalcResult()
        {
            try
            {
                CalcResult = new CalcResult
                {
                    Temperature = ModbusService.ReadHoldingRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.TemperatureCalc)).Result.Value.Convert<float>(),
                    Pressure = ModbusService.ReadHoldingRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.PRESSURE_CALC)).Result.Value.Convert<float>()
                };
            }
            catch (Exception)
            {
                NotificationService.ShowError(Resources.FailedReadFromDevice, true);
            }
        }
        #endregion
    }
}
