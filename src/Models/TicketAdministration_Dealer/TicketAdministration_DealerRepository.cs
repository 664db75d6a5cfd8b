/*
 * Wraps the REST API calls behind the dealer ticket screens. They list open and closed tickets,
 * fetch ticket and activity details, look up customers, vehicles, chassis and engine numbers, read
 * lookup lists, and update a ticket. Every method follows one pattern: create a RestSharp client
 * on the configured base URL, build a request (mostly a POST carrying the configured security
 * token), add values from the arguments or the user's session, execute it and return the
 * deserialized Data. Session values such as UserId, UtcMinute, DealerId and UserName must be set
 * before the methods that read them run, and every method logs any exception and rethrows it.
 */
using LoggingHelper;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Web;

namespace NORROFEN.Models.TicketAdministration_Dealer
{
    public class TicketAdministration_DealerRepository
    {
        LoggingUtility objLog = new LoggingUtility();
        /// <summary>
        /// Resolved with Server.MapPath during construction, so the repository must be created
        /// inside an HTTP request; with no HttpContext.Current, construction throws before any
        /// method can run.
        /// </summary>
        string path = HttpContext.Current.Server.MapPath(ConfigurationManager.AppSettings["PathLog"]);
        string logtf = ConfigurationManager.AppSettings["Log"];
        string errorlogtf = ConfigurationManager.AppSettings["ErrorLog"];
        /// <summary>
        /// These static settings load on first use of the type. A missing key makes ToString throw,
        /// and the failed type initialization then breaks every later use of the class.
        /// </summary>
        static string _appName = ConfigurationManager.AppSettings["ApplicationName"].ToString();
        static string _securityToken = ConfigurationManager.AppSettings["RESTfulSecurityToken"].ToString();
        string _timeOffSetMinutes = null;
        string _LoginUserId = null;
        string _LoginUserName = null;
        static string _TimeZoneId = ConfigurationManager.AppSettings["TimeZoneId"].ToString();
        static string _RestClientUrl = ConfigurationManager.AppSettings["RestfulApiUrl"].ToString();

        /// <summary>
        /// Get Open Ticket History
        /// </summary>
        public List<OpenTicketDealerModel> GetOpenTicketHistory()
        {
            // No filter is applied here; the ticket rows come back for whatever user id and UTC
            // offset are sent.
            try
            {
                // UserId and UtcMinute must both be in session. A missing key makes ToString throw
                // NullReferenceException, which is caught, logged and rethrown.
                var loginUserId = HttpContext.Current.Session["UserId"].ToString();
                var timeOffSetMinutes = HttpContext.Current.Session["UtcMinute"].ToString();
                RestClient client = new RestClient(_RestClientUrl);
                var request = new RestRequest("Api/Dealer", Method.POST);
                request.AddParameter("Token", _securityToken);
                request.AddParameter("UserId", loginUserId);
                request.AddParameter("UtcMinute", timeOffSetMinutes);
                // Only Data is handed back. By default, RestSharp's Execute reports HTTP and
                // transport failures on the response instead of throwing, so such failures usually
                // show up as a null list rather than an exception.
                var content = client.Execute<List<OpenTicketDealerModel>>(request);
                return content.Data;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("TicketDealerRepository_GetOpenTicketHistory", ex.Message, path, errorlogtf);
                // Only ex.Message goes into the log entry; rethrowing keeps the failure visible to
                // the caller.
                throw ex;
            }
        }

        /// <summary>
        /// Get Close Ticket
        /// </summary>
        /// <returns></returns>
        public List<CloseTicketDealerModel> GetCloseTicketHistory()
        {
            try
            {
                var loginUserId = HttpContext.Current.Session["UserId"].ToString();
                var timeOffSetMinutes = HttpContext.Current.Session["UtcMinute"].ToString();
                RestClient client = new RestClient(_RestClientUrl);
                // The parameters match GetOpenTicketHistory exactly. Only the query string
                // differs, and the response is read as closed-ticket rows instead.
                var request = new RestRequest("Api/Dealer?dealer=d", Method.POST);
                request.AddParameter("Token", _securityToken);
                request.AddParameter("UserId", loginUserId);
                request.AddParameter("UtcMinute", timeOffSetMinutes);
                var content = client.Execute<List<CloseTicketDealerModel>>(request);
                return content.Data;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("TicketDealerRepository_GetCloseTicketHistory", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        /// <summary>
        /// Restful_GetOpenCloseTicketDetails
        /// </summary>
        public List<TicketOpenCloseModel> Restful_GetOpenCloseTicketDetails(string ticketId, string ticketStatus)
        {
            try
            {
                var timeOffSetMinutes = HttpContext.Current.Session["UtcMinute"].ToString();
                // DealerId must be in session. Reading a missing key throws here, before any
                // request is built.
                var dealerId = HttpContext.Current.Session["DealerId"].ToString();
                RestClient client = new RestClient(_RestClientUrl);
                // The ticket id and the open/close status are passed on unchanged, with no parsing
                // or validation in this method.
                var request = new RestRequest("Api/OpenTicket?Ticket=cc&Ticket1=ccc", Method.POST);
                request.AddParameter("Token", _securityToken);

                request.AddParameter("TicketId", ticketId);
                request.AddParameter("OpenCloseStatus", ticketStatus);
                request.AddParameter("UtcMinute", timeOffSetMinutes);

                var content = client.Execute<List<TicketOpenCloseModel>>(request);
                return content.Data;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("TicketDealerRepository_GetOpenCloseTicketDetails", ex.Message, path, errorlogtf);
                throw ex;
            }
        }



        /// <summary>
        /// GetCustomerOwnerDetails
        /// </summary>
        public List<CustomerOwnerModel> GetCustomerOwnerDetails(string RegistrationNo)
        {
            try
            {
                RestClient client = new RestClient(_RestClientUrl);
                // Of the three lookup fields, only the vehicle registration number carries the
                // argument; the other two are always sent as empty strings.
                var request = new RestRequest("Api/Customer?customer=jordan", Method.POST);
                request.AddParameter("Token", _securityToken);

                request.AddParameter("CustomerId", "");
                request.AddParameter("VehicleRegistrationNumber", RegistrationNo);
                request.AddParameter("CustomerMobileNumber1", "");

                var content = client.Execute<List<CustomerOwnerModel>>(request);
                return content.Data;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("TicketDealerRepository_GetCustomerOwnerDetails", ex.Message, path, errorlogtf);
                throw ex;
            }
        }


        /// <summary>
        /// Get Vehicle Details
        /// </summary>
        public List<VehicleModel> GetVehicleDetailsRegistrationNoWise(string RegistrationNo)
        {
            try
            {
                RestClient client = new RestClient(_RestClientUrl);
                // Only the registration number comes from the caller. Id is always sent empty, and
                // a list of matching vehicles is returned.
                var request = new RestRequest("Api/Vehicle", Method.POST);
                request.AddParameter("Token", _securityToken);

                request.AddParameter("Id", "");
                request.AddParameter("RegistrationNo", RegistrationNo);

                var content = client.Execute<List<VehicleModel>>(request);
                return content.Data;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("TicketDealerRepository_GetVehicleDetailsRegistrationNoWise", ex.Message, path, errorlogtf);
                throw ex;
            }
        }


        /// <summary>
        /// GetVehicleModelList
        /// </summary>
        public List<VehicleModelModel> GetVehicleModelList()
        {
            try
            {
                RestClient client = new RestClient(_RestClientUrl);
                // A GET with no token and no session values, so nothing about the current user is
                // part of this request.
                var request = new RestRequest("Api/Global?Global=gl&VehicleType=vt", Method.GET);
                var content = client.Execute<List<VehicleModelModel>>(request);
                return content.Data;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("TicketDealerRepository_GetVehicleModelList", ex.Message, path, errorlogtf);
                throw ex;
            }
        }


        /// <summary>
        /// GetEscalationMemberDetailsDealerVehicleTypeWise
        /// </summary>
        public EscalationMemberLevel GetEscalationMemberDetailsDealerVehicleTypeWise(string dealerId, string vehicleTagging)
        {
            try
            {
                RestClient client = new RestClient(_RestClientUrl);
                // Returns a single EscalationMemberLevel, not a list. The dealer id goes out under
                // the key DelerId as written here, and changing a key changes what the API
                // receives.
                var request = new RestRequest("Api/Ticket?operation=getescalationlevels", Method.POST);
                request.AddParameter("Token", _securityToken);
                request.AddParameter("DelerId", dealerId);
                request.AddParameter("VehicleType", vehicleTagging);

                var content = client.Execute<EscalationMemberLevel>(request);
                return content.Data;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("TicketDealerRepository_GetEscalationMemberDetailsDealerVehicleTypeWise", ex.Message, path, errorlogtf);
                throw ex;
            }
        }


        /// <summary>
        /// GetCustomerDetails
        /// </summary>
        public List<CustomerModel> GetCustomerDetails(string registrationNo, string mobileNo, string complaintNo)
        {
            try
            {
                RestClient client = new RestClient(_RestClientUrl);
                // All three search values are sent as given, including null or empty ones; this
                // method does no matching or filtering of its own.
                var request = new RestRequest("Api/ticket", Method.POST);
                request.AddParameter("Token", _securityToken); //Parameter to get particular CustomersList
                request.AddParameter("VehicleRegistrationNumber", registrationNo);
                request.AddParameter("CustomerMobile1", mobileNo);
                request.AddParameter("TicketNo", complaintNo);
                var content = client.Execute<List<CustomerModel>>(request);
                return content.Data;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("TicketDealerRepository_GetCustomerDetails", ex.Message, path, errorlogtf);
                throw ex;
            }
        }


        /// <summary>
        /// GetRoutesList
        /// </summary>
        public List<RouteModel> GetRoutesList()
        {
            try
            {
                RestClient client = new RestClient(_RestClientUrl);
                // Because this is a GET, RestSharp places the token parameter in the query string
                // rather than in a form body.
                var request = new RestRequest("Api/Route", Method.GET);
                request.AddParameter("Token", _securityToken);
                var content = client.Execute<List<RouteModel>>(request);
                return content.Data;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("TicketDealerRepository_GetRoutesList", ex.Message, path, errorlogtf);
                throw ex;
            }
        }


        /// <summary>
        /// GetTicketStatusList
        /// </summary>
        public List<TicketStatus> GetTicketStatusList()
        {
            try
            {
                RestClient client = new RestClient(_RestClientUrl);
                // A GET with no token or session values; the status list does not depend on who is
                // logged in.
                var request = new RestRequest("Api/TicketStatus", Method.GET);
                var content = client.Execute<List<TicketStatus>>(request);
                return content.Data;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("TicketDealerRepository_GetTicketStatusList", ex.Message, path, errorlogtf);
                throw ex;
            }
        }


        /// <summary>
        /// Get CloseTicketActivityDetails
        /// </summary>
        public List<CloseTicketActivityDetails> GetCloseTicketActivityDetails(string ticketId)
        {
            try
            {
                var timeOffSetMinutes = HttpContext.Current.Session["UtcMinute"].ToString();
                RestClient client = new RestClient(_RestClientUrl);
                // The Close key on the query string is the only difference from
                // GetOpenTicketActivityDetails; both send the same TicketId and UtcMinute.
                var request = new RestRequest("Api/Activity?Close=c", Method.POST);
                request.AddParameter("Token", _securityToken);

                request.AddParameter("TicketId", ticketId);
                request.AddParameter("UtcMinute", timeOffSetMinutes);

                var content = client.Execute<List<CloseTicketActivityDetails>>(request);


                return content.Data;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("TicketDealerRepository_GetCloseTicketActivityDetails", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        /// <summary>
        /// Get OpenTicketActivityDetails
        /// </summary>
        public List<OpenTicketActivityDetails> GetOpenTicketActivityDetails(string ticketId)
        {
            try
            {
                var timeOffSetMinutes = HttpContext.Current.Session["UtcMinute"].ToString();
                RestClient client = new RestClient(_RestClientUrl);
                // Mirrors GetCloseTicketActivityDetails without the Close query key, and reads the
                // response as open-ticket activity rows.
                var request = new RestRequest("Api/Activity", Method.POST);
                request.AddParameter("Token", _securityToken);

                request.AddParameter("TicketId", ticketId);
                request.AddParameter("UtcMinute", timeOffSetMinutes);

                var content = client.Execute<List<OpenTicketActivityDetails>>(request);


                return content.Data;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("TicketDealerRepository_GetOpenTicketActivityDetails", ex.Message, path, errorlogtf);
                throw ex;
            }
        }


        /// <summary>
        /// Update Ticket Details
        /// </summary>
        public TicketModel UpdateTicketDetails(TicketModel model)
        {
            // Posts every listed field of the model in one request, not just the fields that
            // changed, so unset properties are sent with their defaults.
            try
            {
                var loginUserId = HttpContext.Current.Session["UserId"].ToString();
                // UserName must be in session along with UserId and UtcMinute, or ToString throws
                // before the request is built.
                var loginUserName = HttpContext.Current.Session["UserName"].ToString();
                var timeOffSetMinutes = HttpContext.Current.Session["UtcMinute"].ToString();
                RestClient client = new RestClient(_RestClientUrl);
                var request = new RestRequest("Api/OpenTicket?TicketUpdate=tt&TicketUpdate1=t", Method.POST);
                request.AddParameter("Token", _securityToken);
                request.AddParameter("Description", model.Description);
                request.AddParameter("AssignedTo", model.AssignedTo);
                request.AddParameter("ReportedVia", model.ReportedVia);

                request.AddParameter("TicketStatus", model.TicketStatus);
                request.AddParameter("Priority", model.Priority);

                request.AddParameter("CustomerScore", model.CustomerScore);
                request.AddParameter("CreatedBy", model.CreatedBy);
                request.AddParameter("CreationTime", model.CreationTime);
                // The editor is taken from the session user name rather than the model, so this
                // value is always the current user.
                request.AddParameter("LastModifiedBy", loginUserName);
                // Stamped from the web server's local clock with a fixed pattern, while
                // CreationTime passes through from the model unchanged. MMM uses the current
                // culture's month abbreviation, so the text depends on the server culture.
                request.AddParameter("LastModifiedTime", DateTime.Now.ToString("dd-MMM-yyyy HH:mm:ss"));

                request.AddParameter("BreakdownLocation", model.BreakdownLocation);
                request.AddParameter("BreakdownLongitude", model.BreakdownLongitude);
                request.AddParameter("BreakdownLattitude", model.BreakdownLattitude);
                request.AddParameter("AssignedToUserId", model.AssignedToUserId);
                request.AddParameter("AssignedToUserLattitude", model.AssignedToUserLattitude);
                request.AddParameter("AssignedToUserLongitude", model.AssignedToUserLongitude);
                request.AddParameter("IsDeclined", model.Isdeclined);
                request.AddParameter("EstimatedTimeForJobCompletion", model.EstimatedTimeForJobCompletion);
                request.AddParameter("TotalTicketLifecycleTimeSla", model.TotalTicketLifecycleTimeSla);
                request.AddParameter("EstimatedTimeForJobCompletionSubmitTime", model.EstimatedTimeForJobCompletionSubmitTime);
                request.AddParameter("VehicleRegistrationNumber", model.VehicleRegisterNumber);
                request.AddParameter("BreakdownLocationLandmark", model.BreakdownLocationLandmark);

                request.AddParameter("RouteId", model.RouteId);
                request.AddParameter("CustomerContactNo", model.CustomerContactNo);

                request.AddParameter("TicketId", model.TicketId);
                request.AddParameter("RepairCost", model.RepairCost);
                request.AddParameter("DefaultSlaTime", model.DefaultSlaTime);
                request.AddParameter("SlaMissedReason", model.SlaMissedReason);

                request.AddParameter("SuggestionComment", model.SuggestionComment);

                request.AddParameter("JobCompleteResponseTime", model.JobCompleteResponseTime);
                // The UTC offset comes from session, not from the model.
                request.AddParameter("UtcMinute", timeOffSetMinutes);

                //Chassis
                request.AddParameter("ChassisNo", model.ChassisNo);
                // The current and previous odometer readings are both sent as given; no comparison
                // between them happens here.
                request.AddParameter("OdometerReading", model.OdometerReading);
                request.AddParameter("VehicleRegistrationNumber", model.VehicleRegistrationNumber);
                request.AddParameter("PreviousOdometerReading", model.PreviousOdometerReading);
                request.AddParameter("VehicleType", model.VehicleType);

                // The API's reply is deserialized as a TicketModel and returned in place of the
                // model that was passed in.
                var content = client.Execute<TicketModel>(request);

                return content.Data;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("TicketDealerRepository_UpdateTicketDetails", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        /// <summary>
        /// GetChassisNoByEOSApiSearch
        /// </summary>
        public List<CHASSIS_SRCH_Model> GetChassisNoByEOSApiSearch(string chassisBySearch)
        {
            try
            {
                // UserId must be in session. The search text is passed on unchanged, and any
                // matching happens outside this method.
                var loginUserId = HttpContext.Current.Session["UserId"].ToString();
                RestClient client = new RestClient(_RestClientUrl);
                var request = new RestRequest("Api/Global?chassisSearch=yes", Method.POST);
                request.AddParameter("Token", _securityToken);
                request.AddParameter("UserId", loginUserId);
                request.AddParameter("ChassisSearch", chassisBySearch);
                var content = client.Execute<List<CHASSIS_SRCH_Model>>(request);
                return content.Data;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("GetChassisNoByEOSApiSearch", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        /// <summary>
        /// GetEngineNoByEOSApiSearch
        /// </summary>
        public List<Engine_SRCH_Model> GetEngineNoByEOSApiSearch(string engineBySearch)
        {
            try
            {
                var loginUserId = HttpContext.Current.Session["UserId"].ToString();
                RestClient client = new RestClient(_RestClientUrl);
                // Mirrors GetChassisNoByEOSApiSearch with the engine query key and an EngineSearch
                // parameter in place of ChassisSearch.
                var request = new RestRequest("Api/Global?engineSearch=yes", Method.POST);
                request.AddParameter("Token", _securityToken);
                request.AddParameter("UserId", loginUserId);
                request.AddParameter("EngineSearch", engineBySearch);
                var content = client.Execute<List<Engine_SRCH_Model>>(request);
                return content.Data;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("GetEngineNoByEOSApiSearch", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        /// <summary>
        /// GetOdoMeterBYChassisNumber
        /// </summary>
        public CHASSIS_ODOMETER_Model GetOdoMeterBYChassisNumber(string chassisNumber, string ticketIDAlias)
        {
            try
            {
                var loginUserId = HttpContext.Current.Session["UserId"].ToString();
                RestClient client = new RestClient(_RestClientUrl);
                // Adds getOdoMeter to the chassis-search query string and returns a single record
                // rather than a list, looked up by chassis number and ticket alias.
                var request = new RestRequest("Api/Global?chassisSearch=yes&getOdoMeter=yes", Method.POST);
                request.AddParameter("Token", _securityToken);
                request.AddParameter("UserId", loginUserId);

                request.AddParameter("ChassisNo", chassisNumber);
                request.AddParameter("TicketIdAlias", ticketIDAlias);
                var content = client.Execute<CHASSIS_ODOMETER_Model>(request);
                return content.Data;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("GetChassisNoByEOSApiSearch", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        public List<DealersOwnVanModel> GetDealersOwnVansList(string StateName, string Limit)
        {
            try
            {
                // Needs UserId and DealerId in session. The dealer id comes from session rather
                // than an argument, so the list is always requested for the logged-in dealer.
                var loginUserId = HttpContext.Current.Session["UserId"].ToString();
                var dealerId = HttpContext.Current.Session["DealerId"].ToString();
                RestClient client = new RestClient(_RestClientUrl);
                var request = new RestRequest("Api/Dealer?ticket=&ticket1=&ticket2=&ticket3=", Method.POST);
                request.AddParameter("Token", _securityToken);
                request.AddParameter("UserId", loginUserId);

                request.AddParameter("StateName", StateName);
                // Limit is sent as the caller's string, with no parsing or bounds check here.
                request.AddParameter("Limit", Limit);
                request.AddParameter("DealerId", dealerId);
                var content = client.Execute<List<DealersOwnVanModel>>(request);
                return content.Data;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("TicketRepository_GetAllNearestVansDealersList", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

    }
}
