// Stand-in for Xamarin.Essentials (the served 1.8.1 has no working net10.0 build): Preferences kept in a JSON
// file, VersionTracking from the app's manifest version, Platform, MainThread, Connectivity and Vibration.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text.Json;
using System.Threading;
using Android.App;
using Android.OS;

namespace Xamarin.Essentials
{
    /// <summary>Key/value preferences in a JSON file (FilePath, next to the app by default).</summary>
    public static partial class Preferences
    {
        static readonly object Sync = new object();
        public static string FilePath { get; set; } = Path.Combine(AppContext.BaseDirectory, "shared_prefs.json");

        static Dictionary<string, JsonElement> Load()
            => File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();

        static T Get<T>(string key, T defaultValue)
        {
            lock (Sync)
            {
                return Load().TryGetValue(key, out var value) ? value.Deserialize<T>() : defaultValue;
            }
        }

        static void Set<T>(string key, T value)
        {
            lock (Sync)
            {
                var values = Load();
                values[key] = JsonSerializer.SerializeToElement(value);
                File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
            }
        }

        public static string Get(string key, string defaultValue) => Get<string>(key, defaultValue);
        public static bool Get(string key, bool defaultValue) => Get<bool>(key, defaultValue);
        public static int Get(string key, int defaultValue) => Get<int>(key, defaultValue);
        public static void Set(string key, string value) => Set<string>(key, value);
        public static void Set(string key, bool value) => Set<bool>(key, value);
        public static void Set(string key, int value) => Set<int>(key, value);
    }

    /// <summary>Secure storage: kept beside the preferences under its own key prefix.</summary>
    public static partial class SecureStorage
    {
        public static System.Threading.Tasks.Task<string> GetAsync(string key) => System.Threading.Tasks.Task.FromResult(Preferences.Get("SecureStorage." + key, (string)null));
        public static System.Threading.Tasks.Task SetAsync(string key, string value) { Preferences.Set("SecureStorage." + key, value); return System.Threading.Tasks.Task.CompletedTask; }
    }

    /// <summary>The versions this app has run as, kept in Preferences; the current one is the manifest's versionName.</summary>
    public static partial class VersionTracking
    {
        const string Key = "VersionTracking.Versions";
        static bool? _isFirst;

        public static string CurrentVersion
            => Application.Context.PackageManager.GetPackageInfo(Application.Context.PackageName, 0).VersionName;

        public static bool IsFirstLaunchForCurrentVersion => _isFirst ?? throw new InvalidOperationException("VersionTracking.Track was not called.");

        public static void Track()
        {
            var versions = Preferences.Get(Key, string.Empty).Split('|', StringSplitOptions.RemoveEmptyEntries).ToList();
            _isFirst = !versions.Contains(CurrentVersion);
            if (_isFirst.Value)
            {
                versions.Add(CurrentVersion);
                Preferences.Set(Key, string.Join("|", versions));
            }
        }
    }

    public static partial class Platform
    {
        public static Activity CurrentActivity { get; private set; }
        public static void Init(Activity activity, Bundle bundle) => CurrentActivity = activity;
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults) { }
    }

    /// <summary>The main thread is the one that the host runs the app on (it sets Context).</summary>
    public static partial class MainThread
    {
        public static SynchronizationContext Context { get; set; }
        public static bool IsMainThread => Context == null || SynchronizationContext.Current == Context;

        public static void BeginInvokeOnMainThread(Action action)
        {
            if (IsMainThread)
            {
                action();
            }
            else
            {
                Context.Post(_ => action(), null);
            }
        }
    }

    public enum ConnectionProfile { Unknown = 0, Bluetooth = 1, Cellular = 2, Ethernet = 3, WiFi = 4 }

    /// <summary>The phone's network: Wi-Fi while any network interface of this machine is up.</summary>
    public static partial class Connectivity
    {
        public static IEnumerable<ConnectionProfile> ConnectionProfiles
            => NetworkInterface.GetAllNetworkInterfaces().Any(i => i.OperationalStatus == OperationalStatus.Up || i.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                ? new[] { ConnectionProfile.WiFi }
                : Array.Empty<ConnectionProfile>();
    }

    public partial class FeatureNotSupportedException : NotSupportedException
    {
    }

    /// <summary>Each vibration is recorded with its length.</summary>
    public static partial class Vibration
    {
        public static readonly List<TimeSpan> Vibrations = new List<TimeSpan>();
        public static void Vibrate(TimeSpan duration) { lock (Vibrations) Vibrations.Add(duration); }
    }
}
