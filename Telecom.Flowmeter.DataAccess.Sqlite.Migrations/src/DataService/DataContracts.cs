// Data contracts of the remote data service, written from what the migrations read from them.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService
{
    /// <summary>
    /// Элемент карты регистров прошивки: группа или регистр.
    /// </summary>
    [DataContract]
    [KnownType(typeof(GroupDataContract))]
    [KnownType(typeof(RegisterDataContract))]
    public class ItemDataContract
    {
        /// <summary>
        /// Members carry no Name or Order, so DataContractSerializer uses the property name on the
        /// wire and sorts members alphabetically within each class, base members first. Renaming
        /// one stops it matching what the service sends.
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// No member is marked IsRequired, so one the service leaves out deserializes to its
        /// default: null for strings and arrays, 0 for numbers, false for flags.
        /// </summary>
        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// Группа регистров с вложенными группами и регистрами.
    /// </summary>
    [DataContract]
    public class GroupDataContract : ItemDataContract
    {
        /// <summary>
        /// Nullable, so an absent parent arrives as null instead of 0.
        /// </summary>
        [DataMember]
        public int? ParentId { get; set; }

        /// <summary>
        /// Each element may be a group or a register, written with its type name. The KnownType
        /// attributes on ItemDataContract allow both, and a further subclass would fail to
        /// serialize until it is listed there too. Groups nest through this array, so walking a map
        /// means recursing into each group's Items.
        /// </summary>
        [DataMember]
        public ItemDataContract[] Items { get; set; }
    }

    /// <summary>
    /// Регистр карты регистров прошивки; значения - строки в записи типа регистра.
    /// </summary>
    [DataContract]
    public class RegisterDataContract : ItemDataContract
    {
        /// <summary>
        /// Address and NumberOfPoints are ints with no range check in the contract; when absent
        /// they arrive as 0.
        /// </summary>
        [DataMember]
        public int Address { get; set; }

        [DataMember]
        public int NumberOfPoints { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// These values stay text, so reading them as numbers means parsing against
        /// RegisterType.Code. Each is null when the service leaves it out.
        /// </summary>
        [DataMember]
        public string DefaultValue { get; set; }

        [DataMember]
        public string MinValue { get; set; }

        [DataMember]
        public string MaxValue { get; set; }

        /// <summary>
        /// Nullable, so an absent units id arrives as null, not 0.
        /// </summary>
        [DataMember]
        public int? UnitsId { get; set; }

        /// <summary>
        /// A flag left out by the service arrives as false, so such a register has IsReadOnly,
        /// IsSystem and IsRealTime all false.
        /// </summary>
        [DataMember]
        public bool IsReadOnly { get; set; }

        [DataMember]
        public bool IsSystem { get; set; }

        [DataMember]
        public bool IsRealTime { get; set; }

        /// <summary>
        /// The enum travels by member name, not by number, so a name the client's
        /// RegisterCategoryEnum lacks makes deserialization throw.
        /// </summary>
        [DataMember]
        public RegisterCategoryEnum CategoryCode { get; set; }

        [DataMember]
        public string Code { get; set; }

        [DataMember]
        public string CodePrefix { get; set; }

        /// <summary>
        /// A nested object that is null when absent; code that parses the string values must check
        /// it first.
        /// </summary>
        [DataMember]
        public RegisterTypeDataContract RegisterType { get; set; }

        /// <summary>
        /// Null, not empty, when the service sends no permissions, as with every array here.
        /// </summary>
        [DataMember]
        public PermissionDataContract[] Permissions { get; set; }
    }

    /// <summary>
    /// Права пользователя на регистр.
    /// </summary>
    [DataContract]
    public class PermissionDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int UserId { get; set; }

        /// <summary>
        /// Read and Write are separate flags, each false when absent.
        /// </summary>
        [DataMember]
        public bool Read { get; set; }

        [DataMember]
        public bool Write { get; set; }
    }

    /// <summary>
    /// Тип значения регистра (имя типа .NET в Code).
    /// </summary>
    [DataContract]
    public class RegisterTypeDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Code { get; set; }
    }

    /// <summary>
    /// Карта регистров прибора: для каждой прошивки - корневая группа её регистров.
    /// </summary>
    [DataContract]
    public class DeviceDataContract
    {
        /// <summary>
        /// Serialized as a list of key/value pairs. FirmWareDataContract does not override Equals
        /// or GetHashCode, so keys compare by reference. Looking up with a separately built
        /// firmware object finds nothing, so the pairs must be iterated or matched on a field such
        /// as Id.
        /// </summary>
        [DataMember]
        public Dictionary<FirmWareDataContract, GroupDataContract> FirmWares { get; set; }
    }

    /// <summary>
    /// Версия программного обеспечения прибора.
    /// </summary>
    [DataContract]
    public class FirmWareDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int Version { get; set; }

        /// <summary>
        /// Unsigned, so a value above int.MaxValue, e.g. 3000000000, would turn negative if cast to
        /// int; keep it as uint or long.
        /// </summary>
        [DataMember]
        public uint RegistersMapSum { get; set; }

        /// <summary>
        /// DeviceTypes, EventMessages and EventDiagMessages each arrive as null when absent.
        /// </summary>
        [DataMember]
        public DeviceTypeDataContract[] DeviceTypes { get; set; }

        [DataMember]
        public EventMessageDataContract[] EventMessages { get; set; }

        [DataMember]
        public EventDiagMessageDataContract[] EventDiagMessages { get; set; }
    }

    /// <summary>
    /// Группа приборов.
    /// </summary>
    [DataContract]
    public class DeviceGroupDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Code { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Each text has a separate English field, and the contract does not fall back from one to
        /// the other when either is empty.
        /// </summary>
        [DataMember]
        public string NameEn { get; set; }
    }

    /// <summary>
    /// Тип прибора.
    /// </summary>
    [DataContract]
    public class DeviceTypeDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Code { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string NameEn { get; set; }

        /// <summary>
        /// A plain int, not a nested object; when absent it arrives as 0.
        /// </summary>
        [DataMember]
        public int DeviceGroupId { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string DescriptionEn { get; set; }

        [DataMember]
        public int Priority { get; set; }
    }

    /// <summary>
    /// Источник события.
    /// </summary>
    [DataContract]
    public class EventSourceDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string DescriptionEn { get; set; }
    }

    /// <summary>
    /// Важность события.
    /// </summary>
    [DataContract]
    public class EventSeverityDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string DescriptionEn { get; set; }
    }

    /// <summary>
    /// Направление события.
    /// </summary>
    [DataContract]
    public class EventDirectionDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string DescriptionEn { get; set; }
    }

    /// <summary>
    /// Группа диагностики событий.
    /// </summary>
    [DataContract]
    public class EventDiagGroupDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string DescriptionEn { get; set; }
    }

    /// <summary>
    /// Сообщение журнала событий прошивки.
    /// </summary>
    [DataContract]
    public class EventMessageDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int FirmWareId { get; set; }

        /// <summary>
        /// Code is an int here, unlike the string Code of the register type, units and device
        /// contracts.
        /// </summary>
        [DataMember]
        public int Code { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string DescriptionEn { get; set; }
    }

    /// <summary>
    /// Сообщение диагностики событий прошивки.
    /// </summary>
    [DataContract]
    public class EventDiagMessageDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int FirmWareId { get; set; }

        [DataMember]
        public int EventDiagGroupId { get; set; }

        /// <summary>
        /// Not nullable, so a message sent without a severity arrives with 0 here.
        /// </summary>
        [DataMember]
        public int EventSeverityId { get; set; }

        /// <summary>
        /// An int with no range check in the contract.
        /// </summary>
        [DataMember]
        public int BitPosition { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string DescriptionEn { get; set; }

        /// <summary>
        /// Null when the service sends no permissions for the message.
        /// </summary>
        [DataMember]
        public EventDiagPermissionDataContract[] EventDiagPermissions { get; set; }
    }

    /// <summary>
    /// Видимость сообщения диагностики для пользователя.
    /// </summary>
    [DataContract]
    public class EventDiagPermissionDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int UserId { get; set; }

        [DataMember]
        public int EventDiagMessageId { get; set; }

        /// <summary>
        /// Arrives as false when absent.
        /// </summary>
        [DataMember]
        public bool Visibility { get; set; }
    }

    /// <summary>
    /// Положение бита статуса события.
    /// </summary>
    [DataContract]
    public class EventStatusLayoutDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int BitPosition { get; set; }

        [DataMember]
        public int EventMessageId { get; set; }

        [DataMember]
        public int EventSeverityId { get; set; }
    }

    /// <summary>
    /// Пользователь приложения.
    /// </summary>
    [DataContract]
    public class UserDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string NameEn { get; set; }

        [DataMember]
        public string Login { get; set; }

        [DataMember]
        public int CodeOnDevice { get; set; }

        /// <summary>
        /// A data member named Order. It holds data only and does not change the wire order of
        /// members, which only DataMemberAttribute.Order would.
        /// </summary>
        [DataMember]
        public int Order { get; set; }

        /// <summary>
        /// Only a flag travels, with no password or hash.
        /// </summary>
        [DataMember]
        public bool HasPassword { get; set; }

        /// <summary>
        /// Null, not empty, when absent.
        /// </summary>
        [DataMember]
        public int[] DeviceTypeIds { get; set; }
    }

    /// <summary>
    /// Единица измерения (величина).
    /// </summary>
    [DataContract]
    public class UnitsDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Code { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string NameEn { get; set; }
    }

    /// <summary>
    /// Значение единицы измерения.
    /// </summary>
    [DataContract]
    public class UnitsValueDataContract
    {
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Not nullable here, unlike RegisterDataContract.UnitsId, so an absent id arrives as 0.
        /// </summary>
        [DataMember]
        public int UnitsId { get; set; }

        [DataMember]
        public string Code { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string NameEn { get; set; }

        [DataMember]
        public string Caption { get; set; }

        [DataMember]
        public string CaptionEn { get; set; }

        /// <summary>
        /// Nullable, so an absent Formula arrives as null, distinct from a sent 0.
        /// </summary>
        [DataMember]
        public double? Formula { get; set; }
    }

    /// <summary>
    /// Единица измерения по умолчанию для прошивки.
    /// </summary>
    [DataContract]
    public class UnitsDefaultDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int FirmWareId { get; set; }

        [DataMember]
        public int UnitsId { get; set; }

        [DataMember]
        public int UnitsValueId { get; set; }
    }

    /// <summary>
    /// Актуальная база данных SQLite на сервисе.
    /// </summary>
    [DataContract]
    public class SqliteDataBaseDataContract
    {
        /// <summary>
        /// Null when the service sends no version.
        /// </summary>
        [DataMember]
        public VersionDataContract DataBaseVersion { get; set; }
    }

    /// <summary>
    /// Версия: хеш и дата создания.
    /// </summary>
    [DataContract]
    public class VersionDataContract
    {
        /// <summary>
        /// A Guid, so two versions compare by value with ==.
        /// </summary>
        [DataMember]
        public Guid Hash { get; set; }

        /// <summary>
        /// DataContractSerializer keeps the DateTime's Kind in its text form, so a UTC time stays
        /// UTC after the round trip.
        /// </summary>
        [DataMember]
        public DateTime Created { get; set; }
    }

    /// <summary>
    /// Категория (сервис категорий).
    /// </summary>
    [DataContract]
    public class CategoryDataContract
    {
    }

    /// <summary>
    /// Диапазон категории прошивки (сервис диапазонов категорий).
    /// </summary>
    [DataContract]
    public class CategoryRangeDataContract
    {
    }

    /// <summary>
    /// Определение прошивки (сервис определений).
    /// </summary>
    [DataContract]
    public class DefineDataContract
    {
    }

    /// <summary>
    /// Подчинённое устройство (сервис экспорта).
    /// </summary>
    [DataContract]
    public class SlaveDataContract
    {
    }
}
