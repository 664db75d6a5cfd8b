/*
 * HdLmdBusCallCLoserModel carries the usual report filters, status and message, along with
 * object-typed list slots. Only HdLmdBusCallCLoser is given an element type, a class whose members
 * are not shown here.
 */
using System.Collections.Generic;
using System.Web;

namespace NORROFEN.Models.Report
{
    /// <summary>
    /// Unlike several sibling models, this one has no IsDealer, IsVan, GeoAnalysisModelReport or
    /// UtcMinute members.
    /// </summary>
    public class HdLmdBusCallCLoserModel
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
        public object EosList { get; set; }
        public object HdLmdBusContributionList { get; set; }
        public object HdLmdBusclosedList { get; set; }
        public object DealerWiseCallDetailList { get; set; }
        public object ReasonCallClosedBeyond24HrsList { get; set; }
        public object TimeSlotClouserDetailList { get; set; }
        public object EosOpportunityLoss { get; set; }
        public object EosTollFreeCallSource { get; set; }
        /// <summary>
        /// The only typed list on this model. It is null until assigned.
        /// </summary>
        public List<HdLmdBusCallCLoser> HdLmdBusCallCLoser { get; set; }
        public object ReasonWiseCallClosedBeyond24Hrs { get; set; }
        public object PreviousYearEosFeedback { get; set; }
        public object CurrentYearEosFeedback { get; set; }
        public object PreviousYearEosFeedbackRating { get; set; }
        public object CurrentYearEosFeedbackRating { get; set; }
    }
}
