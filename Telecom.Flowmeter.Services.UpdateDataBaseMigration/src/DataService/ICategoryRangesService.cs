using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.Threading.Tasks;

namespace Telecom.Flowmeter.Services.UpdateDataBaseMigration.DataService {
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
}
