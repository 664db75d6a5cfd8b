/*
 * Builds the edit-feedback partial view for one ticket and the escalation management page. The
 * feedback action loads the ticket's stored feedback and fetches three reason lists from the
 * repository. It turns those lists into select lists for the view and maps stored values that no
 * longer match any list entry to "Other", keeping the original text in the model's other-fields.
 * Log entries with a timestamp open and close the action, and errors are logged and then rethrown.
 * ManageEscalation offers the organization list as region options and needs a UserName value in
 * the session.
 */
using NORROFEN.Models.Ticket;
using NORROFEN.Models.UserInventory;
using LoggingHelper;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Dynamic;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Mvc;

namespace NORROFEN.Controllers
{
    public partial class TicketController : Controller
    {
        /// <summary>
        /// isMoreThan24Hrs and ticketCreationTime only flow into ViewBag and the repository lookup.
        /// When selectTicketId is null, the partial view gets an empty FeedBackModel and no ViewBag
        /// lists.
        /// </summary>
        public ActionResult TicketAdministration_EditFeedback(string selectTicketId, string ticketCreationTime, double isMoreThan24Hrs)
        {
            objLog.AddLogFile("TicketAdministration_EditFeedback", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                // The repository is stored in a field of the partial class, so it is replaced on
                // every call.
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                FeedBackModel obj = new FeedBackModel();
                if (selectTicketId != null)
                {
                    ViewBag.TicketId = selectTicketId;
                    ViewBag.CreationTime = ticketCreationTime;
                    ViewBag.IsMoreThan24Hrs = isMoreThan24Hrs;
                    // The code below calls Trim on SuggestionComplaint, Complaint and CallStatus
                    // of the returned model, so these must not be null; otherwise the exception is
                    // logged and rethrown by the catch block.
                    obj = objTicketAdministrationRepository.GetFeedBackDetailsTicketIdWise(selectTicketId, ticketCreationTime);
                    List<FeedbackSuggestionComplaintModel> FeedbackQuestions = objTicketAdministrationRepository.GetFeedbackDropDownDataList("feedback");
                    ViewBag.FeedbackQuestions = FeedbackQuestions;
                    List<FeedbackSuggestionComplaintModel> SuggestionComplaint = objTicketAdministrationRepository.GetFeedbackDropDownDataList("suggestion");
                    List<SelectListItem> Suggestions = new List<SelectListItem>();
                    foreach (var item in SuggestionComplaint)
                    {
                        // Selected compares the whole stored string, so when several
                        // comma-separated suggestions are stored, no item matches and preselection
                        // depends on SuggestionArray instead.
                        Suggestions.Add(new SelectListItem
                        {

                            Selected = item.ReasonName.Trim().ToLower() == obj.SuggestionComplaint.Trim().ToLower(),
                            Text = item.ReasonName.Trim(),
                            Value = item.ReasonName.Trim()
                        });
                    }
                    // OrderBy is lazy, so ViewBag holds a sorted query over Suggestions that runs
                    // when the view enumerates it.
                    ViewBag.Suggestions = Suggestions.OrderBy(o => o.Text);
                    List<string> SuggestionValueList = new List<string>();
                    foreach (var item in Suggestions)
                    {
                        SuggestionValueList.Add(item.Value);
                    }

                    string[] SuggestionArray = null;
                    List<string> SuggestionCommaSeparatedValueList = null;
                    // Example: stored "Late visit,Rude staff" with only "Late visit" in the list
                    // gives otherSuggestion "Rude staff" and the array ["Late visit", "Other"].
                    if (obj.SuggestionComplaint.Trim() != "")
                    {

                        SuggestionCommaSeparatedValueList = (obj.SuggestionComplaint.Trim().Split(',')).ToList();

                        // Find elements in SuggestionCommaSeparatedValueList that don't exist in SuggestionValueList
                        IEnumerable<string> missingElements = SuggestionCommaSeparatedValueList.Except(SuggestionValueList);

                        // Except is lazy over the list that the loop changes, so it is
                        // materialized first. Except is case-sensitive and the split parts are not
                        // trimmed, so " Late visit" counts as missing. With several missing
                        // values, each becomes "Other" and otherSuggestion keeps only the last
                        // one.
                        foreach (string missingSuggestion in missingElements.ToList())
                        {

                            obj.otherSuggestion = missingSuggestion;
                            //Remove current missing value from index and put "other" as its replacement
                            SuggestionCommaSeparatedValueList.Remove((missingSuggestion));
                            SuggestionCommaSeparatedValueList.Add("Other");
                        }
                        SuggestionArray = SuggestionCommaSeparatedValueList.ToArray();
                    }

                    // Complaint items carry no Selected flag; the view's preselection comes from
                    // ComplaintArray.
                    List<FeedbackSuggestionComplaintModel> Complaint = objTicketAdministrationRepository.GetFeedbackDropDownDataList("reason_list");
                    List<SelectListItem> Complaints = new List<SelectListItem>();
                    foreach (var item in Complaint)
                    {
                        Complaints.Add(new SelectListItem
                        {
                            Text = item.ReasonName.Trim(),
                            Value = item.ReasonName.Trim()
                        });
                    }
                    ViewBag.Complaint = Complaints.OrderBy(o => o.Text);

                    List<string> ComplaintValueList = new List<string>();
                    foreach (var item in Complaints)
                    {
                        ComplaintValueList.Add(item.Value);
                    }
                    string[] ComplaintArray = null;
                    // The complaint list starts out empty rather than null, but only
                    // ComplaintArray is read after this block.
                    List<string> ComplaintCommaSeparatedValueList = new List<string>();
                    if (obj.Complaint.Trim() != "")
                    {

                        ComplaintCommaSeparatedValueList = (obj.Complaint.Trim().Split(',')).ToList();

                        // Find elements in ComplaintCommaSeparatedValueList that don't exist in ComplaintValueList
                        IEnumerable<string> missingElements = ComplaintCommaSeparatedValueList.Except(ComplaintValueList);

                        foreach (string missingComplaint in missingElements.ToList())
                        {

                            obj.otherComplaint = missingComplaint;
                            //Remove current missing value from index and put "other" as its replacement
                            ComplaintCommaSeparatedValueList.Remove((missingComplaint));
                            ComplaintCommaSeparatedValueList.Add("Other");
                        }

                        ComplaintArray = ComplaintCommaSeparatedValueList.ToArray();
                    }
                    // Call status items keep the untrimmed name as Value, unlike the suggestion
                    // and complaint items.
                    List<FeedbackSuggestionComplaintModel> CallStatus = objTicketAdministrationRepository.GetFeedbackDropDownDataList("callstatus");
                    List<SelectListItem> CallStatuss = new List<SelectListItem>();
                    foreach (var item in CallStatus)
                    {
                        CallStatuss.Add(new SelectListItem
                        {
                            Selected = item.ReasonName.Trim().ToLower() == obj.CallStatus.Trim().ToLower(),
                            Text = item.ReasonName.Trim(),
                            Value = item.ReasonName
                        });
                    }
                    ViewBag.CallStatus = CallStatuss.OrderBy(o => o.Text);
                    // After Trim the value cannot be null here, so only the empty-string test can
                    // skip the lookup.
                    string CallStatus_db = obj.CallStatus.Trim();
                    if (CallStatus_db != null && CallStatus_db != "")
                    {
                        // Trimmed and lower-cased names are compared, as Selected above does, so a
                        // status that differs only in case or padding is found, not rewritten to Other.
                        FeedbackSuggestionComplaintModel status = (from w in CallStatus
                                                                   where w.ReasonName.Trim().ToLower() == CallStatus_db.ToLower()
                                                                   select w).FirstOrDefault();
                        // Example: stored "Callback later" with no such entry in the list gives
                        // otherCallStatus "Callback later" and CallStatus "Other".
                        if (status == null)
                        {

                            obj.otherCallStatus = CallStatus_db;
                            obj.CallStatus = "Other";
                        }
                    }

                    // Read after the possible rewrite, so the view sees "Other" for an unknown
                    // status.
                    ViewBag.CallStatusValue = obj.CallStatus.Trim();

                    if (SuggestionArray != null)
                    {
                        ViewBag.SuggestionArray = SuggestionArray.ToArray();
                    }
                    else
                    {
                        // A single-space array stands in when nothing was stored, so the view
                        // always receives a non-null array.
                        SuggestionArray = new string[] { " " };
                        ViewBag.SuggestionArray = SuggestionArray;
                    }

                    if (ComplaintArray != null)
                    {
                        ViewBag.ComplaintArray = ComplaintArray.ToArray();
                    }
                    else
                    {
                        ComplaintArray = new string[] { " " };
                        ViewBag.ComplaintArray = ComplaintArray;
                    }

                    // The six rating values are passed to the view one by one, alongside the
                    // model.
                    ViewBag.EaseOfGettingCall = obj.FeedBackEaseOfGettingCall;
                    ViewBag.ResponseOfCallCenter = obj.FeedBackResponseOfCallCenter;
                    ViewBag.TimelyUpdationByDealer = obj.FeedBackTimelyUpdationByDealer;
                    ViewBag.TotalRepairTime = obj.FeedBackTotalRepairTime;
                    ViewBag.EosCharges = obj.FeedBackEosCharges;
                    ViewBag.OverAllExperience = obj.FeedBackOverAllExperience;

                }

                // The closing log entry carries only the timestamp.
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return PartialView(obj);
            }
            catch (Exception ex)
            {
                // Only the exception message is written to the error log before the exception is
                // rethrown to the caller.
                objLog.ErrorLogFile("TicketAdministration_EditFeedback", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        public ActionResult ManageEscalation()
        {
            objUserInventoryRepository = new UserInventoryRepository();
            objInventoryRepository = new NORROFEN.Models.Inventory.InventoryModelRepository();
            // There is no try/catch in this action, so a missing UserName session entry throws a
            // NullReferenceException. The value is stored in the shared _LoginUserId field.
            _LoginUserId = Session["UserName"].ToString();
            List<OrganizationModel> obj = objUserInventoryRepository.GetOrganizationList();
            List<SelectListItem> lst = new List<SelectListItem>();
            foreach (var item in obj)
            {
                // The option shows the region and posts the organization Id as a string.
                lst.Add(new SelectListItem
                {
                    Text = item.Region,
                    Value = item.Id.ToString()
                });
            }
            // The options are sorted by region name before they reach the view.
            return View(lst.OrderBy(o => o.Text));
        }
    }
}
