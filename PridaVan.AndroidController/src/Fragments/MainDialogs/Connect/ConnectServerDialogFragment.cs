/*
 * Shows the server-connection dialog: two tabs over a ViewPager whose pages come from
 * ConnectPageAdapter, a title block that follows the current page, and a looping Wi-Fi search
 * animation. OnViewCreated finds the views, adds the tabs and attaches the adapter. OnStart links
 * the tabs and the pager in both directions and starts the animation, and OnStop unregisters the
 * animation callback and stops it. The pager position is the state the tabs and titles share:
 * position 0 belongs to the auto-search tab and title, position 1 to the manual-input tab and
 * title.
 */
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.Graphics.Drawable;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using PridaVan.AndroidController.Abstractions.Enums;
using PridaVan.AndroidController.BusinessLogic.Wrappers;

namespace PridaVan.AndroidController.Fragments.MainDialogs.Connect
{
    internal class ConnectServerDialogFragment : BaseDialogFragment
    {
        private LinearLayout _manualInputTitle;
        private LinearLayout _autoSearchTitle;
        private TabLayout _tabLayout;
        private ViewPager _pager;

        private ImageView _searchWifiImageView;

        /// <summary>
        /// Typed as object because it holds either the compat or the platform callback wrapper,
        /// depending on which drawable type OnStart found; OnStop casts it back to that same type,
        /// so the drawable type must not change between the two calls.
        /// </summary>
        object _animationCallbackWrapper;

        public ConnectServerDialogFragment() : base(DialogFragmentType.ConnectServerDialog)
        {
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_dialog_connection_server, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            SetupCloseButton(view);

            _manualInputTitle = view.FindViewById<LinearLayout>(Resource.Id.titleLayoutManualInput);
            _autoSearchTitle = view.FindViewById<LinearLayout>(Resource.Id.titleLayoutAutoSearch);

            _tabLayout = (TabLayout)view.FindViewById(Resource.Id.sliding_tabs);
            // Tab order matters: index 0 is auto search and index 1 is manual input, matching the
            // positions SelectPageTitle checks and the pager pages the tabs select.
            _tabLayout.AddTab(_tabLayout.NewTab().SetText(Resources.GetString(Resource.String.auto_search_server)));
            _tabLayout.AddTab(_tabLayout.NewTab().SetText(Resources.GetString(Resource.String.manual_input_server)));

            _pager = view.FindViewById<ViewPager>(Resource.Id.pager);
            ConnectPageAdapter adapter = new ConnectPageAdapter(ChildFragmentManager);
            _pager.Adapter = adapter;

            _searchWifiImageView = view.FindViewById<ImageView>(Resource.Id.imageView_searchWifi);
            _searchWifiImageView.SetRepeatedAnimatedVectorDrawableForAndroid5(Context, Resource.Drawable.ic_search_wifi);

            SetupTitleIconTypeFace(view);
        }

        public override void OnStart()
        {
            base.OnStart();
            // Each page change swaps which title layout is visible.
            _pager.PageSelected += delegate (object sender, ViewPager.PageSelectedEventArgs args)
            {
                SelectPageTitle(args.Position);
            };

            // This listener moves the tab indicator when the pager is swiped, while the
            // TabSelected handler below moves the pager when a tab is tapped, so the two stay in
            // step whichever one the user touches.
            _pager.AddOnPageChangeListener(new TabLayout.TabLayoutOnPageChangeListener(_tabLayout));
            _tabLayout.TabSelected += delegate (object sender, TabLayout.TabSelectedEventArgs args)
            {
                // Jumps straight to the page without smooth scrolling.
                _pager.SetCurrentItem(args.Tab.Position, false);
            };

            // The drawable can be the support-library compat type or the platform type, so each
            // type gets its own branch. The wrapper is given an action that calls Start again,
            // which keeps the animation repeating. If the drawable is neither type, no animation
            // runs and nothing is registered.
            if (_searchWifiImageView.Drawable is AnimatedVectorDrawableCompat)
            {
                AnimatedVectorDrawableCompat anim = (AnimatedVectorDrawableCompat)_searchWifiImageView.Drawable;
                _animationCallbackWrapper = new AnimationCallbackCompatWrapper(anim, () => { anim.Start(); });
                anim.RegisterAnimationCallback((Animatable2CompatAnimationCallback)_animationCallbackWrapper);
                anim.Start();
            }
            else if (_searchWifiImageView.Drawable is AnimatedVectorDrawable)
            {
                AnimatedVectorDrawable anim = (AnimatedVectorDrawable)_searchWifiImageView.Drawable;
                _animationCallbackWrapper = new AnimationCallbackWrapper(anim, () => { anim.Start(); });
                anim.RegisterAnimationCallback((Animatable2AnimationCallback)_animationCallbackWrapper);
                anim.Start();
            }
        }

        public override void OnStop()
        {
            base.OnStop();

            if (_searchWifiImageView.Drawable is AnimatedVectorDrawableCompat)
            {
                AnimatedVectorDrawableCompat anim = (AnimatedVectorDrawableCompat)_searchWifiImageView.Drawable;
                // The callback is removed first, so its restart action is detached before the
                // animation is stopped.
                anim.UnregisterAnimationCallback((Animatable2CompatAnimationCallback)_animationCallbackWrapper);
                anim.Stop();
            }
            else if (_searchWifiImageView.Drawable is AnimatedVectorDrawable)
            {
                AnimatedVectorDrawable anim = (AnimatedVectorDrawable)_searchWifiImageView.Drawable;
                anim.UnregisterAnimationCallback((Animatable2AnimationCallback)_animationCallbackWrapper);
                anim.Stop();
            }
        }

        private void SelectPageTitle(int page)
        {
            // Any position other than 0 is treated as the manual-input page; for example, position
            // 1 hides the auto-search title and shows the manual one.
            if(page == 0)
            {
                _autoSearchTitle.Visibility = ViewStates.Visible;
                _manualInputTitle.Visibility = ViewStates.Gone;
            }
            else
            {
                _autoSearchTitle.Visibility = ViewStates.Gone;
                _manualInputTitle.Visibility = ViewStates.Visible;
            }
        }
    }
}
