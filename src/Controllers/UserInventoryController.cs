/*
 * Serves the pages and AJAX calls that list, create, edit, delete and unlock application users,
 * dealers and principle dealers, and reset their passwords. Each account exists in two places: a
 * sign-in account held by the AuthenticationServices UserClient, and a profile row written through
 * UserInventoryRepository. The create actions therefore check the name against the service, create
 * and update the sign-in account, then save the profile, and delete the new sign-in account again
 * when the profile save does not report Status "1". GET actions fill ViewBag with SelectListItem
 * lists from the repositories and the RoleClient, and POST actions answer with JSON. Every action
 * logs its name and a timestamp on entry and a timestamp again on exit.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.ServiceModel;
using System.Web;
using System.Web.Mvc;
using LoggingHelper;
using NORROFEN.RoleServices;
using NORROFEN.Models.UserInventory;
using NORROFEN.Models.Inventory;
using NORROFEN.Models.DropDownData;
using NORROFEN.Models.Ticket;

namespace NORROFEN.Controllers
{
    /// <summary>
    /// Every action below runs behind the MvcApplication.SessionExpire filter. Several actions also
    /// read Session["AuthUserAppId"] or Session["UserName"] directly and depend on those entries
    /// being present.
    /// </summary>
    [MvcApplication.SessionExpire]
    public class UserInventoryController : Controller
    {
        /// <summary>
        /// This is the only repository field with an initializer. The detail actions replace it
        /// with a fresh instance. The other repository fields stay null until an action assigns
        /// them, so code that reads one must run after the assignment in the same action.
        /// </summary>
        private NORROFEN.Models.Inventory.InventoryModelRepository objInventoryModelRepository = new NORROFEN.Models.Inventory.InventoryModelRepository();
        /// <summary>
        /// The dealer-list actions assign this with the same repository type as
        /// objInventoryModelRepository. It is filled only at the point where Session["UserName"] is
        /// read to scope GetDealerList.
        /// </summary>
        private NORROFEN.Models.Inventory.InventoryModelRepository objInventoryRepository = null;
        private NORROFEN.Models.Ticket.TicketAdministrationRepository objTicketAdministrationRepository = null;
        private NORROFEN.Models.UserInventory.UserInventoryRepository objUserInventoryRepository = null;
        private NORROFEN.Models.DropDownData.DropDownDataRepository objDropDownDataRepository = null;
        /// <summary>
        /// Static settings are read once, when the class is first used. If a key is missing,
        /// ToString() throws inside the type initializer, and every action of this controller
        /// fails, not only the one that needs the value. _appName names the application in every
        /// UserClient create, login check and unlock lookup.
        /// </summary>
        private static string _appName = System.Configuration.ConfigurationManager.AppSettings["ApplicationName"].ToString();
        private static string _securityToken = System.Configuration.ConfigurationManager.AppSettings["RESTfulSecurityToken"].ToString();
        private string _timeOffSetMinutes = null;
        private string _LoginUserId = null;
        private static string _TimeZoneId = System.Configuration.ConfigurationManager.AppSettings["TimeZoneId"].ToString();
        private static string _RestClientUrl = System.Configuration.ConfigurationManager.AppSettings["RestfulApiUrl"].ToString();
        private LoggingUtility objLog = new LoggingUtility();
        /// <summary>
        /// The PathLog setting is resolved through HttpContext.Current when the controller is
        /// constructed, so an instance can only be created during a request. path, logtf and
        /// errorlogtf are passed unchanged to every log call in this class.
        /// </summary>
        private string path = System.Web.HttpContext.Current.Server.MapPath(ConfigurationManager.AppSettings["PathLog"]);
        private string logtf = ConfigurationManager.AppSettings["Log"];
        private string errorlogtf = ConfigurationManager.AppSettings["ErrorLog"];
        #region User Management Actions

        /// <summary>
        /// Returns the default view with no model or ViewBag data. The actions below return the
        /// partial views and JSON that carry the data.
        /// </summary>
        public ActionResult ManageUserInventory()
        {
            return View();
        }
        /// <summary>
        /// Get all Users (All Dealer and SuperAdmin) related to Login Dealer
        /// </summary>
        /// <returns></returns>
        public ActionResult ManageUserInventory_GetUserList(string userType)
        {
            // This is the entry log line. Every normal exit below writes a second, timestamp-only
            // line through the shorter AddLogFile overload, so the two lines bracket the action's
            // work in the log.
            objLog.AddLogFile("ManageUserInventory_GetUserList", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objUserInventoryRepository = new NORROFEN.Models.UserInventory.UserInventoryRepository();
                // userType is lower-cased and trimmed only for this comparison and the "dealer"
                // one below; the value passed to GetUserList is unchanged. A null userType throws
                // a NullReferenceException here, which the catch logs and rethrows.
                if (userType.ToLower().Trim() == "principledealer")
                {
                    #region Principle Dealers

                    // Principle dealers are read from the "dealer" list and picked out by
                    // Designation "Viewer", the designation the principle-dealer POST action
                    // forces when it creates one. Deleted rows are dropped and the rest are sorted
                    // by UserName. The Equals comparison is case-sensitive, so "viewer" would not
                    // match.
                    List<UserCreateModel> lisDealers = objUserInventoryRepository.GetUserList("dealer").Where(w => w.Designation.Equals("Viewer") && w.IsDeleted.Equals(false)).OrderBy(o => o.UserName).ToList();
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return PartialView(lisDealers);
                    #endregion
                }
                else
                {
                    // Any other type keeps only rows that are not deleted, sorted by UserName.
                    // Example: userType " Dealer " is sent to the repository as " Dealer ", but
                    // after ToLower and Trim it still matches the "dealer" check below.
                    List<UserCreateModel> lis = objUserInventoryRepository.GetUserList(userType).Where(w => w.IsDeleted.Equals(false)).OrderBy(o => o.UserName).ToList();
                    // For dealers, only Designation "Dealer" remains. This leaves out the "Viewer"
                    // rows that the principle-dealer branch shows. The IsDeleted test repeats the
                    // filter applied on the line above.
                    if (userType.ToLower().Trim() == "dealer")
                        lis = lis.Where(w => w.Designation.Equals("Dealer") && w.IsDeleted.Equals(false)).ToList();

                    // The type is handed to the partial so one view can render any user type. The
                    // principle-dealer branch returns without setting it.
                    ViewBag.userType = userType;
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return PartialView(lis);
                }
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ManageUserInventory_GetUserList", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                // The caught exception object is rethrown after its message has gone to the error
                // log, so MVC's error handling still sees the original type and message.
                throw ex;
            }
        }

        /// <summary>
        /// Get User Details and Organization Details related him
        /// </summary>
        /// <param name="UserName"></param>
        /// <param name="ObjectId">ObjectId - This is GUID</param>
        /// <returns></returns>
        public ActionResult ManageUserInventory_GetUserDetails(string UserName, string ObjectId)
        {
            objLog.AddLogFile("ManageUserInventory_GetUserDetails", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                // The lock state comes from the sign-in service, not from the profile repository.
                // The service's full user list is fetched once and searched in memory below.
                NORROFEN.AuthenticationServices.UserClient client = new NORROFEN.AuthenticationServices.UserClient();
                objUserInventoryRepository = new NORROFEN.Models.UserInventory.UserInventoryRepository();
                List<NORROFEN.AuthenticationServices.UserModel> lsUserModel =
                    client.GetUser().ToList();

                // Details are looked up by UserName alone. ObjectId is not used for the query; it
                // is only passed to the view through ViewBag.
                List<UserCreateModel> lis = objUserInventoryRepository.GetUserDetail(UserName);
                ViewBag.ObjectId = ObjectId;

                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);

                // Every row gets the lock state of the service account whose name equals the
                // UserName argument, ignoring case, not the row's own name. bool.ToString() stores
                // "True" or "False" as text in IsLocked.
                lis.ForEach(p =>
                {
                    p.IsLocked = lsUserModel.Where(x =>
                    x.UserName.Equals(UserName, StringComparison.OrdinalIgnoreCase)).FirstOrDefault().IsLockedOut.ToString();
                });
                return PartialView(lis);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ManageUserInventory_GetUserDetails", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }


        /// <summary>
        /// Show Dealer details on User View
        /// </summary>
        /// <param name="dealerId"></param>
        /// <returns></returns>
        public ActionResult ManageUserInventory_GetDealerUserDetails(string dealerId)
        {
            objLog.AddLogFile("ManageUserInventory_GetDealerUserDetails", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objUserInventoryRepository = new NORROFEN.Models.UserInventory.UserInventoryRepository();
                // A new inventory repository replaces the one created with the field. The user
                // repository is also created, although only GetDealerCompleteDetail is called.
                objInventoryModelRepository = new NORROFEN.Models.Inventory.InventoryModelRepository();
                ManageFleet lis = new ManageFleet();
                // The empty ManageFleet built above is replaced by the repository result, which
                // becomes the partial's model for this dealerId.
                lis = objInventoryModelRepository.GetDealerCompleteDetail(dealerId);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return PartialView(lis);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ManageUserInventory_GetDealerUserDetails", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// Get all roles excluding superadmin, dealer and viewer
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public ActionResult ManageUserInventory_AddValretraUser(string input1, string input2)
        {
            objLog.AddLogFile("ManageUserInventory_AddValretraUser_Get", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                // The Guid starts as Guid.Empty and is replaced by parsing
                // Session["AuthUserAppId"]. A missing entry throws a NullReferenceException on
                // ToString, and a malformed one throws a FormatException from the Guid
                // constructor; both are logged and rethrown by the catch.
                Guid appId = new Guid();

                string result = Session["AuthUserAppId"].ToString();

                appId = new Guid(result);
                objUserInventoryRepository = new NORROFEN.Models.UserInventory.UserInventoryRepository();
                objTicketAdministrationRepository = new NORROFEN.Models.Ticket.TicketAdministrationRepository();
                objDropDownDataRepository = new NORROFEN.Models.DropDownData.DropDownDataRepository();

                // Roles are fetched for that application id in one service call. The client is
                // closed straight afterwards because the rest of the action uses only
                // repositories.
                RoleClient client = new RoleClient();
                List<RoleModel> RoleList = client.
                    GetAppRoleByAppId(appId).OrderBy(o => o.RoleName).ToList();
                client.Close();

                // The four excluded roles are matched by exact, case-sensitive name. A role that
                // does not exist gives null, and List.Remove(null) finds nothing and returns
                // false, so missing roles are skipped. Example: roles Admin, Clerk, Dealer and
                // Viewer leave only Clerk in the drop-down.
                RoleModel roleAdmin = RoleList.Where(w => w.RoleName.Equals("Admin")).FirstOrDefault();
                RoleModel roleDealer = RoleList.Where(w => w.RoleName.Equals("Dealer")).FirstOrDefault();
                RoleModel roleViewer = RoleList.Where(w => w.RoleName.Equals("Viewer")).FirstOrDefault();
                RoleModel roleSuperadmin = RoleList.Where(w => w.RoleName.Equals("superadmin1")).FirstOrDefault();

                RoleList.Remove(roleAdmin);
                RoleList.Remove(roleDealer);
                RoleList.Remove(roleViewer);
                RoleList.Remove(roleSuperadmin);

                List<SelectListItem> selectRole = new List<SelectListItem>();
                // The role name is both text and value, so the form posts the name itself. The
                // POST action passes that name to CreateUserWithRole as the Designation.
                foreach (RoleModel m in RoleList)
                {
                    selectRole.Add(new SelectListItem
                    {
                        Text = m.RoleName,
                        Value = m.RoleName.ToString()
                    });
                }
                // OrderBy is lazy, so the sorted sequence is produced only when the view
                // enumerates ViewBag.RoleList. The list is already ordered by RoleName above, so
                // this sort keeps the same order.
                ViewBag.RoleList = selectRole.OrderBy(o => o.Text);
                List<OrganizationModel> r = objUserInventoryRepository.GetOrganizationList();
                List<SelectListItem> selectOrgname = new List<SelectListItem>();
                // Organizations show their name and post their numeric Id converted to a string.
                foreach (OrganizationModel m in r)
                {
                    selectOrgname.Add(new SelectListItem
                    {
                        Text = m.OrganizationName,
                        Value = m.Id.ToString()
                    });
                }
                ViewBag.OrganizationList = selectOrgname.OrderBy(o => o.Text);

                List<StateModel> StList = objUserInventoryRepository.GetStateList();
                List<SelectListItem> selectStList = new List<SelectListItem>();
                // States show StateAlias and post StateId. showCityStateWise later receives that
                // id as an int when loading cities.
                foreach (StateModel m in StList)
                {
                    selectStList.Add(new SelectListItem
                    {
                        Text = m.StateAlias,
                        Value = m.StateId
                    });
                }
                ViewBag.StateList = selectStList.OrderBy(o => o.Text);

                // This list is always empty, so the view gets an empty VehicleModelNo sequence.
                List<SelectListItem> selectRegList = new List<SelectListItem>();
                ViewBag.VehicleModelNo = selectRegList.OrderBy(o => o.Text);
                List<LanguageModel> lsLan = objDropDownDataRepository.GetLanguagesList();
                List<SelectListItem> selectlanList = new List<SelectListItem>();
                // Languages use the name as both text and value, so the language is saved as its
                // display name.
                foreach (LanguageModel m in lsLan)
                {
                    selectlanList.Add(new SelectListItem
                    {
                        Text = m.LanguageName,
                        Value = m.LanguageName
                    });
                }
                ViewBag.LanguageList = selectlanList.OrderBy(o => o.Text);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return PartialView();
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ManageUserInventory_AddValretraUser_Get", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// Add/Create a new User and his corresponding organization
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        public ActionResult ManageUserInventory_AddValretraUser(UserInventory model)
        {
            // The client is created outside the try so that the finally block can close or abort
            // it whichever path returns.
            objLog.AddLogFile("ManageUserInventory_AddValretraUser_post", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            NORROFEN.AuthenticationServices.UserClient client = new NORROFEN.AuthenticationServices.UserClient();
            UserCreateModel objModel = new UserCreateModel();
            try
            {
                #region Get User Data from controls and save to objModel
                // The user name doubles as the email address sent to the sign-in service. The
                // unlock action relies on this when it matches accounts by Email.
                model.EmailId = model.UserName;

                // The literal "-Select-" is replaced by an empty string, so that text is never
                // saved as a city or state.
                if (model.City == "-Select-")
                {
                    model.City = "";
                }
                if (model.StateName == "-Select-")
                {
                    model.StateName = "";
                }

                objUserInventoryRepository = new NORROFEN.Models.UserInventory.UserInventoryRepository();
                string strVehicleTagging = null;
                #endregion

                // The duplicate check against the sign-in service runs before anything is created
                // and ignores case. IsUserExist opens and closes its own client. On failure it
                // throws a plain Exception, which the catch below turns into a model error.
                bool isUserExist = IsUserExist(model.UserName);

                if (!isUserExist)
                {
                    // The account is created with the posted Designation as its role. A false
                    // return skips the rest and adds the Add_User_Failed model error.
                    if (client.CreateUserWithRole(model.UserName,
                    model.Password, model.EmailId, null, null, true, _appName,
                    model.Designation))
                    {

                        // Logging in with the password just set is how the new account's UserId is
                        // obtained. Both UpdateUser and the compensating DeleteUser need that id.
                        NORROFEN.AuthenticationServices.LoginUserDetails loggedInUser = client.validateLoginDetails(
                        model.UserName, model.Password, _appName);

                        client.UpdateUser(loggedInUser.UserId, model.UserName, model.EmailId, true, _appName, false);

                        // Selected tags are joined into one comma-separated string. ["A","B","C"]
                        // builds "A,B,C," and Remove drops the last character to give "A,B,C"; a
                        // single tag "A" gives "A". With no tags, VehicleTagging keeps whatever
                        // value was bound from the form.
                        if (model.VehicleTaggingList != null && model.VehicleTaggingList.Count > 0)
                        {
                            foreach (string s in model.VehicleTaggingList)
                            {
                                strVehicleTagging = strVehicleTagging + s + ",";
                            }

                            strVehicleTagging = strVehicleTagging.Remove((strVehicleTagging.Length - 1));
                            model.VehicleTagging = strVehicleTagging;
                        }

                        // The profile is saved with the "user" flag. A returned Status of "1"
                        // means success; any other value triggers the compensating delete of the
                        // sign-in account below.
                        objModel = objUserInventoryRepository.GetUserModel(model, "user");
                        objLog.AddLogFile("ManageUserInventory_AddValretraUser_post", objModel, DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                        if (objModel.Status == "1")
                        {
                            objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                            // The success JSON carries the user name as key and the
                            // Add_User_Success message from settings.
                            return Json(new { Success = true, key = model.UserName, msg = Convert.ToString(ConfigurationManager.AppSettings["Add_User_Success"]) });
                        }
                        else
                        {
                            // The profile was not saved: the sign-in account created above is removed again.
                            client.DeleteUser(loggedInUser.UserId, new Guid(ConfigurationManager.AppSettings["ApplicationID"].ToString()));
                            objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                            return Json(new { Success = false, ErrorMessage = "" });
                        }

                    }
                    else
                    {
                        // After this error, execution falls through to the PartialView at the end.
                        // A caught exception reaches the same point.
                        ModelState.AddModelError(string.Empty, Convert.ToString(ConfigurationManager.AppSettings["Add_User_Failed"]));
                    }
                }
                else
                {
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    // An existing name returns JSON at once. Nothing has been created at this
                    // point, so there is nothing to undo.
                    return Json(new { Success = false, ErrorMessage = Convert.ToString(ConfigurationManager.AppSettings["Add_User_Name_Exist"]) });
                }
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ManageUserInventory_AddValretraUser_post", ex.Message, path, errorlogtf);
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            finally
            {
                // CLOSE THE CLIENT IF OPEN
                if (client.InnerChannel.State != CommunicationState.Faulted)
                {
                    client.Close();
                }
                else
                {
                    // Close on a faulted WCF channel throws, so a faulted channel is aborted
                    // instead. Abort tears the channel down without raising an exception that
                    // would replace the action's result.
                    client.Abort();
                }
            }
            objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            // This is reached only after a failed create or a caught exception. The partial is
            // rendered without a model, showing the ModelState errors added above.
            return (PartialView());
        }

        #endregion

        #region Dealer Management Actions

        /// <summary>
        /// Returns the default dealer-management view with no model or ViewBag data.
        /// </summary>
        public ActionResult ManageDealerInventory()
        {
            return View();
        }

        /// <summary>
        /// Add/Create a new dealer
        /// </summary>
        /// <returns></returns>
        public ActionResult ManageDealerInventory_AddDealer()
        {
            // Builds the same role, organization, state and language lists as the user form. It
            // adds two dealer lists: dealers without a user, and dealers visible to the signed-in
            // user.
            objLog.AddLogFile("ManageDealerInventory_AddDealer_get", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                Guid appId = new Guid();

                string result = Session["AuthUserAppId"].ToString();

                appId = new Guid(result);
                objUserInventoryRepository = new NORROFEN.Models.UserInventory.UserInventoryRepository();
                objTicketAdministrationRepository = new NORROFEN.Models.Ticket.TicketAdministrationRepository();
                objDropDownDataRepository = new NORROFEN.Models.DropDownData.DropDownDataRepository();

                RoleClient client = new RoleClient();

                List<RoleModel> RoleList = client.
                    GetAppRoleByAppId(appId).OrderBy(o => o.RoleName).ToList();
                client.Close();

                RoleModel roleAdmin = RoleList.Where(w => w.RoleName.Equals("Admin")).FirstOrDefault();
                RoleModel roleDealer = RoleList.Where(w => w.RoleName.Equals("Dealer")).FirstOrDefault();
                RoleModel roleViewer = RoleList.Where(w => w.RoleName.Equals("Viewer")).FirstOrDefault();
                RoleModel roleSuperadmin = RoleList.Where(w => w.RoleName.Equals("superadmin1")).FirstOrDefault();

                RoleList.Remove(roleAdmin);
                RoleList.Remove(roleDealer);
                RoleList.Remove(roleViewer);
                RoleList.Remove(roleSuperadmin);

                List<SelectListItem> selectRole = new List<SelectListItem>();

                foreach (RoleModel m in RoleList)
                {
                    selectRole.Add(new SelectListItem
                    {
                        Text = m.RoleName,
                        Value = m.RoleName.ToString()
                    });
                }
                ViewBag.RoleList = selectRole.OrderBy(o => o.Text);
                List<OrganizationModel> r = objUserInventoryRepository.GetOrganizationList();
                List<SelectListItem> selectOrgname = new List<SelectListItem>();
                foreach (OrganizationModel m in r)
                {
                    selectOrgname.Add(new SelectListItem
                    {
                        Text = m.OrganizationName,
                        Value = m.Id.ToString()
                    });
                }
                ViewBag.OrganizationList = selectOrgname.OrderBy(o => o.Text);

                List<StateModel> StList = objUserInventoryRepository.GetStateList();
                List<SelectListItem> selectStList = new List<SelectListItem>();
                foreach (StateModel m in StList)
                {
                    selectStList.Add(new SelectListItem
                    {
                        Text = m.StateAlias,
                        Value = m.StateId
                    });
                }
                ViewBag.StateList = selectStList.OrderBy(o => o.Text);

                // Dealers from GetNonUserDealersList show sDlrNamewithDealerId and post DealerId.
                // GetOrganizationDealerWise reads the same list to return organization, state and
                // city for a chosen id.
                List<DealerModel> Nondealer = objUserInventoryRepository.GetNonUserDealersList();
                List<SelectListItem> selectNonDealer = new List<SelectListItem>();

                foreach (DealerModel m in Nondealer)
                {
                    selectNonDealer.Add(new SelectListItem
                    {
                        Text = m.sDlrNamewithDealerId,
                        Value = m.DealerId
                    });
                }
                ViewBag.NonUserDealerList = selectNonDealer.OrderBy(o => o.Text);

                List<LanguageModel> lsLan = objDropDownDataRepository.GetLanguagesList();
                List<SelectListItem> selectlanList = new List<SelectListItem>();
                foreach (LanguageModel m in lsLan)
                {
                    selectlanList.Add(new SelectListItem
                    {
                        Text = m.LanguageName,
                        Value = m.LanguageName
                    });
                }
                ViewBag.LanguageList = selectlanList.OrderBy(o => o.Text);

                objInventoryRepository = new NORROFEN.Models.Inventory.InventoryModelRepository();
                // The signed-in user's name from the session scopes GetDealerList; the two empty
                // strings are passed as they are. Deleted dealers are filtered out here, after the
                // repository call.
                _LoginUserId = Session["UserName"].ToString();
                List<ManageFleet> lsDealers = objInventoryRepository.GetDealerList(_LoginUserId, "", "").Where(p => p.IsDeleted == false).ToList();
                List<SelectListItem> dealGroup = new List<SelectListItem>();

                foreach (ManageFleet m in lsDealers)
                {
                    dealGroup.Add(new SelectListItem
                    {
                        Text = m.sDlrNamewithDealerId,
                        Value = m.DealerId
                    });
                }
                ViewBag.DealerList = dealGroup.OrderBy(o => o.Text);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return (PartialView());
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ManageUserInventory_IsUserExistInAuth", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// Save a new Dealer
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        public ActionResult ManageDealerInventory_AddDealer(UserInventory model)
        {
            objLog.AddLogFile("ManageDealerInventory_AddDealer_post", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            // The repository is created before the null check, so it exists on both branches.
            objUserInventoryRepository = new NORROFEN.Models.UserInventory.UserInventoryRepository();

            // A null model skips all work and falls through to the full View() at the end. The
            // other create actions end in PartialView() instead.
            if (model != null)
            {

                NORROFEN.AuthenticationServices.UserClient client = new NORROFEN.AuthenticationServices.UserClient();

                UserCreateModel objModel = new UserCreateModel();
                try
                {
                    // Unlike the user and principle-dealer forms, no "-Select-" clean-up or tag
                    // joining happens here. The model goes to the repository as bound.
                    model.EmailId = model.UserName;

                    bool isUserExist = IsUserExist(model.UserName);

                    if (!isUserExist)
                    {
                        // This follows the same create, log-in and update sequence as for users,
                        // with the posted Designation as the role.
                        if (client.CreateUserWithRole(model.UserName,
                        model.Password, model.EmailId, null, null, true, _appName,
                        model.Designation))
                        {

                            NORROFEN.AuthenticationServices.LoginUserDetails loggedInUser = client.validateLoginDetails(
                            model.UserName, model.Password, _appName);

                            client.UpdateUser(loggedInUser.UserId, model.UserName, model.EmailId, true, _appName, false);

                            // The "dealer" flag selects the dealer save path in GetUserModel.
                            // Status "1" returns success; anything else deletes the new sign-in
                            // account before answering.
                            objModel = objUserInventoryRepository.GetUserModel(model, "dealer");
                            objLog.AddLogFile("ManageDealerInventory_AddDealer_post", objModel, DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                            if (objModel.Status == "1")
                            {
                                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                                return Json(new
                                {
                                    Success = true,
                                    key = model.UserName,
                                    msg = Convert.ToString(ConfigurationManager.AppSettings["Add_User_Success"])
                                }
                                     );
                            }
                            else
                            {
                                // The profile was not saved: the sign-in account created above is removed again.
                                client.DeleteUser(loggedInUser.UserId, new Guid(ConfigurationManager.AppSettings["ApplicationID"].ToString()));
                                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                                return Json(new { Success = false, ErrorMessage = "" });
                            }

                        }
                        else
                        {
                            ModelState.AddModelError(string.Empty, Convert.ToString(ConfigurationManager.AppSettings["Add_User_Failed"]));
                        }
                    }
                    else
                    {
                        objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                        return Json(new { Success = false, ErrorMessage = Convert.ToString(ConfigurationManager.AppSettings["Add_User_Name_Exist"]) }); ;
                    }
                }
                catch (Exception ex)
                {
                    objLog.ErrorLogFile("ManageDealerInventory_GetOrganizationDealerWise", ex.Message, path, errorlogtf);
                    ModelState.AddModelError(string.Empty, ex.Message);
                }
                finally
                {
                    // CLOSE THE CLIENT IF OPEN
                    if (client.InnerChannel.State != CommunicationState.Faulted)
                    {
                        client.Close();
                    }
                    else
                    {
                        client.Abort();
                    }
                }
            }
            objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            // Reached after a null model, a failed create or a caught exception. Here the full
            // View() is rendered with any ModelState errors.
            return (View());
        }
        #endregion

        #region Common Actions
        /// <summary>
        /// stateVal is the StateId posted from the state drop-down. A value of 0 returns Success
        /// true with no CityList property, so callers must treat a missing list as no cities.
        /// </summary>
        public ActionResult showCityStateWise(int stateVal)
        {
            objLog.AddLogFile("ManageUserInventory_showCityStateWise", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objUserInventoryRepository = new NORROFEN.Models.UserInventory.UserInventoryRepository();
                if (stateVal != 0)
                {
                    List<CityModel> r = objUserInventoryRepository.GetCityList(stateVal);
                    List<SelectListItem> selectOrgname = new List<SelectListItem>();
                    // Cities with a null name are skipped before CityName.ToString() is called.
                    // The name serves as both text and value.
                    foreach (CityModel m in r)
                    {
                        if (m.CityName != null)
                        {
                            selectOrgname.Add(new SelectListItem
                            {
                                Text = m.CityName,
                                Value = m.CityName.ToString()
                            });
                        }
                    }
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    // JsonRequestBehavior.AllowGet is needed because MVC refuses to send JSON in
                    // reply to a GET otherwise. The same applies to the other JSON lookups below.
                    return Json(new { Success = true, CityList = selectOrgname.OrderBy(o => o.Text) }, JsonRequestBehavior.AllowGet);
                }
                else
                {
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return Json(new { Success = true }, JsonRequestBehavior.AllowGet);
                }
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ManageUserInventory_showCityStateWise", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        public JsonResult GetRegionNameList()
        {
            objLog.AddLogFile("ManageUserInventory_GetRegionNameList", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objUserInventoryRepository = new NORROFEN.Models.UserInventory.UserInventoryRepository();
                // Regions are sorted by name and then the first entry is removed. Example: East,
                // North and West leave North and West. With no regions, RemoveAt(0) throws an
                // ArgumentOutOfRangeException, which is logged and rethrown.
                List<RegionModel> lsRegion = objUserInventoryRepository.GetRegionModel()
                    .OrderBy(o => o.RegionName).ToList();
                lsRegion.RemoveAt(0);
                List<string> lsRegionName = new List<string>();
                foreach (RegionModel m in lsRegion)
                {
                    lsRegionName.Add(m.RegionName);
                }
                // Only the names leave the action, as a plain string array under RegionList.
                string[] finalList = lsRegionName.ToArray();

                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return Json(new { RegionList = finalList }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ManageUserInventory_GetRegionNameList", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// Check if user exist with same UserName or not
        /// </summary>
        /// <param name="UserName"></param>
        /// <returns></returns>
        public ActionResult CheckUserIsExist(string UserName)
        {
            objLog.AddLogFile("ManageUserInventory_CheckIsUserExist", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objUserInventoryRepository = new NORROFEN.Models.UserInventory.UserInventoryRepository();

                // The same repository call backs both existence checks. Only the Status string of
                // the returned model decides the answer.
                UserCreateModel objUserCreateModel = objUserInventoryRepository.GetUserOrganizationDetails(UserName);
                objLog.AddLogFile("ManageUserInventory_CheckIsUserExist", objUserCreateModel, DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                // Any Status other than "0" answers Success false, whereas CheckEmailIsExist below
                // answers false only for "1". Example: Status "2" gives false here but true there.
                if (objUserCreateModel.Status != "0")
                {

                    return Json(new { Success = false }, JsonRequestBehavior.AllowGet);
                }
                else
                {
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return Json(new { Success = true }, JsonRequestBehavior.AllowGet);
                }
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ManageUserInventory_CheckIsUserExist", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// Check if Email(UserName) exist ot not in the system
        /// </summary>
        /// <param name="EmailId"></param>
        /// <returns></returns>
        public ActionResult CheckEmailIsExist(string EmailId)
        {
            objLog.AddLogFile("ManageUserInventory_CheckEmailIsExist", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objUserInventoryRepository = new NORROFEN.Models.UserInventory.UserInventoryRepository();

                UserCreateModel objUserCreateModel = objUserInventoryRepository.GetUserOrganizationDetails(EmailId);
                objLog.AddLogFile("ManageUserInventory_CheckEmailIsExist", objUserCreateModel, DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                // Only Status "1" answers Success false; "0", other values and a null Status all
                // answer Success true.
                if (objUserCreateModel.Status == "1")
                {
                    return Json(new { Success = false }, JsonRequestBehavior.AllowGet);
                }
                else
                {
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return Json(new { Success = true }, JsonRequestBehavior.AllowGet);
                }
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ManageUserInventory_CheckEmailIsExist", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// Check User Exist or Not in Authentication DB
        /// </summary>
        /// <param name="userName"></param>
        /// <returns></returns>
        [HttpGet]
        public bool IsUserExist(string userName)
        {
            // The method is public and marked HttpGet, so it can be requested directly as well as
            // called by the create actions. In that case MVC wraps the bool in a ContentResult
            // reading "True" or "False".
            objLog.AddLogFile("ManageUserInventory_IsUserExistInAuth", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);

            bool isValidUserName = false;

            NORROFEN.AuthenticationServices.UserClient client = new NORROFEN.AuthenticationServices.UserClient();
            try
            {
                // Every user is fetched from the service and compared in memory, with ToLower
                // applied to both sides. The loop has no break, so the whole list is always
                // scanned and any match sets the flag. Example: a stored "ANN" matches "ann".
                List<NORROFEN.AuthenticationServices.UserModel> res = client.GetUser().ToList();

                foreach (NORROFEN.AuthenticationServices.UserModel obj in res)
                {
                    if (obj.UserName.ToLower() == userName.ToLower())
                    {
                        isValidUserName = true;
                    }
                }
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return isValidUserName;
            }
            catch (Exception ex)
            {

                client.Close();
                objLog.ErrorLogFile("ManageUserInventory_IsUserExistInAuth", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                // Only the message is carried into the new Exception, so callers see a plain
                // Exception type and not the service's original one.
                throw new Exception(ex.Message);
            }
            finally
            {
                // CLOSE THE CLIENT IF OPEN
                if (client.InnerChannel.State != CommunicationState.Faulted)
                {
                    client.Close();
                }
                else
                {
                    client.Abort();
                }
            }
        }

        /// <summary>
        /// Get Organization Details
        /// </summary>
        /// <param name="dealerId"></param>
        /// <returns></returns>
        public ActionResult GetOrganizationDealerWise(string dealerId)
        {
            // Used when a dealer without a user is chosen. It returns the dealer's organization,
            // state and city so the form can be prefilled.
            objLog.AddLogFile("ManageDealerInventory_GetOrganizationDealerWise", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objUserInventoryRepository = new NORROFEN.Models.UserInventory.UserInventoryRepository();
                if (dealerId != null)
                {
                    // The Where is deferred over the list already returned by
                    // GetNonUserDealersList. The three First calls below re-run the filter in
                    // memory without calling the repository again. First throws an
                    // InvalidOperationException when no dealer has this id; the catch logs and
                    // rethrows it.
                    var dealerModel = objUserInventoryRepository.GetNonUserDealersList().Where(w => w.DealerId.Equals(dealerId));

                    int organizationId = dealerModel.Select(s => s.OrganizationId).First();
                    string state = dealerModel.Select(s => s.DealerState).First();
                    string city = dealerModel.Select(s => s.DealerCity).First();

                    // Organizations are narrowed to the dealer's OrganizationId. The names and ids
                    // are sent as parallel lists next to the full objects, so index i of listOfOrg
                    // matches index i of listOfOrgId.
                    List<OrganizationModel> lsOrg = objUserInventoryRepository.GetOrganizationList()
                        .Where(w => w.Id.Equals(organizationId)).ToList();

                    List<string> orgs = new List<string>(lsOrg.Select(s => s.OrganizationName));
                    List<int> orgsId = new List<int>(lsOrg.Select(s => s.Id));

                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);

                    return Json(new { Success = true, orgList = lsOrg, listOfOrg = orgs, listOfOrgId = orgsId, state = state, city = city }, JsonRequestBehavior.AllowGet);
                }
                else
                {
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    // A null dealerId answers Success false without touching the repository lists.
                    return Json(new { Success = false }, JsonRequestBehavior.AllowGet);
                }
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ManageDealerInventory_GetOrganizationDealerWise", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }
        #endregion

        #region Principle Dealer Action
        /// <summary>
        /// Returns the default principle-dealer view with no model or ViewBag data.
        /// </summary>
        public ActionResult ManagePrincipleDealerInventory()
        {
            return View();
        }

        /// <summary>
        /// Add/Create Principle Dealer
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public ActionResult ManagePrincipleDealerInventory_AddPrincipleDealer()
        {
            // Builds the organization, state and dealer lists for the principle-dealer form. No
            // role or language list is built because the POST action fixes the designation.
            objLog.AddLogFile("ManagePrincipleDealerInventory_AddPrincipleDealer_get", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);

            try
            {
                objUserInventoryRepository = new NORROFEN.Models.UserInventory.UserInventoryRepository();
                objTicketAdministrationRepository = new NORROFEN.Models.Ticket.TicketAdministrationRepository();
                objDropDownDataRepository = new NORROFEN.Models.DropDownData.DropDownDataRepository();
                RoleClient client = new RoleClient();

                List<OrganizationModel> r = objUserInventoryRepository.GetOrganizationList();
                List<SelectListItem> selectOrgname = new List<SelectListItem>();

                foreach (OrganizationModel m in r)
                {
                    selectOrgname.Add(new SelectListItem
                    {
                        Text = m.OrganizationName,
                        Value = m.Id.ToString()
                    });
                }
                ViewBag.OrganizationList = selectOrgname.OrderBy(o => o.Text);

                List<StateModel> StList = objUserInventoryRepository.GetStateList();
                List<SelectListItem> selectStList = new List<SelectListItem>();
                foreach (StateModel m in StList)
                {
                    selectStList.Add(new SelectListItem
                    {
                        Text = m.StateAlias,
                        Value = m.StateId
                    });
                }
                ViewBag.StateList = selectStList.OrderBy(o => o.Text);

                objInventoryRepository = new NORROFEN.Models.Inventory.InventoryModelRepository();
                _LoginUserId = Session["UserName"].ToString();
                // The same session-scoped dealer list as in the dealer form is built, with deleted
                // dealers removed after the repository call.
                List<ManageFleet> lsDealers = objInventoryRepository.GetDealerList(_LoginUserId, "", "").Where(p => p.IsDeleted == false).ToList();
                List<SelectListItem> selectdealerList = new List<SelectListItem>();

                foreach (ManageFleet m in lsDealers)
                {
                    selectdealerList.Add(new SelectListItem
                    {
                        Text = m.sDlrNamewithDealerId,
                        Value = m.DealerId
                    });
                }
                ViewBag.DealerList = selectdealerList.OrderBy(o => o.Text);

                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return (PartialView());
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ManagePrincipleDealerInventory_AddPrincipleDealer_get", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// Add/Create Principle Dealer 
        /// Finall save data
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        public ActionResult ManagePrincipleDealerInventory_AddPrincipleDealer(UserInventory model)
        {
            objLog.AddLogFile("ManagePrincipleDealerInventory_AddPrincipleDealer_post", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            // The client is created outside the try so that the finally block can close or abort
            // it on every path.
            NORROFEN.AuthenticationServices.UserClient client = new NORROFEN.AuthenticationServices.UserClient();
            DealerPrincipleCreateModel objModel = new DealerPrincipleCreateModel();
            try
            {
                #region Get User Data from controls and save to objModel
                // Designation and IsPrincipleDealer are forced whatever the form posted. "Viewer"
                // becomes the sign-in role, and it is also the designation GetUserList's
                // principle-dealer branch filters on.
                model.Designation = "Viewer";
                model.IsPrincipleDealer = true;
                model.EmailId = model.UserName;

                if (model.City == "-Select-")
                {
                    model.City = "";
                }

                if (model.StateName == "-Select-")
                {
                    model.StateName = "";
                }

                objUserInventoryRepository = new NORROFEN.Models.UserInventory.UserInventoryRepository();
                string strChildDealer = null;

                #endregion

                // The same case-insensitive check against the sign-in service guards the create.
                // An existing name returns JSON before any account is made.
                bool isUserExist = IsUserExist(model.UserName);

                if (!isUserExist)
                {
                    if (client.CreateUserWithRole(model.UserName,
                    model.Password, model.EmailId, null, null, true, _appName,
                    model.Designation))
                    {

                        // Logging in with the new password supplies the UserId needed by
                        // UpdateUser and by the compensating DeleteUser below.
                        NORROFEN.AuthenticationServices.LoginUserDetails loggedInUser = client.validateLoginDetails(
                        model.UserName, model.Password, _appName);

                        client.UpdateUser(loggedInUser.UserId, model.UserName, model.EmailId, true, _appName, false);

                        // Child dealer ids are joined with commas into DealerChildList.
                        // ["D1","D2"] builds "D1,D2," and Remove trims it to "D1,D2". With no
                        // selection, DealerChildList keeps its bound value.
                        if (model.ChildDealerList != null && model.ChildDealerList.Count > 0)
                        {
                            foreach (string s in model.ChildDealerList)
                            {
                                strChildDealer = strChildDealer + s + ",";
                            }

                            strChildDealer = strChildDealer.Remove((strChildDealer.Length - 1));
                            model.DealerChildList = strChildDealer;
                        }

                        // The flags "principleDealer" and "insert" select the create path in
                        // GetDealerPrincipleModel. The edit action passes "update" or "delete"
                        // with the same first flag.
                        objModel = objUserInventoryRepository.GetDealerPrincipleModel(model, "principleDealer", "insert");
                        objLog.AddLogFile("ManageUserInventory_AddValretraUser_post", objModel, DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                        if (objModel.Status == "1")
                        {
                            objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                            return Json(new
                            {
                                Success = true,
                                key = model.UserName,
                                msg = Convert.ToString(ConfigurationManager.AppSettings["Add_User_Success"])
                            }
                                 );
                        }
                        else
                        {
                            // The profile was not saved: the sign-in account created above is removed again.
                            client.DeleteUser(loggedInUser.UserId, new Guid(ConfigurationManager.AppSettings["ApplicationID"].ToString()));
                            objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                            return Json(new { Success = false, ErrorMessage = "" });
                        }

                    }
                    else
                    {
                        ModelState.AddModelError(string.Empty, Convert.ToString(ConfigurationManager.AppSettings["Add_User_Failed"]));
                    }
                }
                else
                {
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return Json(new { Success = false, ErrorMessage = Convert.ToString(ConfigurationManager.AppSettings["Add_User_Name_Exist"]) }); ;
                }
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ManagePrincipleDealerInventory_AddPrincipleDealer_post", ex.Message, path, errorlogtf);
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            finally
            {
                // CLOSE THE CLIENT IF OPEN
                if (client.InnerChannel.State != CommunicationState.Faulted)
                {
                    client.Close();
                }
                else
                {
                    client.Abort();
                }
            }
            objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            // Reached only after a failed create or a caught exception. The partial is rendered
            // without a model, showing the ModelState errors.
            return (PartialView());
        }

        /// <summary>
        /// Get Principle Dealer ie. Child Dealer Additional Data
        /// </summary>
        /// <param name="dealerPrincipalId"></param>
        /// <returns></returns>
        public ActionResult ManageUserInventory_GetDealerPrincipalDetails(string dealerPrincipalId)
        {
            objLog.AddLogFile("ManageUserInventory_GetDealerPrincipalDetails", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objUserInventoryRepository = new NORROFEN.Models.UserInventory.UserInventoryRepository();
                objInventoryModelRepository = new NORROFEN.Models.Inventory.InventoryModelRepository();
                // ViewBag.childDealers starts empty, so the view receives a string even when the
                // principal has no children.
                string childDealers = "";
                ViewBag.childDealers = "";
                DealerPrincipleCreateModel lisPDs = new DealerPrincipleCreateModel();
                // The "getprincipaldealerdetails" flag returns the principal's own details. Its
                // list goes to ViewBag.DealerPrincipalDetails.
                lisPDs = objUserInventoryRepository.GetDealerPrincipalCompleteDetail(dealerPrincipalId, "getprincipaldealerdetails");
                ViewBag.DealerPrincipalDetails = lisPDs.DealerChildPrincipalList.ToList();

                //GET DEALER NAMES
                DealerPrincipleCreateModel lis
                    = new DealerPrincipleCreateModel();

                // The "getchilddealers" flag returns a list that can include the principal itself.
                // The entry whose DealerId equals dealerPrincipalId is removed; when none matches,
                // Remove(null) changes nothing.
                lis = objUserInventoryRepository.GetDealerPrincipalCompleteDetail(dealerPrincipalId, "getchilddealers");

                DealerChildPrincipalList objDC = lis.DealerChildPrincipalList.Where(w => w.DealerId.Equals(dealerPrincipalId)).FirstOrDefault();
                lis.DealerChildPrincipalList.Remove(objDC);

                if (lis.DealerChildPrincipalList.Count > 0)
                {
                    // Ids are joined with spaces, trimmed, and each space replaced by a comma.
                    // Example: D1 and D2 give "D1 D2 ", then "D1 D2", then "D1,D2".
                    foreach (DealerChildPrincipalList p in lis.DealerChildPrincipalList)
                    {
                        childDealers = childDealers + p.DealerId + " ";
                    }
                    ViewBag.childDealers = childDealers.Trim().Replace(" ", ",");

                }

                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                // The partial's model is the child list with the principal removed, the same
                // entries that were joined into ViewBag.childDealers.
                return PartialView(lis.DealerChildPrincipalList);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ManageUserInventory_GetDealerUserDetails", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// Edit Principle Dealer, get Dealer Details based on UserName and ObjectId
        /// </summary>
        /// <param name="UserName"></param>
        /// <param name="ObjectId"></param>
        /// <returns></returns>
        [HttpGet]
        public ActionResult ManagePrincipleDealerInventory_EditPrincipleDealer(string UserName, string ObjectId)
        {
            objLog.AddLogFile("ManagePrincipleDealerInventory_EditPrincipleDealer_get", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objUserInventoryRepository = new NORROFEN.Models.UserInventory.UserInventoryRepository();
                objTicketAdministrationRepository = new NORROFEN.Models.Ticket.TicketAdministrationRepository();
                objDropDownDataRepository = new NORROFEN.Models.DropDownData.DropDownDataRepository();


                int stateId = 0;
                int organizationId = 0;


                UserInventory ui = new UserInventory();
                List<UserCreateModel> lis = objUserInventoryRepository.GetUserDetail(UserName);

                #region First View Get data from Database

                // If several rows come back, the last one supplies every field. With none, ui
                // keeps its defaults and stateId stays 0, so the city list below is requested for
                // state 0.
                foreach (UserCreateModel m in lis)
                {
                    ui.UserId = m.UserId;
                    ui.UserName = m.UserName;
                    ui.Designation = m.Designation;
                    ui.OrganizationId = m.OrganizationId.ToString();
                    ui.Language = m.Language;
                    ui.State = m.StateId;
                    ui.City = m.City;
                    // ObjectId is copied from the request onto the model, not read from the row.
                    // This puts the principal's id into the form model.
                    ui.ObjectId = ObjectId;

                    // Convert.ToInt32 turns the stored state id into the int that GetCityList
                    // expects. A non-numeric value throws a FormatException, which is logged and
                    // rethrown.
                    stateId = Convert.ToInt32(m.StateId);
                    organizationId = m.OrganizationId;
                }

                DealerPrincipleCreateModel objPrincipleDealerCreateModel;

                objPrincipleDealerCreateModel = new DealerPrincipleCreateModel();

                objPrincipleDealerCreateModel = objUserInventoryRepository.GetDealerPrincipalCompleteDetail(ObjectId, "getprincipaldealerdetails");

                // The contact number and name come from the first row of the principal's details,
                // and the name is stored in FirstName. An empty list makes ElementAt(0) throw an
                // ArgumentOutOfRangeException, which the catch logs and rethrows.
                ui.PrincipleDealerContactNo = objPrincipleDealerCreateModel.DealerChildPrincipalList.ToList().Select(s => s.DealerContact1).ToArray().ElementAt(0);
                ui.FirstName = objPrincipleDealerCreateModel.DealerChildPrincipalList.ToList().Select(s => s.DealerName).ToArray().ElementAt(0);

                DealerPrincipleCreateModel lisPDs = new DealerPrincipleCreateModel();
                //Get Child Dealer of principle dealer

                lisPDs = objUserInventoryRepository.GetDealerPrincipalCompleteDetail(ObjectId, "getchilddealers");

                // As in the details action, the principal's own entry is removed so that only
                // child dealers remain. A missing entry makes Remove(null) a no-op.
                DealerChildPrincipalList objDC = lisPDs.DealerChildPrincipalList.Where(w => w.DealerId.Equals(ObjectId)).FirstOrDefault();
                lisPDs.DealerChildPrincipalList.Remove(objDC);

                List<DealerChildPrincipalList> lsChilliDealer = lisPDs.DealerChildPrincipalList.ToList();

                // This is null when the principal has no children, and otherwise an array of child
                // DealerIds such as ["D1","D2"].
                ViewBag.ChildDealerList = lsChilliDealer != null && lsChilliDealer.Count > 0 ? lsChilliDealer.Select(s => s.DealerId).ToArray() : null;

                #endregion


                #region Get Organization Dropdown


                List<OrganizationModel> r = objUserInventoryRepository.GetOrganizationList();
                List<SelectListItem> selectOrgname = new List<SelectListItem>();

                foreach (OrganizationModel m in r)
                {
                    selectOrgname.Add(new SelectListItem
                    {
                        Text = m.OrganizationName,
                        Value = m.Id.ToString()
                    });
                }

                ViewBag.OrganizationList = selectOrgname.OrderBy(o => o.Text);

                #endregion

                #region Get State and City

                //State
                objTicketAdministrationRepository = new NORROFEN.Models.Ticket.TicketAdministrationRepository();
                // States show StateAlias and post StateId, the same id converted to stateId above.
                List<StateModel> stList = objUserInventoryRepository.GetStateList();
                List<SelectListItem> selectStList = new List<SelectListItem>();

                foreach (StateModel m in stList)
                {
                    selectStList.Add(new SelectListItem
                    {
                        Text = m.StateAlias,
                        Value = m.StateId
                    });
                }
                ViewBag.StateList = selectStList.OrderBy(o => o.Text);


                //City
                List<CityModel> lsCity = objUserInventoryRepository.GetCityList(stateId);
                List<SelectListItem> selectCityList = new List<SelectListItem>();

                // Cities are loaded for the stored state, so the saved city appears among the
                // choices. Null names are skipped, as in showCityStateWise.
                foreach (CityModel m in lsCity)
                {
                    if (m.CityName != null)
                    {
                        selectCityList.Add(new SelectListItem
                        {
                            Text = m.CityName,
                            Value = m.CityName.ToString()
                        });
                    }
                }
                ViewBag.CityList = selectCityList.OrderBy(o => o.Text);
                #endregion

                //This is for Child Dealer List

                objInventoryRepository = new NORROFEN.Models.Inventory.InventoryModelRepository();
                // The session user's name scopes the dealer list, and deleted dealers are filtered
                // out after the repository call.
                _LoginUserId = Session["UserName"].ToString();
                List<ManageFleet> lsDealers = objInventoryRepository.GetDealerList(_LoginUserId, "", "").Where(p => p.IsDeleted == false).ToList();
                List<SelectListItem> selectDealerList = new List<SelectListItem>();

                foreach (ManageFleet m in lsDealers)
                {
                    selectDealerList.Add(new SelectListItem
                    {
                        Text = m.sDlrNamewithDealerId,
                        Value = m.DealerId
                    });
                }
                ViewBag.DealerList = selectDealerList.OrderBy(o => o.Text);


                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                // The prefilled UserInventory is the partial's model. The drop-downs and the
                // child-dealer ids travel in ViewBag.
                return PartialView(ui);

            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ManagePrincipleDealerInventory_AddPrincipleDealer_get", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// Save Edited principle dealer dealer data
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        public ActionResult ManagePrincipleDealerInventory_EditPrincipleDealer(UserInventory model)
        {
            objLog.AddLogFile("ManagePrincipleDealerInventory_EditPrincipleDealer_post", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);

            NORROFEN.AuthenticationServices.UserClient client = new NORROFEN.AuthenticationServices.UserClient();
            DealerPrincipleCreateModel objModel = new DealerPrincipleCreateModel();
            try
            {
                string operationFlag = "";
                #region Get User Data from controls and save to objModel
                // The same forced values as on create are applied, so an edit cannot change the
                // designation or clear the principle-dealer mark.
                model.Designation = "Viewer";
                model.IsPrincipleDealer = true;
                model.EmailId = model.UserName;

                if (model.City == "-Select-")
                {
                    model.City = "";
                }

                if (model.StateName == "-Select-")
                {
                    model.StateName = "";
                }

                objUserInventoryRepository = new NORROFEN.Models.UserInventory.UserInventoryRepository();
                string strChildDealer = null;

                // A true IsDealerDeleted sends "delete" and skips the child-list join. Otherwise
                // the property is set to false explicitly and the flag becomes "update".
                if (model.IsDealerDeleted == true)
                {
                    operationFlag = "delete";
                }
                else
                {
                    model.IsDealerDeleted = false;
                    operationFlag = "update";

                    if (model.ChildDealerList != null && model.ChildDealerList.Count > 0)
                    {
                        foreach (string s in model.ChildDealerList)
                        {
                            // The comma join works as on create: ["D1","D2"] becomes "D1,D2" after
                            // the trailing comma is removed.
                            strChildDealer = strChildDealer + s + ",";
                        }

                        strChildDealer = strChildDealer.Remove((strChildDealer.Length - 1));
                        model.DealerChildList = strChildDealer;
                    }
                }

                #endregion

                // An edit makes no sign-in service call, so the service's name, password and role
                // stay as they are. Only the profile is written, and Status "1" decides the
                // answer.
                objModel = objUserInventoryRepository.GetDealerPrincipleModel(model, "principleDealer", operationFlag);
                objLog.AddLogFile("ManagePrincipleDealerInventory_EditPrincipleDealer_post", objModel, DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                if (objModel.Status == "1")
                {
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    // Both update and delete answer with the Edit_User_Success message.
                    return Json(new
                    {
                        Success = true,
                        key = model.UserName,
                        msg = Convert.ToString(ConfigurationManager.AppSettings["Edit_User_Success"])
                    }
                         );
                }
                else
                {
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return Json(new { Success = false, ErrorMessage = "" });
                }

            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ManagePrincipleDealerInventory_EditPrincipleDealer_post", ex.Message, path, errorlogtf);
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            finally
            {
                // CLOSE THE CLIENT IF OPEN
                if (client.InnerChannel.State != CommunicationState.Faulted)
                {
                    client.Close();
                }
                else
                {
                    client.Abort();
                }
            }
            objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            // Reached only after a caught exception. The partial is rendered without a model,
            // showing the exception message as a model error.
            return (PartialView());
        }

        /// <summary>
        /// This edit action for user
        /// Requirement is to pull ObjectId in GUID and USERNAME to pull data from Repository
        /// Pull User details and Organization details
        /// </summary>
        /// <param name="UserName"></param>
        /// <param name="ObjectId">ObjectId is a GUID and is primary key</param>
        /// <returns>this will return a partial view </returns>
        [HttpGet]
        public ActionResult ManageUserInventory_EditValretraUser(string UserName, string ObjectId)
        {
            // Builds the same role list as the add form, with the same four roles removed by exact
            // name, and prefills the model from the stored profile.
            objLog.AddLogFile("ManageUserInventory_AddValretraUser_Edit", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                Guid appId = new Guid();

                string result = Session["AuthUserAppId"].ToString();
                int stateId = 0;
                int organizationId = 0;

                // Session["AuthUserAppId"] must hold a valid Guid string. A missing or malformed
                // value throws before any data is read.
                appId = new Guid(result);
                objUserInventoryRepository = new NORROFEN.Models.UserInventory.UserInventoryRepository();
                objTicketAdministrationRepository = new NORROFEN.Models.Ticket.TicketAdministrationRepository();
                objDropDownDataRepository = new NORROFEN.Models.DropDownData.DropDownDataRepository();

                RoleClient client = new RoleClient();

                List<RoleModel> RoleList = client.
                    GetAppRoleByAppId(appId).OrderBy(o => o.RoleName).ToList();
                client.Close();

                RoleModel roleAdmin = RoleList.Where(w => w.RoleName.Equals("Admin")).FirstOrDefault();
                RoleModel roleDealer = RoleList.Where(w => w.RoleName.Equals("Dealer")).FirstOrDefault();
                RoleModel roleViewer = RoleList.Where(w => w.RoleName.Equals("Viewer")).FirstOrDefault();
                RoleModel roleSuperadmin = RoleList.Where(w => w.RoleName.Equals("superadmin1")).FirstOrDefault();

                RoleList.Remove(roleAdmin);
                RoleList.Remove(roleDealer);
                RoleList.Remove(roleViewer);
                RoleList.Remove(roleSuperadmin);

                UserInventory ui = new UserInventory();
                List<UserCreateModel> lis = objUserInventoryRepository.GetUserDetail(UserName);

                #region First View Get data from Database

                // If several rows come back, the last one supplies every field. With none, stateId
                // stays 0 and the city list is requested for state 0.
                foreach (UserCreateModel m in lis)
                {
                    ui.UserId = m.UserId;
                    ui.UserName = m.UserName;
                    ui.FirstName = m.FirstName;
                    ui.Designation = m.Designation;
                    ui.OrganizationId = m.OrganizationId.ToString();
                    ui.Language = m.Language;
                    ui.State = m.StateId;
                    ui.City = m.City;
                    ui.Region = m.Region;
                    ui.VehicleTagging = m.VehicleTagging;

                    stateId = Convert.ToInt32(m.StateId);
                    organizationId = m.OrganizationId;
                }

                // The stored tags are split back into an array. "A,B,C" gives ["A","B","C"], while
                // a null or empty value gives null rather than an array holding one empty string.
                ViewBag.VehicleTags = ui.VehicleTagging != null && ui.VehicleTagging != "" ? ui.VehicleTagging.Split(',') : null;
                #endregion

                #region Get Dropdown

                List<SelectListItem> selectRole = new List<SelectListItem>();

                foreach (RoleModel m in RoleList)
                {
                    selectRole.Add(new SelectListItem
                    {
                        Text = m.RoleName,
                        Value = m.RoleName.ToString()
                    });
                }
                ViewBag.RoleList = selectRole.OrderBy(o => o.Text);

                List<OrganizationModel> r = objUserInventoryRepository.GetOrganizationList();
                List<SelectListItem> selectOrgname = new List<SelectListItem>();

                foreach (OrganizationModel m in r)
                {
                    selectOrgname.Add(new SelectListItem
                    {
                        Text = m.OrganizationName,
                        Value = m.Id.ToString()
                    });
                }
                ViewBag.OrganizationList = selectOrgname.OrderBy(o => o.Text);

                objTicketAdministrationRepository = new NORROFEN.Models.Ticket.TicketAdministrationRepository();
                List<StateModel> StList = objUserInventoryRepository.GetStateList();
                List<SelectListItem> selectStList = new List<SelectListItem>();
                foreach (StateModel m in StList)
                {
                    selectStList.Add(new SelectListItem
                    {
                        Text = m.StateAlias,
                        Value = m.StateId
                    });
                }
                ViewBag.StateList = selectStList.OrderBy(o => o.Text);

                // Cities are loaded for the stored state, so the saved city is among the choices.
                // Null names are skipped.
                List<CityModel> lsCity = objUserInventoryRepository.GetCityList(stateId);
                List<SelectListItem> selectCityList = new List<SelectListItem>();
                foreach (CityModel m in lsCity)
                {
                    if (m.CityName != null)
                    {
                        selectCityList.Add(new SelectListItem
                        {
                            Text = m.CityName,
                            Value = m.CityName.ToString()
                        });
                    }
                }
                ViewBag.CityList = selectCityList.OrderBy(o => o.Text);

                List<SelectListItem> selectVecoModelNoList = new List<SelectListItem>();
                // This list is always empty, as in the add form.
                ViewBag.VehicleModelNo = selectVecoModelNoList.OrderBy(o => o.Text);

                List<LanguageModel> lsLan = objDropDownDataRepository.GetLanguagesList();
                List<SelectListItem> selectlanList = new List<SelectListItem>();
                foreach (LanguageModel m in lsLan)
                {
                    selectlanList.Add(new SelectListItem
                    {
                        Text = m.LanguageName,
                        Value = m.LanguageName
                    });
                }
                ViewBag.LanguageList = selectlanList.OrderBy(o => o.Text);

                #endregion


                // ObjectId reaches the view through ViewBag, not through the UserInventory model.
                ViewBag.ObjectId = ObjectId;
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return PartialView(ui);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ManageUserInventory_AddValretraUser_Get", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// Save edited user data
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        public ActionResult ManageUserInventory_EditValretraUser(UserInventory model)
        {
            objLog.AddLogFile("ManageUserInventory_EditValretraUser_post", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);

            NORROFEN.AuthenticationServices.UserClient client = new NORROFEN.AuthenticationServices.UserClient();
            UserCreateModel objModel = new UserCreateModel();
            try
            {
                #region Get User Data from controls and save to objModel
                // The user name is again used as the email address before the profile is written.
                model.EmailId = model.UserName;

                if (model.City == "-Select-")
                {
                    model.City = "";
                }

                if (model.StateName == "-Select-")
                {
                    model.StateName = "";
                }

                objUserInventoryRepository = new NORROFEN.Models.UserInventory.UserInventoryRepository();
                string strVehicleTagging = null;

                // Tags are rejoined into one comma-separated string. ["A","B"] becomes "A,B". When
                // nothing is selected, VehicleTagging keeps whatever value was bound from the
                // form.
                if (model.VehicleTaggingList != null && model.VehicleTaggingList.Count > 0)
                {
                    foreach (string s in model.VehicleTaggingList)
                    {
                        strVehicleTagging = strVehicleTagging + s + ",";
                    }

                    strVehicleTagging = strVehicleTagging.Remove((strVehicleTagging.Length - 1));
                    model.VehicleTagging = strVehicleTagging;
                }
                #endregion

                // EditDeleteUserModel with the "user" flag writes the edit. The sign-in account is
                // not changed, so name, password and role in the service stay as they were.
                objModel = objUserInventoryRepository.EditDeleteUserModel(model, "user");
                objLog.AddLogFile("ManageUserInventory_EditValretraUser_post", objModel, DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                if (objModel.Status == "1")
                {
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return Json(new
                    {
                        Success = true,
                        key = model.UserName,
                        msg = Convert.ToString(ConfigurationManager.AppSettings["Edit_User_Success"])
                    }
                         );
                }
                else
                {
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return Json(new { Success = false, ErrorMessage = "" });
                }

            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ManageUserInventory_EditValretraUser_post", ex.Message, path, errorlogtf);
                ModelState.AddModelError(string.Empty, ex.Message);
            }
            finally
            {
                // CLOSE THE CLIENT IF OPEN
                if (client.InnerChannel.State != CommunicationState.Faulted)
                {
                    client.Close();
                }
                else
                {
                    client.Abort();
                }
            }
            objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            // Reached only after a caught exception. The partial is rendered without a model,
            // showing the exception message as a model error.
            return (PartialView());
        }

        /// <summary>
        /// Delete Dealer - Only dealer can be deleted
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public JsonResult ManageDealerInventory_DeleteDealer(UserInventory model)
        {
            // The action has no HTTP verb attribute, so any verb reaches it. The profile change
            // through EditDeleteUserModel comes first, and only when it reports "1" is the sign-in
            // account looked up and deleted.
            objLog.AddLogFile("ManageDealerInventory_DeleteDealer_post", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            NORROFEN.AuthenticationServices.UserClient client = new NORROFEN.AuthenticationServices.UserClient();
            UserCreateModel objModel = new UserCreateModel();
            try
            {
                #region Get User Data from controls and save to objModel
                model.EmailId = model.UserName;
                #endregion
                objUserInventoryRepository = new NORROFEN.Models.UserInventory.UserInventoryRepository();
                objModel = objUserInventoryRepository.EditDeleteUserModel(model, "dealer");
                objLog.AddLogFile("ManageDealerInventory_DeleteDealer_post", objModel, DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                if (objModel.Status == "1")
                {
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);

                    // The account must belong to the ApplicationID setting and carry exactly this
                    // UserName, compared case-sensitively. SingleOrDefault returns null for no
                    // match, which skips the delete. Two or more matches make it throw; that
                    // exception is caught and answered with Success false, although the profile
                    // change has already been saved.
                    NORROFEN.AuthenticationServices.UserModel objUserAuth = client.GetApplicationUser(new Guid(ConfigurationManager.AppSettings["ApplicationID"].ToString()))
                        .Where(p => p.ApplicationId == new Guid(ConfigurationManager.AppSettings["ApplicationID"].ToString()) && p.UserName == model.UserName).
                        SingleOrDefault();

                    if (objUserAuth != null)
                    {
                        client.DeleteUser(objUserAuth.UserId, new Guid(ConfigurationManager.AppSettings["ApplicationID"].ToString()));
                    }

                    return Json(new
                    {
                        Success = true,
                        key = model.UserName,
                        msg = Convert.ToString(ConfigurationManager.AppSettings["Edit_User_Success"])
                    }
                         );
                }
                else
                {
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return Json(new { Success = false, ErrorMessage = "" });
                }

            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ManageDealerInventory_DeleteDealer_post", ex.Message, path, errorlogtf);
                // Errors are answered with JSON instead of being rethrown. The caller gets Success
                // false, and the cause appears only in the error log.
                return Json(new { Success = false, ErrorMessage = "" });
            }
            finally
            {
                // CLOSE THE CLIENT IF OPEN
                if (client.InnerChannel.State != CommunicationState.Faulted)
                {
                    client.Close();
                }
                else
                {
                    client.Abort();
                }
            }
        }

        /// <summary>
        /// Unlock User based on UserName
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        public JsonResult ManageDealerInventory_UnlockUser(NORROFEN.Models.ResetPasswordModel model)
        {
            objLog.AddLogFile("ManageDealerInventory_UnlockUser", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            NORROFEN.AuthenticationServices.UserClient client = new NORROFEN.AuthenticationServices.UserClient();
            try
            {
                objUserInventoryRepository = new NORROFEN.Models.UserInventory.UserInventoryRepository();

                // The whole user list is fetched from the service and searched in memory. The
                // repository's user details are also read.
                List<NORROFEN.AuthenticationServices.UserModel> lsUserModel = client.GetUser().ToList();
                var username = objUserInventoryRepository.GetUserDetail(model.UserName);
                // The pattern is written with escaped backslashes, so it removes the literal
                // four-character text backslash, r, backslash, n from the name, not actual
                // line-break characters.
                model.UserName = model.UserName.Replace("\\r\\n", "");

                // The account is matched on Email, trimmed on both sides, within this
                // application's name. The request's UserName is compared against Email because the
                // create actions store the user name as the email.
                Guid gs = lsUserModel.Where(p => p.Email.Trim() == model.UserName.Trim() && p.ApplicationName == _appName).FirstOrDefault().UserId;
                // UnlockUser's bool becomes Success, and the trimmed name is echoed back in both
                // answers.
                bool r = client.UnlockUser(gs);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                if (r)
                {
                    return Json(new { Success = true, username = model.UserName.Trim() });
                }
                else
                {
                    return Json(new { Success = false, username = model.UserName.Trim() });
                }
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ManageDealerInventory_UnlockUser", ex.Message, path, errorlogtf);
                // Any failure, including a lookup that matches no account, answers Success false
                // without a username.
                return Json(new { Success = false });
            }
            finally
            {
                // CLOSE THE CLIENT IF OPEN
                if (client.InnerChannel.State != CommunicationState.Faulted)
                {
                    client.Close();
                }
                else
                {
                    client.Abort();
                }
            }
        }

        /// <summary>
        /// Reset a dealer's password to the given new password
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        public JsonResult ManageDealerInventory_ResetDealerPwd(NORROFEN.Models.ResetPasswordModel model)
        {
            objLog.AddLogFile("ManageDealerInventory_ResetDealerPwd", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            NORROFEN.AuthenticationServices.UserClient client = new NORROFEN.AuthenticationServices.UserClient();

            try
            {
                // The string returned by ForgotPassword is passed as the current password to
                // ChangePassword, which then sets ResetNewPassword, so the caller never supplies
                // the old password. A false result and any exception both answer Success false;
                // only the exception is written to the error log.
                string strResetOldPassword = client.ForgotPassword(model.UserName);

                bool result = client.ChangePassword(model.UserName, strResetOldPassword, model.ResetNewPassword);

                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                if (result)
                {
                    return Json(new { Success = true });
                }
                else
                {
                    return Json(new { Success = false });
                }
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ManageDealerInventory_ResetDealerPwd", ex.Message, path, errorlogtf);
                return Json(new { Success = false });
            }
            finally
            {
                // CLOSE THE CLIENT IF OPEN
                if (client.InnerChannel.State != CommunicationState.Faulted)
                {
                    client.Close();
                }
                else
                {
                    client.Abort();
                }
            }
        }
        #endregion
    }
}
