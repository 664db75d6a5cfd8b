/*
 * One ticket notification as returned by NotificationsRepository.GetNotificationsData, carrying
 * the ticket, dealer, van and engineer details together with the offset minutes and user id sent
 * with the request.
 */
using System.Web;

namespace NORROFEN.Models.Notifications
{
    public class NotificationsModel
    {
        public string TicketId { get; set; }
        public int TicketStatus { get; set; }
        /// <summary>
        /// Property name spelled TickeStatusAlias; JSON members bind to it only under that name.
        /// </summary>
        public string TickeStatusAlias { get; set; }
        public string NotificationTime { get; set; }
        public string DealerDealerName { get; set; }
        public string VanId { get; set; }
        public string VanRegistrationNumber { get; set; }
        public string ServiceEngineerName { get; set; }
        public string CreationTime { get; set; }
        public string CreatedBy { get; set; }
        public int UtcMinute { get; set; }
        public object Token { get; set; }
        public object Message { get; set; }
        public object UserId { get; set; }
        public int NotificationId { get; set; }
        public string TicketIdAlias { get; set; }
    }
}
