// WCF clients of the data service interfaces that the migrations call and that have no client
// in DataService.cs / Reference.cs; same form as those generated clients.
namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService {

    /// <summary>
    /// Each operation forwards to the channel that ClientBase provides for IExportsService and
    /// returns its reply unchanged. A failed call surfaces as the channel's exception, with no
    /// retry or catch here. DebuggerStepThrough makes the debugger step over these wrappers.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class ExportsServiceClient : System.ServiceModel.ClientBase<IExportsService>, IExportsService {
        /// <summary>
        /// Takes the endpoint configured for the contract from the application configuration.
        /// ClientBase throws if it finds none, or more than one, so the configuration must hold
        /// exactly one such endpoint.
        /// </summary>
        public ExportsServiceClient() {
        }

        /// <summary>
        /// Picks the configured endpoint by its name, for when several exist for this contract.
        /// </summary>
        public ExportsServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }

        /// <summary>
        /// Needs no configuration, because the caller supplies the binding and the address in code.
        /// </summary>
        public ExportsServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        public DeviceDataContract GetDevice() {
            // The first call through Channel opens the client if it is not open yet, so that call
            // also bears the connection setup.
            return base.Channel.GetDevice();
        }

        public System.Threading.Tasks.Task<DeviceDataContract> GetDeviceAsync() {
            // Returns the channel's task without awaiting it, so the caller observes its
            // completion and any fault.
            return base.Channel.GetDeviceAsync();
        }

        public byte[] ExportsToExcel() {
            // The byte array is returned as the service sends it, with no check of its length or
            // content.
            return base.Channel.ExportsToExcel();
        }

        public System.Threading.Tasks.Task<byte[]> ExportsToExcelAsync() {
            return base.Channel.ExportsToExcelAsync();
        }

        public SlaveDataContract[] GetSlaves() {
            return base.Channel.GetSlaves();
        }

        public System.Threading.Tasks.Task<SlaveDataContract[]> GetSlavesAsync() {
            return base.Channel.GetSlavesAsync();
        }
    }

    /// <summary>
    /// Same forwarding form as ExportsServiceClient, over IReleaseService.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class ReleaseServiceClient : System.ServiceModel.ClientBase<IReleaseService>, IReleaseService {
        public ReleaseServiceClient() {
        }

        public ReleaseServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }

        public ReleaseServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        /// <summary>
        /// The method name must match the contract's operation as it stands; renaming it here would
        /// stop the class implementing IReleaseService.
        /// </summary>
        public VersionDataContract ReleaseGetVerion() {
            return base.Channel.ReleaseGetVerion();
        }

        public System.Threading.Tasks.Task<VersionDataContract> ReleaseGetVerionAsync() {
            return base.Channel.ReleaseGetVerionAsync();
        }

        public SqliteDataBaseDataContract GetActualSqliteDataBase() {
            return base.Channel.GetActualSqliteDataBase();
        }

        public System.Threading.Tasks.Task<SqliteDataBaseDataContract> GetActualSqliteDataBaseAsync() {
            return base.Channel.GetActualSqliteDataBaseAsync();
        }
    }

    /// <summary>
    /// Each call forwards computerName or id unchanged, and the service decides what either
    /// selects.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class DeviceTypesServiceClient : System.ServiceModel.ClientBase<IDeviceTypesService>, IDeviceTypesService {
        public DeviceTypesServiceClient() {
        }

        public DeviceTypesServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }

        public DeviceTypesServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        public DeviceTypeDataContract[] DeviceTypesGetAll(string computerName) {
            return base.Channel.DeviceTypesGetAll(computerName);
        }

        public System.Threading.Tasks.Task<DeviceTypeDataContract[]> DeviceTypesGetAllAsync(string computerName) {
            return base.Channel.DeviceTypesGetAllAsync(computerName);
        }

        public DeviceTypeDataContract DeviceTypesGetById(int id) {
            return base.Channel.DeviceTypesGetById(id);
        }

        public System.Threading.Tasks.Task<DeviceTypeDataContract> DeviceTypesGetByIdAsync(int id) {
            return base.Channel.DeviceTypesGetByIdAsync(id);
        }
    }

    /// <summary>
    /// Offers only a get-all operation, in sync and task forms.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class EventSeveritiesServiceClient : System.ServiceModel.ClientBase<IEventSeveritiesService>, IEventSeveritiesService {
        public EventSeveritiesServiceClient() {
        }

        public EventSeveritiesServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }

        public EventSeveritiesServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        public EventSeverityDataContract[] EventSeveritiesGetAll() {
            return base.Channel.EventSeveritiesGetAll();
        }

        public System.Threading.Tasks.Task<EventSeverityDataContract[]> EventSeveritiesGetAllAsync() {
            return base.Channel.EventSeveritiesGetAllAsync();
        }
    }

    /// <summary>
    /// UsersMigration creates this client with the parameterless constructor and calls UsersGetAll.
    /// The migration therefore needs a default endpoint for IUsersService in the configuration.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class UsersServiceClient : System.ServiceModel.ClientBase<IUsersService>, IUsersService {
        public UsersServiceClient() {
        }

        public UsersServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }

        public UsersServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        public UserDataContract[] UsersGetAll() {
            return base.Channel.UsersGetAll();
        }

        public System.Threading.Tasks.Task<UserDataContract[]> UsersGetAllAsync() {
            return base.Channel.UsersGetAllAsync();
        }

        public UserDataContract UsersGetById(int id) {
            // Returns whatever the service sends for id; what an unknown id yields depends on the
            // service.
            return base.Channel.UsersGetById(id);
        }

        public System.Threading.Tasks.Task<UserDataContract> UsersGetByIdAsync(int id) {
            return base.Channel.UsersGetByIdAsync(id);
        }
    }

}
