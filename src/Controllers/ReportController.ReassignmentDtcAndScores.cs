/*
 * Serves the report pages and their data. The consolidated-ticket pager returns Kendo grid JSON.
 * The reassignment and DTC pages render an organization filter. The driver, van and dealer score
 * actions render views or partials built from repository results. Each action first copies login
 * values from Session into the controller's fields and ViewBag, so a missing session key fails
 * before any repository call. Failures are written to the error log under the action's tag and
 * then rethrown.
 */
using NORROFEN.Models.Report;
using NORROFEN.Models.UserInventory;
using LoggingHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using RestSharp;
using System.Configuration;
using NORROFEN.Models.FilterKendoGrid;
using Kendo.Mvc.UI;
using NORROFEN.Models.Inventory;
using System.Data;
using Kendo.Mvc.Extensions;

namespace NORROFEN.Controllers
{
    public partial class ReportController : Controller
    {
        /// <summary>
        /// consolidated tickets report pager
        /// </summary>
        public ActionResult ConsolidatedReport_Pager_New([DataSourceRequest] DataSourceRequest request, string userId, string startDate, string endDate, int total, string organization, string vehicleTagging, string filterType)
        {
            objLog.AddLogFile("Report_ConsolidatedReport_Pager", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                // The filter string stays null when the grid sends no filters. Otherwise it is
                // built from the raw "filter" request parameter, not from the parsed
                // request.Filters, so both must describe the same filter.
                string strFilterKendoGrid = null;
                if (request.Filters.Count > 0)
                {
                    string rawQuery = HttpContext.Request.Params["filter"];
                    strFilterKendoGrid = FilterKendoGrid.CreateFilterQuery(rawQuery);
                }
                objReportRepository = new ReportRepository();
                // The offset is PageSize × (Page − 1): page 3 with 20 rows per page skips 40 rows
                // and asks for the next 20. Paging is requested from the repository, not done
                // here.
                List<ReportOpenTicketModel> consolidatedData = objReportRepository.GetConsolidatedDataNew(userId, startDate, endDate, request.PageSize, request.PageSize * (request.Page - 1), "data", strFilterKendoGrid, organization, vehicleTagging, filterType);
                // Each returned model holds its own row list, and the lists are flattened in order
                // into one list of grid rows.
                List<ConsolidatedReportModel> consolidatedRows = new List<ConsolidatedReportModel>();
                foreach (var model in consolidatedData)
                {
                    consolidatedRows.AddRange(model.ConsolidatedReportModelList);
                }
                foreach (var item in consolidatedRows)
                {
                    // Null text becomes an empty string so the comma checks below cannot throw.
                    // Other text is HTML-encoded first and then wrapped as a one-item ordered
                    // list.
                    item.complaints = item.complaints == null ? "" : "<ol><li>" + HttpUtility.HtmlEncode(item.complaints) + "</li></ol>";
                    item.suggestion = item.suggestion == null ? "" : "<ol><li>" + HttpUtility.HtmlEncode(item.suggestion) + "</li></ol>";

                    // Each comma closes one list item and opens the next, so "a,b" becomes
                    // "<ol><li>a</li><li>b</li></ol>". Encoding runs before this step, so only
                    // these inserted tags reach the page as markup.
                    if (item.complaints.IndexOf(",") != -1)
                    {
                        item.complaints = item.complaints.Replace(",", "</li><li>");
                    }
                    if (item.suggestion.IndexOf(",") != -1)
                    {
                        item.suggestion = item.suggestion.Replace(",", "</li><li>");
                    }

                }
                // The total comes from a separate count query through GetConsolidatedData with the
                // same filters. Only the last returned model's TicketCount is kept, and an empty
                // result leaves the total at 0.
                List<ReportOpenTicketModel> countData = objReportRepository.GetConsolidatedData(userId, startDate, endDate, _pageSize, 0, "count", strFilterKendoGrid, organization, vehicleTagging, filterType, "old");
                int ticketCount = 0;
                foreach (ReportOpenTicketModel model in countData)
                {
                    ticketCount = model.TicketCount;
                }
                // ToDataSourceResult builds the Kendo envelope, but Total and Data are then
                // replaced by the separate count and the repository page. The grid therefore pages
                // against the full count rather than the size of this one page.
                var result = consolidatedRows.ToDataSourceResult(request);
                result.Total = ticketCount;
                result.Data = consolidatedRows;

                return Json(result);
            }
            catch (Exception Ex)
            {
                objLog.ErrorLogFile("Report_ConsolidatedReport_Pager", Ex.Message, path, errorlogtf);
                throw Ex;
            }
        }

        public ActionResult ReassignmentReport()
        {
            objLog.AddLogFile("Report_ReassignmentReport", System.DateTime.Now.ToString("dd MMM yyyy:HH:mm:ss"), path, logtf);

            try
            {
                objUserInventoryRepository = new UserInventoryRepository();
                // Session values are read with ToString, so a session without "UserId", "UserName"
                // or "UtcMinute" throws here and lands in the catch. The other actions in this
                // file read Session the same way.
                _LoginUserId = Session["UserId"].ToString();
                _LoginUserName = Session["UserName"].ToString();
                _timeOffSetMinutes = Session["UtcMinute"].ToString();

                ViewBag.SecurityToken = _securityToken;
                ViewBag.Userid = _LoginUserId;
                ViewBag.UserName = _LoginUserName;
                ViewBag.UtcMinutes = _timeOffSetMinutes;

                List<OrganizationModel> organizationModels = objUserInventoryRepository.GetOrganizationList();

                var selectListItems = new List<SelectListItem>();
                // The "All" entry carries an empty value, so choosing it sends no organization id.
                // Each organization is keyed by its Id.
                selectListItems.Add(new SelectListItem { Text = "All", Value = "" });
                foreach (var org in organizationModels)
                {
                    selectListItems.Add(new SelectListItem { Text = org.OrganizationName, Value = org.Id.ToString() });
                }

                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                // Ordering by Value != "" sorts false before true, so "All" always comes first and
                // organizations follow by name. For example, "Beta" and "Alpha" become All, Alpha,
                // Beta. The view receives this ordered sequence as its model.
                return View(selectListItems.OrderBy(o => o.Value != "").ThenBy(o => o.Text));
            }
            catch (Exception Ex)
            {
                objLog.ErrorLogFile("Report_ReassignmentReport", Ex.Message, path, errorlogtf);
                throw Ex;
            }
        }

        public ActionResult DTCReport()
        {

            objLog.AddLogFile("Report_DTCReport", System.DateTime.Now.ToString("dd MMM yyyy:HH:mm:ss"), path, logtf);

            try
            {
                objUserInventoryRepository = new UserInventoryRepository();
                _LoginUserId = Session["UserId"].ToString();
                _LoginUserName = Session["UserName"].ToString();
                _timeOffSetMinutes = Session["UtcMinute"].ToString();

                ViewBag.SecurityToken = _securityToken;
                ViewBag.Userid = _LoginUserId;
                ViewBag.UserName = _LoginUserName;
                ViewBag.UtcMinutes = _timeOffSetMinutes;

                // Builds the same organization list as the reassignment page, with "All" first and
                // the rest sorted by name.
                List<OrganizationModel> organizationModels = objUserInventoryRepository.GetOrganizationList();

                var selectListItems = new List<SelectListItem>();
                selectListItems.Add(new SelectListItem { Text = "All", Value = "" });
                foreach (var org in organizationModels)
                {
                    selectListItems.Add(new SelectListItem { Text = org.OrganizationName, Value = org.Id.ToString() });
                }

                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return View(selectListItems.OrderBy(o => o.Value != "").ThenBy(o => o.Text));
            }
            catch (Exception Ex)
            {
                objLog.ErrorLogFile("Report_ReassignmentReport", Ex.Message, path, errorlogtf);
                throw Ex;
            }
        }

        //Driver
        #region Employee Ticket List

        public ActionResult Report_DriverScore()
        {
            objLog.AddLogFile("Report_DriverScore", System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                _LoginUserId = Session["UserId"].ToString();
                _LoginUserName = Session["UserName"].ToString();
                _timeOffSetMinutes = Session["UtcMinute"].ToString();
                // Unlike the other report pages in this file, this one also passes the user's role
                // to the view.
                _LoginUserRole = Session["UserRole"].ToString();

                ViewBag.SecurityToken = _securityToken;
                ViewBag.Userid = _LoginUserId;
                ViewBag.UserName = _LoginUserName;
                ViewBag.UtcMinutes = _timeOffSetMinutes;
                ViewBag.UserRole = _LoginUserRole;

                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return View();
            }
            catch (Exception Ex)
            {
                objLog.ErrorLogFile("Report_DriverScore", Ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw Ex;
            }
        }

        public ActionResult Report_GetAllVansScore()
        {
            
            try
            {
                _LoginUserId = Session["UserId"].ToString();
                _LoginUserName = Session["UserName"].ToString();
                // Convert.ToInt16 turns the UTC offset into a 16-bit number. Non-numeric session
                // text throws FormatException, and values outside −32768 to 32767 throw
                // OverflowException.
                _UtcMinutes = Convert.ToInt16(Session["UtcMinute"].ToString());

                ReportRepository objReportRepository = new ReportRepository();
                ScoreRequestModel model = new ScoreRequestModel();

                model = objReportRepository.GetVanScoreList();
                ViewBag.pageSize = _pageSize;
                // Only the score result's ClosedTicketList goes to the partial view, along with
                // the page size in ViewBag.
                return PartialView(model.ClosedTicketList);

            }
            catch (Exception Ex)
            {
                objLog.ErrorLogFile("Report_ShowEosCallCount", Ex.Message, path, errorlogtf);
                throw Ex;
            }

        }




        public ActionResult Report_CompareVansScore(string vans,string fromDate,string toDate)
        {
            
            try
            {
                // Without dates given, the comparison runs from a month ago to today.
                DateTime dt = DateTime.Now;
                // AddMonths clamps to the last day of a shorter month. "MMM" uses the current
                // culture's month abbreviations, so the repository receives culture-formatted date
                // text. A caller-supplied date passes through unchanged; only a null or empty one
                // is replaced.
                dt = dt.AddMonths(-1);
                fromDate = string.IsNullOrEmpty(fromDate) ? dt.ToString("dd MMM yyyy") : fromDate;
                dt =DateTime.Now;
                toDate = string.IsNullOrEmpty(toDate) ? dt.ToString("dd MMM yyyy") : toDate;

                _LoginUserId = Session["UserId"].ToString();
                _LoginUserName = Session["UserName"].ToString();
                _UtcMinutes = Convert.ToInt16(Session["UtcMinute"].ToString());
                ViewBag.pageSize = _pageSize;
                ReportRepository objReportRepository = new ReportRepository();
                ScoreRequestModel model = new ScoreRequestModel();
             
                // The van list passes through exactly as given, and the whole score model, not
                // just one list, becomes the partial's model.
                model = objReportRepository.GetVansScoresCompareReport(vans, fromDate, toDate);
               
                return PartialView(model);

            }
            catch (Exception Ex)
            {
                objLog.ErrorLogFile("Report_ShowEosCallCount", Ex.Message, path, errorlogtf);
                throw Ex;
            }

        }

        public ActionResult Report_GetAllDealersScore()
        {
          
            try
            {
                _LoginUserId = Session["UserId"].ToString();
                _LoginUserName = Session["UserName"].ToString();
                _UtcMinutes = Convert.ToInt16(Session["UtcMinute"].ToString());

                ReportRepository objReportRepository = new ReportRepository();
                ScoreRequestModel model = new ScoreRequestModel();

                model = objReportRepository.GetDealerScoreList();
                ViewBag.pageSize = _pageSize;
                // As with vans, only ClosedTicketList reaches the partial view.
                return PartialView(model.ClosedTicketList);

            }
            catch (Exception Ex)
            {
                objLog.ErrorLogFile("Report_ShowEosCallCount", Ex.Message, path, errorlogtf);
                throw Ex;
            }

        }
        public ActionResult Report_CompareDealersScore(string dealers,string fromDate,string toDate)
        {
           
            try
            {
                // Without dates given, the comparison runs from a month ago to today.
                DateTime dt = DateTime.Now;
                dt = dt.AddMonths(-1);
                fromDate = string.IsNullOrEmpty(fromDate) ? dt.ToString("dd MMM yyyy") : fromDate;
                dt = DateTime.Now;
                toDate = string.IsNullOrEmpty(toDate) ? dt.ToString("dd MMM yyyy") : toDate;

                _LoginUserId = Session["UserId"].ToString();
                _LoginUserName = Session["UserName"].ToString();
                _UtcMinutes = Convert.ToInt16(Session["UtcMinute"].ToString());
                ViewBag.pageSize = _pageSize;
                ReportRepository objReportRepository = new ReportRepository();
                ScoreRequestModel model = new ScoreRequestModel();

                // Mirrors the van comparison: the same date defaults apply, and the whole model
                // goes to the partial.
                model = objReportRepository.GetDealersScoresCompareReport(dealers, fromDate, toDate);

                return PartialView(model);

            }
            catch (Exception Ex)
            {
                objLog.ErrorLogFile("Report_ShowEosCallCount", Ex.Message, path, errorlogtf);
                throw Ex;
            }

        }

        #endregion
    }
}
