/*
 * Describes one closed-ticket record as a single flat set of properties. It covers the ticket, its
 * activity and status, the assigned user and their organization, the dealer, the van and the
 * service engineer. The type has no behavior: values are set by whatever fills the record and read
 * back unchanged. Numeric and flag columns are nullable, so a missing value stays null instead of
 * becoming 0 or false. Text, times and coordinates are all strings.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace NORROFEN.Models.Report
{
    public class TicketClosedModel
    {
        /// <summary>
        /// Token, Status and Message are carried on the same object as the ticket columns rather
        /// than in a wrapper.
        /// </summary>
        public string Token { get; set; }
        public string KamId { get; set; }
        public string TicketId_Alias { get; set; }
        public string Status { get; set; }
        public string Message { get; set; }
        public string Id { get; set; }
        public string Description { get; set; }
        public string AssignedTo { get; set; }
        public string ReportedVia { get; set; }
        /// <summary>
        /// TicketStatus holds the numeric status, while TicketStatusAlias and
        /// TicketStatusStatusName below are separate strings. Nothing here keeps the three in step.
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
        /// Coordinates are strings, so any distance or map calculation must parse them and handle
        /// null or empty text.
        /// </summary>
        public string BreackDownLongitude { get; set; }
        public string BreackDownLatitude { get; set; }
        public string AssignedToUserId { get; set; }
        public string AssignedToUserLongitude { get; set; }
        public string AssignedToUserLatitude { get; set; }
        public Nullable<bool> IsDeclined { get; set; }
        /// <summary>
        /// A nullable int here, whereas TicketListForScore stores the same-named value as a string,
        /// so copying between the two needs a conversion.
        /// </summary>
        public Nullable<int> EstimatedTimeForJobComplition { get; set; }
        public Nullable<int> TotalTicketLifeCycleTimeSlab { get; set; }
        /// <summary>
        /// This submit-time property and EstimatedTimeForJobCompletionSubmitTime, spelled
        /// differently, sit side by side and are set independently.
        /// </summary>
        public string EstimatedTimeForJobComplitionSubmitTime { get; set; }
        public string VehicleRegistrationNo { get; set; }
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
        /// <summary>
        /// OrganizationId and DealerOrganizationId are nullable ints here but strings in
        /// TicketListForScore.
        /// </summary>
        public Nullable<int> OrganizationId { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Region { get; set; }
        public string Language { get; set; }
        /// <summary>
        /// TimezoneId is a nullable long while OffsetInMinutes stays a string; neither is derived
        /// from the other here.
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
        public string DealerDealerName { get; set; }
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
        public string ServiceEngineerName { get; set; }
        public string ServiceEngineerAlias { get; set; }
        public string ServiceEngineerImeiNumber { get; set; }
        public string ServiceEngineerContactNumber { get; set; }
        public string ServiceEngineerApplicationLicenseKey { get; set; }
        /// <summary>
        /// This flag, IsDeclined and IsDeleted are nullable bools with three states (true, false
        /// and null), so checks must decide how to treat null.
        /// </summary>
        public Nullable<bool> ServiceEngineerMobileApplicationBlocked { get; set; }
        public Nullable<long> ServiceEngineerDeviceAlias { get; set; }
        public string ServiceEngineerPinPassword { get; set; }
        public Nullable<int> RouteId { get; set; }
        /// <summary>
        /// CustomeContact_no and OwnerContact_no are separate contact fields; a null in one is not
        /// filled from the other.
        /// </summary>
        public string CustomeContact_no { get; set; }
        public string VehicleType { get; set; }
        public string RepairCost { get; set; }
        /// <summary>
        /// DefaultSlaTime is nullable, so an absent value stays null rather than reading as 0.
        /// </summary>
        public Nullable<int> DefaultSlaTime { get; set; }
        public Nullable<int> DeviceAlias { get; set; }
        public string Ieminumber { get; set; }
        public string SlaMissedReason { get; set; }
        public string SuggestionComment { get; set; }
        public string JobCompleteResponseTime { get; set; }
        public string DefaultCol2 { get; set; }
        public string DefaultCol3 { get; set; }
        public string VehicleTagging { get; set; }
        public string CustomerName { get; set; }
        public string EstimatedDistance { get; set; }
        /// <summary>
        /// Age is the only double. It is nullable, so an unknown value stays null.
        /// </summary>
        public Nullable<double> Age { get; set; }
        public string OwnerContact_no { get; set; }
        public string CallStatus { get; set; }
        public string caller_language { get; set; }
        public string feedback_call_status { get; set; }
        public string total_count { get; set; }
        public string gps_status { get; set; }
        public Nullable<bool> IsDeleted { get; set; }
        /// <summary>
        /// Score is the member TicketOpenModel lacks. It is a string, like the Score in
        /// TicketListForScore.
        /// </summary>
        public string Score { get; set; }
    }



}
