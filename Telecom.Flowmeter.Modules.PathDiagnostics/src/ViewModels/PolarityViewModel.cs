/*
 * Reads the TX polarity holding register for the selected path and exposes four of its flags as
 * booleans. PathChanged looks up the register for the new path and starts a read without awaiting
 * it, while UpdateAsync awaits the same read. After a successful read the value is cast to
 * TxPolarityEnum and change notifications are raised for all four flag properties so bindings
 * query them again.
 */
using Prism.Mvvm;
using System;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Modules.PathDiagnostics.Enums;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Modules.PathDiagnostics.ViewModels
{
    public class PolarityViewModel : BindableBase, IDisposable
    {
        /// <summary>
        /// Null before the first PathChanged or when the path has no such register; ReadAsync then
        /// does nothing.
        /// </summary>
        private RegisterModel _txPolarityRegister;
        /// <summary>
        /// Holds the last successfully read value. It defaults to zero, so every flag reads false
        /// until a read succeeds.
        /// </summary>
        private TxPolarityEnum _txPolarity;

        public PolarityViewModel(IModbus modbusService, INotificationService notificationService, NLog.ILogger logger)
        {
            Logger = logger;
            ModbusService = modbusService;
            NotificationService = notificationService;
        }

        public void PathChanged(IPath selectedPath)
        {
            _txPolarityRegister = ModbusService.GetRegisterByCode(RegisterCodeEnum.TxPolarity, selectedPath);
            // Not awaited, so PathChanged returns before the value arrives. Errors are logged
            // inside ReadAsync.
            ReadAsync();
        }

        private async Task ReadAsync()
        {
            if (_txPolarityRegister == null)
            {
                return;
            }
            try
            {

                var res = await ModbusService.ReadHoldingRegisterAsync(_txPolarityRegister);
                // A failed read keeps the previous flags and raises no notifications.
                if (res.IsSuccess)
                {
                    _txPolarity = (TxPolarityEnum)res.Result.Value.ConverterToUInt16();
                    // These strings must match the property names below, or bound controls will
                    // not update.
                    RaisePropertyChanged("TxPolarityBit0");
                    RaisePropertyChanged("TxPolarityBit1");
                    RaisePropertyChanged("TxPolarityBit5");
                    RaisePropertyChanged("TxPolarityBit6");
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public async Task UpdateAsync()
        {
            await ReadAsync();
        }

        /// <summary>
        /// Drops only the service references; Logger is kept.
        /// </summary>
        public void Dispose()
        {
            ModbusService = null;
            NotificationService = null;
        }


        /// <summary>
        /// Each flag property tests one TxPolarityEnum flag of the last read value with a bitwise
        /// AND.
        /// </summary>
        public bool TxPolarityBit0 { get => (_txPolarity & TxPolarityEnum.Bit0) != 0; }

        public bool TxPolarityBit1 { get => (_txPolarity & TxPolarityEnum.Bit1) != 0; }

        public bool TxPolarityBit5 { get => (_txPolarity & TxPolarityEnum.Bit5) != 0; }

        public bool TxPolarityBit6 { get => (_txPolarity & TxPolarityEnum.Bit6) != 0; }

        private INotificationService NotificationService { get; set; }
        private IModbus ModbusService { get; set; }
        private NLog.ILogger Logger { get; set; }
    }
}
