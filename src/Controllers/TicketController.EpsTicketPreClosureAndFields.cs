/*
 * Creates an EPS non-harvester ticket through the ticket repository and reports the outcome as
 * JSON, and imports pre-closure rows from an uploaded Excel workbook into the repository. The file
 * also holds the logging fields and the configuration-backed settings that the other parts of this
 * partial controller use. Each action writes an entry log line, does its work, and writes a
 * timestamp line before it returns. On an exception it writes an error log line and rethrows. The
 * bulk upload saves the posted file to disk, reads it with ClosedXML, and always deletes the saved
 * copy afterwards.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using System.Configuration;
using NORROFEN.Models.Ticket;
using ClosedXML.Excel;
using System.Web;

namespace NORROFEN.Controllers
{
    public partial class TicketController : Controller
    {
        [HttpPost]
        public ActionResult TicketAdministration_CreateTicketEPSNonHarvester(TicketModel model)
        {
            objLog.AddLogFile("TicketAdministration_CreateTicketEPSNonHarvester", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                objNotificationsRepository = new NORROFEN.Models.Notifications.NotificationsRepository();
                TicketModel oData = new TicketModel();
                oData = objTicketAdministrationRepository.CreateTicketEPSNonHarvester(model);
                objLog.AddLogFile("TicketAdministration_CreateTicketEPSNonHarvester", model, DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                objLog.AddLogFile("TicketAdministration_CreateTicketEPSNonHarvester", oData, DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                // Status is compared as the string "1". Any other value counts as failure, and the
                // configured create_ticket_failed text is returned in the ticketId slot.
                if (oData.Status.ToString() == "1")
                {
                    // Seen KAM notifications are cleared only when CreatedBy is neither null nor
                    // empty. The result of that call is logged but does not change the response,
                    // so both branches return the same success JSON.
                    if (model.CreatedBy != "" && model.CreatedBy != null)
                    {
                        NORROFEN.Models.Notifications.KamNotificationOutputModel objKamNotificationOutputModel = objNotificationsRepository.RemoveSeenNotificationKam(model.CreatedBy);
                        objLog.AddLogFile("TicketAdministration_RemoveSeenNotificationsKam", objKamNotificationOutputModel, DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                        objLog.AddLogFile(System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                        return Json(new { isSuccess = true, ticketId = oData.TicketId });
                    }
                    else
                    {
                        objLog.AddLogFile(System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                        return Json(new { isSuccess = true, ticketId = oData.TicketId });
                    }

                }
                else
                {
                    objLog.AddLogFile(System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return Json(new { isSuccess = false, ticketId = Convert.ToString(ConfigurationManager.AppSettings["create_ticket_failed"]) });
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged. The exception is then rethrown to the
                // caller.
                objLog.ErrorLogFile("TicketAdministration_CreateTicketEPSNonHarvester", ex.Message, path, errorlogtf);
                objLog.AddLogFile(System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }



        [HttpPost]
        public string BulkUploadPreClosure()
        {
            // With no posted file, the action returns a plain status string rather than JSON.
            if (Request.Files.Count == 0)
            {
                return "No Selected File";
            }
            else
            {
                // The path is declared outside the try so the finally block can delete the saved
                // file, whichever way the method exits.
                string filename = null;
                try
                {

                    var postedFile = Request.Files[0];
                    // The extension is lower-cased before the whitelist check, so ".XLSX" is
                    // accepted. A name without an extension yields an empty string and is
                    // rejected.
                    var extension = Path.GetExtension(postedFile.FileName).ToLowerInvariant();
                    var workbookExtensions = new[] { ".xlsx", ".xlsm", ".xltx", ".xltm" };
                    if (!workbookExtensions.Contains(extension))
                    {
                        return "error occure";
                    }
                    // The file is stored under a fresh GUID name in ~/Uploads, with the "N" format
                    // giving 32 hex digits and no hyphens. This keeps the client's file name out
                    // of the path and gives simultaneous uploads different files.
                    filename = Path.Combine(Server.MapPath("~/Uploads/"), Guid.NewGuid().ToString("N") + extension);
                    postedFile.SaveAs(filename);

                    var PreClosureList = new List<PreClosureModel>();
                    using (var workbook = new XLWorkbook(filename))
                    {
                        var worksheet = workbook.Worksheet(1);
                        // The header row is the first row that has content, not necessarily row 1.
                        // Header texts are trimmed before matching.
                        var headerRow = worksheet.FirstRowUsed();
                        var headers = headerRow.Cells().Select(c => c.GetString().Trim()).ToList();
                        var requiredHeaders = new List<string>
                        {
                            "Chassis No",
                            "Reg No",
                            "VALRETRA KAM Manager",
                            "Contact No.",
                            "Fleet Manager Name",
                            "Fleet Manager Number"
                        };

                        // Headers match case-insensitively and extra columns are ignored. The
                        // error message lists every required header, not only the missing ones.
                        if (!requiredHeaders.All(rh => headers.Any(h => string.Equals(h, rh, StringComparison.OrdinalIgnoreCase))))
                        {
                            return "Missing required column(s): " + string.Join(", ", requiredHeaders);
                        }

                        // Each value is read from the column of its header, in whatever order the columns come.
                        var column = requiredHeaders.Select(rh => headers.FindIndex(h => string.Equals(h, rh, StringComparison.OrdinalIgnoreCase)) + 1).ToArray();
                        // Blank rows are skipped, and Skip(1) drops the header row of the used
                        // range. For example, headers in row 3 mean data is read from row 4
                        // onward.
                        foreach (var row in worksheet.RangeUsed().RowsUsed().Skip(1))
                        {
                            // The first four values are trimmed. The fleet manager name and number
                            // are kept exactly as read.
                            PreClosureList.Add(new PreClosureModel
                            {
                                Chassis_No = row.Cell(column[0]).GetString().Trim(),
                                Reg_No = row.Cell(column[1]).GetString().Trim(),
                                VALRETRA_KAM_Manager = row.Cell(column[2]).GetString().Trim(),
                                VALRETRA_KAM_Manager_Contact_No = row.Cell(column[3]).GetString().Trim(),
                                Fleet_Manager_Name = row.Cell(column[4]).GetString(),
                                Fleet_Manager_Number = row.Cell(column[5]).GetString(),

                            });
                        }
                    }
                    TicketAdministrationRepository repository = new TicketAdministrationRepository();
                    // The asynchronous repository call is waited on synchronously. Any exception
                    // it raises reaches the catch below and yields "error occure".
                    repository.BulkUploadPreclosure(PreClosureList).GetAwaiter().GetResult();
                    return "successfull uploaded";

                }
                catch (System.Exception)
                {
                    // Every failure while reading, mapping or saving gives the same text, and the
                    // finally block still runs.
                    return "error occure";
                }
                finally
                {
                    // The saved workbook is only read here, so it is removed once read.
                    if (filename != null)
                    {
                        // Deletion also runs after the early returns inside the try, such as the
                        // missing-header message.
                        System.IO.File.Delete(filename);
                    }
                }
            }
        }




        LoggingHelper.LoggingUtility objLog = new LoggingHelper.LoggingUtility();
        /// <summary>
        /// The log path is resolved through HttpContext.Current when the controller is constructed,
        /// so a controller instance can only be built during a request.
        /// </summary>
        string path = System.Web.HttpContext.Current.Server.MapPath(ConfigurationManager.AppSettings["PathLog"]);
        string logtf = ConfigurationManager.AppSettings["Log"];
        string errorlogtf = ConfigurationManager.AppSettings["ErrorLog"];
        
        public TicketController()
        {
            
        }
        /// <summary>
        /// These static settings are read once, when the type is first used. A missing key makes
        /// ToString throw, which fails type initialization for the whole controller.
        /// </summary>
        static string _appName = ConfigurationManager.AppSettings["ApplicationName"].ToString();
        static string _securityToken = ConfigurationManager.AppSettings["RESTfulSecurityToken"].ToString();
        string _timeOffSetMinutes = null;
        string _LoginUserId = null;
        string _LoginUserName = null;
        static string _TimeZoneId = ConfigurationManager.AppSettings["TimeZoneId"].ToString();
        static string _RestClientUrl = ConfigurationManager.AppSettings["RestfulApiUrl"].ToString();
        static string _exportLocation = ConfigurationManager.AppSettings["excelExportPath"].ToString();
        static string _excelExportPathOnServer = ConfigurationManager.AppSettings["excelExportPathOnServer"].ToString();
        /// <summary>
        /// Convert.ToInt16 turns a missing setting into 0. A value above 32767 throws an overflow
        /// exception during type initialization.
        /// </summary>
        static int _pageSize = Convert.ToInt16(ConfigurationManager.AppSettings["reportPageSize"]);
    }
}
