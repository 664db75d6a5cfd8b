using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using ClosedXML.Excel;
using Newtonsoft.Json.Linq;
using Xunit;

namespace NORROFEN.Tests
{
    // Dashboards, van tracking, positioning, geo analysis and the route-wise breakdown.
    public class TrackingTests
    {
        private readonly string _tag = Guid.NewGuid().ToString("N").Substring(0, 6).ToUpperInvariant();
        private readonly string _mobile = InventoryTests.Digits();

        // A ticket as the intake form sends it; status 9 then closes it with the same fields (the update stores what it is sent).
        private Dictionary<string, string> Ticket(WebSession web, string assignedTo, string assignee, string route, bool close)
        {
            var form = new Dictionary<string, string>
            {
                { "VehicleRegisterNumber", "KA01" + _tag }, { "AssignedTo", assignedTo }, { "AssignedToUserId", assignee }, { "TicketStatus", "1" },
                { "Description", "Breakdown " + _tag }, { "StateName", "Karnataka" }, { "CityName", "Bengaluru" }, { "RouteId", route },
                { "BreakdownLattitude", "12.97" }, { "BreakdownLongitude", "77.59" }, { "VehicleTagging", "HD Bus" }, { "CustomerContactNo", _mobile },
            };
            string alias = (string)JObject.Parse(web.PostText("Ticket/TicketAdministration_CreateTicket", form))["NewTicketNumber"];
            form["TicketId"] = form["TicketIdAlias"] = alias;
            if (close)
                Update(web, form, "9");
            return form;
        }

        internal static void Update(WebSession web, Dictionary<string, string> form, string status)
        {
            form["TicketStatus"] = status;
            Assert.Contains("\"success\":true", web.PostText("Ticket/TicketAdministration_UpdateTicketOpenClose", form));
        }

        private static JToken Json(WebSession web, string path) => JToken.Parse(web.GetText(path));

        private static XLWorkbook Download(WebSession web, string path, Dictionary<string, string> form)
        {
            string download = web.PostText(path, form);
            return web.Workbook(download);
        }

        private static string[] Aliases(JToken list, string alias1, string alias2) =>
            list.Select(t => (string)t["TicketIdAlias"]).Where(a => a == alias1 || a == alias2).ToArray();

        [Fact]
        public void Dealer_wise_dashboard_lists_the_dealers()
        {
            using (var web = WebSession.SignedIn())
            {
                string page = web.GetText("Home/DealerWiseDashboard");
                Assert.Contains("<td>Central Motors (S1001)</td>", page);
                Assert.Contains("<td>Western Auto Care (S2001)</td>", page);
                string user = "dw" + _tag + "@example.com";
                Assert.Contains("\"Success\":true", web.PostText("UserInventory/ManageDealerInventory_AddDealer", new Dictionary<string, string> { { "Designation", "Dealer" },
                    { "ObjectId", "S1001" }, { "UserName", user }, { "Password", "Pass@123" }, { "FirstName", "Central" }, { "OrganizationName", "North Zone" } }));
                using (var dealer = WebSession.SignedIn(user, "Pass@123"))
                    Assert.Equal(new[] { "Central Motors (S1001)" }, Regex.Matches(dealer.GetText("Home/DealerWiseDashboard"), "<tr><td>([^<]*)</td>").Cast<Match>().Select(m => m.Groups[1].Value));
            }
        }

        [Fact]
        public void A_van_with_an_open_ticket_is_busy_its_positions_make_its_trail_and_it_goes_online()
        {
            using (var web = WebSession.SignedIn())
            {
                string since = DateTime.Now.AddSeconds(-1).ToString("dd-MMM-yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                var ticket = Ticket(web, "van", "2", "1", false);
                var uttarPradesh = new Dictionary<string, string> { { "vanState", "Uttar Pradesh" }, { "vanCity", "" }, { "dealerName", "" } };
                using (var book = Download(web, "Tracking/ExportReport", uttarPradesh))
                {
                    var sheet = book.Worksheet(1);
                    Assert.Equal(new[] { "VanRegistrationNumber", "Message", "IsConnected" }, new[] { 4, 9, 12 }.Select(c => sheet.Cell(1, c).GetString()));
                    Assert.All(sheet.RowsUsed().Skip(1), r => Assert.Equal("Uttar Pradesh", r.Cell(7).GetString()));
                    var van = sheet.RowsUsed().Single(r => r.Cell(4).GetString() == "UP32AB1002");
                    Assert.Contains(ticket["TicketIdAlias"], van.Cell(9).GetString());
                    Assert.StartsWith("Busy", van.Cell(9).GetString());
                    Assert.Equal("Central Motors (Amit Singh)", van.Cell(1).GetString());
                }

                foreach (var point in new[] { "26.43", "26.41" })
                {
                    ticket["AssignedToUserLattitude"] = point;
                    ticket["AssignedToUserLongitude"] = "80.3";
                    Update(web, ticket, "3");
                }
                var trail = Json(web, "Report/Report_GetTrackingHistoryDeviceAliasWise?deviceAlias=102&creationTime=" + Uri.EscapeDataString(since))["lstTracking"];
                Assert.Equal(new[] { 26.43m, 26.41m }, trail.Select(p => (decimal)p["Latitude"]));

                using (var book = Download(web, "Tracking/ExportReport", uttarPradesh))
                {
                    var sheet = book.Worksheet(1);
                    Assert.Equal("ONLINE", sheet.RowsUsed().Single(r => r.Cell(4).GetString() == "UP32AB1002").Cell(12).GetString());
                    Assert.Equal("ONLINE", sheet.Cell(2, 12).GetString());
                }

                // A van whose engineer has no device yet is listed offline beside the live ones.
                string dealer = "Deviceless " + _tag;
                Assert.True((bool)web.PostJson("Inventory/SaveManageFleet", new Dictionary<string, string> { { "NewDealerId", "S" + _tag }, { "DealerDealerName", dealer },
                    { "DealerContactNo", InventoryTests.Digits() }, { "DealerOrganizationId", "3" }, { "VanList[0].VanAlias", "V1" }, { "VanList[0].VanRegistrationNo", "DL" + _tag }, { "VanList[0].ServiceEngineerName", "Raj" } })["success"]);
                using (var book = Download(web, "Tracking/ExportReport", new Dictionary<string, string> { { "vanState", "" }, { "vanCity", "" }, { "dealerName", dealer } }))
                    Assert.Equal("OFFLINE", book.Worksheet(1).RowsUsed().Single(r => r.Cell(4).GetString() == "DL" + _tag).Cell(12).GetString());
            }
        }

        [Fact]
        public void Dashboard_tracking_positioning_ticket_and_master_data_pages_do_not_carry_the_back_end_token()
        {
            string token = Regex.Match(System.IO.File.ReadAllText(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "src", "Web.config")), "key=\"RESTfulSecurityToken\" value=\"([^\"]+)\"").Groups[1].Value;
            Assert.NotEqual("", token);
            using (var web = WebSession.SignedIn())
                foreach (string page in new[] { "Geo/PositioningTool", "Home/Index", "Home/Dashboard", "Home/newDashboard", "Home/StateDashboard", "Home/DealerWiseDashboard",
                    "Tracking/LiveTracking", "Tracking/HistoryTracking", "Inventory/ManageOwner", "Inventory/ManageFleet", "Ticket/TicketAdministration" })
                {
                    string text = web.GetText(page);
                    Assert.Contains("UTC minutes", text);
                    Assert.DoesNotContain(token, text);
                }
        }

        [Fact]
        public void Positioning_puts_a_ticket_closed_within_its_sla_and_one_closed_after_it_on_their_sides()
        {
            using (var web = WebSession.SignedIn())
            {
                // Route 3 allows 2 hours; a ticket with no route and no SLA time is due at once.
                string met = Ticket(web, "dealer", "S2001", "3", true)["TicketIdAlias"], missed = Ticket(web, "dealer", "S2001", "", true)["TicketIdAlias"];
                const string query = "Analysis/Analysis_GetPositioningRprtDetl?FromDate=0&ToDate=0&State=Karnataka&IsClosedTickets=true";

                var both = Json(web, query + "&IsSLAMet=true&IsSLANotMet=true")["GeoAnalysisModelReport"]["lsCloseTicket"];
                Assert.Equal(new[] { "True:5", "False:6" }, new[] { met, missed }.Select(a => both.Single(t => (string)t["TicketIdAlias"] == a))
                    .Select(t => t["SlaMet"] + ":" + t["lstType"]));

                var metOnly = Json(web, query + "&IsSLAMet=true");
                Assert.Equal(new[] { met }, Aliases(metOnly["GeoAnalysisModelReport"]["lsCloseTicket"], met, missed));
                Assert.Equal(0, (int)metOnly["SLANotMetCount"]);
                var missedOnly = Json(web, query + "&IsSLANotMet=true");
                Assert.Equal(new[] { missed }, Aliases(missedOnly["GeoAnalysisModelReport"]["lsCloseTicket"], met, missed));
                Assert.Equal(0, (int)missedOnly["SLAMetCount"]);
            }
        }

        [Fact]
        public void Geo_analysis_of_a_month_holds_the_tickets_created_in_it_with_vans_and_dealers()
        {
            using (var web = WebSession.SignedIn())
            {
                IntakeTests.Register(web, "KA01" + _tag, "C" + _tag, "Owner " + _tag, InventoryTests.Digits(), "Caller " + _tag, _mobile);
                string open = Ticket(web, "dealer", "S2001", "3", false)["TicketIdAlias"], closed = Ticket(web, "dealer", "S2001", "3", true)["TicketIdAlias"];
                var lost = Ticket(web, "dealer", "S2001", "3", false);
                lost["OpportunityLost"] = "Vehicle towed away";
                Update(web, lost, "9");
                DateTime now = DateTime.Now, last = now.AddMonths(-1);
                Func<DateTime, string, JToken> month = (m, flags) => Json(web, "Analysis/Analysis_GetAnalysisRprtDetl?State=Karnataka&Year=" + m.Year
                    + "&Month=" + m.ToString("MMM", CultureInfo.InvariantCulture) + flags)["GeoAnalysisModelReport"];

                var report = month(now, "&IsVan=true&IsDealer=true&IsOpenTicket=true&IsClosedTickets=true");
                var lists = new[] { "lsOpenTicket", "lsCloseTicket" };
                Assert.Equal(new[] { open + ":3", closed + ":4" }, lists.Select(l => report[l].Single(t => (string)t["TicketIdAlias"] == (l == "lsOpenTicket" ? open : closed)))
                    .Select(t => t["TicketIdAlias"] + ":" + t["lstType"]));
                var openRow = report["lsOpenTicket"].Single(t => (string)t["TicketIdAlias"] == open);
                Assert.Equal("12.97:Caller " + _tag, openRow["DefaultLattitude"] + ":" + openRow["CustomerName"]);
                Assert.Equal(new[] { false, true }, new[] { closed, lost["TicketIdAlias"] }.Select(a => (bool)report["lsCloseTicket"].Single(t => (string)t["TicketIdAlias"] == a)["oppurLost"]));
                Assert.Empty(report["lsEOSVAN"].Concat(report["lsDealerDetl"]));

                var previous = month(last, "&IsOpenTicket=true&IsClosedTickets=true");
                Assert.Empty(lists.SelectMany(l => Aliases(previous[l], open, closed)));
                var year = Json(web, "Analysis/Analysis_GetAnalysisRprtDetl?State=&Month=&Year=" + now.Year + "&IsVan=true&IsDealer=true&IsOpenTicket=true")["GeoAnalysisModelReport"];
                Assert.Equal(new[] { open }, Aliases(year["lsOpenTicket"], open, closed));
                Assert.Contains("MH12CD2001:2", year["lsEOSVAN"].Select(v => v["VanRegistrationNumber"] + ":" + v["lstType"]));
                Assert.Contains("S2001:1", year["lsDealerDetl"].Select(d => d["Id"] + ":" + d["lstType"]));
            }
        }

        [Fact]
        public void Route_wise_breakdown_lists_the_closed_tickets_of_the_route_counts_them_and_exports_them()
        {
            using (var web = WebSession.SignedIn())
            {
                string first = Ticket(web, "dealer", "S2001", "2", true)["TicketIdAlias"], second = Ticket(web, "dealer", "S1001", "2", true)["TicketIdAlias"];
                string open = Ticket(web, "dealer", "S2001", "2", false)["TicketIdAlias"], other = Ticket(web, "dealer", "S2001", "1", true)["TicketIdAlias"];
                string today = DateTime.Now.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture);
                var route = new Dictionary<string, string> { { "RouteId", "2" }, { "FromDate", today }, { "ToDate", today } };

                var answer = Json(web, "Analysis/Analysis_RouteWiseBreakdownReport_GetReport?RouteId=2&FromDate=" + today + "&ToDate=" + today);
                var rows = answer["objReportData"]["GeoAnalysisModelReport"]["lsCloseTicket"];
                Assert.Equal(new[] { first, second }, rows.Select(t => (string)t["TicketIdAlias"]).Where(a => new[] { first, second, open, other }.Contains(a)));
                Assert.All(rows, t => Assert.Equal("Mumbai - Pune:4", t["Route"] + ":" + t["lstType"]));
                Assert.Equal(rows.Count(t => (string)t["SlaMet"] == "True"), (int)answer["objReportKpiData"]["SLAMetCount"]);
                Assert.Equal(rows.Count(t => (string)t["SlaMet"] == "False"), (int)answer["objReportKpiData"]["SLANotMetCount"]);

                using (var book = Download(web, "Analysis/Analysis_RouteWiseBreakdownReport_ExportToExcel", route))
                {
                    var sheet = book.Worksheet(1);
                    Assert.Equal(new[] { "Ticket Id", "Assigned To", "Route", "Vehicle Model" }, new[] { 1, 2, 4, 12 }.Select(c => sheet.Cell(1, c).GetString()));
                    var row = sheet.RowsUsed().Single(r => r.Cell(1).GetString() == second);
                    Assert.Equal(new[] { "Central Motors", "Mumbai - Pune", "Karnataka", "HD Bus" }, new[] { 2, 4, 6, 12 }.Select(c => row.Cell(c).GetString()));
                }
            }
        }
    }
}
