/*
 * Serves two report areas. The pending-tickets page puts the session user context into ViewBag,
 * and its grid partial lists the dummy tickets returned for a user. The Kam tickets report has a
 * page action, a grid action that loads page one and a total, and a Kendo pager action. The pager
 * re-queries with an offset and an optional filter, using the values the grid action passed
 * through ViewBag. Report_KamTickets_Close_ExportToExcel writes the whole result for a status and
 * date range to an .xlsx file and returns its download path or "error". Every action logs on entry
 * and exit and rethrows after logging a failure.
 */
using NORROFEN.Models.FilterKendoGrid;
using NORROFEN.Models.Report;
using LoggingHelper;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using ExcelHelper;
using ExportToExcel;

namespace NORROFEN.Controllers
{
    public partial class ReportController : Controller
    {
        //Pending Tickets.
        #region Kam_Pending_Tickets

        public ActionResult Report_TicketPending()
        {
            //Saving Logs
            objLog.AddLogFile("Report_TicketPending", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                // Each session key must exist. A missing one makes ToString throw before any
                // ViewBag value is set.
                _LoginUserId = Session["UserId"].ToString();
                _LoginUserName = Session["UserName"].ToString();
                _timeOffSetMinutes = Session["UtcMinute"].ToString();
                _LoginUserRole = Session["UserRole"].ToString();

                ViewBag.SecurityToken = _securityToken;
                ViewBag.Userid = _LoginUserId;
                ViewBag.UserName = _LoginUserName;
                ViewBag.UtcMinutes = _timeOffSetMinutes;
                // The role is passed lower-cased here, whereas Report_KamTickets_Close passes it
                // as stored.
                ViewBag.UserRole = _LoginUserRole.ToLower();

                //Saving Logs
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return View();
            }
            catch (Exception ex)
            {
                //Saving Logs
                objLog.ErrorLogFile("Report_TicketPending", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        public ActionResult Report_TicketPending_Grid(string userId)
        {
            //Saving Logs
            objLog.AddLogFile("Report_TicketPending_Grid", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                // Only the role is reread from Session. A missing UserRole throws before any data
                // is loaded.
                _LoginUserRole = Session["UserRole"].ToString();
                objReportRepository = new ReportRepository();
                // The repository returns a single model, not a list, and its DummyTicketList is
                // the grid data. No date range, offset or filter is sent, so the whole list for
                // userId reaches the view together with the page size.
                var ticketModel = objReportRepository.GetDummyTicketsList(userId);
                var ticketsList = ticketModel.DummyTicketList;

                ViewBag.pageSize = _pageSize;
                ViewBag.UserRole = _LoginUserRole.ToLower();

                //Saving Logs
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return PartialView(ticketsList);
            }
            catch (Exception ex)
            {
                //Saving Logs
                objLog.ErrorLogFile("Report_TicketPending_Grid", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }

        }
        #endregion
        
        #region Kam_Tickets _Open _Close_Pending
        public ActionResult Report_KamTickets_Close()
        {
            //Saving Logs
            objLog.AddLogFile("Report_KamTickets_Close", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                _LoginUserId = Session["UserId"].ToString();
                _LoginUserName = Session["UserName"].ToString();
                _timeOffSetMinutes = Session["UtcMinute"].ToString();
                _LoginUserRole = Session["UserRole"].ToString();

                ViewBag.SecurityToken = _securityToken;
                ViewBag.Userid = _LoginUserId;
                ViewBag.UserName = _LoginUserName;
                ViewBag.UtcMinutes = _timeOffSetMinutes;
                ViewBag.UserRole = _LoginUserRole;
                
                //Saving Logs
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return View();
            }
            catch (Exception ex)
            {
                //Saving Logs
                objLog.ErrorLogFile("Report_KamTickets_Close", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        public ActionResult Report_KamTickets_Close_Grid(string userId, string startDate, string endDate,
            string ticketStatus)
        {
            //Saving Logs
            objLog.AddLogFile("Report_KamTickets_Close_Grid", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objReportRepository = new ReportRepository();
                // Dates arrive without a time, so the current time formatted with startTimeFormat
                // or endTimeFormat is appended. These expanded strings later come back to the
                // pager as they are.
                var tempStartDate = startDate + " " + DateTime.Now.ToString(ConfigurationManager.AppSettings["startTimeFormat"]);
                var tempEndDate = endDate + " " + DateTime.Now.ToString(ConfigurationManager.AppSettings["endTimeFormat"]);

                // The same repository method returns rows when given ticketStatus, and returns the
                // total in TicketCount when "count" is passed in the status position.
                var ticketModel = objReportRepository.GetKamTicketsList(userId,tempStartDate,tempEndDate, _pageSize, 0, ticketStatus, null);
                var ticketsList = ticketModel.TicketList;
                var ticketCountTotal = objReportRepository.GetKamTicketsList(userId, tempStartDate, tempEndDate, _pageSize, 0, "count", null);
                // Convert.ToInt32 turns TicketCount into the int total that the view sends back to
                // the pager as the total parameter.
                var total = Convert.ToInt32(ticketCountTotal.TicketCount);
                ViewBag.pageSize = _pageSize;
                ViewBag.total = total;
                ViewBag.ticketStatus = ticketStatus;
                // The expanded date strings, not the raw inputs, are handed on, so the pager must
                // not append times again.
                ViewBag.startDate = tempStartDate;
                ViewBag.endDate = tempEndDate;
                ViewBag.userId = userId;
                

                //Saving Logs
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return PartialView(ticketsList);
            }
            catch (Exception ex)
            {
                //Saving Logs
                objLog.ErrorLogFile("Report_KamTickets_Close_Grid", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }

        }

        /// <summary>
        /// Kendo pager. It fetches one page starting at offset PageSize * (Page - 1); with PageSize
        /// 10 and Page 4, rows 31 to 40 are returned.
        /// </summary>
        public ActionResult Report_KamTickets_Close_Pager([DataSourceRequest] DataSourceRequest request, string userId, string startDate, string endDate
            ,string ticketStatus, int total)
        {
            //Saving Logs
            objLog.AddLogFile("Report_KamTickets_Close_Pager", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                string queryString = null;
                // A filter is built only when the grid sent filters, and it is parsed from the raw
                // "filter" request parameter.
                if (request.Filters.Count > 0)
                {
                    queryString = FilterKendoGrid.CreateFilterQuery(System.Web.HttpContext.Current.Request.Params["filter"]);
                }

                objReportRepository = new ReportRepository();
                var ticketModel = objReportRepository.GetKamTicketsList(userId, startDate, endDate,request.PageSize, (request.PageSize * (request.Page - 1)), ticketStatus, queryString);
                var ticketsList = ticketModel.TicketList;
                // The count call uses the same filter, so the total matches the filtered rows.
                var ticketsCount = objReportRepository.GetKamTicketsList(userId, startDate, endDate, request.PageSize, request.PageSize * (request.Page - 1), "count", queryString);
                var ticketCountTotal = Convert.ToInt32(ticketsCount.TicketCount);

                // The list is already one page, so Total and Data are replaced below.
                DataSourceResult result = ticketsList.ToDataSourceResult(request);

                // With no filter, the total passed by the view is trusted. With a filter, the
                // filtered count from the repository is used.
                if (queryString == null)
                {
                    result.Total = total;
                }
                else
                {
                    result.Total = ticketCountTotal;
                }
                // Data is reset to the repository's page, because ToDataSourceResult would
                // otherwise skip rows a second time and leave later pages empty.
                result.Data = ticketsList;

                return Json(result);


            }
            catch (Exception ex)
            {
                //Saving Logs
                objLog.ErrorLogFile("Report_KamTickets_Close_Pager", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }

        }

        /// <summary>
        /// Builds a workbook for the Kam tickets report and returns the download path, or "error"
        /// when creation fails.
        /// </summary>
        [HttpPost]
        public string Report_KamTickets_Close_ExportToExcel(string userId, string startDate, string endDate
            , string ticketStatus)
        {
            //Saving Logs
            objLog.AddLogFile("Ticket_Close_Open_ExportToExcel", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                string fileName = null;
                objReportRepository = new ReportRepository();
                // When either date is missing, the range runs from "01 jan 1900" to now. Only when
                // both dates are given is it narrowed to those days, with the time formats
                // appended.
                var tempStartDate = "01 jan 1900";
                var tempEndDate = DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]);
                if (!string.IsNullOrEmpty(startDate) && !string.IsNullOrEmpty(endDate))
                {
                    tempStartDate = startDate + " " + DateTime.Now.ToString(ConfigurationManager.AppSettings["startTimeFormat"]);
                    tempEndDate = endDate + " " + DateTime.Now.ToString(ConfigurationManager.AppSettings["endTimeFormat"]);
                }

                //Get the data in format of data table

                DataTable dt = ListToDatatableHelper.ToDataTable(objReportRepository.GetKamTicketsList(userId, tempStartDate, tempEndDate,1000000,0,ticketStatus,null).TicketList);

                // Columns are removed from the end down to index 11, keeping columns 0 to 10.
                // Walking backwards keeps the remaining indexes valid; for example, with 15
                // columns, indexes 14, 13, 12 and 11 are dropped.
                for (int i = dt.Columns.Count - 1; i >= 11; i--)
                {
                    dt.Columns.RemoveAt(i);
                }
                
                // CreateExcelDocument takes a DataSet, so the single table is wrapped in one.
                DataSet ds = new DataSet();
                ds.Tables.Add(dt);

                ExcelUtility objExelHelper = new ExcelUtility();

                List<WorkbookMappingModel> list = new List<WorkbookMappingModel>();
                // Only the exact lower-case status "open" gives an OpenTicket_ file name. Any
                // other value, including null, gives a FleetManagerCloseTicket_ file.
                if (ticketStatus == "open")
                {
                    fileName = "OpenTicket_" + DateTime.Now.ToString("ddMMMyyyyHHmmss") + ".xlsx";
                    list.Add(new WorkbookMappingModel
                    {
                        DataTableName = ds.Tables[0].TableName,
                        WorkSheetName = "Open Ticket",
                        StartColumnName = "A",
                        StartRowNumber = 2,
                        WorkSheetNumber = 1,
                        AutoFit = false
                    });
                    string templatePath = Server.MapPath(ConfigurationManager.AppSettings["OpenTicketReportTemplate"].ToString());
                }
                else
                {
                    fileName = "FleetManagerCloseTicket_" + DateTime.Now.ToString("ddMMMyyyyHHmmss") + ".xlsx";
                    list.Add(new WorkbookMappingModel
                    {
                        DataTableName = ds.Tables[0].TableName,
                        WorkSheetName = "Fleet Manager Close Ticket",
                        StartColumnName = "A",
                        StartRowNumber = 2,
                        WorkSheetNumber = 1,
                        AutoFit = false
                    });
                    string templatePath = Server.MapPath(ConfigurationManager.AppSettings["CloseTicketReportTemplate"].ToString());
                }
                // The same file name is written under the server-mapped export folder and returned
                // under the public export prefix.
                var exportFilePath = _exportLocation + fileName;
                var localPath = Server.MapPath(_excelExportPathOnServer + fileName);
                if (CreateExcelFile.CreateExcelDocument(ds, localPath))
                {
                    return exportFilePath;
                }
                return "error";
            }
            catch (Exception ex)
            {
                //Saving Logs
                objLog.ErrorLogFile("Ticket_Close_Open_ExportToExcel", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }
        #endregion
    }
}
