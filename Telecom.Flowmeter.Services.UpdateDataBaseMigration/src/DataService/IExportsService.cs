using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.Threading.Tasks;

namespace Telecom.Flowmeter.Services.UpdateDataBaseMigration.DataService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="DataService.IExportsService")]
    public interface IExportsService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IExportsService/GetDevices", ReplyAction="http://tempuri.org/IExportsService/GetDevicesResponse")]
        DeviceDataContract[] GetDevices();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IExportsService/GetDevices", ReplyAction="http://tempuri.org/IExportsService/GetDevicesResponse")]
        System.Threading.Tasks.Task<DeviceDataContract[]> GetDevicesAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IExportsService/ExportsToExcel", ReplyAction="http://tempuri.org/IExportsService/ExportsToExcelResponse")]
        byte[] ExportsToExcel();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IExportsService/ExportsToExcel", ReplyAction="http://tempuri.org/IExportsService/ExportsToExcelResponse")]
        System.Threading.Tasks.Task<byte[]> ExportsToExcelAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IExportsService/GetSlaves", ReplyAction="http://tempuri.org/IExportsService/GetSlavesResponse")]
        SlaveDataContract[] GetSlaves();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IExportsService/GetSlaves", ReplyAction="http://tempuri.org/IExportsService/GetSlavesResponse")]
        System.Threading.Tasks.Task<SlaveDataContract[]> GetSlavesAsync();
    }
}
