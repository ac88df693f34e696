/*
 * Shows twelve live totalizer counters of the device in a Prism dialog and offers one action that
 * sets the TransferCounterError coil. OnDialogOpened starts a background loop that repeatedly
 * reads one contiguous range of holding registers and copies each value into a bindable property;
 * OnDialogClosed cancels that loop through the shared CancellationTokenSource. Accept writes the
 * coil, reports the outcome and closes with OK, while Cancel closes without writing.
 */
using NLog;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using Prism.Services.Dialogs;
using System;
using System.Threading;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common;
using Telecom.Flowmeter.Design.BusyIndicators;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Enums.GasUltraSonic;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Modules.OperationModeChange.ViewModels.LiquidUltraSonic
{
    class CountersCorrectionViewModel : BindableBase, IDialogAware
    {
        /// <summary>
        /// Backing fields for the polled counters, in the same order as the registers returned by
        /// the range read; they are written from the polling task.
        /// </summary>
        double _CounterWorkingConditionPos;
        double _CounterWorkingConditionNeg;
        double _CounterErrorWorkingConditionPos;
        double _CounterErrorWorkingConditionNeg;
        double _CounterStandardConditionPos;
        double _CounterStandardConditionNeg;
        double _CounterErrorStandardConditionPos;
        double _CounterErrorStandardConditionNeg;
        double _CounterMassFlowPos;
        double _CounterMassFlowNeg;
        double _CounterErrorMassFlowPos;
        double _CounterErrorMassFlowNeg;

        private IModbus _modbusService;
        private INotificationService _notificationService;
        /// <summary>
        /// Token source of the running polling loop; replaced on every open and cancelled on close.
        /// </summary>
        private CancellationTokenSource _pollingCts;

        DelegateCommand _AcceptCommand;
        DelegateCommand _CancelCommand;


        /// <summary>
        /// Конструктор класса
        /// </summary>
        public CountersCorrectionViewModel(IModbus modbusService, ILogger logger, INotificationService notificationService
            , IBusyIndicatorService busyIndicatorService)
        {
            _modbusService = modbusService;
            _notificationService = notificationService;

            this.AcceptCommand = new DelegateCommand(AcceptExecute);
            this.CancelCommand = new DelegateCommand(CancelExecute);
        }

        /// <summary>
        /// Заголовок диалогового окна
        /// </summary>
        public string Title
        {
            get { return "Коррекция счетчиков"; }
        }
        /// <summary>Событие  для закрытия окна</summary>
        public event Action<IDialogResult> RequestClose;
        /// <summary>
        /// Closes with Cancel and writes nothing; polling is stopped afterwards by OnDialogClosed.
        /// </summary>
        private void CancelExecute()
        {
            this.RequestClose(new DialogResult(ButtonResult.Cancel));
        }
        /// <summary>
        /// The dialog closes with OK whether or not the coil write succeeded; the outcome is only
        /// reported through an info notification. The write runs synchronously on the thread that
        /// invoked the command.
        /// </summary>
        private void AcceptExecute()
        {
            // The reset is a single write of the TransferCounterError coil in the SystemControl register.
            var register = _modbusService.GetRegisterByCode(Telecom.Flowmeter.BusinessAccess.Enums.RegisterCodeEnum.SystemControl);
            if (_modbusService.WriteCoils(register, SysControlEnum.TransferCounterError, true).IsSuccess)
            {
                _notificationService.ShowInfo("Данные были успешно изменены", true);
            }
            else
            {
                _notificationService.ShowInfo("Данные счетчиков ошибок не сохранены", true);
            }

            this.RequestClose(new DialogResult(ButtonResult.OK));
        }

        public bool CanCloseDialog()
        {
            return true;
        }

        /// <summary>
        /// Cancelling stops the loop only at its next check of the token; a read already in
        /// progress still completes and may update the properties once more.
        /// </summary>
        public void OnDialogClosed()
        {
            _pollingCts?.Cancel();
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // Polling covers the range that starts at the TotalVolumeOcPos register and ends at
            // the TotalMassErrNeg register, both looked up with the "Mp1" argument, fetched as one
            // read.
            var StartRegister = _modbusService.GetRegisterByCode(Telecom.Flowmeter.BusinessAccess.Enums.RegisterCodeEnum.TotalVolumeOcPos, "Mp1");
            var EndRegister = _modbusService.GetRegisterByCode(Telecom.Flowmeter.BusinessAccess.Enums.RegisterCodeEnum.TotalMassErrNeg, "Mp1");

            // Stops a loop left from an earlier open at its next token check before a new source
            // and token are made for this one.
            _pollingCts?.Cancel();
            _pollingCts = new CancellationTokenSource();
            var token = _pollingCts.Token;
            // The task is started and not awaited, so OnDialogOpened returns at once while polling
            // continues in the background.
            Task.Run(async () =>
            {             

                // Each read starts as soon as the previous one finishes. A failed read is skipped
                // and tried again on the next pass. Only a wrong value count or closing the dialog ends the loop.
                while (!token.IsCancellationRequested)
                {
                    var e = await _modbusService.ReadHoldingRegistersAsync(StartRegister, EndRegister);

                    if (e.IsSuccess)
                    {
                        var result = e.Result;

                        // Exactly twelve values are expected, one per counter property; any other
                        // count shows a notification and ends polling, leaving the last values on
                        // screen while the dialog stays open.
                        if (result.Count != 12)
                        {
                            _notificationService.ShowInfo("Ошибка при чтении данных", true);
                            return;
                        }

                        // Values are mapped by position: 0 and 1 are the working-condition totals,
                        // positive then negative, 2 and 3 their error counters, 4 to 7 the same
                        // pattern for standard conditions, 8 to 11 for mass flow; each is
                        // converted to double by Convert1.
                        CounterWorkingConditionPos = (double)result[0].Value.Convert1(typeof(double));
                        CounterWorkingConditionNeg = (double)result[1].Value.Convert1(typeof(double));
                        CounterErrorWorkingConditionPos = (double)result[2].Value.Convert1(typeof(double));
                        CounterErrorWorkingConditionNeg = (double)result[3].Value.Convert1(typeof(double));
                        CounterStandardConditionPos = (double)result[4].Value.Convert1(typeof(double));
                        CounterStandardConditionNeg = (double)result[5].Value.Convert1(typeof(double));
                        CounterErrorStandardConditionPos = (double)result[6].Value.Convert1(typeof(double));
                        CounterErrorStandardConditionNeg = (double)result[7].Value.Convert1(typeof(double));
                        CounterMassFlowPos = (double)result[8].Value.Convert1(typeof(double));
                        CounterMassFlowNeg = (double)result[9].Value.Convert1(typeof(double));
                        CounterErrorMassFlowPos = (double)result[10].Value.Convert1(typeof(double));
                        CounterErrorMassFlowNeg = (double)result[11].Value.Convert1(typeof(double));
                    }
                }
                
            });          

        }

        /// <summary>
        /// Bindable counter values set only by the polling loop; SetProperty raises PropertyChanged
        /// only when a read returns a different value.
        /// </summary>
        public double CounterWorkingConditionPos
        {
            get { return _CounterWorkingConditionPos; }
            set { SetProperty(ref _CounterWorkingConditionPos, value); }
        }

        public double CounterWorkingConditionNeg
        {
            get { return _CounterWorkingConditionNeg; }
            set { SetProperty(ref _CounterWorkingConditionNeg, value); }
        }

        public double CounterErrorWorkingConditionPos
        {
            get { return _CounterErrorWorkingConditionPos; }
            set { SetProperty(ref _CounterErrorWorkingConditionPos, value); }
        }

        public double CounterErrorWorkingConditionNeg
        {
            get { return _CounterErrorWorkingConditionNeg; }
            set { SetProperty(ref _CounterErrorWorkingConditionNeg, value); }
        }

        public double CounterStandardConditionPos
        {
            get { return _CounterStandardConditionPos; }
            set { SetProperty(ref _CounterStandardConditionPos, value); }
        }

        public double CounterStandardConditionNeg
        {
            get { return _CounterStandardConditionNeg; }
            set { SetProperty(ref _CounterStandardConditionNeg, value); }
        }

        public double CounterErrorStandardConditionPos
        {
            get { return _CounterErrorStandardConditionPos; }
            set { SetProperty(ref _CounterErrorStandardConditionPos, value); }
        }

        public double CounterErrorStandardConditionNeg
        {
            get { return _CounterErrorStandardConditionNeg; }
            set { SetProperty(ref _CounterErrorStandardConditionNeg, value); }
        }

        public double CounterMassFlowPos
        {
            get { return _CounterMassFlowPos; }
            set { SetProperty(ref _CounterMassFlowPos, value); }
        }

        public double CounterMassFlowNeg
        {
            get { return _CounterMassFlowNeg; }
            set { SetProperty(ref _CounterMassFlowNeg, value); }
        }

        public double CounterErrorMassFlowPos
        {
            get { return _CounterErrorMassFlowPos; }
            set { SetProperty(ref _CounterErrorMassFlowPos, value); }
        }

        public double CounterErrorMassFlowNeg
        {
            get { return _CounterErrorMassFlowNeg; }
            set { SetProperty(ref _CounterErrorMassFlowNeg, value); }
        }


        /// <summary>
        /// Команда принять изменения и записать в устройство
        /// </summary>
        public DelegateCommand AcceptCommand
        {
            get { return _AcceptCommand; }
            private set
            {
                SetProperty(ref _AcceptCommand, value);
            }
        }

        public DelegateCommand CancelCommand
        {
            get { return _CancelCommand; }
            private set
            {
                SetProperty(ref _CancelCommand, value);
            }
        }

    }
}
