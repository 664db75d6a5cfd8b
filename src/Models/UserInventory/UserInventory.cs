using System.Collections.Generic;

namespace NORROFEN.Models.UserInventory
{
    #region UserInventory

    /// <summary>
    /// Form model of the user and principal dealer add/edit pages; the lists carry the multi-select
    /// values that the controller joins into VehicleTagging and DealerChildList.
    /// </summary>
    public class UserInventory
    {
        public int UserId { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "User Id/Email Id")]
        public string UserName { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "User Name")]
        public string FirstName { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "Password")]
        public string Password { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "Email Address")]
        public string EmailId { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "Designation")]
        public string Designation { get; set; }

        public string ObjectId { get; set; }

        public string OrganizationId { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "Organization Name")]
        public string OrganizationName { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "City")]
        public string City { get; set; }

        public string State { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "State")]
        public string StateName { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "Region")]
        public string Region { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "Language")]
        public string Language { get; set; }

        public string VehicleTagging { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "Product Variant")]
        public List<string> VehicleTaggingList { get; set; }

        public bool IsPrincipleDealer { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "Contact")]
        public string PrincipleDealerContactNo { get; set; }

        public string DealerChildList { get; set; }

        public List<string> ChildDealerList { get; set; }

        /// <summary>
        /// Nullable: the controller treats anything but true as "not deleted".
        /// </summary>
        public bool? IsDealerDeleted { get; set; }

        public bool? IsDeleted { get; set; }
    }

    #endregion UserInventory
}
