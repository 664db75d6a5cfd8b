/*
 * Serves the notification pages and JSON endpoints for three audiences: general, dealer and Kam.
 * Each audience has a view action that lists its notifications, a count action and a remove action
 * that marks one entry as seen. Every action builds a fresh NotificationsRepository, makes one
 * call on it and turns the result into a view model or a small JSON object. All actions log the
 * same way: an entry line with the action name and time, a bare time line on every exit, and on
 * failure an error-log line with the exception message before the exception is rethrown.
 */
using NORROFEN.Models.Notifications;
using NORROFEN.Models.Ticket;
using LoggingHelper;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net.Http.Headers;
using System.Web;
using System.Web.Mvc;

namespace NORROFEN.Controllers
{
    /// <summary>
    /// Applied to the controller, so it covers every action below.
    /// </summary>
    [MvcApplication.SessionExpireAttribute]
    public class NotificationsController : Controller
    {
        /// <summary>
        /// Reassigned to a new instance at the start of each action, so no repository state carries
        /// over from one action call to the next.
        /// </summary>
        NotificationsRepository objNotificationsRepository;
        /// <summary>
        /// Only KamNotifications creates and uses this, to look up ticket details for each
        /// notification.
        /// </summary>
        TicketAdministrationRepository objTicketAdministrationRepository;
        private string _timeOffSetMinutes;
        private string _LoginUserId;
        private string _LoginUserName;
        private string _LoginUserRole;
        /// <summary>
        /// Shared by every action for entry, exit and error logging.
        /// </summary>
        private LoggingUtility objLog = new LoggingUtility();
        /// <summary>
        /// Resolved from the "PathLog" setting when the controller is constructed, through
        /// HttpContext.Current, so the controller can only be created while a web request is being
        /// handled.
        /// </summary>
        private string path = System.Web.HttpContext.Current.Server.MapPath(ConfigurationManager.AppSettings["PathLog"]);
        /// <summary>
        /// Passed unchanged to every AddLogFile call as its last argument.
        /// </summary>
        private string logtf = ConfigurationManager.AppSettings["Log"];
        /// <summary>
        /// Passed unchanged to every ErrorLogFile call as its last argument.
        /// </summary>
        private string errorlogtf = ConfigurationManager.AppSettings["ErrorLog"];

        /// <summary>
        /// Renders the general notification list and also puts its size in
        /// ViewBag.NotificationCount for the view.
        /// </summary>
        public ActionResult Index()
        {
            // Each action opens with a log line that holds its name and the current time,
            // formatted by the "dateTimeFormat" app setting.
            objLog.AddLogFile("Notification_Index", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objNotificationsRepository = new NotificationsRepository();
                List<NotificationsModel> objNotificationList = objNotificationsRepository.GetNotificationsData();
                ViewBag.NotificationCount = objNotificationList.Count();
                // The overload without an action name is written on every exit path, whether
                // success or error, so each request leaves a start line and an end line.
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return View(objNotificationList);
            } catch (Exception ex)
            {
                // Only the exception message is logged. The exception is then rethrown so that MVC
                // error handling still sees the failure.
                objLog.ErrorLogFile("Notification_Index", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// Asks the repository to mark the notification for ticketId as seen. It returns JSON
        /// Success true only when the result's Status is exactly the string "1"; any other value,
        /// including null, gives false.
        /// </summary>
        public ActionResult RemoveSeenNotifications(string ticketId)
        {
            objLog.AddLogFile("Notification_RemoveSeenNotifications", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objNotificationsRepository = new NotificationsRepository();
                NotificationRemove objNotification = objNotificationsRepository.RemoveSeenNotification(ticketId);
                // Logs the repository's whole result object under the action name before the
                // status is checked.
                objLog.AddLogFile("Notification_RemoveSeenNotifications", objNotification, DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                // If the repository returns null, reading Status throws. That exception goes
                // through the catch block and is rethrown, so no JSON is returned.
                if (objNotification.Status == "1")
                {
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return Json(new { Success = true });
                }
                else
                {
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return Json(new { Success = false });
                }
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Notification_RemoveSeenNotifications", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// Returns the size of the same list that Index shows, so a badge can match the page
        /// without rendering it.
        /// </summary>
        public ActionResult GetNotificationsCount()
        {
            objLog.AddLogFile("Notification_GetNotificationsCount", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objNotificationsRepository = new NotificationsRepository();
                int NotificationCount = 0;
                NotificationCount = objNotificationsRepository.GetNotificationsData().Count();
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                // The key is "Count" with a capital C, while the dealer and Kam count actions use
                // lowercase "count". Because Json is called without JsonRequestBehavior.AllowGet,
                // MVC rejects a GET request to this action, so callers must use POST.
                return Json(new { Success = true, Count = NotificationCount });
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Notification_GetNotificationsCount", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// Dealer counterpart of Index. It follows the same steps but uses the dealer list from
        /// GetDealerNotifications.
        /// </summary>
        public ActionResult DealerNotifications()
        {
            objLog.AddLogFile("Notification_DealerNotifications", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objNotificationsRepository = new NotificationsRepository();
                List<DealerNortificationModel> objNotificationList = objNotificationsRepository.GetDealerNotifications();
                ViewBag.NotificationCount = objNotificationList.Count();
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return View(objNotificationList);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Notification_DealerNotifications", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// Counts the same list that DealerNotifications renders and returns it under the lowercase
        /// key "count".
        /// </summary>
        public ActionResult GetDealerNotificationCount()
        {
            objLog.AddLogFile("Notification_GetDealerNotificationCount", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objNotificationsRepository = new NotificationsRepository();
                int NotificationDealerCount = 0;
                NotificationDealerCount = objNotificationsRepository.GetDealerNotifications().Count();
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return Json(new { Success = true, count = NotificationDealerCount });
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Notification_GetDealerNotificationCount", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// Dealer counterpart of RemoveSeenNotifications. It returns Success true only when Status
        /// equals "1".
        /// </summary>
        public ActionResult RemoveSeenNotificationsDealer(string ticketId)
        {
            objLog.AddLogFile("Notification_RemoveSeenNotificationsDealer", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objNotificationsRepository = new NotificationsRepository();
                NotificationRemove objNotification = objNotificationsRepository.RemoveSeenNotificationDealer(ticketId);
                objLog.AddLogFile("Notification_RemoveSeenNotificationsDealer", objNotification, DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                if (objNotification.Status == "1")
                {
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return Json(new { Success = true });
                }
                else
                {
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return Json(new { Success = false });
                }
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Notification_RemoveSeenNotificationsDealer", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// Renders the Kam notification list and attaches a dictionary that maps each KamTicketId
        /// to its ticket details, so the view can show ticket data beside each notification.
        /// </summary>
        public ActionResult KamNotifications()
        {
            objLog.AddLogFile("Notification_KamNotifications", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objNotificationsRepository = new NotificationsRepository();
                List<KamNotificationModel> objNotificationList = new List<KamNotificationModel>();
                // The repository returns a wrapper object, and only its NotificationList is used
                // here.
                objNotificationList = objNotificationsRepository.GetKamNotifications().NotificationList;
                ViewBag.NotificationCount = objNotificationList.Count();
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                Dictionary<string, KamTicketModel> objKamTicketDetails = new Dictionary<string, KamTicketModel>();
                // Makes one GetKamTicketDetails call per notification, so the work grows with the
                // list size. Ids that repeat overwrite the same dictionary key: for ids "12", "12"
                // and "40" there are three calls and two keys.
                foreach (KamNotificationModel Item in objNotificationList)
                {
                    // Convert.ToInt32 turns a null id into 0 and throws on non-numeric text, which
                    // ends the action through the catch block. FirstOrDefault stores null when a
                    // ticket has no details, so the view must handle missing values.
                    objKamTicketDetails[Item.KamTicketId] = objTicketAdministrationRepository.GetKamTicketDetails(Convert.ToInt32(Item.KamTicketId)).FirstOrDefault();
                }
                ViewBag.KamTicketDetails = objKamTicketDetails;
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return View(objNotificationList);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Notification_KamNotifications", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// Counts the list inside the wrapper from GetKamNotifications and returns it under the
        /// lowercase key "count".
        /// </summary>
        public ActionResult GetKamNotificationCount()
        {
            objLog.AddLogFile("Notification_GetKamNotificationCount", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objNotificationsRepository = new NotificationsRepository();
                List<KamNotificationModel> objNotificationList = new List<KamNotificationModel>();
                int NotificationKamCount = 0;
                NotificationKamCount = objNotificationsRepository.GetKamNotifications().NotificationList.Count();
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return Json(new { Success = true, count = NotificationKamCount });
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Notification_GetKamNotificationCount", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// Unlike the general and dealer versions, this one identifies the entry by notification
        /// id, not ticket id. Success is true only when the returned Status equals "1".
        /// </summary>
        public ActionResult RemoveSeenNotificationsKam(string notificationId)
        {
            objLog.AddLogFile("Notification_RemoveSeenNotificationsKam", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objNotificationsRepository = new NotificationsRepository();
                KamNotificationOutputModel objNotification = objNotificationsRepository.RemoveSeenNotificationKam(notificationId);
                objLog.AddLogFile("Notification_RemoveSeenNotificationsKam", objNotification, DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                if (objNotification.Status == "1")
                {
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return Json(new { Success = true });
                }
                else
                {
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return Json(new { Success = false });
                }
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Notification_RemoveSeenNotificationsKam", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// Passes kamTicketId to the repository's RemoveKamTicket and reports Success true only
        /// when the result's Status is "1". The notificationId argument is not forwarded.
        /// </summary>
        public ActionResult RemoveKamTicket(int kamTicketId, string notificationId)
        {
            objLog.AddLogFile("Notification_RemoveKamTicket", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objNotificationsRepository = new NotificationsRepository();
                DenyKamTicket objNotification = objNotificationsRepository.RemoveKamTicket(kamTicketId);
                // Logs the repository's result object before its status decides the JSON answer.
                objLog.AddLogFile("Notification_RemoveKamTicket", objNotification, DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                if (objNotification.Status == "1")
                {
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return Json(new { Success = true });
                }
                else
                {
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return Json(new { Success = false });
                }
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Notification_RemoveKamTicket", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }
    }
}
