/*
 * Plain data classes for ticket feedback, escalation contacts, dealer lists, ticket detail
 * records, vehicle searches, draft tickets and pre-closure rows, used to move values between MVC
 * views and other code. The only logic is in computed getters: three classes join a dealer name
 * and id as "Name (Id)", and EscalationMatrix turns a posted "on" flag into "1". EscalationModel
 * inherits EscalationMatrix, so one object carries a single entry's fields together with a list of
 * entries and count fields. FeedBackModel nests FeedbackHistoryList rows. Required and Display
 * attributes feed MVC model validation and the labels views show.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.SqlClient;
using System.Net.Http;
using System.Web;
using System.Web.Mvc;

namespace NORROFEN.Models.Ticket
{
    /// <summary>
    /// Holds one ticket's feedback form. Single choices are strings and multi-selects are string
    /// arrays, with free-text "other" fields beside them. Because CustomerNotSatisfiedOptions and
    /// CustomerNotSatisfiedComment are Required, MVC validation of this model fails with the "*"
    /// message whenever either is null, empty or whitespace, whatever the other fields hold.
    /// </summary>
    public class FeedBackModel
    {
        #region --Vraibles
        /// <summary>
        /// Token and Message are typed object, so they take a value of any type, while Status and
        /// TicketId are strings.
        /// </summary>
        public object Token { get; set; }
        public string Status { get; set; }
        public object Message { get; set; }
        public string TicketId { get; set; }
        /// <summary>
        /// The Display name is the label text that helpers such as LabelFor show for this field.
        /// </summary>
        [Display(Name = "Reason for more than 24 Hours")]
        public string ReasonMoreThan24Hrs { get; set; }
        [Display(Name = "Call Status")]
        public string CallStatus { get; set; }
        /// <summary>
        /// SuggestionComplaint and SuggestionComplaintList share the label "Suggestion", and
        /// Complaint and ComplaintList share "Complaint", so the single and list forms render with
        /// the same label.
        /// </summary>
        [Display(Name = "Suggestion")]
        public string SuggestionComplaint { get; set; }
        public string FeedBackEaseOfGettingCall { get; set; }
        public string FeedBackResponseOfCallCenter { get; set; }
        public string FeedBackTimelyUpdationByDealer { get; set; }
        public string FeedBackTotalRepairTime { get; set; }
        public string FeedBackEosCharges { get; set; }
        public string FeedBackOverAllExperience { get; set; }
        public string OtherRemark { get; set; }
        public string FeedBackagent { get; set; }

        /// <summary>
        /// CreationTime is kept as text, so no date parsing or time-zone handling happens in this
        /// class.
        /// </summary>
        public string CreationTime { get; set; }
        public int UtcMinute { get; set; }

        [Display(Name = "Complaint")]
        public string Complaint { get; set; }

        public string State { get; set; }
        public string City { get; set; }
        public string CallerLanguage { get; set; }
        public string Warranty { get; set; }
        public string TollFreeNoSource { get; set; }
        public string OpportunityLoss { get; set; }
        [Display(Name = "Suggestion")]
        public string[] SuggestionComplaintList { get; set; }
        [Display(Name = "Complaint")]
        public string[] ComplaintList { get; set; }
        public string otherSuggestion { get; set; }
        public string otherComplaint { get; set; }
        public string otherCallStatus { get; set; }
        /// <summary>
        /// The history list has no initializer, so it is null until filled.
        /// </summary>
        public List<FeedbackHistoryList> feedbackHistoryList { get; set; }

        public string FeedbackCustomerSatisfaction { get; set; }
        [Required(ErrorMessage = "*")]
        [Display(Name = "Select Any Option")]
        public string CustomerNotSatisfiedOptions { get; set; }
        [Display(Name = "CustomerNotSatisfied")]
        public string[] CustomerNotSatisfiedQuestionsList { get; set; }
        public string IsSatisfied { get; set; }
        /// <summary>
        /// IsSatisfied is a string while IsCustomerSatisfied is a nullable bool, whose three states
        /// are true, false and not set.
        /// </summary>
        public bool? IsCustomerSatisfied { get; set; }
        public string SelectedOption { get; set; }
        public string SelectedReason { get; set; }
        [Required(ErrorMessage = "*")]
        [Display(Name = "Reason")]
        public string CustomerNotSatisfiedComment { get; set; }
        public string[] FeedBackReasons { get; set; }
        #endregion
    }


    /// <summary>
    /// A single history row despite the class name. FeedBackModel keeps a List of these in
    /// feedbackHistoryList. Remarks is typed object, unlike its string neighbours.
    /// </summary>
    public class FeedbackHistoryList
    {
        public string TicketId { get; set; }
        public string CreatedBy { get; set; }
        public string CreationTime { get; set; }
        public string CallStatus { get; set; }
        public object Remarks { get; set; }
        public string FeedbackAgent { get; set; }
        public string IsSatisfied { get; set; }
        public string SelectedOption { get; set; }
        public string SelectedReason { get; set; }
    }


    /// <summary>
    /// Gets every EscalationMatrix field, Required rules included, so validating an EscalationModel
    /// checks those same fields. EscalationMatrixList holds plain base-class entries, none of which
    /// carry the extra fields declared here.
    /// </summary>
    public class EscalationModel : EscalationMatrix
    {
        public string Token { get; set; }
        public string Message { get; set; }
        public string Status { get; set; }

        public string Action { get; set; }
        /// <summary>
        /// Limit and OffSet are nullable, so "not supplied" stays distinct from 0, while
        /// TicketCount is a plain int that reads 0 when never set.
        /// </summary>
        public int? Limit { get; set; }
        public int? OffSet { get; set; }
        public int TicketCount { get; set; }
        public string Condition { get; set; }
        public List<EscalationMatrix> EscalationMatrixList { get; set; }
    }

    /// <summary>
    /// One escalation contact: manager, organization, location, dealer, contact details, product
    /// variant and several optional alarm thresholds whose labels give them in minutes.
    /// </summary>
    public class EscalationMatrix
    {
        public string id { get; set; }
        [Required(ErrorMessage = "*")]
        [Display(Name = "Manager Name")]
        public string manager_name { get; set; }

        [Display(Name = "Region")]
        public string region_name { get; set; }

        /// <summary>
        /// Because the type is int?, an empty posted value can bind to null, and Required then
        /// reports it with the "*" message.
        /// </summary>
        [Required(ErrorMessage = "*")]
        [Display(Name = "Organization")]
        public int? organization_id { get; set; }

        [Required(ErrorMessage = "*")]
        [Display(Name = "City")]
        public string city { get; set; }

        [Required(ErrorMessage = "*")]
        [Display(Name = "State")]
        public string state { get; set; }
        public string StateName { get; set; }

        /// <summary>
        /// dealer_name_id has no Required attribute, so an entry can pass validation with a dealer
        /// name but no id.
        /// </summary>
        [Display(Name = "SCode")]
        public string dealer_name_id { get; set; }

        [Required(ErrorMessage = "*")]
        [Display(Name = "Dealer (SCode)")]
        public string dealer_name { get; set; }

        /// <summary>
        /// A read-only property, worked out again on each read from dealer_name and dealer_name_id.
        /// With no setter, model binding never assigns it. It shares the label "Dealer (SCode)"
        /// with dealer_name.
        /// </summary>
        [Display(Name = "Dealer (SCode)")]
        public string sDlrNamewithDealerId
        {
            get
            {
                // Both checks are needed, so that a null or empty id shows the dealer name
                // alone with no empty brackets. A name "X" with id "S1" gives "X (S1)"; with no id
                // it gives "X", or null if the name is also null.
                if (dealer_name_id == "" || dealer_name_id == null)
                {
                    return dealer_name;
                }
                else
                {
                    return dealer_name + " (" + dealer_name_id + ")";
                }
            }
        }

        [Required(ErrorMessage = "*")]
        [Display(Name = "Manager Level")]
        public string manager_level { get; set; }

        [Display(Name = "Blind Spot")]
        public string blind_spot { get; set; }

        /// <summary>
        /// emails and phones are Required, which checks only that some non-blank text is present.
        /// No attribute here checks their format.
        /// </summary>
        [Required(ErrorMessage = "*")]
        [Display(Name = "Email Address")]
        public string emails { get; set; }

        [Required(ErrorMessage = "*")]
        [Display(Name = "Contact No.")]
        public string phones { get; set; }

        [Required(ErrorMessage = "*")]
        [Display(Name = "Product Variant")]
        public string van_type { get; set; }

        /// <summary>
        /// The alarm thresholds are nullable ints with no Required attribute, so each may be left
        /// null.
        /// </summary>
        [Display(Name = "Van Not Move(In Min)")]
        public int? alarm_age { get; set; }

        [Display(Name = "Notification Type")]
        public string notification_type { get; set; }

        [Display(Name = "SLA Not Met(In Min)")]
        public int? alarm_age_sla_not_met { get; set; }

        [Display(Name = "Ticket Not Closed(In Min)")]
        public int? alarm_age_ticket_not_closed { get; set; }

        [Display(Name = "Van Not Live(In Min)")]
        public int? alarm_age_van_not_live { get; set; }

        [Display(Name = "Organization Name")]
        public string organization_name { get; set; }
        public string EmailType { get; set; }
        public string SMSType { get; set; }

        [Display(Name = "Lanbetia Promise(In Min)")]
        public int? alarm_age_lanbetia_promise_48hrs { get; set; }
        public string oldContactNo { get; set; }
        /// <summary>
        /// VehicleTaggingList has no initializer and is null until assigned.
        /// </summary>
        public List<string> VehicleTaggingList { get; set; }

        public string customer_group { get; set; }
        public string vehicle_model_name { get; set; }
        public string vehicle_registration_number { get; set; }
        public string action_escalation { get; set; }

        /// <summary>
        /// A public field holding the raw flag, starting as "0". It can be written directly or
        /// through editEscalationAll, whose getter may rewrite it.
        /// </summary>
        public string _editEscalationAll = "0";
        [Display(Name = "Replace for All")]
        public string editEscalationAll
        {
            // The getter calls ToLower on the stored value, so it expects a non-null value.
            get
            {
                // "on" is the value browsers send for a checked checkbox that has no value
                // attribute. The comparison ignores case, so "on", "On" and "ON" all match. Any
                // other stored value, such as "0", "1" or "true", is returned unchanged.
                if (_editEscalationAll.ToLower() == "on")
                {
                    // Writing "1" back into the field makes the change stick. After one read of
                    // "on", the field itself and every later read hold "1", not "on".
                    _editEscalationAll = "1";
                }
                return _editEscalationAll;
            }
            // The setter stores the value as given, with no conversion. Any "on" is mapped only on
            // a later read.
            set { _editEscalationAll = value; }
        }
    }

    /// <summary>
    /// One dealer row with its organization, region and position fields. Id, both contact numbers,
    /// Status, Message and Token are typed object. IsDeleted is a plain bool, so it reads false
    /// when never set.
    /// </summary>
    public class DealerListOrganizationWise
    {
        public object Id { get; set; }
        public string DealerId { get; set; }
        public int DealerOrganizationId { get; set; }
        public string DealerDealerName { get; set; }
        public string DealerCity { get; set; }
        public string DealerState { get; set; }
        public string DealerDealerDefaultLattitude { get; set; }
        public string DealerDealerDefaultLongitude { get; set; }
        public object DealerContactNo { get; set; }
        public object DealerContactNo2 { get; set; }
        public object Status { get; set; }
        public string DealerOrgName { get; set; }
        public string OrgPath { get; set; }
        public string Region { get; set; }
        public bool IsDeleted { get; set; }
        public object Message { get; set; }
        public object Token { get; set; }
        /// <summary>
        /// Uses the same rule as EscalationMatrix.sDlrNamewithDealerId. For example, name "Y" with
        /// id "D9" gives "Y (D9)", and a null or empty id gives "Y" alone.
        /// </summary>
        public string sDlrNamewithDealerId
        {
            get
            {
                if (DealerId == "" || DealerId == null)
                {
                    return DealerDealerName;
                }
                else
                {
                    return DealerDealerName + " (" + DealerId + ")";
                }
            }
        }
    }

    /// <summary>
    /// A single row despite the class name. It carries the dealer fields of
    /// DealerListOrganizationWise, but as strings and nullable types, plus a dealer user id and
    /// first and last names.
    /// </summary>
    public class DealerUserIdList
    {
        public int? Id { get; set; }
        public string DealerId { get; set; }
        public int? DealerOrganizationId { get; set; }
        public string DealerDealerName { get; set; }
        public string DealerCity { get; set; }
        public string DealerState { get; set; }
        public string DealerDealerDefaultLattitude { get; set; }
        public string DealerDealerDefaultLongitude { get; set; }
        public string DealerContactNo { get; set; }
        public string DealerContactNo2 { get; set; }
        public string Status { get; set; }
        public string DealerOrgName { get; set; }
        public string OrgPath { get; set; }
        public string Region { get; set; }
        public bool? IsDeleted { get; set; }
        public string Message { get; set; }
        public string Token { get; set; }
        /// <summary>
        /// A nullable long, so a missing user id stays null instead of reading as 0.
        /// </summary>
        public long? dealer_user_id { get; set; }
        public string dealer_first_name { get; set; }
        public string dealer_last_name { get; set; }
        /// <summary>
        /// Uses the same name-and-id rule as the other dealer classes: a blank or null DealerId
        /// leaves DealerDealerName alone, and otherwise appends the id in brackets.
        /// </summary>
        public string sDlrNamewithDealerId
        {
            get
            {
                if (DealerId == "" || DealerId == null)
                {
                    return DealerDealerName;
                }
                else
                {
                    return DealerDealerName + " (" + DealerId + ")";
                }
            }
        }
    }

    /// <summary>
    /// A flat ticket record. Most fields are typed object, and times are kept as strings. Priority,
    /// TotalTicketLifecycleTimeSla, RouteId, DefaultSlaTime, UtcMinute and KmCovered are plain
    /// ints, so an absent value reads 0.
    /// </summary>
    public class KamTicketModel
    {
        public object Id { get; set; }
        public string KamTicketId { get; set; }
        public object TicketId { get; set; }
        public object TicketIdAlias { get; set; }
        public string Description { get; set; }
        public object AssignedTo { get; set; }
        public object ReportedVia { get; set; }
        public object TicketStatus { get; set; }
        public int Priority { get; set; }
        public object CustomerScore { get; set; }
        public string CreatedBy { get; set; }
        public string CreationTime { get; set; }
        public object LastModifiedBy { get; set; }
        public string LastModifiedTime { get; set; }
        public string BreakdownLocation { get; set; }
        public string BreakdownLongitude { get; set; }
        public string BreakdownLattitude { get; set; }
        public object AssignedToUserId { get; set; }
        public object AssignedToUserLattitude { get; set; }
        public object AssignedToUserLongitude { get; set; }
        /// <summary>
        /// Isdeclined is a non-nullable bool, so "not declined" and "never set" both read false.
        /// </summary>
        public bool Isdeclined { get; set; }
        public object EstimatedTimeForJobCompletion { get; set; }
        public int TotalTicketLifecycleTimeSla { get; set; }
        public string EstimatedTimeForJobCompletionSubmitTime { get; set; }
        public string VehicleRegisterNumber { get; set; }
        public object BreakdownLocationLandmark { get; set; }
        public string BreakdownLocationState { get; set; }
        public string BreakdownLocationCity { get; set; }
        public int RouteId { get; set; }
        public string CustomerContactNo { get; set; }
        public object UsersId { get; set; }
        public object UsersAuthEngineId { get; set; }
        public object UsersUserName { get; set; }
        public object UsersDesignation { get; set; }
        public object UsersObjectId { get; set; }
        public object UsersCity { get; set; }
        public object UsersState { get; set; }
        public object UsersRegion { get; set; }
        public object UsersLanguage { get; set; }
        public object TimezoneInfoDisplayName { get; set; }
        public object UserOrganizationName { get; set; }
        public object UserOrganizationAlias { get; set; }
        public object UserOrganizationCity { get; set; }
        public object UserOrganizationState { get; set; }
        public object UserOrganizationCountry { get; set; }
        public object UserOrganizationRegion { get; set; }
        public object DealerOrVanId { get; set; }
        public object DealerOrVanName { get; set; }
        public object DealerOrVanDefaultLattitude { get; set; }
        public object DealerOrVanDefaultLongitude { get; set; }
        public object DealerOrVanCity { get; set; }
        public object DealerOrVanState { get; set; }
        public object TicketStatusAlias { get; set; }
        public object RepairCost { get; set; }
        public int DefaultSlaTime { get; set; }
        public object SlaMissedReason { get; set; }
        public object SuggestionComment { get; set; }
        public object JobCompleteResponseTime { get; set; }
        public object DefaultCol2 { get; set; }
        public object DefaultCol3 { get; set; }
        public object Token { get; set; }
        public string Status { get; set; }
        public object Message { get; set; }
        public int UtcMinute { get; set; }
        public object OpenCloseStatus { get; set; }
        public object DealerOrServiceEnggContactNumber { get; set; }
        public object OpportunityLossReason { get; set; }
        public string EstimatedDistance { get; set; }
        public object Dealerdealer_name { get; set; }
        public object DealerContactNumber1 { get; set; }
        public object DealerCity { get; set; }
        public object DealerState { get; set; }
        public object ChassisNo { get; set; }
        /// <summary>
        /// KmCovered is an int here, a string in DummyOpenTicketDetail and a double in
        /// GetDummyTicket. Copying between these classes needs an explicit conversion.
        /// </summary>
        public int KmCovered { get; set; }
        public object ActualDistance { get; set; }
        public object WM_Name { get; set; }
        public object Dealer_Id { get; set; }
        public string Vehicle_tagging { get; set; }
        public object Device_Alias { get; set; }
        public string CallerLanguage { get; set; }
        /// <summary>
        /// This warranty field is named Warrenty, while FeedBackModel, DummyOpenTicketDetail and
        /// GetDummyTicket use Warranty. Name-matched copying between them will not pair these
        /// fields.
        /// </summary>
        public string Warrenty { get; set; }
        public string TollFreeNoSource { get; set; }
        public string CustomerCustomerName { get; set; }
    }


    /// <summary>
    /// Holds much the same ticket fields as KamTicketModel, but as strings and nullable ints, so
    /// absent numbers stay null rather than 0. It adds state and city names and the feedback fields
    /// for call status, suggestion and the reason for more than 24 hours.
    /// </summary>
    public class DummyOpenTicketDetail
    {
        public int DummyId { get; set; }
        public string TicketId { get; set; }
        public string TicketIdAlias { get; set; }
        public string Description { get; set; }
        public string AssignedTo { get; set; }
        public string ReportedVia { get; set; }
        public int? TicketStatus { get; set; }
        public int? Priority { get; set; }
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
        public bool? Isdeclined { get; set; }
        public int? EstimatedTimeForJobCompletion { get; set; }
        public int? TotalTicketLifecycleTimeSla { get; set; }
        public string EstimatedTimeForJobCompletionSubmitTime { get; set; }
        public string VehicleRegisterNumber { get; set; }
        public string BreakdownLocationLandmark { get; set; }
        public string BreakdownLocationState { get; set; }
        public string BreakdownLocationCity { get; set; }
        public int? RouteId { get; set; }
        public string CustomerContactNo { get; set; }
        public string TicketStatusAlias { get; set; }
        public string RepairCost { get; set; }
        public int? DefaultSlaTime { get; set; }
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
        /// <summary>
        /// The same reason is named ReasonMoreThan24Hrs in FeedBackModel and _24HrsReason in
        /// GetDummyTicket.
        /// </summary>
        public string ReasonForMoreThan24Hours { get; set; }
        public string CallStatus { get; set; }
        public string SuggestionComplaint { get; set; }
        public string CustomerName { get; set; }
        public string Token { get; set; }
        public string Status { get; set; }
        public string Message { get; set; }
        public int UtcMinute { get; set; }

    }

    /// <summary>
    /// Carries engine, chassis and registration identifiers, a separate EngineSearch text and
    /// VehicleType, together with Token, Message and Status.
    /// </summary>
    public class Engine_SRCH_Model
    {
        public string EngineNo { get; set; }
        public string ChassisNo { get; set; }
        public string EngineSearch { get; set; }
        public string VehRegNo { get; set; }
        public string Token { get; set; }
        public string Message { get; set; }
        public string VehicleType { get; set; }
        public string Status { get; set; }

    }

    /// <summary>
    /// Like Engine_SRCH_Model without the engine fields and without Status.
    /// </summary>
    public class CHASSIS_SRCH_Model
    {
        public string ChassisNo { get; set; }
        public string ChassisSearch { get; set; }
        public string VehRegNo { get; set; }
        public string VehicleType { get; set; }
        public string Token { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// OdoMeterReading is text here, while GetDummyTicket holds odometer values as doubles. Moving
    /// a reading between them needs parsing.
    /// </summary>
    public class CHASSIS_ODOMETER_Model
    {
        public string ChassisNo { get; set; }
        public string TicketID { get; set; }
        public string OdoMeterReading { get; set; }
        public string Token { get; set; }
        public string Message { get; set; }
        public string VehicleType { get; set; }
    }

    /// <summary>
    /// The widest ticket record in this file. It mixes strings, nullable ints, nullable DateTimes
    /// and doubles. Several names differ from their counterparts in the other ticket classes:
    /// TollFreeeNoSource, OpportunityLost, EstimateDistance and VehicleRegistrationNumber.
    /// </summary>
    public class GetDummyTicket
    {
        public string KamTicketId { get; set; }
        public string TicketId { get; set; }
        public int DummyTicketId { get; set; }
        public string Description { get; set; }
        public string AssignedTo { get; set; }
        public string ReportedVia { get; set; }
        public int? TicketStatus { get; set; }
        public int? Priority { get; set; }
        public string CustomerScore { get; set; }
        public string CreatedBy { get; set; }
        public string CreationTime { get; set; }
        public string LastModifiedBy { get; set; }
        /// <summary>
        /// LastModifiedTime and EstimatedTimeForJobCompletionSubmitTime are DateTime? here but
        /// strings in KamTicketModel and DummyOpenTicketDetail. They are null when unknown.
        /// </summary>
        public DateTime? LastModifiedTime { get; set; }
        public string BreakdownLocation { get; set; }
        public string BreakdownLongitude { get; set; }
        public string BreakdownLattitude { get; set; }
        public string AssignedToUserId { get; set; }
        public string AssignedToUserLattitude { get; set; }
        public string AssignedToUserLongitude { get; set; }
        public bool? IsDeclined { get; set; }
        public int? EstimatedTimeForJobCompletion { get; set; }
        public int? TotalTicketLifecycleTimeSla { get; set; }
        public DateTime? EstimatedTimeForJobCompletionSubmitTime { get; set; }
        public string VehicleRegistrationNumber { get; set; }
        public string BreakdownLocationLandmark { get; set; }
        public int? RouteId { get; set; }
        public string CustomerContactNo { get; set; }
        public string RepairCost { get; set; }
        public int? DefaultSlaTime { get; set; }
        public string SlaMissedReason { get; set; }
        public string SuggestionComment { get; set; }
        public string JobCompleteResponseTime { get; set; }
        public string DefaultCol2 { get; set; }
        public string DefaultCol3 { get; set; }
        public string Token { get; set; }
        public string Status { get; set; }
        public string Message { get; set; }
        public int? UtcMinute { get; set; }
        public string SenderId { get; set; }
        public string StateName { get; set; }
        public string CityName { get; set; }
        public string CallerLanguage { get; set; }
        public string Warranty { get; set; }
        public string TollFreeeNoSource { get; set; }
        public string OpportunityLost { get; set; }
        /// <summary>
        /// A C# identifier cannot begin with a digit, so this name begins with an underscore.
        /// </summary>
        public string _24HrsReason { get; set; }
        public string VehicleTagging { get; set; }
        public string EstimateDistance { get; set; }
        /// <summary>
        /// KmCovered, OdometerReading and PreviousOdometerReading are non-nullable doubles that
        /// default to 0. An unset reading therefore cannot be told apart from a real reading of 0.
        /// </summary>
        public double KmCovered { get; set; }
        public string TicketIdAlias { get; set; }
        public string OtherRemarks { get; set; }
        public string Flag { get; set; }
        public string TicketPrevStatusAliasId { get; set; }
        public string ChassisNo { get; set; }
        public double OdometerReading { get; set; }
        public double PreviousOdometerReading { get; set; }
        public string VehicleType { get; set; }
        public string OdometerUnit { get; set; }
        public string EOSMessage { get; set; }
        public string CustomerCustomerName { get; set; }
        public string ModelNumber { get; set; }
        public string VehicleNumberPlate { get; set; }
        public string Comments { get; set; }
        /// <summary>
        /// KamUser is a nullable bool, so it can be true, false or unset. CancelledDraftTicketModel
        /// uses the same type for its KamUser.
        /// </summary>
        public bool? KamUser { get; set; }
        public string DriverName { get; set; }
    }

    /// <summary>
    /// A draft ticket plus its cancellation details: a reason id, the reason text and an "Others"
    /// reason. None of these has Required, so validation accepts them blank.
    /// </summary>
    public class DraftTicketDetailModel
    {
        public string Token { get; set; }
        public int DraftTicketId { get; set; }
        public string TollFreeNoSource { get; set; }
        public string RegistrationNumber { get; set; }
        public string ChassisNumber { get; set; }
        public string Message { get; set; }
        public string Status { get; set; }
        public string DraftTicketCancelReasonID { get; set; }
        [Display(Name = "Draft Ticket Cancel Reason")]
        public string DraftTicketCancelReason { get; set; }

        [Display(Name = "Reason")]
        public string OthersReason { get; set; }
    }

    /// <summary>
    /// A cancelled draft ticket with its vehicle, contact and driver details, a cancel reason and a
    /// remark. CreationTime is text, and UtcMinute is a plain int that reads 0 when not set.
    /// </summary>
    public class CancelledDraftTicketModel
    {
        public string Token { get; set; }
        public string Message { get; set; }
        public int UtcMinute { get; set; }
        public int DraftTicketId { get; set; }
        public string VehicleRegistrationNumber { get; set; }
        public string ChassisNumber { get; set; }
        public string Comments { get; set; }
        public string ContactNumber { get; set; }
        public string DriverName { get; set; }
        public bool? KamUser { get; set; }
        public string CreationTime { get; set; }
        public string TollFreeNoSource { get; set; }
        public string TicketCancelReason { get; set; }
        public string TicketCancelRemark { get; set; }
    }

    /// <summary>
    /// Status is an int here, unlike the string Status in most other classes in this file, and
    /// reads 0 when not set.
    /// </summary>
    public class PreClosureModel
    {
        public string Chassis_No { get; set; }
        public string Reg_No { get; set; }
        public string VALRETRA_KAM_Manager { get; set; }
        public string VALRETRA_KAM_Manager_Contact_No { get; set; }
        public string Fleet_Manager_Name { get; set; }
        public string Fleet_Manager_Number { get; set; }
        public int Status { get; set; }
    }

}
