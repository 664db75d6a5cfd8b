/*
 * Serves the dealer-side ticket administration screens. The landing action counts open and closed
 * tickets by assignee. The other actions return partial views or JSON for one selected ticket: its
 * details, owner, driver, vehicle, escalation members, activity history and the statuses it may
 * move to, plus chassis, engine and odometer lookups. Every action builds a fresh repository into
 * the instance field before use, so nothing is carried between requests except Session and
 * TempData. Status changes arrive at the update action, which gates them by assignee and current
 * status, while the activity action decides which statuses the page offers. Most actions log the
 * same way: a start entry with the action name and timestamp, an end timestamp before returning,
 * and on failure an error entry and end timestamp before rethrowing.
 */
using Kendo.Mvc.UI;
using ExcelHelper;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using NORROFEN.Models.TicketAdministration_Dealer;
using System.Web.Configuration;
using NORROFEN.Models.DropDownData;

namespace NORROFEN.Controllers
{
    /// <summary>
    /// Applies to every action below. Index and IsUserAllowEPS still call ToString on Session
    /// values, so a missing key there raises NullReferenceException.
    /// </summary>
    [MvcApplication.SessionExpireAttribute]
    public class TicketAdministration_DealerController : Controller
    {
        /// <summary>
        /// Logger shared by all actions. Each call passes it the resolved log path and one of the
        /// two flag settings read below.
        /// </summary>
        LoggingHelper.LoggingUtility objLog = new LoggingHelper.LoggingUtility();
        /// <summary>
        /// Runs in a field initializer, so it executes when the controller is constructed and needs
        /// HttpContext.Current to be non-null.
        /// </summary>
        string path = System.Web.HttpContext.Current.Server.MapPath(ConfigurationManager.AppSettings["PathLog"]);
        /// <summary>
        /// logtf goes with every start and end entry; errorlogtf goes with every error entry.
        /// </summary>
        string logtf = ConfigurationManager.AppSettings["Log"];
        string errorlogtf = ConfigurationManager.AppSettings["ErrorLog"];

        /// <summary>
        /// Reassigned to a new repository at the top of each action, so it never holds data from an
        /// earlier call.
        /// </summary>
        private TicketAdministration_DealerRepository objTicketDealerAdministrationRepository;
        private NORROFEN.Models.DropDownData.DropDownDataRepository objDropDownDataRepository;
        /// <summary>
        /// These static settings are read once, when the type is initialized. ToString on a missing
        /// key throws at that point, and the exception surfaces as a TypeInitializationException
        /// for every later use of the controller.
        /// </summary>
        private static string _appName = ConfigurationManager.AppSettings["ApplicationName"].ToString();
        private static string _securityToken = ConfigurationManager.AppSettings["RESTfulSecurityToken"].ToString();
        /// <summary>
        /// Null until Index or IsUserAllowEPS copies the matching Session values into them.
        /// </summary>
        private string _timeOffSetMinutes =  null;
        private string _LoginUserId = null;
        private string _LoginUserName =  null;
        private static string _TimeZoneId = ConfigurationManager.AppSettings["TimeZoneId"].ToString();
        private static string _RestClientUrl = ConfigurationManager.AppSettings["RestfulApiUrl"].ToString();
        private string _DealerId =  null;

        /// <summary>
        /// Loads the complete open and closed histories only to count them. Example: 3 open tickets
        /// (2 "dealer", 1 "eps") and 2 closed tickets (1 "van", 1 with another value) give a total
        /// of 5, dealer 2, van 1 and eps 1. The ticket with another value counts only toward the
        /// total.
        /// </summary>
        public ActionResult Index()
        {
            try
            {
                objTicketDealerAdministrationRepository = new TicketAdministration_DealerRepository();
                List<OpenTicketDealerModel> model = objTicketDealerAdministrationRepository.GetOpenTicketHistory().ToList();
                List<CloseTicketDealerModel> modelclose = objTicketDealerAdministrationRepository.GetCloseTicketHistory().ToList();
                int tot = 0;
                int dealertot = 0;
                int vantot = 0;
                int epstot = 0;
                tot = model.Count() + modelclose.Count();
                // Equals is called on AssignedTo, so one ticket with a null AssignedTo throws. The
                // comparison is ordinal and case-sensitive, so "Dealer" is not counted.
                dealertot = model.Where(w => w.AssignedTo.Equals("dealer")).Count() +
                    modelclose.Where(w => w.AssignedTo.Equals("dealer")).Count();
                vantot = model.Where(w => w.AssignedTo.Equals("van")).Count() +
                    modelclose.Where(w => w.AssignedTo.Equals("van")).Count();
                epstot = model.Where(w => w.AssignedTo.Equals("eps")).Count() +
                    modelclose.Where(w => w.AssignedTo.Equals("eps")).Count();
                ViewBag.TotalTicket = tot;
                ViewBag.DealerTotalTicket = dealertot;
                ViewBag.VanTotalTicket = vantot;
                ViewBag.epsTotalTicket = epstot;
                // The Session values are read after the counting and copied into both the fields
                // and ViewBag for the view.
                _LoginUserId =  System.Web.HttpContext.Current.Session["UserId"].ToString();
                _LoginUserName =  System.Web.HttpContext.Current.Session["UserName"].ToString();
                _timeOffSetMinutes =  System.Web.HttpContext.Current.Session["UtcMinute"].ToString();
                _DealerId =  System.Web.HttpContext.Current.Session["DealerId"].ToString();

                ViewBag.Userid = _LoginUserId;
                ViewBag.UserName = _LoginUserName;
                ViewBag.UtcMinutes = _timeOffSetMinutes;
                ViewBag.DealerId = _DealerId;
                return View();
            }
            catch (Exception ex)
            {
                // Rethrows without writing an error entry, unlike the other actions.
                throw ex;
            }

        }

        /// <summary>
        /// The view model is the open tickets for one assignee type, and the matching closed
        /// tickets travel in ViewBag.CloseTicketList. Matching is exact, as in Index, so a null or
        /// unknown assignedToType produces two empty lists.
        /// </summary>
        public ActionResult TicketAdministrationDealer_GetTicketHistory(string assignedToType)
        {
            // Start entry: action name plus the current time in the configured format.
            objLog.AddLogFile("TicketAdministrationDealer_GetTicketHistory", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);

            try
            {
                objTicketDealerAdministrationRepository = new TicketAdministration_DealerRepository();
                var openmodel = objTicketDealerAdministrationRepository.GetOpenTicketHistory().Where(w => w.AssignedTo.Equals(assignedToType)).ToList();
                var closemodel = objTicketDealerAdministrationRepository.GetCloseTicketHistory().Where(w => w.AssignedTo.Equals(assignedToType)).ToList();

                ViewBag.CloseTicketList = closemodel;
                // End entry: timestamp only, written just before the successful return.
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return PartialView(openmodel);
            }
            catch (Exception ex)
            {
                // Only ex.Message is kept in the error log. The end timestamp is still written
                // before the exception propagates.
                objLog.ErrorLogFile("TicketAdministration_GetTicketHistory", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }

        }

        //===========Start Rest Api Calling EPS Non EPS===================

        public string IsUserAllowEPS()
        {
            // Posts the session user id as the AuthEngineId form parameter to the EPS endpoint
            // under the configured REST base address. It returns the raw response body without
            // parsing it. Any exception is logged and turned into the string "NA", so a caller has
            // to tell "NA" apart from real body content.
            try
            {
                _LoginUserId =  System.Web.HttpContext.Current.Session["UserId"].ToString();

                RestClient client = new RestClient(_RestClientUrl);
                // The query-string flags are fixed; only the AuthEngineId parameter changes per
                // user.
                RestRequest request = new RestRequest("Api/EPS?role=tru&geteps=yes&seteps=yes&iseps=yes", Method.POST);

                request.AddParameter("AuthEngineId", _LoginUserId);

                // Synchronous call, so the request thread waits for the remote reply.
                IRestResponse response = client.Execute(request);
                if (response != null)
                {
                    return response.Content;
                }
                else
                {
                    objLog.ErrorLogFile("IsUserAllowEPS", "API call failed: " + response.StatusDescription, path, errorlogtf);
                    return null;
                }
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("TicketRepository_GetTicketStatusList", ex.Message, path, errorlogtf);
                return "NA";
            }
        }

        //==================End==========================

        public ActionResult TicketAdministrationDealer_GetTicketDetails_Old(string ticketId, string ticketStatus)
        {
            // Builds the full detail view in one request. Ticket rows are loaded first, and their
            // registration, contact number and route id then key the owner, vehicle,
            // model-tagging, non-owner customer and route lookups.
            objLog.AddLogFile("TicketAdministrationDealer_GetTicketDetails", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);

            try
            {
                objTicketDealerAdministrationRepository = new TicketAdministration_DealerRepository();
                var model = objTicketDealerAdministrationRepository.Restful_GetOpenCloseTicketDetails(ticketId, ticketStatus);
                // TempData keeps the ticket rows available to the next request only.
                TempData["TicketDetailsForUpdate"] = model;

                string VRegistrationNo = ""; string CustomerContactNo = ""; int RouteId = 0;
                string Routename = ""; string VModelNo = ""; string VehicleTagging = "";

                // When several rows come back, the last row's values win. With no rows, the
                // lookups below run with an empty registration, an empty contact number and route
                // id 0. ToString on a null VehicleRegisterNumber throws.
                foreach (var item in model)
                {
                    VRegistrationNo = item.VehicleRegisterNumber.ToString();
                    CustomerContactNo = item.CustomerContactNo;
                    RouteId = item.RouteId;
                }

                var ownerresult = objTicketDealerAdministrationRepository.GetCustomerOwnerDetails(VRegistrationNo);
                ViewBag.OwnerDetails = ownerresult;

                var vehicleresult = objTicketDealerAdministrationRepository.GetVehicleDetailsRegistrationNoWise(VRegistrationNo);
                ViewBag.VehicleDetails = vehicleresult;

                // The last vehicle row supplies the model number. The loop below keeps the tagging
                // of the last model whose VehicleTypeId equals it, or "" when none match.
                foreach (var item in vehicleresult)
                {
                    VModelNo = item.ModelNumber;
                }
                foreach (var item in objTicketDealerAdministrationRepository.GetVehicleModelList().Where(w => w.VehicleTypeId.Equals(VModelNo)))
                {
                    VehicleTagging = item.VehicleTypeTagging;
                }

                ViewBag.ModelTagging = VehicleTagging;

                // The repository is queried by contact number, then narrowed in memory to an exact
                // CustomerMobile1 match, the same registration and CustomerVehicleIsOwnwer false.
                // Example: two records for that mobile and registration, one owner and one not,
                // leave only the non-owner.
                var customer = objTicketDealerAdministrationRepository.GetCustomerDetails("", CustomerContactNo, "").ToList()
                    .Where(w => w.CustomerMobile1.Equals(CustomerContactNo)).ToList()
                    .Where(w => w.VehicleRegistrationNumber.Equals(VRegistrationNo)).ToList()
                    .Where(w => w.CustomerVehicleIsOwnwer.Equals(false)).ToList();

                ViewBag.CustomerDetails = customer;

                // Route name of the last route whose Id equals RouteId, or "" when none match.
                foreach (var item in objTicketDealerAdministrationRepository.GetRoutesList().Where(w => w.Id.Equals(RouteId)))
                {   
                    Routename = item.Name; 
                }
                ViewBag.Route = Routename;

                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return PartialView(model);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("TicketAdministrationDealer_GetTicketDetails", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }

        }

        /// <summary>
        /// Loads only the ticket rows and the route name. Owner, driver, vehicle and escalation
        /// data come from the separate JSON and partial actions below, which take the registration,
        /// contact number, dealer id or tagging as parameters.
        /// </summary>
        public ActionResult TicketAdministrationDealer_GetTicketDetails(string ticketId, string ticketStatus)
        {
            objLog.AddLogFile("TicketAdministrationDealer_GetTicketDetails", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);

            try
            {
                objTicketDealerAdministrationRepository = new TicketAdministration_DealerRepository();
                List<TicketOpenCloseModel> model = new List<TicketOpenCloseModel>();
                model = objTicketDealerAdministrationRepository.Restful_GetOpenCloseTicketDetails(ticketId, ticketStatus);

                string Route = "";
                int RouteId = 0;

                // RouteId comes from the last row and stays 0 when the list is empty. In that case
                // the route lookup below only finds a route whose Id is 0.
                foreach (var item in model)
                {
                    RouteId = item.RouteId;
                }

                foreach (var item in objTicketDealerAdministrationRepository.GetRoutesList().Where(w => w.Id.Equals(RouteId)))
                {
                    Route = item.Name;
                }
                ViewBag.Route = Route;
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return PartialView(model);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("TicketAdministrationDealer_GetTicketDetails", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }

        }

        /// <summary>
        /// JSON form of the driver lookup. Data is always true on success, and AllowGet permits GET
        /// requests.
        /// </summary>
        public ActionResult TicketAdministrationDealer_GetOpencloseTicketDriverDetails(string CustomerContactNo, string VRegistrationNo)
        {
            objLog.AddLogFile("TicketAdministrationDealer_GetOpencloseTicketDriverDetails", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);

            try
            {
                objTicketDealerAdministrationRepository = new TicketAdministration_DealerRepository();
                // Unlike the detail view, this filter does not re-check CustomerMobile1. Any
                // record the repository returns for the contact number passes if its registration
                // matches and it is not the owner.
                var customer = objTicketDealerAdministrationRepository.GetCustomerDetails("", CustomerContactNo, "").ToList()
                    .Where(w => w.VehicleRegistrationNumber.Equals(VRegistrationNo)).ToList()
                    .Where(w => w.CustomerVehicleIsOwnwer.Equals(false)).ToList();
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return Json(new { Data = true, CustomerDetails = customer }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("TicketAdministrationDealer_GetOpencloseTicketDriverDetails", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// Returns the owner lookup for one registration as JSON, with the same constant Data flag.
        /// </summary>
        public ActionResult TicketAdministrationDealer_GetOpencloseTicketOwnerDetails(string VRegistrationNo)
        {
            objLog.AddLogFile("TicketAdministrationDealer_GetOpencloseTicketOwnerDetails", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);

            try
            {
                objTicketDealerAdministrationRepository = new TicketAdministration_DealerRepository();
                var ownerresult = objTicketDealerAdministrationRepository.GetCustomerOwnerDetails(VRegistrationNo);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return Json(new { Data = true, OwnerDetails = ownerresult }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("TicketAdministrationDealer_GetOpencloseTicketOwnerDetails", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// Returns the vehicle rows together with the tagging and type name of their model as JSON.
        /// </summary>
        public ActionResult TicketAdministrationDealer_GetOpencloseTicketVehicleDetails(string VRegistrationNo)
        {
            objLog.AddLogFile("TicketAdministrationDealer_GetOpencloseTicketVehicleDetails", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);

            try
            {
                objTicketDealerAdministrationRepository = new TicketAdministration_DealerRepository();
                string VModelNo = "";
                string VModelTypeName = "";
                string VehicleTagging = "";
                var vehicleresult = objTicketDealerAdministrationRepository.GetVehicleDetailsRegistrationNoWise(VRegistrationNo);

                foreach (var item in vehicleresult)
                {
                    VModelNo = item.ModelNumber;
                }
                // Tagging and type name both come from the last model whose VehicleTypeId equals
                // the last vehicle row's model number. Both stay "" when the vehicle has no rows
                // or no model matches.
                foreach (var item in objTicketDealerAdministrationRepository.GetVehicleModelList().Where(w => w.VehicleTypeId.Equals(VModelNo)))
                {
                    VehicleTagging = item.VehicleTypeTagging;
                    VModelTypeName = item.VehicleTypeName;
                }

                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return Json(new { Data = true, VehicleDetails = vehicleresult, ModelTagging = VehicleTagging, VehicleTypeName = VModelTypeName }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("TicketAdministrationDealer_GetOpencloseTicketVehicleDetails", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }

        }

        /// <summary>
        /// Hands only the EscalationLevelList of the repository result to the partial view.
        /// </summary>
        public ActionResult TicketAdministrationDealer_GetOpencloseTicketEscalationMembersDetails(string dealer_id, string vehicle_tagging)
        {
            objLog.AddLogFile("TicketAdministrationDealer_GetOpencloseTicketEscalationMembersDetails", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);

            try
            {
                objTicketDealerAdministrationRepository = new TicketAdministration_DealerRepository();
                // Dereferences the result directly, so a null result throws here and is logged and
                // rethrown.
                var result = objTicketDealerAdministrationRepository.GetEscalationMemberDetailsDealerVehicleTypeWise(dealer_id, vehicle_tagging).EscalationLevelList;
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return PartialView(result);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("TicketAdministrationDealer_GetOpencloseTicketEscalationMembersDetails", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }

        }

        /// <summary>
        /// Fills ViewBag with the ticket's fields, the statuses the user may pick next, the reason
        /// lists, the dealer's own vans and the ticket's activity history. The partial view gets no
        /// model.
        /// </summary>
        [HttpPost]
        public ActionResult TicketAdministrationDealer_ShowTicketActivityOpenClose(string ticketId, string ticketStatus)
        {
            objLog.AddLogFile("TicketAdministrationDealer_ShowTicketActivityOpenClose", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objTicketDealerAdministrationRepository = new TicketAdministration_DealerRepository();
                objDropDownDataRepository = new DropDownDataRepository();
                List<OpenTicketActivityDetails> openresult = null;
                List<CloseTicketActivityDetails> closeresult = null;
                TicketModel updatemodel = new TicketModel();
                string comment = "";
                string ticketcomment = "";
                int ticketStatusId = 0;
                string AssignedTo = "";

                List<TicketOpenCloseModel> TicketDetailsModel = new List<TicketOpenCloseModel>();
                TicketDetailsModel = objTicketDealerAdministrationRepository.Restful_GetOpenCloseTicketDetails(ticketId, ticketStatus);
                ViewBag.TicketDetailsUpdate = TicketDetailsModel;

                foreach (TicketOpenCloseModel ticket in TicketDetailsModel)
                {
                    ViewBag.ticketId = ticket.TicketIdAlias;
                    // An alias containing an uppercase "P" is shown as vehicle type "EPS".
                    // GetChassisNoByEOSApiSearch applies the same test to switch to engine-number
                    // search.
                    if (ticket.TicketIdAlias.Contains("P"))
                        ViewBag.VehicleType = "EPS";
                    else
                        ViewBag.VehicleType = ticket.VehicleType;

                    ViewBag.VRegistrationNo = ticket.VehicleRegisterNumber;
                    ViewBag.ticketDefaultSla = ticket.DefaultSlaTime; 
                    ViewBag.TicketStatus = ticket.TicketStatus;
                    ViewBag.OpportunityLossReason = ticket.OpportunityLossReason;
                    ViewBag.ChassisNo = ticket.ChassisNumber;
                    ViewBag.OdometerReading = ticket.OdoMeter;
                    ViewBag.PreviousOdometerReading = ticket.PreviousOdometerReading;
                    // The status id and AssignedTo of the last row drive the filtering below. With
                    // no rows they stay 0 and "".
                    ticketStatusId = ticket.TicketStatus;
                    AssignedTo = ticket.AssignedTo;

                    // Splitting on both \r and \n and then concatenating joins the lines with no
                    // separator. Example: "a\r\nb" splits into "a", "", "b" and becomes "ab".
                    if (ticket.SuggestionComment == null) { comment = ""; }
                    else { comment = ticket.SuggestionComment.ToString(); }
                    var commentarr = comment.Split('\r', '\n');
                    foreach (var line in commentarr)
                    {
                        // ticketcomment is declared outside the row loop, so comments from several
                        // rows are appended to one another.
                        ticketcomment += line;
                    }

                    ViewBag.DescriptionMultiline = ticketcomment;
                    updatemodel.SuggestionComment = ticketcomment;
                }
                // Sorting by SequenceNo matters because the first two branches below remove
                // entries by position, not by Id.
                var resultticketstatus = objTicketDealerAdministrationRepository.GetTicketStatusList().OrderBy(o => o.SequenceNo).ToList();
                // Single throws InvalidOperationException unless exactly one status has Id 8. The
                // catch rethrows it, so the whole view fails.
                resultticketstatus.Remove(resultticketstatus.Single(s => s.Id == 8));
                // Statuses 5 and 7 cut the list by position. RemoveRange(0, 4) drops the first
                // four entries by sequence, so fewer than six entries left after removing Id 8
                // raises ArgumentException.
                if (ticketStatusId == 5 || ticketStatusId == 7) //close
                {
                        resultticketstatus.RemoveRange(0, 4);
                        resultticketstatus.RemoveAt(1); // Declined: the ids by sequence are 5, 6, 7, 9 here
                        // Using the order noted above, RemoveAt(1) leaves 5, 7, 9. Status 5 then
                        // removes index 1 and keeps 5, 9; status 7 removes index 0 and keeps 7, 9.
                        // Either way the ticket keeps its own status plus 9.
                        if (ticketStatusId == 5)
                        {
                            resultticketstatus.RemoveAt(1);
                        }
                        else
                        {
                            resultticketstatus.RemoveAt(0);
                        }
                    ViewBag.TicketStatusList = resultticketstatus;   
                }
                else if (ticketStatusId == 6) //reassign
                {
                    // Keeps every entry from the eighth by sequence onward. With fewer than seven
                    // entries after removing Id 8, this throws ArgumentException.
                    resultticketstatus.RemoveRange(0, 7);
                    ViewBag.TicketStatusList = resultticketstatus;
                }
                else if (ticketStatusId == 9) //Closed(paid)
                {
                    // Offers only Ids 3 and 4, in sequence order, as a new list;
                    // resultticketstatus itself is left unchanged.
                    ViewBag.TicketStatusList = resultticketstatus.Where(r=> r.Id == 3 || r.Id == 4).ToList();
                }
                else
                {
                    // The general case compares Ids, not sequence numbers. Every status with a
                    // lower Id than the current one is removed, while the current status stays
                    // unless a rule below removes it.
                    var TicketPreviousStatus = resultticketstatus.Where(r => r.Id < ticketStatusId).ToList();

                    // Ids 5 and 7 are always removed here. If either is absent, FirstOrDefault
                    // yields null and List.Remove(null) simply returns false.
                    var assigntodealerepslevel = resultticketstatus.FirstOrDefault(r => r.Id == 5);
                    var assigntodealer = resultticketstatus.FirstOrDefault(r => r.Id == 7);

                    foreach (var item in TicketPreviousStatus)
                    {
                        resultticketstatus.Remove(item);
                    }
                    resultticketstatus.Remove(assigntodealerepslevel);
                    resultticketstatus.Remove(assigntodealer);

                    // Reassign (Id 6) is dropped for "dealer" and "van". For any other assignee it
                    // is dropped once the status is above 2; at status 1 or 2, Id 1 is removed
                    // instead. Example for "eps": status 1 leaves 2, 3, 4, 6, and status 3 leaves
                    // 3, 4, besides any other Ids in the list. For "dealer" at status 1, the
                    // result is 1, 2, 3, 4.
                    if ((AssignedTo == "dealer") || (AssignedTo == "van"))
                    {
                        var reassign = resultticketstatus.FirstOrDefault(w => w.Id == 6);
                        if (reassign != null)
                        {
                            resultticketstatus.Remove(reassign);
                        }
                    }
                    else if (ticketStatusId > 1 && ticketStatusId != 2)
                    {
                        var reassigned = resultticketstatus.FirstOrDefault(r => r.Id == 6);
                        if (reassigned != null)
                        {
                            resultticketstatus.Remove(reassigned);
                        }
                    }
                    else
                    {
                        var created = resultticketstatus.FirstOrDefault(r => r.Id == 1);
                        if (created != null)
                        {
                            resultticketstatus.Remove(created);
                        }
                        
                    }

                    // Id 9 is never offered in the general case.
                    var closed = resultticketstatus.FirstOrDefault(w => w.Id == 9);
                    if (closed != null)
                    {
                        resultticketstatus.Remove(closed);
                    }
                    var notraised = resultticketstatus.FirstOrDefault(w => w.Id == 8);
                    if (notraised != null)
                    {
                        resultticketstatus.Remove(notraised);
                    }
                    ViewBag.TicketStatusList = resultticketstatus;
                }
                // The reason lists do not depend on the ticket; they only fill dropdowns.
                var openreasonresult = objDropDownDataRepository.GetOpprtunityLostReasonsList();
                ViewBag.OpportunityLostReasonList = openreasonresult;

                var closereasonresult = objDropDownDataRepository.GetAllDelayedReasonMorethan24Hrs();
                ViewBag.ReasonForcloseTicketmorethan24Hrs = closereasonresult;
                // Uses the state of the first ticket row (null when there are none) and an empty
                // limit string.
                ViewBag.DealersOwnVanList = objTicketDealerAdministrationRepository.GetDealersOwnVansList(TicketDetailsModel.Select(s => s.StateName).FirstOrDefault(), "");

                // Only the exact string "close" loads closed-ticket activity. Any other value,
                // including null, loads open-ticket activity. The unused list is set to null
                // explicitly.
                if (ticketStatus == "close")
                {
                    closeresult = objTicketDealerAdministrationRepository.GetCloseTicketActivityDetails(ticketId);
                    ViewBag.OpenTicketActivity = null;
                    ViewBag.CloseTicketActivity = closeresult;
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return PartialView();
                }
                else
                {
                    openresult = objTicketDealerAdministrationRepository.GetOpenTicketActivityDetails(ticketId);
                    ViewBag.OpenTicketActivity = openresult;
                    ViewBag.CloseTicketActivity = null;
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return PartialView();
                }

            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("TicketAdministrationDealer_ShowTicketActivityOpenClose", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }

        }

        /// <summary>
        /// Gates a status update by the model's AssignedTo. Dealer tickets always reach the
        /// repository. Van tickets reach it only under the conditions below. Every other value is
        /// refused without a repository call.
        /// </summary>
        [HttpPost]
        public ActionResult TicketAdministration_UpdateTicketOpenClose(TicketModel model)
        {
            objLog.AddLogFile("TicketAdministrationDealer_UpdateTicketOpenClose", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);

            try
            {
                objTicketDealerAdministrationRepository = new TicketAdministration_DealerRepository();

                TicketModel result_obj = new TicketModel();

                if (model.AssignedTo == "dealer")
                {
                    result_obj = objTicketDealerAdministrationRepository.UpdateTicketDetails(model);
                    // Status "1" means success, echoing the ticket id, the target status and the
                    // repository message. "2" means failure with the repository message. Anything
                    // else fails with the configured update_ticket_failed text.
                    if (result_obj.Status.ToString() == "1")
                    {
                        return Json(new { Data = true,TicketId = model.TicketId , TicketStatus = model.TicketStatus , Msg = result_obj.Message  });
                    }
                    else if (result_obj.Status.ToString() == "2")
                    {
                        return Json(new { Data = false, Msg = result_obj.Message });

                    }
                    else
                    {
                        return Json(new { Data = false, Msg = Convert.ToString(ConfigurationManager.AppSettings["update_ticket_failed"]) });
                     }
                }
                else if (model.AssignedTo == "van")
                {
                    // A van ticket passes when its current status is 3 or 9, or the requested
                    // status is 2 or 4. Example: current 5 with target 3 is refused, while current
                    // 5 with target 4 passes.
                    if (model.CurrentTicketStatus == 3 || model.CurrentTicketStatus == 9 || model.TicketStatus == 2 || model.TicketStatus == 4)
                    {
                        // A current status of 9 overrides the request. Current 9 with target 4 is
                        // saved and echoed as 9.
                        if (model.CurrentTicketStatus == 9)
                        { 
                            model.TicketStatus = 9; 
                        }
                        result_obj = objTicketDealerAdministrationRepository.UpdateTicketDetails(model);
                        if (result_obj.Status.ToString() == "1")
                        {
                            return Json(new { Data = true, TicketId = model.TicketId, TicketStatus = model.TicketStatus, Msg = result_obj.Message });
                        }
                        else if (result_obj.Status.ToString() == "2")
                        {
                            return Json(new { Data = false, Msg = result_obj.Message });

                        }
                        else
                        {
                            return Json(new { Data = false, Msg = Convert.ToString(ConfigurationManager.AppSettings["update_ticket_failed"]) });
                        }

                    }
                    // Van tickets that fail the check above get this fixed message.
                    return Json(new { Data = false, Msg = "Please update Van reached status from EOS app for updating comments in “In Progress” Status" });
                }
                // Any other AssignedTo, including null or "eps", gets the same fixed message
                // without touching the repository.
                return Json(new { Data = false, Msg = "Please update Van reached status from EOS app for updating comments in “In Progress” Status" });
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("TicketAdministrationDealer_UpdateTicketOpenClose", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// Returns the repository's engine-number matches for the search text as a bare JSON list.
        /// </summary>
        public JsonResult GetEngineNoByEOSApiSearch(string chassisBySearch)
        {
            objLog.AddLogFile("GetEngineNoByEOSApiSearch", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objTicketDealerAdministrationRepository = new TicketAdministration_DealerRepository();
                List<Engine_SRCH_Model> EngineNosList = new List<Engine_SRCH_Model>();
                EngineNosList = objTicketDealerAdministrationRepository.GetEngineNoByEOSApiSearch(chassisBySearch);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return Json(EngineNosList, JsonRequestBehavior.AllowGet);
            }
            catch(Exception ex)
            {
                objLog.ErrorLogFile("GetEngineNoByEOSApiSearch", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// Chooses between engine and chassis search by ticket alias. A null ticketID throws on
        /// Contains and is logged and rethrown.
        /// </summary>
        public JsonResult GetChassisNoByEOSApiSearch(string chassisBySearch, string ticketID)
        {
            objLog.AddLogFile("GetChassisNoByEOSpiSearch", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                // Aliases containing an uppercase "P" search engine numbers; all others search
                // chassis numbers. Both results are returned as a bare JSON list, but of different
                // model types.
                if (ticketID.Contains("P") ){
                    objTicketDealerAdministrationRepository = new TicketAdministration_DealerRepository();
                    List<Engine_SRCH_Model> EngineNosList = new List<Engine_SRCH_Model>();

                    EngineNosList = objTicketDealerAdministrationRepository.GetEngineNoByEOSApiSearch(chassisBySearch);
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return Json(EngineNosList, JsonRequestBehavior.AllowGet);
                }
                else
                {
                    objTicketDealerAdministrationRepository = new TicketAdministration_DealerRepository();
                    List<CHASSIS_SRCH_Model> ChassisNosList = new List<CHASSIS_SRCH_Model>();
                    ChassisNosList = objTicketDealerAdministrationRepository.GetChassisNoByEOSApiSearch(chassisBySearch);
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return Json(ChassisNosList, JsonRequestBehavior.AllowGet);
                }
                
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("GetChassisNoByEOSpiSearch", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// Passes the chassis number and ticket alias through to the repository and returns its
        /// single odometer result as JSON.
        /// </summary>
        public JsonResult GetOdoMeterBYChassisNo(string chassisNumber, string ticketIDAlias)
        {
            objLog.AddLogFile("GetOdoMeterBYChassisNo", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objTicketDealerAdministrationRepository = new TicketAdministration_DealerRepository();
                CHASSIS_ODOMETER_Model OdoMeterList = new CHASSIS_ODOMETER_Model();
                OdoMeterList = objTicketDealerAdministrationRepository.GetOdoMeterBYChassisNumber(chassisNumber, ticketIDAlias);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return Json(OdoMeterList, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("GetChassisNoByEOSpiSearch", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }

        }

        /// <summary>
        /// Returns the partial view with no model or ViewBag data.
        /// </summary>
        public ActionResult TicketAdministration_DealerReassignTicket()
        {
            return PartialView();
        }

        /// <summary>
        /// The limit is passed through as a string without parsing. The van list is wrapped under
        /// Data in the JSON reply.
        /// </summary>
        public JsonResult GetDealersOwnVan(string StateName, string limit)
        {
            objLog.AddLogFile("TicketAdministrationDealer_GetAllNearestVansDealers", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);

            try
            {
                objTicketDealerAdministrationRepository = new TicketAdministration_DealerRepository();
                List<DealersOwnVanModel> obj = new List<DealersOwnVanModel>();
                obj = objTicketDealerAdministrationRepository.GetDealersOwnVansList(StateName, limit);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return Json(new { Data = obj }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("TicketAdministrationDealer_GetAllNearestVansDealers", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }
        /// <summary>
        /// Plain partial view with no model.
        /// </summary>
        public ActionResult Ticket_GetDealerTicketReasonView()
        {
            return PartialView();
        }
        /// <summary>
        /// Plain partial view with no model.
        /// </summary>
        public ActionResult Ticket_GetDealerTicketReassignReasonView()
        {
            return PartialView();
        }
    }
}
