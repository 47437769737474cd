// Stand-in for Android.Support.V4.App (support library): fragments with their lifecycle, the fragment manager
// that places their views in containers, transactions (run at commit), dialog fragments and FragmentActivity.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.Support.V4.App
{
    using View = Android.Views.View;

    public partial class Fragment : Java.Lang.Object
    {
        internal FragmentManager Manager;
        internal int State; // 0 none, 1 created, 2 started, 3 resumed
        FragmentManager _childFragmentManager;

        public FragmentActivity Activity => Manager?.Activity as FragmentActivity;
        public Context Context => Activity;
        public Android.Content.Res.Resources Resources => Context?.Resources ?? Android.Content.Res.Resources.Current;
        public View View { get; private set; }
        public string Tag { get; internal set; }
        public int Id { get; internal set; }
        public Bundle Arguments { get; set; }
        public bool IsAdded => Manager != null;
        public bool IsVisible => IsAdded && View?.IsShown == true;
        public FragmentManager FragmentManager => Manager;
        public FragmentManager ChildFragmentManager => _childFragmentManager ??= new FragmentManager(() => Activity, () => View);
        public string GetString(int resId) => Resources.GetString(resId);

        public virtual void OnAttach(Context context) { }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnDetach() { }

        /// <summary>Moves this fragment (and its children) up or down to the given state.</summary>
        internal void MoveTo(int state, ViewGroup container)
        {
            while (State < state)
            {
                switch (++State)
                {
                    case 1:
                        OnAttach(Activity);
                        OnCreate(null);
                        // Saved state is always null in this stub; the support library passes the
                        // fragment's saved state when it restores one.
                        View = OnCreateView(LayoutInflater.From(Activity), container, null);
                        if (View != null)
                        {
                            container?.AddView(View);
                            AddViewElsewhere(View);
                            OnViewCreated(View, null);
                        }
                        break;
                    case 2:
                        OnStart();
                        break;
                    case 3:
                        OnResume();
                        break;
                }
                _childFragmentManager?.MoveAll(State);
            }
            while (State > state)
            {
                _childFragmentManager?.MoveAll(State - 1);
                switch (State--)
                {
                    case 3:
                        OnPause();
                        break;
                    case 2:
                        OnStop();
                        break;
                    case 1:
                        if (View != null)
                        {
                            OnDestroyView();
                            (View.Parent as ViewGroup)?.RemoveView(View);
                            RemoveViewElsewhere();
                            View = null;
                        }
                        OnDestroy();
                        OnDetach();
                        break;
                }
            }
        }

        internal virtual void AddViewElsewhere(View view) { }
        internal virtual void RemoveViewElsewhere() { }
    }

    public partial class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager _manager;
        readonly List<Action> _operations = new List<Action>();
        internal FragmentTransaction(FragmentManager manager) { _manager = manager; }

        public FragmentTransaction Add(int containerViewId, Fragment fragment) => Add(containerViewId, fragment, null);
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) { _operations.Add(() => _manager.AddFragment(containerViewId, fragment, tag)); return this; }
        public FragmentTransaction Add(Fragment fragment, string tag) => Add(0, fragment, tag);
        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Replace(containerViewId, fragment, null);
        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag)
        {
            _operations.Add(() =>
            {
                foreach (var old in _manager.Fragments.Where(f => f.Id == containerViewId).ToList())
                {
                    _manager.RemoveFragment(old);
                }
                _manager.AddFragment(containerViewId, fragment, tag);
            });
            return this;
        }
        public FragmentTransaction Remove(Fragment fragment) { _operations.Add(() => _manager.RemoveFragment(fragment)); return this; }
        /// <summary>
        /// The name is ignored and nothing goes on a back stack, so a back press never pops a
        /// transaction; the support library records it.
        /// </summary>
        public FragmentTransaction AddToBackStack(string name) => this;
        /// <summary>
        /// Animation resources are ignored here, unlike in the support library.
        /// </summary>
        public FragmentTransaction SetCustomAnimations(int enter, int exit) => this;

        /// <summary>
        /// Operations run at once, in the order they were added, on the caller's thread. The
        /// support library schedules a commit to run later on the main thread and returns a
        /// back-stack id or a negative value, not 0.
        /// </summary>
        public int Commit()
        {
            foreach (var operation in _operations)
            {
                operation();
            }
            _operations.Clear();
            return 0;
        }

        public int CommitAllowingStateLoss() => Commit();
        public void CommitNow() => Commit();
    }

    /// <summary>Fragments of an activity (or of a parent fragment), placed in the container views by id.</summary>
    public partial class FragmentManager : Java.Lang.Object
    {
        readonly Func<Android.App.Activity> _activity;
        readonly Func<View> _root;
        internal readonly List<Fragment> Fragments = new List<Fragment>();
        internal int State;

        internal FragmentManager(Func<Android.App.Activity> activity, Func<View> root)
        {
            _activity = activity;
            _root = root;
        }

        internal Android.App.Activity Activity => _activity();
        public IList<Fragment> FragmentsList => Fragments.ToList();
        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
        public Fragment FindFragmentByTag(string tag) => Fragments.LastOrDefault(f => f.Tag == tag);
        public Fragment FindFragmentById(int id) => Fragments.LastOrDefault(f => f.Id == id);
        /// <summary>
        /// This always returns false because commits have already run; the support library runs
        /// pending transactions and returns whether there were any.
        /// </summary>
        public bool ExecutePendingTransactions() => false;

        internal void AddFragment(int containerViewId, Fragment fragment, string tag)
        {
            if (fragment.Manager != null)
            {
                throw new Java.Lang.IllegalStateException("Fragment already added: " + fragment.GetType().Name);
            }
            var container = containerViewId == 0 ? null : _root()?.FindViewById<ViewGroup>(containerViewId)
                ?? throw new Java.Lang.IllegalArgumentException($"No view found for id 0x{containerViewId:x} for fragment {fragment.GetType().Name}");
            fragment.Manager = this;
            fragment.Tag = tag;
            fragment.Id = containerViewId;
            Fragments.Add(fragment);
            fragment.MoveTo(Math.Max(State, 1), container);
        }

        internal void RemoveFragment(Fragment fragment)
        {
            if (Fragments.Remove(fragment))
            {
                fragment.MoveTo(0, null);
                fragment.Manager = null;
            }
        }

        internal void MoveAll(int state)
        {
            State = state;
            foreach (var fragment in Fragments.ToList())
            {
                fragment.MoveTo(Math.Max(state, 1), null);
            }
        }
    }

    /// <summary>A fragment shown in a dialog window of its own.</summary>
    public partial class DialogFragment : Fragment
    {
        Android.App.Dialog _dialog;
        public Android.App.Dialog Dialog => _dialog;
        public bool Cancelable { get; set; } = true;

        public void Show(FragmentManager manager, string tag) => manager.BeginTransaction().Add(this, tag).Commit();
        public int Show(FragmentTransaction transaction, string tag) => transaction.Add(this, tag).Commit();
        public void Dismiss() => Manager?.RemoveFragment(this);
        public void DismissAllowingStateLoss() => Dismiss();

        internal override void AddViewElsewhere(View view)
        {
            if (view.Parent == null)
            {
                _dialog = new Android.App.Dialog(Activity);
                _dialog.Window.BackPressed = () => { if (Cancelable) Dismiss(); };
                _dialog.SetContentView(view);
                _dialog.Show();
            }
        }

        internal override void RemoveViewElsewhere()
        {
            (View?.Parent as ViewGroup)?.RemoveView(View);
            _dialog?.Dismiss();
        }
    }

    /// <summary>Permission requests: the phone's user grants each one.</summary>
    public static partial class ActivityCompat
    {
        /// <summary>
        /// This is always false here, and RequestPermissions below reports every permission granted
        /// at once; Android asks the user and answers later through the callback.
        /// </summary>
        public static bool ShouldShowRequestPermissionRationale(Android.App.Activity activity, string permission) => false;
        public static void RequestPermissions(Android.App.Activity activity, string[] permissions, int requestCode)
            => activity.OnRequestPermissionsResult(requestCode, permissions, System.Array.ConvertAll(permissions, p => Android.Content.PM.Permission.Granted));
    }

    /// <summary>An activity with a support fragment manager that follows its lifecycle.</summary>
    public partial class FragmentActivity : Android.App.Activity
    {
        public FragmentActivity()
        {
            SupportFragmentManager = new FragmentManager(() => this, () => Window.DecorView);
        }

        public FragmentManager SupportFragmentManager { get; }

        protected override void OnCreate(Bundle savedInstanceState) { base.OnCreate(savedInstanceState); SupportFragmentManager.MoveAll(1); }
        protected override void OnStart() { base.OnStart(); SupportFragmentManager.MoveAll(2); }
        protected override void OnResume() { base.OnResume(); SupportFragmentManager.MoveAll(3); }
        protected override void OnPause() { SupportFragmentManager.MoveAll(2); base.OnPause(); }
        protected override void OnStop() { SupportFragmentManager.MoveAll(1); base.OnStop(); }
        protected override void OnDestroy()
        {
            foreach (var fragment in SupportFragmentManager.Fragments.ToList())
            {
                SupportFragmentManager.RemoveFragment(fragment);
            }
            base.OnDestroy();
        }
    }

    /// <summary>Pages of a ViewPager made from fragments, added to the pager's manager when shown.</summary>
    public abstract partial class FragmentPagerAdapter : Android.Support.V4.View.PagerAdapter
    {
        readonly FragmentManager _manager;
        protected FragmentPagerAdapter(FragmentManager manager) { _manager = manager; }
        public abstract Fragment GetItem(int position);

        /// <summary>
        /// Each page shown replaces the container's fragments with a new one from GetItem. The
        /// support library keeps page fragments and detaches and reattaches them by a tag of its
        /// own.
        /// </summary>
        internal override void ShowPage(ViewGroup pager, int position)
        {
            foreach (var fragment in _manager.Fragments.Where(f => f.Id == pager.Id).ToList())
            {
                _manager.RemoveFragment(fragment);
            }
            _manager.AddFragment(pager.Id, GetItem(position), "page:" + position);
        }
    }
}

namespace Android.Support.V4.View
{
    using Android.Content;
    using Android.Util;
    using Android.Views;

    public abstract partial class PagerAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }
        internal abstract void ShowPage(ViewGroup pager, int position);
    }

    /// <summary>Shows one page at a time; selecting a page raises PageSelected and tells the listeners.</summary>
    public partial class ViewPager : ViewGroup
    {
        PagerAdapter _adapter;
        readonly List<IOnPageChangeListener> _listeners = new List<IOnPageChangeListener>();

        public ViewPager(Context context) : base(context) { }
        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int CurrentItem { get; private set; }
        public event EventHandler<PageSelectedEventArgs> PageSelected;

        public PagerAdapter Adapter
        {
            get => _adapter;
            set { _adapter = value; CurrentItem = 0; _adapter?.ShowPage(this, 0); }
        }

        public void AddOnPageChangeListener(IOnPageChangeListener listener) => _listeners.Add(listener);

        /// <summary>
        /// Out-of-range items are ignored here, where the support library clamps them to the first
        /// or last page; smoothScroll is ignored too, so the page changes at once.
        /// </summary>
        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (_adapter == null || item == CurrentItem || item < 0 || item >= _adapter.Count)
            {
                return;
            }
            CurrentItem = item;
            _adapter.ShowPage(this, item);
            PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
            foreach (var listener in _listeners.ToList())
            {
                listener.OnPageSelected(item);
            }
        }

        public partial interface IOnPageChangeListener : Android.Runtime.IJavaObject
        {
            void OnPageSelected(int position);
        }

        public partial class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position) { Position = position; }
            public int Position { get; }
        }
    }
}
