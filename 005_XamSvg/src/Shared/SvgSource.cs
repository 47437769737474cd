using System.Collections.Generic;
using System.IO;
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
        ISchemeHandler _handler;
        string _path;

        public SvgSource(string source)
        {
            _source = source;
        }

        /// <summary>Read when first asked for, so that handlers registered after this source was made count.</summary>
        public string Path
        {
            get
            {
                if (_path == null)
                {
                    _handler = SchemeHandlers.Find(handler => _source != null && handler.GetPath(_source) != null);
                    _path = _handler?.GetPath(_source) ?? _source;
                }
                return _path;
            }
        }

        /// <summary>The SVG text, or null when it cannot be found; the caller disposes the reader.</summary>
        public async Task<TextReader> GetReaderAsync(CancellationToken cancel)
        {
            if (Path != null && _handler != null)
            {
                var text = _handler.IsAsync ? await _handler.LoadAsync(this, cancel) : _handler.Load(this);
                return text == null ? null : new StringReader(text);
            }
            return File.Exists(Path) ? new StreamReader(Path, true) : null;
        }

        public override string ToString() => _source;
    }
}
