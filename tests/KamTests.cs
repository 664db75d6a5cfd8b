/*
 * Drives the key-account request flow over HTTP. It reads the request ids linked from the
 * notifications page and checks the details JSON of request 1. It then raises a ticket by posting
 * the form that page renders for that request, denies request 3, and checks that each handled
 * request drops off the list. All steps share one signed-in session and must run in this order,
 * because each raise or denial changes the list that later asserts read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace NORROFEN.Tests
{
    // The ticket requests of key-account managers (seeded: 1 UP80KM0001, 2 MH12KM0002, 3 UP32KM0003).
    public class KamTests
    {
        /// <summary>
        /// Answers the captured ids as strings in page order. Contains compares whole elements, so
        /// an id such as "13" never counts as "1".
        /// </summary>
        private static string[] Listed(WebSession web) =>
            Regex.Matches(web.GetText("Notifications/KamNotifications"), "kamTicketId=(\\d+)\">").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();

        [Fact]
        public void A_request_is_listed_prefills_a_ticket_and_leaves_the_list_when_raised_or_denied()
        {
            using (var web = WebSession.SignedIn())
            {
                Assert.Contains("1", Listed(web));
                JObject details = JObject.Parse(web.GetText("Ticket/GetKamTicketDetails?kamTicketId=1"));
                Assert.Equal("UP80KM0001", (string)details["data"]["VehicleRegisterNumber"]);
                Assert.Equal("Agra bypass", (string)details["data"]["BreakdownLocation"]);

                // Raised with the request's form as the page fills it: the ticket carries what the request holds.
                string form = Regex.Split(web.GetText("Notifications/KamNotifications"), "<form ").First(f => f.Contains("name=\"CreatedBy\" value=\"1\""));
                // Copies every input name and value of that form into a dictionary. ToDictionary
                // throws if the form repeats a field name, so the form must render each field
                // once.
                var fields = Regex.Matches(form, "name=\"(\\w+)\" value=\"([^\"]*)\"").Cast<Match>().ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
                // Only the assignee is added. Every other posted value comes from the rendered
                // form, which is why the page below can be checked against the request's
                // description, vehicle, caller and breakdown.
                fields["AssignedTo"] = "dealer";
                fields["AssignedToUserId"] = "S1001";
                string ticket = (string)web.PostJson("Ticket/TicketAdministration_CreateTicket", fields)["NewTicketNumber"];
                // The ticket number goes into a query string, so it is escaped.
                string page = web.GetText("Ticket/TicketAdministration_GetTicketDetails?ticketStatus=open&ticketId=" + System.Uri.EscapeDataString(ticket));
                Assert.Contains("<tr><th>Description</th><td>Bus stalled, no power</td></tr>", page);
                Assert.Contains("<tr><th>Vehicle</th><td>UP80KM0001 (HD Bus), chassis CHKM0001,", page);
                Assert.Contains("<tr><th>Caller</th><td>9810011111, Dealer board</td></tr>", page);
                Assert.Contains("<tr><th>Breakdown</th><td>Agra bypass  (27.15, 78.05); route Delhi - Agra,", page);
                // After request 1 is raised, request 3 is still listed and request 1 is not;
                // request 3 is the one denied next.
                Assert.Contains("3", Listed(web));
                Assert.DoesNotContain("1", Listed(web));

                // Denying posts both the request id and its notification id, which are equal here.
                Assert.Contains("\"Success\":true", web.PostText("Notifications/RemoveKamTicket", new Dictionary<string, string> { { "kamTicketId", "3" }, { "notificationId", "3" } }));
                Assert.DoesNotContain("3", Listed(web));
                // Once denied, request 3 has no details: the answer's status is false.
                Assert.False((bool)JObject.Parse(web.GetText("Ticket/GetKamTicketDetails?kamTicketId=3"))["status"]);
                // Request 1 was already raised, so removing it answers Success false; a request
                // leaves the list only once.
                Assert.Contains("\"Success\":false", web.PostText("Notifications/RemoveKamTicket", new Dictionary<string, string> { { "kamTicketId", "1" }, { "notificationId", "1" } }));
            }
        }
    }
}
