// Stand-in for Android.Support.Design.Widget (TabLayout, Snackbar), Android.Support.V4.Content (ContextCompat,
// ResourcesCompat) and Android.Support.Graphics.Drawable (AnimatedVectorDrawableCompat).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;

namespace Android.Support.Design.Widget
{
    /// <summary>Tabs: selecting one raises TabSelected; a pager listener keeps it on the pager's page.</summary>
    public partial class TabLayout : Android.Widget.LinearLayout
    {
        readonly List<Tab> _tabs = new List<Tab>();

        public TabLayout(Context context) : base(context) { }
        public TabLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int SelectedTabPosition { get; private set; } = -1;
        public event EventHandler<TabSelectedEventArgs> TabSelected;

        public Tab NewTab() => new Tab(this);

        public void AddTab(Tab tab)
        {
            tab.Position = _tabs.Count;
            _tabs.Add(tab);
            AddView(tab.View);
            if (SelectedTabPosition < 0)
            {
                // The first tab is selected without raising TabSelected; the support library's
                // TabLayout notifies its listeners.
                SelectedTabPosition = 0;
            }
        }

        public Tab GetTabAt(int index) => index >= 0 && index < _tabs.Count ? _tabs[index] : null;

        internal void Select(Tab tab)
        {
            if (SelectedTabPosition == tab.Position)
            {
                return;
            }
            SelectedTabPosition = tab.Position;
            TabSelected?.Invoke(this, new TabSelectedEventArgs(tab));
        }

        public sealed partial class Tab : Java.Lang.Object
        {
            readonly TabLayout _parent;
            internal Tab(TabLayout parent)
            {
                _parent = parent;
                View = new Android.Widget.Button(parent.Context);
                View.Click += (s, e) => Select();
            }
            internal Android.Widget.Button View { get; }
            public int Position { get; internal set; }
            public Tab SetText(string text) { View.Text = text; return this; }
            public void Select() => _parent.Select(this);
        }

        public partial class TabSelectedEventArgs : EventArgs
        {
            public TabSelectedEventArgs(Tab tab) { Tab = tab; }
            public Tab Tab { get; }
        }

        public partial class TabLayoutOnPageChangeListener : Java.Lang.Object, Android.Support.V4.View.ViewPager.IOnPageChangeListener
        {
            readonly TabLayout _tabLayout;
            public TabLayoutOnPageChangeListener(TabLayout tabLayout) { _tabLayout = tabLayout; }
            public void OnPageSelected(int position) => _tabLayout.GetTabAt(position)?.Select();
        }
    }

    /// <summary>A snack bar: shown ones are recorded for the host with their action text.</summary>
    public partial class Snackbar : Java.Lang.Object
    {
        public const int LengthIndefinite = -2;
        public static readonly List<string> Shown = new List<string>();
        string _text;
        /// <summary>
        /// Duration is ignored and nothing is drawn; Show only appends the text to Shown.
        /// </summary>
        public static Snackbar Make(View view, string text, int duration) => new Snackbar { _text = text };
        /// <summary>
        /// The action text and handler are dropped, so no action can be clicked.
        /// </summary>
        public Snackbar SetAction(string text, Action<View> clickHandler) => this;
        public void Show() { lock (Shown) Shown.Add(_text); }
    }
}

namespace Android.Support.V4.Content
{
    public static partial class ContextCompat
    {
        public static int GetColor(Context context, int id) => context.Resources.GetColor(id);
        /// <summary>
        /// Every permission reads as granted here, whatever the manifest or the user chose.
        /// </summary>
        public static Android.Content.PM.Permission CheckSelfPermission(Context context, string permission) => Android.Content.PM.Permission.Granted;
    }
}

namespace Android.Support.V4.Content.Res
{
    public static partial class ResourcesCompat
    {
        /// <summary>Fonts are not drawn here: the typeface only carries the font resource's name.</summary>
        public static Typeface GetFont(Context context, int id) => Typeface.Create(context.Resources.GetName(id).Name, TypefaceStyle.Normal);
    }
}

namespace Android.Support.Graphics.Drawable
{
    public partial class AnimatedVectorDrawableCompat : Android.Graphics.Drawables.Drawable
    {
        readonly List<Animatable2CompatAnimationCallback> _callbacks = new List<Animatable2CompatAnimationCallback>();
        public bool IsRunning { get; private set; }
        public static AnimatedVectorDrawableCompat Create(Context context, int resId) => new AnimatedVectorDrawableCompat();
        public void RegisterAnimationCallback(Animatable2CompatAnimationCallback callback) => _callbacks.Add(callback);
        public bool UnregisterAnimationCallback(Animatable2CompatAnimationCallback callback) => _callbacks.Remove(callback);
        /// <summary>
        /// Start and Stop only flip IsRunning. Registered callbacks are never called, unlike in the
        /// support library, which reports the animation's start and end.
        /// </summary>
        public void Start() => IsRunning = true;
        public void Stop() => IsRunning = false;
        public override void Draw(Canvas canvas) { }
        public override void SetAlpha(int alpha) { }
        public override void SetColorFilter(ColorFilter colorFilter) { }
        public override int Opacity => -3;
    }

    public abstract partial class Animatable2CompatAnimationCallback : Java.Lang.Object
    {
        public virtual void OnAnimationEnd(Android.Graphics.Drawables.Drawable drawable) { }
        public virtual void OnAnimationStart(Android.Graphics.Drawables.Drawable drawable) { }
    }
}
