namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService {
    using System;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class EventDiagGroupsServiceClient : System.ServiceModel.ClientBase<Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService.IEventDiagGroupsService>, Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService.IEventDiagGroupsService {

        public EventDiagGroupsServiceClient() {
        }

        public EventDiagGroupsServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }

        public EventDiagGroupsServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public EventDiagGroupsServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public EventDiagGroupsServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        public EventDiagGroupDataContract[] EventDiagGroupsGetAll() {
            return base.Channel.EventDiagGroupsGetAll();
        }

        public System.Threading.Tasks.Task<EventDiagGroupDataContract[]> EventDiagGroupsGetAllAsync() {
            return base.Channel.EventDiagGroupsGetAllAsync();
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class EventDiagMessagesServiceClient : System.ServiceModel.ClientBase<Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService.IEventDiagMessagesService>, Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService.IEventDiagMessagesService {

        public EventDiagMessagesServiceClient() {
        }

        public EventDiagMessagesServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }

        public EventDiagMessagesServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public EventDiagMessagesServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public EventDiagMessagesServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        public EventDiagMessageDataContract[] EventDiagMessagesGetAllByFirmWareId(int firmWareId) {
            return base.Channel.EventDiagMessagesGetAllByFirmWareId(firmWareId);
        }

        public System.Threading.Tasks.Task<EventDiagMessageDataContract[]> EventDiagMessagesGetAllByFirmWareIdAsync(int firmWareId) {
            return base.Channel.EventDiagMessagesGetAllByFirmWareIdAsync(firmWareId);
        }

        public EventDiagMessageDataContract EventDiagMessagesAdd(EventDiagMessageDataContract model) {
            return base.Channel.EventDiagMessagesAdd(model);
        }

        public System.Threading.Tasks.Task<EventDiagMessageDataContract> EventDiagMessagesAddAsync(EventDiagMessageDataContract model) {
            return base.Channel.EventDiagMessagesAddAsync(model);
        }

        public bool EventDiagMessagesDelete(EventDiagMessageDataContract model) {
            return base.Channel.EventDiagMessagesDelete(model);
        }

        public System.Threading.Tasks.Task<bool> EventDiagMessagesDeleteAsync(EventDiagMessageDataContract model) {
            return base.Channel.EventDiagMessagesDeleteAsync(model);
        }

        public bool EventDiagMessagesUpdate(EventDiagMessageDataContract model) {
            return base.Channel.EventDiagMessagesUpdate(model);
        }

        public System.Threading.Tasks.Task<bool> EventDiagMessagesUpdateAsync(EventDiagMessageDataContract model) {
            return base.Channel.EventDiagMessagesUpdateAsync(model);
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class EventDirectionsServiceClient : System.ServiceModel.ClientBase<Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService.IEventDirectionsService>, Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService.IEventDirectionsService {

        public EventDirectionsServiceClient() {
        }

        public EventDirectionsServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }

        public EventDirectionsServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public EventDirectionsServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public EventDirectionsServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        public EventDirectionDataContract[] EventDirectionsGetAll() {
            return base.Channel.EventDirectionsGetAll();
        }

        public System.Threading.Tasks.Task<EventDirectionDataContract[]> EventDirectionsGetAllAsync() {
            return base.Channel.EventDirectionsGetAllAsync();
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class EventSourcesServiceClient : System.ServiceModel.ClientBase<Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService.IEventSourcesService>, Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService.IEventSourcesService {

        public EventSourcesServiceClient() {
        }

        public EventSourcesServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }

        public EventSourcesServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public EventSourcesServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public EventSourcesServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        public EventSourceDataContract[] EventSourcesGetAll() {
            return base.Channel.EventSourcesGetAll();
        }

        public System.Threading.Tasks.Task<EventSourceDataContract[]> EventSourcesGetAllAsync() {
            return base.Channel.EventSourcesGetAllAsync();
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class EventDiagPermissionsServiceClient : System.ServiceModel.ClientBase<Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService.IEventDiagPermissionsService>, Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService.IEventDiagPermissionsService {

        public EventDiagPermissionsServiceClient() {
        }

        public EventDiagPermissionsServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }

        public EventDiagPermissionsServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public EventDiagPermissionsServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public EventDiagPermissionsServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        public EventDiagPermissionDataContract[] EventDiagPermissionsGetByFirmWareId(int firmWareId) {
            return base.Channel.EventDiagPermissionsGetByFirmWareId(firmWareId);
        }

        public System.Threading.Tasks.Task<EventDiagPermissionDataContract[]> EventDiagPermissionsGetByFirmWareIdAsync(int firmWareId) {
            return base.Channel.EventDiagPermissionsGetByFirmWareIdAsync(firmWareId);
        }

        public EventDiagPermissionDataContract EventDiagPermissionsGetById(int id) {
            return base.Channel.EventDiagPermissionsGetById(id);
        }

        public System.Threading.Tasks.Task<EventDiagPermissionDataContract> EventDiagPermissionsGetByIdAsync(int id) {
            return base.Channel.EventDiagPermissionsGetByIdAsync(id);
        }

        public bool EventDiagPermissionsUpdate(EventDiagPermissionDataContract model) {
            return base.Channel.EventDiagPermissionsUpdate(model);
        }

        public System.Threading.Tasks.Task<bool> EventDiagPermissionsUpdateAsync(EventDiagPermissionDataContract model) {
            return base.Channel.EventDiagPermissionsUpdateAsync(model);
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class EventStatusLayoutsServiceClient : System.ServiceModel.ClientBase<Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService.IEventStatusLayoutsService>, Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService.IEventStatusLayoutsService {

        public EventStatusLayoutsServiceClient() {
        }

        public EventStatusLayoutsServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }

        public EventStatusLayoutsServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public EventStatusLayoutsServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public EventStatusLayoutsServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        public EventStatusLayoutDataContract[] EventStatusLayoutsGetAllByFirmWareId(int firmWareId) {
            return base.Channel.EventStatusLayoutsGetAllByFirmWareId(firmWareId);
        }

        public System.Threading.Tasks.Task<EventStatusLayoutDataContract[]> EventStatusLayoutsGetAllByFirmWareIdAsync(int firmWareId) {
            return base.Channel.EventStatusLayoutsGetAllByFirmWareIdAsync(firmWareId);
        }

        public EventStatusLayoutDataContract[] EventStatusLayoutsGetAll() {
            return base.Channel.EventStatusLayoutsGetAll();
        }

        public System.Threading.Tasks.Task<EventStatusLayoutDataContract[]> EventStatusLayoutsGetAllAsync() {
            return base.Channel.EventStatusLayoutsGetAllAsync();
        }

        public EventStatusLayoutDataContract EventStatusLayoutsAdd(EventStatusLayoutDataContract model) {
            return base.Channel.EventStatusLayoutsAdd(model);
        }

        public System.Threading.Tasks.Task<EventStatusLayoutDataContract> EventStatusLayoutsAddAsync(EventStatusLayoutDataContract model) {
            return base.Channel.EventStatusLayoutsAddAsync(model);
        }

        public bool EventStatusLayoutsDelete(EventStatusLayoutDataContract model) {
            return base.Channel.EventStatusLayoutsDelete(model);
        }

        public System.Threading.Tasks.Task<bool> EventStatusLayoutsDeleteAsync(EventStatusLayoutDataContract model) {
            return base.Channel.EventStatusLayoutsDeleteAsync(model);
        }

        public bool EventStatusLayoutsUpdate(EventStatusLayoutDataContract model) {
            return base.Channel.EventStatusLayoutsUpdate(model);
        }

        public System.Threading.Tasks.Task<bool> EventStatusLayoutsUpdateAsync(EventStatusLayoutDataContract model) {
            return base.Channel.EventStatusLayoutsUpdateAsync(model);
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class TransferFileSoapServiceClient : System.ServiceModel.ClientBase<Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService.ITransferFileSoapService>, Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService.ITransferFileSoapService {

        public TransferFileSoapServiceClient() {
        }

        public TransferFileSoapServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }

        public TransferFileSoapServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public TransferFileSoapServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public TransferFileSoapServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        public System.IO.Stream DownloadCodeMap(int firmWareId) {
            return base.Channel.DownloadCodeMap(firmWareId);
        }

        public System.Threading.Tasks.Task<System.IO.Stream> DownloadCodeMapAsync(int firmWareId) {
            return base.Channel.DownloadCodeMapAsync(firmWareId);
        }

        public System.IO.Stream DownloadDataBaseByHash(System.Guid hash) {
            return base.Channel.DownloadDataBaseByHash(hash);
        }

        public System.Threading.Tasks.Task<System.IO.Stream> DownloadDataBaseByHashAsync(System.Guid hash) {
            return base.Channel.DownloadDataBaseByHashAsync(hash);
        }

        public System.IO.Stream DownloadDataBase() {
            return base.Channel.DownloadDataBase();
        }

        public System.Threading.Tasks.Task<System.IO.Stream> DownloadDataBaseAsync() {
            return base.Channel.DownloadDataBaseAsync();
        }
    }
}
