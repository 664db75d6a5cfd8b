/*
 * Fetches report and ticket data for the web application from a REST service through RestSharp,
 * and also reads one CSV file locally through OLE DB. Every remote method follows the same
 * sequence: build a RestClient on the configured base URL, create a POST request for a fixed or
 * configured resource, add form parameters, execute it, then either let RestSharp deserialize the
 * response or pass the raw content to Json.NET. Some methods read the user id and UTC offset from
 * the ASP.NET session into instance fields before building the request. Others receive a token and
 * offset from the caller. Every remote method logs a failure to the error log file and then
 * rethrows it.
 */
using DocumentFormat.OpenXml.Bibliography;
using DocumentFormat.OpenXml.EMMA;
using LoggingHelper;
using Microsoft.Win32.SafeHandles;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Web;
using System.Web.Configuration;
using System.Web.UI.WebControls;

namespace NORROFEN.Models.Report
{
    /// <summary>
    /// Each instance is bound to the current HTTP request, because field initializers read
    /// HttpContext.Current when the object is constructed. The session-derived fields are
    /// overwritten on each call, so one instance should not serve concurrent requests.
    /// </summary>
    public class ReportRepository
    {
        /// <summary>
        /// Static settings are read once, during type initialization. If any of these keys is
        /// missing from the configuration, ToString on null throws, the type initializer fails, and
        /// every later use of the class fails with a TypeInitializationException.
        /// </summary>
        static string _appName = ConfigurationManager.AppSettings["ApplicationName"].ToString();
        static string _securityToken = ConfigurationManager.AppSettings["RESTfulSecurityToken"].ToString();
        /// <summary>
        /// Filled from Session["UtcMinute"] by the session-reading methods and then sent as the
        /// UtcMinute parameter. The value from one call stays in the field until the next such call
        /// replaces it.
        /// </summary>
        string _timeOffSetMinutes = null;
        /// <summary>
        /// Filled from Session["UserId"] before a request is built. It is sent as UserId by most of
        /// the methods that read it. GetKamTicketsList sends null for UserId instead.
        /// </summary>
        string _LoginUserId = null;
        string _LoginUserName = null;
        static string _TimeZoneId = ConfigurationManager.AppSettings["TimeZoneId"].ToString();
        static string _RestClientUrl = ConfigurationManager.AppSettings["RestfulApiUrl"].ToString();
        static string _dateTimeFormat = ConfigurationManager.AppSettings["dateTimeFormat"].ToString();
        private LoggingUtility objLog = new LoggingUtility();
        /// <summary>
        /// This is resolved through Server.MapPath when the instance is created. Outside an HTTP
        /// request HttpContext.Current is null, so the constructor throws there. Every catch block
        /// writes its error log under this physical directory.
        /// </summary>
        private string path = System.Web.HttpContext.Current.Server.MapPath(System.Configuration.ConfigurationManager.AppSettings["PathLog"]);
        string logtf = ConfigurationManager.AppSettings["Log"];
        /// <summary>
        /// Passed as the last argument of every ErrorLogFile call. How it affects logging is
        /// decided inside LoggingUtility, not here.
        /// </summary>
        string errorlogtf = ConfigurationManager.AppSettings["ErrorLog"];
        /// <summary>
        /// Returns one page of tickets. limit and offset select the page, startDate and endDate
        /// bound the range, and query is sent as a Condition string. ticketStatus goes into the URL
        /// as the TicketType query value, while the separate TicketType argument goes into the
        /// request parameters under the same name. Both values therefore reach the server.
        /// </summary>
        public List<ReportOpenTicketModel> GetOpenTicketsList(string userId, string startDate, string endDate, int limit, int offset, string ticketStatus, string query, string TicketType)
        {
            try
            {
                // Both session reads are inside the try block. If either session key is absent,
                // ToString on null throws a NullReferenceException, which is logged and rethrown
                // like any service error.
                _LoginUserId = System.Web.HttpContext.Current.Session["UserId"].ToString();
                _timeOffSetMinutes = System.Web.HttpContext.Current.Session["UtcMinute"].ToString();
                var objClient = new RestClient(_RestClientUrl);
                var request = new RestRequest("Api/Ticket?TicketType=" + ticketStatus, Method.POST);
                request.AddParameter("Token", _securityToken);
                // Convert.ToDateTime parses with the current culture. A null string becomes
                // DateTime.MinValue, and unparseable text throws a FormatException before any
                // request is sent. The parsed value is then rewritten in the configured
                // dateTimeFormat, so the server always receives that single format whatever the
                // caller used.
                request.AddParameter("FromDate", Convert.ToDateTime(startDate).ToString(_dateTimeFormat));
                request.AddParameter("ToDate", Convert.ToDateTime(endDate).ToString(_dateTimeFormat));
                request.AddParameter("Limit", limit);
                request.AddParameter("Offset", offset);
                request.AddParameter("UserId", _LoginUserId);
                request.AddParameter("UtcMinute", _timeOffSetMinutes);
                request.AddParameter("Condition", query);
                request.AddParameter("TicketType", TicketType);
                // RestSharp's Execute reports transport and deserialization problems on the
                // response object rather than by throwing. In those cases Data is null, so callers
                // must handle a null list as well as an empty one.
                IRestResponse<List<ReportOpenTicketModel>> response = objClient.Execute<List<ReportOpenTicketModel>>(request);
                return response.Data;
            }
            catch (Exception ex)
            {
                // The log entry carries only the message, tagged with the method label, and the
                // exception is then thrown again for the caller to handle.
                objLog.ErrorLogFile("ReportRepository_GetOpenTicketsList", ex.Message, path, errorlogtf);
                throw ex;

            }
        }

        /// <summary>
        /// This is the template for the report methods that follow. The caller supplies the token,
        /// user id and UTC offset instead of these being read from the session. The resource path
        /// comes from a configuration key read on every call. Dates are formatted with the shared
        /// dateTimeFormat, and state, city and dealerId act as optional filters sent as-is. The raw
        /// response body is deserialized by Json.NET into the summary type.
        /// </summary>
        public EosCallCount GetEosCallCount(string Token, int UtcMinutes, string UserId, DateTime fromDate, DateTime toDate,string state,string city, string dealerId)
        {
            try
            {
                var objClient = new RestClient(_RestClientUrl);
                // The resource path is looked up on each call, not cached statically, so a missing
                // key throws here, inside the try block. The error is logged and rethrown instead
                // of failing type initialization.
                var request = new RestRequest(ConfigurationManager.AppSettings["eosCallCountApi"].ToString(), Method.POST);
                request.AddParameter("Token", Token);
                request.AddParameter("FromDate", fromDate.ToString(_dateTimeFormat));
                request.AddParameter("ToDate", toDate.ToString(_dateTimeFormat));
                request.AddParameter("UserId", UserId);
                request.AddParameter("state", state);
                request.AddParameter("city", city);
                request.AddParameter("DealerId", dealerId);
                request.AddParameter("UtcMinute", UtcMinutes);
                // The request is marked as JSON and given a JSON content-type header. The values
                // are still added through AddParameter, not as a serialized body object, and the
                // server must accept them in that form.
                request.RequestFormat = DataFormat.Json;
                request.AddHeader("content-type", "application/json");
                // Json.NET reads the raw Content string, not RestSharp's Data. An empty body, for
                // example after a network failure, deserializes to null. Malformed JSON throws,
                // and that exception is logged and rethrown by the catch below.
                return JsonConvert.DeserializeObject<EosCallCount>(objClient.Execute(request).Content);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ReportRepository_GetEosCallCount", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        /// <summary>
        /// Same request shape as GetEosCallCount, sent to the resource named by the
        /// HdBusLmdContributionApi setting. The body is deserialized into HdLmdBusContribution.
        /// </summary>
        public HdLmdBusContribution GetHdLmdBusContribution(string Token, int UtcMinutes, string UserId, DateTime fromDate, DateTime toDate, string state, string city, string dealerId)
        {
            try
            {
                var objClient = new RestClient(_RestClientUrl);
                var request = new RestRequest(ConfigurationManager.AppSettings["HdBusLmdContributionApi"].ToString(), Method.POST);
                request.AddParameter("Token", Token);
                request.AddParameter("FromDate", fromDate.ToString(_dateTimeFormat));
                request.AddParameter("ToDate", toDate.ToString(_dateTimeFormat));
                request.AddParameter("UserId", UserId);
                request.AddParameter("state", state);
                request.AddParameter("city", city);
                request.AddParameter("DealerId", dealerId);
                request.AddParameter("UtcMinute", UtcMinutes);
                request.RequestFormat = DataFormat.Json;
                request.AddHeader("content-type", "application/json");

                return JsonConvert.DeserializeObject<HdLmdBusContribution>(objClient.Execute(request).Content);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ReportRepository_GetHdLmdBusContribution", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        /// <summary>
        /// Same filter set and request shape, sent to the DealerWiseCallDetailsApi resource. The
        /// response becomes a DealerWiseCallDetail.
        /// </summary>
        public DealerWiseCallDetail GetDealerWiseCallDetails(string Token, int UtcMinutes, string UserId, DateTime fromDate, DateTime toDate, string state, string city, string dealerId)
        {
            try
            {
                var objClient = new RestClient(_RestClientUrl);
                var request = new RestRequest(ConfigurationManager.AppSettings["DealerWiseCallDetailsApi"].ToString(), Method.POST);
                request.AddParameter("Token", Token);
                request.AddParameter("FromDate", fromDate.ToString(_dateTimeFormat));
                request.AddParameter("ToDate", toDate.ToString(_dateTimeFormat));
                request.AddParameter("UserId", UserId);
                request.AddParameter("state", state);
                request.AddParameter("city", city);
                request.AddParameter("DealerId", dealerId);
                request.AddParameter("UtcMinute", UtcMinutes);
                request.RequestFormat = DataFormat.Json;
                request.AddHeader("content-type", "application/json");

                return JsonConvert.DeserializeObject<DealerWiseCallDetail>(objClient.Execute(request).Content);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ReportRepository_GetDealerWiseCallDetails", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        /// <summary>
        /// Posts to the ReasonCallClosedBeyond24HrsApi resource and deserializes into
        /// DealerWiseReasonCallClosedBeyond24Hrs. GetCallClosureMoreThan24 returns the separate
        /// type ReasonCallClosedBeyond24Hrs, so the two calls are not interchangeable.
        /// </summary>
        public DealerWiseReasonCallClosedBeyond24Hrs GetReasonCallClosedBeyond24Hrs(string Token, int UtcMinutes, string UserId, DateTime fromDate, DateTime toDate, string state, string city, string dealerId)
        {
            try
            {
                var objClient = new RestClient(_RestClientUrl);
                var request = new RestRequest(ConfigurationManager.AppSettings["ReasonCallClosedBeyond24HrsApi"].ToString(), Method.POST);
                request.AddParameter("Token", Token);
                request.AddParameter("FromDate", fromDate.ToString(_dateTimeFormat));
                request.AddParameter("ToDate", toDate.ToString(_dateTimeFormat));
                request.AddParameter("UserId", UserId);
                request.AddParameter("state", state);
                request.AddParameter("city", city);
                request.AddParameter("DealerId", dealerId);
                request.AddParameter("UtcMinute", UtcMinutes);
                request.RequestFormat = DataFormat.Json;
                request.AddHeader("content-type", "application/json");

                return JsonConvert.DeserializeObject<DealerWiseReasonCallClosedBeyond24Hrs>(objClient.Execute(request).Content);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ReportRepository_GetReasonCallClosedBeyond24Hrs", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        /// <summary>
        /// Same filter set, posted to the TimeslotClosureApi resource. The response becomes a
        /// TimeslotClosure.
        /// </summary>
        public TimeslotClosure GetTimeslotClosure(string Token, int UtcMinutes, string UserId, DateTime fromDate, DateTime toDate, string state, string city, string dealerId)
        {
            try
            {
                var objClient = new RestClient(_RestClientUrl);
                var request = new RestRequest(ConfigurationManager.AppSettings["TimeslotClosureApi"].ToString(), Method.POST);
                request.AddParameter("Token", Token);
                request.AddParameter("FromDate", fromDate.ToString(_dateTimeFormat));
                request.AddParameter("ToDate", toDate.ToString(_dateTimeFormat));
                request.AddParameter("UserId", UserId);
                request.AddParameter("state", state);
                request.AddParameter("city", city);
                request.AddParameter("DealerId", dealerId);
                request.AddParameter("UtcMinute", UtcMinutes);
                request.RequestFormat = DataFormat.Json;
                request.AddHeader("content-type", "application/json");

                return JsonConvert.DeserializeObject<TimeslotClosure>(objClient.Execute(request).Content);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ReportRepository_GetTimeslotClosure", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        /// <summary>
        /// Same filter set, posted to the OpportunityLossApi resource. The response becomes an
        /// OpportunityLoss. The CSV reader further down builds EosOpportunityLoss rows locally and
        /// does not call this service.
        /// </summary>
        public OpportunityLoss GetOpportunityLoss(string Token, int UtcMinutes, string UserId, DateTime fromDate, DateTime toDate, string state, string city, string dealerId)
        {
            try
            {
                var objClient = new RestClient(_RestClientUrl);
                var request = new RestRequest(ConfigurationManager.AppSettings["OpportunityLossApi"].ToString(), Method.POST);
                request.AddParameter("Token", Token);
                request.AddParameter("FromDate", fromDate.ToString(_dateTimeFormat));
                request.AddParameter("ToDate", toDate.ToString(_dateTimeFormat));
                request.AddParameter("UserId", UserId);
                request.AddParameter("state", state);
                request.AddParameter("city", city);
                request.AddParameter("DealerId", dealerId);
                request.AddParameter("UtcMinute", UtcMinutes);
                request.RequestFormat = DataFormat.Json;
                request.AddHeader("content-type", "application/json");

                return JsonConvert.DeserializeObject<OpportunityLoss>(objClient.Execute(request).Content);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ReportRepository_GetOpportunityLoss", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        /// <summary>
        /// Same filter set, posted to the TollFreeNoApi resource. The response becomes a
        /// TollFreeCall.
        /// </summary>
        public TollFreeCall GetTollFreeNo(string Token, int UtcMinutes, string UserId, DateTime fromDate, DateTime toDate, string state, string city, string dealerId)
        {
            try
            {
                var objClient = new RestClient(_RestClientUrl);
                var request = new RestRequest(ConfigurationManager.AppSettings["TollFreeNoApi"].ToString(), Method.POST);
                request.AddParameter("Token", Token);
                request.AddParameter("FromDate", fromDate.ToString(_dateTimeFormat));
                request.AddParameter("ToDate", toDate.ToString(_dateTimeFormat));
                request.AddParameter("UserId", UserId);
                request.AddParameter("state", state);
                request.AddParameter("city", city);
                request.AddParameter("DealerId", dealerId);
                request.AddParameter("UtcMinute", UtcMinutes);
                request.RequestFormat = DataFormat.Json;
                request.AddHeader("content-type", "application/json");

                return JsonConvert.DeserializeObject<TollFreeCall>(objClient.Execute(request).Content);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ReportRepository_GetTollFreeNo", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        /// <summary>
        /// Same filter set, posted to the CallFeedbackRatingApi resource. The response becomes a
        /// CallFeedbackRating.
        /// </summary>
        public CallFeedbackRating GetCallFeedbackRating(string Token, int UtcMinutes, string UserId, DateTime fromDate, DateTime toDate, string state, string city, string dealerId)
        {
            try
            {
                var objClient = new RestClient(_RestClientUrl);
                var request = new RestRequest(ConfigurationManager.AppSettings["CallFeedbackRatingApi"].ToString(), Method.POST);
                request.AddParameter("Token", Token);
                request.AddParameter("FromDate", fromDate.ToString(_dateTimeFormat));
                request.AddParameter("ToDate", toDate.ToString(_dateTimeFormat));
                request.AddParameter("UserId", UserId);
                request.AddParameter("state", state);
                request.AddParameter("city", city);
                request.AddParameter("DealerId", dealerId);
                request.AddParameter("UtcMinute", UtcMinutes);
                request.RequestFormat = DataFormat.Json;
                request.AddHeader("content-type", "application/json");

                return JsonConvert.DeserializeObject<CallFeedbackRating>(objClient.Execute(request).Content);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ReportRepository_GetCallFeedbackRating", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        /// <summary>
        /// Same filter set, posted to the HdLmdCallClosureApi resource. The response becomes an
        /// HdLmdBusCallCLoserModel.
        /// </summary>
        public HdLmdBusCallCLoserModel GetHdLmdCallClosure(string Token, int UtcMinutes, string UserId, DateTime fromDate, DateTime toDate, string state, string city, string dealerId)
        {
            try
            {
                var objClient = new RestClient(_RestClientUrl);
                var request = new RestRequest(ConfigurationManager.AppSettings["HdLmdCallClosureApi"].ToString(), Method.POST);
                request.AddParameter("Token", Token);
                request.AddParameter("FromDate", fromDate.ToString(_dateTimeFormat));
                request.AddParameter("ToDate", toDate.ToString(_dateTimeFormat));
                request.AddParameter("UserId", UserId);
                request.AddParameter("state", state);
                request.AddParameter("city", city);
                request.AddParameter("DealerId", dealerId);
                request.AddParameter("UtcMinute", UtcMinutes);
                request.RequestFormat = DataFormat.Json;
                request.AddHeader("content-type", "application/json");

                return JsonConvert.DeserializeObject<HdLmdBusCallCLoserModel>(objClient.Execute(request).Content);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ReportRepository_GetHdLmdCallClosure", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        /// <summary>
        /// Posts to the CallClosureMoreThan24Api resource and deserializes into
        /// ReasonCallClosedBeyond24Hrs. Other than the resource and the result type, the request
        /// matches GetReasonCallClosedBeyond24Hrs.
        /// </summary>
        public ReasonCallClosedBeyond24Hrs GetCallClosureMoreThan24(string Token, int UtcMinutes, string UserId, DateTime fromDate, DateTime toDate, string state, string city, string dealerId)
        {
            try
            {
                var objClient = new RestClient(_RestClientUrl);
                var request = new RestRequest(ConfigurationManager.AppSettings["CallClosureMoreThan24Api"].ToString(), Method.POST);
                request.AddParameter("Token", Token);
                request.AddParameter("FromDate", fromDate.ToString(_dateTimeFormat));
                request.AddParameter("ToDate", toDate.ToString(_dateTimeFormat));
                request.AddParameter("UserId", UserId);
                request.AddParameter("state", state);
                request.AddParameter("city", city);
                request.AddParameter("DealerId", dealerId);
                request.AddParameter("UtcMinute", UtcMinutes);
                request.RequestFormat = DataFormat.Json;
                request.AddHeader("content-type", "application/json");

                return JsonConvert.DeserializeObject<ReasonCallClosedBeyond24Hrs>(objClient.Execute(request).Content);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ReportRepository_GetCallClosureMoreThan24", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        /// <summary>
        /// Posts to the DeclinedCallsApi resource. Unlike the methods above, it sends the offset
        /// under the lowercase key utcminute. The server-side handler for this resource must read
        /// that exact spelling.
        /// </summary>
        public DeclinedCalls GetDeclinedCalls(string Token, int UtcMinutes, string UserId, DateTime fromDate, DateTime toDate, string state, string city, string dealerId)
        {
            try
            {
                var objClient = new RestClient(_RestClientUrl);
                var request = new RestRequest(ConfigurationManager.AppSettings["DeclinedCallsApi"].ToString(), Method.POST);
                request.AddParameter("Token", Token);
                request.AddParameter("FromDate", fromDate.ToString(_dateTimeFormat));
                request.AddParameter("ToDate", toDate.ToString(_dateTimeFormat));
                request.AddParameter("UserId", UserId);
                request.AddParameter("state", state);
                request.AddParameter("city", city);
                request.AddParameter("DealerId", dealerId);
                request.AddParameter("utcminute", UtcMinutes);
                request.RequestFormat = DataFormat.Json;
                request.AddHeader("content-type", "application/json");

                return JsonConvert.DeserializeObject<DeclinedCalls>(objClient.Execute(request).Content);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ReportRepository_GetDeclinedCalls", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        /// <summary>
        /// Posts to the LanbetiaPromiseApi resource with the same filters. Like GetDeclinedCalls,
        /// it sends the offset as lowercase utcminute.
        /// </summary>
        public LanbetiaPromiseModel GetLanbetiaPromiseReport(string Token, int UtcMinutes, string UserId, DateTime fromDate, DateTime toDate, string state, string city, string dealerId)
        {
            try
            {
                var objClient = new RestClient(_RestClientUrl);
                var request = new RestRequest(ConfigurationManager.AppSettings["LanbetiaPromiseApi"].ToString(), Method.POST);
                request.AddParameter("Token", Token);
                request.AddParameter("FromDate", fromDate.ToString(_dateTimeFormat));
                request.AddParameter("ToDate", toDate.ToString(_dateTimeFormat));
                request.AddParameter("UserId", UserId);
                request.AddParameter("state", state);
                request.AddParameter("city", city);
                request.AddParameter("DealerId", dealerId);
                request.AddParameter("utcminute", UtcMinutes);
                request.RequestFormat = DataFormat.Json;
                request.AddHeader("content-type", "application/json");

                return JsonConvert.DeserializeObject<LanbetiaPromiseModel>(objClient.Execute(request).Content);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ReportRepository_GetLanbetiaPromiseReport", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        /// <summary>
        /// Lists owners for a state, filtered by FilterVal and paged by limit and Offset. It uses
        /// the static configured token and reads nothing from the session. The page start is sent
        /// under the key OffeSet, spelled as written, so the server must expect that name. A failed
        /// call returns null Data.
        /// </summary>
        public List<ManageOwner> GetOwnerList(string state, string FilterVal, int limit, int Offset)
        {
            try
            {
                var objClient = new RestClient(_RestClientUrl);
                var request = new RestRequest("Api/Customer?owner=hh", Method.POST);
                request.AddParameter("Token", _securityToken);
                request.AddParameter("CustomerState", state);
                request.AddParameter("Value", FilterVal);
                request.AddParameter("Limit", limit);
                request.AddParameter("OffeSet", Offset);
                IRestResponse<List<ManageOwner>> response = objClient.Execute<List<ManageOwner>>(request);
                return response.Data;
            }
            catch (Exception ex)
            {
                // This log label has no class prefix, unlike the other methods, so its entries
                // appear under the bare method name.
                objLog.ErrorLogFile("GetOwnerList", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        /// <summary>
        /// The caller supplies the token and offset, as in the report methods above. This one
        /// filters by state and CustomerId instead of city and dealer, and sends the offset under
        /// lowercase utcminute.
        /// </summary>
        public CustomerReportModel GetCustomerReport(string Token, int UtcMinutes, string UserId, DateTime fromDate, DateTime toDate, string state, string CustomerId)
        {
            try
            {
                var objClient = new RestClient(_RestClientUrl);
                var request = new RestRequest(ConfigurationManager.AppSettings["CustomerReportApi"].ToString(), Method.POST);
                request.AddParameter("Token", Token);
                request.AddParameter("FromDate", fromDate.ToString(_dateTimeFormat));
                request.AddParameter("ToDate", toDate.ToString(_dateTimeFormat));
                request.AddParameter("UserId", UserId);
                request.AddParameter("state", state);
                request.AddParameter("CustomerId", CustomerId);
                request.AddParameter("utcminute", UtcMinutes);
                request.RequestFormat = DataFormat.Json;
                request.AddHeader("content-type", "application/json");

                return JsonConvert.DeserializeObject<CustomerReportModel>(objClient.Execute(request).Content);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ReportRepository_GetCustomerReport", ex.Message, path, errorlogtf);
                throw ex;
            }

        }
        /// <summary>
        /// Returns a page of consolidated ticket rows. queryType becomes the tickettype value in
        /// the URL, while filterType is sent separately as the TicketType parameter. organization,
        /// vehicleTagging and consolidateType add further filters. The consolidateType value goes
        /// under the key consolidaetype, spelled as written.
        /// </summary>
        public List<ReportOpenTicketModel> GetConsolidatedData(string userId, string startDate, string endDate, int limit, int offset, string queryType, string query, string organization, string vehicleTagging, string filterType, string consolidateType)
        {
            try
            {
                _LoginUserId = System.Web.HttpContext.Current.Session["UserId"].ToString();
                _timeOffSetMinutes = System.Web.HttpContext.Current.Session["UtcMinute"].ToString();
                var objClient = new RestClient(_RestClientUrl);
                var request = new RestRequest("Api/Ticket?consolidateddata=hh&tickettype=" + queryType, Method.POST);
                request.AddParameter("Token", _securityToken);
                request.AddParameter("FromDate", Convert.ToDateTime(startDate).ToString(_dateTimeFormat));
                request.AddParameter("ToDate", Convert.ToDateTime(endDate).ToString(_dateTimeFormat));
                request.AddParameter("Limit", limit);
                request.AddParameter("Offset", offset);
                request.AddParameter("UserId", _LoginUserId);
                request.AddParameter("UtcMinute", _timeOffSetMinutes);
                request.AddParameter("Condition", query);
                request.AddParameter("VehicleType", vehicleTagging);
                request.AddParameter("Organization", organization);
                request.AddParameter("TicketType", filterType);
                request.AddParameter("consolidaetype", consolidateType);
                IRestResponse<List<ReportOpenTicketModel>> response = objClient.Execute<List<ReportOpenTicketModel>>(request);
                return response.Data;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ReportRepository_GetConsolidatedData", ex.Message, path, errorlogtf);
                throw ex;

            }
        }
        /// <summary>
        /// Builds the same consolidated query as GetConsolidatedData, with isCount=false and
        /// without the TicketType and consolidation-type parameters. The service is expected to
        /// return a JSON array of strings whose first element is itself a JSON document. That inner
        /// document is parsed dynamically, and only its ConsolidatedReportModelList member is
        /// returned.
        /// </summary>
        public dynamic GetConsolidatedDataForDownload(string userId, string startDate, string endDate, int limit, int offset, string queryType, string query, string organization, string vehicleTagging)
        {
            try
            {
                _LoginUserId = System.Web.HttpContext.Current.Session["UserId"].ToString();
                _timeOffSetMinutes = System.Web.HttpContext.Current.Session["UtcMinute"].ToString();
                var objClient = new RestClient(_RestClientUrl);
                var request = new RestRequest("Api/Ticket?consolidateddata=hh&isCount=false&tickettype=" + queryType, Method.POST);
                request.AddParameter("Token", _securityToken);
                request.AddParameter("FromDate", Convert.ToDateTime(startDate).ToString(_dateTimeFormat));
                request.AddParameter("ToDate", Convert.ToDateTime(endDate).ToString(_dateTimeFormat));
                request.AddParameter("Limit", limit);
                request.AddParameter("Offset", offset);
                request.AddParameter("UserId", _LoginUserId);
                request.AddParameter("UtcMinute", _timeOffSetMinutes);
                request.AddParameter("Condition", query);
                request.AddParameter("VehicleType", vehicleTagging);
                request.AddParameter("Organization", organization);
                IRestResponse<List<string>> response = objClient.Execute<List<string>>(request);
                // This is the only method that checks the response itself. A null or empty list
                // throws, with the message carrying RestSharp's ErrorMessage or, when that is
                // null, the raw body. The catch below logs it and rethrows, so the caller sees an
                // exception rather than null.
                if (response.Data == null || response.Data.Count == 0)
                {
                    throw new Exception("No consolidated data: " + (response.ErrorMessage ?? response.Content));
                }
                // Only element zero is used. For example, a response of
                // ["{\"ConsolidatedReportModelList\":[{...},{...}]}"] is parsed into a JObject,
                // and the next line returns its two-item array. Any further strings in the list
                // are ignored.
                dynamic ConsolidatedReportModel = JsonConvert.DeserializeObject<dynamic>(response.Data[0]);
                return ConsolidatedReportModel.ConsolidatedReportModelList;
            }
            catch (Exception ex)
            {
                // This label is shared with GetConsolidatedData and its other variants, so the log
                // alone does not show which of them failed.
                objLog.ErrorLogFile("ReportRepository_GetConsolidatedData", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        /// <summary>
        /// Adds isCount=false and a Download flag to the consolidated query and sends filterType as
        /// TicketType. The response is deserialized into a single ReportOpenTicketModel instead of
        /// a list, presumably one object holding the whole download. A failed call returns null.
        /// </summary>
        public ReportOpenTicketModel GetConsolidatedDataForDownloadCSV(string userId, string startDate, string endDate, int limit, int offset, string queryType, string query, string organization, string vehicleTagging, string filterType)
        {
            try
            {
                _LoginUserId = System.Web.HttpContext.Current.Session["UserId"].ToString();
                _timeOffSetMinutes = System.Web.HttpContext.Current.Session["UtcMinute"].ToString();
                var objClient = new RestClient(_RestClientUrl);
                var request = new RestRequest("Api/Ticket?consolidateddata=hh&isCount=false&Download=fh&tickettype=" + queryType, Method.POST);
                request.AddParameter("Token", _securityToken);
                request.AddParameter("FromDate", Convert.ToDateTime(startDate).ToString(_dateTimeFormat));
                request.AddParameter("ToDate", Convert.ToDateTime(endDate).ToString(_dateTimeFormat));
                request.AddParameter("Limit", limit);
                request.AddParameter("Offset", offset);
                request.AddParameter("UserId", _LoginUserId);
                request.AddParameter("UtcMinute", _timeOffSetMinutes);
                request.AddParameter("Condition", query);
                request.AddParameter("VehicleType", vehicleTagging);
                request.AddParameter("Organization", organization);
                request.AddParameter("TicketType", filterType);
                IRestResponse<ReportOpenTicketModel> response = objClient.Execute<ReportOpenTicketModel>(request);
                return response.Data;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ReportRepository_GetConsolidatedData", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        /// <summary>
        /// Same parameters as GetConsolidatedDataForDownloadCSV, but sent to the Api/AddOnReport
        /// resource without the count or download flags. The response is read as a list of rows.
        /// </summary>
        public List<ReportOpenTicketModel> GetConsolidatedDataNew(string userId, string startDate, string endDate, int limit, int offset, string queryType, string query, string organization, string vehicleTagging, string filterType)
        {
            try
            {
                _LoginUserId = System.Web.HttpContext.Current.Session["UserId"].ToString();
                _timeOffSetMinutes = System.Web.HttpContext.Current.Session["UtcMinute"].ToString();
                var objClient = new RestClient(_RestClientUrl);
                var request = new RestRequest("Api/AddOnReport?consolidateddata=hh&tickettype=" + queryType, Method.POST);
                request.AddParameter("Token", _securityToken);
                request.AddParameter("FromDate", Convert.ToDateTime(startDate).ToString(_dateTimeFormat));
                request.AddParameter("ToDate", Convert.ToDateTime(endDate).ToString(_dateTimeFormat));
                request.AddParameter("Limit", limit);
                request.AddParameter("Offset", offset);
                request.AddParameter("UserId", _LoginUserId);
                request.AddParameter("UtcMinute", _timeOffSetMinutes);
                request.AddParameter("Condition", query);
                request.AddParameter("VehicleType", vehicleTagging);
                request.AddParameter("Organization", organization);
                request.AddParameter("TicketType", filterType);
                IRestResponse<List<ReportOpenTicketModel>> response = objClient.Execute<List<ReportOpenTicketModel>>(request);
                return response.Data;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ReportRepository_GetConsolidatedData", ex.Message, path, errorlogtf);
                throw ex;

            }
        }
        /// <summary>
        /// Requests tickets through the kam flag on the ticket resource, with ticketStatus as the
        /// URL TicketType. UserId is explicitly sent as null, even though the session user id is
        /// read into _LoginUserId. The result is a single TicketRequestModel rather than a list.
        /// </summary>
        public TicketRequestModel GetKamTicketsList(string userId, string startDate, string endDate, int limit, int offset, string ticketStatus, string query)
        {
            try
            {
                _LoginUserId = System.Web.HttpContext.Current.Session["UserId"].ToString();
                _timeOffSetMinutes = System.Web.HttpContext.Current.Session["UtcMinute"].ToString();
                var objClient = new RestClient(_RestClientUrl);
                var request = new RestRequest("Api/Ticket?kam=12&TicketType=" + ticketStatus, Method.POST);
                request.AddParameter("Token", _securityToken);
                request.AddParameter("FromDate", Convert.ToDateTime(startDate).ToString(_dateTimeFormat));
                request.AddParameter("ToDate", Convert.ToDateTime(endDate).ToString(_dateTimeFormat));
                request.AddParameter("Limit", limit);
                request.AddParameter("Offset", offset);
                request.AddParameter("UserId", null);
                request.AddParameter("UtcMinute", _timeOffSetMinutes);
                request.AddParameter("Condition", query);
                IRestResponse<TicketRequestModel> response = objClient.Execute<TicketRequestModel>(request);
                return response.Data;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ReportRepository_GetOpenTicketsList", ex.Message, path, errorlogtf);
                throw ex;

            }
        }

        /// <summary>
        /// Fetches open tickets through a fixed query string with the dummyticket flag. Only the
        /// token and the session user id are sent, so no date range or paging applies.
        /// </summary>
        public TicketRequestModel GetDummyTicketsList(string userId)
        {
            try
            {
                _LoginUserId = System.Web.HttpContext.Current.Session["UserId"].ToString();
                _timeOffSetMinutes = System.Web.HttpContext.Current.Session["UtcMinute"].ToString();
                var objClient = new RestClient(_RestClientUrl);
                var request = new RestRequest("Api/Ticket?dummyticket=1&Ticket=cce&TicketType=open", Method.POST);
                request.AddParameter("Token", _securityToken);
                request.AddParameter("UserId", _LoginUserId);
                IRestResponse<TicketRequestModel> response = objClient.Execute<TicketRequestModel>(request);
                return response.Data;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ReportRepository_GetOpenTicketsList", ex.Message, path, errorlogtf);
                throw ex;

            }
        }
        /// <summary>
        /// Loads a local CSV through the Jet OLE DB text driver and maps each row to an
        /// EosOpportunityLoss. There is no try/catch, so driver and cast errors reach the caller
        /// unlogged. The path parameter shadows the log-directory field inside this method.
        /// </summary>
        public List<EosOpportunityLoss> GetDataTableFromCsv(string path, bool isFirstRowHeader)
        {
            // Becomes the HDR value of the Extended Properties string. Yes treats the first row as
            // column names. No makes the driver generate its own column names, in which case the
            // named lookups below cannot match.
            string header = isFirstRowHeader ? "Yes" : "No";
            List<EosOpportunityLoss> eosOpportunityLosses = new List<EosOpportunityLoss>();
            // The text driver treats the folder as the database and each file in it as a table.
            // The directory becomes the Data Source, and the file name is selected as a table in
            // the query.
            string pathOnly = System.IO.Path.GetDirectoryName(path);
            string fileName = System.IO.Path.GetFileName(path);

            // Square brackets are needed because a file name such as report.csv contains a dot
            // that the driver would otherwise read as a qualifier.
            var sql = @"SELECT * FROM [" + fileName + "]";
            using (OleDbConnection connection = new OleDbConnection(@"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + pathOnly +
                                                        ";Extended Properties=\"Text;HDR=" + header + "\""))
            using (OleDbCommand command = new OleDbCommand(sql, connection))
            using (OleDbDataAdapter adapter = new OleDbDataAdapter(command))
            {
                System.Data.DataTable dataTable = new System.Data.DataTable();
                dataTable.Locale = System.Globalization.CultureInfo.CurrentCulture;
                // Fill opens and closes the connection itself. Column types are inferred by the
                // text driver from the data, which matters for the Field casts below.
                adapter.Fill(dataTable);
                // A header-only or empty file leaves the table with no rows and returns the empty
                // list created above, never null.
                if (dataTable.Rows.Count > 0)
                {
                    // month_name and breakdown_state_name are read with Field<string>, which
                    // throws InvalidCastException if the driver inferred a non-text type for them.
                    // dealer_id is read as object and converted with ToString, so a numeric column
                    // inferred as 42 becomes the string "42". A DBNull becomes null through the
                    // null-conditional operator. A missing column name throws ArgumentException.
                    eosOpportunityLosses = dataTable.AsEnumerable().Select(s => new EosOpportunityLoss
                    {
                        month_name = s.Field<string>("month_name"),
                        StateId = s.Field<string>("breakdown_state_name"),
                        DealerName = s.Field<object>("dealer_id")?.ToString()
                    }).ToList();
                }
                return eosOpportunityLosses;
            }
        }
        /// <summary>
        /// Requests all van scores using only the configured token. The session values are still
        /// loaded into the instance fields, but neither is added to this request.
        /// </summary>
        public ScoreRequestModel GetVanScoreList()
        {
            try
            {
                _LoginUserId = System.Web.HttpContext.Current.Session["UserId"].ToString();
                _timeOffSetMinutes = System.Web.HttpContext.Current.Session["UtcMinute"].ToString();
                var objClient = new RestClient(_RestClientUrl);
                var request = new RestRequest("Api/Report?ReportType=allvanscore&CompareData=5rf3", Method.POST);
                request.AddParameter("Token", _securityToken);
                IRestResponse<ScoreRequestModel> response = objClient.Execute<ScoreRequestModel>(request);
                return response.Data;
            }
            catch (Exception ex)
            {
                // The score methods log under the ReportRepository_GetOpenTicketsList label, so
                // their failures appear in the log with that name.
                objLog.ErrorLogFile("ReportRepository_GetOpenTicketsList", ex.Message, path, errorlogtf);
                throw ex;

            }
        }
        /// <summary>
        /// Sends vans unchanged as VanId, together with the two date strings parsed and reformatted
        /// as in the ticket methods. An unparseable date throws before the request is sent. The
        /// response is one ScoreRequestModel.
        /// </summary>
        public ScoreRequestModel GetVansScoresCompareReport(string vans, string fromDate, string toDate)
        {
            try
            {
                _LoginUserId = System.Web.HttpContext.Current.Session["UserId"].ToString();
                _timeOffSetMinutes = System.Web.HttpContext.Current.Session["UtcMinute"].ToString();
                var objClient = new RestClient(_RestClientUrl);
                var request = new RestRequest("Api/Report?ReportType=vanscore&CompareData=5rf3", Method.POST);
                request.AddParameter("VanId", vans);
                request.AddParameter("FromDate", Convert.ToDateTime(fromDate).ToString(_dateTimeFormat));
                request.AddParameter("ToDate", Convert.ToDateTime(toDate).ToString(_dateTimeFormat));
                request.AddParameter("Token", _securityToken);
                IRestResponse<ScoreRequestModel> response = objClient.Execute<ScoreRequestModel>(request);
                return response.Data;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ReportRepository_GetOpenTicketsList", ex.Message, path, errorlogtf);
                throw ex;

            }
        }
        /// <summary>
        /// Dealer counterpart of GetVanScoreList. It uses the alldealerscore report type and sends
        /// only the token.
        /// </summary>
        public ScoreRequestModel GetDealerScoreList()
        {
            try
            {
                _LoginUserId = System.Web.HttpContext.Current.Session["UserId"].ToString();
                _timeOffSetMinutes = System.Web.HttpContext.Current.Session["UtcMinute"].ToString();
                var objClient = new RestClient(_RestClientUrl);
                var request = new RestRequest("Api/Report?ReportType=alldealerscore&CompareData=5rf3", Method.POST);
                request.AddParameter("Token", _securityToken);
                IRestResponse<ScoreRequestModel> response = objClient.Execute<ScoreRequestModel>(request);
                return response.Data;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ReportRepository_GetOpenTicketsList", ex.Message, path, errorlogtf);
                throw ex;

            }
        }

        /// <summary>
        /// Dealer counterpart of GetVansScoresCompareReport. It sends dealers unchanged as
        /// DealerId, along with the reformatted date range.
        /// </summary>
        public ScoreRequestModel GetDealersScoresCompareReport(string dealers, string fromDate, string toDate)
        {
            try
            {
                _LoginUserId = System.Web.HttpContext.Current.Session["UserId"].ToString();
                _timeOffSetMinutes = System.Web.HttpContext.Current.Session["UtcMinute"].ToString();
                var objClient = new RestClient(_RestClientUrl);
                var request = new RestRequest("Api/Report?ReportType=dealerscore&CompareData=5rf3", Method.POST);
                request.AddParameter("DealerId", dealers);
                request.AddParameter("FromDate", Convert.ToDateTime(fromDate).ToString(_dateTimeFormat));
                request.AddParameter("ToDate", Convert.ToDateTime(toDate).ToString(_dateTimeFormat));
                request.AddParameter("Token", _securityToken);
                IRestResponse<ScoreRequestModel> response = objClient.Execute<ScoreRequestModel>(request);
                return response.Data;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ReportRepository_GetOpenTicketsList", ex.Message, path, errorlogtf);
                throw ex;

            }
        }

        /// <summary>
        /// Same parameter set as GetOpenTicketsList without the separate TicketType argument, sent
        /// to the Api/Report resource. ticketStatus goes into the URL TicketType value.
        /// </summary>
        public List<ReportOpenTicketModel> GetTicketScoreList(string userId, string startDate, string endDate, int limit, int offset, string ticketStatus, string query)
        {
            try
            {
                _LoginUserId = System.Web.HttpContext.Current.Session["UserId"].ToString();
                _timeOffSetMinutes = System.Web.HttpContext.Current.Session["UtcMinute"].ToString();
                var objClient = new RestClient(_RestClientUrl);
                var request = new RestRequest("Api/Report?TicketType=" + ticketStatus, Method.POST);
                request.AddParameter("Token", _securityToken);
                request.AddParameter("FromDate", Convert.ToDateTime(startDate).ToString(_dateTimeFormat));
                request.AddParameter("ToDate", Convert.ToDateTime(endDate).ToString(_dateTimeFormat));
                request.AddParameter("Limit", limit);
                request.AddParameter("Offset", offset);
                request.AddParameter("UserId", _LoginUserId);
                request.AddParameter("UtcMinute", _timeOffSetMinutes);
                request.AddParameter("Condition", query);

                IRestResponse<List<ReportOpenTicketModel>> response = objClient.Execute<List<ReportOpenTicketModel>>(request);
                return response.Data;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ReportRepository_GetTicketScoreList", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        /// <summary>
        /// Fetches the cancelled dummy ticket list through a fixed query string carrying only the
        /// token. The result is a list of CancelledDraftTicketReportModel, which is null when the
        /// call or deserialization fails.
        /// </summary>
        public List<CancelledDraftTicketReportModel> GetCancelledDummyList()
        {
            try
            {
                _LoginUserId = System.Web.HttpContext.Current.Session["UserId"].ToString();
                _timeOffSetMinutes = System.Web.HttpContext.Current.Session["UtcMinute"].ToString();
                var objClient = new RestClient(_RestClientUrl);
                var request = new RestRequest("Api/Ticket?dummycancelledData=hh&dummycancelledData1=hh1&dummycancelledData2=hh2", Method.POST);
                request.AddParameter("Token", _securityToken);
                IRestResponse<List<CancelledDraftTicketReportModel>> response = objClient.Execute<List<CancelledDraftTicketReportModel>>(request);
                return response.Data;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ReportRepository_GetCancelledDummyList", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
    }
}
