/*
 * Relative layout that forces itself square, using the smaller of the width and height it is
 * offered.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace PridaVan.AndroidController.CustomControls
{
    [global::System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = false)]
    public class SquareRelativeLayout : RelativeLayout
    {
        public SquareRelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public SquareRelativeLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        /// <summary>
        /// The base measure runs first so the children are measured, then the square is taken from
        /// the spec sizes: 720 by 500 offered gives 500 by 500.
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
