/*
 * Shapes for the _lanbetia_promise report. PromiseReportsList is one row with all columns typed
 * object, covering ticket, vehicle, dealer, organization, engineer, van, closed time and declined
 * reason. LanbetiaPromiseModel carries the shared filter, paging, token, status and message
 * members, along with object-typed list slots and a typed PromiseReportsList list holding those
 * rows.
 */
using System.Collections.Generic;
using System.Web;

namespace NORROFEN.Models.Report
{
    /// <summary>
    /// Despite the List in its name, this class is a single row. The collection is the
    /// PromiseReportsList property on LanbetiaPromiseModel.
    /// </summary>
    public class PromiseReportsList
    {
        public object CreationDate { get; set; }
        public object TicketIdAlias { get; set; }
        public object VehicleRegNo { get; set; }
        public object VehicleModelTag { get; set; }
        public object Description { get; set; }
        public object DealerName { get; set; }
        public object Organization { get; set; }
        public object ServiceEngg { get; set; }
        public object VanRegNo { get; set; }
        public object ClosedTime { get; set; }
        public object DeclinedReason { get; set; }
    }

    /// <summary>
    /// Its members repeat those of DeclinedCalls, with PromiseReportsList added as a typed list and
    /// DeclinedReportsDealerWise left as an object.
    /// </summary>
    public class LanbetiaPromiseModel
    {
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
        /// <summary>
        /// The property and its element class share the name PromiseReportsList. Inside this model
        /// the bare name refers to the property.
        /// </summary>
        public List<PromiseReportsList> PromiseReportsList { get; set; }
        public object UtcMinute { get; set; }
    }
}
