using System;
using System.IO;
using System.Threading;
using System.Xml;
using Microsoft.Extensions.Logging;
using XamSvg.Internals;
using XamSvg.Shared;
using XamSvg.Shared.Cross;
using XamSvg.Shared.Utils;

namespace XamSvg
{
    public static partial class SvgLowLevelFactory
    {
        /// <summary>
        /// Reads SVG text into an <see cref="Svg"/>: its shapes recorded in a Picture, with colours
        /// mapped; null (and a warning in the log) when the text is not a drawable SVG.
        /// </summary>
        public static Svg? GetSvg(TextReader reader, ISvgColorMapper colorMapper = default, IMatrix viewportTransform = default, CancellationToken cancel = default)
        {
            using var trace = new TraceScope(nameof(GetSvg));
            var element = new PictureElement { ColorMapper = colorMapper, ViewportTransform = viewportTransform };
            try
            {
                element.Parse(XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore }), cancel);
            }
            catch (Exception e)
            {
                Config.NativeLogger.LogWarning(e, "Svg not read");
                return null;
            }
            return element.ParseSucceeded ? new Svg(element.Picture, element.DefinedBounds, element.ComputedBounds, element.RenderTransform) : null;
        }
    }
}
