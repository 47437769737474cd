// Stand-in for the phone (the Android host): runs the app on one main thread, creates App and calls OnCreate,
// creates MainControllerActivity in landscape and runs OnCreate/OnStart/OnResume, then carries out typed
// commands: list, tap, touch, type, back (to the top dialog window, else the activity), ad, quit (OnPause/OnStop/
// OnDestroy); an activity that finishes itself is closed the same way.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content.Res;
using Android.Gms.Ads.Rewarded;
using Android.Views;
using Android.Widget;
using PridaVan.AndroidController;

namespace PridaVan.Device
{
    public sealed class Phone : SynchronizationContext, IDisposable
    {
        public const string Help = "commands: list | tap <view> | touch <view> down|move|up <x> <y> [pointer] | type <view> <text> | back | ad watch|close | wait <ms> | quit\n"
            + "<view> is an id name (e.g. manualConnectButton), a view's text (tap takes text with spaces), its type or the number that list printed before the view.";

        readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        readonly Thread _thread;
        readonly Dictionary<int, (float X, float Y)> _pointers = new Dictionary<int, (float, float)>();
        List<View> _listed = new List<View>();
        int _toasts, _snackbars, _intents, _logLines;

        public App App { get; private set; }
        public MainControllerActivity Activity { get; private set; }
        public bool Quit { get; private set; }

        /// <summary>Raised with the closing output when the activity finished itself and the phone closed it.</summary>
        public event Action<string> Closed;

        public Phone()
        {
            _thread = new Thread(() =>
            {
                SetSynchronizationContext(this);
                Xamarin.Essentials.MainThread.Context = this;
                foreach (var action in _queue.GetConsumingEnumerable())
                {
                    action();
                }
            }) { IsBackground = true, Name = "main" };
            _thread.Start();
        }

        public override void Post(SendOrPostCallback d, object state) => _queue.Add(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == _thread)
            {
                d(state);
            }
            else
            {
                Run(() => { d(state); return string.Empty; });
            }
        }

        /// <summary>Runs the work on the main thread and waits for it; an exception comes back as the output.</summary>
        string Run(Func<string> work)
        {
            string output = null;
            using var done = new ManualResetEventSlim();
            _queue.Add(() =>
            {
                try
                {
                    output = work();
                }
                catch (Exception e)
                {
                    output = "error: " + e;
                }
                done.Set();
            });
            done.Wait();
            return output;
        }

        /// <summary>The system's part of starting the app: App, then the launcher activity in landscape.</summary>
        public string Start() => Run(() =>
        {
            lock (Window.Open) Window.Open.Clear();
            App = new App(IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer);
            App.OnCreate();
            Resources.Current.Configuration.Orientation = Android.Content.Res.Orientation.Landscape;
            Activity = new MainControllerActivity();
            Activity.Finished += (sender, e) => Post(_ =>
            {
                var output = Command("quit") + News();
                Closed?.Invoke(output);
            }, null);
            Activity.PerformCreate(null);
            Activity.PerformStart();
            Activity.PerformResume();
            return News();
        });

        /// <summary>Carries out one command on the main thread; wait sleeps here, so the app's posted work runs meanwhile.</summary>
        public string Execute(string line)
        {
            if (line.Trim().StartsWith("wait "))
            {
                Thread.Sleep(int.Parse(line.Trim().Substring(5)));
                return Run(News);
            }
            return Run(() => Command(line.Trim()) + News());
        }

        string Command(string line)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (words.FirstOrDefault())
            {
                case null:
                    return string.Empty;
                case "list":
                    return List();
                case "tap":
                    return Tap(Find(line.Substring(4).Trim()));
                case "touch":
                    return Touch(Find(words[1]), words[2], Number(words[3]), Number(words[4]), words.Length > 5 ? int.Parse(words[5]) : 0);
                case "type":
                    var view = Find(words[1]) as TextView ?? throw new ArgumentException(words[1] + " takes no text");
                    view.Text = line.Substring(line.IndexOf(words[1], 5) + words[1].Length).Trim();
                    return $"{Name(view)} = \"{view.Text}\"\n";
                case "back":
                    Window top;
                    lock (Window.Open) top = Window.Open.LastOrDefault();
                    if (top != null) top.BackPressed?.Invoke(); else Activity.OnBackPressed();
                    return string.Empty;
                case "ad":
                    var ad = RewardedAd.Showing ?? throw new InvalidOperationException("no ad is showing");
                    if (words[1] == "watch")
                    {
                        ad.WatchToEnd();
                    }
                    else
                    {
                        ad.Close();
                    }
                    return string.Empty;
                case "quit":
                    Activity.PerformPause();
                    Activity.PerformStop();
                    Activity.PerformDestroy();
                    Quit = true;
                    return "app closed\n";
                default:
                    return Help + "\n";
            }
        }

        static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

        /// <summary>The open windows, the activity's first and the top dialog last.</summary>
        IEnumerable<ViewGroup> Windows()
        {
            yield return Activity.Window.DecorView;
            List<Window> open;
            lock (Window.Open)
            {
                open = Window.Open.ToList();
            }
            foreach (var window in open)
            {
                yield return window.DecorView;
            }
        }

        static IEnumerable<(View View, int Depth)> Walk(View view, int depth)
        {
            if (view.Visibility != ViewStates.Visible)
            {
                yield break;
            }
            yield return (view, depth);
            if (view is ViewGroup group)
            {
                for (var i = 0; i < group.ChildCount; i++)
                {
                    foreach (var child in Walk(group.GetChildAt(i), depth + 1))
                    {
                        yield return child;
                    }
                }
            }
        }

        string List()
        {
            var text = new StringWriter();
            _listed = new List<View>();
            foreach (var window in Windows())
            {
                text.WriteLine(window == Activity.Window.DecorView ? "[activity]" : "[dialog]");
                foreach (var (view, depth) in Walk(window, 0).Skip(2))
                {
                    _listed.Add(view);
                    var value = view is TextView t && t.Text.Length > 0 ? $" \"{t.Text}\"" : string.Empty;
                    value += view is CompoundButton c ? (c.Checked ? " [on]" : " [off]") : string.Empty;
                    value += view.Enabled ? string.Empty : " (disabled)";
                    text.WriteLine($"{_listed.Count,3} {new string(' ', depth * 2)}{Name(view)} {view.GetType().Name}{value}");
                }
            }
            return text.ToString();
        }

        static string Name(View view)
        {
            try
            {
                return view.Id == -1 ? "-" : Resources.Current.GetName(view.Id).Name;
            }
            catch (Resources.NotFoundException)
            {
                return "#" + view.Id;
            }
        }

        View Find(string target)
        {
            if (int.TryParse(target, out var index) && index >= 1 && index <= _listed.Count)
            {
                return _listed[index - 1];
            }
            return Windows().Reverse().SelectMany(w => Walk(w, 0)).Select(v => v.View).FirstOrDefault(v => Name(v) == target || v is TextView t && t.Text == target || v.GetType().Name == target)
                ?? throw new ArgumentException("no visible view " + target);
        }

        /// <summary>A tap clicks the view, or the nearest parent that takes clicks.</summary>
        static string Tap(View view)
        {
            // Unlike a finger on an Android screen, this calls PerformClick directly, so no touch
            // events reach the view or its touch listeners.
            for (var v = view; v != null; v = v.Parent as View)
            {
                if (v.Enabled && v.PerformClick())
                {
                    return string.Empty;
                }
            }
            return Name(view) + " does not take taps\n";
        }

        /// <summary>A touch at x, y inside the view, sent from the top of its window as the system does.</summary>
        string Touch(View view, string action, float x, float y, int pointer)
        {
            var location = new int[2];
            view.GetLocationOnScreen(location);
            var point = (location[0] + x, location[1] + y);
            MotionEventActions masked;
            switch (action)
            {
                case "down":
                    _pointers[pointer] = point;
                    masked = _pointers.Count == 1 ? MotionEventActions.Down : MotionEventActions.PointerDown;
                    break;
                case "up":
                    _pointers[pointer] = point;
                    masked = _pointers.Count == 1 ? MotionEventActions.Up : MotionEventActions.PointerUp;
                    break;
                default:
                    _pointers[pointer] = point;
                    masked = MotionEventActions.Move;
                    break;
            }
            var ids = _pointers.Keys.OrderBy(k => k).ToList();
            var e = new MotionEvent(masked, ids.IndexOf(pointer), ids.Select(id => (id, _pointers[id].X, _pointers[id].Y)));
            if (action == "up")
            {
                _pointers.Remove(pointer);
            }
            var root = view.RootView();
            var handled = root.DispatchTouchEvent(e);
            return handled ? string.Empty : "touch not handled\n";
        }

        /// <summary>What the app showed since the last command: toasts, snack bars, intents it started, errors it logged.</summary>
        string News()
        {
            var text = new StringWriter();
            lock (Toast.Shown)
            {
                foreach (var toast in Toast.Shown.Skip(_toasts)) text.WriteLine("toast: " + toast);
                _toasts = Toast.Shown.Count;
            }
            lock (Android.Support.Design.Widget.Snackbar.Shown)
            {
                foreach (var bar in Android.Support.Design.Widget.Snackbar.Shown.Skip(_snackbars)) text.WriteLine("snackbar: " + bar);
                _snackbars = Android.Support.Design.Widget.Snackbar.Shown.Count;
            }
            lock (Android.Content.Context.StartedActivities)
            {
                foreach (var intent in Android.Content.Context.StartedActivities.Skip(_intents)) text.WriteLine("intent: " + intent);
                _intents = Android.Content.Context.StartedActivities.Count;
            }
            lock (Android.Util.Log.Lines)
            {
                foreach (var log in Android.Util.Log.Lines.Skip(_logLines).Where(l => !l.StartsWith("I/"))) text.WriteLine("log: " + log);
                _logLines = Android.Util.Log.Lines.Count;
            }
            return text.ToString();
        }

        public void Dispose() => _queue.CompleteAdding();
    }
}
