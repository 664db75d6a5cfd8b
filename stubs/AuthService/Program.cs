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
    }

    [ServiceContract(Name = "IRole", Namespace = "http://tempuri.org/")]
    public interface IRole
    {
        [OperationContract(Action = "http://tempuri.org/IRole/GetUserRoleByAppIdAndUserName", ReplyAction = "http://tempuri.org/IRole/GetUserRoleByAppIdAndUserNameResponse")]
        List<RoleModel> GetUserRoleByAppIdAndUserName(string applicationName, string userName);
    }

    public class Account
    {
        public Guid UserId = Guid.NewGuid();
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

        public static Account Find(string userName, string applicationName)
        {
            return Accounts.FirstOrDefault(a => string.Equals(a.UserName, userName, StringComparison.OrdinalIgnoreCase)
                && string.Equals(a.ApplicationName, applicationName, StringComparison.OrdinalIgnoreCase));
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
    }

    public static class Program
    {
        // Usage: AuthService.exe [port] [applicationName] [applicationId]
        public static void Main(string[] args)
        {
            string port = args.Length > 0 ? args[0] : "5081";
            string applicationName = args.Length > 1 ? args[1] : "NORROFEN";
            Guid applicationId = args.Length > 2 ? new Guid(args[2]) : Guid.NewGuid();
            foreach (string role in new[] { "Admin", "Dealer", "Viewer", "Call Centre Agent", "Supervisor", "KAM", "Fleet Manager" })
                Store.Roles.Add(new RoleModel { RoleId = Guid.NewGuid(), RoleName = role, ApplicationId = applicationId });
            Store.Accounts.Add(new Account { UserName = "admin", Password = "Admin@123", Email = "admin@example.com", ApplicationName = applicationName, Role = "Admin" });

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
