using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.Threading.Tasks;

namespace Telecom.Flowmeter.Services.UpdateDataBaseMigration.DataService {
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
}
