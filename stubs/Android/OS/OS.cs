// Stand-in for Android.OS (Mono.Android): Bundle and Build.
using System;
using System.Collections.Generic;

namespace Android.OS
{
    public partial class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        public void PutString(string key, string value) => _values[key] = value;
        public string GetString(string key) => _values.TryGetValue(key, out var v) ? v as string : null;
        public void PutInt(string key, int value) => _values[key] = value;
        /// <summary>
        /// A value of another type throws here; Android's Bundle returns 0 instead.
        /// </summary>
        public int GetInt(string key) => _values.TryGetValue(key, out var v) ? (int)v : 0;
        public void PutBoolean(string key, bool value) => _values[key] = value;
        public bool GetBoolean(string key) => _values.TryGetValue(key, out var v) && (bool)v;
        public bool ContainsKey(string key) => _values.ContainsKey(key);
    }

    public enum BuildVersionCodes { Kitkat = 19, Lollipop = 21, M = 23, N = 24, O = 26, P = 28, Q = 29 }

    public static partial class Build
    {
        /// <summary>
        /// These are fixed, settable values; Android's Build fields are read-only device data.
        /// </summary>
        public static string Manufacturer { get; set; } = "Stand-in";
        public static string Model { get; set; } = "Device";
        public static string Brand { get; set; } = "Stand-in";
        public static string Device { get; set; } = "device";
        public static partial class VERSION
        {
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.Q;
            public static string Release { get; set; } = "10";
        }
    }
}
