/*
 * Two POST actions save ticket feedback through
 * TicketAdministrationRepository.CreateFeedbackReason, which is called with the mode string
 * "feedback" or "reason". Each action writes an entry log line, creates a fresh repository, and
 * answers with JSON. The JSON carries status true and the ticket id when the repository's Status
 * is "1", and status false otherwise. Each outcome writes a closing log line. On an exception,
 * each action logs the message to the error log, writes the closing line, and rethrows.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Web;
using System.Web.Mvc;
using NORROFEN.Models.Ticket;
using MvcApplication;

namespace NORROFEN.Controllers
{
    public partial class TicketController : Controller
    {
        /// <summary>
        /// Flattens the model's multi-select lists into comma-separated strings before saving it in
        /// "feedback" mode.
        /// </summary>
        [HttpPost]
        public ActionResult TicketAdministration_CreateFeedback(FeedBackModel model)
        {

            this.objLog.AddLogFile("TicketAdministration_CreateFeedback", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), this.path, this.logtf);


            try
            {
                // A new repository is built on every request and stored in the controller field
                // shared by these partial-class actions.
                this.objTicketAdministrationRepository = new TicketAdministrationRepository();
                String suggestionValues = null;
                String complaintValues = null;
                // A null list leaves SuggestionComplaint untouched; otherwise each value is joined
                // with a trailing comma.
                if (model.SuggestionComplaintList != null)
                {
                    foreach (string value in model.SuggestionComplaintList)
                    {
                        suggestionValues = suggestionValues + value + ",";
                    }
                    // Drops the final comma, so ["a","b"] builds "a,b," and becomes "a,b".
                    suggestionValues = suggestionValues.Remove(suggestionValues.Length - 1);
                    model.SuggestionComplaint = suggestionValues;
                }
                // Joins ComplaintList the same way into model.Complaint, e.g. ["x"] gives "x,"
                // then "x".
                if (model.ComplaintList != null)
                {
                    foreach (string value in model.ComplaintList)
                    {
                        complaintValues = complaintValues + value + ",";
                    }
                    complaintValues = complaintValues.Remove(complaintValues.Length - 1);
                    model.Complaint = complaintValues;
                }
                // Only the exact Status string "1" counts as success; any other value takes the
                // status-false branch.
                if (this.objTicketAdministrationRepository.CreateFeedbackReason(model, "feedback").Status == "1")
                {
                    this.objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), this.path, this.logtf);

                    // Echoes the posted TicketId so the client can tell which ticket was saved.
                    return Json(new
                    {
                        status = true,
                        TicketId = model.TicketId
                    });
                }
                else
                {
                    this.objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), this.path, this.logtf);
                    return Json(new
                    {
                        status = false
                    });
                }

            }
            catch (Exception ex)
            {
                // Only ex.Message goes to the error log, and the closing log line is still written
                // before the exception propagates.
                this.objLog.ErrorLogFile("TicketAdministration_CreateFeedback", ex.Message, this.path, this.errorlogtf);
                this.objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), this.path, this.logtf);
                throw ex;
            }
        }


        /// <summary>
        /// Saves the model as posted, without joining any lists, in "reason" mode; the response
        /// shape matches the feedback action.
        /// </summary>
        [HttpPost]
        public ActionResult TicketAdministration_SubmitReason(FeedBackModel model)
        {

            this.objLog.AddLogFile("TicketAdministration_SubmitReason", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), this.path, this.logtf);


            try
            {
                this.objTicketAdministrationRepository = new TicketAdministrationRepository();
                if (this.objTicketAdministrationRepository.CreateFeedbackReason(model, "reason").Status == "1")
                {
                    this.objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), this.path, this.logtf);

                    return Json(new
                    {
                        status = true,
                        TicketId = model.TicketId
                    });
                }
                else
                {
                    this.objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), this.path, this.logtf);
                    return Json(new
                    {
                        status = false
                    });
                }


            }
            catch (Exception ex)
            {
                this.objLog.ErrorLogFile("TicketAdministration_SubmitReason", ex.Message, this.path, this.errorlogtf);
                this.objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), this.path, this.logtf);
                throw ex;
            }
        }



    }


}
