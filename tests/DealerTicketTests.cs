/*
 * Drives the dealer side of ticket administration over HTTP with two sessions: an administrator
 * session that sets up data and creates tickets, and a dealer session whose views and updates are
 * under test. The constructor builds a fresh dealer with three vans and a dealer user from a
 * random suffix, so every test owns rows no other test touches. xUnit constructs the class anew
 * for each test and calls Dispose after it. Ticket creates tickets through the administrator,
 * while Activity, Submit and Details read and change them as the dealer. Assertions match literal
 * HTML fragments and JSON fields, so any change in that markup breaks them.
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
    // A dealer user works the tickets of its dealer and its vans.
    public class DealerTicketTests : IDisposable
    {
        private const string Path = "TicketAdministration_Dealer/";
        /// <summary>
        /// Eight upper-case hex characters from a new Guid, appended to every name, registration,
        /// login and number made here so that tests and runs do not collide.
        /// </summary>
        private readonly string _id = Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();
        private readonly WebSession _admin = WebSession.SignedIn();
        private readonly WebSession _dealer;
        /// <summary>
        /// Van ids in the order the fleet edit page lists them; the tests take index 0 as the first
        /// van and 1 as the second, both in Maharashtra.
        /// </summary>
        private readonly string[] _vans;

        // A dealer S{id} with two vans in Maharashtra and one in Gujarat, and its dealer user, signed in.
        public DealerTicketTests()
        {
            // The contact number is the suffix's hash folded into 0..899999999 and shifted up by
            // 8100000000, so it has ten digits and starts with 8; a remainder of 12345, for
            // instance, gives 8100012345.
            string fleet = "DealerId=&NewDealerId=S" + _id + "&DealerDealerName=Deccan " + _id + "&DealerContactNo=" + (Math.Abs(_id.GetHashCode()) % 900000000 + 8100000000L) +
                "&DealerOrganizationId=3&DealerState=Maharashtra&DealerCity=Pune&VanList[0].VanAlias=First " + _id + "&VanList[0].VanRegistrationNo=A" + _id +
                "&VanList[0].VanState=Maharashtra&VanList[1].VanAlias=Second " + _id + "&VanList[1].VanRegistrationNo=B" + _id + "&VanList[1].VanState=Maharashtra" +
                "&VanList[2].VanAlias=Third " + _id + "&VanList[2].VanRegistrationNo=G" + _id + "&VanList[2].VanState=Gujarat";
            Assert.Contains("\"success\":true", _admin.PostText("Inventory/SaveManageFleet", Form(fleet)));
            // Reads the new van ids back from hidden inputs on the fleet edit page; the pattern
            // needs the value attribute to follow the VanId name directly.
            _vans = Regex.Matches(_admin.GetText("Inventory/AddOrEditFleet?sDealerId=S" + _id), "VanId\" value=\"(\\d+)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
            // The dealer user must exist before the dealer session signs in below; its login is d
            // plus the suffix.
            Assert.Contains("\"Success\":true", _admin.PostText("UserInventory/ManageDealerInventory_AddDealer", Form("Designation=Dealer&ObjectId=S" + _id +
                "&UserName=d" + _id + "@example.com&Password=Pass@123&FirstName=Deccan&OrganizationName=West Zone&StateName=Maharashtra&City=Pune&Language=Marathi")));
            _dealer = WebSession.SignedIn("d" + _id + "@example.com", "Pass@123");
        }

        /// <summary>
        /// Both sessions are released after each test; the dealer, vans and tickets created are
        /// left in place.
        /// </summary>
        public void Dispose()
        {
            _admin.Dispose();
            _dealer.Dispose();
        }

        /// <summary>
        /// Turns a query-style string into form fields by splitting on '&amp;' and then '=': a
        /// value holding '&amp;' or '=' is cut, and a repeated key makes ToDictionary throw. Values
        /// are not URL-decoded, so spaces and '@' pass as written.
        /// </summary>
        private static Dictionary<string, string> Form(string fields) =>
            fields.Split('&').Select(f => f.Split('=')).ToDictionary(f => f[0], f => f[1]);

        /// <summary>
        /// Creates a ticket as the administrator and returns NewTicketNumber. Without a
        /// registration it uses R, the suffix and the assignee, for example R1A2B3C4DS1A2B3C4D for
        /// the dealer itself, which J12 and J14 look for on the pages. TicketStatus 2 is the status
        /// the pages later show as Assigned.
        /// </summary>
        private string Ticket(string assignedTo, string assignee, string registration = null, string mobile = "9876500001")
        {
            var answer = JObject.Parse(_admin.PostText("Ticket/TicketAdministration_CreateTicket", Form("VehicleRegisterNumber=" + (registration ?? "R" + _id + assignee) +
                "&AssignedTo=" + assignedTo + "&AssignedToUserId=" + assignee + "&TicketStatus=2&Description=Engine stalled&StateName=Maharashtra&CityName=Pune" +
                "&RouteId=2&CustomerContactNo=" + mobile + "&Priority=1&DefaultSlaTime=4&TotalTicketLifecycleTimeSla=240&ChassisNo=C" + _id + "&VehicleTagging=HD Truck")));
            return (string)answer["NewTicketNumber"];
        }

        /// <summary>
        /// Fetches the dealer's activity page, which holds the update forms that Submit reads; pass
        /// close for a closed ticket.
        /// </summary>
        private string Activity(string ticket, string openClose = "open") =>
            _dealer.PostText(Path + "TicketAdministrationDealer_ShowTicketActivityOpenClose", Form("ticketId=" + ticket + "&ticketStatus=" + openClose));

        // Posts the n-th update form of the activity page as a browser does, with the fields given.
        private JObject Submit(string page, int n, string fields)
        {
            // Takes the n-th form that mentions the update action; the tests use 0 to change
            // status, 1 to close and 2 to reassign. ElementAt throws when the page has fewer such
            // forms.
            string form = Regex.Split(page, "<form ").Where(f => f.Contains("TicketAdministration_UpdateTicketOpenClose")).ElementAt(n);
            // Only hidden inputs written as type, name, value in that order are picked up, and a
            // repeated name makes ToDictionary throw.
            var values = Regex.Matches(form, "type=\"hidden\" name=\"(\\w+)\" value=\"([^\"]*)\"").Cast<Match>().ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
            // The given fields replace or add to the hidden ones, so the post still carries the
            // ticket keys the page put there.
            foreach (var field in Form(fields))
                values[field.Key] = field.Value;
            return JObject.Parse(_dealer.PostText(Path + "TicketAdministration_UpdateTicketOpenClose", values));
        }

        /// <summary>
        /// Dealer view of one ticket; ticketStatus is open or close, as for Activity.
        /// </summary>
        private string Details(string ticket, string openClose = "open") =>
            _dealer.GetText(Path + "TicketAdministrationDealer_GetTicketDetails?ticketId=" + ticket + "&ticketStatus=" + openClose);

        [Fact]
        public void J12_dashboard_counts_and_lists_the_tickets_of_the_dealer_and_its_vans_only()
        {
            // Three tickets: one for this dealer, one for its first van, and one for dealer S1001,
            // which is not this test's dealer and must not show.
            string own = Ticket("dealer", "S" + _id), van = Ticket("van", _vans[0]), other = Ticket("dealer", "S1001");
            string page = _dealer.GetText(Path + "Index");
            // A total of 2 counts the dealer's ticket and its van's ticket but not the S1001 one.
            Assert.Contains("<td id=\"total\">2</td>", page);
            Assert.Contains("<td id=\"dealertotal\">1</td>", page);
            Assert.Contains("<td id=\"vantotal\">1</td>", page);
            string dealers = _dealer.GetText(Path + "TicketAdministrationDealer_GetTicketHistory?assignedToType=dealer");
            // Cells in order: ticket number, the default registration from Ticket, assignee type
            // and id, and status.
            Assert.Contains("<td>" + own + "</td><td>R" + _id + "S" + _id + "</td><td>dealer S" + _id + "</td><td>Assigned</td>", dealers);
            Assert.DoesNotContain(other, dealers);
            Assert.DoesNotContain(van, dealers);
            Assert.Contains("<td>" + van + "</td>", _dealer.GetText(Path + "TicketAdministrationDealer_GetTicketHistory?assignedToType=van"));

            // Signed in again, as the administrator, without signing out: nothing of the dealer stays.
            _dealer.Post("Account/Login", Form("UserName=" + WebSession.AdminName + "&Password=" + WebSession.AdminPassword));
            var history = _dealer.Get(Path + "TicketAdministrationDealer_GetTicketHistory?assignedToType=dealer");
            Assert.Equal(HttpStatusCode.OK, history.StatusCode);
            Assert.DoesNotContain(own, history.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void J13_details_show_the_ticket_with_its_route_assignee_dealer_owner_driver_vehicle_and_escalation_members()
        {
            // The driver mobile is 9 followed by nine digits from the suffix's hash, zero-padded
            // by D9. The owner's number swaps the leading 9 for 8, so 9000012345 pairs with
            // 8000012345 and the two rows can be told apart.
            string reg = "MH" + _id, mobile = "9" + (Math.Abs(_id.GetHashCode()) % 1000000000).ToString("D9"), owner = "8" + mobile.Substring(1);
            // The vehicle record is made before the ticket, so that the ticket with the same
            // registration and mobile can show its owner, driver and vehicle.
            Assert.Contains("\"Flag\":true", _admin.PostText("Ticket_CustomerInventory/Create", Form("VehicleRegistrationNumber=" + reg + "&VehicleNumberPlate=C" + _id +
                "&VehicleModelNumber=M3718&CustomerVehicleModelTagging=HD Truck&VehicleType=Truck&Engine_no=E" + _id + "&nature_of_problem_creation_eps=Engine&CustomerOwnerName=Owner " + _id + "&CustomerOwnerMobileNo1=" + owner +
                "&CustomerOwnerState=3&CustomerOwnerStateName=Maharashtra&CustomerOwnerCity=Pune&CustomerCustomerName=Driver " + _id + "&CustomerMobileNumber1=" + mobile +
                "&CustomerStateName=Maharashtra&CustomerCity=Pune&CustomerType=Driver")));
            // An escalation member for this dealer and the HD Truck tagging, which matches the
            // VehicleTagging that Ticket sends.
            Assert.Contains("\"status\":true", _admin.PostText("Ticket/CreateEscalation", Form("organization_id=3&manager_name=Manager " + _id +
                "&manager_level=L1&StateName=Maharashtra&city=Pune&dealer_name=S" + _id + "&emails=m@example.com&EmailType=Email&phones=9811100000&VehicleTaggingList=HD Truck&alarm_age=30")));
            string ticket = Ticket("van", _vans[1], reg, mobile), details = Details(ticket);
            Assert.Contains("<tr><th>Route</th><td>Mumbai - Pune</td></tr>", details);
            Assert.Contains("<tr><th>Assigned to</th><td>van Second " + _id + " (" + _vans[1] + ")", details);
            Assert.Contains("<tr><th>Dealer</th><td>Deccan " + _id + " (S" + _id + "), Pune, Maharashtra</td></tr>", details);
            // The owner, vehicle and driver rows are checked on the older details action.
            string full = _dealer.GetText(Path + "TicketAdministrationDealer_GetTicketDetails_Old?ticketId=" + ticket + "&ticketStatus=open");
            Assert.Contains("<tr><td>Owner " + _id + "</td><td>" + owner + "</td>", full);
            Assert.Contains("<tr><td>" + reg + "</td><td>C" + _id + "</td><td>M3718</td><td>Truck</td></tr>", full);
            Assert.Contains("<tr><td>Driver " + _id + "</td><td>" + mobile + "</td></tr>", full);
            Assert.Contains("<td>Manager " + _id + "</td><td>L1</td>", _dealer.GetText(Path + "TicketAdministrationDealer_GetOpencloseTicketEscalationMembersDetails?dealer_id=S" + _id + "&vehicle_tagging=HD Truck"));
        }

        [Fact]
        public void J14_update_then_close_keep_the_ticket_and_add_both_activities()
        {
            string ticket = Ticket("dealer", "S" + _id), page = Activity(ticket);
            // A freshly assigned ticket offers exactly Assigned, Van Reached and Repair Started as
            // its next statuses.
            Assert.Contains("<option value=\"2\">Assigned</option>  <option value=\"3\">Van Reached</option>  <option value=\"4\">Repair Started</option> </select>", page);
            // Form 0 moves the ticket to status 3, the Van Reached option above, and records
            // chassis, odometer and cost.
            Assert.True((bool)Submit(page, 0, "TicketStatus=3&Description=Mechanic on site&ChassisNo=X" + _id + "&OdometerReading=1500&RepairCost=2500")["Data"]);
            string details = Details(ticket);
            Assert.Contains("<td>Van Reached</td>", details);
            // The chassis sent replaces the one given at creation, and 0 is the odometer reading
            // before this update.
            Assert.Contains("<td>X" + _id + " / 1500 (previous 0)</td>", details);
            Assert.Contains("<tr><th>Route</th><td>Mumbai - Pune</td></tr>", details);
            Assert.Contains("<tr><th>Registration no.</th><td>R" + _id + "S" + _id + "</td></tr>", details);
            Assert.Contains("<tr><th>Complaint</th><td>Engine stalled</td></tr>", details);
            // The repair cost and, after the close, the reason sent are kept: the call centre's activity page shows them.
            Assert.Contains("<tr><th>Repair</th><td>cost 2500,", _admin.PostText("Ticket/TicketAdministration_ShowTicketActivityOpenClose", Form("ticketId=" + ticket + "&ticketStatus=open")));

            // Form 1 closes the ticket; the page is fetched again so its hidden fields reflect the
            // update.
            Assert.True((bool)Submit(Activity(ticket), 1, "Description=Repaired and paid&SlaMissedReason=Van breakdown")["Data"]);
            Assert.Contains("name=\"SlaMissedReason\" value=\"Van breakdown\"", _admin.PostText("Ticket/TicketAdministration_ShowTicketActivityOpenClose", Form("ticketId=" + ticket + "&ticketStatus=close")));
            // Only the part after id="closed" is searched, so the ticket must be listed among the
            // closed ones.
            Assert.Contains("<td>" + ticket + "</td>", Regex.Split(_dealer.GetText(Path + "TicketAdministrationDealer_GetTicketHistory?assignedToType=dealer"), "id=\"closed\"")[1]);
            string closed = Activity(ticket, "close");
            Assert.Contains("<td>Van Reached</td><td>Mechanic on site</td><td>d" + _id + "@example.com</td>", closed);
            Assert.Contains("<td>Closed</td><td>Repaired and paid</td>", closed);
        }

        [Fact]
        public void J15_reassign_to_the_dealers_second_van()
        {
            string ticket = Ticket("dealer", "S" + _id), page = Activity(ticket);
            // Only Maharashtra vans are asked for, so the third van, in Gujarat, is left out.
            var vans = (JArray)JObject.Parse(_dealer.GetText(Path + "GetDealersOwnVan?StateName=Maharashtra&limit=5"))["Data"];
            Assert.Equal(new[] { "First " + _id, "Second " + _id }, vans.Select(v => (string)v["DealerVanName"]));
            // The id the reassign drop-down offers for the second van, sent back as
            // AssignedToUserId.
            string offered = Regex.Match(page, "<option value=\"(\\d+)\">Second " + _id + "</option>").Groups[1].Value;
            Assert.DoesNotContain("Third " + _id, page);
            // Form 2 reassigns the ticket.
            Assert.True((bool)Submit(page, 2, "AssignedToUserId=" + offered + "&Description=Nearer van")["Data"]);
            Assert.Contains("<tr><th>Assigned to</th><td>van Second " + _id + " (" + _vans[1] + ")", Details(ticket));
            // Data[1] is the second van, which now carries the one reassigned ticket.
            Assert.Equal(1, (int)JObject.Parse(_dealer.GetText(Path + "GetDealersOwnVan?StateName=Maharashtra&limit=5"))["Data"][1]["NoOfAssignedTicket"]);
            // The dashboard's van count reaches 1 from the reassignment alone.
            Assert.Contains("<td id=\"vantotal\">1</td>", _dealer.GetText(Path + "Index"));
        }

        [Fact]
        public void Eps_check_answers_from_the_users_profile()
        {
            // The answer depends on who is signed in: the same action gives false for the dealer
            // and true for the administrator.
            Assert.False((bool)JObject.Parse(_dealer.GetText(Path + "IsUserAllowEPS"))["IsEPS"]);
            Assert.True((bool)JObject.Parse(_admin.GetText(Path + "IsUserAllowEPS"))["IsEPS"]);
        }

        [Fact]
        public void A_repaired_or_not_repaired_ticket_offers_itself_and_closed_and_a_van_not_yet_reached_is_not_closed()
        {
            string repaired = Ticket("dealer", "S" + _id), notRepaired = Ticket("dealer", "S" + _id), van = Ticket("van", _vans[0]);
            // Statuses 5 and 7 match the Repaired and Not Repaired options checked below.
            Assert.True((bool)Submit(Activity(repaired), 0, "TicketStatus=5")["Data"]);
            Assert.True((bool)Submit(Activity(notRepaired), 0, "TicketStatus=7")["Data"]);
            // Each closed page offers only the ticket's current status and Closed.
            Assert.Contains("<option value=\"5\">Repaired</option>  <option value=\"9\">Closed</option> </select>", Activity(repaired, "close"));
            Assert.Contains("<option value=\"7\">Not Repaired</option>  <option value=\"9\">Closed</option> </select>", Activity(notRepaired, "close"));
            Assert.True((bool)Submit(Activity(repaired, "close"), 1, "Description=Paid")["Data"]);

            // The van ticket never got past Assigned, so closing it through form 1 is refused with
            // Data false and a message, and its status stays as it was.
            JObject refused = Submit(Activity(van), 1, "Description=Done");
            Assert.False((bool)refused["Data"]);
            Assert.StartsWith("Please update Van reached status from EOS app", (string)refused["Msg"]);
            Assert.Contains("<td>Assigned</td>", Details(van));
        }
    }
}
