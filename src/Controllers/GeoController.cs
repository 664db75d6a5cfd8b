/*
 * Renders the live asset positioning page and passes it the signed-in user's id and UTC minute
 * offset from session through ViewBag.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Data.SqlClient;
using NORROFEN.Models.Ticket;
using NORROFEN.Models.UserInventory;
using LoggingHelper;
using MvcApplication;
using System.Configuration;

namespace NORROFEN.Controllers
{
    [SessionExpire]
    public class GeoController : Controller
    {

        #region Initialization

        /// <summary>
        /// Instance fields: each request has its own controller, so these hold that request's
        /// session values.
        /// </summary>
        private string _timeOffSetMinutes = null;
        private string _LoginUserId = null;
        /// <summary>
        /// Read once when the type initializes; a missing key makes ToString throw and the
        /// controller type unusable.
        /// </summary>
        private static string _TimeZoneId = System.Configuration.ConfigurationManager.AppSettings["TimeZoneId"].ToString();

        #endregion

        #region LIVE ASSET POSITIONING TOOL Action(BEGIN)
        public ActionResult PositioningTool()
        {
            // Both session values must be present: if UserId or UtcMinute is missing, ToString on
            // null throws before the view renders.
            _LoginUserId = Session["UserId"].ToString();
            _timeOffSetMinutes = Session["UtcMinute"].ToString();
            ViewBag.UtcMinutes = _timeOffSetMinutes;
            ViewBag.Userid = _LoginUserId;
            return View();
        }
        #endregion
    }
}
