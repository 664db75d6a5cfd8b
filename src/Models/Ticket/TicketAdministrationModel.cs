/*
 * Carries one ticket row as four plain string fields: serial number, ticket id, status and SLA.
 */
namespace NORROFEN.Models.Ticket
{
    public class TicketAdministrationModel
    {
        public string s_no { get; set; }

        public string ticket_id { get; set; }

        public string ticket_status { get; set; }

        public string sla { get; set; }
    }
}
