/*
 * Covers ticket intake against the running site. Tickets and vehicles are found by several keys,
 * customers and vehicles are registered, normal and EPS tickets are raised, and vans are ranked by
 * distance from a breakdown. Register posts the customer registration form, and other test classes
 * can call it. Ticket posts the history page's ticket form with a fixed breakdown position. Each
 * test draws its own id from Unique and its mobile numbers from Digits and builds registrations
 * from them, so searches and counts see only its own data. Registration must come before any
 * search or ticket that relies on the vehicle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using static NORROFEN.Tests.InventoryTests;
using Xunit;

namespace NORROFEN.Tests
{
    // Ticket intake (history search, vehicle identification, customer registration, ticket creation, nearest vans).
    public class IntakeTests
    {

        /// <summary>
        /// Parses a GET reply as JSON. The endpoints answer with either an array or an object, and
        /// JToken covers both.
        /// </summary>
        private static JToken Get(WebSession web, string path) => JToken.Parse(web.GetText(path));

        // The customer registration form: a vehicle of model M3718 with its owner and its customer.
        internal static JObject Register(WebSession web, string registration, string chassis, string owner, string ownerMobile, string customer, string mobile, bool kam = false) =>
            web.PostJson("Ticket_CustomerInventory/Create", Form("VehicleRegistrationNumber", registration, "VehicleNumberPlate", chassis, "VehicleModelNumber", "M3718",
                "CustomerVehicleModelTagging", "HD Truck", "VehicleType", "Truck", "Engine_no", "E" + chassis, "nature_of_problem_creation_eps", "Engine",
                "CustomerOwnerName", owner, "CustomerOwnerMobileNo1", ownerMobile, "CustomerOwnerState", "3", "CustomerOwnerStateName", "Maharashtra", "CustomerOwnerCity", "Pune",
                "CustomerCustomerName", customer, "CustomerMobileNumber1", mobile, "CustomerStateName", "Maharashtra", "CustomerCity", "Pune", "CustomerType", "Driver", "KamUser", kam ? "true" : ""));

        // The ticket form of the history page.
        private static JObject Ticket(WebSession web, string registration, string mobile, string assignedTo, string assignee, string path = "TicketAdministration_CreateTicket") =>
            web.PostJson("Ticket/" + path, Form("TicketStatus", "1", "VehicleRegisterNumber", registration, "ChassisNo", "C" + registration, "CustomerContactNo", mobile,
                "Description", "Overheating " + registration, "StateName", "Maharashtra", "CityName", "Pune", "RouteId", "2", "BreakdownLattitude", "18.6", "BreakdownLongitude", "73.9",
                "AssignedTo", assignedTo, "AssignedToUserId", assignee));

        /// <summary>
        /// The query is appended as it stands, so callers pass encoded text, for example MH-12+id
        /// for a space.
        /// </summary>
        private static string History(WebSession web, string query) => web.GetText("Ticket/TicketAdministration_GetTicketHistory?" + query);

        [Fact]
        public void Created_ticket_is_found_by_registration_mobile_and_complaint_number()
        {
            // mobile is the driver's number, used later as a search key.
            string id = Unique(), mobile = Digits();
            using (var web = WebSession.SignedIn())
            {
                Register(web, "MH12" + id, "C" + id, "Owner " + id, Digits(), "Driver " + id, mobile);
                // The ticket is raised as MH 12-id although the vehicle was registered as MH12id.
                // The searches below find it under either spelling, so registration numbers are
                // compared without their spaces and dashes.
                string ticket = (string)Ticket(web, "MH 12-" + id, mobile, "van", "3")["NewTicketNumber"];
                string row = "<tr><td>" + ticket + "</td>";
                // A draft saved under yet another spelling shows its id in the first two cells
                // when searched by the plain registration.
                string draft = (string)web.PostJson("Ticket/TicketAdministration_SaveTicket", Form("TicketStatus", "1", "VehicleRegisterNumber", "MH-12 " + id))["ticketid"];
                Assert.Contains("<tr><td>" + draft + "</td><td>" + draft + "</td>", History(web, "registrationNo=MH12" + id));
                // The complaint number shows exactly once on the main ticket page.
                Assert.Single(Regex.Matches(web.GetText("Ticket/TicketAdministration?complaintNo=" + ticket), ">" + ticket + "<").Cast<Match>());
                // Four keys reach the same ticket: the spaced registration, the driver's mobile,
                // the complaint number from its tenth character on, and the whole number. Each
                // page must also show the driver's name and mobile and must not contain the text
                // PRO 6031.
                foreach (string query in new[] { "registrationNo=MH-12+" + id, "mobileNo=" + mobile, "complaintNo=" + ticket.Substring(9), "complaintNo=" + ticket })
                {
                    string page = History(web, query);
                    Assert.Contains(row, page);
                    Assert.Contains("<td>Driver " + id + "</td><td>" + mobile + "</td>", page);
                    Assert.DoesNotContain("PRO 6031", page);
                }
                // A registration with one extra character finds nothing, so the search does not
                // match by prefix.
                Assert.DoesNotContain(row, History(web, "registrationNo=MH12X" + id));
            }
        }

        [Fact]
        public void Vehicle_is_found_by_registration_chassis_engine_and_owner_mobile()
        {
            string id = Unique(), ownerMobile = Digits();
            using (var web = WebSession.SignedIn())
            {
                Register(web, "KA01" + id, "CH" + id, "Owner " + id, ownerMobile, "Driver " + id, Digits());
                // The reply gives the chassis and model inside flag, and the tagging and type name
                // at its top level; VehiclrTypeName is spelled as the reply spells it.
                JToken vehicle = Get(web, "Ticket_CustomerInventory/GetVehicleDetailsBasedOnRegistrationNo?RegistrationNo=KA01" + id);
                Assert.Equal(new[] { "CH" + id, "M3718", "HD Truck", "Hauler 3718" }, new[] { (string)vehicle["flag"][0]["VehicleNumberPlate"], (string)vehicle["flag"][0]["ModelNumber"], (string)vehicle["Type"], (string)vehicle["VehiclrTypeName"] });
                // The registry lookup answers with status 1, the model name in upper case and the
                // owner.
                JToken registry = Get(web, "Ticket_CustomerInventory/GetVehicleDetailsBasedOnRegistrationNoThirdParty?RegistrationNo=KA01" + id);
                Assert.Equal(new[] { "1", "HAULER 3718", "Owner " + id }, new[] { (string)registry["status"], (string)registry["flag"][0]["VehicleModelNumber"], (string)registry["flag"][0]["CustomerOwnerName"] });
                // The chassis search takes the lower-case fragment h plus the id and finds chassis
                // CH plus the id, so it matches part of the chassis regardless of case. An empty
                // ticketID selects the plain chassis search.
                Assert.Equal("KA01" + id, (string)Get(web, "Ticket/GetChassisNoByEOSApiSearch?chassisBySearch=h" + id.ToLowerInvariant() + "&ticketID=").Single()["VehRegNo"]);
                Assert.Equal("KA01" + id, (string)Get(web, "Ticket_CustomerInventory/GetOwnerDetailsBasedOnMobilenNo?RegistrationNo=&OwnerMobileNo=" + ownerMobile)["flag"].Single()["VehicleRegistrationNumber"]);

                // An EPS vehicle is registered under its engine number, which the engine search (and the chassis search of an EPS ticket) finds.
                Assert.True((bool)web.PostJson("Ticket_CustomerInventory/Create", Form("VehicleRegistrationNumber", "EN" + id, "VehicleNumberPlate", "EN" + id, "VehicleModelNumber", "EPS",
                    "VehicleType", "EPS", "CustomerVehicleModelTagging", "EPS", "Engine_no", "EN" + id, "nature_of_problem_creation_eps", "Pump", "CustomerOwnerName", "Farm " + id,
                    "CustomerOwnerMobileNo1", Digits(), "CustomerOwnerState", "3", "CustomerOwnerCity", "Pune", "CustomerCustomerName", "Operator", "CustomerMobileNumber1", Digits()))["Flag"]);
                // The engine search finds engine number EN plus the id from the fragment N plus
                // the id.
                Assert.Equal("EN" + id, (string)Get(web, "Ticket/GetEngineNoByEOSApiSearch?chassisBySearch=N" + id).Single()["EngineNo"]);
                // A ticket id starting TICKETID-P makes the chassis search look at engine numbers.
                // With an empty ticket id the same fragment finds nothing.
                Assert.Equal("EN" + id, (string)Get(web, "Ticket/GetChassisNoByEOSApiSearch?chassisBySearch=N" + id + "&ticketID=TICKETID-P1").Single()["EngineNo"]);
                Assert.Empty(Get(web, "Ticket/GetChassisNoByEOSApiSearch?chassisBySearch=N" + id + "&ticketID="));
            }
        }

        [Fact]
        public void Customer_registered_with_a_vehicle_then_a_driver_added_and_a_type_changed()
        {
            string id = Unique(), mobile = Digits();
            using (var web = WebSession.SignedIn())
            {
                // The registration posted as GJ-05 id comes back in VRegistrationNo without the
                // dash and the space.
                JObject added = Register(web, "GJ-05 " + id, "C" + id, "Owner " + id, Digits(), "Driver " + id, mobile);
                Assert.Equal(new object[] { true, "GJ05" + id }, new object[] { (bool)added["Flag"], (string)added["VRegistrationNo"] });
                // The registry box sent empty (not ticked) registers the vehicle as well.
                Assert.True((bool)web.PostJson("Ticket_CustomerInventory/Create", Form("VehicleRegistrationNumber", "RB" + id, "VehicleNumberPlate", "RB" + id, "VehicleModelNumber", "M3718",
                    "CustomerVehicleModelTagging", "HD Truck", "Engine_no", "ERB" + id, "nature_of_problem_creation_eps", "Engine", "CustomerOwnerName", "Owner " + id,
                    "CustomerOwnerMobileNo1", Digits(), "CustomerOwnerState", "3", "CustomerOwnerCity", "Pune", "CustomerCustomerName", "Driver " + id, "CustomerMobileNumber1", Digits(),
                    "thirdPartyInfoupdatedornot", ""))["Flag"]);
                // The radio_registration selection adds the new customer to the vehicle named by
                // its registration.
                Assert.True((bool)web.PostJson("Ticket_CustomerInventory/CreateNewCustomerForExistingVehicle", Form("VehicleRegistrationNumber", "GJ05" + id, "selection", "radio_registration",
                    "CustomerCustomerName", "Second " + id, "CustomerMobileNumber1", Digits()))["Flag"]);
                var names = Get(web, "Ticket_CustomerInventory/ShowCustomerList?VRegistrationNo=GJ05" + id)["List"].Select(i => (string)i["Text"]);
                // A vehicle's customers are listed in the order they were added.
                Assert.Equal(new[] { "Driver " + id, "Second " + id }, names);
                Assert.Contains("<td>Owner " + id + "</td>", web.PostText("Inventory/ManageOwner_GetOwnerList", Form("state", "", "FilterVal", "GJ05" + id)));

                // The customer id is read from the hidden CustomerId input that follows the
                // driver's name on the history page. Singleline lets .*? run across lines.
                string customer = Regex.Match(History(web, "mobileNo=" + mobile), "<td>Driver " + id + "</td>.*?name=\"CustomerId\" value=\"(\\d+)\"",
                    RegexOptions.Singleline).Groups[1].Value;
                Assert.True((bool)web.PostJson("Ticket_CustomerInventory/UpdateCustomer", Form("CustomerId", customer, "CustomerType", "Fleet manager", "RegistrationNo", "GJ05" + id))["Flag"]);
                Assert.Contains("name=\"CustomerType\" value=\"Fleet manager\"", History(web, "mobileNo=" + mobile));

                // Registered with the KAM box ticked, a customer is a KAM customer: its vehicle's draft is pending on the KAM report, and the draft is raised with the box ticked.
                foreach (bool kamCustomer in new[] { true, false })
                {
                    // Each pass registers a vehicle, with or without the KAM box ticked, and saves
                    // a draft carrying its driver's mobile. Only the KAM vehicle must appear on
                    // the pending report.
                    string registration = (kamCustomer ? "KM" : "PL") + id, driverMobile = Digits();
                    Register(web, registration, "C" + registration, "Owner " + id, Digits(), (kamCustomer ? "Kam " : "Plain ") + id, driverMobile, kamCustomer);
                    web.PostJson("Ticket/TicketAdministration_SaveTicket", Form("TicketStatus", "1", "VehicleRegisterNumber", registration, "CustomerContactNo", driverMobile));
                }
                web.GetText("Report/Report_TicketPending");
                string pending = web.GetText("Report/Report_TicketPending_Grid?userId=u");
                Assert.Contains("<td>KM" + id + "</td><td>Kam " + id + "</td>", pending);
                Assert.DoesNotContain("PL" + id, pending);
                // The KAM draft's Raise link is followed, with &amp; decoded, to read the KamUser
                // value that the raise form carries. Fed back to the registration form, that value
                // ticks the box, while False leaves nothing checked.
                string raise = Regex.Match(web.GetText("Ticket/DraftTickets"), "<td>KM" + id + "</td>.*?href=\"/([^\"]+)\">Raise", RegexOptions.Singleline).Groups[1].Value;
                string kam = Regex.Match(web.GetText(raise.Replace("&amp;", "&")), "name=\"KamUser\" value=\"(\\w+)\"").Groups[1].Value;
                Assert.Contains("name=\"KamUser\" value=\"true\" checked=\"checked\"", web.GetText("Ticket_CustomerInventory/Create?KamUser=" + kam));
                Assert.DoesNotContain("checked", web.GetText("Ticket_CustomerInventory/Create?KamUser=False"));
            }
        }

        [Fact]
        public void Ticket_created_is_read_back_and_an_eps_ticket_numbered_with_a_P()
        {
            string id = Unique(), mobile = Digits();
            using (var web = WebSession.SignedIn())
            {
                // The ticket is assigned to dealer S2001. The history row lists the registration,
                // the chassis (C plus the registration), the mobile, the assignee, the state and
                // the description, in that order.
                JObject created = Ticket(web, "TN09" + id, mobile, "dealer", "S2001");
                Assert.True((bool)created["status"]);
                Assert.Contains("<td>TN09" + id + "</td><td>CTN09" + id + "</td><td>" + mobile + "</td><td>dealer S2001</td><td>Maharashtra</td><td>Overheating TN09" + id + "</td>",
                    History(web, "complaintNo=" + created["NewTicketNumber"]));
                // The EPS endpoint answers with ticketId rather than NewTicketNumber, and its
                // numbers start TICKETID-P.
                string eps = (string)Ticket(web, "TN09" + id, mobile, "eps", "S2001", "TicketAdministration_CreateTicketEPSNonHarvester")["ticketId"];
                Assert.StartsWith("TICKETID-P", eps);
                string page = History(web, "registrationNo=TN09" + id);
                // Both tickets on this registration count as open.
                Assert.Contains("<h3>Open tickets (2)</h3>", page);

                // The SLA hours and toll-free source, posted under the names the form gives them, are the ticket's.
                var form = Form("TicketStatus", "1", "VehicleRegisterNumber", "TN09" + id, "AssignedTo", "dealer", "AssignedToUserId", "S2001");
                // The SLA and source field names are read from the history page's markup: the
                // number input after the SLA hours label, and the select whose options include
                // Radio. The test therefore posts under whatever names the form gives them.
                form[Regex.Match(page, "SLA hours <input type=\"number\" name=\"(\\w+)\"").Groups[1].Value] = "5";
                form[Regex.Match(page, "<select name=\"(\\w+)\">(?:\\s*<option>[^<]*</option>)*\\s*<option>Radio</option>").Groups[1].Value] = "Radio";
                // The details page shows the source after a comma and the SLA in hours.
                string details = web.GetText("Ticket/TicketAdministration_GetTicketDetails?ticketStatus=open&ticketId=" + web.PostJson("Ticket/TicketAdministration_CreateTicket", form)["NewTicketNumber"]);
                Assert.Contains("<td>, Radio</td>", details);
                Assert.Contains("SLA 5 h</td>", details);
            }
        }

        [Fact]
        public void Of_three_vans_the_nearest_comes_first()
        {
            string id = Unique(), state = "State " + id;
            using (var web = WebSession.SignedIn())
            {
                // A dealer with a new code in a state named only for this test, so the nearest
                // search sees only this dealer and its vans.
                var form = Form("DealerId", "", "NewDealerId", "S" + id, "DealerDealerName", "Dealer " + id, "DealerContactNo", Digits(), "DealerOrganizationId", "3",
                    "DealerState", state, "DealerCity", "Pune", "DealerDealerDefaultLattitude", "12", "DealerDealerDefaultLongitude", "12");
                // Vans stand at (10,10), (10.5,10.5) and (11,11), and the dealer at (12,12). From
                // the breakdown at (10.45,10.45), in degree terms, B is about 0.07 away, A about
                // 0.64, C about 0.78 and the dealer about 2.19, hence the order B, A, C, dealer.
                string[][] vans = { new[] { "A", "10", "10" }, new[] { "B", "10.5", "10.5" }, new[] { "C", "11", "11" } };
                for (int i = 0; i < vans.Length; i++)
                {
                    string van = "VanList[" + i + "].";
                    // Each van is written under VanList[i]. names so the form binds them as a
                    // list, with alias and registration set to the same value.
                    form[van + "VanAlias"] = form[van + "VanRegistrationNo"] = vans[i][0] + id;
                    form[van + "VanState"] = state;
                    form[van + "VanDefaultLatitude"] = vans[i][1];
                    form[van + "VanDefaultLongitude"] = vans[i][2];
                }
                Assert.True((bool)web.PostJson("Inventory/SaveManageFleet", form)["success"]);

                // limit is left empty here. Appending 2 gives limit=2, which trims the list to two
                // entries.
                string query = "StateName=" + Uri.EscapeDataString(state) + "&BreakdownLattitude=10.45&BreakdownLongitude=10.45&limit=";
                var nearest = Get(web, "Ticket/GetAllNearestVansDealers?" + query)["lstDealers"];
                Assert.Equal(new[] { "B", "A", "C", "Dealer " }.Select(n => n + id), nearest.Select(v => (string)v["DealerVanName"]));
                Assert.Equal(new[] { "van", "van", "van", "dealer" }, nearest.Select(v => (string)v["Type"]));
                Assert.Equal(2, Get(web, "Ticket/GetAllNearestVansDealers?" + query + "2")["lstDealers"].Count());
                // The by-state search, with an empty second state, returns all four entries.
                Assert.Equal(4, Get(web, "Ticket/GetVansDealersbyStates?StateName2=&" + query)["lstDealers"].Count());

                // Assigning a ticket to the nearest van raises that van's assigned-ticket count to
                // 1.
                Ticket(web, "DL1" + id, Digits(), "van", (string)nearest[0]["DealerVanId"]);
                Assert.Equal(1, (int)Get(web, "Ticket/GetAllNearestVansDealers?" + query)["lstDealers"][0]["NoOfAssignedTicket"]);
            }
        }

        [Fact]
        public void Ticket_search_and_registration_refuse_what_is_missing_or_already_there()
        {
            string id = Unique(), mobile = Digits();
            using (var web = WebSession.SignedIn())
            {
                // An empty assignee makes creation fail with a general message, and no ticket
                // opens for that registration.
                JObject refused = Ticket(web, "MP04" + id, Digits(), "van", "");
                Assert.Equal(new object[] { false, "The ticket could not be created." }, new object[] { (bool)refused["status"], (string)refused["Message"] });
                Assert.Contains("<h3>Open tickets (0)</h3>", History(web, "registrationNo=MP04" + id));
                // A history search with registration, mobile and complaint number all empty is
                // refused, even when a chassis is given.
                Assert.Equal("Please fill in the required fields.", (string)Get(web, "Ticket/TicketAdministration_GetTicketHistory?registrationNo=&mobileNo=&complaintNo=&chassis_number=C1")["msg"]);

                // A form carrying only a registration and an owner name is refused, and the page
                // marks the missing owner mobile.
                string page = web.PostText("Ticket_CustomerInventory/Create", Form("VehicleRegistrationNumber", "MP04" + id, "CustomerOwnerName", "Owner " + id));
                Assert.Contains("Error in adding Customer.", page);
                Assert.Contains("data-valmsg-for=\"CustomerOwnerMobileNo1\" data-valmsg-replace=\"true\">*<", page);
                // The refused registration left no vehicle behind.
                Assert.Empty(Get(web, "Ticket_CustomerInventory/GetVehicleDetailsBasedOnRegistrationNo?RegistrationNo=MP04" + id)["flag"]);

                Assert.True((bool)Register(web, "MP04" + id, "C" + id, "Owner " + id, Digits(), "Driver " + id, mobile)["Flag"]);
                // Registering the same number a second time is refused. Adding a customer whose
                // mobile is already on the vehicle is refused as well.
                Assert.Equal("The Registration No. MP04" + id + " is already Exist", (string)Register(web, "MP04" + id, "C" + id, "Owner " + id, Digits(), "Driver", Digits())["Message"]);
                Assert.Equal("The customer with mobile no. " + mobile + " is already on vehicle MP04" + id, (string)web.PostJson("Ticket_CustomerInventory/CreateNewCustomerForExistingVehicle",
                    Form("VehicleRegistrationNumber", "MP04" + id, "CustomerCustomerName", "Again", "CustomerMobileNumber1", mobile))["Message"]);
            }
        }

        [Fact]
        public void An_unknown_registration_number_finds_no_vehicle_no_registry_entry_no_position_and_no_vehicle_to_add_a_customer_to()
        {
            // XX00 followed by a fresh id gives a registration that was never registered.
            string reg = "XX00" + Unique();
            using (var web = WebSession.SignedIn())
            {
                JToken vehicle = Get(web, "Ticket_CustomerInventory/GetVehicleDetailsBasedOnRegistrationNo?RegistrationNo=" + reg);
                Assert.Empty(vehicle["flag"]);
                // For an unknown vehicle, Type is an empty string.
                Assert.Equal("", (string)vehicle["Type"]);
                Assert.Equal("0", (string)Get(web, "Ticket_CustomerInventory/GetVehicleDetailsBasedOnRegistrationNoThirdParty?RegistrationNo=" + reg)["status"]);
                Assert.Equal("0", (string)Get(web, "Ticket_CustomerInventory/GetChassisNo?RegistrationNo=" + reg)["status"]);
                Assert.Empty(Get(web, "Ticket_CustomerInventory/GetOwnerDetailsBasedOnMobilenNo?RegistrationNo=" + reg + "&OwnerMobileNo=")["flag"]);
                // Adding a customer fails when the vehicle does not exist, with a message naming
                // the registration.
                JObject refused = web.PostJson("Ticket_CustomerInventory/CreateNewCustomerForExistingVehicle", Form("VehicleRegistrationNumber", reg, "CustomerCustomerName", "Nobody", "CustomerMobileNumber1", Digits()));
                Assert.Equal(new object[] { false, "Vehicle " + reg + " not found" }, new object[] { (bool)refused["Flag"], (string)refused["Message"] });
            }
        }
    }
}
