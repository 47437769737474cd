/*
 * Holds composite format strings, one per traced event, each with numbered placeholders. A caller
 * must pass at least as many arguments as the highest index plus one, or string.Format throws a
 * FormatException.
 */
namespace XamSvg
{
    /// <summary>
    /// Formats of the trace lines that SvgImageView logs; {0} is the view's SvgId.
    /// </summary>
    internal static class Strings
    {
        internal const string SetSite = "Site set, design mode {0}";
        internal const string MayRecreateImageDrawable = "{0}: may recreate the drawable from {1}";
        internal const string ApplyDrawablesTrace = "{0}: drawables applied, colour mapping {1}, cancelled {2}";
        internal const string CreateDrawablesTrace = "{0}: creating the drawables from {1}";
        internal const string SvgImageViewOnMeasure = "{0}: OnMeasure width {1} {2}, height {3} {4}, fill mode {5}, drawable {6}x{7}";
        internal const string SetMeasuredDimension = "{0}: measured {1}x{2}";
        internal const string OnSizeChanged = "{0}: size changed to {1}x{2}";
        internal const string OnVisualChanged = "{0}: visual size {1}x{2}";
        internal const string OnDraw = "{0}: OnDraw";
        /// <summary>
        /// Needs eleven arguments, {0} to {10}, the most of any format here.
        /// </summary>
        internal const string DrawVisual = "{0}: state {1} draws a {2}x{3} visual in a {4}x{5} view, drawable {6}x{7}, state {8}, image drawable {9}, source {10}";
        /// <summary>
        /// Passes one already formatted text through unchanged.
        /// </summary>
        internal const string TraceLayoutString = "{0}";
        internal const string SetPressed = "{0}: pressed {1}";
        internal const string SetSelected = "{0}: selected {1}";
    }
}
