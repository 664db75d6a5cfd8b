/*
 * Form model for a customer (owner) and that owner's vehicles. DataAnnotations attributes provide
 * labels and required-field rules. OwnerNameWithContactNo builds a display string from name and
 * mobile. Two public bool fields back the IsDeleted and IsDealetedVehicle properties, so a write
 * through the field or through the property changes the same value. The vehicle list is a
 * self-typed List<ManageOwner> that starts empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Web;

namespace NORROFEN.Models.Report
{
    /// <summary>
    /// Owner fields and vehicle fields live on the same class, and each vehicle in plsVechileList
    /// is another ManageOwner instance.
    /// </summary>
    public class ManageOwner
    {
        //----------begin here the Owner------------- 
        [Display(Name = "Name")]
        [Required(ErrorMessage = "Please Enter Name")]
        public string CustomerCustomerName { get; set; }

        /// <summary>
        /// Required, so MVC validation rejects null, empty or whitespace-only input with the given
        /// message.
        /// </summary>
        [Display(Name = "Mobile No.")]
        [Required(ErrorMessage = "Please Enter Mobile No.")]
        public string CustomerMobileNumber1 { get; set; }

        [Display(Name = "Address")]
        [Required(ErrorMessage = "Please Enter Address")]
        public string CustomerAddress { get; set; }

        [Display(Name = "City")]
        public string CustomerCity { get; set; }

        [Display(Name = "State")]
        public string CustomerState { get; set; }
        //----------end here the Owner------------- 

        public int CustomerStateIdNo { get; set; }

        /// <summary>
        /// DataType only tags the value as an email for display and editor templates. It adds no
        /// Required rule, so an empty value passes.
        /// </summary>
        [Display(Name = "Email Id")]
        [DataType(DataType.EmailAddress)]
        public string CustomerEmailId { get; set; }

        /// <summary>
        /// Returns the name alone when the mobile is null or "", and otherwise returns "name
        /// (mobile)". For example, "Ravi" with "98000" gives "Ravi (98000)". A whitespace-only
        /// mobile still takes the second branch, and a null name concatenates as empty. It is
        /// read-only, so model binding never sets it.
        /// </summary>
        [Display(Name = "Customers")]
        public string OwnerNameWithContactNo
        {
            get
            {
                if (Convert.ToString(this.CustomerMobileNumber1) == "" || Convert.ToString(this.CustomerMobileNumber1) == null)
                {
                    return this.CustomerCustomerName;
                }
                else
                {
                    return this.CustomerCustomerName + " (" + this.CustomerMobileNumber1 + ")";
                }
            }
        }

        public string CustomerId { get; set; }

        /// <summary>
        /// Public backing field for IsDeleted. Setting it directly has the same effect as setting
        /// the property.
        /// </summary>
        public bool variableisDeleted;

        //----------begin here the Vehicle-------------
        List<ManageOwner> lsVechileList = new List<ManageOwner>();

        /// <summary>
        /// Wraps lsVechileList, which starts as an empty list, so reads are non-null unless null is
        /// assigned through the setter.
        /// </summary>
        public List<ManageOwner> plsVechileList
        {
            get { return lsVechileList; }
            set { lsVechileList = value; }
        }

        public string VehicleId { get; set; }

        public bool CustomerVehicleIsOwner { get; set; }

        [Display(Name = "Reg. No.")]
        [Required(ErrorMessage = "Please Enter Reg. No.")]
        public string VehicleRegistrationNumber { get; set; }

        /// <summary>
        /// The property is named VehicleNumberPlate, but its label and required message both say
        /// "Chassis No.", so validation errors show that text.
        /// </summary>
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


        [Display(Name = "Product Variant")]
        public string CustomerVehicleModelTagging { get; set; }

       
        [Display(Name = "Vehicle Installation Date")]
        public string VehicleInstallationDate { get; set; }

        /// <summary>
        /// Public backing field for IsDealetedVehicle, kept separate from variableisDeleted so the
        /// vehicle and owner deletion flags are independent.
        /// </summary>
        public bool variableVechileIsDeleted;

        
        /// <summary>
        /// A pass-through to variableisDeleted. It defaults to false.
        /// </summary>
        public bool IsDeleted
        {
            get { return variableisDeleted; }
            set { variableisDeleted = value; }
        }

        /// <summary>
        /// A pass-through to variableVechileIsDeleted. It defaults to false.
        /// </summary>
        public bool IsDealetedVehicle
        {
            get { return variableVechileIsDeleted; }
            set { variableVechileIsDeleted = value; }
        }       
    }
}
