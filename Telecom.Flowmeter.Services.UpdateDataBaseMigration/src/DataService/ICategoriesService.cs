using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.Threading.Tasks;

namespace Telecom.Flowmeter.Services.UpdateDataBaseMigration.DataService {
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
}
