/*
 * Serves the ticket score report. Report_GetAllTicketScore renders the page with the signed-in
 * user's session values. Report_GetAllTicketScoreGrid loads the first page of scored tickets and a
 * total count, and passes its date range, status, total and user back through ViewBag.
 * Report_GetAllTicketScoreeGrid_Pager is then called back with those values to answer later Kendo
 * grid page and filter requests as JSON. DummyCancelledTicketsExportToExcel writes all cancelled
 * draft tickets to an .xlsx file on the server and returns the path the client should fetch. Every
 * action writes log entries through objLog and rethrows after logging an error.
 */
using LoggingHelper;
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using NORROFEN;
using NORROFEN.Models;
using NORROFEN.Models.Report;


using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace NORROFEN.Controllers
{
    public partial class ReportController : Controller
    {
        /// <summary>
        /// Shared logger. path, logtf and errorlogtf are passed on every AddLogFile and
        /// ErrorLogFile call in both partial files.
        /// </summary>
        private LoggingUtility objLog = new LoggingUtility();
        /// <summary>
        /// The log folder is mapped to a physical path from HttpContext.Current when the field is
        /// initialised, so the controller can only be built while a web request is running.
        /// </summary>
        private string path = System.Web.HttpContext.Current.Server.MapPath(ConfigurationManager.AppSettings["PathLog"]);
        private string logtf = ConfigurationManager.AppSettings["Log"];
        private string errorlogtf = ConfigurationManager.AppSettings["ErrorLog"];
        private int lPageSise = Convert.ToInt32(ConfigurationManager.AppSettings["reportPageSize"]);
        #region Declarations
        /// <summary>
        /// These static settings are read once, when the class is first used. If any of these keys
        /// is absent, calling ToString on the null setting throws, and every action on this
        /// controller then fails.
        /// </summary>
        private static string _appName = ConfigurationManager.AppSettings["ApplicationName"].ToString();
        private static string _securityToken = ConfigurationManager.AppSettings["RESTfulSecurityToken"].ToString();
        private static string _UtcMinute = ConfigurationManager.AppSettings["UtcMinute"].ToString();
        /// <summary>
        /// Per-request user values. The page actions fill them from Session and only read them
        /// afterwards to fill ViewBag.
        /// </summary>
        private string _timeOffSetMinutes = null;
        private string _LoginUserId = null;
        private string _LoginUserName = null;
        private string _LoginUserRole = null;

        private static string _TimeZoneId = ConfigurationManager.AppSettings["TimeZoneId"].ToString();
        private static string _RestClientUrl = ConfigurationManager.AppSettings["RestfulApiUrl"].ToString();
        /// <summary>
        /// Page size for the first grid load only. The pager actions use the page size sent in the
        /// Kendo request instead.
        /// </summary>
        private static int _pageSize = Convert.ToInt16(ConfigurationManager.AppSettings["reportPageSize"]);
        /// <summary>
        /// _excelExportPathOnServer is mapped to a disk folder where the workbook is written.
        /// _exportLocation is the prefix returned to the caller for the same file name.
        /// </summary>
        private static string _exportLocation = ConfigurationManager.AppSettings["excelExportPath"].ToString();
        private static string _excelExportPathOnServer = ConfigurationManager.AppSettings["excelExportPathOnServer"].ToString();
        private static string _dateTimeFormat = ConfigurationManager.AppSettings["dateTimeFormat"].ToString();
        #endregion


        #region Report_GetAllTicketScore
        public ActionResult Report_GetAllTicketScore()
        {
            objLog.AddLogFile("Report_GetAllTicketScore", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                // All four session keys must be present. A missing key makes ToString throw, and
                // the exception is logged and rethrown.
                _LoginUserId = Session["UserId"].ToString();
                _LoginUserName = Session["UserName"].ToString();
                _timeOffSetMinutes = Session["UtcMinute"].ToString();
                _LoginUserRole = Session["UserRole"].ToString();


                // ViewBag is the only route by which the partial view receives the token and the
                // user context.
                ViewBag.SecurityToken = _securityToken;
                ViewBag.Userid = _LoginUserId;
                ViewBag.UserName = _LoginUserName;
                ViewBag.UtcMinutes = _timeOffSetMinutes;
                ViewBag.UserRole = _LoginUserRole;
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return PartialView();
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Reports_Ticket_Close", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }


        public ActionResult Report_GetAllTicketScoreGrid(string userId, string startDate, string endDate, string ticketStatus)
        {
            objLog.AddLogFile("Report_GetAllTicketScore", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objReportRepository = new ReportRepository();

                // Dates arrive without a time, so the current time formatted with startTimeFormat
                // or endTimeFormat is appended. For example, if startTimeFormat yields "00:00:00",
                // startDate "d" becomes "d 00:00:00".
                String startDateTime = startDate + " " + DateTime.Now.ToString(ConfigurationManager.AppSettings["startTimeFormat"]);
                String endDateTime = endDate + " " + DateTime.Now.ToString(ConfigurationManager.AppSettings["endTimeFormat"]);

                // First page: _pageSize rows from offset 0, with no grid filter.
                List<ReportOpenTicketModel> results = objReportRepository.GetTicketScoreList(userId, startDateTime, endDateTime, _pageSize, 0, ticketStatus, null);

                List<TicketListForScore> ticketList = new List<TicketListForScore>();

                // The repository returns wrapper models. Their TicketScoreList collections are
                // flattened into one list for the grid, and no results give an empty grid.
                foreach (var item in results)
                {
                    ticketList.AddRange(item.TicketScoreList);
                }

                // The paging total comes from GetOpenTicketsList in "count" mode, not from the
                // score query. In this call ticketStatus is the last argument and the filter comes
                // before it.
                List<ReportOpenTicketModel> countResults = objReportRepository.GetOpenTicketsList(userId, startDateTime, endDateTime, _pageSize, 0, "count", null, ticketStatus);

                int count = 0;
                // Only the last model's TicketCount survives the loop. With no models the count
                // stays 0.
                foreach (var item in countResults)
                {
                    count = item.TicketCount;
                }

                ViewBag.pageSize = _pageSize;
                ViewBag.total = count;
                ViewBag.ticketStatus = ticketStatus;
                // The expanded date strings, not the raw inputs, go to the view. The pager
                // therefore receives dates that already carry times and passes them on unchanged.
                ViewBag.startDate = startDateTime;
                ViewBag.endDate = endDateTime;
                ViewBag.userId = userId;
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return PartialView(ticketList);
            }
            catch (Exception ex)
            {

                objLog.ErrorLogFile("Reports_Ticket_Close_Grid", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }
        #endregion

        #region Report_GetAllTicketScoreeGrid_Pager
        /// <summary>
        /// Handles Kendo grid paging and filtering after the first load, using the userId, dates,
        /// status and total that the grid action placed in ViewBag.
        /// </summary>
        public ActionResult Report_GetAllTicketScoreeGrid_Pager([DataSourceRequest]DataSourceRequest request, string userId, string startDate, string endDate, string ticketStatus, int total)
        {
            objLog.AddLogFile("Report_GetAllTicketScoreeGrid_Pager", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                string gridFilter = null;
                // A filter query is built only when the grid sent filters. It is parsed from the
                // raw "filter" request parameter rather than from request.Filters.
                if (request.Filters.Count > 0)
                {
                    gridFilter = Models.FilterKendoGrid.FilterKendoGrid.CreateFilterQuery(System.Web.HttpContext.Current.Request.Params["filter"]);
                }
                objReportRepository = new ReportRepository();

                // Server-side paging: offset = PageSize * (Page - 1). With PageSize 20 and Page 3,
                // the repository skips 40 rows and returns the next 20.
                List<ReportOpenTicketModel> results = objReportRepository.GetTicketScoreList(userId, startDate, endDate, request.PageSize, (request.PageSize * (request.Page - 1)), ticketStatus, gridFilter);
                List<TicketListForScore> ticketList = new List<TicketListForScore>();

                foreach (var item in results)
                {
                    ticketList.AddRange(item.TicketScoreList);
                }

                List<ReportOpenTicketModel> countResults = objReportRepository.GetOpenTicketsList(userId, startDate, endDate, request.PageSize, (request.PageSize * (request.Page - 1)), "count", gridFilter, ticketStatus);

                int count = 0;
                foreach (var item in countResults)
                {
                    count = item.TicketCount;
                }

                // The rows are already one page, so the result's Total and Data are overwritten
                // below.
                DataSourceResult result = ticketList.ToDataSourceResult(request);
                // With no filter, the total the view passed from the first load is reused. With a
                // filter, the count query's result is used, since filtering changes how many rows
                // exist.
                if (gridFilter == null)
                {
                    result.Total = total;
                }
                else
                {
                    result.Total = count;
                }

                // Data is reset to the repository's page. Otherwise ToDataSourceResult pages the
                // already-paged list again, and on Page 3 with 20 rows it would skip 40 and leave
                // nothing.
                result.Data = ticketList;
                return Json(result);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Report_GetAllTicketScoreeGrid_Pager", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }
        #endregion


        /// <summary>
        /// Exports every cancelled draft ticket, with no user or date filter. It returns the
        /// download path, or the literal "error" when the workbook could not be created.
        /// </summary>
        [HttpPost]
        public string DummyCancelledTicketsExportToExcel()
        {
            objLog.AddLogFile("Report_CancelledDummyTickets_ExportToCSV", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                string excelFilePath = null;

                objReportRepository = new ReportRepository();
                List<CancelledDraftTicketReportModel> cancelledDraftReports = objReportRepository.GetCancelledDummyList();
                List<CancelledDraftTicketModel> cancelledDraftTickets = new List<CancelledDraftTicketModel>();
                foreach (var item in cancelledDraftReports)
                {
                    cancelledDraftTickets.AddRange(item.CancelledDraftTicketList);
                }

                // Table columns follow the CancelledDraftTicketModel properties in the order
                // ToDataTable produces them, and the positional renames below depend on that
                // order.
                DataTable cancelledDraftTable = ListToDatatableHelper.ToDataTable<CancelledDraftTicketModel>(cancelledDraftTickets);
                DataSet ds = new DataSet
                {
                    Tables = { cancelledDraftTable }
                };

                {
                    ds.Tables[0].Columns[11].SetOrdinal(11);
                    // Token, Message and UtcMinute are removed before renaming, so the remaining
                    // columns shift into the positions 0 to 10 that the headers assume.
                    ds.Tables[0].Columns.Remove("Token");
                    ds.Tables[0].Columns.Remove("Message");
                    ds.Tables[0].Columns.Remove("UtcMinute");

                    // Columns are renamed by index. Adding, removing or reordering model
                    // properties mislabels the headers, and fewer than 11 remaining columns
                    // throws.
                    ds.Tables[0].Columns[0].ColumnName = "Draft Ticket Id";
                    ds.Tables[0].Columns[1].ColumnName = "Vehicle Registration Number";
                    ds.Tables[0].Columns[2].ColumnName = "Chassis Number";
                    ds.Tables[0].Columns[3].ColumnName = "Comments";
                    ds.Tables[0].Columns[4].ColumnName = "Contact Number";
                    ds.Tables[0].Columns[5].ColumnName = "Driver Name";
                    ds.Tables[0].Columns[6].ColumnName = "Kam User";
                    ds.Tables[0].Columns[7].ColumnName = "Creation Time";
                    ds.Tables[0].Columns[8].ColumnName = "Toll Free No Source";
                    ds.Tables[0].Columns[9].ColumnName = "Ticket Cancel Reason";
                    ds.Tables[0].Columns[10].ColumnName = "Ticket Cancel Remark";
                }
                // The timestamp goes down to the second, so two exports in the same second target
                // the same file name.
                excelFilePath = "DummyCancelReport" + DateTime.Now.ToString("ddMMMyyyyHHmmss") + ".xlsx";
                string filePath = Server.MapPath(_excelExportPathOnServer + excelFilePath);
                bool result = ExportToExcel.CreateExcelFile.CreateExcelDocument(ds, filePath);

                if (result == true)
                {
                    return _exportLocation + excelFilePath;
                }
                else
                {
                    return "error";
                }
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Report_DummyCancelReport_ExportToCSV", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
    }
}
