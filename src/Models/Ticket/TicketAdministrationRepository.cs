/*
 * Wraps a remote REST service for ticket, customer, vehicle, escalation, feedback, tracking and
 * draft-ticket work. Nearly every public method builds one RestSharp request against the
 * configured base URL, usually adds the Token and the method's own fields as form parameters,
 * executes it, and returns the deserialized Data as is. Methods that act for the signed-in user or
 * need the caller's clock offset first copy UserId, UserName or UtcMinute from the ASP.NET Session
 * into instance fields. Each of those methods does this copy before it sends the field, so no call
 * order between methods is needed. Most methods write a failure to the error log under a method
 * label and rethrow it. BulkUploadPreclosure is the exception: it uses HttpClient and posts a JSON
 * body asynchronously.
 */
using NORROFEN.Models.UserInventory;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Web;

namespace NORROFEN.Models.Ticket
{
    /// <summary>
    /// Keeps no connection between calls, because every method creates its own RestClient and
    /// RestRequest. Construction reads HttpContext.Current.Server in a field initializer, so an
    /// instance can only be created while an ASP.NET request is active. Outside a request
    /// HttpContext.Current is null and construction throws before any method can run.
    /// </summary>
    public class TicketAdministrationRepository
    {
        #region Declaration
        /// <summary>
        /// Every catch block except the one in DateTimeOfVanReached uses this logger. ErrorLogFile
        /// receives a method label, the exception message, the resolved log folder and the ErrorLog
        /// setting, always in that order.
        /// </summary>
        LoggingHelper.LoggingUtility objLog = new LoggingHelper.LoggingUtility();
        /// <summary>
        /// The PathLog setting is mapped once per instance to a physical folder. Because this
        /// happens at construction, later logging does not need HttpContext, including the logging
        /// that runs after an await in BulkUploadPreclosure.
        /// </summary>
        string path = HttpContext.Current.Server.MapPath(System.Configuration.ConfigurationManager.AppSettings["PathLog"]);
        string logtf = System.Configuration.ConfigurationManager.AppSettings["Log"];
        /// <summary>
        /// The ErrorLog setting is passed unchanged as the last argument of each ErrorLogFile call.
        /// </summary>
        string errorlogtf = System.Configuration.ConfigurationManager.AppSettings["ErrorLog"];
        /// <summary>
        /// The static settings are read once, when the type is first used. If a key is missing,
        /// ToString on its null value throws, which surfaces as a TypeInitializationException and
        /// leaves the type unusable for the life of the application domain.
        /// </summary>
        private static string _appName = System.Configuration.ConfigurationManager.AppSettings["ApplicationName"].ToString();
        /// <summary>
        /// Sent as the Token parameter on most requests. It is read once per application domain, so
        /// a new value takes effect only when the domain restarts.
        /// </summary>
        private static string _securityToken = System.Configuration.ConfigurationManager.AppSettings["RESTfulSecurityToken"].ToString();
        /// <summary>
        /// The session-derived fields belong to this instance (one per request). Each method copies
        /// the values from the current Session just before it builds its request.
        /// </summary>
        string _timeOffSetMinutes = null;
        /// <summary>
        /// Text copy of Session["UserId"]. It is sent as CreatedBy on ticket creation and drafts,
        /// and as UserId or Id in the user-scoped lookups.
        /// </summary>
        string _LoginUserId = null;
        /// <summary>
        /// Copy of Session["UserName"]. It is sent as LastModifiedBy on ticket writes, and as
        /// FeedBackagent when a feedback submission comes from an agent.
        /// </summary>
        string _LoginUserName = null;
        /// <summary>
        /// Loaded together with the other static settings, so a missing TimeZoneId key also fails
        /// type initialization for the whole class.
        /// </summary>
        static string _TimeZoneId = System.Configuration.ConfigurationManager.AppSettings["TimeZoneId"].ToString();
        /// <summary>
        /// Base address for every RestClient here and for the HttpClient in BulkUploadPreclosure;
        /// each route string below is relative to it.
        /// </summary>
        static string _RestClientUrl = System.Configuration.ConfigurationManager.AppSettings["RestfulApiUrl"].ToString();
        #endregion

        #region State/City
        /// <summary>
        /// Returns the full state list. The route and its query string are used exactly as written,
        /// and the only form field sent is the Token.
        /// </summary>
        public List<StateModel> GetStateList()
        {
            try
            {
                // A new RestClient on each call means nothing is shared between requests. The same
                // construct, request, execute and return sequence repeats in the methods below.
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/global?state=wellenix", Method.POST);
                restRequest.AddParameter("Token", _securityToken);
                // RestSharp's Execute reports transport and deserialization failures through the
                // response object instead of throwing. After such a failure Data is null here, so
                // callers of this and the similar methods must expect a null result rather than an
                // exception.
                var response = restClient.Execute<List<StateModel>>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                // Only ex.Message is written, under a label that names the method. The exception
                // is then rethrown, so the caller still sees the failure after it has been logged.
                this.objLog.ErrorLogFile("TicketRepository_GetStateList", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        /// <summary>
        /// Returns the cities of one state. StateId goes as a form field next to the Token, and the
        /// route adds a city key to the query used for the state list.
        /// </summary>
        public List<CityModel> GetCityList(int StateId)
        {
            try
            {
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/global?state=wellenix&city=wellenix", Method.POST);
                restRequest.AddParameter("Token", _securityToken);
                // The int becomes text through AddParameter. No range check is made here, so zero
                // or a negative id reaches the service as is.
                restRequest.AddParameter("StateId", StateId);
                var response = restClient.Execute<List<CityModel>>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("TicketRepository_GetCityList", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        #endregion

        #region VehilceMode/Type
        /// <summary>
        /// Fetches vehicle models with a GET that sends no parameters, not even the Token.
        /// Everything the request carries is the route with its query string.
        /// </summary>
        public List<VehicleModelModel> GetVehicleModelList()
        {
            try
            {
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/Global?Global=gl&VehicleType=vt", Method.GET);
                var response = restClient.Execute<List<VehicleModelModel>>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("TicketRepository_GetVehicleModelList", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        /// <summary>
        /// POSTs with no form fields to the route with Type=Vehicletype.
        /// GetFeedbackDropDownDataList("Vehicletype") builds the same route but reads the reply
        /// into a different model.
        /// </summary>
        public List<VehicleTypeModel> GetVehicleTypeList()
        {
            try
            {
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/Global?Type=Vehicletype", Method.POST);
                var response = restClient.Execute<List<VehicleTypeModel>>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("TicketRepository_GetVehicleTypeList", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        #endregion

        #region Vehicle
        /// <summary>
        /// Looks up vehicles by registration number. Id is always sent as an empty string, leaving
        /// RegistrationNo as the only key supplied. The result is a list, which may hold zero, one
        /// or several rows.
        /// </summary>
        public List<VehicleModel> GetVehicleDetailsRegistrationNoWise(string RegistrationNo)
        {
            try
            {
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/Vehicle", Method.POST);
                restRequest.AddParameter("Token", _securityToken);
                restRequest.AddParameter("Id", string.Empty);
                restRequest.AddParameter("RegistrationNo", RegistrationNo);
                var response = restClient.Execute<List<VehicleModel>>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("TicketRepository_GetVehicleDetailsRegistrationNoWise", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        /// <summary>
        /// Has the same shape as the lookup above but goes to a different route, sends the number
        /// under VehicleRegistrationNumber, and reads the reply as CustomerModel rows.
        /// </summary>
        public List<CustomerModel> GetVehicleDetailsRegistrationNoWiseByThirdParty(string RegistrationNo)
        {
            try
            {
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/Global?checkRegistartionNoandGetDetail=dddd", Method.POST);
                restRequest.AddParameter("Token", _securityToken);
                restRequest.AddParameter("Id", string.Empty);
                restRequest.AddParameter("VehicleRegistrationNumber", RegistrationNo);
                var response = restClient.Execute<List<CustomerModel>>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("TicketRepository_GetVehicleDetailsRegistrationNoWise", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        #endregion

        #region EscalationMatrixLevel
        /// <summary>
        /// Fetches the escalation levels for a dealer and a vehicle tagging as one object. Both
        /// arguments are strings and go out unchanged, and the dealer id travels under the key
        /// DelerId.
        /// </summary>
        public EscalationMemberLevel GetEscalationMemberDetailsDealerVehicleTypeWise(string dealerId, string vehicleTagging)
        {
            try
            {
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/Ticket?operation=getescalationlevels", Method.POST);
                restRequest.AddParameter("Token", _securityToken);
                restRequest.AddParameter("DelerId", dealerId);
                // The vehicleTagging argument is sent under the key VehicleType.
                restRequest.AddParameter("VehicleType", vehicleTagging);
                var response = restClient.Execute<EscalationMemberLevel>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("TicketRepository_GetEscalationMemberDetailsDealerVehicleTypeWise", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        #endregion

        #region Customer
        /// <summary>
        /// One-argument form of the customer lookup, which posts only the registration number to
        /// Api/ticket. The three-argument overload further down uses the same route and adds a
        /// mobile number and a ticket number.
        /// </summary>
        public List<CustomerModel> GetCustomerDetails(string registrationNo)
        {
            try
            {
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/ticket", Method.POST);
                restRequest.AddParameter("Token", _securityToken);
                restRequest.AddParameter("VehicleRegistrationNumber", registrationNo);
                var response = restClient.Execute<List<CustomerModel>>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("TicketRepository_GetCustomerDetails", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        /// <summary>
        /// Looks up owner records by registration number and owner mobile, sending CustomerId as an
        /// empty string. The one-argument overload sends the same request with the mobile left
        /// empty.
        /// </summary>
        public List<CustomerOwnerModel> GetCustomerOwnerDetails(string RegistrationNo, string OwnerMobileNo)
        {
            try
            {
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/Customer?customer=sample", Method.POST);
                restRequest.AddParameter("Token", _securityToken);
                restRequest.AddParameter("CustomerId", string.Empty);
                restRequest.AddParameter("VehicleRegistrationNumber", RegistrationNo);
                restRequest.AddParameter("CustomerMobileNumber1", OwnerMobileNo);
                var response = restClient.Execute<List<CustomerOwnerModel>>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("TicketRepository_GetCustomerDetails", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        /// <summary>
        /// Creates a customer in one POST that carries three records: the caller as customer, the
        /// vehicle owner and the vehicle. Field keys use the prefixes CustomerModel., OwnerModel.
        /// and VehicleModel., and the registration number is repeated in all three.
        /// </summary>
        public CustomerModel Restful_AddNewCustomer(CustomerModel model)
        {
            try
            {
                // Session["UtcMinute"] must be set before this runs. A missing key makes the
                // indexer return null and ToString throw NullReferenceException, which is logged
                // and rethrown before any request is built.
                _timeOffSetMinutes = HttpContext.Current.Session["UtcMinute"].ToString();
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/Customer", Method.POST);
                restRequest.AddParameter("Token", _securityToken);
                restRequest.AddParameter("CustomerModel.VehicleRegistrationNumber", model.VehicleRegistrationNumber);
                restRequest.AddParameter("CustomerModel.CustomerCustomerName", model.CustomerCustomerName);
                restRequest.AddParameter("CustomerModel.CustomerAlias", model.CustomerAlias);
                restRequest.AddParameter("CustomerModel.CustomerMobileNumber1", model.CustomerMobileNumber1);
                restRequest.AddParameter("CustomerModel.CustomerMobileNumber2", model.CustomerMobileNumber2);
                restRequest.AddParameter("CustomerModel.CustomerMobileNumber3", model.CustomerMobileNumber3);
                restRequest.AddParameter("CustomerModel.CustomerAddress", model.CustomerAddress);
                restRequest.AddParameter("CustomerModel.CustomerEmailId", model.CustomerEmailId);
                restRequest.AddParameter("CustomerModel.CustomerCity", model.CustomerCity);
                // The state travels by name, taken from CustomerStateName, under the key
                // CustomerState.
                restRequest.AddParameter("CustomerModel.CustomerState", model.CustomerStateName);
                // InIsOwner is fixed text, whatever the model holds: "false" for the caller block
                // here and "true" for the owner block below.
                restRequest.AddParameter("CustomerModel.InIsOwner", "false");
                restRequest.AddParameter("CustomerModel.thirdPartyInfoupdatedornot", model.thirdPartyInfoupdatedornot);

                // The owner fields come from the model's CustomerOwner* properties and are mapped
                // onto the same field names the caller block uses.
                restRequest.AddParameter("OwnerModel.CustomerCustomerName", model.CustomerOwnerName);
                restRequest.AddParameter("OwnerModel.VehicleRegistrationNumber", model.VehicleRegistrationNumber);
                restRequest.AddParameter("OwnerModel.CustomerAlias", model.CustomerOwnerAlias);
                restRequest.AddParameter("OwnerModel.CustomerMobileNumber1", model.CustomerOwnerMobileNo1);
                restRequest.AddParameter("OwnerModel.CustomerMobileNumber2", model.CustomerOwnerMobileNo2);
                restRequest.AddParameter("OwnerModel.CustomerMobileNumber3", model.CustomerOwnerMobileNo3);
                restRequest.AddParameter("OwnerModel.CustomerAddress", model.CustomerOwnerAddress);
                restRequest.AddParameter("OwnerModel.CustomerEmailId", model.CustomerOwnerEmailId);
                restRequest.AddParameter("OwnerModel.CustomerCity", model.CustomerOwnerCity);
                restRequest.AddParameter("OwnerModel.CustomerState", model.CustomerOwnerStateName);
                restRequest.AddParameter("OwnerModel.InIsOwner", "true");

                // The vehicle block reuses VehicleRegistrationNumber as its RegistrationNo.
                restRequest.AddParameter("VehicleModel.RegistrationNo", model.VehicleRegistrationNumber);
                restRequest.AddParameter("VehicleModel.VehicleNumberPlate", model.VehicleNumberPlate);
                restRequest.AddParameter("VehicleModel.ModelNumber", model.VehicleModelNumber);
                restRequest.AddParameter("VehicleModel.VehicleType", model.VehicleType);
                restRequest.AddParameter("VehicleModel.InstallationDate", model.InstallationDate);
                // These three fields belong to the customer block by their CustomerModel prefix,
                // not by their position after the vehicle fields.
                restRequest.AddParameter("CustomerModel.KamUser", model.KamUser);
                restRequest.AddParameter("CustomerModel.CustomerId", model.CustomerId);
                restRequest.AddParameter("CustomerModel.CustomerType", model.CustomerType);
                // The offset is sent as the session stores it; it is not parsed or checked here.
                restRequest.AddParameter("UtcMinute", _timeOffSetMinutes);
                var response = restClient.Execute<CustomerModel>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("TicketRepository_AddNewCustomer", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        #endregion

        #region Ticket And more..
        /// <summary>
        /// Lists open tickets for a registration number, a contact number and a ticket id. All
        /// three keys are sent even when a value is empty or null, and how blank values are treated
        /// is left to the service. No UtcMinute is sent, so this method does not read Session.
        /// </summary>
        public List<TicketModel> GetOpenTicketHistory(string registrationNo, string mobileNo, string complaintNo)
        {
            try
            {
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/OpenTicket?OpenTicket=cc&OpenTicket1=ccc", Method.POST);
                restRequest.AddParameter("Token", _securityToken);
                restRequest.AddParameter("VehicleRegisterNumber", registrationNo);
                restRequest.AddParameter("CustomerContactNo", mobileNo);
                restRequest.AddParameter("TicketId", complaintNo);
                var response = restClient.Execute<List<TicketModel>>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("TicketRepository_GetOpenTicketHistory", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        /// <summary>
        /// Closed-ticket counterpart of GetOpenTicketHistory. It uses the same three keys on a
        /// different route and adds the session's UtcMinute.
        /// </summary>
        public List<TicketModel> GetCloseTicketHistory(string registrationNo, string mobileNo, string complaintNo)
        {
            try
            {
                _timeOffSetMinutes = HttpContext.Current.Session["UtcMinute"].ToString();
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/OpenTicket?CloseTicket=cc&CloseTicket1=ccc", Method.POST);
                restRequest.AddParameter("Token", _securityToken);
                restRequest.AddParameter("VehicleRegisterNumber", registrationNo);
                restRequest.AddParameter("CustomerContactNo", mobileNo);
                restRequest.AddParameter("TicketId", complaintNo);
                restRequest.AddParameter("UtcMinute", _timeOffSetMinutes);
                var response = restClient.Execute<List<TicketModel>>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("TicketRepository_GetCloseTicketHistory", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        /// <summary>
        /// Returns the detail rows of one ticket. ticketStatus is passed under the key
        /// OpenCloseStatus, together with the session's UtcMinute.
        /// </summary>
        public List<TicketOpenCloseModel> Restful_GetOpenCloseTicketDetails(string ticketId, string ticketStatus)
        {
            try
            {
                _timeOffSetMinutes = HttpContext.Current.Session["UtcMinute"].ToString();
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/OpenTicket?Ticket=cc&Ticket1=ccc", Method.POST);
                restRequest.AddParameter("Token", _securityToken);
                restRequest.AddParameter("TicketId", ticketId);
                restRequest.AddParameter("OpenCloseStatus", ticketStatus);
                restRequest.AddParameter("UtcMinute", _timeOffSetMinutes);
                var response = restClient.Execute<List<TicketOpenCloseModel>>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("TicketRepository_GetOpenCloseTicketDetails", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        /// <summary>
        /// Three-argument customer lookup on the same Api/ticket route as the one-argument form.
        /// Its keys differ from the ticket history methods: the mobile goes as CustomerMobile1 and
        /// the ticket as TicketNo.
        /// </summary>
        public List<CustomerModel> GetCustomerDetails(string registrationNo, string mobileNo, string complaintNo)
        {
            try
            {
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/ticket", Method.POST);
                restRequest.AddParameter("Token", _securityToken);
                restRequest.AddParameter("VehicleRegistrationNumber", registrationNo);
                restRequest.AddParameter("CustomerMobile1", mobileNo);
                restRequest.AddParameter("TicketNo", complaintNo);
                var response = restClient.Execute<List<CustomerModel>>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("TicketRepository_GetCustomerDetails", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        /// <summary>
        /// Lists vans and dealers for the signed-in user within a state, capped by Limit. Two of
        /// its inputs come from outside the arguments: UserId from Session and the breakdown
        /// coordinates from the current HttpRequest.
        /// </summary>
        public List<VanDealerModel> GetAllNearestVansDealersList(string StateName, string Limit)
        {
            try
            {
                _LoginUserId = HttpContext.Current.Session["UserId"].ToString();
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/ticket?ticket=&ticket1=&ticket2=&ticket3=", Method.POST);
                restRequest.AddParameter("Token", _securityToken);
                restRequest.AddParameter("UserId", _LoginUserId);
                restRequest.AddParameter("StateName", StateName);
                // Limit is a string and passes unchanged; nothing here parses it, so a non-numeric
                // value reaches the service as typed.
                restRequest.AddParameter("Limit", Limit);
                // The breakdown point of the request, from which the service orders the vans and
                // dealers by distance.
                restRequest.AddParameter("BreakdownLattitude", HttpContext.Current.Request["BreakdownLattitude"]);
                // Request[...] searches the query string, form, cookies and server variables in
                // that order, and yields null when the key is absent. The spelling Lattitude must
                // match the name of the incoming field.
                restRequest.AddParameter("BreakdownLongitude", HttpContext.Current.Request["BreakdownLongitude"]);
                var response = restClient.Execute<List<VanDealerModel>>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("TicketRepository_GetAllNearestVansDealersList", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        /// <summary>
        /// Fetches routes with a GET. For a GET, RestSharp places AddParameter values in the query
        /// string, so the Token travels in the URL here rather than in a form body.
        /// </summary>
        public List<RouteModel> GetRoutesList()
        {
            try
            {
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/Route", Method.GET);
                restRequest.AddParameter("Token", _securityToken);
                var response = restClient.Execute<List<RouteModel>>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("TicketRepository_GetRoutesList", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        /// <summary>
        /// Owner lookup by registration alone. It uses the same route and keys as the two-argument
        /// overload, with CustomerMobileNumber1 sent as an empty string.
        /// </summary>
        public List<CustomerOwnerModel> GetCustomerOwnerDetails(string RegistrationNo)
        {
            try
            {
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/Customer?customer=sample", Method.POST);
                restRequest.AddParameter("Token", _securityToken);
                restRequest.AddParameter("CustomerId", string.Empty);
                restRequest.AddParameter("VehicleRegistrationNumber", RegistrationNo);
                restRequest.AddParameter("CustomerMobileNumber1", string.Empty);
                var response = restClient.Execute<List<CustomerOwnerModel>>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("TicketRepository_GetCustomerOwnerDetails", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        /// <summary>
        /// Returns the activity trail of an open ticket together with the session's UtcMinute. The
        /// closed-ticket variant below differs only by the Close=c query key and its result type.
        /// </summary>
        public List<OpenTicketActivityDetails> GetOpenTicketActivityDetails(string ticketId)
        {
            try
            {
                _timeOffSetMinutes = HttpContext.Current.Session["UtcMinute"].ToString();
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/Activity", Method.POST);
                restRequest.AddParameter("Token", _securityToken);
                restRequest.AddParameter("TicketId", ticketId);
                restRequest.AddParameter("UtcMinute", _timeOffSetMinutes);
                var response = restClient.Execute<List<OpenTicketActivityDetails>>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("TicketRepository_GetOpenTicketActivityDetails", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        /// <summary>
        /// Sends the same request as GetOpenTicketActivityDetails plus the Close query key, and
        /// reads the reply into CloseTicketActivityDetails rows.
        /// </summary>
        public List<CloseTicketActivityDetails> GetCloseTicketActivityDetails(string ticketId)
        {
            try
            {
                _timeOffSetMinutes = HttpContext.Current.Session["UtcMinute"].ToString();
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/Activity?Close=c", Method.POST);
                restRequest.AddParameter("Token", _securityToken);
                restRequest.AddParameter("TicketId", ticketId);
                restRequest.AddParameter("UtcMinute", _timeOffSetMinutes);
                var response = restClient.Execute<List<CloseTicketActivityDetails>>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("TicketRepository_GetCloseTicketActivityDetails", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        /// <summary>
        /// GETs the ticket status list with no parameters at all, the Token included.
        /// </summary>
        public List<TicketStatus> GetTicketStatusList()
        {
            try
            {
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/TicketStatus", Method.GET);
                var response = restClient.Execute<List<TicketStatus>>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("TicketRepository_GetTicketStatusList", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        /// <summary>
        /// Opens a new ticket from the model. The audit fields do not come from the model:
        /// CreatedBy is the session UserId, LastModifiedBy is the session UserName, and both
        /// timestamps are the web server's local DateTime.Now. All three session keys are read
        /// first, so a missing UserId, UserName or UtcMinute stops the call before anything is
        /// sent.
        /// </summary>
        public TicketModel CreateTicket(TicketModel model)
        {
            try
            {
                _LoginUserId = HttpContext.Current.Session["UserId"].ToString();
                _LoginUserName = HttpContext.Current.Session["UserName"].ToString();
                _timeOffSetMinutes = HttpContext.Current.Session["UtcMinute"].ToString();
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/OpenTicket?Ticket=tt", method: Method.POST);
                restRequest.AddParameter("Token", _securityToken);
                restRequest.AddParameter("Description", model.Description);
                restRequest.AddParameter("AssignedTo", model.AssignedTo);
                restRequest.AddParameter("ReportedVia", model.ReportedVia);
                restRequest.AddParameter("TicketStatus", model.TicketStatus);
                restRequest.AddParameter("Priority", model.Priority);
                restRequest.AddParameter("CustomerScore", model.CustomerScore);
                restRequest.AddParameter("CreatedBy", _LoginUserId);
                // The format gives a two-digit day, an abbreviated month name, a four-digit year
                // and 24-hour time. MMM takes the month name from the thread's current culture, so
                // the month text follows the server's culture settings.
                restRequest.AddParameter("CreationTime", DateTime.Now.ToString("dd-MMM-yyyy HH:mm:ss"));
                restRequest.AddParameter("LastModifiedBy", _LoginUserName);
                restRequest.AddParameter("LastModifiedTime", DateTime.Now.ToString("dd-MMM-yyyy HH:mm:ss"));
                restRequest.AddParameter("BreakdownLocation", model.BreakdownLocation);
                restRequest.AddParameter("BreakdownLongitude", model.BreakdownLongitude);
                restRequest.AddParameter("BreakdownLattitude", model.BreakdownLattitude);
                restRequest.AddParameter("AssignedToUserId", model.AssignedToUserId);
                restRequest.AddParameter("AssignedToUserLattitude", model.AssignedToUserLattitude);
                restRequest.AddParameter("AssignedToUserLongitude", model.AssignedToUserLongitude);
                // Isdeclined is sent exactly as the model holds it; of the write methods shown,
                // only UpdateTicketDetails derives it from the status.
                restRequest.AddParameter("IsDeclined", model.Isdeclined);
                restRequest.AddParameter("EstimatedTimeForJobCompletion", model.EstimatedTimeForJobCompletion);
                restRequest.AddParameter("TotalTicketLifecycleTimeSla", model.TotalTicketLifecycleTimeSla);
                restRequest.AddParameter("EstimatedTimeForJobCompletionSubmitTime", model.EstimatedTimeForJobCompletionSubmitTime);
                // The model property VehicleRegisterNumber travels under the key
                // VehicleRegistrationNumber.
                restRequest.AddParameter("VehicleRegistrationNumber", model.VehicleRegisterNumber);
                restRequest.AddParameter("BreakdownLocationLandmark", model.BreakdownLocationLandmark);
                restRequest.AddParameter("RouteId", model.RouteId);
                restRequest.AddParameter("CustomerContactNo", model.CustomerContactNo);
                restRequest.AddParameter("TicketId", model.TicketId);
                restRequest.AddParameter("RepairCost", model.RepairCost);
                restRequest.AddParameter("DefaultSlaTime", model.DefaultSlaTime);
                restRequest.AddParameter("SlaMissedReason", model.SlaMissedReason);
                restRequest.AddParameter("SuggestionComment", model.SuggestionComment);
                restRequest.AddParameter("JobCompleteResponseTime", model.JobCompleteResponseTime);
                restRequest.AddParameter("DefaultCol2", model.DefaultCol2);
                restRequest.AddParameter("DefaultCol3", model.DefaultCol3);
                restRequest.AddParameter("StateName", model.StateName);
                restRequest.AddParameter("CityName", model.CityName);
                restRequest.AddParameter("ChassisNo", model.ChassisNo);
                restRequest.AddParameter("CallerLanguage", model.CallerLanguage);
                restRequest.AddParameter("Warranty", model.Warranty);
                restRequest.AddParameter("TollFreeeNoSource", model.TollFreeeNoSource);
                restRequest.AddParameter("VehicleTagging", model.VehicleTagging);
                restRequest.AddParameter("KmCovered", model.KmCovered);
                restRequest.AddParameter("UtcMinute", _timeOffSetMinutes);
                restRequest.AddParameter("OpportunityLost", model.OpportunityLost);
                restRequest.AddParameter("_24HrsReason", model._24HrsReason);
                restRequest.AddParameter("EstimateDistance", model.EstimateDistance);
                restRequest.AddParameter("OtherRemarks", model.OtherRemarks);
                // ChassisNo, positionDateTime and EPS_prod_type are the fields that set this
                // request apart from SaveTicketDetails, which sends the rest of the same fields to
                // a draft route.
                restRequest.AddParameter("positionDateTime", model.positionDateTime);
                restRequest.AddParameter("EPS_prod_type", model.EPS_prod_type);
                var response = restClient.Execute<TicketModel>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("TicketRepository_CreateTicket", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        /// <summary>
        /// Sends the full ticket back after an edit. Unlike create, CreatedBy and CreationTime are
        /// taken from the model, so the values it holds are kept. LastModifiedBy and
        /// LastModifiedTime are reset from the session and the clock.
        /// </summary>
        public TicketModel UpdateTicketDetails(TicketModel model)
        {
            try
            {
                _LoginUserId = HttpContext.Current.Session["UserId"].ToString();
                _LoginUserName = HttpContext.Current.Session["UserName"].ToString();
                _timeOffSetMinutes = HttpContext.Current.Session["UtcMinute"].ToString();
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/OpenTicket?TicketUpdate=tt&TicketUpdate1=t", Method.POST);
                // Status 6 is the only value that marks the ticket declined, and every other
                // status clears the flag. The model passed in is changed in place, so the caller
                // sees the new Isdeclined as well. For example, TicketStatus 6 sets Isdeclined to
                // true, while TicketStatus 3 sets it to false even if it was true before.
                if (model.TicketStatus == 6)
                {
                    model.Isdeclined = true;
                }
                else
                {
                    model.Isdeclined = false;
                }
                restRequest.AddParameter("Token", _securityToken);
                restRequest.AddParameter("Description", model.Description);
                restRequest.AddParameter("AssignedTo", model.AssignedTo);
                restRequest.AddParameter("ReportedVia", model.ReportedVia);
                restRequest.AddParameter("TicketStatus", model.TicketStatus);
                restRequest.AddParameter("Priority", model.Priority);
                restRequest.AddParameter("CustomerScore", model.CustomerScore);
                restRequest.AddParameter("CreatedBy", model.CreatedBy);
                // CreationTime goes out as the model holds it, without the dd-MMM-yyyy
                // reformatting applied to LastModifiedTime.
                restRequest.AddParameter("CreationTime", model.CreationTime);
                restRequest.AddParameter("LastModifiedBy", _LoginUserName);
                restRequest.AddParameter("LastModifiedTime", DateTime.Now.ToString("dd-MMM-yyyy HH:mm:ss"));
                restRequest.AddParameter("BreakdownLocation", model.BreakdownLocation);
                restRequest.AddParameter("BreakdownLongitude", model.BreakdownLongitude);
                restRequest.AddParameter("BreakdownLattitude", model.BreakdownLattitude);
                restRequest.AddParameter("AssignedToUserId", model.AssignedToUserId);
                restRequest.AddParameter("AssignedToUserLattitude", model.AssignedToUserLattitude);
                restRequest.AddParameter("AssignedToUserLongitude", model.AssignedToUserLongitude);
                restRequest.AddParameter("IsDeclined", model.Isdeclined);
                restRequest.AddParameter("EstimatedTimeForJobCompletion", model.EstimatedTimeForJobCompletion);
                restRequest.AddParameter("TotalTicketLifecycleTimeSla", model.TotalTicketLifecycleTimeSla);
                restRequest.AddParameter("EstimatedTimeForJobCompletionSubmitTime", model.EstimatedTimeForJobCompletionSubmitTime);
                restRequest.AddParameter("VehicleRegistrationNumber", model.VehicleRegisterNumber);
                restRequest.AddParameter("BreakdownLocationLandmark", model.BreakdownLocationLandmark);
                restRequest.AddParameter("RouteId", model.RouteId);
                restRequest.AddParameter("CustomerContactNo", model.CustomerContactNo);
                restRequest.AddParameter("TicketId", model.TicketId);
                restRequest.AddParameter("RepairCost", model.RepairCost);
                restRequest.AddParameter("DefaultSlaTime", model.DefaultSlaTime);
                restRequest.AddParameter("SlaMissedReason", model.SlaMissedReason);
                restRequest.AddParameter("SuggestionComment", model.SuggestionComment);
                restRequest.AddParameter("JobCompleteResponseTime", model.JobCompleteResponseTime);
                restRequest.AddParameter("UtcMinute", _timeOffSetMinutes);
                // Type and value are joined with a hyphen into one field. For example,
                // OpportunityLostType "A" and OpportunityLost "B" give "A-B". If both are null, C#
                // concatenation treats null as empty and the service receives a single "-".
                restRequest.AddParameter("OpportunityLost", model.OpportunityLostType + "-" + model.OpportunityLost);
                restRequest.AddParameter("_24HrsReason", model._24HrsReason);
                restRequest.AddParameter("EstimateDistance", model.EstimateDistance);
                restRequest.AddParameter("OtherRemarks", model.OtherRemarks);
                restRequest.AddParameter("TicketPrevStatusAliasId", model.ticketPrevStatusAliasId);
                restRequest.AddParameter("OdometerReading", model.OdometerReading);
                restRequest.AddParameter("ChassisNo", model.ChassisNo);
                // Both the current and the previous odometer reading are sent. Any comparison
                // between them is left to the service.
                restRequest.AddParameter("PreviousOdometerReading", model.PreviousOdometerReading);
                restRequest.AddParameter("VehicleType", model.VehicleType);
                restRequest.AddParameter("TicketIdAlias", model.TicketIdAlias);
                restRequest.AddParameter("TicketClosedReason", model.TicketClosedReason);

                var response = restClient.Execute<TicketModel>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("TicketRepository_UpdateTicketDetails", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        #endregion

        #region Feedback

        /// <summary>
        /// Builds the route by appending dropDownName to the query string with no encoding. For
        /// example, "Vehicletype" gives Api/Global?Type=Vehicletype. A name containing &amp; or #
        /// would therefore change the query, so callers must pass plain values. No Token is sent.
        /// </summary>
        public List<FeedbackSuggestionComplaintModel> GetFeedbackDropDownDataList(string dropDownName)
        {
            try
            {
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/Global?Type=" + dropDownName, Method.POST);
                var response = restClient.Execute<List<FeedbackSuggestionComplaintModel>>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("DropDownDataRepository_GetFeedbackDropDownDataList", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        /// <summary>
        /// Reads the feedback stored for one ticket. The ticket's creation time is passed along as
        /// the caller's text, together with the session's UtcMinute.
        /// </summary>
        public FeedBackModel GetFeedBackDetailsTicketIdWise(string ticketId, string ticketCreationtime)
        {
            try
            {
                _timeOffSetMinutes = HttpContext.Current.Session["UtcMinute"].ToString();
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/FeedBack?type=get", Method.POST);
                restRequest.AddParameter("Token", _securityToken);
                restRequest.AddParameter("TicketId", ticketId);
                restRequest.AddParameter("CreationTime", ticketCreationtime);
                restRequest.AddParameter("UtcMinute", _timeOffSetMinutes);
                var response = restClient.Execute<FeedBackModel>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("DropDownDataRepository_GetFeedBackDetailsTicketIdWise", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        /// <summary>
        /// Saves a feedback record for a ticket. FeedBackagent carries the session UserName only
        /// when submitType is exactly "feedback" (ordinal, case-sensitive equality). Any other
        /// value, including null or "Feedback", adds the key with a null value instead.
        /// </summary>
        public FeedBackModel CreateFeedbackReason(FeedBackModel model, string submitType)
        {
            try
            {
                _LoginUserId = HttpContext.Current.Session["UserId"].ToString();
                _LoginUserName = HttpContext.Current.Session["UserName"].ToString();
                _timeOffSetMinutes = HttpContext.Current.Session["UtcMinute"].ToString();
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/FeedBack?type=insert", Method.POST);
                restRequest.AddParameter("Token", _securityToken);
                restRequest.AddParameter("TicketId", model.TicketId);
                restRequest.AddParameter("ReasonMoreThan24Hrs", model.ReasonMoreThan24Hrs);
                restRequest.AddParameter("CallStatus", model.CallStatus);
                restRequest.AddParameter("Complaint", model.Complaint);
                restRequest.AddParameter("SuggestionComplaint", model.SuggestionComplaint);
                restRequest.AddParameter("FeedBackEaseOfGettingCall", model.FeedBackEaseOfGettingCall);
                restRequest.AddParameter("FeedBackResponseOfCallCenter", model.FeedBackResponseOfCallCenter);
                restRequest.AddParameter("FeedBackTimelyUpdationByDealer", model.FeedBackTimelyUpdationByDealer);
                restRequest.AddParameter("FeedBackTotalRepairTime", model.FeedBackTotalRepairTime);
                restRequest.AddParameter("FeedBackEosCharges", model.FeedBackEosCharges);
                restRequest.AddParameter("FeedBackOverAllExperience", model.FeedBackOverAllExperience);
                // OtherRemark is always sent empty, whatever the model holds.
                restRequest.AddParameter("OtherRemark", "");
                if (submitType == "feedback")
                {
                    restRequest.AddParameter("FeedBackagent", _LoginUserName);
                }
                else
                {
                    restRequest.AddParameter("FeedBackagent", null);
                }
                restRequest.AddParameter("CreationTime", model.CreationTime);
                restRequest.AddParameter("UtcMinute", _timeOffSetMinutes);
                var response = restClient.Execute<FeedBackModel>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("TicketRepository_CreateFeedbackReason", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        /// <summary>
        /// Returns the feedback history of a ticket as one FeedBackModel, selected by the
        /// gethistory type key, with the session's UtcMinute.
        /// </summary>
        public FeedBackModel GetFeedBackHistoryDetailsTicketIdWise(string ticketId)
        {
            try
            {
                _timeOffSetMinutes = HttpContext.Current.Session["UtcMinute"].ToString();
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/FeedBack?type=gethistory", Method.POST);
                restRequest.AddParameter("Token", _securityToken);
                restRequest.AddParameter("TicketId", ticketId);
                restRequest.AddParameter("UtcMinute", _timeOffSetMinutes);
                var response = restClient.Execute<FeedBackModel>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("DropDownDataRepository_GetFeedBackDetailsTicketIdWise", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        #endregion

        /// <summary>
        /// Lists the dealers of an organization for the signed-in user, whose id is sent under the
        /// key Id. dealerOrganizationId is nullable and is added as given.
        /// </summary>
        public List<DealerListOrganizationWise> GetDealerListOrganizationWise(int? dealerOrganizationId)
        {
            try
            {
                _LoginUserId = HttpContext.Current.Session["UserId"].ToString();
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/Dealer?GetDealer=tt", Method.POST);
                restRequest.AddParameter("Token", _securityToken);
                restRequest.AddParameter("Id", _LoginUserId);
                restRequest.AddParameter("DealerOrganizationId", dealerOrganizationId);
                var response = restClient.Execute<List<DealerListOrganizationWise>>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("TicketRepository_GetDealerListOrganizationWise", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        #region Escalation
        /// <summary>
        /// Single entry point for escalation-matrix operations. The action string is sent as
        /// Action, and every request also carries paging (Limit, Offset), a Condition string and an
        /// organization id. The matrix fields are added only when escalationDataModel is non-null,
        /// so a call can pass null and send just the control fields. The three session keys must
        /// exist, because they are read first.
        /// </summary>
        public EscalationModel GetSetEditDeleteEscalationLevel(string escalationId, string action, EscalationModel model, EscalationMatrix escalationDataModel, int limit, int offset, string query, int? organizationId)
        {
            try
            {
                _LoginUserId = HttpContext.Current.Session["UserId"].ToString();
                _LoginUserName = HttpContext.Current.Session["UserName"].ToString();
                _timeOffSetMinutes = HttpContext.Current.Session["UtcMinute"].ToString();
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/EscalationMatrix", Method.POST);
                restRequest.AddParameter("Token", _securityToken);
                restRequest.AddParameter("Action", action);
                restRequest.AddParameter("Limit", limit);
                restRequest.AddParameter("Offset", offset);
                restRequest.AddParameter("Condition", query);
                restRequest.AddParameter("organization_id", organizationId);
                // A null id becomes an empty string, so the Id key is always present. An id that
                // is already empty is sent the same way.
                restRequest.AddParameter("Id", escalationId == null ? string.Empty : escalationId);

                // Without a data model, the request carries only Token, Action, Limit, Offset,
                // Condition, organization_id and Id.
                if (escalationDataModel != null)
                {
                    restRequest.AddParameter("manager_name", escalationDataModel.manager_name);
                    restRequest.AddParameter("region_name", escalationDataModel.region_name);
                    restRequest.AddParameter("city", escalationDataModel.city);
                    // The StateName property is sent under the key state.
                    restRequest.AddParameter("state", escalationDataModel.StateName);
                    restRequest.AddParameter("dealer_name_id", escalationDataModel.dealer_name_id);
                    restRequest.AddParameter("manager_level", escalationDataModel.manager_level);
                    // blind_spot is fixed to "yes" whenever the matrix fields are sent, regardless
                    // of the data model.
                    restRequest.AddParameter("blind_spot", "yes");
                    restRequest.AddParameter("emails", escalationDataModel.emails);
                    restRequest.AddParameter("phones", escalationDataModel.phones);
                    restRequest.AddParameter("van_type", escalationDataModel.van_type);
                    restRequest.AddParameter("alarm_age", escalationDataModel.alarm_age);
                    restRequest.AddParameter("notification_type", escalationDataModel.notification_type);
                    restRequest.AddParameter("alarm_age_sla_not_met", escalationDataModel.alarm_age_sla_not_met);
                    restRequest.AddParameter("alarm_age_ticket_not_closed", escalationDataModel.alarm_age_ticket_not_closed);
                    restRequest.AddParameter("alarm_age_van_not_live", escalationDataModel.alarm_age_van_not_live);
                    restRequest.AddParameter("alarm_age_lanbetia_promise_48hrs", escalationDataModel.alarm_age_lanbetia_promise_48hrs);
                    restRequest.AddParameter("editEscalationAll", escalationDataModel.editEscalationAll);
                }

                var response = restClient.Execute<EscalationModel>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("TicketRepository_GetSetEditDeleteEscalationLevel", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        /// <summary>
        /// Reads escalation rows: one escalation by id, or all of them when escalationId is null.
        /// Sends no matrix fields, no paging (Limit and Offset 0), no condition and no organization.
        /// </summary>
        public EscalationModel GetSetEditDeleteEscalationLevel(string escalationId, string action)
        {
            return GetSetEditDeleteEscalationLevel(escalationId, action, null, null, 0, 0, null, null);
        }
        #endregion

        #region DealerListUserIdWise
        /// <summary>
        /// Lists the dealers tied to the signed-in user. The session UserId is the only value sent
        /// besides the Token.
        /// </summary>
        public List<DealerUserIdList> GetDealerListUserIdWise()
        {
            try
            {
                _LoginUserId = HttpContext.Current.Session["UserId"].ToString();
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/Dealer?dealerDashboard=tt", Method.POST);
                restRequest.AddParameter("Token", _securityToken);
                restRequest.AddParameter("UserId", _LoginUserId);
                var response = restClient.Execute<List<DealerUserIdList>>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("TicketRepository_GetDealerListUserIdWise", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        #endregion

        #region TrackingList
        /// <summary>
        /// Fetches the tracking points of one device from the given creation time up to now. ToDate
        /// is the web server's local DateTime.Now at the moment of the call, so repeated calls for
        /// the same device cover a growing window. Neither DateTime is formatted here; both are
        /// handed to AddParameter as DateTime values.
        /// </summary>
        public List<NORROFEN.Models.Tracking.ListTracking> GetTrackingListDeviceAliasWise(string deviceAlias, DateTime creationTime)
        {
            try
            {
                _LoginUserId = HttpContext.Current.Session["UserId"].ToString();
                _timeOffSetMinutes = HttpContext.Current.Session["UtcMinute"].ToString();
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/Tracking?trackingDeviceWise=999", Method.POST);
                restRequest.AddParameter("Token", _securityToken);
                restRequest.AddParameter("DeviceAlias", deviceAlias);
                restRequest.AddParameter("FromDate", creationTime);
                restRequest.AddParameter("ToDate", DateTime.Now);
                restRequest.AddParameter("UtcMinute", _timeOffSetMinutes);
                var response = restClient.Execute<List<NORROFEN.Models.Tracking.ListTracking>>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("TicketRepository_GetDealerListUserIdWise", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        #endregion

        #region KamTicket
        /// <summary>
        /// Reads the ticket details for one ticket id, sent under the lower-case key kamticketid,
        /// and returns them as a list.
        /// </summary>
        public List<KamTicketModel> GetKamTicketDetails(int kamTicketId)
        {
            try
            {
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/openticket?kam=1&ticket=tt&ticket1=tt", Method.POST);
                restRequest.AddParameter("Token", _securityToken);
                restRequest.AddParameter("kamticketid", kamTicketId);
                var response = restClient.Execute<List<KamTicketModel>>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("TicketRepository_GetKamTicketDetails", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        #endregion

        #region Escalation

        /// <summary>
        /// Sends an old and a new contact number, with a new manager name, to the escalation-matrix
        /// route that carries the bare phone query key. The old number goes under the key
        /// OLdContactNumber, spelled as written.
        /// </summary>
        public EscalationModel UpdateContactNo(string oldContacts, string newContacts, string NewManagerName)
        {
            try
            {
                _LoginUserId = HttpContext.Current.Session["UserId"].ToString();
                _LoginUserName = HttpContext.Current.Session["UserName"].ToString();
                _timeOffSetMinutes = HttpContext.Current.Session["UtcMinute"].ToString();
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/EscalationMatrix?phone", Method.POST);
                restRequest.AddParameter("Token", _securityToken);
                restRequest.AddParameter("OLdContactNumber", oldContacts);
                restRequest.AddParameter("NewContactNumber", newContacts);
                restRequest.AddParameter("NewManagerName", NewManagerName);
                var response = restClient.Execute<EscalationModel>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("TicketRepository_UpdateContactNo", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        #endregion

        #region Draft Ticket Function
        /// <summary>
        /// Draft-ticket counterpart of GetOpenTicketHistory. It sends the same three search keys
        /// plus UtcMinute to a different route and returns DummyOpenTicketDetail rows.
        /// </summary>
        public List<DummyOpenTicketDetail> GetSaveTicketHistory(string registrationNo, string mobileNo, string complaintNo)
        {
            try
            {
                _timeOffSetMinutes = HttpContext.Current.Session["UtcMinute"].ToString();
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/OpenTicket?OpenDummyTicket=sd&OpenDummyTicket1=cc&OpenDummyTicket2=vvc", Method.POST);
                restRequest.AddParameter("Token", _securityToken);
                restRequest.AddParameter("VehicleRegisterNumber", registrationNo);
                restRequest.AddParameter("CustomerContactNo", mobileNo);
                restRequest.AddParameter("TicketId", complaintNo);
                restRequest.AddParameter("UtcMinute", _timeOffSetMinutes);
                var response = restClient.Execute<List<DummyOpenTicketDetail>>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("TicketRepository_GetSaveTicketHistory", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        /// <summary>
        /// Stores a ticket as a draft. The audit fields are filled as in CreateTicket: the creator
        /// from Session UserId, the modifier from UserName, and both times from DateTime.Now.
        /// ChassisNo, positionDateTime and EPS_prod_type are not part of this request.
        /// </summary>
        public TicketModel SaveTicketDetails(TicketModel model)
        {
            try
            {
                _LoginUserId = HttpContext.Current.Session["UserId"].ToString();
                _LoginUserName = HttpContext.Current.Session["UserName"].ToString();
                _timeOffSetMinutes = HttpContext.Current.Session["UtcMinute"].ToString();
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/OpenTicket?dummy=1&DummyTicket1=cc&DummyTicket2=vvc", method: Method.POST);
                restRequest.AddParameter("Token", _securityToken);
                restRequest.AddParameter("Description", model.Description);
                restRequest.AddParameter("AssignedTo", model.AssignedTo);
                restRequest.AddParameter("ReportedVia", model.ReportedVia);
                restRequest.AddParameter("TicketStatus", model.TicketStatus);
                restRequest.AddParameter("Priority", model.Priority);
                restRequest.AddParameter("CustomerScore", model.CustomerScore);
                restRequest.AddParameter("CreatedBy", _LoginUserId);
                restRequest.AddParameter("CreationTime", DateTime.Now.ToString("dd-MMM-yyyy HH:mm:ss"));
                restRequest.AddParameter("LastModifiedBy", _LoginUserName);
                restRequest.AddParameter("LastModifiedTime", DateTime.Now.ToString("dd-MMM-yyyy HH:mm:ss"));
                restRequest.AddParameter("BreakdownLocation", model.BreakdownLocation);
                restRequest.AddParameter("BreakdownLongitude", model.BreakdownLongitude);
                restRequest.AddParameter("BreakdownLattitude", model.BreakdownLattitude);
                restRequest.AddParameter("AssignedToUserId", model.AssignedToUserId);
                restRequest.AddParameter("AssignedToUserLattitude", model.AssignedToUserLattitude);
                restRequest.AddParameter("AssignedToUserLongitude", model.AssignedToUserLongitude);
                restRequest.AddParameter("IsDeclined", model.Isdeclined);
                restRequest.AddParameter("EstimatedTimeForJobCompletion", model.EstimatedTimeForJobCompletion);
                restRequest.AddParameter("TotalTicketLifecycleTimeSla", model.TotalTicketLifecycleTimeSla);
                restRequest.AddParameter("EstimatedTimeForJobCompletionSubmitTime", model.EstimatedTimeForJobCompletionSubmitTime);
                restRequest.AddParameter("VehicleRegistrationNumber", model.VehicleRegisterNumber);
                restRequest.AddParameter("BreakdownLocationLandmark", model.BreakdownLocationLandmark);
                restRequest.AddParameter("RouteId", model.RouteId);
                restRequest.AddParameter("CustomerContactNo", model.CustomerContactNo);
                restRequest.AddParameter("TicketId", model.TicketId);
                restRequest.AddParameter("RepairCost", model.RepairCost);
                restRequest.AddParameter("DefaultSlaTime", model.DefaultSlaTime);
                restRequest.AddParameter("SlaMissedReason", model.SlaMissedReason);
                restRequest.AddParameter("SuggestionComment", model.SuggestionComment);
                restRequest.AddParameter("JobCompleteResponseTime", model.JobCompleteResponseTime);
                restRequest.AddParameter("DefaultCol2", model.DefaultCol2);
                restRequest.AddParameter("DefaultCol3", model.DefaultCol3);
                restRequest.AddParameter("StateName", model.StateName);
                restRequest.AddParameter("CityName", model.CityName);
                restRequest.AddParameter("CallerLanguage", model.CallerLanguage);
                restRequest.AddParameter("Warranty", model.Warranty);
                restRequest.AddParameter("TollFreeeNoSource", model.TollFreeeNoSource);
                restRequest.AddParameter("VehicleTagging", model.VehicleTagging);
                restRequest.AddParameter("KmCovered", model.KmCovered);
                restRequest.AddParameter("UtcMinute", _timeOffSetMinutes);
                restRequest.AddParameter("OpportunityLost", model.OpportunityLost);
                restRequest.AddParameter("_24HrsReason", model._24HrsReason);
                restRequest.AddParameter("EstimateDistance", model.EstimateDistance);
                restRequest.AddParameter("OtherRemarks", model.OtherRemarks);
                var response = restClient.Execute<TicketModel>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("TicketRepository_CreateTicket", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        #endregion

        #region time from the van reached the breakdwon location.
        /// <summary>
        /// Records when the van reached the breakdown location, sending VanReachedTime and
        /// TicketIdAlias with the Token. The session must hold UserId, UserName and UtcMinute,
        /// because all three are read before the request is built.
        /// </summary>
        public VanReachedTimeModel DateTimeOfVanReached(VanReachedTimeModel model)
        {
            try
            {
                _LoginUserId = HttpContext.Current.Session["UserId"].ToString();
                _LoginUserName = HttpContext.Current.Session["UserName"].ToString();
                _timeOffSetMinutes = HttpContext.Current.Session["UtcMinute"].ToString();
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/OpenTicket?vanReached=1&vanReached1=cc&vanReached2=vvc&vanReached3=pp&vanReached4=pp&vanReached5=pp1", method: Method.POST);
                restRequest.AddParameter("Token", _securityToken);
                restRequest.AddParameter("VanReachedTime", model.VanReachedTime);
                restRequest.AddParameter("TicketIdAlias", model.TicketIdAlias);
                var response = restClient.Execute<VanReachedTimeModel>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                // This catch rethrows without writing to the error log, unlike the other methods.
                throw ex;
            }
        }
        #endregion

        #region StateList RegionWise
        /// <summary>
        /// Returns the states of one region, with the region id sent under the generic key Id.
        /// </summary>
        public List<StateModel> GetStateListRegionWise(int regionId)
        {
            try
            {
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/Global?state=sa&state1=as&state2=as", Method.POST);
                restRequest.AddParameter("Token", _securityToken);
                restRequest.AddParameter("Id", regionId);
                var response = restClient.Execute<List<StateModel>>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("TicketRepository_GetCityList", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        #endregion

        /// <summary>
        /// Looks up the details for a chassis number. The only parameter sent is chassis_no, with
        /// no Token.
        /// </summary>
        public List<Telematic_Model> GetChasis_Details(string chassisno)
        {
            try
            {
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/Global?Chassis_Detail=sss", Method.POST);
                restRequest.AddParameter("chassis_no", chassisno);
                var response = restClient.Execute<List<Telematic_Model>>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("TicketRepository_GetVehicleDetailsRegistrationNoWise", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        #region
        /// <summary>
        /// Searches by engine number for the signed-in user. The search text is passed as
        /// EngineSearch alongside the session UserId.
        /// </summary>
        public List<Engine_SRCH_Model> GetEngineNoByEOSApiSearch(string engineBySearch)
        {
            try
            {
                _LoginUserId = HttpContext.Current.Session["UserId"].ToString();
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/Global?engineSearch=yes", Method.POST);
                restRequest.AddParameter("Token", _securityToken);
                restRequest.AddParameter("UserId", _LoginUserId);
                restRequest.AddParameter("EngineSearch", engineBySearch);
                var response = restClient.Execute<List<Engine_SRCH_Model>>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("GetEngineNoByEOSApiSearch", ex.Message, path, errorlogtf);
                throw ex;
            }

        }
        /// <summary>
        /// Chassis-number counterpart of the engine search. The text goes as ChassisSearch, with
        /// the session UserId and the Token.
        /// </summary>
        public List<CHASSIS_SRCH_Model> GetChassisNoByEOSApiSearch(string chassisBySearch)
        {
            try
            {
                _LoginUserId = HttpContext.Current.Session["UserId"].ToString();
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/Global?chassisSearch=yes", Method.POST);
                restRequest.AddParameter("Token", _securityToken);
                restRequest.AddParameter("UserId", _LoginUserId);
                restRequest.AddParameter("ChassisSearch", chassisBySearch);
                var response = restClient.Execute<List<CHASSIS_SRCH_Model>>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("GetChassisNoByEOSApiSearch", ex.Message, path, errorlogtf);
                throw ex;
            }

        }
        /// <summary>
        /// Returns one odometer record for a chassis number and a ticket alias. The route extends
        /// the chassis search query with getOdoMeter=yes, so both keys are in the URL, and the
        /// result is a single object rather than a list.
        /// </summary>
        public CHASSIS_ODOMETER_Model GetOdoMeterBYChassisNumber(string chassisNumber, string ticketIDAlias)
        {
            try
            {
                _LoginUserId = HttpContext.Current.Session["UserId"].ToString();
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/Global?chassisSearch=yes&getOdoMeter=yes", Method.POST);
                restRequest.AddParameter("Token", _securityToken);
                restRequest.AddParameter("UserId", _LoginUserId);
                restRequest.AddParameter("ChassisNo", chassisNumber);
                restRequest.AddParameter("TicketIdAlias", ticketIDAlias);
                var response = restClient.Execute<CHASSIS_ODOMETER_Model>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("GetChassisNoByEOSApiSearch", ex.Message, path, errorlogtf);
                throw ex;
            }

        }
        #endregion

        #region Customer Feedback Functions

        /// <summary>
        /// Saves a customer's satisfaction answer, chosen option and reason for a ticket.
        /// FeedBackagent carries the session UserName only when submitType is exactly
        /// "customer_feedback"; any other value sends a null agent.
        /// </summary>
        public FeedBackModel CreateCustomerFeedbackReason(FeedBackModel model, string submitType)
        {
            try
            {
                _LoginUserId = HttpContext.Current.Session["UserId"].ToString();
                _LoginUserName = HttpContext.Current.Session["UserName"].ToString();
                _timeOffSetMinutes = HttpContext.Current.Session["UtcMinute"].ToString();
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/FeedBack?type=insert&type2=reason", Method.POST);
                restRequest.AddParameter("Token", _securityToken);
                restRequest.AddParameter("TicketId", model.TicketId);
                restRequest.AddParameter("IsCustomerSatisfied", model.IsCustomerSatisfied);
                restRequest.AddParameter("SelectedOption", model.SelectedOption);
                restRequest.AddParameter("SelectedReason", model.SelectedReason);
                if (submitType == "customer_feedback")
                {
                    restRequest.AddParameter("FeedBackagent", _LoginUserName);
                }
                else
                {
                    restRequest.AddParameter("FeedBackagent", null);
                }

                restRequest.AddParameter("CreationTime", model.CreationTime);
                restRequest.AddParameter("UtcMinute", _timeOffSetMinutes);
                var response = restClient.Execute<FeedBackModel>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("TicketRepository_CreateFeedbackReason", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        /// <summary>
        /// Reads the customer feedback history of a ticket, selected by its own type key, with the
        /// session's UtcMinute.
        /// </summary>
        public FeedBackModel GetCustomerFeedBackHistoryDetailsTicketIdWise(string ticketId)
        {
            try
            {
                _timeOffSetMinutes = HttpContext.Current.Session["UtcMinute"].ToString();
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/FeedBack?type=getCustomerFeedbackHistory", Method.POST);
                restRequest.AddParameter("Token", _securityToken);
                restRequest.AddParameter("TicketId", ticketId);
                restRequest.AddParameter("UtcMinute", _timeOffSetMinutes);
                var response = restClient.Execute<FeedBackModel>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("DropDownDataRepository_GetFeedBackDetailsTicketIdWise", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        #endregion

        #region Draft Ticket
        /// <summary>
        /// Lists draft tickets. Only the Token is sent, so this side applies no filter.
        /// </summary>
        public List<GetDummyTicket> GetDummyTicketsByMobileList()
        {
            try
            {
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/Ticket?dummy=wellenix", Method.POST);
                restRequest.AddParameter("Token", _securityToken);
                var response = restClient.Execute<List<GetDummyTicket>>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("TicketRepository_GetStateList", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        /// <summary>
        /// Updates a customer with a smaller field set than Restful_AddNewCustomer. It sends only
        /// the CustomerModel block, keyed by Id and CustomerId, with no owner or vehicle blocks.
        /// VehicleRegistrationNumber and RegistrationNumber are each sent from their own model
        /// property.
        /// </summary>
        public CustomerModel Restful_UpdateCustomer(CustomerModel model)
        {
            try
            {
                _timeOffSetMinutes = HttpContext.Current.Session["UtcMinute"].ToString();
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/Customer?updatecustomer=c1", Method.POST);
                restRequest.AddParameter("Token", _securityToken);
                restRequest.AddParameter("CustomerModel.Id", model.Id);
                restRequest.AddParameter("CustomerModel.CustomerId", model.CustomerId);
                restRequest.AddParameter("CustomerModel.CustomerType", model.CustomerType);
                restRequest.AddParameter("CustomerModel.CustomerMobileNumber1", model.CustomerMobileNumber1);
                restRequest.AddParameter("CustomerModel.VehicleRegistrationNumber", model.VehicleRegistrationNumber);
                restRequest.AddParameter("CustomerModel.RegistrationNumber", model.RegistrationNumber);
                restRequest.AddParameter("CustomerModel.VehicleModelNumber", model.VehicleModelNumber);
                restRequest.AddParameter("CustomerModel.VehicleType", model.VehicleType);
                restRequest.AddParameter("UtcMinute", _timeOffSetMinutes);
                var response = restClient.Execute<CustomerModel>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("TicketRepository_AddNewCustomer", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        /// <summary>
        /// Lists the reasons that can be chosen when cancelling a draft ticket. Only the Token is
        /// sent.
        /// </summary>
        public List<DraftTicketDetailModel> GetReasonForCancelDraftTicket()
        {
            try
            {
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/Ticket?dummyTicket=cancelReasonList&dummyTicket1=cancelReasonList1", Method.POST);
                restRequest.AddParameter("Token", _securityToken);
                var response = restClient.Execute<List<DraftTicketDetailModel>>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("TicketRepository_GetDraftTicketCancelList", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        /// <summary>
        /// Saves the cancellation of one draft ticket. It sends the draft's id, its registration
        /// and chassis numbers, the chosen reason and the free-text OthersReason, with the
        /// session's UtcMinute.
        /// </summary>
        public DraftTicketDetailModel SaveDraftTicketCancelReason(DraftTicketDetailModel oDraftTicketDetailModel)
        {
            try
            {
                _timeOffSetMinutes = HttpContext.Current.Session["UtcMinute"].ToString();
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/Ticket?updateDraftTicketCancelReason=c1&updateDraftTicketCancelReason1=c2&updateDraftTicketCancelReason2=c2", Method.POST);
                restRequest.AddParameter("Token", _securityToken);
                restRequest.AddParameter("DraftTicketId", oDraftTicketDetailModel.DraftTicketId);
                restRequest.AddParameter("RegistrationNumber", oDraftTicketDetailModel.RegistrationNumber);
                restRequest.AddParameter("ChassisNumber", oDraftTicketDetailModel.ChassisNumber);
                restRequest.AddParameter("DraftTicketCancelReason", oDraftTicketDetailModel.DraftTicketCancelReason);
                restRequest.AddParameter("OthersReason", oDraftTicketDetailModel.OthersReason);
                restRequest.AddParameter("UtcMinute", _timeOffSetMinutes);
                var response = restClient.Execute<DraftTicketDetailModel>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("TicketRepository_DraftTicket", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        /// <summary>
        /// Lists draft tickets that have been cancelled. Only the Token is sent.
        /// </summary>
        public List<CancelledDraftTicketModel> GetCancelledDraftTicketsList()
        {
            try
            {
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/Ticket?cancelDummyTickets=wellenix&cancelDummyTickets1=list", Method.POST);
                restRequest.AddParameter("Token", _securityToken);
                var response = restClient.Execute<List<CancelledDraftTicketModel>>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("TicketRepository_GetCancelledDraftTicketList", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        #endregion

        #region EPS NonHarvester
        /// <summary>
        /// Creates a ticket through the EPSNonHarvester route. It uses the same field set and audit
        /// rules as CreateTicket, plus IsEPS and an EngineNumber key.
        /// </summary>
        public TicketModel CreateTicketEPSNonHarvester(TicketModel model)
        {
            try
            {
                _LoginUserId = HttpContext.Current.Session["UserId"].ToString();
                _LoginUserName = HttpContext.Current.Session["UserName"].ToString();
                _timeOffSetMinutes = HttpContext.Current.Session["UtcMinute"].ToString();
                RestClient restClient = new RestClient(_RestClientUrl);
                RestRequest restRequest = new RestRequest("Api/EPSNonHarvester?Ticket=tt", method: Method.POST);
                restRequest.AddParameter("Token", _securityToken);
                restRequest.AddParameter("Description", model.Description);
                restRequest.AddParameter("AssignedTo", model.AssignedTo);
                restRequest.AddParameter("ReportedVia", model.ReportedVia);
                restRequest.AddParameter("TicketStatus", model.TicketStatus);
                restRequest.AddParameter("Priority", model.Priority);
                restRequest.AddParameter("CustomerScore", model.CustomerScore);
                restRequest.AddParameter("CreatedBy", _LoginUserId);
                restRequest.AddParameter("CreationTime", DateTime.Now.ToString("dd-MMM-yyyy HH:mm:ss"));
                restRequest.AddParameter("LastModifiedBy", _LoginUserName);
                restRequest.AddParameter("LastModifiedTime", DateTime.Now.ToString("dd-MMM-yyyy HH:mm:ss"));
                restRequest.AddParameter("BreakdownLocation", model.BreakdownLocation);
                restRequest.AddParameter("BreakdownLongitude", model.BreakdownLongitude);
                restRequest.AddParameter("BreakdownLattitude", model.BreakdownLattitude);
                restRequest.AddParameter("AssignedToUserId", model.AssignedToUserId);
                restRequest.AddParameter("AssignedToUserLattitude", model.AssignedToUserLattitude);
                restRequest.AddParameter("AssignedToUserLongitude", model.AssignedToUserLongitude);
                restRequest.AddParameter("IsDeclined", model.Isdeclined);
                restRequest.AddParameter("EstimatedTimeForJobCompletion", model.EstimatedTimeForJobCompletion);
                restRequest.AddParameter("TotalTicketLifecycleTimeSla", model.TotalTicketLifecycleTimeSla);
                restRequest.AddParameter("EstimatedTimeForJobCompletionSubmitTime", model.EstimatedTimeForJobCompletionSubmitTime);
                restRequest.AddParameter("VehicleRegistrationNumber", model.VehicleRegisterNumber);
                restRequest.AddParameter("BreakdownLocationLandmark", model.BreakdownLocationLandmark);
                restRequest.AddParameter("RouteId", model.RouteId);
                restRequest.AddParameter("CustomerContactNo", model.CustomerContactNo);
                restRequest.AddParameter("TicketId", model.TicketId);
                restRequest.AddParameter("RepairCost", model.RepairCost);
                restRequest.AddParameter("DefaultSlaTime", model.DefaultSlaTime);
                restRequest.AddParameter("SlaMissedReason", model.SlaMissedReason);
                restRequest.AddParameter("SuggestionComment", model.SuggestionComment);
                restRequest.AddParameter("JobCompleteResponseTime", model.JobCompleteResponseTime);
                restRequest.AddParameter("DefaultCol2", model.DefaultCol2);
                restRequest.AddParameter("DefaultCol3", model.DefaultCol3);
                restRequest.AddParameter("StateName", model.StateName);
                restRequest.AddParameter("CityName", model.CityName);
                restRequest.AddParameter("ChassisNo", model.ChassisNo);
                restRequest.AddParameter("CallerLanguage", model.CallerLanguage);
                restRequest.AddParameter("Warranty", model.Warranty);
                restRequest.AddParameter("TollFreeeNoSource", model.TollFreeeNoSource);
                restRequest.AddParameter("VehicleTagging", model.VehicleTagging);
                restRequest.AddParameter("KmCovered", model.KmCovered);
                restRequest.AddParameter("UtcMinute", _timeOffSetMinutes);
                restRequest.AddParameter("OpportunityLost", model.OpportunityLost);
                restRequest.AddParameter("_24HrsReason", model._24HrsReason);
                restRequest.AddParameter("EstimateDistance", model.EstimateDistance);
                restRequest.AddParameter("OtherRemarks", model.OtherRemarks);
                restRequest.AddParameter("positionDateTime", model.positionDateTime);
                // EngineNumber carries the model's ChassisNo value, so ChassisNo and EngineNumber
                // always hold the same text in this request.
                restRequest.AddParameter("EngineNumber", model.ChassisNo);
                restRequest.AddParameter("IsEPS", model.IsEPS);
                restRequest.AddParameter("EPS_prod_type", model.EPS_prod_type);
                var response = restClient.Execute<TicketModel>(restRequest);
                return response.Data;
            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("TicketRepository_CreateTicketEPSNonHarvester", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        #endregion
        
        /// <summary>
        /// Posts the whole list as JSON in one call. The returned string is empty on success; an
        /// HTTP error status, a timeout or a transport error is logged and thrown to the caller.
        /// </summary>
        public async Task<string> BulkUploadPreclosure(List<PreClosureModel> objPreClosureModel)
        {
            string strSuccess = "";
            try
            {
                // A new HttpClient is created for each call and disposed in the finally below,
                // once the post has finished or failed.
                HttpClient client = new HttpClient();
                // A relative URI such as api/save is resolved against BaseAddress by standard URI
                // rules. If the configured base ends in a slash, api/save is appended to its path;
                // if not, the last path segment is replaced.
                client.BaseAddress = new Uri(_RestClientUrl);
                client.DefaultRequestHeaders.Accept.Clear();
                // Only the Accept header is set here. The JSON content type of the body comes from
                // PostAsJsonAsync.
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                // A request running past 40 seconds is cancelled and surfaces as
                // TaskCanceledException, which is logged and rethrown.
                client.Timeout = TimeSpan.FromSeconds(40);

                try
                {
                    // PostAsJsonAsync serializes the whole list into one JSON body.
                    // ConfigureAwait(false) lets the continuation run without the ASP.NET context,
                    // so HttpContext.Current may be null afterwards. The catch blocks use only
                    // fields set at construction, so logging still works.
                    var response = await client.PostAsJsonAsync("api/save", objPreClosureModel).ConfigureAwait(false);
                    // An HTTP error status throws HttpRequestException, handled below.
                    response.EnsureSuccessStatusCode();
                }
                catch (TaskCanceledException ex)
                {
                    this.objLog.ErrorLogFile("BulkUploadPreclosure_Timeout", ex.Message, path, errorlogtf);
                    // A plain throw passes the original exception object, with its stack, to the
                    // outer handler.
                    throw;
                }
                catch (HttpRequestException ex)
                {
                    this.objLog.ErrorLogFile("BulkUploadPreclosure_HttpRequestError", ex.Message, path, errorlogtf);
                    throw;
                }
                finally
                {
                    // This runs before the outer catch, so the client is disposed whether the post
                    // succeeded, timed out or failed.
                    client.Dispose();
                }
            }
            catch (Exception ex)
            {
                // This handler also catches failures outside the inner try. An example is a base
                // URL that the Uri constructor rejects with UriFormatException, which gets only
                // this log entry.
                this.objLog.ErrorLogFile("BulkUploadPreclosure_Exception", ex.Message, path, errorlogtf);
                // Every failure is rethrown, timeouts and transport errors too (logged once more here).
                throw;
            }
            return strSuccess;
        }
    }
}
