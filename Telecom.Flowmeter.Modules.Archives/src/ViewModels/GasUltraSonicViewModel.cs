/*
 * Shows one archive of a gas ultrasonic meter: it builds an archive service over a reader bound to
 * the Modbus connection, subscribes to the records it receives and loads the archive state on a
 * background task. That load reads the record capacity, the CRC flag and the recording mode, then
 * sets IsOldtemplateArchive. IsOldtemplateArchive then decides which status-bit descriptors
 * LoadEventStatusArchive builds. Selecting a record pushes its Status word into every descriptor,
 * and a DisplayMode change is copied to each of them. Dispose removes the record handler before it
 * disposes the service.
 */
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Telecom.Flowmeter.Design.BitStatus.Enums;
using Telecom.Flowmeter.Design.BitStatus.Models;
using Telecom.Flowmeter.Design.Enums;
using Telecom.Flowmeter.Modules.Archives.Context;
using Telecom.Flowmeter.Modules.Archives.Enum;
using Telecom.Flowmeter.Modules.Archives.Exceptions;
using Telecom.Flowmeter.Modules.Archives.Models;
using Telecom.Flowmeter.Modules.Archives.Properties;
using Telecom.Flowmeter.Modules.Archives.Reader.Impl;
using Unity;

namespace Telecom.Flowmeter.Modules.Archives.ViewModels
{
    internal class GasUltraSonicViewModel : BaseViewModel<GasUltraSonicRecordDto>
    {
        public GasUltraSonicViewModel(IUnityContainer container, ArchiveType archiveType) : base(container, archiveType)
        {
            // Only the service's ContextStrategy is kept; the ArchiveService wrapper itself is not
            // stored.
            _archivesServices = new ArchiveService<GasUltraSonicRecordDto>(
                new GasUltraSonicReader(ModbusService, archiveType)).ContextStrategy;

            // Dispose removes this same handler, so the two must stay paired.
            _archivesServices.RecordArchiveReceived += RecordArchiveReceivedEvent;

            // Called last so that _archivesServices is already assigned when the background task
            // starts using it.
            SetStartValueProperty();
        }

        public override void Dispose()
        {
            base.Dispose();
            // The handler is detached before the service is disposed, which mirrors the
            // subscription made in the constructor.
            _archivesServices.RecordArchiveReceived -= RecordArchiveReceivedEvent;
            _archivesServices.Dispose();
        }

        private void SetStartValueProperty()
        {
            // The collection is created synchronously, so bindings see an empty collection while
            // the background load runs.
            RecordArchive = new ObservableCollection<GasUltraSonicRecordDto>();

            // The device reads run off the calling thread. Only InvalidOperationException and
            // ArgumentNullException are caught, logged and shown to the user.
            Task.Run(async () =>
            {
                try
                {
                    _archivesServices.CheckRegisterForNull();
                    CountRecordMaximum = _archivesServices.CountRecordMaximum;
                    // The warning threshold sits ten records below capacity; for example, a
                    // maximum of 1000 gives 990.
                    CountRecordWarring = CountRecordMaximum - 10;

                    IsCrcError = await _archivesServices.GetStatusBitCrcErrorAsync();
                    RecordingType = await _archivesServices.GetTypeRecordingModeAsync();

                    // When this returns true, the archive uses the current layout: the count comes
                    // from GetCurrentRecord and the template code is 0. The CRC flag read just
                    // above is also cleared. Otherwise the index is read from the device and the
                    // template code is set from the archive type.
                    if (await _archivesServices.InitVariablesForArchive())
                    {
                        CountRecord = _archivesServices.GetCurrentRecord();
                        IsOldtemplateArchive = 0;
                        IsCrcError = false;
                        IsOldArchive = false;
                    }
                    else
                    {
                        CountRecord = await _archivesServices.GetCurrentIndexArchiveAsync();
                        SetOldArchive();
                    }

                    // Must run after the branch above, because it reads IsOldtemplateArchive to
                    // choose the layout.
                    LoadEventStatusArchive();

                    AggregateInterval = await _archivesServices.GetIntervalRecordCustomArchiveAsync();
                }
                catch (InvalidOperationException exception)
                {
                    Logger.Error(exception);
                    NotificationService.ShowError(Resources.ErrorInit, true);
                }
                catch (ArgumentNullException exception)
                {
                    Logger.Error(exception);
                    // ParamName goes into the message so the user sees which register is missing
                    // from the database.
                    NotificationService.ShowError(string.Format(Resources.NoRegisterDatabase, exception.ParamName), true);
                }
            });
        }

        /// <summary>
        /// Maps the archive type to a template code: Minute and Hour give 1, Day and Month give 2,
        /// Custom gives 3. Any other type, such as Consist, leaves the current value unchanged, and
        /// the field starts at 0.
        /// </summary>
        private void SetOldArchive()
        {
            if (ArchiveType == ArchiveType.Minute || ArchiveType == ArchiveType.Hour)
            {
                IsOldtemplateArchive = 1;
            }

            if (ArchiveType == ArchiveType.Day || ArchiveType == ArchiveType.Month)
            {
                IsOldtemplateArchive = 2;
            }

            if (ArchiveType == ArchiveType.Custom)
            {
                IsOldtemplateArchive = 3;
            }
        }

        #region StateUzs

        /// <summary>
        /// Holds two descriptors per status bit, one for each bit group built in
        /// LoadEventStatusArchive.
        /// </summary>
        private List<StateUzs> _stateUzs;

        public GasUltraSonicRecordDto SelectRecordArchive
        {
            get => _currentRow;
            set
            {
                // The descriptors are updated before the selected row changes, and clearing the
                // selection applies a zero status word.
                SetBitStatus(StateUzs, value?.Status ?? 0x00);
                SetProperty(ref _currentRow, value);
            }
        }

        public List<StateUzs> StateUzs
        {
            get => _stateUzs;
            set => SetProperty(ref _stateUzs, value);
        }

        public string AggregateInterval
        {
            get => _aggregateInterval;
            set => SetProperty(ref _aggregateInterval, value);
        }

        public int IsOldtemplateArchive
        {
            get => _isOldtemplateArchive;
            set => SetProperty(ref _isOldtemplateArchive, value);
        }

        /// <summary>
        /// Every descriptor receives the same raw status word; each descriptor checks it against
        /// its own mask inside SetBitByValue.
        /// </summary>
        private void SetBitStatus(IEnumerable<StateUzs> container, ulong value)
        {
            foreach (var item in container)
            {
                item.SetBitByValue(value);
            }
        }


        private void SetDisplayMode(IEnumerable<StateUzs> container, DisplayMode displayMode)
        {
            foreach (var item in container)
            {
                item.DisplayMode = displayMode;
            }
        }
        private string _aggregateInterval;
        private int _isOldtemplateArchive;
        private DisplayMode _displayMode;
        /// <summary>
        /// SetProperty returns false for an unchanged value, so the descriptors are left alone in
        /// that case. The null check covers the time before LoadEventStatusArchive has assigned
        /// StateUzs.
        /// </summary>
        public override DisplayMode DisplayMode
        {
            get => _displayMode;
            set
            {
                if (!SetProperty(ref _displayMode, value))
                    return;
                if (StateUzs != null)
                    SetDisplayMode(StateUzs, value);
            }
        }

        private GasUltraSonicRecordDto _currentRow;

        protected override void LoadEventStatusArchive()
        {
            // Every descriptor below is added once per group, so the list holds one copy under the
            // all-events group and one under the detected-only group.
            var bitGroups = new List<BitGroup>
            {
                new BitGroup() {GroupName = Resources.GroupAll},
                new OnlyDetectedBitGroup() {GroupName = Resources.GroupOnlyDetected}
            };
            var stateUzs = new List<StateUzs>();

            // The layouts for the connected device's firmware come from the SQLite database. The
            // query always runs, but only the old-template branch uses its result.
            var eventStatusLayoutModels = SqliteAccessService.EventStatusLayouts
                .GetByFirmWareId(ModbusService.ConnectedDevice.Device.FirmWareId).ToList();

            // In the old template each layout bit gives a descriptor whose mask and value are both
            // 1ul shifted by its position. For example, position 3 gives 8, and the 64-bit shift
            // allows positions up to 63.
            if (IsOldtemplateArchive > 0)
            {
                foreach (var group in bitGroups)
                {
                    foreach (var eventStatusLayout in eventStatusLayoutModels)
                    {
                        stateUzs.Add(new StateUzs(eventStatusLayout.EventMessage.Description,
                            1ul << eventStatusLayout.BitPosition,
                            1ul << eventStatusLayout.BitPosition,
                            eventStatusLayout.EventMessage.Name,
                            group,
                            (EventTypeEnum)eventStatusLayout.EventSeverity.Id));
                    }
                }

                StateUzs = stateUzs;
                return;
            }


            // The Consist archive has a single flag at bit 16 (65536).
            if (ArchiveType == ArchiveType.Consist)
            {
                foreach (var group in bitGroups)
                {
                    stateUzs.Add(new StateUzs(Resources.ErrorCRC, 1 << 16, 1 << 16, Resources.ErrorCRC, group, EventTypeEnum.Attention));
                }

                StateUzs = stateUzs;
                return;
            }

            // This is the current fixed layout. Bits 0 to 12 are single flags whose mask equals
            // their value.
            foreach (var group in bitGroups)
            {
                stateUzs.Add(new StateUzs(Resources.ErrorReadBaseHeader, 1 << 0, 1 << 0, Resources.ErrorReadBaseHeader_, group, EventTypeEnum.Attention)); //Основной заголовок отсутствует (не корректный)
                stateUzs.Add(new StateUzs(Resources.ErrorReadReserveHeader, 1 << 1, 1 << 1, Resources.ErrorReadReserveHeader_, group, EventTypeEnum.Attention)); //Резервный заголовок отсутствует (не корректный)
                stateUzs.Add(new StateUzs(Resources.ResetBaseHeader, 1 << 2, 1 << 2, Resources.ResetBaseHeader, group, EventTypeEnum.Fail)); //Сброс основного заголовка (по команде)
                stateUzs.Add(new StateUzs(Resources.ResetReserveHeader, 1 << 3, 1 << 3, Resources.ResetReserveHeader, group, EventTypeEnum.Fail)); //Сброс резервного заголовка (по команде)
                stateUzs.Add(new StateUzs(Resources.ClockUpdate, 1 << 4, 1 << 4, Resources.ClockUpdate, group, EventTypeEnum.Fail)); //Обновление часов реального времени
                stateUzs.Add(new StateUzs(Resources.FirmwareUpdate, 1 << 5, 1 << 5, Resources.FirmwareUpdate, group, EventTypeEnum.Fail)); //Обновление прошивки
                stateUzs.Add(new StateUzs(Resources.ErrorRecPreviousEvent, 1 << 6, 1 << 6, Resources.ErrorRecPreviousEvent, group, EventTypeEnum.Attention)); //Ошибка записи предыдущего события
                stateUzs.Add(new StateUzs(Resources.ArchiveOverflow, 1 << 7, 1 << 7, Resources.ArchiveOverflow, group, EventTypeEnum.Fail)); //Переполнение архива

                stateUzs.Add(new StateUzs(Resources.ResetCountVolumeFlow, 1 << 8, 1 << 8, Resources.ResetCountVolumeFlow, group, EventTypeEnum.Fail)); //Сброс счетчика объема
                stateUzs.Add(new StateUzs(Resources.ResetCountVolumeFlowSC, 1 << 9, 1 << 9, Resources.ResetCountVolumeFlowSC, group, EventTypeEnum.Fail)); //Сброс счетчика объема при ст.у.
                stateUzs.Add(new StateUzs(Resources.ResetCountMassFlow, 1 << 10, 1 << 10, Resources.ResetCountMassFlow, group, EventTypeEnum.Fail)); //Сброс счетчика массы
                stateUzs.Add(new StateUzs(Resources.ErrorCRCCounters, 1 << 11, 1 << 11, Resources.ErrorCRCCounters, group, EventTypeEnum.Attention)); //Ошибка CRC при записи накопленного объема
                stateUzs.Add(new StateUzs(Resources.TransCounterError, 1 << 12, 1 << 12, Resources.TransCounterError, group, EventTypeEnum.Fail)); //Изменение передаточного отношения счетчика

                // The three descriptors from here share the two-bit mask 0x300000. Their values
                // 0x100000, 0x200000 and 0x300000 pick out the mode codes 01, 10 and 11 within
                // that field.
                stateUzs.Add(new StateUzs(Resources.MaintenanceMode, (1 << 20) + (1 << 21), 1 << 20, Resources.MaintenanceMode, group, EventTypeEnum.Fail)); //Режим настройки
                stateUzs.Add(new StateUzs(Resources.CalibrationMode, (1 << 20) + (1 << 21), 1 << 21, Resources.CalibrationMode, group, EventTypeEnum.Fail)); //Режим калибровки
                stateUzs.Add(new StateUzs(Resources.EmulationMode, (1 << 20) + (1 << 21), (1 << 20) | (1 << 21), Resources.EmulationMode, group, EventTypeEnum.Fail)); //Режим эмуляции
                // This works the same way on bits 22 and 23: the mask is 0xC00000, and the values
                // 0x400000, 0x800000 and 0xC00000 select the three access levels.
                stateUzs.Add(new StateUzs(Resources.AuthorizedOperator, (1 << 22) + (1 << 23), 1 << 22, Resources.AuthorizedOperator, group, EventTypeEnum.Fail)); //Режим авторизованного оператора 
                stateUzs.Add(new StateUzs(Resources.Service, (1 << 22) + (1 << 23), 1 << 23, Resources.Service, group, EventTypeEnum.Fail)); //Режим сервиса
                stateUzs.Add(new StateUzs(Resources.Developer, (1 << 22) + (1 << 23), (1 << 22) | (1 << 23), Resources.Developer, group, EventTypeEnum.Fail)); //Режим разработчика
            };

            // The property is assigned only after the list is complete, so its change notification
            // publishes a fully built list.
            StateUzs = stateUzs;
        }

        #endregion
    }
}
