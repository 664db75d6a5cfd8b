using System;
using System.Diagnostics;
using System.Linq;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;

namespace NORROFEN.Tests
{
    // J26: the shared drop-down lists that the forms fill from the back end.
    public class DropDownDataTests
    {
        [Fact]
        public void Cities_of_a_state_come_back_and_only_that_states()
        {
            using (var web = WebSession.SignedIn())
            {
                JObject states = JObject.Parse(web.GetText("Ticket/GetAllStateList"));
                string maharashtra = (string)states["Data"].First(s => (string)s["Text"] == "Maharashtra")["Value"];

                JObject answer = JObject.Parse(web.GetText("DropDownData/showCityStateWise?stateVal=" + maharashtra));

                Assert.True((bool)answer["success"]);
                Assert.Equal(new[] { "Mumbai", "Nagpur", "Pune" }, answer["lstDp"].Select(c => (string)c["CityName"]));
                Assert.All(answer["lstDp"], c => Assert.Equal("Maharashtra", (string)c["StateAlias"]));
            }
        }

        [Fact]
        public void No_state_or_region_chosen_gives_success_false_and_unknown_ones_an_empty_list()
        {
            using (var web = WebSession.SignedIn())
            {
                Assert.False((bool)JObject.Parse(web.GetText("DropDownData/showCityStateWise?stateVal=0"))["success"]);
                Assert.False((bool)JObject.Parse(web.GetText("DropDownData/showStateRegionWise?regionVal=0"))["success"]);
                Assert.Empty(JObject.Parse(web.GetText("DropDownData/showCityStateWise?stateVal=999"))["lstDp"]);
                Assert.Empty(JObject.Parse(web.GetText("DropDownData/showStateRegionWise?regionVal=999"))["lstDp"]);
            }
        }

        [Fact]
        public void Back_end_with_another_token_refuses_and_the_answer_shows_it()
        {
            try
            {
                RestartBackEnd("another-token");
                using (var web = WebSession.SignedIn())
                {
                    JObject answer = JObject.Parse(web.GetText("DropDownData/showCityStateWise?stateVal=3"));
                    Assert.Equal("Invalid token", (string)answer["lstDp"].Single()["Message"]);
                    Assert.Null((string)answer["lstDp"].Single()["CityName"]);
                }
            }
            finally
            {
                RestartBackEnd("local-dev-token");
            }
        }

        private static readonly int BackEndPort = int.Parse(Environment.GetEnvironmentVariable("BACKEND_PORT") ?? "5080");

        // Restarts the back-end replacement that ./run.sh started, with the given token.
        private static void RestartBackEnd(string token)
        {
            string root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", ".."));
            string pidFile = Path.Combine(root, "run", "backend.pid");
            try { Process.GetProcessById(int.Parse(File.ReadAllText(pidFile).Trim())).Kill(); } catch (ArgumentException) { }
            Thread.Sleep(500);
            string command = "exec dotnet '" + Path.Combine(root, "stubs", "BackEnd", "bin", "BackEnd.dll") + "' --urls http://127.0.0.1:" + BackEndPort + " --Token=" + token
                + " >>'" + Path.Combine(root, "run", "backend.log") + "' 2>&1 </dev/null";
            var start = new ProcessStartInfo("/bin/sh", "-c \"" + command + "\"") { UseShellExecute = false };
            File.WriteAllText(pidFile, Process.Start(start).Id.ToString());
            for (int i = 0; i < 100; i++)
            {
                try { using (new TcpClient("127.0.0.1", BackEndPort)) return; }
                catch (SocketException) { Thread.Sleep(200); }
            }
        }
    }
}
