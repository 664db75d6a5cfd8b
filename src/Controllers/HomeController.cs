/*
 * Serves the home and dashboard pages and an SLA summary partial for signed-in users. The page
 * actions copy the user id, role and UTC minute offset from session into ViewBag for their views,
 * so each one needs those session keys to be set. STATEWiseSLA reads two CSV files under
 * ~/Downloads, one of rows counted as SLA met and one as not met. It filters both to a state and
 * the months June to November, then turns the counts into monthly and per-dealer percentages and a
 * van recommendation. DealerWiseDashboard builds a sorted dealer dropdown from the ticket
 * repository, and a nested filter adds a wildcard cross-origin header.
 */
using LoggingHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Configuration;
using NORROFEN.Models.Ticket;
using NORROFEN.Models.Report;

namespace NORROFEN.Controllers
{
    [MvcApplication.SessionExpireAttribute]
    public class HomeController : Controller
    {
        /// <summary>
        /// Created only in DealerWiseDashboard; the other actions leave it null.
        /// </summary>
        NORROFEN.Models.Ticket.TicketAdministrationRepository objTicketAdministrationRepository;

        #region Other Properties

        /// <summary>
        /// Per-request copies of session values, overwritten at the start of each action that uses
        /// them.
        /// </summary>
        private int _UtcMinutes;
        private string _timeOffSetMinutes = null;
        /// <summary>
        /// The static settings are read once, when the class is first used. A missing key makes
        /// ToString throw on null, which surfaces as a TypeInitializationException and stops every
        /// action of this controller.
        /// </summary>
        private static string _UtcMinute = ConfigurationManager.AppSettings["UtcMinute"].ToString();
        private string _LoginUserName = null;
        private string _LoginUserId = null;
        private string _LoginUserRole = null;
        private static string _securityToken = ConfigurationManager.AppSettings["RESTfulSecurityToken"].ToString();
        private static string _TimeZoneId = ConfigurationManager.AppSettings["TimeZoneId"].ToString();
        #endregion
        [AllowCrossSiteJson]
        public ActionResult Index()
        {
            // Each Session value is converted with ToString, so a missing UserId, UtcMinute or
            // UserRole key throws NullReferenceException instead of rendering the view.
            _LoginUserId = Session["UserId"].ToString();
            _timeOffSetMinutes = Session["UtcMinute"].ToString();
            ViewBag.UtcMinutes = _timeOffSetMinutes;
            ViewBag.Userid = _LoginUserId;
            ViewBag.UserRole = Session["UserRole"].ToString();

            return View();
        }
         public ActionResult Dashboard()
        {
            _LoginUserId = Session["UserId"].ToString();
            _timeOffSetMinutes = Session["UtcMinute"].ToString();
            ViewBag.UtcMinutes = _timeOffSetMinutes;
            ViewBag.Userid = _LoginUserId;
            ViewBag.UserRole = Session["UserRole"].ToString();
            return View();
        }
        public ActionResult newDashboard()
        {
            _LoginUserId = Session["UserId"].ToString();
            _timeOffSetMinutes = Session["UtcMinute"].ToString();
            ViewBag.UtcMinutes = _timeOffSetMinutes;
            ViewBag.Userid = _LoginUserId;
            ViewBag.UserRole = Session["UserRole"].ToString();
            return View();
        }
        public ActionResult StateDashboard()
        {
            _LoginUserId = Session["UserId"].ToString();
            _timeOffSetMinutes = Session["UtcMinute"].ToString();
            ViewBag.UtcMinutes = _timeOffSetMinutes;
            ViewBag.Userid = _LoginUserId;
            ViewBag.UserRole = Session["UserRole"].ToString();
            return View();
        }
        [HttpPost]
        public ActionResult STATEWiseSLA(int fromDate, int toDate, string state, string city, string dealerId)
        {
            try
            {
                _LoginUserId = Session["UserId"].ToString();
                _LoginUserName = Session["UserName"].ToString();
                // Convert.ToInt16 throws FormatException for a non-numeric offset and
                // OverflowException for one outside -32768 to 32767.
                _UtcMinutes = Convert.ToInt16(Session["UtcMinute"].ToString());

                //SLA Met
                int SLAMet = 0;
                int SLANotMet = 0;
                int Total = 0;
                int RequiredVan = 0;


                // fromDate is taken as a year, and the two dates span 1 January to 31 December of
                // it. DateTime throws ArgumentOutOfRangeException unless that year lies from 1 to
                // 9999.
                DateTime dFromDate = new DateTime(fromDate, 1, 1);
                DateTime dToDate = new DateTime(fromDate, 12, 31);

                ReportRepository repo = new ReportRepository();
                TollFreeCallAndOpportunityLoss model = new TollFreeCallAndOpportunityLoss();
                var dataTable = repo.GetDataTableFromCsv(Server.MapPath(@"~/Downloads/SLA MET.csv"), true);
                var result = new List<EosOpportunityLoss>();

                // Months the report covers. Rows from other months are dropped before any
                // percentage is computed, so the six monthly percentages share one denominator.
                List<string> lstc = new List<string>();
                lstc.Add("June");
                lstc.Add("July");
                lstc.Add("August");
                lstc.Add("September");
                lstc.Add("October");
                lstc.Add("November");

                // StateId and state are compared after trimming, but month_name must equal a list
                // entry exactly, including case and spacing, through object equality. A null state
                // throws on Trim.
                result = dataTable.Where(p => p.StateId.ToString().Trim() == state.Trim() && lstc.Contains<object>(p.month_name)).ToList();


                // Each monthly count is taken over rows already filtered to the state and the six
                // months, so repeating the state test does not change it.
                var numJune = result.Where(p => p.StateId.ToString().Trim() == state.Trim() && p.month_name.ToString().Trim() == "June").Count();
                var numJuly = result.Where(p => p.StateId.ToString().Trim() == state.Trim() && p.month_name.ToString().Trim() == "July").Count();
                var numAug = result.Where(p => p.StateId.ToString().Trim() == state.Trim() && p.month_name.ToString().Trim() == "August").Count();
                var numSep = result.Where(p => p.StateId.ToString().Trim() == state.Trim() && p.month_name.ToString().Trim() == "September").Count();
                var numOct = result.Where(p => p.StateId.ToString().Trim() == state.Trim() && p.month_name.ToString().Trim() == "October").Count();
                var numNov = result.Where(p => p.StateId.ToString().Trim() == state.Trim() && p.month_name.ToString().Trim() == "November").Count();
                var grndTotal = result.Where(p => p.StateId.ToString().Trim() == state.Trim()).Count();
                // grndTotal counts the same rows as result, so this integer division gives 1 for
                // any non-empty result and 0 otherwise.
                var grandPercent = result.Count == 0 ? 0 : grndTotal / result.Count;
                model.OpportunityLoss = new OpportunityLoss();


                // Each month becomes its share of all kept rows, in percent: for 40 rows with 10
                // in June, June is 10*100/40 = 25.0. A non-zero count implies result is non-empty,
                // so the zero check also keeps the division from running on an empty list.
                model.OpportunityLoss.StateSLAMet.Add(new EosOpportunityLoss()
                {
                    June = numJune == 0 ? 0 : Convert.ToDouble((double)(numJune * 100) / result.Count),
                    July = numJuly == 0 ? 0 : Convert.ToDouble((double)(numJuly * 100) / result.Count),
                    Aug = numAug == 0 ? 0 : Convert.ToDouble((double)(numAug * 100) / result.Count),
                    Sep = numSep == 0 ? 0 : Convert.ToDouble((double)(numSep * 100) / result.Count),
                    Oct = numOct == 0 ? 0 : Convert.ToDouble((double)(numOct * 100) / result.Count),
                    Nov = numNov == 0 ? 0 : Convert.ToDouble((double)(numNov * 100) / result.Count)
                });

                // Groups the kept rows by dealer name. Every group from GroupBy holds at least one
                // row, so GrandTotal is each dealer's share of all kept rows; for example, 6 of 40
                // rows gives 15.0.
                var dealerGroupSLAMet = result.Where(p => p.StateId.ToString().Trim() == state.Trim())
                                            .GroupBy(l => l.DealerName)
                                            .Select(group => new { Metric = group.Key, Count = group.Count(), SalesReps = group.ToList() })
                                            .ToList();

                foreach (var dealer in dealerGroupSLAMet)
                {
                    model.OpportunityLoss.DealerSLAMet.Add(new EosOpportunityLoss()
                    {
                        DealerName = dealer.Metric,
                        GrandTotal = dealer.Count == 0 ? 0 : Convert.ToDouble((double)(dealer.Count * 100) / result.Count),
                    });
                }

                // The met count for November is taken now because dataTable and result are
                // replaced with the not-met file below.
                SLAMet = result.Where(p => p.StateId.ToString().Trim() == state.Trim() && p.month_name.ToString().Trim() == "November").Count();



                // Reloads from the not-met file and applies the same state and month filter, so
                // the missed percentages below are shares of the not-met rows only.
                dataTable = repo.GetDataTableFromCsv(Server.MapPath(@"~/Downloads/SLA NOT MET.csv"), true);
                result = dataTable.Where(p => p.StateId.ToString().Trim() == state.Trim() && lstc.Contains<object>(p.month_name)).ToList();
                model.OpportunityLoss.StateSLAMissed.Add(new EosOpportunityLoss()
                {
                    June = result.Where(p => p.StateId.ToString().Trim() == state.Trim() && p.month_name.ToString().Trim() == "June").Count() == 0 ? 0 : Convert.ToDouble((double)(result.Where(p => p.StateId.ToString().Trim() == state.Trim() && p.month_name.ToString().Trim() == "June").Count() * 100) / result.Count),
                    July = result.Where(p => p.StateId.ToString().Trim() == state.Trim() && p.month_name.ToString().Trim() == "July").Count() == 0 ? 0 : Convert.ToDouble((double)(result.Where(p => p.StateId.ToString().Trim() == state.Trim() && p.month_name.ToString().Trim() == "July").Count() * 100) / result.Count),
                    Aug = result.Where(p => p.StateId.ToString().Trim() == state.Trim() && p.month_name.ToString().Trim() == "August").Count() == 0 ? 0 : Convert.ToDouble((double)(result.Where(p => p.StateId.ToString().Trim() == state.Trim() && p.month_name.ToString().Trim() == "August").Count() * 100) / result.Count),
                    Sep = result.Where(p => p.StateId.ToString().Trim() == state.Trim() && p.month_name.ToString().Trim() == "September").Count() == 0 ? 0 : Convert.ToDouble((double)(result.Where(p => p.StateId.ToString().Trim() == state.Trim() && p.month_name.ToString().Trim() == "September").Count() * 100) / result.Count),
                    Oct = result.Where(p => p.StateId.ToString().Trim() == state.Trim() && p.month_name.ToString().Trim() == "October").Count() == 0 ? 0 : Convert.ToDouble((double)(result.Where(p => p.StateId.ToString().Trim() == state.Trim() && p.month_name.ToString().Trim() == "October").Count() * 100) / result.Count),
                    Nov = result.Where(p => p.StateId.ToString().Trim() == state.Trim() && p.month_name.ToString().Trim() == "November").Count() == 0 ? 0 : Convert.ToDouble((double)(result.Where(p => p.StateId.ToString().Trim() == state.Trim() && p.month_name.ToString().Trim() == "November").Count() * 100) / result.Count)
                });
                // Same per-dealer share as above, computed over the not-met rows.
                var dealerGroupSLAMissed = result.Where(p => p.StateId.ToString().Trim() == state.Trim())
                                            .GroupBy(l => l.DealerName)
                                            .Select(group => new { Metric = group.Key, Count = group.Count(), SalesReps = group.ToList() })
                                            .ToList();

                foreach (var dealer in dealerGroupSLAMissed)
                {
                    model.OpportunityLoss.DealerSLAMissed.Add(new EosOpportunityLoss()
                    {
                        DealerName = dealer.Metric,
                        GrandTotal = dealer.Count == 0 ? 0 : Convert.ToDouble((double)(dealer.Count * 100) / result.Count),
                    });
                }

                SLANotMet = result.Where(p => p.StateId.ToString().Trim() == state.Trim() && p.month_name.ToString().Trim() == "November").Count();
                Total = SLAMet + SLANotMet;
                // Integer percent of November rows that missed the SLA: 10 missed and 30 met gives
                // 1000/40 = 25.
                RequiredVan = Total == 0 ? 0 : (SLANotMet * 100) / Total;

                // A miss rate from 16 to 24 percent asks for one extra van, and 25 or more asks
                // for two. A rate of exactly 15 or less leaves RequireVan as the model sets it.
                if (RequiredVan > 15 && RequiredVan < 25)
                {
                    model.RequireVan = 1;
                    model.RequireVanText = "No. of Extra Van Requireds";
                }
                else if (RequiredVan >= 25)
                {
                    model.RequireVan = 2;
                    model.RequireVanText = "No. of Extra Van Requireds";
                }
                // A met share of 90 percent or more implies at most 10 percent missed, so this
                // never overrides the branches above. It reuses RequireVan 1, and only the text
                // tells removal from addition; for example, 95 met and 5 missed gives 95.
                if (Total > 0 && ((SLAMet * 100) / Total) >= 90)
                {
                    model.RequireVan = 1;
                    model.RequireVanText = "No. of Van to be Removed";
                }

                return PartialView(model);

            }
            catch (Exception ex)
            {
                // Any exception, including the session, conversion and file failures above, is
                // rethrown to the caller.
                throw ex;
            }
        }
        [AllowCrossSiteJson]
        public ActionResult DealerWiseDashboard()
        {
            // The repository is created on each call and stored in the field.
            objTicketAdministrationRepository = new TicketAdministrationRepository();
            _LoginUserId = Session["UserId"].ToString();
            _timeOffSetMinutes = Session["UtcMinute"].ToString();
            ViewBag.UtcMinutes = _timeOffSetMinutes;
            ViewBag.Userid = _LoginUserId;
            ViewBag.UserRole = Session["UserRole"].ToString();

            var dataTable = objTicketAdministrationRepository.GetDealerListUserIdWise();
            List<SelectListItem> Dealers = new List<SelectListItem>();

            // Each row becomes a dropdown option that shows sDlrNamewithDealerId and uses
            // dealer_user_id as its value.
            foreach (DealerUserIdList dlrlist in dataTable)
            {
                Dealers.Add(new SelectListItem()
                {
                    Text = dlrlist.sDlrNamewithDealerId,
                    Value = dlrlist.dealer_user_id.ToString()
                });

            }
            // The options are sorted by display text with the default string comparer and passed
            // to the view as a lazily ordered sequence.
            return View(Dealers.OrderBy(o => o.Text));
        }

        /// <summary>
        /// Applied to Index and DealerWiseDashboard, it adds the header before the action runs, so
        /// the header is in the response whatever the request's origin.
        /// </summary>
        public class AllowCrossSiteJsonAttribute : ActionFilterAttribute
        {
            public override void OnActionExecuting(ActionExecutingContext filterContext)
            {
                // The wildcard value lets a browser page from any origin read the response.
                filterContext.RequestContext.HttpContext.Response.AddHeader("Access-Control-Allow-Origin", "*");
                base.OnActionExecuting(filterContext);
            }
        }
    }
}
