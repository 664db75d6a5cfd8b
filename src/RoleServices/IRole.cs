using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;

namespace NORROFEN.RoleServices
{
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [ServiceContract(ConfigurationName = "RoleServices.IRole")]
    public interface IRole
    {
        [OperationContract(Action = "http://tempuri.org/IRole/GetRole", ReplyAction = "http://tempuri.org/IRole/GetRoleResponse")]
        List<RoleModel> GetRole();

        [OperationContract(Action = "http://tempuri.org/IRole/GetRole", ReplyAction = "http://tempuri.org/IRole/GetRoleResponse")]
        Task<List<RoleModel>> GetRoleAsync();

        [OperationContract(Action = "http://tempuri.org/IRole/GetRoleById", ReplyAction = "http://tempuri.org/IRole/GetRoleByIdResponse")]
        RoleModel GetRoleById(Guid roleId);

        [OperationContract(Action = "http://tempuri.org/IRole/GetRoleById", ReplyAction = "http://tempuri.org/IRole/GetRoleByIdResponse")]
        Task<RoleModel> GetRoleByIdAsync(Guid roleId);

        [OperationContract(Action = "http://tempuri.org/IRole/GetAppRoleByAppId", ReplyAction = "http://tempuri.org/IRole/GetAppRoleByAppIdResponse")]
        List<RoleModel> GetAppRoleByAppId(Guid applicationId);

        [OperationContract(Action = "http://tempuri.org/IRole/GetAppRoleByAppId", ReplyAction = "http://tempuri.org/IRole/GetAppRoleByAppIdResponse")]
        Task<List<RoleModel>> GetAppRoleByAppIdAsync(Guid applicationId);

        [OperationContract(Action = "http://tempuri.org/IRole/GetUserRoleByUserId", ReplyAction = "http://tempuri.org/IRole/GetUserRoleByUserIdResponse")]
        List<RoleModel> GetUserRoleByUserId(Guid userId);

        [OperationContract(Action = "http://tempuri.org/IRole/GetUserRoleByUserId", ReplyAction = "http://tempuri.org/IRole/GetUserRoleByUserIdResponse")]
        Task<List<RoleModel>> GetUserRoleByUserIdAsync(Guid userId);

        [OperationContract(Action = "http://tempuri.org/IRole/GetUserRoleByAppIdAndUserName", ReplyAction = "http://tempuri.org/IRole/GetUserRoleByAppIdAndUserNameResponse")]
        List<RoleModel> GetUserRoleByAppIdAndUserName(string applicationName, string userName);

        [OperationContract(Action = "http://tempuri.org/IRole/GetUserRoleByAppIdAndUserName", ReplyAction = "http://tempuri.org/IRole/GetUserRoleByAppIdAndUserNameResponse")]
        Task<List<RoleModel>> GetUserRoleByAppIdAndUserNameAsync(string applicationName, string userName);

        [OperationContract(Action = "http://tempuri.org/IRole/GetRoleApplication", ReplyAction = "http://tempuri.org/IRole/GetRoleApplicationResponse")]
        List<ApplicationRoles> GetRoleApplication();

        [OperationContract(Action = "http://tempuri.org/IRole/GetRoleApplication", ReplyAction = "http://tempuri.org/IRole/GetRoleApplicationResponse")]
        Task<List<ApplicationRoles>> GetRoleApplicationAsync();

        [OperationContract(Action = "http://tempuri.org/IRole/CreateRole", ReplyAction = "http://tempuri.org/IRole/CreateRoleResponse")]
        bool CreateRole(string applicationName, string roleName, string description);

        [OperationContract(Action = "http://tempuri.org/IRole/CreateRole", ReplyAction = "http://tempuri.org/IRole/CreateRoleResponse")]
        Task<bool> CreateRoleAsync(string applicationName, string roleName, string description);

        [OperationContract(Action = "http://tempuri.org/IRole/UpdateRole", ReplyAction = "http://tempuri.org/IRole/UpdateRoleResponse")]
        bool UpdateRole(Guid applicationId, Guid roleId, string roleName);

        [OperationContract(Action = "http://tempuri.org/IRole/UpdateRole", ReplyAction = "http://tempuri.org/IRole/UpdateRoleResponse")]
        Task<bool> UpdateRoleAsync(Guid applicationId, Guid roleId, string roleName);

        [OperationContract(Action = "http://tempuri.org/IRole/DeleteRole", ReplyAction = "http://tempuri.org/IRole/DeleteRoleResponse")]
        bool DeleteRole(Guid applicationId, Guid roleId);

        [OperationContract(Action = "http://tempuri.org/IRole/DeleteRole", ReplyAction = "http://tempuri.org/IRole/DeleteRoleResponse")]
        Task<bool> DeleteRoleAsync(Guid applicationId, Guid roleId);

        [OperationContract(Action = "http://tempuri.org/IRole/DeleteRoleByRole", ReplyAction = "http://tempuri.org/IRole/DeleteRoleByRoleResponse")]
        bool DeleteRoleByRole(string roleName, string applicationName);

        [OperationContract(Action = "http://tempuri.org/IRole/DeleteRoleByRole", ReplyAction = "http://tempuri.org/IRole/DeleteRoleByRoleResponse")]
        Task<bool> DeleteRoleByRoleAsync(string roleName, string applicationName);

        [OperationContract(Action = "http://tempuri.org/IRole/GetAppRoleByAppIdAndRoleId", ReplyAction = "http://tempuri.org/IRole/GetAppRoleByAppIdAndRoleIdResponse")]
        ApplicationRole GetAppRoleByAppIdAndRoleId(Guid roleId, Guid applicationId);

        [OperationContract(Action = "http://tempuri.org/IRole/GetAppRoleByAppIdAndRoleId", ReplyAction = "http://tempuri.org/IRole/GetAppRoleByAppIdAndRoleIdResponse")]
        Task<ApplicationRole> GetAppRoleByAppIdAndRoleIdAsync(Guid roleId, Guid applicationId);

        [OperationContract(Action = "http://tempuri.org/IRole/GetTotalRoles", ReplyAction = "http://tempuri.org/IRole/GetTotalRolesResponse")]
        int GetTotalRoles();

        [OperationContract(Action = "http://tempuri.org/IRole/GetTotalRoles", ReplyAction = "http://tempuri.org/IRole/GetTotalRolesResponse")]
        Task<int> GetTotalRolesAsync();

        [OperationContract(Action = "http://tempuri.org/IRole/IsRoleExist", ReplyAction = "http://tempuri.org/IRole/IsRoleExistResponse")]
        bool IsRoleExist(string applicationName, string roleName);

        [OperationContract(Action = "http://tempuri.org/IRole/IsRoleExist", ReplyAction = "http://tempuri.org/IRole/IsRoleExistResponse")]
        Task<bool> IsRoleExistAsync(string applicationName, string roleName);
    }

}
