/*
 * Serves the ticket report pages and holds two DataTable helpers. Ticket_Open and Ticket_Close
 * copy the login user's id, name, UTC offset and role from session into instance fields and
 * ViewBag, then render their views. Ticket_Open_Grid resolves a date range, asks ReportRepository
 * for the first page of tickets and for their total count, flattens the result and renders it as a
 * partial view with the filter values the pager needs. Each action writes a log entry when it
 * starts and another when it ends, and on failure it logs the message before rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Configuration;
using System.Data;
using Npgsql;
using System.Data.SqlClient;
using System.Web;
using System.Web.Mvc;
using ExcelHelper;
using LoggingHelper;
using NORROFEN.Models.Ticket;
using NORROFEN.Models.UserInventory;
using System.Text;
using NORROFEN.Models.Report;
using System.Security.Cryptography;


namespace NORROFEN.Controllers
{
    [MvcApplication.SessionExpire]
    public partial class ReportController : Controller
    {
        TicketAdministrationRepository objTicketAdministrationRepository;
        UserInventoryRepository objUserInventoryRepository;
        /// <summary>
        /// Assigned a new instance on every Ticket_Open_Grid call, so no repository state carries
        /// over between requests.
        /// </summary>
        ReportRepository objReportRepository;

        int _UtcMinutes;

        /// <summary>
        /// Swaps rows and columns. Each input row's first cell becomes an output column name, and
        /// each input column becomes an output row. For columns Name, Jan and rows A, B the output
        /// has columns Name, A, B. Its first row is Name, then the first-column values of A and B;
        /// its second row is Jan, then A's Jan value and B's Jan value. Every output column is
        /// string-typed. Two input rows with the same first cell make Columns.Add throw.
        /// </summary>
        private DataTable GenerateTransposedTable(DataTable inputTable)
        {
            DataTable outputTable = new DataTable();

            // Add columns by looping rows

            // Header row's first column is same as in inputTable
            outputTable.Columns.Add(inputTable.Columns[0].ColumnName.ToString());

            // Header row's second column onwards, 'inputTable's first column taken
            foreach (DataRow inRow in inputTable.Rows)
            {
                string newColName = inRow[0].ToString();
                outputTable.Columns.Add(newColName);
            }

            // Add rows by looping columns        
            for (int rCount = 0; rCount <= inputTable.Columns.Count - 1; rCount++)
            {
                DataRow newRow = outputTable.NewRow();

                newRow[0] = inputTable.Columns[rCount].ColumnName.ToString();
                for (int cCount = 0; cCount <= inputTable.Rows.Count - 1; cCount++)
                {
                    string colValue = inputTable.Rows[cCount][rCount].ToString();
                    // The offset of one skips the first output column, which holds the input
                    // column name set above.
                    newRow[cCount + 1] = colValue;
                }
               outputTable.Rows.Add(newRow);
            }

            return outputTable;
        }

        /// <summary>
        /// Writes the column names as a header line, then one line per row with each field's
        /// ToString text joined by commas, replacing any existing file. Returns true once the write
        /// finishes and false if anything throws, so callers must check the result because no
        /// exception reaches them.
        /// </summary>
        private bool DataTableToCSV(DataTable dt, string fileName)
        {
            try
            {
                var output = new StringBuilder();
                var columnNames = dt.Columns.Cast<DataColumn>().Select(column => column.ColumnName);
                output.AppendLine(string.Join(",", columnNames));
                foreach (DataRow row in dt.Rows)
                {
                    // DBNull values come out as empty fields, because their ToString is empty.
                    var fields = row.ItemArray.Select(field => field.ToString());
                    output.AppendLine(string.Join(",", fields));
                }

                System.IO.File.WriteAllText(fileName, output.ToString());
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public ActionResult Ticket_Open()
        {

            // The opening log entry carries the action name; the closing entries carry only the
            // timestamp.
            objLog.AddLogFile("Reports_Ticket_Open", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);

            try
            {
                // A missing session key makes ToString throw here, which the catch logs and
                // rethrows.
                _LoginUserId = Session["UserId"].ToString();
                _LoginUserName = Session["UserName"].ToString();
                _timeOffSetMinutes = Session["UtcMinute"].ToString();
                _LoginUserRole = Session["UserRole"].ToString();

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
                objLog.ErrorLogFile("Reports_Ticket_Open", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        

        /// <summary>
        /// Returns only the first page, using offset 0 and _pageSize. The total count lets the
        /// pager request later pages.
        /// </summary>
        public ActionResult Ticket_Open_Grid(string userId, string startDate, string endDate, string ticketStatus)
        {
            objLog.AddLogFile("Reports_Ticket_Open_Grid", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);

            try
            {
                objReportRepository = new ReportRepository();

                // With either date empty or missing the filter spans from this fixed early date to
                // now, so an empty range means no date limit.
                string fromDate = "01 jan 1900";
                string toDate = DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]);

                
                    // Both dates must be present. If only one is given, the full default range is
                    // used and that date is ignored.
                    if (!string.IsNullOrEmpty(startDate) && !string.IsNullOrEmpty(endDate))
                    {
                        // The time-of-day part comes from the current time formatted with the
                        // configured start and end formats, appended after the caller's date text.
                        fromDate = startDate + " " + DateTime.Now.ToString(ConfigurationManager.AppSettings["startTimeFormat"]);
                        toDate = endDate + " " + DateTime.Now.ToString(ConfigurationManager.AppSettings["endTimeFormat"]);
                    }
                

                List<ReportOpenTicketModel> openTicketReports = objReportRepository.GetOpenTicketsList(userId, fromDate, toDate, _pageSize, 0, ticketStatus, null, null);

                List<TicketList> objList = new List<TicketList>();

                // Each report model carries its own ticket list, so the lists are concatenated
                // into one flat list for the grid.
                foreach(ReportOpenTicketModel obj in openTicketReports)
                {
                    objList.AddRange(obj.TicketList);
                }

                ViewBag.pageSize = _pageSize;
                // The count of the same tickets, which the pager posts back as its total.
                ViewBag.total = objReportRepository.GetOpenTicketsList(userId, fromDate, toDate, _pageSize, 0, "count", null, ticketStatus).Sum(c => c.TicketCount);
                ViewBag.ticketStatus = ticketStatus;
                // Holds the resolved range, including the 1900 default when no dates were given,
                // rather than the raw inputs.
                ViewBag.startDate = fromDate;
                ViewBag.endDate = toDate;
                ViewBag.userId = userId;
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return PartialView(objList);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Reports_Ticket_Open_Grid", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }



        /// <summary>
        /// Follows the same steps as Ticket_Open, only under its own log name and view.
        /// </summary>
        public ActionResult Ticket_Close()
        {
            objLog.AddLogFile("Reports_Ticket_Close", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);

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

                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return View();
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Reports_Ticket_Close", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

    }


}
