using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.Threading.Tasks;

namespace Telecom.Flowmeter.Services.UpdateDataBaseMigration.DataService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="DataService.IDeviceGroupsService")]
    public interface IDeviceGroupsService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDeviceGroupsService/DeviceGroupsGetAll", ReplyAction="http://tempuri.org/IDeviceGroupsService/DeviceGroupsGetAllResponse")]
        DeviceGroupDataContract[] DeviceGroupsGetAll();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDeviceGroupsService/DeviceGroupsGetAll", ReplyAction="http://tempuri.org/IDeviceGroupsService/DeviceGroupsGetAllResponse")]
        System.Threading.Tasks.Task<DeviceGroupDataContract[]> DeviceGroupsGetAllAsync();
    }
}
