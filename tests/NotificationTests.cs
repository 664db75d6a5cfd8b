/*
 * Checks notification counts over HTTP. Creating a ticket raises the call centre's count by one,
 * and marking its notification seen lowers it again. A ticket assigned to a newly registered
 * dealer shows only on that dealer's page. Helpers create tickets, read a count from a JSON answer
 * and pick a notification id out of a page row. Each test builds its registration numbers and
 * dealer codes from a GUID, so repeated runs don't collide with earlier data.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace NORROFEN.Tests
{
    // Notifications of ticket changes, for the call centre and for the dealer of the assignee.
    public class NotificationTests
    {
        /// <summary>
        /// Posts a ticket assigned to the given dealer with status 2 and fails the test unless the
        /// answer's status is true. Answers the new ticket number.
        /// </summary>
        private static string CreateTicket(WebSession web, string dealerSCode, string registration)
        {
            JObject created = JObject.Parse(web.PostText("Ticket/TicketAdministration_CreateTicket", new Dictionary<string, string>
            {
                { "VehicleRegisterNumber", registration }, { "AssignedTo", "dealer" }, { "AssignedToUserId", dealerSCode }, { "TicketStatus", "2" }, { "Description", "Notify " + registration },
            }));
            Assert.True((bool)created["status"]);
            return (string)created["NewTicketNumber"];
        }

        /// <summary>
        /// Posts an empty form to the given notifications action and reads the number from either a
        /// Count or a count key.
        /// </summary>
        private static int Count(WebSession web, string action)
        {
            JObject answer = JObject.Parse(web.PostText("Notifications/" + action, new Dictionary<string, string>()));
            return (int)(answer["Count"] ?? answer["count"]);
        }

        // The notification id of a ticket's row on a notifications page.
        private static string NotificationOf(string page, string ticket) =>
            Regex.Match(page, "<td>" + ticket + "</td>.*?name=\"ticketId\" value=\"(\\d+)\"", RegexOptions.Singleline).Groups[1].Value;

        [Fact]
        public void Creating_a_ticket_notifies_the_call_centre_until_marked_seen()
        {
            using (var web = WebSession.SignedIn())
            {
                // Counts are compared with this starting value, so earlier tickets don't matter.
                // They do matter if another ticket is created while the test runs.
                int before = Count(web, "GetNotificationsCount");
                // The registration is NT plus six hex characters of a GUID, for example NT3f9a1c.
                string ticket = CreateTicket(web, "S1001", "NT" + Guid.NewGuid().ToString("N").Substring(0, 6));
                Assert.Equal(before + 1, Count(web, "GetNotificationsCount"));

                // Takes the notification id from this ticket's row on the call centre page, not
                // the ticket number.
                string id = NotificationOf(web.GetText("Notifications/Index"), ticket);
                Assert.Contains("\"Success\":true", web.PostText("Notifications/RemoveSeenNotifications", new Dictionary<string, string> { { "ticketId", id } }));
                Assert.Equal(before, Count(web, "GetNotificationsCount"));
                // An id with no notification answers Success false, and the count is left as it
                // was.
                Assert.Contains("\"Success\":false", web.PostText("Notifications/RemoveSeenNotifications", new Dictionary<string, string> { { "ticketId", "999999" } }));
            }
        }

        [Fact]
        public void A_ticket_assigned_to_a_dealer_notifies_only_that_dealers_user()
        {
            // The code is N plus seven upper-case hex characters, for example N3F9A1C2. The user
            // name is dealer plus the code in lower case, giving dealern3f9a1c2.
            string code = "N" + Guid.NewGuid().ToString("N").Substring(0, 7).ToUpperInvariant(), user = "dealer" + code.ToLowerInvariant();
            using (var admin = WebSession.SignedIn())
            {
                // Registers the dealer under the new code; the user below is tied to it through
                // ObjectId.
                Assert.Contains("\"success\":true", admin.PostText("Inventory/SaveManageFleet", new Dictionary<string, string>
                {
                    { "DealerId", "" }, { "NewDealerId", code }, { "DealerDealerName", "Notify Motors " + code }, { "DealerContactNo", "97" + code.Substring(1) },
                    { "DealerOrganizationId", "3" }, { "DealerState", "Maharashtra" }, { "DealerCity", "Pune" },
                }));
                // Creates a Dealer user for that code with the password the dealer session signs
                // in with below.
                Assert.Contains("\"Success\":true", admin.PostText("UserInventory/ManageDealerInventory_AddDealer", new Dictionary<string, string>
                {
                    { "Designation", "Dealer" }, { "ObjectId", code }, { "UserName", user }, { "Password", "Dealer@123" }, { "FirstName", "Notify" },
                    { "OrganizationName", "West Zone" }, { "StateName", "Maharashtra" }, { "City", "Pune" }, { "Language", "Marathi" },
                }));
                // A ticket for another dealer, S2001, is created first. The new dealer's count of
                // exactly 1 then shows that other dealers' tickets are left out.
                CreateTicket(admin, "S2001", "NO" + code);
                string ticket = CreateTicket(admin, code, "NT" + code);

                // A second session, signed in as the new dealer user, while the admin session
                // stays open.
                using (var dealer = WebSession.SignedIn(user, "Dealer@123"))
                {
                    string page = dealer.GetText("Notifications/DealerNotifications");
                    // Only the one ticket assigned to this dealer is counted.
                    Assert.Contains("<span id=\"count\">1</span>", page);
                    Assert.Contains("<td>" + ticket + "</td>", page);
                    dealer.PostText("Notifications/RemoveSeenNotificationsDealer", new Dictionary<string, string> { { "ticketId", NotificationOf(page, ticket) } });
                    // Marking the only notification seen brings this dealer's count to 0.
                    Assert.Equal(0, Count(dealer, "GetDealerNotificationCount"));
                }
            }
        }
    }
}
