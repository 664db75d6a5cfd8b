/*
 * Serves the ticket administration screens for customer feedback, the van-reached time punch and
 * draft tickets: the feedback form and its history, saving feedback, listing drafts, cancelling a
 * draft with a reason, and listing cancelled drafts. Every action first stores a new
 * TicketAdministrationRepository in the shared objTicketAdministrationRepository field and then
 * calls it. Most actions write a timestamped entry through objLog on the way in and out. On error
 * they log the message and rethrow. VanPunchedTime instead turns any exception into a JSON
 * failure. The two draft-cancel actions also copy the user id, user name and UTC minute offset
 * from Session into shared controller fields.
 */
using NORROFEN.App_Start;
using NORROFEN.Models.Ticket;
using ClosedXML.Excel;
using Kendo.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using LoggingHelper;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace NORROFEN.Controllers
{
    public partial class TicketController : Controller
    {
        #region Ticket - Feedback - New

        /// <summary>
        /// Method used to get Feedback details
        /// <returns>Added feedback details</returns>
        /// </summary>
        public ActionResult TicketAdministration_FeedbackNew(string selectTicketId, string ticketCreationTime, double isMoreThan24Hrs, string isFeedBackDetails)

        {
            // The first log call of an action carries the action name; the later calls log only
            // the formatted time.
            objLog.AddLogFile("TicketAdministration_FeedbackNew", DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {

                objTicketAdministrationRepository = new TicketAdministrationRepository();

                FeedBackModel objfeedbackhistory = new FeedBackModel();
                FeedBackModel objfeedbackList = new FeedBackModel();
                List<FeedbackHistoryList> lstfeedback = new List<FeedbackHistoryList>();
                // With a null ticket id none of the ViewBag entries are set, and the view gets an
                // empty FeedBackModel.
                if (selectTicketId != null)
                {

                    ViewBag.TicketId = selectTicketId;
                    ViewBag.CreationTime = ticketCreationTime;
                    // isMoreThan24Hrs is a double from the request and is handed to the view as
                    // is; it is not checked here.
                    ViewBag.IsMoreThan24Hrs = isMoreThan24Hrs;
                    // "customer_feedback" selects which dropdown list the repository returns; the
                    // same key is used when saving in TicketAdministration_CreateCustomerFeedback.
                    List<FeedbackSuggestionComplaintModel> lstfeedbackReason = objTicketAdministrationRepository.GetFeedbackDropDownDataList("customer_feedback");
                    ViewBag.FeedbackQuestions = lstfeedbackReason;

                    List<FeedbackSuggestionComplaintModel> lstfeedbackReason1 = objTicketAdministrationRepository.GetFeedbackDropDownDataList("customer_not_satisfied_questions");
                    List<SelectListItem> lstfeedbackReason2 = new List<SelectListItem>();

                    // Each reason's numeric Id becomes the option value as a string, so the form
                    // posts the id rather than the reason text.
                    foreach (var reason in lstfeedbackReason1)
                    {
                        lstfeedbackReason2.Add(new SelectListItem
                        {
                            Text = reason.ReasonName,
                            Value = Convert.ToString(reason.Id)
                        });
                    }
                    // OrderBy is deferred, so ViewBag holds a query that sorts alphabetically by
                    // Text only when the view enumerates it.
                    ViewBag.NotSatisfiedQuestions = lstfeedbackReason2.OrderBy(o => o.Text);

                    // Any non-empty value turns on history loading; the content of the string is
                    // never read.
                    if (!string.IsNullOrEmpty(isFeedBackDetails))
                    {
                        objfeedbackList = objTicketAdministrationRepository.GetCustomerFeedBackHistoryDetailsTicketIdWise(selectTicketId);

                        // The history list is also put in ViewBag, so the view reads the full
                        // history from there while the model carries only one agent name.
                        lstfeedback = objfeedbackList.feedbackHistoryList.ToList();
                        ViewBag.FeedbackHistory = lstfeedback;
                        ViewBag.SelectedOption = objfeedbackList.SelectedOption;


                        // Each pass overwrites the same field, so the last history entry wins;
                        // with agents A then B the model gets B, and with no entries FeedBackagent
                        // stays unset.
                        foreach (var feedbackhistory in lstfeedback)
                        {
                            objfeedbackhistory.FeedBackagent = feedbackhistory.FeedbackAgent;

                        }

                        objLog.AddLogFile(DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);

                        return PartialView(objfeedbackhistory);
                    }
                }
                objLog.AddLogFile(DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return PartialView(objfeedbackhistory);

            }
            catch (Exception ex)
            {
                // Errors from this action are logged under the tag
                // "TicketAdministration_Feedback", not under the action's own name.
                objLog.ErrorLogFile("TicketAdministration_Feedback", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }


        }

        /// <summary>
        /// Method used to create customer Feedback
        /// <returns>Customer feedback details to be save</returns>
        /// </summary>
        [HttpPost]
        public ActionResult TicketAdministration_CreateCustomerFeedback(FeedBackModel model)
        {
            objLog.AddLogFile("TicketAdministration_CreateCustomerFeedback", DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();

                // A Status of "1" from the repository counts as saved; any other value produces
                // success = false with no reason given to the client.
                if (objTicketAdministrationRepository.CreateCustomerFeedbackReason(model, "customer_feedback").Status == "1")
                {
                    objLog.AddLogFile(DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    // The model's TicketId goes back to the client so it can tell which ticket the
                    // feedback was saved for.
                    return Json(new { success = true, feedbackTicketId = model.TicketId });
                }
                else
                {
                    objLog.AddLogFile(DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return Json(new { success = false });
                }
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("TicketAdministration_CreateCustomerFeedback", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }


        }

        /// <summary>
        /// Unlike the other actions here, this one writes no log entries and never rethrows, so the
        /// client always gets a JSON answer.
        /// </summary>
        [HttpPost]
        public ActionResult VanPunchedTime(VanReachedTimeModel model)
        {
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();

                VanReachedTimeModel obj = new VanReachedTimeModel();
                obj = objTicketAdministrationRepository.DateTimeOfVanReached(model);
                // Any Status but "1" reports the back end's message (no answer at all throws below).
                if (obj.Status != "1")
                {
                    return Json(new { success = false, vanReachedTime = "", message = obj.Message });
                }

                // The time sent back is the one from the request model, not a value read from the
                // repository's result.
                return Json(new { success = true, vanReachedTime = model.VanReachedTime, message = "Van reached punched time save successfully" });
            }
            catch (Exception)
            {

                // Every exception, including one from creating the repository, becomes this fixed
                // failure message; the exception details are not logged.
                return Json(new { success = false, vanReachedTime = "", message = "Van reached punched time not save successfully" });
            }
        }
        #endregion
        #region Draft

        /// <summary>
        /// Method used to get the list of draft tickets
        /// <returns>List of draft tickets</returns>
        /// </summary>
        public ActionResult DraftTickets()
        {
            // This action's entry and error lines use the tag
            // "TicketAdministration_GetAllMobileDummyTickets".
            objLog.AddLogFile("TicketAdministration_GetAllMobileDummyTickets", DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {

                objTicketAdministrationRepository = new TicketAdministrationRepository();
                // The repository's list is passed to the view unchanged; no filter or sort is
                // applied here.
                List<GetDummyTicket> lstGetDummyTickets = objTicketAdministrationRepository.GetDummyTicketsByMobileList();
                objLog.AddLogFile(DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return View(lstGetDummyTickets);

            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("TicketAdministration_GetAllMobileDummyTickets", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }

        }

        /// <summary>
        /// This action has no verb attribute, so it answers any HTTP method and returns the partial
        /// view that builds the cancel form.
        /// </summary>
        public ActionResult DeleteDraftTicket(DraftTicketDetailModel objDraftTicketDetailModel)
        {
            // These Session reads come before the try block, so a missing key throws without
            // reaching the catch and is not written to the error log.
            _LoginUserId = Session["UserId"].ToString();
            _LoginUserName = Session["UserName"].ToString();
            _timeOffSetMinutes = Session["UtcMinute"].ToString();

            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();


                List<DraftTicketDetailModel> draftTicketcancelReasons = objTicketAdministrationRepository.GetReasonForCancelDraftTicket();
                List<SelectListItem> CancelReason = new List<SelectListItem>();

                foreach (var reason in draftTicketcancelReasons)
                {
                    // The reason text serves as both value and label, so the form posts the reason
                    // wording itself rather than an id.
                    CancelReason.Add(new SelectListItem() { Value = reason.DraftTicketCancelReason, Text = reason.DraftTicketCancelReason });

                }
                ViewBag.CancelDraftTicketReason = CancelReason;
                // The security token and user details go to the view through ViewBag, so the
                // partial view can use them when it calls back.
                ViewBag.SecurityToken = _securityToken;
                ViewBag.Userid = _LoginUserId;
                ViewBag.UserName = _LoginUserName;
                ViewBag.UtcMinutes = _timeOffSetMinutes;
                // The draft's identifying fields from the request are echoed to the view so the
                // form can post them back with the chosen reason.
                ViewBag.DraftTicketId = objDraftTicketDetailModel.DraftTicketId;
                ViewBag.TollFreeNoSource = objDraftTicketDetailModel.TollFreeNoSource;
                ViewBag.RegistrationNumber = objDraftTicketDetailModel.RegistrationNumber;
                ViewBag.ChassisNumber = objDraftTicketDetailModel.ChassisNumber;
                return PartialView(objDraftTicketDetailModel);

            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("DraftTicket", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        public ActionResult DraftTicketCancelReason(DraftTicketDetailModel objDraftTicketDetailModel)
        {
            _LoginUserId = Session["UserId"].ToString();
            _LoginUserName = Session["UserName"].ToString();
            _timeOffSetMinutes = Session["UtcMinute"].ToString();
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();

                DraftTicketDetailModel objDraftTicketDetails = new DraftTicketDetailModel();

                // The repository saves the cancel reason and returns a model whose Status says
                // whether the save worked.
                objDraftTicketDetails = objTicketAdministrationRepository.SaveDraftTicketCancelReason(objDraftTicketDetailModel);
                // Both branches return the same repository object; only the success flag differs,
                // so the client reads any further detail from retObj.
                if (objDraftTicketDetails.Status == "1")
                {
                    return Json(new { success = true, retObj = objDraftTicketDetails });
                }
                else
                {
                    return Json(new { success = false, retObj = objDraftTicketDetails });
                }
            }
            catch (Exception ex)
            {
                // This tag is shared with DeleteDraftTicket, so error lines from the two actions
                // cannot be told apart by tag.
                objLog.ErrorLogFile("DraftTicket", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// Method used to get the list of cancelled draft tickets
        /// <returns>List of cancelled draft tickets</returns>
        /// </summary>
        public ActionResult CancelledDraftTicket()
        {
            objLog.AddLogFile("TicketAdministration_CancelledDummyTickets", DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {

                objTicketAdministrationRepository = new TicketAdministrationRepository();
                // The cancelled drafts come back as the repository returns them and are passed to
                // the view unchanged.
                List<CancelledDraftTicketModel> lstCancelledDraftTicketModel = objTicketAdministrationRepository.GetCancelledDraftTicketsList();
                objLog.AddLogFile(DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return View(lstCancelledDraftTicketModel);

            }
            catch (Exception ex)
            {
                // Errors are logged under the same tag as the entry line before the exception is
                // rethrown to the MVC pipeline.
                objLog.ErrorLogFile("TicketAdministration_CancelledDummyTickets", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }

        }

        #endregion
    }
}
