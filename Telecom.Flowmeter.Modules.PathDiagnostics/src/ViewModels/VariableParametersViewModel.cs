/*
 * Exposes five transmitter and signal registers for editing and switches which path the device
 * works on. The constructor wraps each register once through Init. PathChanged writes the chosen
 * path number to the path-number register on the UI dispatcher and then calls UpdateAsync, which
 * copies the selected path's values into the existing wrappers. Dispose releases the five public
 * wrappers.
 */
using Prism.Mvvm;
using System;
using System.Linq;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Modules.PathDiagnostics.Enums;
using Telecom.Flowmeter.Modules.PathDiagnostics.Models;
using Telecom.Flowmeter.Modules.PathDiagnostics.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Modules.PathDiagnostics.ViewModels
{
    public class VariableParametersViewModel : BindableBase, IDisposable
    {
        /// <summary>
        /// Wraps the path-number register of the first measuring point; it is used only to select
        /// the active path and is not exposed for binding.
        /// </summary>
        private WrapperRegister _setPathNumberW;
        private WrapperRegister _FrequencyW;
        private WrapperRegister _TxHalfPeriodW;
        private WrapperRegister _TxRowHalfPeriodDampW;
        private WrapperRegister _DelayRowTxHalfPeriodDampW;
        private WrapperRegister _SignalInqSpeedlevelW;

        private INotificationService NotificationService { get; set; }
        private IModbus ModbusService { get; set; }



        #region Свойства

        public WrapperRegister SignalInqSpeedlevelW
        {
            get { return _SignalInqSpeedlevelW; }
            set { SetProperty(ref _SignalInqSpeedlevelW, value); }
        }
        public WrapperRegister FrequencyW
        {
            get { return _FrequencyW; }
            set { SetProperty(ref _FrequencyW, value); }
        }

        public WrapperRegister TxHalfPeriodW
        {
            get { return _TxHalfPeriodW; }
            set { SetProperty(ref _TxHalfPeriodW, value); }
        }

        public WrapperRegister TxRowHalfPeriodDampW
        {
            get { return _TxRowHalfPeriodDampW; }
            set { SetProperty(ref _TxRowHalfPeriodDampW, value); }
        }

        public WrapperRegister DelayRowTxHalfPeriodDampW
        {
            get { return _DelayRowTxHalfPeriodDampW; }
            set { SetProperty(ref _DelayRowTxHalfPeriodDampW, value); }
        }
        #endregion

        #region Конструктор

        public VariableParametersViewModel(IModbus modbusService, INotificationService notificationService)
        {
            ModbusService = modbusService;
            NotificationService = notificationService;
            // Init must run before PathChanged or UpdateAsync, which use the wrappers without null
            // checks.
            Init();
        }
        #endregion

        #region Методы
        public void Dispose()
        {
            FrequencyW?.Dispose();
            TxHalfPeriodW?.Dispose();
            TxRowHalfPeriodDampW?.Dispose();
            DelayRowTxHalfPeriodDampW?.Dispose();
            SignalInqSpeedlevelW?.Dispose();
        }

        private void Init()
        {
            // First() throws InvalidOperationException when the device has no measuring points, so
            // construction requires at least one.
            IMeasurePoint defaultMeasurePoint = ModbusService.DeviceProperties.MeasuringPoints.First();

            // These wrappers are created from registers looked up without a path; UpdateAsync
            // later replaces only their Value with the selected path's data.
            FrequencyW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.Frequency));
            TxHalfPeriodW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.TxHalfPeriod));
            TxRowHalfPeriodDampW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.RowTxHalfPeriodDamp));
            DelayRowTxHalfPeriodDampW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.DelayRowTxHalfPeriodDamp));
            SignalInqSpeedlevelW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.SignalInqSpeedlevel));
            // Only the path-number register is looked up against the default measuring point.
            _setPathNumberW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.SetPathNumber, defaultMeasurePoint));
        }

        public void PathChanged(IPath selectedPath)
        {
            // When the wrapper is not valid, an error is shown and neither the write nor the
            // refresh happens.
            if (!_setPathNumberW.IsValid)
            {
                NotificationService.ShowError("Регистр ram.system.path_number не найден.", true);
                return;
            }

            // The work is queued on the UI dispatcher and not awaited, so PathChanged returns
            // before the write finishes; inside, the refresh starts only after the write's task
            // completes.
            DispatcherExtension.Dispatcher.InvokeAsync(async () =>
            {
                _setPathNumberW.Value = selectedPath.Number;
                await _setPathNumberW.WriteAsync();
                await UpdateAsync(selectedPath);
            });
        }

        /// <summary>
        /// Copies each selected-path register value into its wrapper, converting Frequency and
        /// SignalInqSpeedlevel to float and the three half-period values to ushort; it contains no
        /// await, so the returned task is already complete.
        /// </summary>
        public async Task UpdateAsync(IPath selectedPath)
        {
            FrequencyW.Value = ModbusService.GetRegisterByCode(RegisterCodeEnum.Frequency, selectedPath).Value.Convert(typeof(float));
            TxHalfPeriodW.Value = ModbusService.GetRegisterByCode(RegisterCodeEnum.TxHalfPeriod, selectedPath).Value.Convert(typeof(ushort));
            TxRowHalfPeriodDampW.Value = ModbusService.GetRegisterByCode(RegisterCodeEnum.RowTxHalfPeriodDamp, selectedPath).Value.Convert(typeof(ushort));
            DelayRowTxHalfPeriodDampW.Value = ModbusService.GetRegisterByCode(RegisterCodeEnum.DelayRowTxHalfPeriodDamp, selectedPath).Value.Convert(typeof(ushort));
            SignalInqSpeedlevelW.Value = ModbusService.GetRegisterByCode(RegisterCodeEnum.SignalInqSpeedlevel, selectedPath).Value.Convert(typeof(float));
        }
        #endregion
    }
}
