/*
 * Serves the two heat-map analytics pages, each rendered with the same state filter list taken
 * from TicketAdministrationRepository. Each action writes an entry stamp in the configured date
 * format, builds an "All" option with an empty value plus one option per state alias, sorts the
 * options by text and passes them to its view as the model. On failure it writes the exception
 * message to the error log, writes a closing stamp and rethrows, so the error still reaches the
 * request pipeline.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using NORROFEN.Models.Ticket;
using NORROFEN.Models.DropDownData;
using NORROFEN.Models.UserInventory;
using MvcApplication;
using ExcelHelper;
using System.Configuration;

namespace NORROFEN.Controllers
{
    [SessionExpire]
    public class AnalyticsController : Controller
    {
        #region Initialization

        LoggingHelper.LoggingUtility objLog = new LoggingHelper.LoggingUtility();
        /// <summary>
        /// Resolved while the controller is being constructed, so a live HttpContext is required;
        /// MapPath turns the configured virtual log folder into the physical path that every log
        /// call below writes to.
        /// </summary>
        string path = System.Web.HttpContext.Current.Server.MapPath(System.Configuration.ConfigurationManager.AppSettings["PathLog"]);
        /// <summary>
        /// Passed as the last argument of every AddLogFile call; errorlogtf is passed the same way
        /// to ErrorLogFile.
        /// </summary>
        string logtf = System.Configuration.ConfigurationManager.AppSettings["Log"];
        string errorlogtf = System.Configuration.ConfigurationManager.AppSettings["ErrorLog"];

        #endregion

        #region Comman Function(BEGIN)

        TicketAdministrationRepository objTicketAdministrationRepository;
        public ActionResult Analytics_HeatMap()
        {
            objLog.AddLogFile("Analytics_HeatMap", System.DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                List<StateModel> lstStateModel = objTicketAdministrationRepository.GetStateList();
                List<SelectListItem> objdrplist = new List<SelectListItem>();

                // The empty value lets the view submit no state for "All". Because the list is
                // sorted by Text afterwards, "All" takes its alphabetical place, so an alias such
                // as "AB" would sort ahead of it.
                objdrplist.Add(new SelectListItem { Text = "All", Value = "" });
                foreach (var item in lstStateModel)
                {

                    // StateAlias is both label and value, so the chosen filter carries the alias,
                    // not a numeric id. A null alias makes ToString throw, which goes to the catch
                    // block.
                    objdrplist.Add(new SelectListItem { Text = item.StateAlias, Value = item.StateAlias.ToString() });
                }
                // OrderBy is deferred, so the sort runs when the view enumerates its model.
                return View(objdrplist.OrderBy(o => o.Text));
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Analytics_HeatMap", ex.Message, path, errorlogtf);
                objLog.AddLogFile(System.DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }
        /// <summary>
        /// Same flow as Analytics_HeatMap; only the log tag and the rendered view differ.
        /// </summary>
        public ActionResult Analytics_HeatMap_SlaNotMet()
        {
            objLog.AddLogFile("Analytics_HeatMap_SlaNotMet", System.DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objTicketAdministrationRepository = new TicketAdministrationRepository();
                List<StateModel> lstStateModel = objTicketAdministrationRepository.GetStateList();
                List<SelectListItem> objdrplist = new List<SelectListItem>();

                objdrplist.Add(new SelectListItem { Text = "All", Value = "" });
                foreach (var item in lstStateModel)
                {

                    objdrplist.Add(new SelectListItem { Text = item.StateAlias, Value = item.StateAlias.ToString() });
                }
                return View(objdrplist.OrderBy(o => o.Text));
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Analytics_HeatMap_SlaNotMet", ex.Message, path, errorlogtf);
                objLog.AddLogFile(System.DateTime.Now.ToString(System.Configuration.ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        #endregion
    }
}
