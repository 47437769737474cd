// Stand-in for Android.Util (Mono.Android): attribute sets read from layout XML, display metrics and Log.
using System;
using System.Collections.Generic;

namespace Android.Util
{
    public partial interface IAttributeSet
    {
        string GetAttributeValue(string namespaceUri, string name);
    }

    /// <summary>The attributes of one layout XML element, keyed by their local name.</summary>
    public partial class XmlAttributeSet : IAttributeSet
    {
        public XmlAttributeSet(IDictionary<string, string> values) { Values = new Dictionary<string, string>(values); }
        public Dictionary<string, string> Values { get; }
        /// <summary>
        /// namespaceUri is ignored in this stub; Android matches the name within that namespace.
        /// </summary>
        public string GetAttributeValue(string namespaceUri, string name) => Values.TryGetValue(name, out var v) ? v : null;
    }

    public partial class DisplayMetrics
    {
        public float Density { get; set; } = 1f;
        public int WidthPixels { get; set; } = 1920;
        public int HeightPixels { get; set; } = 1080;
    }

    public partial class TypedValue : Java.Lang.Object
    {
        public int Data { get; set; }
    }

    public static partial class Log
    {
        public static readonly List<string> Lines = new List<string>();
        /// <summary>
        /// Goes to Lines, not logcat, and returns 0 where Android returns the bytes written.
        /// </summary>
        static int Write(string level, string tag, string msg) { lock (Lines) { Lines.Add($"{level}/{tag}: {msg}"); } return 0; }
        public static int Debug(string tag, string msg) => Write("D", tag, msg);
        public static int Info(string tag, string msg) => Write("I", tag, msg);
        public static int Info(string tag, string msg, Java.Lang.Throwable tr) => Write("I", tag, msg + " " + tr.Message);
        public static int Warn(string tag, string msg) => Write("W", tag, msg);
        public static int Warn(string tag, string msg, Java.Lang.Throwable tr) => Write("W", tag, msg + " " + tr.Message);
        public static int Error(string tag, string msg, Java.Lang.Throwable tr) => Write("E", tag, msg + " " + tr.Message);
        public static int Error(string tag, string msg) => Write("E", tag, msg);
    }
}
