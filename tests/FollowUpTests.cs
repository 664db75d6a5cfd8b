/*
 * Walks tickets through the call-centre follow-up pages. Each test creates what it needs through
 * the same endpoints a user would, then reads the HTML pages or JSON replies back and matches them
 * with regular expressions. Ticket registers a vehicle with an owner and a driver and raises a
 * ticket on it assigned to van 1, returning the new ticket number. Update scrapes the ticket's
 * update form from an activity page and reposts it with chosen fields changed, so each call must
 * follow a fresh Activity read to carry the ticket's current values. The per-instance id from
 * Unique goes into every registration, name and remark, so matches find only this test's rows.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using ClosedXML.Excel;
using Newtonsoft.Json.Linq;
using static NORROFEN.Tests.InventoryTests;
using Xunit;

namespace NORROFEN.Tests
{
    // Ticket follow-up in the call centre (drafts, details, update and close, reassign, feedback, pre-closure upload).
    public class FollowUpTests
    {
        /// <summary>
        /// Drawn once per test instance, because xUnit makes a new instance for each test.
        /// </summary>
        private readonly string _id = Unique();


        // A ticket for a vehicle registered with its owner and driver, assigned to van 1 of dealer S1001.
        private string Ticket(WebSession web, string variant = "LMD")
        {
            // The driver's mobile is kept because the ticket is raised with it as the customer
            // contact number. The owner's mobile is simply another fresh value.
            string mobile = Digits();
            web.PostJson("Ticket_CustomerInventory/Create", Form("VehicleRegistrationNumber", "UP32" + _id, "VehicleNumberPlate", "CH" + _id, "VehicleModelNumber", "M0909",
                "CustomerVehicleModelTagging", variant, "VehicleType", "Truck", "Engine_no", "E" + _id, "nature_of_problem_creation_eps", "Engine", "CustomerOwnerName", "Owner " + _id, "CustomerOwnerMobileNo1", Digits(), "CustomerOwnerState", "2",
                "CustomerOwnerStateName", "Uttar Pradesh", "CustomerOwnerCity", "Lucknow", "CustomerCustomerName", "Driver " + _id, "CustomerMobileNumber1", mobile));
            // The ticket names the vehicle by its registration and chassis and is assigned to van
            // user 1. The pages are then queried by the NewTicketNumber in the reply.
            return (string)web.PostJson("Ticket/TicketAdministration_CreateTicket", Form("TicketStatus", "1", "VehicleRegisterNumber", "UP32" + _id, "ChassisNo", "CH" + _id,
                "CustomerContactNo", mobile, "VehicleTagging", variant, "Description", "Stalled " + _id, "StateName", "Uttar Pradesh", "CityName", "Lucknow", "RouteId", "1",
                "AssignedTo", "van", "AssignedToUserId", "1"))["NewTicketNumber"];
        }

        // The activity page of the ticket, and the post of its update form as the page fills it, with the changes given.
        private static string Activity(WebSession web, string ticket, string status = "open") =>
            web.PostText("Ticket/TicketAdministration_ShowTicketActivityOpenClose", Form("ticketId", ticket, "ticketStatus", status));

        private static JObject Update(WebSession web, string activityPage, params string[] changes)
        {
            // Only the update form's markup is searched, so inputs from other forms on the page
            // are not mixed in. Singleline lets .*? run across lines up to the form's closing tag.
            string form = Regex.Match(activityPage, "<form action=\"/Ticket/TicketAdministration_UpdateTicketOpenClose\".*?</form>", RegexOptions.Singleline).Value;
            // Each hidden or text input becomes a field, with its value HTML-decoded as a browser
            // would send it. If a name were repeated, ToDictionary would throw.
            var fields = Regex.Matches(form, "<input type=\"(?:hidden|text)\" name=\"([^\"]+)\" value=\"([^\"]*)\"").Cast<Match>()
                .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
            // AssignedTo is a select, not an input, so its selected option is copied separately.
            // If no van or dealer option is selected, the field is sent empty.
            fields["AssignedTo"] = Regex.Match(form, "<option selected=\"selected\">(van|dealer)</option>").Groups[1].Value;
            // changes holds name and value pairs: for example TicketStatus, 3, OtherRemarks, x
            // sets two fields. An odd count would index past the end of the array.
            for (int i = 0; i < changes.Length; i += 2)
                fields[changes[i]] = changes[i + 1];
            return web.PostJson("Ticket/TicketAdministration_UpdateTicketOpenClose", fields);
        }

        private static string Details(WebSession web, string ticket, string status = "open") =>
            web.GetText("Ticket/TicketAdministration_GetTicketDetails?ticketId=" + ticket + "&ticketStatus=" + status);

        [Fact]
        public void Two_drafts_saved_one_cancelled_with_its_reason_listed_and_exported()
        {
            using (var web = WebSession.SignedIn())
            {
                // A draft is saved from only a registration, a contact number, a description and a
                // toll-free source, with no vehicle on record.
                foreach (string n in new[] { "1", "2" })
                    Assert.True((bool)web.PostJson("Ticket/TicketAdministration_SaveTicket", Form("TicketStatus", "1", "VehicleRegisterNumber", "DR" + n + _id,
                        "CustomerContactNo", Digits(), "Description", "Draft " + n + " " + _id, "TollFreeeNoSource", "Radio"))["status"]);
                // The draft id is the first cell of the row whose third cell holds the second
                // draft's registration.
                string draft = Regex.Match(web.GetText("Ticket/DraftTickets"), "<td>(\\d+)</td><td>[^<]*</td><td>DR2" + _id + "</td>").Groups[1].Value;
                // The delete page answers with the draft's registration. That comes before the
                // cancel reason is posted.
                Assert.Contains("DR2" + _id, web.GetText("Ticket/DeleteDraftTicket?DraftTicketId=" + draft + "&RegistrationNumber=DR2" + _id));

                // With the reason Others, the free text in OthersReason is stored. The last test
                // shows that Others without that text is refused.
                Assert.True((bool)web.PostJson("Ticket/DraftTicketCancelReason", Form("DraftTicketId", draft, "RegistrationNumber", "DR2" + _id,
                    "DraftTicketCancelReason", "Others", "OthersReason", "Fixed by the driver " + _id))["success"]);
                string drafts = web.GetText("Ticket/DraftTickets");
                Assert.Contains("DR1" + _id, drafts);
                Assert.DoesNotContain("DR2" + _id, drafts);
                // A cancelled draft's row lists the toll-free source, the description, the reason
                // and then the free text.
                Assert.Contains("<td>Radio</td><td>Draft 2 " + _id + "</td><td>Others</td><td>Fixed by the driver " + _id + "</td>", web.GetText("Ticket/CancelledDraftTicket"));

                string download = web.PostText("Report/DummyCancelledTicketsExportToExcel", Form());
                using (var workbook = web.Workbook(download))
                {
                    var sheet = workbook.Worksheet(1);
                    // Column 10 is headed Ticket Cancel Reason. The row is found by registration
                    // in column 2, and columns 1, 4, 9, 10 and 11 hold the draft id, description,
                    // source, reason and free text. The first draft was never cancelled, so it
                    // must be absent.
                    Assert.Equal("Ticket Cancel Reason", sheet.Cell(1, 10).GetString());
                    var row = sheet.RowsUsed().Single(r => r.Cell(2).GetString() == "DR2" + _id);
                    Assert.Equal(new[] { draft, "Draft 2 " + _id, "Radio", "Others", "Fixed by the driver " + _id }, new[] { 1, 4, 9, 10, 11 }.Select(c => row.Cell(c).GetString()));
                    Assert.DoesNotContain(sheet.RowsUsed(), r => r.Cell(2).GetString() == "DR1" + _id);
                }
            }
        }

        [Fact]
        public void Details_of_a_created_ticket_with_its_driver_owner_vehicle_and_escalation_members()
        {
            using (var web = WebSession.SignedIn())
            {
                // The tagging passed to Ticket is unique to this test, so only the escalation
                // levels created below match it.
                string ticket = Ticket(web, "V" + _id);
                // Two levels for dealer S1001 with that tagging. The details page shows the ticket
                // under that dealer, and its members link lists exactly these two levels, L1
                // before L2.
                foreach (string level in new[] { "L1", "L2" })
                    web.PostText("Ticket/CreateEscalation", Form("organization_id", "2", "manager_name", level + " " + _id, "manager_level", level, "StateName", "Uttar Pradesh",
                        "city", "Lucknow", "dealer_name", "S1001", "emails", "m@example.com", "EmailType", "Email", "phones", "91" + _id, "VehicleTaggingList", "V" + _id));

                string details = Details(web, ticket);
                Assert.Contains("<td>Stalled " + _id + "</td>", details);
                Assert.Contains("<td id=\"assignee\">van V-LKO-1 (1), Lucknow", details);
                Assert.Contains("<td>Central Motors (S1001)", details);

                // The owner, vehicle and driver rows are checked on the _old details page.
                string full = web.GetText("Ticket/TicketAdministration_GetTicketDetails_old?ticketId=" + ticket + "&ticketStatus=open");
                Assert.Contains("<td>Owner " + _id + "</td>", full);
                Assert.Contains("<tr><td>UP32" + _id + "</td><td>CH" + _id + "</td><td>M0909</td>", full);
                Assert.Contains("<td>Driver " + _id + "</td>", full);
                // The vehicle lookup returns the model name registered for model M0909.
                Assert.Equal("Partner 909", (string)JObject.Parse(web.GetText("Ticket/Ticket_GetOpencloseTicketVehicleDetails?VRegistrationNo=UP32" + _id))["modelname"]);

                // The members link is taken from the details page itself and HTML-decoded, so
                // &amp; in its query becomes &, and then fetched.
                string members = web.GetText(WebUtility.HtmlDecode(Regex.Match(details, "href=\"/(Ticket/Ticket_GetOpencloseTicketEscalationMembersDetails[^\"]+)\"").Groups[1].Value));
                Assert.Equal(new[] { "L1 " + _id, "L2 " + _id }, Regex.Matches(members, "<td>(L\\d [^<]+)</td>").Cast<Match>().Select(m => m.Groups[1].Value));
            }
        }

        [Fact]
        public void Status_updated_van_reached_then_closed_with_both_activities()
        {
            using (var web = WebSession.SignedIn())
            {
                string ticket = Ticket(web);
                // Status 3 with a remark is logged as Van Reached, and later status 9 with a
                // reason is logged as Closed, as the activity page read below shows.
                Assert.True((bool)Update(web, Activity(web, ticket), "TicketStatus", "3", "OtherRemarks", "Van at site " + _id)["success"]);
                // The van-reached time posted here comes back as the same text on the closed
                // ticket's details page.
                Assert.True((bool)web.PostJson("Ticket/VanPunchedTime", Form("TicketIdAlias", ticket, "VanReachedTime", "14-Mar-2024 10:20:00"))["success"]);
                // A fresh Activity read is needed because the update form carries the ticket's
                // values as they stood after the previous update.
                Assert.True((bool)Update(web, Activity(web, ticket), "TicketStatus", "9", "OtherRemarks", "Closed " + _id, "TicketClosedReason", "Repaired on site")["success"]);

                string activity = Activity(web, ticket, "close");
                // (?s) lets .* cross lines, and the admin name is escaped so any regex characters
                // in it match literally. The Van Reached row must come before the Closed row.
                Assert.Matches("(?s)<td>Van Reached</td><td>[^<]*</td><td>" + Regex.Escape(WebSession.AdminName) + "</td><td>Van at site " + _id + "</td>.*<td>Closed</td><td>[^<]*</td><td>" + Regex.Escape(WebSession.AdminName) + "</td><td>Closed " + _id + "</td>", activity);
                Assert.Contains("closed as Repaired on site", activity);
                string details = Details(web, ticket, "close");
                Assert.Contains("<td>14-Mar-2024 10:20:00</td>", details);
                Assert.Contains("<td>Stalled " + _id + "</td>", details);
                // Once closed, the ticket no longer shows in the open view.
                Assert.Contains("No open ticket", Details(web, ticket));
            }
        }

        [Fact]
        public void Reassigned_to_another_van_then_a_dealer_with_the_reasons()
        {
            using (var web = WebSession.SignedIn())
            {
                string ticket = Ticket(web);
                // Status 2 with another user id moves the ticket to van 3. An id that does not
                // exist and an empty id are each refused with their own message, and the details
                // check below shows the ticket stays with van 3.
                Assert.True((bool)Update(web, Activity(web, ticket), "TicketStatus", "2", "AssignedToUserId", "3", "OtherRemarks", "Van 1 broke down " + _id)["success"]);
                JObject unknown = Update(web, Activity(web, ticket), "TicketStatus", "2", "AssignedToUserId", "98765", "OtherRemarks", "No such van");
                Assert.Equal(new object[] { false, "van 98765 not found" }, new object[] { (bool)unknown["success"], (string)unknown["Message"] });
                JObject emptied = Update(web, Activity(web, ticket), "TicketStatus", "2", "AssignedToUserId", "", "OtherRemarks", "No van");
                Assert.Equal(new object[] { false, "AssignedToUserId is required" }, new object[] { (bool)emptied["success"], (string)emptied["Message"] });
                Assert.Contains("<td id=\"assignee\">van V-PUN-1 (3), Pune", Details(web, ticket));
                // AssignedTo overridden to dealer, with the dealer code as the user id, moves the
                // ticket from a van to a dealer.
                Assert.True((bool)Update(web, Activity(web, ticket), "TicketStatus", "2", "AssignedTo", "dealer", "AssignedToUserId", "S1001", "OtherRemarks", "Outside area " + _id)["success"]);

                string details = Details(web, ticket);
                Assert.Contains("<td id=\"assignee\">dealer Central Motors (S1001)", details);
                Assert.Contains("<td>UP32" + _id + " (LMD), chassis CH" + _id, details);
                // Both reassignment remarks stay in the activity log, in the order they were made.
                Assert.Matches("(?s)Van 1 broke down " + _id + ".*Outside area " + _id, Activity(web, ticket));
            }
        }

        [Fact]
        public void Call_and_customer_feedback_recorded_and_read_back()
        {
            using (var web = WebSession.SignedIn())
            {
                // Every feedback page is read with this same query string, where isMoreThan24Hrs
                // is 30 and the creation time is empty.
                string ticket = Ticket(web), query = "?selectTicketId=" + ticket + "&ticketCreationTime=&isMoreThan24Hrs=30";
                // A list of pairs is used, not a dictionary, because SuggestionComplaintList and
                // ComplaintList each repeat to post two values, and FormUrlEncodedContent keeps
                // both.
                var feedback = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("TicketId", ticket), new KeyValuePair<string, string>("CallStatus", "Call connected"),
                    new KeyValuePair<string, string>("SuggestionComplaintList", "More vans on highways"), new KeyValuePair<string, string>("SuggestionComplaintList", "Faster call pickup"),
                    new KeyValuePair<string, string>("ComplaintList", "Engine"), new KeyValuePair<string, string>("ComplaintList", "Tyre"),
                    new KeyValuePair<string, string>("FeedBackEaseOfGettingCall", "4"), new KeyValuePair<string, string>("FeedBackOverAllExperience", "2"),
                };
                Assert.Contains("\"status\":true", web.PostText("Ticket/TicketAdministration_CreateFeedback", new FormUrlEncodedContent(feedback)));
                Assert.True((bool)web.PostJson("Ticket/TicketAdministration_SubmitReason", Form("TicketId", ticket, "ReasonMoreThan24Hrs", "Spare part delay"))["status"]);

                string call = web.GetText("Ticket/TicketAdministration_Feedback" + query);
                // Runs of whitespace are collapsed so the page text matches one line. The empty
                // entries are the ratings this test did not post.
                Assert.Contains("call status Call connected; suggestions More vans on highways,Faster call pickup; complaints Engine,Tyre; reason beyond 24 h Spare part delay; ratings 4, , , , , 2",
                    Regex.Replace(call, "\\s+", " "));
                // Exactly two rows show Call connected: one with the admin name in the preceding
                // cell and one with that cell empty.
                Assert.Equal(new[] { WebSession.AdminName, "" }, Regex.Matches(call, "<td>([^<]*)</td><td>Call connected</td>").Cast<Match>().Select(m => m.Groups[1].Value));
                // The edit form marks the posted suggestions selected in a different order from
                // the one posted, followed by the complaints.
                Assert.Equal(new[] { "Faster call pickup", "More vans on highways", "Engine", "Tyre" },
                    Regex.Matches(web.GetText("Ticket/TicketAdministration_EditFeedback" + query), "<option selected=\"selected\" value=\"([^\"]+)\"").Cast<Match>().Select(m => m.Groups[1].Value));

                // Two customer feedback records are posted. The page shows the later choice as
                // selected and lists both rows with the unsatisfied one first; the ? in the
                // question is escaped for the regex.
                Assert.True((bool)web.PostJson("Ticket/TicketAdministration_CreateCustomerFeedback", Form("TicketId", ticket, "IsCustomerSatisfied", "false", "SelectedOption", "Not satisfied", "SelectedReason", "Was the van late?"))["success"]);
                Assert.True((bool)web.PostJson("Ticket/TicketAdministration_CreateCustomerFeedback", Form("TicketId", ticket, "IsCustomerSatisfied", "true", "SelectedOption", "Satisfied"))["success"]);
                string customer = web.GetText("Ticket/TicketAdministration_FeedbackNew" + query + "&isFeedBackDetails=yes");
                Assert.Contains("<span id=\"selected\">Satisfied</span>", customer);
                Assert.Matches("<td>" + WebSession.AdminName + "</td><td>False</td><td>Not satisfied</td><td>Was the van late\\?</td></tr>\\s*<tr><td>[^<]*</td><td>" + WebSession.AdminName + "</td><td>True</td><td>Satisfied</td>", customer);
            }
        }

        /// <summary>
        /// Builds an xlsx in memory from the given rows, with the first row as the header, and
        /// wraps it as the multipart field named file. SaveAs runs inside the using block, before
        /// the workbook is disposed. ToArray copies the whole buffer, so the stream's position does
        /// not matter.
        /// </summary>
        private static MultipartFormDataContent Workbook(params string[][] rows)
        {
            var stream = new MemoryStream();
            using (var workbook = new XLWorkbook())
            {
                var sheet = workbook.AddWorksheet("Pre-closure");
                for (int r = 0; r < rows.Length; r++)
                    for (int c = 0; c < rows[r].Length; c++)
                        sheet.Cell(r + 1, c + 1).Value = rows[r][c];
                workbook.SaveAs(stream);
            }
            return new MultipartFormDataContent { { new ByteArrayContent(stream.ToArray()), "file", "preclosure.xlsx" } };
        }

        [Fact]
        public void Pre_closure_workbook_uploaded_with_its_columns_in_any_order()
        {
            using (var web = WebSession.SignedIn())
            {
                // The upload's reply must be exactly this text.
                Assert.Equal("successfull uploaded", web.PostText("Ticket/BulkUploadPreClosure", Workbook(
                    new[] { "Reg No", "Chassis No", "Fleet Manager Name", "Fleet Manager Number", "VALRETRA KAM Manager", "Contact No." },
                    new[] { "UP32" + _id, "A" + _id, "Fleet A", "9711111111", "Kam A", "9722222222" },
                    new[] { "MH12" + _id, "B" + _id, "", "9733333333", "Kam B", "9744444444" })));

                // The KAM reports read the list: a vehicle's pending draft is listed under its fleet manager, else its KAM manager.
                foreach (string reg in new[] { "UP32", "MH12" })
                    web.PostJson("Ticket/TicketAdministration_SaveTicket", Form("TicketStatus", "1", "VehicleRegisterNumber", reg + _id));
                // The report page is fetched first, then its grid.
                web.GetText("Report/Report_TicketPending");
                string pending = web.GetText("Report/Report_TicketPending_Grid?userId=u");
                Assert.Contains("<td>UP32" + _id + "</td><td>Fleet A</td>", pending);
                Assert.Contains("<td>MH12" + _id + "</td><td>Kam B</td>", pending);
            }
        }

        [Fact]
        public void Refused_a_closed_tickets_update_a_missing_reason_and_a_workbook_with_a_wrong_header()
        {
            using (var web = WebSession.SignedIn())
            {
                string ticket = Ticket(web);
                // Status 9 closes the ticket.
                Assert.True((bool)Update(web, Activity(web, ticket), "TicketStatus", "9", "OtherRemarks", "Closed")["success"]);
                // The form is read from the close view. A further update of the closed ticket is
                // refused with a message naming the ticket.
                JObject closed = Update(web, Activity(web, ticket, "close"), "TicketStatus", "4", "OtherRemarks", "Again");
                Assert.False((bool)closed["success"]);
                Assert.Equal("Ticket " + ticket + " is already closed", (string)closed["Message"]);
                JObject punched = web.PostJson("Ticket/VanPunchedTime", Form("TicketIdAlias", ticket, "VanReachedTime", "14-Mar-2024 10:20:00"));
                // The van-punch reply spells its message field in lower case, and reading its
                // success value as a string gives False.
                Assert.Equal(new[] { "False", "Ticket " + ticket + " is already closed" }, new[] { (string)punched["success"], (string)punched["message"] });

                web.PostJson("Ticket/TicketAdministration_SaveTicket", Form("TicketStatus", "1", "VehicleRegisterNumber", "NR" + _id));
                string draft = Regex.Match(web.GetText("Ticket/DraftTickets"), "<td>(\\d+)</td><td>[^<]*</td><td>NR" + _id + "</td>").Groups[1].Value;
                // An empty reason and Others without free text are both refused with the same
                // message, and the draft stays listed.
                foreach (string reason in new[] { "", "Others" })
                    Assert.Equal("A cancel reason is required", (string)web.PostJson("Ticket/DraftTicketCancelReason", Form("DraftTicketId", draft, "DraftTicketCancelReason", reason))["retObj"]["Message"]);
                Assert.Contains("NR" + _id, web.GetText("Ticket/DraftTickets"));
                // An empty reason for a ticket open beyond 24 hours gives a false status.
                Assert.False((bool)web.PostJson("Ticket/TicketAdministration_SubmitReason", Form("TicketId", ticket, "ReasonMoreThan24Hrs", ""))["status"]);

                // A header of Chassis instead of Chassis No makes the upload list all six required
                // columns, not only the misnamed one.
                Assert.Equal("Missing required column(s): Chassis No, Reg No, VALRETRA KAM Manager, Contact No., Fleet Manager Name, Fleet Manager Number", web.PostText("Ticket/BulkUploadPreClosure", Workbook(
                    new[] { "Chassis", "Reg No", "VALRETRA KAM Manager", "Contact No.", "Fleet Manager Name", "Fleet Manager Number" }, new[] { "X" + _id, "R", "K", "1", "F", "2" })));
            }
        }
    }
}
