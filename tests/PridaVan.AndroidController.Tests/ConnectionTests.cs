using Autofac;
using PridaVan.AndroidController.Abstractions;
using Xamarin.Essentials;
using Xunit;

namespace PridaVan.AndroidController.Tests
{
    public class ConnectionTests
    {
        [Fact]
        public void ConnectDialog_ShowsThePlaceholder_ThenTheServersHeard_WhileTheyAnswer()
        {
            using var phone = Driving.StartedPhone();
            // Before any server runs, the dialog must show the placeholder list; joining two
            // screens lets the text appear in either of them.
            Assert.Contains("listViewPlaceholders", phone.OpenConnectDialog() + phone.Execute("list"));

            // This server is not in a using block because it is killed partway through the test to
            // show that it drops out of the list.
            var server = new PcServerProcess("--game", "Found game");
            var screen = phone.Until("Found game");
            Assert.Contains("textIP TextView \"127.0.0.1\"", screen);

            phone.Execute("back");
            phone.OpenConnectDialog();
            // After reopening, the test waits 1.5 s so that the list is filled again while the
            // server still answers.
            phone.Execute("wait 1500");
            Assert.Contains("Found game", phone.Execute("list"));

            server.Dispose();
            phone.Execute("back");
            phone.OpenConnectDialog();
            // With the server gone, the placeholder must return within Until's default of 10 s.
            phone.Until("listViewPlaceholders");
            phone.Execute("quit");
        }

        [Fact]
        public void ListedServer_Connects_AndThePadShowsIt()
        {
            using var server = new PcServerProcess();
            using var phone = Driving.StartedPhone();
            phone.OpenConnectDialog();
            phone.Until("Stand-in game");
            phone.Execute("tap Stand-in game");
            // Tapping a listed server sends a try-register with a name starting "Android-" before
            // the user chooses how to connect.
            Assert.True(server.Printed("try-register Android-"));
            phone.Until("buttonConnectWithFreeTime");
            phone.Execute("tap buttonConnectWithFreeTime");
            phone.Execute("tap Connect now");

            var seen = phone.Until("toast: Connected to the server.");
            // seen holds every listing taken until the toast appeared, so no disconnect toast may
            // have shown up in the meantime.
            Assert.DoesNotContain("toast: Disconnected", seen);
            Assert.True(server.Printed("register Android-Stand-in (Android, version code 1): controller 1"));
            // The check fails if mainDialogContainer is listed with a following line that starts
            // with a space, which the test treats as a dialog still inside it.
            Assert.DoesNotContain("mainDialogContainer FrameLayout\n ", phone.Execute("list"));
            phone.Execute("tap ButtonHImageView");
            Assert.Contains("\"Disconnect\"", phone.Execute("list"));
            phone.Execute("quit");
        }

        [Fact]
        public void ManualAddress_IsCheckedAsTyped_AndKeptAfterConnecting()
        {
            using var server = new PcServerProcess();
            using var phone = Driving.StartedPhone();
            phone.OpenConnectDialog();
            // 300 is above 255 and so is not a valid address part: the button stays disabled and
            // the hint is shown.
            var screen = phone.TypeAddress("127.0.0.300");
            Assert.Contains("manualConnectButton Button \"Connect\" (disabled)", screen);
            Assert.Contains("Check the server address", screen);

            Assert.Contains("Check the server address", phone.TypeAddress("0.0.0.0") + phone.Execute("tap manualConnectButton"));
            Assert.False(server.Printed("server info asked", 1));

            phone.TypeAddress("127.0.0.1");
            phone.Execute("tap manualConnectButton");
            phone.Until("buttonConnectWithFreeTime");
            phone.Execute("tap buttonConnectWithFreeTime");
            phone.Execute("tap Connect now");
            phone.Until("toast: Connected");
            // The app keeps the address and the port as strings in the same preferences file that
            // this process reads.
            Assert.Equal("127.0.0.1", Preferences.Get("LastConnectedIpServerAddress", string.Empty));
            Assert.Equal("5557", Preferences.Get("LastConnectedServerPort", string.Empty));
            phone.Execute("quit");
        }

        [Fact]
        public void Heartbeat_KeepsTheConnection_UntilTheServerStops()
        {
            var server = new PcServerProcess();
            using var phone = Driving.StartedPhone();
            phone.ConnectManually();
            phone.Until("toast: Connected");

            Assert.DoesNotContain("Disconnected", phone.Execute("wait 6000"));
            server.Dispose();
            // 20 s leaves time for the missing heartbeat answers to end the connection.
            phone.Until("toast: Disconnected from the server.", 20);
            phone.Execute("tap ButtonHImageView");
            Assert.Contains("TitleText TextView \"Connect\"", phone.Execute("list"));
            phone.Execute("quit");
        }

        [Fact]
        public void Disconnect_FromTheMenu_AndOnQuit_ReachesTheServer()
        {
            using var server = new PcServerProcess();
            using var phone = Driving.StartedPhone();
            phone.ConnectManually();
            phone.Until("toast: Connected");
            phone.Execute("tap ButtonHImageView");
            phone.Execute("tap Disconnect");
            phone.Until("toast: Disconnected");
            Assert.True(server.Printed("controller 1 disconnected"));

            phone.ConnectManually();
            phone.Until("toast: Connected");
            phone.Execute("quit");
            // With times: 2, Printed needs two occurrences, so quitting must send its own
            // disconnect after the one sent from the menu.
            Assert.True(server.Printed("controller 1 disconnected", times: 2));
        }

        [Fact]
        public void UnreachableIncompatibleAndRefusedServers_EndInTheirErrors()
        {
            using (var phone = Driving.StartedPhone())
            {
                phone.OpenConnectDialog();
                phone.TypeAddress("127.0.0.1");
                phone.Execute("tap manualConnectButton");
                Assert.Contains("127.0.0.1:5557", phone.Until("toast: Could not connect", 10));
                phone.Execute("quit");
            }

            using (var old = new PcServerProcess("--version", "2.0.7.0"))
            using (var phone = Driving.StartedPhone())
            {
                phone.OpenConnectDialog();
                phone.TypeAddress("127.0.0.1");
                phone.Execute("tap manualConnectButton");
                phone.Until("does not work with this app");
                phone.Execute("quit");
            }

            // A version that cannot be parsed is rejected with the same message as the old
            // 2.0.7.0.
            using (var odd = new PcServerProcess("--version", "2.0.x"))
            using (var phone = Driving.StartedPhone())
            {
                phone.OpenConnectDialog();
                phone.TypeAddress("127.0.0.1");
                phone.Execute("tap manualConnectButton");
                phone.Until("does not work with this app");
                phone.Execute("quit");
            }

            // --max 0 leaves no free place, so registering fails. The second check resolves the
            // app's own error formatter to map ERR102.
            using (var full = new PcServerProcess("--max", "0"))
            using (var phone = Driving.StartedPhone())
            {
                phone.ConnectManually();
                Assert.Contains("Server is full", phone.Until("toast: Could not connect"));
                Assert.Contains("max number of players", App.Container.Resolve<IErrorFormatter>().FormatServerError("ERR102"));
                phone.Execute("quit");
            }
        }
    }
}
