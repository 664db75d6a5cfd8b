/*
 * Creates a ticket from a posted model through the ticket repository, logs the input and the
 * result, and answers with JSON. On success it also clears seen KAM notifications for the creator,
 * when one is given, and returns the new ticket id. On failure it returns a configured message. It
 * relies on class-level fields for the logger, log paths and repositories.
 */
using NORROFEN.Models;
using NORROFEN.Models.Ticket;
using NORROFEN.Models.Notifications;
using LoggingHelper;
using System;
using System.Configuration;
using System.Web;
using System.Web.Mvc;
using Newtonsoft.Json.Linq;
using MvcApplication;
using ExcelHelper;
using System.Web.Configuration;
using System.Security.Cryptography;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using RestSharp;
using ClosedXML.Excel;
using System.Data.SqlClient;
using System.Net.NetworkInformation;
using Npgsql;


namespace NORROFEN.Controllers
{
    public partial class TicketController : Controller
    {
        [HttpPost]
        public ActionResult TicketAdministration_CreateTicket(TicketModel model)
        {
            objLog.AddLogFile("TicketAdministration_CreateTicket", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                // Both repositories are created anew on each request and stored in class fields
                // before use.
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                objNotificationsRepository = new NotificationsRepository();
                TicketModel objoutput = new TicketModel();

                objoutput = objTicketAdministrationRepository.CreateTicket(model);

                 
                objLog.AddLogFile("TicketAdministration_CreateTicket", model, DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                objLog.AddLogFile("TicketAdministration_CreateTicket", objoutput, DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);


                // Success is decided by comparing Status as a string with "1". Any other value,
                // such as "0", takes the failure branch.
                if (objoutput.Status.ToString() == "1")
                {
                    // Notification cleanup runs only for a non-empty creator. Its result is logged
                    // but does not change the response, which is the same in both branches.
                    if (model.CreatedBy != "" && model.CreatedBy != null)
                    {
                        KamNotificationOutputModel objKamNotificationOutputModel = objNotificationsRepository.RemoveSeenNotificationKam(model.CreatedBy);
                        objLog.AddLogFile("TicketAdministration_RemoveSeenNotificationsKam", objKamNotificationOutputModel, DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);


                        // Writes the closing timestamp entry for this call before returning.
                        objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);

                        return Json(new { status = true, NewTicketNumber = objoutput.TicketId });
                    }
                    else
                    {
                        objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                        return Json(new { status = true, NewTicketNumber = objoutput.TicketId });
                    }

                }
                else
                {
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    // The failure text comes from the create_ticket_failed app setting rather than
                    // from the repository output.
                    return Json(new { status = false, Message = Convert.ToString(ConfigurationManager.AppSettings["create_ticket_failed"]) });
                }
            }
            catch (Exception ex)
            {
                // The exception message is written to the error log, then the exception is
                // rethrown, so the caller gets an error instead of JSON.
                objLog.ErrorLogFile("TicketAdministration_CreateTicket", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }
    }
}
