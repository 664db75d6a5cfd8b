/*
 * Drives the escalation endpoints through a signed-in web session and checks their replies. Levels
 * are created for one dealer, read back one per page through the filtered pager, edited, deleted
 * and exported, and a level that does not exist is refused. Each test instance draws an
 * eight-character tag that goes into manager names and phone numbers, so a contains filter on
 * manager_name picks out only the rows that instance created. Add and Page hold the fixed form
 * fields, and every paging check runs after the Add calls whose rows it counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace NORROFEN.Tests
{
    // The escalation matrix, kept per organisation and dealer.
    public class EscalationTests
    {
        /// <summary>
        /// Eight hex characters of a fresh GUID. xUnit builds a new instance for every test, so
        /// each test gets its own tag, and pager filters built from it skip rows left by other
        /// tests or earlier runs.
        /// </summary>
        private readonly string _tag = Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// Posts one L1 level for organisation 3 with both vehicle taggings. The test fails at once
        /// unless the JSON reply contains a true status, so later paging never runs on a level that
        /// was not stored. The dealerSCode argument is sent as dealer_name, so the dealer's code
        /// goes in that field.
        /// </summary>
        private static void Add(WebSession web, string manager, string phone, string dealerSCode)
        {
            string answer = web.PostText("Ticket/CreateEscalation", new Dictionary<string, string>
            {
                { "organization_id", "3" }, { "manager_name", manager }, { "manager_level", "L1" }, { "StateName", "Maharashtra" },
                { "city", "Pune" }, { "dealer_name", dealerSCode }, { "emails", "m@example.com" }, { "EmailType", "Email" },
                { "phones", phone }, { "VehicleTaggingList[0]", "HD Bus" }, { "VehicleTaggingList[1]", "LMD" }, { "alarm_age", "30" },
            });
            Assert.Contains("\"status\":true", answer);
        }

        /// <summary>
        /// pageSize 1 puts a single row on each page, so page 1 and page 2 hold two matching levels
        /// apart. Total still counts every match, and the tests read it to count levels.
        /// </summary>
        private static JObject Page(WebSession web, string filter, int page = 1)
        {
            return JObject.Parse(web.PostText("Ticket/ManageEscalation_Details_Pager", new Dictionary<string, string>
            {
                { "stateId", "3" }, { "page", page.ToString() }, { "pageSize", "1" }, { "total", "0" }, { "filter", filter },
            }));
        }

        [Fact]
        public void Levels_are_added_edited_deleted_paged_by_dealer_and_exported()
        {
            using (var web = WebSession.SignedIn())
            {
                Add(web, "First " + _tag, "91" + _tag, "S2001");
                Add(web, "Second " + _tag, "92" + _tag, "S2001");
                // The levels were posted with dealer code S2001, yet this filter compares
                // dealer_name with a display name, so the pager's dealer_name column holds the
                // dealer's name rather than its code.
                string mine = "manager_name~contains~" + _tag + "~and~dealer_name~eq~'Western Auto Care'";

                JObject first = Page(web, mine), second = Page(web, mine, 2);
                Assert.Equal(2, (int)first["Total"]);
                // With one row per page, page 2 holds the level created second.
                Assert.Equal("Second " + _tag, (string)second["Data"].Single()["manager_name"]);
                // The same tag under another dealer's name matches nothing, which shows that the
                // dealer clause narrows the result.
                Assert.Equal(0, (int)Page(web, "manager_name~contains~" + _tag + "~and~dealer_name~eq~'Central Motors'")["Total"]);

                string id = (string)first["Data"].Single()["id"];
                string form = web.GetText("Ticket/EditEscalation?escalationId=" + id);
                Assert.Contains("First " + _tag, form);
                // The edit form must mark both taggings selected, in the order they were posted.
                Assert.Matches("name=\"VehicleTaggingList\" multiple> <option selected=\"selected\">HD Bus</option>\\s*<option selected=\"selected\">LMD</option>", form);
                foreach (string variant in new[] { "HD Bus", "LMD" })
                    Assert.Contains("First " + _tag, web.GetText("Ticket/Ticket_GetOpencloseTicketEscalationMembersDetails?dealer_id=S2001&vehicle_tagging=" + variant));
                Assert.Contains("value=\"Email\" checked=\"checked\"", form);
                // The backreference \1 makes the regex require the same number twice: the level
                // count shown on the list page must equal the value of the hidden total field.
                Assert.Matches(": (\\d+) levels(?s:.)*name=\"total\" value=\"\\1\"", web.GetText("Ticket/ManageEscalation_Details?stateId=3"));
                // oldContactNo carries the phone number as it was before this edit. The last test
                // shows the number is replaced in other levels that share it.
                Assert.Contains("\"status\":true", web.PostText("Ticket/UpdateEscalation", new Dictionary<string, string>
                {
                    { "id", id }, { "organization_id", "3" }, { "oldContactNo", "91" + _tag }, { "manager_name", "Edited " + _tag },
                    { "manager_level", "L2" }, { "StateName", "Maharashtra" }, { "city", "Pune" }, { "dealer_name", "S2001" },
                    { "phones", "93" + _tag }, { "emails", "e@example.com" }, { "SMSType", "SMS" }, { "VehicleTaggingList", "LMD" },
                }));
                // Deleting the second level leaves one row under the tag for the checks below.
                Assert.Contains("\"status\":true", web.PostText("Ticket/DeleteEscalation", new Dictionary<string, string> { { "escalationId", (string)second["Data"].Single()["id"] } }));

                JToken left = Page(web, mine)["Data"].Single();
                // The pager reports the tagging as van_type and the notification choice as
                // notification_type, so the SMSType posted by the update reads back here as SMS.
                Assert.Equal(new[] { "Edited " + _tag, "L2", "93" + _tag, "LMD", "SMS" },
                    new[] { "manager_name", "manager_level", "phones", "van_type", "notification_type" }.Select(k => (string)left[k]));

                string download = web.PostText("Ticket/ManageEscalation_ExportToExcel", new Dictionary<string, string>());
                // Workbook opens the downloaded file. The row is found by manager name in column
                // 2, and columns 1, 4, 5 and 12 must hold the zone, dealer name, dealer code and
                // phone.
                using (var workbook = web.Workbook(download))
                {
                    var sheet = workbook.Worksheet(1);
                    Assert.Equal("Manager Name", sheet.Cell(1, 2).GetString());
                    var row = sheet.RowsUsed().Single(r => r.Cell(2).GetString() == "Edited " + _tag);
                    Assert.Equal(new[] { "West Zone", "Western Auto Care", "S2001", "93" + _tag },
                        new[] { 1, 4, 5, 12 }.Select(c => row.Cell(c).GetString()));
                }
            }
        }

        [Fact]
        public void Update_of_a_missing_level_shows_the_message_and_delete_of_one_fails()
        {
            using (var web = WebSession.SignedIn())
            {
                // Id 987654 stands for a level that is absent. The update answers with a false
                // status and a message naming that id, and the delete also answers with a false
                // status.
                JObject update = JObject.Parse(web.PostText("Ticket/UpdateEscalation", new Dictionary<string, string>
                {
                    { "id", "987654" }, { "organization_id", "3" }, { "manager_name", "Nobody" }, { "phones", "1" },
                }));
                Assert.False((bool)update["status"]);
                Assert.Equal("Escalation level 987654 not found", (string)update["msg"]);
                Assert.Contains("\"status\":false", web.PostText("Ticket/DeleteEscalation", new Dictionary<string, string> { { "escalationId", "987654" } }));
            }
        }

        [Fact]
        public void A_new_contact_number_replaces_the_old_one_in_every_level()
        {
            using (var web = WebSession.SignedIn())
            {
                // Two levels with the same manager name and the same phone number, so both share
                // one contact.
                Add(web, "Shared " + _tag, "94" + _tag, "S2001");
                Add(web, "Shared " + _tag, "94" + _tag, "S2001");
                string mine = "manager_name~contains~" + _tag;
                // Single succeeds because pageSize is 1, so the level on page 1 becomes the one
                // edited.
                string id = (string)Page(web, mine)["Data"].Single()["id"];

                web.PostText("Ticket/UpdateEscalation", new Dictionary<string, string>
                {
                    { "id", id }, { "organization_id", "3" }, { "oldContactNo", "94" + _tag }, { "manager_name", "Renamed " + _tag },
                    { "manager_level", "L1" }, { "StateName", "Maharashtra" }, { "city", "Pune" }, { "dealer_name", "S2001" },
                    { "phones", "95" + _tag }, { "emails", "e@example.com" }, { "VehicleTaggingList", "LMD" },
                });

                // Page 2 holds the level that the update did not name, yet its phone and manager
                // name changed as well. The number sent as oldContactNo is replaced in every level
                // that has it.
                JToken other = Page(web, mine, 2)["Data"].Single();
                Assert.Equal("95" + _tag, (string)other["phones"]);
                Assert.Equal("Renamed " + _tag, (string)other["manager_name"]);
            }
        }
    }
}
