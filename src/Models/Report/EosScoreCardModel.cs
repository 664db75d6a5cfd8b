/*
 * Holds one score-card row for a ticket, joining ticket, dealer, van, organization and
 * service-engineer details with a score. It also keeps a series of dated scores in the
 * dealerScoreCard list. Every scalar field, including CreationTime, Score and RecordDate, is a
 * string, so no parsing or date formatting happens in this type.
 */
using System.Collections.Generic;

namespace NORROFEN.Models.Report
{
    public class EosScoreCardModel
    {
        public string DealerId { get; set; }
        public string TicketId { get; set; }
        public string TicketAlias { get; set; }
        public string Description { get; set; }
        public string AssignedTo { get; set; }
        public string CreationTime { get; set; }
        public string BreakdownLocation { get; set; }
        public string AssignedToUserId { get; set; }
        public string RegistrationNumber { get; set; }
        public string BreakdownLocationLandmark { get; set; }
        public string CustomerContactNumber { get; set; }
        public string OrganizationId { get; set; }
        public string DealerName { get; set; }
        public string DealerCity { get; set; }
        public string DealerState { get; set; }
        public string DealerContactNumber { get; set; }
        public string Score { get; set; }
        public string RecordDate { get; set; }

        public string VanId { get; set; }
        public string VanAlias { get; set; }
        public string VanCity { get; set; }
        public string VanState { get; set; }
        public string VanModel { get; set; }
        public string VanRegisteredAs { get; set; }
        public string OrganizationName { get; set; }

        public string ServiceEngineerName { get; set; }
        public string ServiceEngineerAlias { get; set; }
        public string ServiceEngineerContactNumber { get; set; }

        /// <summary>
        /// Each entry is a dealerScoreCard whose RecordDate and Score are typed object, so readers
        /// must check the runtime type before use. The list has no initializer and stays null until
        /// assigned.
        /// </summary>
        public List<dealerScoreCard> dealerScoreCard { get; set; }
    }
    
}
