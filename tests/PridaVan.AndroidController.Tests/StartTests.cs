/*
 * Drives the controller app through a Phone wrapper that takes text commands such as "list",
 * "back" and "quit" and returns the screen as text. Each test wipes the stored preferences, starts
 * the app and checks that text. The start guide shows only on a start with fresh preferences, so
 * the last test starts a second phone on the preferences the first one left. Tests in this
 * assembly run one at a time because they all share that preferences file.
 */
using System.IO;
using PridaVan.Device;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PridaVan.AndroidController.Tests
{
    public class StartTests
    {
        /// <summary>A phone with fresh preferences, as after the app's installation.</summary>
        internal static Phone NewPhone(out string startOutput)
        {
            // Deleting the preferences file makes the next start behave like a first run after
            // installation, which is the case where the start guide shows.
            File.Delete(Xamarin.Essentials.Preferences.FilePath);
            var phone = new Phone();
            startOutput = phone.Start();
            return phone;
        }

        [Fact]
        public void Start_ShowsTheSelectedGamePadAndTheStartGuide_BackClosesIt_QuitCloses()
        {
            using var phone = NewPhone(out var started);
            Assert.DoesNotContain("error", started);

            var screen = phone.Execute("list");
            Assert.Contains("PadRootLayout RootLayout", screen);
            Assert.Contains("joystickLeftControl JoystickControl", screen);
            Assert.Contains("Start guide", screen);

            phone.Execute("back");
            Assert.DoesNotContain("Start guide", phone.Execute("list"));

            Assert.Contains("app closed", phone.Execute("quit"));
        }

        [Fact]
        public void ActivityCreatedBeforeLandscape_TakesBack_StopAndDestroy()
        {
            using var phone = NewPhone(out _);
            System.Exception thrown = null;
            // The exception is caught inside the posted callback and checked afterwards on the
            // test thread, so a throw from any lifecycle step shows up as a non-null value.
            phone.Send(_ => thrown = Record.Exception(() =>
            {
                // Orientation is set to portrait before the activity is created, which puts it in
                // the created-before-landscape case.
                Android.Content.Res.Resources.Current.Configuration.Orientation = Android.Content.Res.Orientation.Portrait;
                var activity = new MainControllerActivity();
                activity.PerformCreate(null);
                activity.PerformStart();
                activity.OnBackPressed();
                activity.PerformStop();
                activity.PerformDestroy();
            }), null);
            Assert.Null(thrown);
            phone.Execute("quit");
        }

        [Fact]
        public void SecondStart_OfTheSameVersion_ShowsNoStartGuide()
        {
            using (var first = NewPhone(out _))
            {
                first.Execute("quit");
            }
            // The preferences are not deleted here, so this phone starts on what the first run
            // saved.
            using var second = new Phone();
            second.Start();
            Assert.DoesNotContain("Start guide", second.Execute("list"));
            second.Execute("quit");
        }
    }
}
