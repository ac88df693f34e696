namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class FirmWaresServiceClient : System.ServiceModel.ClientBase<IFirmWaresService>, IFirmWaresService {
        public FirmWaresServiceClient() {
        }

        public FirmWaresServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }

        public FirmWaresServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public FirmWaresServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public FirmWaresServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        public FirmWareDataContract FirmWaresAdd(FirmWareDataContract model, FirmWareDataContract firmwareVersionForCloning) {
            return base.Channel.FirmWaresAdd(model, firmwareVersionForCloning);
        }

        public System.Threading.Tasks.Task<FirmWareDataContract> FirmWaresAddAsync(FirmWareDataContract model, FirmWareDataContract firmwareVersionForCloning) {
            return base.Channel.FirmWaresAddAsync(model, firmwareVersionForCloning);
        }

        public bool FirmWaresDelete(FirmWareDataContract model) {
            return base.Channel.FirmWaresDelete(model);
        }

        public System.Threading.Tasks.Task<bool> FirmWaresDeleteAsync(FirmWareDataContract model) {
            return base.Channel.FirmWaresDeleteAsync(model);
        }

        public FirmWareDataContract[] FirmWaresGetAll(string computerName) {
            return base.Channel.FirmWaresGetAll(computerName);
        }

        public System.Threading.Tasks.Task<FirmWareDataContract[]> FirmWaresGetAllAsync(string computerName) {
            return base.Channel.FirmWaresGetAllAsync(computerName);
        }

        public FirmWareDataContract FirmWaresGetById(int id) {
            return base.Channel.FirmWaresGetById(id);
        }

        public System.Threading.Tasks.Task<FirmWareDataContract> FirmWaresGetByIdAsync(int id) {
            return base.Channel.FirmWaresGetByIdAsync(id);
        }

        public bool FirmWaresUpdate(FirmWareDataContract model) {
            return base.Channel.FirmWaresUpdate(model);
        }

        public System.Threading.Tasks.Task<bool> FirmWaresUpdateAsync(FirmWareDataContract model) {
            return base.Channel.FirmWaresUpdateAsync(model);
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class DeviceGroupsServiceClient : System.ServiceModel.ClientBase<IDeviceGroupsService>, IDeviceGroupsService {
        public DeviceGroupsServiceClient() {
        }

        public DeviceGroupsServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }

        public DeviceGroupsServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public DeviceGroupsServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public DeviceGroupsServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        public DeviceGroupDataContract[] DeviceGroupsGetAll() {
            return base.Channel.DeviceGroupsGetAll();
        }

        public System.Threading.Tasks.Task<DeviceGroupDataContract[]> DeviceGroupsGetAllAsync() {
            return base.Channel.DeviceGroupsGetAllAsync();
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class GroupsServiceClient : System.ServiceModel.ClientBase<IGroupsService>, IGroupsService {
        public GroupsServiceClient() {
        }

        public GroupsServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }

        public GroupsServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public GroupsServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public GroupsServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        public GroupDataContract GroupsGetHierarchy(int firmWareId) {
            return base.Channel.GroupsGetHierarchy(firmWareId);
        }

        public System.Threading.Tasks.Task<GroupDataContract> GroupsGetHierarchyAsync(int firmWareId) {
            return base.Channel.GroupsGetHierarchyAsync(firmWareId);
        }

        public GroupDataContract GroupsAdd(GroupDataContract model) {
            return base.Channel.GroupsAdd(model);
        }

        public System.Threading.Tasks.Task<GroupDataContract> GroupsAddAsync(GroupDataContract model) {
            return base.Channel.GroupsAddAsync(model);
        }

        public bool GroupsDelete(GroupDataContract model) {
            return base.Channel.GroupsDelete(model);
        }

        public System.Threading.Tasks.Task<bool> GroupsDeleteAsync(GroupDataContract model) {
            return base.Channel.GroupsDeleteAsync(model);
        }

        public GroupDataContract GroupsGetById(int id) {
            return base.Channel.GroupsGetById(id);
        }

        public System.Threading.Tasks.Task<GroupDataContract> GroupsGetByIdAsync(int id) {
            return base.Channel.GroupsGetByIdAsync(id);
        }

        public bool GroupsUpdate(GroupDataContract model) {
            return base.Channel.GroupsUpdate(model);
        }

        public System.Threading.Tasks.Task<bool> GroupsUpdateAsync(GroupDataContract model) {
            return base.Channel.GroupsUpdateAsync(model);
        }

        public bool GroupsMove(GroupDataContract source, GroupDataContract target) {
            return base.Channel.GroupsMove(source, target);
        }

        public System.Threading.Tasks.Task<bool> GroupsMoveAsync(GroupDataContract source, GroupDataContract target) {
            return base.Channel.GroupsMoveAsync(source, target);
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class RegistersServiceClient : System.ServiceModel.ClientBase<IRegistersService>, IRegistersService {
        public RegistersServiceClient() {
        }

        public RegistersServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }

        public RegistersServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public RegistersServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public RegistersServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        public RegisterDataContract RegistersGetById(int id) {
            return base.Channel.RegistersGetById(id);
        }

        public System.Threading.Tasks.Task<RegisterDataContract> RegistersGetByIdAsync(int id) {
            return base.Channel.RegistersGetByIdAsync(id);
        }

        public RegisterDataContract[] RegistersGetAllByFirmWareId(int firmWareId) {
            return base.Channel.RegistersGetAllByFirmWareId(firmWareId);
        }

        public System.Threading.Tasks.Task<RegisterDataContract[]> RegistersGetAllByFirmWareIdAsync(int firmWareId) {
            return base.Channel.RegistersGetAllByFirmWareIdAsync(firmWareId);
        }

        public RegisterDataContract[] RegistersGetByGroup(int firmWareId, System.Nullable<int> groupId) {
            return base.Channel.RegistersGetByGroup(firmWareId, groupId);
        }

        public System.Threading.Tasks.Task<RegisterDataContract[]> RegistersGetByGroupAsync(int firmWareId, System.Nullable<int> groupId) {
            return base.Channel.RegistersGetByGroupAsync(firmWareId, groupId);
        }

        public RegisterDataContract RegistersAdd(RegisterDataContract model) {
            return base.Channel.RegistersAdd(model);
        }

        public System.Threading.Tasks.Task<RegisterDataContract> RegistersAddAsync(RegisterDataContract model) {
            return base.Channel.RegistersAddAsync(model);
        }

        public RegisterDataContract RegistersUpdate(RegisterDataContract model) {
            return base.Channel.RegistersUpdate(model);
        }

        public System.Threading.Tasks.Task<RegisterDataContract> RegistersUpdateAsync(RegisterDataContract model) {
            return base.Channel.RegistersUpdateAsync(model);
        }

        public bool RegistersDelete(RegisterDataContract[] models) {
            return base.Channel.RegistersDelete(models);
        }

        public System.Threading.Tasks.Task<bool> RegistersDeleteAsync(RegisterDataContract[] models) {
            return base.Channel.RegistersDeleteAsync(models);
        }

        public void RegistersOffset(RegisterDataContract[] models, int newAddress) {
            base.Channel.RegistersOffset(models, newAddress);
        }

        public System.Threading.Tasks.Task RegistersOffsetAsync(RegisterDataContract[] models, int newAddress) {
            return base.Channel.RegistersOffsetAsync(models, newAddress);
        }

        public bool RegistersMove(RegisterDataContract source, GroupDataContract target) {
            return base.Channel.RegistersMove(source, target);
        }

        public System.Threading.Tasks.Task<bool> RegistersMoveAsync(RegisterDataContract source, GroupDataContract target) {
            return base.Channel.RegistersMoveAsync(source, target);
        }

        public bool RegistersInsertAfter(RegisterDataContract inserted, RegisterDataContract registerAfter) {
            return base.Channel.RegistersInsertAfter(inserted, registerAfter);
        }

        public System.Threading.Tasks.Task<bool> RegistersInsertAfterAsync(RegisterDataContract inserted, RegisterDataContract registerAfter) {
            return base.Channel.RegistersInsertAfterAsync(inserted, registerAfter);
        }

        public bool RegistersInsertBefore(RegisterDataContract inserted, RegisterDataContract registerBefore) {
            return base.Channel.RegistersInsertBefore(inserted, registerBefore);
        }

        public System.Threading.Tasks.Task<bool> RegistersInsertBeforeAsync(RegisterDataContract inserted, RegisterDataContract registerBefore) {
            return base.Channel.RegistersInsertBeforeAsync(inserted, registerBefore);
        }

        public string[] RegistersValidate(int firmWareId) {
            return base.Channel.RegistersValidate(firmWareId);
        }

        public System.Threading.Tasks.Task<string[]> RegistersValidateAsync(int firmWareId) {
            return base.Channel.RegistersValidateAsync(firmWareId);
        }

        public bool RegistersResetBackupAddress(int firmWareId) {
            return base.Channel.RegistersResetBackupAddress(firmWareId);
        }

        public System.Threading.Tasks.Task<bool> RegistersResetBackupAddressAsync(int firmWareId) {
            return base.Channel.RegistersResetBackupAddressAsync(firmWareId);
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class RegisterTypesServiceClient : System.ServiceModel.ClientBase<IRegisterTypesService>, IRegisterTypesService {
        public RegisterTypesServiceClient() {
        }

        public RegisterTypesServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }

        public RegisterTypesServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public RegisterTypesServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public RegisterTypesServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        public RegisterTypeDataContract[] RegisterTypesGetAll() {
            return base.Channel.RegisterTypesGetAll();
        }

        public System.Threading.Tasks.Task<RegisterTypeDataContract[]> RegisterTypesGetAllAsync() {
            return base.Channel.RegisterTypesGetAllAsync();
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class UnitsServiceClient : System.ServiceModel.ClientBase<IUnitsService>, IUnitsService {
        public UnitsServiceClient() {
        }

        public UnitsServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }

        public UnitsServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public UnitsServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public UnitsServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        public UnitsDataContract[] UnitsGetAll() {
            return base.Channel.UnitsGetAll();
        }

        public System.Threading.Tasks.Task<UnitsDataContract[]> UnitsGetAllAsync() {
            return base.Channel.UnitsGetAllAsync();
        }

        public UnitsDefaultDataContract[] UnitsGetDefault(int firmWareId) {
            return base.Channel.UnitsGetDefault(firmWareId);
        }

        public System.Threading.Tasks.Task<UnitsDefaultDataContract[]> UnitsGetDefaultAsync(int firmWareId) {
            return base.Channel.UnitsGetDefaultAsync(firmWareId);
        }

        public UnitsDefaultDataContract[] UnitsGetAllDefault() {
            return base.Channel.UnitsGetAllDefault();
        }

        public System.Threading.Tasks.Task<UnitsDefaultDataContract[]> UnitsGetAllDefaultAsync() {
            return base.Channel.UnitsGetAllDefaultAsync();
        }

        public UnitsValueDataContract[] UnitsGetAllUnitsValue() {
            return base.Channel.UnitsGetAllUnitsValue();
        }

        public System.Threading.Tasks.Task<UnitsValueDataContract[]> UnitsGetAllUnitsValueAsync() {
            return base.Channel.UnitsGetAllUnitsValueAsync();
        }
    }
}
