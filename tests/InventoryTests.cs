/*
 * Drives the inventory master-data screens end to end through a signed-in `WebSession`, one using
 * block per test. It covers reasons, vehicle models, the organisation chart, dealers with their
 * vans, and owners with their vehicles. The helpers build flat form dictionaries, and `WithRows`
 * adds indexed list rows to them. Tests save through the JSON actions, then read back either JSON
 * or rendered HTML. Fresh `Unique` and `Digits` values keep records from earlier runs from
 * colliding with new ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace NORROFEN.Tests
{
    // Master data (reasons, vehicle models, organisation chart, dealers and vans, owners).
    public class InventoryTests
    {
        /// <summary>
        /// Takes the first 8 of the 32 hex digits of a new GUID's "N" form, upper-cased, so names
        /// and codes built from it are new on each run.
        /// </summary>
        internal static string Unique() => Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();

        /// <summary>
        /// Always gives 10 characters starting with 9. The masked hash is non-negative, and D9 pads
        /// it to at least 9 digits before the cut to 9. For example, hash 42 gives "9000000042",
        /// and hash 2147483647 gives "9214748364".
        /// </summary>
        internal static string Digits() => "9" + (Guid.NewGuid().GetHashCode() & 0x7fffffff).ToString("D9").Substring(0, 9);

        /// <summary>
        /// Reads the arguments as key, value, key, value. An odd count throws on the missing value,
        /// a repeated key keeps its last value, and no arguments give an empty form.
        /// </summary>
        internal static Dictionary<string, string> Form(params string[] pairs)
        {
            var form = new Dictionary<string, string>();
            for (int i = 0; i < pairs.Length; i += 2)
                form[pairs[i]] = pairs[i + 1];
            return form;
        }

        /// <summary>
        /// Prefixes "Inventory/" to the action, so an action may carry its own query string, as the
        /// release call does.
        /// </summary>
        private static JObject Post(WebSession web, string action, Dictionary<string, string> form) => web.PostJson("Inventory/" + action, form);

        /// <summary>
        /// Each save is checked by reading the list page back and finding the whole row, so the
        /// order of cells matters.
        /// </summary>
        [Fact]
        public void Reason_and_vehicle_model_added_are_listed()
        {
            string id = Unique();
            using (var web = WebSession.SignedIn())
            {
                // Id "0" makes `UpdateReason` insert, and the reply carries the new record's ID.
                JObject added = Post(web, "UpdateReason", Form("Id", "0", "ReasonName", "Oil leak " + id, "ReasonAlias", "OL", "TypeId", "10", "IsDeleted", "false"));
                Assert.True((bool)added["success"]);
                Assert.True((int)added["ID"] > 0);
                Assert.Contains("<td>" + added["ID"] + "</td><td>Oil leak " + id + "</td><td>OL</td><td>reason_list</td>", web.GetText("Inventory/Reason"));

                // `VehicleTypeName` is sent empty, and the list row below expects the code in both
                // the code and the name cells.
                Assert.True((bool)Post(web, "InsertVehicleModel", Form("Operation", "insert", "VehicleTypeId", "M" + id, "VehicleTypeName", "", "VehicleTypeTagging", "HD Bus", "IsDeleted", "false"))["success"]);
                Assert.Contains("<td>M" + id + "</td><td>M" + id + "</td><td>HD Bus</td>", web.GetText("Inventory/ManageVehicle"));
            }
        }

        /// <summary>
        /// One action, `UpdateReason`, handles insert, update and delete: the Id and `IsDeleted`
        /// choose which, and the message reports it.
        /// </summary>
        [Fact]
        public void Reason_save_answers_added_updated_deleted_and_refuses_an_empty_name_or_a_taken_code()
        {
            string id = Unique();
            using (var web = WebSession.SignedIn())
            {
                int reason = (int)Post(web, "UpdateReason", Form("Id", "0", "ReasonName", "Belt " + id, "TypeId", "10", "IsDeleted", "false"))["ID"];
                Assert.Equal("Record has been Successfully updated", (string)Post(web, "UpdateReason", Form("Id", reason.ToString(), "ReasonName", "Belt cut " + id, "TypeId", "10", "IsDeleted", "false"))["message"]);
                Assert.Contains("<td>Belt cut " + id + "</td>", web.GetText("Inventory/Reason"));
                // Deleting still sends the name. `IsDeleted` "true" turns the save into a delete,
                // after which the reason is gone from the list.
                Assert.Equal("Record has been Successfully deleted", (string)Post(web, "UpdateReason", Form("Id", reason.ToString(), "ReasonName", "Belt cut " + id, "TypeId", "10", "IsDeleted", "true"))["message"]);
                Assert.DoesNotContain("Belt cut " + id, web.GetText("Inventory/Reason"));

                JObject empty = Post(web, "UpdateReason", Form("Id", "0", "ReasonName", "", "TypeId", "10", "IsDeleted", "false"));
                Assert.False((bool)empty["success"]);
                Assert.Equal("Reason name is required", (string)empty["message"]);
                // Relies on model M0909 being present before the test runs.
                Assert.Equal("Vehicle model M0909 already exists", (string)Post(web, "InsertVehicleModel", Form("Operation", "insert", "VehicleTypeId", "M0909", "VehicleTypeTagging", "LMD"))["message"]);
            }
        }

        /// <summary>
        /// The expectations show how the chart is encoded. `Path` is the chain of ids joined by
        /// dots, `Depth` is its number of dots, and `Parent` is the id before the last one; the
        /// root has no parent. For example, "1.3.5" gives depth 2 and parent 3.
        /// </summary>
        [Fact]
        public void Organisation_chart_gives_each_organisation_its_path_depth_and_parent()
        {
            using (var web = WebSession.SignedIn())
            {
                // `ToDictionary` throws if two organisations share a name.
                var chart = JArray.Parse(web.GetText("Inventory/GetListOrganizationChart")).ToDictionary(o => (string)o["OrganizationName"]);
                Assert.Equal(new[] { "1", "0", null }, new[] { (string)chart["Norrofen India"]["Path"], (string)chart["Norrofen India"]["Depth"], (string)chart["Norrofen India"]["Parent"] });
                Assert.Equal(new[] { "1.3", "1", "1" }, new[] { (string)chart["West Zone"]["Path"], (string)chart["West Zone"]["Depth"], (string)chart["West Zone"]["Parent"] });
                Assert.Equal(new[] { "1.3.5", "2", "3" }, new[] { (string)chart["Pune Area"]["Path"], (string)chart["Pune Area"]["Depth"], (string)chart["Pune Area"]["Parent"] });
            }
        }

        // Adds the rows of an indexed list, each written as "Field=value&Field=value".
        private static Dictionary<string, string> WithRows(Dictionary<string, string> form, string list, string[] rows)
        {
            // Each row string becomes keys such as "VanList[0].VanAlias". For example,
            // "VanAlias=V1&VanCity=Pune" in row 0 adds "VanList[0].VanAlias"="V1" and
            // "VanList[0].VanCity"="Pune". Values must not contain '&' or '=', and every field
            // needs an '='. A field written as "VanAlias=" gives an empty value.
            for (int i = 0; i < rows.Length; i++)
                foreach (var field in rows[i].Split('&').Select(f => f.Split('=')))
                    form[list + "[" + i + "]." + field[0]] = field[1];
            return form;
        }

        /// <summary>
        /// On a new dealer `DealerId` is empty and the code travels only in `NewDealerId`. An edit
        /// sends the code in both. Every call draws a fresh contact number.
        /// </summary>
        private static Dictionary<string, string> Dealer(string code, string name, bool edit, params string[] vans) => WithRows(Form(
            "DealerId", edit ? code : "", "NewDealerId", code, "DealerDealerName", name, "DealerContactNo", Digits(), "DealerOrganizationId", "3",
            "DealerState", "Maharashtra", "DealerCity", "Pune", "DealerDealerDefaultLattitude", "18.5", "DealerDealerDefaultLongitude", "73.8"), "VanList", vans);

        /// <summary>
        /// The add sends a third van with empty alias and registration, and only two saved vans are
        /// expected back, so blank rows must not be stored.
        /// </summary>
        [Fact]
        public void Dealer_with_two_vans_is_added_edited_listed_by_state_and_city_and_a_van_licence_released()
        {
            string id = Unique();
            using (var web = WebSession.SignedIn())
            {
                Assert.True((bool)Post(web, "SaveManageFleet", Dealer("S" + id, "Deccan " + id, false,
                    "VanAlias=V1&VanRegistrationNo=A" + id + "&ServiceEngineerName=Raj&ServiceEngineerApplicationLicenseKey=L" + id,
                    "VanAlias=V2&VanRegistrationNo=B" + id + "&VanCity=Pune", "VanAlias=&VanRegistrationNo="))["success"]);
                // The edit form is the only place the saved `VanId` values are read from.
                string form = web.GetText("Inventory/AddOrEditFleet?sDealerId=S" + id);
                // The \d in the pattern matches a single digit, so only indexes 0 to 9 are
                // captured.
                string[] vanIds = Regex.Matches(form, "name=\"VanList\\[\\d\\]\\.VanId\" value=\"(\\d+)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
                Assert.Equal(2, vanIds.Length);

                // Sending each `VanId` back updates those vans rather than adding new ones. The
                // second van changes its alias and city and gains the interstate flag.
                Assert.True((bool)Post(web, "SaveManageFleet", Dealer("S" + id, "Deccan Motors " + id, true,
                    "VanId=" + vanIds[0] + "&VanAlias=V1&VanRegistrationNo=A" + id + "&ServiceEngineerName=Raj&ServiceEngineerApplicationLicenseKey=L" + id,
                    "VanId=" + vanIds[1] + "&VanAlias=V2b&VanRegistrationNo=B" + id + "&VanCity=Mumbai&VanIsVisitedInterState=true"))["success"]);
                // After the rename, the dealer must appear under state 3 with city 6 and be absent
                // for city 5.
                Assert.Contains("<td>S" + id + "</td><td>Deccan Motors " + id + "</td>", web.GetText("Inventory/GetDealerList?sStateIdNo=3&sCityIdNo=6"));
                Assert.DoesNotContain("S" + id, web.GetText("Inventory/GetDealerList?sStateIdNo=3&sCityIdNo=5"));
                form = web.GetText("Inventory/AddOrEditFleet?sDealerId=S" + id);
                Assert.Contains("name=\"VanList[1].VanAlias\" value=\"V2b\"", form);
                Assert.Contains("name=\"VanList[1].VanCity\" value=\"Mumbai\"", form);
                // The flag is expected as "True" at the end of an HTML-encoded attribute value.
                Assert.Contains("&amp;VanIsVisitedInterState=True\"", form);

                // Releasing the licence key removes it from the dealer's form. A second release of
                // the same key then reports that it is not found.
                Assert.Equal("L" + id + " is released.", (string)Post(web, "ReleaseIMEI?IMEI=L" + id, Form())["status"]);
                Assert.DoesNotContain("L" + id, web.GetText("Inventory/AddOrEditFleet?sDealerId=S" + id));
                Assert.Equal("License No. Not Found", (string)Post(web, "ReleaseIMEI?IMEI=L" + id, Form())["status"]);
            }
        }

        /// <summary>
        /// The check actions use `is_check` true for a value that is free. The scode check is the
        /// opposite: it answers false for an unused code.
        /// </summary>
        [Fact]
        public void Dealer_checks_find_a_taken_contact_number_van_registration_and_scode_and_save_refuses_them()
        {
            string id = Unique(), contact = Digits(), engineer = Digits();
            using (var web = WebSession.SignedIn())
            {
                var form = Dealer("S" + id, "Check " + id, false, "VanAlias=V1&VanRegistrationNo=R" + id + "&ServiceEngineerName=Ravi&ServiceEngineerContactNumber=" + engineer);
                // The contact is set by hand so the dealer check below can look up this exact
                // number.
                form["DealerContactNo"] = contact;
                // The reply is not asserted. The following checks and the list read show that this
                // save took effect.
                Post(web, "SaveManageFleet", form);

                Func<string, string, JObject> check = (detail, value) => Post(web, "CheckDealerContactNoAndVanRegistrationNo", Form("sDealerDetail", detail, "sDealerContactNo", value));
                Assert.Equal("Dealer contact no. already exist.", (string)check("dealer", contact)["message"]);
                Assert.True((bool)check("dealer", Digits())["is_check"]);
                // The registration is queried in lower case, so the match must ignore case.
                Assert.Equal("Van registration no. is already exist.", (string)check("van", "r" + id)["message"]);
                Assert.True((bool)check("van", "X" + id)["is_check"]);
                Assert.Equal("Dealer Id Already Exist", (string)Post(web, "CheckDealerSCode", Form("sDealerScode", "S" + id))["message"]);
                Assert.False((bool)Post(web, "CheckDealerSCode", Form("sDealerScode", "T" + id))["is_check"]);
                Assert.Equal("Van is already registered with ContactNo : " + engineer, (string)Post(web, "CheckVanContactNo", Form("sVanContactNo", engineer))["message"]);
                Assert.True((bool)Post(web, "CheckVanContactNo", Form("sVanContactNo", Digits()))["is_check"]);

                // Each refused save returns its reason in `message`. Duplicate scode and duplicate
                // van registration are tested against the dealer saved above, and an empty dealer
                // name is refused as well.
                Assert.Equal("Dealer Id Already Exist", (string)Post(web, "SaveManageFleet", Dealer("S" + id, "Again", false))["message"]);
                Assert.Equal("Van registration no. R" + id + " is already exist.", (string)Post(web, "SaveManageFleet", Dealer("T" + id, "Other", false, "VanAlias=V9&VanRegistrationNo=R" + id))["message"]);
                Assert.Equal("Dealer SCode and dealer name are required", (string)Post(web, "SaveManageFleet", Dealer("U" + id, "", false))["message"]);
                // The first dealer is listed and the refused one is not, so a refused save stores
                // nothing.
                Assert.Contains("S" + id, web.GetText("Inventory/GetDealerList?sStateIdNo=3&sCityIdNo=6"));
                Assert.DoesNotContain("T" + id, web.GetText("Inventory/GetDealerList?sStateIdNo=3&sCityIdNo=6"));
            }
        }

        [Fact]
        public void Dealer_list_with_no_state_chosen_is_empty()
        {
            using (var web = WebSession.SignedIn())
            {
                // With empty state and city, the table is still rendered but holds no rows.
                string page = web.GetText("Inventory/GetDealerList?sStateIdNo=&sCityIdNo=");
                Assert.Contains("<table id=\"dealers\">", page);
                Assert.DoesNotContain("<td>", page);
            }
        }

        /// <summary>
        /// An empty `CustomerId` adds a new owner. Vehicle rows go under the list name
        /// "plsVechileList" exactly as spelt here.
        /// </summary>
        private static Dictionary<string, string> Owner(string customerId, string name, string mobile, params string[] vehicles) => WithRows(Form(
            "CustomerId", customerId, "CustomerCustomerName", name, "CustomerMobileNumber1", mobile, "CustomerAddress", "MG Road", "CustomerState", "Gujarat", "CustomerCity", "Surat"),
            "plsVechileList", vehicles);

        [Fact]
        public void Owner_with_a_vehicle_is_added_paged_edited_and_deleted()
        {
            string id = Unique();
            using (var web = WebSession.SignedIn())
            {
                // The registration is sent in lower case, and the details page is expected to show
                // it upper-cased. The row's own `CustomerCustomerName` names the vehicle's
                // customer, separate from the owner.
                var add = Owner("", "Owner " + id + " 00", Digits(), "VehicleRegistrationNumber=gj05" + id + "&VehicleNumberPlate=C" + id + "&VehicleModelNumber=M3718&CustomerCustomerName=Driver " + id + "&IsKamUser=true");
                // `IsKamUser` is set on the owner as well as on the vehicle row, and both are
                // expected checked.
                add["IsKamUser"] = "true";
                JObject saved = Post(web, "ManageOwner_SaveOwner", add);
                string owner = (string)saved["CustomerId"];
                string details = web.GetText("Inventory/ManageOwner_GetOwnerDetails?CustId=" + owner);
                Assert.Contains("value=\"GJ05" + id + "\"", details);
                // Relies on model M3718 already existing with this name and tagging.
                Assert.Contains("<td>Hauler 3718</td><td>HD Truck</td>", details);
                Assert.Matches("<input checked=\"checked\"[^>]* name=\"IsKamUser\"", details);
                Assert.Contains("name=\"plsVechileList[0].CustomerCustomerName\" value=\"Driver " + id + "\"", details);
                Assert.Contains("name=\"plsVechileList[0].IsKamUser\" value=\"true\" checked=\"checked\"", details);
                // The id of the saved vehicle is needed both for the customer read and for the
                // later edit of that row.
                string vehicle = Regex.Match(details, "plsVechileList\\[0\\]\\.VehicleId\" value=\"(\\d+)\"").Groups[1].Value;
                // The vehicle's own customer comes back also when the read sends no registration no.
                Assert.Equal("Driver " + id, (string)Post(web, "GetCustList", Form("VechileIdNo", vehicle, "CustId", owner))["Data"].Single()["CustomerCustomerName"]);

                // These 20 owners plus the first make 21 names containing the id. "D2" keeps them
                // sorting as 00 to 20; without it "10" would come before "2".
                for (int i = 1; i <= 20; i++)
                    Post(web, "ManageOwner_SaveOwner", Owner("", "Owner " + id + " " + i.ToString("D2"), Digits()));
                // The owner list shows 20 of the 21 matching owners.
                Assert.Equal(20, Regex.Matches(web.PostText("Inventory/ManageOwner_GetOwnerList", Form("state", "Gujarat", "FilterVal", id)), "<tr><td>Owner").Count);
                // Page 2 must hold only the owner that did not fit, "20", while `Total` still
                // counts all 21.
                JObject page2 = Post(web, "OwnerListPaging", Form("page", "2", "State", "Gujarat", "Value", id, "PageSize", "21"));
                Assert.Equal(21, (int)page2["Total"]);
                Assert.Equal(new[] { "Owner " + id + " 20" }, page2["Data"].Select(o => (string)o["CustomerCustomerName"]));

                // The first row keeps the saved vehicle but marks it deleted. The second row adds
                // a new registration with no `VehicleId`, so after this save only GJ06 remains.
                var edit = Owner(owner, "Owner " + id + " renamed", Digits(), "VehicleId=" + vehicle + "&CustomerId=" + owner + "&VehicleRegistrationNumber=GJ05" + id + "&IsDealetedVehicle=true",
                    "VehicleRegistrationNumber=GJ06" + id);
                Assert.True((bool)Post(web, "ManageOwner_SaveOwner", edit)["success"]);
                // An empty state with a registration as filter still finds the renamed owner.
                Assert.Contains("<td>Owner " + id + " renamed</td>", web.PostText("Inventory/ManageOwner_GetOwnerList", Form("state", "", "FilterVal", "GJ06" + id)));
                details = web.GetText("Inventory/ManageOwner_GetOwnerDetails?CustId=" + owner);
                Assert.Contains("GJ06" + id, details);
                Assert.DoesNotContain("GJ05" + id, details);
                // The new vehicle shows the owner as its customer; typed over, that row becomes the vehicle's own customer.
                string shared = Regex.Match(details, "plsVechileList\\[0\\]\\.VehicleId\" value=\"(\\d+)\"").Groups[1].Value;
                // Typing a name into the shared vehicle's customer field makes that vehicle's
                // customer separate from the owner.
                Post(web, "ManageOwner_SaveOwner", Owner(owner, "Owner " + id + " renamed", Digits(), "VehicleId=" + shared + "&CustomerId=" + owner + "&VehicleRegistrationNumber=GJ06" + id + "&CustomerCustomerName=Own " + id));
                Assert.Contains("name=\"plsVechileList[0].CustomerCustomerName\" value=\"Own " + id + "\"", web.GetText("Inventory/ManageOwner_GetOwnerDetails?CustId=" + owner));

                // The `edit` form is reused, so the delete is sent with the same owner id and rows
                // as the earlier edit.
                edit["IsDeleted"] = "true";
                Assert.Equal("Record has been Successfully deleted", (string)Post(web, "ManageOwner_SaveOwner", edit)["message"]);
                // After the delete, filtering by the id no longer shows the renamed owner.
                Assert.DoesNotContain("renamed", web.PostText("Inventory/ManageOwner_GetOwnerList", Form("state", "", "FilterVal", id)));
            }
        }

        [Fact]
        public void Owner_duplicates_are_found_and_refused_and_empty_required_fields_refused()
        {
            string id = Unique(), mobile = Digits();
            using (var web = WebSession.SignedIn())
            {
                Post(web, "ManageOwner_SaveOwner", Owner("", "Dup " + id, mobile, "VehicleRegistrationNumber=MH" + id + "&VehicleNumberPlate=CH" + id));
                // The `type` value picks the field being checked: 1 is registration, 2 is chassis
                // and 3 is owner mobile. `success` is true only when the value is free.
                Func<string, string, JObject> check = (value, type) => Post(web, "CheckForDuplication", Form("CustName", value, "type", type));
                // The check is sent in lower case against the stored "MH" registration, so this
                // lookup must ignore case.
                Assert.Equal("The Registration No. is already Exist", (string)check("mh" + id, "1")["message"]);
                Assert.Equal("The Chasis No. is already Exist", (string)check("CH" + id, "2")["message"]);
                Assert.Equal("The Owner Mobile No. is already Exist", (string)check(mobile, "3")["message"]);
                Assert.True((bool)check(Digits(), "3")["success"]);

                // On save, the duplicate messages name the value that clashed, unlike the check
                // replies above.
                Assert.Equal("The Owner Mobile No. " + mobile + " is already Exist", (string)Post(web, "ManageOwner_SaveOwner", Owner("", "Other " + id, mobile))["message"]);
                Assert.Equal("The Registration No. MH" + id + " is already Exist", (string)Post(web, "ManageOwner_SaveOwner", Owner("", "Other " + id, Digits(), "VehicleRegistrationNumber=MH" + id))["message"]);
                Assert.Equal("Owner name and mobile no. are required", (string)Post(web, "ManageOwner_SaveOwner", Owner("", "Other " + id, ""))["message"]);
                // A vehicle row that has a number plate but no registration is refused.
                Assert.Equal("Reg. No. is required", (string)Post(web, "ManageOwner_SaveOwner", Owner("", "Other " + id, Digits(), "VehicleNumberPlate=X" + id))["message"]);
                // None of the refused "Other" owners may have been stored.
                Assert.DoesNotContain("Other " + id, web.PostText("Inventory/ManageOwner_GetOwnerList", Form("state", "", "FilterVal", id)));
            }
        }
    }
}
