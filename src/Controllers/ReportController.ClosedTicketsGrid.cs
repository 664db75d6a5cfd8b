/*
 * Serves a ticket report grid, its paging and its Excel export. Ticket_Close_Grid renders the
 * first page as a partial view and puts its arguments into ViewBag; Ticket_Close_Pager then
 * answers the grid's page requests with JSON. Both actions call GetOpenTicketsList twice. The
 * first call fetches rows for the requested status, and the second passes "count" in the status
 * slot to get the total. filterdata turns comma-separated tag lists into a tilde-delimited filter
 * string, which FilterKendoGrid.CreateFilterQuery converts before it reaches the repository. The
 * export action fetches the tickets, trims and renames columns by position, and fills an Excel
 * template.
 */
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Npgsql;
using NpgsqlTypes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Mvc;
using NORROFEN.Models.Report;
using System.Configuration;
using LoggingHelper;
using NORROFEN.Models.FilterKendoGrid;
using System.Data.OleDb;
using ExcelHelper;


namespace NORROFEN.Controllers
{
    public partial class ReportController : Controller
    {

        #region Customer Full Details
        public ActionResult Ticket_Close_Grid(String userId, string startDate, string endDate, string ticketStatus, String regionTag, String dealerTag, String emmisionTag, String vehicleTag, String customerTag, String tstatus, string TicketType)
        {

            objLog.AddLogFile("Reports_Ticket_Close_Grid", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {

                objReportRepository = new ReportRepository();


                // The date from the request gets the current time appended, formatted with the
                // configured pattern, so that pattern decides the time of day that bounds the
                // range. The end date works the same way with its own pattern.
                string startdatetime = startDate + " " + DateTime.Now.ToString(ConfigurationManager.AppSettings["startTimeFormat"]);

                string enddatetime = endDate + " " + DateTime.Now.ToString(ConfigurationManager.AppSettings["endTimeFormat"]);
                string strfilter = FilterKendoGrid.CreateFilterQuery(filterdata(regionTag, dealerTag, emmisionTag, vehicleTag, customerTag, tstatus));
                // Offset 0 with _pageSize fetches only the first page. Each returned model carries
                // its own TicketList, and these lists are flattened into one list for the view.
                List<ReportOpenTicketModel> objOpenTicketReports = objReportRepository.GetOpenTicketsList(userId, startdatetime, enddatetime, _pageSize, 0, ticketStatus, strfilter, TicketType);
                List<TicketList> objOpenTicketList = new List<TicketList>();
                foreach (ReportOpenTicketModel ticket in objOpenTicketReports)
                {
                    objOpenTicketList.AddRange(ticket.TicketList);
                }
                strfilter = filterdata(regionTag, dealerTag, emmisionTag, vehicleTag, customerTag, tstatus);
                strfilter = FilterKendoGrid.CreateFilterQuery(strfilter);

                // "count" goes in the status slot. totalCount takes TicketCount from the last
                // element returned, and stays 0 when nothing comes back.
                List<ReportOpenTicketModel> objOpenTicketCount = objReportRepository.GetOpenTicketsList(userId, startdatetime, enddatetime, _pageSize, 0, "count", strfilter, TicketType);
                int totalCount = 0;
                foreach (ReportOpenTicketModel ticket in objOpenTicketCount)
                {
                    totalCount = ticket.TicketCount;
                }
                // These values go to the partial view. startDate and endDate here already include
                // the appended time, and the pager uses whatever dates it receives as they are,
                // without appending a time again.
                ViewBag.pageSize = _pageSize;
                ViewBag.total = totalCount;
                ViewBag.ticketStatus = ticketStatus;
                ViewBag.startDate = startdatetime;
                ViewBag.endDate = enddatetime;
                ViewBag.userId = userId;
                ViewBag.regionTag = regionTag;
                ViewBag.dealerTag = dealerTag;
                ViewBag.emmisionTag = emmisionTag;
                ViewBag.vehicleTag = vehicleTag;
                ViewBag.customerTag = customerTag;
                ViewBag.tstatus = tstatus;
                ViewBag.TicketType = TicketType;

                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return PartialView(objOpenTicketList);
            }
            catch (Exception e)
            {
                // Logs the failure and writes the closing log entry before rethrowing, so the
                // request still fails.
                objLog.ErrorLogFile("Reports_Ticket_Close_Grid", e.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw e;
            }

        }



        /// <summary>
        /// total is the count the client already holds from the first render. It is used as the
        /// grid total when the request has no filters.
        /// </summary>
        public ActionResult Ticket_Close_Pager([DataSourceRequest] DataSourceRequest request, String userId, string startDate, string endDate, string ticketStatus, int total, String regionTag, String dealerTag, String emmisionTag, String vehicleTag, String customerTag, String tstatus, string TicketType)
        {

            objLog.AddLogFile("Ticket_Close_Pager", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                string strfilter = null;

                // The filter is built only when the grid sends at least one filter, and it is
                // built from the tag arguments, not from the contents of request.Filters.
                // Otherwise strfilter stays null and the repository gets no filter.
                if (request.Filters.Count > 0)
                {
                    strfilter = filterdata(regionTag, dealerTag, emmisionTag, vehicleTag, customerTag, tstatus);
                    strfilter = FilterKendoGrid.CreateFilterQuery(strfilter);
                }

                objReportRepository = new ReportRepository();
                // The offset is PageSize times (Page minus 1). For example, page 3 with a page
                // size of 20 skips 40 rows.
                List<ReportOpenTicketModel> objOpenTicketReports = objReportRepository.GetOpenTicketsList(userId, startDate, endDate, request.PageSize, request.PageSize * (request.Page - 1), ticketStatus, strfilter, TicketType);

                List<TicketList> objOpenTicketList = new List<TicketList>();

                foreach (ReportOpenTicketModel ticket in objOpenTicketReports)
                {
                    objOpenTicketList.AddRange(ticket.TicketList);
                }

                List<ReportOpenTicketModel> objOpenTicketCount = objReportRepository.GetOpenTicketsList(userId, startDate, endDate, request.PageSize, request.PageSize * (request.Page - 1), "count", strfilter, TicketType);
                int totalCount = 0;
                foreach (ReportOpenTicketModel ticket in objOpenTicketCount)
                {
                    totalCount = ticket.TicketCount;
                }
                // Total and Data are overwritten after ToDataSourceResult. Data becomes the page
                // exactly as the repository returned it. Total is the client's figure when
                // unfiltered and the fresh count when filtered.
                DataSourceResult gridresult = objOpenTicketList.ToDataSourceResult(request);
                if (strfilter == null)
                {
                    gridresult.Total = total;
                }
                else
                {
                    gridresult.Total = totalCount;
                }

                gridresult.Data = objOpenTicketList;

                return Json(gridresult);

            }
            catch (Exception e)
            {
                // Same log-then-rethrow pattern as the first grid action.
                objLog.ErrorLogFile("Ticket_Close_Pager", e.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw e;
            }
        }

        #endregion

        /// <summary>
        /// Each non-empty tag list becomes one group ending in ")~and~". The trailing "~and~" is
        /// cut at the end, and the ticket-status clause always leads. For example, status Closed
        /// with dealer tag D1 gives
        /// "TicketStatusAlias~eq~'Closed'~and~(DealerDealerName)~eq~'D1')".
        /// </summary>
        public String filterdata(String strregionTag, String strdealerTag, String stremmisionTag, String strvehicleTag, String strcustomerTag, String strticketstatus)
        {
            String strregiontag = "";
            if (strregionTag != null && strregionTag != "")
            {
                strregiontag = "(ticketid_alias)~contains~";
                String[] strreg = strregionTag.Split(',');
                for (int i = 0; i < strreg.Length; i++)
                {
                    // A region item is reduced to its first and last characters after trimming.
                    // For example, "North, South" gives Nh and Sh, which produces
                    // "(ticketid_alias)~contains~'Nh'~or~ticketid_alias~contains~'Sh')~and~". An
                    // empty item, as in "a,,b", makes Substring throw.
                    String strfirst = (strreg[i].Trim()).Substring(0, 1);
                    String strlast = (strreg[i].Trim()).Substring((strreg[i].Trim()).Length - 1, 1);
                    String firstlast = strfirst + strlast;
                    strregiontag = strregiontag + QuoteFilterValue(firstlast) + "~or~ticketid_alias~contains~";
                }
                // Each item adds a trailing "~or~..." separator, so the last one is cut off here
                // before the group is closed. With one item, that single separator is the one
                // removed.
                var i1 = strregiontag.LastIndexOf("~or~ticketid_alias~contains~");
                strregiontag = strregiontag.Substring(0, i1);
                strregiontag = strregiontag + ")~and~";
            }
            String strdealertag = "";
            if (strdealerTag != null && strdealerTag != "")
            {
                strdealertag = "(DealerDealerName)~eq~";
                String[] strdeal = strdealerTag.Split(',');
                for (int i = 0; i < strdeal.Length; i++)
                {
                    strdealertag = strdealertag + QuoteFilterValue(strdeal[i].Trim()) + "~or~DealerDealerName~eq~";
                }
                var i1 = strdealertag.LastIndexOf("~or~DealerDealerName~eq~");
                strdealertag = strdealertag.Substring(0, i1);
                strdealertag = strdealertag + ")~and~";
            }
            String stremmistag = "";
            if (stremmisionTag != null && stremmisionTag != "")
            {
                stremmistag = "(vehicle_emission_norms)~eq~";
                String[] stremm = stremmisionTag.Split(',');
                for (int i = 0; i < stremm.Length; i++)
                {
                    stremmistag = stremmistag + QuoteFilterValue(stremm[i].Trim()) + "~or~vehicle_emission_norms~eq~";
                }
                var i1 = stremmistag.LastIndexOf("~or~vehicle_emission_norms~eq~");
                stremmistag = stremmistag.Substring(0, i1);
                stremmistag = stremmistag + ")~and~";
            }
            String strvehicletagging = "";
            if (strvehicleTag != null && strvehicleTag != "")
            {
                strvehicletagging = "(VehicleTagging)~eq~";
                String[] strtag = strvehicleTag.Split(',');
                for (int i = 0; i < strtag.Length; i++)
                {
                    strvehicletagging = strvehicletagging + QuoteFilterValue(strtag[i].Trim()) + "~or~VehicleTagging~eq~";
                }
                var i1 = strvehicletagging.LastIndexOf("~or~VehicleTagging~eq~");
                strvehicletagging = strvehicletagging.Substring(0, i1);
                strvehicletagging = strvehicletagging + ")~and~";
            }

            String strfilters;
            strfilters = HttpContext.Request.Params["filter"];
            String query_region = null;
            query_region = strregiontag + strdealertag + stremmistag + strvehicletagging;
            // With no tags, only the status clause is returned. Otherwise the last "~and~" of the
            // joined groups is removed, and the groups are appended after the status clause.
            if (query_region == "" || query_region == null)
            {
                strfilters = "TicketStatusAlias~eq~" + QuoteFilterValue(strticketstatus);
            }
            else
            {
                int i1 = query_region.LastIndexOf("~and~");
                query_region = query_region.Substring(0, i1);
                strfilters = "TicketStatusAlias~eq~" + QuoteFilterValue(strticketstatus) + "~and~" + query_region;
            }
            return strfilters;
        }

        /// <summary>
        /// Wraps the value in single quotes and doubles any quote inside it, so O'Neil becomes
        /// 'O''Neil'. Null becomes ''.
        /// </summary>
        private static string QuoteFilterValue(string value)
        {
            return "'" + (value ?? "").Replace("'", "''") + "'";
        }



        [HttpPost]
        public string Ticket_Close_Open_ExportToExcel(String UserId, String startDate, String endDate, String ticketStatus)
        {
            objLog.AddLogFile("Ticket_Close_Open_ExportToExcel", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                string _NewFileName=null, ExcelFilePath=null;
                objReportRepository = new ReportRepository();
                // When either date is missing, the range runs from 1900 to now, so the export
                // covers all tickets.
                string startdatetime = "01 jan 1900";
                string enddatetime = DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]);
                if (!string.IsNullOrEmpty(startDate) && !string.IsNullOrEmpty(endDate))
                {
                    startdatetime = startDate + " " + DateTime.Now.ToString(ConfigurationManager.AppSettings["startTimeFormat"]);
                    enddatetime = endDate + " " + DateTime.Now.ToString(ConfigurationManager.AppSettings["endTimeFormat"]);
                }
                // The export asks for up to 100000 rows from offset 0, with no tag filter and no
                // ticket type.
                List<ReportOpenTicketModel> objOpenTicketReports = objReportRepository.GetOpenTicketsList(UserId, startdatetime, enddatetime, 100000, 0, ticketStatus, null,null);
                List<TicketList> objOpenTicketList = new List<TicketList>();
                foreach (ReportOpenTicketModel ticket in objOpenTicketReports)
                {
                    objOpenTicketList.AddRange(ticket.TicketList);
                }
                
                DataTable dt = ListToDatatableHelper.ToDataTable(objOpenTicketList);

                // Keeps only columns 0 to 19 of the table built from TicketList. The removals and
                // renames below depend on the order of its properties.
                for (int i = dt.Columns.Count - 1; i >= 20; i--)
                {
                    dt.Columns.RemoveAt(i);
                }

                // Each removal shifts the count. Starting from 20 columns, the four calls remove
                // original indexes 16, 15, 14 and 13, which leaves 16 columns that match the 16
                // names below. The other branch removes 17 and then 2, which leaves 18 columns;
                // the last two keep their original names.
                if (ticketStatus.ToLower().Trim() == "open")
                {
                    dt.Columns.RemoveAt(dt.Columns.Count-4);
                    dt.Columns.RemoveAt(dt.Columns.Count - 4);
                    dt.Columns.RemoveAt(dt.Columns.Count - 4);
                    dt.Columns.RemoveAt(dt.Columns.Count - 4);
                }
                else
                {
                    dt.Columns.RemoveAt(17);
                    dt.Columns.RemoveAt(2);
                }

                DataSet ds = new DataSet();
                ds.Tables.Add(dt);

                // Renaming is purely positional, so it stays correct only while the removals above
                // leave the same column order.
                ds.Tables[0].Columns[0].ColumnName = "Ticket Id";
                ds.Tables[0].Columns[1].ColumnName = "Ticket Status";
                ds.Tables[0].Columns[2].ColumnName = "Ticket Creation Time";
                ds.Tables[0].Columns[3].ColumnName = "Customer Name";
                ds.Tables[0].Columns[4].ColumnName = "Customer Contact No.";
                ds.Tables[0].Columns[5].ColumnName = "Vehicle Registration No.";
                ds.Tables[0].Columns[6].ColumnName = "Vehicle Type";
                ds.Tables[0].Columns[7].ColumnName = "Default SLA Time (In Min)";
                ds.Tables[0].Columns[8].ColumnName = "Response(In min)";
                ds.Tables[0].Columns[9].ColumnName = "EOS Team Member/Van Reg No.";
                ds.Tables[0].Columns[10].ColumnName = "Dealer Name";
                ds.Tables[0].Columns[11].ColumnName = "Dealer Contact No.";
                ds.Tables[0].Columns[12].ColumnName = "Language";
                ds.Tables[0].Columns[13].ColumnName = "Pre Closure Time";
                ds.Tables[0].Columns[14].ColumnName = "Chassis Number";
                ds.Tables[0].Columns[15].ColumnName = "Odometer Reading";

                // This check, and the one choosing the template below, compare ticketStatus
                // exactly and case-sensitively. The column trimming above lowercases and trims it
                // first. For "close", the "Ticket Status" column is dropped after renaming.
                if (ticketStatus == "close")
                {
                    ds.Tables[0].Columns.RemoveAt(1);
                }


                ExcelHelper.ExcelUtility objExcelUtility = new ExcelHelper.ExcelUtility();
                List<WorkbookMappingModel> objWorkbookMappingModelList = new List<WorkbookMappingModel>();
                if (ticketStatus == "open")
                {
                    // The file name is stamped with the current time down to the second, so
                    // exports made in different seconds do not overwrite one another.
                    _NewFileName = "OpenTicket_"+DateTime.Now.ToString("ddMMMyyyyHHmmss")+".xlsx";
                    objWorkbookMappingModelList.Add(new WorkbookMappingModel()
                    {
                        DataTableName = ds.Tables[0].TableName,
                        WorkSheetName = "Open Ticket",
                        StartColumnName = "A",
                        StartRowNumber = 2,
                        WorkSheetNumber = 1,
                        AutoFit = false
                    });
                    // The open template is used only for exactly "open". Any other status uses the
                    // close template and sheet.
                    ExcelFilePath= Server.MapPath(ConfigurationManager.AppSettings["OpenTicketReportTemplate"].ToString());
                }
                else
                {
                    _NewFileName = "CloseTicket_" + DateTime.Now.ToString("ddMMMyyyyHHmmss") + ".xlsx";
                    objWorkbookMappingModelList.Add(new WorkbookMappingModel()
                    {
                        DataTableName = ds.Tables[0].TableName,
                        WorkSheetName = "Close Ticket",
                        StartColumnName = "A",
                        StartRowNumber = 2,
                        WorkSheetNumber = 1,
                        AutoFit = false
                    });
                    ExcelFilePath = Server.MapPath(ConfigurationManager.AppSettings["CloseTicketReportTemplate"].ToString());
                }
                //Export Excel

                var exportFileName = _exportLocation + _NewFileName;
                // The file is written under the server path, while the name returned to the caller
                // is built on _exportLocation. The shared file name is what links the two.
                var exportFilePathForServer = Server.MapPath(_excelExportPathOnServer+_NewFileName);


                var response = objExcelUtility.ExportToExcel(ds, ExcelFilePath, objWorkbookMappingModelList, exportFilePathForServer, false);
                // Status 1 returns the export name. Anything else returns the literal string
                // "error", which callers must check for instead of a file name.
                if (response.Status == 1)
                {
                    return exportFileName;
                }
                else
                {
                    return "error";
                }



            }
            catch (Exception e)
            {
                // Logs and rethrows, so a failed export surfaces as an error response rather than
                // as "error".
                objLog.ErrorLogFile("Ticket_Close_Open_ExportToExcel", e.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw e;
            }

        }
    }
}
