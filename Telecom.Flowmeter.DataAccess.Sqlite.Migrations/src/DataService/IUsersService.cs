namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService
{
    using System.ServiceModel;
    using System.Threading.Tasks;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="DataService.IUsersService")]
    public interface IUsersService
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUsersService/UsersGetAll", ReplyAction="http://tempuri.org/IUsersService/UsersGetAllResponse")]
        UserDataContract[] UsersGetAll();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUsersService/UsersGetAll", ReplyAction="http://tempuri.org/IUsersService/UsersGetAllResponse")]
        System.Threading.Tasks.Task<UserDataContract[]> UsersGetAllAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUsersService/UsersGetById", ReplyAction="http://tempuri.org/IUsersService/UsersGetByIdResponse")]
        UserDataContract UsersGetById(int id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUsersService/UsersGetById", ReplyAction="http://tempuri.org/IUsersService/UsersGetByIdResponse")]
        System.Threading.Tasks.Task<UserDataContract> UsersGetByIdAsync(int id);
    }
    
}
