// Stand-in for Android.Content, Android.Content.Res and Android.Content.PM (Mono.Android): contexts, intents,
// and the app's resources, read from its Resources/values XML and Resources/raw files next to the built app.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content.PM;
using Android.Content.Res;
using Android.Util;

namespace Android.Content
{
    public abstract partial class Context : Java.Lang.Object
    {
        public const string WifiService = "wifi";

        protected Context() { }
        protected Context(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }

        public virtual Resources Resources => Resources.Current;
        public virtual Resources.Theme Theme => Resources.Current.AppTheme;
        public virtual Context ApplicationContext => Android.App.Application.Context;
        public virtual string PackageName => Resources.Current.PackageName;
        public virtual PackageManager PackageManager { get; } = new PackageManager();
        public string GetString(int resId) => Resources.GetString(resId);
        /// <summary>
        /// Only "wifi" gives a service here, a new WifiManager, and any other name gives null,
        /// while Android returns its service for every known name.
        /// </summary>
        public virtual Java.Lang.Object GetSystemService(string name) => name == WifiService ? new Android.Net.Wifi.WifiManager() : null;
        public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs) => new TypedArray(set, attrs);
        /// <summary>
        /// defStyleAttr and defStyleRes are ignored here, so values come only from the element's
        /// own attributes, while Android also applies the default style and the theme.
        /// </summary>
        public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes) => new TypedArray(set, attrs);
        /// <summary>Styles are not read: every attribute takes its default.</summary>
        public TypedArray ObtainStyledAttributes(int resid, int[] attrs) => new TypedArray(null, attrs);

        /// <summary>Activities started: the host records each intent instead of opening another app.</summary>
        public static readonly List<Intent> StartedActivities = new List<Intent>();
        public virtual void StartActivity(Intent intent) { lock (StartedActivities) StartedActivities.Add(intent); }
    }

    public partial class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraIntent = "android.intent.extra.INTENT";

        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public string Action { get; }
        public Android.Net.Uri Data { get; private set; }
        public string Package { get; private set; }
        public Dictionary<string, object> Extras { get; } = new Dictionary<string, object>();
        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
        public Intent SetPackage(string packageName) { Package = packageName; return this; }
        public Intent PutExtra(string name, string value) { Extras[name] = value; return this; }
        public Intent PutExtra(string name, string[] value) { Extras[name] = value; return this; }
        /// <summary>
        /// The title is dropped here, while Android stores it in the chooser as its title extra.
        /// </summary>
        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser.Extras[ExtraIntent] = target;
            return chooser;
        }
        public override string ToString() => $"{Action} {Data} {Package} " + string.Join(" ", Extras.Select(e => e.Key + "=" + (e.Value is string[] a ? string.Join(",", a) : e.Value)));
    }
}

namespace Android.Net
{
    public partial class Uri : Java.Lang.Object
    {
        readonly string _text;
        Uri(string text) { _text = text; }
        public static Uri Parse(string text) => new Uri(text);
        public override string ToString() => _text;
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges { Orientation = 128, ScreenSize = 1024 }
    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }
    public enum Permission { Denied = -1, Granted = 0 }

    public partial class PackageInfo : Java.Lang.Object
    {
        public string VersionName { get; set; }
        public int VersionCode { get; set; }
    }

    /// <summary>Reads the version from the app's AndroidManifest.xml next to the built app.</summary>
    public partial class PackageManager : Java.Lang.Object
    {
        /// <summary>
        /// packageName and flags are ignored here, so any name gets the app's own manifest version,
        /// with version code 0 when the attribute is missing or not a number. Android throws for an
        /// unknown package.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            var manifest = Resources.Current.Manifest;
            XNamespace android = "http://schemas.android.com/apk/res/android";
            return new PackageInfo
            {
                VersionName = (string)manifest?.Attribute(android + "versionName"),
                VersionCode = int.TryParse((string)manifest?.Attribute(android + "versionCode"), out var code) ? code : 0,
            };
        }
    }
}

namespace Android.Content.Res
{
    public enum Orientation { Undefined = 0, Portrait = 1, Landscape = 2 }

    public partial class Configuration : Java.Lang.Object
    {
        /// <summary>
        /// Starts as landscape and never follows the device here, while Android reports the current
        /// orientation.
        /// </summary>
        public Orientation Orientation { get; set; } = Orientation.Landscape;
    }

    /// <summary>
    /// The app's resources: ids come from the app's Resource class (found beside the Application class),
    /// values from Resources/values/*.xml copied next to the built app.
    /// </summary>
    public partial class Resources : Java.Lang.Object
    {
        static Resources _current;
        public static Resources Current => _current ??= new Resources();

        public static string Directory => Path.Combine(AppContext.BaseDirectory, "Resources");
        readonly Dictionary<int, (string Type, string Name)> _names = new Dictionary<int, (string, string)>();
        readonly Dictionary<string, XElement> _values = new Dictionary<string, XElement>();

        public Configuration Configuration { get; } = new Configuration();
        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();
        public Theme AppTheme { get; }
        public XElement Manifest { get; }
        public string PackageName => (string)Manifest?.Attribute("package");

        Resources()
        {
            AppTheme = new Theme(this);
            var manifest = Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml");
            if (File.Exists(manifest))
            {
                Manifest = XElement.Load(manifest);
                var theme = (string)Manifest.Element("application")?.Attribute(XNamespace.Get("http://schemas.android.com/apk/res/android") + "theme");
                AppTheme.StyleName = theme?.Substring(theme.IndexOf('/') + 1);
            }
            var values = Path.Combine(Directory, "values");
            if (System.IO.Directory.Exists(values))
            {
                foreach (var file in System.IO.Directory.GetFiles(values, "*.xml"))
                {
                    foreach (var item in XElement.Load(file).Elements())
                    {
                        var type = item.Name.LocalName == "item" ? (string)item.Attribute("type") : item.Name.LocalName;
                        _values[type + "/" + (string)item.Attribute("name")] = item;
                    }
                }
            }
        }

        /// <summary>The Resource class of the assembly that holds the running Application.</summary>
        public static Type ResourceClass
        {
            get
            {
                var app = Android.App.Application.Context?.GetType();
                return app?.Assembly.GetType(app.Namespace + ".Resource");
            }
        }

        public (string Type, string Name) GetName(int id)
        {
            lock (_names)
            {
                if (_names.Count == 0 && ResourceClass != null)
                {
                    foreach (var nested in ResourceClass.GetNestedTypes())
                    {
                        foreach (var field in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                        {
                            _names.TryAdd((int)field.GetValue(null), (nested.Name.ToLowerInvariant(), field.Name));
                        }
                    }
                }
                if (_names.TryGetValue(id, out var name))
                {
                    return name;
                }
            }
            throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
        }

        /// <summary>The id of the app's resource TYPE/NAME, or 0.</summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            // defPackage is ignored and only the app's Resource class is searched, so framework
            // resources and Android's "type/name" form of the name give 0 here.
            var field = ResourceClass?.GetNestedTypes().FirstOrDefault(t => t.Name.ToLowerInvariant() == defType)?.GetField(name);
            return field == null ? 0 : (int)field.GetValue(null);
        }

        /// <summary>The file Resources/raw/NAME.* of a raw resource.</summary>
        public Stream OpenRawResource(int id)
        {
            var name = GetName(id).Name;
            var raw = Path.Combine(Directory, "raw");
            var file = System.IO.Directory.Exists(raw) ? System.IO.Directory.GetFiles(raw, name + ".*").FirstOrDefault() : null;
            return file == null ? throw new NotFoundException("raw resource " + name) : File.OpenRead(file);
        }

        public XElement GetValue(int id, string type)
        {
            var name = GetName(id);
            if (_values.TryGetValue(type + "/" + name.Name, out var value))
            {
                return value;
            }
            throw new NotFoundException($"{type} resource {name.Name}");
        }

        public string GetString(int id) => GetValue(id, "string").Value.Replace("\\'", "'").Replace("\\n", "\n");

        /// <summary>
        /// A drawable from Resources/drawable/NAME.xml (layer-list with item ids, shape with a solid colour);
        /// any other drawable of the app is a blank placeholder.
        /// </summary>
        public Android.Graphics.Drawables.Drawable GetDrawable(int id, Theme theme)
        {
            // The theme is ignored here, while Android uses it to resolve theme attributes inside
            // the drawable.
            var file = Path.Combine(Directory, "drawable", GetName(id).Name + ".xml");
            return File.Exists(file) ? Drawable(XElement.Load(file)) : new Android.Graphics.Drawables.ColorDrawable(new Android.Graphics.Color(0));
        }

        Android.Graphics.Drawables.Drawable Drawable(XElement element)
        {
            XNamespace android = "http://schemas.android.com/apk/res/android";
            switch (element.Name.LocalName)
            {
                case "layer-list":
                    var items = element.Elements("item").ToList();
                    var layers = new Android.Graphics.Drawables.LayerDrawable(items.Select(i => Drawable(i.Elements().First())).ToArray());
                    for (var i = 0; i < items.Count; i++)
                    {
                        var itemId = (string)items[i].Attribute(android + "id");
                        var field = itemId == null ? null : ResourceClass?.GetNestedType("Id")?.GetField(itemId.Substring(itemId.IndexOf('/') + 1));
                        layers.SetId(i, field == null ? -1 : (int)field.GetValue(null));
                    }
                    return layers;
                case "shape":
                    // Only the shape kind and a solid colour are read here, so strokes, corners,
                    // gradients, padding and size, which Android applies, have no effect.
                    var shape = new Android.Graphics.Drawables.GradientDrawable();
                    shape.SetShape((string)element.Attribute(android + "shape") == "oval" ? Android.Graphics.Drawables.GradientDrawable.Oval : Android.Graphics.Drawables.GradientDrawable.Rectangle);
                    var solid = (string)element.Element("solid")?.Attribute(android + "color");
                    if (solid != null)
                    {
                        shape.SetColor(ParseColor(ResolveReference(solid, "color")));
                    }
                    return shape;
                default:
                    return new Android.Graphics.Drawables.ColorDrawable(new Android.Graphics.Color(0));
            }
        }

        /// <summary>A colour value of any resource type, as Android reads a drawable whose value is a colour.</summary>
        public int GetColor(int id) => ParseColor(ResolveReference(GetValue(id, GetName(id).Type).Value.Trim(), "color"));

        /// <summary>Follows "@color/x" references to the final text.</summary>
        public string ResolveReference(string text, string type)
        {
            while (text.StartsWith("@") && _values.TryGetValue(text.Substring(1), out var value))
            {
                text = value.Value.Trim();
            }
            return text;
        }

        public static int ParseColor(string text)
        {
            var hex = text.TrimStart('#');
            if (hex.Length == 3 || hex.Length == 4)
            {
                hex = string.Concat(hex.Select(c => new string(c, 2)));
            }
            var value = Convert.ToUInt32(hex, 16);
            return (int)(hex.Length == 6 ? 0xFF000000 | value : value);
        }

        public sealed partial class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message) { }
        }

        /// <summary>The app's theme: attributes are looked up in the application's style and its parents.</summary>
        public partial class Theme : Java.Lang.Object
        {
            readonly Resources _resources;
            public Theme(Resources resources) { _resources = resources; }
            public string StyleName { get; set; }

            /// <summary>
            /// resolveRefs is ignored here and only Data is set, always as a colour, while Android
            /// fills the value's type and other fields for any kind of value. Only the app's own
            /// styles are searched.
            /// </summary>
            public bool ResolveAttribute(int resId, TypedValue outValue, bool resolveRefs)
            {
                var attr = _resources.GetName(resId).Name;
                for (var style = StyleName; style != null;)
                {
                    if (!_resources._values.TryGetValue("style/" + style, out var element))
                    {
                        break;
                    }
                    var item = element.Elements("item").FirstOrDefault(i => ((string)i.Attribute("name")).Split(':').Last() == attr);
                    if (item != null)
                    {
                        outValue.Data = ParseColor(_resources.ResolveReference(item.Value.Trim(), "color"));
                        return true;
                    }
                    style = (string)element.Attribute("parent") ?? (style.Contains('.') ? style.Substring(0, style.LastIndexOf('.')) : null);
                }
                return false;
            }
        }
    }

    /// <summary>Styleable attributes of one XML element; the indexes point into the Resource.Styleable array.</summary>
    public partial class TypedArray : Java.Lang.Object
    {
        readonly IAttributeSet _set;
        readonly int[] _attrs;
        internal TypedArray(IAttributeSet set, int[] attrs) { _set = set; _attrs = attrs; }

        string Raw(int index)
        {
            if (_set == null || index < 0 || index >= _attrs.Length)
            {
                return null;
            }
            var name = Resources.Current.GetName(_attrs[index]).Name;
            return _set.GetAttributeValue(null, name);
        }

        /// <summary>
        /// Reads only the leading digits and dot here and scales them by the display density
        /// whatever the unit, so "10px" and "10sp" both give 10 × density. Android converts each
        /// unit by its own factor.
        /// </summary>
        public float GetDimension(int index, float defValue)
        {
            var raw = Raw(index);
            return raw == null ? defValue : float.Parse(new string(raw.TakeWhile(c => char.IsDigit(c) || c == '.').ToArray()), System.Globalization.CultureInfo.InvariantCulture) * Resources.Current.DisplayMetrics.Density;
        }

        public float GetFloat(int index, float defValue)
        {
            var raw = Raw(index);
            return raw == null ? defValue : float.Parse(raw, System.Globalization.CultureInfo.InvariantCulture);
        }

        public string GetString(int index) => Raw(index);
        public bool GetBoolean(int index, bool defValue) => Raw(index) is string raw ? bool.Parse(raw) : defValue;
        public int GetInt(int index, int defValue) => Raw(index) is string raw ? int.Parse(raw, System.Globalization.CultureInfo.InvariantCulture) : defValue;
        public int GetInteger(int index, int defValue) => GetInt(index, defValue);

        /// <summary>The id of a reference such as @raw/NAME, else the default.</summary>
        public int GetResourceId(int index, int defValue)
        {
            var raw = Raw(index);
            return raw?.StartsWith("@") == true ? Resources.Current.GetIdentifier(raw.Substring(raw.IndexOf('/') + 1), raw.Substring(1, raw.IndexOf('/') - 1), null) : defValue;
        }

        /// <summary>
        /// Does nothing here, while Android returns the array to a pool, after which it must not be
        /// read.
        /// </summary>
        public void Recycle() { }
    }
}

namespace Android.Net.Wifi
{
    /// <summary>The phone's Wi-Fi: a multicast lock only records that it is held.</summary>
    public partial class WifiManager : Java.Lang.Object
    {
        public MulticastLock CreateMulticastLock(string tag) => new MulticastLock();

        public partial class MulticastLock : Java.Lang.Object
        {
            public bool IsHeld { get; private set; }
            public void Acquire() => IsHeld = true;
        }
    }
}
