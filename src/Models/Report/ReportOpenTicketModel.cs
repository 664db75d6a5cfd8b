/*
 * Declares plain data holders for ticket and report screens; the only logic is one computed flag
 * on the ticket row. TicketList describes one ticket row, and ReportOpenTicketModel carries the
 * open-ticket filter and paging values along with the row lists. The report envelope classes each
 * repeat the same Object-typed filter and status fields plus a set of report-section slots. Each
 * one types only its own section as a List of its row class and leaves the other slots as Object.
 * DealerWiseCallDetailModel and TollFreeCallAndOpportunityLoss pair two envelopes in one object.
 * State lives only in each instance's properties, and no call order is needed.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.ComponentModel.DataAnnotations;

namespace NORROFEN.Models.Report
{
    /// <summary>
    /// One ticket row, held in ReportOpenTicketModel.TicketList. Almost every column is a string,
    /// including times, counts and coordinates, so any date, numeric or distance calculation must
    /// parse the text first. The single computed member parses the creation time on its own.
    /// </summary>
    public class TicketList
    {
        /// <summary>
        /// This public field backs CreationTime, so writing through either the field or the
        /// property changes what CreationTimeMorethan24Hrs reads. It starts as an empty string, so
        /// a row whose time is never set fails to parse and reports false.
        /// </summary>
        public string _CreationTime = "";
        /// <summary>
        /// DataAnnotations Display names supply the label text that MVC view helpers such as
        /// LabelFor and DisplayNameFor show. Properties without the attribute fall back to their
        /// own property names.
        /// </summary>
        [Display(Name = "Ticket Id")]
        public string ticketid_alias { get; set; }
        [Display(Name = "Ticket Status")]
        public string TicketStatusAlias { get; set; }
        [Display(Name = "Ticket Creation Time")]
        public string CreationTime { get { return _CreationTime; } set { _CreationTime=value; } }
        [Display(Name = "Customer Name")]
        public string CustomerName { get; set; }
        [Display(Name = "Customer Contact No.")]
        public string CustomeContact_no { get; set; }
        public string VehicleRegistrationNo { get; set; }
        public string VehicleTagging { get; set; }
        /// <summary>
        /// Apart from the computed flag, DefaultSlaTime and OdometerReading are the only plain
        /// value types in the row. They read 0 when never set, so a missing value and a real 0 look
        /// the same.
        /// </summary>
        public int DefaultSlaTime { get; set; }
        [Display(Name = "Response(In min)")]
        public Nullable<int> TotalTicketLifeCycleTimeSlab { get; set; }
        public string ServiceEngineerName { get; set; }
        [Display(Name = "Dealer Name")]
        public string DealerDealerName { get; set; }
        [Display(Name = "Dealer Contact No.")]
        public string ServiceEngineerContactNumber { get; set; }
        public string caller_language { get; set; }
        public string DefaultCol2 { get; set; }
        public string feedback_call_status { get; set; }
        /// <summary>
        /// These counts are text, so sorting them as stored compares characters: "10" comes before
        /// "9". Parse them to numbers before ordering or summing.
        /// </summary>
        public string total_count { get; set; }
        public string reopen_count { get; set; }
        public string PreClosureTime { get; set; }
        public string ChassisNo { get; set; }
        public double OdometerReading { get; set; }
        public string VanReachedPunchTime { get; set; }
        public string VanLatitudeAtTripStart { get; set; }
        public string VanLongitudeAtTripStart { get; set; }
        public string VanLatitudeAtVanReached { get; set; }
        public string VanLongitudeAtVanReached { get; set; }
        public string VanLatitudeAtTripEnd { get; set; }
        public string VanLongitudeAtTripEnd { get; set; }
        public string BreakdownLocationLatitude { get; set; }
        public string BreakdownLocationLongitude { get; set; }
        public string vehicle_warranty { get; set; }
        public string vehicle_amc { get; set; }
        public string vehicle_emission_norms { get; set; }
        public string vehicle_sales_date { get; set; }
        public string TicketClosedReason { get; set; }
        public string LastModifiedTime { get; set; }
        public string gps_status { get; set; }
        public string Score { get; set; }
        public string Token { get; set; }
        public string Status { get; set; }
        public string Message { get; set; }
        public string Description { get; set; }
        public string AssignedTo { get; set; }
        public string ReportedVia { get; set; }
        public string TicketStatus { get; set; }
        public string Priority { get; set; }
        public string CutomerScore { get; set; }
        public string CreatedBy { get; set; }
        public string LastModifiedBy { get; set; }
        public string BreakDownLocation { get; set; }
        public string BreackDownLongitude { get; set; }
        public string BreackDownLatitude { get; set; }
        public string AssignedToUserId { get; set; }
        public string AssignedToUserLongitude { get; set; }
        public string AssignedToUserLatitude { get; set; }
        public string IsDeclined { get; set; }
        public string EstimatedTimeForJobComplition { get; set; }
        /// <summary>
        /// This property and the one on the next line are two independent auto-properties. A value
        /// bound to one is never visible through the other, so a reader must use the same name the
        /// writer filled.
        /// </summary>
        public string EstimatedTimeForJobComplitionSubmitTime { get; set; }
        public string EstimatedTimeForJobCompletionSubmitTime { get; set; }
        public string BreakdownLocationLandmark { get; set; }
        public string ActivityTicketsOpenCreatedBy { get; set; }
        public string ActivityTicketsOpenCreationTime { get; set; }
        public string Remarks { get; set; }
        public string TicketActivityStatus { get; set; }
        public string TicketStatusSequenceOrder { get; set; }
        public string TicketStatusStatusName { get; set; }
        public string UserId { get; set; }
        public string AuthEngineId { get; set; }
        public string UserName { get; set; }
        public string Designation { get; set; }
        public string ObjectId { get; set; }
        public string OrganizationId { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Region { get; set; }
        public string Language { get; set; }
        public string TimezoneId { get; set; }
        public string DisplayName { get; set; }
        public string OffsetInMinutes { get; set; }
        public string DisplayId { get; set; }
        public string UserOrganizationName { get; set; }
        public string UserOrganizationAlias { get; set; }
        public string UserOrganizationCity { get; set; }
        public string UserOrganizationState { get; set; }
        public string UserAsorganizationCountry { get; set; }
        public string UserOrganizationDescription { get; set; }
        public string UserOrgPath { get; set; }
        public string UserOrgDepth { get; set; }
        public string UserOrgColor { get; set; }
        public string UserOrganizationRegion { get; set; }
        public string DealerId { get; set; }
        public string DealerOrganizationId { get; set; }
        public string DealerCity { get; set; }
        public string DealerState { get; set; }
        public string DealerDealerDefaultLattitude { get; set; }
        public string DealerDealerDefaultLongitude { get; set; }
        public string VanId { get; set; }
        public string VanAlias { get; set; }
        public string VanVanDefaultLattitude { get; set; }
        public string VanVanDefaultLongitude { get; set; }
        public string VanCity { get; set; }
        public string VanState { get; set; }
        public string VanVanModel { get; set; }
        public string VanRegistrationNumber { get; set; }
        public string VanVanRegisteredAs { get; set; }
        public string DealerVanOrganizationName { get; set; }
        public string DealerVanOrganizationOrganizationAlias { get; set; }
        public string DealerVanOrganizationOrganizationCity { get; set; }
        public string DealerVanOrganizationOrganizationState { get; set; }
        public string DealerVanOrganizationOrganizationCountry { get; set; }
        public string DealerVanOrganizationOrganizationDescription { get; set; }
        public string DealerVanOrganizationOrganizationPath { get; set; }
        public string DealerVanOrganizationOrganizationDepth { get; set; }
        public string DealerVanOrganizationOrganizationColor { get; set; }
        public string DealerVanOrganizationOrganizationRegion { get; set; }
        public string ServiceEngineerId { get; set; }
        public string ServiceEngineerAlias { get; set; }
        public string ServiceEngineerImeiNumber { get; set; }
        public string ServiceEngineerApplicationLicenseKey { get; set; }
        public string ServiceEngineerMobileApplicationBlocked { get; set; }
        public string ServiceEngineerDeviceAlias { get; set; }
        public string ServiceEngineerPinPassword { get; set; }
        public string RouteId { get; set; }
        public string VehicleType { get; set; }
        public string RepairCost { get; set; }
        public string DeviceAlias { get; set; }
        public string Ieminumber { get; set; }
        public string SlaMissedReason { get; set; }
        public string SuggestionComment { get; set; }
        public string JobCompleteResponseTime { get; set; }
        public string DefaultCol3 { get; set; }
        public string EstimatedDistance { get; set; }
        /// <summary>
        /// Nullable double. It stays null when the source gives no age, which keeps it apart from
        /// an age of 0.
        /// </summary>
        public Nullable<Double> Age { get; set; }
        public string CallStatus { get; set; }
        public string Id { get; set; }
        /// <summary>
        /// Read-only and recomputed on every read from _CreationTime, with no caching. A row held
        /// in memory can therefore flip from false to true once the clock passes the 24-hour mark.
        /// </summary>
        public bool CreationTimeMorethan24Hrs
        {
            get
            {
                bool b = false;
                // A null, empty or unreadable time is skipped here, so the flag stays false.
                DateTime d;
                if (DateTime.TryParse(_CreationTime, out d))
                {
                    // The text is read in the server's current culture and compared with
                    // DateTime.Now. The stored time must therefore be local server time in that
                    // culture's format, or the age is off by the time-zone difference.
                    // 1440 is 24 hours × 60 minutes. The comparison uses TotalMinutes, so
                    // fractions of a minute count.
                    if((DateTime.Now-d).TotalMinutes>1440)
                    {
                        // Example: a creation time 25 hours before now gives 1500 minutes, which
                        // is above 1440, so the flag becomes true. One exactly 24 hours old gives
                        // 1440, which is not greater, so the flag stays false.
                        b = true;
                    }
                }
                // A creation time later than now gives a negative age, which never passes the
                // test, so such a row also returns false.
                return b;
            }
        }
    }
    /// <summary>
    /// Open-ticket report envelope. It holds filter, paging and status values as strings next to
    /// the result collections.
    /// </summary>
    public class ReportOpenTicketModel
    {
        public string TicketType { get; set; }
        public string Token { get; set; }
        public string Status { get; set; }
        public string Message { get; set; }
        public string UserId { get; set; }
        /// <summary>
        /// The dates are kept as text and are not checked here. An empty, reversed or unreadable
        /// range passes through unchanged.
        /// </summary>
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        /// <summary>
        /// Limit and OffSet are strings, so callers must parse them before using them as numbers. A
        /// null or non-numeric value is not rejected by this class.
        /// </summary>
        public string Limit { get; set; }
        public string OffSet { get; set; }
        /// <summary>
        /// TicketCount is an int that defaults to 0 and is set separately from TicketList. Nothing
        /// here keeps it equal to the list's Count.
        /// </summary>
        public int TicketCount { get; set; }
        /// <summary>
        /// None of the three lists is initialized, so each stays null until assigned. Code that
        /// loops over them must check for null first.
        /// </summary>
        public List<TicketList> TicketList { get; set; }
        public List<TicketListForScore> TicketScoreList { get; set; }
        public List<ConsolidatedReportModel> ConsolidatedReportModelList { get; set; }
    }

    /// <summary>
    /// One month row held in EosCallCount.EosList. Every column is Object, so numbers, text and
    /// null all fit, and any arithmetic on these values needs a cast or conversion first.
    /// </summary>
    public class EosList
    {
        public Object MonthName { get; set; }
        public Object NoOfCalls { get; set; }
        public Object Top23Reach2Hrs { get; set; }
        public Object NonTop23Reach2Hrs { get; set; }
        public Object ArtTop23 { get; set; }
        public Object ArtNonTop23 { get; set; }
        public Object Top23CallsClosed24Hrs { get; set; }
        public Object NonTop23CallsClosed24Hrs { get; set; }
    }

    /// <summary>
    /// Report envelope: eleven Object fields, from UserId through Message, followed by section
    /// slots. Here only EosList is a typed List. The other two section slots are plain Object.
    /// </summary>
    public class EosCallCount
    {
        /// <summary>
        /// Filter values are Object, so strings, numbers or null all fit. Consumers must convert
        /// them before comparing dates or using Limit and Offset as numbers.
        /// </summary>
        public Object UserId { get; set; }
        public Object FromDate { get; set; }
        public Object ToDate { get; set; }
        public Object State { get; set; }
        public Object City { get; set; }
        public Object DealerId { get; set; }
        public Object Limit { get; set; }
        public Object Offset { get; set; }
        public Object Token { get; set; }
        public Object Status { get; set; }
        public Object Message { get; set; }
        public List<EosList> EosList { get; set; }
        /// <summary>
        /// This Object property has the same name as the row class below but is not typed as that
        /// list. Reading it as rows needs a cast.
        /// </summary>
        public Object HdLmdBusContributionList { get; set; }
        public Object HdLmdBusclosedList { get; set; }
    }

    /// <summary>
    /// One month row held in HdLmdBusContribution.HdLmdBusContributionList: call counts per product
    /// group with matching percentage columns.
    /// </summary>
    public class HdLmdBusContributionList
    {
        public Object MonthName { get; set; }
        public Object TotalCalls { get; set; }
        public Object HDCalls { get; set; }
        public Object BusCalls { get; set; }
        public Object LMDCalls { get; set; }
        /// <summary>
        /// Percentages are stored values, not computed from the counts above. Nothing here keeps
        /// HdPer equal to HDCalls divided by TotalCalls.
        /// </summary>
        public Object HdPer { get; set; }
        public Object BusPer { get; set; }
        public Object LmdPer { get; set; }
        /// <summary>
        /// Properties ending in an underscore are separate from the names without it. Filling HdPer
        /// does not fill HdPer_, so both must be set if a view reads both.
        /// </summary>
        public Object HdPer_ { get; set; }
        public Object BusPer_ { get; set; }
        public Object LmdPer_ { get; set; }
    }
    /// <summary>
    /// One month row of closures per product group: a within-24-hours count, a beyond count, a
    /// total and percentages. Each total is stored, not summed here.
    /// </summary>
    public class HdLmdBusclosedList
    {
        public Object MonthName { get; set; }
        public Object HdWithIn24Hrs { get; set; }
        public Object HdBeyond24Hrs { get; set; }
        public Object HdTotal { get; set; }
        public Object BusWithIn24Hrs { get; set; }
        public Object BusBeyond24Hrs { get; set; }
        public Object BusTotal { get; set; }
        public Object LmdWithIn24Hrs { get; set; }
        public Object LmdBeyond24Hrs { get; set; }
        public Object LmdTotal { get; set; }
        public Object HdWithIn24HrsPer { get; set; }
        public Object BusWithIn24HrsPer { get; set; }
        public Object LmdWithIn24HrsPer { get; set; }
        public Object HdWithIn24HrsPer_ { get; set; }
        public Object BusWithIn24HrsPer_ { get; set; }
        public Object LmdWithIn24HrsPer_ { get; set; }
    }
    /// <summary>
    /// Report envelope whose typed slots are the two month-row lists above. EosList and
    /// DealerWiseCallDetailList stay Object.
    /// </summary>
    public class HdLmdBusContribution
    {
        public Object UserId { get; set; }
        public Object FromDate { get; set; }
        public Object ToDate { get; set; }
        public Object State { get; set; }
        public Object City { get; set; }
        public Object DealerId { get; set; }
        public Object Limit { get; set; }
        public Object Offset { get; set; }
        public Object Token { get; set; }
        public Object Status { get; set; }
        public Object Message { get; set; }
        public Object EosList { get; set; }
        public List<HdLmdBusContributionList> HdLmdBusContributionList { get; set; }
        public List<HdLmdBusclosedList> HdLmdBusclosedList { get; set; }
        public Object DealerWiseCallDetailList { get; set; }
    }

    /// <summary>
    /// One dealer row in four groups of four columns: call counts, within-24-hours counts,
    /// percentages, and underscore-suffixed percentages. Each group ends with a Total column that
    /// is stored, not derived.
    /// </summary>
    public class DealerWiseCallDetailList
    {
        public Object DealerName { get; set; }
        public Object HdCall { get; set; }
        public Object BusCall { get; set; }
        public Object LmdCall { get; set; }
        public Object TotalCall { get; set; }

        public Object HdCallWithIn24Hrs { get; set; }
        public Object BusCallWithIn24Hrs { get; set; }
        public Object LmdCallWithIn24Hrs { get; set; }
        public Object TotalCallWithIn24Hrs { get; set; }

        public Object HdCallWithIn24HrsPer { get; set; }
        public Object BusCallWithIn24HrsPer { get; set; }
        public Object LmdCallWithIn24HrsPer { get; set; }
        public Object TotalCallWithIn24HrsPer { get; set; }

        public Object HdCallWithIn24HrsPer_ { get; set; }
        public Object BusCallWithIn24HrsPer_ { get; set; }
        public Object LmdCallWithIn24HrsPer_ { get; set; }
        public Object TotalCallWithIn24HrsPer_ { get; set; }
    }

    /// <summary>
    /// Report envelope whose typed slot is DealerWiseCallDetailList. Every other section slot,
    /// including TimeSlotClouserDetailList, is Object.
    /// </summary>
    public class DealerWiseCallDetail
    {
        public Object UserId { get; set; }
        public Object FromDate { get; set; }
        public Object ToDate { get; set; }
        public Object State { get; set; }
        public Object City { get; set; }
        public Object DealerId { get; set; }
        public Object Limit { get; set; }
        public Object Offset { get; set; }
        public Object Token { get; set; }
        public Object Status { get; set; }
        public Object Message { get; set; }
        public Object EosList { get; set; }
        public Object HdLmdBusContributionList { get; set; }
        public Object HdLmdBusclosedList { get; set; }
        public List<DealerWiseCallDetailList> DealerWiseCallDetailList { get; set; }
        public Object TimeSlotClouserDetailList { get; set; }
    }
    /// <summary>
    /// One dealer row of counts by reason. Total is a stored value, so nothing here keeps it equal
    /// to the sum of the reason columns.
    /// </summary>
    public class DealerWiseReasonCallClosedBeyond24HrsList
    {
        public Object DealerName { get; set; }
        public Object Major { get; set; }
        public Object FIP { get; set; }
        public Object MajorDiffrentialProblem { get; set; }
        public Object Other { get; set; }
        public Object MajorEngineProblem { get; set; }
        public Object PaymentApproaval { get; set; }
        public Object TechnicianNotAvailable { get; set; }
        public Object GearBoxProblem { get; set; }
        public Object SparePartsNotAvailable { get; set; }
        public Object Total { get; set; }
    }

    public class DealerWiseReasonCallClosedBeyond24Hrs
    {
        public Object UserId { get; set; }
        public Object FromDate { get; set; }
        public Object ToDate { get; set; }
        public Object State { get; set; }
        public Object City { get; set; }
        public Object DealerId { get; set; }
        public Object Limit { get; set; }
        public Object Offset { get; set; }
        public Object Token { get; set; }
        public Object Status { get; set; }
        public Object Message { get; set; }
        public Object EosList { get; set; }
        public Object HdLmdBusContributionList { get; set; }
        public Object HdLmdBusclosedList { get; set; }
        public Object DealerWiseCallDetailList { get; set; }
        /// <summary>
        /// The typed list here is named ReasonCallClosedBeyond24HrsList, not after its row class.
        /// It is this envelope's only List-typed member.
        /// </summary>
        public List<DealerWiseReasonCallClosedBeyond24HrsList> ReasonCallClosedBeyond24HrsList { get; set; }
        public Object TimeSlotClouserDetailList { get; set; }
        public Object EosOpportunityLoss { get; set; }
        public Object EosTollFreeCallSource { get; set; }
        public Object HdLmdBusCallCLoser { get; set; }
        public Object ReasonWiseCallClosedBeyond24Hrs { get; set; }
        public Object PreviousYearEosFeedback { get; set; }
        public Object CurrentYearEosFeedback { get; set; }
        public Object PreviousYearEosFeedbackRating { get; set; }
        public Object CurrentYearEosFeedbackRating { get; set; }
    }
    /// <summary>
    /// Holds both dealer envelopes side by side. Neither is created here, so each is null until
    /// assigned.
    /// </summary>
    public class DealerWiseCallDetailModel
    {
        public DealerWiseCallDetail DealerWiseCallDetail { get; set; }
        public DealerWiseReasonCallClosedBeyond24Hrs DealerWiseReasonCallClosedBeyond24Hrs { get; set; }
    }

    /// <summary>
    /// One time-slot row. Each duration bucket is a count followed by its Per companion, and
    /// GrandTotal is stored rather than derived from the buckets.
    /// </summary>
    public class TimeSlotClouserDetailList
    {
        public Object TimeSlot { get; set; }
        public Object Less24Hrs { get; set; }
        public Object Less24HrsPer { get; set; }
        public Object Calls24HrsTo48Hrs { get; set; }
        public Object Calls24HrsTo48HrsPer { get; set; }
        public Object Calls48HrsTo72Hrs { get; set; }
        public Object Calls48HrsTo72HrsPer { get; set; }
        public Object Calls72HrsTo96Hrs { get; set; }
        public Object Calls72HrsTo96HrsPer { get; set; }
        public Object Greater96Hrs { get; set; }
        public Object Greater96HrsPer { get; set; }
        public Object GrandTotal { get; set; }
    }

    /// <summary>
    /// Report envelope that stops at TimeSlotClouserDetailList, its one typed slot. It has no
    /// opportunity-loss, toll-free or feedback slots.
    /// </summary>
    public class TimeslotClosure
    {
        public Object UserId { get; set; }
        public Object FromDate { get; set; }
        public Object ToDate { get; set; }
        public Object State { get; set; }
        public Object City { get; set; }
        public Object DealerId { get; set; }
        public Object Limit { get; set; }
        public Object Offset { get; set; }
        public Object Token { get; set; }
        public Object Status { get; set; }
        public Object Message { get; set; }
        public Object EosList { get; set; }
        public Object HdLmdBusContributionList { get; set; }
        public Object HdLmdBusclosedList { get; set; }
        public Object DealerWiseCallDetailList { get; set; }
        public List<TimeSlotClouserDetailList> TimeSlotClouserDetailList { get; set; }
    }
    /// <summary>
    /// The single row type behind all five lists in OpportunityLoss. A given instance may fill only
    /// some columns and leave the rest null.
    /// </summary>
    public class EosOpportunityLoss
    {
        public Object Region { get; set; }
        public Object LocalTechCome { get; set; }
        public Object DealerTakingTooMuchTime { get; set; }
        public Object Other { get; set; }
        public Object EosChargesHigh { get; set; }
        public Object GrandTotal { get; set; }
        /// <summary>
        /// Six fixed month columns run from June to Nov, while month_name holds a month as a value.
        /// Nothing here links the two forms.
        /// </summary>
        public Object June { get; set; }
        public Object July { get; set; }
        public Object Aug { get; set; }
        public Object Sep { get; set; }
        public Object Oct { get; set; }
        public Object Nov { get; set; }
        public Object StateId { get; set; }
        public Object month_name { get; set; }
        /// <summary>
        /// DealerName is the only string-typed property in this row. Every other column is Object.
        /// </summary>
        public string DealerName { get; set; }
    }

    /// <summary>
    /// Report envelope with EosOpportunityLoss as its typed section slot, plus four more lists of
    /// the same row type. Those four start empty, while EosOpportunityLoss itself starts null.
    /// </summary>
    public class OpportunityLoss
    {
        public Object UserId { get; set; }
        public Object FromDate { get; set; }
        public Object ToDate { get; set; }
        public Object State { get; set; }
        public Object City { get; set; }
        public Object DealerId { get; set; }
        public Object Limit { get; set; }
        public Object Offset { get; set; }
        public Object Token { get; set; }
        public Object Status { get; set; }
        public Object Message { get; set; }
        public Object EosList { get; set; }
        public Object HdLmdBusContributionList { get; set; }
        public Object HdLmdBusclosedList { get; set; }
        public Object DealerWiseCallDetailList { get; set; }
        public Object ReasonCallClosedBeyond24HrsList { get; set; }
        public Object TimeSlotClouserDetailList { get; set; }
        public List<EosOpportunityLoss> EosOpportunityLoss { get; set; }

        /// <summary>
        /// Each backing field is public and initialized, so a fresh object returns an empty list
        /// rather than null. Adding through the field or through the property changes the same
        /// list. Assigning null through the setter makes the property return null again.
        /// </summary>
        public List<EosOpportunityLoss> _StateSLAMissed = new List<EosOpportunityLoss>();
        public List<EosOpportunityLoss> StateSLAMissed { get { return _StateSLAMissed; } set { _StateSLAMissed = value; } }
        public List<EosOpportunityLoss> _StateSLAMet = new List<EosOpportunityLoss>();
        public List<EosOpportunityLoss> StateSLAMet { get { return _StateSLAMet; } set { _StateSLAMet = value; } }
        public List<EosOpportunityLoss> _DealerSLAMissed = new List<EosOpportunityLoss>();
        public List<EosOpportunityLoss> DealerSLAMissed { get { return _DealerSLAMissed; } set { _DealerSLAMissed = value; } }
        public List<EosOpportunityLoss> _DealerSLAMet = new List<EosOpportunityLoss>();
        public List<EosOpportunityLoss> DealerSLAMet { get { return _DealerSLAMet; } set { _DealerSLAMet = value; } }
        public Object EosTollFreeCallSource { get; set; }
        public Object HdLmdBusCallCLoser { get; set; }
        public Object ReasonWiseCallClosedBeyond24Hrs { get; set; }
        public Object PreviousYearEosFeedback { get; set; }
        public Object CurrentYearEosFeedback { get; set; }
        public Object PreviousYearEosFeedbackRating { get; set; }
        public Object CurrentYearEosFeedbackRating { get; set; }
    }
    /// <summary>
    /// One month row of call counts by source. GrandTotal is stored, not summed from the source
    /// columns here.
    /// </summary>
    public class EosTollFreeCallSource
    {
        public Object MonthName { get; set; }
        public Object VehicleSticker { get; set; }
        public Object Dealer { get; set; }
        public Object ServiceBook { get; set; }
        public Object AlreadyAware { get; set; }
        public Object Owner { get; set; }
        public Object Other { get; set; }
        public Object SMS { get; set; }
        public Object CoDriver { get; set; }
        public Object Maanger { get; set; }
        public Object Internet { get; set; }
        public Object GrandTotal { get; set; }
    }
    /// <summary>
    /// Report envelope whose typed slot is EosTollFreeCallSource. The opportunity-loss, closure and
    /// feedback slots are all Object.
    /// </summary>
    public class TollFreeCall
    {
        public Object UserId { get; set; }
        public Object FromDate { get; set; }
        public Object ToDate { get; set; }
        public Object State { get; set; }
        public Object City { get; set; }
        public Object DealerId { get; set; }
        public Object Limit { get; set; }
        public Object Offset { get; set; }
        public Object Token { get; set; }
        public Object Status { get; set; }
        public Object Message { get; set; }
        public Object EosList { get; set; }
        public Object HdLmdBusContributionList { get; set; }
        public Object HdLmdBusclosedList { get; set; }
        public Object DealerWiseCallDetailList { get; set; }
        public Object ReasonCallClosedBeyond24HrsList { get; set; }
        public Object TimeSlotClouserDetailList { get; set; }
        public Object EosOpportunityLoss { get; set; }
        public List<EosTollFreeCallSource> EosTollFreeCallSource { get; set; }
        public Object HdLmdBusCallCLoser { get; set; }
        public Object ReasonWiseCallClosedBeyond24Hrs { get; set; }
        public Object PreviousYearEosFeedback { get; set; }
        public Object CurrentYearEosFeedback { get; set; }
        public Object PreviousYearEosFeedbackRating { get; set; }
        public Object CurrentYearEosFeedbackRating { get; set; }
    }
    /// <summary>
    /// Combines the opportunity-loss and toll-free envelopes with RequireVan and RequireVanText.
    /// Neither envelope is created here.
    /// </summary>
    public class TollFreeCallAndOpportunityLoss
    {
        public OpportunityLoss OpportunityLoss{ get; set; }
        public TollFreeCall TollFreeCall { get; set; }
        /// <summary>
        /// RequireVan is an int that reads 0 when never set. RequireVanText is a separate string
        /// that stays null, and nothing keeps the two in step.
        /// </summary>
        public int RequireVan { get; set; }
        public string RequireVanText { get; set; }
    }
    /// <summary>
    /// Previous- and current-year feedback rows have the same columns but are distinct types. A
    /// list of one cannot be assigned to a property typed for the other.
    /// </summary>
    public class PreviousYearEosFeedback
    {
        public Object MonthName { get; set; }
        public Object Category { get; set; }
        public Object EasyGettingCall { get; set; }
        public Object ResponseOfCall { get; set; }
        public Object TimelyUpdation { get; set; }
        public Object RepairTime { get; set; }
        public Object EosCharges { get; set; }
        public Object OverAllExperience { get; set; }
    }
    public class CurrentYearEosFeedback
    {
        public Object MonthName { get; set; }
        public Object Category { get; set; }
        public Object EasyGettingCall { get; set; }
        public Object ResponseOfCall { get; set; }
        public Object TimelyUpdation { get; set; }
        public Object RepairTime { get; set; }
        public Object EosCharges { get; set; }
        public Object OverAllExperience { get; set; }
    }
    /// <summary>
    /// Eos here is Object, so a missing rating can stay null.
    /// </summary>
    public class PreviousYearEosFeedbackRating
    {
        public Object MonthName { get; set; }
        public Object Eos { get; set; }
    }
    public class CurrentYearEosFeedbackRating
    {
        public Object MonthName { get; set; }
        /// <summary>
        /// Eos is a double here, so an unset rating reads as 0 and can never be null. A month with
        /// no rating looks the same as a real rating of 0.
        /// </summary>
        public double Eos { get; set; }
    }
    /// <summary>
    /// Report envelope whose typed slots are the four feedback lists, one per year and kind. All
    /// four start null, and every other section slot is Object.
    /// </summary>
    public class CallFeedbackRating
    {
        public Object UserId { get; set; }
        public Object FromDate { get; set; }
        public Object ToDate { get; set; }
        public Object State { get; set; }
        public Object City { get; set; }
        public Object DealerId { get; set; }
        public Object Limit { get; set; }
        public Object Offset { get; set; }
        public Object Token { get; set; }
        public Object Status { get; set; }
        public Object Message { get; set; }
        public Object EosList { get; set; }
        public Object HdLmdBusContributionList { get; set; }
        public Object HdLmdBusclosedList { get; set; }
        public Object DealerWiseCallDetailList { get; set; }
        public Object ReasonCallClosedBeyond24HrsList { get; set; }
        public Object TimeSlotClouserDetailList { get; set; }
        public Object EosOpportunityLoss { get; set; }
        public Object EosTollFreeCallSource { get; set; }
        public Object HdLmdBusCallCLoser { get; set; }
        public Object ReasonWiseCallClosedBeyond24Hrs { get; set; }
        public List<PreviousYearEosFeedback> PreviousYearEosFeedback { get; set; }
        public List<CurrentYearEosFeedback> CurrentYearEosFeedback { get; set; }
        public List<PreviousYearEosFeedbackRating> PreviousYearEosFeedbackRating { get; set; }
        public List<CurrentYearEosFeedbackRating> CurrentYearEosFeedbackRating { get; set; }
    }

    /// <summary>
    /// One row per product with total, within-24-hours and beyond-24-hours call counts and their
    /// percentages. All are stored values, not computed from one another.
    /// </summary>
    public class HdLmdBusCallCLoser
    {
        public Object Product { get; set; }
        public Object TotalCallCount { get; set; }
        public Object CallCountLess24Hrs { get; set; }
        public Object CallCountBeyond24Hrs { get; set; }
        public Object CallPercentageLess24Hrs { get; set; }
        public Object CallPercentageBeyond24Hrs { get; set; }
        /// <summary>
        /// The underscore-suffixed percentages are independent of the two above. Setting one pair
        /// does not fill the other.
        /// </summary>
        public Object CallPercentageLess24Hrs_ { get; set; }
        public Object CallPercentageBeyond24Hrs_ { get; set; }
    }
}
