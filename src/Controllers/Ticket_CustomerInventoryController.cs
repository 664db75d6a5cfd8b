/*
 * Serves the customer and vehicle inventory screens. GET actions fill ViewBag with sorted dropdown
 * lists and return partial views. AJAX actions return JSON built from
 * TicketAdministrationRepository lookups. POST actions normalize the registration number, submit
 * the customer through the repository's Restful_ methods and report the outcome as a Flag. Each
 * action first assigns a new repository to the shared objTicketAdministrationRepository field, so
 * no lookup result carries over between actions. Every action writes an opening log entry with its
 * label and a timestamp. On any exception it writes the message to the error log plus a closing
 * entry, then rethrows.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using NORROFEN.Models;
using NORROFEN.Models.UserInventory;
using NORROFEN.Models.Ticket;
using RestSharp;
using ExcelHelper;
using System.Data;
using Newtonsoft.Json;
using LoggingHelper;
namespace NORROFEN.Controllers
{
    /// <summary>
    /// The attribute sits on the class, so it applies to every action below, GET and POST alike.
    /// </summary>
    [MvcApplication.SessionExpire]
    public class Ticket_CustomerInventoryController : Controller
    {
        /// <summary>
        /// Each action assigns a new repository here before its first lookup, so the field never
        /// holds state from a previous call.
        /// </summary>
        TicketAdministrationRepository objTicketAdministrationRepository;
        /// <summary>
        /// One logger instance per controller; every action calls AddLogFile and ErrorLogFile on it
        /// with the path and flag fields below.
        /// </summary>
        LoggingUtility objLog = new LoggingUtility();
        /// <summary>
        /// Resolved once per controller instance, in the field initializer, by mapping the
        /// configured PathLog value through the current HTTP context. That means the controller can
        /// only be constructed while a request is in progress.
        /// </summary>
        string path = System.Web.HttpContext.Current.Server.MapPath(ConfigurationManager.AppSettings["PathLog"]);
        /// <summary>
        /// Passed as the last argument of every AddLogFile call. ErrorLogFile calls receive
        /// errorlogtf instead.
        /// </summary>
        String logtf = ConfigurationManager.AppSettings["Log"];
        String errorlogtf = ConfigurationManager.AppSettings["ErrorLog"];

        #region Restful Client
        /// <summary>
        /// The static settings are read once, when the class is first used. Calling ToString on a
        /// missing key throws during type initialization, which affects every action rather than a
        /// single request.
        /// </summary>
        private static string _appName = ConfigurationManager.AppSettings["ApplicationName"].ToString();
        private static string _securityToken = ConfigurationManager.AppSettings["RESTfulSecurityToken"].ToString();
        /// <summary>
        /// These per-instance fields start null and are never assigned in the actions shown.
        /// </summary>
        private string _timeOffSetMinutes = null;
        private string _LoginUserId = null;
        private static string _TimeZoneId = ConfigurationManager.AppSettings["TimeZoneId"].ToString();
        private static string _RestClientUrl = ConfigurationManager.AppSettings["RestfulApiUrl"].ToString();
        #endregion Restful Client
        #region Create New Customer
        /// <summary>
        /// GET form for a new customer. It loads states, vehicle models and vehicle types into
        /// ViewBag dropdowns and echoes the three query values back to the partial view.
        /// </summary>
        public ActionResult Create(string VRegistrationNo, string KamUser, string Chassis_Number)
        {
             // Opening log entry. The matching closing entry is the timestamp-only AddLogFile call
             // just before each return or rethrow.
             objLog.AddLogFile("CustomerInventory_Create", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                // Each state becomes an option showing StateAlias and posting StateId. OrderBy is
                // deferred, so the sort runs when the view enumerates ViewBag.StateList.
                List<StateModel> lstState = objTicketAdministrationRepository.GetStateList();
                var List = new List<SelectListItem>();
                
                foreach (StateModel data in lstState) { List.Add(new SelectListItem() { Text = data.StateAlias, Value = data.StateId }); }
                ViewBag.StateList = List.OrderBy(o => o.Text); 

                //Vehicle Model
                List<VehicleModelModel> lstVehicleModel = objTicketAdministrationRepository.GetVehicleModelList().Where(w => w.IsDeleted.Equals(false)).ToList();
                // Built from GetVehicleModelList after dropping models whose IsDeleted is true.
                // Options show VehicleTypeName and post VehicleTypeId.
                var VehicleModelList = new List<SelectListItem>();

                foreach (VehicleModelModel data in lstVehicleModel) { VehicleModelList.Add(new SelectListItem() { Text = data.VehicleTypeName, Value = data.VehicleTypeId }); }
                ViewBag.VehicleModelNo = VehicleModelList.OrderBy(o => o.Text); 

                // Vehicle types are not filtered for deletion here.
                List<VehicleTypeModel> lstVehicleType = objTicketAdministrationRepository.GetVehicleTypeList();
                var VehicleList = new List<SelectListItem>();
                // Text and Value are both ReasonName, so the form posts the type's name rather
                // than an id.
                foreach (VehicleTypeModel data in lstVehicleType) { VehicleList.Add(new SelectListItem() { Text = data.ReasonName, Value = data.ReasonName }); }
                ViewBag.VehicleType = VehicleList.OrderBy(o => o.Text); 
                // The query values pass through unchanged, with no case or separator
                // normalization. A missing value reaches the view as null.
                ViewBag.VRegNo = VRegistrationNo;
                ViewBag.IsKamUser = KamUser;
                ViewBag.ChassisNumber = Chassis_Number; 
                // An empty list still gives the view a non-null Service collection to enumerate.
                var ServiceList = new List<SelectListItem>();
                ViewBag.Service = ServiceList;
   
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return PartialView();
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("CustomerInventory_Create", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                // Reached after both log writes, so the exception is recorded before it propagates
                // to the MVC pipeline.
                throw ex;
            }
        }
        #endregion Create New Customer
        #region Create EPS-New
        /// <summary>
        /// Create CustomerInventory
        /// Param:
        /// VehicleRegistrationNumber:  String 
        /// KamUser:   String 
        /// Engine_Number:  String 
        /// Returns:
        /// Customer inventory registration
        /// </summary>
        /// <param name="">VehicleRegistrationNumber, KamUser, Engine_number</param>
        /// <returns>Customer inventory</returns> 

        public ActionResult CreateEPS(string VehicleRegistrationNumber, string KamUser,string Engine_number)
        {
            // Uses the same log label as the Create GET action, so entries from the two cannot be
            // told apart by label.
            objLog.AddLogFile("CustomerInventory_Create", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                if(VehicleRegistrationNumber==null)
                {
                    VehicleRegistrationNumber = Engine_number;
                }

                // Same state dropdown as Create. The model and type dropdowns are replaced below
                // by fixed strings.
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                List<StateModel> lstState = objTicketAdministrationRepository.GetStateList();
                var List = new List<SelectListItem>();
                
                foreach (StateModel data in lstState) { List.Add(new SelectListItem() { Text = data.StateAlias, Value = data.StateId }); }
                // Sorted by StateAlias, with StateId as the posted value.
                ViewBag.StateList = List.OrderBy(o => o.Text); 

                //Vehicle Model
                ViewBag.VehicleModelNo = "EPS";
                // Both ViewBag entries are plain "EPS" strings, not option lists. The view
                // therefore receives a fixed model and type for this path.
                ViewBag.VehicleType= "EPS";


                // For 14 or more characters, the registration shown is pieced together from fixed
                // positions. It takes the character at index 0, indexes 1–2, indexes 3–4, and
                // indexes 7–10, skipping indexes 5–6 and everything after 10. For example,
                // "ABCDEFGHIJKLMN" yields "A" + "BC" + "DE" + "HIJK" = "ABCDEHIJK". This branch
                // keeps the original casing. A null Engine_number throws here, and the catch block
                // logs and rethrows.
                if (Engine_number.Length >= 14)
                {
                    var VehicleNumber = Engine_number.Substring(0,1) + Engine_number.Substring(1, 2) + Engine_number.Substring(3, 2) + Engine_number.Substring(7, 4);
                    ViewBag.VRegNo = VehicleNumber;
                }
                else
                {
                    // Shorter values are used whole, upper-cased.
                    ViewBag.VRegNo = Engine_number.ToUpper();
                }
                ViewBag.IsKamUser = KamUser;
                // The chassis number is always the full Engine_number upper-cased, whichever
                // branch set VRegNo.
                ViewBag.ChassisNumber = Engine_number.ToUpper();
               
                var ServiceList = new List<SelectListItem>();
                ViewBag.Service = ServiceList;
   
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return PartialView();
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("CustomerInventory_Create", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }
        #endregion Create EPS

        #region Create addCustomer inventory -POST
        /// <summary>
        /// Create Customer Inventory
        /// Param:
        /// CustomerModel:  CustomerModel 
        /// Returns:
        /// Customer done or not 
        /// </summary>
        /// <param name="model">Customer details</param>
        /// <returns>Customer inventory</returns>

        [HttpPost]
        public ActionResult Create(CustomerModel model)
        {
            // Opening entry for the POST variant, labelled separately from the GET form.
            objLog.AddLogFile("CustomerInventory_Create_post", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                // Only a model that passes MVC validation is sent to the repository. Otherwise the
                // form is returned with an added error.
                if (ModelState.IsValid)
                {
                    CustomerModel customerlst = new CustomerModel();
                    // Hyphens are turned into spaces and then all spaces are removed before
                    // upper-casing. For example, "mh-12 ab 1234" becomes "mh12ab1234", then
                    // "MH12AB1234". A null VehicleRegistrationNumber throws here.
                    model.VehicleRegistrationNumber = model.VehicleRegistrationNumber.Replace("-", " ").Replace(" ", string.Empty).ToUpper();
                    // The repository returns a CustomerModel whose Status and Message fields carry
                    // the outcome of the add.
                    customerlst = objTicketAdministrationRepository.Restful_AddNewCustomer(model);
                    // The returned model is written to the log alongside the label, before Status
                    // is inspected.
                    objLog.AddLogFile("CustomerInventory_Create_post", customerlst, DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    // Any Status other than "0" counts as success here.
                    // CreateNewCustomerForExistingVehicle and UpdateCustomer require exactly "1".
                    if (customerlst.Status != "0")
                    {
                        objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                        // The normalized registration number is returned, so the caller receives
                        // the form that was actually stored.
                        return Json(new { Flag = true, VRegistrationNo = model.VehicleRegistrationNumber });
                    }
                    else
                    {
                        objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                        // On failure the repository's Message is passed through as-is for display.
                        return Json(new { Flag = false, Message = customerlst.Message });
                    }

                }
                else
                {
                    // The error is added under the key "error". This branch returns a partial view
                    // instead of JSON, so the caller must handle both response types.
                    ModelState.AddModelError("error", "Error in adding Customer.");
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return PartialView(model);
                }
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("CustomerInventory_Create_post", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }
        #endregion Create addCustomer inventory

        #region Create New CustomerName for Existing Oot Vehicle
        /// <summary>
        /// GET form for adding a customer to a vehicle that already exists. Only the state dropdown
        /// is prepared. VRegistrationNo is accepted but not placed in ViewBag.
        /// </summary>
        public ActionResult CreateNewCustomerForExistingVehicle(string VRegistrationNo)
        {
            objLog.AddLogFile("CustomerInventory_CreateNewCustomerForExistingVehicle", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                List<StateModel> lstState = objTicketAdministrationRepository.GetStateList();
                var List = new List<SelectListItem>();
                // Same construction as in Create: StateAlias as text, StateId as value, sorted by
                // alias when enumerated.
                foreach (StateModel data in lstState) { List.Add(new SelectListItem() { Text = data.StateAlias, Value = data.StateId }); }
                ViewBag.StateList = List.OrderBy(o => o.Text); 
               

                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return PartialView();
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("CustomerInventory_CreateNewCustomerForExistingVehicle", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }
        #endregion Create New CustomerName for Existing Oot Vehicle
        #region Create New CustomerName for Existing Oot Vehicle-Post
        /// <summary>
        /// Create New CustomerName for Existing Oot Vehicle
        /// Param:
        /// CustomerModel:  CustomerModel 
        /// Returns:
        /// Customer done or not 
        /// </summary>
        /// <param name="model">Customer details</param>
        /// <returns>Customer inventory</returns>

        [HttpPost]
        public ActionResult CreateNewCustomerForExistingVehicle(CustomerModel model)
        {
            // This POST has no ModelState check. Whatever was bound is normalized and sent on.
            objLog.AddLogFile("CustomerInventory_CreateNewCustomerForExistingVehicle_post", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                // The radio selection is read before anything else so it can be echoed back in the
                // success JSON.
                string selected = model.selection;
                // When the chassis option is chosen, the state name is blanked before submission,
                // so no state travels with that kind of entry.
                if (selected == "radio_chassis") {
                    model.CustomerStateName = "";
                }
                objTicketAdministrationRepository = new TicketAdministrationRepository();


                CustomerModel customerlst = new CustomerModel();
                // Same normalization as Create: hyphens become spaces and spaces are stripped,
                // then upper-cased. A null registration number throws.
                model.VehicleRegistrationNumber = model.VehicleRegistrationNumber.Replace("-", " ").Replace(" ", string.Empty).ToUpper();

                // Uses the same Restful_AddNewCustomer call as Create. The two differ only in
                // preprocessing and in how Status is judged.
                customerlst = objTicketAdministrationRepository.Restful_AddNewCustomer(model);
                
                objLog.AddLogFile("CustomerInventory_CreateNewCustomerForExistingVehicle_post", customerlst, DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                // Only a Status of exactly "1" is treated as success. "0", null and any other
                // value go to the failure branch.
                if (customerlst.Status == "1")
                {
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    // Returns the normalized registration and the original selection value so the
                    // page can decide its next step.
                    return Json(new { Flag = true, VRegistrationNo = model.VehicleRegistrationNumber, selected=selected });
                }
                else
                {
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return Json(new { Flag = false, Message = customerlst.Message });
                }

            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("CustomerInventory_CreateNewCustomerForExistingVehicle_post", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }
        #endregion Create New CustomerName for Existing Oot Vehicle-Post


        #region ShowCustomerList
        /// <summary>
        /// ShowCustomerList
        /// Param:
        /// 
        /// Returns:
        /// Customer List based on VRegistrationNo 
        /// </summary>
        /// <param name="VRegistrationNo">Vehicle registration number</param>
        /// <returns>Customer Details</returns>

        public ActionResult ShowCustomerList(string VRegistrationNo)
        {
            // JSON lookup of the customers recorded against a registration number.
            objLog.AddLogFile("CustomerInventory_ShowCustomerList", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                // The registration number is passed through without the normalization the POST
                // actions apply.
                List<CustomerModel> oCustomerLst = objTicketAdministrationRepository.GetCustomerDetails(VRegistrationNo);
                var List = new List<SelectListItem>();
                foreach (CustomerModel data in oCustomerLst)
                {
                    // Only customers whose CustomerVehicleIsOwnwer is false are listed, so the
                    // owner never appears among these options.
                    if (data.CustomerVehicleIsOwnwer == false)
                    {
                        // The name serves as both text and value. Two customers with the same name
                        // produce two identical options.
                        List.Add(new SelectListItem() { Text = data.CustomerName, Value = data.CustomerName });
                    }
                }
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                // GET is explicitly allowed for this JSON response. Flag is always true on the
                // success path, even when the list is empty.
                return Json(new
                {
                    Flag = true,
                    List = List.OrderBy(o => o.Text)
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("CustomerInventory_ShowCustomerList", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }
        #endregion ShowCustomerList

        #region showCity
        /// <summary>
        /// showCityList
        /// Param:
        /// 
        /// Returns:
        /// City List based on stateval 
        /// </summary>
        /// <param name="stateVal">State id</param>
        /// <returns>City Details</returns>
        public ActionResult showCityStateWise(int stateVal)
        {
            // Returns the cities for a state id as dropdown options.
            objLog.AddLogFile("CustomerInventory_showCityStateWise", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                // A state id of 0 skips the repository call entirely. The response then has Flag
                // true and no List property, so the client must allow for List being absent.
                if (stateVal != 0)
                {
                    objTicketAdministrationRepository = new TicketAdministrationRepository();
                    List<CityModel> lstCity = objTicketAdministrationRepository.GetCityList(stateVal);
                    var List = new List<SelectListItem>();
                    // City names are used as both text and value, so the posted field carries the
                    // name rather than an id.
                    foreach (CityModel data in lstCity) { List.Add(new SelectListItem() { Text = data.CityName, Value = data.CityName }); }
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return Json(new
                    {
                        Flag = true,
                        List = List.OrderBy(o => o.Text)
                    }, JsonRequestBehavior.AllowGet);
                }
                else
                {
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return Json(new
                    {
                        Flag = true,

                    }, JsonRequestBehavior.AllowGet);
                }
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("CustomerInventory_showCityStateWise", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }
        #endregion showCity
        #region Vehicle Details based on RegistratioNo
        /// <summary>
        /// Looks up a vehicle by registration number and resolves its model tagging and type name
        /// from the vehicle model list.
        /// </summary>
        public JsonResult GetVehicleDetailsBasedOnRegistrationNo(string RegistrationNo)
        {
            objLog.AddLogFile("CustomerInventory_GetVehicleDetailsBasedOnRegistrationNo", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                CustomerInventoryModel model = new CustomerInventoryModel();
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                // The empty default stays in place when no vehicle matches, so the later model
                // filter looks for an empty VehicleTypeId.
                model.VModelNo = "";
                string VehicleTypeTag = "";
                string VehicleTypeName = "";
                List<VehicleModel> oVehicleList = new List<VehicleModel>();
                oVehicleList = objTicketAdministrationRepository.GetVehicleDetailsRegistrationNoWise(RegistrationNo);
                // Each iteration overwrites VModelNo, so with several vehicles the last one's
                // ModelNumber wins.
                foreach (var data in oVehicleList)
                {
                    model.VModelNo = data.ModelNumber;
                }
                // The vehicle's ModelNumber is compared with VehicleTypeId, so the two are
                // expected to share the same identifier format. Deleted models are not excluded
                // here.
                List<VehicleModelModel> lstVehicleModel = objTicketAdministrationRepository.GetVehicleModelList().Where(w => w.VehicleTypeId.Equals(model.VModelNo)).ToList();
                // The last matching model supplies both values. With no match, both stay as empty
                // strings.
                foreach (var data in lstVehicleModel) { VehicleTypeTag = data.VehicleTypeTagging; VehicleTypeName = data.VehicleTypeName; }
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                // flag carries the full vehicle list, not a boolean. Type and VehiclrTypeName are
                // the keys the client reads, spelled exactly as written.
                return Json(new { flag = oVehicleList, Type = VehicleTypeTag, VehiclrTypeName = VehicleTypeName }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("CustomerInventory_GetVehicleDetailsBasedOnRegistrationNo", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }
        #endregion Vehicle Details based on RegistratioNo

        #region Get Chassis No from Telematics
        /// <summary>
        /// Chains two lookups. A third-party registration lookup yields the number plate, and the
        /// plate is then used to fetch telematics details.
        /// </summary>
        public JsonResult GetChassisNo(string RegistrationNo)
        {
            objLog.AddLogFile("CustomerInventory_GetChassisNo", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();

               

                // Takes the plate from the first returned record. An empty result gives null,
                // which is then passed on to GetChasis_Details.
                string VehicleLicenseNumber = objTicketAdministrationRepository.GetVehicleDetailsRegistrationNoWiseByThirdParty(RegistrationNo).Select(x=>x.VehicleNumberPlate).FirstOrDefault();
                List<Telematic_Model> chassosnumdetails = new List<Telematic_Model>();
                chassosnumdetails = objTicketAdministrationRepository.GetChasis_Details(VehicleLicenseNumber);
                // Uses only the date part of the first record's positionDateTime. An empty list
                // yields default(DateTime), which is year 1 when formatted.
                DateTime TransactionTime = chassosnumdetails.Select(x => x.positionDateTime.Date).FirstOrDefault();

                // Indexing element 0 throws on an empty list. The catch block then logs and
                // rethrows, so no JSON is sent. ToShortDateString formats with the server's
                // current culture.
                return Json(new { chassosnum = chassosnumdetails, Transaction_Time = TransactionTime.ToShortDateString(), status = chassosnumdetails[0].status }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("CustomerInventory_GetChassisNo", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }
        #endregion Get Chassis No from Telematics

        #region Vehicle Details based on Registration-ThirdParty
        /// <summary>
        /// Third-party counterpart of GetVehicleDetailsBasedOnRegistrationNo. It resolves tagging
        /// and type name through the product name instead of the type id.
        /// </summary>
        public JsonResult GetVehicleDetailsBasedOnRegistrationNoThirdParty(string RegistrationNo)
        {


            // Shares its log label with GetVehicleDetailsBasedOnRegistrationNo, so entries from
            // both actions appear under one name.
            objLog.AddLogFile("CustomerInventory_GetVehicleDetailsBasedOnRegistrationNo", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                
                
                string VehicleTypeTag = "";
                string VehicleTypeName = "";
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                List<CustomerModel> oCustomerModelsList = new List<CustomerModel>();
                oCustomerModelsList = objTicketAdministrationRepository.GetVehicleDetailsRegistrationNoWiseByThirdParty(RegistrationNo);

                // The first record's Status decides the path. "0" skips the model lookup and
                // leaves Type and VehiclrTypeName empty. An empty list throws here.
                if (oCustomerModelsList[0].Status != "0") {
                    // Matching is an exact, case-sensitive string comparison between
                    // udanVehicleProductName and the returned VehicleModelNumber. Deleted models
                    // are included.
                    List<VehicleModelModel> lstVehicleModel = objTicketAdministrationRepository.GetVehicleModelList().Where(w => w.udanVehicleProductName == oCustomerModelsList[0].VehicleModelNumber).ToList();
                    // When several models share the product name, the last one supplies both
                    // values.
                    foreach (var data in lstVehicleModel) { VehicleTypeTag = data.VehicleTypeTagging; VehicleTypeName = data.VehicleTypeName; }

                }
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                // The status is returned beside the list so the client can tell a not-found result
                // from an empty tagging.
                return Json(new { flag = oCustomerModelsList, Type = VehicleTypeTag, VehiclrTypeName = VehicleTypeName, status = oCustomerModelsList[0].Status }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("CustomerInventory_GetVehicleDetailsBasedOnRegistrationNo", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }
        #endregion Vehicle Details based on RegistratioNo
        #region GetVehicleModelTaggingBasedOnModelNo
        /// <summary>
        /// Returns every vehicle model entry whose VehicleTypeId equals the given id.
        /// </summary>
        public JsonResult GetVehicleModelTaggingBasedOnModelNo(string ModelTypeId)
        {
            objLog.AddLogFile("CustomerInventory_GetVehicleModelTaggingBasedOnModelNo", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                // Unlike Create, this lookup keeps deleted models. A null ModelTypeId matches no
                // entry and yields an empty list.
                List<VehicleModelModel> lstVehicleModelTagging = objTicketAdministrationRepository.GetVehicleModelList().Where(w => w.VehicleTypeId.Equals(ModelTypeId)).ToList();
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return Json(new { flag = lstVehicleModelTagging }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("CustomerInventory_GetVehicleModelTaggingBasedOnModelNo", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }
        #endregion GetVehicleModelTaggingBasedOnModelNo


        #region Owner Details based on MobileNo
        /// <summary>
        /// Pass-through lookup of owner records by registration and mobile number. The repository
        /// result is returned unchanged under the key flag.
        /// </summary>
        public JsonResult GetOwnerDetailsBasedOnMobilenNo(string RegistrationNo, string OwnerMobileNo)
        {
            objLog.AddLogFile("CustomerInventory_GetOwnerDetailsBasedOnMobilenNo", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                List<CustomerOwnerModel> oCustomerOwnerModelList = new List<CustomerOwnerModel>();
                // Both parameters go to the repository as received, without trimming or
                // normalization.
                oCustomerOwnerModelList = objTicketAdministrationRepository.GetCustomerOwnerDetails(RegistrationNo, OwnerMobileNo);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);

                return Json(new { flag = oCustomerOwnerModelList }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("CustomerInventory_GetOwnerDetailsBasedOnMobilenNo", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }
        #endregion Owner Details based on MobileNo
        #region UpdateCustomer
        /// <summary>
        /// UpdateCustomer
        /// Param:
        /// CustomerId:  String 
        /// CustomerType:  String 
        /// RegistrationNo:  String 
        /// Returns:
        /// Customer done or not 
        /// </summary>
        /// <param name="">CustomerId, CustomerType, RegistrationNo</param>
        /// <returns>Customer inventory</returns>
        [HttpPost]
        public JsonResult UpdateCustomer(string CustomerId, string CustomerType, string RegistrationNo)
        {
            // Unlike the add actions, this POST builds its model from three loose parameters
            // instead of a bound CustomerModel.
            objLog.AddLogFile("CustomerInventory_UpdateCustomer_post", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);


            try
            {
                // Only CustomerId, CustomerType and VehicleRegistrationNumber are set. Every other
                // CustomerModel field keeps its default when sent to Restful_UpdateCustomer.
                CustomerModel model = new CustomerModel();
                model.CustomerId = CustomerId;
                model.CustomerType = CustomerType;
                // The registration number is not passed through the hyphen and space normalization
                // used by the add actions.
                model.VehicleRegistrationNumber = RegistrationNo;
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                CustomerModel customerlst = new CustomerModel();
                customerlst = objTicketAdministrationRepository.Restful_UpdateCustomer(model);
                // The result is logged under the CreateNewCustomerForExistingVehicle_post label,
                // as is the error path below.
                objLog.AddLogFile("CustomerInventory_CreateNewCustomerForExistingVehicle_post", customerlst, DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                // As with the existing-vehicle add, only a Status of exactly "1" counts as
                // success.
                if (customerlst.Status == "1")
                {
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    // Echoes the registration number exactly as it was received.
                    return Json(new { Flag = true, VRegistrationNo = model.VehicleRegistrationNumber });
                }
                else
                {
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return Json(new { Flag = false, Message = customerlst.Message });
                }
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("CustomerInventory_CreateNewCustomerForExistingVehicle_post", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }

        }
        #endregion UpdateCustomer
    }
}
