/*
 * Defines the request-and-result shape for score reports and the row types that fill it.
 * ScoreRequestModel carries filters (report type, user, date range, paging, ticket, dealer and
 * van) together with status, message, count and the result lists. Its score, dates and
 * EosScoreCardModel lists start empty, so callers can append to them without a null check.
 * TicketListForScore is a flat, mostly string ticket row with captions on a few columns, and the
 * small dealerScoreCard classes hold single date or score values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace NORROFEN.Models.Report
{
    public class ScoreRequestModel
    {
        public string ReportType { get; set; }
        public string Token { get; set; }
        public string Status { get; set; }
        public string Message { get; set; }
        public Nullable<int> UserId { get; set; }
        /// <summary>
        /// FromDate and ToDate are non-nullable, so an unset value is DateTime.MinValue rather than
        /// null. Nothing here checks that FromDate comes before ToDate.
        /// </summary>
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }

        /// <summary>
        /// Limit and OffSet are nullable, so null means no paging value was given. No range is
        /// enforced; a negative OffSet, for example, is stored as given.
        /// </summary>
        public Nullable<int> Limit { get; set; }
        public Nullable<int> OffSet { get; set; }
        /// <summary>
        /// Unlike the three lists below, ClosedTicketList has no initializer and stays null until
        /// assigned.
        /// </summary>
        public List<EosScoreCardModel> ClosedTicketList { get; set; }


        /// <summary>
        /// A nullable long, so a total above int.MaxValue fits and a missing count stays null.
        /// </summary>
        public Nullable<long> TicketCount { get; set; }

        /// <summary>
        /// A jagged list in which each inner list is its own row of strings, and nothing ties its
        /// length or order to dates. The getter returns the field initialized below, so a fresh
        /// instance yields an empty outer list. The setter still accepts null.
        /// </summary>
        public List<List<String>> score
        {
            get
            {
                return _score;
            }
            set
            {
                _score = value;
            }
        }
        /// <summary>
        /// Follows the same pattern as score: it is backed by an empty list from construction, and
        /// assigning replaces that list rather than merging into it.
        /// </summary>
        public List<String> dates {
            get
            {
                return _dates;
            }
            set {
                _dates = value;
            }
        }

        /// <summary>
        /// The property has the same name as its element type EosScoreCardModel, which C# allows.
        /// Like score, it is backed by a list created at construction.
        /// </summary>
        public List<EosScoreCardModel> EosScoreCardModel {
            get
            {
                return _EosScoreCardModel;
            }
            set
            {
                _EosScoreCardModel = value;
            }
        }

        public string Condition { get; set; }
        /// <summary>
        /// Nullable here, whereas DummyOpenTicketDetail and CancelledDraftTicketModel use a plain
        /// int UtcMinute that defaults to 0.
        /// </summary>
        public Nullable<int> UtcMinute { get; set; }
        public string TicketAlias { get; set; }
        public string DealerId { get; set; }
        public string VanId { get; set; }
        /// <summary>
        /// Field initializers run before any constructor body, so each new ScoreRequestModel gets
        /// its own three empty lists. Two instances share a list only if the same list is assigned
        /// to both.
        /// </summary>
        List<List<String>> _score = new List<List<string>>();
        List<String> _dates = new List<string>();
        List<EosScoreCardModel> _EosScoreCardModel = new List<EosScoreCardModel>();
    }

    /// <summary>
    /// A flat ticket row used for scores. Almost every column is a string, including ids, times,
    /// coordinates and flags, so any conversion happens wherever the row is filled or read.
    /// </summary>
    public class TicketListForScore
    {
        /// <summary>
        /// Display(Name) supplies a caption that DataAnnotations-aware code can show in place of
        /// the property name; only a handful of properties here carry one.
        /// </summary>
        [Display(Name = "Ticket Id")]
        public string ticketid_alias { get; set; }
        [Display(Name = "Ticket Status")]
        public string TicketStatusAlias { get; set; }
        [Display(Name = "Ticket Creation Time")]
        public string CreationTime { get; set; }
        [Display(Name = "Customer Name")]
        public string CustomerName { get; set; }
        [Display(Name = "Customer Contact No.")]
        public string CustomeContact_no { get; set; }
        public string VehicleRegistrationNo { get; set; }
        public string VehicleTagging { get; set; }
        /// <summary>
        /// DefaultSlaTime is a plain int, so a missing value reads as 0, while the other ticket
        /// models in this folder declare it nullable.
        /// </summary>
        public int DefaultSlaTime { get; set; }
        [Display(Name = "Response(In min)")]
        public Nullable<int> TotalTicketLifeCycleTimeSlab { get; set; }
        public string ServiceEngineerName { get; set; }
        [Display(Name = "Dealer Name")]
        public string DealerDealerName { get; set; }
        /// <summary>
        /// The caption "Dealer Contact No." labels ServiceEngineerContactNumber, so changing either
        /// side changes what appears under that heading.
        /// </summary>
        [Display(Name = "Dealer Contact No.")]
        public string ServiceEngineerContactNumber { get; set; }
        public string caller_language { get; set; }
        public string DefaultCol2 { get; set; }
        public string feedback_call_status { get; set; }
        public string total_count { get; set; }
        public string gps_status { get; set; }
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
        public string LastModifiedTime { get; set; }
        public string BreakDownLocation { get; set; }
        public string BreackDownLongitude { get; set; }
        public string BreackDownLatitude { get; set; }
        public string AssignedToUserId { get; set; }
        public string AssignedToUserLongitude { get; set; }
        public string AssignedToUserLatitude { get; set; }
        public string IsDeclined { get; set; }
        public string EstimatedTimeForJobComplition { get; set; }
        /// <summary>
        /// EstimatedTimeForJobComplitionSubmitTime and EstimatedTimeForJobCompletionSubmitTime are
        /// two separate properties, so a value set on one does not appear on the other.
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
        /// Age is the only floating-point member. It is nullable, so an unknown age stays null.
        /// </summary>
        public Nullable<double> Age { get; set; }        
        public string CallStatus { get; set; }

        public string Id { get; set; }
        /// <summary>
        /// Score is kept as a string like the rest of the row, so sorting or averaging needs a
        /// parse first.
        /// </summary>
        public string Score { get; set; }
    }

    /// <summary>
    /// Holds one dated score point. Both members are object, so a number, string or date can be
    /// stored here and consumers must cast it.
    /// </summary>
    public class dealerScoreCard
    {
        public object RecordDate { get; set; }
        public object Score { get; set; }
    }

    /// <summary>
    /// Split forms of dealerScoreCard, each carrying one value as a string.
    /// </summary>
    public class dealerScoreCardScore
    {
        public string Score { get; set; }
    }
    public class dealerScoreCardDate
    {
        public string RecordDate { get; set; }
    }


}
