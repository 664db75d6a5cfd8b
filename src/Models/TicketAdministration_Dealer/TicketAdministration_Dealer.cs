/*
 * Plain data classes for dealer-side ticket administration: ticket records, customer and vehicle
 * details, routes, activity entries, escalation contacts, search requests and dealer vans. Almost
 * none of the members carry logic. The exceptions are the odometer properties in
 * TicketOpenCloseModel and TicketModel, which swap null or empty text for default strings, and the
 * DataAnnotations attributes that give labels, required checks and regex validation when a
 * validator runs over TicketModel, VehicleModelModel, CustomerModel or EscalationLevelList. Many
 * classes carry Token, Status and Message members beside their data. Many fields are typed
 * dynamic, so type errors on them show up only at run time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace NORROFEN.Models.TicketAdministration_Dealer
{
    /// <summary>
    /// Declares no members, so an instance carries no data and binding to it sets nothing.
    /// </summary>
    public class TicketAdministration_DealerModel
    {
    }


    /// <summary>
    /// Flat ticket record that mirrors OpenTicketDealerModel member for member. The types differ in
    /// places: EstimatedTimeForJobCompletion is int? here, and BreakdownLocationLandmark,
    /// RepairCost, DefaultCol2 and DefaultCol3 are string here but dynamic there. Copying code
    /// between the two must allow for a null estimate and for non-string values coming from the
    /// dynamic side.
    /// </summary>
    public class CloseTicketDealerModel
    {
        /// <summary>
        /// Because this is dynamic, member access and conversions on it are bound at run time. A
        /// value of an unexpected type fails with a RuntimeBinderException where it is used, not
        /// when it is assigned.
        /// </summary>
        public dynamic UserId { get; set; }
        public string TicketIdAlias { get; set; }
        public string TicketId { get; set; }
        public string Description { get; set; }
        public string AssignedTo { get; set; }
        public dynamic ReportedVia { get; set; }
        public int TicketStatus { get; set; }
        public int Priority { get; set; }
        public dynamic CustomerScore { get; set; }
        public string CreatedBy { get; set; }
        /// <summary>
        /// Times are held as unparsed strings, so nothing here fixes their format or time zone.
        /// </summary>
        public string CreationTime { get; set; }
        public string LastModifiedBy { get; set; }
        public string LastModifiedTime { get; set; }
        public string BreakdownLocation { get; set; }
        /// <summary>
        /// Code that maps between this class and TicketOpenCloseModel has to pair this member with
        /// that class's BreakdownLongitude, because the two names differ.
        /// </summary>
        public string DreakdownLongitude { get; set; }
        public string BreakdownLattitude { get; set; }
        public string AssignedToUserId { get; set; }
        public string AssignedToUserLattitude { get; set; }
        public string AssignedToUserLongitude { get; set; }
        public bool Isdeclined { get; set; }
        /// <summary>
        /// Nullable, so it stays null until set; a missing estimate can be told apart from an
        /// estimate of 0.
        /// </summary>
        public int? EstimatedTimeForJobCompletion { get; set; }
        public int? TotalTicketLifecycleTimeSla { get; set; }
        public string EstimatedTimeForJobCompletionSubmitTime { get; set; }
        public string VehicleRegisterNumber { get; set; }
        public string BreakdownLocationLandmark { get; set; }
        public int RouteId { get; set; }
        public string CustomerContactNo { get; set; }
        public string RepairCost { get; set; }
        /// <summary>
        /// Its counterpart in TicketOpenCloseModel and TicketModel is named DefaultSlaTime, so
        /// name-based mapping will not link the two.
        /// </summary>
        public int DefaultSlTtime { get; set; }
        public dynamic SlaMissedReason { get; set; }
        public string SuggestionComment { get; set; }
        public string TicketStatusAlias { get; set; }
        public dynamic JobCompleteResponseTime { get; set; }
        public string DefaultCol2 { get; set; }
        public string DefaultCol3 { get; set; }
        public int UtcMinute { get; set; }
        public dynamic Token { get; set; }
        public dynamic Status { get; set; }
        public dynamic Message { get; set; }
        /// <summary>
        /// String is the System.String alias, so this behaves like the other string members.
        /// </summary>
        public String TollFreeNoSource { get; set; }


    }

    /// <summary>
    /// Open-ticket counterpart of CloseTicketDealerModel with the same member names. Several
    /// members are dynamic here where the close model uses string.
    /// </summary>
    public class OpenTicketDealerModel
    {
        public dynamic UserId { get; set; }
        public string TicketIdAlias { get; set; }
        public string TicketId { get; set; }
        public string Description { get; set; }
        public string AssignedTo { get; set; }
        public dynamic ReportedVia { get; set; }
        public int TicketStatus { get; set; }
        public int Priority { get; set; }
        public dynamic CustomerScore { get; set; }
        public string CreatedBy { get; set; }
        public string CreationTime { get; set; }
        public string LastModifiedBy { get; set; }
        public string LastModifiedTime { get; set; }
        public string BreakdownLocation { get; set; }
        public string DreakdownLongitude { get; set; }
        public string BreakdownLattitude { get; set; }
        public string AssignedToUserId { get; set; }
        public string AssignedToUserLattitude { get; set; }
        public string AssignedToUserLongitude { get; set; }
        public bool Isdeclined { get; set; }
        /// <summary>
        /// Not nullable here. An unset or missing estimate therefore reads as 0 and cannot be told
        /// apart from a real zero.
        /// </summary>
        public int EstimatedTimeForJobCompletion { get; set; }
        public int? TotalTicketLifecycleTimeSla { get; set; }
        public string EstimatedTimeForJobCompletionSubmitTime { get; set; }
        public string VehicleRegisterNumber { get; set; }
        /// <summary>
        /// Dynamic here, string in the close model, so a non-string value bound here will not
        /// assign directly to that side.
        /// </summary>
        public dynamic BreakdownLocationLandmark { get; set; }
        public int RouteId { get; set; }
        public string CustomerContactNo { get; set; }
        public dynamic RepairCost { get; set; }
        public int DefaultSlTtime { get; set; }
        public dynamic SlaMissedReason { get; set; }
        public string SuggestionComment { get; set; }
        public string TicketStatusAlias { get; set; }
        public dynamic JobCompleteResponseTime { get; set; }
        public dynamic DefaultCol2 { get; set; }
        public dynamic DefaultCol3 { get; set; }
        public int UtcMinute { get; set; }
        public dynamic Token { get; set; }
        public dynamic Status { get; set; }
        public dynamic Message { get; set; }
        public String TollFreeNoSource { get; set; }



    }

    /// <summary>
    /// Wide ticket view that joins ticket fields with the assigned user, that user's organization,
    /// the dealer or van, the dealer, the vehicle, and distance and odometer figures. Only the
    /// odometer properties have logic. They replace null or empty strings with defaults, each at a
    /// different point, as traced below.
    /// </summary>
    public class TicketOpenCloseModel
    {
        public string TicketId { get; set; }
        public string Description { get; set; }
        public string AssignedTo { get; set; }
        public dynamic ReportedVia { get; set; }
        public int TicketStatus { get; set; }
        public int Priority { get; set; }
        public dynamic CustomerScore { get; set; }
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
        public bool Isdeclined { get; set; }
        public int EstimatedTimeForJobCompletion { get; set; }
        /// <summary>
        /// Dynamic here but int? in the two dealer models. Copying it across needs a conversion
        /// that allows for null or non-integer values.
        /// </summary>
        public dynamic TotalTicketLifecycleTimeSla { get; set; }
        public string EstimatedTimeForJobCompletionSubmitTime { get; set; }
        public string VehicleRegisterNumber { get; set; }
        public string BreakdownLocationLandmark { get; set; }
        public int RouteId { get; set; }
        public string CustomerContactNo { get; set; }
        public int UsersId { get; set; }
        public string UsersAuthEngineId { get; set; }
        public string UsersUserName { get; set; }
        public string UsersDesignation { get; set; }
        public dynamic UsersObjectId { get; set; }
        public string UsersCity { get; set; }
        public string UsersState { get; set; }
        public dynamic UsersRegion { get; set; }
        public string UsersLanguage { get; set; }
        public string TimezoneInfoDisplayName { get; set; }
        public string UserOrganizationName { get; set; }
        public string UserOrganizationAlias { get; set; }
        public dynamic UserOrganizationCity { get; set; }
        public dynamic UserOrganizationState { get; set; }
        public string UserOrganizationCountry { get; set; }
        public string UserOrganizationRegion { get; set; }
        public string DealerOrVanId { get; set; }
        public string DealerOrVanName { get; set; }
        public string DealerOrVanDefaultLattitude { get; set; }
        public string DealerOrVanDefaultLongitude { get; set; }
        public string DealerOrVanCity { get; set; }
        public string DealerOrVanState { get; set; }
        public string StateName { get; set; }
        public string TicketStatusAlias { get; set; }


        public dynamic RepairCost { get; set; }

        public int DefaultSlaTime { get; set; }
        public dynamic SlaMissedReason { get; set; }
        public dynamic SuggestionComment { get; set; }
        public dynamic JobCompleteResponseTime { get; set; }
        public string DefaultCol2 { get; set; }
        public string DefaultCol3 { get; set; }
        public dynamic Token { get; set; }
        /// <summary>
        /// Status is a plain string in this class, while several sibling classes declare it
        /// dynamic.
        /// </summary>
        public string Status { get; set; }
        public dynamic Message { get; set; }
        public int UtcMinute { get; set; }
        public dynamic OpenCloseStatus { get; set; }
        public string DealerOrServiceEnggContactNumber { get; set; }
        public string OpportunityLossReason { get; set; }
        public string EstimatedDistance { get; set; }
        public string ActualDistance { get; set; }

        public string Dealerdealer_name { get; set; }
        public string DealerContactNumber1 { get; set; }
        public string DealerCity { get; set; }
        public string DealerState { get; set; }
        /// <summary>
        /// ChassisNo and ChassisNumber below are independent auto-properties. Setting one leaves
        /// the other unchanged.
        /// </summary>
        public string ChassisNo { get; set; }
        public string ChassisNumber { get; set; }
        public string KmCovered { get; set; }
        public string WM_Name { get; set; }
        public string Dealer_Id { get; set; }
        public string Vehicle_tagging { get; set; }
        public string TicketIdAlias { get; set; }
        public string TripStart { get; set; }
        public string TripEnd { get; set; }
        /// <summary>
        /// The only numeric distance member. KmCovered, EstimatedDistance and ActualDistance are
        /// strings and need parsing before any arithmetic.
        /// </summary>
        public double? VanKmCovered { get; set; }
        /// <summary>
        /// Public backing field, starting at "0". Writing it directly skips the setter's check, so
        /// the getter below has to handle null as well.
        /// </summary>
        public string _OdometerReading = "0";
        /// <summary>
        /// An instance that was never set reads "0". Setting null or "" stores "0.0", and setting
        /// "1234" stores "1234". If the public field is written to null directly, the next read
        /// stores "" and returns "".
        /// </summary>
        public string OdoMeter
        {
            get
            {
                // The getter writes back to the field, so the first read after a direct null
                // assignment changes stored state.
                if (string.IsNullOrEmpty(_OdometerReading))
                {
                    _OdometerReading = "";
                }

                return _OdometerReading;
            }
            set
            {
                // An empty input is recorded as "0.0", so reads after a cleared assignment return
                // "0.0" and not "".
                if (string.IsNullOrEmpty(value))
                {

                    _OdometerReading = "0.0";
                }

                else
                {

                    _OdometerReading = value;
                }
            }
        }

        /// <summary>
        /// Public backing field for PreviousOdometerReading, starting at "0" and writable without
        /// the property.
        /// </summary>
        public string _previous_odometer_reading = "0";

        public string PreviousOdometerReading
        {
            // Here the default is applied on read: setting "" stores "", and the next read
            // replaces it with "0.0" and returns that. This is the opposite side from OdoMeter,
            // which normalises on write.
            get { if (string.IsNullOrEmpty(_previous_odometer_reading)) { _previous_odometer_reading = "0.0"; } return _previous_odometer_reading; }
            // Stores any value as given, null included, and leaves the defaulting to the getter.
            set { _previous_odometer_reading = value; }
        }


        public string VehicleType { get; set; }
        //TollFree Number
        public string TollFreeNoSource { get; set; }
        //Vehicle_Amc_Warranty
        public string vehicle_warranty { get; set; }
        public string vehicle_amc { get; set; }
        public string vehicle_emission_norms { get; set; }
        public string vehicle_sales_date { get; set; }
        public string customer_type { get; set; }

    }

    /// <summary>
    /// Flattened join of customer, customer-vehicle link and vehicle fields. Up to three mobile
    /// numbers are held, the second and third typed dynamic.
    /// </summary>
    public class CustomerOwnerModel
    {
        public string CustomerId { get; set; }
        public string CustomerCustomerName { get; set; }
        public string CustomerAlias { get; set; }
        public string CustomerMobileNumber1 { get; set; }
        public dynamic CustomerMobileNumber2 { get; set; }
        public dynamic CustomerMobileNumber3 { get; set; }
        public string CustomerAddress { get; set; }
        public string CustomerEmailId { get; set; }
        public string CustomerCity { get; set; }
        public string CustomerState { get; set; }
        public string CustomerVehicleCustomerId { get; set; }
        public string CustomerVehicleVehicleId { get; set; }
        /// <summary>
        /// CustomerVehicleIsOwner and InIsOwner are separate members. Setting one does not update
        /// the other, and this one defaults to false.
        /// </summary>
        public bool CustomerVehicleIsOwner { get; set; }
        public string VehicleId { get; set; }
        public string VehicleRegistrationNumber { get; set; }
        public string VehicleNumberPlate { get; set; }
        public string VehicleModelNumber { get; set; }
        public string CustomerVehicleModelId { get; set; }
        public dynamic CustomerVehicleModelName { get; set; }
        public string CustomerVehicleModelTagging { get; set; }
        public dynamic InIsOwner { get; set; }
        public dynamic Token { get; set; }
        public string Status { get; set; }
        public dynamic Message { get; set; }
        public string CustomerType { get; set; }
        public string Id { get; set; }
    }

    /// <summary>
    /// Ticket form model. The Required attributes on Description, SuggestionComment and
    /// OdometerReading drive validation, and the Display attributes provide labels. The odometer
    /// properties apply the same defaulting as in TicketOpenCloseModel, but swapped, as traced
    /// below.
    /// </summary>
    public class TicketModel
    {
        [Display(Name = "Ticket ID")]
        public string TicketId { get; set; }
        /// <summary>
        /// Under RequiredAttribute's default settings, null, empty and whitespace-only strings all
        /// fail this check.
        /// </summary>
        [Required]
        [Display(Name = "Remarks")]
        [DataType(DataType.MultilineText)]
        public string Description { get; set; }
        public List<string> listDescription { get; set; }
        public string AssignedTo { get; set; }
        public dynamic ReportedVia { get; set; }
        [Display(Name = "Ticket Status")]
        public int TicketStatus { get; set; }
        /// <summary>
        /// Held separately from TicketStatus, and nothing here keeps the two in step.
        /// </summary>
        public int CurrentTicketStatus { get; set; }
        public int Priority { get; set; }
        public dynamic CustomerScore { get; set; }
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
        public bool Isdeclined { get; set; }
        /// <summary>
        /// Dynamic here, unlike the int and int? forms in the other ticket classes.
        /// </summary>
        public dynamic EstimatedTimeForJobCompletion { get; set; }
        [Display(Name="SLA Time")]
        public int TotalTicketLifecycleTimeSla { get; set; }
        public string EstimatedTimeForJobCompletionSubmitTime { get; set; }
        public string VehicleRegisterNumber { get; set; }
        public dynamic BreakdownLocationLandmark { get; set; }
        public dynamic RouteId { get; set; }
        public dynamic CustomerContactNo { get; set; }
        public string TicketStatusAlias { get; set; }
        public dynamic Token { get; set; }
        public dynamic Status { get; set; }
        public dynamic Message { get; set; }
        public int UtcMinute { get; set; }
        public string RepairCost { get; set; }
        public int DefaultSlaTime { get; set; }
        public string SlaMissedReason { get; set; }
        /// <summary>
        /// Its error message is just "*", so the marker next to the field is the only visible
        /// signal of a failure.
        /// </summary>
        [Required(ErrorMessage = "*")]
        [DataType(DataType.MultilineText)]
        public string SuggestionComment { get; set; }
        public string JobCompleteResponseTime { get; set; }
        public string DefaultCol2 { get; set; }
        public string DefaultCol3 { get; set; }
        public dynamic OpenCloseStatus { get; set; }
        public string DealerOrServiceEnggContactNumber { get; set; }
        public string OpportunityLost { get; set; }
        public string _24HrsReason { get; set; }
        public string ChassisNo { get; set; }

        /// <summary>
        /// Public backing field starting at "0". A direct write can put null here, which the getter
        /// then replaces.
        /// </summary>
        public string _OdometerReading = "0";
        [Required(ErrorMessage ="*")]
        public string OdometerReading
        {
            // On read, a null or empty field becomes "0.0" and is stored, so an instance whose
            // value was cleared reads "0.0" from then on.
            get
            {
                if (string.IsNullOrEmpty(_OdometerReading))
                {
                    _OdometerReading = "0.0";
                }

                return _OdometerReading;
            }
            // Stores the value unchanged, including null or "". Normalisation waits until the next
            // read.
            set { _OdometerReading = value; }
        }
        /// <summary>
        /// Exists beside VehicleRegisterNumber above, and the two are not linked.
        /// </summary>
        public string VehicleRegistrationNumber { get; set; }
        public string _previous_odometer_reading = "0";

        /// <summary>
        /// The reverse of OdometerReading. The setter maps null or "" to "0.0". The getter maps a
        /// null or empty field to "", which can only happen through a direct write to the public
        /// field. An unset instance reads "0".
        /// </summary>
        public string PreviousOdometerReading
        {
            get
            {
                if (string.IsNullOrEmpty(_previous_odometer_reading)) { _previous_odometer_reading = ""; }

                return _previous_odometer_reading;
            }
            set
            {
                if (string.IsNullOrEmpty(value)) { _previous_odometer_reading = "0.0"; }
                else
                {
                    _previous_odometer_reading = value;
                }
            }
        }
        public string VehicleType { get; set; }


    }

    /// <summary>
    /// Status lookup entry whose Id and SequenceNo are nullable, so missing values stay null and do
    /// not become 0. Nothing here orders entries by SequenceNo.
    /// </summary>
    public class TicketStatus
    {
        public long? Id { get; set; }
        public string Alias { get; set; }

        public int? SequenceNo { get; set; }

        public string StatusName { get; set; }


        public string Status { get; set; }

        public string Token { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// Vehicle record. Isdeleted defaults to false when not supplied.
    /// </summary>
    public class VehicleModel
    {
        public string Id { get; set; }
        public string RegistrationNo { get; set; }
        public string VehicleNumberPlate { get; set; }
        public string ModelNumber { get; set; }
        public bool Isdeleted { get; set; }
        public dynamic Token { get; set; }
        public string Status { get; set; }
        public dynamic Message { get; set; }
        public string VehicleType { get; set; }
        public string VehicleInstallationDate { get; set; }
    }

    /// <summary>
    /// One escalation contact, tied to a dealer and a vehicle type. The Display attributes supply
    /// the column or field labels for name, level and phone.
    /// </summary>
    public class EscalationLevelList
    {

        public string DelaerId { get; set; }
        [Display(Name = "Manager Name")]
        public string ManagerName { get; set; }
        [Display(Name = "Manager Level")]
        public string ManagerLevel { get; set; }
        [Display(Name = "Manager Contact No.")]
        public string ManagerPhoneNo { get; set; }
        public string VehicleType { get; set; }
    }

    /// <summary>
    /// EscalationLevelList stays null until assigned, so code that iterates it must handle null as
    /// well as an empty list.
    /// </summary>
    public class EscalationMemberLevel
    {
        public dynamic Message { get; set; }
        public string Status { get; set; }
        public List<EscalationLevelList> EscalationLevelList { get; set; }
    }

    /// <summary>
    /// Vehicle type form model built on Models.Ticket.EscalationModel. It holds the new values
    /// together with old copies of the name, tagging and default SLA, plus Operation and IsDeleted
    /// flags.
    /// </summary>
    public class VehicleModelModel : Models.Ticket.EscalationModel
    {
        [Display(Name = "Vehicle Model")]
        [Required]
        public string VehicleTypeId { get; set; }
        [Display(Name = "Vehicles Model Number")]
        public string VehicleTypeName { get; set; }
        [Display(Name = "Product Variant")]
        [Required]
        public string VehicleTypeTagging { get; set; }

        public string Status { get; set; }

        public dynamic Message { get; set; }

        private bool variableIsDeleted;
        /// <summary>
        /// Behaves like an auto-property over the private field, so it defaults to false.
        /// </summary>
        public bool IsDeleted { get { return variableIsDeleted; } set { variableIsDeleted = value; } }

        /// <summary>
        /// A new instance starts with Operation set to "insert". Any other operation must be
        /// assigned, and nothing checks the allowed values.
        /// </summary>
        string variableOperation = "insert";
        public string Operation { get { return variableOperation; } set { variableOperation = value; } }

        /// <summary>
        /// Nullable and not required, so an empty form field binds as null and does not fail
        /// validation. The label says the unit is minutes.
        /// </summary>
        [Display(Name = "Default SLA (In Minutes)")]
        public int? DefaultSla { get; set; }

        /// <summary>
        /// Nothing in this class compares the old values with the new ones or sets IsChanged. That
        /// is left to the code that fills the model.
        /// </summary>
        public bool IsChanged { get; set; }

        /// <summary>
        /// The old values sit beside VehicleTypeName, VehicleTypeTagging and DefaultSla, and keep
        /// whatever was assigned to them.
        /// </summary>
        public string oldVehicleTypeName { get; set; }

        public string oldVehicleTypeTagging { get; set; }

        public Nullable<int> oldDefaultSla { get; set; }

        /// <summary>
        /// Optional, because it has no Required attribute.
        /// </summary>
        [Display(Name = "Udan Vehicles Model Number Id")]
        public string udanVehicleProductId { get; set; }

        [Display(Name = "Udan Vehicles Model Number Name")]
        public string udanVehicleProductName { get; set; }

    }

    /// <summary>
    /// Customer and vehicle entry form. It carries two parallel sets of contact fields,
    /// CustomerOwner* and Customer*, and most of them are required and format-checked. CustomerName
    /// and the CustomerMobile fields further down duplicate the Customer* data with no attributes.
    /// </summary>
    public class CustomerModel
    {
        public string CustomerId { get; set; } // internal customer Id
        [Required(ErrorMessage = "*")]
        [Display(Name = "Registration Number")]
        public string VehicleRegistrationNumber { get; set; }
        [Required(ErrorMessage = "*")]
        [Display(Name = "Model No.")]
        public string VehicleModelNumber { get; set; }
        [Required(ErrorMessage = "*")]
        [Display(Name = "Product Variant")]
        public string CustomerVehicleModelTagging { get; set; }
        
        /// <summary>
        /// The user sees the label "Chassis No.", but the value is stored in VehicleNumberPlate.
        /// Binding and mapping code must use the property name.
        /// </summary>
        [Required(ErrorMessage = "*")]
        [Display(Name = "Chassis No.")]
        public string VehicleNumberPlate { get; set; }

        /// <summary>
        /// Accepts ten digits in 3-3-4 groups, with optional parentheses around the first group and
        /// an optional dash, dot or space between groups. For example, "(987) 654-3210",
        /// "987.654.3210" and "9876543210" match. Eleven digits or a leading plus sign fail.
        /// RegularExpressionAttribute treats an empty value as valid, so Required is the check that
        /// rejects blanks.
        /// </summary>
        [Required(ErrorMessage = "*")]
        [RegularExpression(@"^\(?([0-9]{3})\)?[-. ]?([0-9]{3})[-. ]?([0-9]{4})$",
        ErrorMessage = "Entered phone format is not valid.")]
        [Display(Name = "Contact No.")]
        public string CustomerOwnerMobileNo1 { get; set; }
        /// <summary>
        /// Only ASCII letters and spaces are allowed. Digits, hyphens, apostrophes, dots and
        /// accented letters fail the check.
        /// </summary>
        [Required(ErrorMessage = "*")]
        [RegularExpression("^[a-zA-Z ]+$", ErrorMessage = "Only alphabets and spaces are allowed")]
        [Display(Name = "Name")]
        public string CustomerOwnerName { get; set; }
        /// <summary>
        /// The local part may use letters, digits, dot, underscore, plus, hyphen and apostrophe.
        /// After the @ come letters, digits, dots or hyphens, ending in a dot and at least two
        /// letters, so a domain with no dot fails.
        /// </summary>
        [Required(ErrorMessage = "*")]
        [Display(Name = "Email Id")]
        [RegularExpression(@"^[A-Za-z0-9._+\-\']+@[A-Za-z0-9.\-]+\.[A-Za-z]{2,}$", ErrorMessage = "Please enter correct email address.")]
        public string CustomerOwnerEmailId { get; set; }


        [Required(ErrorMessage = "*")]
        [Display(Name = "Address")]
        public string CustomerOwnerAddress { get; set; }
        /// <summary>
        /// Only the state field is required. CustomerOwnerStateName below has no attributes and is
        /// not checked against it.
        /// </summary>
        [Required(ErrorMessage = "*")]
        [Display(Name = "State")]
        public string CustomerOwnerState { get; set; }
        public string CustomerOwnerStateName { get; set; }

        [Required(ErrorMessage = "*")]
        [Display(Name = "City")]
        public string CustomerOwnerCity { get; set; }


        /// <summary>
        /// Same ten-digit pattern as CustomerOwnerMobileNo1, applied to the customer's own number.
        /// </summary>
        [Required(ErrorMessage = "*")]
        [RegularExpression(@"^\(?([0-9]{3})\)?[-. ]?([0-9]{3})[-. ]?([0-9]{4})$", ErrorMessage = "Entered phone format is not valid.")]
        [Display(Name = "Contact No.")]
        public string CustomerMobileNumber1 { get; set; }
        [Required(ErrorMessage = "*")]
        [RegularExpression("^[a-zA-Z ]+$", ErrorMessage = "Only alphabets and spaces are allowed")]
        [Display(Name = "Name")]
        public string CustomerCustomerName { get; set; }


        /// <summary>
        /// Not required, so a blank email passes. A non-blank value must still match the pattern.
        /// </summary>
        [Display(Name = "Email Id")]
        [RegularExpression(@"^[A-Za-z0-9._+\-\']+@[A-Za-z0-9.\-]+\.[A-Za-z]{2,}$", ErrorMessage = "Please enter correct email address.")]
        public string CustomerEmailId { get; set; }
        [Required(ErrorMessage = "*")]
        [Display(Name = "Address")]
        public string CustomerAddress { get; set; }


        [Required(ErrorMessage = "*")]
        [Display(Name = "State")]
        public string CustomerState { get; set; }
        public string CustomerStateName { get; set; }
        [Required(ErrorMessage = "*")]
        [Display(Name = "City")]
        public string CustomerCity { get; set; }

        [Display(Name = "Customer Alias")]
        public string CustomerAlias { get; set; }
        /// <summary>
        /// The extra contact numbers have no Required or format attribute, so any text is accepted.
        /// </summary>
        [Display(Name = "Contact Number2")]
        public string CustomerMobileNumber2 { get; set; }

        [Display(Name = "Contact Number3")]
        public string CustomerMobileNumber3 { get; set; }
        [Display(Name = "Owner Alias")]
        public string CustomerOwnerAlias { get; set; }

        [Display(Name = "Owner Contact Number")]
        public string CustomerOwnerMobileNo2 { get; set; }

        [Display(Name = "Owner Contact Number2")]
        public string CustomerOwnerMobileNo3 { get; set; }



        public string CustomerVehicleCustomerId { get; set; }
        public string CustomerVehicleVehicleId { get; set; }
        public string CustomerVehicleModelId { get; set; }
        public string CustomerVehicleModelName { get; set; }
        /// <summary>
        /// Defaults to false when the form does not post it.
        /// </summary>
        public bool CustomerVehicleIsOwnwer { get; set; }
        public string VehicleId { get; set; }
        public dynamic UtcMinute { get; set; }
        public dynamic TicketNo { get; set; }

        /// <summary>
        /// These duplicate the Customer* fields under other names. They are not validated and not
        /// synchronised with those fields.
        /// </summary>
        public string CustomerName { get; set; }
        public string CustomerMobile1 { get; set; }
        public dynamic CustomerMobile2 { get; set; }
        public dynamic CustomerMobile3 { get; set; }
        public string Token { get; set; }
        public string Status { get; set; }
        public string Message { get; set; }


    }

    /// <summary>
    /// Route record. Tagging and SlaTime are dynamic, so their types depend on whatever is bound to
    /// them.
    /// </summary>
    public class RouteModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Alias { get; set; }
        public dynamic Tagging { get; set; }
        public dynamic SlaTime { get; set; }

        public dynamic Token { get; set; }
        public dynamic Status { get; set; }
        public dynamic Message { get; set; }
        public int UtcMinute { get; set; }
    }

    /// <summary>
    /// Open-ticket activity entry. It matches CloseTicketActivityDetails except that the id member
    /// is Id here and TicketsClosedId there, and Status is a string here but dynamic there.
    /// </summary>
    public class OpenTicketActivityDetails
    {
        public dynamic TicketId { get; set; }
        public string Id { get; set; }
        public string ActivityTicketsOpenCreatedBy { get; set; }
        public string ActivityTicketsOpenCreationTime { get; set; }
        public string Remarks { get; set; }
        public string TicketStatusAlias { get; set; }
        public dynamic Token { get; set; }
        public string Status { get; set; }
        public dynamic Message { get; set; }
        public int UtcMinute { get; set; }
    }
    
    /// <summary>
    /// Close-ticket activity entry. Its key member is TicketsClosedId.
    /// </summary>
    public class CloseTicketActivityDetails
    {
        public dynamic TicketId { get; set; }
        public string TicketsClosedId { get; set; }
        public string ActivityTicketsCloseCreatedBy { get; set; }
        public string ActivityTicketsCloseCreationTime { get; set; }
        public string Remarks { get; set; }
        public string TicketStatusAlias { get; set; }
        public dynamic Token { get; set; }
        public dynamic Status { get; set; }
        public dynamic Message { get; set; }
        public int UtcMinute { get; set; }
    }

    /// <summary>
    /// Search request carrying engine, chassis and registration numbers and a vehicle type. It is
    /// the only one of the search models with a Status member.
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
    /// Chassis search request. It has no Status member, unlike Engine_SRCH_Model.
    /// </summary>
    public class CHASSIS_SRCH_Model
    {
        public string ChassisNo { get; set; }
        public string ChassisSearch { get; set; }
        public string VehRegNo { get; set; }
        public string Token { get; set; }
        public string Message { get; set; }
        public string VehicleType { get; set; }
        

    }

    /// <summary>
    /// OdoMeterReading is a plain string with none of the "0" or "0.0" defaulting used by the
    /// ticket classes' odometer properties.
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
    /// Dealer van entry with location, device state and workload fields. Limit is dynamic.
    /// NoOfAssignedTicket defaults to 0. RemainingTime is unparsed text.
    /// </summary>
    public class DealersOwnVanModel
    {
        public dynamic UserId { get; set; }
        public dynamic StateName { get; set; }
        public dynamic Limit { get; set; }
        public string DealerVanId { get; set; }
        public string DealerVanName { get; set; }
        public string DealerVanLattitude { get; set; }
        public string DealerVanLongitude { get; set; }
        public string DealerVanCity { get; set; }
        public string DealerVanState { get; set; }
        public string DeviceAlias { get; set; }
        public int NoOfAssignedTicket { get; set; }
        public string RemainingTime { get; set; }
        public string Type { get; set; }
        public string DeviceStatus { get; set; }
        public dynamic Token { get; set; }
        public dynamic Status { get; set; }
        public dynamic Message { get; set; }
        public int UtcMinute { get; set; }
        public string DealerSCode { get; set; }
        public string DealerOrVanContactNo { get; set; }

    }
}
