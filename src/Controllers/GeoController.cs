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
        /// Static fields are shared across all users, so these hold whatever the most recent
        /// request wrote.
        /// </summary>
        private static string _timeOffSetMinutes = null;
        private static string _LoginUserId = null;
        private static string _TimeZoneId = System.Configuration.ConfigurationManager.AppSettings["TimeZoneId"].ToString();

        #endregion

        #region LIVE ASSET POSITIONING TOOL Action(BEGIN)
        public ActionResult PositioningTool()
        {
            // Both session keys must be present; a missing key makes ToString throw a
            // NullReferenceException before the view renders.
            _LoginUserId = Session["UserId"].ToString();
            _timeOffSetMinutes = Session["UtcMinute"].ToString();
            // The REST token is placed in ViewBag so the page can call the API directly from the
            // browser with the user id and UTC offset.
            ViewBag.SecurityToken = System.Configuration.ConfigurationManager.AppSettings["RESTfulSecurityToken"].ToString();
            ViewBag.UtcMinutes = _timeOffSetMinutes;
            ViewBag.Userid = _LoginUserId;
            return View();
        }
        #endregion
    }
}
