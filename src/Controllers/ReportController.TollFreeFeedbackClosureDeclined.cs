/*
 * Serves four yearly call reports: toll-free calls with opportunity loss, call feedback ratings,
 * reasons for closure after more than 24 hours, and declined calls. Each show and export action
 * copies the user id, name and UTC offset from the session into shared controller fields and turns
 * fromDate into a one-year range. Page actions only pass the security token, offset and user id to
 * the view. Show actions hand the range, filters and session values to a new ReportRepository and
 * render a partial view. Export actions turn the same data into DataTables, write an .xlsx file
 * and return its location or "error".
 */
using ExcelHelper;
using LoggingHelper;
using Newtonsoft.Json;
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

        #region Call Feedback Report

        /// <summary>
        /// Renders the toll-free call and opportunity loss section for one year. Both parts are
        /// fetched with the same token, offset, user, range and state, city and dealer filters, so
        /// they describe the same slice of data.
        /// </summary>
        [HttpPost]
        public ActionResult ShowTollFreeAndOpportunityLoss(int fromDate, int toDate,string state,string city,string dealerId)
        {
            Models.Report.TollFreeCallAndOpportunityLoss tollFreeCallAndOpportunityLoss = new Models.Report.TollFreeCallAndOpportunityLoss();
            try
            {
                // A missing UserId, UserName or UtcMinute session entry makes ToString throw a
                // NullReferenceException here. The catch logs it and rethrows, so the request
                // fails instead of rendering an empty partial.
                _LoginUserId = Session["UserId"].ToString();
                _LoginUserName = Session["UserName"].ToString();
                // The offset is stored as text and parsed to a short, so "330" gives 330. Text
                // that is not a whole number from -32768 to 32767 throws and reaches the catch.
                _UtcMinutes = Convert.ToInt16(Session["UtcMinute"].ToString());
                // The range covers one calendar year taken from fromDate: 2023 gives 1 Jan 2023
                // 00:00 to 31 Dec 2023 00:00. A year outside 1 to 9999 throws
                // ArgumentOutOfRangeException.
                DateTime _fromDate = new DateTime(fromDate, 1, 1);
                DateTime _toDate = new DateTime(fromDate, 12, 31);
                Models.Report.ReportRepository rr = new Models.Report.ReportRepository();

                // Both results go onto one model so that a single partial view can render the
                // opportunity loss and the toll-free call parts together.
                tollFreeCallAndOpportunityLoss.OpportunityLoss = rr.GetOpportunityLoss(_securityToken, _UtcMinutes, _LoginUserId, _fromDate, _toDate, state, city,dealerId);
                tollFreeCallAndOpportunityLoss.TollFreeCall = rr.GetTollFreeNo(_securityToken, _UtcMinutes, _LoginUserId, _fromDate, _toDate, state, city,dealerId);

                return PartialView(tollFreeCallAndOpportunityLoss);
            }
            catch (Exception ex)
            {
                // The error log entry carries this action's name and only the exception message.
                // The exception is then rethrown, so the client sees a failed request rather than
                // a partial.
                objLog.ErrorLogFile("Report_ShowTollFreeAndOpportunityLoss", ex.Message, path, errorlogtf); throw ex;
            }
        }

        /// <summary>
        /// Builds the same data as the show action into an .xlsx file and returns the location of
        /// that file. Any failure returns the literal "error" instead, so the caller must test the
        /// returned string rather than rely on an HTTP error.
        /// </summary>
        [HttpPost]
        public string ExportTollFreeAndOpportunityLoss(int fromDate, int toDate, string state, string city, string dealerId)
        {
            try
            {
                _LoginUserId = Session["UserId"].ToString();
                _LoginUserName = Session["UserName"].ToString();
                _UtcMinutes = Convert.ToInt16(Session["UtcMinute"].ToString());
                // Same one-year range as the show action: the year in fromDate, from 1 January to
                // 31 December.
                DateTime _fromDate = new DateTime(fromDate, 1, 1);
                DateTime _toDate = new DateTime(fromDate, 12, 31);
                Models.Report.ReportRepository rr = new Models.Report.ReportRepository();
                Models.Report.TollFreeCallAndOpportunityLoss tollFreeCallAndOpportunityLoss = new Models.Report.TollFreeCallAndOpportunityLoss();
                tollFreeCallAndOpportunityLoss.OpportunityLoss = rr.GetOpportunityLoss(_securityToken, _UtcMinutes, _LoginUserId, _fromDate, _toDate, state, city,dealerId);
                tollFreeCallAndOpportunityLoss.TollFreeCall = rr.GetTollFreeNo(_securityToken, _UtcMinutes, _LoginUserId, _fromDate, _toDate, state, city,dealerId);
                var dteRepoOpportunityLoss = new System.Data.DataTable();
                var dteRepoTollFreeCallSource = new System.Data.DataTable();

                // A null list leaves the matching table as an empty DataTable with no columns and
                // no rows. The DataSet below therefore still holds two tables in a fixed order,
                // and indexes 0 and 1 keep their meaning.
                if (tollFreeCallAndOpportunityLoss.OpportunityLoss.EosOpportunityLoss != null)
                {
                    dteRepoOpportunityLoss = ListToDatatableHelper.ToDataTable(tollFreeCallAndOpportunityLoss.OpportunityLoss.EosOpportunityLoss);
                }
                if (tollFreeCallAndOpportunityLoss.TollFreeCall.EosTollFreeCallSource != null)
                {
                    dteRepoTollFreeCallSource = ListToDatatableHelper.ToDataTable(tollFreeCallAndOpportunityLoss.TollFreeCall.EosTollFreeCallSource);
                }

                DataSet ds = new DataSet();
                ds.Tables.Add(dteRepoOpportunityLoss);
                ds.Tables.Add(dteRepoTollFreeCallSource);

                ExcelUtility _objExcelUtility = new ExcelUtility();
                List<WorkbookMappingModel> _worksheetMappingdetails = new List<WorkbookMappingModel>();
                if (ds.Tables[0].Rows.Count > 0)
                {
                    _worksheetMappingdetails.Add(new WorkbookMappingModel { DataTableName = ds.Tables[0].TableName, WorkSheetName = "Toll Free No Oppotunity Loss", StartColumnName = "B", StartRowNumber = 27, WorkSheetNumber = 1, AutoFit = false });
                }
                if (ds.Tables[1].Rows.Count > 0)
                {
                    _worksheetMappingdetails.Add(new WorkbookMappingModel { DataTableName = ds.Tables[1].TableName, WorkSheetName = "Toll Free No Oppotunity Loss", StartColumnName = "I", StartRowNumber = 27, WorkSheetNumber = 1, AutoFit = false });
                }

                // The file name joins the report range (ddMMyyyy) with the export time. For
                // example: TollFreeOppLoss_01012023_31122023_05Mar2024151507.xlsx, on the 24-hour
                // clock.
                string _excelFileName = "TollFreeOppLoss_" + _fromDate.ToString("ddMMyyyy") + '_' + _toDate.ToString("ddMMyyyy") + '_' + DateTime.Now.ToString("ddMMMyyyyHHmmss") + ".xlsx";
                // The same file name is used for the location returned to the caller and for the
                // path the file is saved to, which is how the returned value leads back to the
                // file written below.
                var excelFile = _exportLocation + _excelFileName;
                var templatepath = Server.MapPath(ConfigurationManager.AppSettings["TollFreeOpportunityLossTemplate"].ToString());


                // Server.MapPath turns the configured virtual export folder plus the file name
                // into a physical path on the server.
                var _savePath = Server.MapPath(_excelExportPathOnServer + _excelFileName);
                // Every table in the DataSet is written, including the empty ones created for null
                // lists. A false result is reported to the caller as "error" rather than thrown.
                if (ExportToExcel.CreateExcelFile.CreateExcelDocument(ds, _savePath))
                {
                    return excelFile;
                }
                else
                {
                    return "error";
                }
            }
            catch (Exception ex)
            {
                // Any exception, from the session reads to the file write, is logged and turned
                // into the "error" result, so this action does not fail the request.
                objLog.ErrorLogFile("Report_ExportTollFreeAndOpportunityLoss", ex.Message, path, errorlogtf); return "error" ;
            }
        }

        #endregion

        #region CallFeedbackRating
        /// <summary>
        /// Renders the Call Feedback Rating page. The values placed in ViewBag are there for the
        /// view to read: the security token, the UTC offset and the user id.
        /// </summary>
        public ActionResult CallFeedbackRating()
        {
            _LoginUserId = Session["UserId"].ToString();
            // Unlike the show and export actions, the offset is kept as the raw session text and
            // not parsed. A missing UserId or UtcMinute entry throws here, and with no catch in
            // this action the request fails.
            _timeOffSetMinutes = Session["UtcMinute"].ToString();
            // The token is read from app settings on each request. A missing RESTfulSecurityToken
            // key gives null, and ToString then throws.
            ViewBag.SecurityToken = ConfigurationManager.AppSettings["RESTfulSecurityToken"].ToString();
            ViewBag.UtcMinutes = _timeOffSetMinutes;
            ViewBag.Userid = _LoginUserId;
            return View();
        }


        /// <summary>
        /// Returns the feedback and rating data for the chosen year as one model from a single
        /// repository call. Errors are logged and rethrown as in the toll-free show action.
        /// </summary>
        [HttpPost]
        public ActionResult ShowCallFeedbackRating(int fromDate, int toDate, string state, string city, string dealerId)
        {
            Models.Report.CallFeedbackRating callFeedbackRating = new Models.Report.CallFeedbackRating();
            try
            {
                _LoginUserId = Session["UserId"].ToString();
                _LoginUserName = Session["UserName"].ToString();
                _UtcMinutes = Convert.ToInt16(Session["UtcMinute"].ToString());
                DateTime _fromDate = new DateTime(fromDate, 1, 1);
                DateTime _toDate = new DateTime(fromDate, 12, 31);
                Models.Report.ReportRepository rr = new Models.Report.ReportRepository();
                callFeedbackRating = rr.GetCallFeedbackRating(_securityToken, _UtcMinutes, _LoginUserId, _fromDate, _toDate, state, city, dealerId);
                return PartialView(callFeedbackRating);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Report_ShowCallFeedbackRating", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        /// <summary>
        /// Exports four tables to one workbook: current and previous year feedback, then current
        /// and previous year ratings after transposition. Their order in the DataSet is fixed,
        /// since the code below reads them by index 0 to 3.
        /// </summary>
        [HttpPost]
        public string ExportCallFeedbackRating(int fromDate, int toDate,string state,string city,string dealerId)
        {
            try
            {
                _LoginUserId = Session["UserId"].ToString();
                _LoginUserName = Session["UserName"].ToString();
                _UtcMinutes = Convert.ToInt16(Session["UtcMinute"].ToString());
                DateTime _fromDate = new DateTime(fromDate, 1, 1);
                DateTime _toDate = new DateTime(fromDate, 12, 31);
                Models.Report.ReportRepository rr = new Models.Report.ReportRepository();
                Models.Report.CallFeedbackRating callFeedbackRating = new Models.Report.CallFeedbackRating();
                callFeedbackRating = rr.GetCallFeedbackRating(_securityToken, _UtcMinutes, _LoginUserId, _fromDate, _toDate, state, city, dealerId);
                var dteRepoFeedbackCurrent = new System.Data.DataTable();
                var dteRepoFeedbackPrevious = new System.Data.DataTable();
                var dteRepoRatingCurrent = new System.Data.DataTable();
                var dteRepoRatingPrevious = new System.Data.DataTable();
                var RatingCurrent = new System.Data.DataTable();
                var RatingPrevious = new System.Data.DataTable();
                // Each of the four lists is converted only when present. A null list leaves an
                // empty table with no columns.
                if (callFeedbackRating.CurrentYearEosFeedback != null)
                {
                    dteRepoFeedbackCurrent = ListToDatatableHelper.ToDataTable(callFeedbackRating.CurrentYearEosFeedback);
                }
                if (callFeedbackRating.PreviousYearEosFeedback != null)
                {
                    dteRepoFeedbackPrevious = ListToDatatableHelper.ToDataTable(callFeedbackRating.PreviousYearEosFeedback);
                }
                if (callFeedbackRating.CurrentYearEosFeedbackRating != null)
                {
                    dteRepoRatingCurrent = ListToDatatableHelper.ToDataTable(callFeedbackRating.CurrentYearEosFeedbackRating);
                }
                if (callFeedbackRating.PreviousYearEosFeedbackRating != null)
                {
                    dteRepoRatingPrevious = ListToDatatableHelper.ToDataTable(callFeedbackRating.PreviousYearEosFeedbackRating);
                }

                // Only rating tables that have rows are passed to GenerateTransposedTable.
                // Otherwise RatingCurrent or RatingPrevious stays an empty table with no columns.
                if (dteRepoRatingCurrent.Rows.Count > 0)
                {
                    RatingCurrent = GenerateTransposedTable(dteRepoRatingCurrent);
                }
                if (dteRepoRatingPrevious.Rows.Count > 0)
                {
                    RatingPrevious = GenerateTransposedTable(dteRepoRatingPrevious);
                }

                // After transposition the first column is dropped. The column count check keeps
                // RemoveAt(0) from throwing when the table was left empty.
                if (RatingCurrent.Columns.Count > 0)
                {
                    RatingCurrent.Columns.RemoveAt(0);
                }
                // AcceptChanges commits the table's rows as unchanged. It also runs on an empty
                // table, where there is nothing to commit.
                RatingCurrent.AcceptChanges();

                if (RatingPrevious.Columns.Count > 0)
                {
                    RatingPrevious.Columns.RemoveAt(0);
                }
                RatingPrevious.AcceptChanges();

                DataSet ds = new DataSet();
                ds.Tables.Add(dteRepoFeedbackCurrent);
                ds.Tables.Add(dteRepoFeedbackPrevious);
                ds.Tables.Add(RatingCurrent);
                ds.Tables.Add(RatingPrevious);

                ExcelUtility _objExcelUtility = new ExcelUtility();
                List<WorkbookMappingModel> _worksheetMappingdetails = new List<WorkbookMappingModel>();
                if (ds.Tables[0].Rows.Count > 0)
                {
                    _worksheetMappingdetails.Add(new WorkbookMappingModel { DataTableName = ds.Tables[0].TableName, WorkSheetName = "Call Feedback Rating", StartColumnName = "B", StartRowNumber = 7, WorkSheetNumber = 1, AutoFit = false });
                }
                if (ds.Tables[1].Rows.Count > 0)
                {
                    _worksheetMappingdetails.Add(new WorkbookMappingModel { DataTableName = ds.Tables[1].TableName, WorkSheetName = "Call Feedback Rating", StartColumnName = "L", StartRowNumber = 6, WorkSheetNumber = 1, AutoFit = false });
                }
                if (ds.Tables[2].Rows.Count > 0)
                {
                    _worksheetMappingdetails.Add(new WorkbookMappingModel { DataTableName = ds.Tables[2].TableName, WorkSheetName = "Call Feedback Rating", StartColumnName = "D", StartRowNumber = 44, WorkSheetNumber = 1, AutoFit = false });
                }
                if (ds.Tables[3].Rows.Count > 0)
                {
                    _worksheetMappingdetails.Add(new WorkbookMappingModel { DataTableName = ds.Tables[3].TableName, WorkSheetName = "Call Feedback Rating", StartColumnName = "S", StartRowNumber = 44, WorkSheetNumber = 1, AutoFit = false });
                }

                // Same naming pattern as the toll-free export, with the CallFeedbackRating_
                // prefix. The MMM part is the month abbreviation of the server's current culture,
                // and the time comes from the server's local clock.
                string _excelFileName = "CallFeedbackRating_" + _fromDate.ToString("ddMMyyyy") + '_' + _toDate.ToString("ddMMyyyy") + '_' + DateTime.Now.ToString("ddMMMyyyyHHmmss") + ".xlsx";
                var excelFile = _exportLocation + _excelFileName;
                var templatepath = Server.MapPath(ConfigurationManager.AppSettings["CallFeedbackRatingTemplate"].ToString());


                var _savePath = Server.MapPath(_excelExportPathOnServer + _excelFileName);
                if (ExportToExcel.CreateExcelFile.CreateExcelDocument(ds, _savePath))
                {
                    return excelFile;
                }
                else
                {
                    return "error";
                }
            }
            catch (Exception ex)
            {
                // As in the toll-free export, failures are logged and returned as "error" instead
                // of being thrown.
                objLog.ErrorLogFile("Report_ExportCallFeedbackRating", ex.Message, path, errorlogtf); return "error";
            }
        }
        #endregion

        #region Reason for Closure >24
        /// <summary>
        /// Renders the page for calls closed after more than 24 hours, passing the same three
        /// ViewBag values as the other report pages.
        /// </summary>
        public ActionResult ReasonForClosureMoreThan24()
        {
            _LoginUserId = Session["UserId"].ToString();
            _timeOffSetMinutes = Session["UtcMinute"].ToString();
            ViewBag.SecurityToken = ConfigurationManager.AppSettings["RESTfulSecurityToken"].ToString();
            ViewBag.UtcMinutes = _timeOffSetMinutes;
            ViewBag.Userid = _LoginUserId;
                return View();
        }

        /// <summary>
        /// Fills the model with the result of GetHdLmdCallClosure and two results of
        /// GetCallClosureMoreThan24. The second of these feeds ReasonCallClosedBeyond24HrsForChart,
        /// and only that property's reasons are shortened for display.
        /// </summary>
        [HttpPost]
        public ActionResult ShowReasonForClosureMoreThan24(int fromDate, int toDate,string state,string city,string dealerId)
        {
            Models.Report.ReasonForClosureMoreThan24HrsHdLmd reasonForClosureMoreThan24HrsHdLmd = new Models.Report.ReasonForClosureMoreThan24HrsHdLmd();
            try
            {
                _LoginUserId = Session["UserId"].ToString();
                _LoginUserName = Session["UserName"].ToString();
                _UtcMinutes = Convert.ToInt16(Session["UtcMinute"].ToString());
                DateTime _fromDate = new DateTime(fromDate, 1, 1);
                DateTime _toDate = new DateTime(fromDate, 12, 31);
                Models.Report.ReportRepository rr = new Models.Report.ReportRepository();

                reasonForClosureMoreThan24HrsHdLmd.HdLmdBusCallCLoserModel = rr.GetHdLmdCallClosure(_securityToken, _UtcMinutes, _LoginUserId, _fromDate, _toDate, state, city,dealerId);
                reasonForClosureMoreThan24HrsHdLmd.ReasonCallClosedBeyond24Hrs = rr.GetCallClosureMoreThan24(_securityToken, _UtcMinutes, _LoginUserId, _fromDate, _toDate, state, city,dealerId);
                // The same query runs again so the chart property gets its own result. The reasons
                // shortened below belong to this property; this method does not change
                // ReasonCallClosedBeyond24Hrs.
                reasonForClosureMoreThan24HrsHdLmd.ReasonCallClosedBeyond24HrsForChart = rr.GetCallClosureMoreThan24(_securityToken, _UtcMinutes, _LoginUserId, _fromDate, _toDate, state, city,dealerId);

                // Shortening runs only when the closure model, the reason model and the chart's
                // reason list are all present. Otherwise the partial is rendered with the data as
                // returned.
                if (reasonForClosureMoreThan24HrsHdLmd != null && reasonForClosureMoreThan24HrsHdLmd.HdLmdBusCallCLoserModel != null 
                    && reasonForClosureMoreThan24HrsHdLmd.ReasonCallClosedBeyond24Hrs != null && reasonForClosureMoreThan24HrsHdLmd.ReasonCallClosedBeyond24HrsForChart.ReasonWiseCallClosedBeyond24Hrs !=null)
                {
                    foreach (var reasonCallClosedBeyond24Hrs in reasonForClosureMoreThan24HrsHdLmd.ReasonCallClosedBeyond24HrsForChart.ReasonWiseCallClosedBeyond24Hrs)
                    {
                        // A reason longer than 20 characters keeps its first 20 and gains "..", so
                        // "Spare parts not available" (25) becomes "Spare parts not avai.." (22).
                        // A reason of exactly 20 is unchanged, and a null reason makes ToString
                        // throw into the catch.
                        if (reasonCallClosedBeyond24Hrs.Reason.ToString().Length > 20)
                        {
                            string strResultSet = reasonCallClosedBeyond24Hrs.Reason.ToString().Substring(0, 20);
                            reasonCallClosedBeyond24Hrs.Reason = strResultSet + "..";
                        }
                    }
                }
                return PartialView(reasonForClosureMoreThan24HrsHdLmd);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Report_ShowReasonForClosureMoreThan24", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

        /// <summary>
        /// Exports the closure summary and the reason-wise list to one workbook. Unlike the show
        /// action, it runs the reason query only once and keeps the full reason texts.
        /// </summary>
        [HttpPost]
        public string ExportReasonForClosureMoreThan24(int fromDate, int toDate, string state, string city, string dealerId)
        {
            try
            {
                _LoginUserId = Session["UserId"].ToString();
                _LoginUserName = Session["UserName"].ToString();
                _UtcMinutes = Convert.ToInt16(Session["UtcMinute"].ToString());
                DateTime _fromDate = new DateTime(fromDate, 1, 1);
                DateTime _toDate = new DateTime(fromDate, 12, 31);
                Models.Report.ReportRepository rr = new Models.Report.ReportRepository();
                Models.Report.ReasonForClosureMoreThan24HrsHdLmd reasonForClosureMoreThan24HrsHdLmd = new Models.Report.ReasonForClosureMoreThan24HrsHdLmd();
                reasonForClosureMoreThan24HrsHdLmd.HdLmdBusCallCLoserModel = rr.GetHdLmdCallClosure(_securityToken, _UtcMinutes, _LoginUserId, _fromDate, _toDate, state, city,dealerId);
                reasonForClosureMoreThan24HrsHdLmd.ReasonCallClosedBeyond24Hrs = rr.GetCallClosureMoreThan24(_securityToken, _UtcMinutes, _LoginUserId, _fromDate, _toDate, state, city,dealerId);

                var dteRepoHdLmdrList = new System.Data.DataTable();
                var dteRepoReasonWise = new System.Data.DataTable();

                // If HdLmdBusCallCLoserModel itself is null, reading HdLmdBusCallCLoser throws and
                // the catch returns "error". The same holds for ReasonCallClosedBeyond24Hrs below.
                if (reasonForClosureMoreThan24HrsHdLmd.HdLmdBusCallCLoserModel.HdLmdBusCallCLoser != null)
                {
                    dteRepoHdLmdrList = ListToDatatableHelper.ToDataTable(reasonForClosureMoreThan24HrsHdLmd.HdLmdBusCallCLoserModel.HdLmdBusCallCLoser);
                    // Removing index 4 twice drops the fifth and sixth columns, because the first
                    // removal shifts later columns left: A,B,C,D,E,F,G becomes A,B,C,D,F,G and
                    // then A,B,C,D,G. A table with fewer than six columns throws here, which ends
                    // in "error".
                    dteRepoHdLmdrList.Columns.RemoveAt(4);
                    dteRepoHdLmdrList.Columns.RemoveAt(4);
                }
                if (reasonForClosureMoreThan24HrsHdLmd.ReasonCallClosedBeyond24Hrs.ReasonWiseCallClosedBeyond24Hrs != null)
                {
                    dteRepoReasonWise = ListToDatatableHelper.ToDataTable(reasonForClosureMoreThan24HrsHdLmd.ReasonCallClosedBeyond24Hrs.ReasonWiseCallClosedBeyond24Hrs);
                }

                DataSet ds = new DataSet();
                ds.Tables.Add(dteRepoHdLmdrList);
                ds.Tables.Add(dteRepoReasonWise);

                ExcelUtility _objExcelUtility = new ExcelUtility();
                List<WorkbookMappingModel> _worksheetMappingdetails = new List<WorkbookMappingModel>();
                if (ds.Tables[0].Rows.Count > 0)
                {
                    _worksheetMappingdetails.Add(new WorkbookMappingModel { DataTableName = ds.Tables[0].TableName, WorkSheetName = "Reason for closure (>24)", StartColumnName = "B", StartRowNumber = 5, WorkSheetNumber = 1, AutoFit = false });
                }
                if (ds.Tables[1].Rows.Count > 0)
                {
                    _worksheetMappingdetails.Add(new WorkbookMappingModel { DataTableName = ds.Tables[1].TableName, WorkSheetName = "Reason for closure (>24)", StartColumnName = "B", StartRowNumber = 35, WorkSheetNumber = 1, AutoFit = false });
                }

                // Named like the other exports, with the ReasonForClosure_ prefix, the year's
                // range and the export time.
                string _excelFileName = "ReasonForClosure_" + _fromDate.ToString("ddMMyyyy") + '_' + _toDate.ToString("ddMMyyyy") + '_' + DateTime.Now.ToString("ddMMMyyyyHHmmss") + ".xlsx";
                var excelFile = _exportLocation + _excelFileName;
                var templatepath = Server.MapPath(ConfigurationManager.AppSettings["ReasonForClosureTemplate"].ToString());
                
                var _savePath = Server.MapPath(_excelExportPathOnServer + _excelFileName);
                if (ExportToExcel.CreateExcelFile.CreateExcelDocument(ds, _savePath))
                {
                    return excelFile;
                }
                else {
                    return "error";

                    }
            }
            catch (Exception ex)
            {
                // Any failure in this export is logged under its own action name and reported as
                // "error".
                objLog.ErrorLogFile("Report_ExportReasonForClosureMoreThan24", ex.Message, path, errorlogtf); return "error";
            }
        }

        #endregion 

        #region DeclinedCalls
        /// <summary>
        /// Renders the declined calls page with the same ViewBag values as the other report pages.
        /// Like them, it has no catch, so missing session or config entries fail the request.
        /// </summary>
        public ActionResult DeclinedCalls()
        {
            _LoginUserId = Session["UserId"].ToString();
            _timeOffSetMinutes = Session["UtcMinute"].ToString();
            ViewBag.SecurityToken = ConfigurationManager.AppSettings["RESTfulSecurityToken"].ToString();
            ViewBag.UtcMinutes = _timeOffSetMinutes;
            ViewBag.Userid = _LoginUserId;
            return View();
        }


        /// <summary>
        /// Returns the declined calls for the chosen year from one repository call. Errors are
        /// logged and rethrown as in the other show actions.
        /// </summary>
        [HttpPost]
        public ActionResult ShowDeclinedCalls(int fromDate, int toDate, string state, string city, string dealerId)
        {
            Models.Report.DeclinedCalls declinedCalls = new Models.Report.DeclinedCalls();
            try
            {
                _LoginUserId = Session["UserId"].ToString();
                _LoginUserName = Session["UserName"].ToString();
                _UtcMinutes = Convert.ToInt16(Session["UtcMinute"].ToString());
                DateTime _fromDate = new DateTime(fromDate, 1, 1);
                DateTime _toDate = new DateTime(fromDate, 12, 31);
                Models.Report.ReportRepository rr = new Models.Report.ReportRepository();
                declinedCalls = rr.GetDeclinedCalls(_securityToken, _UtcMinutes, _LoginUserId, _fromDate, _toDate, state, city, dealerId);
                return PartialView(declinedCalls);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Report_ShowDeclinedCalls", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        #endregion
    }
}
