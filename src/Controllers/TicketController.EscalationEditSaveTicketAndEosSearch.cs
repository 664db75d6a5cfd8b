/*
 * Backs the escalation matrix screens, which load an escalation for editing, save an updated
 * escalation and then its contact numbers, and export the whole matrix to an Excel file. It also
 * saves ticket details, returns KAM ticket details, and serves chassis, engine and odometer
 * lookups. Each action assigns a new repository to the shared controller field before using it,
 * logs on entry and exit, and on an exception writes an error log line and rethrows. Responses are
 * JSON with a status flag, a partial view, or a file path string, depending on the caller.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using NORROFEN.Models.UserInventory;
using NORROFEN.Models.Ticket;
using NORROFEN.Models.Notifications;
using LoggingHelper;
using System.Security.Principal;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.Routing;

namespace NORROFEN.Controllers
{
    public partial class TicketController : Controller
    {
        /// <summary>
		/// Edit/Delete escalation level.
		/// </summary>
        public ActionResult EditEscalation(string escalationId)
        {
            objLog.AddLogFile("ManageEscalation_EditEscalation", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                objUserInventoryRepository = new UserInventoryRepository();

                // Collects the product variants from every escalation row so the view can
                // preselect them.
                List<string> list = new List<string>();

                List<StateModel> lstState = objUserInventoryRepository.GetStateList();
                List<SelectListItem> lstStateList = new List<SelectListItem>();
                // The state dropdown shows StateAlias as its text and StateId as its value. It is
                // sorted by text when assigned to ViewBag.
                foreach (StateModel objState in lstState)
                {
                    lstStateList.Add(new SelectListItem
                    {
                        Text = objState.StateAlias,
                        Value = objState.StateId
                    });
                }
                ViewBag.StateList = lstStateList.OrderBy(o => o.Text);
                List<SelectListItem> Service = new List<SelectListItem>();
                // An empty service list is supplied so the view always receives a list.
                ViewBag.Service = Service;
                // The vehicle-type tagging options are the distinct taggings of all vehicle
                // models, sorted.
                ViewBag.VehicleTypeTagging = objTicketAdministrationRepository.GetVehicleModelList().Select(s => s.VehicleTypeTagging).Distinct().OrderBy(o => o).ToList();
                // The escalation is fetched with the action named by the "Get" setting. Rows are
                // then grouped by id and only the first row of each id is kept, which drops
                // repeated rows.
                List<EscalationMatrix> lstEditEscalationdrop = ((objTicketAdministrationRepository.GetSetEditDeleteEscalationLevel(escalationId, ConfigurationManager.AppSettings["Get"])).EscalationMatrixList).GroupBy(g => g.id).Select(s => s.FirstOrDefault()).ToList();
                // The single-value ViewBag entries are overwritten on each pass, so the last row's
                // values win. Variants accumulate across rows, so rows with van_type "A,B" and "C"
                // give the list A, B, C.
                foreach (var lstEscalationMatrix in lstEditEscalationdrop)
                {
                    ViewBag.ManagerLevel = lstEscalationMatrix.manager_level;
                    ViewBag.State = lstEscalationMatrix.state;
                    ViewBag.City = lstEscalationMatrix.city;
                    ViewBag.ProductVariant = lstEscalationMatrix.van_type;
                    // The split is on commas with no trimming, so "A, B" yields "A" and " B". A
                    // null van_type throws here and lands in the catch.
                    list.AddRange(lstEscalationMatrix.van_type.Split(','));
                    ViewBag.OldContacts = lstEscalationMatrix.phones;
                }
                list.TrimExcess();
                // This replaces the comma string set inside the loop with the accumulated list.
                ViewBag.ProductVariant = list;

                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return PartialView(lstEditEscalationdrop);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ManageEscalation_EditEscalation", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
		/// Update escalation level.
		/// </summary>
        [HttpPost]
        public ActionResult UpdateEscalation(EscalationMatrix model)
        {
            objLog.AddLogFile("ManageEscalation_UpdateEscalation", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();

                // The dealer id is taken from dealer_name before saving. It is later echoed back
                // in the success response.
                model.dealer_name_id = model.dealer_name;
                string vehicleType = null;
                EscalationModel output;
                // The selected taggings are joined with commas. Starting from null, ["A","B"]
                // builds "A,B," and the trailing comma is then removed to give "A,B". When nothing
                // is selected, van_type keeps its posted value.
                if (model.VehicleTaggingList != null && model.VehicleTaggingList.Count > 0)
                {
                    foreach (string item in model.VehicleTaggingList)
                    {
                        vehicleType += item + ",";
                    }
                    vehicleType = vehicleType.Remove(vehicleType.Length - 1);
                    model.van_type = vehicleType;
                }
                // With both types present, notification_type becomes "Email,SMS"-style text. With
                // only one present it is that type, and with neither it ends up null.
                if (model.EmailType != null && model.SMSType != null)
                {
                    model.notification_type = model.EmailType + ',' + model.SMSType;
                }
                else
                {
                    if (model.EmailType != null)
                    {
                        model.notification_type = model.EmailType;
                    }
                    else
                    {
                        model.notification_type = model.SMSType;
                    }
                }
                // The update uses the action named by the "Update" setting and passes the
                // escalation id, the model and the organization id.
                output = objTicketAdministrationRepository.GetSetEditDeleteEscalationLevel(model.id, ConfigurationManager.AppSettings["Update"], null, model, 0, 0, null, model.organization_id);
                // Status "1" means the escalation was saved, and the contact numbers are updated
                // next. Status "2" returns the repository's message, and any other status is a
                // plain failure.
                if (output.Status == "1")
                {
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    // The old contact numbers are replaced with the posted phones for this
                    // manager. Any status other than "0" counts as success, and only then are the
                    // dealer and organization ids returned.
                    if ((objTicketAdministrationRepository.UpdateContactNo(model.oldContactNo, model.phones, model.manager_name)).Status != "0")
                    {
                        return Json(new { status = true, dealerid = model.dealer_name_id, orgid = model.organization_id }, JsonRequestBehavior.AllowGet);
                    }
                    return Json(new { status = false }, JsonRequestBehavior.AllowGet);

                }
                else if (output.Status == "2")
                {
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);

                    return Json(new { status = false, msg = output.Message }, JsonRequestBehavior.AllowGet);
                }
                else
                {
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);

                    return Json(new { status = false }, JsonRequestBehavior.AllowGet);
                }
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ManageEscalation_UpdateEscalation", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }
        /// <summary>
		/// Export to excel.
		/// </summary>
        [HttpPost]
        public String ManageEscalation_ExportToExcel()
        {
            objLog.AddLogFile("ManageEscalation_ExportToExcel", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                // A null id together with the "Get" action fetches every escalation row for the
                // export.
                EscalationModel dataOutput = objTicketAdministrationRepository.GetSetEditDeleteEscalationLevel(null, ConfigurationManager.AppSettings["Get"]);
                List<EscalationMatrix> escalationList = new List<EscalationMatrix>();
                escalationList.AddRange(dataOutput.EscalationMatrixList);
                DataTable dt = ListToDatatableHelper.ToDataTable(escalationList);
                DataSet escalationDataset = new DataSet();
                escalationDataset.Tables.Add(dt);
                // Internal columns are removed before reordering. Each name must exist in the
                // table built from EscalationMatrix, or Remove throws.
                escalationDataset.Tables[0].Columns.Remove("id");
                escalationDataset.Tables[0].Columns.Remove("region_name");
                escalationDataset.Tables[0].Columns.Remove("organization_id");
                escalationDataset.Tables[0].Columns.Remove("StateName");
                escalationDataset.Tables[0].Columns.Remove("EmailType");
                escalationDataset.Tables[0].Columns.Remove("SMSType");
                escalationDataset.Tables[0].Columns.Remove("sDlrNamewithDealerId");

                // Ordinals are set in ascending order, so each column lands at its final position.
                // The renames below rely on this exact order.
                escalationDataset.Tables[0].Columns["organization_name"].SetOrdinal(0);
                escalationDataset.Tables[0].Columns["manager_name"].SetOrdinal(1);
                escalationDataset.Tables[0].Columns["manager_level"].SetOrdinal(2);
                escalationDataset.Tables[0].Columns["dealer_name"].SetOrdinal(3);
                escalationDataset.Tables[0].Columns["dealer_name_id"].SetOrdinal(4);
                escalationDataset.Tables[0].Columns["state"].SetOrdinal(5);
                escalationDataset.Tables[0].Columns["city"].SetOrdinal(6);
                escalationDataset.Tables[0].Columns["blind_spot"].SetOrdinal(7);
                escalationDataset.Tables[0].Columns["van_type"].SetOrdinal(8);
                escalationDataset.Tables[0].Columns["notification_type"].SetOrdinal(9);
                escalationDataset.Tables[0].Columns["emails"].SetOrdinal(10);
                escalationDataset.Tables[0].Columns["phones"].SetOrdinal(11);
                escalationDataset.Tables[0].Columns["alarm_age"].SetOrdinal(12);
                escalationDataset.Tables[0].Columns["alarm_age_sla_not_met"].SetOrdinal(13);
                escalationDataset.Tables[0].Columns["alarm_age_ticket_not_closed"].SetOrdinal(14);
                escalationDataset.Tables[0].Columns["alarm_age_van_not_live"].SetOrdinal(15);
                escalationDataset.Tables[0].Columns["alarm_age_lanbetia_promise_48hrs"].SetOrdinal(16);

                // Columns are renamed by position into the spreadsheet headings. Because of the
                // ordering above, position 4, the dealer id, becomes "SCode".
                escalationDataset.Tables[0].Columns[0].ColumnName = "Organization";
                escalationDataset.Tables[0].Columns[1].ColumnName = "Manager Name";
                escalationDataset.Tables[0].Columns[2].ColumnName = "Manager Level";
                escalationDataset.Tables[0].Columns[3].ColumnName = "Dealer Name";
                escalationDataset.Tables[0].Columns[4].ColumnName = "SCode";
                escalationDataset.Tables[0].Columns[5].ColumnName = "State";
                escalationDataset.Tables[0].Columns[6].ColumnName = "City";
                escalationDataset.Tables[0].Columns[7].ColumnName = "Blind Spot";
                escalationDataset.Tables[0].Columns[8].ColumnName = "Product Variant";
                escalationDataset.Tables[0].Columns[9].ColumnName = "Notification Type";
                escalationDataset.Tables[0].Columns[10].ColumnName = "Email Address";
                escalationDataset.Tables[0].Columns[11].ColumnName = "Contact No.";
                escalationDataset.Tables[0].Columns[12].ColumnName = "Van Not Move(In Min)";
                escalationDataset.Tables[0].Columns[13].ColumnName = "SLA Not Met(In Min)";
                escalationDataset.Tables[0].Columns[14].ColumnName = "Ticket Not Closed(In Min)";
                escalationDataset.Tables[0].Columns[15].ColumnName = "Van Not Live(In Min)";
                escalationDataset.Tables[0].Columns[16].ColumnName = "Lanbetia Promise(In Min)";

                // The timestamp runs from day to second, so two exports within the same second get
                // the same file name.
                string excelFileName = "EscalationMatrix_" + DateTime.Now.ToString("ddMMMyyyyHHmmss") + ".xlsx";
                // The file is written at the server-side export path. The caller receives the
                // public export location plus the file name, or "error" if creation fails.
                string completeAccesspath = Server.MapPath(_excelExportPathOnServer + excelFileName);
                if ((ExportToExcel.CreateExcelFile.CreateExcelDocument(escalationDataset, completeAccesspath)))
                {
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return _exportLocation + excelFileName;
                }
                else
                {
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return "error";
                }
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("ManageEscalation_ExportToExcel", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }


        /// <summary>
		/// GetKam Ticket Details.
		/// </summary>
        public JsonResult GetKamTicketDetails(int kamTicketId)
        {
            objLog.AddLogFile("TicketAdministration_GetKamTicketDetails", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                List<KamTicketModel> output = new List<KamTicketModel>();
                output = objTicketAdministrationRepository.GetKamTicketDetails(kamTicketId);
                // Only the first returned record is used. Success also requires its KamTicketId to
                // be non-empty; an empty list or a blank id gives status false.
                if (output.Count() > 0)
                {
                    if ((output[0].KamTicketId != null) && (output[0].KamTicketId != ""))
                    {
                        objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                        return Json(new { status = true, data = output[0] }, JsonRequestBehavior.AllowGet);
                    }
                    else
                    {
                        objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                        return Json(new { status = false }, JsonRequestBehavior.AllowGet);
                    }
                }
                else
                {
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return Json(new { status = false }, JsonRequestBehavior.AllowGet);
                }
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("TicketAdministration_GetKamTicketDetails", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }



        /// <summary>
        /// Returns the reason dialog as a partial view with no model.
        /// </summary>
        public ActionResult Ticket_GetDealerTicketReasonView()
        {
            return PartialView();
        }

        /// <summary>
        /// Returns the reassign-reason dialog as a partial view with no model.
        /// </summary>
        public ActionResult Ticket_GetDealerTicketReassignReasonView()
        {
            return PartialView();
        }



        [HttpPost]
        public ActionResult TicketAdministration_SaveTicket(TicketModel model)
        {
            objLog.AddLogFile("TicketAdministration_SaveTicket", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                objNotificationsRepository = new NotificationsRepository();
                TicketModel outputModel = new TicketModel();
                outputModel = objTicketAdministrationRepository.SaveTicketDetails(model);
                objLog.AddLogFile("TicketAdministration_CreateTicket", model, DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                objLog.AddLogFile("TicketAdministration_CreateTicket", outputModel, DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                // Only status "1" from SaveTicketDetails counts as saved. Anything else returns
                // the configured save_ticket_failed message.
                if (outputModel.Status.ToString() == "1")
                {
                    if ((model.CreatedBy != "") && (model.CreatedBy != null))
                    {

                        KamNotificationOutputModel output = objNotificationsRepository.RemoveSeenNotificationKam(model.CreatedBy);
                        objLog.AddLogFile("TicketAdministration_RemoveSeenNotificationsKam", output, DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                        // Both branches return the same success JSON. The notification result only
                        // affects what gets logged.
                        if (output.Status == "1")
                        {
                            objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                            return Json(new { status = true, ticketid = outputModel.TicketId, message = Convert.ToString(ConfigurationManager.AppSettings["save_ticket_success"]) });
                        }
                        else
                        {
                            objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                            return Json(new { status = true, ticketid = outputModel.TicketId, message = Convert.ToString(ConfigurationManager.AppSettings["save_ticket_success"]) });
                        }
                    }
                    else
                    {
                        objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                        return Json(new { status = true, ticketid = outputModel.TicketId, message = Convert.ToString(ConfigurationManager.AppSettings["save_ticket_success"]) });
                    }
                }
                else
                {
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return Json(new { status = false, message = Convert.ToString(ConfigurationManager.AppSettings["save_ticket_failed"]) });
                }
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("TicketAdministration_CreateTicket", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }



        /// <summary>
        /// The search text goes to the repository unchanged, and the matching engine records are
        /// returned as JSON over GET.
        /// </summary>
        public JsonResult GetEngineNoByEOSApiSearch(string chassisBySearch)
        {
            objLog.AddLogFile("GetEngineNoByEOSApiSearch", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                List<Engine_SRCH_Model> output = new List<Engine_SRCH_Model>();
                output = objTicketAdministrationRepository.GetEngineNoByEOSApiSearch(chassisBySearch);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return Json(output, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("GetEngineNoByEOSApiSearch", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        public JsonResult GetChassisNoByEOSApiSearch(string chassisBySearch, string ticketID)
        {
            objLog.AddLogFile("GetChassisNoByEOSpiSearch", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                // A ticket id containing an uppercase "P" routes the search to the engine-number
                // lookup; any other id uses the chassis lookup. A null ticketID throws here and is
                // logged and rethrown.
                if (ticketID.Contains("P"))
                {
                    objTicketAdministrationRepository = new TicketAdministrationRepository();
                    var engineNoList = new List<Engine_SRCH_Model>();
                    engineNoList = objTicketAdministrationRepository.GetEngineNoByEOSApiSearch(chassisBySearch);
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return Json(engineNoList, JsonRequestBehavior.AllowGet);
                }
                else
                {
                    objTicketAdministrationRepository = new TicketAdministrationRepository();
                    List<CHASSIS_SRCH_Model> output = new List<CHASSIS_SRCH_Model>();
                    output = objTicketAdministrationRepository.GetChassisNoByEOSApiSearch(chassisBySearch);
                    objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                    return Json(output, JsonRequestBehavior.AllowGet);
                }
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("GetChassisNoByEOSpiSearch", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }


        public JsonResult GetOdoMeterBYChassisNo(string chassisNumber, string ticketIDAlias)
        {
            objLog.AddLogFile("GetOdoMeterBYChassisNo", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                CHASSIS_ODOMETER_Model output = new CHASSIS_ODOMETER_Model();
                // Returns a single odometer record for the chassis number and ticket alias. Errors
                // are logged under the same label as the chassis search.
                output = objTicketAdministrationRepository.GetOdoMeterBYChassisNumber(chassisNumber, ticketIDAlias);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                return Json(output, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("GetChassisNoByEOSpiSearch", ex.Message, path, errorlogtf);
                objLog.AddLogFile(DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }
    }
}
