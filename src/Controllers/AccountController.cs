/*
 * Checks the posted credentials against the sign-in service, looks up the user's role for this
 * application with the role service, and fills the session with the user, role and configuration
 * values. Logout empties the session and sends the browser back to the sign-in page.
 */
using LoggingHelper;
using System;
using System.Configuration;
using System.Linq;
using System.ServiceModel;
using System.Web.Mvc;
using NORROFEN.RoleServices;

namespace NORROFEN.Controllers
{
    /// <summary>
    /// Sign-in and sign-out: checks the name and password with the sign-in service and writes the
    /// session keys that the other controllers read.
    /// </summary>
    public class AccountController : Controller
    {
        LoggingUtility objLog = new LoggingUtility();
        /// <summary>
        /// Resolved per controller instance through HttpContext.Current, so a controller can only
        /// be built while a request is running.
        /// </summary>
        string path = System.Web.HttpContext.Current.Server.MapPath(ConfigurationManager.AppSettings["PathLog"]);
        string logtf = ConfigurationManager.AppSettings["Log"];
        string errorlogtf = ConfigurationManager.AppSettings["ErrorLog"];
        /// <summary>
        /// Static, so every instance shares it; it is read once, when the type is first used. If
        /// the setting is absent, ToString throws at that point.
        /// </summary>
        private static string _appName = ConfigurationManager.AppSettings["ApplicationName"].ToString();

        [HttpGet]
        public ActionResult Login()
        {
            return View();
        }

        [HttpPost]
        public ActionResult Login(string UserName, string Password)
        {
            objLog.AddLogFile("Account_Login", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            // Blank input is turned back before any service client is created, so no service call
            // is made.
            if (string.IsNullOrWhiteSpace(UserName) || string.IsNullOrWhiteSpace(Password))
            {
                ViewBag.Message = "Enter the user name and the password.";
                return View();
            }
            NORROFEN.AuthenticationServices.UserClient client = new NORROFEN.AuthenticationServices.UserClient();
            RoleClient roleClient = new RoleClient();
            try
            {
                NORROFEN.AuthenticationServices.LoginUserDetails loggedInUser = client.validateLoginDetails(UserName, Password, _appName);
                // Three outcomes mean failure: no result, an empty user id, or a non-empty
                // ErrorStatus. The service's own ErrorStatus text is shown when there is one;
                // otherwise a generic message is.
                if (loggedInUser == null || loggedInUser.UserId == Guid.Empty || !string.IsNullOrEmpty(loggedInUser.ErrorStatus))
                {
                    ViewBag.Message = loggedInUser != null && !string.IsNullOrEmpty(loggedInUser.ErrorStatus) ? loggedInUser.ErrorStatus : "Invalid user name or password.";
                    return View();
                }
                // Only the first role returned is kept. An empty list gives null, which stores an
                // empty UserRole.
                RoleModel role = roleClient.GetUserRoleByAppIdAndUserName(_appName, loggedInUser.UserName).FirstOrDefault();
                // Cleared before writing, so keys left by an earlier user, such as DealerId,
                // cannot carry over to this sign-in.
                Session.Clear();
                Session["UserId"] = loggedInUser.UserId.ToString();
                Session["UserName"] = loggedInUser.UserName;
                Session["UserRole"] = role != null ? role.RoleName : "";
                Session["UtcMinute"] = ConfigurationManager.AppSettings["UtcMinute"];
                Session["AuthUserAppId"] = ConfigurationManager.AppSettings["ApplicationID"];
                // DealerId is written only for the exact role name "Dealer".
                if (role != null && role.RoleName == "Dealer")
                {
                    Session["DealerId"] = Convert.ToString(new NORROFEN.Models.UserInventory.UserInventoryRepository().GetUserOrganizationDetails(loggedInUser.UserName).ObjectId);
                }
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return RedirectToAction("Index", "Home");
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Account_Login", ex.Message, path, errorlogtf);
                ViewBag.Message = ex.Message;
                return View();
            }
            finally
            {
                // Runs on every exit path, including the early return. Close on a faulted channel
                // throws, so a faulted client is aborted instead.
                if (client.State != CommunicationState.Faulted) client.Close(); else client.Abort();
                if (roleClient.State != CommunicationState.Faulted) roleClient.Close(); else roleClient.Abort();
            }
        }

        public ActionResult Logout()
        {
            // Clear empties the keys right away for the rest of this request, and Abandon ends the
            // session itself.
            Session.Clear();
            Session.Abandon();
            return RedirectToAction("Login");
        }
    }
}
