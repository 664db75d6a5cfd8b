/*
 * Serves ticket administration screens: it updates a ticket's open/close state, returns van dealer
 * lists for one or two states, and builds the feedback partial view. Each action logs its entry
 * with a timestamp formatted by the dateTimeFormat app setting, assigns a new
 * TicketAdministrationRepository to the shared objTicketAdministrationRepository field, and logs
 * again before it returns. Request data goes to repository calls, and results come back as JSON or
 * as ViewBag entries and a model for partial views. On any exception the action writes the message
 * to the error log, logs the exit, and rethrows, so the caller still sees the failure.
 */
using NORROFEN.Models.Ticket;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web.Mvc;

namespace NORROFEN.Controllers
{
    public partial class TicketController : Controller
    {
        /// <summary>
        /// Takes the posted ticket, clears placeholder and status-dependent fields, saves it
        /// through UpdateTicketDetails, and turns the returned Status into a JSON success or
        /// failure reply.
        /// </summary>
        [HttpPost]
        public ActionResult TicketAdministration_UpdateTicketOpenClose(TicketModel model)
        {
            objLog.AddLogFile("TicketAdministration_UpdateTicketOpenClose", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                TicketModel ticket = new TicketModel();
                // The dropdown placeholder "--Select--" becomes an empty string, so the
                // placeholder text is never saved as a real choice.
                if (model.OpportunityLost == "--Select--")
                {
                    model.OpportunityLost = "";
                }
                // Repair cost and estimated completion time are kept only when TicketStatus is 3.
                // For example, a post with TicketStatus 2 and RepairCost "500" is saved with
                // RepairCost "".
                if (model.TicketStatus != 3)
                {
                    model.RepairCost = "";
                    model.EstimatedTimeForJobCompletion = "";
                }
                // The repository returns a TicketModel whose Status and Message describe the
                // result. Both the submitted model and that result are logged next.
                ticket = objTicketAdministrationRepository.UpdateTicketDetails(model);
                objLog.AddLogFile("TicketAdministration_UpdateTicketOpenClose", model, DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                objLog.AddLogFile("TicketAdministration_UpdateTicketOpenClose", ticket, DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                // Status is compared as a string, so "1" is the only success case. The reply
                // echoes the TicketId and TicketStatus that were submitted, not values read back
                // from the returned ticket.
                if (ticket.Status.ToString() == "1")
                {
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return Json(new
                    {
                        success = true,
                        TicketId = model.TicketId,
                        TicketStatus = model.TicketStatus,
                        Message = ticket.Message,
                    });
                }
                else if (ticket.Status.ToString() == "2")
                {
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return Json(new { success = false, Message = ticket.Message });
                }
                else if(ticket.Status.ToString() == "5")
                {
                    // Statuses 2 and 5 give the same failure reply and pass on the repository's
                    // own message.
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return Json(new { success = false, Message = ticket.Message });
                }
                else
                {
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    // Any other status uses the configured update_ticket_failed text instead of
                    // the repository message.
                    return Json(new { success = false, Message = Convert.ToString(ConfigurationManager.AppSettings["update_ticket_failed"]) });
                }
            }
            catch (Exception ex)
            {
                // Only ex.Message goes to the error log. The exception is then rethrown, so the
                // client gets an error response rather than JSON.
                objLog.ErrorLogFile("TicketAdministration_UpdateTicketOpenClose", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// Returns the dealer list for one state. limit is passed to the repository unchanged as a
        /// string, and AllowGet lets the JSON be served to GET requests, wrapped in an object with
        /// a lstDealers property.
        /// </summary>
        public JsonResult GetAllNearestVansDealers(string StateName, string limit)
        {
            objLog.AddLogFile("TicketAdministration_GetAllNearestVansDealers", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                List<VanDealerModel> lstDealers = new List<VanDealerModel>();
                lstDealers = objTicketAdministrationRepository.GetAllNearestVansDealersList(StateName, limit);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return Json(new { lstDealers }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("TicketAdministration_GetAllNearestVansDealers", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// Merges the dealer lists for two states into one JSON list. Its log entries reuse the
        /// GetAllNearestVansDealers label, so they cannot be told apart from the single-state
        /// action in the log.
        /// </summary>
        public JsonResult GetVansDealersbyStates(string StateName, string limit, string StateName2)
        {
            objLog.AddLogFile("TicketAdministration_GetAllNearestVansDealers", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                List<VanDealerModel> lstDealers = new List<VanDealerModel>();
                List<VanDealerModel> lstDealers2 = new List<VanDealerModel>();
                lstDealers = objTicketAdministrationRepository.GetAllNearestVansDealersList(StateName, limit);
                // The second lookup is skipped only when StateName2 is exactly the empty string. A
                // null StateName2 passes this check, so the repository is still called with null.
                if (StateName2 != "")
                {
                    lstDealers2 = objTicketAdministrationRepository.GetAllNearestVansDealersList(StateName2, limit);
                }
                // Concat keeps the first state's dealers ahead of the second's and does not remove
                // duplicates. limit is sent separately with each state's lookup.
                lstDealers = lstDealers.Concat(lstDealers2).ToList();
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return Json(new { lstDealers }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("TicketAdministration_GetAllNearestVansDealers", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// Returns the reassign partial view with no model and no ViewBag data.
        /// </summary>
        public ActionResult TicketAdministration_ReassignTicket()
        {
            return PartialView();
        }

        /// <summary>
        /// Builds the feedback partial view for one ticket: dropdown sources, feedback history, and
        /// the stored ratings. isMoreThan24Hrs is only passed on to the view through ViewBag.
        /// </summary>
        public ActionResult TicketAdministration_Feedback(string selectTicketId, string ticketCreationTime, double isMoreThan24Hrs)
        {
            objLog.AddLogFile(nameof(TicketAdministration_Feedback), DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                FeedBackModel objFeedbackDetails = new FeedBackModel();
                List<FeedbackHistoryList> feedbackHistoryLists = new List<FeedbackHistoryList>();
                // When no ticket id is given, nothing is loaded. The view then gets an empty
                // FeedBackModel and no ViewBag entries.
                if (selectTicketId != null)
                {
                    ViewBag.TicketId = selectTicketId;
                    ViewBag.CreationTime = ticketCreationTime;
                    ViewBag.IsMoreThan24Hrs = isMoreThan24Hrs;
                    // The feedback questions stay as the raw repository list. The suggestion,
                    // complaint, call-status and 24-hour lists below are each turned into
                    // SelectListItems that use ReasonName as both text and value.
                    ViewBag.FeedbackQuestions = objTicketAdministrationRepository.GetFeedbackDropDownDataList("feedback");
                    List<FeedbackSuggestionComplaintModel> suggestionList = objTicketAdministrationRepository.GetFeedbackDropDownDataList("suggestion");
                    List<SelectListItem> suggestions = new List<SelectListItem>();
                    foreach (FeedbackSuggestionComplaintModel suggestionComplaintModel in suggestionList)
                        suggestions.Add(new SelectListItem()
                        {
                            Text = suggestionComplaintModel.ReasonName,
                            Value = suggestionComplaintModel.ReasonName
                        });
                    // OrderBy returns a lazily evaluated sequence, so the alphabetical sort by
                    // Text happens when the view enumerates it.
                    ViewBag.Suggestions = suggestions.OrderBy(o => o.Text);
                    List<FeedbackSuggestionComplaintModel> complaintList = objTicketAdministrationRepository.GetFeedbackDropDownDataList("reason_list");
                    List<SelectListItem> complaints = new List<SelectListItem>();
                    foreach (FeedbackSuggestionComplaintModel suggestionComplaintModel in complaintList)
                        complaints.Add(new SelectListItem()
                        {
                            Text = suggestionComplaintModel.ReasonName,
                            Value = suggestionComplaintModel.ReasonName
                        });
                    ViewBag.Complaint = complaints.OrderBy(o => o.Text);
                    List<FeedbackSuggestionComplaintModel> callStatusList = objTicketAdministrationRepository.GetFeedbackDropDownDataList("callstatus");
                    List<SelectListItem> callStatuses = new List<SelectListItem>();
                    foreach (FeedbackSuggestionComplaintModel suggestionComplaintModel in callStatusList)
                        callStatuses.Add(new SelectListItem()
                        {
                            Text = suggestionComplaintModel.ReasonName,
                            Value = suggestionComplaintModel.ReasonName
                        });
                    ViewBag.CallStatus = callStatuses.OrderBy(o => o.Text);
                    // The "24hrs" category fills the reason dropdown, alongside the
                    // IsMoreThan24Hrs flag set above.
                    List<FeedbackSuggestionComplaintModel> reason24HrsList = objTicketAdministrationRepository.GetFeedbackDropDownDataList("24hrs");
                    List<SelectListItem> reasons24Hrs = new List<SelectListItem>();
                    foreach (FeedbackSuggestionComplaintModel suggestionComplaintModel in reason24HrsList)
                        reasons24Hrs.Add(new SelectListItem()
                        {
                            Text = suggestionComplaintModel.ReasonName,
                            Value = suggestionComplaintModel.ReasonName
                        });
                    ViewBag.Reason24Hrs = reasons24Hrs.OrderBy(o => o.Text);
                    // History is looked up by ticket id alone, while the current details below
                    // also need the creation time.
                    feedbackHistoryLists = objTicketAdministrationRepository.GetFeedBackHistoryDetailsTicketIdWise(selectTicketId).feedbackHistoryList.ToList();
                    ViewBag.FeedbackHistory = feedbackHistoryLists;
                    objFeedbackDetails = objTicketAdministrationRepository.GetFeedBackDetailsTicketIdWise(selectTicketId, ticketCreationTime);
                    // Each rating is copied into ViewBag as well as being passed as the view
                    // model, so the view can read it from either place.
                    ViewBag.EaseOfGettingCall = objFeedbackDetails.FeedBackEaseOfGettingCall;
                    ViewBag.ResponseOfCallCenter = objFeedbackDetails.FeedBackResponseOfCallCenter;
                    ViewBag.TimelyUpdationByDealer = objFeedbackDetails.FeedBackTimelyUpdationByDealer;
                    ViewBag.TotalRepairTime = objFeedbackDetails.FeedBackTotalRepairTime;
                    ViewBag.EosCharges = objFeedbackDetails.FeedBackEosCharges;
                    ViewBag.OverAllExperience = objFeedbackDetails.FeedBackOverAllExperience;
                }
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return PartialView(objFeedbackDetails);
            }
            catch (Exception ex)
            {
                // Same error path as the other actions: only the message is logged, then the
                // exception is rethrown after the exit log entry.
                objLog.ErrorLogFile(nameof(TicketAdministration_Feedback), ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }
    }
}
