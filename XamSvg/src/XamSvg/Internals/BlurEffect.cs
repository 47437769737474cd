using Android.Graphics;

namespace XamSvg.Internals
{
	internal interface IPaintEffect
	{
		void ApplyTo(Paint paint);
	}
}

namespace XamSvg.Internals
{
	// http://www.w3.org/TR/SVG/filters.html#feGaussianBlur
	internal class BlurEffect : BlurBase, IPaintEffect
	{
		private readonly BlurMaskFilter mBlurMaskFilter;

		public BlurEffect( System.Collections.Generic.Dictionary<string, string> pBlurAttributes) : base(pBlurAttributes)
		{
			// Beware !!!
			// https://en.wikipedia.org/wiki/Gaussian_blur
			// The standard-deviation value, which corresponds to the parameter r of the Gaussian function and represents the blur amount.
			float blurStrength = this.StdDeviation * 2;

			// One mask filter is built per effect and shared by every paint it is applied to.
			mBlurMaskFilter = new BlurMaskFilter(blurStrength, BlurMaskFilter.Blur.Normal);
		}

		public void ApplyTo( Paint p )
		{
			// This replaces any mask filter already set on the paint.
			p.SetMaskFilter(mBlurMaskFilter);
		}
	}
}
