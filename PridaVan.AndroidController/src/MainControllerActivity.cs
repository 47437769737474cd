/*
 * Hosts the landscape game pad screen: it initializes Xamarin.Essentials, inflates the main
 * layout, keeps the screen on and holds the app in immersive full screen, hiding the system bars
 * again whenever they reappear or focus returns. On creation it resolves the shared state model,
 * the dialog switcher, the game pad switcher and the ads manager from App.Container, and
 * initializes the game pad switcher and the ads with this activity. Stopping disconnects at once,
 * destroying disconnects again and closes IPC connections, and Back closes the current main dialog
 * instead of leaving the activity.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using System.Timers;
using Android.Runtime;
using PridaVan.AndroidController.BusinessLogic;
using Android.Support.Design.Widget;
using PridaVan.AndroidController.Abstractions;
using Timer = System.Timers.Timer;
using Android.Content.Res;
using Android.Graphics.Drawables;
using PridaVan.AndroidController.Abstractions.Enums;
using PridaVan.AndroidController.Controllers;
using PridaVan.AndroidController.Fragments;
using PridaVan.AndroidController.Fragments.GamePads.Data;
using PridaVan.AndroidController.Extensions;
using PridaVan.Ipc.Base.Services;
using Autofac;
using Xamarin.Essentials;

namespace PridaVan.AndroidController
{
    /// <summary>
    /// Because orientation and screen size changes are declared as handled, rotation or resizing
    /// does not recreate the activity, and ScreenOrientation locks it to landscape.
    /// </summary>
    [Activity(Label = "PridaVan", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize, 
        ScreenOrientation = ScreenOrientation.Landscape)]
    public class MainControllerActivity : Android.Support.V4.App.FragmentActivity
    {
        AppStateModel _appStateModel;
        IToastHelper _toastHelper;
        IGamePadsFragmentsSwitcher _gamepadsFragmentsSwitcher;
        IMainDialogsFragmentSwitcher _mainDialogsFragmentSwitcher;

        protected override void OnResume()
        {
            base.OnResume();
           
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            Syncfusion.Licensing.SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");

            // Essentials is initialized with this activity before VersionTracking or any other
            // Essentials call uses it.
            Platform.Init(this, savedInstanceState);
            VersionTracking.Track();

            base.OnCreate(savedInstanceState);
            this.SetContentView(Resource.Layout.MainControllerActivity);

            this.Window.AddFlags(WindowManagerFlags.KeepScreenOn);
            HideSystemUI();

            // If the configuration is not landscape, setup ends here, and no visibility handler,
            // services or ads are set up; stop, destroy and Back then find no model or switcher.
            if (this.Resources.Configuration.Orientation != Android.Content.Res.Orientation.Landscape)
            {                   
                return;
            }

            this.Window.DecorView.SystemUiVisibilityChange += async (object source, Android.Views.View.SystemUiVisibilityChangeEventArgs args) =>
            {
                var flags = args.Visibility;

                // Masks out the fullscreen bit: when a swipe reveals the bars, that bit is cleared
                // and the result is 0, so after a 2 second delay the bars are hidden again.
                if (((int)flags & (int)SystemUiFlags.Fullscreen) == 0) // not fullscreen
                {
                    await Task.Delay(2000);
                    HideSystemUI();
                }
            };

            _appStateModel = App.Container.Resolve<AppStateModel>();
            _mainDialogsFragmentSwitcher = App.Container.Resolve<IMainDialogsFragmentSwitcher>();

            _gamepadsFragmentsSwitcher = App.Container.Resolve<IGamePadsFragmentsSwitcher>();
            // Init runs after SetContentView, so the inflated layout already exists when the
            // switcher initializes.
            _gamepadsFragmentsSwitcher.Init();

            _toastHelper = App.Container.Resolve<IToastHelper>();

            var adsManager = App.Container.Resolve<IAdsManager>();
            // The ads manager is given this activity to work with.
            adsManager.Init(this);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // In the normal lifecycle OnStop has already disconnected immediately; this call
            // passes false and is followed by closing every IPC connection.
            _appStateModel?.Disconnect(false);
            IpcService.CloseIpcConnections();
        }

        protected override void OnStop()
        {
            // Disconnects as soon as the activity is no longer visible, before base.OnStop runs.
            _appStateModel?.Disconnect(updateListeners: true);
            base.OnStop();
        }

        public override void OnWindowFocusChanged(bool hasFocus)
        {
            base.OnWindowFocusChanged(hasFocus);
            if (hasFocus)
            {
                // Restores immersive mode whenever focus comes back, for example after a dialog or
                // the notification shade closes.
                HideSystemUI();
            }
        }

        public override void OnBackPressed()
        {
            // base.OnBackPressed is not called, so Back never finishes the activity from here.
            _mainDialogsFragmentSwitcher?.CloseDialogFragment();
        }

        void HideSystemUI()
        {
            // Hides the status and navigation bars, while the Layout flags lay content out as if
            // the bars were already hidden, so it does not shift when they appear or disappear.
            const SystemUiFlags uiOptions = SystemUiFlags.Immersive
                | SystemUiFlags.ImmersiveSticky
                | SystemUiFlags.Fullscreen
                | SystemUiFlags.HideNavigation
                | SystemUiFlags.LayoutHideNavigation
                | SystemUiFlags.LayoutStable
                | SystemUiFlags.LayoutHideNavigation
                | SystemUiFlags.LayoutFullscreen;
            this.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)uiOptions;
        }
        void ShowSystemUI()
        {
            const SystemUiFlags uiOptions = SystemUiFlags.LayoutStable | SystemUiFlags.LayoutHideNavigation | SystemUiFlags.LayoutFullscreen;
            this.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)uiOptions;
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Passes the results to Xamarin.Essentials so its pending permission requests can
            // complete.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
