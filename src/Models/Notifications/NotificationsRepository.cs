/*
 * Wraps the notification and KAM ticket calls to the REST API configured in appSettings. Each
 * method builds a RestClient for RestfulApiUrl, posts form parameters that always include the
 * static RESTfulSecurityToken, deserializes the response into a model and returns it. Methods that
 * act for the logged-in user first read UserId and, in some cases, UtcMinute from the session. Any
 * exception is written to the error log under a key naming the method and then rethrown to the
 * caller.
 */
using LoggingHelper;
using RestSharp;
using System;
using System.Configuration;
using System.Web;

namespace NORROFEN.Models.Notifications
{
    using System.Collections.Generic;

    public class NotificationsRepository
    {
        /// <summary>
        /// Logging settings are read per instance; path is resolved through HttpContext.Current, so
        /// a repository can only be constructed while a request is being handled.
        /// </summary>
        private LoggingUtility objLog = new LoggingUtility();
        private string path = HttpContext.Current.Server.MapPath(ConfigurationManager.AppSettings["PathLog"]);
        private string logtf = ConfigurationManager.AppSettings["Log"];
        private string errorlogtf = ConfigurationManager.AppSettings["ErrorLog"];

        /// <summary>
        /// Static settings are read once, when the type is first used; if any of these keys is
        /// absent, ToString throws, the type initializer fails, and every later use of the class
        /// fails as well.
        /// </summary>
        private static string _appName = ConfigurationManager.AppSettings["ApplicationName"].ToString();
        private static string _securityToken = ConfigurationManager.AppSettings["RESTfulSecurityToken"].ToString();
        /// <summary>
        /// Held per repository, which each request creates for itself; each method assigns them
        /// from its own session before building the request.
        /// </summary>
        private string _timeOffSetMinutes = null;
        private string _LoginUserId = null;
        private string _LoginUserName = null;
        private static string _TimeZoneId = ConfigurationManager.AppSettings["TimeZoneId"].ToString();
        private static string _RestClientUrl = ConfigurationManager.AppSettings["RestfulApiUrl"].ToString();

        #region GetAllNotifications

        /// <summary>
        /// Sends only the token, with no session values, so it does not depend on a logged-in user.
        /// </summary>
        public List<NotificationDisplayModel> GetAllNotifications()
        {
            try
            {

                RestClient mRestClient = new RestClient(_RestClientUrl);

                RestRequest mRestRequest = new RestRequest("Api/TicketStatus", Method.POST);
                mRestRequest.AddParameter("Token", _securityToken);

                // Execute<T> posts the request and deserializes the response body into T, which
                // Data returns.
                return mRestClient.Execute<List<NotificationDisplayModel>>(mRestRequest).Data;

            }
            catch (Exception ex)
            {
                // The log key pairs the repository and method names so entries can be traced; the
                // exception is then rethrown so the caller still sees the failure.
                objLog.ErrorLogFile("NotificationRepository_GetAllNotifications", ex.Message, path, errorlogtf);
                throw ex;
            }

        }
        #endregion

        #region GetNotificationsData
        public List<NotificationsModel> GetNotificationsData()
        {
            try
            {
                // Session values are read on every call; if either key is missing, ToString throws
                // a NullReferenceException, which is logged and rethrown like any other error.
                _timeOffSetMinutes = HttpContext.Current.Session["UtcMinute"].ToString();
                _LoginUserId = HttpContext.Current.Session["UserId"].ToString();

                RestClient mRestClient = new RestClient(_RestClientUrl);

                // Same path as GetAllNotifications, differing only in its query string; UtcMinute
                // and UserId are added as form parameters.
                RestRequest mRestRequest = new RestRequest("Api/TicketStatus?Notification=n&Notification1=nn&Notification2=n2", Method.POST);
                mRestRequest.AddParameter("Token", _securityToken);
                mRestRequest.AddParameter("UtcMinute", _timeOffSetMinutes);
                mRestRequest.AddParameter("UserId", _LoginUserId);

                return mRestClient.Execute<List<NotificationsModel>>(mRestRequest).Data;

            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("NotificationRepository_GetNotificationsData", ex.Message, path, errorlogtf);
                throw ex;
            }

        }

        #endregion

        #region RemoveSeenNotification

        

        /// <summary>
        /// Marks a notification as seen
        /// </summary>
        /// <param name="ticketId"></param>
        /// <returns></returns>

        public NotificationRemove RemoveSeenNotification(string ticketId)
        {
            try
            {
                // Uses no session values; the caller's id is the only per-call input.
                RestClient mClient = new RestClient(_RestClientUrl);

                RestRequest mRestRequest = new RestRequest("Api/TicketStatus?Notification=n&Notification1=nn", Method.POST);
                mRestRequest.AddParameter("Token", _securityToken);
                // The ticketId argument is sent under the parameter name NotificationId.
                mRestRequest.AddParameter("NotificationId", ticketId);
                NotificationRemove notification = mClient.Execute<NotificationRemove>(mRestRequest).Data;
                return notification;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("NotificationRepository_RemoveSeenNotification", ex.Message, path, errorlogtf);
                throw ex;
            }

        }
        #endregion

        #region GetDealerNotifications

        /// <summary>
        /// Get Notification details
        /// </summary>
        /// <returns></returns>
        public List<DealerNortificationModel> GetDealerNotifications()
        {
            try
            {
                // Reads the same two session values as GetNotificationsData and sends the same
                // three parameters, but posts to the dealer endpoint and deserializes
                // DealerNortificationModel entries.
                _timeOffSetMinutes = HttpContext.Current.Session["UtcMinute"].ToString();
                _LoginUserId = HttpContext.Current.Session["UserId"].ToString();

                RestClient mRestClient = new RestClient(_RestClientUrl);

                RestRequest mRestRequest = new RestRequest("Api/Dealer?notification=n", Method.POST);
                mRestRequest.AddParameter("Token", _securityToken);
                mRestRequest.AddParameter("UserId", _LoginUserId);
                mRestRequest.AddParameter("UtcMinute", _timeOffSetMinutes);
                
                return mRestClient.Execute<List<DealerNortificationModel>>(mRestRequest).Data;

            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("NotificationRepository_GetDealerNotifications", ex.Message, path, errorlogtf);
                throw ex;
            }

        }
        #endregion

        #region RemoveSeenNotificationDealer
        public NotificationRemove RemoveSeenNotificationDealer(string ticketId)
        {
            try
            {

                RestClient mClient = new RestClient(_RestClientUrl);

                // Same parameters as RemoveSeenNotification; only the query string differs.
                RestRequest mRestRequest = new RestRequest("Api/TicketStatus?DealerNotification=121", Method.POST);
                mRestRequest.AddParameter("Token", _securityToken);
                mRestRequest.AddParameter("NotificationId", ticketId);
                NotificationRemove notification = mClient.Execute<NotificationRemove>(mRestRequest).Data;
                return notification;

            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("NotificationRepository_RemoveSeenNotificationDealer", ex.Message, path, errorlogtf);
                throw ex;
            }

        }
        #endregion

        #region GetKamNotifications
        public KamNotificationOutputModel GetKamNotifications()
        {
            try
            {
                // Both session values are read, but only the token and UtcMinute are added to this
                // request.
                _timeOffSetMinutes = HttpContext.Current.Session["UtcMinute"].ToString();
                _LoginUserId = HttpContext.Current.Session["UserId"].ToString();

                RestClient mRestClient = new RestClient(_RestClientUrl);

                RestRequest mRestRequest = new RestRequest("Api/notification", Method.POST);
                mRestRequest.AddParameter("Token", _securityToken);
                mRestRequest.AddParameter("UtcMinute", _timeOffSetMinutes);

                // The response is deserialized as a single wrapper carrying status, message and
                // the notification list, not as a bare list.
                KamNotificationOutputModel objOutputModel = mRestClient.Execute<KamNotificationOutputModel>(mRestRequest).Data;

                return objOutputModel;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("NotificationRepository_GetKamNotifications", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        #endregion

        #region RemoveSeenNotificationKam
        public KamNotificationOutputModel RemoveSeenNotificationKam(string notificationId)
        {
            try
            {
                RestClient mClient = new RestClient(_RestClientUrl);

                // Returns the same wrapper type that GetKamNotifications uses for its list.
                RestRequest mRestRequest = new RestRequest("Api/notification?deleteKamNotification=dd", Method.POST);
                mRestRequest.AddParameter("Token", _securityToken);
                mRestRequest.AddParameter("NotificationId", notificationId);

                KamNotificationOutputModel kamNotification = mClient.Execute<KamNotificationOutputModel>(mRestRequest).Data;
                return kamNotification;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("NotificationRepository_RemoveSeenNotificationKam", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        #endregion

        #region RemoveKamTicket
        /// <summary>
        /// This method removes a KamTicket, i.e. updates its IsDeleted attribute to true
        /// </summary>
        /// <param name="kamTicketId">The KamTicketId of the ticket we wish to remove</param>
        /// <returns>A DenyKamTicket object containing the status and a success/error message</returns>
        public DenyKamTicket RemoveKamTicket(int kamTicketId)
        {
            try
            {
                // Only UserId is read from the session here; no offset minutes are sent.
                _LoginUserId = HttpContext.Current.Session["UserId"].ToString();

                RestClient mRestClient = new RestClient(_RestClientUrl);

                RestRequest mRestRequest = new RestRequest("Api/ticket?deleteKamticket=1", Method.POST);
                mRestRequest.AddParameter("Token", _securityToken);
                // Parameter names here are lower case, and the integer id is sent as its text
                // form.
                mRestRequest.AddParameter("kamticketid", kamTicketId);
                mRestRequest.AddParameter("userid", _LoginUserId);

                DenyKamTicket denyKamTicket = mRestClient.Execute<DenyKamTicket>(mRestRequest).Data;
                return denyKamTicket;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("NotificationRepository_RemoveKamTicket", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        #endregion

    }


}
