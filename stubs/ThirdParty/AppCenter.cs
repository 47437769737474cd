// Stand-in for Microsoft.AppCenter, Microsoft.AppCenter.Analytics and Microsoft.AppCenter.Crashes (not served):
// nothing is sent; started services, events and errors are recorded and printed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static partial class AppCenter
    {
        public static readonly List<string> Log = new List<string>();
        public static bool Configured { get; private set; }
        public static Type[] Services { get; private set; } = Array.Empty<Type>();

        /// <summary>
        /// In this stub the app secret is ignored and nothing is sent, whereas App Center starts
        /// the listed services and uploads their data.
        /// </summary>
        public static void Start(string appSecret, params Type[] services)
        {
            Configured = true;
            Services = services;
        }

        internal static void Record(string line)
        {
            lock (Log) Log.Add(line);
            Console.WriteLine("[AppCenter] " + line);
        }

        internal static string Format(IDictionary<string, string> properties)
            => properties == null ? string.Empty : string.Join(", ", properties.Select(p => p.Key + "=" + p.Value));
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public partial class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
            => AppCenter.Record($"event {name} {AppCenter.Format(properties)}");
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public partial class Crashes
    {
        /// <summary>
        /// The attachments are ignored here, unlike App Center Crashes, which sends them along with
        /// the error report.
        /// </summary>
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null, params object[] attachments)
            => AppCenter.Record($"error {exception.GetType().Name}: {exception.Message} {AppCenter.Format(properties)}");
    }
}
