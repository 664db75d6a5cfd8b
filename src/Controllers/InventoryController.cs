/*
 * Serves the inventory admin screens: reasons, the organization chart, fleet (dealers and their
 * vans), owners with their vehicles, and vehicle models. Most actions follow one pattern. They
 * write a log entry, call a repository, then shape the result into a view, a partial view or an
 * anonymous JSON object. On an exception they log it and rethrow. State and city dropdowns are
 * rebuilt in several actions from GetStateList, with StateAlias as text and StateId as value, and
 * stored names are turned back into ids by matching against those lists. Save and check actions
 * turn the repository's numeric Status into a success flag and a message for the client.
 */
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using LoggingHelper;
using MvcApplication;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using NORROFEN.Models;
using NORROFEN.Models.Inventory;
using NORROFEN.Models.Ticket;
using NORROFEN.Models.UserInventory;

namespace NORROFEN.Controllers
{

    /// <summary>
    /// Every action runs under SessionExpireAttribute; the actions below also read
    /// Session["UserId"], Session["UtcMinute"] and Session["UserName"] and call ToString on them,
    /// so they expect those keys to be set.
    /// </summary>
    [SessionExpireAttribute]
    public class InventoryController : Controller
    {

        /// <summary>
        /// Created once per controller instance; many actions replace it with a fresh instance
        /// before use, while others use this one as created.
        /// </summary>
        private InventoryModelRepository objInventoryModelRepository = new InventoryModelRepository();
        /// <summary>
        /// Shared logger: AddLogFile records an action name with a timestamp (or a bare timestamp),
        /// and ErrorLogFile records an action name with the exception message.
        /// </summary>
        private LoggingUtility objLog = new LoggingUtility();
        /// <summary>
        /// Resolved when the controller is constructed, through HttpContext.Current, so the
        /// controller can only be built inside a web request; the resulting physical path is passed
        /// to every log call.
        /// </summary>
        string path = System.Web.HttpContext.Current.Server.MapPath(System.Configuration.ConfigurationManager.AppSettings["PathLog"]);
        /// <summary>
        /// Passed with every AddLogFile call alongside the path; its meaning is left to the logger.
        /// </summary>
        string logtf = System.Configuration.ConfigurationManager.AppSettings["Log"];
        /// <summary>
        /// Passed with every ErrorLogFile call alongside the path.
        /// </summary>
        string errorlogtf = System.Configuration.ConfigurationManager.AppSettings["ErrorLog"];
        /// <summary>
        /// Fixed owner-grid page size of 20 rows used by both owner list actions; it is not read
        /// from configuration.
        /// </summary>
        private int lPageSise = 20;
        /// <summary>
        /// Stays null until an action assigns it; every action that uses it creates a new instance
        /// first.
        /// </summary>
        private UserInventoryRepository objUserInventoryRepository;

        #region Inventory Reason

        /// <summary>
        /// Static settings read once, when the type is first used; calling ToString on a missing
        /// key throws, so these keys must exist in configuration for the controller type to load at
        /// all.
        /// </summary>
        static string _securityToken = System.Configuration.ConfigurationManager.AppSettings["RESTfulSecurityToken"].ToString();
        static string _TimeZoneId = System.Configuration.ConfigurationManager.AppSettings["TimeZoneId"].ToString();
        static string _RestClientUrl = System.Configuration.ConfigurationManager.AppSettings["RestfulApiUrl"].ToString();

        public ActionResult Reason()
        {
            return View();
        }

        /// <summary>
        /// Returns the full reason list in one call and leaves paging to the view; a missing
        /// InventoryPageSize setting converts to 0, because Convert.ToInt32 of a null string is 0.
        /// </summary>
        public ActionResult Reason_Detail()
        {

            objLog.AddLogFile("Inventory_Reason_Detail", DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                List<InventoryModel> ListReason = new List<InventoryModel>();
                ListReason = objInventoryModelRepository.GetReasonList();
                ViewBag.pageSize = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["InventoryPageSize"]);
                return PartialView(ListReason);

            }
            catch (Exception ex)
            {
                // Error path shared by most actions: log the method name and message, log a bare
                // timestamp, then rethrow so the request still fails.
                objLog.ErrorLogFile("Inventory_Reason_Detail", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }

        }


        /// <summary>
        /// Builds the type dropdown (value TypeId, text TypeAlias) and hands the bound model back
        /// unchanged, so whatever fields the request carried prefill the form.
        /// </summary>
        public ActionResult AddOrEditReason(InventoryModel objInventoryModel)
        {
            objLog.AddLogFile("Inventory_AddOrEditReason", DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                List<InventoryModel> objIMTypeIdsList = objInventoryModelRepository.GetTypeIdsList();
                List<SelectListItem> IdList = new List<SelectListItem>();
                foreach (var item in objIMTypeIdsList)
                {
                    IdList.Add(new SelectListItem()
                    {
                        Value = Convert.ToString(item.TypeId),
                        Text = Convert.ToString(item.TypeAlias)
                    });
                }
                ViewBag.TypeIds = IdList;
                return PartialView(objInventoryModel);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Inventory_AddOrEditReason", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        [HttpPost]
        public ActionResult UpdateReason(InventoryModel objInventoryModel)
        {
            objLog.AddLogFile("Inventory_UpdateReason", DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                InventoryModel objIM = new InventoryModel();
                // AddOrUpdateReason decides between insert and update; the controller only reads
                // back Status, Message and Id.
                objIM = objInventoryModelRepository.AddOrUpdateReason(objInventoryModel);
                // Status is compared as text, so a value that prints as "0" means failure and the
                // repository's own Message is shown; every other status counts as success.
                if (objIM.Status.ToString() == "0")
                {
                    return Json(new { success = false, message = objIM.Message });
                }
                else
                {
                    // On success the client gets the stored Id and the message Common.GetMessage
                    // maps from the status, e.g. status 1 gives Common.GetMessage(1).
                    return Json(new { success = true, ID = objIM.Id, message = Common.GetMessage(objIM.Status) });
                }


            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Inventory_UpdateReason", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        #endregion

        #region OrganizationChart

        public ActionResult GetOrganizationChart()
        {
            return View();
        }

        /// <summary>
        /// The list is returned to a GET request, which is why JsonRequestBehavior.AllowGet is
        /// passed; without it MVC refuses to serialize JSON for GET.
        /// </summary>
        [HttpGet]
        public JsonResult GetListOrganizationChart()
        {
            objLog.AddLogFile("Inventory_GetListOrganizationChart", DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                List<OrganizationChart> listItems = new List<OrganizationChart>();
                listItems = objInventoryModelRepository.OrganizationChart();


                return Json(listItems, JsonRequestBehavior.AllowGet);

            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Inventory_GetListOrganizationChart", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        #endregion

        #region Manage Fleet

        //load view
        public ActionResult ManageFleet()
        {
            // Loads only the page shell; the session user id and the UtcMinute value are copied
            // into ViewBag for the view.
            objUserInventoryRepository = new UserInventoryRepository();
            objLog.AddLogFile("Inventory_ManageFleet", DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                string UserID = Session["UserId"].ToString();
                string UtcMinute = Session["UtcMinute"].ToString();
                ViewBag.UtcMinutes = UtcMinute;
                ViewBag.Userid = UserID;
                return View();

            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Inventory_ManageFleet", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }

        }

        /// <summary>
        /// Turns the posted state and city ids into the StateAlias and CityName the repository
        /// filters on, then lists the session user's dealers there, skipping those flagged deleted.
        /// Example: sStateIdNo "5" loads the cities of state 5, picks the state whose StateId
        /// equals "5", and passes its alias and the matching city name to GetDealerList.
        /// </summary>
        public ActionResult GetDealerList(string sStateIdNo, string sCityIdNo)
        {
            // Read before the try block, so a missing UserName session value throws without
            // reaching the error log.
            string sUserName = Session["UserName"].ToString();
            string sState = "", sCity = ""; List<ManageFleet> manageFleetList = new List<ManageFleet>();
            objLog.AddLogFile("Inventory_GetDealerList", DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                this.objUserInventoryRepository = new UserInventoryRepository();
                List<StateModel> StateList = this.objUserInventoryRepository.GetStateList();
                // An empty state id (no state chosen) reads as 0, so the list below stays empty.
                if (sStateIdNo == "") sStateIdNo = null;
                List<CityModel> CityList = objUserInventoryRepository.GetCityList(Convert.ToInt32(sStateIdNo));

                // StateId is matched by string equality with the posted id; no match gives a null
                // alias, which the check below treats as "no state".
                sState = StateList.Where(w => w.StateId.Equals(sStateIdNo)).Select(s => s.StateAlias).FirstOrDefault();
                // The city name can be null when nothing matches; it is still passed on, so the
                // repository decides how a null city filters.
                sCity = CityList.Where(w => w.CityId.Equals(sCityIdNo)).Select(s => s.CityName).FirstOrDefault();

                this.objInventoryModelRepository = new InventoryModelRepository();

                // Dealers are fetched only once a state has been resolved; otherwise the view gets
                // the empty list created above.
                if (sState != "" && sState != null)
                {
                    // The != true test keeps every dealer not flagged as deleted.
                    manageFleetList = objInventoryModelRepository.GetDealerList(sUserName, sState, sCity).Where(p => p.IsDeleted != true).ToList();
                }
                // Also logs a bare timestamp on the success path, just before the partial view is
                // returned.
                objLog.AddLogFile(DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);

                return PartialView(manageFleetList);
            }

            catch (Exception ex)
            {
                objLog.ErrorLogFile("Inventory_GetDealerList", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }

        }
        /// <summary>
        /// Asks the repository to release the given IMEI; a status printing as "0" is reported as
        /// not found, and any other status as released, echoing the IMEI back in both replies.
        /// </summary>
        public ActionResult ReleaseIMEI(string IMEI)
        {
            objLog.AddLogFile("Inventory_AddOrEditFleet", DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objUserInventoryRepository = new UserInventoryRepository();
                ManageFleet objManageFleet = new ManageFleet();
                if (objInventoryModelRepository.ReleaseIMEI(IMEI).Status.ToString() == "0")
                {
                    return Json(new { success = false, status = "License No. Not Found", IMEINo = IMEI });
                }
                else
                {
                    return Json(new { success = true, status = IMEI + " is released.", IMEINo = IMEI });
                }

            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Inventory_AddOrEditFleet", ex.Message, path, errorlogtf);
                // Records the message in ModelState before rethrowing; the exception still
                // propagates, so no view renders this state here.
                ModelState.AddModelError(string.Empty, ex.Message);
                throw ex;
            }

        }

        //Load popup for add or edit Fleet details
        public ActionResult AddOrEditFleet(string sDealerId)
        {

            // Prepares the dealer add/edit popup. It builds sorted organization and state
            // dropdowns and loads the dealer by sDealerId. It then converts stored names into the
            // ids the dropdowns select on.
            objLog.AddLogFile("Inventory_AddOrEditFleet", DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                this.objUserInventoryRepository = new UserInventoryRepository();
                ManageFleet objManageFleet = new ManageFleet();


                List<OrganizationModel> OrganizationList = objUserInventoryRepository.GetOrganizationList();
                List<SelectListItem> _SelectListItem = new List<SelectListItem>();
                foreach (var item in OrganizationList)
                {
                    _SelectListItem.Add(new SelectListItem()
                    {
                        Text = item.OrganizationName,
                        Value = item.Id.ToString()
                    });
                }

                // OrderBy is deferred, so the sorting runs when the view enumerates the list.
                ViewBag.OrganizationList = _SelectListItem.OrderBy(o => o.Text);

                List<StateModel> StateList = this.objUserInventoryRepository.GetStateList();
                List<SelectListItem> _SelectStateListItem = new List<SelectListItem>();
                foreach (var item in StateList)
                {
                    _SelectStateListItem.Add(new SelectListItem()
                    {
                        Text = item.StateAlias,
                        Value = item.StateId
                    });
                }

                ViewBag.StateList = _SelectStateListItem.OrderBy(o => o.Text);
                // The returned object is used without a null check, so the repository must always
                // return an instance, even for a new dealer.
                objManageFleet = objInventoryModelRepository.GetDealerCompleteDetail(sDealerId);
                if (objManageFleet.VanList != null)
                {
                    // Keeps only vans that have a VanId and are not flagged deleted.
                    objManageFleet.VanList = objManageFleet.VanList.Where(p => p.VanId != null && !p.IsDeletedVan).ToList();
                }

                ViewBag.pageSize = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["ManageGIS_PageSize"]);
                // The state alias is copied out first, because DealerState is overwritten with the
                // numeric id a few lines below.
                objManageFleet.DealerStateName = objManageFleet.DealerState;
                // Organization name looked up by id; null when no organization matches.
                objManageFleet.DealerOrganizationName = OrganizationList.Where(w => w.Id.Equals(objManageFleet.DealerOrganizationId)).Select(s => s.OrganizationName).FirstOrDefault();
                if (!string.IsNullOrEmpty(objManageFleet.DealerState))
                {
                    // Replaces the alias with its StateId so the dropdown can select it; an alias
                    // missing from the list leaves DealerState null.
                    objManageFleet.DealerState = StateList.Where(w => w.StateAlias.Equals(objManageFleet.DealerState)).Select(s => s.StateId).FirstOrDefault();
                    objManageFleet.CityId = objManageFleet.DealerCity;
                    // SaveManageFleet reads NewDealerId as the dealer id, so an edited dealer
                    // keeps its own id on save; this is only set when the dealer has a state.
                    objManageFleet.NewDealerId = objManageFleet.DealerId;
                }

                // Holds the state id, or the original empty or null value when the dealer has no
                // state.
                ViewBag.StateId = objManageFleet.DealerState;
                // The dealer's default coordinates go to the view through ViewBag; the key names
                // are used as written.
                ViewBag.DealterLat = objManageFleet.DealerDealerDefaultLattitude;
                ViewBag.DealerLong = objManageFleet.DealerDealerDefaultLongitude;

                return PartialView(objManageFleet);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Inventory_AddOrEditFleet", ex.Message, path, errorlogtf);
                ModelState.AddModelError(string.Empty, ex.Message);
                throw ex;
            }
        }
        /// <summary>
        /// Prepares the van popup. When the van carries a state alias, the alias is resolved to
        /// vanStateId, that state's cities are loaded, and VanCity is resolved to vanCityId.
        /// Without a state a fresh empty VanList is rendered, so the bound values are dropped.
        /// </summary>
        public ActionResult AddorEditVanDetail(VanList objVanList)
        {
            objLog.AddLogFile("Inventory_AddorEditVanDetail", DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {

                VanList objNewVanList = new VanList();
                this.objUserInventoryRepository = new UserInventoryRepository();
                List<StateModel> StateList = this.objUserInventoryRepository.GetStateList();
                List<SelectListItem> _SelectStateListItem = new List<SelectListItem>();
                foreach (var item in StateList)
                {
                    _SelectStateListItem.Add(new SelectListItem()
                    {
                        Text = item.StateAlias,
                        Value = item.StateId
                    });
                }
                ViewBag.StateList = _SelectStateListItem.OrderBy(o => o.Text);
                if (!string.IsNullOrEmpty(objVanList.VanState))
                {
                    // An alias missing from the list gives a null StateId, which Convert.ToInt32
                    // turns into 0; the city lookup then runs for state 0.
                    objVanList.vanStateId = Convert.ToInt32(StateList.Where(w => w.StateAlias.Equals(objVanList.VanState)).Select(s => s.StateId).FirstOrDefault());
                    List<CityModel> CityList = this.objUserInventoryRepository.GetCityList(objVanList.vanStateId);
                    // City matched by name; no match likewise converts to 0.
                    objVanList.vanCityId = Convert.ToInt32(CityList.Where(w => w.CityName.Equals(objVanList.VanCity)).Select(s => s.CityId).FirstOrDefault());
                    objNewVanList = objVanList;
                }
                return PartialView(objNewVanList);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Inventory_AddorEditVanDetail", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }
        public ActionResult SaveManageFleet(ManageFleet objFleet)
        {
            // IsDeleted and NewDealerId are read from the posted object before saving, because the
            // repository returns a different object whose values are used for the status.
            bool bIsDeleted = objFleet.IsDeleted;
            string sDealerId = objFleet.NewDealerId;
            this.objInventoryModelRepository = new InventoryModelRepository();
            ManageFleet objManageFleet = new ManageFleet();

            objLog.AddLogFile("Inventory_SaveManageFleet", DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objManageFleet = objInventoryModelRepository.SaveDealerDetail(objFleet);
                // The reply always carries the posted dealer id, whatever the repository returned.
                objManageFleet.DealerId = sDealerId;
                // Status "0" is a failure with the repository's message, and status "3" means the
                // dealer id is already taken.
                if (objManageFleet.Status.ToString() == "0")
                {
                    return Json(new { success = false, message = objManageFleet.Message, dealerID = sDealerId });
                }
                else if (objManageFleet.Status.ToString() == "3")
                {
                    return Json(new { success = false, message = "Dealer Id Already Exist", dealerID = sDealerId });
                }
                else
                {
                    // Any other status is success; the message depends on whether the post asked
                    // for a delete.
                    if (bIsDeleted == true)
                    {
                        return Json(new { success = true, message = "Record has been Successfully deleted" });
                    }
                    else
                    {
                        return Json(new { success = true, message = Common.GetMessage(1), dealerID = sDealerId });
                    }
                }

            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Inventory_SaveManageFleet", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// sDealerDetail selects which value the repository checks against sDealerContactNo: the
        /// text "dealer" picks the dealer contact number, and anything else is reported as a van
        /// registration number.
        /// </summary>
        [HttpPost]
        public ActionResult CheckDealerContactNoAndVanRegistrationNo(string sDealerDetail, string sDealerContactNo)
        {
            this.objInventoryModelRepository = new InventoryModelRepository();
            ManageFleet objManageFleet = new ManageFleet();

            objLog.AddLogFile("Inventory_CheckDealerContactNoAndVanRegistrationNo", DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objManageFleet = objInventoryModelRepository.CheckDealerContactNoAndVanRegistrationNo(sDealerDetail, sDealerContactNo);

                // The success field carries the raw status text, not a boolean: "2" means the
                // value already exists (is_check false plus a message), "1" sets is_check true,
                // and any other status gives is_check false with no message.
                if (objManageFleet.Status.ToString() == "2")
                {
                    var result = sDealerDetail == "dealer" ? "Dealer contact no. already exist." : "Van registration no. is already exist.";
                    return Json(new { success = objManageFleet.Status.ToString(), is_check = false, message = result });
                }
                else
                {
                    if (objManageFleet.Status.ToString() == "1")
                    {
                        return Json(new { success = objManageFleet.Status.ToString(), is_check = true });
                    }
                    else
                    {
                        return Json(new { success = objManageFleet.Status.ToString(), is_check = false });
                    }
                }


            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Inventory_CheckDealerContactNoAndVanRegistrationNo", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }


        }

        /// <summary>
        /// Checks whether a dealer code is already in use. Here is_check is true only for status
        /// "2", which also carries the duplicate message and echoes the code as NewDealerId.
        /// Statuses "1" and others give is_check false and echo the code in message.
        /// </summary>
        [HttpPost]
        public ActionResult CheckDealerSCode(string sDealerScode)
        {
            this.objInventoryModelRepository = new InventoryModelRepository();
            DealerOutputModel objDealerOutputModel = new DealerOutputModel();

            objLog.AddLogFile("Inventory_CheckDealerSCode", DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objDealerOutputModel = objInventoryModelRepository.CheckDealerScode(sDealerScode);
                if (objDealerOutputModel.Status.ToString() == "1")
                {
                    return Json(new { success = objDealerOutputModel.Status.ToString(), is_check = false, message = sDealerScode });
                }
                else if (objDealerOutputModel.Status.ToString() == "2")
                {
                    return Json(new { success = objDealerOutputModel.Status.ToString(), is_check = true, message = "Dealer Id Already Exist", NewDealerId = sDealerScode });

                }
                else
                {
                    return Json(new { success = objDealerOutputModel.Status.ToString(), is_check = false, message = sDealerScode });
                }


            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Inventory_CheckDealerSCode", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }

        }


        /// <summary>
        /// Renders the posted van object as it is, with no repository call.
        /// </summary>
        public ActionResult ShowDealerVanDetail(VanList objVanList)
        {

            return PartialView(objVanList);
        }

        public ActionResult ShowDealerMap()
        {
            return PartialView();
        }

        #region Manage Owner

        /// <summary>
        /// Same page-shell setup as ManageFleet, outside a try block, so a missing session value
        /// fails without logging.
        /// </summary>
        public ActionResult ManageOwner()
        {
            string UserID = Session["UserId"].ToString();
            string UtcMinute = Session["UtcMinute"].ToString();
            ViewBag.UtcMinutes = UtcMinute;
            ViewBag.Userid = UserID;
            return View();
        }

        /// <summary>
        /// Server-side paging for the owner grid. It asks for one row more than a page (21) at
        /// offset (page - 1) * 20 and works out a Total the grid can page with. No log entry or try
        /// block here, and it uses the repository created with the controller.
        /// </summary>
        public ActionResult OwnerListPaging([DataSourceRequest]DataSourceRequest dsr, string State, string Value, string PageSize)
        {
            int ResultRow = 0;
            // Example: page 3 asks for 21 rows starting at offset 40.
            List<ManageOwner> OwnerList = objInventoryModelRepository.GetOwnerList(State, Value, lPageSise + 1, (dsr.Page - 1) * lPageSise);
            ViewData["State"] = State;
            ViewData["Value"] = Value;
            // Rows on earlier pages plus this page's rows; page 3 returning 7 rows gives 47.
            ResultRow = (dsr.Page - 1) * lPageSise + OwnerList.Count();

            if (OwnerList.Count > lPageSise)
            {
                // An extra row means there is at least one more page, so Total is pushed one past
                // this page: page 3 with 21 rows gives 61.
                ResultRow = (dsr.Page * lPageSise) + 1;

            }

            // The PageSize the client sent wins only when it is larger than the rows covered so
            // far; a missing PageSize converts to 0 and never wins.
            if (Convert.ToInt32(PageSize) > (dsr.Page * lPageSise))
            {
                ViewData["PageSize"] = Convert.ToInt32(PageSize);
            }
            else
            {
                ViewData["PageSize"] = ResultRow;
            }


            // The one row past the page only tells that there is a next page.
            if (OwnerList.Count > lPageSise) OwnerList.RemoveAt(lPageSise);
            // Total is read back from ViewData, so the branch above must run first.
            var result = new DataSourceResult
            {
                Data = OwnerList,

                Total = Convert.ToInt32(ViewData["PageSize"])
            };


            return Json(result);
        }

        /// <summary>
        /// Loads the first owner page (offset 0, up to 21 rows) for the partial view. Its total is
        /// at least one full page: 5 rows give 20, 21 rows give 21. The total reaches the view
        /// through ViewData["PageSize"], and the filter values through ViewData["State"] and
        /// ViewData["Value"].
        /// </summary>
        [HttpPost]
        public ActionResult ManageOwner_GetOwnerList(string state, string FilterVal)
        {
            objLog.AddLogFile("ManageOwner_GetOwnerList", DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {

                ViewData["State"] = state;
                ViewData["Value"] = FilterVal;
                int iTotalCount = 0;
                this.objInventoryModelRepository = new InventoryModelRepository();
                var data = objInventoryModelRepository.GetOwnerList(state, FilterVal, lPageSise + 1, 0);
                iTotalCount = data.Count();
                iTotalCount = (iTotalCount >= lPageSise) ? iTotalCount : lPageSise;
                ViewData["PageSize"] = iTotalCount;
                var result = new DataSourceResult
                {
                    Data = data,
                    Total = iTotalCount
                };
                return PartialView(data);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ManageOwner_GetOwnerList", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// GetOwnerDetails returns one list that mixes the owner's own row with vehicle rows. The
        /// row flagged CustomerVehicleIsOwner becomes the model, and the other rows become its
        /// vehicle list, one per vehicle.
        /// </summary>
        public ActionResult ManageOwner_GetOwnerDetails(string CustId)
        {
            this.objUserInventoryRepository = new UserInventoryRepository();
            objLog.AddLogFile("ManageOwner_GetOwnerDetails", DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                this.objInventoryModelRepository = new InventoryModelRepository();
                List<ManageOwner> OwnerList = objInventoryModelRepository.GetOwnerDetails(CustId);

                // "01 Jan 0001" is the text form of the default DateTime, so those installation
                // dates are shown as blank.
                OwnerList.Where(x => x.VehicleInstallationDate == "01 Jan 0001").ToList().ForEach(x => x.VehicleInstallationDate = "");

                ManageOwner objManager = new ManageOwner();
                objManager = OwnerList.Where(p => p.CustomerVehicleIsOwner == true).FirstOrDefault();
                // When no owner row exists, an empty model is used so the vehicle list and
                // dropdowns can still be attached.
                if (objManager == null)
                {
                    objManager = new ManageOwner();

                }
                // GroupBy keeps the first row for each VehicleId in list order, dropping duplicate
                // rows for the same vehicle.
                objManager.plsVechileList = OwnerList.Where(p => p.CustomerVehicleIsOwner == false).GroupBy(p => p.VehicleId).Select(g => g.First()).ToList();

                ViewBag.pageSize = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["ownerDetailPageSize"]);

                List<StateModel> StateList = this.objUserInventoryRepository.GetStateList();
                List<SelectListItem> _SelectStateListItem = new List<SelectListItem>();
                foreach (var item in StateList)
                {
                    _SelectStateListItem.Add(new SelectListItem()
                    {
                        Text = item.StateAlias,
                        Value = item.StateId
                    });
                }

                ViewBag.StateList = _SelectStateListItem.OrderBy(o => o.Text);

                // The stored state alias is matched against the dropdown text to get its id; no
                // match converts null to 0.
                objManager.OwnerStateId = Convert.ToInt32(_SelectStateListItem.Where(p => p.Text == objManager.CustomerState).Select(p => p.Value).FirstOrDefault());
                // The city value is passed through as stored, with no lookup.
                objManager.OwnerCityId = objManager.CustomerCity;

                return PartialView(objManager);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ManageOwner_GetOwnerDetails", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }


        /// <summary>
        /// Prepares the owner/vehicle popup with model, type and state dropdowns. It uses
        /// TicketAdministrationRepository for the vehicle lists and has no try block or log entry.
        /// </summary>
        public ActionResult ManageOwner_AddOrEditCustomer(ManageOwner objVechileList)
        {

            TicketAdministrationRepository objVT1 = new TicketAdministrationRepository();
            this.objUserInventoryRepository = new UserInventoryRepository();
            List<VehicleModelModel> objlstVMTypeIdsList = objVT1.GetVehicleModelList();
            List<SelectListItem> VMIdList = new List<SelectListItem>();
            // Deleted vehicle models are hidden only when the vehicle id or the customer id is
            // missing; when both are present, deleted models stay in the list.
            if (objVechileList.VehicleId == null || objVechileList.VehicleId == "" || objVechileList.CustomerId == null || objVechileList.CustomerId == "")
            {
                objlstVMTypeIdsList = objlstVMTypeIdsList.Where(p => p.IsDeleted == false).ToList();
            }
            foreach (var item in objlstVMTypeIdsList)
            {
                VMIdList.Add(new SelectListItem()
                {
                    Text = Convert.ToString(item.VehicleTypeName),
                    Value = item.VehicleTypeId
                });
            }
            ViewBag.VehicleModelNo = (VMIdList).OrderBy(o => o.Text);

            List<VehicleTypeModel> objVTypeIdsList = objVT1.GetVehicleTypeList();
            List<SelectListItem> VTIdList = new List<SelectListItem>();
            foreach (var item in objVTypeIdsList)
            {
                // The type dropdown uses ReasonName for both the text and the value.
                VTIdList.Add(new SelectListItem()
                {
                    Text = Convert.ToString(item.ReasonName),
                    Value = item.ReasonName
                });
            }
            ViewBag.VehicleType = (VTIdList).OrderBy(o => o.Text);

            //State list
            List<StateModel> StateList = this.objUserInventoryRepository.GetStateList();
            List<SelectListItem> _SelectStateListItem = new List<SelectListItem>();
            foreach (var item in StateList)
            {
                _SelectStateListItem.Add(new SelectListItem()
                {
                    Text = item.StateAlias,
                    Value = item.StateId
                });
            }

            ViewBag.StateList = _SelectStateListItem.OrderBy(o => o.Text);

            // State alias turned into its id through the dropdown items, as in
            // ManageOwner_GetOwnerDetails; no match gives 0.
            objVechileList.CustomerStateIdNo = Convert.ToInt32(_SelectStateListItem.Where(p => p.Text == objVechileList.CustomerState).Select(p => p.Value).FirstOrDefault());


            return PartialView(objVechileList);
        }


        /// <summary>
        /// Feeds the vehicle grid in the owner popup. It loads the customer's stored rows, and when
        /// both the vehicle and customer ids are empty it appends a row built from the posted
        /// fields. It keeps the non-owner rows for the requested vehicle, then lets Kendo apply the
        /// request's paging and sorting.
        /// </summary>
        public ActionResult GetCustList(string VechileIdNo, string CustId, string CustomerName, string CustMobNo, string CustomerAddress, string CustState, string CustCity, string VehicleRegistrationNumber, string CustomerEmailId, string VehicleNumberPlate, string VehicleModelNumber, string VehicleType, string producVar, string VehicleInstallationDate, string CustomerVehicleModelName, [DataSourceRequest] DataSourceRequest request)
        {

            // Uses the repository created with the controller, and runs even when CustId is empty.
            List<ManageOwner> OwnerList = objInventoryModelRepository.GetOwnerDetails(CustId);
            if (VechileIdNo == "" && CustId == "")
            {

                ManageOwner objOwnerList = new ManageOwner();
                objOwnerList.CustomerCustomerName = CustomerName;
                objOwnerList.VehicleId = VechileIdNo;
                objOwnerList.CustomerId = CustId;
                objOwnerList.CustomerCity = CustCity;
                objOwnerList.CustomerMobileNumber1 = CustMobNo;
                objOwnerList.CustomerState = CustState;
                objOwnerList.CustomerAddress = CustomerAddress;
                // The null-conditional keeps a missing registration number as null instead of
                // throwing.
                objOwnerList.VehicleRegistrationNumber = VehicleRegistrationNumber?.ToUpper();
                objOwnerList.CustomerEmailId = CustomerEmailId;
                objOwnerList.VehicleNumberPlate = VehicleNumberPlate;
                objOwnerList.VehicleModelNumber = VehicleModelNumber;
                objOwnerList.VehicleType = VehicleType;
                objOwnerList.CustomerVehicleModelTagging = producVar;
                objOwnerList.VehicleInstallationDate = VehicleInstallationDate;
                objOwnerList.CustomerVehicleModelName = CustomerVehicleModelName;
                OwnerList.Add(objOwnerList);
            }

            // Only rows whose VehicleId equals the posted vehicle id survive; for a new customer
            // that id is the empty string set on the appended row.
            OwnerList = OwnerList.Where(p => p.CustomerVehicleIsOwner == false && p.VehicleId == VechileIdNo).ToList();
            // Every remaining row gets the posted registration number in upper case, replacing the
            // stored value, or null if none was posted.
            OwnerList.ForEach(i => { i.VehicleRegistrationNumber = VehicleRegistrationNumber?.ToUpper(); });

            return Json(OwnerList.ToDataSourceResult(request));
        }



        //Save details
        public ActionResult ManageOwner_SaveOwner(ManageOwner objManageOwner)
        {
            // Saves the owner record. Status "0" returns the repository's message; otherwise
            // success carries either the delete message with an empty CustomerId or the CustomerId
            // the repository returned.
            objInventoryModelRepository = new InventoryModelRepository();
            ManageOwner objManager = new ManageOwner();

            objLog.AddLogFile("ManageOwner_SaveOwner", DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objManager = objInventoryModelRepository.SaveOwnerDetail(objManageOwner);

                if (objManager.Status.ToString() == "0")
                {
                    return Json(new { success = false, message = objManager.Message });
                }
                else
                {
                    // The delete flag is read from the posted object, not from the object the
                    // repository returned.
                    if (objManageOwner.IsDeleted == true)
                    {
                        return Json(new { success = true, message = "Record has been Successfully deleted", CustomerId = "" });
                    }
                    else
                    {
                        return Json(new { success = true, message = Common.GetMessage(1), CustomerId = objManager.CustomerId });
                    }
                }

            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ManageOwner_SaveOwner", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// type selects the field checked for duplicates: "1" registration number, "2" chassis
        /// number, "3" owner mobile number. A Type of "0" from the repository means no duplicate
        /// and is reported as success.
        /// </summary>
        [HttpPost]
        public JsonResult CheckForDuplication(string CustName, string type)
        {
            objInventoryModelRepository = new InventoryModelRepository();
            ManageOwner objVM = new ManageOwner();

            objLog.AddLogFile("ManageOwner_SaveOwner", DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);

            try
            {
                objVM = objInventoryModelRepository.CheckDupOwnerContactNoVechRegNoAndVechChasisNo(CustName, type);
                if (objVM.Type.ToString() == "0")
                {
                    return Json(new { success = true, message = objVM.Message, Code = objVM.Type });
                }
                else
                {
                    string Message = "";
                    // An unknown type leaves the message empty while still reporting failure with
                    // the repository's Type as Code.
                    switch (type)
                    {
                        case ("1"):
                            Message = "The Registration No. is already Exist";
                            break;
                        case ("2"):
                            Message = "The Chasis No. is already Exist";
                            break;
                        case ("3"):
                            Message = "The Owner Mobile No. is already Exist";
                            break;
                        default:
                            break;
                    }
                    return Json(new { success = false, message = Message, Code = objVM.Type });
                }

            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ManageOwner_SaveOwner", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        #endregion
        public ActionResult ManageVehicle()
        {
            return View();
        }


        /// <summary>
        /// Lists the vehicle models that are not flagged deleted; the page size comes from the same
        /// InventoryPageSize setting as the reason list.
        /// </summary>
        public ActionResult Vehicle_Detail()
        {

            objLog.AddLogFile("Vehicle_Detail", DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                List<NORROFEN.Models.TicketAdministration_Dealer.VehicleModelModel> ListReason = new List<NORROFEN.Models.TicketAdministration_Dealer.VehicleModelModel>();
                ListReason = objInventoryModelRepository.GetVehicleModelList();
                ListReason = ListReason.Where(p => p.IsDeleted == false).ToList();
                ViewBag.pageSize = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["InventoryPageSize"]);

                return PartialView(ListReason);

            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Vehicle_Detail", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }



        /// <summary>
        /// Prepares the vehicle model popup. The tagging dropdown lists each distinct
        /// VehicleTypeTagging once, taken from all models including deleted ones.
        /// </summary>
        public ActionResult AddOrEditVehicle(NORROFEN.Models.TicketAdministration_Dealer.VehicleModelModel objInventoryModel)
        {
            objLog.AddLogFile("AddOrEditVehicle", DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                List<NORROFEN.Models.TicketAdministration_Dealer.VehicleModelModel> objIMTypeIdsList = (objInventoryModelRepository.GetVehicleModelList()).GroupBy(p => p.VehicleTypeTagging).Select(g => g.First()).ToList();
                List<SelectListItem> IdList = new List<SelectListItem>();
                foreach (var item in objIMTypeIdsList)
                {
                    IdList.Add(new SelectListItem()
                    {
                        Value = Convert.ToString(item.VehicleTypeTagging),
                        Text = Convert.ToString(item.VehicleTypeTagging)
                    });
                }
                ViewBag.VehicleTypeTagging = IdList;
                // A non-empty VehicleTypeId marks an existing model, so Operation is "update";
                // otherwise it is "insert", and the model is rendered with that value.
                if (objInventoryModel.VehicleTypeId != "" && objInventoryModel.VehicleTypeId != null)
                {
                    objInventoryModel.Operation = "update";
                }
                else
                {
                    objInventoryModel.Operation = "insert";
                }
                return PartialView(objInventoryModel);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("AddOrEditVehicle", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        [HttpPost]
        public ActionResult InsertVehicleModel(NORROFEN.Models.TicketAdministration_Dealer.VehicleModelModel objVehicleModel)
        {
            objLog.AddLogFile("InsertVehicleModel", DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                // The repository's reply replaces the posted object; only its Status and Message
                // are read.
                objVehicleModel = objInventoryModelRepository.AddOrUpdateVechicleModel(objVehicleModel);
                // Both "0" and "2" are failures that show the repository's message; any other
                // status shows the fixed Common.GetMessage(1) text.
                if (objVehicleModel.Status.ToString() == "0" || objVehicleModel.Status.ToString() == "2")
                {
                    return Json(new { success = false, message = objVehicleModel.Message });
                }
                else
                {
                    return Json(new { success = true, message = Common.GetMessage(1) });
                }
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Inventory_UpdateReason", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// Same status mapping as the dealer contact check: "2" means the number is taken and the
        /// message includes it, "1" sets is_check true, and anything else gives is_check false.
        /// </summary>
        [HttpPost]

        public ActionResult CheckVanContactNo(string sVanContactNo)
        {
            objInventoryModelRepository = new InventoryModelRepository();
            ManageFleet objManageFleet = new ManageFleet();
            objLog.AddLogFile("Inventory_CheckVanContactNo", DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objManageFleet = objInventoryModelRepository.CheckVanContactNo(sVanContactNo);
                if (objManageFleet.Status.ToString() == "2")
                {
                    return Json(new { success = objManageFleet.Status.ToString(), is_check = false, message = "Van is already registered with ContactNo : " + sVanContactNo });
                }
                else
                {
                    if (objManageFleet.Status.ToString() == "1")
                    {
                        return Json(new { success = objManageFleet.Status.ToString(), is_check = true });
                    }
                    else
                    {
                        return Json(new { success = objManageFleet.Status.ToString(), is_check = false });
                    }
                }
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Inventory_CheckVanContactNo", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }


        #endregion
    }
}
