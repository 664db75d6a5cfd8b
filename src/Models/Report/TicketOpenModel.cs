/*
 * Defines two flat ticket records. TicketOpenModel has nearly the same columns as
 * TicketClosedModel, plus Display captions on a few of them. DummyOpenTicketDetail is a separately
 * named set of ticket columns with its own spellings and extra location, warranty and duration
 * fields. Both types use only auto-properties, so each value is stored and returned unchanged, and
 * nullable numbers and flags keep a missing value as null. Names differ between the two classes,
 * such as CustomeContact_no versus CustomerContactNo, so moving data from one to the other needs
 * explicit per-property mapping rather than a name-based copy.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace NORROFEN.Models.Report
{
    public class TicketOpenModel
    {

        /// <summary>
        /// Display(Name) gives the caption that DataAnnotations-aware code shows for
        /// ticketid_alias. CustomerName just below has no caption attribute.
        /// </summary>
        [Display(Name = "Ticket Id")]
        public string ticketid_alias { get; set; }
        public string CustomerName { get; set; }

        [Display(Name = "Customer Contact No.")]
        public string CustomeContact_no { get; set; }
        public string VehicleRegistrationNo { get; set; }
        public string VehicleTagging { get; set; }
        /// <summary>
        /// Nullable here, unlike the plain int DefaultSlaTime in TicketListForScore, so a missing
        /// SLA time stays null.
        /// </summary>
        public Nullable<int> DefaultSlaTime { get; set; }

        /// <summary>
        /// The caption states the unit as minutes; the property itself holds only a nullable int.
        /// </summary>
        [Display(Name = "Response(In min)")]
        public Nullable<int> TotalTicketLifeCycleTimeSlab { get; set; }
        public string ServiceEngineerName { get; set; }

        [Display(Name = "Dealer Name")]
        public string DealerDealerName { get; set; }

        /// <summary>
        /// Captioned as a dealer contact, though the property is ServiceEngineerContactNumber;
        /// renaming either side changes what that heading shows.
        /// </summary>
        [Display(Name = "Dealer Contact No.")]
        public string ServiceEngineerContactNumber { get; set; }
        public string caller_language { get; set; }

        /// <summary>
        /// Token, KamId, Status and Message sit beside the ticket columns rather than in a wrapper
        /// object.
        /// </summary>
        public string Token { get; set; }
        public string KamId { get; set; }
        public string Status { get; set; }
        public string Message { get; set; }
        public string Id { get; set; }
        public string Description { get; set; }
        public string AssignedTo { get; set; }
        public string ReportedVia { get; set; }
        /// <summary>
        /// Status and priority are nullable ints. TicketStatusAlias and TicketStatusStatusName are
        /// separate strings, and nothing here keeps them in step with TicketStatus.
        /// </summary>
        public Nullable<int> TicketStatus { get; set; }
        public Nullable<int> Priority { get; set; }
        public string CutomerScore { get; set; }
        public string CreatedBy { get; set; }
        public string CreationTime { get; set; }
        public string LastModifiedBy { get; set; }
        public string LastModifiedTime { get; set; }
        public string BreakDownLocation { get; set; }
        /// <summary>
        /// Coordinates are strings, so any distance math requires parsing them and handling null or
        /// empty text.
        /// </summary>
        public string BreackDownLongitude { get; set; }
        public string BreackDownLatitude { get; set; }
        public string AssignedToUserId { get; set; }
        public string AssignedToUserLongitude { get; set; }
        public string AssignedToUserLatitude { get; set; }
        public Nullable<bool> IsDeclined { get; set; }
        public Nullable<int> EstimatedTimeForJobComplition { get; set; }
        /// <summary>
        /// The two submit-time properties, spelled differently, are independent: a value set on one
        /// is not seen through the other.
        /// </summary>
        public string EstimatedTimeForJobComplitionSubmitTime { get; set; }
        public string EstimatedTimeForJobCompletionSubmitTime { get; set; }
        public string BreakdownLocationLandmark { get; set; }
        public string ActivityTicketsOpenCreatedBy { get; set; }
        public string ActivityTicketsOpenCreationTime { get; set; }
        public string Remarks { get; set; }
        public string TicketActivityStatus { get; set; }
        public string TicketStatusAlias { get; set; }
        public string TicketStatusSequenceOrder { get; set; }
        public string TicketStatusStatusName { get; set; }
        public string UserId { get; set; }
        public string AuthEngineId { get; set; }
        public string UserName { get; set; }
        public string Designation { get; set; }
        public string ObjectId { get; set; }
        public Nullable<int> OrganizationId { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Region { get; set; }
        public string Language { get; set; }
        /// <summary>
        /// TimezoneId is a nullable long and OffsetInMinutes is a string; neither is derived from
        /// the other here.
        /// </summary>
        public Nullable<long> TimezoneId { get; set; }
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
        public Nullable<int> DealerOrganizationId { get; set; }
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
        /// <summary>
        /// This flag, IsDeclined and IsDeleted have three states, so a check for blocked must treat
        /// null separately from false.
        /// </summary>
        public Nullable<bool> ServiceEngineerMobileApplicationBlocked { get; set; }
        public Nullable<long> ServiceEngineerDeviceAlias { get; set; }
        public string ServiceEngineerPinPassword { get; set; }
        public Nullable<int> RouteId { get; set; }
        public string VehicleType { get; set; }
        public string RepairCost { get; set; }
        public Nullable<int> DeviceAlias { get; set; }
        public string Ieminumber { get; set; }
        public string SlaMissedReason { get; set; }
        public string SuggestionComment { get; set; }
        public string JobCompleteResponseTime { get; set; }
        public string DefaultCol2 { get; set; }
        public string DefaultCol3 { get; set; }
        public string EstimatedDistance { get; set; }
        public Nullable<double> Age { get; set; }
        public string OwnerContact_no { get; set; }
        public string CallStatus { get; set; }
        public string feedback_call_status { get; set; }
        public string total_count { get; set; }
        public string gps_status { get; set; }
        /// <summary>
        /// IsDeleted is the last member. Unlike TicketClosedModel, this class has no Score
        /// property.
        /// </summary>
        public Nullable<bool> IsDeleted { get; set; }
    }


    /// <summary>
    /// A ticket record with its own naming (TicketIdAlias, CustomerContactNo, BreakdownLattitude).
    /// It adds columns such as BreakdownLocationState, Warranty, TollFreeNoSource, OpportunityLoss
    /// and DurationTime, and most of its values are strings.
    /// </summary>
    public class DummyOpenTicketDetail
    {

        /// <summary>
        /// DummyId is a plain int, so a record not yet given an id reads as 0.
        /// </summary>
        public int DummyId { get; set; }
        public string TicketId { get; set; }
        public string TicketIdAlias { get; set; }
        public string Description { get; set; }
        public string AssignedTo { get; set; }
        public string ReportedVia { get; set; }
        /// <summary>
        /// TicketStatus, Priority, RouteId and the time and SLA numbers are nullable ints, while
        /// Isdeclined is a nullable bool.
        /// </summary>
        public Nullable<int> TicketStatus { get; set; }
        public Nullable<int> Priority { get; set; }
        public string CustomerScore { get; set; }
        public string CreatedBy { get; set; }
        public string CreationTime { get; set; }
        public string LastModifiedBy { get; set; }
        public string LastModifiedTime { get; set; }
        public string BreakdownLocation { get; set; }
        public string BreakdownLongitude { get; set; }
        public string BreakdownLattitude { get; set; }
        public string AssignedToUserId { get; set; }
        public string AssignedToUserLattitude { get; set; }
        public string AssignedToUserLongitude { get; set; }
        public Nullable<bool> Isdeclined { get; set; }
        public Nullable<int> EstimatedTimeForJobCompletion { get; set; }
        /// <summary>
        /// TotalTicketLifecycleTimeSla is spelled differently from the TotalTicketLifeCycleTimeSlab
        /// used by the other ticket models, so a name-matched copy leaves it unset.
        /// </summary>
        public Nullable<int> TotalTicketLifecycleTimeSla { get; set; }
        public string EstimatedTimeForJobCompletionSubmitTime { get; set; }
        public string VehicleRegisterNumber { get; set; }
        public string BreakdownLocationLandmark { get; set; }
        /// <summary>
        /// BreakdownLocationState, BreakdownLocationCity, StateName and CityName are four separate
        /// string fields; none is filled from another.
        /// </summary>
        public string BreakdownLocationState { get; set; }
        public string BreakdownLocationCity { get; set; }
        public Nullable<int> RouteId { get; set; }
        public string CustomerContactNo { get; set; }
        public string TicketStatusAlias { get; set; }
        public string RepairCost { get; set; }
        public Nullable<int> DefaultSlaTime { get; set; }
        public string SlaMissedReason { get; set; }
        public string SuggestionComment { get; set; }
        public string JobCompleteResponseTime { get; set; }
        public string DefaultCol2 { get; set; }
        public string DefaultCol3 { get; set; }
        public string CallerLanguage { get; set; }
        public string Warranty { get; set; }
        public string TollFreeNoSource { get; set; }
        public string StateName { get; set; }
        public string CityName { get; set; }
        public string EstimatedDistance { get; set; }
        public string OpportunityLoss { get; set; }
        public string KmCovered { get; set; }
        public string VehicleTagging { get; set; }
        public string ReasonForMoreThan24Hours { get; set; }
        public string CallStatus { get; set; }
        public string SuggestionComplaint { get; set; }
        public string CustomerName { get; set; }

        /// <summary>
        /// Token, Status and Message travel on the record itself, as in the other models.
        /// </summary>
        public string Token { get; set; }
        public string Status { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// UtcMinute is a plain int that defaults to 0 when unset, whereas ScoreRequestModel
        /// declares it nullable. Here a 0 cannot be told apart from a missing value.
        /// </summary>
        public int UtcMinute { get; set; }
        /// <summary>
        /// DurationTime is text, so any duration arithmetic must parse it first.
        /// </summary>
        public string DurationTime { get; set; }

    }
}
