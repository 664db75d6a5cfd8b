/*
 * One entry of the list that NotificationsRepository.GetAllNotifications deserializes from the
 * ticket status endpoint.
 */
using System.Web;

namespace NORROFEN.Models.Notifications
{
    public class NotificationDisplayModel
    {
        public string Id { get; set; }
        public string KeyName { get; set; }
        public int KeyValue { get; set; }
        public int TicketStatus { get; set; }
        public object Token { get; set; }
        public object Message { get; set; }
    }
}
