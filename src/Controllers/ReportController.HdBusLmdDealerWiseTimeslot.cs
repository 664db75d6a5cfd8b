/*
 * Serves a set of report pages and their Excel downloads, all on one pattern. The parameterless
 * actions copy the session user id and UTC offset, plus the configured security token, into
 * ViewBag and return the page. Each POST Show action reads the session into the controller's
 * shared login fields, turns year numbers into a date range, asks ReportRepository for the report
 * model and renders it as a partial view. Each POST Export action fetches the same data, converts
 * its lists to DataTables, trims some columns and gathers them into a DataSet. It then writes an
 * .xlsx file and returns its download path, or an error string on failure.
 */
using NORROFEN.Models.Report;
using LoggingHelper;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Web.Mvc;
using MvcApplication;
using ExcelHelper;
using NORROFEN.Models;

namespace NORROFEN.Controllers
{
    public partial class ReportController : Controller
    {
        /// <summary>
        /// Returns a string rather than a file, so the caller gets either the path under
        /// _exportLocation or a failure text. Unlike the other actions here, the date range spans
        /// from fromDate's year to toDate's year.
        /// </summary>
        [HttpPost]
        public string ExportEosCallCount(int fromDate, int toDate, string state, string city, string dealerId)
        {
            try
            {
                #region Validate User
                // These session reads fill instance fields that the repository call below depends
                // on. A missing session key makes ToString throw, which the catch turns into
                // "error".
                _LoginUserId = Session["UserId"].ToString();
                _LoginUserName = Session["UserName"].ToString();
                // UtcMinute must parse as a 16-bit integer: "330" becomes 330, while text outside
                // -32768..32767 or non-numeric text throws and ends in the catch.
                _UtcMinutes = Convert.ToInt16(Session["UtcMinute"].ToString());
                #endregion

                //filter
                DateTime fDate = new DateTime(fromDate, 1, 1);
                // As in ShowEosCallCount, the range runs from 1 Jan of fromDate to 31 Dec of toDate,
                // so 2023 to 2024 gives 1 Jan 2023 00:00 to 31 Dec 2024 00:00.
                DateTime tDate = new DateTime(toDate, 12, 31);

                #region Get table data

                ReportRepository objReport = new ReportRepository();
                EosCallCount model = new EosCallCount();

                // The repository gets the shared _securityToken and the session values along with
                // the filter. The freshly constructed model above is replaced by whatever this
                // call returns.
                model = objReport.GetEosCallCount(_securityToken, _UtcMinutes, _LoginUserId, fDate, tDate, state, city, dealerId);

                // Starts as an empty table so the DataSet always holds exactly one table and
                // Tables[0] below never goes out of range, even when the repository returns no
                // list.
                DataTable eosList = new DataTable();

                if (model.EosList != null)
                {
                    // Converts the typed list into a DataTable whose columns follow the model's
                    // properties, so the workbook columns follow that property order.
                    eosList = ListToDatatableHelper.ToDataTable(model.EosList);
                }

                #endregion

                #region Merge DataTables
                // A DataSet is the unit CreateExcelDocument writes, one table per entry. The order
                // of Add calls fixes the table indexes used afterwards.
                DataSet dsFinal = new DataSet();
                dsFinal.Tables.Add(eosList);

                #endregion

                ExcelUtility objExcel = new ExcelUtility();

                List<WorkbookMappingModel> lstWorkbookMapping = new List<WorkbookMappingModel>();

                if (dsFinal.Tables[0].Rows.Count > 0)
                {
                    lstWorkbookMapping.Add(new WorkbookMappingModel { DataTableName = dsFinal.Tables[0].TableName, WorkSheetName = "EOS Call Count", StartColumnName = "B", StartRowNumber = 5, WorkSheetNumber = 1, AutoFit = false });
                }

                #region Create Excel Export and return newly filename either error at failure

                // The name embeds the range and the current time. For 2023 to 2024 it starts
                // "EosCallCount_01012023_31122024_", followed by a stamp such as 05Mar2024143015.
                // Exports started in different seconds therefore get different names. The month
                // abbreviation comes from the server's current culture.
                string exportFileName = "EosCallCount_" + fDate.ToString("ddMMyyyy") + "_" + tDate.ToString("ddMMyyyy") + "_" + System.DateTime.Now.ToString("ddMMMyyyyHHmmss") + ".xlsx";

                // This is the location handed back to the caller, built from _exportLocation. It
                // is not the physical file path, which is resolved separately from
                // _excelExportPathOnServer.
                string exportFileNameOnServer = _exportLocation + exportFileName;

                string templatePath = Server.MapPath(ConfigurationManager.AppSettings["eosCellCountTemplate"].ToString());
                // MapPath turns the virtual export folder plus the file name into the disk path
                // where the workbook is written.
                string newFilePath = Server.MapPath(_excelExportPathOnServer + exportFileName);

                // Writes every table of dsFinal into a new workbook at newFilePath and reports
                // success as a bool.
                bool result = ExportToExcel.CreateExcelFile.CreateExcelDocument(dsFinal, newFilePath);

                if (result == true)
                {
                    return exportFileNameOnServer;
                }
                #endregion
                // Reached when the writer returns false; the caller receives the same "error" text
                // as for an exception.
                return "error";
            }
            catch (Exception ex)
            {
                // Logs only the exception message under the action's tag, then reports "error"
                // instead of letting the request fail.
                objLog.ErrorLogFile("Report_ExportEosCallCount", ex.Message, path, errorlogtf);
                return "error";
            }
        }

        /// <summary>
        /// Page shell for the contribution report. Session values go into ViewBag for the view to
        /// read, and no try block guards the session reads.
        /// </summary>
        public ActionResult HdBusLmdContribution()
        {
            _LoginUserId = Session["UserId"].ToString();
            _timeOffSetMinutes = Session["UtcMinute"].ToString();
            ViewBag.SecurityToken = ConfigurationManager.AppSettings["RESTfulSecurityToken"].ToString();
            ViewBag.UtcMinutes = _timeOffSetMinutes;
            ViewBag.Userid = _LoginUserId;
            return View();
        }

        /// <summary>
        /// Renders the contribution data as a partial view for the posted filter.
        /// </summary>
        [HttpPost]
        public ActionResult ShowHdBusLmdContribution(int fromDate, int toDate, string state, string city, string dealerId)
        {
            try
            {
                #region Validate User
                _LoginUserId = Session["UserId"].ToString();
                _LoginUserName = Session["UserName"].ToString();
                _UtcMinutes = Convert.ToInt16(Session["UtcMinute"].ToString());

                #endregion

                //filter
                DateTime fDate = new DateTime(fromDate, 1, 1);
                // Both ends are built from fromDate, so the range is one calendar year: 2023 gives
                // 1 Jan 2023 00:00 to 31 Dec 2023 00:00.
                DateTime tDate = new DateTime(fromDate, 12, 31);

                ReportRepository objReport = new ReportRepository();
                HdLmdBusContribution HdLmdBusContributionlist = new HdLmdBusContribution();

                HdLmdBusContributionlist = objReport.GetHdLmdBusContribution(_securityToken, _UtcMinutes, _LoginUserId, fDate, tDate, state, city, dealerId);
                return PartialView(HdLmdBusContributionlist);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Report_ShowHdBusLmdContribution", ex.Message, path, errorlogtf);
                // Logs then rethrows, so unlike the export actions the request fails rather than
                // returning a text.
                throw ex;
            }
        }

        /// <summary>
        /// Builds a workbook with two tables, the contribution list and the closed list, from one
        /// repository call.
        /// </summary>
        [HttpPost]
        public string ExportHdBusLmdContribution(int fromDate, int toDate, string state, string city, string dealerId)
        {
            try
            {
                #region Validate User
                _LoginUserId = Session["UserId"].ToString();
                _LoginUserName = Session["UserName"].ToString();
                _UtcMinutes = Convert.ToInt16(Session["UtcMinute"].ToString());

                #endregion

                //filter
                DateTime fDate = new DateTime(fromDate, 1, 1);
                // Same single-year range as the Show action, so the exported figures match what
                // the page displayed for that year.
                DateTime tDate = new DateTime(fromDate, 12, 31);

                #region Get table data

                ReportRepository objReport = new ReportRepository();
                HdLmdBusContribution model = new HdLmdBusContribution();

                model = objReport.GetHdLmdBusContribution(_securityToken, _UtcMinutes, _LoginUserId, fDate, tDate, state, city, dealerId);

                DataTable hdLmdBusContributionList = new DataTable();
                DataTable hdLmdBusclosedList = new DataTable();

                // Each list is converted only when present. Otherwise its empty placeholder table
                // keeps the DataSet at two tables, so Tables[1] stays valid.
                if (model.HdLmdBusContributionList != null)
                {
                    hdLmdBusContributionList = ListToDatatableHelper.ToDataTable(model.HdLmdBusContributionList);
                    // Repeating RemoveAt(5) three times drops the original columns 5, 6 and 7.
                    // After each removal the later columns shift left, so index 5 names the next
                    // one, e.g. columns A..H (0..7) leave A..E.
                    hdLmdBusContributionList.Columns.RemoveAt(5);
                    hdLmdBusContributionList.Columns.RemoveAt(5);
                    hdLmdBusContributionList.Columns.RemoveAt(5);

                }

                if (model.HdLmdBusclosedList != null)
                {
                    hdLmdBusclosedList = ListToDatatableHelper.ToDataTable(model.HdLmdBusclosedList);
                    // Same shifting removal at index 10, dropping the original columns 10, 11 and
                    // 12 of the closed list.
                    hdLmdBusclosedList.Columns.RemoveAt(10);
                    hdLmdBusclosedList.Columns.RemoveAt(10);
                    hdLmdBusclosedList.Columns.RemoveAt(10);
                }

                #endregion

                #region Merge DataTables
                DataSet dsFinal = new DataSet();
                // The contribution table becomes Tables[0] and the closed list Tables[1]; the
                // later index checks rely on this order.
                dsFinal.Tables.Add(hdLmdBusContributionList);
                dsFinal.Tables.Add(hdLmdBusclosedList);

                #endregion

                ExcelUtility objExcel = new ExcelUtility();

                List<WorkbookMappingModel> lstWorkbookMapping = new List<WorkbookMappingModel>();

                if (dsFinal.Tables[0].Rows.Count > 0)
                {
                    lstWorkbookMapping.Add(new WorkbookMappingModel { DataTableName = dsFinal.Tables[0].TableName, WorkSheetName = "HD BUSES and LMD Contribution", StartColumnName = "C", StartRowNumber = 5, WorkSheetNumber = 1, AutoFit = false });
                }

                if (dsFinal.Tables[1].Rows.Count > 0)
                {
                    lstWorkbookMapping.Add(new WorkbookMappingModel { DataTableName = dsFinal.Tables[1].TableName, WorkSheetName = "HD BUSES and LMD Contribution", StartColumnName = "O", StartRowNumber = 6, WorkSheetNumber = 1, AutoFit = false });
                }

                #region Create Excel Export and return newly filename either error at failure

                string exportFileName = "HdBusLmdContribution_" + fDate.ToString("ddMMyyyy") + "_" + tDate.ToString("ddMMyyyy") + "_" + System.DateTime.Now.ToString("ddMMMyyyyHHmmss") + ".xlsx";

                string exportFileNameOnServer = _exportLocation + exportFileName;

                string templatePath = Server.MapPath(ConfigurationManager.AppSettings["HdBusLmdContributionTemplate"].ToString());
                string newFilePath = Server.MapPath(_excelExportPathOnServer + exportFileName);

                // Both tables, including either one left empty, are passed to the writer in
                // DataSet order.
                bool result = ExportToExcel.CreateExcelFile.CreateExcelDocument(dsFinal, newFilePath);

                if (result == true)
                {
                    return exportFileNameOnServer;
                }
                #endregion
                return "error";
            }
            catch (Exception ex)
            {
                // Any failure, from a session read to the file write, is logged under this tag and
                // reported as "error".
                objLog.ErrorLogFile("Report_ExportHdBusLmdContribution", ex.Message, path, errorlogtf);
                return "error";
            }
        }

        /// <summary>
        /// Page shell for dealer-wise call details, filling ViewBag the same way as the other page
        /// actions.
        /// </summary>
        public ActionResult DealerWiseCallDetails()
        {
            _LoginUserId = Session["UserId"].ToString();
            _timeOffSetMinutes = Session["UtcMinute"].ToString();
            ViewBag.SecurityToken = ConfigurationManager.AppSettings["RESTfulSecurityToken"].ToString();
            ViewBag.UtcMinutes = _timeOffSetMinutes;
            ViewBag.Userid = _LoginUserId;
            return View();
        }

        /// <summary>
        /// Combines two repository results into one model for the partial view, both queried with
        /// the identical filter.
        /// </summary>
        [HttpPost]
        public ActionResult ShowDealerWiseCallDetails(int fromDate, int toDate, string state, string city, string dealerId)
        {
            try
            {
                #region Validate User
                _LoginUserId = Session["UserId"].ToString();
                _LoginUserName = Session["UserName"].ToString();
                _UtcMinutes = Convert.ToInt16(Session["UtcMinute"].ToString());

                #endregion

                //filter
                DateTime fDate = new DateTime(fromDate, 1, 1);
                DateTime tDate = new DateTime(fromDate, 12, 31);

                ReportRepository objReport = new ReportRepository();
                DealerWiseCallDetailModel model = new DealerWiseCallDetailModel();
                // Call details and the reasons for calls closed beyond 24 hours are fetched
                // separately and stored side by side on DealerWiseCallDetailModel.
                model.DealerWiseCallDetail = objReport.GetDealerWiseCallDetails(_securityToken, _UtcMinutes, _LoginUserId, fDate, tDate, state, city, dealerId);
                model.DealerWiseReasonCallClosedBeyond24Hrs = objReport.GetReasonCallClosedBeyond24Hrs(_securityToken, _UtcMinutes, _LoginUserId, fDate, tDate, state, city, dealerId);
                return PartialView(model);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Report_ShowDealerWiseCallDetails", ex.Message, path, errorlogtf);
                // Logs then rethrows, so a failure in either repository call fails the request.
                throw ex;
            }
        }

        /// <summary>
        /// Exports both parts of the dealer-wise model as two tables in one workbook.
        /// </summary>
        [HttpPost]
        public string ExportDealerWiseCallDetails(int fromDate, int toDate, string state, string city, string dealerId)
        {
            try
            {
                #region Validate User
                _LoginUserId = Session["UserId"].ToString();
                _LoginUserName = Session["UserName"].ToString();
                _UtcMinutes = Convert.ToInt16(Session["UtcMinute"].ToString());

                #endregion

                //filter
                DateTime fDate = new DateTime(fromDate, 1, 1);
                DateTime tDate = new DateTime(fromDate, 12, 31);

                #region Get table data

                ReportRepository objReport = new ReportRepository();
                DealerWiseCallDetailModel model = new DealerWiseCallDetailModel();
                model.DealerWiseCallDetail = objReport.GetDealerWiseCallDetails(_securityToken, _UtcMinutes, _LoginUserId, fDate, tDate, state, city, dealerId);
                model.DealerWiseReasonCallClosedBeyond24Hrs = objReport.GetReasonCallClosedBeyond24Hrs(_securityToken, _UtcMinutes, _LoginUserId, fDate, tDate, state, city, dealerId);
                DataTable dealerWiseCallDetailList = new DataTable();
                DataTable callClosedBeyond24HrsList = new DataTable();

                // The inner list is checked for null but its container is dereferenced first. If
                // the repository returns no DealerWiseCallDetail, a NullReferenceException goes to
                // the catch.
                if (model.DealerWiseCallDetail.DealerWiseCallDetailList != null)
                {
                    dealerWiseCallDetailList = ListToDatatableHelper.ToDataTable(model.DealerWiseCallDetail.DealerWiseCallDetailList);
                    // Four removals at index 9 drop the original columns 9 through 12 of the call
                    // detail table, because each removal shifts the remaining columns left.
                    dealerWiseCallDetailList.Columns.RemoveAt(9);
                    dealerWiseCallDetailList.Columns.RemoveAt(9);
                    dealerWiseCallDetailList.Columns.RemoveAt(9);
                    dealerWiseCallDetailList.Columns.RemoveAt(9);
                }
                // The reason list is converted as-is, with no columns removed.
                if (model.DealerWiseReasonCallClosedBeyond24Hrs.ReasonCallClosedBeyond24HrsList != null)
                {
                    callClosedBeyond24HrsList = ListToDatatableHelper.ToDataTable(model.DealerWiseReasonCallClosedBeyond24Hrs.ReasonCallClosedBeyond24HrsList);
                }

                #endregion

                #region Merge DataTables
                DataSet dsFinal = new DataSet();
                // Call details become Tables[0] and the reason list Tables[1]; the local tables
                // tested below are these same two objects.
                dsFinal.Tables.Add(dealerWiseCallDetailList);
                dsFinal.Tables.Add(callClosedBeyond24HrsList);

                #endregion

                ExcelUtility objExcel = new ExcelUtility();

                List<WorkbookMappingModel> lstWorkbookMapping = new List<WorkbookMappingModel>();

                if (dealerWiseCallDetailList.Rows.Count > 0)
                {
                    lstWorkbookMapping.Add(new WorkbookMappingModel { DataTableName = dsFinal.Tables[0].TableName, WorkSheetName = "Dealer Wise Call Details", StartColumnName = "C", StartRowNumber = 7, WorkSheetNumber = 1, AutoFit = false });
                }

                if (callClosedBeyond24HrsList.Rows.Count > 0)
                {
                    lstWorkbookMapping.Add(new WorkbookMappingModel { DataTableName = dsFinal.Tables[1].TableName, WorkSheetName = "Dealer Wise Call Details", StartColumnName = "Q", StartRowNumber = 7, WorkSheetNumber = 1, AutoFit = false });
                }

                #region Create Excel Export and return newly filename either error at failure

                string exportFileName = "DealerWiseCallDetails_" + fDate.ToString("ddMMyyyy") + "_" + tDate.ToString("ddMMyyyy") + "_" + System.DateTime.Now.ToString("ddMMMyyyyHHmmss") + ".xlsx";

                string exportFileNameOnServer = _exportLocation + exportFileName;

                string templatePath = Server.MapPath(ConfigurationManager.AppSettings["DealerWiseCallDetailsTemplate"].ToString());
                string newFilePath = Server.MapPath(_excelExportPathOnServer + exportFileName);

                // The workbook receives both tables even when either is empty, as in the other
                // exports.
                bool result = ExportToExcel.CreateExcelFile.CreateExcelDocument(dsFinal, newFilePath);

                if (result == true)
                {
                    return exportFileNameOnServer;
                }
                #endregion
                return "error";
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Report_ExportDealerWiseCallDetails", ex.Message, path, errorlogtf);
                // Unlike the other exports, this action returns the exception's message, so the
                // caller gets varying text rather than a fixed "error" on failure.
                return ex.Message;
            }
        }

        /// <summary>
        /// Page shell for the timeslot closure report.
        /// </summary>
        public ActionResult TimeslotClosure()
        {
            _LoginUserId = Session["UserId"].ToString();
            _timeOffSetMinutes = Session["UtcMinute"].ToString();
            ViewBag.SecurityToken = ConfigurationManager.AppSettings["RESTfulSecurityToken"].ToString();
            ViewBag.UtcMinutes = _timeOffSetMinutes;
            ViewBag.Userid = _LoginUserId;
            return View();
        }

        /// <summary>
        /// Renders timeslot closure data for one calendar year taken from fromDate.
        /// </summary>
        [HttpPost]
        public ActionResult ShowTimeslotClosure(int fromDate, int toDate, string state, string city, string dealerId)
        {
            try
            {
                #region Validate User
                _LoginUserId = Session["UserId"].ToString();
                _LoginUserName = Session["UserName"].ToString();
                _UtcMinutes = Convert.ToInt16(Session["UtcMinute"].ToString());

                #endregion

                //filter
                DateTime fDate = new DateTime(fromDate, 1, 1);
                // For fromDate 2022 the range is 1 Jan 2022 to 31 Dec 2022.
                DateTime tDate = new DateTime(fromDate, 12, 31);

                ReportRepository objReport = new ReportRepository();
                TimeslotClosure model = new TimeslotClosure();
                model = objReport.GetTimeslotClosure(_securityToken, _UtcMinutes, _LoginUserId, fDate, tDate, state, city, dealerId);
                return PartialView(model);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Report_ShowTimeslotClosure", ex.Message, path, errorlogtf);
                // Logs then rethrows, failing the request.
                throw ex;
            }
        }

        /// <summary>
        /// Exports the single timeslot closure list as one table.
        /// </summary>
        [HttpPost]
        public string ExportTimeslotClosure(int fromDate, int toDate, string state, string city, string dealerId)
        {
            try
            {
                #region Validate User
                _LoginUserId = Session["UserId"].ToString();
                _LoginUserName = Session["UserName"].ToString();
                _UtcMinutes = Convert.ToInt16(Session["UtcMinute"].ToString());
                #endregion

                //filter
                DateTime fDate = new DateTime(fromDate, 1, 1);
                DateTime tDate = new DateTime(fromDate, 12, 31);

                #region Get table data

                ReportRepository objReport = new ReportRepository();
                TimeslotClosure model = new TimeslotClosure();

                model = objReport.GetTimeslotClosure(_securityToken, _UtcMinutes, _LoginUserId, fDate, tDate, state, city, dealerId);

                DataTable timeSlotCLosureList = new DataTable();

                // When the repository returns no detail list, the empty placeholder remains and
                // the DataSet still has one table.
                if (model.TimeSlotClouserDetailList != null)
                {
                    timeSlotCLosureList = ListToDatatableHelper.ToDataTable(model.TimeSlotClouserDetailList);
                }

                #endregion

                #region Merge DataTables
                DataSet dsFinal = new DataSet();
                dsFinal.Tables.Add(timeSlotCLosureList);

                #endregion

                ExcelUtility objExcel = new ExcelUtility();

                List<WorkbookMappingModel> lstWorkbookMapping = new List<WorkbookMappingModel>();

                if (dsFinal.Tables[0].Rows.Count > 0)
                {
                    lstWorkbookMapping.Add(new WorkbookMappingModel { DataTableName = dsFinal.Tables[0].TableName, WorkSheetName = "Timeslot Closure", StartColumnName = "B", StartRowNumber = 6, WorkSheetNumber = 1, AutoFit = false });
                }

                #region Create Excel Export and return newly filename either error at failure

                // File name pattern matches the other exports, e.g.
                // "TimeslotClosure_01012022_31122022_" followed by the current time stamp and
                // ".xlsx".
                string exportFileName = "TimeslotClosure_" + fDate.ToString("ddMMyyyy") + "_" + tDate.ToString("ddMMyyyy") + "_" + System.DateTime.Now.ToString("ddMMMyyyyHHmmss") + ".xlsx";

                string exportFileNameOnServer = _exportLocation + exportFileName;

                string templatePath = Server.MapPath(ConfigurationManager.AppSettings["TimeslotClosureTemplate"].ToString());
                string newFilePath = Server.MapPath(_excelExportPathOnServer + exportFileName);

                // Success returns the _exportLocation path; a false result falls through to
                // "error".
                bool result = ExportToExcel.CreateExcelFile.CreateExcelDocument(dsFinal, newFilePath);

                if (result == true)
                {
                    return exportFileNameOnServer;
                }
                #endregion
                return "error";
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Report_ExportTimeslotClosure", ex.Message, path, errorlogtf);
                // Exceptions are logged under this action's tag and reported as "error".
                return "error";
            }
        }

        /// <summary>
        /// Page shell for the toll-free and opportunity loss report; it only reads the session and
        /// fills ViewBag, with no try block, so a missing session key fails the request.
        /// </summary>
        public ActionResult TollFreeAndOpportunityLoss()
        {
            _LoginUserId = Session["UserId"].ToString();
            _timeOffSetMinutes = Session["UtcMinute"].ToString();
            ViewBag.SecurityToken = ConfigurationManager.AppSettings["RESTfulSecurityToken"].ToString();
            ViewBag.UtcMinutes = _timeOffSetMinutes;
            ViewBag.Userid = _LoginUserId;
            return View();
        }
    }
}
