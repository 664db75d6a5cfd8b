/*
 * Builds two views of consolidated ticket data for a date range and filters: a spreadsheet export
 * whose columns are moved, renamed and pruned by position and by name, and a partial view that
 * feeds a chart of ticket counts per two-hour creation slot. Both ask the repository for a row
 * count first. They then request that many rows at offset zero, so the whole range comes back in
 * one call. Each row's creation time is put into one of twelve slots before use. The two
 * positioning actions only copy session and configuration values into ViewBag for their views.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using NORROFEN.Models.Report;
using System.Data;
using ClosedXML.Excel;
using System.Configuration;
using ExportToExcel;
using LoggingHelper;

namespace NORROFEN.Controllers
{
    public partial class ReportController : Controller
    {
        #region ConsolidatedReport Methods

        /// <summary>
        /// Exports the full range to an .xlsx file on the server and returns its public path, which
        /// is _exportLocation plus the file name, or the text "error" when the writer reports
        /// failure. Any exception is logged with its message and thrown again to the caller.
        /// </summary>
        [HttpPost]
        public string ConsolidatedReport_ExportToCSV_New(string UserId, string startDate, string endDate, string organization, string vehicleTagging, string filterType)
        {
            objLog.AddLogFile("Report_ConsolidatedReport_ExportToCSV", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                string fileName = null;

                objReportRepository = new ReportRepository();
                // The date strings arrive without a time. The time part appended here comes from
                // formatting the current moment with the configured startTimeFormat pattern, and
                // for the end date with endTimeFormat, so the range bounds depend wholly on those
                // settings.
                string newStartDate = startDate + " " + DateTime.Now.ToString(ConfigurationManager.AppSettings["startTimeFormat"]);
                string newEndDate = endDate + " " + DateTime.Now.ToString(ConfigurationManager.AppSettings["endTimeFormat"]);

                // Count mode: only TicketCount of the first returned entry is used, and it sizes
                // the data request below.
                List<ReportOpenTicketModel> consolidatedReport = objReportRepository.GetConsolidatedData(UserId, newStartDate, newEndDate, _pageSize, 0, "count", null, organization, vehicleTagging, filterType, "old");

                int ticketCount = 0;

                ticketCount = consolidatedReport.FirstOrDefault().TicketCount;


                // Passing ticketCount as the page size with offset 0 asks for every matching row
                // at once, so the export is not cut to _pageSize rows.
                ReportOpenTicketModel consolidatedData = objReportRepository.GetConsolidatedDataForDownloadCSV(UserId, newStartDate, newEndDate, ticketCount, 0, "data", null, organization, vehicleTagging, filterType);

                List<ConsolidatedReportModel> consolidatedReportDataForExcel = new List<ConsolidatedReportModel>();
                consolidatedReportDataForExcel = consolidatedData.ConsolidatedReportModelList;

                string createdTimeHHMM = "";
                foreach (var item in consolidatedReportDataForExcel)
                {
                    // The fourth space-separated token of creation_time is read as the time of
                    // day, so the bucketing below depends on creation_time keeping that layout.
                    createdTimeHHMM = item.creation_time.Split(' ')[3];



                    // Finds the two-hour slot that holds the time: slot i spans 2i:00:00 to
                    // (2i+1):59:59 on a fixed date. For example, 13:45:10 fails every test until i
                    // = 6 (12:00:00 to 13:59:59) and gets the label "12:00 - 14:00". If no slot
                    // matches, time_slot keeps whatever the row already held.
                    for (int i = 0; i < 12; i++)
                    {
                        if (DateTime.Parse("01/01/0001 " + createdTimeHHMM) >= DateTime.Parse("01/01/0001 " + (2 * i).ToString() + ":00:00"))
                        {
                            if (DateTime.Parse("01/01/0001 " + createdTimeHHMM) <= DateTime.Parse("01/01/0001 " + (2 * i + 1).ToString() + ":59:59"))
                            {
                                item.time_slot = (2 * i).ToString() + ":00 - " + (2 * i + 2).ToString() + ":00";

                                break;
                            }

                        }
                    }

                    // Copies chassis_number into ChassisNo so the value also appears in that
                    // property's column of the exported table.
                    item.ChassisNo = item.chassis_number;

                }

                // Column order follows the property order of ConsolidatedReportModel, and every
                // index below relies on it. Adding, removing or reordering a property shifts the
                // names onto the wrong data.
                DataTable consolidatedReportData = ListToDatatableHelper.ToDataTable(consolidatedReportDataForExcel);

                System.Data.DataSet ds = new System.Data.DataSet();
                ds.Tables.Add(consolidatedReportData);

                // Moves the column at index 67 to index 14, which shifts the columns from 14 to 66
                // one place right. The renames below index this new layout, so the move must come
                // first.
                ds.Tables[0].Columns[67].SetOrdinal(14);

                // Columns 33, 69 to 73, 75 to 101 and 103 to 105 are not renamed. They keep their
                // property names as headers unless they are removed by name further down.
                ds.Tables[0].Columns[0].ColumnName = "Ticket Id";
                ds.Tables[0].Columns[1].ColumnName = "Assigned To";
                ds.Tables[0].Columns[2].ColumnName = "Created By";
                ds.Tables[0].Columns[3].ColumnName = "Creation Time";
                ds.Tables[0].Columns[4].ColumnName = "Time Slot";
                ds.Tables[0].Columns[5].ColumnName = "Customer Name";
                ds.Tables[0].Columns[6].ColumnName = "Customer Contact No.";
                ds.Tables[0].Columns[7].ColumnName = "Organization";
                ds.Tables[0].Columns[8].ColumnName = "State";
                ds.Tables[0].Columns[9].ColumnName = "City";
                ds.Tables[0].Columns[10].ColumnName = "Language";
                ds.Tables[0].Columns[11].ColumnName = "Vehicle Owner Name";
                ds.Tables[0].Columns[12].ColumnName = "Vehicle Owner Contact No.";
                ds.Tables[0].Columns[13].ColumnName = "Vehicle Reg No.";
                ds.Tables[0].Columns[14].ColumnName = "Chassis Number";
                ds.Tables[0].Columns[15].ColumnName = "Vehicle Model";
                ds.Tables[0].Columns[16].ColumnName = "Vehicle Type";
                ds.Tables[0].Columns[17].ColumnName = "Vehicle Chassis No.";
                ds.Tables[0].Columns[18].ColumnName = "Vehicle Installation Date";
                ds.Tables[0].Columns[19].ColumnName = "Vehicle Breakdown Location";
                ds.Tables[0].Columns[20].ColumnName = "Landmark";
                ds.Tables[0].Columns[21].ColumnName = "Warranty";
                ds.Tables[0].Columns[22].ColumnName = "Source of Toll Free No.";
                ds.Tables[0].Columns[23].ColumnName = "Type of Load Carrying";
                ds.Tables[0].Columns[24].ColumnName = "Nature of Problem";
                ds.Tables[0].Columns[25].ColumnName = "Estimated Cost";

                ds.Tables[0].Columns[26].ColumnName = "Estimated Time (In minutes)";
                ds.Tables[0].Columns[27].ColumnName = "Dealer SCode";
                ds.Tables[0].Columns[28].ColumnName = "Dealer Name";
                ds.Tables[0].Columns[29].ColumnName = "WM Name";
                ds.Tables[0].Columns[30].ColumnName = "Dealer Contact No.";
                ds.Tables[0].Columns[31].ColumnName = "EOS VAN Registration Number";
                ds.Tables[0].Columns[32].ColumnName = "Call Open (HH:MM:SS)";
                ds.Tables[0].Columns[34].ColumnName = "Van Reached";
                ds.Tables[0].Columns[35].ColumnName = "Call Preclosed";
                ds.Tables[0].Columns[36].ColumnName = "Call Closure";
                ds.Tables[0].Columns[37].ColumnName = "Escalation - Van Not Moving";
                ds.Tables[0].Columns[38].ColumnName = "Escalation - Ticket Closure";
                ds.Tables[0].Columns[39].ColumnName = "Call Closed < 24 Hrs";
                ds.Tables[0].Columns[40].ColumnName = "KM Covered Breakdown's Vehicle";
                ds.Tables[0].Columns[41].ColumnName = "Feedback";
                ds.Tables[0].Columns[42].ColumnName = "Feedback Score - Ease of Getting Call Centre";
                ds.Tables[0].Columns[43].ColumnName = "Feedback Score - Response of Call Centre";
                ds.Tables[0].Columns[44].ColumnName = "Feedback Score - Timely Updation by Dealer";
                ds.Tables[0].Columns[45].ColumnName = "Feedback Score - Total Repair Time";
                ds.Tables[0].Columns[46].ColumnName = "Feedback Score - EOS Charges";
                ds.Tables[0].Columns[47].ColumnName = "Feedback Score - Over All Experience";

                ds.Tables[0].Columns[48].ColumnName = "Closure Remarks";
                ds.Tables[0].Columns[49].ColumnName = "Response(In min)";
                ds.Tables[0].Columns[50].ColumnName = "Feedback Count";
                ds.Tables[0].Columns[51].ColumnName = "Feedback Call Status";
                ds.Tables[0].Columns[52].ColumnName = "Feedback Suggestions";
                ds.Tables[0].Columns[53].ColumnName = "Feedback Complaints";
                ds.Tables[0].Columns[54].ColumnName = "Feedback Agent";
                ds.Tables[0].Columns[55].ColumnName = "Reason for Ticket assigned to Dealer";


                ds.Tables[0].Columns[56].ColumnName = "Other Reason for Ticket assigned to Dealer";
                ds.Tables[0].Columns[57].ColumnName = "Estimated Distance (In KM)";
                ds.Tables[0].Columns[58].ColumnName = "EOS Van Actual Distance Traveled (In KM)";
                ds.Tables[0].Columns[59].ColumnName = "EOS Van Trip Start Time";
                ds.Tables[0].Columns[60].ColumnName = "EOS Van Trip End Time";
                ds.Tables[0].Columns[61].ColumnName = "Lanbetia Promise";
                ds.Tables[0].Columns[62].ColumnName = "Opportunity Loss";
                ds.Tables[0].Columns[63].ColumnName = "Opportunity Loss Reason";
                ds.Tables[0].Columns[64].ColumnName = "Opportunity Loss Remark";
                ds.Tables[0].Columns[65].ColumnName = "Delayed Reason";
                ds.Tables[0].Columns[66].ColumnName = "Delayed Remark";
                ds.Tables[0].Columns[67].ColumnName = "Re Open Count";
                ds.Tables[0].Columns[68].ColumnName = "Odometer Reading";
                ds.Tables[0].Columns[74].ColumnName = "Ticket Accepted";
                ds.Tables[0].Columns[102].ColumnName = "Reassignment Date and Time";
                ds.Tables[0].Columns[106].ColumnName = "Response time(Reassignment)";
                ds.Tables[0].Columns[107].ColumnName = "Vehicle Warranty";
                ds.Tables[0].Columns[108].ColumnName = "Vehicle Amc";
                ds.Tables[0].Columns[109].ColumnName = "Vehicle Emission Norms ";
                ds.Tables[0].Columns[110].ColumnName = "Vehicle Sales Date";
                ds.Tables[0].Columns[111].ColumnName = "Ticket closed reason";
             
                // Removal is by name and must follow the renames, because some names removed here
                // are the ones just assigned. DataColumnCollection.Remove throws ArgumentException
                // for a name that is not in the table, so each listed property must still exist on
                // the model.
                ds.Tables[0].Columns.Remove("Vehicle Chassis No.");


                // From here the names are raw property names of columns that were not renamed
                // above.
                ds.Tables[0].Columns.Remove("total_outbound_calls");
                ds.Tables[0].Columns.Remove("time_stamps_status_1");
                ds.Tables[0].Columns.Remove("escalation_level_van_not_move_2");
                ds.Tables[0].Columns.Remove("escalation_level_van_not_move_3");
                ds.Tables[0].Columns.Remove("escalation_level_van_not_move_4");
                ds.Tables[0].Columns.Remove("escalation_level_van_not_move_5");
                ds.Tables[0].Columns.Remove("escalation_level_van_not_move_6");
                ds.Tables[0].Columns.Remove("escalation_level_van_not_move_7");
                ds.Tables[0].Columns.Remove("escalation_level_van_not_move_8");
                ds.Tables[0].Columns.Remove("escalation_level_van_not_move_9");
                ds.Tables[0].Columns.Remove("escalation_level_van_not_move_10");
                ds.Tables[0].Columns.Remove("escalation_level_ticket_closer_2");
                ds.Tables[0].Columns.Remove("escalation_level_ticket_closer_3");
                ds.Tables[0].Columns.Remove("escalation_level_ticket_closer_4");
                ds.Tables[0].Columns.Remove("escalation_level_ticket_closer_5");
                ds.Tables[0].Columns.Remove("escalation_level_ticket_closer_6");
                ds.Tables[0].Columns.Remove("escalation_level_ticket_closer_7");
                ds.Tables[0].Columns.Remove("escalation_level_ticket_closer_8");
                ds.Tables[0].Columns.Remove("escalation_level_ticket_closer_9");
                ds.Tables[0].Columns.Remove("escalation_level_ticket_closer_10");
                ds.Tables[0].Columns.Remove("month_name");
                ds.Tables[0].Columns.Remove("default_sla_time");
                ds.Tables[0].Columns.Remove("region");
                ds.Tables[0].Columns.Remove("vehicle_model");
                ds.Tables[0].Columns.Remove("CloseTicketCountInTimeSlot");
                ds.Tables[0].Columns.Remove("estimated_time");
                ds.Tables[0].Columns.Remove("response");
                ds.Tables[0].Columns.Remove("estimated_cost");
                ds.Tables[0].Columns.Remove("ticket_id");


                ds.Tables[0].Columns.Remove("are_you_satisfied");
                ds.Tables[0].Columns.Remove("not_satisfied_option");
                ds.Tables[0].Columns.Remove("not_satisfied_reason");
                ds.Tables[0].Columns.Remove("Ticket closed reason");
                // This export also drops the _call_closed_within_24_hours column.
                ds.Tables[0].Columns.Remove("_call_closed_within_24_hours");


                // The file name carries the export time down to the second, in the server's local
                // time.
                fileName = "ConsolidatedReport_" + DateTime.Now.ToString("ddMMMyyyyHHmmss") + ".xlsx";

                // The file is written to the physical folder mapped from _excelExportPathOnServer.
                // The caller receives a path built from _exportLocation, not this physical path.
                string excelPath = Server.MapPath(_excelExportPathOnServer + fileName);
                if (CreateExcelFile.CreateExcelDocument(ds, excelPath))
                {

                    return _exportLocation + fileName;
                }

                return "error";

            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Report_ConsolidatedReport_ExportToCSV", ex.Message, path, errorlogtf); throw ex;
            }

        }


        /// <summary>
        /// Renders the chart partial for the same range and filters. It counts tickets per two-hour
        /// creation slot and always gives the view the twelve fixed slots, with zero where no
        /// ticket falls.
        /// </summary>
        public ActionResult ConsolidatedReport_Chart(string userId, string startDate, string endDate, string organization, string vehicleTagging, string filterType)
        {
            objLog.AddLogFile("ConsolidatedReport_Chart", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objReportRepository = new ReportRepository();
                string newStartDate = startDate + " " + DateTime.Now.ToString(ConfigurationManager.AppSettings["startTimeFormat"]);
                string newEndDate = endDate + " " + DateTime.Now.ToString(ConfigurationManager.AppSettings["endTimeFormat"]);

                List<ReportOpenTicketModel> consolidatedReport = objReportRepository.GetConsolidatedData(userId, newStartDate, newEndDate, _pageSize, 0, "count", null, organization, vehicleTagging, filterType, "old");

                int ticketCount = 0;

                // When the count query returns several entries, the last one's TicketCount is
                // kept.
                foreach (var item in consolidatedReport)
                {
                    ticketCount = item.TicketCount;
                }

                // Fetches all rows in one call. Each returned entry's ConsolidatedReportModelList
                // is then merged into one flat list.
                List<ReportOpenTicketModel> consolidatedReportChart = objReportRepository.GetConsolidatedData(userId, newStartDate, newEndDate, ticketCount, 0, "data", null, organization, vehicleTagging, filterType, "old");

                List<ConsolidatedReportModel> consolidatedReportDataForExcel = new List<ConsolidatedReportModel>();
                foreach (var item in consolidatedReportChart)
                {
                    consolidatedReportDataForExcel.AddRange(item.ConsolidatedReportModelList);
                }


                string createdTimeHHMM = "";
                foreach (var item in consolidatedReportDataForExcel)
                {
                    createdTimeHHMM = item.creation_time.Split(' ')[3];

                    for (int i = 0; i < 12; i++)
                    {
                        if (DateTime.Parse("01/01/0001 " + createdTimeHHMM) >= DateTime.Parse("01/01/0001 " + (2 * i).ToString() + ":00:00"))
                        {
                            if (DateTime.Parse("01/01/0001 " + createdTimeHHMM) <= DateTime.Parse("01/01/0001 " + (2 * i + 1).ToString() + ":59:59"))
                            {
                                // The label uses " to " so that it matches the xAxis texts of the
                                // fixed slot list below exactly, and the merge relies on that
                                // string equality.
                                item.time_slot = (2 * i).ToString() + ":00 to " + (2 * i + 2).ToString() + ":00";
                                break;
                            }
                        }
                    }
                }
                // Produces one entry per distinct slot label with its ticket count. Slots without
                // tickets do not appear here.
                var timeSlotCounts = consolidatedReportDataForExcel.GroupBy(g => g.time_slot).Select(s => new
                {
                    Key = s.Key,
                    Count = s.Count()
                }).ToList();


                List<kendoChartModel> nList = new List<kendoChartModel>();
                foreach (var item in timeSlotCounts)
                {
                    nList.Add(new kendoChartModel() { xAxis = item.Key, yAxis = item.Count });
                }


                // Template of all twelve slots at zero, in clock order, so that empty slots still
                // show on the chart.
                var list = new List<kendoChartModel>()

           {
             new kendoChartModel(){Id=1,xAxis="0:00 to 2:00",yAxis=0},
             new kendoChartModel(){Id=2,xAxis="2:00 to 4:00",yAxis=0},
             new kendoChartModel(){Id=3,xAxis="4:00 to 6:00",yAxis=0},
             new kendoChartModel(){Id=4,xAxis="6:00 to 8:00",yAxis=0},
             new kendoChartModel(){Id=5,xAxis="8:00 to 10:00",yAxis=0},

             new kendoChartModel(){Id=6,xAxis="10:00 to 12:00",yAxis=0},
             new kendoChartModel(){Id=7,xAxis="12:00 to 14:00",yAxis=0},
             new kendoChartModel(){Id=8,xAxis="14:00 to 16:00",yAxis=0},
             new kendoChartModel(){Id=9,xAxis="16:00 to 18:00",yAxis=0},
             new kendoChartModel(){Id=10,xAxis="18:00 to 20:00",yAxis=0},

             new kendoChartModel(){Id=11,xAxis="20:00 to 22:00",yAxis=0},
             new kendoChartModel(){Id=12,xAxis="22:00 to 24:00",yAxis=0},
           };


                // Fixed slots come first and counted slots after them. GroupBy keeps that order
                // inside each group, so LastOrDefault returns the counted entry when one exists
                // and the zero template otherwise. Groups follow first appearance, so the twelve
                // slots stay in clock order. For instance, three tickets at 09:15 make the "8:00
                // to 10:00" group end with an entry whose yAxis is 3, and that entry is chosen
                // over the template's 0.
                var nList2 = list.Concat(nList);
                var result = nList2.GroupBy(r => r.xAxis).Select(s => s.LastOrDefault()).ToList();


                ViewBag.ChartModel = result;
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return PartialView();
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Reports_ConsolidatedReport_Grid", ex.Message, path, errorlogtf); throw ex;
            }
        }



        #endregion Consolidated Report
        #region PositioningTool
        /// <summary>
        /// Requires Session["UserId"] and Session["UtcMinute"] to be set, because ToString is
        /// called on them directly. Their values are also kept in the controller fields
        /// _LoginUserId and _timeOffSetMinutes, and the configured RESTful security token is passed
        /// to the view.
        /// </summary>
        public ActionResult PositioningTool()
        {
            _LoginUserId = Session["UserId"].ToString();
            _timeOffSetMinutes = Session["UtcMinute"].ToString();
            ViewBag.SecurityToken = ConfigurationManager.AppSettings["RESTfulSecurityToken"].ToString();
            ViewBag.UtcMinutes = _timeOffSetMinutes;
            ViewBag.Userid = _LoginUserId;
            return View();
        }

        /// <summary>
        /// Sets the same ViewBag values as PositioningTool and renders its own view.
        /// </summary>
        public ActionResult Positioning()
        {
            _LoginUserId = Session["UserId"].ToString();
            _timeOffSetMinutes = Session["UtcMinute"].ToString();
            ViewBag.SecurityToken = ConfigurationManager.AppSettings["RESTfulSecurityToken"].ToString();
            ViewBag.UtcMinutes = _timeOffSetMinutes;
            ViewBag.Userid = _LoginUserId;

            return View();
        }
        #endregion PositioningTool
    }
}
