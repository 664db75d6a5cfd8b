/*
 * Serves the tracking pages and builds an Excel export of live tracking data. The page actions
 * copy the user id and UTC offset from session into ViewBag and write start and end entries to the
 * log. ExportReport gets users and tracking records from TrackingRepository and pairs them by
 * device alias. It then sorts users so online ones come first, turns the list into a DataTable,
 * writes an .xlsx file and returns its path, or the string "error" on any failure. Actions marked
 * AllowCrossSiteJson get a wildcard CORS header from the nested filter.
 */
using NORROFEN.Models.Tracking;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using ExcelHelper;
using ClosedXML.Excel;
using System.Data;
using ExportToExcel;
using System.Configuration;
using System.Net.Mail;
using System.Data.SqlClient;
using System.Security.Cryptography;
using LoggingHelper;
using System.Web.Mvc;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace NORROFEN.Controllers
{
    [MvcApplication.SessionExpire]

    public class TrackingController : Controller
    {


        // GET: Tracking

        private LoggingUtility objLog = new LoggingUtility();
        /// <summary>
        /// Resolved in every controller instance through HttpContext.Current, so the controller can
        /// only be built while a request is active.
        /// </summary>
        string path = System.Web.HttpContext.Current.Server.MapPath(System.Configuration.ConfigurationManager.AppSettings["PathLog"]);
        string logtf = System.Configuration.ConfigurationManager.AppSettings["Log"];
        string errorlogtf = System.Configuration.ConfigurationManager.AppSettings["ErrorLog"];


        private string _timeOffSetMinutes = null;
        private string _LoginUserId = null;
        /// <summary>
        /// Static settings are read once, when the type is first used. A missing key makes ToString
        /// fail on null, which breaks type initialization for every later request.
        /// </summary>
        private static string _TimeZoneId = System.Configuration.ConfigurationManager.AppSettings["TimeZoneId"].ToString();
        private static string _exportLocation = System.Configuration.ConfigurationManager.AppSettings["excelExportPath"].ToString();
        private static string _excelExportPathOnServer = System.Configuration.ConfigurationManager.AppSettings["excelExportPathOnServer"].ToString();
        private static string _dateTimeFormat = System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"].ToString();

        [AllowCrossSiteJsonAttribute]
        public ActionResult Index()
        {
            return View();
        }

        [AllowCrossSiteJsonAttribute]
        public ActionResult LiveTracking()
        {
            // Every action logs a named entry line here and a second unnamed timestamp line before
            // it returns or rethrows, so each request appears as a pair of log entries.
            objLog.AddLogFile("Tracking_Live", System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                // If a session key is missing, ToString on null throws. The catch logs the message
                // and rethrows, so the request fails instead of rendering a view without these
                // values.
                string _LoginUserId = Session["UserId"].ToString();
                string _timeOffSetMinutes = Session["UtcMinute"].ToString();
                ViewBag.UtcMinutes = _timeOffSetMinutes;
                ViewBag.Userid = _LoginUserId;
                // Only the live page receives the user role; HistoryTracking passes just the id
                // and offset.
                ViewBag.UserRole = Session["UserRole"].ToString(); ;
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return View();
            }
            catch (Exception ex)
            {              
                objLog.ErrorLogFile("Tracking_Live", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        [AllowCrossSiteJsonAttribute]
        public ActionResult HistoryTracking()
        {
            objLog.AddLogFile("Tracking_History", System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                string _LoginUserId = Session["UserId"].ToString();
                string _timeOffSetMinutes = Session["UtcMinute"].ToString();
                ViewBag.UtcMinutes = _timeOffSetMinutes;
                ViewBag.Userid = _LoginUserId;
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return View();
            }
            catch (Exception ex)
            {              
                objLog.ErrorLogFile("Tracking_History", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        [AllowCrossSiteJsonAttribute]
        JsonResult GetPathColorCode(int index)
        {
            // For index above 1 the colour cycles through the five entries by remainder; for
            // example, index 7 gives 7 % 5 = 2, which is "#db552d". Index 0, 1 or any negative
            // value returns Success false with no colour.
            string[] colors = new string[] { "#633ebe", "#2878ed", "#db552d", "#bb1d48", "#00a31b" };
            int index_color;
            if (index > 1)
            {
                index_color = index % colors.Length;
                return new JsonResult { JsonRequestBehavior = JsonRequestBehavior.AllowGet, Data = new { Success = true, Color = colors[index_color] } };
            }
            else
            {
                return new JsonResult { JsonRequestBehavior = JsonRequestBehavior.AllowGet, Data = new { Success = false } };
            }
        }

        /// <summary>
        /// Passes the two working-hour strings unchanged to a partial view.
        /// </summary>
        public ActionResult WorkingHours(string van_start_working_hours, string van_end_working_hours)
        {
            ViewBag.vanStartWorkingHours = van_start_working_hours;
            ViewBag.vanEndWorkingHours = van_end_working_hours;
            return PartialView();
        }

        [HttpPost]
        public string ExportReport(string vanState, string vanCity, string dealerName)
        {
            try
            {
                string _LoginUserId = Session["UserId"].ToString();
                // Convert.ToInt32 turns a missing UtcMinute into 0, so the report uses a zero
                // offset instead of failing here.
                int _timeOffSetMinutes = Convert.ToInt32(Session["UtcMinute"]);
                string SecurityToken = System.Configuration.ConfigurationManager.AppSettings["RESTfulSecurityToken"].ToString();

                TrackingRepository objTrackingRepository = new TrackingRepository();
                LiveTrackingModel model = new LiveTrackingModel();

                // Getting Live Tracking Report Data from web api
                model = objTrackingRepository.GetLiveTrackingReport(SecurityToken, _timeOffSetMinutes, _LoginUserId, vanState, vanCity, dealerName);


                // Each user is compared against every tracking record. When several records share
                // the alias, the last one wins. Users with no match keep "0 %" battery and their
                // original IsConnected value.
                foreach (var user in model.ListUsers)
                {
                    string _dealerName = user.DealerDealerName == null ? "" : user.DealerDealerName.ToString();
                    string _serviceEngineerName = user.ServiceEngineerName == null ? "" : user.ServiceEngineerName.ToString();
                    user.EOSteam = _dealerName + " (" + _serviceEngineerName + ")";
                    user.BatteryStatus = "0 %";
                    foreach (var Track in model.ListTracking)
                    {
                        string _Track_Van_Name = Track.DeviceAlias == null ? "" : Track.DeviceAlias.ToString();
                        // A user with a null alias gives null here, which never equals the empty
                        // string, so that user never matches a record, even one with a null
                        // DeviceAlias.
                        if (user.ServiceEngineerDeviceAlias?.ToString() == _Track_Van_Name)
                        {
                            string _isConnected = Track.IsConnected == null ? "false" : Track.IsConnected.ToString();
                            // A null or any-case "false" value becomes OFFLINE; every other value
                            // becomes ONLINE.
                            user.IsConnected = _isConnected.ToUpper() == "FALSE" ? "OFFLINE" : "ONLINE";
                            user.Message = Convert.ToDateTime(Track.LogTime).ToString(_dateTimeFormat);
                            user.BatteryStatus = Track.BatteryStatus?.ToString() + " %";
                        }
                    }
                    // This normalizes unmatched users whose value was "false". A null IsConnected
                    // makes ToString throw, which ends the export with "error".
                    user.IsConnected = user.IsConnected.ToString().ToUpper() == "FALSE" ? "OFFLINE" : user.IsConnected;

                }

                // Sort the ListUsers by connection state
                var sortedList = model.ListUsers.OrderByDescending(o => o.IsConnected).ToList();

                // Create a DataTable with listUsers Model data 
                DataTable newDataTable = new DataTable();
                if (sortedList != null)
                {
                    // Descending string order puts "ONLINE" before "OFFLINE" because N sorts after
                    // F.
                    newDataTable = ListToDatatableHelper.ToDataTable<ListUser>(sortedList);
                    // Removes the first column, then twice removes the column just before the
                    // last, so the original last column stays. For example, with 10 columns:
                    // remove index 0 (9 left), index 7 (8 left), index 6 (7 left). Which fields
                    // are dropped depends on ListUser's property order.
                    newDataTable.Columns.RemoveAt(0);
                    newDataTable.Columns.RemoveAt(newDataTable.Columns.Count - 2);
                    newDataTable.Columns.RemoveAt(newDataTable.Columns.Count - 2);
                    newDataTable.AcceptChanges();
                }

                DataSet ds = new DataSet();
                ds.Tables.Add(newDataTable);

                ExcelUtility objExcel = new ExcelUtility();

                List<WorkbookMappingModel> lstWorkbookMapping = new List<WorkbookMappingModel>();

                if (ds.Tables[0].Rows.Count > 0)
                {
                    lstWorkbookMapping.Add(new WorkbookMappingModel
                    {
                        DataTableName = ds.Tables[0].TableName,
                        WorkSheetName = "Live_Tracking",
                        StartColumnName = "B",
                        StartRowNumber = 5,
                        WorkSheetNumber = 1,
                        AutoFit = true
                    });
                }


                // Local path To Export
                string excelFileName = "LiveTrackingReport_" + DateTime.Now.ToString("ddMMMyyyyHHmmss") + ".xlsx";
                // The returned path uses excelExportPath, but the file is written under the mapped
                // excelExportPathOnServer. Only the shared file name links the two. The name is
                // stamped to the second, so two exports in the same second get the same name.
                string exportFilePath = _exportLocation + excelFileName;
                var excelTemplatePath = Server.MapPath(ConfigurationManager.AppSettings["LiveTrackingTemplate"].ToString());
                var strFilePath = Server.MapPath(_excelExportPathOnServer + excelFileName);
                // Callers must check for the literal "error", returned both when writing fails and
                // when any earlier step throws.
                if (CreateExcelFile.CreateExcelDocument(ds, strFilePath))
                {
                    return exportFilePath;
                }
                else
                {
                    return "error";
                }
            }
            catch (Exception e)
            {
                objLog.ErrorLogFile("LiveTracking_ExportReport", e.Message, path, errorlogtf);
                return "error";
            }
        }

        /// <summary>
        /// Runs before the action and adds Access-Control-Allow-Origin set to "*" to the response.
        /// </summary>
        public class AllowCrossSiteJsonAttribute : ActionFilterAttribute
        {
            public override void OnActionExecuting(ActionExecutingContext filterContext)
            {
                filterContext.RequestContext.HttpContext.Response.AddHeader("Access-Control-Allow-Origin", "*");
                // Calling the base keeps the default ActionFilterAttribute behaviour after the
                // header is added.
                base.OnActionExecuting(filterContext);
            }
        }
    }
}
