/*
 * Represents one register-change log entry: the device, the memory position, the date, the raw
 * register address and user, and the old and new bytes. The register profile and the user are each
 * held as an Id and as a model, set independently of RawAddress and RawUser. Equality uses the raw
 * values and folds each byte array into a single number.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.AlgorithmHistoryData;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    public class LogRegisterModel : IndexedHistoryEntryValueObject
    {
        #region Поля

        System.DateTimeOffset _EntryDate;
        int _DeviceId;
        int _RegisterProfileId;
        int _UserId;
        DeviceModel _Device;
        RegisterProfileModel _RegisterProfile;
        UserModel _User;
        byte[] _OldValue;
        byte[] _NewValue;

        #endregion

        #region Переопределяем метод проверки на равенство

        /// <summary>
        /// Each array is folded from seed 1 as current * 23 + byte hash, and a byte's hash is its
        /// own value. So bytes {2, 3} give 1*23+2 = 25, then 25*23+3 = 578. Long arrays overflow
        /// int, which wraps unless arithmetic is checked. Different contents can fold to the same
        /// number. A null OldValue or NewValue makes Aggregate throw ArgumentNullException, so both
        /// must be set before records are compared.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return DeviceId;
            yield return EntryMemoryIndex;
            yield return EntryRelativeNum;
            yield return EntryDate;
            yield return RawAddress;
            yield return RawUser;
            yield return OldValue.Aggregate(1, (current, obj) => current * 23 + obj.GetHashCode());
            yield return NewValue.Aggregate(1, (current, obj) => current * 23 + obj.GetHashCode());
        }
        #endregion

        public LogRegisterModel() { }

        public override string ToString()
        {
            return string.Format("LogRegisterEntry, DeviceId: {0}, EntryDate: {1}, EntryMemoryIndex: {2}", DeviceId, EntryDate, EntryMemoryIndex);
        }

        #region Свойства

        /// <summary>
        /// Raw values as read, kept as plain auto-properties with no change notification; equality
        /// uses these rather than RegisterProfileId and UserId.
        /// </summary>
        public ushort RawAddress { get; set; }
        public ushort RawUser { get; set; }

        public System.DateTimeOffset EntryDate {
            get { return _EntryDate; }
            set { SetProperty(ref _EntryDate, value, nameof(EntryDate)); }
        }
        public int DeviceId {
            get { return _DeviceId; }
            set { SetProperty(ref _DeviceId, value, nameof(DeviceId)); }
        }
        public DeviceModel Device {
            get { return _Device; }
            set { SetProperty(ref _Device, value, nameof(Device)); }
        }
        public int RegisterProfileId {
            get { return _RegisterProfileId; }
            set { SetProperty(ref _RegisterProfileId, value, nameof(RegisterProfileId)); }
        }
        public RegisterProfileModel RegisterProfile {
            get { return _RegisterProfile; }
            set { SetProperty(ref _RegisterProfile, value, nameof(RegisterProfile)); }
        }
        public virtual byte[] OldValue {
            get { return _OldValue; }
            set { SetProperty(ref _OldValue, value, nameof(OldValue)); }
        }
        public virtual byte[] NewValue {
            get { return _NewValue; }
            set { SetProperty(ref _NewValue, value, nameof(NewValue)); }
        }
        public int UserId {
            get { return _UserId; }
            set { SetProperty(ref _UserId, value, nameof(UserId)); }
        }
        public UserModel User {
            get { return _User; }
            set { SetProperty(ref _User, value, nameof(User)); }
        }
        #endregion
    }
}
