/*
 * Builds the partial view that shows a ticket's details and activity history, for either an open
 * or a closed ticket. Ticket rows come from the ticket administration repository, and their fields
 * are copied into ViewBag. Drop-down lists follow: ticket statuses, trimmed by assignee and
 * current status, then lost-opportunity reasons, closure reasons, delay reasons and estimated
 * repair costs. Finally the open or closed activity list is loaded, depending on ticketStatus. The
 * method shares the controller fields objLog, path, logtf and errorlogtf with the rest of the
 * partial class, and it replaces the repository fields on every call.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using System.Web.Security;
using NORROFEN.Models.DropDownData;
using LoggingHelper;
using NORROFEN.Models.Ticket;
using System.Linq;
using System.Configuration;
using Kendo.Mvc.UI;
using Kendo.Mvc.Extensions;
using NORROFEN.Models;
using ExcelHelper;
using ClosedXML.Excel;
using System.Web.UI.WebControls;

namespace NORROFEN.Controllers
{
    public partial class TicketController : Controller
    {
        // Shows the activity details of an open or a closed ticket.

        [HttpPost]

        public ActionResult TicketAdministration_ShowTicketActivityOpenClose(string ticketId, string ticketStatus)
        {
            // Writes an entry log line with the current time, formatted by the dateTimeFormat app
            // setting; a matching exit line is written on every return and in the catch block.
            objLog.AddLogFile("TicketAdministration_ShowTicketActivityOpenClose", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                // The shared repository fields are recreated here, so each request starts with
                // fresh repository instances.
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                objDropDownDataRepository = new DropDownDataRepository();
                List<OpenTicketActivityDetails> openticketactivity = null;
                List<CloseTicketActivityDetails> closeticketactivity = null;
                TicketModel model = new TicketModel();
                string suggestion = "";
                string myNewLine = "";
                int ticketstatus = 0;
                // Grouping by TicketId and keeping the first row of each group collapses duplicate
                // rows. For example, three returned rows with the same TicketId become one entry.
                List<TicketOpenCloseModel> ticketDetails = objTicketAdministrationRepository.Restful_GetOpenCloseTicketDetails(ticketId, ticketStatus).GroupBy(g => g.TicketId).Select(s => s.FirstOrDefault()).ToList();
                ViewBag.TicketDetailsUpdate = ticketDetails;
                foreach (var row in ticketDetails)
                {
                    ViewBag.VRegistrationNo = row.VehicleRegisterNumber;
                    ViewBag.ticketDefaultSla = row.DefaultSlaTime;
                    ViewBag.TicketStatus = row.TicketStatus;
                    ViewBag.OpportunityLossReason = row.OpportunityLossReason;
                    ViewBag.RemarkTicketNotClosed24Hours = row.RemarkTicketNotClosed24Hours;
                    ViewBag.RemarkForTicketClosed = row.TicketClosedReason;
                    ViewBag.EstimatedRepairCost = row.RepairCost;
                    ViewBag.EstimatedRepairTime = row.EstimatedTimeForJobCompletion;
                    ViewBag.AssignTo = row.AssignedTo;
                    ViewBag.ChassisNo = row.ChassisNumber;
                    // When the registration number is null or empty, the chassis number is shown
                    // in its place, as long as the chassis number is not the empty string.
                    if ((row.VehicleRegisterNumber == "" || row.VehicleRegisterNumber == null))
                    {
                        if (row.ChassisNumber != "")
                        {
                            ViewBag.VRegistrationNo = row.ChassisNumber;
                        }
                    }
                    // A missing vehicle type triggers a chassis-number lookup through the
                    // repository's EOS API search. Otherwise the row's own vehicle type is used.
                    if ((row.VehicleType == "" || row.VehicleType == null) && row.ChassisNumber != "")
                    {
                        objTicketAdministrationRepository = new TicketAdministrationRepository();
                        List<CHASSIS_SRCH_Model> ChassisSearch = new List<CHASSIS_SRCH_Model>();
                        ChassisSearch = objTicketAdministrationRepository.GetChassisNoByEOSApiSearch(row.ChassisNumber);

                        // The vehicle type of the first search result is used; if the search
                        // returns no rows, FirstOrDefault yields null.
                        ViewBag.VehicleType = ChassisSearch.Select(s => s.VehicleType).FirstOrDefault();
                    }
                    else
                    {
                        ViewBag.VehicleType = row.VehicleType;
                    }
                    ViewBag.OdometerReading = row.OdoMeter;
                    ViewBag.PreviousOdometerReading = row.PreviousOdometerReading;
                    ticketstatus = row.TicketStatus;
                    if (row.SuggestionComment == null)
                    {
                        suggestion = "";
                    }
                    else
                    {
                        suggestion = row.SuggestionComment.ToString();
                    }

                    // Splitting on both CR and LF and then joining the pieces with nothing removes
                    // every line break. For example, "a\r\nb" becomes "ab".
                    foreach (string subString in suggestion.Split('\r', '\n')) { myNewLine += subString; }

                    ViewBag.DescriptionMultiline = myNewLine;
                    model.SuggestionComment = myNewLine;
                }
                List<TicketStatus> ticketStatusList = objTicketAdministrationRepository.GetTicketStatusList();
                // For dealer-assigned tickets, the status entries with Id 9 and Id 8 are taken out
                // of the list. Each removal is skipped if that entry is not present.
                if (ticketDetails[0].AssignedTo == "dealer")
                {
                    TicketStatus Reassigntoinspectorlist = ticketStatusList.Where(t => t.Id == 9).FirstOrDefault();
                    if (Reassigntoinspectorlist != null)
                    {
                        ticketStatusList.Remove(Reassigntoinspectorlist);
                    }
                    TicketStatus Reassigntoadmin = ticketStatusList.Where(t => t.Id == 8).FirstOrDefault();
                    if (Reassigntoadmin != null)
                    {
                        ticketStatusList.Remove(Reassigntoadmin);

                    }
                }
                // If the ticket's status number is greater than the value of the "New" app
                // setting, the first entry of the status list is dropped. For example, with New
                // set to 1 and a ticket status of 3, the list loses its first item.
                if ((ticketstatus) > Convert.ToInt32(ConfigurationManager.AppSettings["New"]))
                {
                    ticketStatusList.RemoveAt(0);
                    ViewBag.TicketStatusList = ticketStatusList;
                }
                else
                {
                    ViewBag.TicketStatusList = ticketStatusList;
                }
                List<OpportunityLostReasonsModel> opportunityLostReasonList = objDropDownDataRepository.GetOpprtunityLostReasonsList();
                ViewBag.OpportunityLostReasonList = opportunityLostReasonList;
                List<TicketClosedReason> ReasonForTicketClosed = objDropDownDataRepository.GetTicketClosedReason();
                ViewBag.ReasonForTicketClosed = ReasonForTicketClosed;
                List<OpportunityLostReasonsModel> ReasonForcloseTicketmorethan24Hrs = objDropDownDataRepository.GetAllDelayedReasonMorethan24Hrs();
                ViewBag.ReasonForcloseTicketmorethan24Hrs = ReasonForcloseTicketmorethan24Hrs;
                List<EstimateCostModel> EstimatedRepairCostList = objDropDownDataRepository.GetEstimatedRepairCostList();
                ViewBag.EstimatedRepairCostList = EstimatedRepairCostList;
                // Only the exact, case-sensitive string "close" selects closed activity; any other
                // value takes the open branch.
                if (ticketStatus == "close")
                {
                    closeticketactivity = objTicketAdministrationRepository.GetCloseTicketActivityDetails(ticketId);
                    // Setting the other activity list to null lets the view tell which kind of
                    // activity to render.
                    ViewBag.OpenTicketActivity = null;
                    ViewBag.CloseTicketActivity = closeticketactivity;
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return PartialView();
                }
                else
                {
                    openticketactivity = objTicketAdministrationRepository.GetOpenTicketActivityDetails(ticketId);
                    ViewBag.OpenTicketActivity = openticketactivity;
                    ViewBag.CloseTicketActivity = null;

                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return PartialView();
                }

            }
            catch (Exception ex)
            {

                // Only the exception message is written to the error log before the exception is
                // rethrown to the caller.
                objLog.ErrorLogFile("TicketAdministration_ShowTicketActivityOpenClose", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw (ex);
            }
        }
    }
}
