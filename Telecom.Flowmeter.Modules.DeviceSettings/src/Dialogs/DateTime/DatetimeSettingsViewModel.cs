/*
 * Backs the device date/time settings dialog. On activation it creates a device manager, builds a
 * list of distinct UTC offsets, reads the GPS and DST settings from the device and starts a
 * half-second refresh of the PC clock text. Setters for the offset, the summer and winter times
 * and the write mode rerun ValidateData, and PutDataToDevice checks its result. PutDataToDevice
 * asks for confirmation, packs the bound values into one DTO and performs one of four writes
 * chosen by WriteMode. Activated must run before any read or write, because the manager is only
 * created there.
 */
using System;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Common.Helpers;
using Telecom.Flowmeter.Modules.DeviceSettings.Enums;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Notification;
using Telecom.Flowmeter.Modules.DeviceSettings.Properties;
using NLog;
using System.Windows;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.DateTime
{
    internal sealed class DatetimeSettingsViewModel : ActiveAwareDecorator
    {
        /// <summary>
        /// Stays null until InitTimeZones runs; the TimeZoneOffset getter returns null while it is
        /// null.
        /// </summary>
        private ObservableCollection<TimeZone> _TimeZones;
        /// <summary>
        /// Repeating clock-refresh task started by InitSystemTimeUpdateTimer; Deactivated drops the
        /// reference.
        /// </summary>
        private Task _systemTimeUpdateTask;
        /// <summary>
        /// Disposed and nulled either by the task's continuation or by Deactivated, so both places
        /// check for null first.
        /// </summary>
        private CancellationTokenSource _systemTimeUpdateCancellationTokenSource;
        public ObservableCollection<TimeZone> TimeZones
        {
            get => _TimeZones;
            set => SetProperty(ref _TimeZones, value);
        }

        #region Private properties

        private DatetimeDeviceManager DatetimeDeviceManager { get; set; }

        #endregion /Private properties

        public DatetimeSettingsViewModel(IModbus modbusService, INotificationService notificationService, ILogger logger)
            : base(modbusService, notificationService, logger)
        {
        }

        #region Private methods

        /// <summary>
        /// Rebuilds the list on every activation. A zone is skipped only when its whole-minute
        /// offset equals that of the zone just before it, so one entry stands for each run of equal
        /// offsets.
        /// </summary>
        private void InitTimeZones()
        {
            TimeZones = new ObservableCollection<TimeZone>();
            var zoneInfos = TimeZoneInfo.GetSystemTimeZones();

            int prevBaseUtcOffset = -1;

            foreach (var zoneInfo in zoneInfos)
            {
                // Offset in whole minutes; Convert.ToInt32 rounds a fractional TotalMinutes rather
                // than truncating it.
                var curBaseUtcOffset = Convert.ToInt32(zoneInfo.BaseUtcOffset.TotalMinutes);

                if (curBaseUtcOffset == prevBaseUtcOffset)
                {
                    continue;
                }

                prevBaseUtcOffset = curBaseUtcOffset;

                // Integer division truncates toward zero, so the sign must be taken from
                // curBaseUtcOffset; for -330 minutes, -330/60 = -5 and -330%60 = -30, and Abs
                // gives "UTC-05:30".
                var curBaseUtcOffsetHour = Math.Abs(curBaseUtcOffset / 60);
                var curBaseUtcOffsetMin = Math.Abs(curBaseUtcOffset % 60);

                var timeZone = new TimeZone(
                    $"UTC{(curBaseUtcOffset < 0 ? "-" : "+")}{curBaseUtcOffsetHour:00}:{curBaseUtcOffsetMin:00}",
                    curBaseUtcOffset);

                TimeZones.Add(timeZone);
            }
        }

        /// <summary>
        /// Updates the clock text once at once, so it is filled before the first 500 ms repeat; the
        /// continuation disposes the token source when the loop task ends.
        /// </summary>
        private void InitSystemTimeUpdateTimer()
        {
            UpdateSysTime();

            _systemTimeUpdateCancellationTokenSource = new CancellationTokenSource();

            _systemTimeUpdateTask = TaskHelper
                .RepeatActionAfterDelayAsync(UpdateSysTime,
                    TimeSpan.FromMilliseconds(500),
                    _systemTimeUpdateCancellationTokenSource.Token);
            _systemTimeUpdateTask
                .ContinueWith(t =>
                {
                    _systemTimeUpdateCancellationTokenSource?.Dispose();
                    _systemTimeUpdateCancellationTokenSource = null;
                });
        }

        #endregion /Private methods

        #region Imprement ISettingsSubView methods

        /// <summary>
        /// Shows the read-error notification only here; GetDataFromDeviceExecute itself only
        /// reports failure as false.
        /// </summary>
        public async override Task<bool> GetDataFromDevice()
        {
            var result = await GetDataFromDeviceExecute();

            if (result)
            {
                return true;
            }
            else
            {
                NotificationService.ShowError(Resources.ErrorReadFromDevice, true);
                return false;
            }
        }
        /// <summary>
        /// Reads GPS data first, then DST. Any failure or exception returns false before a bound
        /// property is touched, so the view keeps its old values unless both reads succeed.
        /// </summary>
        private async Task<bool> GetDataFromDeviceExecute()
        {
            try
            {
                var dataGps = new DatetimeSettingsDto();
                var dataDst = new DatetimeSettingsDto();
                var result = await DatetimeDeviceManager.ReadGpsData(dataGps);

                if (!result)
                {
                    return false;
                }

                result = await DatetimeDeviceManager.ReadDstData(dataDst);

                if (!result)
                {
                    return false;
                }

                TimeZoneOffset = dataGps.TimeZoneOffset;
                // The device flags count as on only when equal to 1; any other value maps to
                // false.
                CorrectionByGps = dataGps.CorrectionByGps == 1;
                CorrectionByDst = dataDst.IsDstEnabled == 1;
                SummerTime = dataDst.SummerDateTime;
                WinterTime = dataDst.WinterDateTime;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// GPS mode needs a listed offset and DST mode needs both dates; every other mode is always
        /// valid. Because the TimeZoneOffset getter returns null for an offset missing from the
        /// list, such an offset read from the device makes GPS mode invalid.
        /// </summary>
        private void ValidateData()
        {
            bool isGpsDataValid = TimeZoneOffset.HasValue;
            bool isDstDataValid = SummerTime.HasValue && WinterTime.HasValue;

            if (WriteMode == TimeWriteModeEnum.ChangeGpsParams && !isGpsDataValid)
            {
                IsValid = false;
                return;
            }

            if (WriteMode == TimeWriteModeEnum.ChangeDstParams && !isDstDataValid)
            {
                IsValid = false;
                return;
            }

            IsValid = true;
        }

        public async override Task<bool> PutDataToDevice()
        {
            try
            {
                // The FormatException is caught below, logged, and turned into false.
                if (!IsValid)
                {
                    throw new FormatException();
                }

                // No, Cancel or closing the box all return false without writing anything.
                if (MessageBox.Show(Resources.MessageConfirmWriteAction, Resources.TitleConfirmWriteAction, MessageBoxButton.YesNoCancel, MessageBoxImage.Question) != MessageBoxResult.Yes)
                {
                    return false;
                }

                // Every field is filled whatever the mode. A null offset is sent as 0 and cast to
                // short, and TimeToWrite takes the PC clock only in SyncByComputer mode.
                var data = new DatetimeSettingsDto
                {
                    TimeToWrite = WriteMode == TimeWriteModeEnum.SyncByComputer ? System.DateTime.Now : ManualDateTime,
                    TimeZoneOffset = (short)(TimeZoneOffset ?? 0),
                    CorrectionByGps = CorrectionByGps ? (ushort)1 : (ushort)0,
                    IsDstEnabled = CorrectionByDst ? (ushort)1 : (ushort)0,
                    SummerDateTime = SummerTime,
                    WinterDateTime = WinterTime
                };

                var result = false;

                if (WriteMode == TimeWriteModeEnum.ChangeGpsParams)
                {
                    result = await DatetimeDeviceManager.WriteGpsData(data);
                }
                else if (WriteMode == TimeWriteModeEnum.ChangeDstParams)
                {
                    result = await DatetimeDeviceManager.WriteDstData(data);
                }
                else if (WriteMode == TimeWriteModeEnum.SyncByManual)
                {
                    result = await DatetimeDeviceManager.SyncTimeManual(data);
                }
                else
                {
                    // Covers SyncByComputer and any other mode not matched above, and takes no
                    // DTO.
                    result = await DatetimeDeviceManager.SyncTimeWithPc();
                }

                if (!result)
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                return false;
            }
        }

        #endregion /Imprement ISettingsSubView methods

        /// <summary>
        /// Sets the bound text through the dispatcher whichever thread the repeat loop calls it on;
        /// the month name follows the current culture.
        /// </summary>
        private void UpdateSysTime()
        {
            DispatcherExtension.Dispatcher.Invoke(() =>
            {
                SystemDateTime = System.DateTime.Now.ToString("dd MMMM yyyy, HH:mm:ss");
            });
        }

        #region Bindings

        private string _SystemDateTime;

        public string SystemDateTime
        {
            get => _SystemDateTime;
            set => SetProperty(ref _SystemDateTime, value);
        }

        private System.DateTime _ManualDateTime;
        public System.DateTime ManualDateTime
        {
            get => _ManualDateTime;
            set => SetProperty(ref _ManualDateTime, value);
        }

        /// <summary>
        /// Splices a time of day into the date already held: the midnight ticks of ManualDateTime's
        /// date plus value.Ticks, so setting 14:30 keeps the day and replaces only the clock part.
        /// </summary>
        public TimeSpan ManualTime
        {
            get => ManualDateTime.TimeOfDay;
            set
            {
                ManualDateTime = new System.DateTime(_ManualDateTime.Date.Ticks + value.Ticks);
                // Raised by hand because the value is stored through ManualDateTime and has no
                // field of its own.
                RaisePropertyChanged("ManualTime");
            }
        }

        private System.DateTime? _SummerTime;

        public System.DateTime? SummerTime
        {
            get => _SummerTime;
            set
            {
                SetProperty(ref _SummerTime, value);
                ValidateData();
            }
        }

        private System.DateTime? _WinterTime;

        public System.DateTime? WinterTime
        {
            get => _WinterTime;
            set
            {
                SetProperty(ref _WinterTime, value);
                ValidateData();
            }
        }

        private int? _TimeZoneOffset;

        /// <summary>
        /// Returns the stored offset only when the list holds a zone with that offset, otherwise
        /// null. The field itself is kept, so the value shows again once a matching zone is listed.
        /// </summary>
        public int? TimeZoneOffset
        {
            get
            {
                if (TimeZones == null)
                {
                    return null;
                }
                var zoneFromList = TimeZones.Any(e => e.ZoneOffset == _TimeZoneOffset);

                if (!zoneFromList)
                {
                    return null;
                }

                return _TimeZoneOffset;
            }
            set
            {
                SetProperty(ref _TimeZoneOffset, value);
                ValidateData();
            }
        }

        /// <summary>
        /// Changing the mode changes which fields ValidateData requires, hence the revalidation in
        /// the setter.
        /// </summary>
        private TimeWriteModeEnum _WriteMode;

        public TimeWriteModeEnum WriteMode
        {
            get => _WriteMode;
            set
            {
                SetProperty(ref _WriteMode, value);
                ValidateData();
            }
        }

        private bool _CorrectionByGps = false;
        public bool CorrectionByGps
        {
            get => _CorrectionByGps;
            set => SetProperty(ref _CorrectionByGps, value);
        }

        private bool _CorrectionByDst = false;
        public bool CorrectionByDst
        {
            get => _CorrectionByDst;
            set => SetProperty(ref _CorrectionByDst, value);
        }
        #endregion /Bindings

        /// <summary>
        /// Time zones are built before the device read so the TimeZoneOffset getter can match the
        /// value read. If InitRegisters fails, the view stays disabled and neither the read nor the
        /// clock loop starts.
        /// </summary>
        protected override async Task Activated()
        {
            ManualDateTime = System.DateTime.Now;

            DatetimeDeviceManager = new DatetimeDeviceManager(
                ModbusService,
                NotificationService,
                Logger,
                Device_OperationStatusChanged
            );

            InitTimeZones();

            IsEnabled = DatetimeDeviceManager.InitRegisters();

            if (!IsEnabled)
            {
                return;
            }

            await GetDataFromDevice();

            InitSystemTimeUpdateTimer();
        }

        /// <summary>
        /// Cancels the clock loop and disposes its source; the task's own continuation may also run
        /// and finds the field already null.
        /// </summary>
        protected override async Task Deactivated()
        {
            DatetimeDeviceManager?.Dispose();
            DatetimeDeviceManager = null;

            if (_systemTimeUpdateCancellationTokenSource != null && !_systemTimeUpdateCancellationTokenSource.IsCancellationRequested)
            {
                _systemTimeUpdateCancellationTokenSource.Cancel();
            }

            _systemTimeUpdateCancellationTokenSource?.Dispose();
            _systemTimeUpdateCancellationTokenSource = null;
            _systemTimeUpdateTask = null;
        }
    }

    /// <summary>
    /// Display label plus the offset in minutes that the TimeZoneOffset getter matches against.
    /// </summary>
    internal sealed class TimeZone
    {
        public string ZoneInfoText { get; }
        public int ZoneOffset { get; }

        public TimeZone(string zoneInfoText, int zoneOffset)
        {
            ZoneInfoText = zoneInfoText;
            ZoneOffset = zoneOffset;
        }
    }
}
