/*
 * Exports open or closed ticket lists to an Excel file and serves the detail pieces of one ticket.
 * The export fetches tickets for a date range, flattens them into a DataTable, removes and renames
 * columns by position, then writes the workbook under the server export folder. It returns the
 * file's relative path or "error". The detail actions each build a repository, fetch one slice of
 * data (full details with route, drivers, owners, vehicle, tracking points, escalation members)
 * and return it as a partial view or as JSON with success set to true. Every action logs entry and
 * exit and, on failure, logs the message and rethrows.
 */
using NORROFEN.Models.Report;
using NORROFEN.Models.Ticket;
using LoggingHelper;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web.Mvc;
using ExcelHelper;
using Newtonsoft.Json;


namespace NORROFEN.Controllers
{
    /// <summary>
    /// Controller :Ticket Report
    /// </summary>
    public partial class ReportController : Controller
    {
        /// <summary>
        /// Ticket_Close_Open_NewExportToExcel
        /// </summary>
        /// <param name="UserId"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="ticketStatus"></param>
        /// <returns></returns>
        [HttpPost]
        public string Ticket_Close_Open_NewExportToExcel(string UserId, string startDate, string endDate, string ticketStatus)
        {
            // The result is a plain string, either the relative path of the written file or
            // "error", so the caller has to check which one it got.
            objLog.AddLogFile("Ticket_Close_Open_ExportToExcel", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                string fileName = null;
                objReportRepository = new ReportRepository();
                // Unless both dates are given, the range runs from a fixed "01 jan 1900" to now in
                // the configured format. If either date is empty, both defaults apply. With both
                // dates, the current time formatted by the startTimeFormat and endTimeFormat
                // settings is appended to each date text.
                string startTime = "01 jan 1900", endTime = DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]);
                if (!string.IsNullOrEmpty(startDate) && !string.IsNullOrEmpty(endDate))
                {
                    startTime = startDate + " " + DateTime.Now.ToString(ConfigurationManager.AppSettings["startTimeFormat"]);
                    endTime = endDate + " " + DateTime.Now.ToString(ConfigurationManager.AppSettings["endTimeFormat"]);
                }
                var list = objReportRepository.GetOpenTicketsList(UserId, startTime, endTime, 100000, 0, ticketStatus,null,null);
                // Each returned element carries its own TicketList, and the lists are flattened in
                // order into one list before conversion.
                List<TicketList> l = new List<TicketList>();
                foreach(var element in list)
                {
                    l.AddRange(element.TicketList);
                }
                
                // Everything below addresses columns by position, so the export layout depends on
                // the column order ToDataTable produces for TicketList. Reordering or adding
                // members there shifts every export column.
                var ticketList = ListToDatatableHelper.ToDataTable(l);
                int lastColumnIndex = ticketList.Columns.Count - 1;
                // Here the status is lowercased and trimmed, but the checks further down compare
                // it exactly. "Close " therefore takes this branch yet keeps the Ticket Status
                // column, and since it is not exactly "open", it still gets a CloseTicket_ file
                // name.
                if (ticketStatus.ToLower().Trim() == "close")
                {
                    // Removing from the highest index down keeps the lower indexes stable. With 40
                    // columns this drops indexes 39 to 35 and leaves 35 columns, numbered 0 to 34.
                    for (int i = lastColumnIndex; i >= 35; i--)
                    {
                        ticketList.Columns.RemoveAt(i);
                    }
                   
                    if (ticketStatus.ToLower().Trim() == "open")
                    {
                        ticketList.Columns.RemoveAt(ticketList.Columns.Count - 4);
                        ticketList.Columns.RemoveAt(ticketList.Columns.Count - 4);
                        ticketList.Columns.RemoveAt(ticketList.Columns.Count - 4);
                        ticketList.Columns.RemoveAt(ticketList.Columns.Count - 4);
                    }
                    else
                    {
                        // Removing 17 before 2 means both indexes refer to the original positions;
                        // the reverse order would shift the second removal by one. After this
                        // step, 33 columns remain.
                        ticketList.Columns.RemoveAt(17);
                        ticketList.Columns.RemoveAt(2);
                    }
                    // The trimmed table is placed in a new DataSet because CreateExcelDocument
                    // takes a DataSet rather than a table.
                    DataSet ds1 = new DataSet();
                    ds1.Tables.Add(ticketList);

                    // Headers are assigned by position after the removals. Positions 13 to 15 and
                    // 32 keep the names ToDataTable gave them.
                    ds1.Tables[0].Columns[0].ColumnName = "Ticket Id";
                    ds1.Tables[0].Columns[1].ColumnName = "Ticket Status";
                    ds1.Tables[0].Columns[2].ColumnName = "Customer Name";
                    ds1.Tables[0].Columns[3].ColumnName = "Customer Contact No.";
                    ds1.Tables[0].Columns[4].ColumnName = "Vehicle Registration No.";
                    ds1.Tables[0].Columns[5].ColumnName = "Vehicle Type";
                    ds1.Tables[0].Columns[6].ColumnName = "Default SLA Time (In Min)";
                    ds1.Tables[0].Columns[7].ColumnName = "Response(In min)";
                    ds1.Tables[0].Columns[8].ColumnName = "EOS Team Member/Van Reg No.";
                    ds1.Tables[0].Columns[9].ColumnName = "Dealer Name";
                    ds1.Tables[0].Columns[10].ColumnName = "Dealer Contact No.";
                    ds1.Tables[0].Columns[11].ColumnName = "Language";
                    ds1.Tables[0].Columns[12].ColumnName = "Pre Closure Time";
                    ds1.Tables[0].Columns[16].ColumnName = "Chassis No";
                    ds1.Tables[0].Columns[17].ColumnName = "Odometer Reading";
                    ds1.Tables[0].Columns[18].ColumnName = "Van Reach By Call Center";
                    ds1.Tables[0].Columns[19].ColumnName = "Van Latitude At Trip Start";
                    ds1.Tables[0].Columns[20].ColumnName = "Van Longitude At Trip Start";
                    ds1.Tables[0].Columns[21].ColumnName = "Van Latitude At Van Reached";
                    ds1.Tables[0].Columns[22].ColumnName = "Van Longitude At Van Reached";
                    ds1.Tables[0].Columns[23].ColumnName = "Van Latitude At Trip End";
                    ds1.Tables[0].Columns[24].ColumnName = "Van Longitude At Trip End";
                    ds1.Tables[0].Columns[25].ColumnName = "Breakdown Location Latitude";
                    ds1.Tables[0].Columns[26].ColumnName = "Breakdown Location Longitude";
                    ds1.Tables[0].Columns[27].ColumnName = "Vehicle Warranty";
                    ds1.Tables[0].Columns[28].ColumnName = "Vehicle Amc";
                    ds1.Tables[0].Columns[29].ColumnName = "Vehicle Emission Norms";
                    ds1.Tables[0].Columns[30].ColumnName = "Vehicle Sales Date";
                    ds1.Tables[0].Columns[31].ColumnName = "Ticket Closed Reason";
                    
                    // Only the exact "close" drops column 1, "Ticket Status", which shifts every
                    // later column one place left in the file.
                    if (ticketStatus == "close")
                    {
                        ds1.Tables[0].Columns.RemoveAt(1);
                    }
                    ExcelUtility excelUtility = new ExcelUtility();
                    List<WorkbookMappingModel> list1 = new List<WorkbookMappingModel>();
                    if (ticketStatus == "open")
                    {
                        // The file name is stamped with the current day, month abbreviation, year
                        // and time down to the second. Any status other than exactly "open" gets
                        // the CloseTicket_ prefix.
                        fileName = "OpenTicket_" + DateTime.Now.ToString("ddMMMyyyyHHmmss") + ".xlsx";
                        list1.Add(new WorkbookMappingModel
                        {
                            DataTableName = ds1.Tables[0].TableName,
                            WorkSheetName = "Open Ticket",
                            StartColumnName = "A",
                            StartRowNumber = 2,
                            WorkSheetNumber = 1,
                            AutoFit = false
                        });
                        string destinationPath = Server.MapPath(System.Configuration.ConfigurationManager.AppSettings["OpenTicketReportTemplate"].ToString());
                    }
                    else
                    {
                        fileName = "CloseTicket_" + DateTime.Now.ToString("ddMMMyyyyHHmmss") + ".xlsx";
                        list1.Add(new WorkbookMappingModel
                        {
                            DataTableName = ds1.Tables[0].TableName,
                            WorkSheetName = "Close Ticket",
                            StartColumnName = "A",
                            StartRowNumber = 2,
                            WorkSheetNumber = 1,
                            AutoFit = false
                        });
                        string destinationPath = Server.MapPath(System.Configuration.ConfigurationManager.AppSettings["CloseTicketReportTemplate"].ToString());
                    }
                    // The workbook is written to the physical path mapped from
                    // _excelExportPathOnServer, while the caller receives _exportLocation plus the
                    // file name. The two settings must therefore point at the same folder.
                    var fileRelativePath = _exportLocation + fileName;
                    var fileName2 = Server.MapPath(_excelExportPathOnServer + fileName);

                    // A false result from CreateExcelDocument becomes the string "error".
                    // Exceptions instead reach the catch, are logged and rethrown.
                    if (ExportToExcel.CreateExcelFile.CreateExcelDocument(ds1, fileName2))
                    {
                        return _exportLocation + fileName;
                    }
                    else
                    {
                        return "error";
                    }
                }
                else
                {
                    // For any status other than close, this keeps only columns 0 to 20, so a table
                    // of 30 columns loses indexes 29 down to 21.
                    for (int i = lastColumnIndex; i >= 21; i--)
                    {
                        ticketList.Columns.RemoveAt(i);
                    }
                    
                    if (ticketStatus.ToLower().Trim() == "open")
                    {
                        // Each RemoveAt(Count − 4) drops the fourth column from the end. With 21
                        // columns, the four calls drop original indexes 17, 16, 15 and 14, leaving
                        // 17 columns: exactly the 0 to 16 renamed below.
                        ticketList.Columns.RemoveAt(ticketList.Columns.Count - 4);
                        ticketList.Columns.RemoveAt(ticketList.Columns.Count - 4);
                        ticketList.Columns.RemoveAt(ticketList.Columns.Count - 4);
                        ticketList.Columns.RemoveAt(ticketList.Columns.Count - 4);
                    }
                    else
                    {
                        // For a status that is neither open nor close, dropping 17 then 2 leaves
                        // 19 columns, and only the first 17 get new headers below.
                        ticketList.Columns.RemoveAt(17);
                        ticketList.Columns.RemoveAt(2);
                    }
                    DataSet ds1 = new DataSet();
                    ds1.Tables.Add(ticketList);

                    // Unlike the closed export, position 2 survives here and becomes Ticket
                    // Creation Time, so every later header sits one place further right.
                    ds1.Tables[0].Columns[0].ColumnName = "Ticket Id";
                    ds1.Tables[0].Columns[1].ColumnName = "Ticket Status";
                    ds1.Tables[0].Columns[2].ColumnName = "Ticket Creation Time";
                    ds1.Tables[0].Columns[3].ColumnName = "Customer Name";
                    ds1.Tables[0].Columns[4].ColumnName = "Customer Contact No.";
                    ds1.Tables[0].Columns[5].ColumnName = "Vehicle Registration No.";
                    ds1.Tables[0].Columns[6].ColumnName = "Vehicle Type";
                    ds1.Tables[0].Columns[7].ColumnName = "Default SLA Time (In Min)";
                    ds1.Tables[0].Columns[8].ColumnName = "Response(In min)"; 
                    ds1.Tables[0].Columns[9].ColumnName = "EOS Team Member/Van Reg No.";
                    ds1.Tables[0].Columns[10].ColumnName = "Dealer Name";
                    ds1.Tables[0].Columns[11].ColumnName = "Dealer Contact No.";
                    ds1.Tables[0].Columns[12].ColumnName = "Language"; 
                    ds1.Tables[0].Columns[13].ColumnName = "Pre Closure Time";
                    ds1.Tables[0].Columns[14].ColumnName = "Chassis Number"; 
                    ds1.Tables[0].Columns[15].ColumnName = "Odometer Reading";
                    ds1.Tables[0].Columns[16].ColumnName = "Van Reach By Call Center";
                    if (ticketStatus == "close")
                    {
                        ds1.Tables[0].Columns.RemoveAt(1);
                    }
                    ExcelUtility excelUtility = new ExcelUtility();
                    List<WorkbookMappingModel> list1 = new List<WorkbookMappingModel>();
                    if (ticketStatus == "open")
                    {
                        // As in the closed branch, only exactly "open" gives an OpenTicket_ name,
                        // and any other status that reaches this branch is named CloseTicket_.
                        fileName = "OpenTicket_" + DateTime.Now.ToString("ddMMMyyyyHHmmss") + ".xlsx";
                        list1.Add(new WorkbookMappingModel
                        {
                            DataTableName = ds1.Tables[0].TableName,
                            WorkSheetName = "Open Ticket",
                            StartColumnName = "A",
                            StartRowNumber = 2,
                            WorkSheetNumber = 1,
                            AutoFit = false
                        });
                        string destinationPath = Server.MapPath(System.Configuration.ConfigurationManager.AppSettings["OpenTicketReportTemplate"].ToString());
                    }
                    else
                    {
                        fileName = "CloseTicket_" + DateTime.Now.ToString("ddMMMyyyyHHmmss") + ".xlsx";
                        list1.Add(new WorkbookMappingModel
                        {
                            DataTableName = ds1.Tables[0].TableName,
                            WorkSheetName = "Close Ticket",
                            StartColumnName = "A",
                            StartRowNumber = 2,
                            WorkSheetNumber = 1,
                            AutoFit = false
                        });
                        string destinationPath = Server.MapPath(System.Configuration.ConfigurationManager.AppSettings["CloseTicketReportTemplate"].ToString());
                    }
                    // Same output step as the closed export: write under the mapped server folder,
                    // return the public relative path, or return "error" on a false result.
                    var fileRelativePath = _exportLocation + fileName;
                    var fileName2 = Server.MapPath(_excelExportPathOnServer + fileName);

                    if (ExportToExcel.CreateExcelFile.CreateExcelDocument(ds1, fileName2))
                    {
                        return _exportLocation + fileName;
                    }
                    else
                    {
                        return "error";
                    }
                }
            }
            catch (Exception e)
            {
                // The catch logs the message under the same tag used at entry, adds an exit
                // timestamp and rethrows, so the caller never receives "error" for an exception.
                objLog.ErrorLogFile("Ticket_Close_Open_ExportToExcel", e.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw e;
            }
        }

 
        /// <summary>
        /// Ticket_GetOpencloseTicketFullDetails
        /// </summary>
        /// <param name="ticketId"></param>
        /// <param name="ticketStatus"></param>
        /// <returns></returns>
        public ActionResult Ticket_GetOpencloseTicketFullDetails(string ticketId, string ticketStatus)
        {
            objLog.AddLogFile("Ticket_GetOpencloseTicketFullDetails", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                List<TicketModel> CloseTicketHistory = new List<TicketModel>();
                ViewBag.CloseTicketHistory = null;
                // Closed-ticket history is loaded only for the exact lowercase "close". For any
                // other status, ViewBag.CloseTicketHistory stays null.
                if (ticketStatus == "close")
                {
                    CloseTicketHistory = objTicketAdministrationRepository.GetCloseTicketHistory("", "", ticketId);
                    ViewBag.CloseTicketHistory = CloseTicketHistory;
                }
                List<TicketOpenCloseModel> model = new List<TicketOpenCloseModel>();
                model = objTicketAdministrationRepository.Restful_GetOpenCloseTicketDetails(ticketId, ticketStatus);
                int routeId = 0;string routename = "";
                // The route id comes from the last ticket model returned. If none is returned, it
                // stays 0.
                foreach (TicketOpenCloseModel ticket in model)
                {
                    routeId = ticket.RouteId;
                }
                // The full route list is fetched and filtered in memory, and the name comes from
                // the last route whose Id equals the ticket's route id. Without a match, the view
                // receives an empty string.
                foreach (RouteModel route in objTicketAdministrationRepository.GetRoutesList().Where(w => w.Id.Equals(routeId)))
                {
                    routename = route.Name;
                }
                ViewBag.Route = routename;
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return PartialView(model);
            }
            catch (Exception e)
            {
                objLog.ErrorLogFile("Ticket_GetOpencloseTicketFullDetails", e.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw e;
            }
        }
        /// <summary>
        /// Ticket_GetOpencloseTicketDriverDetails
        /// </summary>
        /// <param name="CustomerContactNo"></param>
        /// <param name="VRegistrationNo"></param>
        /// <returns></returns>
        public ActionResult Ticket_GetOpencloseTicketDriverDetails(string CustomerContactNo, string VRegistrationNo)
        {
            objLog.AddLogFile("Ticket_GetOpencloseTicketDriverDetails", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                // Customers found by contact number are narrowed to exact matches on the
                // registration number, then to records whose CustomerVehicleIsOwnwer is false, so
                // owner records are left out. An empty list still returns success true.
                List<CustomerModel> ownerDetails = objTicketAdministrationRepository.GetCustomerDetails("", CustomerContactNo, "").Where(w => w.VehicleRegistrationNumber.Equals(VRegistrationNo)).ToList();
                ownerDetails = ownerDetails.Where(w => w.CustomerVehicleIsOwnwer.Equals(false)).ToList();
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return Json(new { success = true, ownerDetails }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                objLog.ErrorLogFile("Ticket_GetOpencloseTicketDriverDetails", e.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw e;
            }
        }
        /// <summary>
        /// Ticket_GetOpencloseTicketOwnerDetails
        /// </summary>
        /// <param name="VRegistrationNo"></param>
        /// <returns></returns>
        public ActionResult Ticket_GetOpencloseTicketOwnerDetails(string VRegistrationNo)
        {
            objLog.AddLogFile("Ticket_GetOpencloseTicketOwnerDetails", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                // Owner records come straight from the repository by registration number, wrapped
                // with success true. AllowGet lets the client fetch them with GET.
                List<CustomerOwnerModel> ownerDetails = objTicketAdministrationRepository.GetCustomerOwnerDetails(VRegistrationNo);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return Json(new { success = true, ownerDetails }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                objLog.ErrorLogFile("Ticket_GetOpencloseTicketOwnerDetails", e.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw e;
            }
        }
        /// <summary>
        /// Ticket_GetOpencloseTicketVehicleDetails
        /// </summary>
        /// <param name="VRegistrationNo"></param>
        /// <returns></returns>
        public ActionResult Ticket_GetOpencloseTicketVehicleDetails(string VRegistrationNo)
        {
            objLog.AddLogFile("Ticket_GetOpencloseTicketVehicleDetails", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                string VModelNo = "";
                string vehicleType = "";
                string vehicleModelName = "";
                var vehicleDetails = objTicketAdministrationRepository.GetVehicleDetailsRegistrationNoWise(VRegistrationNo);
                //Match Registration No With Model No
                foreach (var element in vehicleDetails)
                {
                    // When several vehicle records come back, the model number of the last one
                    // wins. With none, it stays an empty string.
                    VModelNo = element.ModelNumber;
                }
                //Match VehicleTypeInformationTagging With Model No
                foreach (var element in objTicketAdministrationRepository.GetVehicleModelList().Where(w => w.VehicleTypeModelNumber.Equals(VModelNo)))
                {
                    // Type tagging and model name come from the last vehicle model whose model
                    // number matches. Without a match, both stay empty strings and are still
                    // returned alongside the vehicle details with success true.
                    vehicleType = element.VehicleTypeTagging;
                    vehicleModelName = element.VehicleTypeName;
                }
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return Json(new { success = true, vehicleDetails, vehicleType, vehicleModelName }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                objLog.ErrorLogFile("Ticket_GetOpencloseTicketVehicleDetails", e.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw e;
            }
        }
        /// <summary>
        /// Report_GetTrackingHistoryDeviceAliasWise
        /// </summary>
        /// <param name="deviceAlias"></param>
        /// <param name="creationTime"></param>
        /// <returns></returns>
        public System.Web.Mvc.JsonResult Report_GetTrackingHistoryDeviceAliasWise(string deviceAlias, DateTime creationTime)
        {
            objLog.AddLogFile("Report_GetTrackingHistoryDeviceAliasWise", System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                // Points are fetched for the given device alias and ticket creation time and
                // returned to the client in the order the repository gives them.
                var listTracking = objTicketAdministrationRepository.GetTrackingListDeviceAliasWise(deviceAlias, creationTime);
                List<object> lstTracking = new List<object>();
                foreach (var trackingPoint in listTracking)
                {
                    // Each point is reduced to its latitude and longitude, converted with
                    // Convert.ToDecimal so the JSON carries decimal numbers. If the source values
                    // are strings, they are parsed with the current culture, and text that is not
                    // a number throws FormatException.
                    lstTracking.Add(new
                    {
                        Latitude = Convert.ToDecimal(trackingPoint.Latitude),
                        Longitude = Convert.ToDecimal(trackingPoint.Longitude)
                    });
                }
                objLog.AddLogFile(System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return Json(new { success = true, lstTracking }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                objLog.ErrorLogFile("Report_GetTrackingHistoryDeviceAliasWise", e.Message, path, errorlogtf);
                objLog.AddLogFile(System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw e;
            }
        }
        /// <summary>
        /// Ticket_GetOpencloseTicketEscalationMembersDetails
        /// </summary>
        /// <param name="dealer_id"></param>
        /// <param name="vehicle_tagging"></param>
        /// <returns></returns>
        public ActionResult Ticket_GetOpencloseTicketEscalationMembersDetails(string dealer_id, string vehicle_tagging)
        {
            objLog.AddLogFile("TicketReport_GetOpencloseTicketEscalationMembersDetails", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                // Only the EscalationLevelList from the repository result reaches the partial
                // view; the rest of that result is dropped.
                List<EscalationLevelList> entity = objTicketAdministrationRepository.GetEscalationMemberDetailsDealerVehicleTypeWise(dealer_id, vehicle_tagging).EscalationLevelList;
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return PartialView(entity);
            }
            catch (Exception e)
            {
                objLog.ErrorLogFile("TicketReport_GetOpencloseTicketEscalationMembersDetails", e.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw e;
            }
        }
    }
}
