/*
 * Bindable record of a device data task: the device it targets, its status, result and launch
 * type, its timing, and the registers, path numbers and frame count it works with. Each reference
 * is held twice, as an id and as a loaded model, and the setters never sync the two, so code that
 * changes one must set the other itself. Every setter goes through SetProperty, which raises
 * PropertyChanged only when the new value differs.
 */
using System;
using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    /// <summary>
    /// Задание записи/чтения данных прибора.
    /// </summary>
    public class DeviceDataWritingTaskModel : BaseModel
    {
        private int _DeviceId;
        public int DeviceId
        {
            get { return _DeviceId; }
            set { SetProperty(ref _DeviceId, value); }
        }

        private DeviceModel _Device;
        public DeviceModel Device
        {
            get { return _Device; }
            set { SetProperty(ref _Device, value); }
        }

        private string _Name;
        public string Name
        {
            get { return _Name; }
            set { SetProperty(ref _Name, value); }
        }

        private string _Description;
        public string Description
        {
            get { return _Description; }
            set { SetProperty(ref _Description, value); }
        }

        private int _StatusId;
        public int StatusId
        {
            get { return _StatusId; }
            set { SetProperty(ref _StatusId, value); }
        }

        private DeviceDataWritingStatusModel _Status;
        public DeviceDataWritingStatusModel Status
        {
            get { return _Status; }
            set { SetProperty(ref _Status, value); }
        }

        /// <summary>
        /// Created and the other time fields use DateTimeOffset, so the offset is stored together
        /// with the instant.
        /// </summary>
        private DateTimeOffset _Created;
        public DateTimeOffset Created
        {
            get { return _Created; }
            set { SetProperty(ref _Created, value); }
        }

        /// <summary>
        /// Nullable, unlike StatusId and LaunchTypeId, so a task can exist without any result
        /// record.
        /// </summary>
        private int? _ResultId;
        public int? ResultId
        {
            get { return _ResultId; }
            set { SetProperty(ref _ResultId, value); }
        }

        private DeviceDataWritingResultModel _Result;
        public DeviceDataWritingResultModel Result
        {
            get { return _Result; }
            set { SetProperty(ref _Result, value); }
        }

        private int _LaunchTypeId;
        public int LaunchTypeId
        {
            get { return _LaunchTypeId; }
            set { SetProperty(ref _LaunchTypeId, value); }
        }

        private DeviceDataWritingLaunchTypeModel _LaunchType;
        public DeviceDataWritingLaunchTypeModel LaunchType
        {
            get { return _LaunchType; }
            set { SetProperty(ref _LaunchType, value); }
        }

        private int _Interval;
        public int Interval
        {
            get { return _Interval; }
            set { SetProperty(ref _Interval, value); }
        }

        /// <summary>
        /// BeginTime, EndTime and Duration are all nullable and independent of each other, and
        /// nothing here derives Duration from the two times.
        /// </summary>
        private DateTimeOffset? _BeginTime;
        public DateTimeOffset? BeginTime
        {
            get { return _BeginTime; }
            set { SetProperty(ref _BeginTime, value); }
        }

        private DateTimeOffset? _EndTime;
        public DateTimeOffset? EndTime
        {
            get { return _EndTime; }
            set { SetProperty(ref _EndTime, value); }
        }

        private TimeSpan? _Duration;
        public TimeSpan? Duration
        {
            get { return _Duration; }
            set { SetProperty(ref _Duration, value); }
        }

        /// <summary>
        /// SetProperty compares arrays by reference, so changing elements in place raises no
        /// PropertyChanged. Assign a new array to notify bindings.
        /// </summary>
        private ushort[] _Registers;
        public ushort[] Registers
        {
            get { return _Registers; }
            set { SetProperty(ref _Registers, value); }
        }

        /// <summary>
        /// The same rule as Registers applies: only a new array instance raises a notification.
        /// </summary>
        private int[] _PathNumbers;
        public int[] PathNumbers
        {
            get { return _PathNumbers; }
            set { SetProperty(ref _PathNumbers, value); }
        }

        private int _FrameCount;
        public int FrameCount
        {
            get { return _FrameCount; }
            set { SetProperty(ref _FrameCount, value); }
        }

    }
}
