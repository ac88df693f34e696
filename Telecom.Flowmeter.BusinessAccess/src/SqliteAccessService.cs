/*
 * Translates between SQLite entity classes and application models through one AutoMapper
 * configuration, and hands out manager objects that all share a private child Unity container. The
 * constructor creates that child container, registers the mapper in it, resolves the mapper and
 * the logger, and then closes every open session through ManagerSessions, all before any property
 * can be read. Each manager property builds a fresh manager around the same container, so the
 * managers reach shared services through the container rather than through this class. Text
 * columns that exist in two languages are chosen by the current UI culture each time a map runs.
 * Some byte columns become arrays through BinaryFormatter or become archive objects through
 * converter classes. Disposing the service disposes the child container.
 */
using AutoMapper;
using System;
using System.Linq;
using Telecom.Flowmeter.BusinessAccess.Converters;
using Telecom.Flowmeter.BusinessAccess.Managers;
using Telecom.Flowmeter.BusinessAccess.Tools;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Unity;
using Telecom.Flowmeter.BusinessAccess.Models;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using System.Linq.Expressions;
using System.Globalization;
using NLog;

namespace Telecom.Flowmeter.BusinessAccess
{
    /// <summary>
    /// Сервис доступа к содержимому файла SQLite.
    /// </summary>
    public sealed class SqliteAccessService : ISqliteAccessService, IDisposable
    {
        /// <summary>
        /// Логгер
        /// </summary>
        private ILogger _logger;

        /// <summary>
        /// Объект инкапсулирующий в себе методы
        /// по конвертации моделей приложения 
        /// и сущностей БД.
        /// </summary>
        private IMapper _mapper;

        /// <summary>
        /// Инициализирует новый экземпляр класса
        /// <see cref="SqliteAccessService"/>.
        /// </summary>
        /// <param name="container">
        /// Контейнер с зарегистрированными зависимостями.
        /// </param>
        public SqliteAccessService(IUnityContainer container)
        {
            // Инициализируем контейнер зависимостями
            _container = container.CreateChildContainer();

            // The whole map set is built once per service instance here, and every later call to
            // Mapper reuses this single IMapper.
            var mapper = this.CreateMapperConfiguration();
            // The local is typed IMapper, so RegisterInstance infers IMapper as the registration
            // type, and any resolve of IMapper from this container returns this same instance.
            // Registering it in the child container leaves the parent's registrations unchanged.
            _container.RegisterInstance(mapper);
            // Returns the instance registered on the line above, so _mapper and the container hold
            // the same mapper.
            _mapper = _container.Resolve<IMapper>();
            // ILogger is not registered in this constructor, so it has to come from the parent,
            // which a Unity child container falls back to. If the parent has no ILogger
            // registration, resolving the interface throws and construction fails.
            _logger = _container.Resolve<ILogger>();

            // Закрываем все сессии в файле на тот случай,
            // если предыдущая сессия завершилась с ошибкой.
            var managerSession = new ManagerSessions(_container);
            // This step runs after the mapper registration, so the container handed to
            // ManagerSessions already holds IMapper. The ManagerSessions instance is used for this
            // one call and then dropped.
            managerSession.CloseAllSession();
        }

        /// <summary>
        /// Each CreateMap adds one direction only, and a pair works both ways only when a reverse
        /// CreateMap or ReverseMap exists. Models such as UnitsValueModel, ArchiveTypeModel,
        /// EventDiagGroupModel and DeviceDataWritingResultModel can therefore be read from entities
        /// but have no map back to one.
        /// </summary>
        private IMapper CreateMapperConfiguration() => new MapperConfiguration(cfg =>
        {
            // Ввод вывод даты и времени производится через Local, преобразования используются для сохранения в БД и чтения из БД
            cfg.CreateMap<DateTime, DateTimeOffset>().ConvertUsing<UtcToLocalConverter>();
            // These two type-level converters apply wherever a DateTime member is paired with a
            // DateTimeOffset member in the maps below, so those members need no per-member rule. A
            // DateTime paired with a DateTime is not routed through them.
            cfg.CreateMap<DateTimeOffset, DateTime>().ConvertUsing<LocalToUtcConverter>();

            #region ConfigurationSet

            // ReverseMap builds the model-to-entity direction from the same name matching, with no
            // custom member rules on either side.
            cfg.CreateMap<ConfigurationSetEntity, ConfigurationSetModel>()
                .ReverseMap();
            #endregion

            #region DevelopmentConnection

            // Parity, Protocol and StopBits are named explicitly from their same-named source
            // members. The reverse map below has no such rules and relies on name matching alone.
            cfg.CreateMap<DevelopmentConnectionEntity, DevelopmentConnectionModel>()
                .ForMember(dst => dst.Parity, opt => opt.MapFrom(src => src.Parity))
                .ForMember(dst => dst.Protocol, opt => opt.MapFrom(src => src.Protocol))
                .ForMember(dst => dst.StopBits, opt => opt.MapFrom(src => src.StopBits));

            cfg.CreateMap<DevelopmentConnectionModel, DevelopmentConnectionEntity>();
            #endregion

            #region RegisterCategory

            // Code is taken from the entity's Id. The reverse map below has no rule from Code back
            // to Id, so writing a model back fills Id only if name matching finds it.
            cfg.CreateMap<RegisterCategoryEntity, RegisterCategoryModel>()
                .ForMember(r => r.Code, opt => opt.MapFrom(r => r.Id));

            cfg.CreateMap<RegisterCategoryModel, RegisterCategoryEntity>();
            #endregion

            #region DeviceGroup

            // Name comes from GetValueByLocal, and the overload is picked at compile time by the
            // static type of src. Each overload passes a NameEn/Name or DescriptionEn/Description
            // pair to CompareLocal. CompareLocal reads the Russian column when CurrentUICulture's
            // two-letter language is "ru" and the English column otherwise. The culture is read
            // each time the map runs, not when this configuration is built.
            cfg.CreateMap<DeviceGroupEntity, DeviceGroupModel>()
                .ForMember(dst => dst.Name, opt => opt.MapFrom(src => GetValueByLocal(src)))
                .ForMember(dst => dst.Code, opt => opt.MapFrom(src => src.Id));

            // NameEn is ignored, so mapping a model onto an existing entity leaves that column
            // untouched, and mapping onto a new entity leaves it unset. Name receives whatever
            // text the model holds.
            cfg.CreateMap<DeviceGroupModel, DeviceGroupEntity>()
                .ForMember(dst => dst.NameEn, opt => opt.Ignore());
            #endregion

            #region DeviceType

            // Description and Name both come from the DescriptionEn/Description pair, because the
            // DeviceTypeEntity overload of GetValueByLocal passes those columns rather than
            // NameEn/Name. Example: under UI culture ru-RU both members get Description, while
            // under en-US or de-DE both get DescriptionEn, since any language other than ru
            // selects the English column.
            cfg.CreateMap<DeviceTypeEntity, DeviceTypeModel>()
                .ForMember(dst => dst.Code, opt => opt.MapFrom(src => src.Id))
                .ForMember(dst => dst.Description, opt => opt.MapFrom(src => CompareLocal(() => src.DescriptionEn, () => src.Description)))
                .ForMember(dst => dst.Name, opt => opt.MapFrom(src => GetValueByLocal(src)));

            // This reverse map has no Code-to-Id rule.
            cfg.CreateMap<DeviceTypeModel, DeviceTypeEntity>();
            #endregion

            #region ChartsScaleSetting

            // ChartType is named explicitly in both directions, so any type difference between the
            // two sides goes through AutoMapper's own conversion.
            cfg.CreateMap<ChartsScaleSettingEntity, ChartsScaleSettingModel>()
                .ForMember(dst => dst.ChartType, opt => opt.MapFrom(src => src.ChartType));
            cfg.CreateMap<ChartsScaleSettingModel, ChartsScaleSettingEntity>()
                .ForMember(dst => dst.ChartType, opt => opt.MapFrom(src => src.ChartType));
            #endregion

            #region Permission
            // Converts one application model into another by name matching, with no entity
            // involved.
            cfg.CreateMap<PermissionProfileModel, PermissionModel>();
            // Profiles are read-only here: there is no map from PermissionProfileModel back to its
            // entity.
            cfg.CreateMap<PermissionProfileEntity, PermissionProfileModel>();
            cfg.CreateMap<PermissionEntity, PermissionModel>();
            cfg.CreateMap<PermissionModel, PermissionEntity>();
            #endregion

            #region Units

            // Code is parsed from the stored string with Enum.Parse. That call accepts a member
            // name or a numeric string and throws when the text matches neither or is null, so one
            // unknown code in the row makes the whole map call fail.
            cfg.CreateMap<UnitsEntity, UnitsModel>()
                .ForMember(dst => dst.Name, opt => opt.MapFrom(src => GetValueByLocal(src)))
                .ForMember(dst => dst.Code, opt => opt.MapFrom(src => Enum.Parse(typeof(UnitsEnum), src.Code)));

            // ToString writes the enum member's name, which Enum.Parse in the read map accepts, so
            // the two directions round-trip. A value with no named member is written as its
            // number, and Parse accepts that as well.
            cfg.CreateMap<UnitsModel, UnitsEntity>()
               .ForMember(dst => dst.NameEn, opt => opt.Ignore())
               .ForMember(dst => dst.Code, opt => opt.MapFrom(src => src.Code.ToString()));

            // Calls CompareLocal directly rather than the UnitsValueEntity overload of
            // GetValueByLocal, but the column choice follows the same rule. Example: with
            // CurrentUICulture ru-RU, Caption gets Caption and Name gets Name; with en-GB they get
            // CaptionEn and NameEn.
            cfg.CreateMap<UnitsValueEntity, UnitsValueModel>()
                .ForMember(dst => dst.Caption, opt => opt.MapFrom(src => CompareLocal(() => src.CaptionEn, () => src.Caption)))
                .ForMember(dst => dst.Name, opt => opt.MapFrom(src => CompareLocal(() => src.NameEn, () => src.Name)));

            cfg.CreateMap<UnitsDefaultEntity, UnitsDefaultModel>();

            cfg.CreateMap<UnitsDefaultModel, UnitsDefaultEntity>();

            // The stored Mode number is cast straight to UnitsModeEnum. A cast does not check that
            // the number is a defined member, so an unknown value passes through as an unnamed
            // enum value instead of failing.
            cfg.CreateMap<UnitsModeEntity, UnitsModeModel>()
            .ForMember(dst => dst.Mode, opt => opt.MapFrom(src => (UnitsModeEnum)src.Mode));

            cfg.CreateMap<RegisterTypeModel, RegisterTypeEntity>();

            cfg.CreateMap<RegisterTypeEntity, RegisterTypeModel>();
            #endregion
            #region RegisterProfile
            // Builds a register model from a profile model by name matching, without going through
            // an entity.
            cfg.CreateMap<RegisterProfileModel, RegisterModel>();
            #endregion

            #region DataBaseVersion

            // Hash is built with a Guid constructor, which throws when the stored value has the
            // wrong form or is null. A malformed hash therefore fails the map instead of producing
            // an empty Guid.
            cfg.CreateMap<DataBaseVersionEntity, DataBaseVersionModel>()
                .ForMember(dst => dst.Hash, opt => opt.MapFrom(src => new Guid(src.Hash)));
            #endregion

            #region Device
            cfg.CreateMap<DeviceEntity, DeviceModel>();

            cfg.CreateMap<DeviceModel, DeviceEntity>();
            #endregion

            #region RegisterCode

            // Code comes from Id, as for the other lookup tables in this configuration.
            cfg.CreateMap<RegisterCodeEntity, RegisterCodeModel>()
                .ForMember(dst => dst.Code, opt => opt.MapFrom(src => src.Id));

            cfg.CreateMap<RegisterCodeModel, RegisterCodeEntity>();
            #endregion

            #region User

            // Name is chosen from NameEn or Name by the UI culture. The reverse map below ignores
            // NameEn.
            cfg.CreateMap<UserEntity, UserModel>()
                .ForMember(dst => dst.Name, opt => opt.MapFrom(src => GetValueByLocal(src)));

            cfg.CreateMap<UserModel, UserEntity>()
                .ForMember(dst => dst.NameEn, opt => opt.Ignore());
            #endregion

            #region Session

            // ConnectionMode is named explicitly from its same-named member, so any type
            // difference between the two sides goes through AutoMapper's own conversion.
            cfg.CreateMap<SessionEntity, SessionModel>()
                .ForMember(dst => dst.ConnectionMode, opt => opt.MapFrom(src => src.ConnectionMode));
            cfg.CreateMap<SessionModel, SessionEntity>();
            #endregion

            #region SessionDetail

            // EventType is named explicitly from its same-named member, as ConnectionMode is in
            // the session map.
            cfg.CreateMap<SessionDetailEntity, SessionDetailModel>()
                .ForMember(dst => dst.EventType, opt => opt.MapFrom(src => src.EventType));
            cfg.CreateMap<SessionDetailModel, SessionDetailEntity>();
            #endregion

            #region Group
            // Plain name matching in both directions.
            cfg.CreateMap<GroupEntity, GroupModel>();
            cfg.CreateMap<GroupModel, GroupEntity>();
            #endregion

            #region Archives

            #region OccurType
            // Archive types are read-only here, with Name chosen from NameEn or Name by the UI
            // culture.
            cfg.CreateMap<ArchiveTypeEntity, ArchiveTypeModel>()
                .ForMember(dst => dst.Name, opt => opt.MapFrom(src => GetValueByLocal(src)));
            #endregion

            #region Metadata

            // RENTERA100
            cfg.CreateMap<byte[], ArchiveObjectRENTERA100>()
                .ConvertUsing<ArchiveRENTERA100BytesToObjectConverter>();
            // Archive objects and raw bytes convert through dedicated converter classes. Because
            // these are registered as type converters, any byte[] member paired with an
            // ArchiveObjectRENTERA100 member in any map uses them.
            cfg.CreateMap<ArchiveObjectRENTERA100, byte[]>()
                .ConvertUsing<ArchiveRENTERA100ObjectToBytesConverter>();

            // UZS
            cfg.CreateMap<byte[], ArchiveObjectUZS>()
                .ConvertUsing<ArchiveUZSBytesToObjectConverter>();
            // Same arrangement for ArchiveObjectUZS: a byte[] paired with that type in any map
            // goes through these converters.
            cfg.CreateMap<ArchiveObjectUZS, byte[]>()
               .ConvertUsing<ArchiveUZSObjectToBytesConverter>();

            #endregion

            #region LogArchives RENTERA100

            // One LogArchiveEntity type maps both to and from each log archive model. Which model
            // comes out depends only on the destination type the caller asks for.
            cfg.CreateMap<LogArchiveEntity, LogArchiveRENTERA100Model>()
                .ReverseMap();

            #endregion

            #region LogArchives UZS

            // The second model over the same entity, again built from name matching in both
            // directions.
            cfg.CreateMap<LogArchiveEntity, LogArchiveUZSModel>()
                .ReverseMap();
            #endregion
            #endregion

            #region LogEvents

            #region EventDiagGroup

            // The event lookup tables from here on are read-only and fill Description from
            // DescriptionEn or Description according to the UI culture.
            cfg.CreateMap<EventDiagGroupEntity, EventDiagGroupModel>()
                .ForMember(dst => dst.Description, opt => opt.MapFrom(src => GetValueByLocal(src)));
            #endregion
            #region EventDiagMessage

            cfg.CreateMap<EventDiagMessageEntity, EventDiagMessageModel>()
                .ForMember(dst => dst.Description, opt => opt.MapFrom(src => GetValueByLocal(src)));
            #endregion

            #region EventStatusLayout

            // Read-only, by name matching.
            cfg.CreateMap<EventStatusLayoutEntity, EventStatusLayoutModel>();
            #endregion

            #region EventDiagPermission

            // Read-only, by name matching.
            cfg.CreateMap<EventDiagPermissionEntity, EventDiagPermissionModel>();
            #endregion

            #region EventSource

            cfg.CreateMap<EventSourceEntity, EventSourceModel>()
                .ForMember(dst => dst.Description, opt => opt.MapFrom(src => GetValueByLocal(src)));
            #endregion

            #region EventSeverity

            cfg.CreateMap<EventSeverityEntity, EventSeverityModel>()
                .ForMember(dst => dst.Description, opt => opt.MapFrom(src => GetValueByLocal(src)));
            #endregion

            #region EventMessage

            cfg.CreateMap<EventMessageEntity, EventMessageModel>()
                .ForMember(dst => dst.Description, opt => opt.MapFrom(src => GetValueByLocal(src)));
            #endregion

            #region EventDirectionEntity

            cfg.CreateMap<EventDirectionEntity, EventDirectionModel>()
                .ForMember(dst => dst.Description, opt => opt.MapFrom(src => GetValueByLocal(src)));
            #endregion

            #region LogEvent

            // Writing a log event back uses name matching only; none of the code members read by
            // the map below has a reverse rule.
            cfg.CreateMap<LogEventModel, LogEventEntity>();

            // DisplayMode is ignored, so mapping never fills it. The four code members are read
            // through related entities rather than the row's own columns, so they carry values
            // only when EventMessage, EventSeverity, EventSource and EventDirection are present on
            // the entity.
            cfg.CreateMap<LogEventEntity, LogEventModel>()
                .ForMember(dst => dst.DisplayMode, opt => opt.Ignore())
                .ForMember(dst => dst.MessageCode, opt => opt.MapFrom(src => src.EventMessage.Code))
                .ForMember(dst => dst.SeverityCode, opt => opt.MapFrom(src => src.EventSeverity.Id))
                .ForMember(dst => dst.SourceCode, opt => opt.MapFrom(src => src.EventSource.Id))
                .ForMember(dst => dst.DirectionCode, opt => opt.MapFrom(src => src.EventDirection.Id));
            #endregion

            #region LogRegister

            cfg.CreateMap<LogRegisterModel, LogRegisterEntity>();

            // RawAddress and RawUser are flattened from the related RegisterProfile and User
            // entities, so those relations must be present for these members to get values.
            cfg.CreateMap<LogRegisterEntity, LogRegisterModel>()
                .ForMember(dst => dst.RawAddress, opt => opt.MapFrom(src => src.RegisterProfile.Address))
                .ForMember(dst => dst.RawUser, opt => opt.MapFrom(src => src.User.CodeOnDevice));
            #endregion

            #endregion

            #region Registers
            // Model-to-entity uses name matching only, without the ordering and byte-array
            // condition of the read map below.
            cfg.CreateMap<RegisterModel, RegisterEntity>();

            // SetMappingOrder fixes the order of assignment: RegisterType, then
            // RegisterSystemType, then DefaultValue, MinValue, MaxValue and Value.
            // RegisterSystemType comes from Type.GetType on the stored name, which returns null
            // when no type matches; for example, System.UInt16 yields typeof(ushort). The
            // ForAllMembers condition gets the source member's value as its third argument,
            // sourceType, and skips a member only when that value is a zero-length byte array.
            // Example: an empty DefaultValue blob leaves the model's DefaultValue as it was, while
            // null is still mapped.
            cfg.CreateMap<RegisterEntity, RegisterModel>()
                .ForMember(dst => dst.RegisterType, opt => { opt.MapFrom(src => src.RegisterType); opt.SetMappingOrder(1); })
                .ForMember(dst => dst.RegisterSystemType, opt => { opt.MapFrom(src => Type.GetType(src.RegisterType.Code)); opt.SetMappingOrder(2); })
                .ForMember(dst => dst.DefaultValue, opt => { opt.SetMappingOrder(3); })
                .ForMember(dst => dst.MinValue, opt => { opt.SetMappingOrder(4); })
                .ForMember(dst => dst.MaxValue, opt => { opt.SetMappingOrder(5); })
                .ForMember(dst => dst.Value, opt => { opt.SetMappingOrder(6); })
                .ForMember(dst => dst.Units, opt => opt.MapFrom(src => src.Units))
                .ForAllMembers(x => x.Condition((source, destination, sourceType) =>
                sourceType == null ||
                (sourceType is byte[] ? (sourceType as byte[]).Length != 0 : true)));
            #endregion
            #region DeviceDataWritingLaunchType

            // Code comes from Id and Name is chosen by the UI culture. The reverse map ignores
            // NameEn, as the other lookup maps do.
            cfg.CreateMap<DeviceDataWritingLaunchTypeEntity, DeviceDataWritingLaunchTypeModel>()
                .ForMember(dst => dst.Name, opt => opt.MapFrom(src => GetValueByLocal(src)))
                .ForMember(dst => dst.Code, opt => opt.MapFrom(src => src.Id));

            cfg.CreateMap<DeviceDataWritingLaunchTypeModel, DeviceDataWritingLaunchTypeEntity>()
                .ForMember(dst => dst.NameEn, opt => opt.Ignore());
            #endregion

            #region DeviceDataWritingResult

            // Read-only lookup, with Code from Id and Name chosen by the UI culture.
            cfg.CreateMap<DeviceDataWritingResultEntity, DeviceDataWritingResultModel>()
                .ForMember(dst => dst.Name, opt => opt.MapFrom(src => GetValueByLocal(src)))
                .ForMember(dst => dst.Code, opt => opt.MapFrom(src => src.Id));
            #endregion

            #region DeviceDataWritingStatus

            // Same pattern as the result lookup, but a reverse map follows.
            cfg.CreateMap<DeviceDataWritingStatusEntity, DeviceDataWritingStatusModel>()
                .ForMember(dst => dst.Name, opt => opt.MapFrom(src => GetValueByLocal(src)))
                .ForMember(dst => dst.Code, opt => opt.MapFrom(src => src.Id));

            cfg.CreateMap<DeviceDataWritingStatusModel, DeviceDataWritingStatusEntity>();
            #endregion

            #region DeviceDataWritingTask

            // Duration is derived, not stored: GetDuration returns EndTime minus BeginTime, or
            // null when either is missing. Registers and PathNumbers are BinaryFormatter blobs
            // read back as ushort[] and int[], and a null or empty blob gives a null array.
            cfg.CreateMap<DeviceDataWritingTaskEntity, DeviceDataWritingTaskModel>()
                .ForMember(dst => dst.Duration, opt => opt.MapFrom(src => GetDuration(src.BeginTime, src.EndTime)))
                .ForMember(dst => dst.Registers, opt => opt.MapFrom(src => Deserialize<ushort[]>(src.Registers)))
                .ForMember(dst => dst.PathNumbers, opt => opt.MapFrom(src => Deserialize<int[]>(src.PathNumbers)));
            // The reverse direction serializes the two arrays with BinaryFormatter, and a null
            // array is stored as null, so Deserialize reads it back as null.
            cfg.CreateMap<DeviceDataWritingTaskModel, DeviceDataWritingTaskEntity>()
                .ForMember(dst => dst.Registers, opt => opt.MapFrom(src => Serialize(src.Registers)))
                .ForMember(dst => dst.PathNumbers, opt => opt.MapFrom(src => Serialize(src.PathNumbers)));
            #endregion

            #region DeviceDataWritingFragment

            // Data is ignored on read, so a mapped fragment model never carries the entity's Data.
            // The reverse map below copies by name.
            cfg.CreateMap<DeviceDataWritingFragmentEntity, DeviceDataWritingFragmentModel>()
                .ForMember(dst => dst.Data, opt => opt.Ignore());
            cfg.CreateMap<DeviceDataWritingFragmentModel, DeviceDataWritingFragmentEntity>();
            #endregion

            #region RegisterProfile
            // Uses the same ordering and empty-byte-array rule as the register read map, minus
            // Value. RegisterSystemType again comes from Type.GetType on RegisterType.Code.
            cfg.CreateMap<RegisterProfileEntity, RegisterProfileModel>()
                .ForMember(dst => dst.RegisterType, opt => { opt.MapFrom(src => src.RegisterType); opt.SetMappingOrder(1); })
                .ForMember(dst => dst.RegisterSystemType, opt => { opt.MapFrom(src => Type.GetType(src.RegisterType.Code)); opt.SetMappingOrder(2); })
                .ForMember(dst => dst.DefaultValue, opt => { opt.SetMappingOrder(3); })
                .ForMember(dst => dst.MinValue, opt => { opt.SetMappingOrder(4); })
                .ForMember(dst => dst.MaxValue, opt => { opt.SetMappingOrder(5); })
                .ForMember(dst => dst.Units, opt => opt.MapFrom(src => src.Units))
                .ForAllMembers(x => x.Condition((source, destination, sourceType) =>
                sourceType == null ||
                (sourceType is byte[] ? (sourceType as byte[]).Length != 0 : true)));
            #endregion

            #region Firmware
            // Firmware maps both ways by name matching.
            cfg.CreateMap<FirmWareModel, FirmWareEntity>();
            cfg.CreateMap<FirmWareEntity, FirmWareModel>();
            #endregion

            #region DiagnosticSession
            // Result is named explicitly from its same-named member, so any type difference goes
            // through AutoMapper's own conversion.
            cfg.CreateMap<DiagnosticSessionEntity, DiagnosticSessionModel>()
                 .ForMember(dst => dst.Result, opt => opt.MapFrom(src => src.Result));
            cfg.CreateMap<DiagnosticSessionModel, DiagnosticSessionEntity>();
            #endregion
        }).CreateMapper();

        #region Serialization Helper Methods
        /// <summary>
        /// Десерилизует массив байт в объект заданного типа.
        /// </summary>
        /// <typeparam name="T">
        /// Тип возвращаемого объекта.
        /// </typeparam>
        /// <param name="data">
        /// Массив байт, который требуется преобразовать в объект.
        /// </param>
        /// <returns>
        /// Объект указанного типа.
        /// </returns>
        public static T Deserialize<T>(byte[] data)
        {
            // Null and a zero-length array both mean no value. Either one returns default(T)
            // without touching the formatter, and that default is null for the array types used in
            // the maps above.
            if (data == null || data.Length == 0)
            {
                return default(T);
            }
            // A new formatter is created on each call, so no binder or state carries over between
            // calls.
            var binFormatter = new BinaryFormatter();
            // The binder limits which type names the stream may name. Any other name makes
            // Deserialize throw SerializationException.
            binFormatter.Binder = new ExpectedTypeBinder(typeof(T));
            using (var ms = new MemoryStream(data))
            {
                // The root object is cast to T. The MemoryStream is disposed when the using block
                // exits, including when Deserialize throws.
                return (T)binFormatter.Deserialize(ms);
            }
        }

        /// <summary>
        /// Допускает при десериализации только ожидаемый тип
        /// и тип его элементов.
        /// </summary>
        private sealed class ExpectedTypeBinder : SerializationBinder
        {
            /// <summary>
            /// The one type accepted, together with its element type when it is an array.
            /// </summary>
            private readonly Type _type;

            public ExpectedTypeBinder(Type type)
            {
                _type = type;
            }

            /// <summary>
            /// Only typeName is compared; assemblyName is not checked. Example: for T = ushort[]
            /// the accepted names are System.UInt16[] and System.UInt16, and a call naming
            /// System.Int32[] throws.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == _type.FullName)
                {
                    return _type;
                }
                // A non-array type has no element type, so only the exact full name matches.
                var element = _type.IsArray ? _type.GetElementType() : null;
                if (element != null && typeName == element.FullName)
                {
                    return element;
                }
                // The exception message carries the rejected type name.
                throw new SerializationException(typeName);
            }
        }

        /// <summary>
        /// Сериализует объект в массив байт.
        /// </summary>
        /// <param name="model">
        /// Объект, который требуется преобразовать в массив байт.
        /// </param>
        /// <returns>
        /// Массив байт, представляющий в себе объект.
        /// </returns>
        public static byte[] Serialize<T>(T model)
        {
            // A null model is stored as null, which matches Deserialize reading null back as
            // default(T).
            if (model == null)
            {
                return null;
            }
            var binFormatter = new BinaryFormatter();
            using (var ms = new MemoryStream())
            {
                // The object's type must be serializable for this to succeed; the ushort[] and
                // int[] used by the maps are. No binder is set on this side.
                binFormatter.Serialize(ms, model);
                // ToArray copies the written bytes out before the using block disposes the stream.
                return ms.ToArray();
            }
        }

        #endregion

        /// <summary>
        /// Время сессии
        /// </summary>
        private static TimeSpan? GetDuration(DateTime? beginTime, DateTime? endTime)
        {
            // Both ends are required, so a task with a start but no end yields null rather than a
            // running time. Example: begin 10:00:00 and end 10:02:30 give 00:02:30, while an end
            // before the begin gives a negative TimeSpan.
            if (beginTime.HasValue && endTime.HasValue)
            {
                return endTime.Value.Subtract(beginTime.Value);
            }
            return null;
        }

        #region GetValueByLocal
        /// <summary>
        /// Получить значение по локали
        /// </summary>
        /// <param name="entity">Сущность БД</param>
        private static string GetValueByLocal(UnitsEntity entity) => CompareLocal(() => entity.NameEn, () => entity.Name);
        /// <summary>
        /// Получить значение по локали
        /// </summary>
        /// <param name="entity">Сущность БД</param>
        private static string GetValueByLocal(ArchiveTypeEntity entity) => CompareLocal(() => entity.NameEn, () => entity.Name);
        /// <summary>
        /// Получить значение по локали
        /// </summary>
        /// <param name="entity">Сущность БД</param>
        private static string GetValueByLocal(DeviceDataWritingStatusEntity entity) => CompareLocal(() => entity.NameEn, () => entity.Name);
        /// <summary>
        /// Получить значение по локали
        /// </summary>
        /// <param name="entity">Сущность БД</param>
        private static string GetValueByLocal(DeviceDataWritingResultEntity entity) => CompareLocal(() => entity.NameEn, () => entity.Name);
        /// <summary>
        /// Получить значение по локали
        /// </summary>
        /// <param name="entity">Сущность БД</param>
        private static string GetValueByLocal(DeviceDataWritingLaunchTypeEntity entity) => CompareLocal(() => entity.NameEn, () => entity.Name);

        /// <summary>
        /// Получить значение по локали
        /// </summary>
        /// <param name="entity">Сущность БД</param>
        private static string GetValueByLocal(EventDiagGroupEntity entity) => CompareLocal(() => entity.DescriptionEn, () => entity.Description);
        /// <summary>
        /// Получить значение по локали
        /// </summary>
        /// <param name="entity">Сущность БД</param>
        private static string GetValueByLocal(EventDiagMessageEntity entity) => CompareLocal(() => entity.DescriptionEn, () => entity.Description);
        /// <summary>
        /// Получить значение по локали
        /// </summary>
        /// <param name="entity">Сущность БД</param>
        private static string GetValueByLocal(EventSourceEntity entity) => CompareLocal(() => entity.DescriptionEn, () => entity.Description);
        /// <summary>
        /// Получить значение по локали
        /// </summary>
        /// <param name="entity">Сущность БД</param>
        private static string GetValueByLocal(EventSeverityEntity entity) => CompareLocal(() => entity.DescriptionEn, () => entity.Description);
        /// <summary>
        /// Получить значение по локали
        /// </summary>
        /// <param name="entity">Сущность БД</param>
        private static string GetValueByLocal(EventDirectionEntity entity) => CompareLocal(() => entity.DescriptionEn, () => entity.Description);
        /// <summary>
        /// Получить значение по локали
        /// </summary>
        /// <param name="entity">Сущность БД</param>
        private static string GetValueByLocal(EventMessageEntity entity) => CompareLocal(() => entity.DescriptionEn, () => entity.Description);

        /// <summary>
        /// Получить значение по локали
        /// </summary>
        /// <param name="entity">Сущность БД</param>
        private static string GetValueByLocal(UserEntity entity) => CompareLocal(() => entity.NameEn, () => entity.Name);

        /// <summary>
        /// Получить значение по локали
        /// </summary>
        /// <param name="entity">Сущность БД</param>
        private static string GetValueByLocal(UnitsValueEntity entity) => CompareLocal(() => entity.NameEn, () => entity.Name);

        /// <summary>
        /// Получить значение по локали
        /// </summary>
        /// <param name="entity">Сущность БД</param>
        private static string GetValueByLocal(DeviceTypeEntity entity) => CompareLocal(() => entity.DescriptionEn, () => entity.Description);

        /// <summary>
        /// Получить значение по локали
        /// </summary>
        /// <param name="entity">Сущность БД</param>
        private static string GetValueByLocal(DeviceGroupEntity entity) => CompareLocal(() => entity.NameEn, () => entity.Name);

        /// <summary>
        /// Сравнить локали
        /// </summary>
        /// <param name="en">Анг значение</param>
        /// <param name="ru">Ру значение</param>
        private static string CompareLocal(Expression<Func<string>> en, Expression<Func<string>> ru) => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ru" ? ru.Compile().Invoke() : en.Compile().Invoke();
        #endregion

        /// <summary>
        /// Mapper
        /// </summary>
        public TResult Mapper<TModel, TResult>(TModel model)
        {
            // Passes straight through to the configured mapper. A TModel/TResult pair with no map
            // in the configuration makes AutoMapper throw at this call.
            return _mapper.Map<TModel, TResult>(model);
        }

        public void Dispose()
        {
            // Disposes only the child container made in the constructor; the parent passed in
            // stays usable. Managers obtained earlier still hold a reference to the disposed
            // child.
            _container.Dispose();
        }

        /// <summary>
        /// Контейнер с зарегистрированными классами.
        /// </summary>
        private IUnityContainer _container;

        #region Доступ к объектам управления

        /// <summary>
        /// Менеджер для доступа к технологическим
        /// конфигурациям.
        /// </summary>
        public IManagerConfigurationSets ConfigurationSets
        {
            get
            {
                // Each read builds a new manager around the shared child container, and nothing is
                // cached. Two reads of this property give two instances, and state held in one is
                // not seen by the other.
                return new ManagerConfigurationSets(_container);
            }
        }

        /// <summary>
        /// Менеджер для доступа к подключениям.
        /// </summary>
        public IManagerDevelopmentConnections DevelopmentConnections
        {
            get
            {
                return new ManagerDevelopmentConnections(_container);
            }
        }

        /// <summary>
        /// Менеджер для доступа к сеансам прогрузки данных 
        /// и передачи управляющих воздействий на прибор.
        /// </summary>
        public IManagerSessions Sessions
        {
            get
            {
                // Builds the same manager type the constructor uses to close stale sessions.
                // Reading this property later does not repeat that cleanup.
                return new ManagerSessions(_container);
            }
        }

        /// <summary>
        /// Менеджер для доступа к информации сессии.
        /// </summary>
        public IManagerSessionDetails SessionDetails
        {
            get
            {
                return new ManagerSessionDetails(_container);
            }
        }

        /// <summary>
        /// Менеджер для доступа к информации 
        /// о пользователях приложения.
        /// </summary>
        public IManagerUsers Users
        {
            get
            {
                return new ManagerUsers(_container);
            }
        }

        /// <summary>
        /// Менеджер для доступа к режимам
        /// измерений.
        /// </summary>
        public IManagerUnitModes UnitModes
        {
            get
            {
                return new ManagerUnitsModes(_container);
            }
        }

        /// <summary>
        /// Менеджер для доступа к единицам
        /// измерения.
        /// </summary>
        public IManagerUnits Units
        {
            get
            {
                return new ManagerUnits(_container);
            }
        }

        /// <summary>
        /// Like the other properties, returns a new manager on every read.
        /// </summary>
        public IManagerUnitsDefaults UnitsDefaults
        {
            get
            {
                return new ManagerUnitsDefaults(_container);
            }
        }

        /// <summary>
        /// Менеджер для доступа к значением
        /// единиц измерений.
        /// </summary>
        public IManagerUnitValues UnitValues
        {
            get
            {
                return new ManagerUnitValues(_container);
            }
        }

        /// <summary>
        /// Менеджер для доступа к группам измерений.
        /// </summary>
        public IManagerGroups Groups
        {
            get
            {
                return new ManagerGroups(_container);
            }
        }

        /// <summary>
        /// Менеджер для доступа к регистрам приборов.
        /// </summary>
        public IManagerRegisters Registers
        {
            get
            {
                // A new manager on every read, sharing the child container with all the others.
                return new ManagerRegisters(_container);
            }
        }

        /// <summary>
        /// Менеджер для доступа к приборам.
        /// </summary>
        public IManagerDevices Devices
        {
            get
            {
                return new ManagerDevices(_container);
            }
        }

        /// <summary>
        /// Менеджер для доступа к типам приборов.
        /// </summary>
        public IManagerDeviceTypes DeviceTypes
        {
            get
            {
                return new ManagerDeviceTypes(_container);
            }
        }

        /// <summary>
        /// Менеджер для доступа к версии базы данных.
        /// </summary>
        public IManagerDataBaseVersions DataBaseVersions
        {
            get
            {
                return new ManagerDataBaseVersions(_container);
            }
        }

        /// <summary>
        /// Менеджер для доступа к профилям регистров.
        /// </summary>
        public IManagerRegisterProfiles RegisterProfiles
        {
            get
            {
                return new ManagerRegisterProfiles(_container);
            }
        }

        /// <summary>
        /// Менеджер для доступа к кодам регистров.
        /// </summary>
        public IManagerRegisterCodes RegisterCodes
        {
            get
            {
                return new ManagerRegisterCodes(_container);
            }
        }

        /// <summary>
        /// Менеджер для доступа к заданиям
        /// для выолнения получения и записи данных
        /// на прибор.
        /// </summary>
        public IManagerDeviceDataWritingTasks DeviceDataWritingTasks
        {
            get
            {
                return new ManagerDeviceDataWritingTasks(_container);
            }
        }

        /// <summary>
        /// Менеджер для доступа к фрагментам данных 
        /// для обмена по прошивке.
        /// </summary>
        public IManagerDeviceDataWritingFragments DeviceDataWritingFragments
        {
            get
            {
                return new ManagerDeviceDataWritingFragments(_container);
            }
        }

        /// <summary>
        /// Менеджер для доступа к результатам работы с приборами.
        /// </summary>
        public IManagerDeviceDataWritingResults DeviceDataWritingResults
        {
            get
            {
                return new ManagerDeviceDataWritingResults(_container);
            }
        }

        /// <summary>
        /// Менеджер для доступа к  типам работы с приборами.
        /// </summary>
        public IManagerDeviceDataWritingLaunchTypes DeviceDataWritingLaunchTypes
        {
            get
            {
                return new ManagerDeviceDataWritingLaunchTypes(_container);
            }
        }

        /// <summary>
        /// Менеджер для доступа к  статусам работы с приборами.
        /// </summary>
        public IManagerDeviceDataWritingStatuses DeviceDataWritingStatuses
        {
            get
            {
                return new ManagerDeviceDataWritingStatuses(_container);
            }
        }

        /// <summary>
        /// Менеджер для доступа к категориям регистров.
        /// </summary>
        public IManagerRegisterCategories RegisterCategories
        {
            get
            {
                return new ManagerRegisterCategories(_container);
            }
        }

        /// <summary>
        /// Менеджер для доступа ограничению
        /// мин/макс на графиках.
        /// </summary>
        public IManagerChartsScaleSettings ChartsScaleSettings
        {
            get
            {
                return new ManagerChartsScaleSettings(_container);
            }
        }
        #endregion

        #region Обмен данными по журналу событий и архивам

        /// <summary>
        /// Менеджер для доступа к направлениям
        /// событий в журнале событий.
        /// </summary>
        public IManagerEventDirections EventDirections
        {
            get
            {
                return new ManagerEventDirections(_container);
            }
        }

        /// <summary>
        /// Менеджер для доступа к сообщениям
        /// журнала событий.
        /// </summary>
        public IManagerEventMessages EventMessages
        {
            get
            {
                return new ManagerEventMessages(_container);
            }
        }

        /// <summary>
        /// Менеджер для доступа к макетам интерфейса
        /// пользователя для статусов событий.
        /// </summary>
        public IManagerEventStatusLayouts EventStatusLayouts
        {
            get
            {
                return new ManagerEventStatusLayouts(_container);
            }
        }

        /// <summary>
        /// Менеджер для доступа к сообщениям
        /// диагностики событий.
        /// </summary>
        public IManagerEventDiagMessages EventDiagMessages
        {
            get
            {
                return new ManagerEventDiagMessages(_container);
            }
        }

        /// <summary>
        /// Менеджер для доступа к группам
        /// диагностики событий.
        /// </summary>
        public IManagerEventDiagGroups EventDiagGroups
        {
            get
            {
                return new ManagerEventDiagGroups(_container);
            }
        }

        /// <summary>
        /// Менеджер для доступа к важности
        /// событий.
        /// </summary>
        public IManagerEventSeverities EventSeverities
        {
            get
            {
                return new ManagerEventSeverities(_container);
            }
        }

        /// <summary>
        /// Менеджер для доступа к источникам
        /// событий.
        /// </summary>
        public IManagerEventSources EventSources
        {
            get
            {
                return new ManagerEventSources(_container);
            }
        }

        /// <summary>
        /// Менеджер для доступа к журналу событий.
        /// </summary>
        public IManagerLogEvents LogEvents
        {
            get
            {
                // A new manager on every read, like every property in this class.
                return new ManagerLogEvents(_container);
            }
        }

        /// <summary>
        /// Менеджер для доступа к журналу регистров.
        /// </summary>
        public IManagerLogRegisters LogRegisters
        {
            get
            {
                return new ManagerLogRegisters(_container);
            }
        }

        /// <summary>
        /// Менеджер для доступа к типам архивам.
        /// </summary>
        public IManagerArchiveTypes ArchiveTypes
        {
            get
            {
                return new ManagerArchiveTypes(_container);
            }
        }

        /// <summary>
        /// Менеджер для доступа к журналу архиву
        /// КТМ100.
        /// </summary>
        public IManagerLogArchivesRENTERA100 LogArchivesRENTERA100
        {
            get
            {
                // A new manager on every read.
                return new ManagerLogArchivesRENTERA100(_container);
            }
        }

        /// <summary>
        /// Менеджер для доступа к журналу архиву
        /// УЗС.
        /// </summary>
        public IManagerLogArchivesUZS LogArchivesUZS
        {
            get
            {
                // A new manager on every read, on the same child container as the other archive
                // manager.
                return new ManagerLogArchivesUZS(_container);
            }
        }

        #endregion


        #region Обмен данными по прошивке

        /// <summary>
        /// Менеджер для доступа к прошивке.
        /// </summary>
        public IManagerFirmWares FirmWares
        {
            get
            {
                // A new manager on every read.
                return new ManagerFirmWares(_container);
            }
        }

        /// <summary>
        /// Менеджер для доступа к сессиям диагностики.
        /// </summary>
        public IManagerDiagnosticSessions DiagnosticSessions
        {
            get
            {
                // Like every other property, builds a new manager on each read and shares the
                // child container.
                return new ManagerDiagnosticSessions(_container);
            }
        }

        #endregion
    }
}
