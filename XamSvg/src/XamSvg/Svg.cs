/*
 * Bundles a recorded Picture with its bounds and render transform. Bounds returns the defined
 * rectangle unless it is empty, and otherwise falls back to the computed one.
 */
using System.Drawing;
using Android.Graphics;
using XamSvg.Shared.Utils;

namespace XamSvg
{
	public class Svg
	{
		public Picture Picture { get; }

		public RectangleF Bounds
		{
			get {
				return DefinedBounds.IsEmpty ? ComputedBounds : DefinedBounds;
			}
		}

		public IMatrix RenderTransform { get; }

		public RectangleF DefinedBounds { get; }

		public RectangleF ComputedBounds { get; }

		public Svg( Picture pPicture, RectangleF pBounds, RectangleF pComputedBounds, IMatrix renderTransform )
		{
			Picture = pPicture;
			DefinedBounds = pBounds;
			ComputedBounds = pComputedBounds;
			RenderTransform = renderTransform;
		}
	}
}
