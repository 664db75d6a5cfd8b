/*
 * Defines an audit record and an MVC action filter that, before each action runs, creates a record
 * with a fresh id and fills it from the request: client address, raw URL, UTC time, user name,
 * controller and action names, and the action's arguments as JSON. AuditModel only carries values,
 * and its Display attributes give the labels MVC helpers show for each property. Because the
 * filter derives from ActionFilterAttribute it can decorate controllers or actions, and MVC calls
 * OnActionExecuting ahead of the action body.
 */
using System;
using NORROFEN.Models;
using System.Data.SqlClient;
using System.Web;
using System.Web.Mvc;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using LoggingHelper;
using System.Web.Helpers;
using System.ComponentModel.DataAnnotations;

namespace NORROFEN.Models.AuditLog
{
    /// <summary>
    /// AuditModel
    /// </summary>
    public class AuditModel
    {
        [Display(Name = "Session Id")]
        public string SessionID { get; set; }

        [Display(Name = "Audit Id")]
        public Guid AuditID { get; set; }

        [Display(Name = "IP-Address")]
        public string IPAddress { get; set; }

        [Display(Name = "User Name")]
        public string UserName { get; set; }

        [Display(Name = "Url Accessed")]
        public string URLAccessed { get; set; }

        [Display(Name = "Time Accessed")]
        public DateTime TimeAccessed { get; set; }

        [Display(Name = "Data")]
        public string Data { get; set; }

        [Display(Name = "Controller Name")]
        public string ControllerName { get; set; }

        [Display(Name = "Method Name")]
        public string MethodName { get; set; }

        [Display(Name = "Input Parameters")]
        public string InputParameters { get; set; }
    }


    /// <summary>
    /// AuditRepository
    /// </summary>
    public class AuditRepository : ActionFilterAttribute, IExceptionFilter, IActionFilter
    {
        public int AuditingLevel { get; set; }

        /// <summary>
        /// OnActionExecuting
        /// </summary>
        /// <param name="filterContext"></param>
        public void OnActionExecuting(ActionExecutingContext filterContext)
        {
            var request = filterContext.HttpContext.Request;

            // Create Audit Event
            var Audit = new AuditModel()
            {
                AuditID = Guid.NewGuid()
            };

            // The X-Forwarded-For server variable is read first so a client behind a proxy is
            // recorded by its forwarded address; the ?? falls back to the connecting address only
            // when that variable is null, not when it is empty, and a forwarded chain is stored as
            // one string.
            Audit.IPAddress = request.ServerVariables["HTTP_X_FORWARDED_FOR"] ?? request.UserHostAddress;
            Audit.URLAccessed = request.RawUrl;
            // UTC is used, so the time does not depend on the server's local time zone.
            Audit.TimeAccessed = DateTime.UtcNow;
            // Requests that are not authenticated are recorded under the literal name Anonymous
            // rather than an empty identity name.
            Audit.UserName = request.IsAuthenticated ? filterContext.HttpContext.User.Identity.Name : "Anonymous";
            Audit.ControllerName = filterContext.ActionDescriptor.ControllerDescriptor.ControllerName;
            Audit.MethodName = filterContext.ActionDescriptor.ActionName;
            // The action's parameter dictionary is serialized with the System.Web.Helpers JSON
            // encoder, so each argument name becomes a key; for example, an action Edit(int id)
            // called with id 5 gives {"id":5}.
            Audit.InputParameters = Json.Encode(filterContext.ActionParameters);
        }
   
        /// <summary>
        /// OnActionExecuted
        /// </summary>
        /// <param name="filterContext"></param>
        public void OnActionExecuted(ActionExecutedContext filterContext)
        {
        }

        /// <summary>
        /// OnAuthorization
        /// </summary>
        /// <param name="filterContext"></param>
        protected virtual void OnAuthorization(AuthorizationContext filterContext)
        {
        }

        /// <summary>
        /// OnException
        /// </summary>
        /// <param name="filterContext"></param>
        public void OnException(ExceptionContext filterContext)
        {
        }

    }
}
