// Stand-in for the sign-in service that the application calls through its WCF proxies
// (AuthenticationServices.IUser, RoleServices.IRole). It is not the real service: a Mono console
// program hosting the operations the application calls, with users and roles kept in memory and
// one seeded administrator. It reuses the data classes of NORROFEN.dll so that the messages match.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using NORROFEN.AuthenticationServices;
using NORROFEN.RoleServices;

namespace AuthService
{
    [ServiceContract(Name = "IUser", Namespace = "http://tempuri.org/")]
    public interface IUser
    {
        [OperationContract(Action = "http://tempuri.org/IUser/validateLoginDetails", ReplyAction = "http://tempuri.org/IUser/validateLoginDetailsResponse")]
        LoginUserDetails validateLoginDetails(string userName, string password, string applicationName);

        [OperationContract(Action = "http://tempuri.org/IUser/GetUser", ReplyAction = "http://tempuri.org/IUser/GetUserResponse")]
        UserModel[] GetUser();

        [OperationContract(Action = "http://tempuri.org/IUser/GetApplicationUser", ReplyAction = "http://tempuri.org/IUser/GetApplicationUserResponse")]
        UserModel[] GetApplicationUser(Guid applicationId);

        [OperationContract(Action = "http://tempuri.org/IUser/CreateUserWithRole", ReplyAction = "http://tempuri.org/IUser/CreateUserWithRoleResponse")]
        bool CreateUserWithRole(string userName, string password, string email, string passwordQuestion, string passwordAnswer, bool isApprovedstring, string applicationName, string role);

        [OperationContract(Action = "http://tempuri.org/IUser/UpdateUser", ReplyAction = "http://tempuri.org/IUser/UpdateUserResponse")]
        bool UpdateUser(Guid userId, string userName, string email, bool isApproved, string applicationName, bool isLockedOut);

        [OperationContract(Action = "http://tempuri.org/IUser/DeleteUser", ReplyAction = "http://tempuri.org/IUser/DeleteUserResponse")]
        bool DeleteUser(Guid userId, Guid applicationId);

        [OperationContract(Action = "http://tempuri.org/IUser/UnlockUser", ReplyAction = "http://tempuri.org/IUser/UnlockUserResponse")]
        bool UnlockUser(Guid userId);

        [OperationContract(Action = "http://tempuri.org/IUser/ChangePassword", ReplyAction = "http://tempuri.org/IUser/ChangePasswordResponse")]
        bool ChangePassword(string userName, string oldPassword, string newPassword);

        [OperationContract(Action = "http://tempuri.org/IUser/ForgotPassword", ReplyAction = "http://tempuri.org/IUser/ForgotPasswordResponse")]
        string ForgotPassword(string mailId);
    }

    [ServiceContract(Name = "IRole", Namespace = "http://tempuri.org/")]
    public interface IRole
    {
        [OperationContract(Action = "http://tempuri.org/IRole/GetUserRoleByAppIdAndUserName", ReplyAction = "http://tempuri.org/IRole/GetUserRoleByAppIdAndUserNameResponse")]
        List<RoleModel> GetUserRoleByAppIdAndUserName(string applicationName, string userName);

        [OperationContract(Action = "http://tempuri.org/IRole/GetAppRoleByAppId", ReplyAction = "http://tempuri.org/IRole/GetAppRoleByAppIdResponse")]
        List<RoleModel> GetAppRoleByAppId(Guid applicationId);
    }

    public class Account
    {
        // The id is made from the name, so that the back-end replacement can tell which profile a
        // signed-in user's id (Session UserId) belongs to.
        public Guid UserId => new Guid(System.Security.Cryptography.MD5.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(UserName.ToLowerInvariant())));
        public string UserName;
        public string Password;
        public string Email;
        public string ApplicationName;
        public string Role;
        public bool IsApproved = true;
        public bool IsLockedOut;
        public int FailedAttempts;
    }

    public static class Store
    {
        public const int MaxFailedAttempts = 5;
        public static readonly object Lock = new object();
        public static readonly List<Account> Accounts = new List<Account>();
        public static readonly List<RoleModel> Roles = new List<RoleModel>();
        // The one application the stand-in serves: its name and id.
        public static string ApplicationName;
        public static Guid ApplicationId;

        public static Account Find(string userName, string applicationName)
        {
            return Accounts.FirstOrDefault(a => string.Equals(a.UserName, userName, StringComparison.OrdinalIgnoreCase)
                && string.Equals(a.ApplicationName, applicationName, StringComparison.OrdinalIgnoreCase));
        }

        public static Account Find(Guid userId)
        {
            return Accounts.FirstOrDefault(a => a.UserId == userId);
        }

        public static UserModel Model(Account a)
        {
            return new UserModel
            {
                UserId = a.UserId, ProviderUserKey = a.UserId, UserName = a.UserName, Email = a.Email, IsApproved = a.IsApproved, IsLockedOut = a.IsLockedOut,
                ApplicationName = a.ApplicationName, ApplicationId = string.Equals(a.ApplicationName, ApplicationName, StringComparison.OrdinalIgnoreCase) ? ApplicationId : Guid.Empty
            };
        }
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class UserService : IUser
    {
        public LoginUserDetails validateLoginDetails(string userName, string password, string applicationName)
        {
            lock (Store.Lock)
            {
                Account account = Store.Find(userName, applicationName);
                if (account == null)
                    return new LoginUserDetails { ErrorStatus = "Invalid user name or password." };
                if (account.IsLockedOut)
                    return new LoginUserDetails { ErrorStatus = "The account is locked.", UserName = account.UserName };
                if (account.Password != password)
                {
                    account.FailedAttempts++;
                    if (account.FailedAttempts >= Store.MaxFailedAttempts)
                        account.IsLockedOut = true;
                    return new LoginUserDetails { ErrorStatus = "Invalid user name or password." };
                }
                account.FailedAttempts = 0;
                return new LoginUserDetails { UserId = account.UserId, UserName = account.UserName, Email = account.Email };
            }
        }

        public UserModel[] GetUser()
        {
            lock (Store.Lock)
                return Store.Accounts.Select(Store.Model).ToArray();
        }

        public UserModel[] GetApplicationUser(Guid applicationId)
        {
            lock (Store.Lock)
                return Store.Accounts.Select(Store.Model).Where(u => u.ApplicationId == applicationId).ToArray();
        }

        public bool CreateUserWithRole(string userName, string password, string email, string passwordQuestion, string passwordAnswer, bool isApprovedstring, string applicationName, string role)
        {
            lock (Store.Lock)
            {
                if (string.IsNullOrWhiteSpace(userName) || string.IsNullOrEmpty(password) || Store.Find(userName, applicationName) != null
                    || !Store.Roles.Any(r => r.RoleName == role))
                    return false;
                Store.Accounts.Add(new Account { UserName = userName, Password = password, Email = email, ApplicationName = applicationName, Role = role, IsApproved = isApprovedstring });
                return true;
            }
        }

        public bool UpdateUser(Guid userId, string userName, string email, bool isApproved, string applicationName, bool isLockedOut)
        {
            lock (Store.Lock)
            {
                Account account = Store.Find(userId);
                if (account == null)
                    return false;
                account.UserName = userName;
                account.Email = email;
                account.IsApproved = isApproved;
                account.IsLockedOut = isLockedOut;
                return true;
            }
        }

        public bool DeleteUser(Guid userId, Guid applicationId)
        {
            lock (Store.Lock)
                return Store.Accounts.RemoveAll(a => a.UserId == userId && Store.Model(a).ApplicationId == applicationId) > 0;
        }

        public bool UnlockUser(Guid userId)
        {
            lock (Store.Lock)
            {
                Account account = Store.Find(userId);
                if (account == null)
                    return false;
                account.IsLockedOut = false;
                account.FailedAttempts = 0;
                return true;
            }
        }

        public bool ChangePassword(string userName, string oldPassword, string newPassword)
        {
            lock (Store.Lock)
            {
                Account account = Store.Find(userName, Store.ApplicationName);
                if (account == null || account.Password != oldPassword || string.IsNullOrEmpty(newPassword))
                    return false;
                account.Password = newPassword;
                return true;
            }
        }

        // Gives the account of that e-mail address a new random password and returns it.
        public string ForgotPassword(string mailId)
        {
            lock (Store.Lock)
            {
                Account account = Store.Accounts.FirstOrDefault(a => string.Equals(a.Email, mailId, StringComparison.OrdinalIgnoreCase));
                if (account == null)
                    return null;
                account.Password = Guid.NewGuid().ToString("N").Substring(0, 10);
                return account.Password;
            }
        }
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class RoleService : IRole
    {
        public List<RoleModel> GetUserRoleByAppIdAndUserName(string applicationName, string userName)
        {
            lock (Store.Lock)
            {
                Account account = Store.Find(userName, applicationName);
                return Store.Roles.Where(r => account != null && r.RoleName == account.Role).ToList();
            }
        }

        public List<RoleModel> GetAppRoleByAppId(Guid applicationId)
        {
            lock (Store.Lock)
                return Store.Roles.Where(r => r.ApplicationId == applicationId).ToList();
        }
    }

    public static class Program
    {
        // Usage: AuthService.exe [port] [applicationName] [applicationId]
        public static void Main(string[] args)
        {
            string port = args.Length > 0 ? args[0] : "5081";
            string applicationName = args.Length > 1 ? args[1] : "NORROFEN";
            Guid applicationId = args.Length > 2 ? new Guid(args[2]) : Guid.NewGuid();
            Store.ApplicationName = applicationName;
            Store.ApplicationId = applicationId;
            foreach (string role in new[] { "Admin", "Dealer", "Viewer", "Call Centre Agent", "Supervisor", "KAM", "Fleet Manager" })
                Store.Roles.Add(new RoleModel { RoleId = Guid.NewGuid(), RoleName = role, ApplicationId = applicationId });
            Store.Accounts.Add(new Account { UserName = "admin@example.com", Password = "Admin@123", Email = "admin@example.com", ApplicationName = applicationName, Role = "Admin" });

            var userHost = new ServiceHost(typeof(UserService), new Uri("http://127.0.0.1:" + port + "/User.svc"));
            userHost.AddServiceEndpoint(typeof(IUser), new BasicHttpBinding(), "");
            var roleHost = new ServiceHost(typeof(RoleService), new Uri("http://127.0.0.1:" + port + "/Role.svc"));
            roleHost.AddServiceEndpoint(typeof(IRole), new BasicHttpBinding(), "");
            userHost.Open();
            roleHost.Open();
            Console.WriteLine("sign-in stand-in listening on http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
