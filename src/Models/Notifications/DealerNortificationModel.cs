/*
 * Holds one dealer notification as deserialized from the REST API by
 * NotificationsRepository.GetDealerNotifications; the object-typed members take whatever value
 * type the response carries.
 */
using System.Web;

namespace NORROFEN.Models.Notifications
{
    public class DealerNortificationModel
    {
        /// <summary>
        /// Typed as object, so a JSON number or string both deserialize without a type mismatch.
        /// </summary>
        public object UserId { get; set; }
        public string TicketId { get; set; }
        public int TicketStatus { get; set; }
        public string TicketStatusAlias { get; set; }
        public string NotificationTime { get; set; }
        public int UtcMinute { get; set; }
        public string DealerDealerName { get; set; }
        public string VanId { get; set; }
        public string VanRegistrationNumber { get; set; }
        public string ServiceEngineerName { get; set; }
        public string CreatedBy { get; set; }
        public object Token { get; set; }
        public object Status { get; set; }
        public object Message { get; set; }
        public string AssignedTo { get; set; }
        public string CreationTime { get; set; }
        public int NotificationId { get; set; }
        public string TicketIdAlias { get; set; }
    }
}
