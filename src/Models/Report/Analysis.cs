/*
 * Sends geo-analysis report filters to the REST API and reads the result back as an Analysis
 * object. Analysis works in both directions: the caller fills its filter flags, dates, State and
 * RouteId, and the API response is deserialized into the same type, including its nested
 * GeoAnalysisModelReport lists and SLA counts. AnalysisRepository's three methods share one shape.
 * Each reads the logged-in user from session, builds a POST carrying the configured security
 * token, and joins the dates to configured time-of-day strings. It then executes the request with
 * RestSharp and returns the deserialized data, logging and rethrowing any exception.
 */
using LoggingHelper;
using RestSharp;
using System;
using System.Configuration;
using System.Web;

namespace NORROFEN.Models.Report
{
    /// <summary>
    /// Serves as the request filter and as the deserialized response; on a response, any field the
    /// API leaves out keeps its default (false, 0 or null).
    /// </summary>
    public class Analysis
    {
        public bool IsDealer { get; set; }
        public bool IsVan { get; set; }
        public bool IsOpenTicket { get; set; }
        public bool IsClosedTickets { get; set; }
        /// <summary>
        /// Holds the date part only. The repository appends a space and a formatted time before
        /// sending, so a value that already holds a time would be sent with two.
        /// </summary>
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string UserId { get; set; }
        public string Token { get; set; }
        public string UTCMinute { get; set; }
        public string Month { get; set; }
        public string Year { get; set; }
        /// <summary>
        /// Filled only from a response. It carries the per-category ticket lists and stays null on
        /// the object the caller sends in.
        /// </summary>
        public GeoAnalysisModelReport GeoAnalysisModelReport { get; set; }




        public bool IsSLAMet { get; set; }
        public bool IsSLANotMet { get; set; }
        public int SLAMetCount { get; set; }
        public int SLANotMetCount { get; set; }
        public string State { get; set; }
        /// <summary>
        /// Sent only by the two route-wise calls. It is 0 when the caller never sets it, and 0 is
        /// then what the API receives.
        /// </summary>
        public int RouteId { get; set; }
    }

    public class AnalysisRepository
    {
        LoggingUtility objLog = new LoggingUtility();
        /// <summary>
        /// Resolved through Server.MapPath when the repository is constructed, so an instance can
        /// only be created inside a live HTTP request; otherwise HttpContext.Current is null and
        /// construction throws.
        /// </summary>
        string path = HttpContext.Current.Server.MapPath(ConfigurationManager.AppSettings["PathLog"]);
        string logtf = ConfigurationManager.AppSettings["Log"];
        string errorlogtf = ConfigurationManager.AppSettings["ErrorLog"];
        string _timeOffSetMinutes = null;
        string _LoginUserId = null;

        /// <summary>
        /// These static fields load the first time the type is used. A missing app setting makes
        /// ToString throw, which fails type initialization, and every later use of the class fails
        /// as well.
        /// </summary>
        static string _TimeZoneId = ConfigurationManager.AppSettings["TimeZoneId"].ToString();
        static string _RestClientUrl = ConfigurationManager.AppSettings["RestfulApiUrl"].ToString();
        static string _securityToken = ConfigurationManager.AppSettings["RESTfulSecurityToken"].ToString();

        /// <summary>
        /// The main geo report call. It sends all four category flags, State and the user's UTC
        /// offset, but no RouteId, which only the route-wise calls use.
        /// </summary>
        public Analysis GetAllRecords(Analysis objAnalysis)
        {
            try
            {
                // Both session keys must be set before the call. A missing key makes ToString
                // throw NullReferenceException, which the catch logs and rethrows.
                var loginUserId = HttpContext.Current.Session["UserId"].ToString();
                var timeOffSetMinutes = HttpContext.Current.Session["UtcMinute"].ToString();
                // A new client is built on the configured base URL for every call; no client state
                // is kept between calls.
                RestClient client = new RestClient(_RestClientUrl);
                var request = new RestRequest("Api/Report?type=geo", Method.POST);
                request.AddParameter("Token", _securityToken);
                request.AddParameter("UtcMinute", timeOffSetMinutes);
                request.AddParameter("UserId", loginUserId);
                request.AddParameter("IsClosedTickets", objAnalysis.IsClosedTickets);
                request.AddParameter("IsOpenTicket", objAnalysis.IsOpenTicket);
                request.AddParameter("IsVan", objAnalysis.IsVan);
                request.AddParameter("IsDealer", objAnalysis.IsDealer);
                // Each date is joined by a space to the current time formatted with a configured
                // pattern: startTimeFormat here and endTimeFormat for ToDate. For example, a date
                // "D" and a formatted "T" are sent as "D T", so the pattern decides which time of
                // day the API sees.
                request.AddParameter("FromDate", objAnalysis.FromDate + " " + DateTime.Now.ToString(ConfigurationManager.AppSettings["startTimeFormat"]));
                request.AddParameter("ToDate", objAnalysis.ToDate + " " + DateTime.Now.ToString(ConfigurationManager.AppSettings["endTimeFormat"]));
                request.AddParameter("State", objAnalysis.State);
                // Only the deserialized Data is returned, so the status code and error text on the
                // response are dropped. By default, RestSharp's Execute reports HTTP and transport
                // failures on the response rather than throwing, so such failures usually reach
                // the caller as null.
                var content = client.Execute<Analysis>(request);
                return content.Data;
            }
            catch (Exception ex)
            {
                // Only the exception message is written to the error log; the exception is then
                // rethrown so the caller still sees the failure.
                objLog.ErrorLogFile("GetOwnerList", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        /// <summary>
        /// The route-wise variant. It sends the date range and RouteId instead of the category
        /// flags and State, and it sends no UTC offset.
        /// </summary>
        public Analysis GetAllRouteWiseBreakdownRecords(Analysis objAnalysis)
        {
            try
            {
                var loginUserId = HttpContext.Current.Session["UserId"].ToString();
                var timeOffSetMinutes = HttpContext.Current.Session["UtcMinute"].ToString();
                RestClient client = new RestClient(_RestClientUrl);
                var request = new RestRequest("Api/Report?type=georoutewise", Method.POST);
                request.AddParameter("Token", _securityToken);
                request.AddParameter("UserId", loginUserId);
                request.AddParameter("FromDate", objAnalysis.FromDate + " " + DateTime.Now.ToString(ConfigurationManager.AppSettings["startTimeFormat"]));
                request.AddParameter("ToDate", objAnalysis.ToDate + " " + DateTime.Now.ToString(ConfigurationManager.AppSettings["endTimeFormat"]));
                request.AddParameter("RouteId", objAnalysis.RouteId);
                var content = client.Execute<Analysis>(request);
                return content.Data;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("GetOwnerList", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        /// <summary>
        /// Builds the same request as GetAllRouteWiseBreakdownRecords, differing only in the report
        /// type on the query string. If the parameter set changes, both methods need the same
        /// change.
        /// </summary>
        public Analysis GetRouteWiseBreakdownKpiData(Analysis objAnalysis)
        {
            try
            {
                var loginUserId = HttpContext.Current.Session["UserId"].ToString();
                var timeOffSetMinutes = HttpContext.Current.Session["UtcMinute"].ToString();
                RestClient client = new RestClient(_RestClientUrl);
                var request = new RestRequest("Api/Report?type=countgeokpi", Method.POST);
                request.AddParameter("Token", _securityToken);
                request.AddParameter("UserId", loginUserId);
                request.AddParameter("FromDate", objAnalysis.FromDate + " " + DateTime.Now.ToString(ConfigurationManager.AppSettings["startTimeFormat"]));
                request.AddParameter("ToDate", objAnalysis.ToDate + " " + DateTime.Now.ToString(ConfigurationManager.AppSettings["endTimeFormat"]));
                request.AddParameter("RouteId", objAnalysis.RouteId);
                var content = client.Execute<Analysis>(request);
                return content.Data;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("GetOwnerList", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

    }
}
