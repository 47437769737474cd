/*
 * Reads SVG text from Android raw resources for the library's scheme handling. GetPath strips
 * either of two case-insensitive prefixes and returns null when neither matches; LoadAsync turns
 * that path into a resource id and reads the whole resource as text. Only the async route loads
 * anything, since Load throws and IsAsync reports true.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.Content.Res;
using Android.Runtime;
using XamSvg.Abstractions;

namespace SchemeHandlers
{
    class RawResourceSchemeHandler : ISchemeHandler
    {
        public string Scheme => XamSvg.Scheme.Embedded;

        public bool IsAsync
        {
            get { return true; }
        }

        public string GetPath(string schemeString)
        {
            // The prefix test ignores case; the path is whatever follows the prefix,
            // and a bare prefix yields an empty path.
            if (schemeString.StartsWith(XamSvg.Scheme.ANDROID_ASSET, true, System.Globalization.CultureInfo.InvariantCulture))
            {
                if (schemeString.Length > XamSvg.Scheme.ANDROID_ASSET.Length)
                    return schemeString.Substring(XamSvg.Scheme.ANDROID_ASSET.Length);
                return string.Empty;

            }
            // Same as above for Scheme.Resources; null tells the caller this handler does not
            // recognise the string.
            if (schemeString.StartsWith(XamSvg.Scheme.Resources, true, System.Globalization.CultureInfo.InvariantCulture))
            {
                if (schemeString.Length > XamSvg.Scheme.Resources.Length)
                    return schemeString.Substring(XamSvg.Scheme.Resources.Length);
                return string.Empty;
            }
            return null;
        }

        public string Load(ISvgSource source)
        {
            throw new NotSupportedException();
        }

        public async Task<string> LoadAsync(ISvgSource source, CancellationToken cancel)
        {
            var context = global::Android.App.Application.Context;
            // A path of plain digits, with no sign or spaces, is used as the resource id itself;
            // any other path is looked up by name among the app's raw resources, so "logo" gives
            // that resource's id, or 0 if none exists.
            if (!int.TryParse(source.Path, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out var id))
                id = context.Resources?.GetIdentifier(source.Path, "raw", context.PackageName) ?? 0;

            // Id 0 means nothing was found, so the failure is logged and null is returned.
            if (id == 0)
            {
                global::Android.Util.Log.Error("SvgFactory", $"Resource {id} not found");
                return null;
            }
            await using var stream = context.Resources.OpenRawResource(id);
            if (stream == null)
                return null;
            return await new System.IO.StreamReader(stream).ReadToEndAsync();
        }
    }
}
