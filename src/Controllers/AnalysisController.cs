/*
 * Serves the analysis screens: a geographic analysis map, an SLA positioning view and a route-wise
 * breakdown report with its Excel export. Each data action turns request fields into date-range
 * strings where it needs to, calls AnalysisRepository and tags the returned records with lstType
 * codes read from app settings. The result goes back as JSON with no length limit. Every action
 * writes an entry to the log file on arrival, and on failure it writes the exception message to
 * the error log and rethrows.
 */
using NORROFEN.Models.Ticket;
using System;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using NORROFEN.Models.Report;
using Kendo.Mvc.Extensions;
using LoggingHelper;
using Kendo.Mvc.UI;
using System.Data;
using ExcelHelper;
using ExportToExcel;
using System.Collections.Generic;

namespace NORROFEN.Controllers
{
    [MvcApplication.SessionExpire]
    public class AnalysisController : Controller
    {

        /// <summary>
        /// Logging state used by every action; the folder comes from the PathLog setting, and logtf
        /// and errorlogtf are passed through on each log call.
        /// </summary>
        LoggingHelper.LoggingUtility objLog = new LoggingHelper.LoggingUtility();
        /// <summary>
        /// Resolved through HttpContext.Current when the controller is constructed, so the
        /// controller has to be created inside a live request.
        /// </summary>
        string path = System.Web.HttpContext.Current.Server.MapPath(ConfigurationManager.AppSettings["PathLog"]);
        string errorlogtf = ConfigurationManager.AppSettings["ErrorLog"];
        string logtf = ConfigurationManager.AppSettings["Log"];


        #region Variable
        /// <summary>
        /// Each action creates a fresh repository and stores it here, so these fields only hold
        /// whichever repository the last action made.
        /// </summary>
        private AnalysisRepository objAnalysisRepository;
        private TicketAdministrationRepository objTicketAdministrationRepository;
        /// <summary>
        /// Read once for the type; the value is mapped to a disk path when the export file is
        /// written.
        /// </summary>
        private static string _excelExportPathOnServer = ConfigurationManager.AppSettings["excelExportPathOnServer"].ToString();
        /// <summary>
        /// Prefix joined to the export file name to form the string handed back to the caller.
        /// </summary>
        private static string _exportLocation = ConfigurationManager.AppSettings["excelExportPath"].ToString();
        #endregion

        #region Methods
        public ActionResult Index()
        {
            return View();
        }
        /// <summary>
        /// Builds FromDate and ToDate as "dd-MMM-yyyy" strings from Month and Year, loads the
        /// records, then removes duplicate vans and dealers, fills in missing coordinates and sets
        /// a type code on each record.
        /// </summary>
        [HttpGet]
        public JsonResult Analysis_GetAnalysisRprtDetl(Analysis objAnalysis)
        {
            Analysis objKpi = new Analysis();
            objLog.AddLogFile("Analysis_GetAnalysisRprtDetl", System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objAnalysisRepository = new AnalysisRepository();
                // An empty or null Month means the whole of Year, from "01-Jan" to "31-Dec".
                if (objAnalysis.Month == "" || objAnalysis.Month == null)
                {
                    objAnalysis.FromDate = "01-Jan-" + objAnalysis.Year;
                    objAnalysis.ToDate = "31-Dec-" + objAnalysis.Year;
                }
                else
                {
                    objAnalysis.FromDate = "01-" + objAnalysis.Month + "-" + objAnalysis.Year;
                    // Month must be an invariant three-letter abbreviation, or ParseExact throws;
                    // for Month "Feb" in a leap year, DaysInMonth gives 29, so ToDate becomes
                    // "29-Feb-" plus Year. A Year that is not numeric fails in Convert.ToInt32,
                    // and both failures go through the catch block.
                    objAnalysis.ToDate = (DateTime.DaysInMonth(Convert.ToInt32(objAnalysis.Year), DateTime.ParseExact(objAnalysis.Month, "MMM", System.Globalization.CultureInfo.InvariantCulture).Month)).ToString() + "-" + objAnalysis.Month + "-" + objAnalysis.Year;
                }
                objKpi = objAnalysisRepository.GetAllRecords(objAnalysis);

                List<GeoAnalysisTicketModel> lsEosvans = new List<GeoAnalysisTicketModel>();
                // GroupBy on Id keeps only the first record seen for each Id, and the groups keep
                // their first-seen order.
                lsEosvans = objKpi.GeoAnalysisModelReport.lsEOSVAN.GroupBy(x => x.Id).Select(y => y.First()).Distinct().ToList();
                lsEosvans.ForEach(i => i.lstType = Convert.ToInt32(ConfigurationManager.AppSettings["DealerDetl"]));

                // This clears the list the repository returned; lsEosvans is a new list built by
                // ToList, so it still holds the deduplicated records.
                objKpi.GeoAnalysisModelReport.lsEOSVAN.Clear();
                // A longitude of "0" or null is replaced with the configured default, so no van
                // goes out without a coordinate; the next line does the same for latitude.
                lsEosvans.Where(i => i.DefaultLongitude == "0" || i.DefaultLongitude == null).ToList().ForEach(i => i.DefaultLongitude = ConfigurationManager.AppSettings["DefaultLongitude"]);
                lsEosvans.Where(i => i.DefaultLattitude == "0" || i.DefaultLattitude == null).ToList().ForEach(i => i.DefaultLattitude = ConfigurationManager.AppSettings["DefaultLatitude"]);
                objKpi.GeoAnalysisModelReport.lsEOSVAN = lsEosvans;

                // This runs after the DealerDetl assignment above, so van records leave with the
                // EOSVan code.
                objKpi.GeoAnalysisModelReport.lsEOSVAN.ForEach(i => i.lstType = Convert.ToInt32(ConfigurationManager.AppSettings["EOSVan"]));

                List<GeoAnalysisTicketModel> lsDealerDetl = new List<GeoAnalysisTicketModel>();
                // Dealers are deduplicated by Id in the same way, and then given defaults and the
                // DealerDetl code before they replace the original list.
                lsDealerDetl = objKpi.GeoAnalysisModelReport.lsDealerDetl.GroupBy(x => x.Id).Select(y => y.First()).Distinct().ToList();

                lsDealerDetl.Where(i => i.DefaultLongitude == "0" || i.DefaultLongitude == null).ToList().ForEach(i => i.DefaultLongitude = ConfigurationManager.AppSettings["DefaultLongitude"]);
                lsDealerDetl.Where(i => i.DefaultLattitude == "0" || i.DefaultLattitude == null).ToList().ForEach(i => i.DefaultLattitude = ConfigurationManager.AppSettings["DefaultLatitude"]);
                lsDealerDetl.ForEach(i => i.lstType = Convert.ToInt32(ConfigurationManager.AppSettings["DealerDetl"]));

                objKpi.GeoAnalysisModelReport.lsDealerDetl.Clear();
                objKpi.GeoAnalysisModelReport.lsDealerDetl = lsDealerDetl;

                objKpi.GeoAnalysisModelReport.lsOpenTicket.ForEach(i => i.lstType = Convert.ToInt32(ConfigurationManager.AppSettings["OpenTicket"]));
                objKpi.GeoAnalysisModelReport.lsCloseTicket.ForEach(i => i.lstType = Convert.ToInt32(ConfigurationManager.AppSettings["CloseTicket"]));

                // Closed tickets whose TicketStatusAlias is exactly "Opportunity Lost" are also
                // flagged oppurLost; the match is an exact, case-sensitive string compare.
                objKpi.GeoAnalysisModelReport.lsCloseTicket.Where(i => i.TicketStatusAlias == "Opportunity Lost").ToList().ForEach(i => i.oppurLost = true);

                // A missing UserId or UtcMinute session entry makes ToString throw, and that takes
                // the error-log path.
                string userId = Session["UserId"].ToString();
                string UtcMinute = Session["UtcMinute"].ToString();
                ViewBag.SecurityToken = ConfigurationManager.AppSettings["RESTfulSecurityToken"].ToString();
                ViewBag.UtcMinutes = UtcMinute;
                ViewBag.Userid = userId;

                // AllowGet is needed because this is a GET action. MaxJsonLength is raised because
                // the serializer's default limit would throw on large record lists.
                JsonResult result = Json(objKpi, JsonRequestBehavior.AllowGet);
                result.MaxJsonLength = int.MaxValue;
                return result;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Analysis_GetAnalysisRprtDetl", ex.Message, path, errorlogtf);
                objLog.AddLogFile(System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// FromDate and ToDate arrive as month offsets from today, and here they are rewritten as
        /// date strings. The tickets are then filtered and tagged by their SLA outcome, and met and
        /// not-met counts are added to the result.
        /// </summary>
        [HttpGet]
        public JsonResult Analysis_GetPositioningRprtDetl(Analysis objAnalysis)
        {
            Analysis objKpi = new Analysis();
            objLog.AddLogFile("Analysis_GetAnalysisRprtDetl", System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objAnalysisRepository = new AnalysisRepository();
                // With FromDate "-3" and ToDate "-1", FromDate becomes the 1st of the month three
                // months back and ToDate the last day of last month, found with DaysInMonth.
                if (objAnalysis.ToDate != "-12")
                {
                    objAnalysis.FromDate = "01-" + DateTime.Now.AddMonths(Convert.ToInt32(objAnalysis.FromDate)).ToString("MMM") + "-" + DateTime.Now.AddMonths(Convert.ToInt32(objAnalysis.FromDate)).ToString("yyyy");
                    objAnalysis.ToDate = (DateTime.DaysInMonth(DateTime.Now.AddMonths(Convert.ToInt32(objAnalysis.ToDate)).Year,
                                         DateTime.Now.AddMonths(Convert.ToInt32(objAnalysis.ToDate)).Month)).ToString() + "-" +
                                         DateTime.Now.AddMonths(Convert.ToInt32(objAnalysis.ToDate)).ToString("MMM") + "-" + DateTime.Now.AddMonths(Convert.ToInt32(objAnalysis.ToDate)).ToString("yyyy");
                }
                else
                {
                    // With the "-12" offset, FromDate is passed on as received, and ToDate becomes
                    // today's day of the month one year back; for example, on the 15th it is "15-"
                    // plus the month and year from twelve months ago.
                    objAnalysis.ToDate = DateTime.Now.AddMonths(Convert.ToInt32(objAnalysis.ToDate)).ToString("dd") + "-" +
                                   DateTime.Now.AddMonths(Convert.ToInt32(objAnalysis.ToDate)).ToString("MMM") + "-" + DateTime.Now.AddMonths(Convert.ToInt32(objAnalysis.ToDate)).ToString("yyyy");
                }

                objKpi = objAnalysisRepository.GetAllRecords(objAnalysis);

                // If IsSLANotMet is false, only met tickets are kept, which also covers both flags
                // being false. Otherwise, if IsSLAMet is false, only not-met tickets are kept.
                // With both flags true, nothing is filtered.
                if (objAnalysis.IsSLANotMet == false)
                {
                    // SlaMet is compared as the strings "True" and "False", so any other value is
                    // dropped by these filters and is never tagged or counted below.
                    objKpi.GeoAnalysisModelReport.lsOpenTicket = objKpi.GeoAnalysisModelReport.lsOpenTicket.Where(p => p.SlaMet == "True").ToList();
                    objKpi.GeoAnalysisModelReport.lsCloseTicket = objKpi.GeoAnalysisModelReport.lsCloseTicket.Where(p => p.SlaMet == "True").ToList();
                }
                else if (objAnalysis.IsSLAMet == false)
                {
                    objKpi.GeoAnalysisModelReport.lsOpenTicket = objKpi.GeoAnalysisModelReport.lsOpenTicket.Where(p => p.SlaMet == "False").ToList();
                    objKpi.GeoAnalysisModelReport.lsCloseTicket = objKpi.GeoAnalysisModelReport.lsCloseTicket.Where(p => p.SlaMet == "False").ToList();
                }


                // Open and closed tickets get the SLAMet or SLANotMet code according to their
                // SlaMet string.
                objKpi.GeoAnalysisModelReport.lsOpenTicket.Where(p => p.SlaMet == "True").ToList().ForEach(i => i.lstType = Convert.ToInt32(ConfigurationManager.AppSettings["SLAMet"]));
                objKpi.GeoAnalysisModelReport.lsOpenTicket.Where(p => p.SlaMet == "False").ToList().ForEach(i => i.lstType = Convert.ToInt32(ConfigurationManager.AppSettings["SLANotMet"]));

                objKpi.GeoAnalysisModelReport.lsCloseTicket.Where(p => p.SlaMet == "True").ToList().ForEach(i => i.lstType = Convert.ToInt32(ConfigurationManager.AppSettings["SLAMet"]));
                objKpi.GeoAnalysisModelReport.lsCloseTicket.Where(p => p.SlaMet == "False").ToList().ForEach(i => i.lstType = Convert.ToInt32(ConfigurationManager.AppSettings["SLANotMet"]));


                // Each count adds open and closed tickets together, after the filtering above.
                objKpi.SLAMetCount = (objKpi.GeoAnalysisModelReport.lsOpenTicket.Where(p => p.SlaMet == "True").Count() + objKpi.GeoAnalysisModelReport.lsCloseTicket.Where(p => p.SlaMet == "True").Count());
                objKpi.SLANotMetCount = (objKpi.GeoAnalysisModelReport.lsOpenTicket.Where(p => p.SlaMet == "False").Count() + objKpi.GeoAnalysisModelReport.lsCloseTicket.Where(p => p.SlaMet == "False").Count());

                string userId = Session["UserId"].ToString();
                string UtcMinute = Session["UtcMinute"].ToString();
                ViewBag.SecurityToken = ConfigurationManager.AppSettings["RESTfulSecurityToken"].ToString();
                ViewBag.UtcMinutes = UtcMinute;
                ViewBag.Userid = userId;
                JsonResult result = Json(objKpi, JsonRequestBehavior.AllowGet);
                result.MaxJsonLength = int.MaxValue;
                return result;

            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Analysis_GetAnalysisRprtDetl", ex.Message, path, errorlogtf);
                objLog.AddLogFile(System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// Fills a route dropdown, with the route name as text and the Id as value, sorted by name;
        /// an empty route list gives an empty dropdown.
        /// </summary>
        public ActionResult Analysis_RouteWiseBreakdownReport_Index()
        {
            objTicketAdministrationRepository = new TicketAdministrationRepository();
            IList<RouteModel> routeList = objTicketAdministrationRepository.GetRoutesList();
            List<SelectListItem> routeDropDownItems = new List<SelectListItem>();
            foreach (var item in routeList)
            {
                routeDropDownItems.Add(new SelectListItem() { Text = item.Name, Value = item.Id.ToString() });
            }
            routeDropDownItems = routeDropDownItems.OrderBy(o => o.Text).ToList();
            return View(routeDropDownItems);
        }

        /// <summary>
        /// Passes the request model to the repository unchanged, with no date conversion. It
        /// combines the closed-ticket records and the KPI data into one anonymous object whose
        /// property names the client reads.
        /// </summary>
        [HttpGet]
        public JsonResult Analysis_RouteWiseBreakdownReport_GetReport(Analysis objAnalysis)
        {
            Analysis responseData1 = new Analysis();
            Analysis responseData2 = new Analysis();
            objLog.AddLogFile("Analysis_RouteWiseBreakdownReport_GetReport", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                objAnalysisRepository = new AnalysisRepository();
                responseData1 = objAnalysisRepository.GetAllRouteWiseBreakdownRecords(objAnalysis);

                // Only closed tickets are tagged here; they get the CloseTicket code and the same
                // "Opportunity Lost" flag as in the analysis action.
                responseData1.GeoAnalysisModelReport.lsCloseTicket.ForEach(i => i.lstType = Convert.ToInt32(ConfigurationManager.AppSettings["CloseTicket"]));
                responseData1.GeoAnalysisModelReport.lsCloseTicket.Where(i => i.TicketStatusAlias == "Opportunity Lost").ToList().ForEach(i => i.oppurLost = true);

                responseData2 = objAnalysisRepository.GetRouteWiseBreakdownKpiData(objAnalysis);

                string userId = Session["UserId"].ToString();
                string UtcMinute = Session["UtcMinute"].ToString();
                ViewBag.SecurityToken = ConfigurationManager.AppSettings["RESTfulSecurityToken"].ToString();
                ViewBag.UtcMinutes = UtcMinute;
                ViewBag.Userid = userId;

                var ReportData = new
                {
                    objReportData = responseData1,
                    objReportKpiData = responseData2
                };

                JsonResult result = Json((ReportData), JsonRequestBehavior.AllowGet);
                result.MaxJsonLength = int.MaxValue;
                return result;
            }
            catch (Exception ex)
            {
                objLog.ErrorLogFile("Analysis_RouteWiseBreakdownReport_GetReport", ex.Message, path, errorlogtf);
                objLog.AddLogFile(System.DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
                throw ex;
            }
        }

        /// <summary>
        /// Writes the route-wise closed tickets to an .xlsx file on the server and returns its
        /// export path, or the literal string "error" if writing fails.
        /// </summary>
        [HttpPost]
        public string Analysis_RouteWiseBreakdownReport_ExportToExcel(Analysis objAnalysis)
        {
            Analysis responseData = new Analysis();
            objLog.AddLogFile("Analysis_RouteWiseBreakdownReport_ExportToExcel", DateTime.Now.ToString(ConfigurationManager.AppSettings["dateTimeFormat"]), path, logtf);
            try
            {
                string fileName = null;
                objAnalysisRepository = new AnalysisRepository();
                responseData = objAnalysisRepository.GetAllRouteWiseBreakdownRecords(objAnalysis);
                // Properties become columns in the order ListToDatatableHelper produces them.
                DataTable myDataTable = ListToDatatableHelper.ToDataTable<GeoAnalysisTicketModel>(responseData.GeoAnalysisModelReport.lsCloseTicket);
                // Removes every column from index 12 up, walking backwards so the remaining
                // indexes stay valid. This leaves the first twelve properties, which the renames
                // below depend on.
                for (int i = myDataTable.Columns.Count - 1; i >= 12; i--)
                {
                    myDataTable.Columns.RemoveAt(i);
                }
                // The Excel helper takes a DataSet, so the single table is wrapped in one.
                DataSet ds = new DataSet()
                {
                    Tables = { myDataTable }
                };
                // The renames assume the first twelve columns come in this order; a table with
                // fewer than twelve columns makes the indexer throw.
                ds.Tables[0].Columns[0].ColumnName = "Ticket Id";
                ds.Tables[0].Columns[1].ColumnName = "Assigned To";
                ds.Tables[0].Columns[2].ColumnName = "Creation Time";
                ds.Tables[0].Columns[3].ColumnName = "Route";
                ds.Tables[0].Columns[4].ColumnName = "VASTeam Member / Van Reg No.";
                ds.Tables[0].Columns[5].ColumnName = "State";
                ds.Tables[0].Columns[6].ColumnName = "City";
                ds.Tables[0].Columns[7].ColumnName = "Customer Name";
                ds.Tables[0].Columns[8].ColumnName = "Customer Contact No.";
                ds.Tables[0].Columns[9].ColumnName = "Dealer Name";
                ds.Tables[0].Columns[10].ColumnName = "Dealer Contact No.";
                ds.Tables[0].Columns[11].ColumnName = "Vehicle Model";

                // The file name carries a timestamp to the second, on a 24-hour clock.
                fileName = "RouteWiseConsolidatedReport_" + System.DateTime.Now.ToString("ddMMMyyyyHHmmss") + ".xlsx";
                // The file name is appended to the configured relative folder before it is mapped
                // to a physical path.
                string dirPath = Server.MapPath(_excelExportPathOnServer + fileName);

                bool retStatus = CreateExcelFile.CreateExcelDocument(ds, dirPath);
                if (retStatus)
                {
                    // The caller gets the export-location prefix plus the same file name, rather
                    // than the physical server path.
                    return _exportLocation + fileName;
                }
                else
                    return "error";
            }
            catch (Exception ex)
            {
                // Unlike the other actions, this catch block writes only the error log before
                // rethrowing.
                objLog.ErrorLogFile("Analysis_RouteWiseBreakdownReport_ExportToExcel", ex.Message, path, errorlogtf);
                throw ex;
            }
        }
        #endregion
    }
}
