/*
 * Checks the state and city lookups that forms fill from, through a signed-in administrator
 * session that reads each action's JSON.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace NORROFEN.Tests
{
    // The shared drop-down lists that the forms fill from the back end.
    public class DropDownDataTests
    {
        [Fact]
        public void Cities_of_a_state_come_back_and_only_that_states()
        {
            using (var web = WebSession.SignedIn())
            {
                JObject states = JObject.Parse(web.GetText("Ticket/GetAllStateList"));
                // The state id is looked up by name rather than written in, then passed on as
                // stateVal.
                string maharashtra = (string)states["Data"].First(s => (string)s["Text"] == "Maharashtra")["Value"];

                JObject answer = JObject.Parse(web.GetText("DropDownData/showCityStateWise?stateVal=" + maharashtra));

                Assert.True((bool)answer["success"]);
                // The cities must come back in exactly this order.
                Assert.Equal(new[] { "Mumbai", "Nagpur", "Pune" }, answer["lstDp"].Select(c => (string)c["CityName"]));
                Assert.All(answer["lstDp"], c => Assert.Equal("Maharashtra", (string)c["StateAlias"]));
            }
        }

        [Fact]
        public void No_state_or_region_chosen_gives_success_false_and_unknown_ones_an_empty_list()
        {
            using (var web = WebSession.SignedIn())
            {
                // A value of 0 means nothing was chosen and gives success false, while an id with
                // no rows, 999 here, still answers with an empty lstDp.
                Assert.False((bool)JObject.Parse(web.GetText("DropDownData/showCityStateWise?stateVal=0"))["success"]);
                Assert.False((bool)JObject.Parse(web.GetText("DropDownData/showStateRegionWise?regionVal=0"))["success"]);
                Assert.Empty(JObject.Parse(web.GetText("DropDownData/showCityStateWise?stateVal=999"))["lstDp"]);
                Assert.Empty(JObject.Parse(web.GetText("DropDownData/showStateRegionWise?regionVal=999"))["lstDp"]);
            }
        }
    }
}
