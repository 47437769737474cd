// Stand-in for Plugin.CurrentActivity and Plugin.DeviceInfo (not served): the current activity with its state
// changes, and this device's id, platform and manufacturer.
using System;
using Android.App;
using Android.OS;

namespace Plugin.CurrentActivity
{
    public enum ActivityEvent { Created, Resumed, Paused, Destroyed, SaveInstanceState, Started, Stopped }

    public partial class ActivityEventArgs : EventArgs
    {
        public ActivityEventArgs(Activity activity, ActivityEvent ev) { Activity = activity; Event = ev; }
        public Activity Activity { get; }
        public ActivityEvent Event { get; }
    }

    public static partial class CrossCurrentActivity
    {
        public static CurrentActivityImplementation Current { get; } = new CurrentActivityImplementation();
    }

    /// <summary>Init registers for the application's activity callbacks and raises ActivityStateChanged for each.</summary>
    public partial class CurrentActivityImplementation : Java.Lang.Object, Application.IActivityLifecycleCallbacks
    {
        public Activity Activity { get; set; }
        /// <summary>
        /// The plugin's Init also takes an activity and a bundle, but this stub has only the
        /// Application overload, which registers these callbacks.
        /// </summary>
        public event EventHandler<ActivityEventArgs> ActivityStateChanged;

        public void Init(Application application) => application.RegisterActivityLifecycleCallbacks(this);

        void Raise(Activity activity, ActivityEvent ev) => ActivityStateChanged?.Invoke(this, new ActivityEventArgs(activity, ev));
        public void OnActivityCreated(Activity activity, Bundle savedInstanceState) { Activity = activity; Raise(activity, ActivityEvent.Created); }
        public void OnActivityDestroyed(Activity activity) => Raise(activity, ActivityEvent.Destroyed);
        public void OnActivityPaused(Activity activity) { Activity = activity; Raise(activity, ActivityEvent.Paused); }
        public void OnActivityResumed(Activity activity) { Activity = activity; Raise(activity, ActivityEvent.Resumed); }
        public void OnActivitySaveInstanceState(Activity activity, Bundle outState) => Raise(activity, ActivityEvent.SaveInstanceState);
        public void OnActivityStarted(Activity activity) { Activity = activity; Raise(activity, ActivityEvent.Started); }
        public void OnActivityStopped(Activity activity) => Raise(activity, ActivityEvent.Stopped);
    }
}

namespace Plugin.DeviceInfo.Abstractions
{
    public enum Platform { Unknown, iOS, Android, WindowsPhone, Windows, WindowsTablet, WindowsPhoneSilverlight, macOS, tvOS, watchOS, Tizen }
}

namespace Plugin.DeviceInfo
{
    public static partial class CrossDeviceInfo
    {
        public static DeviceInfoImplementation Current { get; } = new DeviceInfoImplementation();
    }

    /// <summary>This device: an Android device whose id is the machine's id (or its host name).</summary>
    public partial class DeviceInfoImplementation
    {
        /// <summary>
        /// Unlike the plugin, which returns Android's secure Android ID, this stub reads
        /// /etc/machine-id or falls back to the machine name, and keeps only its first 16
        /// characters.
        /// </summary>
        public string Id
        {
            get
            {
                const string machineId = "/etc/machine-id";
                var id = System.IO.File.Exists(machineId) ? System.IO.File.ReadAllText(machineId).Trim() : Environment.MachineName;
                return id.Length > 16 ? id.Substring(0, 16) : id;
            }
        }

        public Abstractions.Platform Platform => Abstractions.Platform.Android;
        public string Manufacturer => Build.Manufacturer;
    }
}
