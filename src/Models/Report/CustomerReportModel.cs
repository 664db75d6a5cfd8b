/*
 * Request and response shapes for a customer report. CustomerReportModel mixes filter inputs
 * (user, date range, state, city, dealer, paging, token) with status, message and many report-list
 * slots. Nearly every member is typed object, so it takes whatever value is assigned, and readers
 * must convert it themselves. Only CustomerReportsList is strongly typed, holding one
 * CustomerReportsList per row with string columns and three object-typed time values.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace NORROFEN.Models.Report
{
    /// <summary>
    /// Shares most of its member names with the other report models in this namespace. Only
    /// CustomerReportsList is given a concrete element type here.
    /// </summary>
    public class CustomerReportModel
    {
        /// <summary>
        /// As an object, any value can be stored, including numbers, strings or null. Nothing here
        /// converts or range-checks Limit, Offset, FromDate, ToDate or the other filter values.
        /// </summary>
        public object UserId { get; set; }
        public object FromDate { get; set; }
        public object ToDate { get; set; }
        public object State { get; set; }
        public object City { get; set; }
        public object DealerId { get; set; }
        public object Limit { get; set; }
        public object Offset { get; set; }
        public object Token { get; set; }
        public object Status { get; set; }
        public object Message { get; set; }
        public object IsDealer { get; set; }
        public object IsVan { get; set; }
        public object IsOpenTicket { get; set; }
        public object IsClosedTickets { get; set; }
        public object EosList { get; set; }
        public object HdLmdBusContributionList { get; set; }
        public object HdLmdBusclosedList { get; set; }
        public object DealerWiseCallDetailList { get; set; }
        public object ReasonCallClosedBeyond24HrsList { get; set; }
        public object TimeSlotClouserDetailList { get; set; }
        public object EosOpportunityLoss { get; set; }
        public object EosTollFreeCallSource { get; set; }
        public object HdLmdBusCallCLoser { get; set; }
        public object ReasonWiseCallClosedBeyond24Hrs { get; set; }
        public object PreviousYearEosFeedback { get; set; }
        public object CurrentYearEosFeedback { get; set; }
        public object PreviousYearEosFeedbackRating { get; set; }
        public object CurrentYearEosFeedbackRating { get; set; }
        public object GeoAnalysisModelReport { get; set; }
        public object DeclinedReportsDealerWise { get; set; }
        public object PromiseReportsList { get; set; }
        /// <summary>
        /// The single typed result list. It stays null until it is assigned, so a reader must check
        /// for null before enumerating it.
        /// </summary>
        public List<CustomerReportsList> CustomerReportsList { get; set; }
        public object UtcMinute { get; set; }
        public object CustomerId { get; set; }
        public object Condition { get; set; }
    }

    /// <summary>
    /// One customer-report row. Text columns are strings, but the three SLA and lifecycle time
    /// values are objects.
    /// </summary>
    public class CustomerReportsList
    {
        public string TicketIdAlias { get; set; }
        public string CreationDate { get; set; }
        public string BreakdownLocation { get; set; }
        public string State { get; set; }
        public string City { get; set; }
        public string CustomerName { get; set; }
        public string CustomerContact { get; set; }
        public string DriverName { get; set; }
        public string VehicleModelTag { get; set; }
        public string ModelNo { get; set; }
        public string VehicleRegNo { get; set; }
        /// <summary>
        /// DefaultSlaTime, ResponseSlaTime and TicketLifeCycleTime are typed object. Their numeric
        /// or text form depends entirely on what was assigned to them.
        /// </summary>
        public object DefaultSlaTime { get; set; }
        public object ResponseSlaTime { get; set; }
        public object TicketLifeCycleTime { get; set; }
        public string Description { get; set; }
        public string ServiceEngg { get; set; }
        public string DealerName { get; set; }
        public string DealerContact { get; set; }
        public string Organization { get; set; }
    }
}
