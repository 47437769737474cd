/*
 * Extension helpers for ImageView: one maps touch actions to the view's pressed state, and the
 * other sets an animated vector drawable through the compat library on devices below API 23.
 */
using Android.OS;
using Android.Support.Graphics.Drawable;
using Android.Widget;
using Android.Views;

public static class ImageViewExtensions
{
    public static void UpdateState(this ImageView button, MotionEventActions action)
    {
        // Any other action, such as Move, leaves the pressed state as it is.
        switch (action)
        {
            case MotionEventActions.Down:
                button.Pressed = true;
                break;
            case MotionEventActions.Up:
            case MotionEventActions.Cancel:
            case MotionEventActions.HoverExit:
                button.Pressed = false;
                break;
        }
    }

    public static void SetRepeatedAnimatedVectorDrawableForAndroid5(this ImageView imageView, Android.Content.Context context, int animatedDrawableResourceId)
    {
        // On API 23 and later this method changes nothing.
        if (Build.VERSION.SdkInt < BuildVersionCodes.M)
        {
            imageView.SetImageDrawable(AnimatedVectorDrawableCompat.Create(context, animatedDrawableResourceId));
        }
    }
}
