/*
 * Builds a Syncfusion radial menu inside a transparent frame and turns each item tap into a
 * MenuButtonClickedEventArgs raised through ButtonEvent. Initialize resolves the shared
 * AppStateModel and creates the connect/disconnect item from the current connection flag. It adds
 * the other top-level items, plus one parent with no tap action whose nested Items hold four more
 * entries. It then sets a custom center button view whose background follows the menu's open and
 * closed events. Connection changes from AppStateModel relabel and recolor the connect/disconnect
 * item on the main thread, through a subscription added on activity resume and removed on pause.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using PridaVan.AndroidController.BusinessLogic;
using Autofac;
using System;
using Android.Content;
using PridaVan.AndroidController.BusinessLogic.Events;
using Xamarin.Essentials;
using Syncfusion.SfRadialMenu.Android;
using PridaVan.AndroidController.Enums;
using PridaVan.AndroidController.CustomControls.CustomEventArgs;
using PridaVan.AndroidController.Extensions;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Support.V4.Content;
using Plugin.CurrentActivity;

namespace PridaVan.AndroidController.CustomControls
{
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = false)]
    public class CenterButtonsSfControl : LinearLayout
    {
        /// <summary>
        /// Resolved from App.Container in Initialize; its IsConnectedToServer picks the initial and
        /// tap-time connect state, and its ConnectionStateChanged drives later updates.
        /// </summary>
        private AppStateModel _appStateModel;
        private SfRadialMenu _radialMenu;
        private ButtonHImageView _buttonH;
        /// <summary>
        /// The connect/disconnect view and item are kept in fields so the connection handler can
        /// change their label, icon and color after the menu is built.
        /// </summary>
        private CenterButtonsSfItem _connectDisconnectItemView;
        private SfRadialMenuItem _connectDisconnectItem;
        /// <summary>
        /// Public delegate field rather than an event; SendButtonEvent invokes it with the tapped
        /// item's MenuButtonType, and nothing is raised while it is null.
        /// </summary>
        public EventHandler<MenuButtonClickedEventArgs> ButtonEvent;

        public CenterButtonsSfControl(Context context) : base(context)
        {
            Initialize(context);
        }

        public CenterButtonsSfControl(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        public CenterButtonsSfControl(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(context);
        }

        public CenterButtonsSfControl(Context context, IAttributeSet attrs, int defStyle, int defStyleRes) : base(context, attrs, defStyle, defStyleRes)
        {
            Initialize(context);
        }

        private void Initialize(Context context)
        {
            _appStateModel = App.Container.Resolve<AppStateModel>();
            var height = context.Resources.DisplayMetrics.HeightPixels;

            // The frame spans the full width and 60% of the screen height in pixels, e.g. a 1920
            // px tall screen gives (int)(1920 * 0.6) = 1152.
            var sfRadialMenuFrame = new FrameLayout(context)
            {
                LayoutParameters = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, (int)(height * 0.6))
            };
            sfRadialMenuFrame.SetBackgroundColor(Color.Transparent);

            // With LayoutType.Custom, the SegmentIndex set on each item below chooses its slot on
            // the rim; the radii are plain numbers with no density scaling applied here.
            _radialMenu = new SfRadialMenu(context) {
                RimColor = context.GetColorObjectFromAttr(Resource.Attribute.RadialMenuBackColor),
                RimRadius = 100,
                CenterButtonRadius = 30,
                EnableCenterButtonAnimation = false,
                LayoutType = LayoutType.Custom,
                SelectionColor = new Color(ContextCompat.GetColor(context, Resource.Color.white))
            };
            var sfIconTypeface = Android.Support.V4.Content.Res.ResourcesCompat.GetFont(context, Resource.Font.segoe_shell_common);

            // Top-level segments are 1 connect/disconnect, 2 contact, 4 power off, 0 the help
            // group, 5 options and 3 connection mode.
            _connectDisconnectItem = CreateConnectDisconnectItem(1);
            _radialMenu.Items.Add(_connectDisconnectItem);

            var contactMeItem = CreateMenuItem(2, Resource.String.menu_contact_me, Resource.String.menu_contact_me_icon, Color.Transparent, () =>
            {
                SendButtonEvent(MenuButtonType.ContactMeButton, true);
            });
            _radialMenu.Items.Add(contactMeItem);

            var powerOffItem = CreateMenuItem(4, Resource.String.menu_power_off, Resource.String.menu_power_off_icon, Color.Transparent, () =>
            {
                SendButtonEvent(MenuButtonType.PowerOff, true);
            });
            _radialMenu.Items.Add(powerOffItem);

            // The help parent gets no tap handler; its Items list holds the tutorial, about, pro
            // and videos entries at segments 0 to 3.
            var helpItem = CreateMenuItem(0, Resource.String.menu_help, Resource.String.menu_help_icon, Color.Transparent, null);
            _radialMenu.Items.Add(helpItem);

            var tutorialItem = CreateMenuItem(0, Resource.String.menu_tutorial, Resource.String.menu_tutorial_icon, Color.Transparent, () =>
            {
                SendButtonEvent(MenuButtonType.HelpButton, true);
            });
            helpItem.Items.Add(tutorialItem);

            var aboutItem = CreateMenuItem(1, Resource.String.menu_about, Resource.String.menu_about_icon, Color.Transparent, () =>
            {
                SendButtonEvent(MenuButtonType.AboutButton, true);
            });
            helpItem.Items.Add(aboutItem);

            var proItem = CreateMenuItem(2, Resource.String.menu_pro, Resource.String.menu_pro_icon, Color.Transparent, () =>
            {
                SendButtonEvent(MenuButtonType.ProButton, true);
            });
            helpItem.Items.Add(proItem);

            var videosItem = CreateMenuItem(3, Resource.String.menu_videos, Resource.String.menu_videos_icon, Color.Transparent, () =>
            {
                SendButtonEvent(MenuButtonType.VideosButton, true);
            });
            helpItem.Items.Add(videosItem);

            var optionsItem = CreateMenuItem(5, Resource.String.menu_options, Resource.String.menu_options_icon, Color.Transparent, () =>
            {
                SendButtonEvent(MenuButtonType.OptionsButton, true);
            });
            _radialMenu.Items.Add(optionsItem);

            // The connection mode entry raises MenuButtonType.PaintButton.
            var connectionModeItem = CreateMenuItem(3, Resource.String.menu_connexion_mode, Resource.String.menu_connexion_mode_icon, Color.Transparent, () =>
            {
                SendButtonEvent(MenuButtonType.PaintButton, true);
            });
            _radialMenu.Items.Add(connectionModeItem);

            sfRadialMenuFrame.AddView(_radialMenu);
            this.AddView(sfRadialMenuFrame);

            var centerButtonText = new TextView(context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent),
                Text = "\xe713",
                Typeface = sfIconTypeface,
                TextSize = 30
            };
            centerButtonText.SetTextColor(Color.White);
            centerButtonText.Gravity = GravityFlags.CenterHorizontal | GravityFlags.CenterVertical;

            // The 60 by 60 size is in pixels and is not scaled by density.
            _buttonH = new ButtonHImageView(context, null) {
                LayoutParameters = new ViewGroup.LayoutParams(60, 60)
            };
            // Starts with the closed-state background; the Opened and Closed handlers switch it,
            // and connection changes also set it from the connection flag, so the last of these to
            // run decides it.
            _buttonH.SetHButtonBackground(false);
            _radialMenu.CenterButtonView = _buttonH;
            _radialMenu.Opened += (sender, arg) =>
            {
                _buttonH.SetHButtonBackground(true);
            };

            _radialMenu.Closed += (sender, arg) =>
            {
                _buttonH.SetHButtonBackground(false);
            };
            // Uses the icon font and the menu_cancel_icon string; the radial menu shows it as its
            // center back icon.
            var centerButtonBackText = new TextView(context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent),
                Text = Context.GetString(Resource.String.menu_cancel_icon),
                TextSize = 25,
                Typeface = sfIconTypeface
            };
            centerButtonBackText.SetTextColor(Color.White);
            centerButtonBackText.Gravity = GravityFlags.CenterHorizontal | GravityFlags.CenterVertical;
            _radialMenu.CenterButtonBackIcon = centerButtonBackText;
            _radialMenu.EnableRotation = true;
            // Rotation stays on while dragging is off, so the menu stays in place inside its
            // frame.
            _radialMenu.IsDragEnabled = false;

            // Connection-state updates are not wired here; they start only when a later Resumed
            // activity event arrives.
            CrossCurrentActivity.Current.ActivityStateChanged += Current_ActivityStateChanged;
        }

        /// <summary>
        /// Each Resumed adds the handler and each Paused removes it, so across one pause/resume
        /// cycle the shared AppStateModel holds it once and no updates reach this control while
        /// paused.
        /// </summary>
        private void Current_ActivityStateChanged(object sender, Plugin.CurrentActivity.ActivityEventArgs e)
        {
            if (e.Event == Plugin.CurrentActivity.ActivityEvent.Resumed)
            {
                _appStateModel.ConnectionStateChanged += AppStateModel_ConnectionStateChanged;
            }
            else if (e.Event == Plugin.CurrentActivity.ActivityEvent.Paused)
            {
                _appStateModel.ConnectionStateChanged -= AppStateModel_ConnectionStateChanged;
            }
        }

        /// <summary>
        /// A control taken out of its window (its pad replaced or its activity gone) leaves the
        /// app-wide activity events and the model, which would otherwise keep it alive.
        /// </summary>
        protected override void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();
            CrossCurrentActivity.Current.ActivityStateChanged -= Current_ActivityStateChanged;
            _appStateModel.ConnectionStateChanged -= AppStateModel_ConnectionStateChanged;
        }

        private void AppStateModel_ConnectionStateChanged(object sender, ConnectionStateEventArgs args)
        {
            // Android views must be changed on the UI thread, and the event's thread is not fixed
            // by this code, so all view changes are posted to the main thread.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                _buttonH.SetHButtonBackground(args.IsConnected);
                if (args.IsConnected)
                {
                    _connectDisconnectItemView.ChangeView(Resource.String.menu_disconnect, Resource.String.menu_disconnect_icon);
                    _connectDisconnectItem.BackgroundColor = Context.GetColorObject(Resource.Color.menu_disconnect_color);
                }
                else
                {
                    _connectDisconnectItemView.ChangeView(Resource.String.menu_connect, Resource.String.menu_connect_icon);
                    _connectDisconnectItem.BackgroundColor = Context.GetColorObject(Resource.Color.menu_connect_color);
                }
                // Forces the menu to redraw so the new item background color shows.
                _radialMenu.Invalidate();
            });
            
        }

        public void Close()
        {
            _radialMenu.Close();
        }

        /// <summary>
        /// Wraps a CenterButtonsSfItem as a 45 by 45 menu item in the given segment; when
        /// onItemTabbed is null the item gets no tap handler at all.
        /// </summary>
        private SfRadialMenuItem CreateMenuItem(int segmentIndex, int menuNameResource, int iconResource, Color backGroundColor, Action onItemTabbed)
        {
            var item = new SfRadialMenuItem(this.Context)
            {
                View = new CenterButtonsSfItem(Context, menuNameResource, iconResource),
                ItemWidth = 45,
                ItemHeight = 45,
                BackgroundColor = backGroundColor,
                SegmentIndex = segmentIndex
            };
            if (onItemTabbed != null)
            {
                item.ItemTapped += (sender, args) => { onItemTabbed(); };
            }
            return item;
        }

        private SfRadialMenuItem CreateConnectDisconnectItem(int segmentIndex)
        {
            // The label and color chosen here reflect the state at construction only; later
            // changes come through AppStateModel_ConnectionStateChanged.
            var connected = _appStateModel.IsConnectedToServer;
            if (connected)
            {
                _connectDisconnectItemView = new CenterButtonsSfItem(this.Context,
                    Resource.String.menu_disconnect,
                    Resource.String.menu_disconnect_icon);
            }
            else
            {
                _connectDisconnectItemView = new CenterButtonsSfItem(this.Context,
                    Resource.String.menu_connect,
                    Resource.String.menu_connect_icon);
            }

            var item = new SfRadialMenuItem(this.Context)
            {
                View = _connectDisconnectItemView,
                ItemWidth = 45,
                ItemHeight = 45
            };

            item.BackgroundColor = connected 
                ? Context.GetColorObject(Resource.Color.menu_disconnect_color) 
                : Context.GetColorObject(Resource.Color.menu_connect_color);
            item.SegmentIndex = segmentIndex;
            // The tap reads IsConnectedToServer at tap time, so the raised button type follows the
            // current state even if the label was not refreshed, e.g. while the activity was
            // paused.
            item.ItemTapped += (sender, args) =>
            {
                if (_appStateModel.IsConnectedToServer)
                {
                    SendButtonEvent(MenuButtonType.DisconnectButton, true);
                }
                else
                {
                    SendButtonEvent(MenuButtonType.ConnectButton, true);
                }
            };

            return item;
        }

        /// <summary>
        /// The menu is closed before ButtonEvent is raised; every caller here passes true.
        /// </summary>
        private void SendButtonEvent(MenuButtonType menuButtonType, bool closeMenu)
        {
            if (closeMenu)
            {
                _radialMenu.Close();
            }
            ButtonEvent?.Invoke(this, new MenuButtonClickedEventArgs(menuButtonType));
        }
    }
}
