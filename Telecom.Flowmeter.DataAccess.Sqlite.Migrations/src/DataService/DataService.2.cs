namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService {
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="DataService.ICategoriesService")]
    public interface ICategoriesService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICategoriesService/CategoriesGetById", ReplyAction="http://tempuri.org/ICategoriesService/CategoriesGetByIdResponse")]
        CategoryDataContract CategoriesGetById(int id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICategoriesService/CategoriesGetById", ReplyAction="http://tempuri.org/ICategoriesService/CategoriesGetByIdResponse")]
        System.Threading.Tasks.Task<CategoryDataContract> CategoriesGetByIdAsync(int id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICategoriesService/CategoriesGetAll", ReplyAction="http://tempuri.org/ICategoriesService/CategoriesGetAllResponse")]
        CategoryDataContract[] CategoriesGetAll();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICategoriesService/CategoriesGetAll", ReplyAction="http://tempuri.org/ICategoriesService/CategoriesGetAllResponse")]
        System.Threading.Tasks.Task<CategoryDataContract[]> CategoriesGetAllAsync();
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="DataService.ICategoryRangesService")]
    public interface ICategoryRangesService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICategoryRangesService/CategoryRangesGetByFirmWareId", ReplyAction="http://tempuri.org/ICategoryRangesService/CategoryRangesGetByFirmWareIdResponse")]
        CategoryRangeDataContract[] CategoryRangesGetByFirmWareId(int firmWareId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICategoryRangesService/CategoryRangesGetByFirmWareId", ReplyAction="http://tempuri.org/ICategoryRangesService/CategoryRangesGetByFirmWareIdResponse")]
        System.Threading.Tasks.Task<CategoryRangeDataContract[]> CategoryRangesGetByFirmWareIdAsync(int firmWareId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICategoryRangesService/CategoryRangesDelete", ReplyAction="http://tempuri.org/ICategoryRangesService/CategoryRangesDeleteResponse")]
        bool CategoryRangesDelete(CategoryRangeDataContract[] models);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICategoryRangesService/CategoryRangesDelete", ReplyAction="http://tempuri.org/ICategoryRangesService/CategoryRangesDeleteResponse")]
        System.Threading.Tasks.Task<bool> CategoryRangesDeleteAsync(CategoryRangeDataContract[] models);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICategoryRangesService/CategoryRangesAdd", ReplyAction="http://tempuri.org/ICategoryRangesService/CategoryRangesAddResponse")]
        void CategoryRangesAdd(CategoryRangeDataContract[] models);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICategoryRangesService/CategoryRangesAdd", ReplyAction="http://tempuri.org/ICategoryRangesService/CategoryRangesAddResponse")]
        System.Threading.Tasks.Task CategoryRangesAddAsync(CategoryRangeDataContract[] models);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICategoryRangesService/CategoryRangesUpdate", ReplyAction="http://tempuri.org/ICategoryRangesService/CategoryRangesUpdateResponse")]
        bool CategoryRangesUpdate(CategoryRangeDataContract[] models);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICategoryRangesService/CategoryRangesUpdate", ReplyAction="http://tempuri.org/ICategoryRangesService/CategoryRangesUpdateResponse")]
        System.Threading.Tasks.Task<bool> CategoryRangesUpdateAsync(CategoryRangeDataContract[] models);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="DataService.IDefinesService")]
    public interface IDefinesService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDefinesService/DefinesGetAll", ReplyAction="http://tempuri.org/IDefinesService/DefinesGetAllResponse")]
        DefineDataContract[] DefinesGetAll(int firmWareId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDefinesService/DefinesGetAll", ReplyAction="http://tempuri.org/IDefinesService/DefinesGetAllResponse")]
        System.Threading.Tasks.Task<DefineDataContract[]> DefinesGetAllAsync(int firmWareId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDefinesService/DefinesDelete", ReplyAction="http://tempuri.org/IDefinesService/DefinesDeleteResponse")]
        bool DefinesDelete(DefineDataContract[] models);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDefinesService/DefinesDelete", ReplyAction="http://tempuri.org/IDefinesService/DefinesDeleteResponse")]
        System.Threading.Tasks.Task<bool> DefinesDeleteAsync(DefineDataContract[] models);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDefinesService/DefinesAdd", ReplyAction="http://tempuri.org/IDefinesService/DefinesAddResponse")]
        void DefinesAdd(DefineDataContract[] models);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDefinesService/DefinesAdd", ReplyAction="http://tempuri.org/IDefinesService/DefinesAddResponse")]
        System.Threading.Tasks.Task DefinesAddAsync(DefineDataContract[] models);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDefinesService/DefinesUpdate", ReplyAction="http://tempuri.org/IDefinesService/DefinesUpdateResponse")]
        bool DefinesUpdate(DefineDataContract[] models);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDefinesService/DefinesUpdate", ReplyAction="http://tempuri.org/IDefinesService/DefinesUpdateResponse")]
        System.Threading.Tasks.Task<bool> DefinesUpdateAsync(DefineDataContract[] models);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="DataService.IDeviceGroupsService")]
    public interface IDeviceGroupsService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDeviceGroupsService/DeviceGroupsGetAll", ReplyAction="http://tempuri.org/IDeviceGroupsService/DeviceGroupsGetAllResponse")]
        DeviceGroupDataContract[] DeviceGroupsGetAll();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDeviceGroupsService/DeviceGroupsGetAll", ReplyAction="http://tempuri.org/IDeviceGroupsService/DeviceGroupsGetAllResponse")]
        System.Threading.Tasks.Task<DeviceGroupDataContract[]> DeviceGroupsGetAllAsync();
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="DataService.IDeviceTypesService")]
    public interface IDeviceTypesService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDeviceTypesService/DeviceTypesGetAll", ReplyAction="http://tempuri.org/IDeviceTypesService/DeviceTypesGetAllResponse")]
        DeviceTypeDataContract[] DeviceTypesGetAll(string computerName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDeviceTypesService/DeviceTypesGetAll", ReplyAction="http://tempuri.org/IDeviceTypesService/DeviceTypesGetAllResponse")]
        System.Threading.Tasks.Task<DeviceTypeDataContract[]> DeviceTypesGetAllAsync(string computerName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDeviceTypesService/DeviceTypesGetById", ReplyAction="http://tempuri.org/IDeviceTypesService/DeviceTypesGetByIdResponse")]
        DeviceTypeDataContract DeviceTypesGetById(int id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDeviceTypesService/DeviceTypesGetById", ReplyAction="http://tempuri.org/IDeviceTypesService/DeviceTypesGetByIdResponse")]
        System.Threading.Tasks.Task<DeviceTypeDataContract> DeviceTypesGetByIdAsync(int id);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="DataService.IEventDiagGroupsService")]
    public interface IEventDiagGroupsService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventDiagGroupsService/EventDiagGroupsGetAll", ReplyAction="http://tempuri.org/IEventDiagGroupsService/EventDiagGroupsGetAllResponse")]
        EventDiagGroupDataContract[] EventDiagGroupsGetAll();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventDiagGroupsService/EventDiagGroupsGetAll", ReplyAction="http://tempuri.org/IEventDiagGroupsService/EventDiagGroupsGetAllResponse")]
        System.Threading.Tasks.Task<EventDiagGroupDataContract[]> EventDiagGroupsGetAllAsync();
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="DataService.IEventDiagMessagesService")]
    public interface IEventDiagMessagesService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventDiagMessagesService/EventDiagMessagesGetAllByFirmWareId", ReplyAction="http://tempuri.org/IEventDiagMessagesService/EventDiagMessagesGetAllByFirmWareIdResp" +
            "onse")]
        EventDiagMessageDataContract[] EventDiagMessagesGetAllByFirmWareId(int firmWareId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventDiagMessagesService/EventDiagMessagesGetAllByFirmWareId", ReplyAction="http://tempuri.org/IEventDiagMessagesService/EventDiagMessagesGetAllByFirmWareIdResp" +
            "onse")]
        System.Threading.Tasks.Task<EventDiagMessageDataContract[]> EventDiagMessagesGetAllByFirmWareIdAsync(int firmWareId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventDiagMessagesService/EventDiagMessagesAdd", ReplyAction="http://tempuri.org/IEventDiagMessagesService/EventDiagMessagesAddResponse")]
        EventDiagMessageDataContract EventDiagMessagesAdd(EventDiagMessageDataContract model);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventDiagMessagesService/EventDiagMessagesAdd", ReplyAction="http://tempuri.org/IEventDiagMessagesService/EventDiagMessagesAddResponse")]
        System.Threading.Tasks.Task<EventDiagMessageDataContract> EventDiagMessagesAddAsync(EventDiagMessageDataContract model);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventDiagMessagesService/EventDiagMessagesDelete", ReplyAction="http://tempuri.org/IEventDiagMessagesService/EventDiagMessagesDeleteResponse")]
        bool EventDiagMessagesDelete(EventDiagMessageDataContract model);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventDiagMessagesService/EventDiagMessagesDelete", ReplyAction="http://tempuri.org/IEventDiagMessagesService/EventDiagMessagesDeleteResponse")]
        System.Threading.Tasks.Task<bool> EventDiagMessagesDeleteAsync(EventDiagMessageDataContract model);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventDiagMessagesService/EventDiagMessagesUpdate", ReplyAction="http://tempuri.org/IEventDiagMessagesService/EventDiagMessagesUpdateResponse")]
        bool EventDiagMessagesUpdate(EventDiagMessageDataContract model);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventDiagMessagesService/EventDiagMessagesUpdate", ReplyAction="http://tempuri.org/IEventDiagMessagesService/EventDiagMessagesUpdateResponse")]
        System.Threading.Tasks.Task<bool> EventDiagMessagesUpdateAsync(EventDiagMessageDataContract model);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="DataService.IEventDiagPermissionsService")]
    public interface IEventDiagPermissionsService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventDiagPermissionsService/EventDiagPermissionsGetByFirmWareId", ReplyAction="http://tempuri.org/IEventDiagPermissionsService/EventDiagPermissionsGetByFirmWareIdRespo" +
            "nse")]
        EventDiagPermissionDataContract[] EventDiagPermissionsGetByFirmWareId(int firmWareId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventDiagPermissionsService/EventDiagPermissionsGetByFirmWareId", ReplyAction="http://tempuri.org/IEventDiagPermissionsService/EventDiagPermissionsGetByFirmWareIdRespo" +
            "nse")]
        System.Threading.Tasks.Task<EventDiagPermissionDataContract[]> EventDiagPermissionsGetByFirmWareIdAsync(int firmWareId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventDiagPermissionsService/EventDiagPermissionsGetById", ReplyAction="http://tempuri.org/IEventDiagPermissionsService/EventDiagPermissionsGetByIdResponse")]
        EventDiagPermissionDataContract EventDiagPermissionsGetById(int id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventDiagPermissionsService/EventDiagPermissionsGetById", ReplyAction="http://tempuri.org/IEventDiagPermissionsService/EventDiagPermissionsGetByIdResponse")]
        System.Threading.Tasks.Task<EventDiagPermissionDataContract> EventDiagPermissionsGetByIdAsync(int id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventDiagPermissionsService/EventDiagPermissionsUpdate", ReplyAction="http://tempuri.org/IEventDiagPermissionsService/EventDiagPermissionsUpdateResponse")]
        bool EventDiagPermissionsUpdate(EventDiagPermissionDataContract model);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventDiagPermissionsService/EventDiagPermissionsUpdate", ReplyAction="http://tempuri.org/IEventDiagPermissionsService/EventDiagPermissionsUpdateResponse")]
        System.Threading.Tasks.Task<bool> EventDiagPermissionsUpdateAsync(EventDiagPermissionDataContract model);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="DataService.IEventDirectionsService")]
    public interface IEventDirectionsService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventDirectionsService/EventDirectionsGetAll", ReplyAction="http://tempuri.org/IEventDirectionsService/EventDirectionsGetAllResponse")]
        EventDirectionDataContract[] EventDirectionsGetAll();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventDirectionsService/EventDirectionsGetAll", ReplyAction="http://tempuri.org/IEventDirectionsService/EventDirectionsGetAllResponse")]
        System.Threading.Tasks.Task<EventDirectionDataContract[]> EventDirectionsGetAllAsync();
    }
}
