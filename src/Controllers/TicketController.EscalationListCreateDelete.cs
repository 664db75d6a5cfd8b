/*
 * Backs the escalation-matrix screens of the ticket controller. It lists escalation levels for a
 * state id in a paged Kendo grid, fills the create form's dropdowns, returns the dealers of a
 * chosen organization, and inserts or deletes an escalation. Every escalation read or write goes
 * through the repository's GetSetEditDeleteEscalationLevel, whose second argument is an operation
 * key read from app settings (GetAll, Count, Insert, Delete); list reads call it twice, once for
 * the rows and once for the total. Each action logs on entry and again before returning; on an
 * exception it writes an error log and rethrows. Repositories are created anew in each action and
 * kept in shared controller fields.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using NORROFEN.Models.FilterKendoGrid;
using NORROFEN.Models.Ticket;
using NORROFEN.Models.UserInventory;
using LoggingHelper;
using Kendo.Mvc.UI;
using NORROFEN.Models.Inventory;
using Kendo.Mvc.Extensions;

namespace NORROFEN.Controllers
{
    public partial class TicketController : Controller
    {
        #region Manage Escalation 

        /// <summary>
        /// Renders the first grid page: offset 0, the controller's _pageSize, no filter, scoped by
        /// stateId, which the view receives as ViewBag.OrganizationId.
        /// </summary>
        public ActionResult ManageEscalation_Details(string dealerId, int stateId)
        {
            objLog.AddLogFile("ManageEscalation_Details", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                // Rows come from EscalationMatrixList of the GetAll call; the Count call below
                // returns the same query's total in TicketCount.
                List<EscalationMatrix> objEsclation = objTicketAdministrationRepository.GetSetEditDeleteEscalationLevel(null, ConfigurationManager.AppSettings["GetAll"], null, null, _pageSize, 0, null, stateId).EscalationMatrixList;
                int count = objTicketAdministrationRepository.GetSetEditDeleteEscalationLevel(null, ConfigurationManager.AppSettings["Count"], null, null, _pageSize, 0, null, stateId).TicketCount;
                ViewBag.pageSize = _pageSize;
                // The total is the unfiltered row count for the state, so the grid can size its
                // pager before any paging request is made.
                ViewBag.total = count;

                ViewBag.OrganizationId = stateId;
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return PartialView(objEsclation);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ManageEscalation_Details", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// Serves later grid pages. The skip is PageSize * (Page - 1); for example, page 3 with
        /// page size 10 skips 20 rows, so paging happens in the repository, not in memory.
        /// </summary>
        public ActionResult ManageEscalation_Details_Pager([DataSourceRequest] DataSourceRequest request, int stateId, int total)
        {
            objLog.AddLogFile("ManageEscalation_Details_Pager", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                string whereCondition = null;
                // Only when the grid sends filters is the raw "filter" request parameter turned
                // into a where clause; otherwise whereCondition stays null and the repository
                // applies no filter.
                if (request.Filters.Count > 0)
                {
                    whereCondition = FilterKendoGrid.CreateFilterQueryEscalation(System.Web.HttpContext.Current.Request.Params["filter"]);
                }
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                List<EscalationMatrix> objEsclation = objTicketAdministrationRepository.GetSetEditDeleteEscalationLevel(null, ConfigurationManager.AppSettings["GetAll"], null, null, request.PageSize, (request.PageSize * (request.Page - 1)), whereCondition, stateId).EscalationMatrixList;
                int count = objTicketAdministrationRepository.GetSetEditDeleteEscalationLevel(null, ConfigurationManager.AppSettings["Count"], null, null, request.PageSize, (request.PageSize * (request.Page - 1)), whereCondition, stateId).TicketCount;
                // ToDataSourceResult would page the already-paged list a second time, so Total and
                // Data are both overwritten below with the repository's own values.
                DataSourceResult data = objEsclation.ToDataSourceResult(request);
                // With no filter, the total passed in by the caller is used unchanged; with a
                // filter, the Count query's result is used, since the filtered total differs from
                // the full one.
                if (whereCondition == null)
                {
                    data.Total = total;
                }
                else
                {

                    data.Total = count;
                }
                // If Data were left as ToDataSourceResult produced it, any page after the first
                // would come back empty, because the list holds only the current page's rows.
                data.Data = objEsclation;
                return Json(data);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Ticket_Close_Pager", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// Builds the empty create form. It fills dropdown sources for organizations, states,
        /// services and vehicle type taggings, each sorted by display text.
        /// </summary>
        [HttpGet]
        public ActionResult CreateEscalation()
        {
            objLog.AddLogFile("ManageEscalation_CreateEscalation", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                objUserInventoryRepository = new UserInventoryRepository();
                objInventoryRepository = new InventoryModelRepository();

                List<OrganizationModel> objOrOrganizationModel = objUserInventoryRepository.GetOrganizationList();
                List<SelectListItem> objOrOrganizationModelList = new List<SelectListItem>();
                foreach (OrganizationModel Item in objOrOrganizationModel)
                {
                    // Organization options show the name and carry the numeric Id as a string
                    // value.
                    objOrOrganizationModelList.Add(new SelectListItem
                    {
                        Text = Item.OrganizationName,
                        Value = Item.Id.ToString()
                    });
                }
                ViewBag.OrganizationList = objOrOrganizationModelList.OrderBy(o => o.Text);


                List<StateModel> lstState = objUserInventoryRepository.GetStateList();
                List<SelectListItem> lstStateList = new List<SelectListItem>();
                foreach (StateModel Item in lstState)
                {
                    // State options show StateAlias and carry StateId as the value.
                    lstStateList.Add(new SelectListItem
                    {
                        Text = Item.StateAlias,
                        Value = Item.StateId
                    });
                }
                ViewBag.StateList = lstStateList.OrderBy(o => o.Text);


                // The service dropdown starts with no options.
                List<SelectListItem> ServiceTypelist = new List<SelectListItem>();

                ViewBag.Service = ServiceTypelist;
                // Vehicle type taggings are read from the full vehicle model list, then
                // de-duplicated and sorted, so each tagging appears once.
                ViewBag.VehicleTypeTagging = objTicketAdministrationRepository.GetVehicleModelList().Select(s => s.VehicleTypeTagging).Distinct().OrderBy(o => o).ToList();


                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return PartialView();
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ManageEscalation_CreateEscalation", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// Returns, as JSON that GET requests may receive, the dealer options for one organization.
        /// Each option's text is the dealer name with its id, and its value is DealerId.
        /// </summary>
        public ActionResult GetDealerListOrganizationWise(int organizationId)
        {

            objLog.AddLogFile("ManageEscalation_GetDealerListOrganizationWise", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {

                objTicketAdministrationRepository = new TicketAdministrationRepository();
                objInventoryRepository = new InventoryModelRepository();
                // Requires a logged-in session; if UserId is missing, ToString throws, and the
                // catch logs the error and rethrows it.
                string logonUserId = Session["UserId"].ToString();

                // Dealers flagged IsDeleted are dropped before the options are built.
                List<DealerListOrganizationWise> objDealerListOrganizationWise = objTicketAdministrationRepository.GetDealerListOrganizationWise(organizationId).Where(p => !p.IsDeleted).ToList();

                List<SelectListItem> objDealerListOrganizationWiseList = new List<SelectListItem>();
                foreach (DealerListOrganizationWise Item in objDealerListOrganizationWise)
                {
                    objDealerListOrganizationWiseList.Add(new SelectListItem
                    {
                        Text = Item.sDlrNamewithDealerId,
                        Value = Item.DealerId
                    });
                }

                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return Json(new { status = true, organizationDealerList = objDealerListOrganizationWiseList }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ManageEscalation_GetDealerListOrganizationWise", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }


        /// <summary>
        /// Saves a new escalation after turning form fields into the stored shape. Vehicle taggings
        /// become one comma-joined string, and the email and SMS choices become notification_type.
        /// </summary>
        [HttpPost]
        public ActionResult CreateEscalation(EscalationMatrix model)
        {
            objLog.AddLogFile("ManageEscalation_CreateEscalation", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                // dealer_name holds the selected dealer id from the form; it is copied to
                // dealer_name_id, which the success response echoes back.
                model.dealer_name_id = model.dealer_name;
                string vehiclevalues = null;
                // van_type is set only when at least one tagging was chosen; otherwise it keeps
                // whatever value was bound.
                if (model.VehicleTaggingList != null && model.VehicleTaggingList.Count > 0)
                {
                    foreach (string vehicle in model.VehicleTaggingList)
                    {
                        vehiclevalues = vehiclevalues + vehicle + ",";
                    }
                    // Removes the trailing comma: ["A","B"] builds "A,B," and becomes "A,B".
                    vehiclevalues = vehiclevalues.Remove(vehiclevalues.Length - 1);
                    model.van_type = vehiclevalues;
                }

                // Either field of a channel, the type or its address list, counts as that channel
                // being chosen. With both channels chosen, the value is "EmailType,SMSType"; for
                // example, EmailType "E" with SMSType null but phones set gives "E,".
                if ((model.EmailType != null || model.emails != null) && (model.SMSType != null || model.phones != null))
                {
                    model.notification_type = model.EmailType + "," + model.SMSType;
                }
                else if (model.EmailType != null || model.emails != null)
                {
                    model.notification_type = model.EmailType;
                }
                else
                {
                    // This branch also runs when neither channel is chosen, so notification_type
                    // then takes SMSType, which may be null.
                    model.notification_type = model.SMSType;
                }


                // A Status of "1" from the Insert operation means success; any other status
                // returns status false. The response then echoes the dealer and organization ids.
                if (objTicketAdministrationRepository.GetSetEditDeleteEscalationLevel(model.id, ConfigurationManager.AppSettings["Insert"], null, model, 0, 0, null, model.organization_id).Status == "1")
                {
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return Json(new { status = true, dealer_name = model.dealer_name_id, organizationid = model.organization_id }, JsonRequestBehavior.AllowGet);
                }
                else
                {
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return Json(new { status = false }, JsonRequestBehavior.AllowGet);
                }
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ManageEscalation_CreateEscalation", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// Deletes one escalation by id, with no model, filter or organization scope. A Status of
        /// "1" maps to status true, and any other status to false.
        /// </summary>
        [HttpPost]
        public ActionResult DeleteEscalation(string escalationId)
        {
            objLog.AddLogFile("ManageEscalation_DeleteEscalation", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();

                if (objTicketAdministrationRepository.GetSetEditDeleteEscalationLevel(escalationId, ConfigurationManager.AppSettings["Delete"], null, null, 0, 0, null, 0).Status == "1")
                {
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return Json(new { status = true }, JsonRequestBehavior.AllowGet);
                }
                else
                {
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return Json(new { status = false }, JsonRequestBehavior.AllowGet);
                }
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ManageEscalation_DeleteEscalation", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        #endregion Manage Escalation
    }
}
