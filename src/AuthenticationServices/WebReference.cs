namespace NORROFEN.AuthenticationServices {
    using System.Diagnostics;
    using System.ComponentModel;
    using System;
    using System.Xml.Serialization;
    using System.ServiceModel;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class UserModel : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.DateTime createDateField;
        
        private bool isAnonymousField;
        
        private bool isApprovedField;
        
        private bool isLockedOutField;
        
        private bool isOnLineField;
        
        private System.DateTime lastActivityDateField;
        
        private System.DateTime lastLockOutDateField;
        
        private System.DateTime lastLoginDateField;
        
        private System.DateTime lastPasswordChangedDateField;
        
        private string commentField;
        
        private string emailField;
        
        private string passwordQuestionField;
        
        private System.Guid providerUserKeyField;
        
        private string userNameField;
        
        private System.Guid applicationIdField;
        
        private System.Guid userIdField;

        /// <remarks/>
        public System.DateTime CreateDate {
            get {
                return this.createDateField;
            }
            set {
                this.createDateField = value;
                this.RaisePropertyChanged("CreateDate");
            }
        }
        
        /// <remarks/>
        public bool IsAnonymous {
            get {
                return this.isAnonymousField;
            }
            set {
                this.isAnonymousField = value;
                this.RaisePropertyChanged("IsAnonymous");
            }
        }
        
        /// <remarks/>
        public bool IsApproved {
            get {
                return this.isApprovedField;
            }
            set {
                this.isApprovedField = value;
                this.RaisePropertyChanged("IsApproved");
            }
        }
        
        /// <remarks/>
        public bool IsLockedOut {
            get {
                return this.isLockedOutField;
            }
            set {
                this.isLockedOutField = value;
                this.RaisePropertyChanged("IsLockedOut");
            }
        }
        
        /// <remarks/>
        public bool IsOnLine {
            get {
                return this.isOnLineField;
            }
            set {
                this.isOnLineField = value;
                this.RaisePropertyChanged("IsOnLine");
            }
        }
        
        /// <remarks/>
        public System.DateTime LastActivityDate {
            get {
                return this.lastActivityDateField;
            }
            set {
                this.lastActivityDateField = value;
                this.RaisePropertyChanged("LastActivityDate");
            }
        }
        
        /// <remarks/>
        public System.DateTime LastLockOutDate {
            get {
                return this.lastLockOutDateField;
            }
            set {
                this.lastLockOutDateField = value;
                this.RaisePropertyChanged("LastLockOutDate");
            }
        }
        
        /// <remarks/>
        public System.DateTime LastLoginDate {
            get {
                return this.lastLoginDateField;
            }
            set {
                this.lastLoginDateField = value;
                this.RaisePropertyChanged("LastLoginDate");
            }
        }
        
        /// <remarks/>
        public System.DateTime LastPasswordChangedDate {
            get {
                return this.lastPasswordChangedDateField;
            }
            set {
                this.lastPasswordChangedDateField = value;
                this.RaisePropertyChanged("LastPasswordChangedDate");
            }
        }
        
        /// <remarks/>
        public string Comment {
            get {
                return this.commentField;
            }
            set {
                this.commentField = value;
                this.RaisePropertyChanged("Comment");
            }
        }
        
        /// <remarks/>
        public string Email {
            get {
                return this.emailField;
            }
            set {
                this.emailField = value;
                this.RaisePropertyChanged("Email");
            }
        }
        
        /// <remarks/>
        public string PasswordQuestion {
            get {
                return this.passwordQuestionField;
            }
            set {
                this.passwordQuestionField = value;
                this.RaisePropertyChanged("PasswordQuestion");
            }
        }
        
        /// <remarks/>
        public System.Guid ProviderUserKey {
            get {
                return this.providerUserKeyField;
            }
            set {
                this.providerUserKeyField = value;
                this.RaisePropertyChanged("ProviderUserKey");
            }
        }
        
        /// <remarks/>
        public string UserName {
            get {
                return this.userNameField;
            }
            set {
                this.userNameField = value;
                this.RaisePropertyChanged("UserName");
            }
        }
        
        /// <remarks/>
        public System.Guid ApplicationId {
            get {
                return this.applicationIdField;
            }
            set {
                this.applicationIdField = value;
                this.RaisePropertyChanged("ApplicationId");
            }
        }
        
        /// <remarks/>
        public System.Guid UserId {
            get {
                return this.userIdField;
            }
            set {
                this.userIdField = value;
                this.RaisePropertyChanged("UserId");
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class BulkUserModel : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string userNameField;
        
        private string passwordField;
        
        private string emailField;
        
        private string passwordQuestionField;
        
        private string passwordAnswerField;
        
        private bool isApprovedstringField;
        
        private string applicationNameField;
        
        private string roleField;
        
        private bool isSuccessField;

        /// <remarks/>
        public string UserName {
            get {
                return this.userNameField;
            }
            set {
                this.userNameField = value;
                this.RaisePropertyChanged("UserName");
            }
        }
        
        /// <remarks/>
        public string Password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
                this.RaisePropertyChanged("Password");
            }
        }
        
        /// <remarks/>
        public string Email {
            get {
                return this.emailField;
            }
            set {
                this.emailField = value;
                this.RaisePropertyChanged("Email");
            }
        }
        
        /// <remarks/>
        public string PasswordQuestion {
            get {
                return this.passwordQuestionField;
            }
            set {
                this.passwordQuestionField = value;
                this.RaisePropertyChanged("PasswordQuestion");
            }
        }
        
        /// <remarks/>
        public string PasswordAnswer {
            get {
                return this.passwordAnswerField;
            }
            set {
                this.passwordAnswerField = value;
                this.RaisePropertyChanged("PasswordAnswer");
            }
        }
        
        /// <remarks/>
        public bool IsApprovedstring {
            get {
                return this.isApprovedstringField;
            }
            set {
                this.isApprovedstringField = value;
                this.RaisePropertyChanged("IsApprovedstring");
            }
        }
        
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
        
        /// <remarks/>
        public string Role {
            get {
                return this.roleField;
            }
            set {
                this.roleField = value;
                this.RaisePropertyChanged("Role");
            }
        }
        
        /// <remarks/>
        public bool IsSuccess {
            get {
                return this.isSuccessField;
            }
            set {
                this.isSuccessField = value;
                this.RaisePropertyChanged("IsSuccess");
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ApplicationUserModel : object, System.ComponentModel.INotifyPropertyChanged {
        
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
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class UserDetailModel : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string addressField;
        
        private string cityField;
        
        private string designationField;
        
        private string firstNameField;
        
        private System.Guid idField;
        
        private string lastNameField;
        
        private System.Guid role_IdField;
        
        private string user_NameField;

        /// <remarks/>
        public string Address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
                this.RaisePropertyChanged("Address");
            }
        }
        
        /// <remarks/>
        public string City {
            get {
                return this.cityField;
            }
            set {
                this.cityField = value;
                this.RaisePropertyChanged("City");
            }
        }
        
        /// <remarks/>
        public string Designation {
            get {
                return this.designationField;
            }
            set {
                this.designationField = value;
                this.RaisePropertyChanged("Designation");
            }
        }
        
        /// <remarks/>
        public string FirstName {
            get {
                return this.firstNameField;
            }
            set {
                this.firstNameField = value;
                this.RaisePropertyChanged("FirstName");
            }
        }
        
        /// <remarks/>
        public System.Guid Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
                this.RaisePropertyChanged("Id");
            }
        }
        
        /// <remarks/>
        public string LastName {
            get {
                return this.lastNameField;
            }
            set {
                this.lastNameField = value;
                this.RaisePropertyChanged("LastName");
            }
        }
        
        /// <remarks/>
        public System.Guid Role_Id {
            get {
                return this.role_IdField;
            }
            set {
                this.role_IdField = value;
                this.RaisePropertyChanged("Role_Id");
            }
        }
        
        /// <remarks/>
        public string User_Name {
            get {
                return this.user_NameField;
            }
            set {
                this.user_NameField = value;
                this.RaisePropertyChanged("User_Name");
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class LoginUserDetails : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string errorStatusField;
        
        private string userNameField;
        
        private System.Guid userIdField;
        
        private string emailField;

        /// <remarks/>
        public string ErrorStatus {
            get {
                return this.errorStatusField;
            }
            set {
                this.errorStatusField = value;
                this.RaisePropertyChanged("ErrorStatus");
            }
        }
        
        /// <remarks/>
        public string UserName {
            get {
                return this.userNameField;
            }
            set {
                this.userNameField = value;
                this.RaisePropertyChanged("UserName");
            }
        }
        
        /// <remarks/>
        public System.Guid UserId {
            get {
                return this.userIdField;
            }
            set {
                this.userIdField = value;
                this.RaisePropertyChanged("UserId");
            }
        }
        
        /// <remarks/>
        public string Email {
            get {
                return this.emailField;
            }
            set {
                this.emailField = value;
                this.RaisePropertyChanged("Email");
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="AuthenticationServices.IUser")]
    public interface IUser
    {
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/GetUser", ReplyAction="http://tempuri.org/IUser/GetUserResponse")]
        NORROFEN.AuthenticationServices.UserModel[] GetUser();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/GetUser", ReplyAction="http://tempuri.org/IUser/GetUserResponse")]
        System.Threading.Tasks.Task<NORROFEN.AuthenticationServices.UserModel[]> GetUserAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/GetApplicationUser", ReplyAction="http://tempuri.org/IUser/GetApplicationUserResponse")]
        NORROFEN.AuthenticationServices.UserModel[] GetApplicationUser(System.Guid applicationId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/GetApplicationUser", ReplyAction="http://tempuri.org/IUser/GetApplicationUserResponse")]
        System.Threading.Tasks.Task<NORROFEN.AuthenticationServices.UserModel[]> GetApplicationUserAsync(System.Guid applicationId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/GetUserById", ReplyAction="http://tempuri.org/IUser/GetUserByIdResponse")]
        NORROFEN.AuthenticationServices.UserModel GetUserById(System.Guid userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/GetUserById", ReplyAction="http://tempuri.org/IUser/GetUserByIdResponse")]
        System.Threading.Tasks.Task<NORROFEN.AuthenticationServices.UserModel> GetUserByIdAsync(System.Guid userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/GetUserByRole", ReplyAction="http://tempuri.org/IUser/GetUserByRoleResponse")]
        NORROFEN.AuthenticationServices.UserModel[] GetUserByRole(System.Guid applicationId, string roleName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/GetUserByRole", ReplyAction="http://tempuri.org/IUser/GetUserByRoleResponse")]
        System.Threading.Tasks.Task<NORROFEN.AuthenticationServices.UserModel[]> GetUserByRoleAsync(System.Guid applicationId, string roleName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/CreateUserWithRole", ReplyAction="http://tempuri.org/IUser/CreateUserWithRoleResponse")]
        bool CreateUserWithRole(string userName, string password, string email, string passwordQuestion, string passwordAnswer, bool isApprovedstring, string applicationName, string role);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/CreateUserWithRole", ReplyAction="http://tempuri.org/IUser/CreateUserWithRoleResponse")]
        System.Threading.Tasks.Task<bool> CreateUserWithRoleAsync(string userName, string password, string email, string passwordQuestion, string passwordAnswer, bool isApprovedstring, string applicationName, string role);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/CreateUser1", ReplyAction="http://tempuri.org/IUser/CreateUser1Response")]
        bool CreateUser1(string userName, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, string applicationName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/CreateUser1", ReplyAction="http://tempuri.org/IUser/CreateUser1Response")]
        System.Threading.Tasks.Task<bool> CreateUser1Async(string userName, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, string applicationName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/UpdateUserWithRole", ReplyAction="http://tempuri.org/IUser/UpdateUserWithRoleResponse")]
        bool UpdateUserWithRole(System.Guid userId, string userName, string email, bool isApproved, string applicationName, string role, bool isLockedOut);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/UpdateUserWithRole", ReplyAction="http://tempuri.org/IUser/UpdateUserWithRoleResponse")]
        System.Threading.Tasks.Task<bool> UpdateUserWithRoleAsync(System.Guid userId, string userName, string email, bool isApproved, string applicationName, string role, bool isLockedOut);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/UpdateUser", ReplyAction="http://tempuri.org/IUser/UpdateUserResponse")]
        bool UpdateUser(System.Guid userId, string userName, string email, bool isApproved, string applicationName, bool isLockedOut);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/UpdateUser", ReplyAction="http://tempuri.org/IUser/UpdateUserResponse")]
        System.Threading.Tasks.Task<bool> UpdateUserAsync(System.Guid userId, string userName, string email, bool isApproved, string applicationName, bool isLockedOut);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/DeleteUser", ReplyAction="http://tempuri.org/IUser/DeleteUserResponse")]
        bool DeleteUser(System.Guid userId, System.Guid applicationId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/DeleteUser", ReplyAction="http://tempuri.org/IUser/DeleteUserResponse")]
        System.Threading.Tasks.Task<bool> DeleteUserAsync(System.Guid userId, System.Guid applicationId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/UnlockUser", ReplyAction="http://tempuri.org/IUser/UnlockUserResponse")]
        bool UnlockUser(System.Guid userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/UnlockUser", ReplyAction="http://tempuri.org/IUser/UnlockUserResponse")]
        System.Threading.Tasks.Task<bool> UnlockUserAsync(System.Guid userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/GetPassword", ReplyAction="http://tempuri.org/IUser/GetPasswordResponse")]
        string GetPassword(System.Guid userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/GetPassword", ReplyAction="http://tempuri.org/IUser/GetPasswordResponse")]
        System.Threading.Tasks.Task<string> GetPasswordAsync(System.Guid userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/CreateBulkUserWithRole", ReplyAction="http://tempuri.org/IUser/CreateBulkUserWithRoleResponse")]
        bool CreateBulkUserWithRole(NORROFEN.AuthenticationServices.BulkUserModel[] listBulkUserModel);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/CreateBulkUserWithRole", ReplyAction="http://tempuri.org/IUser/CreateBulkUserWithRoleResponse")]
        System.Threading.Tasks.Task<bool> CreateBulkUserWithRoleAsync(NORROFEN.AuthenticationServices.BulkUserModel[] listBulkUserModel);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/GetTotalUsers", ReplyAction="http://tempuri.org/IUser/GetTotalUsersResponse")]
        int GetTotalUsers();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/GetTotalUsers", ReplyAction="http://tempuri.org/IUser/GetTotalUsersResponse")]
        System.Threading.Tasks.Task<int> GetTotalUsersAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/GetApplicationUsers", ReplyAction="http://tempuri.org/IUser/GetApplicationUsersResponse")]
        NORROFEN.AuthenticationServices.ApplicationUserModel[] GetApplicationUsers();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/GetApplicationUsers", ReplyAction="http://tempuri.org/IUser/GetApplicationUsersResponse")]
        System.Threading.Tasks.Task<NORROFEN.AuthenticationServices.ApplicationUserModel[]> GetApplicationUsersAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/GetUsersName", ReplyAction="http://tempuri.org/IUser/GetUsersNameResponse")]
        NORROFEN.AuthenticationServices.UserModel[] GetUsersName();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/GetUsersName", ReplyAction="http://tempuri.org/IUser/GetUsersNameResponse")]
        System.Threading.Tasks.Task<NORROFEN.AuthenticationServices.UserModel[]> GetUsersNameAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/GetUserDetail", ReplyAction="http://tempuri.org/IUser/GetUserDetailResponse")]
        NORROFEN.AuthenticationServices.UserDetailModel GetUserDetail(System.Guid userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/GetUserDetail", ReplyAction="http://tempuri.org/IUser/GetUserDetailResponse")]
        System.Threading.Tasks.Task<NORROFEN.AuthenticationServices.UserDetailModel> GetUserDetailAsync(System.Guid userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/CreateUser2", ReplyAction="http://tempuri.org/IUser/CreateUser2Response")]
        bool CreateUser2(string userName, System.Guid applicationId, System.Nullable<System.Guid> roleId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/CreateUser2", ReplyAction="http://tempuri.org/IUser/CreateUser2Response")]
        System.Threading.Tasks.Task<bool> CreateUser2Async(string userName, System.Guid applicationId, System.Nullable<System.Guid> roleId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/validateUser", ReplyAction="http://tempuri.org/IUser/validateUserResponse")]
        string[] validateUser(string userName, string password, string applicatioName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/validateUser", ReplyAction="http://tempuri.org/IUser/validateUserResponse")]
        System.Threading.Tasks.Task<string[]> validateUserAsync(string userName, string password, string applicatioName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/ChangePasswordByApplication", ReplyAction="http://tempuri.org/IUser/ChangePasswordByApplicationResponse")]
        bool ChangePasswordByApplication(string userName, string oldPassword, string newPassword, string applicatioName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/ChangePasswordByApplication", ReplyAction="http://tempuri.org/IUser/ChangePasswordByApplicationResponse")]
        System.Threading.Tasks.Task<bool> ChangePasswordByApplicationAsync(string userName, string oldPassword, string newPassword, string applicatioName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/ChangePassword", ReplyAction="http://tempuri.org/IUser/ChangePasswordResponse")]
        bool ChangePassword(string userName, string oldPassword, string newPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/ChangePassword", ReplyAction="http://tempuri.org/IUser/ChangePasswordResponse")]
        System.Threading.Tasks.Task<bool> ChangePasswordAsync(string userName, string oldPassword, string newPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/ForgotPassword", ReplyAction="http://tempuri.org/IUser/ForgotPasswordResponse")]
        string ForgotPassword(string mailId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/ForgotPassword", ReplyAction="http://tempuri.org/IUser/ForgotPasswordResponse")]
        System.Threading.Tasks.Task<string> ForgotPasswordAsync(string mailId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/ForgotPasswordByApplication", ReplyAction="http://tempuri.org/IUser/ForgotPasswordByApplicationResponse")]
        string ForgotPasswordByApplication(string mailId, string applicatioName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/ForgotPasswordByApplication", ReplyAction="http://tempuri.org/IUser/ForgotPasswordByApplicationResponse")]
        System.Threading.Tasks.Task<string> ForgotPasswordByApplicationAsync(string mailId, string applicatioName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/validateLoginDetails", ReplyAction="http://tempuri.org/IUser/validateLoginDetailsResponse")]
        NORROFEN.AuthenticationServices.LoginUserDetails validateLoginDetails(string userName, string password, string applicationName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUser/validateLoginDetails", ReplyAction="http://tempuri.org/IUser/validateLoginDetailsResponse")]
        System.Threading.Tasks.Task<NORROFEN.AuthenticationServices.LoginUserDetails> validateLoginDetailsAsync(string userName, string password, string applicationName);
    }
}
