/*
 * Holds an Android Color that SetColor fills from a packed 32-bit ARGB value through IColor.
 */
using Android.Graphics;
using XamSvg.Shared.Cross;

namespace XamSvg
{
    public class AndroidColor : IColor
    {
        public Color Color;

        public void SetColor(uint argb)
        {
            Color = new Color((int)argb);
        }
    }
}
