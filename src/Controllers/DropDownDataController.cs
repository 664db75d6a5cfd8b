/*
 * Supplies JSON option lists for client drop-downs. Four actions (languages, toll-free sources,
 * GetWarrentyAmcList entries and dealer ticket reasons) read from DropDownDataRepository. Each
 * maps rows to SelectListItem with the same string as label and value and returns {success, lstDp}
 * sorted by text. Two cascading lookups, cities by state and states by region, read from
 * TicketAdministrationRepository. They return model rows directly and answer {success = false} for
 * an id of 0. Every action writes entry and closing log stamps. GET requests are allowed. Any
 * failure is logged with its message and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using NORROFEN.Models.UserInventory;
using NORROFEN.Models.Ticket;
using NORROFEN.Models.DropDownData;
using System.Configuration;
using LoggingHelper;
using MvcApplication;

namespace NORROFEN.Controllers
{
    [SessionExpire]
    public class DropDownDataController : Controller
    {

        #region Initialization

        LoggingHelper.LoggingUtility objLog = new LoggingHelper.LoggingUtility();
        /// <summary>
        /// Computed while the controller is being constructed, so it needs a live HttpContext;
        /// MapPath maps the configured virtual log folder to a physical path.
        /// </summary>
        string path = System.Web.HttpContext.Current.Server.MapPath(System.Configuration.ConfigurationManager.AppSettings["PathLog"]);
        string logtf = System.Configuration.ConfigurationManager.AppSettings["Log"];
        string errorlogtf = System.Configuration.ConfigurationManager.AppSettings["ErrorLog"];

        #endregion

        #region RESTfulConfiguration settings
        //Global variable
        private static string _appName = System.Configuration.ConfigurationManager.AppSettings["ApplicationName"].ToString();
        /// <summary>
        /// Static initializers like this run once per application domain. If any of these
        /// AppSettings keys is absent, ToString on null throws. The type then fails to initialize
        /// and no action of this controller can run.
        /// </summary>
        private static string _securityToken = System.Configuration.ConfigurationManager.AppSettings["RESTfulSecurityToken"].ToString();
        private string _timeOffSetMinutes = null;
        private string _LoginUserId = null;
        private string _LoginUserName = null;
        private static string _TimeZoneId = System.Configuration.ConfigurationManager.AppSettings["TimeZoneId"].ToString();
        private static string _RestClientUrl = System.Configuration.ConfigurationManager.AppSettings["RestfulApiUrl"].ToString();
        #endregion
        // GET: DropDownData
        TicketAdministrationRepository objTicketAdministrationRepository;

        /// <summary>
        /// Each action assigns a new repository to this field, so no repository state carries over
        /// from one call to the next.
        /// </summary>
        DropDownDataRepository objDropDownDataRepository;
        public ActionResult Index()
        {
            return View();
        }

        
        /// <summary>
        /// LanguageName fills both Text and Value, so the client posts back the name rather than an
        /// id.
        /// </summary>
        public ActionResult GetAllLanguageList()
        {
            objLog.AddLogFile("DropDownData_GetAllLanguagesList", System.DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objDropDownDataRepository = new DropDownDataRepository();
                List<LanguageModel> lstLanguageModel = objDropDownDataRepository.GetLanguagesList();
                List<SelectListItem> objdrplist = new List<SelectListItem>();
                foreach (var item in lstLanguageModel)
                {
                    objdrplist.Add(new SelectListItem { Text = item.LanguageName, Value = item.LanguageName });
                }
                // This closing stamp is written only on success; the catch block writes its own.
                objLog.AddLogFile(System.DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                // AllowGet is needed because MVC rejects JSON responses to GET requests by
                // default. lstDp is serialized as an array carrying the public properties of each
                // SelectListItem.
                return Json(new { success = true, lstDp = objdrplist.OrderBy(o => o.Text) }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("DropDownData_GetAllLanguagesList", ex.Message, path, errorlogtf);
                objLog.AddLogFile(System.DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }
       
        /// <summary>
        /// Same pattern as GetAllLanguageList, with each source's ReasonName used as both label and
        /// value.
        /// </summary>
        public ActionResult GetSourceListOfTollFreeNo()
        {
            objLog.AddLogFile("DropDownData_GetSourceListOfTollFreeNo", System.DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objDropDownDataRepository = new DropDownDataRepository();
                List<TollFreeSourceModel> lstTollFreeSourceModel = objDropDownDataRepository.GetSourceListOfTollFreeNo();
                List<SelectListItem> objdrplist = new List<SelectListItem>();
                foreach (var item in lstTollFreeSourceModel)
                {
                    objdrplist.Add(new SelectListItem { Text = item.ReasonName, Value = item.ReasonName });
                }
                objLog.AddLogFile(System.DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return Json(new { success = true, lstDp = objdrplist.OrderBy(o => o.Text) }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("DropDownData_GetSourceListOfTollFreeNo", ex.Message, path, errorlogtf);
                objLog.AddLogFile(System.DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }
       
        /// <summary>
        /// Reads WarrentyModel rows but maps them by ReasonName, just as the toll-free source list
        /// does.
        /// </summary>
        public ActionResult GetWarrentyAmcList()
        {
            objLog.AddLogFile("DropDownData_GetWarrentyAmcList", System.DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objDropDownDataRepository = new DropDownDataRepository();
                List<WarrentyModel> lstTollFreeSourceModel = objDropDownDataRepository.GetWarrentyAmcList();
                List<SelectListItem> objdrplist = new List<SelectListItem>();
                foreach (var item in lstTollFreeSourceModel)
                {
                    objdrplist.Add(new SelectListItem { Text = item.ReasonName, Value = item.ReasonName });
                }
                objLog.AddLogFile(System.DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return Json(new { success = true, lstDp = objdrplist.OrderBy(o => o.Text) }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("DropDownData_GetWarrentyAmcList", ex.Message, path, errorlogtf);
                objLog.AddLogFile(System.DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// Returns the cities of one state for a cascading drop-down. stateVal is a non-nullable
        /// int, so a request without it fails during model binding before reaching this method.
        /// </summary>
        public ActionResult showCityStateWise(int stateVal)
        {
            objLog.AddLogFile("DropDownData_showCityStateWise", System.DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                // 0 is treated as no selection and yields {success = false} without a repository
                // call.
                if (stateVal != 0)
                {
                    objTicketAdministrationRepository = new TicketAdministrationRepository();
                    List<CityModel> lstCityModel = objTicketAdministrationRepository.GetCityList(stateVal);

                    objLog.AddLogFile(System.DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);

                    // Unlike the list actions, this sends CityModel objects as they are, sorted by
                    // CityName, so the client receives all their public properties.
                    return Json(new { success = true, lstDp = lstCityModel.OrderBy(o => o.CityName) }, JsonRequestBehavior.AllowGet);
                }

                // Reached only when stateVal is 0.
                objLog.AddLogFile(System.DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return Json(new { success = false }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("DropDownData_showCityStateWise", ex.Message, path, errorlogtf);
                objLog.AddLogFile(System.DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }
        /// <summary>
        /// Uses the same TollFreeSourceModel shape as the toll-free source list and maps it by
        /// ReasonName.
        /// </summary>
        public ActionResult GetReasonForDealerTicket()
        {
            objLog.AddLogFile("DropDownData_GetReasonForDealerTicket", System.DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objDropDownDataRepository = new DropDownDataRepository();
                List<TollFreeSourceModel> lstTollFreeSourceModel = objDropDownDataRepository.GetReasonForDealerTicket();
                List<SelectListItem> objdrplist = new List<SelectListItem>();
                foreach (var item in lstTollFreeSourceModel)
                {
                    objdrplist.Add(new SelectListItem { Text = item.ReasonName, Value = item.ReasonName });
                }
                objLog.AddLogFile(System.DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return Json(new { success = true, lstDp = objdrplist.OrderBy(o => o.Text) }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("DropDownData_GetReasonForDealerTicket", ex.Message, path, errorlogtf);
                objLog.AddLogFile(System.DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// Works like showCityStateWise one level up. A region id selects states, returned as
        /// StateModel rows sorted by StateAlias. A regionVal of 0 returns {success = false}.
        /// </summary>
        public ActionResult showStateRegionWise(int regionVal)
        {
            objLog.AddLogFile("DropDownData_showCityStateWise", System.DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                if (regionVal != 0)
                {
                    objTicketAdministrationRepository = new TicketAdministrationRepository();
                    List<StateModel> lstStateModel = objTicketAdministrationRepository.GetStateListRegionWise(regionVal);

                    objLog.AddLogFile(System.DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);

                    return Json(new { success = true, lstDp = lstStateModel.OrderBy(o => o.StateAlias) }, JsonRequestBehavior.AllowGet);
                }

                objLog.AddLogFile(System.DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return Json(new { success = false }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("DropDownData_showCityStateWise", ex.Message, path, errorlogtf);
                objLog.AddLogFile(System.DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }




    }
}
