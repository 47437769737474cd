// Stand-in for Android.Graphics colours and fonts (Mono.Android): Color with its HSV helpers, Typeface,
// and the colour-filter and pixel-format enums the project names.
using System;

namespace Android.Graphics
{
    /// <summary>A packed ARGB colour, as Android's Color struct.</summary>
    public partial struct Color : IEquatable<Color>
    {
        readonly int _argb;

        public Color(int argb) { _argb = argb; }
        public Color(int r, int g, int b) : this(r, g, b, 255) { }
        public Color(int r, int g, int b, int a) { _argb = (a & 255) << 24 | (r & 255) << 16 | (g & 255) << 8 | (b & 255); }

        public byte A => (byte)(_argb >> 24);
        public byte R => (byte)(_argb >> 16);
        public byte G => (byte)(_argb >> 8);
        public byte B => (byte)_argb;

        public int ToArgb() => _argb;

        public static implicit operator int(Color color) => color._argb;

        public static Color Transparent => new Color(0);
        public static Color Black => new Color(unchecked((int)0xFF000000));
        public static Color White => new Color(unchecked((int)0xFFFFFFFF));
        public static Color DarkGray => new Color(unchecked((int)0xFFA9A9A9));
        public static Color Wheat => new Color(unchecked((int)0xFFF5DEB3));

        /// <summary>Hue in degrees [0, 360), saturation and value in [0, 1].</summary>
        public static void ColorToHSV(Color color, float[] hsv)
        {
            float r = color.R / 255f, g = color.G / 255f, b = color.B / 255f;
            float max = Math.Max(r, Math.Max(g, b)), min = Math.Min(r, Math.Min(g, b)), d = max - min;
            float h = d == 0 ? 0 : max == r ? 60 * (((g - b) / d) % 6) : max == g ? 60 * ((b - r) / d + 2) : 60 * ((r - g) / d + 4);
            hsv[0] = h < 0 ? h + 360 : h;
            hsv[1] = max == 0 ? 0 : d / max;
            hsv[2] = max;
        }

        public static Color HSVToColor(float[] hsv) => HSVToColor(255, hsv);

        public static Color HSVToColor(int alpha, float[] hsv)
        {
            float h = ((hsv[0] % 360) + 360) % 360 / 60f, s = Math.Clamp(hsv[1], 0, 1), v = Math.Clamp(hsv[2], 0, 1);
            float c = v * s, x = c * (1 - Math.Abs(h % 2 - 1)), m = v - c;
            var (r, g, b) = (int)h switch { 0 => (c, x, 0f), 1 => (x, c, 0f), 2 => (0f, c, x), 3 => (0f, x, c), 4 => (x, 0f, c), _ => (c, 0f, x) };
            return new Color((int)Math.Round((r + m) * 255), (int)Math.Round((g + m) * 255), (int)Math.Round((b + m) * 255), alpha);
        }

        public bool Equals(Color other) => _argb == other._argb;
        public override bool Equals(object obj) => obj is Color c && Equals(c);
        public override int GetHashCode() => _argb;
        public static bool operator ==(Color a, Color b) => a._argb == b._argb;
        public static bool operator !=(Color a, Color b) => a._argb != b._argb;
        public override string ToString() => $"#{(uint)_argb:X8}";
    }

    public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

    /// <summary>A font is not drawn here; it keeps its family name and style.</summary>
    public partial class Typeface : Java.Lang.Object
    {
        public string FamilyName { get; private set; }
        public TypefaceStyle Style { get; private set; }

        public static Typeface Create(string familyName, TypefaceStyle style) => new Typeface { FamilyName = familyName, Style = style };
    }

    public partial class PorterDuff : Java.Lang.Object
    {
        /// <summary>
        /// Fourteen modes only: Android's PorterDuff.Mode also has Darken, Lighten, Add and
        /// Overlay, which are absent here.
        /// </summary>
        public enum Mode { Clear, Src, Dst, SrcOver, DstOver, SrcIn, DstIn, SrcOut, DstOut, SrcAtop, DstAtop, Xor, Multiply, Screen }
    }

    /// <summary>
    /// Android's BlendMode also has Darken, Lighten, Overlay, Hue, Saturation, Color, Luminosity
    /// and more, which this stub lacks.
    /// </summary>
    public enum BlendMode { Clear, Src, Dst, SrcOver, DstOver, SrcIn, DstIn, SrcOut, DstOut, SrcAtop, DstAtop, Xor, Multiply, Screen }

    /// <summary>PixelFormat values, as Xamarin's Format enum.</summary>
    public enum Format { Unknown = 0, Translucent = -3, Transparent = -2, Opaque = -1 }

    public partial class ColorFilter : Java.Lang.Object
    {
    }

    public partial class BlendModeColorFilter : ColorFilter
    {
        public BlendModeColorFilter(Color color, BlendMode mode) { Color = color; Mode = mode; }
        public Color Color { get; }
        public BlendMode Mode { get; }
    }

    public partial class PorterDuffColorFilter : ColorFilter
    {
        public PorterDuffColorFilter(Color color, PorterDuff.Mode mode) { Color = color; Mode = mode; }
        public Color Color { get; }
        public PorterDuff.Mode Mode { get; }
    }
}
