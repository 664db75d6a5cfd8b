/*
 * Checks the report pages, both against the back end's seeded calls and against tickets the tests
 * create. Pages are read as tables through Tables and Cell, exports as sheets through Sheets, and
 * SameRows checks that an export holds the same rows as its page. Ticket creates tickets and
 * TrackingTests.Update moves them through statuses. xUnit builds a new instance for every test, so
 * each test gets its own random tag, and vehicles, cities, dealers and descriptions made by one
 * test never match another's. Several expectations depend on the clock: today, this month and last
 * month.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace NORROFEN.Tests
{
    // The yearly reports (on the back end's seed: Gujarat Motors' calls of June and July 2024, one of
    // July 2023), declined calls, KAM tickets, van and dealer scores, ticket scores, reassignment and DTC pages.
    public class YearlyReportTests
    {
        /// <summary>
        /// Six upper-case hex digits from a new GUID; the same value is shared by all helpers
        /// within one test.
        /// </summary>
        private readonly string _tag = Guid.NewGuid().ToString("N").Substring(0, 6).ToUpperInvariant();

        /// <summary>
        /// Builds the report filter. The end year defaults to the start year, the state to the
        /// seeded one, and city is always sent empty, so only callers that overwrite it filter by
        /// city.
        /// </summary>
        private static Dictionary<string, string> Year(string from, string to = null, string state = "Gujarat", string dealer = "") => new Dictionary<string, string>
            { { "fromDate", from }, { "toDate", to ?? from }, { "state", state }, { "city", "" }, { "dealerId", dealer } };

        // The tables of a page, each a list of rows of cell texts (the heading row first).
        private static List<List<string[]>> Tables(string page) => Regex.Matches(page, "<table>(.*?)</table>", RegexOptions.Singleline).Cast<Match>()
            .Select(t => Regex.Matches(t.Value, "<tr>(.*?)</tr>", RegexOptions.Singleline).Cast<Match>().Select(r => Regex.Matches(r.Value, "<t[hd]>(.*?)</t[hd]>",
                RegexOptions.Singleline).Cast<Match>().Select(c => WebUtility.HtmlDecode(c.Groups[1].Value.Trim())).ToArray()).ToList()).ToList();

        /// <summary>
        /// Takes the first row whose first cell equals row, and the column whose heading in row 0
        /// equals column. With no such row First throws, and with no such heading the index -1
        /// makes the lookup throw.
        /// </summary>
        private static string Cell(List<string[]> table, string row, string column) => table.First(r => r[0] == row)[Array.IndexOf(table[0], column)];

        // The sheets of a written workbook, as Tables gives a page's tables.
        private static List<List<string[]>> Sheets(WebSession web, string download)
        {
            // Every used row is widened to the sheet's last used column and read with GetString,
            // so blank cells become "" and rows stay aligned with the heading row.
            using (var book = web.Workbook(download))
                return book.Worksheets.Select(s => s.RowsUsed().Select(r => Enumerable.Range(1, s.LastColumnUsed().ColumnNumber()).Select(c => r.Cell(c).GetString()).ToArray()).ToList()).ToList();
        }

        // Every column a sheet holds is its table's column, row by row; a sheet of months across holds the last column's values.
        private static void SameRows(List<string[]> table, List<string[]> sheet)
        {
            // If none of the sheet's headings is a table heading, the sheet is taken to lay months
            // across. Its first row must then equal the table's first column below the heading,
            // and its last row the table's last column.
            if (!sheet[0].Any(table[0].Contains))
            {
                Assert.Equal(table.Skip(1).Select(r => r[0]), sheet[0]);
                Assert.Equal(table.Skip(1).Select(r => r.Last()), sheet.Last());
                return;
            }
            // Otherwise each sheet column is matched to the table column with the same heading, so
            // the export may order its columns differently from the page but not its rows.
            Assert.Equal(table.Count, sheet.Count);
            for (int c = 0; c < sheet[0].Length; c++)
                Assert.Equal(table.Select(r => r[Array.IndexOf(table[0], sheet[0][c])]), sheet.Select(r => r[c]));
        }

        /// <summary>
        /// Each case names the report, which page table to read, and two row, column and
        /// expected-value checks in that table.
        /// </summary>
        [Theory]
        [InlineData("EosCallCount", 0, "Jun 2024", "NoOfCalls", "3", "Jul 2024", "Top23Reach2Hrs", "2")]
        [InlineData("HdBusLmdContribution", 1, "Jun 2024", "HdBeyond24Hrs", "1", "Jul 2024", "BusWithIn24HrsPer_", "50%")]
        [InlineData("DealerWiseCallDetails", 1, "Gujarat Motors", "GearBoxProblem", "1", "Gujarat Motors", "Total", "3")]
        [InlineData("TimeslotClosure", 0, "Jun 2024", "Calls48HrsTo72Hrs", "1", "Jul 2024", "Greater96Hrs", "1")]
        [InlineData("TollFreeAndOpportunityLoss", 1, "Jun 2024", "Internet", "1", "Jul 2024", "CoDriver", "1")]
        [InlineData("CallFeedbackRating", 2, "Jun 2024", "Eos", "3.5", "Mar 2024", "Eos", "0")]
        [InlineData("ReasonForClosureMoreThan24", 0, "HD Bus", "CallCountLess24Hrs", "2", "LMD", "CallCountBeyond24Hrs", "1")]
        public void A_yearly_report_counts_the_calls_of_the_year_in_their_months_and_its_export_holds_the_same_rows(
            string report, int table, string row1, string column1, string value1, string row2, string column2, string value2)
        {
            using (var web = WebSession.SignedIn())
            {
                var shown = Tables(web.PostText("Report/Show" + report, Year("2024")));
                Assert.Equal(value1, Cell(shown[table], row1, column1));
                Assert.Equal(value2, Cell(shown[table], row2, column2));
                // The export's reply is a download path, which Sheets fetches.
                var sheets = Sheets(web, web.PostText("Report/Export" + report, Year("2024")));
                // Page tables and sheets are paired by position, and tables or sheets holding only
                // a heading row are left out of the comparison.
                Assert.Equal(shown.Count(t => t.Count > 1), sheets.Count(s => s.Count > 1));
                for (int i = 0; i < sheets.Count; i++)
                    if (sheets[i].Count > 1)
                        SameRows(shown[i], sheets[i]);
            }
        }

        [Fact]
        public void Yearly_reports_read_the_state_the_year_before_and_the_reasons_sent_as_type_and_name()
        {
            using (var web = WebSession.SignedIn())
            {
                // The EOS call count runs from the first year to the last, in the grid and in the workbook.
                var shown = Tables(web.PostText("Report/ShowEosCallCount", Year("2023", "2024")))[0];
                // 25 rows: the heading plus one row for each month of the two years.
                Assert.Equal(25, shown.Count);
                Assert.Equal("1", Cell(shown, "Jul 2023", "NoOfCalls"));
                SameRows(shown, Sheets(web, web.PostText("Report/ExportEosCallCount", Year("2023", "2024")))[0]);
                // The same year filtered to a state with no seeded calls must show 0.
                Assert.Equal("0", Cell(Tables(web.PostText("Report/ShowEosCallCount", Year("2024", state: "Kerala")))[0], "Jun 2024", "NoOfCalls"));
                // A van-reached punch half an hour after the call, with no van-reached status, reaches it within 2 hours (in a city not of the top 23).
                var punched = Ticket(web, "GJ" + _tag, "van", "1", "1", false, "C" + _tag);
                // The punch time is formatted in the invariant culture. This action's reply uses a
                // lower-case "success" key.
                Assert.True((bool)web.PostJson("Ticket/VanPunchedTime", new Dictionary<string, string> { { "TicketIdAlias", punched["TicketIdAlias"] },
                    { "VanReachedTime", DateTime.Now.AddMinutes(30).ToString("dd-MMM-yyyy HH:mm:ss", CultureInfo.InvariantCulture) } })["success"]);
                // The ticket was created now, so the current year and the current month's row are
                // read.
                var city = Year(DateTime.Now.Year.ToString());
                city["city"] = "C" + _tag;
                Assert.Equal("1", Cell(Tables(web.PostText("Report/ShowEosCallCount", city))[0], DateTime.Now.ToString("MMM yyyy", CultureInfo.InvariantCulture), "NonTop23Reach2Hrs"));

                var feedback = Tables(web.PostText("Report/ShowCallFeedbackRating", Year("2024")));
                Assert.Equal("1", Cell(feedback[1], "Jul 2023", "OverAllExperience"));
                Assert.Equal("4", Cell(feedback[3], "Jul 2023", "Eos"));
                var loss = Tables(web.PostText("Report/ShowTollFreeAndOpportunityLoss", Year("2024")))[0];
                // The seeded region's row is expected to show the count for each reason, the grand
                // total of 2, and one call in each month column.
                Assert.Equal(new[] { "1", "1", "2", "1", "1" }, new[] { "LocalTechCome", "EosChargesHigh", "GrandTotal", "June", "July" }.Select(c => Cell(loss, "West", c)));
            }
        }

        // A ticket made through the ticket form; closed (status 9) when asked. Answers the form, holding its number.
        private Dictionary<string, string> Ticket(WebSession web, string vehicle, string assignedTo, string assignee, string route, bool close, string city = "Surat")
        {
            var form = new Dictionary<string, string>
            {
                { "VehicleRegisterNumber", vehicle }, { "AssignedTo", assignedTo }, { "AssignedToUserId", assignee }, { "TicketStatus", "1" },
                { "Description", "Report " + _tag }, { "RouteId", route }, { "StateName", "Gujarat" }, { "CityName", city }, { "VehicleTagging", "LMD" },
            };
            form["TicketId"] = form["TicketIdAlias"] = (string)JObject.Parse(web.PostText("Ticket/TicketAdministration_CreateTicket", form))["NewTicketNumber"];
            if (close)
                TrackingTests.Update(web, form, "9");
            return form;
        }

        [Fact]
        public void A_declined_call_is_counted_for_the_dealer_that_declined_it()
        {
            using (var web = WebSession.SignedIn())
            {
                // The call goes to S2001, is updated to status 6 with a remark, and is then
                // reassigned to S1001 with status 2.
                var ticket = Ticket(web, "GJ" + _tag, "dealer", "S2001", "1", false);
                ticket["OtherRemarks"] = "No van " + _tag;
                TrackingTests.Update(web, ticket, "6");
                ticket["AssignedToUserId"] = "S1001";
                TrackingTests.Update(web, ticket, "2");
                string year = DateTime.Now.Year.ToString();
                var declined = Tables(web.PostText("Report/ShowDeclinedCalls", Year(year, state: "", dealer: "S2001")))[0];
                // Dropping the first two columns makes the ticket number each row's first cell,
                // which is the cell Cell looks rows up by.
                Assert.Equal(new[] { "No van " + _tag, "Western Auto Care", "S2001" }, new[] { "DeclinedReason", "DealerName", "DealerId" }.Select(c => Cell(declined.Select(r => r.Skip(2).ToArray()).ToList(), ticket["TicketIdAlias"], c)));
                Assert.DoesNotContain(ticket["TicketIdAlias"], web.PostText("Report/ShowDeclinedCalls", Year(year, state: "", dealer: "S1001")));
                // The seeded call must appear when the seeded year is asked for.
                Assert.Contains("<td>TICKETID-WT800006</td>", web.PostText("Report/ShowDeclinedCalls", Year("2024")));
            }
        }

        [Fact]
        public void A_kam_users_pending_drafts_open_and_closed_tickets_are_listed_paged_and_exported_and_others_are_not()
        {
            using (var web = WebSession.SignedIn())
            {
                string vehicle = "GJ05K" + _tag, today = DateTime.Now.ToString("yyyy-MM-dd");
                // The mobile number is "9" followed by nine digits from the tag's hash. D9
                // zero-pads, so the number always has ten digits.
                Assert.Contains("\"success\":true", web.PostText("Inventory/ManageOwner_SaveOwner", new Dictionary<string, string>
                {
                    { "CustomerId", "" }, { "CustomerCustomerName", "Fleet " + _tag }, { "CustomerMobileNumber1", "9" + (Math.Abs(_tag.GetHashCode()) % 1000000000).ToString("D9") },
                    { "CustomerState", "Gujarat" }, { "CustomerCity", "Surat" }, { "IsKamUser", "true" }, { "plsVechileList[0].VehicleRegistrationNumber", vehicle },
                    { "plsVechileList[0].VehicleNumberPlate", "C" + _tag }, { "plsVechileList[0].VehicleModelNumber", "M0909" },
                }));
                // One draft is for the fleet owner's registered vehicle and one is for an
                // unregistered vehicle. The pending grid must show only the first, together with
                // the owner's name.
                foreach (var draft in new[] { vehicle, "GJ06N" + _tag })
                    Assert.Contains("\"status\":true", web.PostText("Ticket/TicketAdministration_SaveTicket", new Dictionary<string, string>
                        { { "TicketStatus", "1" }, { "VehicleRegisterNumber", draft }, { "Description", "Draft " + _tag } }));
                Assert.Contains("Report_TicketPending_Grid", web.GetText("Report/Report_TicketPending"));
                string pending = web.GetText("Report/Report_TicketPending_Grid?userId=u");
                Assert.Contains("<td>" + vehicle + "</td><td>Fleet " + _tag + "</td>", pending);
                Assert.DoesNotContain("GJ06N" + _tag, pending);
                // A dealer user reading the drafts after the administrator opened their page is seen as a dealer.
                string user = "kp" + _tag + "@example.com";
                // Makes a dealer user for S1001, reusing the fixed password, for the dealer's view
                // that follows.
                Assert.Contains("\"Success\":true", web.PostText("UserInventory/ManageDealerInventory_AddDealer", new Dictionary<string, string> { { "Designation", "Dealer" },
                    { "ObjectId", "S1001" }, { "UserName", user }, { "Password", "Pass@123" }, { "FirstName", "Central" }, { "OrganizationName", "North Zone" } }));
                web.GetText("Report/Report_TicketPending");
                using (var dealer = WebSession.SignedIn(user, "Pass@123"))
                    Assert.Contains("seen as dealer", dealer.GetText("Report/Report_TicketPending_Grid?userId=u"));

                // Opens one ticket for the owner's vehicle and one for the other vehicle, then
                // closes two more for the owner's vehicle.
                string open = Ticket(web, vehicle, "van", "1", "1", false)["TicketIdAlias"], other = Ticket(web, "GJ06N" + _tag, "van", "1", "1", false)["TicketIdAlias"];
                string[] closed = { Ticket(web, vehicle, "van", "1", "1", true)["TicketIdAlias"], Ticket(web, vehicle, "van", "1", "1", true)["TicketIdAlias"] };

                string openGrid = web.GetText("Report/Report_KamTickets_Open_Grid?userId=u&ticketStatus=open&startDate=&endDate=");
                Assert.Contains("<td>" + open + "</td><td>New</td>", openGrid);
                Assert.Contains("<td>Fleet " + _tag + "</td>", openGrid);
                Assert.DoesNotContain(other, openGrid);
                string closedGrid = web.GetText("Report/Report_KamTickets_Close_Grid?userId=u&ticketStatus=close&startDate=" + today + "&endDate=" + today);
                // Every closed ticket must be shown as Closed in today's closed grid, and the open
                // ticket must not appear in it.
                Assert.True(closed.All(t => closedGrid.Contains("<td>" + t + "</td><td>Closed</td>")) && !closedGrid.Contains(open));

                // Page 2 with a page size of 1, filtered to this vehicle. The total must be 2, and
                // the single row must be the second closed ticket, so rows come in creation order.
                JObject second = JObject.Parse(web.PostText("Report/Report_KamTickets_Close_Pager", new Dictionary<string, string>
                {
                    { "userId", "u" }, { "startDate", today + " 00:00:00" }, { "endDate", today + " 23:59:59" }, { "ticketStatus", "close" }, { "total", "0" },
                    { "page", "2" }, { "pageSize", "1" }, { "filter", "VehicleRegistrationNo~eq~'" + vehicle + "'" },
                }));
                Assert.Equal(2, (int)second["Total"]);
                Assert.Equal(closed[1], (string)second["Data"].Single()["ticketid_alias"]);
                var sheet = Sheets(web, web.PostText("Report/Report_KamTickets_Close_ExportToExcel", new Dictionary<string, string>
                    { { "userId", "u" }, { "startDate", today }, { "endDate", today }, { "ticketStatus", "close" } }))[0];
                // In the export, column 3 holds the vehicle and column 0 the ticket number, which
                // must match the closed tickets in creation order.
                Assert.Equal(closed, sheet.Where(r => r[3] == vehicle).Select(r => r[0]));
            }
        }

        [Fact]
        public void A_van_with_all_tickets_within_sla_scores_above_one_without_and_the_compare_shows_last_and_this_month()
        {
            using (var web = WebSession.SignedIn())
            {
                // Saves a new dealer with two vans, named from the tag.
                var form = new Dictionary<string, string>
                {
                    { "DealerId", "" }, { "NewDealerId", "S" + _tag }, { "DealerDealerName", "Score " + _tag }, { "DealerContactNo", "8" + (Math.Abs(_tag.GetHashCode()) % 1000000000).ToString("D9") },
                    { "DealerOrganizationId", "3" }, { "DealerState", "Gujarat" }, { "DealerCity", "Surat" }, { "VanList[0].VanAlias", "VA" + _tag }, { "VanList[0].VanRegistrationNo", "A" + _tag },
                    { "VanList[1].VanAlias", "VB" + _tag }, { "VanList[1].VanRegistrationNo", "B" + _tag },
                };
                Assert.Contains("\"success\":true", web.PostText("Inventory/SaveManageFleet", form));
                // The van ids are read in order from the hidden VanList inputs on the fleet's edit
                // page.
                string[] vans = Regex.Matches(web.GetText("Inventory/AddOrEditFleet?sDealerId=S" + _tag), "name=\"VanList\\[\\d\\]\\.VanId\" value=\"(\\d+)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
                // Route 1 allows 4 hours; a ticket with no route and no SLA time is due at once.
                Ticket(web, "GJ07A" + _tag, "van", vans[0], "1", true);
                Ticket(web, "GJ07B" + _tag, "van", vans[1], "", true);

                var all = Tables(web.GetText("Report/Report_GetAllVansScore"))[0];
                // Each van row is keyed by its id, " V", A or B, and the tag. The van whose ticket
                // met its SLA must score 80 and the other 20. The dealer's 50 equals the mean of
                // the two.
                Assert.Equal(new[] { "80", "20" }, vans.Select(v => Cell(all, v + " V" + (v == vans[0] ? "A" : "B") + _tag, "Score")));
                // The first three columns are skipped so that the dealer id becomes the first
                // cell.
                Assert.Equal("50", Cell(Tables(web.GetText("Report/Report_GetAllDealersScore"))[0].Select(r => r.Skip(3).ToArray()).ToList(), "S" + _tag, "Score"));

                var compare = Tables(web.GetText("Report/Report_CompareVansScore?vans=" + string.Join(",", vans)))[0];
                // These month names use the current culture, unlike the invariant-culture names
                // used elsewhere in this file.
                string[] months = { DateTime.Now.AddMonths(-1).ToString("MMM yyyy"), DateTime.Now.ToString("MMM yyyy") };
                Assert.Equal(months, compare.Skip(1).Select(r => r[0]));
                // Last month's row is expected to be empty for both vans, since both tickets were
                // made this month.
                Assert.Equal(new[] { months[0], "", "" }, compare[1]);
                Assert.Equal(new[] { months[1], "80", "20" }, compare[2]);
                Assert.Equal(new[] { months[1], "50" }, Tables(web.GetText("Report/Report_CompareDealersScore?dealers=S" + _tag))[0][2]);
                // Dates given set the months compared.
                foreach (string compared in new[] { "CompareVansScore?vans=" + string.Join(",", vans), "CompareDealersScore?dealers=S" + _tag })
                    Assert.Equal(new[] { "Jan 2024", "Feb 2024", "Mar 2024" }, Tables(web.GetText("Report/Report_" + compared + "&fromDate=2024-01-01&toDate=2024-03-31"))[0].Skip(1).Select(r => r[0]));
            }
        }

        [Fact]
        public void Ticket_scores_page_and_count_only_the_kind_of_tickets_asked_for()
        {
            using (var web = WebSession.SignedIn())
            {
                string vehicle = "GJ08S" + _tag, today = DateTime.Now.ToString("yyyy-MM-dd");
                Ticket(web, vehicle, "van", "1", "1", false);
                string closed = Ticket(web, vehicle, "van", "1", "1", true)["TicketIdAlias"];
                // The score page's form must submit by GET to the grid action.
                Assert.Contains("<form method=\"get\" action=\"/Report/Report_GetAllTicketScoreGrid\">", web.GetText("Report/Report_GetAllTicketScore"));
                Assert.Contains("<td>" + closed + "</td><td>Closed</td>", web.GetText("Report/Report_GetAllTicketScoreGrid?userId=u&ticketStatus=close&startDate=" + today + "&endDate=" + today));

                // Asks for page 1 of five, filtered to this vehicle. Only the closed ticket is
                // counted, although an open one was also made for the vehicle.
                JObject page = JObject.Parse(web.PostText("Report/Report_GetAllTicketScoreeGrid_Pager", new Dictionary<string, string>
                {
                    { "userId", "u" }, { "startDate", today + " 00:00:00" }, { "endDate", today + " 23:59:59" }, { "ticketStatus", "close" }, { "total", "0" },
                    { "page", "1" }, { "pageSize", "5" }, { "filter", "VehicleRegistrationNo~eq~'" + vehicle + "'" },
                }));
                Assert.Equal(1, (int)page["Total"]);
                // The closed ticket on route 1 is expected to score 80, as the within-SLA van did
                // in the score test above.
                Assert.Equal(closed + ":80", (string)page["Data"].Single()["ticketid_alias"] + ":" + page["Data"].Single()["Score"]);
            }
        }

        [Fact]
        public void The_reassignment_and_dtc_pages_open_with_the_organisations()
        {
            // Both pages must list the organisations, and North Zone must be among their options.
            using (var web = WebSession.SignedIn())
                foreach (var page in new[] { "ReassignmentReport", "DTCReport" })
                    Assert.Contains(">North Zone</option>", web.GetText("Report/" + page));
        }
    }
}
