using System;
using System.Collections.Generic;
using System.Globalization;

namespace XamSvg.Shared.Cross
{
    /// <summary>A platform colour that the shared code fills in from a packed ARGB value.</summary>
    public interface IColor
    {
        void SetColor(uint argb);
    }

    /// <summary>A colour as packed ARGB, 0xAARRGGBB.</summary>
    public readonly struct CxColor
    {
        /// <summary>Makes the platform colour; Setup.InitSvgLib sets it.</summary>
        public static Func<IColor> CreateColor { get; set; }

        public CxColor(uint argb) { Argb = argb; }

        public uint Argb { get; }

        public static explicit operator int(CxColor color) => (int)color.Argb;
        public static explicit operator uint(CxColor color) => color.Argb;

        public override string ToString() => Argb.ToString("X8", CultureInfo.InvariantCulture);
    }

    /// <summary>Replaces the colours of an SVG as it is drawn.</summary>
    public interface ISvgColorMapper
    {
        CxColor Map(CxColor color);
    }

    /// <summary>
    /// Maps each colour that equals a "from" colour (alpha aside) to its "to" colour; the drawn
    /// colour keeps its own alpha unless "to" gives one.
    /// </summary>
    public class SvgColorMapper : ISvgColorMapper
    {
        readonly List<(uint From, uint To, bool ToHasAlpha)> _maps = new List<(uint, uint, bool)>();

        public void Add(uint fromRgb, uint to, bool toHasAlpha) => _maps.Add((fromRgb & 0xFFFFFF, to, toHasAlpha));

        public CxColor Map(CxColor color)
        {
            foreach (var map in _maps)
            {
                if ((color.Argb & 0xFFFFFF) == map.From)
                {
                    return new CxColor(map.ToHasAlpha ? map.To : (color.Argb & 0xFF000000) | (map.To & 0xFFFFFF));
                }
            }
            return color;
        }
    }

    public static class SvgColorMapperFactory
    {
        /// <summary>
        /// Reads "from=to" pairs of hex colours (RRGGBB or AARRGGBB, "#" optional) separated by ";",
        /// e.g. "000000=FF0000;#FFFFFF=80FFFFFF". Null or blank gives no mapper; any other form
        /// throws a FormatException.
        /// </summary>
        public static ISvgColorMapper FromString(string colorMapping)
        {
            if (string.IsNullOrWhiteSpace(colorMapping))
                return null;
            var mapper = new SvgColorMapper();
            foreach (var pair in colorMapping.Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                var colors = pair.Split('=');
                if (colors.Length != 2)
                    throw new FormatException($"Color mapping \"{pair}\" is not from=to");
                var to = colors[1].Trim().TrimStart('#');
                mapper.Add(ParseHex(colors[0]), ParseHex(to), to.Length == 8);
            }
            return mapper;
        }

        static uint ParseHex(string color)
        {
            var hex = color.Trim().TrimStart('#');
            if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var value))
                throw new FormatException($"Color \"{color}\" is not RRGGBB or AARRGGBB");
            return hex.Length == 6 ? 0xFF000000 | value : value;
        }
    }

    public enum LineCap { Round, Square, Butt }

    public enum LineJoin { Miter, Round, Bevel }
}
