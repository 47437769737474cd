using Android.Graphics;

namespace XamSvg.Internals
{
	internal class BitmapElement : Renderer
	{
		public BitmapElement(int pWidth, int pHeight)
		{
			bitmapWidth = pWidth;
			bitmapHeight = pHeight;
		}

		public Bitmap GetRenderedBitmap()
		{
			// Returns null unless parsing succeeded, whatever bitmap holds.
			if (!base.ParseSucceeded) {
				return null;
			}

			return bitmap;
		}

		public override void Finish()
		{
		}
	}
}
