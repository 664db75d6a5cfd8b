/*
 * Holds ticket, customer, vehicle, route, dealer or van, escalation, activity and feedback data as
 * plain classes. Nearly all members are auto-properties, and the logic sits in a few accessors.
 * Odometer readings turn blank text into "0.0". TicketOpenCloseModel reports whether its creation
 * time is more than 24 hours before now. CustomerModel turns a posted "on" into "true". Many
 * classes repeat Token, Status and Message members beside their own data, often with UtcMinute as
 * well. DataAnnotations attributes on TicketModel, CustomerModel and EscalationLevelList supply
 * labels and required and format checks, which MVC model validation applies when these types are
 * bound.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Web;
using System.Web.Mvc;
using System.ComponentModel.DataAnnotations;
using System.Web.Security;
using ExcelHelper;

namespace NORROFEN.Models.Ticket
{
    /// <summary>
    /// Flat ticket record. Most values are strings, including times, coordinates, cost, route id
    /// and odometer readings. Status, priority and the SLA values are ints, and
    /// TotalTicketCloseHours is a nullable double.
    /// </summary>
    public class TicketModel
    { 
        //For Creating Ticket
        [Display(Name = "Ticket ID")]
        public string TicketId { get; set; }

        /// <summary>
        /// Required with no custom message, so an empty or whitespace-only Remarks adds the default
        /// required-field error to ModelState. The multiline data type makes editor templates
        /// render a textarea.
        /// </summary>
        [Required]
        [Display(Name = "Remarks")]
        [DataType(DataType.MultilineText)]
        public string Description { get; set; }

        /// <summary>
        /// Created empty by the constructor, so callers can Add without a null check; it becomes
        /// null only if null is assigned later.
        /// </summary>
        public List<string> listDescription { get; set; }
        

        /// <summary>
        /// Backing fields for OdometerReading and PreviousOdometerReading. They are public, so code
        /// can write them directly and bypass the setters' blank-to-"0.0" rule. They start as "0",
        /// which is what a reader sees until something assigns them.
        /// </summary>
        public string _OdometerReading = "0";
            public string _previous_odometer_reading = "0";                        


        

        /// <summary>
        /// Only listDescription needs setting here, since the odometer fields get their "0" from
        /// their initializers.
        /// </summary>
        public TicketModel()
        {
            listDescription = new List<string>();
            
        }


        public string AssignedTo { get; set; }
       
        public string ReportedVia { get; set; }
        
        /// <summary>
        /// Numeric status. TicketStatusAlias and ticketPrevStatusAliasId carry text forms beside
        /// it, and no code in this class keeps them in step.
        /// </summary>
        [Display(Name = "Ticket Status")]
        public int TicketStatus { get; set; }
        public int Priority { get; set; }
       
        public string CustomerScore { get; set; }
        
        public string CreatedBy { get; set; }
      
        public string LastModifiedBy { get; set; }
      
        public string LastModifiedTime { get; set; }
       
        public string BreakdownLocation { get; set; }
      
        public string BreakdownLongitude { get; set; }
       
        public string BreakdownLattitude { get; set; }
       
        public string AssignedToUserId { get; set; }
      
        public string AssignedToUserLattitude { get; set; }
       
        public string AssignedToUserLongitude { get; set; }
       
        public bool Isdeclined { get; set; }
       
        public string EstimatedTimeForJobCompletion { get; set; }
        /// <summary>
        /// Non-nullable, so an unset value stays 0. TicketOpenCloseModel declares the same name as
        /// int? and can tell a missing value from zero.
        /// </summary>
        [Display(Name = "SLA Time")]
        public int TotalTicketLifecycleTimeSla { get; set; }
      
        public string EstimatedTimeForJobCompletionSubmitTime { get; set; }
       
        public string VehicleRegisterNumber { get; set; }
       
        public string BreakdownLocationLandmark { get; set; }
       
        public string RouteId { get; set; }
       
        public string CustomerContactNo { get; set; }
       
        public string TicketStatusAlias { get; set; }
       
        public string Token { get; set; }
       
        public string Status { get; set; }
        
        public string Message { get; set; }
       
        public int UtcMinute { get; set; }
       
        public string RepairCost { get; set; }
       
        public int DefaultSlaTime { get; set; }
       
        public string SlaMissedReason { get; set; }
        
        /// <summary>
        /// Required with "*" as its message. Any TicketModel that goes through model validation
        /// needs a non-blank suggestion comment as well as Remarks, or ModelState is invalid and
        /// only "*" is shown beside the field.
        /// </summary>
        [Required(ErrorMessage = "*")]
        [DataType(DataType.MultilineText)]
        public string SuggestionComment { get; set; }
        public string JobCompleteResponseTime { get; set; }
        public string DefaultCol2 { get; set; }
        public string DefaultCol3 { get; set; }
        public string StateName { get; set; }
        public string CityName { get; set; }
        
        public string CallerLanguage { get; set; }
        
        public string Warranty { get; set; }
        
        public string TollFreeeNoSource { get; set; }
        
        public string VehicleTagging { get; set; }

        public string OpportunityLost { get; set; }
        
        public string OpportunityLostType { get; set; }
        
        public string _24HrsReason { get; set; }
        /// <summary>
        /// Nullable, so null means no close duration was given rather than zero hours.
        /// </summary>
        public double?  TotalTicketCloseHours { get; set; }
        
        public string FeedBackAgenName { get; set; }
        
        public string ReasonBeyond24Hrs { get; set; }
        
        public string EstimateDistance { get; set; }
        
        public string KmCovered { get; set; }
        
        public string CallStatus { get; set; }
        public string TicketIdAlias { get; set; }

        public string OtherRemarks { get; set; }
       
        public string CreationTime { get; set; }
       
        public string ticketPrevStatusAliasId { get; set; }
        
        public string ChassisNo { get; set; }
        
        /// <summary>
        /// The setter stores "0.0" for null or empty input and keeps anything else unchanged, so a
        /// cleared form field reads back as "0.0". The getter's check fires only when
        /// _OdometerReading was written directly with null or "", and it then stores and returns ""
        /// rather than "0.0". For example, setting "" reads back "0.0", while assigning null to the
        /// field reads back "".
        /// </summary>
        public string OdometerReading
        {
            get
            {
                if (string.IsNullOrEmpty(_OdometerReading))
                {
                    _OdometerReading = "";
                }
                return _OdometerReading;
            }
            set
            {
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
        /// Same rules as OdometerReading, applied to _previous_odometer_reading. Blank input is
        /// stored as "0.0", a field blanked directly reads back as "", and a value that was never
        /// set reads as the initial "0".
        /// </summary>
        public string PreviousOdometerReading
        {
            get
            {
                if (string.IsNullOrEmpty(_previous_odometer_reading))
                {
                    _previous_odometer_reading = "";
                }
                return _previous_odometer_reading;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    _previous_odometer_reading = "0.0";
                }
                else
                {
                    _previous_odometer_reading = value;
                }
            }
        }
        public string VehicleType { get; set; }

        public string TicketClosedReason { get; set; }

        public string van_reached_punch_time { get; set; }
       
        /// <summary>
        /// Non-nullable DateTime, so it reads DateTime.MinValue until assigned.
        /// </summary>
        public DateTime positionDateTime { get; set; }

        public bool IsEPS { get; set; }
        public string EPS_prod_type { get; set; }

    }


    /// <summary>
    /// Pairs a ticket's TicketIdAlias with a van-reached time kept as text, plus the Token, Status
    /// and Message members the other models also carry.
    /// </summary>
    public class VanReachedTimeModel
    {
        public string Token { get; set; }
        public string VanReachedTime { get; set; }
        public string TicketIdAlias { get; set; }
        public string Status { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// Wider ticket record that also holds the assigned user's, organisation's and dealer's or
    /// van's details. Several members are typed object, so an assigned value keeps whatever runtime
    /// type it had. It has no validation attributes, and unlike in TicketModel, RouteId and
    /// EstimatedTimeForJobCompletion are ints here.
    /// </summary>
    public class TicketOpenCloseModel
    { 

        //For Creating Ticket
        public string TicketId { get; set; }

        public string Activity_TicketActivityId { get; set; }

        
        public string Description { get; set; }

        
        public string AssignedTo { get; set; }
       
        public object ReportedVia { get; set; }
       
        public int TicketStatus { get; set; }
        
        public int Priority { get; set; }
        
        public object CustomerScore { get; set; }
       
        public string CreatedBy { get; set; }
        /// <summary>
        /// Public backing field that CreationTimeMorethan24Hrs reads directly. It starts as "", so
        /// that check returns false until a time is set.
        /// </summary>
        public string _CreationTime = "";
       
        /// <summary>
        /// Passes straight through to _CreationTime without parsing, so an unreadable string is
        /// accepted here and fails only when CreationTimeMorethan24Hrs is read.
        /// </summary>
        public string CreationTime {
            get
            {
                return _CreationTime;
            }
            set
            {
                _CreationTime = value;

            } }
        
        public string LastModifiedBy { get; set; }
      
        public string LastModifiedTime { get; set; }

        public string BreakdownLocation { get; set; }
      
        public string BreakdownLongitude { get; set; }
       
        public string BreakdownLattitude { get; set; }
        
        public string current_lat { get; set; }
      
        public string current_long { get; set; }
       
        public string AssignedToUserId { get; set; }
       
        public string AssignedToUserLattitude { get; set; }
      
        public string AssignedToUserLongitude { get; set; }
      
        public bool Isdeclined { get; set; }
       
        public int EstimatedTimeForJobCompletion { get; set; }
      
        public int? TotalTicketLifecycleTimeSla { get; set; }
       
        public string EstimatedTimeForJobCompletionSubmitTime { get; set; }
       
        public string VehicleRegisterNumber { get; set; }
      
        public string BreakdownLocationLandmark { get; set; }
       
        public int RouteId { get; set; }
        
        public string CustomerContactNo { get; set; }
       
        public int UsersId { get; set; }
        
        public string UsersAuthEngineId { get; set; }
      
        public string UsersUserName { get; set; }
       
        public string UsersDesignation { get; set; }
       
        public object UsersObjectId { get; set; }
       
        public string UsersCity { get; set; }
       
        public string UsersState { get; set; }
       
        public object UsersRegion { get; set; }
       
        public string UsersLanguage { get; set; }
       
        public string TimezoneInfoDisplayName { get; set; }
        
        public string UserOrganizationName { get; set; }
       
        public string UserOrganizationAlias { get; set; }
      
        public object UserOrganizationCity { get; set; }
       
        public object UserOrganizationState { get; set; }
       
        public string UserOrganizationCountry { get; set; }
       
        public string UserOrganizationRegion { get; set; }
       
        public string DealerOrVanId { get; set; }
       
        public string DealerOrVanName { get; set; }
      
        public string DealerOrVanDefaultLattitude { get; set; }
       
        public string DealerOrVanDefaultLongitude { get; set; }
      
        public string DealerOrVanCity { get; set; }
       
        public string DealerOrVanState { get; set; }
        
        public string TicketStatusAlias { get; set; }
      
        public object RepairCost { get; set; }
       
        public int DefaultSlaTime { get; set; }
     
        public object SlaMissedReason { get; set; }
      
        public object SuggestionComment { get; set; }
        public string TicketClosedReason { get; set; }
        public object JobCompleteResponseTime { get; set; }
        public string DefaultCol2 { get; set; }
        public string DefaultCol3 { get; set; }
        
        public object Token { get; set; }
       
        public string Status { get; set; }
       
        public object Message { get; set; }
      
        public int UtcMinute { get; set; }
        public object OpenCloseStatus { get; set; }

        public string DealerOrServiceEnggContactNumber { get; set; }

        public string ReasonForcloseTicketmorethan24Hrs { get; set; }

        public string RemarkTicketNotClosed24Hours { get; set; }
        public string OpportunityLossReason { get; set; }

        public string EstimatedDistance { get; set; }
        public string ActualDistance { get; set; }
        public string Dealerdealer_name { get; set; }
        public string DealerContactNumber1 { get; set; }
        public string DealerCity { get; set; }
        public string DealerState { get; set; }
        public string ChassisNo { get; set; }
        /// <summary>
        /// ChassisNo and ChassisNumber are separate properties, and setting one leaves the other
        /// unchanged.
        /// </summary>
        public string ChassisNumber { get; set; }
       
        public string VehicleInstallationDate { get; set; }
        
        public string KmCovered { get; set; }

        
        public string WM_Name { get; set; }
       
        public string Dealer_Id { get; set; }
        
        public string Vehicle_tagging { get; set; }
        public string TicketIdAlias { get; set; }
        public string Device_Alias { get; set; }
        public string TripStart { get; set; }
        public string TripEnd { get; set; }
        /// <summary>
        /// Nullable number, while KmCovered beside it is kept as text.
        /// </summary>
        public double? VanKmCovered { get; set; }
        public string ticketPrevStatusAliasId { get; set; }
        // مدت زمانی که تیکت باز مانده
        public bool CreationTimeMorethan24Hrs
        {
            // Returns false for a null or empty creation time. Otherwise the text is parsed with
            // DateTime.Parse under the current culture, which throws FormatException for text it
            // cannot read. The parsed time is then compared with the local DateTime.Now.
            get
            {
                bool MoreThen24Hours = false;
                if (!string.IsNullOrEmpty(_CreationTime))
                {
                    DateTime dt = DateTime.Parse(_CreationTime);

                    
                    // Strings without zone information are taken as local time. Parse converts
                    // strings that carry an offset to local time before this subtraction.
                    TimeSpan ts = DateTime.Now - dt;
                    double Minits = ts.TotalMinutes;

                    // The span must be strictly greater than 1440 minutes (24 × 60). A ticket
                    // created exactly 24 hours ago gives 1440 and false, and one created 25 hours
                    // ago gives 1500 and true. A creation time in the future gives a negative span
                    // and false.
                    if (Minits > 1440)
                        MoreThen24Hours = true;
                    
                }
                return MoreThen24Hours;
            }
        }


        /// <summary>
        /// Reads and writes the _OdometerReading field declared below. The setter stores any value,
        /// including null. The getter turns null or "" into "0.0", stores that and returns it. So a
        /// blank reading comes back as "0.0" here, whereas TicketModel.OdometerReading returns ""
        /// for a field blanked directly.
        /// </summary>
        public string OdoMeter
        {
            get
            {
                if (string.IsNullOrEmpty(_OdometerReading))
                {
                    _OdometerReading = "0.0";
                }
                return _OdometerReading;
            }
            set
            {

                _OdometerReading = value;
            }
        }

        /// <summary>
        /// Public fields that start at "0". Writing them directly skips no rule here, because both
        /// getters handle blanks when the value is read.
        /// </summary>
        public string _OdometerReading = "0";

        public string _previous_odometer_reading = "0";

        /// <summary>
        /// Same read-side rule as OdoMeter: any value is stored, and null or "" is replaced by
        /// "0.0" on the next read.
        /// </summary>
        public string PreviousOdometerReading {
            get
            {
                if (string.IsNullOrEmpty(_previous_odometer_reading))
                {
                    _previous_odometer_reading = "0.0";
                }
                return _previous_odometer_reading;
            }
            set
            {

                _previous_odometer_reading = value;
            } }

        public string VehicleType { get; set; }

        public string FeedbackCallStatus { get; set; }
        public string TollFreeNoSource { get; set; }
        public string vehicle_warranty { get; set; }
        public string vehicle_amc { get; set; }
        public string vehicle_emission_norms { get; set; }
        public string vehicle_sales_date { get; set; }
        public string customer_type { get; set; }
        public string customer_id { get; set; }

        public string van_reached_punched_time { get; set; }

        public string OTP { get; set; }
    }

    /// <summary>
    /// Position record tied to chassis_no. Coordinates and odometer are strings, and
    /// positionDateTime stays DateTime.MinValue when not set.
    /// </summary>
    public class Telematic_Model
    {
        public string status { get; set; }
        public string latitude { get; set; }
        public string longitude { get; set; }
        public string chassis_no { get; set; }
        public DateTime positionDateTime { get; set; }
        public string odometer { get; set; }
    }

    /// <summary>
    /// Route record. Tagging, SlaTime, Token, Status and Message are object-typed, so their runtime
    /// type depends on whatever assigns them.
    /// </summary>
    public class RouteModel
    {
        public int Id { get; set; }

        public string Name { get; set; }
        public string Alias { get; set; }
        
        public object Tagging { get; set; }
       
        public object SlaTime { get; set; }
       
        public object Token { get; set; }
      
        public object Status { get; set; }
       
        public object Message { get; set; }
       
        public int UtcMinute { get; set; }

        public int Archieve { get; set; }
    }

    /// <summary>
    /// Form model for customer, owner and vehicle details. Required members use "*" as their
    /// message, so a blank field shows only an asterisk. The phone and email formats come from
    /// RegularExpression, which DataAnnotations does not apply to null or empty values, so the
    /// optional email fields may be left blank.
    /// </summary>
    public class CustomerModel
    {
        public string CustomerId { get; set; }

        [Display(Name = "Kam User")]
        public string KamUser { get; set; }

        [Display(Name = "Registration Number")]
        public string VehicleRegistrationNumber { get; set; }

        [Required(ErrorMessage = "*")]
        [Display(Name = "Model No.")]
        public string VehicleModelNumber { get; set; }
        
        [Required(ErrorMessage = "*")]
        [Display(Name = "Product Variant")]
        public string CustomerVehicleModelTagging { get; set; }

        /// <summary>
        /// The property is VehicleNumberPlate, but its label is "Chassis No.", so a form that uses
        /// the label asks for the chassis number here. Engine_no below is required as well.
        /// </summary>
        [Required(ErrorMessage = "*")]
        [Display(Name = "Chassis No.")]
        public string VehicleNumberPlate { get; set; }

        [Required(ErrorMessage = "*")]
        [Display(Name = "Engine No.")]
        public string Engine_no { get; set; }

        /// <summary>
        /// Labelled "Breakdown Reason" and required, so a bound model without it fails validation.
        /// </summary>
        [Required(ErrorMessage = "*")]
        [Display(Name = "Breakdown Reason")]
        public string nature_of_problem_creation_eps { get; set; }

        [Display(Name = "Vehicle Type")]
        public string VehicleType { get; set; }

        /// <summary>
        /// InstallationDate and VehicleInstallationDate share the label "Vehicle Installation Date"
        /// but are stored separately. Both are strings, so no date format is checked.
        /// </summary>
        [Display(Name = "Vehicle Installation Date")]
        public string InstallationDate { get; set; }

        [Display(Name = "Vehicle Installation Date")]
        public string VehicleInstallationDate { get; set; }

        /// <summary>
        /// Accepts exactly ten digits in groups of three, three and four. The first group may be
        /// wrapped in parentheses, and the groups may be separated by one hyphen, dot or space.
        /// "(987) 654-3210", "987.654.3210" and "9876543210" match, while a leading country code or
        /// nine digits fail. A blank value fails only the Required check.
        /// </summary>
        [Required(ErrorMessage = "*")]
        [RegularExpression(@"^\(?([0-9]{3})\)?[-. ]?([0-9]{3})[-. ]?([0-9]{4})$", ErrorMessage = "Please enter correct format")]
        [Display(Name = "Contact No.")]
        public string CustomerOwnerMobileNo1 { get; set; }

        [Required(ErrorMessage = "*")]
        [Display(Name = "Name")]
        public string CustomerOwnerName { get; set; }

        /// <summary>
        /// The local part may use letters, digits and . _ + - and the apostrophe. The domain may
        /// use letters, digits, dots and hyphens, and must end in a dot followed by two or more
        /// letters, so a domain ending in a one-letter or numeric label fails. The field is not
        /// required, so an empty value passes.
        /// </summary>
        [Display(Name = "Email Id")]
        [RegularExpression(@"^[A-Za-z0-9._+\-\']+@[A-Za-z0-9.\-]+\.[A-Za-z]{2,}$",
        ErrorMessage = "Please enter correct email address.")]
        public string CustomerOwnerEmailId { get; set; }


        [Display(Name = "Address")]
        public string CustomerOwnerAddress { get; set; }

        /// <summary>
        /// The required state value is paired with CustomerOwnerStateName, which has no validation,
        /// and no code here links the two.
        /// </summary>
        [Required(ErrorMessage = "*")]
        [Display(Name = "State")]
        public string CustomerOwnerState { get; set; }

        public string CustomerOwnerStateName { get; set; }

        [Required(ErrorMessage = "*")]
        [Display(Name = "City")]
        public string CustomerOwnerCity { get; set; }

        /// <summary>
        /// Same ten-digit pattern and "*" messages as CustomerOwnerMobileNo1, applied to the
        /// customer's own number.
        /// </summary>
        [Required(ErrorMessage = "*")]
        [RegularExpression(@"^\(?([0-9]{3})\)?[-. ]?([0-9]{3})[-. ]?([0-9]{4})$", ErrorMessage = "Please enter correct format")]
        [Display(Name = "Contact No.")]
        public string CustomerMobileNumber1 { get; set; }

        [Required(ErrorMessage = "*")]
        [Display(Name = "Name")]
        public string CustomerCustomerName { get; set; }

        /// <summary>
        /// Same email pattern as the owner's email and likewise optional, so an empty value passes.
        /// </summary>
        [Display(Name = "Email Id")]
        [RegularExpression(@"^[A-Za-z0-9._+\-\']+@[A-Za-z0-9.\-]+\.[A-Za-z]{2,}$",
       ErrorMessage = "Please enter correct email address.")]
        public string CustomerEmailId { get; set; }

        [Display(Name = "Address")]
        public string CustomerAddress { get; set; }

        /// <summary>
        /// Unlike the owner's State and City, the customer's State and City carry no Required
        /// attribute.
        /// </summary>
        [Display(Name = "State")]
        public string CustomerState { get; set; }
        public string CustomerStateName { get; set; }

        [Display(Name = "City")]
        public string CustomerCity { get; set; }

        [Display(Name = "Customer Alias")]
        public string CustomerAlias { get; set; }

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
        /// Plain bool, so it reads false when no value is bound.
        /// </summary>
        public bool CustomerVehicleIsOwnwer { get; set; }
      
        public string VehicleId { get; set; }
       
        public object UtcMinute { get; set; }
       
        public object TicketNo { get; set; }

        public string CustomerName { get; set; }
      
        public string CustomerMobile1 { get; set; }
      
        public object CustomerMobile2 { get; set; }
      
        public object CustomerMobile3 { get; set; }
       
        public string Token { get; set; }
      
        public string Status { get; set; }
       
        public string Message { get; set; }
        

        public string selection { get; set; }
        /// <summary>
        /// Starts as the text "false", not null, so a model that was never bound reads as not
        /// updated.
        /// </summary>
        private string _thirdPartyInfoupdatedornot = "false";
        /// <summary>
        /// A checked HTML checkbox posts "on". The getter turns that into "true" and stores it, so
        /// later reads and serialisation see "true". Any other value, such as "false" or a null
        /// bound from an empty field, is returned as posted.
        /// </summary>
        public string thirdPartyInfoupdatedornot {
            get
            {
                if(string.Equals(_thirdPartyInfoupdatedornot, "on", StringComparison.OrdinalIgnoreCase))
                {
                    _thirdPartyInfoupdatedornot = "true";
                }
                return _thirdPartyInfoupdatedornot;
            }
            set
            {
                _thirdPartyInfoupdatedornot = value;
            }
        }

        public string CustomerType { get; set; }
        public string Id { get; set; }

        public string RegistrationNumber { get; set; }

        public int Archieve { get; set; }

    }

    /// <summary>
    /// Wraps a list of CustomerModel. There is no constructor, so the list stays null until it is
    /// assigned.
    /// </summary>
    public class CustomerNameModel
    {
        public List<CustomerModel> customerName { get; set; }
    }

    /// <summary>
    /// Customer and vehicle record without validation attributes. It spells the ownership flag
    /// CustomerVehicleIsOwner, while CustomerModel uses CustomerVehicleIsOwnwer, and InIsOwner
    /// beside it is object-typed.
    /// </summary>
    public class CustomerOwnerModel
    {
        public string CustomerId { get; set; }
       
        public string CustomerCustomerName { get; set; }
       
        public string CustomerAlias { get; set; }
       
        public string CustomerMobileNumber1 { get; set; }
       
        public object CustomerMobileNumber2 { get; set; }
       
        public object CustomerMobileNumber3 { get; set; }
      
        public string CustomerAddress { get; set; }
       
        public string CustomerEmailId { get; set; }
      
        public string CustomerCity { get; set; }
      
        public string CustomerState { get; set; }


        public string CustomerVehicleCustomerId { get; set; }
       
        public string CustomerVehicleVehicleId { get; set; }
      
        public bool CustomerVehicleIsOwner { get; set; }
       
        public string VehicleId { get; set; }
       
        public string VehicleRegistrationNumber { get; set; }
     
        public string VehicleNumberPlate { get; set; }
      
        public string VehicleModelNumber { get; set; }
     
        public string CustomerVehicleModelId { get; set; }
       
        public object CustomerVehicleModelName { get; set; }
        
        public string CustomerVehicleModelTagging { get; set; }
       
        public object InIsOwner { get; set; }
        
        public object Token { get; set; }
      
        public string Status { get; set; }
      
        public object Message { get; set; }
      
        public string CustomerType { get; set; }
        public string Id { get; set; }
    }

    /// <summary>
    /// Holds the installation date twice: VehicleInstallationDate as text and
    /// VehicleInstallationDate1 as a non-nullable DateTime that reads DateTime.MinValue until set.
    /// No code here converts one into the other.
    /// </summary>
    public class VehicleModel
    {
        public string Id { get; set; }
      
        public string RegistrationNo { get; set; }
     
        public string VehicleNumberPlate { get; set; }
       
        public string ModelNumber { get; set; }
      
        public bool Isdeleted { get; set; }
       
        public object Token { get; set; }
      
        public string Status { get; set; }
     
        public object Message { get; set; }
     
        public string VehicleType { get; set; }
        
        public string VehicleInstallationDate { get; set; }

        public DateTime VehicleInstallationDate1 { get; set; }

    }

    /// <summary>
    /// Vehicle type and model record. IsDeleted and Archieve are separate members, and setting one
    /// does not change the other.
    /// </summary>
    public class VehicleModelModel
    {
       
        public object Token { get; set; }
       
        public string VehicleTypeId { get; set; }
       
        public string VehicleTypeName { get; set; }
        
        public string VehicleTypeTagging { get; set; }
        
        public object Status { get; set; }
       
        public object Message { get; set; }
       
        public object Operation { get; set; }
       
        public bool IsDeleted { get; set; }


        public string udanVehicleProductId { get; set; }
        public string udanVehicleProductName { get; set; }

        public string VehicleModelCode { get; set; }
        public string VehicleTypeModelNumber { get; set; }
        public int Archieve { get; set; }
    }

    /// <summary>
    /// Has the same five members as FeedbackSuggestionComplaintModel: an int Id, a reason name and
    /// alias, and a type id and alias.
    /// </summary>
    public class VehicleTypeModel
    {
        public int Id { get; set; }

        public string ReasonName { get; set; }
        public string ReasonAlias { get; set; }

        public string TypeId { get; set; }
        public string TypeAlias { get; set; }
    }

    /// <summary>
    /// Status, UtcMinute and the ownership flag are nullable, so null means the value was not
    /// supplied rather than 0 or false. Other classes type the same members as object, int or bool.
    /// </summary>
    public class CustomerVehicleModel
    {
       
        public string Token { get; set; }
     
        public int? Status { get; set; }
    
        public int? UtcMinute { get; set; }
    
        public string Message { get; set; }
      
        public string TicketNo { get; set; }
     
        public string CustomerId { get; set; }
     
        public string CustomerName { get; set; }
      
        public string CustomerAlias { get; set; }
      
        public string CustomerMobile1 { get; set; }
     
        public string CustomerMobile2 { get; set; }
      
        public string CustomerMobile3 { get; set; }
      
        public string CustomerAddress { get; set; }
      
        public string CustomerEmailId { get; set; }
       
        public string CustomerCity { get; set; }
        
        public string CustomerState { get; set; }
      
        public string CustomerVehicleCustomerId { get; set; }
      
        public string CustomerVehicleVehicleId { get; set; }
       
        public bool? CustomerVehicleIsOwnwer { get; set; }
        
        public string VehicleId { get; set; }
      
        public string VehicleRegistrationNumber { get; set; }
     
        public string VehicleNumberPlate { get; set; }
      
        public string VehicleModelNumber { get; set; }
    }

    /// <summary>
    /// One escalation contact for the dealer in DelaerId. The Display names label the manager's
    /// name, level and phone when the contact is rendered.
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
    /// Wraps the contact list, which stays null until assigned because there is no constructor.
    /// </summary>
    public class EscalationMemberLevel
    {
        public object Message { get; set; }
        public string Status { get; set; }

        public List<EscalationLevelList> EscalationLevelList { get; set; }
    }

    /// <summary>
    /// Status lookup entry with a nullable Id and SequenceNo. Inside the ticket models, which
    /// declare an int property named TicketStatus, the bare name TicketStatus refers to that
    /// property and not to this class.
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
    /// Dealer or van entry with coordinates, device alias and status, a NoOfAssignedTicket count
    /// and RemainingTime as text. UserId, StateName and Limit are object-typed.
    /// </summary>
    public class VanDealerModel
    {
        public object UserId { get; set; }
        public object StateName { get; set; }
        public object Limit { get; set; }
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


        public object Token { get; set; }
        public object Status { get; set; }
        public object Message { get; set; }
        public int UtcMinute { get; set; }
        public string DealerSCode { get; set; } 
        public string DealerOrVanContactNo { get; set; }
    }

    /// <summary>
    /// Entry for a ticket's open activity. The close counterpart below names its key
    /// TicketsClosedId and types Status as object.
    /// </summary>
    public class OpenTicketActivityDetails
    {
        public object TicketId { get; set; }
        public string Id { get; set; }
        public string ActivityTicketsOpenCreatedBy { get; set; }
        public string ActivityTicketsOpenCreationTime { get; set; }
        public string Remarks { get; set; }
        public string TicketStatusAlias { get; set; }

        public object Token { get; set; }
        public string Status { get; set; }
        public object Message { get; set; }
        public int UtcMinute { get; set; }
    }

    public class CloseTicketActivityDetails
    {
        public object TicketId { get; set; }
        public string TicketsClosedId { get; set; }
        public string ActivityTicketsCloseCreatedBy { get; set; }
        public string ActivityTicketsCloseCreationTime { get; set; }
        public string Remarks { get; set; }
        public string TicketStatusAlias { get; set; }
        public object Token { get; set; }
        public object Status { get; set; }
        public object Message { get; set; }
        public int UtcMinute { get; set; }
    }

    /// <summary>
    /// Reason lookup entry with the same shape as VehicleTypeModel.
    /// </summary>
    public class FeedbackSuggestionComplaintModel
    { 
        public int Id { get; set; }
        public string ReasonName { get; set; }
        public string ReasonAlias { get; set; }

        public string TypeId { get; set; }
        public string TypeAlias { get; set; }
    }

    /// <summary>
    /// Feedback record in which each FeedBack… member holds one answer as text, so no score range
    /// is enforced here. TicketId ties the record to its ticket.
    /// </summary>
    public class FeedBackModelOld
    {
        public string Token { get; set; }
        public string Status { get; set; }
        public string Message { get; set; }
        public string TicketId { get; set; }

        public string ReasonMoreThan24Hrs { get; set; }
        public string CallStatus { get; set; }
        
        public string SuggestionComplaint { get; set; }

        public string Complaint { get; set; }

        public string FeedBackEaseOfGettingCall { get; set; }
        public string FeedBackResponseOfCallCenter { get; set; }
        public string FeedBackTimelyUpdationByDealer { get; set; }
        public string FeedBackTotalRepairTime { get; set; }
        public string FeedBackEosCharges { get; set; }
        public string FeedBackOverAllExperience { get; set; }
        public string OtherRemark { get; set; }
        public string FeedBackagent { get; set; }
        public string CreationTime { get; set; }
        public int UtcMinute { get; set; }
    }
}
