/*
 * Serves two report screens for the report controller: an open KAM tickets page with its grid, and
 * a consolidated report page with its grid. Each page action reads the signed-in user's details
 * from Session into shared controller fields and ViewBag, then renders a view. The grid actions
 * are called with the filter values, query ReportRepository, and return a partial view with paging
 * values in ViewBag. Every action writes an entry line and an exit timestamp to the log on
 * success, and logs the message and rethrows on failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Configuration;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Kendo.Mvc.UI;
using LoggingHelper;
using System.Net.Mail;
using System.Data;
using System.Net.Http;
using NORROFEN.Models.UserInventory;
using NORROFEN.Controllers;
using NORROFEN.Models.Report;

namespace NORROFEN.Controllers
{
    public partial class ReportController : Controller
    {
        #region Report Type

        #region Report Type

        public ActionResult Report_KamTickets_Open()
        {
            // The entry line carries the action name and the current time; the line written before
            // returning carries only the time, marking when the action finished.
            objLog.AddLogFile("Report_KamTickets_Open", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                // A missing Session key makes ToString throw a NullReferenceException, which the
                // catch logs and rethrows, so the page only renders for a populated session.
                _LoginUserId = Session["UserId"].ToString();
                _LoginUserName = Session["UserName"].ToString();
                _timeOffSetMinutes = Session["UtcMinute"].ToString();
                _LoginUserRole = Session["UserRole"].ToString();

                // These ViewBag values let the view pass the user, role, UTC offset and token back
                // on its later grid requests.
                ViewBag.SecurityToken = _securityToken;
                ViewBag.Userid = _LoginUserId;
                ViewBag.UserName = _LoginUserName;
                ViewBag.UtcMinutes = _timeOffSetMinutes;
                ViewBag.UserRole = _LoginUserRole;

                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return View();
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Report_KamTickets_Open", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// Builds the ticket grid from the repository's TicketList, passing the page size and 0 as
        /// the last numeric arguments together with the status filter.
        /// </summary>
        public ActionResult Report_KamTickets_Open_Grid(string userId, string startDate, string endDate, string ticketStatus)
        {
            objLog.AddLogFile("Report_KamTickets_Open_Grid", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objReportRepository = new ReportRepository();

                // From here on both date filters are null, whatever the caller sent, so the
                // repository call and the ViewBag values below get null dates.
                startDate = null;
                endDate = null;

                List<TicketOpenModel> objTicketOpenModelList = new List<TicketOpenModel>();

                objTicketOpenModelList = objReportRepository.GetKamTicketsList(userId, startDate, endDate, _pageSize, 0, ticketStatus, null).TicketList;

                // The view receives the filters it was built with, so it can request further pages
                // with the same values.
                ViewBag.pageSize = _pageSize;
                ViewBag.ticketStatus = ticketStatus;
                ViewBag.startDate = startDate;
                ViewBag.endDate = endDate;
                ViewBag.userId = userId;

                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return PartialView(objTicketOpenModelList);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Report_KamTickets_Open_Grid", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }
        #endregion

        #endregion

        #region REport

        /// <summary>
        /// Fills the organisation drop-down for the consolidated report, using each organisation's
        /// Id as the value and its name as the text.
        /// </summary>
        public ActionResult ConsolidatedReportNew()
        {
            objLog.AddLogFile("Report_ConsolidatedReport", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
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

                List<OrganizationModel> objOrganizationModelList = objUserInventoryRepository.GetOrganizationList();

                List<SelectListItem> items = new List<SelectListItem>();

                // "All" has an empty value, so an empty organization filter is expected to mean no
                // restriction. It stays first; the organisation names after it are sorted by Text.
                items.Add(new SelectListItem { Text = "All", Value = "" });

                foreach (var item in objOrganizationModelList)
                {
                    items.Add(new SelectListItem { Text = item.OrganizationName, Value = item.Id.ToString() });
                }

                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                // OrderBy on a bool places false before true, so the single item with an empty
                // value comes before every real organisation.
                return View(items.OrderBy(o => o.Value != "").ThenBy(o => o.Text));
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Report_ConsolidatedReport", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        /// <summary>
        /// Gets the consolidated rows and a separate total count for the given user, date range,
        /// organisation, vehicle tagging and filter type, then formats the text columns as HTML
        /// lists.
        /// </summary>
        public ActionResult ConsolidatedReport_Grid_New(string userId, string startDate, string endDate, string organization, string vehicleTagging, string filterType)
        {
            objLog.AddLogFile("Reports_ConsolidatedReport_Grid", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objReportRepository = new ReportRepository();

                // Appends a space and DateTime.Now formatted with the configured start or end time
                // pattern to each date. String concatenation treats a null date as empty, giving
                // only the space and the time.
                startDate += " " + DateTime.Now.ToString(ConfigurationManager.AppSettings["startTimeFormat"]);
                endDate += " " + DateTime.Now.ToString(ConfigurationManager.AppSettings["endTimeFormat"]);

                // The "data" call returns groups, and each group holds its own list of report
                // rows.
                List<ReportOpenTicketModel> objReportOpenTicketModelList = objReportRepository.GetConsolidatedData(userId, startDate, endDate, _pageSize, 0, "data", null, organization, vehicleTagging, filterType, "new");

                List<ConsolidatedReportModel> objConsolidatedReportModelList = new List<ConsolidatedReportModel>();
                List<ConsolidatedReportTimeSlot> objConsolidatedReportTimeSlotList = new List<ConsolidatedReportTimeSlot>();

                // Flattens the groups into one list in repository order. AddRange throws
                // ArgumentNullException if a group's list is null.
                foreach (ReportOpenTicketModel model in objReportOpenTicketModelList)
                {
                    objConsolidatedReportModelList.AddRange(model.ConsolidatedReportModelList);
                }

                foreach (var item in objConsolidatedReportModelList)
                {
                    // A null field becomes an empty string here, so the IndexOf calls below never
                    // see null. A non-null value is wrapped as a one-item ordered list, and each
                    // comma is then turned into an item boundary. For example "a,b" becomes
                    // "<ol><li>a</li><li>b</li></ol>". Commas inside a single entry split it too;
                    // the text is HTML-encoded first, as in the other consolidated actions.
                    item.complaints = item.complaints == null ? "" : "<ol><li>" + HttpUtility.HtmlEncode(item.complaints) + "</li></ol>";
                    item.suggestion = item.suggestion == null ? "" : "<ol><li>" + HttpUtility.HtmlEncode(item.suggestion) + "</li></ol>";

                    if (item.complaints.IndexOf(",") != -1)
                    {
                        item.complaints = item.complaints.Replace(",", "</li><li>");
                    }
                    if (item.suggestion.IndexOf(",") != -1)
                    {
                        item.suggestion = item.suggestion.Replace(",", "</li><li>");
                    }
                }

                // A second repository call with "count" supplies the total shown by the grid
                // pager.
                List<ReportOpenTicketModel> objReportOpenTicketModelListCount = objReportRepository.GetConsolidatedData(userId, startDate, endDate, _pageSize, 0, "count", null, organization, vehicleTagging, filterType, "old");

                int total = 0;
                // Only the last returned model's TicketCount is kept. An empty result leaves total
                // at 0.
                foreach (var model in objReportOpenTicketModelListCount)
                {
                    total = model.TicketCount;
                }

                ViewBag.pageSize = _pageSize;
                ViewBag.total = total;
                ViewBag.startDate = startDate;
                ViewBag.endDate = endDate;
                ViewBag.userId = userId;
                ViewBag.organization = organization;
                ViewBag.vehicleTagging = vehicleTagging;

                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);

                // Sends the flattened rows, with complaints and suggestion already turned into
                // HTML fragments, to the partial view.
                return PartialView(objConsolidatedReportModelList);
            }
            catch (Exception ex)
            {
                // Only the error is logged here; the exception then goes back to the caller.
                objLog.ErrorLogFile("Reports_ConsolidatedReport_Grid", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        #endregion
    }
}
