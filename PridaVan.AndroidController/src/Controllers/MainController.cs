/*
 * Drives the radial center menu of the controller screen. Init finds the menu control, subscribes
 * to its button events and to the app state model's connection changes, keeps the activity and
 * fragment manager for later popups, and may show the start guide. A menu click is ignored while a
 * dialog is shown; otherwise it opens a dialog, starts the connect flow, disconnects, asks to
 * power off, or opens a video, and the click is then reported to App Center. Disconnect and
 * power-off both wrap AppStateModel.DisconnectAsync in a loading popup, and power-off then closes
 * the app's task.
 */
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using PridaVan.AndroidController.Abstractions;
using PridaVan.AndroidController.Abstractions.Enums;
using PridaVan.AndroidController.BusinessLogic;
using PridaVan.AndroidController.BusinessLogic.Events;
using PridaVan.AndroidController.CustomControls;
using PridaVan.AndroidController.CustomControls.CustomEventArgs;
using PridaVan.AndroidController.Enums;
using PridaVan.AndroidController.Fragments.MainDialogs.Errors;
using PridaVan.AndroidController.Fragments.Other;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace PridaVan.AndroidController.Controllers
{
    internal class MainController
    {
        private FragmentActivity _activity;
        private FragmentManager _fragmentManager;
        private CenterButtonsSfControl _centerButtonsControl;

        private readonly AppStateModel _appStateModel;
        private readonly IConnectionHelper _connectionHelper;
        private readonly IPopupsFactory _popupFactory;
        private readonly IMainDialogsFragmentSwitcher _mainDialogsFragmentSwitcher;
        private readonly IOptions _options;
        private readonly IToastHelper _toastHelper;
        private readonly IExternalServicesHelper _externalServicesHelper;
        private readonly IAppCenterManager _appCenterManager;

        public MainController(AppStateModel appStateModel, IConnectionHelper connectionHelper, 
            IPopupsFactory popupsFactory, IMainDialogsFragmentSwitcher mainDialogsFragmentSwitcher, 
            IOptions options, IToastHelper toastHelper, IExternalServicesHelper externalServicesHelper,
            IAppCenterManager appCenterManager)
        {
            _appStateModel = appStateModel;
            _connectionHelper = connectionHelper;
            _popupFactory = popupsFactory;
            _mainDialogsFragmentSwitcher = mainDialogsFragmentSwitcher;
            _options = options;
            _toastHelper = toastHelper;
            _externalServicesHelper = externalServicesHelper;
            _appCenterManager = appCenterManager;
        }

        /// <summary>
        /// Returns false without subscribing anything when the layout has no menu control.
        /// Otherwise it stores the activity and fragment manager that the disconnect, power-off and
        /// connection-change code uses.
        /// </summary>
        public bool Init(FragmentActivity activity, FragmentManager fragmentManager, View view)
        {
            _centerButtonsControl = view.FindViewById<CenterButtonsSfControl>(Resource.Id.centerButtonsControl);
            
            if (_centerButtonsControl == null) return false;

            _centerButtonsControl.ButtonEvent += OnMenuButtonEventAsync;

            _activity = activity;
            _fragmentManager = fragmentManager;

            _appStateModel.ConnectionStateChanged += AppStateModel_ConnectionStateChanged;

            ShowStartGuideDialogIfRequired();
            return true;
        }
        
        /// <summary>
        /// Shows the start guide when IsFirstStartGuideShownForCurrentVersion is true and then
        /// records that the guide was shown in this run.
        /// </summary>
        public void ShowStartGuideDialogIfRequired()
        {
            if (_options.IsFirstStartGuideShownForCurrentVersion)
            {
                _mainDialogsFragmentSwitcher.SwitchDialogFragment(DialogFragmentType.StartGuideDialog, false, null);
                _options.IsStartGuideWasAlreadyShownInThisRun = true;
            }
        }
        /// <summary>
        /// async void because it is an event handler. Only the disconnect case is awaited, so for
        /// that button the tracking runs after the disconnect has finished.
        /// </summary>
        private async void OnMenuButtonEventAsync(object sender, MenuButtonClickedEventArgs e)
        {
            // The early return also skips App Center tracking.
            if (_mainDialogsFragmentSwitcher.AnyDialogIsShown) return;

            switch (e.ButtonType)
            {
                case MenuButtonType.ConnectButton:
                    OnConnectButtonClicked();
                    break;
                case MenuButtonType.OptionsButton:
                    _mainDialogsFragmentSwitcher.SwitchDialogFragment(DialogFragmentType.OptionsDialog, true, null);
                    break;
                case MenuButtonType.HelpButton:
                    _mainDialogsFragmentSwitcher.SwitchDialogFragment(DialogFragmentType.StartGuideDialog, true, null);
                    break;
                case MenuButtonType.AboutButton:
                    _mainDialogsFragmentSwitcher.SwitchDialogFragment(DialogFragmentType.AboutDialog, true, null);
                    break;
                case MenuButtonType.ProButton:
                    _mainDialogsFragmentSwitcher.SwitchDialogFragment(DialogFragmentType.ProDialog, true, null);
                    break;
                case MenuButtonType.ContactMeButton:
                    _mainDialogsFragmentSwitcher.SwitchDialogFragment(DialogFragmentType.ContactMeDialog, true, null);
                    break;
                case MenuButtonType.PaintButton:
                    _mainDialogsFragmentSwitcher.SwitchDialogFragment(DialogFragmentType.SelectThemeDialog, true, null);
                    break;
                case MenuButtonType.DisconnectButton:
                    await OnDisconnectButtonClickedAsync();
                    break;
                case MenuButtonType.PowerOff:
                    ShowPowerOffPopup();
                    break;
                case MenuButtonType.VideosButton:
                    _externalServicesHelper.OpenYoutubeVideo(Resource.String.youtube_video_id);
                    break;
            }

            // Runs for every button type that gets past the dialog check, including any the switch
            // does not match.
            _appCenterManager.TrackUserActions(e.ButtonType);
        }

        /// <summary>
        /// Tries Wi-Fi, then access-point tethering, then USB tethering; || stops at the first that
        /// returns true, so if Wi-Fi fails and AP tethering succeeds, USB is not tried. With a
        /// link, a help popup leads on to the connect-server dialog. Without one, a popup shows the
        /// no-connection message and its button does nothing. The menu is closed in both cases.
        /// </summary>
        private void OnConnectButtonClicked()
        {
            if (_connectionHelper.ConnectWifi() ||
                    _connectionHelper.ConnectApTethering() ||
                    _connectionHelper.ConnectUsbTethering())
            {
                _popupFactory.Show1ButtonPopup(Resource.String.help, () =>
                {
                    _mainDialogsFragmentSwitcher.SwitchDialogFragment(DialogFragmentType.ConnectServerDialog, false, null);
                    return Task.CompletedTask;
                },
                 (context) => new PopupBeforeConnectSfControl(context));
            }
            else
            {
                _popupFactory.Show1ButtonPopup(Resource.String.help, () => Task.CompletedTask,
                    (context) => new PopupContentSfControl(context, Resource.String.no_connection_available, Resource.String.connect_hint, Resource.Drawable.ic_error_outline_black_24dp));
            }

            _centerButtonsControl.Close();
        }

        /// <summary>
        /// Shows a loading popup while the model disconnects with true, then dismisses it and shows
        /// the disconnected toast; power-off disconnects with false instead.
        /// </summary>
        private async Task OnDisconnectButtonClickedAsync()
        {
            PopupLoadingFragment loadingDialog = _popupFactory.ShowLoadingPopup(_fragmentManager);
            await _appStateModel.DisconnectAsync(true);
            loadingDialog.Dismiss();

            _toastHelper.ShowToast(Resource.String.disconnected);
        }

        /// <summary>
        /// Returns early before Init has stored the activity and on a connect; otherwise the UI work is posted to
        /// the main thread through Xamarin.Essentials.
        /// </summary>
        private void AppStateModel_ConnectionStateChanged(object sender, ConnectionStateEventArgs e)
        {
            if (_activity == null || e.IsConnected) return;

            MainThread.BeginInvokeOnMainThread(() =>
            {
                // Only a disconnect flagged as external opens the dialog, using the same ProDialog
                // type as the menu's pro button.
                if (!e.IsConnected && e.IsExternalChange)
                {
                    _mainDialogsFragmentSwitcher.SwitchDialogFragment(DialogFragmentType.ProDialog, false, null);
                }

                _toastHelper.ShowToast(Resource.String.disconnected);
            });
        }

        /// <summary>
        /// Two-button popup: the accept button runs the power-off sequence and the no button does
        /// nothing. The content shows the power-off hint and description.
        /// </summary>
        private void ShowPowerOffPopup()
        {
            _popupFactory.Show2ButtonsPopup(Resource.String.power_off_popup_text, Resource.String.no, PopupView_AcceptButtonClickedAsync, 
                () => Task.CompletedTask, 
                (context) => new PopupContentSfControl(context, Resource.String.power_off_popup_hint, Resource.String.disconnection_discribe, Resource.Drawable.ic_error_outline_black_24dp));
        }

        private async Task PopupView_AcceptButtonClickedAsync()
        {
            PopupLoadingFragment loadingDialog = _popupFactory.ShowLoadingPopup(_fragmentManager);
            await _appStateModel.DisconnectAsync(false);
            loadingDialog.Dismiss();

            // Runs only after DisconnectAsync completes; FinishAndRemoveTask finishes the activity
            // and removes its task from the recent-tasks list.
            _activity.FinishAndRemoveTask();
        }
    }
}
