/*
 * A view model that shows the records of a liquid ultrasonic flowmeter archive and decodes each
 * record's status bits into a list of named event rows. The constructor wraps a
 * LiquidUltraSonicReader in an archive service and subscribes to its record event. It then starts
 * a background task that reads the archive limits, CRC flag and recording mode, and decides
 * whether the archive uses the new or the old layout. Last, it builds the StateUzs rows. Selecting
 * a record pushes its Status into every row, and changing DisplayMode pushes the mode into every
 * row. Dispose unsubscribes from the service and then releases it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Design.BitStatus.Enums;
using Telecom.Flowmeter.Design.Enums;
using Telecom.Flowmeter.Modules.Archives.Context;
using Telecom.Flowmeter.Modules.Archives.Enum;
using Telecom.Flowmeter.Modules.Archives.Models;
using Telecom.Flowmeter.Modules.Archives.Properties;
using Telecom.Flowmeter.Modules.Archives.Reader.Impl;
using Telecom.Flowmeter.Services.Notification;
using Unity;

namespace Telecom.Flowmeter.Modules.Archives.ViewModels
{
    internal class LiquidUltraSonicViewModel : BaseViewModel<UzsArchiveRecordDto>
    {
        /// <summary>
        /// Layout flag: 1 means the bit rows come from the firmware's database layouts, 0 means the
        /// fixed bit table is used. The constructor sets it to 1, and it becomes 0 only when
        /// initialisation finds a new archive.
        /// </summary>
        private int _isOldtemplateArchive;
        List<StateUzs> _stateUzs;
        private DisplayMode _displayMode;
        private UzsArchiveRecordDto _currentRow;

        public UzsArchiveRecordDto SelectRecordArchive
        {
            get => _currentRow;
            // The rows are updated before the new record is stored. A null record passes status 0,
            // which clears every row. While the background initialisation has not yet built
            // StateUzs, a selection stores the record without decoding any bits.
            set
            {
                if (StateUzs != null)
                {
                    SetBitStatus(StateUzs, value?.Status ?? 0);
                }
                SetProperty(ref _currentRow, value);
            }
        }

        public int IsOldtemplateArchive
        {
            get => _isOldtemplateArchive;
            set { SetProperty(ref _isOldtemplateArchive, value); }
        }
        
        public List<StateUzs> StateUzs
        {
            get => _stateUzs;
            set => SetProperty(ref _stateUzs, value);
        }
        
        public override DisplayMode DisplayMode
        {
            get => _displayMode;
            set
            {
                // When SetProperty reports no change, the loop over the rows is skipped, so
                // re-applying the same mode costs nothing.
                if (!SetProperty(ref _displayMode, value))
                {
                    return;
                }

                if (StateUzs != null)
                {
                    SetDisplayMode(StateUzs, value);
                }
            }
        }

        /// <summary>
        /// _archivesServices must be assigned before SetStartValueProperty runs, because the
        /// background task reads it at once.
        /// </summary>
        public LiquidUltraSonicViewModel(IUnityContainer container, ArchiveType archiveType) : base(container, archiveType)
        {
            _archivesServices = new ArchiveService<UzsArchiveRecordDto>
                (new LiquidUltraSonicReader(ModbusService, archiveType)).ContextStrategy;
            _archivesServices.RecordArchiveReceived += RecordArchiveReceivedEvent;
            // This writes the field directly, so no change notification is raised for the starting
            // value.
            _isOldtemplateArchive = 1;
            SetStartValueProperty();
        }
        
        ~LiquidUltraSonicViewModel()
        {
        }

        public override void Dispose()
        {
            // The handler is detached before the service is disposed, so no record event can
            // arrive during or after teardown.
            _archivesServices.RecordArchiveReceived -= RecordArchiveReceivedEvent;
            _archivesServices.Dispose();
            base.Dispose();
        }

        private void SetStartValueProperty()
        {
            // The collection is replaced on the calling thread before the background work starts,
            // so bindings see an empty list at once.
            RecordArchive = new System.Collections.ObjectModel.ObservableCollection<UzsArchiveRecordDto>();
            // The rest runs on a thread-pool thread, so the property setters below are called off
            // the constructor's thread. Only the two exception types caught here are turned into
            // error messages for the user.
            Task.Run(async () =>
            {
                try
                {
                    _archivesServices.CheckRegisterForNull();
                    CountRecordMaximum = _archivesServices.CountRecordMaximum;
                    // The warning threshold is ten records below the maximum. For example, a
                    // maximum of 1000 gives a warning at 990.
                    CountRecordWarring = CountRecordMaximum - 10;
                    IsCrcError = await _archivesServices.GetStatusBitCrcErrorAsync();
                    RecordingType = await _archivesServices.GetTypeRecordingModeAsync();

                    // A true result means a new-format archive. The record count comes from
                    // GetCurrentRecord, the flag switches to the fixed bit table, and the CRC and
                    // old-archive indicators are cleared.
                    var isNewArchive = await _archivesServices.InitVariablesForArchive();
                    if (isNewArchive)
                    {
                        CountRecord = _archivesServices.GetCurrentRecord();
                        IsOldtemplateArchive = 0;
                        IsCrcError = false;
                        IsOldArchive = false;
                    }
                    else
                    {
                        // For an older archive, the device supplies the current index, and
                        // SetOldArchive may set the layout flag for the time-based and Custom
                        // types.
                        CountRecord = await _archivesServices.GetCurrentIndexArchiveAsync();
                        SetOldArchive();
                    }

                    // This must run after the branch above, because the rows it builds depend on
                    // IsOldtemplateArchive.
                    LoadEventStatusArchive();
                }
                catch (InvalidOperationException ex)
                {
                    Logger.Error(ex);
                    NotificationService.ShowError(Resources.ErrorInit, true);
                }
                catch (ArgumentNullException ex)
                {
                    Logger.Error(ex);
                    // ParamName is placed in the message so the user sees which register is
                    // missing from the database.
                    NotificationService.ShowError(string.Format(Resources.NoRegisterDatabase, ex.ParamName), true);
                }
            });
        }

        protected override void LoadEventStatusArchive()
        {
            // Every bit definition below is added once for each of these two groups, so the
            // resulting list holds two rows per bit.
            var bitGroup = new List<Design.BitStatus.Models.BitGroup>
            {
                new Design.BitStatus.Models.BitGroup
                {
                    GroupName = Resources.GroupAll
                },
                new Design.BitStatus.Models.OnlyDetectedBitGroup()
                {
                    GroupName = Resources.GroupOnlyDetected
                }
            };


            var collection = new List<StateUzs>();
            // The database layouts are chosen by the firmware id of the connected device.
            var eventStatusLayouts =  SqliteAccessService.EventStatusLayouts.GetByFirmWareId(ModbusService.ConnectedDevice.Device
                    .FirmWareId)
                    .ToList();
             // With the old layout, each database entry becomes one row per group. Both its mask
             // and its value are 1 shifted by BitPosition. For example, BitPosition 5 gives 0x20.
             // The severity is EventSeverity.Id cast to EventTypeEnum.
             if (IsOldtemplateArchive > 0)
             {
                 foreach (var item in bitGroup)
                 {
                     foreach (var ev in eventStatusLayouts)
                     {
                             collection.Add(new StateUzs(ev.EventMessage.Description, 1UL << ev.BitPosition,
                             1UL << ev.BitPosition, ev.EventMessage.Name, item,
                                 (EventTypeEnum) ev.EventSeverity.Id));
                     }

                 }
             }
             else
             {
                 // A new Consist archive reports only a CRC error, carried on bit 16 (0x10000).
                 if (ArchiveType == ArchiveType.Consist)
                 {
                     foreach (var item in bitGroup)
                     {
                         collection.Add(new StateUzs(Resources.ErrorCRC, 0x10000,
                             0x10000, Resources.ErrorCRC, item,
                             EventTypeEnum.Alarm));
                     }
                 }
                 else
                 {
                     // Other new archives use single-bit flags 0x1 to 0x1000, where the mask and
                     // the value are equal. The multi-bit fields that follow work differently.
                     foreach (var item in bitGroup)
                     {
                         collection.Add(new StateUzs(Resources.ErrorReadBaseHeader, 0x1ul,
                             0x1ul, Resources.ErrorReadBaseHeader, item,
                             EventTypeEnum.Alarm));
                         collection.Add(new StateUzs(Resources.ErrorReadReserveHeader, 0x2ul,
                             0x2ul, Resources.ErrorReadReserveHeader, item,
                             EventTypeEnum.Alarm));
                         collection.Add(new StateUzs(Resources.ResetBaseHeader, 0x4ul,
                             0x4ul, Resources.ResetBaseHeader, item,
                             EventTypeEnum.Info));
                         collection.Add(new StateUzs(Resources.ResetReserveHeader, 0x8ul,
                             0x8ul, Resources.ResetReserveHeader, item,
                             EventTypeEnum.Info));
                         collection.Add(new StateUzs(Resources.ClockUpdate, 0x10ul,
                             0x10ul, Resources.ClockUpdate, item,
                             EventTypeEnum.Info));
                         collection.Add(new StateUzs(Resources.FirmwareUpdate, 0x20ul,
                             0x20ul, Resources.FirmwareUpdate, item,
                             EventTypeEnum.Info));
                         collection.Add(new StateUzs(Resources.ErrorRecPreviousEvent, 0x40ul,
                             0x40ul, Resources.ErrorRecPreviousEvent, item,
                             EventTypeEnum.Alarm));
                         collection.Add(new StateUzs(Resources.ArchiveOverflow, 0x80ul,
                             0x80ul, Resources.ArchiveOverflow, item,
                             EventTypeEnum.Info));
                         collection.Add(new StateUzs(Resources.ResetCountVolumeFlow, 0x100ul,
                             0x100ul, Resources.ResetCountVolumeFlow, item,
                             EventTypeEnum.Info));
                         collection.Add(new StateUzs(Resources.ResetCountVolumeFlowSC, 0x200ul,
                             0x200ul, Resources.ResetCountVolumeFlowSC, item,
                             EventTypeEnum.Info));
                         collection.Add(new StateUzs(Resources.ResetCountMassFlow, 0x400ul,
                             0x400ul, Resources.ResetCountMassFlow, item,
                             EventTypeEnum.Info));
                         collection.Add(new StateUzs(Resources.ErrorCRCCounters, 0x800ul,
                             0x800u, Resources.ErrorCRCCounters, item,
                             EventTypeEnum.Alarm));
                         collection.Add(new StateUzs(Resources.TransCounterError, 0x1000,
                             0x1000, Resources.TransCounterError, item,
                             EventTypeEnum.Info));
                         // These three rows share the mask 0x300000, which covers bits 20 and 21.
                         // They differ only in the second value: 0x100000, 0x200000 or 0x300000,
                         // one for each non-zero state of that two-bit field.
                         collection.Add(new StateUzs(Resources.MaintenanceMode, 0x300000UL,
                             0x100000UL, Resources.MaintenanceMode, item,
                             EventTypeEnum.Info));
                         collection.Add(new StateUzs(Resources.CalibrationMode, 0x300000UL,
                             0x200000UL, Resources.CalibrationMode, item,
                             EventTypeEnum.Info));
                         collection.Add(new StateUzs(Resources.EmulationMode, 0x300000UL,
                             0x300000UL, Resources.EmulationMode, item,
                             EventTypeEnum.Info));
                         // These three rows share the mask 0xC00000, which covers bits 22 and 23.
                         // The values 0x400000, 0x800000 and 0xC00000 pick one of three access
                         // levels.
                         collection.Add(new StateUzs(Resources.AuthorizedOperator, 0xC00000UL,
                             0x400000UL, Resources.AuthorizedOperator, item,
                             EventTypeEnum.Info));
                         collection.Add(new StateUzs(Resources.Service, 0xC00000UL,
                             0x800000UL, Resources.Service, item,
                             EventTypeEnum.Info));
                         collection.Add(new StateUzs(Resources.Developer, 0xC00000UL,
                             0xC00000UL, Resources.Developer, item,
                             EventTypeEnum.Info));


                     }
                 }
             }
            // The list is published only once it is complete. Until then, SelectRecordArchive and
            // DisplayMode see null and skip their row updates.
            StateUzs = collection;
        }

        /// <summary>
        /// Sets the same display mode on every row. It is called only after StateUzs exists.
        /// </summary>
        private void SetDisplayMode(IEnumerable<StateUzs> container, DisplayMode displayMode)
        {

            foreach (var item in container)
            {
                item.DisplayMode = displayMode;
            }
        }

        /// <summary>
        /// Hands the whole status word to every row, and each row decodes its own bits through
        /// SetBitByValue.
        /// </summary>
        private void SetBitStatus(IEnumerable<StateUzs> container, ulong value)
        {

            foreach (var item in container)
            {
                item.SetBitByValue(value);
            }
        }

        /// <summary>
        /// Day, Hour, Minute, Month and Custom archives are given the old layout flag. Any other
        /// archive type leaves the flag as it was.
        /// </summary>
        private void SetOldArchive()
        {
            if (ArchiveType == ArchiveType.Day || ArchiveType == ArchiveType.Hour || ArchiveType == ArchiveType.Minute ||
                ArchiveType == ArchiveType.Month)
            {
                    IsOldtemplateArchive = 1;
            }
            if (ArchiveType == ArchiveType.Custom)
            {
                IsOldtemplateArchive = 1;
            }

        }
    }
}
