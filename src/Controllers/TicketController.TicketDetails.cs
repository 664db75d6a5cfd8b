/*
 * Serves the lookup requests behind the ticket screens. Each action builds a new
 * TicketAdministrationRepository into the shared objTicketAdministrationRepository field, queries
 * it, and filters the rows in memory with LINQ. It then returns either a JSON payload or a partial
 * view. Every action follows one logging pattern: an entry line tagged with its name and a
 * timestamp in the dateTimeFormat app setting, an exit line before returning, and on failure an
 * error line with the exception message, an exit line and a rethrow. The ticket-details actions
 * also put rows in TempData under "TicketDetailsForUpdate" for a later request, and put the route
 * name in ViewBag for their views.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web.Mvc;
using NORROFEN.Models.Ticket;
using LoggingHelper;

namespace NORROFEN.Controllers
{
    public partial class TicketController : Controller
    {
        #region GetCustomerContactNo

        /// <summary>
        /// Fetches customers by registration number only, with the contact and third filters passed
        /// as empty strings. It keeps non-archived rows whose CustomerName equals customerName
        /// exactly (ordinal, case-sensitive String.Equals) and returns CustomerMobile1 from the
        /// last such row. When nothing matches, ContactNo stays empty and Success is still true.
        /// </summary>
        public ActionResult GetCustomerContactNo(string VRegistrationNo, string customerName)
        {
            // The entry line gets the action name. The exit lines later get only a timestamp,
            // which marks where this call ended in the controller's path/logtf log.
            objLog.AddLogFile("TicketAdministration_GetCustomerContactNo", System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), this.path, this.logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                var ContactNo = "";
                // Each pass overwrites ContactNo, so duplicates resolve to the last one. For
                // example, two non-archived rows for the same name with mobiles X then Y return Y.
                foreach (var items in objTicketAdministrationRepository.GetCustomerDetails(VRegistrationNo, "", "").Where(w => w.Archieve == 0).ToList().Where(w => w.CustomerName.Equals(customerName)))
                {
                    ContactNo = items.CustomerMobile1;
                }
                objLog.AddLogFile(System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), this.path, this.logtf);
                // JsonRequestBehavior.AllowGet is required because MVC otherwise rejects JSON
                // results for GET requests with an InvalidOperationException.
                return Json(new { Success = (true), ContactNo = ContactNo }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                // Only the message is logged before the exit line, so each entry line still gets a
                // closing timestamp when the action fails.
                objLog.ErrorLogFile("TicketAdministration_GetCustomerContactNo", ex.Message, this.path, this.errorlogtf);
                objLog.AddLogFile(System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), this.path, this.logtf);
                throw ex;
            }
        }

        #endregion


        /// <summary>
        /// Converts every state into a dropdown item, with StateAlias as the text and StateId
        /// (already a string) as the value. It returns them sorted by alias under the key "Data"
        /// with a capital D.
        /// </summary>
        public ActionResult GetAllStateList()
        {
            objLog.AddLogFile("TicketAdministration_GetAllStateList", System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), this.path, this.logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                var states = objTicketAdministrationRepository.GetStateList();
                List<SelectListItem> items = new List<SelectListItem>();
                foreach (var item in states)
                {
                    items.Add(new SelectListItem { Text = item.StateAlias, Value = item.StateId });
                }
                objLog.AddLogFile(System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), this.path, this.logtf);
                // The sort is done on the projected items, so it orders by alias text, not by id.
                return Json(new { Success = true, Data = items.OrderBy(o => o.Text) }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("TicketAdministration_GetAllStateList", ex.Message, this.path, this.errorlogtf);
                objLog.AddLogFile(System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), this.path, this.logtf);
                throw ex;
            }
        }

        /// <summary>
        /// Builds route dropdown items, with Name as the text and the integer Id converted to a
        /// string as the value. Archived routes are not filtered out here.
        /// </summary>
        public ActionResult GetAllRoutesList()
        {
            objLog.AddLogFile("TicketAdministration_GetAllRoutesList", System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), this.path, this.logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                var routes = objTicketAdministrationRepository.GetRoutesList();
                List<SelectListItem> items = new List<SelectListItem>();
                foreach (var item in routes)
                {
                    items.Add(new SelectListItem { Text = item.Name, Value = item.Id.ToString() });
                }
                objLog.AddLogFile(System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), this.path, this.logtf);
                // The payload key is lowercase "data", unlike "Data" in the state list, so callers
                // must read each key with its exact casing.
                return Json(new { Success = true, data = items.OrderBy(o => o.Text) }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("TicketAdministration_GetAllRoutesList", ex.Message, this.path, this.errorlogtf);
                objLog.AddLogFile(System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), this.path, this.logtf);
                throw ex;
            }
        }

        #region Route Wise TAT Time 

        /// <summary>
        /// Get Route List
        /// </summary>
        /// <param name="RouteId"></param>       
        /// <returns></returns>
        public JsonResult GetRouteWiseSlaTime(int RouteId)
        {
            // Returns the complete RouteModel objects whose Id equals RouteId, not just the SLA
            // fields. An id with no route yields an empty data array rather than an error, and the
            // payload has no Success flag.
            objLog.AddLogFile("TicketAdministration_GetRouteWiseSlaTime", System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), this.path, this.logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                // Equals on the int Id compares values, so this matches the same way as ==.
                List<RouteModel> routeSlaListt = objTicketAdministrationRepository.GetRoutesList().Where(w => w.Id.Equals(RouteId)).ToList();
                objLog.AddLogFile(System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), this.path, this.logtf);
                return Json(new { data = routeSlaListt }, JsonRequestBehavior.AllowGet);

            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("TicketAdministration_GetRouteWiseSlaTime", ex.Message, this.path, this.errorlogtf);
                objLog.AddLogFile(System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), this.path, this.logtf);
                throw ex;
            }
        }

        #endregion


        /// <summary>
        /// Renders the ticket partial view after gathering related data. It fills ViewBag with the
        /// owners, the vehicles, the model tagging, the non-owner non-archived customers on the
        /// same vehicle and the route name. The registration number, contact number and route id
        /// all come from the last ticket row.
        /// </summary>
        public ActionResult TicketAdministration_GetTicketDetails_old(string ticketId, string ticketStatus)
        {
            objLog.AddLogFile("TicketAdministration_GetTicketDetails", System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), this.path, this.logtf);
            try
            {
                var VRegistrationNo = "";
                objTicketAdministrationRepository = new TicketAdministrationRepository();

                // The raw ticket rows go to both the view model and TempData, so a following
                // request can read them once.
                var data = objTicketAdministrationRepository.Restful_GetOpenCloseTicketDetails(ticketId, ticketStatus);
                TempData["TicketDetailsForUpdate"] = data;

                string CustomerContactNo = "";
                int RouteId = 0;
                var Route = "";
                string VModelNo = "";

                string ModelTagging = "";

                // Each pass overwrites the three values, so only the last row counts. With no
                // rows, the lookups run with an empty registration number and contact number and
                // RouteId 0.
                foreach (var items in data)
                {
                    // If VehicleRegisterNumber is null, ToString throws here; the catch block logs
                    // the message and rethrows.
                    VRegistrationNo = items.VehicleRegisterNumber.ToString();
                    CustomerContactNo = items.CustomerContactNo;
                    RouteId = items.RouteId;
                }

                List<CustomerOwnerModel> ownerList = objTicketAdministrationRepository.GetCustomerOwnerDetails(VRegistrationNo);
                // Owner
                ViewBag.OwnerDetails = ownerList;

                List<VehicleModel> VehicleList = objTicketAdministrationRepository.GetVehicleDetailsRegistrationNoWise(VRegistrationNo);
                // Vehicle
                ViewBag.VehicleDetails = VehicleList;

                // The model code is taken from the last vehicle, and the tagging from the last
                // vehicle-model row with that code.
                foreach (var items in VehicleList)
                {
                    VModelNo = items.ModelNumber;
                }
                foreach (var items in objTicketAdministrationRepository.GetVehicleModelList().Where(w => w.VehicleModelCode.Equals(VModelNo)))
                {
                    ModelTagging = items.VehicleTypeTagging;
                }
                ViewBag.ModelTagging = ModelTagging;

                //Driver
                var CustomerList = objTicketAdministrationRepository.GetCustomerDetails("", CustomerContactNo, "");
                // Customers are first fetched by contact number, then narrowed in three steps to
                // the same vehicle, non-owners and non-archived rows. Only the drivers of this
                // vehicle remain.
                var CustomerListVehicle = CustomerList.Where(w => w.VehicleRegistrationNumber.Equals(VRegistrationNo)).ToList();
                CustomerListVehicle = CustomerListVehicle.Where(w => w.CustomerVehicleIsOwnwer.Equals(false)).ToList();
                CustomerListVehicle = CustomerListVehicle.Where(w => w.Archieve == 0).ToList();
                ViewBag.CustomerDetails = CustomerListVehicle;


                // Route
                foreach (var items in objTicketAdministrationRepository.GetRoutesList().Where(w => w.Id.Equals(RouteId)))
                {
                    Route = items.Name;
                }
                ViewBag.Route = Route;
                objLog.AddLogFile(System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), this.path, this.logtf);
                return PartialView(data);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("TicketAdministration_GetTicketDetails", ex.Message, this.path, this.errorlogtf);
                objLog.AddLogFile(System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), this.path, this.logtf);
                throw ex;
            }

        }


        /// <summary>
        /// Loads the ticket rows, keeps one row per activity, and renders them with the route name
        /// in ViewBag.Route. Both the view and TempData get the deduplicated list.
        /// </summary>
        public ActionResult TicketAdministration_GetTicketDetails(string ticketId, string ticketStatus)
        {
            objLog.AddLogFile("Ticket_GetOpencloseTicketActivities", System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), this.path, this.logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();

                var ticketRows = objTicketAdministrationRepository.Restful_GetOpenCloseTicketDetails(ticketId, ticketStatus).ToList();

                // GroupBy keeps groups in the order their keys first appear, and FirstOrDefault
                // takes the first row of each group, which is never null. For example, rows with
                // activity ids 5, 5, 7 become two rows: the first 5 and the 7.
                var data = ticketRows.GroupBy(gb => gb.Activity_TicketActivityId).Select(se => se.FirstOrDefault()).ToList();

                TempData["TicketDetailsForUpdate"] = data;

                int RouteId = 0;
                var Route = "";
               

                // The route id is read from the full row list, and the last row wins. If no rows
                // come back, RouteId stays 0.
                foreach (var items in ticketRows)
                {
                    RouteId = items.RouteId;
                }
               
                // Archived routes are skipped, so a ticket on an archived or unknown route shows
                // an empty route name.
                foreach (var items in objTicketAdministrationRepository.GetRoutesList().Where(w => w.Archieve == 0 && w.Id.Equals(RouteId)))
                {
                    Route = items.Name;
                }
                ViewBag.Route = Route;
                objLog.AddLogFile(System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), this.path, this.logtf);
                return PartialView(data);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Ticket_GetOpencloseTicketActivities", ex.Message, this.path, this.errorlogtf);
                objLog.AddLogFile(System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), this.path, this.logtf);
                throw ex;
            }

        }





        #region Ticket_GetOpencloseTicketDriverDetails

        /// <summary>
        /// Returns the non-owner customers whose contact number matches and whose vehicle
        /// registration equals VRegistrationNo. Unlike the old details action, archived rows are
        /// kept.
        /// </summary>
        public ActionResult Ticket_GetOpencloseTicketDriverDetails(string CustomerContactNo, string VRegistrationNo)
        {
            objLog.AddLogFile("Ticket_GetOpencloseTicketDriverDetails", System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), this.path, this.logtf);
            try
            {

                objTicketAdministrationRepository = new TicketAdministrationRepository();
                //Driver
                List<CustomerModel> CustomerList = new List<CustomerModel>();
                // The filters are applied in memory after the repository call, which filters by
                // contact number only.
                CustomerList = objTicketAdministrationRepository.GetCustomerDetails("", CustomerContactNo, "").Where(w => w.VehicleRegistrationNumber.Equals(VRegistrationNo)).ToList();
                CustomerList = CustomerList.Where(w => w.CustomerVehicleIsOwnwer.Equals(false)).ToList();

                objLog.AddLogFile(System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), this.path, this.logtf);
                return Json(new { Success = true, DriverDetails = CustomerList }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Ticket_GetOpencloseTicketDriverDetails", ex.Message, this.path, this.errorlogtf);
                objLog.AddLogFile(System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), this.path, this.logtf);
                throw ex;
            }

        }

        #endregion

        #region Ticket_GetOpencloseTicketOwnerDetails

        /// <summary>
        /// Returns the owner rows for the registration number exactly as the repository gives them.
        /// </summary>
        public ActionResult Ticket_GetOpencloseTicketOwnerDetails(string VRegistrationNo)
        {
            objLog.AddLogFile("Ticket_GetOpencloseTicketOwnerDetails", System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), this.path, this.logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                List<CustomerOwnerModel> ownerList = objTicketAdministrationRepository.GetCustomerOwnerDetails(VRegistrationNo);
                // Owner
                objLog.AddLogFile(System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), this.path, this.logtf);
                return Json(new { Success = true, OwnerDetails = ownerList }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Ticket_GetOpencloseTicketOwnerDetails", ex.Message, this.path, this.errorlogtf);
                objLog.AddLogFile(System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), this.path, this.logtf);
                throw ex;
            }

        }

        #endregion

        #region Ticket_GetOpencloseTicketVehicleDetails

        /// <summary>
        /// Returns the vehicles for a registration number, plus the tagging and type name of their
        /// model. The model code comes from the last vehicle, and among non-archived model rows
        /// with that code the last one supplies both values.
        /// </summary>
        public ActionResult Ticket_GetOpencloseTicketVehicleDetails(string VRegistrationNo)
        {
            objLog.AddLogFile("Ticket_GetOpencloseTicketVehicleDetails", System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), this.path, this.logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                string VModelNo = "";
                string ModelTagging = "";
                string modelName = "";


                List<VehicleModel> VehicleList = objTicketAdministrationRepository.GetVehicleDetailsRegistrationNoWise(VRegistrationNo);

                // Vehicle
                foreach (var items in VehicleList)
                {
                    VModelNo = items.ModelNumber;
                }
                // For example, vehicles with model codes A then B look up B only. If no
                // non-archived model has that code, the tagging and name are returned empty.
                foreach (var items in objTicketAdministrationRepository.GetVehicleModelList().Where(w => w.Archieve == 0 && w.VehicleModelCode.Equals(VModelNo)))
                {
                    ModelTagging = items.VehicleTypeTagging;
                    modelName = items.VehicleTypeName;
                }

                objLog.AddLogFile(System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), this.path, this.logtf);
                // The key is lowercase "modelname" while the others are PascalCase, and callers
                // must use it as written.
                return Json(new { Success = true, VehicleDetails = VehicleList, ModelTagging = ModelTagging, modelname = modelName }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Ticket_GetOpencloseTicketVehicleDetails", ex.Message, this.path, this.errorlogtf);
                objLog.AddLogFile(System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), this.path, this.logtf);
                throw ex;
            }

        }

        #endregion

        #region Get Ticket Open Close Ticket Escalation Matrix Members Details
        /// <summary>
        /// Get Ticket Open Close Ticket Escalation Matrix Members Details
        /// </summary>
        /// <returns></returns>
        public ActionResult Ticket_GetOpencloseTicketEscalationMembersDetails(string dealer_id, string vehicle_tagging)
        {
            // Renders the escalation partial view with the level list that the repository builds
            // for a dealer and vehicle tagging. The tagging is typically the ModelTagging from the
            // vehicle-details action.
            objLog.AddLogFile("Ticket_GetOpencloseTicketEscalationMembersDetails", System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), this.path, this.logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                // Only the EscalationLevelList property of the repository result reaches the view.
                // A null result makes this line throw, and the catch block logs and rethrows.
                List<EscalationLevelList> _list = objTicketAdministrationRepository.GetEscalationMemberDetailsDealerVehicleTypeWise(dealer_id, vehicle_tagging).EscalationLevelList;
                objLog.AddLogFile(System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), this.path, this.logtf);
                return PartialView(_list);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Ticket_GetOpencloseTicketEscalationMembersDetails", ex.Message, this.path, this.errorlogtf);
                objLog.AddLogFile(System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), this.path, this.logtf);
                throw ex;

            }
        }

        #endregion


    }
}
