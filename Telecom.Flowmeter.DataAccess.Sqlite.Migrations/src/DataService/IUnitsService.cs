namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService
{
    using System.ServiceModel;
    using System.Threading.Tasks;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="DataService.IUnitsService")]
    public interface IUnitsService
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUnitsService/UnitsGetAll", ReplyAction="http://tempuri.org/IUnitsService/UnitsGetAllResponse")]
        UnitsDataContract[] UnitsGetAll();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUnitsService/UnitsGetAll", ReplyAction="http://tempuri.org/IUnitsService/UnitsGetAllResponse")]
        System.Threading.Tasks.Task<UnitsDataContract[]> UnitsGetAllAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUnitsService/UnitsGetDefault", ReplyAction="http://tempuri.org/IUnitsService/UnitsGetDefaultResponse")]
        UnitsDefaultDataContract[] UnitsGetDefault(int firmWareId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUnitsService/UnitsGetDefault", ReplyAction="http://tempuri.org/IUnitsService/UnitsGetDefaultResponse")]
        System.Threading.Tasks.Task<UnitsDefaultDataContract[]> UnitsGetDefaultAsync(int firmWareId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUnitsService/UnitsGetAllDefault", ReplyAction="http://tempuri.org/IUnitsService/UnitsGetAllDefaultResponse")]
        UnitsDefaultDataContract[] UnitsGetAllDefault();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUnitsService/UnitsGetAllDefault", ReplyAction="http://tempuri.org/IUnitsService/UnitsGetAllDefaultResponse")]
        System.Threading.Tasks.Task<UnitsDefaultDataContract[]> UnitsGetAllDefaultAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUnitsService/UnitsGetAllUnitsValue", ReplyAction="http://tempuri.org/IUnitsService/UnitsGetAllUnitsValueResponse")]
        UnitsValueDataContract[] UnitsGetAllUnitsValue();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUnitsService/UnitsGetAllUnitsValue", ReplyAction="http://tempuri.org/IUnitsService/UnitsGetAllUnitsValueResponse")]
        System.Threading.Tasks.Task<UnitsValueDataContract[]> UnitsGetAllUnitsValueAsync();
    }
}
