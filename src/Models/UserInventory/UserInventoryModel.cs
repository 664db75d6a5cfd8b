/*
 * Data shapes passed between the user-management views, the repository and the REST API: users,
 * organizations, dealers and principal dealers, states, cities, regions and a forgot-password
 * payload. Many members are dynamic, so a JSON response can fill them with whatever value type it
 * carries. Most shapes also carry Token and Message members. Display attributes only set the
 * labels that views print for a property, and several of those labels differ from the property
 * name.
 */
namespace NORROFEN.Models.UserInventory
{
    #region UserModel
    /// <summary>
    /// Joins the user's own fields with the organization's. Unlike UserCreateModel, most members
    /// are typed, and only Message and Token are dynamic.
    /// </summary>
    public class UserDetailsModel
    {
        public int UserId { get; set; }

        public string AuthEngineId { get; set; }

        public string UserName { get; set; }

        public string Designation { get; set; }

        public string ObjectId { get; set; }

        public int OrganizationId { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string Region { get; set; }

        public string Language { get; set; }

        public int TimeZoneId { get; set; }

        public string DisplayName { get; set; }

        public double OffsetInMinute { get; set; }

        public string DisplayId { get; set; }

        public string OrganizationName { get; set; }

        public string OrganizationAlias { get; set; }

        public string OrganizationCity { get; set; }

        public string OrganizationState { get; set; }

        public string OrganizationCountry { get; set; }

        public string OrganizationDescription { get; set; }

        public string OrganizationPath { get; set; }

        public string OrganizationDepth { get; set; }

        public string OrganizationColor { get; set; }

        public string OrganizationRegion { get; set; }

        public string Status { get; set; }

        public dynamic Message { get; set; }

        public dynamic Token { get; set; }

        public string VehicleTagging { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }
    }

    #endregion UserModel

    #region CityModel
    /// <summary>
    /// Filled by GetCityList.
    /// </summary>
    public class CityModel
    {
        /// <summary>
        /// StateId and StateAlias are dynamic here but strings in StateModel, so a city's state id
        /// can arrive as a number or as text without failing.
        /// </summary>
        public dynamic StateId { get; set; }

        public dynamic StateAlias { get; set; }

        public string CityId { get; set; }

        public string CityName { get; set; }

        public dynamic Token { get; set; }

        public dynamic Message { get; set; }
    }

    #endregion CityModel

    #region StateModel

    /// <summary>
    /// Filled by GetStateList, with the state id held as text.
    /// </summary>
    public class StateModel
    {
        public string StateId { get; set; }

        public string StateAlias { get; set; }

        public dynamic Token { get; set; }

        public dynamic Message { get; set; }
    }

    #endregion StateModel

    #region OrganizationModel
    public class OrganizationModel
    {
        public int Id { get; set; }

        public string OrganizationName { get; set; }

        /// <summary>
        /// Only Id, OrganizationName and Region are typed; the other descriptive fields are dynamic
        /// and keep the JSON value's own type.
        /// </summary>
        public dynamic Alias { get; set; }

        public dynamic City { get; set; }

        public dynamic State { get; set; }

        public dynamic Country { get; set; }

        public dynamic Description { get; set; }

        public dynamic Path { get; set; }

        public dynamic Depth { get; set; }

        public dynamic Color { get; set; }

        public string Region { get; set; }

        public dynamic Token { get; set; }

        public dynamic Message { get; set; }
    }


    #endregion OrganizationModel

    #region DealerModel

    /// <summary>
    /// Dealer row filled from the API, e.g. by GetNonUserDealersList. sDlrNamewithDealerId gives a
    /// display text that folds in the dealer code.
    /// </summary>
    public class DealerModel
    {
        public dynamic UserId { get; set; }
        public dynamic Token { get; set; }
        public dynamic Message { get; set; }

        public string DealerId { get; set; }

        /// <summary>
        /// Labelled "Dealer SCode" in views; it is a separate value from DealerId, which
        /// sDlrNamewithDealerId uses.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Dealer SCode")]
        public string NewDealerId { get; set; }

        public int OrganizationId { get; set; }

        public string DealerName { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "City")]
        public string DealerCity { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "State")]
        public string DealerState { get; set; }

        public string DealerDefaultLatitude { get; set; }

        public string DealerDefaultLongitude { get; set; }

        /// <summary>
        /// concatenated dealer code with dealer name
        /// </summary>
        public string sDlrNamewithDealerId
        {
            // Convert.ToString returns a string argument unchanged, so the test is a plain
            // null-or-empty check on DealerId.
            get
            {
                //if null or empty we can not load data from property
                if (System.Convert.ToString(DealerId) == "" || System.Convert.ToString(DealerId) == null)
                {
                    // With no id the name is returned alone, and the result is null if DealerName
                    // is null.
                    return DealerName;
                }
                else
                {
                  // Worked case: DealerName "North Depot" with DealerId "D12" gives "North Depot
                  // (D12)". A whitespace-only id is not caught above and yields "North Depot (
                  // )".
                  return DealerName + " (" + DealerId + ")";
                }
            }
        }
    }

    #endregion DealerModel

    #region UserCreateModel

    /// <summary>
    /// Returned by the repository's create, edit and list calls. The Display names set the view
    /// labels, so UserName is shown as "User Id/Email Id" and FirstName as "User Name".
    /// </summary>
    public class UserCreateModel
    {
        public int UserId { get; set; }

        /// <summary>
        /// Labelled as an email address; the repository's create and edit calls send UserName under
        /// this name.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Email Address")]
        public dynamic AuthEngineId { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "User Id/Email Id")]
        public string UserName { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "User Name")]
        public string FirstName { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "Designation")]
        public string Designation { get; set; }

        public dynamic ObjectId { get; set; }

        public int OrganizationId { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "City")]
        public string City { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "State")]
        public string State { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "Region")]
        public string Region { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "Language")]
        public string Language { get; set; }

        public int TimeZoneId { get; set; }

        public dynamic DisplayName { get; set; }

        /// <summary>
        /// Dynamic here, so an offset from the API binds whether it comes as a number or as text.
        /// </summary>
        public dynamic OffsetInMinute { get; set; }

        public dynamic DisplayId { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "Organization Name")]
        public dynamic OrganizationName { get; set; }

        public dynamic OrganizationAlias { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "Organization City")]
        public dynamic OrganizationCity { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "Organization State")]
        public dynamic OrganizationState { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "Organization Country")]
        public dynamic OrganizationCountry { get; set; }

        public dynamic OrganizationDescription { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "Organization Path")]
        public dynamic OrganizationPath { get; set; }

        public dynamic OrganizationDepth { get; set; }

        public dynamic OrganizationColor { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "Organization Region")]
        public dynamic OrganizationRegion { get; set; }

        public string Status { get; set; }

        public string Message { get; set; }

        public dynamic Token { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "Product Variant")]
        public string VehicleTagging { get; set; }

        public string StateId { get; set; }

        public string CityId { get; set; }

        public bool? IsDeleted { get; set; }

        /// <summary>
        /// Kept as a string rather than a bool, and labelled "User Locked" in views.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "User Locked")]
        public string IsLocked { get; set; }
    }
    #endregion UserCreateModel

    #region RegionModel

    /// <summary>
    /// One region name, as filled by GetRegionModel.
    /// </summary>
    public class RegionModel
    {
        public string RegionName { get; set; }

        public dynamic Token { get; set; }

        public dynamic Message { get; set; }

    }

    #endregion RegionModel
    #region ForgetPassword
    /// <summary>
    /// The @ prefix lets the keyword object be used as the class name; its members hold three
    /// address lists plus subject and message text.
    /// </summary>
    public class @object
    {
        public System.Collections.Generic.List <string>to { get; set; }
        public System.Collections.Generic.List<string> cc { get; set; }
        public System.Collections.Generic.List<string> bcc { get; set; }
        public string subject { get; set; }
        public string message { get; set; }
    }
    public class ForgotPassword
    {
        public string discription { get; set; }
        public object @object { get; set; }
        public object list { get; set; }
        public bool valid { get; set; }
    }
    #endregion

    #region DealerPrincipleCreateModel

    /// <summary>
    /// Carries a principal dealer and its organization to and from the dealer API. VanList and
    /// DealerChildList are dynamic, while DealerChildPrincipalList gives the child dealers a typed
    /// form.
    /// </summary>
    public class DealerPrincipleCreateModel
    {
        public dynamic Token { get; set; }
        public int OrganizationId { get; set; }

        public dynamic OrganizationName { get; set; }

        public dynamic OrganizationAlias { get; set; }

        public dynamic OrganizationCity { get; set; }

        public dynamic OrganizationState { get; set; }

        public dynamic OrganizationCountry { get; set; }

        public dynamic OrganizationDescription { get; set; }

        public dynamic OrganizationPath { get; set; }

        public dynamic OrganizationDepth { get; set; }

        public dynamic OrganizationColor { get; set; }

        public dynamic OrganizationRegion { get; set; }

        public dynamic Operation { get; set; }

        public dynamic IsDeleted { get; set; }

        public dynamic VanList { get; set; }

        public dynamic PrincipalDealerName { get; set; }

        public dynamic UserName { get; set; }

        public dynamic Designation { get; set; }

        public dynamic IsParent { get; set; }

        public dynamic DealerChildList { get; set; }

        public dynamic TimeZoneId { get; set; }

        public System.Collections.Generic.List<DealerChildPrincipalList> DealerChildPrincipalList { get; set; }

        public dynamic DealerId { get; set; }

        public dynamic DealerOrganizationId { get; set; }

        public dynamic DealerDealerName { get; set; }

        public dynamic DealerCity { get; set; }

        public dynamic DealerState { get; set; }

        public dynamic DealerDealerDefaultLattitude { get; set; }

        public dynamic DealerDealerDefaultLongitude { get; set; }

        public dynamic DealerContactNo { get; set; }

        public dynamic DealerContactNo2 { get; set; }

        public string Status { get; set; }

        public dynamic Message { get; set; }

    }

    /// <summary>
    /// One child dealer row. Its Display names set the column labels, e.g. DealerId shows as
    /// "SCode" and DealerContact1 as "Contact".
    /// </summary>
    public class DealerChildPrincipalList
    {
        [System.ComponentModel.DataAnnotations.Display(Name = "SCode")]
        public string DealerId { get; set; }

        public string DealerOrganizationId { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "Dealership Name")]
        public string DealerName { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "City")]
        public string DealerCity { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "State")]
        public string DealerState { get; set; }

        public string DealerLatitude { get; set; }

        public string DealerLongitude { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "Contact")]
        public string DealerContact1 { get; set; }

        /// <summary>
        /// DealerContact2 is the only dynamic member here, and it has no label.
        /// </summary>
        public dynamic DealerContact2 { get; set; }
    }

    #endregion DealerPrincipleCreateModel
}
