/*
 * Gives per-pointer screen coordinates for touch events, including before API 29, where
 * MotionEvent has no per-index raw getters; the X and Y methods mirror each other.
 */
using Android.OS;
using Android.Views;

namespace PridaVan.AndroidController.Extensions
{
    /// <summary>
    /// Extensions for <see cref="MotionEvent"/>
    /// </summary>
    public static class MotionEventExtensions
    {
        /// <summary>
        /// Gets raw X coordinate for pointerIndex
        /// </summary>
        /// <param name="e"></param>
        /// <param name="pointerIndex"></param>
        /// <returns></returns>
        public static float GetRawXCompat(this MotionEvent e, int pointerIndex)
        {
            if (Build.VERSION.SdkInt < BuildVersionCodes.Q)
            {
                // A negative index yields float.MinValue instead of a coordinate.
                if (pointerIndex < 0)
                    return float.MinValue;
                if (pointerIndex == 0)
                    return e.RawX;
                // The shift between screen and view coordinates is taken from pointer 0 and
                // applied to the requested pointer. For example, RawX 500 and GetX() 120 give an
                // offset of 380, so a pointer at local x 200 maps to 580.
                var offset = e.RawX - e.GetX();
                return e.GetX(pointerIndex) + offset;
            }

            return e.GetRawX(pointerIndex);
        }

        /// <summary>
        ///  Gets raw Y coordinate for pointerIndex
        /// </summary>
        /// <param name="e"></param>
        /// <param name="pointerIndex"></param>
        /// <returns></returns>
        public static float GetRawYCompat(this MotionEvent e, int pointerIndex)
        {
            if (Build.VERSION.SdkInt < BuildVersionCodes.Q)
            {
                if (pointerIndex < 0)
                    return float.MinValue;
                if (pointerIndex == 0)
                    return e.RawY;
                var offset = e.RawY - e.GetY();
                return e.GetY(pointerIndex) + offset;
            }

            return e.GetRawY(pointerIndex);
        }
    }
}
