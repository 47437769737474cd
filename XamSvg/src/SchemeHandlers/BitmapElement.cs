using Android.Graphics;

namespace SchemeHandlers
{
	internal class BitmapElement : aa
	{
		public BitmapElement(int pWidth, int pHeight)
		{
			an = pWidth;
			ao = pHeight;
		}

		public Bitmap GetRenderedBitmap()
		{
			// Returns null unless parsing succeeded, whatever ap holds.
			if (!base.ParseSucceeded) {
				return null;
			}

			return ap;
		}

		public override void Finish()
		{
		}
	}
}
