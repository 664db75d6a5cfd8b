/*
 * Request and result model for ticket listings and the consolidated report. It carries filters
 * (ticket type and alias, user and KAM IDs, date range, vehicle type, organization, condition, UTC
 * minute offset), paging, token, status and message. Results come back in typed lists: open
 * tickets, dummy tickets, ConsolidatedReportModel rows and closed tickets, plus a nullable total
 * count.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace NORROFEN.Models.Report
{   
    public class TicketRequestModel
    {
        public string TicketType { get; set; }
        public int KamTicketId { get; set; }
        public string Token { get; set; }
        public string Status { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// Nullable, so an omitted user, limit, offset or UTC minute stays null instead of becoming
        /// 0.
        /// </summary>
        public Nullable<int> UserId { get; set; }
        public string KamUserId { get; set; }
        /// <summary>
        /// FromDate and ToDate are non-nullable DateTime, so when unset they hold DateTime.MinValue
        /// rather than null.
        /// </summary>
        public DateTime  FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public Nullable<int> Limit { get; set; }
        public Nullable<int> OffSet { get; set; }
        public List<TicketOpenModel> TicketList { get; set; }
        public List<DummyOpenTicketDetail> DummyTicketList { get; set; }
        public List<ConsolidatedReportModel> ConsolidatedReportModelList { get; set; }
        /// <summary>
        /// A nullable long, so a missing count stays null while a count of zero is still a value.
        /// </summary>
        public Nullable<long> TicketCount { get; set; }
        public string Condition { get; set; }
        public Nullable <int> UtcMinute { get; set; }
        public string VehicleType { get; set; }
        public string Organization { get; set; }
        public List<EosScoreCardModel> ClosedTicketList { get; set; }
        public string TicketAlias { get; set; }
    }
}
