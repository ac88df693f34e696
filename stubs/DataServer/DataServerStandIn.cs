// Stand-in for the remote data service (the maker's server, not to be had): a WCF host on 127.0.0.1
// answering the data-service calls of the database update (046) from a data file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Threading;
using System.Transactions;
using Newtonsoft.Json;
using Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService;

namespace DataServer
{
    // Server side of the contracts the program's clients (008 DataService) call, with the same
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

    /// <summary>
    /// What the data server holds: the version of the actual database and its device groups,
    /// device types and firmware versions. Read from the data file (JSON, member names as in the
    /// data contracts).
    /// </summary>
    [DataContract]
    public class DataServerData
    {
        [DataMember] public VersionDataContract Release { get; set; }
        [DataMember] public DeviceGroupDataContract[] DeviceGroups { get; set; }
        [DataMember] public DeviceTypeDataContract[] DeviceTypes { get; set; }
        [DataMember] public FirmWareDataContract[] FirmWares { get; set; }
    }

    /// <summary>
    /// The data server as the program sees it: endpoints ReleaseService, DeviceGroupsService,
    /// DeviceTypesService and FirmWaresService (BasicHttpBinding) under a base address on
    /// 127.0.0.1, as the program's configuration names them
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
                foreach (var contract in new[] { typeof(IReleaseService), typeof(IDeviceGroupsService), typeof(IDeviceTypesService), typeof(IFirmWaresService) })
                {
                    var host = new ServiceHost(services, new Uri(baseAddress, contract.Name.Substring(1)));
                    host.AddServiceEndpoint(contract, binding, "");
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
        private sealed class DataServices : IReleaseService, IDeviceGroupsService, IDeviceTypesService, IFirmWaresService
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
        }
    }
}
