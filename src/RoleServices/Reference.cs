namespace NORROFEN.RoleServices
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using System.Runtime.Serialization;

    [DataContract(Name = "RoleModel", Namespace = "http://schemas.datacontract.org/2004/07/AuthEngine.Models")]
    public partial class RoleModel
    {
        [DataMember]
        public Guid RoleId { get; set; }

        [DataMember]
        public string RoleName { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public Guid ApplicationId { get; set; }
    }

    [DataContract(Name = "ApplicationRole", Namespace = "http://schemas.datacontract.org/2004/07/AuthEngine.Models")]
    public partial class ApplicationRole
    {
        [DataMember]
        public Guid ApplicationId { get; set; }

        [DataMember]
        public Guid RoleId { get; set; }

        [DataMember]
        public string RoleName { get; set; }
    }

    [DataContract(Name = "ApplicationRoles", Namespace = "http://schemas.datacontract.org/2004/07/AuthEngine.Models")]
    public partial class ApplicationRoles
    {
        [DataMember]
        public Guid ApplicationId { get; set; }

        [DataMember]
        public string ApplicationName { get; set; }

        [DataMember]
        public System.Collections.Generic.List<RoleModel> Roles { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IRoleChannel : IRole, System.ServiceModel.IClientChannel
    {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class RoleClient : System.ServiceModel.ClientBase<IRole>, IRole
    {
        public RoleClient()
        {
        }

        public RoleClient(string endpointConfigurationName) :
                base(endpointConfigurationName)
        {
        }

        public List<RoleModel> GetRole()
        {
            return base.Channel.GetRole();
        }

        public Task<List<RoleModel>> GetRoleAsync()
        {
            return base.Channel.GetRoleAsync();
        }

        public RoleModel GetRoleById(Guid roleId)
        {
            return base.Channel.GetRoleById(roleId);
        }

        public Task<RoleModel> GetRoleByIdAsync(Guid roleId)
        {
            return base.Channel.GetRoleByIdAsync(roleId);
        }

        public List<RoleModel> GetAppRoleByAppId(Guid applicationId)
        {
            return base.Channel.GetAppRoleByAppId(applicationId);
        }

        public Task<List<RoleModel>> GetAppRoleByAppIdAsync(Guid applicationId)
        {
            return base.Channel.GetAppRoleByAppIdAsync(applicationId);
        }

        public List<RoleModel> GetUserRoleByUserId(Guid userId)
        {
            return base.Channel.GetUserRoleByUserId(userId);
        }

        public Task<List<RoleModel>> GetUserRoleByUserIdAsync(Guid userId)
        {
            return base.Channel.GetUserRoleByUserIdAsync(userId);
        }

        public List<RoleModel> GetUserRoleByAppIdAndUserName(string applicationName, string userName)
        {
            return base.Channel.GetUserRoleByAppIdAndUserName(applicationName, userName);
        }

        public Task<List<RoleModel>> GetUserRoleByAppIdAndUserNameAsync(string applicationName, string userName)
        {
            return base.Channel.GetUserRoleByAppIdAndUserNameAsync(applicationName, userName);
        }

        public List<ApplicationRoles> GetRoleApplication()
        {
            return base.Channel.GetRoleApplication();
        }

        public Task<List<ApplicationRoles>> GetRoleApplicationAsync()
        {
            return base.Channel.GetRoleApplicationAsync();
        }

        public bool CreateRole(string applicationName, string roleName, string description)
        {
            return base.Channel.CreateRole(applicationName, roleName, description);
        }

        public Task<bool> CreateRoleAsync(string applicationName, string roleName, string description)
        {
            return base.Channel.CreateRoleAsync(applicationName, roleName, description);
        }

        public bool UpdateRole(Guid applicationId, Guid roleId, string roleName)
        {
            return base.Channel.UpdateRole(applicationId, roleId, roleName);
        }

        public Task<bool> UpdateRoleAsync(Guid applicationId, Guid roleId, string roleName)
        {
            return base.Channel.UpdateRoleAsync(applicationId, roleId, roleName);
        }

        public bool DeleteRole(Guid applicationId, Guid roleId)
        {
            return base.Channel.DeleteRole(applicationId, roleId);
        }

        public Task<bool> DeleteRoleAsync(Guid applicationId, Guid roleId)
        {
            return base.Channel.DeleteRoleAsync(applicationId, roleId);
        }

        public bool DeleteRoleByRole(string roleName, string applicationName)
        {
            return base.Channel.DeleteRoleByRole(roleName, applicationName);
        }

        public Task<bool> DeleteRoleByRoleAsync(string roleName, string applicationName)
        {
            return base.Channel.DeleteRoleByRoleAsync(roleName, applicationName);
        }

        public ApplicationRole GetAppRoleByAppIdAndRoleId(Guid roleId, Guid applicationId)
        {
            return base.Channel.GetAppRoleByAppIdAndRoleId(roleId, applicationId);
        }

        public Task<ApplicationRole> GetAppRoleByAppIdAndRoleIdAsync(Guid roleId, Guid applicationId)
        {
            return base.Channel.GetAppRoleByAppIdAndRoleIdAsync(roleId, applicationId);
        }

        public int GetTotalRoles()
        {
            return base.Channel.GetTotalRoles();
        }

        public Task<int> GetTotalRolesAsync()
        {
            return base.Channel.GetTotalRolesAsync();
        }

        public bool IsRoleExist(string applicationName, string roleName)
        {
            return base.Channel.IsRoleExist(applicationName, roleName);
        }

        public Task<bool> IsRoleExistAsync(string applicationName, string roleName)
        {
            return base.Channel.IsRoleExistAsync(applicationName, roleName);
        }
    }
}
