/*
 * Serves the ticket administration screen and its ticket-history lookup. TicketAdministration
 * copies the signed-in user's id, name and UTC offset from session, plus the incoming query
 * values, into ViewBag for the main view. TicketAdministration_GetTicketHistory normalizes the
 * search inputs and requires a registration number, mobile number or complaint number. It then
 * asks the ticket-administration repository for customers and for open, closed and saved tickets,
 * and renders a partial view with the open tickets as its model. With none of the three inputs it
 * returns a JSON message instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Configuration;
using System.Web;
using System.Web.Mvc;
using NORROFEN.Models;
using NORROFEN.Models.Inventory;
using NORROFEN.Models.UserInventory;
using NORROFEN.Models.Ticket;
using NORROFEN.Models.Notifications;
using ExcelHelper;
using Microsoft.Win32.SafeHandles;
using Newtonsoft.Json;
using NORROFEN.Models.DropDownData;
using RestSharp;
using System.Security.Cryptography;
using LoggingHelper;

namespace NORROFEN.Controllers
{
    [MvcApplication.SessionExpire]
    public partial class TicketController : Controller
    {

        /// <summary>
        /// The history action sets the ticket-administration and drop-down repository fields to new
        /// instances before each use, so no repository state carries over between requests through
        /// this action.
        /// </summary>
        UserInventoryRepository objUserInventoryRepository;
        InventoryModelRepository objInventoryRepository;
        TicketAdministrationRepository objTicketAdministrationRepository;
        NotificationsRepository objNotificationsRepository;
        DropDownDataRepository objDropDownDataRepository;
        /// <summary>
        /// TicketAdministration Search Ticket.
        /// </summary>
        /// <returns></returns>
        #region Ticket Administration
        public ActionResult TicketAdministration(string complaintNo, bool? isKamUser, string dummyTicketId, string Chassis_Number)
        {
            // Calling ToString on these session entries throws NullReferenceException if a key is
            // absent, so each of the three keys must already be set in session.
            _LoginUserId = Session["UserId"].ToString();
            _LoginUserName = Session["UserName"].ToString();
            _timeOffSetMinutes = Session["UtcMinute"].ToString();
            ViewBag.Userid = _LoginUserId;
            ViewBag.UserName = _LoginUserName;
            ViewBag.UtcMinutes = _timeOffSetMinutes;
            // Query parameters reach the view unchanged; the view decides what to do with a null
            // KAM flag or an empty dummy ticket id.
            ViewBag.ComplaintNo = complaintNo;
            ViewBag.KamUser = isKamUser;
            ViewBag.DummyTicketId = dummyTicketId;
            ViewBag.Chassis_Number = Chassis_Number;
            return View();
        }
        [HttpGet]
        public ActionResult TicketAdministration_CheckHistory()
        {
            return PartialView();
        }

        //#1416-Dropdown for Mobile Number
        //#1435-Ticket history
        public ActionResult TicketAdministration_GetTicketHistory(string registrationNo, string mobileNo, string complaintNo, string chassis_number, string isload)
        {
            // Logs the action name with the current time, formatted by the dateTimeFormat setting;
            // a matching AddLogFile call runs before each return and before the rethrow.
            objLog.AddLogFile("TicketAdministration_GetTicketHistory", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                List<CustomerModel> liCustomerModel = null;
                List<TicketModel> liOpenTicketHistory = null;
                List<TicketModel> liCloseTicketHistory = null;
                List<DummyOpenTicketDetail> liSaveTicketHistory = null;
                // This list only ever holds the "-Select-" placeholder and is handed to the view
                // as ViewBag.CustomerName.
                List<string> MobileNoList = new List<string>();
                MobileNoList.Add("-Select-");
                string VRegistrationNo = string.Empty;
                string VMobileNo = string.Empty;
                string VComplaintNo = string.Empty;
                if (registrationNo != null && registrationNo != "")
                {
                    // Hyphens become spaces and then all spaces are removed, so "AB-12 CD 34"
                    // becomes "AB 12 CD 34" and then "AB12CD34".
                    registrationNo = registrationNo.Replace("-", " ").Replace(" ", string.Empty);
                }// #1265-NorroFen-Ticket Administration Search.
                // A chassis number alone does not count as search input; in that case the else
                // branch returns the JSON message.
                if ((registrationNo != null && registrationNo != "") || (mobileNo != null && mobileNo != "") || (complaintNo != null && complaintNo != ""))//#1286/#1301&-Ticket History of Tele Calling (KAM)
                {
                    if (complaintNo != null && complaintNo != "")
                    {
                        // The check ignores case. A complaint number without "ticketid" in it gets
                        // the configured ticketId prefix and a hyphen, so "123" becomes that
                        // prefix followed by "-123". Values already containing it pass through
                        // unchanged.
                        if (complaintNo.ToLower().IndexOf("ticketid") == -1)
                        {
                            VComplaintNo = ConfigurationManager.AppSettings["ticketId"] + "-" + complaintNo;
                        }
                        else
                        {
                            VComplaintNo = complaintNo;
                        }
                    }
                    else
                    {
                        VComplaintNo = "";
                    }
                    // VRegistrationNo is still empty here, so this only turns a null registration
                    // number into "".
                    if (registrationNo == null || registrationNo == "")
                    {
                        registrationNo = VRegistrationNo;
                    }// #1265-NorroFen-Ticket Administration Search.
                    ViewBag.VRegistrationNo = registrationNo;
                    ViewBag.ComplaintNo = VComplaintNo;
                    ViewBag.ChassisNumber = chassis_number;
                    // VMobileNo is never assigned, so a missing mobile number is shown as an empty
                    // string.
                    if (mobileNo != null && mobileNo != "")
                    {
                        ViewBag.CustomerContactNo = mobileNo;
                    }
                    else
                    {
                        ViewBag.CustomerContactNo = VMobileNo;
                    }
                    // #1416-Dropdown for Mobile Number- the customers of the vehicle, mobile number or ticket searched.
                    liCustomerModel = objTicketAdministrationRepository.GetCustomerDetails(registrationNo, mobileNo, VComplaintNo);

                    liOpenTicketHistory = new List<TicketModel>();
                    liOpenTicketHistory = objTicketAdministrationRepository.GetOpenTicketHistory(registrationNo, mobileNo, VComplaintNo);
                    liCloseTicketHistory = new List<TicketModel>();
                    //NorroFen – Phase3 – Relaxation_20180602
                    if (isload != "Yes")
                    {
                        liCloseTicketHistory = objTicketAdministrationRepository.GetCloseTicketHistory(registrationNo, mobileNo, VComplaintNo);
                    }

                    liSaveTicketHistory = new List<DummyOpenTicketDetail>();
                    liSaveTicketHistory = objTicketAdministrationRepository.GetSaveTicketHistory(registrationNo, mobileNo, VComplaintNo);

                    ViewBag.CountOpenTicket = liOpenTicketHistory.Count;
                    ViewBag.mobileNo = mobileNo;
                    ViewBag.CustomerName = MobileNoList;
                    ViewBag.CustomerDetailsList = liCustomerModel;
                    ViewBag.CloseTicketList = liCloseTicketHistory;
                    // The same closed-ticket list is exposed under two ViewBag keys.
                    ViewBag.CloseTicketList1 = liCloseTicketHistory;
                    ViewBag.SaveTicketList = liSaveTicketHistory;
                    objDropDownDataRepository = new DropDownDataRepository();
                    // Toll-free sources are sorted by ReasonName before binding.
                    ViewBag.TollFreeSourceList = objDropDownDataRepository.GetSourceListOfTollFreeNo().OrderBy(o => o.ReasonName);
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return PartialView(liOpenTicketHistory);
                }
                else
                {
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    // Because of AllowGet, a GET request can receive this JSON. The message text
                    // comes from the required_field_to_fill setting.
                    return Json(new { result = true, msg = Convert.ToString(ConfigurationManager.AppSettings["required_field_to_fill"]) }, JsonRequestBehavior.AllowGet);
                }
            }
            catch (Exception ex)
            {
                // The exception message is written to the error log, and the exception is then
                // thrown again to the caller.
                objLog.ErrorLogFile("TicketAdministration_GetTicketHistory", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }
        #endregion
    }
}
