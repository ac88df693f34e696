using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.Threading.Tasks;

namespace Telecom.Flowmeter.Services.UpdateDataBaseMigration.DataService {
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
}
