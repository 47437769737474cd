using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using XamSvg.Abstractions;

namespace XamSvg.Shared
{
    /// <summary>
    /// An SVG to load: a source string that a registered scheme handler claims (its path is what
    /// follows the scheme), or else a file path.
    /// </summary>
    public class SvgSource : ISvgSource
    {
        public static List<ISchemeHandler> SchemeHandlers { get; } = new List<ISchemeHandler>();

        readonly string _source;

        /// <summary>res/drawable/{id}.svg, as SvgImageView names a raw resource id, is read as resource:{id}.</summary>
        public SvgSource(string source)
        {
            var id = Regex.Match(source ?? "", @"^res/drawable/(\d+)\.svg$");
            _source = id.Success ? Scheme.Resources + id.Groups[1].Value : source;
        }

        /// <summary>Found on each use, so that handlers registered after this source was made count.</summary>
        ISchemeHandler Handler => _source == null ? null : SchemeHandlers.Find(handler => handler.GetPath(_source) != null);

        public string Path => Handler?.GetPath(_source) ?? _source;

        /// <summary>The SVG text, or null when it cannot be found; the caller disposes the reader.</summary>
        public async Task<TextReader> GetReaderAsync(CancellationToken cancel)
        {
            var handler = Handler;
            if (handler != null)
            {
                var text = handler.IsAsync ? await handler.LoadAsync(this, cancel) : handler.Load(this);
                return text == null ? null : new StringReader(text);
            }
            return File.Exists(Path) ? new StreamReader(Path, true) : null;
        }

        public override string ToString() => _source;
    }
}
