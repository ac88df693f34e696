/*
 * Represents one event log entry from a device, identified by device, memory position and date.
 * Each of the four event lookups (direction, message, severity, source) is held three ways: a raw
 * ushort code, a lookup Id and a loaded model, and none of these updates the others. Setting
 * DisplayMode pushes the new mode into all four loaded lookup models, so those must be assigned
 * first.
 */
using System;
using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.AlgorithmHistoryData;
using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    public class LogEventModel : IndexedHistoryEntryValueObject
    {
        /// <summary>
        /// Leaves every lookup reference null, so EventDirection, EventSource, EventSeverity and
        /// EventMessage must be filled in before DisplayMode is changed.
        /// </summary>
        public LogEventModel()
        {
            
        }

        #region Свойства класса

        System.DateTimeOffset _EntryDate;
        int _DeviceId;
        int _EventDirectionId;
        int _EventMessageId;
        int _EventSeverityId;
        int _EventSourceId;
        DeviceModel _Device;
        EventDirectionModel _EventDirection;
        EventMessageModel _EventMessage;
        EventSeverityModel _EventSeverity;
        EventSourceModel _EventSource;
        EventDisplayModeEnum _DisplayMode;

        #endregion

        #region Переопределяем метод проверки на равенство

        /// <summary>
        /// Equality uses the lookup Ids only, not the raw codes or the display state, so changing
        /// DisplayMode leaves equality untouched.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return DeviceId;
            yield return EntryMemoryIndex;
            yield return EntryRelativeNum;
            yield return EntryDate;
            yield return EventSeverityId;
            yield return EventMessageId;
            yield return EventSourceId;
            yield return EventDirectionId;            
        }
        #endregion

        /// <summary>
        /// Prints only DeviceId, EntryDate and EntryMemoryIndex, so entries that differ in
        /// EntryRelativeNum or in their lookups print alike.
        /// </summary>
        public override string ToString()
        {
            return string.Format("LogEventEntry, DeviceId: {0}, EntryDate: {1}, EntryMemoryIndex: {2}", DeviceId, EntryDate, EntryMemoryIndex);
        }

        public System.DateTimeOffset EntryDate
        {
            get { return _EntryDate; }
            set { SetProperty(ref _EntryDate, value, nameof(EntryDate)); }
        }
        public int DeviceId
        {
            get { return _DeviceId; }
            set { SetProperty(ref _DeviceId, value, nameof(DeviceId)); }
        }
        public DeviceModel Device
        {
            get { return _Device; }
            set { SetProperty(ref _Device, value, nameof(Device)); }
        }
        /// <summary>
        /// Raw codes are plain auto-properties. They raise no notification, are not equality
        /// components, and are not turned into the matching Id or model here.
        /// </summary>
        public ushort SeverityCode { get; set; }
        public ushort MessageCode { get; set; }
        public ushort SourceCode { get; set; }
        public ushort DirectionCode { get; set; }

        public int EventDirectionId {
            get { return _EventDirectionId; }
            set { SetProperty(ref _EventDirectionId, value, nameof(EventDirectionId)); }
        }
        public EventDirectionModel EventDirection {
            get { return _EventDirection; }
            set { SetProperty(ref _EventDirection, value, nameof(EventDirection)); }
        }

        public int EventMessageId {
            get { return _EventMessageId; }
            set { SetProperty(ref _EventMessageId, value, nameof(EventMessageId)); }
        }
        public EventMessageModel EventMessage {
            get { return _EventMessage; }
            set { SetProperty(ref _EventMessage, value, nameof(EventMessage)); }
        }

        public int EventSeverityId {
            get { return _EventSeverityId; }
            set { SetProperty(ref _EventSeverityId, value, nameof(EventSeverityId)); }
        }
        public EventSeverityModel EventSeverity {
            get { return _EventSeverity; }
            set { SetProperty(ref _EventSeverity, value, nameof(EventSeverity)); }
        }

        public int EventSourceId {
            get { return _EventSourceId; }
            set { SetProperty(ref _EventSourceId, value, nameof(EventSourceId)); }
        }

        public EventSourceModel EventSource {
            get { return _EventSource; }
            set { SetProperty(ref _EventSource, value, nameof(EventSource)); }
        }

        /// <summary>
        /// The push to the lookups happens only when SetProperty returns true, so an assignment it
        /// reports as no change skips the push. If any of the four lookups is null, this throws
        /// NullReferenceException. Because they are updated in order, a null EventSource leaves
        /// EventDirection already on the new mode and the other three on the old one. Lookups
        /// assigned after the last change keep their own DisplayMode until the mode changes again.
        /// </summary>
        public EventDisplayModeEnum DisplayMode {
            get { return _DisplayMode; }
            set {
                if (SetProperty(ref _DisplayMode, value, nameof(DisplayMode)))
                {
                    EventDirection.DisplayMode = DisplayMode;
                    EventSource.DisplayMode = DisplayMode;
                    EventSeverity.DisplayMode = DisplayMode;
                    EventMessage.DisplayMode = DisplayMode;
                }
            }
        }
    }
}
