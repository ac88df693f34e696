using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.Threading.Tasks;

namespace Telecom.Flowmeter.Services.UpdateDataBaseMigration.DataService {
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
}
