/*
 * Grid layout that forces itself square, using the smaller of the width and height it is offered.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace PridaVan.AndroidController.CustomControls
{
    [global::System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = false)]
    public class SquareGridLayout : GridLayout
    {
        public SquareGridLayout(Context context, IAttributeSet attrs) : base(context, attrs)

        {
        }

        public SquareGridLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        /// <summary>
        /// The base measure runs first so the children are measured; the final size comes from the
        /// specs alone, so an offer of 400 by 300 gives 300 by 300.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);

            var width = MeasureSpec.GetSize(widthMeasureSpec);
            var height = MeasureSpec.GetSize(heightMeasureSpec);
            var dimensions = width > height ? height : width;


            SetMeasuredDimension(dimensions, dimensions);


        }
    }
}
