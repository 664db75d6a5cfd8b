/*
 * Drives the running program's user-inventory pages end to end. Each test signs in as the
 * administrator through WebSession, posts forms to the UserInventory actions, and checks the JSON
 * Success flag and the HTML fragments the pages return. A separate sign-in then shows what the new
 * user would see. Every user gets a fresh name from NewName, so runs don't trip over users left by
 * earlier runs. The tests rely on the back end's seed (organisations, dealers S1001 and S2001),
 * and the steps inside each test must run in order because each reads what the step before it
 * wrote.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace NORROFEN.Tests
{
    // Internal users, dealer users and principal dealers.
    public class UserInventoryTests
    {
        /// <summary>
        /// The one password given to every user made here; the sign-in checks later use it to prove
        /// the account works.
        /// </summary>
        private const string Password = "Pass@123";

        /// <summary>
        /// Builds a unique, e-mail-shaped name from the prefix, the first eight hex digits of a new
        /// GUID and a fixed domain. The "N" format has no dashes, so "kam" gives "kam" followed by
        /// eight hex digits. Eight hex digits allow about four billion values, so a clash between
        /// runs is unlikely but not ruled out.
        /// </summary>
        private static string NewName(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
        }

        /// <summary>
        /// Prefixes the action with the UserInventory path and parses the reply as JSON.
        /// JObject.Parse throws if the reply is a page rather than JSON, for example after a lost
        /// sign-in.
        /// </summary>
        private static JObject PostJson(WebSession web, string action, Dictionary<string, string> form)
        {
            return web.PostJson("UserInventory/" + action, form);
        }

        /// <summary>
        /// Posts the add-internal-user form with a fixed profile, so only the name and designation
        /// vary between calls. J23 expects this organisation id and these taggings to come back in
        /// the list row and in the edit form.
        /// </summary>
        private static JObject AddUser(WebSession web, string userName, string designation)
        {
            return PostJson(web, "ManageUserInventory_AddValretraUser", new Dictionary<string, string> {
                { "UserName", userName }, { "Password", Password }, { "FirstName", "Kavita" }, { "Designation", designation }, { "OrganizationId", "2" },
                { "StateName", "Uttar Pradesh" }, { "City", "Lucknow" }, { "Region", "Awadh" }, { "Language", "Hindi" }, { "VehicleTagging", "HD Bus,LMD" } });
        }

        // The page that signing in leads to: home with the role, or the login form with its message.
        private static string SignIn(string userName, string password)
        {
            // A new WebSession is used, not the caller's, so this sign-in never replaces the
            // administrator's cookie. Redirects are followed, so the text returned is the page the
            // sign-in lands on.
            using (var web = new WebSession())
                return web.PostText("Account/Login", new Dictionary<string, string> { { "UserName", userName }, { "Password", password } });
        }

        [Fact]
        public void J23_internal_user_is_added_listed_and_edited()
        {
            string name = NewName("kam");
            using (var web = WebSession.SignedIn())
            {
                // The add must succeed before any later check can find the user.
                Assert.True((bool)AddUser(web, name, "KAM")["Success"]);
                // Organisation id 2 is expected to be listed by the name North Zone, and the cell
                // after the designation is expected to be empty.
                Assert.Contains("<td>" + name + "</td><td>Kavita</td><td>KAM</td><td></td><td>North Zone</td><td>Uttar Pradesh</td><td>Lucknow</td><td>Hindi</td><td>HD Bus,LMD</td>",
                    web.GetText("UserInventory/ManageUserInventory_GetUserList?userType=user"));
                // The role shown on the new user's home page equals the designation given at
                // creation.
                Assert.Contains("<td id=\"userrole\">KAM</td>", SignIn(name, Password));

                // The name contains '@', so it is escaped before it goes into the query string.
                string form = web.GetText("UserInventory/ManageUserInventory_EditValretraUser?UserName=" + Uri.EscapeDataString(name));
                // The edit form must preselect the stored state, the city and one of the
                // comma-joined taggings, and show the region as a text input's value.
                Assert.Contains("<option selected=\"selected\">Uttar Pradesh</option>", form);
                Assert.Contains("<option selected=\"selected\">Lucknow</option>", form);
                Assert.Contains("<option selected=\"selected\">LMD</option>", form);
                Assert.Contains("name=\"Region\" value=\"Awadh\"", form);

                // The indexed VehicleTaggingList entries bind as a list, while VehicleTagging is
                // sent empty. The city is the placeholder "-Select-" and the region is blank, to
                // see how the details page shows them.
                JObject saved = PostJson(web, "ManageUserInventory_EditValretraUser", new Dictionary<string, string> {
                    { "UserName", name }, { "FirstName", "Kavita Rao" }, { "Designation", "Supervisor" }, { "OrganizationId", "4" }, { "StateName", "Karnataka" },
                    { "City", "-Select-" }, { "Region", "" }, { "Language", "Kannada" }, { "VehicleTaggingList[0]", "HD Bus" }, { "VehicleTaggingList[1]", "HD Truck" }, { "VehicleTagging", "" } });
                Assert.True((bool)saved["Success"]);

                // Runs of whitespace are collapsed to single spaces, so the fragments match
                // however the page breaks or indents its lines.
                string details = Regex.Replace(web.GetText("UserInventory/ManageUserInventory_GetUserDetails?UserName=" + Uri.EscapeDataString(name)), @"\s+", " ");
                // The expected cells show the taggings joined from the list, an empty city after
                // "Karnataka /", and "South" in a cell of its own even though Region was posted
                // empty.
                foreach (string cell in new[] { "Kavita Rao", "Supervisor", "South Zone (South)", "Karnataka / </td>", "<td>South</td>", "Kannada", "HD Bus,HD Truck" })
                    Assert.Contains(cell, details);
            }
        }

        [Fact]
        public void J24_dealer_user_is_added_for_a_dealer_without_one_then_deleted()
        {
            string name = NewName("dealer");
            using (var web = WebSession.SignedIn())
            {
                // Before the add, S2001 must still be offered in the add-dealer dropdown. The test
                // therefore depends on S2001 having no dealer user when it starts.
                Assert.Contains("<option value=\"S2001\">Western Auto Care (S2001)</option>", web.GetText("UserInventory/ManageDealerInventory_AddDealer"));
                // ObjectId ties the new user to dealer S2001. The organisation is sent by name
                // here, unlike the internal-user form, which sends an id.
                JObject added = PostJson(web, "ManageDealerInventory_AddDealer", new Dictionary<string, string> {
                    { "Designation", "Dealer" }, { "ObjectId", "S2001" }, { "UserName", name }, { "Password", Password }, { "FirstName", "Western" },
                    { "OrganizationName", "West Zone" }, { "StateName", "Maharashtra" }, { "City", "Pune" }, { "Language", "Marathi" } });
                Assert.True((bool)added["Success"]);

                Assert.Contains("<td>" + name + "</td><td>Western</td><td>Dealer</td><td>S2001</td><td>West Zone</td>", web.GetText("UserInventory/ManageUserInventory_GetUserList?userType=dealer"));
                // Once S2001 has a user, the add form must stop offering it.
                Assert.DoesNotContain("value=\"S2001\"", web.GetText("UserInventory/ManageDealerInventory_AddDealer"));
                Assert.Contains("<td id=\"userrole\">Dealer</td>", SignIn(name, Password));
                // The dealer's details page is looked up by dealer id and must show the seeded
                // vehicle and the organisation.
                string dealer = web.GetText("UserInventory/ManageUserInventory_GetDealerUserDetails?dealerId=S2001");
                Assert.Contains("<td>MH12CD2001</td>", dealer);
                Assert.Contains("<th>Organization</th><td>West Zone</td>", dealer);

                // The delete posts IsDeleted together with the user and the dealer. Afterwards the
                // user must leave the list, S2001 must be offered again and sign-in must fail with
                // the generic message, which leaves S2001 free for the next run.
                JObject deleted = PostJson(web, "ManageDealerInventory_DeleteDealer", new Dictionary<string, string> {
                    { "UserName", name }, { "ObjectId", "S2001" }, { "OrganizationId", "3" }, { "IsDeleted", "true" } });
                Assert.True((bool)deleted["Success"]);
                Assert.DoesNotContain(name, web.GetText("UserInventory/ManageUserInventory_GetUserList?userType=dealer"));
                Assert.Contains("value=\"S2001\"", web.GetText("UserInventory/ManageDealerInventory_AddDealer"));
                Assert.Contains("<p id=\"message\">Invalid user name or password.</p>", SignIn(name, Password));
            }
        }

        [Fact]
        public void J25_principal_dealer_is_added_with_its_dealers_edited_and_deleted()
        {
            string name = NewName("group");
            using (var web = WebSession.SignedIn())
            {
                // ChildDealerList[0] and [1] bind as the list of dealers grouped under the new
                // principal dealer.
                JObject added = PostJson(web, "ManagePrincipleDealerInventory_AddPrincipleDealer", new Dictionary<string, string> {
                    { "UserName", name }, { "Password", Password }, { "FirstName", "Group One" }, { "PrincipleDealerContactNo", "9800000009" }, { "OrganizationId", "2" },
                    { "StateName", "Uttar Pradesh" }, { "City", "Lucknow" }, { "ChildDealerList[0]", "S1001" }, { "ChildDealerList[1]", "S2001" } });
                Assert.True((bool)added["Success"]);
                string list = web.GetText("UserInventory/ManageUserInventory_GetUserList?userType=principledealer");
                // The principal dealer's code is read from its list row as "PD" followed by
                // digits, with the role shown as Viewer. If the pattern fails to match,
                // Groups[1].Value is an empty string, which the next assertion rejects.
                string code = Regex.Match(list, "<td>" + Regex.Escape(name) + "</td><td>Group One</td><td>Viewer</td><td>(PD[0-9]+)</td>").Groups[1].Value;
                Assert.NotEqual("", code);
                // The child dealers are expected comma-joined in the order they were posted.
                Assert.Contains("<span id=\"childdealers\">S1001,S2001</span>", web.GetText("UserInventory/ManageUserInventory_GetDealerPrincipalDetails?dealerPrincipalId=" + code));
                Assert.Contains("<td id=\"userrole\">Viewer</td>", SignIn(name, Password));

                // The edit form needs both the user name and the code read above.
                string form = web.GetText("UserInventory/ManagePrincipleDealerInventory_EditPrincipleDealer?UserName=" + Uri.EscapeDataString(name) + "&ObjectId=" + code);
                Assert.Contains("value=\"9800000009\"", form);
                Assert.Contains("<option value=\"S2001\" selected=\"selected\">", form);
                // The edit posts a single child dealer, so the stored list is expected to shrink
                // from S1001,S2001 to S1001, along with the new name, phone and city.
                JObject saved = PostJson(web, "ManagePrincipleDealerInventory_EditPrincipleDealer", new Dictionary<string, string> {
                    { "UserName", name }, { "ObjectId", code }, { "FirstName", "Group North" }, { "PrincipleDealerContactNo", "9800000010" }, { "OrganizationId", "2" },
                    { "StateName", "Uttar Pradesh" }, { "City", "Kanpur" }, { "ChildDealerList[0]", "S1001" } });
                Assert.True((bool)saved["Success"]);
                string details = web.GetText("UserInventory/ManageUserInventory_GetDealerPrincipalDetails?dealerPrincipalId=" + code);
                // The summary line format is name (code), city, state, phone.
                Assert.Contains("<p>Group North (" + code + "), Kanpur, Uttar Pradesh, 9800000010</p>", details);
                Assert.Contains("<span id=\"childdealers\">S1001</span>", details);

                // The same edit action with IsDealerDeleted and only the name and code deletes the
                // principal dealer instead of editing it.
                Assert.True((bool)PostJson(web, "ManagePrincipleDealerInventory_EditPrincipleDealer", new Dictionary<string, string> {
                    { "UserName", name }, { "ObjectId", code }, { "IsDealerDeleted", "true" } })["Success"]);
                Assert.DoesNotContain(name, web.GetText("UserInventory/ManageUserInventory_GetUserList?userType=principledealer"));
            }
        }

        [Fact]
        public void A_name_that_exists_is_refused_and_the_name_and_email_checks_tell_taken_from_free()
        {
            string name = NewName("agent");
            using (var web = WebSession.SignedIn())
            {
                // The administrator's name in upper case must be refused as a duplicate, so the
                // existing-name check has to ignore case.
                JObject refused = AddUser(web, WebSession.AdminName.ToUpperInvariant(), "KAM");
                Assert.False((bool)refused["Success"]);
                Assert.Equal("This user name already exists.", (string)refused["ErrorMessage"]);

                Assert.True((bool)JObject.Parse(web.GetText("UserInventory/CheckEmailIsExist?EmailId=" + name))["Success"]);
                Assert.True((bool)JObject.Parse(web.GetText("UserInventory/CheckUserIsExist?UserName=" + name))["Success"]);
                Assert.True((bool)AddUser(web, name, "Call Centre Agent")["Success"]);
                Assert.False((bool)JObject.Parse(web.GetText("UserInventory/CheckEmailIsExist?EmailId=" + name))["Success"]);
                Assert.False((bool)JObject.Parse(web.GetText("UserInventory/CheckUserIsExist?UserName=" + name))["Success"]);
                // A second add with the now-taken name is refused whatever the designation.
                Assert.False((bool)AddUser(web, name, "KAM")["Success"]);
            }
        }

        [Fact]
        public void Unlock_and_password_reset_change_what_a_later_sign_in_sees()
        {
            string name = NewName("locked");
            using (var web = WebSession.SignedIn())
            {
                Assert.True((bool)AddUser(web, name, "Supervisor")["Success"]);
                // Each wrong attempt runs in its own session. After five of them, even the correct
                // password must report the account as locked.
                for (int i = 0; i < 5; i++)
                    SignIn(name, "wrong");
                Assert.Contains("<p id=\"message\">The account is locked.</p>", SignIn(name, Password));
                // The details path is kept because the lock flag is read before and after the
                // unlock.
                string detailsPath = "UserInventory/ManageUserInventory_GetUserDetails?UserName=" + Uri.EscapeDataString(name);
                Assert.Contains("<td id=\"islocked\">True</td>", web.GetText(detailsPath));

                // Unlocking goes through a ManageDealerInventory action even though this is an
                // internal user.
                Assert.True((bool)PostJson(web, "ManageDealerInventory_UnlockUser", new Dictionary<string, string> { { "UserName", name } })["Success"]);
                Assert.Contains("<td id=\"islocked\">False</td>", web.GetText(detailsPath));
                Assert.Contains("<td id=\"userrole\">Supervisor</td>", SignIn(name, Password));

                var reset = new Dictionary<string, string> { { "UserName", name }, { "ResetNewPassword", "Changed@456" } };
                Assert.True((bool)PostJson(web, "ManageDealerInventory_ResetDealerPwd", reset)["Success"]);
                // After the reset, the old password is rejected and only the new one signs in.
                Assert.Contains("<p id=\"message\">Invalid user name or password.</p>", SignIn(name, Password));
                Assert.Contains("<td id=\"userrole\">Supervisor</td>", SignIn(name, "Changed@456"));

                // Unlocks the administrator and sets its password to the one WebSession signs in
                // with, leaving the account every other test relies on in its known state.
                var admin = new Dictionary<string, string> { { "UserName", WebSession.AdminName }, { "ResetNewPassword", WebSession.AdminPassword } };
                Assert.True((bool)PostJson(web, "ManageDealerInventory_UnlockUser", admin)["Success"]);
                Assert.True((bool)PostJson(web, "ManageDealerInventory_ResetDealerPwd", admin)["Success"]);

                // For a name that was never created, both reset and unlock must report failure.
                reset["UserName"] = NewName("nobody");
                Assert.False((bool)PostJson(web, "ManageDealerInventory_ResetDealerPwd", reset)["Success"]);
                Assert.False((bool)PostJson(web, "ManageDealerInventory_UnlockUser", reset)["Success"]);
            }
        }
    }
}
