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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="DataService.IEventMessagesService")]
    public interface IEventMessagesService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventMessagesService/EventMessagesGetAllByFirmWareId", ReplyAction="http://tempuri.org/IEventMessagesService/EventMessagesGetAllByFirmWareIdResponse")]
        EventMessageDataContract[] EventMessagesGetAllByFirmWareId(int firmWareId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventMessagesService/EventMessagesGetAllByFirmWareId", ReplyAction="http://tempuri.org/IEventMessagesService/EventMessagesGetAllByFirmWareIdResponse")]
        System.Threading.Tasks.Task<EventMessageDataContract[]> EventMessagesGetAllByFirmWareIdAsync(int firmWareId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventMessagesService/EventMessagesGetAll", ReplyAction="http://tempuri.org/IEventMessagesService/EventMessagesGetAllResponse")]
        EventMessageDataContract[] EventMessagesGetAll();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventMessagesService/EventMessagesGetAll", ReplyAction="http://tempuri.org/IEventMessagesService/EventMessagesGetAllResponse")]
        System.Threading.Tasks.Task<EventMessageDataContract[]> EventMessagesGetAllAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventMessagesService/EventMessagesAdd", ReplyAction="http://tempuri.org/IEventMessagesService/EventMessagesAddResponse")]
        EventMessageDataContract EventMessagesAdd(EventMessageDataContract model);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventMessagesService/EventMessagesAdd", ReplyAction="http://tempuri.org/IEventMessagesService/EventMessagesAddResponse")]
        System.Threading.Tasks.Task<EventMessageDataContract> EventMessagesAddAsync(EventMessageDataContract model);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventMessagesService/EventMessagesDelete", ReplyAction="http://tempuri.org/IEventMessagesService/EventMessagesDeleteResponse")]
        bool EventMessagesDelete(EventMessageDataContract model);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventMessagesService/EventMessagesDelete", ReplyAction="http://tempuri.org/IEventMessagesService/EventMessagesDeleteResponse")]
        System.Threading.Tasks.Task<bool> EventMessagesDeleteAsync(EventMessageDataContract model);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventMessagesService/EventMessagesUpdate", ReplyAction="http://tempuri.org/IEventMessagesService/EventMessagesUpdateResponse")]
        bool EventMessagesUpdate(EventMessageDataContract model);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventMessagesService/EventMessagesUpdate", ReplyAction="http://tempuri.org/IEventMessagesService/EventMessagesUpdateResponse")]
        System.Threading.Tasks.Task<bool> EventMessagesUpdateAsync(EventMessageDataContract model);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="DataService.IEventSeveritiesService")]
    public interface IEventSeveritiesService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventSeveritiesService/EventSeveritiesGetAll", ReplyAction="http://tempuri.org/IEventSeveritiesService/EventSeveritiesGetAllResponse")]
        EventSeverityDataContract[] EventSeveritiesGetAll();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventSeveritiesService/EventSeveritiesGetAll", ReplyAction="http://tempuri.org/IEventSeveritiesService/EventSeveritiesGetAllResponse")]
        System.Threading.Tasks.Task<EventSeverityDataContract[]> EventSeveritiesGetAllAsync();
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="DataService.IEventSourcesService")]
    public interface IEventSourcesService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventSourcesService/EventSourcesGetAll", ReplyAction="http://tempuri.org/IEventSourcesService/EventSourcesGetAllResponse")]
        EventSourceDataContract[] EventSourcesGetAll();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventSourcesService/EventSourcesGetAll", ReplyAction="http://tempuri.org/IEventSourcesService/EventSourcesGetAllResponse")]
        System.Threading.Tasks.Task<EventSourceDataContract[]> EventSourcesGetAllAsync();
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="DataService.IEventStatusLayoutsService")]
    public interface IEventStatusLayoutsService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventStatusLayoutsService/EventStatusLayoutsGetAllByFirmWareId", ReplyAction="http://tempuri.org/IEventStatusLayoutsService/EventStatusLayoutsGetAllByFirmWareIdResponse")]
        EventStatusLayoutDataContract[] EventStatusLayoutsGetAllByFirmWareId(int firmWareId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventStatusLayoutsService/EventStatusLayoutsGetAllByFirmWareId", ReplyAction="http://tempuri.org/IEventStatusLayoutsService/EventStatusLayoutsGetAllByFirmWareIdResponse")]
        System.Threading.Tasks.Task<EventStatusLayoutDataContract[]> EventStatusLayoutsGetAllByFirmWareIdAsync(int firmWareId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventStatusLayoutsService/EventStatusLayoutsGetAll", ReplyAction="http://tempuri.org/IEventStatusLayoutsService/EventStatusLayoutsGetAllResponse")]
        EventStatusLayoutDataContract[] EventStatusLayoutsGetAll();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventStatusLayoutsService/EventStatusLayoutsGetAll", ReplyAction="http://tempuri.org/IEventStatusLayoutsService/EventStatusLayoutsGetAllResponse")]
        System.Threading.Tasks.Task<EventStatusLayoutDataContract[]> EventStatusLayoutsGetAllAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventStatusLayoutsService/EventStatusLayoutsAdd", ReplyAction="http://tempuri.org/IEventStatusLayoutsService/EventStatusLayoutsAddResponse")]
        EventStatusLayoutDataContract EventStatusLayoutsAdd(EventStatusLayoutDataContract model);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventStatusLayoutsService/EventStatusLayoutsAdd", ReplyAction="http://tempuri.org/IEventStatusLayoutsService/EventStatusLayoutsAddResponse")]
        System.Threading.Tasks.Task<EventStatusLayoutDataContract> EventStatusLayoutsAddAsync(EventStatusLayoutDataContract model);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventStatusLayoutsService/EventStatusLayoutsDelete", ReplyAction="http://tempuri.org/IEventStatusLayoutsService/EventStatusLayoutsDeleteResponse")]
        bool EventStatusLayoutsDelete(EventStatusLayoutDataContract model);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventStatusLayoutsService/EventStatusLayoutsDelete", ReplyAction="http://tempuri.org/IEventStatusLayoutsService/EventStatusLayoutsDeleteResponse")]
        System.Threading.Tasks.Task<bool> EventStatusLayoutsDeleteAsync(EventStatusLayoutDataContract model);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventStatusLayoutsService/EventStatusLayoutsUpdate", ReplyAction="http://tempuri.org/IEventStatusLayoutsService/EventStatusLayoutsUpdateResponse")]
        bool EventStatusLayoutsUpdate(EventStatusLayoutDataContract model);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEventStatusLayoutsService/EventStatusLayoutsUpdate", ReplyAction="http://tempuri.org/IEventStatusLayoutsService/EventStatusLayoutsUpdateResponse")]
        System.Threading.Tasks.Task<bool> EventStatusLayoutsUpdateAsync(EventStatusLayoutDataContract model);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="DataService.IExportsService")]
    public interface IExportsService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IExportsService/GetDevice", ReplyAction="http://tempuri.org/IExportsService/GetDeviceResponse")]
        DeviceDataContract GetDevice();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IExportsService/GetDevice", ReplyAction="http://tempuri.org/IExportsService/GetDeviceResponse")]
        System.Threading.Tasks.Task<DeviceDataContract> GetDeviceAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IExportsService/ExportsToExcel", ReplyAction="http://tempuri.org/IExportsService/ExportsToExcelResponse")]
        byte[] ExportsToExcel();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IExportsService/ExportsToExcel", ReplyAction="http://tempuri.org/IExportsService/ExportsToExcelResponse")]
        System.Threading.Tasks.Task<byte[]> ExportsToExcelAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IExportsService/GetSlaves", ReplyAction="http://tempuri.org/IExportsService/GetSlavesResponse")]
        SlaveDataContract[] GetSlaves();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IExportsService/GetSlaves", ReplyAction="http://tempuri.org/IExportsService/GetSlavesResponse")]
        System.Threading.Tasks.Task<SlaveDataContract[]> GetSlavesAsync();
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="DataService.IFirmWaresService")]
    public interface IFirmWaresService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFirmWaresService/FirmWaresAdd", ReplyAction="http://tempuri.org/IFirmWaresService/FirmWaresAddResponse")]
        FirmWareDataContract FirmWaresAdd(FirmWareDataContract model, FirmWareDataContract firmwareVersionForCloning);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFirmWaresService/FirmWaresAdd", ReplyAction="http://tempuri.org/IFirmWaresService/FirmWaresAddResponse")]
        System.Threading.Tasks.Task<FirmWareDataContract> FirmWaresAddAsync(FirmWareDataContract model, FirmWareDataContract firmwareVersionForCloning);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFirmWaresService/FirmWaresDelete", ReplyAction="http://tempuri.org/IFirmWaresService/FirmWaresDeleteResponse")]
        bool FirmWaresDelete(FirmWareDataContract model);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFirmWaresService/FirmWaresDelete", ReplyAction="http://tempuri.org/IFirmWaresService/FirmWaresDeleteResponse")]
        System.Threading.Tasks.Task<bool> FirmWaresDeleteAsync(FirmWareDataContract model);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFirmWaresService/FirmWaresGetAll", ReplyAction="http://tempuri.org/IFirmWaresService/FirmWaresGetAllResponse")]
        FirmWareDataContract[] FirmWaresGetAll(string computerName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFirmWaresService/FirmWaresGetAll", ReplyAction="http://tempuri.org/IFirmWaresService/FirmWaresGetAllResponse")]
        System.Threading.Tasks.Task<FirmWareDataContract[]> FirmWaresGetAllAsync(string computerName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFirmWaresService/FirmWaresGetById", ReplyAction="http://tempuri.org/IFirmWaresService/FirmWaresGetByIdResponse")]
        FirmWareDataContract FirmWaresGetById(int id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFirmWaresService/FirmWaresGetById", ReplyAction="http://tempuri.org/IFirmWaresService/FirmWaresGetByIdResponse")]
        System.Threading.Tasks.Task<FirmWareDataContract> FirmWaresGetByIdAsync(int id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFirmWaresService/FirmWaresUpdate", ReplyAction="http://tempuri.org/IFirmWaresService/FirmWaresUpdateResponse")]
        bool FirmWaresUpdate(FirmWareDataContract model);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFirmWaresService/FirmWaresUpdate", ReplyAction="http://tempuri.org/IFirmWaresService/FirmWaresUpdateResponse")]
        System.Threading.Tasks.Task<bool> FirmWaresUpdateAsync(FirmWareDataContract model);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="DataService.IGroupsService")]
    public interface IGroupsService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IGroupsService/GroupsGetHierarchy", ReplyAction="http://tempuri.org/IGroupsService/GroupsGetHierarchyResponse")]
        GroupDataContract GroupsGetHierarchy(int firmWareId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IGroupsService/GroupsGetHierarchy", ReplyAction="http://tempuri.org/IGroupsService/GroupsGetHierarchyResponse")]
        System.Threading.Tasks.Task<GroupDataContract> GroupsGetHierarchyAsync(int firmWareId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IGroupsService/GroupsAdd", ReplyAction="http://tempuri.org/IGroupsService/GroupsAddResponse")]
        GroupDataContract GroupsAdd(GroupDataContract model);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IGroupsService/GroupsAdd", ReplyAction="http://tempuri.org/IGroupsService/GroupsAddResponse")]
        System.Threading.Tasks.Task<GroupDataContract> GroupsAddAsync(GroupDataContract model);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IGroupsService/GroupsDelete", ReplyAction="http://tempuri.org/IGroupsService/GroupsDeleteResponse")]
        bool GroupsDelete(GroupDataContract model);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IGroupsService/GroupsDelete", ReplyAction="http://tempuri.org/IGroupsService/GroupsDeleteResponse")]
        System.Threading.Tasks.Task<bool> GroupsDeleteAsync(GroupDataContract model);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IGroupsService/GroupsGetById", ReplyAction="http://tempuri.org/IGroupsService/GroupsGetByIdResponse")]
        GroupDataContract GroupsGetById(int id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IGroupsService/GroupsGetById", ReplyAction="http://tempuri.org/IGroupsService/GroupsGetByIdResponse")]
        System.Threading.Tasks.Task<GroupDataContract> GroupsGetByIdAsync(int id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IGroupsService/GroupsUpdate", ReplyAction="http://tempuri.org/IGroupsService/GroupsUpdateResponse")]
        bool GroupsUpdate(GroupDataContract model);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IGroupsService/GroupsUpdate", ReplyAction="http://tempuri.org/IGroupsService/GroupsUpdateResponse")]
        System.Threading.Tasks.Task<bool> GroupsUpdateAsync(GroupDataContract model);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IGroupsService/GroupsMove", ReplyAction="http://tempuri.org/IGroupsService/GroupsMoveResponse")]
        bool GroupsMove(GroupDataContract source, GroupDataContract target);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IGroupsService/GroupsMove", ReplyAction="http://tempuri.org/IGroupsService/GroupsMoveResponse")]
        System.Threading.Tasks.Task<bool> GroupsMoveAsync(GroupDataContract source, GroupDataContract target);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="DataService.IPermissionsService")]
    public interface IPermissionsService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPermissionsService/PermissionsSetPermissions", ReplyAction="http://tempuri.org/IPermissionsService/PermissionsSetPermissionsResponse")]
        void PermissionsSetPermissions(RegisterDataContract[] registers);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPermissionsService/PermissionsSetPermissions", ReplyAction="http://tempuri.org/IPermissionsService/PermissionsSetPermissionsResponse")]
        System.Threading.Tasks.Task PermissionsSetPermissionsAsync(RegisterDataContract[] registers);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="DataService.IRegisterTypesService")]
    public interface IRegisterTypesService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IRegisterTypesService/RegisterTypesGetAll", ReplyAction="http://tempuri.org/IRegisterTypesService/RegisterTypesGetAllResponse")]
        RegisterTypeDataContract[] RegisterTypesGetAll();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IRegisterTypesService/RegisterTypesGetAll", ReplyAction="http://tempuri.org/IRegisterTypesService/RegisterTypesGetAllResponse")]
        System.Threading.Tasks.Task<RegisterTypeDataContract[]> RegisterTypesGetAllAsync();
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="DataService.IRegistersService")]
    public interface IRegistersService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IRegistersService/RegistersGetById", ReplyAction="http://tempuri.org/IRegistersService/RegistersGetByIdResponse")]
        RegisterDataContract RegistersGetById(int id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IRegistersService/RegistersGetById", ReplyAction="http://tempuri.org/IRegistersService/RegistersGetByIdResponse")]
        System.Threading.Tasks.Task<RegisterDataContract> RegistersGetByIdAsync(int id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IRegistersService/RegistersGetAllByFirmWareId", ReplyAction="http://tempuri.org/IRegistersService/RegistersGetAllByFirmWareIdResponse")]
        RegisterDataContract[] RegistersGetAllByFirmWareId(int firmWareId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IRegistersService/RegistersGetAllByFirmWareId", ReplyAction="http://tempuri.org/IRegistersService/RegistersGetAllByFirmWareIdResponse")]
        System.Threading.Tasks.Task<RegisterDataContract[]> RegistersGetAllByFirmWareIdAsync(int firmWareId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IRegistersService/RegistersGetByGroup", ReplyAction="http://tempuri.org/IRegistersService/RegistersGetByGroupResponse")]
        RegisterDataContract[] RegistersGetByGroup(int firmWareId, System.Nullable<int> groupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IRegistersService/RegistersGetByGroup", ReplyAction="http://tempuri.org/IRegistersService/RegistersGetByGroupResponse")]
        System.Threading.Tasks.Task<RegisterDataContract[]> RegistersGetByGroupAsync(int firmWareId, System.Nullable<int> groupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IRegistersService/RegistersAdd", ReplyAction="http://tempuri.org/IRegistersService/RegistersAddResponse")]
        RegisterDataContract RegistersAdd(RegisterDataContract model);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IRegistersService/RegistersAdd", ReplyAction="http://tempuri.org/IRegistersService/RegistersAddResponse")]
        System.Threading.Tasks.Task<RegisterDataContract> RegistersAddAsync(RegisterDataContract model);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IRegistersService/RegistersUpdate", ReplyAction="http://tempuri.org/IRegistersService/RegistersUpdateResponse")]
        RegisterDataContract RegistersUpdate(RegisterDataContract model);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IRegistersService/RegistersUpdate", ReplyAction="http://tempuri.org/IRegistersService/RegistersUpdateResponse")]
        System.Threading.Tasks.Task<RegisterDataContract> RegistersUpdateAsync(RegisterDataContract model);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IRegistersService/RegistersDelete", ReplyAction="http://tempuri.org/IRegistersService/RegistersDeleteResponse")]
        bool RegistersDelete(RegisterDataContract[] models);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IRegistersService/RegistersDelete", ReplyAction="http://tempuri.org/IRegistersService/RegistersDeleteResponse")]
        System.Threading.Tasks.Task<bool> RegistersDeleteAsync(RegisterDataContract[] models);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IRegistersService/RegistersOffset", ReplyAction="http://tempuri.org/IRegistersService/RegistersOffsetResponse")]
        void RegistersOffset(RegisterDataContract[] models, int newAddress);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IRegistersService/RegistersOffset", ReplyAction="http://tempuri.org/IRegistersService/RegistersOffsetResponse")]
        System.Threading.Tasks.Task RegistersOffsetAsync(RegisterDataContract[] models, int newAddress);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IRegistersService/RegistersMove", ReplyAction="http://tempuri.org/IRegistersService/RegistersMoveResponse")]
        bool RegistersMove(RegisterDataContract source, GroupDataContract target);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IRegistersService/RegistersMove", ReplyAction="http://tempuri.org/IRegistersService/RegistersMoveResponse")]
        System.Threading.Tasks.Task<bool> RegistersMoveAsync(RegisterDataContract source, GroupDataContract target);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IRegistersService/RegistersInsertAfter", ReplyAction="http://tempuri.org/IRegistersService/RegistersInsertAfterResponse")]
        bool RegistersInsertAfter(RegisterDataContract inserted, RegisterDataContract registerAfter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IRegistersService/RegistersInsertAfter", ReplyAction="http://tempuri.org/IRegistersService/RegistersInsertAfterResponse")]
        System.Threading.Tasks.Task<bool> RegistersInsertAfterAsync(RegisterDataContract inserted, RegisterDataContract registerAfter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IRegistersService/RegistersInsertBefore", ReplyAction="http://tempuri.org/IRegistersService/RegistersInsertBeforeResponse")]
        bool RegistersInsertBefore(RegisterDataContract inserted, RegisterDataContract registerBefore);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IRegistersService/RegistersInsertBefore", ReplyAction="http://tempuri.org/IRegistersService/RegistersInsertBeforeResponse")]
        System.Threading.Tasks.Task<bool> RegistersInsertBeforeAsync(RegisterDataContract inserted, RegisterDataContract registerBefore);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IRegistersService/RegistersValidate", ReplyAction="http://tempuri.org/IRegistersService/RegistersValidateResponse")]
        string[] RegistersValidate(int firmWareId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IRegistersService/RegistersValidate", ReplyAction="http://tempuri.org/IRegistersService/RegistersValidateResponse")]
        System.Threading.Tasks.Task<string[]> RegistersValidateAsync(int firmWareId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IRegistersService/RegistersResetBackupAddress", ReplyAction="http://tempuri.org/IRegistersService/RegistersResetBackupAddressResponse")]
        bool RegistersResetBackupAddress(int firmWareId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IRegistersService/RegistersResetBackupAddress", ReplyAction="http://tempuri.org/IRegistersService/RegistersResetBackupAddressResponse")]
        System.Threading.Tasks.Task<bool> RegistersResetBackupAddressAsync(int firmWareId);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="DataService.IReleaseService")]
    public interface IReleaseService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IReleaseService/ReleaseGetVerion", ReplyAction="http://tempuri.org/IReleaseService/ReleaseGetVerionResponse")]
        VersionDataContract ReleaseGetVerion();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IReleaseService/ReleaseGetVerion", ReplyAction="http://tempuri.org/IReleaseService/ReleaseGetVerionResponse")]
        System.Threading.Tasks.Task<VersionDataContract> ReleaseGetVerionAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IReleaseService/GetActualSqliteDataBase", ReplyAction="http://tempuri.org/IReleaseService/GetActualSqliteDataBaseResponse")]
        SqliteDataBaseDataContract GetActualSqliteDataBase();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IReleaseService/GetActualSqliteDataBase", ReplyAction="http://tempuri.org/IReleaseService/GetActualSqliteDataBaseResponse")]
        System.Threading.Tasks.Task<SqliteDataBaseDataContract> GetActualSqliteDataBaseAsync();
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="DataService.ITransferFileSoapService")]
    public interface ITransferFileSoapService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITransferFileSoapService/DownloadCodeMap", ReplyAction="http://tempuri.org/ITransferFileSoapService/DownloadCodeMapResponse")]
        System.IO.Stream DownloadCodeMap(int firmWareId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITransferFileSoapService/DownloadCodeMap", ReplyAction="http://tempuri.org/ITransferFileSoapService/DownloadCodeMapResponse")]
        System.Threading.Tasks.Task<System.IO.Stream> DownloadCodeMapAsync(int firmWareId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITransferFileSoapService/DownloadDataBaseByHash", ReplyAction="http://tempuri.org/ITransferFileSoapService/DownloadDataBaseByHashResponse")]
        System.IO.Stream DownloadDataBaseByHash(System.Guid hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITransferFileSoapService/DownloadDataBaseByHash", ReplyAction="http://tempuri.org/ITransferFileSoapService/DownloadDataBaseByHashResponse")]
        System.Threading.Tasks.Task<System.IO.Stream> DownloadDataBaseByHashAsync(System.Guid hash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITransferFileSoapService/DownloadDataBase", ReplyAction="http://tempuri.org/ITransferFileSoapService/DownloadDataBaseResponse")]
        System.IO.Stream DownloadDataBase();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITransferFileSoapService/DownloadDataBase", ReplyAction="http://tempuri.org/ITransferFileSoapService/DownloadDataBaseResponse")]
        System.Threading.Tasks.Task<System.IO.Stream> DownloadDataBaseAsync();
    }
}
