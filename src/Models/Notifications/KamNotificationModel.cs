/*
 * Defines the request and response shapes for KAM notifications and tickets.
 * KamNotificationOutputModel wraps a status, a message and a list of KamNotificationModel entries,
 * and is what the repository returns both when listing and when removing a KAM notification.
 */
using System.Collections.Generic;
using System.Web;

namespace NORROFEN.Models.Notifications
{
    public class KamNotificationModel
    {
        public string KamTicketId { get; set; }
        public string NotificationId { get; set; }
        public string KamName { get; set; }
        public string VehicleRegNo { get; set; }
        public string NotificationTime { get; set; }
        public string MobileNo1 { get; set; }
    }
    /// <summary>
    /// Token, offset minutes and notification id bundled as one input object.
    /// </summary>
    public class KamNotificationInputModel
    {
        public string Token { get; set; }
        public int UtcMinute { get; set; }
        public string NotificationId { get; set; }
    }
    public class KamNotificationOutputModel
    {
        public string Message { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// Null when the response body carries no list.
        /// </summary>
        public List<KamNotificationModel> NotificationList { get; set; }
    }
    /// <summary>
    /// Returned by NotificationsRepository.RemoveKamTicket; most of its members are object-typed,
    /// so they hold whatever the response supplies.
    /// </summary>
    public class DenyKamTicket
    {
        public object TicketType { get; set; }
        public int KamTicketId { get; set; }
        public object Token { get; set; }
        public string Status { get; set; }
        public string Message { get; set; }
        public object UserId { get; set; }
        public object KamUserId { get; set; }
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public object Limit { get; set; }
        public object OffSet { get; set; }
        public object TicketList { get; set; }
        public object ConsolidatedReportModelList { get; set; }
        public object TicketCount { get; set; }
        public object Condition { get; set; }
        public object UtcMinute { get; set; }
        public object VehicleType { get; set; }
        public object Organization { get; set; }
    }
}
