/*
 * Generic view-model that reads a device archive of records of type T over Modbus, displays them
 * and exports them to an Excel workbook. The base class never assigns _archivesServices, so a
 * derived class must set it to a reader and subscribe RecordArchiveReceivedEvent to that reader's
 * RecordArchiveReceived event. The reader then pushes the current record count, recording mode and
 * CRC flag into the bound properties. ReadExecute replaces RecordArchive with records read under a
 * cancellable busy indicator, and ExportExecute writes them to a file the user picks. Setting
 * CountRecord runs overflow checks that show a warning and a full-archive notice at most once each
 * in overwrite mode.
 */
#region Usings

using Microsoft.Win32;
using Prism.Commands;
using Prism.Modularity;
using Prism.Unity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Common.ViewModels;
using Telecom.Flowmeter.Design.BitStatus.Enums;
using Telecom.Flowmeter.Design.BitStatus.Models;
using Telecom.Flowmeter.Design.BusyIndicators;
using Telecom.Flowmeter.Design.Controls.Dialog;
using Telecom.Flowmeter.Design.Enums;
using Telecom.Flowmeter.Modules.Archives.Context;
using Telecom.Flowmeter.Modules.Archives.Enum;
using Telecom.Flowmeter.Modules.Archives.Models;
using Telecom.Flowmeter.Modules.Archives.Properties;
using Telecom.Flowmeter.Modules.Archives.Reader;
using Telecom.Flowmeter.Modules.Archives.Reader.Impl;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Unity;

#endregion

namespace Telecom.Flowmeter.Modules.Archives.ViewModels
{
    internal class BaseViewModel<T> : UnloadableViewModel where T : class
    {
        #region Fields

        /// <summary>
        /// Margin below the reader's maximum at which CheckTriggersMessage warns: with a maximum of
        /// 1000, the warning fires once the count reaches 990.
        /// </summary>
        protected const int CountRecordBeforeWarring = 10;

        private DisplayMode _displayMode;

        private List<BitFlag> _bitFlagCollection;
        private BusyIndicatorProgress _busyIndicator;
        private ArchiveType _archiveType;

        private DelegateCommand _ExportCommand;
        private DelegateCommand _ReadCommand;
        private ObservableCollection<T> _recordArchive;

        /// <summary>
        /// Reader behind every archive operation here (auto-update, reading, overflow limits);
        /// derived constructors assign it before anything else uses it.
        /// </summary>
        protected BaseArchiveReader<T> _archivesServices;
        private RecordingMode _recordingType;
        private ushort _countRecord;
        /// <summary>
        /// While true, pushes from the reader update CountRecord, RecordingType and IsCrcError; the
        /// value is also passed to the Excel builder.
        /// </summary>
        public bool IsOldArchive;
        private int _countRecordWarring;
        private int _countRecordMaximum;

        private bool _isAutoUpdate;
        private bool _isCrcError;
        /// <summary>
        /// One-shot latches for the overflow notifications; nothing in this class resets them, so
        /// each notice appears at most once per view-model instance.
        /// </summary>
        private bool _isTriggerMessageWaring;
        private bool _isTriggerMessageOverflow;
        private string _serial;
        private string _deviceName;

        #endregion

        #region ctor

        /// <summary>
        /// Serial number and device name are read from Modbus registers once, here, so every export
        /// from this instance carries the values current at construction; the serial is converted
        /// as a ulong and then to text.
        /// </summary>
        public BaseViewModel(IUnityContainer container, ArchiveType archiveType) : base(container, Resources.TitleModule)
        {
            ArchiveType = archiveType;
            ReadCommand = new DelegateCommand(ReadExecute);
            // Export is enabled only while RecordArchive holds records; derived constructors
            // create the collection, and ReadExecute calls RaiseCanExecuteChanged after each read
            // so the button state is re-queried.
            ExportCommand = new DelegateCommand(ExportExecute,
                () => RecordArchive.Count > 0);
            IsOldArchive = true;

            var modbus = CommonServiceLocator.ServiceLocator.Current.GetInstance<IModbus>();

            _serial = ModbusConverter.Convert1(modbus.GetRegisterByCode(BusinessAccess.Enums.RegisterCodeEnum.SerialNumber).Value, typeof(ulong)).ToString();
            _deviceName = (string)ModbusConverter.Convert1(modbus.GetRegisterByCode(BusinessAccess.Enums.RegisterCodeEnum.DeviceName).Value, typeof(string));
        }

        #endregion

        #region Public properties

        public virtual DisplayMode DisplayMode
        {
            get { return _displayMode; }
            set
            {
                // Only an actual change is pushed to the flags, and BitFlagCollection must already
                // have been built by LoadEventStatusArchive.
                if (!SetProperty(ref _displayMode, value))
                    return;

                BitFlagCollection.SetDisplayMode(value);
            }
        }

        public List<BitFlag> BitFlagCollection
        {
            get { return _bitFlagCollection; }
            set => SetProperty(ref _bitFlagCollection, value);
        }

        public bool IsAutoUpdate
        {
            get => _isAutoUpdate;
            // The reader flag and the on/off notification are applied on every assignment, even
            // when the value is unchanged; the backing field is stored last.
            set
            {
                _archivesServices.IsAutoUpdate = value;
                ShowNotificationAutoUpdate(value);

                SetProperty(ref _isAutoUpdate, value);
            }
        }

        public int CountRecordWarring
        {
            get => _countRecordWarring;
            set => SetProperty(ref _countRecordWarring, value);
        }

        public int CountRecordMaximum
        {
            get => _countRecordMaximum;
            set
            {
                SetProperty(ref _countRecordMaximum, value);
            }
        }

        public bool IsCrcError
        {
            get => _isCrcError;
            set => SetProperty(ref _isCrcError, value);
        }

        public RecordingMode RecordingType
        {
            get => _recordingType;
            set => SetProperty(ref _recordingType, value);
        }

        public ushort CountRecord
        {
            get => _countRecord;
            set
            {
                // Overflow checks run against the incoming value before it is stored.
                CheckTriggersMessage(value);
                SetProperty(ref _countRecord, value);
            }
        }

        public ObservableCollection<T> RecordArchive
        {
            get => _recordArchive;
            set => SetProperty(ref _recordArchive, value);
        }

        public ArchiveType ArchiveType
        {
            get => _archiveType;
            set => SetProperty(ref _archiveType, value);
        }

        public DelegateCommand ExportCommand
        {
            get => _ExportCommand;
            protected set => SetProperty(ref _ExportCommand, value);
        }
        public DelegateCommand ReadCommand
        {
            get => _ReadCommand;
            protected set => SetProperty(ref _ReadCommand, value);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// The tuple carries the record count, recording mode and CRC error flag; a null payload
        /// means the reader's update failed and only a warning is shown. Assigning CountRecord runs
        /// the overflow checks.
        /// </summary>
        protected void RecordArchiveReceivedEvent(object sender, Tuple<ushort, RecordingMode, bool> e)
        {
            if (e==null)
            {
                NotificationService.ShowWarning(Resources.FailedUpdate,true);
                return;
            }
            if (IsOldArchive)
            {
                CountRecord = e.Item1;
                RecordingType = e.Item2;
                IsCrcError = e.Item3;
            }
        }
        #endregion

        #region Helper

        /// <summary>
        /// Builds one flag per event-status layout of the connected device's firmware for each of
        /// the two groups ("all" and "only detected"), so the list is twice the number of layouts
        /// long. Each mask is 1 shifted by the layout's bit position: bit 3 gives mask 8.
        /// </summary>
        protected virtual void LoadEventStatusArchive()
        {
            var bitGroupCollection = new List<BitGroup>
            {
                new BitGroup {GroupName = Resources.GroupAll},
                new OnlyDetectedBitGroup {GroupName = Resources.GroupOnlyDetected}
            };

            var bitFlagCollection = new List<BitFlag>();
            var eventsStatus = SqliteAccessService.EventStatusLayouts.GetByFirmWareId(ModbusService.ConnectedDevice.Device.FirmWareId).ToList();

            foreach (BitGroup bitGroup in bitGroupCollection)
                foreach (var eventStatusLayout in eventsStatus)
                {
                    bitFlagCollection.Add(new BitFlag(eventStatusLayout.EventMessage.Description,
                        1UL << eventStatusLayout.BitPosition,
                        eventStatusLayout.EventMessage.Name,
                        bitGroup, (EventTypeEnum)eventStatusLayout.EventSeverity.Id));
                }

            BitFlagCollection = bitFlagCollection;
        }
        private void ShowNotificationAutoUpdate(bool status) => 
            NotificationService.ShowInfo(status?Resources.AutoupdateOn: Resources.AutoupdateOff, true);
        protected async void ReadExecute()
        {
            try
            {
                var cancellationTokenSource = new CancellationTokenSource();
                // A zero count in overwrite mode is rejected by throwing; the catch below shows it
                // as an error before any reading starts.
                if (CountRecord==0 && RecordingType==RecordingMode.Overwrite)
                {
                    throw new ArgumentNullException();
                }
                // Progress runs from 1 to CountRecordMaximum. The cancel callback captures this
                // call's own token source, so cancelling affects only the current read.
                _busyIndicator = BusyIndicatorService.Show(new BusyIndicatorProgress(1, (ushort)CountRecordMaximum) { ShowProgress=true, CanCancel=true,Title = Resources.ReadingRecords, CancelCallback=()=>{ cancellationTokenSource.Cancel(); }});


                // Progress<int> is created on the calling thread, so percentage reports are posted
                // back through the synchronization context captured at construction.
                var recordsArchive = await _archivesServices.ReadRecordArchiveAsync(
                    new Progress<int>(percents => { _busyIndicator.Value = percents; }),cancellationTokenSource.Token);
                // Records are replaced only after the read returns; if it throws, the previously
                // shown records stay.
                RecordArchive.Clear();
                RecordArchive.AddRange(recordsArchive);
                NotificationService.ShowSuccess(Resources.ReadingSucces, true);
            }
            catch (Exception e)
            {
                Logger.Error(e.Message);
                NotificationService.ShowError(e.Message, true);
            }
            finally
            {
                // Runs on success and on failure alike, so the indicator always closes and
                // Export's enabled state follows the new record count.
                BusyIndicatorService?.Hide();
                ExportCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// A cancelled dialog does nothing. On confirm, the report is built on a thread-pool task
        /// from an array snapshot of RecordArchive; the stream is closed on that task, and IsBusy
        /// is cleared in finally.
        /// </summary>
        protected async void ExportExecute()
        {
            Stream stream = null;
            try
            {
                SaveFileDialog dialog = new SaveFileDialog { Filter = "excel files|*.xlsx", FileName = GetFileName() };
                bool? result = dialog.ShowDialog();
                if (result.HasValue && result.Value)
                {
                    IsBusy = true;

                    stream = dialog.OpenFile();
                    await Task.Run(() =>
                    {
                        var builder =new BuilderExcel<T>(ArchiveType,IsOldArchive,_serial,_deviceName);
                        builder.CreateReport(stream, RecordArchive.ToArray(), Resources.ArchiveLog);
                        stream?.Close();
                        stream?.Dispose();
                        NotificationService.ShowSuccess(Resources.SavedSuccessfully, true);
                    });
                }
            }
            catch (Exception ex)
            {
                NotificationService.ShowError(ex, true);
                Logger.Error(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Pattern is device type name, a suffix per archive type and the local time as
        /// dd-MM-yyyy_HHmmss; a Day archive gives "&lt;device&gt;_d_&lt;timestamp&gt;". Any other
        /// type falls back to an "Archive_" prefix.
        /// </summary>
        private string GetFileName()
        {
            string deviceName = ModbusService.ConnectedDevice.Device.DeviceType.Name;
            if (ArchiveType == ArchiveType.Minute)
                return string.Format($"{deviceName}_m_{DateTime.Now.ToString("dd-MM-yyyy_HHmmss")}");
            if (ArchiveType == ArchiveType.Day)
                return string.Format($"{deviceName}_d_{DateTime.Now.ToString("dd-MM-yyyy_HHmmss")}");
            if (ArchiveType == ArchiveType.Custom)
                return string.Format($"{deviceName}_cus_{DateTime.Now.ToString("dd-MM-yyyy_HHmmss")}");
            if (ArchiveType == ArchiveType.Hour)
                return string.Format($"{deviceName}_h_{DateTime.Now.ToString("dd-MM-yyyy_HHmmss")}");
            if (ArchiveType == ArchiveType.Month)
                return string.Format($"{deviceName}_mon_{DateTime.Now.ToString("dd-MM-yyyy_HHmmss")}");
            if (ArchiveType == ArchiveType.Shift)
                return string.Format($"{deviceName}_s_{DateTime.Now.ToString("dd-MM-yyyy_HHmmss")}");
            if (ArchiveType == ArchiveType.TwoHour)
                return string.Format($"{deviceName}_th_{DateTime.Now.ToString("dd-MM-yyyy_HHmmss")}");
            return string.Format($"Archive_{DateTime.Now.ToString("dd-MM-yyyy_HHmmss")}");
        }

        /// <summary>
        /// Acts only in overwrite mode. With a maximum of 500, a count of 490 shows the warning and
        /// 500 shows the full notice. Reaching 500 directly shows only the full notice, because
        /// that branch also latches the warning flag.
        /// </summary>
        private void CheckTriggersMessage(ushort countRecord)
        {
            if (RecordingType != RecordingMode.Overwrite)
                return;

            if (countRecord>=_archivesServices.CountRecordMaximum && !_isTriggerMessageOverflow)
            {
                _isTriggerMessageOverflow = true;
                _isTriggerMessageWaring = true;
                NotificationService.ShowError(Resources.NotificationArchiveIsFull, true);
                return;
            }
            if (countRecord >= _archivesServices.CountRecordMaximum - CountRecordBeforeWarring &&
                !_isTriggerMessageWaring)
            {
                _isTriggerMessageWaring = true;
                NotificationService.ShowWarning(Resources.NotificationArchiveIsOverflow, true);
            }
        }


        #endregion
    }
}
