/*
 * Builds the three cards of the before-connect dialog and the link between two of them. The
 * buy-pro card opens the store page. The free-connect card connects straight away when extra
 * connection time exists, or otherwise offers a popup to watch an ad first. The watch-ad card
 * shows ads and shows whether one is loaded. Choosing to watch an ad on the free-connect card
 * raises WatchAdCardController.OnCallCardAnimation, and the ad card handles it by flashing its
 * button. For that to work, both cards must resolve the same controller instance and the ad card
 * must be between OnStart and OnStop.
 */
using Android.Animation;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Autofac;
using PridaVan.AndroidController.Enums;
using PridaVan.AndroidController.BusinessLogic;
using PridaVan.AndroidController.Controllers;
using PridaVan.AndroidController.Extensions;
using System.Threading.Tasks;

namespace PridaVan.AndroidController.Fragments.MainDialogs.BeforeConnect
{
    using Abstractions;

    internal class BuyProCardFragment : Fragment
    {
        IExternalServicesHelper _externalServicesHelper;
        IAppCenterManager _appCenterManager;

        public BuyProCardFragment()
        {
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _externalServicesHelper = App.Container.Resolve<IExternalServicesHelper>();
            _appCenterManager = App.Container.Resolve<IAppCenterManager>();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_dialog_card_buy_pro, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            ImageView imageView = view.FindViewById<ImageView>(Resource.Id.headerImageView);
            imageView.SetImageResource(Resource.Drawable.card_buy);

            var buyProButton = view.FindViewById<Button>(Resource.Id.buttonBuyPro);
            buyProButton.Click += OnButtonClick;
        }

        /// <summary>
        /// Opens the store page, then records the button press for analytics.
        /// </summary>
        private void OnButtonClick(object sendeer, System.EventArgs arg)
        {
            _externalServicesHelper.OpenProInGooglePlay();
            _appCenterManager.TrackUserActions(OtherButtons.BeforeConnectBuyProButton);
        }
    }

    internal class ConnectFreeCardFragment : Fragment
    {
        ConnectController _connectController;
        IMainDialogsFragmentSwitcher _mainDialogsFragmentSwitcher;
        IConnectionTimeManager _connectionTimeManager;
        IPopupsFactory _popupsFactory;
        IAppCenterManager _appCenterManager;
        WatchAdCardController _watchAdCardController;

        /// <summary>
        /// Set through SetData before the user taps connect; a null or empty address makes the
        /// connect button do nothing.
        /// </summary>
        string _connectAddress;
        bool _isManualConnection;

        /// <summary>
        /// Format string for the remaining-time label, read once in OnCreate.
        /// </summary>
        string _textFormat;

        TextView _textView2;

        public ConnectFreeCardFragment()
        {
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _connectController = App.Container.Resolve<ConnectController>();
            _mainDialogsFragmentSwitcher = App.Container.Resolve<IMainDialogsFragmentSwitcher>();
            _connectionTimeManager = App.Container.Resolve<IConnectionTimeManager>();
            _popupsFactory = App.Container.Resolve<IPopupsFactory>();
            _appCenterManager = App.Container.Resolve<IAppCenterManager>();
            _watchAdCardController = App.Container.Resolve<WatchAdCardController>();

            _textFormat = Context.GetString(Resource.String.time_text_message);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_dialog_card_connect_with_free_time, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            ImageView imageView = view.FindViewById<ImageView>(Resource.Id.headerImageView);
            imageView.SetImageResource(Resource.Drawable.card_free_connection);

            _textView2 = view.FindViewById<TextView>(Resource.Id.textView2);

            var freeConnect = view.FindViewById<Button>(Resource.Id.buttonConnectWithFreeTime);
            freeConnect.Click += On_FreeConnectButton_Click;
        }

        public override void OnResume()
        {
            base.OnResume();
            // The label is refreshed on every resume. With zero minutes the text from the layout
            // is kept. TotalMinutes is a double, so 90 seconds is shown as 1.5.
            if (_connectionTimeManager.GetAdditionalConnectionTime().TotalMinutes > 0)
            {
                _textView2.Text = string.Format(_textFormat, _connectionTimeManager.GetAdditionalConnectionTime().TotalMinutes);
            }
        }

        public override void OnPause()
        {
            base.OnPause();
        }

        public void SetData(string connectAddress, bool isManualConnection)
        {
            _connectAddress = connectAddress;
            _isManualConnection = isManualConnection;
        }

        private async void On_FreeConnectButton_Click(object sender, System.EventArgs args)
        {
            // Guards against a card that never received an address through SetData.
            if (string.IsNullOrEmpty(_connectAddress)) return;

            _appCenterManager.TrackUserActions(OtherButtons.FreeConnectButton);

            // kiedy jest dostępny darmowy czas połączenia - nie należy wyświetlać komunikatu:
            // "aby skorzystać z darmowego połączenia musisz obejrzeć reklamę trwającą XXX sekund. czy chcesz ją obejrzeć?" 
            if (_connectionTimeManager.GetAdditionalConnectionTime() == System.TimeSpan.Zero)
            {
                // The path depends on an exact comparison with TimeSpan.Zero: any positive
                // remainder, even one second, skips this popup. In the popup, accept only triggers
                // the ad card highlight, while decline connects.
                _popupsFactory.Show2ButtonsPopup(
                Resource.String.title_connection_free_message,
                Resource.String.adMessage,
                Resource.String.question,
                () => OnPopupAcceptButtonClick(),
                () => OnPopupDeclineButtonClick());
            }
            else
            {
                // Same path as declining the popup: the choice is logged with true and then the
                // connection is made.
                await OnPopupDeclineButtonClick();
            }
        }

        /// <summary>
        /// Does not connect: it only triggers the ad card's highlight animation and logs the choice
        /// with false and the current count of watched ads.
        /// </summary>
        public Task OnPopupAcceptButtonClick()
        {
            _watchAdCardController.CallCardAnimation();
            _appCenterManager.TrackBeforeFreeConnection(false, _connectionTimeManager.NumberOfWatchedAds);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Logs with true, then connects through ConnectAsync using this fragment's child fragment
        /// manager. All main dialogs are closed only on success; otherwise the dialog stays open.
        /// </summary>
        public async Task OnPopupDeclineButtonClick()
        {
            _appCenterManager.TrackBeforeFreeConnection(true, _connectionTimeManager.NumberOfWatchedAds);
            bool connSuccess = await _connectController.ConnectAsync(
                ChildFragmentManager,
                _connectAddress,
                _isManualConnection
                );

            if (connSuccess)
            {
                _mainDialogsFragmentSwitcher.CloseAll();
            }
        }
    }

    /// <summary>
    /// Plain event relay between the free-connect card and the ad card; because of the
    /// null-conditional invoke, raising it with no subscriber does nothing.
    /// </summary>
    internal class WatchAdCardController
    {
        public event System.EventHandler OnCallCardAnimation;

        public void CallCardAnimation()
        {
            OnCallCardAnimation?.Invoke(this, null);
        }
    }

    internal class WatchAdCardFragment : Fragment
    {
        IAdsManager _adsManager;
        IToastHelper _toastHelper;
        IAppCenterManager _appCenterManager;
        WatchAdCardController _watchAdCardController;

        /// <summary>
        /// Twenty density-independent pixels converted to physical pixels and truncated to int; on
        /// a screen with density 2.0 it holds 40.
        /// </summary>
        int _sizeInDp;

        Button _watchAdButton;
        ValueAnimator _colorAnim;

        public WatchAdCardFragment()
        {
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _toastHelper = App.Container.Resolve<IToastHelper>();
            _adsManager = App.Container.Resolve<IAdsManager>();
            _appCenterManager = App.Container.Resolve<IAppCenterManager>();
            _watchAdCardController = App.Container.Resolve<WatchAdCardController>();

            _sizeInDp = (int)(20 * Resources.DisplayMetrics.Density);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_dialog_card_free_ad, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            ImageView imageView = view.FindViewById<ImageView>(Resource.Id.headerImageView);
            imageView.SetImageResource(Resource.Drawable.card_watch_ad);

            // The button starts from the ad manager's current readiness, then is kept in step by
            // the load and close events subscribed in OnStart.
            _watchAdButton = view.FindViewById<Button>(Resource.Id.buttonWatchAdd);
            SetWatchAdButtonState(_adsManager.AdIsReady);
            _watchAdButton.Click += delegate (object sender, System.EventArgs arg)
            {
                // ShowAd reports whether an ad was actually shown. The press is tracked either
                // way, and a toast explains when nothing was loaded.
                bool adShown = _adsManager.ShowAd();
                _appCenterManager.TrackUserActions(OtherButtons.WatchAddButton);
                if (!adShown) _toastHelper.ShowToast(Resource.String.ad_not_loaded_info);
            };

            Color accentColor = Context.GetColorObjectFromAttr(Resource.Attribute.colorAccent);
            Color backgroundColor = Context.GetColorObject(Resource.Color.defaultDarkColor);
            // Animates the button's backgroundColor property, looked up by name, from the accent
            // color to the dark color. ArgbEvaluator blends each channel separately, so the two
            // ints are treated as colors rather than plain numbers.
            _colorAnim = ObjectAnimator.OfInt(_watchAdButton, "backgroundColor", (int)accentColor, (int)backgroundColor);
            _colorAnim.SetDuration(500);
            _colorAnim.SetEvaluator(new ArgbEvaluator());
            // Three repeats in reverse mode give four 500 ms passes (accent to dark, back, to
            // dark, back), so one highlight lasts 2000 ms and ends on the accent color.
            _colorAnim.RepeatCount = 3;
            _colorAnim.RepeatMode = ValueAnimatorRepeatMode.Reverse;
        }

        public override void OnStart()
        {
            base.OnStart();

            // A new ad is requested on each start. The four handlers attached here are removed in
            // OnStop, so no callback reaches a stopped card.
            _adsManager.RequestNewAd();
            _adsManager.OnAdLoadedEvent += AdsManager_AdIsReadyChangedEvent;
            _adsManager.OnAdCloseEvent += AdsManager_OnAdCloseEvent;
            _adsManager.OnAdFailedToLoadEvent += AdsManager_OnAddFailedToLoadEvent;
            _watchAdCardController.OnCallCardAnimation += WatchAdCardController_OnCallCardAnimation;
        }

        public override void OnStop()
        {
            base.OnStop();

            _adsManager.OnAdLoadedEvent -= AdsManager_AdIsReadyChangedEvent;
            _adsManager.OnAdCloseEvent -= AdsManager_OnAdCloseEvent;
            _adsManager.OnAdFailedToLoadEvent -= AdsManager_OnAddFailedToLoadEvent;
            _watchAdCardController.OnCallCardAnimation -= WatchAdCardController_OnCallCardAnimation;
            // End jumps the color animation to its final value if it is still running.
            _colorAnim.End();
        }

        private void AdsManager_AdIsReadyChangedEvent(object sender, System.EventArgs e)
        {
            // The button update is posted to the main thread because views may only be changed
            // there.
            Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
            {
                SetWatchAdButtonState(_adsManager.AdIsReady);
            });
        }

        private void AdsManager_OnAddFailedToLoadEvent(object sender, System.EventArgs e)
        {
            _toastHelper.ShowToast(Resource.String.ad_failed_to_load_info);
        }

        private void AdsManager_OnAdCloseEvent(object sender, System.EventArgs e)
        {
            // After an ad closes, the button is set to the current readiness and then a
            // replacement ad is requested.
            Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
            {
                SetWatchAdButtonState(_adsManager.AdIsReady);
                _adsManager.RequestNewAd();
            });
        }

        private void WatchAdCardController_OnCallCardAnimation(object sender, System.EventArgs e)
        {
            _colorAnim.Start();
        }

        private void SetWatchAdButtonState(bool adIsReady)
        {
            _watchAdButton.Enabled = adIsReady;
            _watchAdButton.Text = adIsReady ? Resources.GetString(Resource.String.view_ad) : Resources.GetString(Resource.String.wait_to_load_ad);
        }
    }
}
