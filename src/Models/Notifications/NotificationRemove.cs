/*
 * Response to marking a notification seen, as returned by both RemoveSeenNotification methods.
 */
using System.Web;

namespace NORROFEN.Models.Notifications
{
    public class NotificationRemove
    {
        public object TicketStatus { get; set; }
        public object TicketId { get; set; }
        public object Token { get; set; }
        public string Status { get; set; }
        public object Message { get; set; }
    }
}
