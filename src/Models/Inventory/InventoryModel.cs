/*
 * Defines view models for reasons, organizations, dealer fleets with their vans, and customers
 * with their vehicles, with DataAnnotations attributes that drive MVC labels and validation.
 * OrganizationChart extends InventoryModel and so carries all of its reason members; ManageFleet
 * extends UserInventory.DealerModel and holds a list of VanList entries; ManageOwner nests a list
 * of its own type. Several classes expose a deleted or released flag through a property that reads
 * and writes a public field, so state can be set through either one. The name-with-number
 * properties rebuild their display text from other members on every read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace NORROFEN.Models.Inventory
{
    #region InventoryModel

    /// <summary>
    /// Base model for a reason record; its IsDeleted flag is stored in a public field, not in an
    /// auto-property.
    /// </summary>
    public class InventoryModel
    {
        /// <summary>
        /// Backing store of IsDeleted; writing this field or the property changes what the other
        /// returns.
        /// </summary>
        public bool variableisDeleted;
        public int Id { get; set; }

        /// <summary>
        /// Required makes MVC model validation reject a missing or empty reason name; Display
        /// supplies the caption shown for it.
        /// </summary>
        [Required]
        [Display(Name = "Reason")]
        public string ReasonName { get; set; }

        public string ReasonAlias { get; set; }

        public int TypeId { get; set; }

        public string Token { get; set; }

        public string Message { get; set; }

        public int Status { get; set; }

        [Display(Name = "Reason Type")]
        public string TypeAlias { get; set; }

        public bool IsDeleted
        {
            get { return variableisDeleted; }
            set { variableisDeleted = value; }
        }

    } 
    #endregion

    #region OrganizationChart : InventoryModel
    /// <summary>
    /// Inherits every InventoryModel member, and because ReasonName is Required, validating an
    /// OrganizationChart demands a reason name as well as OrganizationName.
    /// </summary>
    public class OrganizationChart : InventoryModel
    {
        [Required]
        [Display(Name = "Organization Name")]
        public string OrganizationName { get; set; }
        public string Alias { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string Description { get; set; }
        public string Path { get; set; }
        public string Depth { get; set; }
        public string Color { get; set; }
        public string Region { get; set; }
        public string Parent { get; set; }

        public bool ServiceEngineerMobileApplicationBlocked { get; set; }
    } 
    #endregion

    #region ManageFleet :DealerModel
    /// <summary>
    /// The members added here give contact, organization, location and van details for one dealer;
    /// DealerId, used by sDlrNamewithDealerId, comes from UserInventory.DealerModel.
    /// </summary>
    public class ManageFleet :UserInventory.DealerModel
    {
        private List<VanList> lsVanList = new List<VanList>();
        public bool variableisDeleted;

        [Display(Name = "Contact No.")]
        public string DealerContactNo { get; set; }

        public string Status { get; set; }

        [Display(Name="Dealer Name")]
        public string DealerDealerName { get; set; }

        [Display(Name="Organization")]
        public int DealerOrganizationId { get; set; }

        public string DealerOrganizationName { get; set; }

        public string DealerStateName { get; set; }

        /// <summary>
        /// Recomputed on each read: if DealerContactNo is null or empty, only the dealer name is
        /// returned; otherwise the number is appended in parentheses, e.g. name "North" with number
        /// "98765" gives "North (98765)".
        /// </summary>
        public string sDlrNamewithContactNo
        {
            get
            {
                if (Convert.ToString(DealerContactNo) == "" || Convert.ToString(DealerContactNo) == null)
                {
                    return DealerDealerName;
                }
                else
                {
                    return DealerDealerName + " (" + DealerContactNo + ")";
                }
            }
        }

        public string CityId { get; set; }

        /// <summary>
        /// Starts as null, since it has no initializer, so a list must be assigned before vans are
        /// added.
        /// </summary>
        public List<VanList> VanList
        {
            get; set;
        }

        public string DealerDealerDefaultLattitude { get; set; }

        public string DealerDealerDefaultLongitude { get; set; }
        
        /// <summary>
        /// Reads and writes the public variableisDeleted field declared above.
        /// </summary>
        public bool IsDeleted
        {
            get { return variableisDeleted; }
            set { variableisDeleted = value; }
        }

        /// <summary>
        /// Same pattern as sDlrNamewithContactNo, but appends the inherited DealerId converted to
        /// text, e.g. name "North" with id 7 gives "North (7)"; null or empty text yields the name
        /// alone.
        /// </summary>
        public string sDlrNamewithDealerId
        {
            get
            {
                if (Convert.ToString(DealerId) == "" || Convert.ToString(DealerId) == null )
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
    #endregion

    #region VanList
    /// <summary>
    /// One van together with the service engineer assigned to it; its deleted and release flags
    /// live in the two public fields below.
    /// </summary>
    public class VanList
    {
        public bool variableVanisDeleted;
        public bool variableVanisRelease;

        public string VanId { get; set; }

        [Display(Name="Van Name")]
        public string VanAlias { get; set; }

        public string VanDefaultLatitude { get; set; }

        public string VanDefaultLongitude { get; set; }

        [Display(Name="Model")]
        public string VanModelName { get; set; }

        [Display(Name="Registration No.")]
        public string VanRegistrationNo { get; set; }

        public string VanregisteredAs { get; set; }

        [Display(Name="City")]
        public string VanCity { get; set; }

        [Display(Name="State")]
        public string VanState { get; set; }

        public string ServiceEngineerId { get; set; }

        /// <summary>
        /// Shares its caption with ServiceEngineerAlias, so both render under the same label.
        /// </summary>
        [Display(Name="EOS Team Member")]
        public string ServiceEngineerName { get; set; }

        [Display(Name = "EOS Team Member")]
        public string ServiceEngineerAlias { get; set; }

        public string ServiceEngineerImeiNumber { get; set; }

        [Display(Name="EOS Team Member Contact No.")]
        [RegularExpression(@"^\(?([0-9]{3})\)?[-. ]?([0-9]{3})[-. ]?([0-9]{4})$", ErrorMessage = "Please enter correct format")]
        public string ServiceEngineerContactNumber { get; set; }

        [Display(Name="License Key")]
        public string ServiceEngineerApplicationLicenseKey { get; set; }

        public bool ServiceEngineerMobileApplicationBlocked { get; set; }

        public int ServiceEngineerDeviceAlias { get; set; }

        public string ServiceEngineerPinPassword { get; set; }

        public string ServiceEngineerVanVanId { get; set; }

        public string ServiceEngineerVanServiceEngineerId { get; set; }

        public int vanStateId { get; set; }

        public int vanCityId { get; set; }

        [Display(Name="Inter State Visited")]
        public bool VanIsVisitedInterState { get; set; }
        
        /// <summary>
        /// Reads and writes variableVanisDeleted.
        /// </summary>
        public bool IsDeletedVan
        {
            get { return variableVanisDeleted; }
            set { variableVanisDeleted = value; }
        }
        [Display(Name="License Realease")]
        public bool IsVanRelease
        {
            // Reads variableVanisRelease, which the setter below writes.
            get { return variableVanisRelease; }
            set { variableVanisRelease = value; }
        }


    } 
    #endregion

    #region ManageOwner
    /// <summary>
    /// Combines one customer's details with one vehicle's details; plsVechileList nests further
    /// ManageOwner instances, so the same type serves both as the owner and as each list entry.
    /// </summary>
    public class ManageOwner
    {
        public bool variableisDeleted;
        public bool variableVechileIsDeleted;

        /// <summary>
        /// Name, mobile number and address are Required, each with its own error message shown when
        /// validation fails.
        /// </summary>
        [Display(Name = "Name")]
        [Required(ErrorMessage="Please Enter Name")]
        public string CustomerCustomerName { get; set; }

        [Display(Name="Mobile No.")]
        [Required(ErrorMessage = "Please Enter Mobile No.")]
        public string CustomerMobileNumber1 { get; set; }


        [Display(Name="Address")]
        [Required(ErrorMessage = "Please Enter Address")]
        public string CustomerAddress { get; set; }
      

        [Display(Name="City")]
        public string CustomerCity { get; set; }

        [Display(Name="State")]
        public string CustomerState { get; set; }

        public int CustomerStateIdNo { get; set; }

        [Display(Name="Email Id")]
        [DataType(DataType.EmailAddress)]
        public string CustomerEmailId { get; set; }

        /// <summary>
        /// Built on each read: the name alone when CustomerMobileNumber1 is null or empty,
        /// otherwise "name (mobile)", e.g. "Ravi" with "98765" gives "Ravi (98765)".
        /// </summary>
        [Display(Name="Fleet Owners Name")]
        public string OwnerNameWithContactNo
        {
            get
            {
                if (Convert.ToString(CustomerMobileNumber1) == "" || Convert.ToString(CustomerMobileNumber1) == null)
                {
                    return CustomerCustomerName;
                }
                else
                {
                    return CustomerCustomerName + " (" + CustomerMobileNumber1 + ")";
                }
            }
        }

        public string CustomerId { get; set; }

        /// <summary>
        /// Initialized to an empty list, so plsVechileList returns a list, not null, unless a
        /// caller assigns null.
        /// </summary>
        private List<ManageOwner> lsVechileList = new List<ManageOwner>();

        public List<ManageOwner> plsVechileList
        {
            get { return lsVechileList; }
            set { lsVechileList = value; }
        }

        public string VehicleId { get; set; }

        public bool CustomerVehicleIsOwner { get; set; }

        /// <summary>
        /// These vehicle fields are Required in the same class as the owner fields, so validating
        /// any ManageOwner checks them too.
        /// </summary>
        [Display(Name="Reg. No.")]
        [Required(ErrorMessage="Please Enter Reg. No.")]
        public string VehicleRegistrationNumber { get; set; }
        [Display(Name = "Chassis No.")]
        [Required(ErrorMessage = "Please Enter Chassis No.")]
        public string VehicleNumberPlate { get; set; }
        [Display(Name = "Model No.")]
        [Required(ErrorMessage = "Please Enter Model No.")]
        public string VehicleModelNumber { get; set; }
        [Display(Name = "Vehicle Type")]
        public string VehicleType { get; set; }
        public string Status { get; set; }
        public int OwnerStateId { get; set; }
        public string OwnerCityId { get; set; }

        public string Message { get; set; }
        public string Type { get; set; }

        public string Value { get; set; }
       
        [Display(Name="Product Variant")]
        public string CustomerVehicleModelTagging { get; set; }

        [Display(Name="Vehicle Installation Date")]
        public string VehicleInstallationDate { get; set; }

        [Display(Name = "Model No.")]
        public string CustomerVehicleModelName { get; set; }

        /// <summary>
        /// IsDeleted and IsDealetedVehicle read and write the two public fields declared at the top
        /// of the class.
        /// </summary>
        public bool IsDeleted
        {
            get { return variableisDeleted; }
            set { variableisDeleted = value; }
        }

        public bool IsDealetedVehicle
        {
            get { return variableVechileIsDeleted; }
            set { variableVechileIsDeleted = value; }
        }
        public bool IsKamUser { get; set; }
        public string LicenseKey { get; set; }
    } 
    #endregion
}
