/*
 * Serves the consolidated ticket report as a Kendo grid and as spreadsheet downloads. The grid
 * action renders the first page and puts the total and the range bounds in ViewBag. The pager
 * action answers the grid's later page and filter requests with JSON built from one data call and
 * one count call on the repository. Both turn the free-text complaints and suggestions into HTML
 * lists. The two export actions fetch every row by asking for the count first, put each row into a
 * two-hour creation slot, shape a DataTable and write it to an .xlsx file, returning a path or
 * "error".
 */
using ExcelHelper;
using NORROFEN.Models.FilterKendoGrid;
using NORROFEN.Models.Report;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using LoggingHelper;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.Mvc;

namespace NORROFEN.Controllers
{
    public partial class ReportController : Controller
    {

        #region Consolidated Report

        /// <summary>
        /// Renders the first grid page with one data call of _pageSize rows from offset 0, passing
        /// consolidate_type through. A second call in count mode supplies the pager's total.
        /// Exceptions are logged and thrown again.
        /// </summary>
        public ActionResult ConsolidatedReport_Grid(string userId, string startDate, string endDate, string organization, string vehicleTagging, string filterType, string consolidate_type)
        {
            objLog.AddLogFile("Reports_ConsolidatedReport_Grid", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objReportRepository = new ReportRepository();
                // Appends time parts formatted from the current moment with the configured
                // startTimeFormat and endTimeFormat patterns, so the bounds depend wholly on those
                // settings.
                string newStartdate = startDate + " " + DateTime.Now.ToString(ConfigurationManager.AppSettings["startTimeFormat"]);
                string newendDate = endDate + " " + DateTime.Now.ToString(ConfigurationManager.AppSettings["endTimeFormat"]);
                var v = objReportRepository.GetConsolidatedData(userId, newStartdate, newendDate, _pageSize, 0, "data", null, organization, vehicleTagging, filterType, consolidate_type);

                List<ConsolidatedReportModel> repodatalist = new List<ConsolidatedReportModel>();
                List<ConsolidatedReportTimeSlot> timeslotdatalist = new List<ConsolidatedReportTimeSlot>();
                foreach (var item in v)
                {
                    // Each repository entry carries a list of rows, and these are merged into one
                    // flat list for the view.
                    repodatalist.AddRange(item.ConsolidatedReportModelList);
                }

                foreach (var item in repodatalist)
                {
                    // Null becomes an empty string. Otherwise the text is HTML-encoded before it
                    // is wrapped, so only the list tags added here act as markup. Encoding leaves
                    // commas alone, which lets the next step split on them.
                    item.complaints = item.complaints == null ? "" : "<ol><li>" + HttpUtility.HtmlEncode(item.complaints) + "</li></ol>";
                    item.suggestion = item.suggestion == null ? "" : "<ol><li>" + HttpUtility.HtmlEncode(item.suggestion) + "</li></ol>";
                    // Each comma closes one list item and opens the next: "late, rude" becomes
                    // "<ol><li>late</li><li> rude</li></ol>". An empty string has no comma and
                    // stays empty.
                    if (item.complaints.IndexOf(",") != -1)
                    {
                        item.complaints = item.complaints.Replace(",", "</li><li>");
                    }
                    if (item.suggestion.IndexOf(",") != -1)
                    {
                        item.suggestion = item.suggestion.Replace(",", "</li><li>");
                    }
                }

                // Same arguments in count mode. If several entries come back, the last one's
                // TicketCount is kept.
                var c = objReportRepository.GetConsolidatedData(userId, newStartdate, newendDate, _pageSize, 0, "count", null, organization, vehicleTagging, filterType, consolidate_type);
                int total = 0;
                foreach (var item in c)
                {
                    total = item.TicketCount;
                }

                ViewBag.pageSize = _pageSize;
                ViewBag.total = total;
                // The dates stored here already carry their time parts. The pager passes what it
                // receives straight to the repository, so it must get these values and not the raw
                // dates.
                ViewBag.startDate = newStartdate;
                ViewBag.endDate = newendDate;
                ViewBag.userId = userId;
                ViewBag.organization = organization;
                ViewBag.vehicleTagging = vehicleTagging;
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return PartialView(repodatalist);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Reports_ConsolidatedReport_Grid", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        /// <summary>
        /// Answers the grid's paging and filtering requests with JSON. The repository does the
        /// paging, and a separate count call with the same filter supplies the total, so the pager
        /// reflects the filtered set.
        /// </summary>
        public ActionResult ConsolidatedReport_Pager([DataSourceRequest] DataSourceRequest request, string userId, string startDate, string endDate, int total, string organization, string vehicleTagging, string filterType)
        {
            objLog.AddLogFile("Report_ConsolidatedReport_Pager", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                string filter = null;
                // The filter text is built from the raw "filter" request parameter;
                // request.Filters only decides whether any filter is present. With no filter, null
                // is passed on.
                if (request.Filters.Count > 0)
                {
                    filter = FilterKendoGrid.CreateFilterQuery(HttpContext.Request.Params["filter"]);

                }
                objReportRepository = new ReportRepository();

                // The offset is PageSize × (Page − 1): page 3 with 20 rows per page skips 40 rows.
                // startDate and endDate are used as received, with no time parts appended.
                var v = objReportRepository.GetConsolidatedData(userId, startDate, endDate, request.PageSize, (request.PageSize * (request.Page - 1)), "data", filter, organization, vehicleTagging, filterType, "old");

                List<ConsolidatedReportModel> repodatalist = new List<ConsolidatedReportModel>();
                foreach (var item in v)
                {
                    repodatalist.AddRange(item.ConsolidatedReportModelList);
                }

                foreach (var item in repodatalist)
                {
                    // Same HTML list formatting as ConsolidatedReport_Grid, so paged rows render
                    // like the first page.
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

                //for total count
                var c = objReportRepository.GetConsolidatedData(userId, startDate, endDate, _pageSize, 0, "count", filter, organization, vehicleTagging, filterType, "old");
                int total_count = 0;
                foreach (var item in c)
                {
                    total_count = item.TicketCount;
                }
                // ToDataSourceResult applies the request's paging and filtering to the
                // already-paged list in memory. Total and Data are therefore overwritten with the
                // repository's filtered count and the page exactly as returned.
                DataSourceResult result = repodatalist.ToDataSourceResult(request);

                result.Total = total_count;
                result.Data = repodatalist;

                return Json(result);
            }

            catch (Exception ex)
            {
                objLog.ErrorLogFile("Report_ConsolidatedReport_Pager", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        /// <summary>
        /// Writes every matching row to an .xlsx file and returns _exportLocation plus the file
        /// name, or "error" when the writer reports failure. Exceptions are logged and thrown
        /// again. The headers are the model's property names, since no column is renamed here.
        /// </summary>
        [HttpPost]
        public string ConsolidatedReport_ExportToExcel(string UserId, string startDate, string endDate, string organization, string vehicleTagging, string filterType)
        {
            objLog.AddLogFile("Report_ConsolidatedReport_ExportToExcel", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                string fileName = null;

                #region getsp

                objReportRepository = new ReportRepository();
                string newStartdate = startDate + " " + DateTime.Now.ToString(ConfigurationManager.AppSettings["startTimeFormat"]);
                string newendDate = endDate + " " + DateTime.Now.ToString(ConfigurationManager.AppSettings["endTimeFormat"]);

                // A count call comes first. Its TicketCount then serves as the page size of the
                // data call, so one request returns the whole range from offset 0.
                var c = objReportRepository.GetConsolidatedData(UserId, newStartdate, newendDate, _pageSize, 0, "count", null, organization, vehicleTagging, filterType, "old");

                int total = 0;
                foreach (var item in c)
                {
                    total = item.TicketCount;
                }


                var v = objReportRepository.GetConsolidatedData(UserId, newStartdate, newendDate, total, 0, "data", null, organization, vehicleTagging, filterType, "old");


                List<ConsolidatedReportModel> repodatalist = new List<ConsolidatedReportModel>();
                foreach (var item in v)
                {
                    repodatalist.AddRange(item.ConsolidatedReportModelList);
                }

                string timeSlot = "";
                foreach (var item in repodatalist)
                {
                    // The fourth space-separated token of creation_time is read as a time of day,
                    // so this relies on that layout of the string.
                    timeSlot = item.creation_time.Split(' ')[3];
                    // Slot i covers 2i:00:00 to (2i+1):59:59. A time of 07:30:00 first passes both
                    // tests at i = 3 and is labelled "6:00 - 8:00". A time that matches no slot
                    // leaves time_slot unchanged.
                    for (int i = 0; i < 12; i++)
                    {
                        if (DateTime.Parse("01/01/0001 " + timeSlot) >= DateTime.Parse("01/01/0001 " + (i * 2).ToString() + ":00:00"))
                        {
                            if (DateTime.Parse("01/01/0001 " + timeSlot) <= DateTime.Parse("01/01/0001 " + (i * 2 + 1).ToString() + ":59:59"))
                            {
                                item.time_slot = (i * 2).ToString() + ":00 - " + (2 * i + 2).ToString() + ":00";
                                break;
                            }
                            
                        }
                    }
                }
                #endregion


                // Columns follow the property order of ConsolidatedReportModel, so the index cut
                // below depends on that order.
                DataTable myDataTableExport = ListToDatatableHelper.ToDataTable(repodatalist);

                //removing columns from last
                for (int i = myDataTableExport.Columns.Count - 1; i >= 55; i--)
                {
                    // Walking down from the last index keeps the lower indexes stable while
                    // columns are removed. Everything from index 55 up goes, leaving columns 0 to
                    // 54, so a table of 112 columns loses 57.
                    myDataTableExport.Columns.RemoveAt(i);
                }

                DataSet objDataSetForExport = new DataSet();
                objDataSetForExport.Tables.Add(myDataTableExport);

                ExcelUtility objExcelUtility = new ExcelUtility();
                List<WorkbookMappingModel> workbookmappinglist = new List<WorkbookMappingModel>();

                // The file name carries the export time down to the second.
                fileName = "ConsolidatedReport_" + System.DateTime.Now.ToString("ddMMMyyyyHHmmss") + ".xlsx";

                    workbookmappinglist.Add(new WorkbookMappingModel()
                    {
                        DataTableName = objDataSetForExport.Tables[0].TableName,
                        WorkSheetName = "Consolidated Report",
                        StartColumnName = "A",
                        StartRowNumber = 2,
                        WorkSheetNumber = 1,
                        AutoFit = false
                    });

                    // The returned path is built from _exportLocation, while the file itself is
                    // written under the physical folder mapped from _excelExportPathOnServer.
                    string newFilePath = _exportLocation + fileName;

                    var templatePath = Server.MapPath(ConfigurationManager.AppSettings["ConsolidatedReportTemplate"].ToString());
                    var savePath = Server.MapPath(_excelExportPathOnServer + fileName);

                // Only a true result from the writer returns the download path; otherwise the
                // caller gets "error".
                if (ExportToExcel.CreateExcelFile.CreateExcelDocument(objDataSetForExport, savePath))
                {
                    return newFilePath;
                }
                return "error";
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Report_ConsolidatedReport_ExportToExcel", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        /// <summary>
        /// Writes an .xlsx file through the same Excel writer and returns its path or "error".
        /// Unlike ConsolidatedReport_ExportToExcel, it keeps the full column set and then moves,
        /// renames and removes columns so the sheet has readable headers.
        /// </summary>
        [HttpPost]
        public string ConsolidatedReport_ExportToCSV(string UserId, string startDate, string endDate, string organization, string vehicleTagging, string filterType)
        {
            objLog.AddLogFile("Report_ConsolidatedReport_ExportToCSV", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                string fileName = null;

                #region getsp

                objReportRepository = new ReportRepository();
                string newStartdate = startDate + " " + DateTime.Now.ToString(ConfigurationManager.AppSettings["startTimeFormat"]);
                string newendDate = endDate + " " + DateTime.Now.ToString(ConfigurationManager.AppSettings["endTimeFormat"]);

                // Count first, then a data call whose page size is that count, so every row comes
                // back from offset 0.
                var c = objReportRepository.GetConsolidatedData(UserId, newStartdate, newendDate, _pageSize, 0, "count", null, organization, vehicleTagging, filterType, "old");

                int total = 0;
                foreach (var item in c)
                {
                    total = item.TicketCount;
                }


                var v = objReportRepository.GetConsolidatedData(UserId, newStartdate, newendDate, total, 0, "data", null, organization, vehicleTagging, filterType, "old");


                List<ConsolidatedReportModel> repodatalist = new List<ConsolidatedReportModel>();
                foreach (var item in v)
                {
                    repodatalist.AddRange(item.ConsolidatedReportModelList);
                }


                string timeSlot = "";
                foreach (var item in repodatalist)
                {
                    // The fourth space-separated token of creation_time is taken as the time of
                    // day.
                    timeSlot = item.creation_time.Split(' ')[3];
                    // Same two-hour bucketing as the Excel export, with labels such as "12:00 -
                    // 14:00". A row that matches no slot keeps its previous time_slot.
                    for (int i = 0; i < 12; i++)
                    {
                        if (DateTime.Parse("01/01/0001 " + timeSlot) >= DateTime.Parse("01/01/0001 " + (i * 2).ToString() + ":00:00"))
                        {
                            if (DateTime.Parse("01/01/0001 " + timeSlot) <= DateTime.Parse("01/01/0001 " + (i * 2 + 1).ToString() + ":59:59"))
                            {
                                item.time_slot = (i * 2).ToString() + ":00 - " + (2 * i + 2).ToString() + ":00";
                                break;
                            }
                            
                        }
                    }
                }
                #endregion


                // Every positional step that follows assumes the property order of
                // ConsolidatedReportModel, so changing the model shifts the indexes.
                DataTable myDataTableExport = ListToDatatableHelper.ToDataTable(repodatalist);

                // The collection initializer adds the table to Tables, which makes it Tables[0].
                DataSet objDataSetForExport = new DataSet
                {
                    Tables = { myDataTableExport }
                };

                //change the position of a column
                objDataSetForExport.Tables[0].Columns[67].SetOrdinal(14);

                //rename the exported columns
                objDataSetForExport.Tables[0].Columns[0].ColumnName = "Ticket Id";
                // These renames index the layout after the move above: the old column 67 now sits
                // at 14, and columns 14 to 66 have moved one place right. Columns 33, 69 to 73, 75
                // to 101 and 103 to 105 keep their property names.
                objDataSetForExport.Tables[0].Columns[1].ColumnName = "Assigned To";
                objDataSetForExport.Tables[0].Columns[2].ColumnName = "Created By";
                objDataSetForExport.Tables[0].Columns[3].ColumnName = "Creation Time";
                objDataSetForExport.Tables[0].Columns[4].ColumnName = "Time Slot";
                objDataSetForExport.Tables[0].Columns[5].ColumnName = "Customer Name";
                objDataSetForExport.Tables[0].Columns[6].ColumnName = "Customer Contact No.";
                objDataSetForExport.Tables[0].Columns[7].ColumnName = "Organization";
                objDataSetForExport.Tables[0].Columns[8].ColumnName = "State";
                objDataSetForExport.Tables[0].Columns[9].ColumnName = "City";
                objDataSetForExport.Tables[0].Columns[10].ColumnName = "Language";
                objDataSetForExport.Tables[0].Columns[11].ColumnName = "Vehicle Owner Name";
                objDataSetForExport.Tables[0].Columns[12].ColumnName = "Vehicle Owner Contact No.";
                objDataSetForExport.Tables[0].Columns[13].ColumnName = "Vehicle Reg No.";
                objDataSetForExport.Tables[0].Columns[14].ColumnName = "Chassis Number";
                objDataSetForExport.Tables[0].Columns[15].ColumnName = "Vehicle Model";
                objDataSetForExport.Tables[0].Columns[16].ColumnName = "Vehicle Type";
                objDataSetForExport.Tables[0].Columns[17].ColumnName = "Vehicle Chassis No.";
                objDataSetForExport.Tables[0].Columns[18].ColumnName = "Vehicle Installation Date";
                objDataSetForExport.Tables[0].Columns[19].ColumnName = "Vehicle Breakdown Location";
                objDataSetForExport.Tables[0].Columns[20].ColumnName = "Landmark";
                objDataSetForExport.Tables[0].Columns[21].ColumnName = "Warranty";
                objDataSetForExport.Tables[0].Columns[22].ColumnName = "Source of Toll Free No.";
                objDataSetForExport.Tables[0].Columns[23].ColumnName = "Type of Load Carrying";
                objDataSetForExport.Tables[0].Columns[24].ColumnName = "Nature of Problem";
                objDataSetForExport.Tables[0].Columns[25].ColumnName = "Estimated Cost";
                objDataSetForExport.Tables[0].Columns[26].ColumnName = "Estimated Time (In minutes)";
                objDataSetForExport.Tables[0].Columns[27].ColumnName = "Dealer SCode";
                objDataSetForExport.Tables[0].Columns[28].ColumnName = "Dealer Name";
                objDataSetForExport.Tables[0].Columns[29].ColumnName = "WM Name";
                objDataSetForExport.Tables[0].Columns[30].ColumnName = "Dealer Contact No.";
                objDataSetForExport.Tables[0].Columns[31].ColumnName = "EOS VAN Registration Number";
                objDataSetForExport.Tables[0].Columns[32].ColumnName = "Call Open (HH:MM:SS)";
                objDataSetForExport.Tables[0].Columns[34].ColumnName = "Van Reached";
                objDataSetForExport.Tables[0].Columns[35].ColumnName = "Call Preclosed";
                objDataSetForExport.Tables[0].Columns[36].ColumnName = "Call Closure";
                objDataSetForExport.Tables[0].Columns[37].ColumnName = "Escalation - Van Not Moving";
                objDataSetForExport.Tables[0].Columns[38].ColumnName = "Escalation - Ticket Closure";
                objDataSetForExport.Tables[0].Columns[39].ColumnName = "Call Closed < 24 Hrs";
                objDataSetForExport.Tables[0].Columns[40].ColumnName = "KM Covered Breakdown's Vehicle";
                objDataSetForExport.Tables[0].Columns[41].ColumnName = "Feedback";
                objDataSetForExport.Tables[0].Columns[42].ColumnName = "Feedback Score - Ease of Getting Call Centre";
                objDataSetForExport.Tables[0].Columns[43].ColumnName = "Feedback Score - Response of Call Centre";
                objDataSetForExport.Tables[0].Columns[44].ColumnName = "Feedback Score - Timely Updation by Dealer";
                objDataSetForExport.Tables[0].Columns[45].ColumnName = "Feedback Score - Total Repair Time";
                objDataSetForExport.Tables[0].Columns[46].ColumnName = "Feedback Score - EOS Charges";
                objDataSetForExport.Tables[0].Columns[47].ColumnName = "Feedback Score - Over All Experience";
                objDataSetForExport.Tables[0].Columns[48].ColumnName = "Closure Remarks";
                objDataSetForExport.Tables[0].Columns[49].ColumnName = "Response(In min)";
                objDataSetForExport.Tables[0].Columns[50].ColumnName = "Feedback Count";
                objDataSetForExport.Tables[0].Columns[51].ColumnName = "Feedback Call Status";
                objDataSetForExport.Tables[0].Columns[52].ColumnName = "Feedback Suggestions";
                objDataSetForExport.Tables[0].Columns[53].ColumnName = "Feedback Complaints";
                objDataSetForExport.Tables[0].Columns[54].ColumnName = "Feedback Agent";
                objDataSetForExport.Tables[0].Columns[55].ColumnName = "Reason for Ticket assigned to Dealer";
                objDataSetForExport.Tables[0].Columns[56].ColumnName = "Other Reason for Ticket assigned to Dealer";
                objDataSetForExport.Tables[0].Columns[57].ColumnName = "Estimated Distance (In KM)";
                objDataSetForExport.Tables[0].Columns[58].ColumnName = "EOS Van Actual Distance Traveled (In KM)";
                objDataSetForExport.Tables[0].Columns[59].ColumnName = "EOS Van Trip Start Time";
                objDataSetForExport.Tables[0].Columns[60].ColumnName = "EOS Van Trip End Time";
                objDataSetForExport.Tables[0].Columns[61].ColumnName = "Lanbetia Promise";
                objDataSetForExport.Tables[0].Columns[62].ColumnName = "Opportunity Loss";
                objDataSetForExport.Tables[0].Columns[63].ColumnName = "Opportunity Loss Reason";
                objDataSetForExport.Tables[0].Columns[64].ColumnName = "Opportunity Loss Remark";
                objDataSetForExport.Tables[0].Columns[65].ColumnName = "Delayed Reason";
                objDataSetForExport.Tables[0].Columns[66].ColumnName = "Delayed Remark";
                objDataSetForExport.Tables[0].Columns[67].ColumnName = "Re Open Count";
                objDataSetForExport.Tables[0].Columns[68].ColumnName = "Odometer Reading";
                objDataSetForExport.Tables[0].Columns[74].ColumnName = "Ticket Accepted";
                objDataSetForExport.Tables[0].Columns[102].ColumnName = "Reassignment Date and Time";
                objDataSetForExport.Tables[0].Columns[106].ColumnName = "Response time(Reassignment)";
                objDataSetForExport.Tables[0].Columns[107].ColumnName = "Vehicle Warranty";
                objDataSetForExport.Tables[0].Columns[108].ColumnName = "Vehicle Amc";
                objDataSetForExport.Tables[0].Columns[109].ColumnName = "Vehicle Emission Norms ";
                objDataSetForExport.Tables[0].Columns[110].ColumnName = "Vehicle Sales Date";
                objDataSetForExport.Tables[0].Columns[111].ColumnName = "Ticket closed reason";

                //remove the columns that are not exported
                objDataSetForExport.Tables[0].Columns.Remove("Vehicle Chassis No.");
                // Removal is by name, so it must follow the renames whenever an assigned name is
                // removed. DataColumnCollection.Remove throws ArgumentException for an absent
                // name, so each listed property must stay on the model.
                objDataSetForExport.Tables[0].Columns.Remove("total_outbound_calls");
                objDataSetForExport.Tables[0].Columns.Remove("time_stamps_status_1");
                objDataSetForExport.Tables[0].Columns.Remove("escalation_level_van_not_move_2");
                objDataSetForExport.Tables[0].Columns.Remove("escalation_level_van_not_move_3");
                objDataSetForExport.Tables[0].Columns.Remove("escalation_level_van_not_move_4");
                objDataSetForExport.Tables[0].Columns.Remove("escalation_level_van_not_move_5");
                objDataSetForExport.Tables[0].Columns.Remove("escalation_level_van_not_move_6");
                objDataSetForExport.Tables[0].Columns.Remove("escalation_level_van_not_move_7");
                objDataSetForExport.Tables[0].Columns.Remove("escalation_level_van_not_move_8");
                objDataSetForExport.Tables[0].Columns.Remove("escalation_level_van_not_move_9");
                objDataSetForExport.Tables[0].Columns.Remove("escalation_level_van_not_move_10");
                objDataSetForExport.Tables[0].Columns.Remove("escalation_level_ticket_closer_2");
                objDataSetForExport.Tables[0].Columns.Remove("escalation_level_ticket_closer_3");
                objDataSetForExport.Tables[0].Columns.Remove("escalation_level_ticket_closer_4");
                objDataSetForExport.Tables[0].Columns.Remove("escalation_level_ticket_closer_5");
                objDataSetForExport.Tables[0].Columns.Remove("escalation_level_ticket_closer_6");
                objDataSetForExport.Tables[0].Columns.Remove("escalation_level_ticket_closer_7");
                objDataSetForExport.Tables[0].Columns.Remove("escalation_level_ticket_closer_8");
                objDataSetForExport.Tables[0].Columns.Remove("escalation_level_ticket_closer_9");
                objDataSetForExport.Tables[0].Columns.Remove("escalation_level_ticket_closer_10");
                objDataSetForExport.Tables[0].Columns.Remove("month_name");
                objDataSetForExport.Tables[0].Columns.Remove("default_sla_time");
                objDataSetForExport.Tables[0].Columns.Remove("region");
                objDataSetForExport.Tables[0].Columns.Remove("vehicle_model");
                objDataSetForExport.Tables[0].Columns.Remove("CloseTicketCountInTimeSlot");
                objDataSetForExport.Tables[0].Columns.Remove("estimated_time");
                objDataSetForExport.Tables[0].Columns.Remove("response");
                objDataSetForExport.Tables[0].Columns.Remove("estimated_cost");
                objDataSetForExport.Tables[0].Columns.Remove("ticket_id");
                objDataSetForExport.Tables[0].Columns.Remove("are_you_satisfied");
                objDataSetForExport.Tables[0].Columns.Remove("not_satisfied_option");
                objDataSetForExport.Tables[0].Columns.Remove("not_satisfied_reason");
                // This name was assigned to column 111 above, so the rename has to run before this
                // removal.
                objDataSetForExport.Tables[0].Columns.Remove("Ticket closed reason");

                // Timestamped down to the second in the server's local time.
                fileName = "ConsolidatedReport_" + System.DateTime.Now.ToString("ddMMMyyyyHHmmss") + ".xlsx";

                var savePath = Server.MapPath(_excelExportPathOnServer + fileName);
                // Only a true result from the writer yields the download path; false returns the
                // text "error".
                if (ExportToExcel.CreateExcelFile.CreateExcelDocument(objDataSetForExport, savePath))
                {
                    string newFilePath = _exportLocation + fileName;
                    return newFilePath;
                }
                return "error";
            }
            catch (Exception ex)
            {
                // The message is logged and the exception is thrown on to the caller.
                objLog.ErrorLogFile("Report_ConsolidatedReport_ExportToCSV", ex.Message, path, errorlogtf);
                throw ex;
            }
        }


        #endregion
    }
}
