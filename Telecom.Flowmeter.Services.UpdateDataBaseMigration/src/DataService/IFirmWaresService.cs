using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.Threading.Tasks;

namespace Telecom.Flowmeter.Services.UpdateDataBaseMigration.DataService {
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
}
