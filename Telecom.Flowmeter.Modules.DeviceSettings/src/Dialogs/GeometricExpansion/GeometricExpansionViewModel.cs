/*
 * Tab view model for the geometric-expansion settings: temperature and pressure source selectors,
 * constants, and correction coefficients, each a WrapperRegister over a device register. The first
 * GetDataFromDevice after construction or deactivation only creates the wrappers and reports
 * whether every one is initialised. Later calls first read all wrappers concurrently.
 * PutDataToDevice asks for confirmation, validates the changed wrappers, then writes them one by
 * one. Activation rebuilds the selector lists and loads data. Deactivation disposes and clears
 * everything, so the next activation starts afresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.GeometricExpansion
{
    internal sealed class GeometricExpansionViewModel : ActiveAwareDecorator
    {
        public WrapperRegister TemperatureConstW { get => _TemperatureConstW; set => SetProperty(ref _TemperatureConstW, value); }

        public WrapperRegister PressureConstW { get => _PressureConstW; set => SetProperty(ref _PressureConstW, value); }
    
        public WrapperRegister AmbientPressureW { get => _AmbientPressureW; set => SetProperty(ref _AmbientPressureW, value); }
       
        public WrapperRegister ThermalExpCorrCoefW { get => _ThermalExpCorrCoefW; set => SetProperty(ref _ThermalExpCorrCoefW, value); }

        public WrapperRegister CompExpansionCorrectionCoefW { get => _CompExpansionCorrectionCoefW; set => SetProperty(ref _CompExpansionCorrectionCoefW, value); }

        /// <summary>
        /// Holds every wrapper in one array so reads, writes and disposal can loop over them; null
        /// means they have not been created yet.
        /// </summary>
        private WrapperRegister[] _wrappers;
        private WrapperRegister _PressureSourceW;
        private WrapperRegister _TemperatureSourceW;
        private WrapperRegister _TemperatureConstW;
        private WrapperRegister _PressureConstW;
        private WrapperRegister _AmbientPressureW;
        private WrapperRegister _ThermalExpCorrCoefW;//Коэффициент коррекции теплового расширения
        private WrapperRegister _CompExpansionCorrectionCoefW;

        public WrapperRegister PressureSourceW { get => _PressureSourceW; set => SetProperty(ref _PressureSourceW, value); }

        public WrapperRegister TemperatureSourceW { get => _TemperatureSourceW; set => SetProperty(ref _TemperatureSourceW, value); }

        public GeometricExpansionViewModel(IModbus modbusService, INotificationService notificationService, NLog.ILogger logger) : base(modbusService, notificationService, logger)
        {
            IsEnabled = true;
        }

        /// <summary>
        /// The second argument of each item is the source code stored in the register; the number
        /// passed to string.Format is the sensor index. Temperature uses codes 0–3 (constant,
        /// sensors 1 and 2, internal). Pressure uses 0–5, with gauge and absolute entries for
        /// sensors 1 and 2 on codes 1–4 and internal on 5.
        /// </summary>
        private void InitFormDefaults()
        {
            TemperatureSources = new List<ItemDescriptor<ushort>>()
            {
                new ItemDescriptor<ushort>(Properties.Resources.Constant, 0),
                new ItemDescriptor<ushort>(string.Format(Properties.Resources.TemperatureSensor2, 1), 1),
                new ItemDescriptor<ushort>(string.Format(Properties.Resources.TemperatureSensor2, 2), 2),
                new ItemDescriptor<ushort>(Properties.Resources.InternalSensor, 3),
            };

            PressureSources = new List<ItemDescriptor<ushort>>()
            {
                new ItemDescriptor<ushort>(Properties.Resources.Constant, 0),
                new ItemDescriptor<ushort>(string.Format(Properties.Resources.GaugePressureSensor, 1), 1),
                new ItemDescriptor<ushort>(string.Format(Properties.Resources.AbsolutePressureSensor, 1), 2),
                new ItemDescriptor<ushort>(string.Format(Properties.Resources.GaugePressureSensor, 2), 3),
                new ItemDescriptor<ushort>(string.Format(Properties.Resources.AbsolutePressureSensor, 2), 4),
                new ItemDescriptor<ushort>(Properties.Resources.InternalSensor, 5),
            };
        }

        public override async Task<bool> GetDataFromDevice()
        {
            // Null here marks the first call since construction or the last Deactivated, so the
            // wrappers are built instead of read.
            if(_wrappers == null)
            {
                TemperatureSourceW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.GeometricExpansionTemperatureSource));
                PressureSourceW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.GeometricExpansionPressureSource));
                TemperatureConstW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.GeometricExpansionTemperatureConst));
                PressureConstW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.GeometricExpansionPressureConst));
                AmbientPressureW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.GeometricExpansionAtmosphericPressure));
                ThermalExpCorrCoefW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.GeometricExpansionThermalExpCorrCoef));
                CompExpansionCorrectionCoefW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.GeometricExpansionCompExpansionCorrectionCoef));

                _wrappers = new WrapperRegister[]
                {
                    TemperatureSourceW,
                    PressureSourceW,
                    TemperatureConstW,
                    PressureConstW,
                    AmbientPressureW,
                    ThermalExpCorrCoefW,
                    CompExpansionCorrectionCoefW
                };
            }
            else
            {
                // All reads are awaited before the result below is computed.
                await Task.WhenAll(_wrappers.Select(_ => _.ReadAsync()));
            }

            // True only when every wrapper reports IsInit; a single uninitialised register makes
            // the whole load false.
            return await Task.FromResult(_wrappers.All(e => e.IsInit)); ;
        }

        public override async Task<bool> PutDataToDevice()
        {
            // запросить подтверждение
            if (MessageBox.Show(Properties.Resources.MessageConfirmWriteAction, Properties.Resources.TitleConfirmWriteAction, MessageBoxButton.YesNoCancel, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                // Any answer other than Yes, including Cancel or closing the box, aborts before
                // anything is written.
                return false;
            }

            // Only edited wrappers are written. With no edits the list is empty, All returns true,
            // and the method reports success.
            var changedCollection = _wrappers.Where(e => e.IsChanged).ToList();

            // Validation happens before any write, so one invalid entry stops the whole batch, and
            // the FormatException reaches the caller.
            if (!changedCollection.All(e => e.IsValid))
            {
                throw new System.FormatException();
            }

            // Writes run synchronously in array order. All stops at the first failed write, so
            // later changed wrappers are not written and the result is false.
            return await Task.FromResult(changedCollection.All(e => e.Write().IsSuccess));
        }

        /// <summary>
        /// The selector lists are filled before the read, so the source values have items to match
        /// against.
        /// </summary>
        protected override async Task Activated()
        {
            InitFormDefaults();
            await GetDataFromDevice();
        }

        protected override async Task Deactivated()
        {
            // Deactivated may run before any read when _wrappers is still null; nothing is disposed then.
            if (_wrappers != null)
                Array.ForEach(_wrappers, e => e.Dispose());
            // Clearing the array makes the next GetDataFromDevice recreate the wrappers from the
            // registers.
            _wrappers = null;
            TemperatureConstW = null;
            PressureConstW = null;
            AmbientPressureW = null;
            ThermalExpCorrCoefW = null;
            CompExpansionCorrectionCoefW = null;
            PressureSourceW = null;
            TemperatureSourceW = null;
            // The lists are rebuilt by InitFormDefaults on the next activation.
            TemperatureSources = null;
            PressureSources = null;
        }

        private List<ItemDescriptor<ushort>> _TemperatureSources;

        public List<ItemDescriptor<ushort>> TemperatureSources { get => _TemperatureSources; set => SetProperty(ref _TemperatureSources, value); }

        private List<ItemDescriptor<ushort>> _PressureSources;

        public List<ItemDescriptor<ushort>> PressureSources { get => _PressureSources; set => SetProperty(ref _PressureSources, value); }
    }
}
