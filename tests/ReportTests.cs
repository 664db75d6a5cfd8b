/*
 * Checks the report pages over HTTP, against fixed tickets and tickets the tests create now. It
 * covers the closed grid's date range, paging, dealer and region filters and Excel export. It also
 * covers the drill-down and feedback pages, the consolidated grid with its exports and hourly
 * chart, empty date ranges on the open grid, and the 24-hour flag of a ticket row. Helpers read
 * ticket numbers and totals from the HTML with regular expressions and read exports as workbooks,
 * so grid rows and exported rows are compared in order. xUnit builds a new instance for each test,
 * so each test gets its own tag and mobile number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace NORROFEN.Tests
{
    // The open and closed tickets report, the drill-down on one ticket, the consolidated
    // report. Tickets of 4-6 March 2024 come from the back end's seed; the tests add today's.
    public class ReportTests
    {
        /// <summary>
        /// Six upper-case hex characters. They end the registration RT plus tag, the description
        /// and the closing remarks, so a test can pick out its own rows.
        /// </summary>
        private readonly string _tag = Guid.NewGuid().ToString("N").Substring(0, 6).ToUpperInvariant();
        /// <summary>
        /// Used as the customer contact of every ticket this instance creates, and as the caller's
        /// mobile in the registration.
        /// </summary>
        private readonly string _mobile = InventoryTests.Digits();

        private static string[] Tickets(string page)
        {
            // Ticket numbers in page order, taken from cells whose whole text is TICKETID- plus
            // word characters. The order matters to the Equal asserts.
            return Regex.Matches(page, "<td>(TICKETID-\\w+)</td>").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        }

        private static int Total(string page)
        {
            // Reads the digits of the element with id total. If there is no such element, the
            // group is empty and int.Parse throws.
            return int.Parse(Regex.Match(page, "id=\"total\">(\\d+)<").Groups[1].Value);
        }

        private static string[] ExportedTickets(WebSession web, string action, Dictionary<string, string> form)
        {
            // The export's answer is opened as a workbook. Skip(1) drops the header row of column
            // names, so only first-column ticket numbers are returned.
            string download = web.PostText("Report/" + action, form);
            using (var workbook = web.Workbook(download))
                return workbook.Worksheet(1).RowsUsed().Skip(1).Select(r => r.Cell(1).GetString()).ToArray();
        }

        // A ticket created now for a van; closed (status 9) when asked. Answers its number.
        private string Ticket(WebSession web, bool close)
        {
            // Assigned to van 1 on route 1, status 1, tagged HD Bus. The drill-down asserts depend
            // on these values.
            string number = (string)JObject.Parse(web.PostText("Ticket/TicketAdministration_CreateTicket", new Dictionary<string, string>
            {
                { "VehicleRegisterNumber", "RT" + _tag }, { "AssignedTo", "van" }, { "AssignedToUserId", "1" }, { "TicketStatus", "1" },
                { "Description", "Report " + _tag }, { "RouteId", "1" }, { "CustomerContactNo", _mobile }, { "VehicleTagging", "HD Bus" },
            }))["NewTicketNumber"];
            // Closing posts status 9 with the remarks "Closed" plus tag, which the activities
            // assert reads later.
            if (close)
                web.PostText("Ticket/TicketAdministration_UpdateTicketOpenClose", new Dictionary<string, string>
                {
                    { "TicketId", number }, { "TicketIdAlias", number }, { "TicketStatus", "9" }, { "AssignedTo", "van" }, { "AssignedToUserId", "1" },
                    { "VehicleRegisterNumber", "RT" + _tag }, { "RouteId", "1" }, { "OtherRemarks", "Closed " + _tag },
                });
            return number;
        }

        private static string CloseGrid(WebSession web, string from, string to, string dealerTag = "", string regionTag = "")
        {
            // The dealer tag is escaped because it may hold spaces, as in Central Motors. The
            // region tag is not escaped, so it must already be URL-safe, such as West.
            return web.GetText("Report/Ticket_Close_Grid?userId=u&ticketStatus=close&tstatus=Closed&startDate=" + from + "&endDate=" + to + "&dealerTag=" + Uri.EscapeDataString(dealerTag)
                + "&regionTag=" + regionTag);
        }

        [Fact]
        public void Closed_tickets_of_a_date_range_are_paged_filtered_by_dealer_and_exported()
        {
            using (var web = WebSession.SignedIn())
            {
                // Today is formatted yyyy-MM-dd, the same format as the fixed range dates.
                string mine = Ticket(web, true), today = DateTime.Now.ToString("yyyy-MM-dd");
                string march = CloseGrid(web, "2024-03-04", "2024-03-05");
                // Only three fixed tickets closed on 4-5 March, listed in this order.
                Assert.Equal(new[] { "TICKETID-NH900001", "TICKETID-WT900003", "TICKETID-NH900005" }, Tickets(march));
                Assert.Equal(3, Total(march));
                // A range from today to today must include a ticket created a moment ago, so the
                // end date covers its whole day.
                Assert.Contains(mine, Tickets(CloseGrid(web, today, today)));

                // Page 2 of size 2 over the 3 rows skips (2 - 1) * 2 = 2 rows and takes what is
                // left, so Data holds only the third ticket.
                JObject second = JObject.Parse(web.PostText("Report/Ticket_Close_Pager", new Dictionary<string, string>
                {
                    { "userId", "u" }, { "startDate", "2024-03-04 00:00:00" }, { "endDate", "2024-03-05 23:59:59" }, { "ticketStatus", "close" },
                    { "total", "3" }, { "tstatus", "Closed" }, { "page", "2" }, { "pageSize", "2" }, { "filter", "TicketStatusAlias~eq~'Closed'" },
                }));
                // Single also fails the test if the page holds more or fewer than one row.
                Assert.Equal("TICKETID-NH900005", (string)second["Data"].Single()["ticketid_alias"]);

                // The dealer filter keeps NH900001 and NH900005, and the total falls from 3 to 2.
                string central = CloseGrid(web, "2024-03-04", "2024-03-05", "Central Motors");
                Assert.Equal(new[] { "TICKETID-NH900001", "TICKETID-NH900005" }, Tickets(central));
                Assert.Equal(2, Total(central));
                // The West region filter keeps only WT900003.
                Assert.Equal(new[] { "TICKETID-WT900003" }, Tickets(CloseGrid(web, "2024-03-04", "2024-03-05", regionTag: "West")));

                // The export, given date-only bounds, lists the same tickets as the grid, in the
                // same order.
                Assert.Equal(Tickets(march), ExportedTickets(web, "Ticket_Close_Open_ExportToExcel", new Dictionary<string, string>
                {
                    { "UserId", "u" }, { "startDate", "2024-03-04" }, { "endDate", "2024-03-05" }, { "ticketStatus", "close" },
                }));
            }
        }

        [Fact]
        public void The_drill_down_shows_a_tickets_details_activities_and_feedback()
        {
            using (var web = WebSession.SignedIn())
            {
                // Keeps only the number after the TICKETID- prefix, which the report actions take
                // as ticketId.
                string id = Ticket(web, true).Substring("TICKETID-".Length);
                string details = web.GetText("Report/Ticket_GetOpencloseTicketFullDetails?ticketStatus=close&ticketId=" + id);
                Assert.Contains("Ticket TICKETID-" + id, details);
                Assert.Contains("<td id=\"route\">Delhi - Agra</td>", details);
                // Collects the Driver, Owner and Vehicle details links, in that order.
                var links = Regex.Matches(details, "href=\"/(Report/Ticket_GetOpencloseTicket(Driver|Owner|Vehicle)Details[^\"]*)\"").Cast<Match>();
                Assert.Equal(new[] { "Driver", "Owner", "Vehicle" }, links.Select(l => l.Groups[2].Value));
                // Hrefs hold HTML-encoded ampersands, so each is decoded before it is requested.
                // Every link must answer success true.
                Assert.All(links, l => Assert.Contains("\"success\":true", web.GetText(WebUtility.HtmlDecode(l.Groups[1].Value))));
                string activities = web.GetText("Report/Ticket_GetOpencloseTicketActivities?ticketStatus=close&ticketId=" + id);
                // The New activity, with the description, must come before the Closed activity,
                // with the closing remarks. (.|\n)* lets the match span lines.
                Assert.Matches("New</td><td>Report " + _tag + "<(.|\\n)*Closed</td><td>Closed " + _tag + "<", activities);

                // Feedback for fixed ticket 900001, given its creation time and the
                // more-than-24-hours flag.
                string feedback = web.GetText("Report/Ticket_Feedback?selectTicketId=900001&ticketCreationTime=04-Mar-2024+09:15:00&isMoreThan24Hrs=1");
                Assert.Contains("<th>Complaint</th><td>Late arrival</td>", feedback);
                Assert.Contains("<th>Overall experience</th><td>4</td>", feedback);
                Assert.Contains("<td>Call connected</td><td>Driver happy with the repair</td>", feedback);
            }
        }

        [Fact]
        public void The_consolidated_grid_and_its_exports_agree_on_rows_and_count()
        {
            using (var web = WebSession.SignedIn())
            {
                var form = new Dictionary<string, string>
                {
                    { "startDate", "2024-03-04" }, { "endDate", "2024-03-05" }, { "organization", "2" }, { "vehicleTagging", "" }, { "filterType", "" },
                };
                // The grid query is built from the same form as the exports, so all three use the
                // same filters. The values are not escaped.
                string grid = web.GetText("Report/ConsolidatedReport_Grid?userId=u&consolidate_type=old&" + string.Join("&", form.Select(f => f.Key + "=" + f.Value)));
                // Organization 2 over 4-5 March gives tickets 1, 4 and 5.
                Assert.Equal(new[] { "TICKETID-NH900001", "TICKETID-NH900004", "TICKETID-NH900005" }, Tickets(grid));
                Assert.Equal(3, Total(grid));
                Assert.Equal(Tickets(grid), ExportedTickets(web, "ConsolidatedReport_ExportToExcel", form));

                // With filterType close, the CSV export drops NH900004 and keeps the two closed
                // tickets.
                form["filterType"] = "close";
                Assert.Equal(new[] { "TICKETID-NH900001", "TICKETID-NH900005" }, ExportedTickets(web, "ConsolidatedReport_ExportToCSV_New", form));
                // The chart counts the closed tickets by two-hour slot, with one in 8:00-10:00 and
                // one in 12:00-14:00.
                string chart = web.GetText("Report/ConsolidatedReport_Chart?userId=u&" + string.Join("&", form.Select(f => f.Key + "=" + f.Value)));
                Assert.Contains("<td>8:00 to 10:00</td><td>1</td>", chart);
                Assert.Contains("<td>12:00 to 14:00</td><td>1</td>", chart);

                // A caller registered with a name: the export names the caller and the vehicle's owner.
                string owner = InventoryTests.Digits();
                // Registers the RT plus tag vehicle with a named owner and owner number, and a
                // named caller whose mobile matches the ticket's customer contact.
                IntakeTests.Register(web, "RT" + _tag, "C" + _tag, "Owner " + _tag, owner, "Caller " + _tag, _mobile);
                string mine = Ticket(web, false);
                // Limits the export to today's tickets and clears the organization and status
                // filters.
                form["startDate"] = form["endDate"] = DateTime.Now.ToString("yyyy-MM-dd");
                form["organization"] = form["filterType"] = "";
                using (var workbook = web.Workbook(web.PostText("Report/ConsolidatedReport_ExportToExcel", form)))
                {
                    var sheet = workbook.Worksheet(1);
                    // Single fails unless exactly one exported row is this ticket.
                    var row = sheet.RowsUsed().Single(r => r.Cell(1).GetString() == mine);
                    // Finds each header's column number in row 1, then reads that column of the
                    // ticket's row. This holds whatever order the export gives its columns.
                    Assert.Equal(new[] { "Caller " + _tag, "Owner " + _tag, owner }, new[] { "customer_name", "owner_name", "owner_contact_number" }
                        .Select(h => row.Cell(sheet.Row(1).CellsUsed().Single(c => c.GetString() == h).Address.ColumnNumber).GetString()));
                }
            }
        }

        [Fact]
        public void An_empty_date_spans_every_open_ticket_and_an_open_ticket_is_not_found_as_closed()
        {
            using (var web = WebSession.SignedIn())
            {
                // Empty start and end dates still list old and new open tickets alike.
                string all = web.GetText("Report/Ticket_Open_Grid?userId=u&ticketStatus=open&startDate=&endDate=");
                Assert.Contains("TICKETID-WT900002", Tickets(all));
                Assert.Contains("TICKETID-NH900006", Tickets(all));
                // Dates left out span every ticket too, in the grid and in the export.
                Assert.Equal(Tickets(all), Tickets(web.GetText("Report/Ticket_Open_Grid?userId=u&ticketStatus=open")));
                // With no dates at all, the export still includes the fixed closed ticket
                // NH900001.
                Assert.Contains("TICKETID-NH900001", ExportedTickets(web, "Ticket_Close_Open_ExportToExcel", new Dictionary<string, string> { { "UserId", "u" }, { "ticketStatus", "close" } }));
                // The pager of the open tickets of 4-6 March 2024 (three) posts their count as its total.
                string march = web.GetText("Report/Ticket_Open_Grid?userId=u&ticketStatus=open&startDate=2024-03-04&endDate=2024-03-06");
                // The page's pager form is reposted as it is, with its hidden total and filters;
                // only page and pageSize are changed.
                var pager = Regex.Matches(march, "name=\"(\\w+)\" value=\"([^\"]*)\"").Cast<Match>().ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
                pager["page"] = pager["pageSize"] = "2";
                JObject second = JObject.Parse(web.PostText("Report/Ticket_Close_Pager", pager));
                // A total of 3 with page 2 of size 2 leaves only NH900006. Both values are joined
                // into one string, so a failure shows both.
                Assert.Equal("3:TICKETID-NH900006", second["Total"] + ":" + second["Data"].Single()["ticketid_alias"]);

                string id = Ticket(web, false).Substring("TICKETID-".Length);
                // A ticket that is still open, looked up as closed, gets a not-found message.
                Assert.Contains("No closed ticket " + id, web.GetText("Report/Ticket_GetOpencloseTicketFullDetails?ticketStatus=close&ticketId=" + id));
                // The existence check answers true for the new open ticket and false for closed
                // ticket 900001.
                Assert.Contains("\"success\":true", web.GetText("Report/CheckIfTicketExistInOpen?ticketStatus=close&ticketId=" + id));
                Assert.Contains("\"success\":false", web.GetText("Report/CheckIfTicketExistInOpen?ticketStatus=close&ticketId=900001"));
            }
        }

        [Fact]
        public void A_ticket_row_without_a_readable_creation_time_is_not_over_24_hours()
        {
            // A missing creation time and one that can't be read must both leave the flag false.
            Assert.False(new NORROFEN.Models.Report.TicketList { CreationTime = null }.CreationTimeMorethan24Hrs);
            Assert.False(new NORROFEN.Models.Report.TicketList { CreationTime = "not given" }.CreationTimeMorethan24Hrs);
        }
    }
}
