/*
 * Serves the per-ticket detail pieces of the report screens: activity and feedback partials for
 * one ticket, an existence check in the open-ticket history returned as JSON, and the EOS call
 * count page with its yearly data partial. Each action creates its own repository and reads what
 * it needs from Session. Results reach the view through the model and ViewBag. Errors are logged
 * under the action's tag and rethrown.
 */
using NORROFEN.Models.Ticket;
using NORROFEN.Models.Report;
using LoggingHelper;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace NORROFEN.Controllers
{
    public partial class ReportController : Controller
    {
        public ActionResult Ticket_GetOpencloseTicketActivities(string ticketId, string ticketStatus)
        {
            objLog.AddLogFile("Ticket_GetOpencloseTicketActivities", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                // The role is read before any repository work, so a missing "UserRole" session
                // entry fails at this point.
                string UserRole = Session["UserRole"].ToString();
                objTicketAdministrationRepository = new TicketAdministrationRepository();

                List<OpenTicketActivityDetails> OpenTicketActivityDetailList = null;
                List<CloseTicketActivityDetails> CloseTicketActivityDetailList = null;


                List<TicketOpenCloseModel> objTicketOpenCloseModel = new List<TicketOpenCloseModel>();

                // Ticket details are fetched for either status, with the status text passed
                // through unchanged.
                objTicketOpenCloseModel = objTicketAdministrationRepository.Restful_GetOpenCloseTicketDetails(ticketId, ticketStatus);


                ViewBag.UserRole = UserRole;
                // Only the exact lowercase "close" loads closed-ticket activity. Any other value,
                // including "Close" or null, loads open-ticket activity. The other ViewBag entry
                // is always set to null.
                if (ticketStatus == "close")
                {
                    CloseTicketActivityDetailList = objTicketAdministrationRepository.GetCloseTicketActivityDetails(ticketId);
                    ViewBag.OpenTicketActivity = null;
                    ViewBag.CloseTicketActivity = CloseTicketActivityDetailList;
                }
                else
                {
                    OpenTicketActivityDetailList = objTicketAdministrationRepository.GetOpenTicketActivityDetails(ticketId);
                    ViewBag.OpenTicketActivity = OpenTicketActivityDetailList;
                    ViewBag.CloseTicketActivity = null;
                }

                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return PartialView(objTicketOpenCloseModel);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Ticket_GetOpencloseTicketActivities", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        public ActionResult Ticket_Feedback(string selectTicketId, string ticketCreationTime, double isMoreThan24Hrs)
        {
            objLog.AddLogFile("TicketAdministrationDealer_Feedback", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                string UserRole = Session["UserRole"].ToString();
                objTicketAdministrationRepository = new TicketAdministrationRepository();

                FeedBackModel feedBackModel = new FeedBackModel();

                ViewBag.UserRole = UserRole;

                List<FeedbackHistoryList> feedbackHistoryList = new List<FeedbackHistoryList>();
                
                // With no ticket id, the view gets an empty FeedBackModel and only UserRole.
                // Questions, history and the six ratings are loaded only when an id is given.
                if (selectTicketId != null)
                {
                    ViewBag.TicketId = selectTicketId;
                    ViewBag.CreationTime = ticketCreationTime;
                    ViewBag.IsMoreThan24Hrs = isMoreThan24Hrs;
                    var feedbackQuestions = objTicketAdministrationRepository.GetFeedbackDropDownDataList("feedback");
                    ViewBag.FeedbackQuestions = feedbackQuestions;

                    // History comes from a separate call from the current feedback, which also
                    // takes the creation time. ToList makes a list copy for ViewBag.
                    feedbackHistoryList = objTicketAdministrationRepository.GetFeedBackHistoryDetailsTicketIdWise(selectTicketId).feedbackHistoryList.ToList();
                    ViewBag.FeedbackHistory = feedbackHistoryList;
                    feedBackModel = objTicketAdministrationRepository.GetFeedBackDetailsTicketIdWise(selectTicketId, ticketCreationTime);
                    // The six rating values are copied out of the model into ViewBag, so the view
                    // finds them both there and on its model.
                    ViewBag.EaseOfGettingCall = feedBackModel.FeedBackEaseOfGettingCall;
                    ViewBag.ResponseOfCallCenter = feedBackModel.FeedBackResponseOfCallCenter;
                    ViewBag.TimelyUpdationByDealer = feedBackModel.FeedBackTimelyUpdationByDealer;
                    ViewBag.TotalRepairTime = feedBackModel.FeedBackTotalRepairTime;
                    ViewBag.EosCharges = feedBackModel.FeedBackEosCharges;
                    ViewBag.OverAllExperience = feedBackModel.FeedBackOverAllExperience;
                }

                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return PartialView(feedBackModel);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("TicketAdministrationDealer_Feedback", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }
      

        public JsonResult CheckIfTicketExistInOpen(string ticketId, string ticketStatus)
        {
            objLog.AddLogFile("Report_CheckIfTicketExistInOpen", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                List<TicketModel> ticketOpenCloseModelList = new List<TicketModel>();

                // The repository is queried by ticket id alone, with empty strings for its other
                // two arguments. The result is then narrowed to exact, case-sensitive TicketId
                // matches, so a returned ticket with a different id does not count.
                ticketOpenCloseModelList = objTicketAdministrationRepository.GetOpenTicketHistory("", "", ticketId);
                if (ticketOpenCloseModelList.Count > 0)
                {
                    ticketOpenCloseModelList = ticketOpenCloseModelList.Where(w => w.TicketId.Equals(ticketId)).ToList();

                  // success is true only when at least one exact match remains; every other path
                  // returns false. AllowGet lets the check run over a GET request.
                  if(ticketOpenCloseModelList.Count > 0)
                        return this.Json(new { success = true }, JsonRequestBehavior.AllowGet);
                }
                    return this.Json(new { success = false }, JsonRequestBehavior.AllowGet);

            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Report_CheckIfTicketExistInOpen", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        public ActionResult getEosCallCount()
        {
            _LoginUserId = Session["UserId"].ToString();
            _timeOffSetMinutes = Session["UtcMinute"].ToString();
            // The token is read straight from the "RESTfulSecurityToken" app setting rather than
            // the shared _securityToken field, and a missing setting throws on ToString. This
            // action has no try/catch or logging, so a missing session key throws directly.
            ViewBag.SecurityToken = ConfigurationManager.AppSettings["RESTfulSecurityToken"].ToString();
            ViewBag.UtcMinutes = _timeOffSetMinutes;
            ViewBag.Userid = _LoginUserId;
            return View();
        }
       
        [HttpPost]
        public ActionResult ShowEosCallCount(int fromDate, int toDate, string state, string city, string dealerId)
        {
            try
            {
                _LoginUserId = Session["UserId"].ToString();
                _LoginUserName = Session["UserName"].ToString();
                _UtcMinutes = Convert.ToInt16(Session["UtcMinute"].ToString());

                EosCallCount objEosCallCount = new EosCallCount();
                ReportRepository objReportRepository = new ReportRepository();
                
                // fromDate and toDate are years. The range runs from 1 January of the first to 31
                // December of the second, both at midnight, so fromDate = toDate = N covers year
                // N. A year outside 1 to 9999 throws ArgumentOutOfRangeException.
                DateTime fromDate2 = new DateTime(fromDate, 1, 1);
                DateTime toDate2 = new DateTime(toDate, 12, 31);

                // The shared security token, the UTC offset and the user id are sent along with
                // the range and the state, city and dealer filters.
                objEosCallCount = objReportRepository.GetEosCallCount(_securityToken, _UtcMinutes, _LoginUserId, fromDate2, toDate2, state, city, dealerId);


                return PartialView(objEosCallCount);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Report_ShowEosCallCount", ex.Message, path, errorlogtf);
                throw ex;
            }
        }

    }
}
