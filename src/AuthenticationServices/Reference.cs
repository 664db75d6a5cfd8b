namespace NORROFEN.AuthenticationServices {
    using System.ComponentModel;

    // The change notification that the data classes of WebReference.cs raise from their setters.
    public partial class UserModel {
        private string applicationNameField;

        /// <remarks/>
        public string ApplicationName {
            get {
                return this.applicationNameField;
            }
            set {
                this.applicationNameField = value;
                this.RaisePropertyChanged("ApplicationName");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    public partial class BulkUserModel {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    public partial class ApplicationUserModel {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    public partial class UserDetailModel {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    public partial class LoginUserDetails {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IUserChannel : NORROFEN.AuthenticationServices.IUser, System.ServiceModel.IClientChannel {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class UserClient : System.ServiceModel.ClientBase<NORROFEN.AuthenticationServices.IUser>, NORROFEN.AuthenticationServices.IUser {

        public UserClient() {
        }

        public UserClient(string endpointConfigurationName) :
                base(endpointConfigurationName) {
        }

        public NORROFEN.AuthenticationServices.UserModel[] GetUser()
        {
            return base.Channel.GetUser();
        }

        public System.Threading.Tasks.Task<NORROFEN.AuthenticationServices.UserModel[]> GetUserAsync()
        {
            return base.Channel.GetUserAsync();
        }

        public NORROFEN.AuthenticationServices.UserModel[] GetApplicationUser(System.Guid applicationId)
        {
            return base.Channel.GetApplicationUser(applicationId);
        }

        public System.Threading.Tasks.Task<NORROFEN.AuthenticationServices.UserModel[]> GetApplicationUserAsync(System.Guid applicationId)
        {
            return base.Channel.GetApplicationUserAsync(applicationId);
        }

        public NORROFEN.AuthenticationServices.UserModel GetUserById(System.Guid userId)
        {
            return base.Channel.GetUserById(userId);
        }

        public System.Threading.Tasks.Task<NORROFEN.AuthenticationServices.UserModel> GetUserByIdAsync(System.Guid userId)
        {
            return base.Channel.GetUserByIdAsync(userId);
        }

        public NORROFEN.AuthenticationServices.UserModel[] GetUserByRole(System.Guid applicationId, string roleName)
        {
            return base.Channel.GetUserByRole(applicationId, roleName);
        }

        public System.Threading.Tasks.Task<NORROFEN.AuthenticationServices.UserModel[]> GetUserByRoleAsync(System.Guid applicationId, string roleName)
        {
            return base.Channel.GetUserByRoleAsync(applicationId, roleName);
        }

        public bool CreateUserWithRole(string userName, string password, string email, string passwordQuestion, string passwordAnswer, bool isApprovedstring, string applicationName, string role)
        {
            return base.Channel.CreateUserWithRole(userName, password, email, passwordQuestion, passwordAnswer, isApprovedstring, applicationName, role);
        }

        public System.Threading.Tasks.Task<bool> CreateUserWithRoleAsync(string userName, string password, string email, string passwordQuestion, string passwordAnswer, bool isApprovedstring, string applicationName, string role)
        {
            return base.Channel.CreateUserWithRoleAsync(userName, password, email, passwordQuestion, passwordAnswer, isApprovedstring, applicationName, role);
        }

        public bool CreateUser1(string userName, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, string applicationName)
        {
            return base.Channel.CreateUser1(userName, password, email, passwordQuestion, passwordAnswer, isApproved, applicationName);
        }

        public System.Threading.Tasks.Task<bool> CreateUser1Async(string userName, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, string applicationName)
        {
            return base.Channel.CreateUser1Async(userName, password, email, passwordQuestion, passwordAnswer, isApproved, applicationName);
        }

        public bool UpdateUserWithRole(System.Guid userId, string userName, string email, bool isApproved, string applicationName, string role, bool isLockedOut)
        {
            return base.Channel.UpdateUserWithRole(userId, userName, email, isApproved, applicationName, role, isLockedOut);
        }

        public System.Threading.Tasks.Task<bool> UpdateUserWithRoleAsync(System.Guid userId, string userName, string email, bool isApproved, string applicationName, string role, bool isLockedOut)
        {
            return base.Channel.UpdateUserWithRoleAsync(userId, userName, email, isApproved, applicationName, role, isLockedOut);
        }

        public bool UpdateUser(System.Guid userId, string userName, string email, bool isApproved, string applicationName, bool isLockedOut)
        {
            return base.Channel.UpdateUser(userId, userName, email, isApproved, applicationName, isLockedOut);
        }

        public System.Threading.Tasks.Task<bool> UpdateUserAsync(System.Guid userId, string userName, string email, bool isApproved, string applicationName, bool isLockedOut)
        {
            return base.Channel.UpdateUserAsync(userId, userName, email, isApproved, applicationName, isLockedOut);
        }

        public bool DeleteUser(System.Guid userId, System.Guid applicationId)
        {
            return base.Channel.DeleteUser(userId, applicationId);
        }

        public System.Threading.Tasks.Task<bool> DeleteUserAsync(System.Guid userId, System.Guid applicationId)
        {
            return base.Channel.DeleteUserAsync(userId, applicationId);
        }

        public bool UnlockUser(System.Guid userId)
        {
            return base.Channel.UnlockUser(userId);
        }

        public System.Threading.Tasks.Task<bool> UnlockUserAsync(System.Guid userId)
        {
            return base.Channel.UnlockUserAsync(userId);
        }

        public string GetPassword(System.Guid userId)
        {
            return base.Channel.GetPassword(userId);
        }

        public System.Threading.Tasks.Task<string> GetPasswordAsync(System.Guid userId)
        {
            return base.Channel.GetPasswordAsync(userId);
        }

        public bool CreateBulkUserWithRole(NORROFEN.AuthenticationServices.BulkUserModel[] listBulkUserModel)
        {
            return base.Channel.CreateBulkUserWithRole(listBulkUserModel);
        }

        public System.Threading.Tasks.Task<bool> CreateBulkUserWithRoleAsync(NORROFEN.AuthenticationServices.BulkUserModel[] listBulkUserModel)
        {
            return base.Channel.CreateBulkUserWithRoleAsync(listBulkUserModel);
        }

        public int GetTotalUsers()
        {
            return base.Channel.GetTotalUsers();
        }

        public System.Threading.Tasks.Task<int> GetTotalUsersAsync()
        {
            return base.Channel.GetTotalUsersAsync();
        }

        public NORROFEN.AuthenticationServices.ApplicationUserModel[] GetApplicationUsers()
        {
            return base.Channel.GetApplicationUsers();
        }

        public System.Threading.Tasks.Task<NORROFEN.AuthenticationServices.ApplicationUserModel[]> GetApplicationUsersAsync()
        {
            return base.Channel.GetApplicationUsersAsync();
        }

        public NORROFEN.AuthenticationServices.UserModel[] GetUsersName()
        {
            return base.Channel.GetUsersName();
        }

        public System.Threading.Tasks.Task<NORROFEN.AuthenticationServices.UserModel[]> GetUsersNameAsync()
        {
            return base.Channel.GetUsersNameAsync();
        }

        public NORROFEN.AuthenticationServices.UserDetailModel GetUserDetail(System.Guid userId)
        {
            return base.Channel.GetUserDetail(userId);
        }

        public System.Threading.Tasks.Task<NORROFEN.AuthenticationServices.UserDetailModel> GetUserDetailAsync(System.Guid userId)
        {
            return base.Channel.GetUserDetailAsync(userId);
        }

        public bool CreateUser2(string userName, System.Guid applicationId, System.Nullable<System.Guid> roleId)
        {
            return base.Channel.CreateUser2(userName, applicationId, roleId);
        }

        public System.Threading.Tasks.Task<bool> CreateUser2Async(string userName, System.Guid applicationId, System.Nullable<System.Guid> roleId)
        {
            return base.Channel.CreateUser2Async(userName, applicationId, roleId);
        }

        public string[] validateUser(string userName, string password, string applicatioName)
        {
            return base.Channel.validateUser(userName, password, applicatioName);
        }

        public System.Threading.Tasks.Task<string[]> validateUserAsync(string userName, string password, string applicatioName)
        {
            return base.Channel.validateUserAsync(userName, password, applicatioName);
        }

        public bool ChangePasswordByApplication(string userName, string oldPassword, string newPassword, string applicatioName)
        {
            return base.Channel.ChangePasswordByApplication(userName, oldPassword, newPassword, applicatioName);
        }

        public System.Threading.Tasks.Task<bool> ChangePasswordByApplicationAsync(string userName, string oldPassword, string newPassword, string applicatioName)
        {
            return base.Channel.ChangePasswordByApplicationAsync(userName, oldPassword, newPassword, applicatioName);
        }

        public bool ChangePassword(string userName, string oldPassword, string newPassword)
        {
            return base.Channel.ChangePassword(userName, oldPassword, newPassword);
        }

        public System.Threading.Tasks.Task<bool> ChangePasswordAsync(string userName, string oldPassword, string newPassword)
        {
            return base.Channel.ChangePasswordAsync(userName, oldPassword, newPassword);
        }

        public string ForgotPassword(string mailId)
        {
            return base.Channel.ForgotPassword(mailId);
        }

        public System.Threading.Tasks.Task<string> ForgotPasswordAsync(string mailId)
        {
            return base.Channel.ForgotPasswordAsync(mailId);
        }

        public string ForgotPasswordByApplication(string mailId, string applicatioName)
        {
            return base.Channel.ForgotPasswordByApplication(mailId, applicatioName);
        }

        public System.Threading.Tasks.Task<string> ForgotPasswordByApplicationAsync(string mailId, string applicatioName)
        {
            return base.Channel.ForgotPasswordByApplicationAsync(mailId, applicatioName);
        }

        public NORROFEN.AuthenticationServices.LoginUserDetails validateLoginDetails(string userName, string password, string applicationName)
        {
            return base.Channel.validateLoginDetails(userName, password, applicationName);
        }

        public System.Threading.Tasks.Task<NORROFEN.AuthenticationServices.LoginUserDetails> validateLoginDetailsAsync(string userName, string password, string applicationName)
        {
            return base.Channel.validateLoginDetailsAsync(userName, password, applicationName);
        }
    }
}
