// Stand-in for the remote data service (the maker's server, not to be had): a WCF host on 127.0.0.1
// answering the data-service calls of the database update (Services.UpdateDataBaseMigration) and of the template database
// (DataAccess.Sqlite.Migrations DataBaseMigration.CreateDataBase) from a data file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading;
using System.Transactions;
using Newtonsoft.Json;
using Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService;

namespace DataServer
{
    // Server side of the contracts the program's clients (DataAccess.Sqlite.Migrations DataService) call, with the same
    // names, namespace and actions; synchronous only.

    [ServiceContract(Name = "IReleaseService", Namespace = "http://tempuri.org/")]
    public interface IReleaseService
    {
        [OperationContract(Action = "http://tempuri.org/IReleaseService/GetActualSqliteDataBase", ReplyAction = "http://tempuri.org/IReleaseService/GetActualSqliteDataBaseResponse")]
        SqliteDataBaseDataContract GetActualSqliteDataBase();
    }

    [ServiceContract(Name = "IDeviceGroupsService", Namespace = "http://tempuri.org/")]
    public interface IDeviceGroupsService
    {
        [OperationContract(Action = "http://tempuri.org/IDeviceGroupsService/DeviceGroupsGetAll", ReplyAction = "http://tempuri.org/IDeviceGroupsService/DeviceGroupsGetAllResponse")]
        DeviceGroupDataContract[] DeviceGroupsGetAll();
    }

    [ServiceContract(Name = "IDeviceTypesService", Namespace = "http://tempuri.org/")]
    public interface IDeviceTypesService
    {
        [OperationContract(Action = "http://tempuri.org/IDeviceTypesService/DeviceTypesGetAll", ReplyAction = "http://tempuri.org/IDeviceTypesService/DeviceTypesGetAllResponse")]
        DeviceTypeDataContract[] DeviceTypesGetAll(string computerName);
    }

    [ServiceContract(Name = "IFirmWaresService", Namespace = "http://tempuri.org/")]
    public interface IFirmWaresService
    {
        [OperationContract(Action = "http://tempuri.org/IFirmWaresService/FirmWaresGetAll", ReplyAction = "http://tempuri.org/IFirmWaresService/FirmWaresGetAllResponse")]
        FirmWareDataContract[] FirmWaresGetAll(string computerName);
    }

    [ServiceContract(Name = "IExportsService", Namespace = "http://tempuri.org/")]
    public interface IExportsService
    {
        [OperationContract(Action = "http://tempuri.org/IExportsService/GetDevice", ReplyAction = "http://tempuri.org/IExportsService/GetDeviceResponse")]
        DeviceDataContract GetDevice();
    }

    [ServiceContract(Name = "IUsersService", Namespace = "http://tempuri.org/")]
    public interface IUsersService
    {
        [OperationContract(Action = "http://tempuri.org/IUsersService/UsersGetAll", ReplyAction = "http://tempuri.org/IUsersService/UsersGetAllResponse")]
        UserDataContract[] UsersGetAll();
    }

    [ServiceContract(Name = "IRegisterTypesService", Namespace = "http://tempuri.org/")]
    public interface IRegisterTypesService
    {
        [OperationContract(Action = "http://tempuri.org/IRegisterTypesService/RegisterTypesGetAll", ReplyAction = "http://tempuri.org/IRegisterTypesService/RegisterTypesGetAllResponse")]
        RegisterTypeDataContract[] RegisterTypesGetAll();
    }

    [ServiceContract(Name = "IUnitsService", Namespace = "http://tempuri.org/")]
    public interface IUnitsService
    {
        [OperationContract(Action = "http://tempuri.org/IUnitsService/UnitsGetAll", ReplyAction = "http://tempuri.org/IUnitsService/UnitsGetAllResponse")]
        UnitsDataContract[] UnitsGetAll();

        [OperationContract(Action = "http://tempuri.org/IUnitsService/UnitsGetAllDefault", ReplyAction = "http://tempuri.org/IUnitsService/UnitsGetAllDefaultResponse")]
        UnitsDefaultDataContract[] UnitsGetAllDefault();

        [OperationContract(Action = "http://tempuri.org/IUnitsService/UnitsGetAllUnitsValue", ReplyAction = "http://tempuri.org/IUnitsService/UnitsGetAllUnitsValueResponse")]
        UnitsValueDataContract[] UnitsGetAllUnitsValue();
    }

    [ServiceContract(Name = "IEventSourcesService", Namespace = "http://tempuri.org/")]
    public interface IEventSourcesService
    {
        [OperationContract(Action = "http://tempuri.org/IEventSourcesService/EventSourcesGetAll", ReplyAction = "http://tempuri.org/IEventSourcesService/EventSourcesGetAllResponse")]
        EventSourceDataContract[] EventSourcesGetAll();
    }

    [ServiceContract(Name = "IEventSeveritiesService", Namespace = "http://tempuri.org/")]
    public interface IEventSeveritiesService
    {
        [OperationContract(Action = "http://tempuri.org/IEventSeveritiesService/EventSeveritiesGetAll", ReplyAction = "http://tempuri.org/IEventSeveritiesService/EventSeveritiesGetAllResponse")]
        EventSeverityDataContract[] EventSeveritiesGetAll();
    }

    [ServiceContract(Name = "IEventDirectionsService", Namespace = "http://tempuri.org/")]
    public interface IEventDirectionsService
    {
        [OperationContract(Action = "http://tempuri.org/IEventDirectionsService/EventDirectionsGetAll", ReplyAction = "http://tempuri.org/IEventDirectionsService/EventDirectionsGetAllResponse")]
        EventDirectionDataContract[] EventDirectionsGetAll();
    }

    [ServiceContract(Name = "IEventStatusLayoutsService", Namespace = "http://tempuri.org/")]
    public interface IEventStatusLayoutsService
    {
        [OperationContract(Action = "http://tempuri.org/IEventStatusLayoutsService/EventStatusLayoutsGetAll", ReplyAction = "http://tempuri.org/IEventStatusLayoutsService/EventStatusLayoutsGetAllResponse")]
        EventStatusLayoutDataContract[] EventStatusLayoutsGetAll();
    }

    [ServiceContract(Name = "IEventDiagGroupsService", Namespace = "http://tempuri.org/")]
    public interface IEventDiagGroupsService
    {
        [OperationContract(Action = "http://tempuri.org/IEventDiagGroupsService/EventDiagGroupsGetAll", ReplyAction = "http://tempuri.org/IEventDiagGroupsService/EventDiagGroupsGetAllResponse")]
        EventDiagGroupDataContract[] EventDiagGroupsGetAll();
    }

    /// <summary>
    /// What the data server holds: the version of the actual database and its device groups,
    /// device types, firmware versions (with their event and diagnostic messages), users, register
    /// types, units and event references, and the register maps of firmware versions by firmware
    /// id. Read from the data file (JSON, member names as in the data contracts).
    /// </summary>
    [DataContract]
    public class DataServerData
    {
        [DataMember] public VersionDataContract Release { get; set; }
        [DataMember] public DeviceGroupDataContract[] DeviceGroups { get; set; }
        [DataMember] public DeviceTypeDataContract[] DeviceTypes { get; set; }
        [DataMember] public FirmWareDataContract[] FirmWares { get; set; }
        [DataMember] public UserDataContract[] Users { get; set; }
        [DataMember] public RegisterTypeDataContract[] RegisterTypes { get; set; }
        [DataMember] public UnitsDataContract[] Units { get; set; }
        [DataMember] public UnitsValueDataContract[] UnitsValues { get; set; }
        [DataMember] public UnitsDefaultDataContract[] UnitsDefaults { get; set; }
        [DataMember] public EventSourceDataContract[] EventSources { get; set; }
        [DataMember] public EventSeverityDataContract[] EventSeverities { get; set; }
        [DataMember] public EventDirectionDataContract[] EventDirections { get; set; }
        [DataMember] public EventStatusLayoutDataContract[] EventStatusLayouts { get; set; }
        [DataMember] public EventDiagGroupDataContract[] EventDiagGroups { get; set; }
        [DataMember] public Dictionary<int, RegisterGroup[]> RegisterMaps { get; set; }
    }

    /// <summary>
    /// A group of a firmware's register map: its registers and nested groups.
    /// </summary>
    [DataContract]
    public class RegisterGroup
    {
        [DataMember] public int Id { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public RegisterGroup[] Groups { get; set; }
        [DataMember] public RegisterDataContract[] Registers { get; set; }
    }

    /// <summary>
    /// The data server as the program sees it: endpoints ReleaseService, DeviceGroupsService,
    /// DeviceTypesService, FirmWaresService, ExportsService, UsersService, RegisterTypesService,
    /// UnitsService, EventSourcesService, EventSeveritiesService, EventDirectionsService,
    /// EventStatusLayoutsService and EventDiagGroupsService (BasicHttpBinding) under a base address
    /// on 127.0.0.1, as the program's configuration names them
    /// (http://127.0.0.1:PORT/DataService/NameService). It answers every computer name alike.
    /// Tests start it in-process; the program never does.
    /// </summary>
    public sealed class DataServerStandIn : IDisposable
    {
        /// <summary>The data file next to this assembly.</summary>
        public const string DefaultDataFile = "DataServer.json";

        private readonly List<ServiceHost> _hosts = new List<ServiceHost>();

        /// <param name="dataFile">The data file; null takes <see cref="DefaultDataFile"/> next to this assembly.</param>
        public DataServerStandIn(string dataFile = null)
        {
            dataFile = dataFile ?? Path.Combine(Path.GetDirectoryName(typeof(DataServerStandIn).Assembly.Location), DefaultDataFile);
            Data = JsonConvert.DeserializeObject<DataServerData>(File.ReadAllText(dataFile));
        }

        /// <summary>The data served; changes show in the next answers.</summary>
        public DataServerData Data { get; }

        /// <summary>Opens the endpoints under the base address, e.g. http://127.0.0.1:8733/DataService/.</summary>
        public void Start(Uri baseAddress)
        {
            if (!baseAddress.IsLoopback)
                throw new ArgumentException("The stand-in listens on 127.0.0.1 only.", nameof(baseAddress));

            // Mono's HTTP listener blocks pool threads while it waits for requests (several per
            // host); without spare threads the first calls wait for the pool to grow.
            ThreadPool.GetMinThreads(out var workers, out var ports);
            ThreadPool.SetMinThreads(Math.Max(workers, 32), Math.Max(ports, 32));

            // Mono's WCF opens each endpoint's listener inside a TransactionScope that it completes
            // on close and never disposes: the opening thread would keep that transaction as its
            // ambient one (SQLite connections opened there enlist in it, and fail once it is
            // complete). The thread gets its own ambient transaction back.
            var ambient = Transaction.Current;
            var services = new DataServices(this);
            var binding = new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue };
            try
            {
                foreach (var contract in new[]
                {
                    typeof(IReleaseService), typeof(IDeviceGroupsService), typeof(IDeviceTypesService), typeof(IFirmWaresService),
                    typeof(IExportsService), typeof(IUsersService), typeof(IRegisterTypesService), typeof(IUnitsService),
                    typeof(IEventSourcesService), typeof(IEventSeveritiesService), typeof(IEventDirectionsService),
                    typeof(IEventStatusLayoutsService), typeof(IEventDiagGroupsService)
                })
                {
                    var host = new ServiceHost(services, new Uri(baseAddress, contract.Name.Substring(1)));
                    host.AddServiceEndpoint(contract, binding, "");
                    // Mono keeps as many channels waiting for requests as sessions are allowed (ten),
                    // each on a pool thread, which grows by two threads a second: one a host.
                    host.Description.Behaviors.Add(new ServiceThrottlingBehavior { MaxConcurrentSessions = 1 });
                    host.Open();
                    _hosts.Add(host);
                }
            }
            finally
            {
                Transaction.Current = ambient;
            }
        }

        public void Stop()
        {
            _hosts.ForEach(_ => _.Close());
            _hosts.Clear();
        }

        public void Dispose() => Stop();

        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
        private sealed class DataServices : IReleaseService, IDeviceGroupsService, IDeviceTypesService, IFirmWaresService,
            IExportsService, IUsersService, IRegisterTypesService, IUnitsService, IEventSourcesService, IEventSeveritiesService,
            IEventDirectionsService, IEventStatusLayoutsService, IEventDiagGroupsService
        {
            private readonly DataServerStandIn _server;

            public DataServices(DataServerStandIn server)
            {
                _server = server;
            }

            private DataServerData Data => _server.Data;

            public SqliteDataBaseDataContract GetActualSqliteDataBase() =>
                Data.Release == null ? null : new SqliteDataBaseDataContract { DataBaseVersion = Data.Release };

            public DeviceGroupDataContract[] DeviceGroupsGetAll() => Data.DeviceGroups?.ToArray() ?? new DeviceGroupDataContract[0];

            public DeviceTypeDataContract[] DeviceTypesGetAll(string computerName) => Data.DeviceTypes?.ToArray() ?? new DeviceTypeDataContract[0];

            public FirmWareDataContract[] FirmWaresGetAll(string computerName) => Data.FirmWares?.ToArray() ?? new FirmWareDataContract[0];

            /// <summary>
            /// The firmware versions that have a register map, each with the root of its map (no
            /// group of its own, id 0) holding the map's groups.
            /// </summary>
            public DeviceDataContract GetDevice() => new DeviceDataContract
            {
                FirmWares = All(Data.FirmWares).Where(_ => Data.RegisterMaps?.ContainsKey(_.Id) == true)
                    .ToDictionary(_ => _, _ => new GroupDataContract { Items = Groups(Data.RegisterMaps[_.Id], null) })
            };

            /// <summary>The groups as the export nests them: each one's subgroups, then its registers.</summary>
            private static ItemDataContract[] Groups(RegisterGroup[] groups, int? parentId) => All(groups).Select(_ => new GroupDataContract
            {
                Id = _.Id, Name = _.Name, ParentId = parentId,
                Items = Groups(_.Groups, _.Id).Concat(All(_.Registers)).ToArray()
            }).ToArray<ItemDataContract>();

            public UserDataContract[] UsersGetAll() => All(Data.Users);

            public RegisterTypeDataContract[] RegisterTypesGetAll() => All(Data.RegisterTypes);

            public UnitsDataContract[] UnitsGetAll() => All(Data.Units);

            public UnitsDefaultDataContract[] UnitsGetAllDefault() => All(Data.UnitsDefaults);

            public UnitsValueDataContract[] UnitsGetAllUnitsValue() => All(Data.UnitsValues);

            public EventSourceDataContract[] EventSourcesGetAll() => All(Data.EventSources);

            public EventSeverityDataContract[] EventSeveritiesGetAll() => All(Data.EventSeverities);

            public EventDirectionDataContract[] EventDirectionsGetAll() => All(Data.EventDirections);

            public EventStatusLayoutDataContract[] EventStatusLayoutsGetAll() => All(Data.EventStatusLayouts);

            public EventDiagGroupDataContract[] EventDiagGroupsGetAll() => All(Data.EventDiagGroups);

            private static T[] All<T>(IEnumerable<T> items) => items?.ToArray() ?? new T[0];
        }
    }
}
