/*
 * Drives one Android Paint for the SVG renderer. SetStyleMode resets it to an anti-aliased fill or
 * stroke and drops that mode's gradient. Color, opacity and stroke options are then layered on
 * top, and the Apply*Shader methods attach a gradient shader sized to the shape's bounds. Since
 * SetStyleMode calls Reset, anything set on the paint before it is lost.
 */
using System.Drawing;
using Android.Graphics;
using Paint = global::Android.Graphics.Paint;
using Color = global::Android.Graphics.Color;
using XamSvg;
using XamSvg.Shared.Cross;

namespace XamSvg.Internals
{
	internal class PaintConfigurator : PaintConfiguratorBase
	{
		/// <summary>
		/// Indexed by the LineCap value cast to int, so this order has to follow the LineCap enum's
		/// order; mJoinMap works the same way for LineJoin.
		/// </summary>
		private static readonly Paint.Cap[] mCapMap = { Paint.Cap.Round, Paint.Cap.Square, Paint.Cap.Butt };
		private static readonly Paint.Join[] mJoinMap = { Paint.Join.Miter, Paint.Join.Round, Paint.Join.Bevel };

		public PaintConfigurator(ISvgColorMapper pMapper) : base(pMapper)
		{
			paint = new Paint();
			// Starting the opacity at 1 leaves the colour alpha unchanged.
			opacity = 1;
		}

		public Paint GetPaint()
		{
			return paint;
		}

		protected override void SetStyleMode(bool fillPaint)
		{
			Paint.Style curStaticStyle = fillPaint ? Paint.Style.Fill : Paint.Style.Stroke;

			paint.Reset();
			paint.AntiAlias = true;
			paint.SetStyle(curStaticStyle);

			// Reset gradient
			if (fillPaint) {
				fillGradient = null;
			}
			else {
				strokeGradient = null;
			}
		}

		public void ApplyFillShader(RectangleF pBounds)
		{
			if (fillGradient == null) {
				return;
			}

			paint.SetShader(fillGradient.CreateShader(pBounds));
		}

		public void ApplyStrokeShader(RectangleF pBounds)
		{
			if (strokeGradient == null) {
				return;
			}

			paint.SetShader(strokeGradient.CreateShader(pBounds));
		}

		protected override void ApplyStrokeOptions(float? pWidth, LineCap? pLineCap, LineJoin? pLineJoin)
		{
			if (pWidth.HasValue)
				paint.StrokeWidth = pWidth.Value;

			if (pLineCap.HasValue)
				paint.StrokeCap = mCapMap[(int)pLineCap.Value];

			if (pLineJoin.HasValue)
				paint.StrokeJoin = mJoinMap[(int)pLineJoin.Value];
		}

		protected override void ApplyColor(CxColor pColor, bool pFillPaint)
		{
			Color color = new Android.Graphics.Color((int)pColor);
			paint.Color = color;
			// Scales the color's own alpha by the last opacity: alpha 200 with opacity 0.5 gives
			// 100.
			paint.Alpha = (int)(color.A * opacity);
		}

		protected override void ApplyOpacity(float pOpacity)
		{
			opacity = pOpacity;
			// Overwrites alpha from opacity alone, so 0.5 gives 127 after truncation; a color
			// applied afterwards multiplies this opacity into its own alpha instead.
			paint.Alpha = (int)(pOpacity * 255);
		}

		public BlurEffect CreateBlur(System.Collections.Generic.Dictionary<string, string> pBlurAttributes )
		{
			return new BlurEffect(pBlurAttributes);
		}
	}
}
