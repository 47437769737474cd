// Stand-in for Android.App (Mono.Android): the Application, activities with their lifecycle and window,
// alert dialogs, and the manifest attributes. The device stand-in (stubs/Device) drives the lifecycle.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class ApplicationAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
    }

    public partial class Application : Context
    {
        static Application _current;
        readonly List<IActivityLifecycleCallbacks> _callbacks = new List<IActivityLifecycleCallbacks>();

        public Application() { _current = this; }
        public Application(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { _current = this; }

        /// <summary>The running application, as Xamarin.Android's Application.Context.</summary>
        public static Context Context => _current;

        public virtual void OnCreate() { }
        public virtual void OnTerminate() { }
        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => _callbacks.Add(callback);
        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => _callbacks.Remove(callback);

        internal static void Raise(Action<IActivityLifecycleCallbacks> call)
        {
            if (_current != null)
            {
                foreach (var callback in _current._callbacks.ToArray())
                {
                    call(callback);
                }
            }
        }

        public partial interface IActivityLifecycleCallbacks : IJavaObject
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
            void OnActivityDestroyed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Bundle outState);
            void OnActivityStarted(Activity activity);
            void OnActivityStopped(Activity activity);
        }
    }

    /// <summary>An activity: its window holds the content view; the lifecycle methods tell the application's callbacks.</summary>
    public partial class Activity : Context
    {
        public Activity() { Window = new Window(this); }

        public Window Window { get; }
        public bool IsFinishing { get; private set; }

        protected virtual void OnCreate(Bundle savedInstanceState) => Application.Raise(c => c.OnActivityCreated(this, savedInstanceState));
        protected virtual void OnStart() => Application.Raise(c => c.OnActivityStarted(this));
        protected virtual void OnResume() => Application.Raise(c => c.OnActivityResumed(this));
        protected virtual void OnPause() => Application.Raise(c => c.OnActivityPaused(this));
        protected virtual void OnStop() => Application.Raise(c => c.OnActivityStopped(this));
        protected virtual void OnDestroy() => Application.Raise(c => c.OnActivityDestroyed(this));
        public virtual void OnWindowFocusChanged(bool hasFocus) { }
        public virtual void OnBackPressed() => Finish();
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults) { }

        public void SetContentView(int layoutResId)
        {
            Window.Content.RemoveAllViews();
            LayoutInflater.From(this).Inflate(layoutResId, Window.Content, true);
        }

        public void SetContentView(View view)
        {
            Window.Content.RemoveAllViews();
            Window.Content.AddView(view);
        }

        public T FindViewById<T>(int id) where T : View => Window.DecorView.FindViewById<T>(id);
        public View FindViewById(int id) => Window.DecorView.FindViewById(id);
        public string GetText(int resId) => GetString(resId);
        /// <summary>
        /// The action runs at once on the calling thread here, whereas Android runs it at once only
        /// on the UI thread and otherwise posts it to that thread's queue.
        /// </summary>
        public void RunOnUiThread(Action action) => action();
        /// <summary>Raised when the activity finishes, for the host to close it.</summary>
        public event EventHandler Finished;
        /// <summary>
        /// Here Finish only sets the flag and raises Finished at once, while Android also goes on
        /// to pause, stop and destroy the activity afterwards.
        /// </summary>
        public void Finish() { IsFinishing = true; Finished?.Invoke(this, EventArgs.Empty); }
        public void FinishAndRemoveTask() => Finish();
        public LayoutInflater LayoutInflater => LayoutInflater.From(this);

        /// <summary>What the host calls: the lifecycle steps as the system runs them.</summary>
        public void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);
        public void PerformStart() => OnStart();
        /// <summary>
        /// Window focus is reported right after OnResume here, whereas in Android it arrives
        /// separately, once the window is actually shown.
        /// </summary>
        public void PerformResume() { OnResume(); OnWindowFocusChanged(true); }
        public void PerformPause() => OnPause();
        public void PerformStop() => OnStop();
        public void PerformDestroy() => OnDestroy();
    }

    /// <summary>A dialog window: shown windows are listed by Window.Open, the top one first for the host.</summary>
    public partial class Dialog : Java.Lang.Object
    {
        public Dialog(Context context) { Context = context; Window = new Window(context) { BackPressed = Dismiss }; }
        public Context Context { get; }
        public Window Window { get; }
        public bool IsShowing { get; private set; }
        public event EventHandler DismissEvent;
        public void SetContentView(View view) { Window.Content.RemoveAllViews(); Window.Content.AddView(view); }
        public void Show() { IsShowing = true; Window.Show(); }
        public void Dismiss()
        {
            if (!IsShowing)
            {
                return;
            }
            IsShowing = false;
            Window.Close();
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace Android.Support.V7.App
{
    using Android.App;

    /// <summary>An alert dialog: a window of its own holding the custom view, the message and its buttons.</summary>
    public partial class AlertDialog : Dialog
    {
        internal AlertDialog(Context context) : base(context) { }

        public partial class Builder : Java.Lang.Object
        {
            readonly Context _context;
            View _view;
            string _message;
            readonly List<(int Which, int Text, EventHandler<DialogClickEventArgs> Handler)> _buttons = new List<(int, int, EventHandler<DialogClickEventArgs>)>();

            /// <summary>
            /// The theme id is ignored here, while Android styles the dialog with it.
            /// </summary>
            public Builder(Context context, int themeResId) { _context = context; }
            public Builder SetView(View view) { _view = view; return this; }
            public Builder SetMessage(int messageId) { _message = _context.GetString(messageId); return this; }
            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) { _buttons.Add((-1, textId, handler)); return this; }
            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) { _buttons.Add((-2, textId, handler)); return this; }

            public AlertDialog Show()
            {
                var dialog = new AlertDialog(_context);
                var root = new Android.Widget.LinearLayout(_context);
                if (_message != null)
                {
                    root.AddView(new Android.Widget.TextView(_context) { Text = _message });
                }
                if (_view != null)
                {
                    root.AddView(_view);
                }
                foreach (var button in _buttons)
                {
                    var view = new Android.Widget.Button(_context) { Text = _context.GetString(button.Text) };
                    var which = button.Which;
                    var handler = button.Handler;
                    // The dialog is dismissed before the handler runs here, whereas Android's
                    // alert dialog calls the button's handler first and dismisses afterwards.
                    view.Click += (s, e) => { dialog.Dismiss(); handler?.Invoke(dialog, new DialogClickEventArgs(which)); };
                    root.AddView(view);
                }
                dialog.SetContentView(root);
                dialog.Show();
                return dialog;
            }
        }
    }

    public partial class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

}
