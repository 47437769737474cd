using Xunit;

namespace PridaVan.AndroidController.Tests
{
    public class InputTests
    {
        [Fact]
        public void ButtonsArrowsAndJoysticks_ReachTheServer_WithSeveralPointers()
        {
            using var server = new PcServerProcess();
            using var phone = Driving.StartedPhone();
            phone.ConnectManually();
            phone.Until("toast: Connected");

            // A touch gives the control name, the action and x y, plus an optional pointer id as
            // its last argument.
            phone.Execute("touch buttonACustomButton down 5 5");
            phone.Execute("touch buttonACustomButton up 5 5");
            Assert.True(server.Printed("button A pressed\nbutton A released"));

            // Pointers 0 and 1 are held at the same time, and the server must report both presses
            // before either release, in nested order.
            phone.Execute("touch buttonL1 down 5 5 0");
            phone.Execute("touch buttonR2 down 5 5 1");
            phone.Execute("touch buttonR2 up 5 5 1");
            phone.Execute("touch buttonL1 up 5 5 0");
            Assert.True(server.Printed("button L1 pressed\nbutton R2 pressed\nbutton R2 released\nbutton L1 released"));

            phone.Execute("touch buttonUpCustomButton down 5 5");
            phone.Execute("touch buttonUpCustomButton up 5 5");
            Assert.True(server.Printed("button Up pressed\nbutton Up released"));

            // The move is 65 pixels right of the press point (140 − 75), which the server prints
            // as x=110. Lifting the finger must reset the stick to x=0 y=0.
            phone.Execute("touch joystickLeftControl down 75 75");
            phone.Execute("touch joystickLeftControl move 140 75");
            phone.Execute("touch joystickLeftControl up 140 75");
            Assert.True(server.Printed("joystick left x=110 y=0\njoystick left x=0 y=0"));

            // A 5-pixel move gives no arrow. The move up, then right, then the release must print
            // Up, Right and None in that order.
            phone.Execute("touch joystickArrowsControl down 75 75");
            phone.Execute("touch joystickArrowsControl move 80 75");
            phone.Execute("touch joystickArrowsControl move 75 0");
            phone.Execute("touch joystickArrowsControl move 150 75");
            phone.Execute("touch joystickArrowsControl up 150 75");
            Assert.True(server.Printed("joystick left x=0 y=0\njoystick arrow Up\njoystick arrow Right\njoystick arrow None"));
            phone.Execute("quit");
        }

        [Fact]
        public void ChosenTheme_ShowsItsGamePad_AndStaysAfterARestart()
        {
            using (var phone = Driving.StartedPhone())
            {
                phone.Execute("tap ButtonHImageView");
                phone.Execute("tap Themes");
                Assert.Contains("themePs", phone.Execute("list"));
                var before = phone.Execute("list");
                phone.Execute("tap themePs");
                var after = phone.Execute("list");
                // Split("themePs")[1] is the listing after the first themePs, so the selection
                // sign must follow that theme.
                Assert.Contains("SelectedThemeSignControl", after.Split("themePs")[1]);
                // The part of the screen before mainDialogContainer, where the pad is shown, must
                // change when the theme changes.
                Assert.NotEqual(before.Split("mainDialogContainer")[0], after.Split("mainDialogContainer")[0]);
                phone.Execute("quit");
            }
            // This starts the app again rather than using StartedPhone, which gives a freshly
            // installed app, so the check shows that the chosen theme was kept.
            using var again = new Device.Phone();
            again.Start();
            again.Execute("tap ButtonHImageView");
            again.Execute("tap Themes");
            var screen = again.Execute("list");
            Assert.Contains("SelectedThemeSignControl", screen.Split("themePs")[1]);
            again.Execute("quit");
        }
    }
}
