/*
 * A view model that shows a flowmeter's totalizer counters and lets the user write a time of day
 * to the device's user-date register. Activation rebuilds two lists of counters, one with the
 * running totals and one with today's and the previous day's figures. It then subscribes to the
 * Modbus poll event, and each poll re-reads every listed counter on the dispatcher. Deactivation
 * removes that subscription. Separately, the device work mode from the diagnostic service enables
 * or disables writing, and it is tracked live through the mode-change event.
 */
using NLog;
using Prism.Commands;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Notification;
using Telecom.Flowmeter.Services.Units;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;
using Telecom.Flowmeter.Services.DiagnosticDevice;
using Telecom.Flowmeter.Services.DiagnosticDevice.EventModels;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Counters
{
    /// <summary>
    /// Device reads and writes go through the counter lists and the write command, not through the
    /// decorator's data hooks.
    /// </summary>
    internal sealed class CountersViewModel : ActiveAwareDecorator, IDisposable
    {
        /// <summary>
        /// The constructor sets up the write command and the write gate, subscribes to work-mode
        /// changes, and preloads the time setting from the device's user-date register.
        /// </summary>
        public CountersViewModel(IModbus modbusService, IUnitsService unitsService, INotificationService notificationService, ILogger logger, IDiagnosticDeviceService modeService) : base(modbusService, notificationService, logger)
        {
            WriteCommandButton = new DelegateCommand(WriteCommandExecute);

            _mode = modeService;
            // Writing is allowed in any work mode except zero, the same rule that WorkModeChanged
            // applies later.
            _isReadyForWrite = _mode.DeviceWorkMode != 0 ? true : false;

            _mode.WorkModeChanged += WorkModeChanged;

            this._isVisibleBorder = true;

            try
            {
                // If the register value is null, TimeSetting stays at its default of zero and the
                // border stays visible.
                var time = ModbusService.GetRegisterByCode(RegisterCodeEnum.Reg_2C0_UserDate_Local).Value;
                if (time != null)
                {
                    IsVisibleBorder = true;
                    // The first four bytes are read as a UInt32 in the platform's byte order and
                    // converted to a date. Only the hour, minute and second are kept.
                    System.DateTime dt = BitConverter.ToUInt32(time, 0).ConvertToDate();
                    _TimeSetting = new TimeSpan(dt.Hour, dt.Minute, dt.Second);

                }
            }
            catch (Exception)
            {
                // Any failure here, such as a missing register or too few bytes, hides the border
                // instead of surfacing an error.
                this.IsVisibleBorder = false;
            }
        }

        /// <summary>
        /// The collection is replaced on every activation, so its property raises change
        /// notification when the binding must switch to the new instance.
        /// </summary>
        private ObservableCollection<CountersDataModel> _CountersSource = default!;
        public ObservableCollection<CountersDataModel> CountersSource
        {
            get { return _CountersSource; }
            private set { SetProperty(ref _CountersSource, value); }
        }

        /// <summary>
        /// Holds only the daily registers that exist on the device, so it can have anywhere from
        /// zero to six entries.
        /// </summary>
        private ObservableCollection<CountersDataModel> _CountersForDailyConsumption = default!;
        public ObservableCollection<CountersDataModel> CountersForDailyConsumption
        {
            get { return _CountersForDailyConsumption; }
            private set { SetProperty(ref _CountersForDailyConsumption, value); }
        }

        private DelegateCommand _WriteCommand;
        public DelegateCommand WriteCommandButton
        {
            get { return _WriteCommand; }
            set { SetProperty(ref _WriteCommand, value); }
        }

        private System.DateTime _ManualDateTime;
        public System.DateTime ManualDateTime
        {
            get { return _ManualDateTime; }
            set { SetProperty(ref _ManualDateTime, value); }
        }
                       
        /// <summary>
        /// Time of day that the write command sends. The constructor seeds it from the device when
        /// the register can be read.
        /// </summary>
        private TimeSpan _TimeSetting;
        public TimeSpan TimeSetting
        {
            get { return _TimeSetting; }
            set { SetProperty(ref _TimeSetting, value); }
        }

        /// <summary>
        /// Builds a full date from TimeSetting and writes it to the user-date register, then
        /// reports success or the exception message through the notification service.
        /// </summary>
        private void WriteCommandExecute()
        {
            try
            {
                RegisterModel? writeReg = ModbusService.GetRegisterByCode(RegisterCodeEnum.Reg_2C0_UserDate_Local);
                // The date part is fixed at 1 January 2000, so only the time matters. For example,
                // a TimeSetting of 13:45:30 is sent as 2000-01-01 13:45:30.
                byte[] data = ModbusConverter.Convert(ModbusConverter.ConvertDate(new System.DateTime(2000, 1, 1, _TimeSetting.Hours, _TimeSetting.Minutes, _TimeSetting.Seconds)));
                ModbusService.WriteRegister(writeReg!, data);
                NotificationService.ShowInfo(Properties.Resources.MessageSavedSuccessfully);

            }
            catch (Exception ex)
            {
                NotificationService.ShowError(ex.Message);
            }
        }

        private IDiagnosticDeviceService _mode;
        /// <summary>
        /// Bound in the view to gate writing. It changes only through the constructor and
        /// WorkModeChanged.
        /// </summary>
        private bool _isReadyForWrite;
        private bool _isVisibleBorder;

        public bool IsReadyForWrite
        {
            get { return _isReadyForWrite; }
            set { SetProperty(ref _isReadyForWrite, value); }
        }

        /// <summary>
        /// Reflects whether the user-date register could be read when the model was created.
        /// </summary>
        public bool IsVisibleBorder
        {
            get { return _isVisibleBorder; }
            set { SetProperty(ref _isVisibleBorder, value); }
        }

        /// <summary>
        /// Raised by the diagnostic device service. A new mode of zero disables writing, and any
        /// other value enables it.
        /// </summary>
        private void WorkModeChanged(object? sender, WorkModeEventArgs e)
        {
            IsReadyForWrite = e.NewValue != 0 ? true : false;
        }

        /// <summary>
        /// These overrides report success without touching the device. Counter values are refreshed
        /// instead by the poll handler.
        /// </summary>
        public override async Task<bool> GetDataFromDevice()
        {
            return await Task.FromResult(true);
        }

        public override async Task<bool> PutDataToDevice()
        {

            return await Task.FromResult(true);
        }

        /// <summary>
        /// Runs on the dispatcher because it replaces bound collections. The subscription at the
        /// end comes last, so a poll never reads lists that are only half filled.
        /// </summary>
        protected override async Task Activated()
        {
            await Common.Extensions.DispatcherExtension.Dispatcher.InvokeAsync(() =>
            {

                // Fresh collections drop the counters from any earlier activation before the lists
                // are filled again.
                CountersSource = new ObservableCollection<CountersDataModel>();
                CountersForDailyConsumption = new ObservableCollection<CountersDataModel>();

                try
                {
                    // The counters are read for the first measuring point only. If there is none,
                    // First throws and the catch logs the error, which leaves both lists empty and
                    // skips the poll subscription.
                    IMeasurePoint defaultMeasurePoint = ModbusService.DeviceProperties.MeasuringPoints.First();

                    // These twelve total registers are added without a null check. The daily
                    // registers below are added only when the device defines them.
                    CountersSource.Add(new($"{Properties.Resources.TotalVolumeOcPos}", ModbusService.GetRegisterByCode(RegisterCodeEnum.Reg_2D4_Totalnkrementer, defaultMeasurePoint)!));
                    CountersSource.Add(new($"{Properties.Resources.TotalVolumeOcNeg}", ModbusService.GetRegisterByCode(RegisterCodeEnum.Reg_2D5_Totalnkre_nKorr, defaultMeasurePoint)!));
                    CountersSource.Add(new($"{Properties.Resources.TotalVolumeErrOcPos}", ModbusService.GetRegisterByCode(RegisterCodeEnum.Reg_2D6_TotalnkrementerFehlerkorrigiert, defaultMeasurePoint)!));
                    CountersSource.Add(new($"{Properties.Resources.TotalVolumeErrOcNeg}", ModbusService.GetRegisterByCode(RegisterCodeEnum.Reg_2D7_Totalnkre_nKorr_Fehlerkorrigiert, defaultMeasurePoint)!));
                    CountersSource.Add(new($"{Properties.Resources.TotalVolumeNcPos}", ModbusService.GetRegisterByCode(RegisterCodeEnum.Reg_2D8_Totalnkrementer_Normbedingungen, defaultMeasurePoint)!));
                    CountersSource.Add(new($"{Properties.Resources.TotalVolumeNcNeg}", ModbusService.GetRegisterByCode(RegisterCodeEnum.Reg_2D9_Total_nkre_anler_Nbd, defaultMeasurePoint)!));
                    CountersSource.Add(new($"{Properties.Resources.TotalVolumeErrNcPos}", ModbusService.GetRegisterByCode(RegisterCodeEnum.Reg_2DA_Totalnkrementer_Norm_Korr, defaultMeasurePoint)!));
                    CountersSource.Add(new($"{Properties.Resources.TotalVolumeErrNcNeg}", ModbusService.GetRegisterByCode(RegisterCodeEnum.Reg_2DB_Total_nkre_anler_Nbd_Korr, defaultMeasurePoint)!));
                    CountersSource.Add(new($"{Properties.Resources.TotalMassPos}", ModbusService.GetRegisterByCode(RegisterCodeEnum.Reg_2DC_Massezhler, defaultMeasurePoint)!));
                    CountersSource.Add(new($"{Properties.Resources.TotalMassNeg}", ModbusService.GetRegisterByCode(RegisterCodeEnum.Reg_2DD_Massennepresuche, defaultMeasurePoint)!));
                    CountersSource.Add(new($"{Properties.Resources.TotalMassErrPos}", ModbusService.GetRegisterByCode(RegisterCodeEnum.Reg_2DE_Massezhlerfreie, defaultMeasurePoint)!));
                    CountersSource.Add(new($"{Properties.Resources.TotalMassErrNeg}", ModbusService.GetRegisterByCode(RegisterCodeEnum.Reg_2DF_Massenlebnisse_Fehlerfreie, defaultMeasurePoint)!));




                    // The pattern is the same for each entry: the Konf_0 registers hold today's
                    // values and the Konf_1 registers hold the previous day's.
                    RegisterModel? RegCountersTodayOC = ModbusService.GetRegisterByCode(RegisterCodeEnum.Reg_2E3_Totalnkrementer_OC_Konf_0, defaultMeasurePoint);
                    if (RegCountersTodayOC != null)
                    {
                        CountersForDailyConsumption.Add(new($"{Properties.Resources.TotalVolumeOcToday}", RegCountersTodayOC));
                    }

                    RegisterModel? RegCountersTodayNC = ModbusService.GetRegisterByCode(RegisterCodeEnum.Reg_2E4_Totalnkrementer_NC_Konf_0, defaultMeasurePoint);
                    if (RegCountersTodayNC != null)
                    {
                        CountersForDailyConsumption.Add(new($"{Properties.Resources.TotalVolumeNcToday}", RegCountersTodayNC));
                    }

                    RegisterModel? RegCountersTodayMass = ModbusService.GetRegisterByCode(RegisterCodeEnum.Reg_2E5_Massennkrementer_Konf_0, defaultMeasurePoint);
                    if (RegCountersTodayMass != null)
                    {
                        CountersForDailyConsumption.Add(new($"{Properties.Resources.TotalMassToday}", RegCountersTodayMass));
                    }

                    RegisterModel? RegCountersPreviousDayOC = ModbusService.GetRegisterByCode(RegisterCodeEnum.Reg_2E6_Totalnkrementer_OC_Konf_1, defaultMeasurePoint);
                    if (RegCountersPreviousDayOC != null)
                    {
                        CountersForDailyConsumption.Add(new($"{Properties.Resources.TotalVolumeOcPreviousDay}", RegCountersPreviousDayOC));
                    }

                    RegisterModel? RegCountersPreviousDayNC = ModbusService.GetRegisterByCode(RegisterCodeEnum.Reg_2E7_Totalnkrementer_NC_Konf_1, defaultMeasurePoint);
                    if (RegCountersPreviousDayNC != null)
                    {
                        CountersForDailyConsumption.Add(new($"{Properties.Resources.TotalVolumeNcPreviousDay}", RegCountersPreviousDayNC));
                    }

                    RegisterModel? RegCountersPreviousDayMass = ModbusService.GetRegisterByCode(RegisterCodeEnum.Reg_2E8_Massennkrementer_Konf_1, defaultMeasurePoint);
                    if (RegCountersPreviousDayMass != null)
                    {
                        CountersForDailyConsumption.Add(new($"{Properties.Resources.TotalMassPreviousDay}", RegCountersPreviousDayMass));
                    }




                    // This is paired with the unsubscribe in Deactivated, so each activation adds
                    // only one handler as long as deactivation runs in between.
                    ModbusService.RegistersRequest += ModbusService_RegistersRequest;
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }
            });

        }

        /// <summary>
        /// Polls can arrive from a non-UI thread, so the reads are marshalled to the dispatcher.
        /// </summary>
        private async void ModbusService_RegistersRequest(RegistersRequestModel request)
        {
            // The counters are read one after another, awaiting each read, in list order: all
            // totals first, then the daily entries.
            await Common.Extensions.DispatcherExtension.Dispatcher.InvokeAsync(async () =>
            {

                foreach (var counter in CountersSource)
                    await CountersDataModel.ReadAsync(counter);
                foreach (var counter in CountersForDailyConsumption)
                    await CountersDataModel.ReadAsync(counter);
            });
        }

        /// <summary>
        /// Only the poll subscription is removed. The collections and their last read values stay
        /// until the next activation replaces them.
        /// </summary>
        protected override async Task Deactivated()
        {
            ModbusService.RegistersRequest -= ModbusService_RegistersRequest;
        }
    }
}
