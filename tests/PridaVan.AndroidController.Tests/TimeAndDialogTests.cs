/*
 * Exercises the menu dialogs, the power-off flow and the timed connection against a PC server
 * process, with Driving helpers that start a phone and connect it. Saved options are checked by
 * reading Preferences directly. Ad behaviour is steered by setting the static RewardedAd.Showing
 * property and by "ad" commands. Connection time is cut short by writing the timer's private field
 * through reflection. The ad-unit test clears a static field and puts it back in a finally block,
 * so later tests see its old value.
 */
using System;
using System.Reflection;
using Android.Gms.Ads.Rewarded;
using Autofac;
using PridaVan.AndroidController.Abstractions;
using Xamarin.Essentials;
using Xunit;

namespace PridaVan.AndroidController.Tests
{
    public class TimeAndDialogTests
    {
        [Fact]
        public void Menu_OpensItsDialogs_WhichKeepOptionsAndSendMail_AndBackClosesThem()
        {
            using var phone = Driving.StartedPhone();
            Assert.Contains("editTextPlayerName EditText \"Android-Stand-in\"", phone.Open("Options"));
            // A name padded with spaces is typed, then a blank entry; the stored value checked
            // below is the trimmed name, not the blank.
            phone.Execute("type editTextPlayerName  Pad One ");
            phone.Execute("type editTextPlayerName  ");
            // Vibrations reads as true when unset, as the default in the check below shows, so one
            // tap turns it off.
            phone.Execute("tap switchVibrations");
            phone.Execute("back");
            Assert.DoesNotContain("editTextPlayerName", phone.Execute("list"));
            Assert.Equal("Pad One", Preferences.Get("PlayerName", string.Empty));
            Assert.False(Preferences.Get("Vibrations", true));

            Assert.Contains("- TextView \"Start guide\"", phone.Open("Help", "Start guide"));
            phone.Execute("back");
            Assert.Contains("textAppVersion TextView \"1.0 (1)\"", phone.Open("Help", "About"));
            phone.Execute("back");
            phone.Open("Help", "Pro");
            Assert.Contains("intent: android.intent.action.VIEW https://play.google.com/store/apps/details?id=com.pridavan.pro", phone.Execute("tap buttonBuyPro"));
            phone.Execute("back");
            phone.Open("Contact me");
            Assert.Contains("android.intent.action.SENDTO mailto:", phone.Execute("tap buttonSendEmail"));
            phone.Execute("back");
            Assert.DoesNotContain("closeButton", phone.Execute("list"));
            Assert.Contains("Close the app?", phone.Open("Power off"));
            phone.Execute("back");
            Assert.DoesNotContain("Close the app?", phone.Execute("list"));
            phone.Execute("quit");
        }

        [Fact]
        public void PowerOff_WhileConnected_DisconnectsAndTheAppCloses()
        {
            using var server = new PcServerProcess();
            using var phone = Driving.StartedPhone();
            phone.ConnectManually();
            phone.Until("toast: Connected");
            Assert.Contains("TitleText TextView \"Close the app?\"", phone.Open("Power off"));
            // Answering No closes the question and leaves the activity running; only the Power off
            // button ends the app.
            phone.Execute("tap No");
            Assert.DoesNotContain("Close the app?", phone.Execute("list"));
            Assert.False(phone.Activity.IsFinishing);

            phone.Open("Power off");
            phone.Execute("tap Power off");
            Assert.True(server.Printed("controller 1 disconnected"));
            // Polls in 100 ms steps at most 50 times, so the app has about five seconds to quit
            // after the disconnect.
            for (var i = 0; i < 50 && !phone.Quit; i++) phone.Execute("wait 100");
            Assert.True(phone.Quit);
            Assert.True(phone.Activity.IsFinishing);
        }

        [Fact]
        public void WatchedAd_AfterOneThatFailedToShow_AddsTwentyMinutes_AndConnectsWithoutTheAdQuestion()
        {
            using var server = new PcServerProcess();
            using var phone = Driving.StartedPhone();
            phone.OpenConnectDialog();
            phone.TypeAddress("127.0.0.1");
            phone.Execute("tap manualConnectButton");
            phone.Until("buttonWatchAdd Button \"Watch an ad\"");
            // Showing is set through reflection to another app's ad, so the first tap is refused
            // with the load-failure toast. Clearing it lets the second tap show the ad.
            var showing = typeof(RewardedAd).GetProperty("Showing");
            showing.SetValue(null, new RewardedAd(null, "another app's ad"));
            Assert.Contains("toast: The ad could not be loaded.", phone.Execute("tap buttonWatchAdd"));
            showing.SetValue(null, null);
            phone.Execute("tap buttonWatchAdd");
            phone.Execute("ad watch");
            phone.Execute("ad close");

            // The output of the tap and of the wait for the connection toast are joined, so the
            // "Connect now" question is looked for in both.
            var seen = phone.Execute("tap buttonConnectWithFreeTime") + phone.Until("toast: Connected");
            Assert.DoesNotContain("Connect now", seen);
            // A countdown starting with "29:5" means about thirty minutes: the ten minutes a
            // connection gets without an ad, plus the twenty the watched ad adds.
            phone.Until("progressText TextView \"29:5");
            phone.Execute("quit");
        }

        [Fact]
        public void ConnectionWithoutAd_LastsTenMinutes_ThenDisconnects()
        {
            using var server = new PcServerProcess();
            using var phone = Driving.StartedPhone();
            phone.ConnectManually();
            // "09:5" shows the ten-minute countdown has begun.
            phone.Until("progressText TextView \"09:5");

            var timer = App.Container.Resolve<IConnectionTimer>();
            // Setting the private allowed time to eight seconds brings the red bar and the
            // disconnect within the test's waits.
            timer.GetType().GetField("_allowedConnectionTime", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(timer, TimeSpan.FromSeconds(8));
            phone.Until("progressBarRed ProgressBar");
            phone.Until("toast: Disconnected");
            Assert.True(server.Printed("controller 1 disconnected"));
            phone.Execute("quit");
        }

        [Fact]
        public void AdThatFailsToLoad_IsToldAndCannotBeWatched()
        {
            // The ad unit field is found by name through reflection; emptying it makes the ad fail
            // to load.
            var adUnit = typeof(App).Assembly.GetType("PridaVan.AndroidController.Constants.AdsConstants").GetField("Mivavik10minRewardAdd");
            var kept = adUnit.GetValue(null);
            adUnit.SetValue(null, string.Empty);
            try
            {
                using var server = new PcServerProcess();
                using var phone = Driving.StartedPhone();
                phone.OpenConnectDialog();
                phone.TypeAddress("127.0.0.1");
                phone.Execute("tap manualConnectButton");
                phone.Until("toast: The ad could not be loaded.");
                Assert.Contains("buttonWatchAdd Button \"Loading the ad…\" (disabled)", phone.Execute("list"));
                phone.Execute("quit");
            }
            finally
            {
                // Restoring the field keeps later tests from starting with an empty ad unit.
                adUnit.SetValue(null, kept);
            }
        }
    }
}
