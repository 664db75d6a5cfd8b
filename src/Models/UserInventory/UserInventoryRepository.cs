/*
 * Calls the user-management REST API through RestSharp. Every method creates a RestClient on the
 * configured base URL, adds named parameters (nearly always led by the shared security token) and
 * returns the response's deserialized Data. On any exception a method writes the message to the
 * error log file through LoggingUtility and rethrows. Some methods read UserId, and for the user
 * list also UtcMinute, from the ASP.NET session. The log path is resolved with Server.MapPath when
 * the repository is constructed, so both need a live HttpContext.
 */
using System;
using System.Collections.Generic;
using NORROFEN.Models.UserInventory;
using System.Web;
using System.Configuration;
using RestSharp;
using LoggingHelper;


namespace NORROFEN.Models.UserInventory
{
    public class UserInventoryRepository
    {
        #region "Private Variable"
        private LoggingUtility objLog = new LoggingUtility();
        /// <summary>
        /// Resolved per instance through HttpContext.Current, so creating a repository outside a
        /// web request throws a NullReferenceException.
        /// </summary>
        private string path = System.Web.HttpContext.Current.Server.MapPath(System.Configuration.ConfigurationManager.AppSettings["PathLog"]);
        private string logtf = ConfigurationManager.AppSettings["Log"];
        /// <summary>
        /// Passed to ErrorLogFile with each error entry, along with the log path.
        /// </summary>
        private string errorlogtf = ConfigurationManager.AppSettings["ErrorLog"];
        #endregion

        #region "Private Static Variable"
        private static string _appName = ConfigurationManager.AppSettings["ApplicationName"].ToString();
        /// <summary>
        /// Static and read once per application domain; every call except GetRegionModel sends it
        /// as the Token parameter.
        /// </summary>
        private static string _securityToken = ConfigurationManager.AppSettings["RESTfulSecurityToken"].ToString();
        /// <summary>
        /// These two are held per repository, which each request creates for itself; each method
        /// sets them from its own session before use.
        /// </summary>
        private string _timeOffSetMinutes = null;
        private string _LoginUserId = null;
        /// <summary>
        /// The same configured zone id goes out with every create and edit call.
        /// </summary>
        private static string _TimeZoneId = ConfigurationManager.AppSettings["TimeZoneId"].ToString();
        private static string _RestClientUrl = ConfigurationManager.AppSettings["RestfulApiUrl"].ToString();
        #endregion

        #region "Api Call"
        //user management//
        public List<OrganizationModel> GetOrganizationList()
        {
            try
            {
                // Throws a NullReferenceException when the session holds no UserId; that is logged
                // and rethrown like any other failure.
                _LoginUserId = System.Web.HttpContext.Current.Session["UserId"].ToString();
                var client = new RestClient(_RestClientUrl);
                var request = new RestRequest("Api/global", Method.POST);
                request.AddParameter("Token", _securityToken);
                request.AddParameter("Id", _LoginUserId);

                // RestSharp's Execute reports transport and HTTP errors on the response instead of
                // throwing, so a failed call usually returns null Data rather than reaching the
                // catch.
                var OrganizationList = client.Execute<List<OrganizationModel>>(request).Data;
                return OrganizationList;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("UserInventoryRepository_GetOrganizationList", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        public List<RegionModel> GetRegionModel()
        {
            try
            {
                var client = new RestClient(_RestClientUrl);
                // Sent as a GET with no token or parameters, to the same Api/global path that
                // GetOrganizationList posts to.
                var request = new RestRequest("Api/global", Method.GET);
                var RegionList = client.Execute<List<RegionModel>>(request).Data;
                return RegionList;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("UserInventoryRepository_GetRegionModel", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        public List<StateModel> GetStateList()
        {
            try
            {
                var client = new RestClient(_RestClientUrl);
                // The request carries only the token, with no user or filter.
                var request = new RestRequest("Api/global?state=ttpl", Method.POST);
                request.AddParameter("Token", _securityToken);

                var StateList = client.Execute<List<StateModel>>(request).Data;
                return StateList;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("UserInventoryRepository_GetStateList", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        public List<CityModel> GetCityList(int StateId)
        {
            try
            {
                var client = new RestClient(_RestClientUrl);
                var request = new RestRequest("Api/global?state=ttpl&city=ttpl", Method.POST);
                request.AddParameter("Token", _securityToken);
                request.AddParameter("StateId", StateId);

                var CityList = client.Execute<List<CityModel>>(request).Data;
                return CityList;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("UserInventoryRepository_GetCityList", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        //user management//
        #endregion

        #region "User Management"
        public List<DealerModel> GetNonUserDealersList()
        {
            try
            {
                _LoginUserId = System.Web.HttpContext.Current.Session["UserId"].ToString();
                var client = new RestClient(_RestClientUrl);
                var request = new RestRequest("Api/User?Dealer=tt&NonUser=bbbb", Method.POST);
                request.AddParameter("Token", _securityToken);
                request.AddParameter("UserId", _LoginUserId);
                var DealerList = client.Execute<List<DealerModel>>(request).Data;
                return DealerList;
            }
            catch(Exception ex)
            {
                objLog.ErrorLogFile("UserInventoryRepository_GetNonUserDealersList", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        /// <summary>
        /// Posts a new-user request built from model and returns the API's UserCreateModel reply.
        /// </summary>
        public UserCreateModel GetUserModel(UserInventory model, string userType)
        {
            try
            {
                var client = new RestClient(_RestClientUrl);
                var request = new RestRequest("Api/User?NewUser=new", Method.POST);
                request.AddParameter("Token", _securityToken);
                request.AddParameter("FirstName", model.FirstName);
                // LastName is always empty and AuthEngineId repeats UserName, so the API receives
                // the login name twice.
                request.AddParameter("LastName", "");
                request.AddParameter("UserName", model.UserName);
                request.AddParameter("AuthEngineId", model.UserName);
                request.AddParameter("Designation", model.Designation);
                request.AddParameter("ObjectId", model.ObjectId);

                // Exact, case-sensitive match: only "user" sends the numeric OrganizationId. Any
                // other type, including "User" or null, sends OrganizationName under the same
                // OrganizationId key.
                if (userType == "user")
                {
                    request.AddParameter("OrganizationId", model.OrganizationId);
                }
                else
                {
                    request.AddParameter("OrganizationId", model.OrganizationName);
                }

                request.AddParameter("City", model.City);
                request.AddParameter("State", model.StateName);
                request.AddParameter("Region", model.Region);
                request.AddParameter("Language", model.Language);
                request.AddParameter("TimeZoneId", _TimeZoneId);
                request.AddParameter("VehicleTagging", model.VehicleTagging);
                var UserModel = client.Execute<UserCreateModel>(request).Data;
                return UserModel;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("UserInventoryRepository_GetUserModel", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        /// <summary>
        /// Lists users for the signed-in user, sending the session's UserId and UtcMinute offset.
        /// </summary>
        public List<UserCreateModel> GetUserList(string userType)
        {
            try
            {
                _LoginUserId = System.Web.HttpContext.Current.Session["UserId"].ToString();
                // Also throws when the session lacks UtcMinute; the offset goes to the API as the
                // string held in session.
                _timeOffSetMinutes = System.Web.HttpContext.Current.Session["UtcMinute"].ToString();

                var client = new RestClient(_RestClientUrl);
                // userType is appended to the query unchanged, e.g. "dealer" yields
                // ...&UserType=dealer.
                var request = new RestRequest("Api/User?User=tt&Dealer=dd&UserType=" + userType, Method.POST);
                request.AddParameter("Token", _securityToken);
                request.AddParameter("UserId", _LoginUserId);
                request.AddParameter("UtcMinute", _timeOffSetMinutes);
                
                var UserList = client.Execute<List<UserCreateModel>>(request).Data;
                return UserList;
            } 
            catch(Exception ex)
            {
                objLog.ErrorLogFile("UserInventoryRepository_GetUserList", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        public List<UserCreateModel> GetUserDetail(string UserName)
        {
            try
            {
                var client = new RestClient(_RestClientUrl);
                // Same path and parameters as GetUserOrganizationDetails; this one reads the body
                // as a list, that one as a single UserCreateModel.
                var request = new RestRequest("Api/User", Method.POST);
                request.AddParameter("Token", _securityToken);
                request.AddParameter("UserName", UserName);

                var UserList = client.Execute<List<UserCreateModel>>(request).Data;
                return UserList;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("UserInventoryRepository_GetUserDetail", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        public UserCreateModel GetUserOrganizationDetails(string UserName)
        {
            try
            {
                var client = new RestClient(_RestClientUrl);
                var request = new RestRequest("Api/User", Method.POST);
                request.AddParameter("Token", _securityToken);
                request.AddParameter("UserName", UserName);

                var OrganizationDetail = client.Execute<UserCreateModel>(request).Data;
                return OrganizationDetail;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("UserInventoryRepository_GetUserOrganizationDetails", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        /// <summary>
        /// Builds one request for create, update and delete of a principal dealer, with action
        /// steering DealerId, IsDeleted and Operation.
        /// </summary>
        public DealerPrincipleCreateModel GetDealerPrincipleModel(UserInventory model, string userType, string action)
        {
            try
            {
                var client = new RestClient(_RestClientUrl);
                var request = new RestRequest("Api/Dealer?DealerDetail=principledealer", Method.POST);
                request.AddParameter("Token", _securityToken);
                // action is compared in lower case, so "Update" and "DELETE" both count. Those two
                // send ObjectId as DealerId, and any other action sends an empty DealerId. A null
                // action throws here and is logged and rethrown.
                request.AddParameter("DealerId", ((action.ToLower() == "update") || (action.ToLower() == "delete")) ? model.ObjectId : "");
                request.AddParameter("PrincipalDealerName", model.FirstName);
                // DealerDealerName is always sent empty; the name goes out as PrincipalDealerName,
                // taken from FirstName.
                request.AddParameter("DealerDealerName", "");
                request.AddParameter("UserName", model.UserName);
                request.AddParameter("Designation", model.Designation);
                request.AddParameter("DealerOrganizationId", model.OrganizationId);
                request.AddParameter("DealerCity",model.City);
                request.AddParameter("DealerState", model.StateName);
                // Only a delete sends IsDealerDeleted as IsDeleted, and other actions send an
                // empty IsDeleted. IsDealerDeleted itself is sent on every call below.
                if (action.ToLower() == "delete")
                {
                    request.AddParameter("IsDeleted", model.IsDealerDeleted);
                }
                else
                {
                    request.AddParameter("IsDeleted", "");
                }
                request.AddParameter("DealerContactNo", model.PrincipleDealerContactNo);
                request.AddParameter("IsParent", model.IsPrincipleDealer);
                request.AddParameter("DealerChildList", model.DealerChildList);
                // Update and delete both go out as Operation "update"; other actions keep their
                // original text, e.g. "Create" stays "Create".
                request.AddParameter("Operation", ((action.ToLower() == "update") || (action.ToLower() == "delete"))?"update" : action);
                request.AddParameter("TimeZoneId", _TimeZoneId);
                request.AddParameter("IsDealerDeleted", model.IsDealerDeleted);
                var DealerResult = client.Execute<DealerPrincipleCreateModel>(request).Data;
                return DealerResult;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("UserInventoryRepository_GetDealerPrincipleModel", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        public DealerPrincipleCreateModel GetDealerPrincipalCompleteDetail(string sDealerId, string GetDetailsOf)
        {
            try
            {
                var client = new RestClient(_RestClientUrl);
                // GetDetailsOf is appended as the DealerDetail query value, e.g. "principledealer"
                // gives ?DealerDetail=principledealer.
                var request = new RestRequest("Api/Dealer?DealerDetail=" + GetDetailsOf, Method.POST);
                request.AddParameter("Token", _securityToken);
                request.AddParameter("DealerId", sDealerId);

                var GetDealerPrincipalCompleteDetail = client.Execute<DealerPrincipleCreateModel>(request).Data;
                return GetDealerPrincipalCompleteDetail;
            }
            catch (Exception ex)
            {
                // Logged under the tag InventorRepository_GetDealerCompleteDetail rather than the
                // method name, so search the error log by that tag.
                objLog.ErrorLogFile("InventorRepository_GetDealerCompleteDetail", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        /// <summary>
        /// Sends the same fields as GetUserModel plus IsDeleted, to the update endpoint.
        /// </summary>
        public UserCreateModel EditDeleteUserModel(UserInventory model, string userType)
        {
            try
            {
                var client = new RestClient(_RestClientUrl);
                var request = new RestRequest("Api/User?User=update&UpdateDeleteUser=update", Method.POST);
                request.AddParameter("Token", _securityToken);
                request.AddParameter("FirstName", model.FirstName);
                request.AddParameter("LastName", "");
                request.AddParameter("UserName", model.UserName);
                request.AddParameter("AuthEngineId", model.UserName);
                request.AddParameter("Designation", model.Designation);
                request.AddParameter("ObjectId", model.ObjectId);

                if(userType == "user")
                {
                    request.AddParameter("OrganizationId", model.OrganizationId);
                }
                else
                {
                    
                    // Worked cases for a type other than "user": IsDeleted true sends
                    // OrganizationId, while false or null sends OrganizationName, because ?? turns
                    // null into false.
                    request.AddParameter("OrganizationId", (model.IsDeleted ?? false) ? model.OrganizationId : model.OrganizationName);
                }

                request.AddParameter("City", model.City);
                request.AddParameter("State", model.StateName);
                request.AddParameter("Region", model.Region);
                request.AddParameter("Language", model.Language);
                request.AddParameter("TimeZoneId", _TimeZoneId);
                request.AddParameter("VehicleTagging", model.VehicleTagging);
                request.AddParameter("IsDeleted", model.IsDeleted);
                var UserModel = client.Execute<UserCreateModel>(request).Data;
                return UserModel;
            }
            catch (Exception ex)
            {
                // Shares the GetUserModel tag, so entries from create and edit calls look alike in
                // the error log.
                objLog.ErrorLogFile("UserInventoryRepository_GetUserModel", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        #endregion
    }
}
