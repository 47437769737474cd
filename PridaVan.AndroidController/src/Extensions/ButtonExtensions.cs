/*
 * Maps touch actions onto a button's pressed state so the button can be drawn pressed while a
 * finger is down.
 */
using Android.Views;
using Android.Widget;

namespace PridaVan.AndroidController.Extensions
{
    /// <summary>
    /// Extensions for Button
    /// </summary>
    public static class ButtonExtensions
    {
        /// <summary>
        /// Interprets ACTION_DOWN, ACTION_UP & ACTION_CANCEL of <see cref="MotionEventActions"/> as a button state
        /// </summary>
        /// <param name="button"></param>
        /// <param name="action"></param>
        public static void UpdateState(this Button button, MotionEventActions action)
        {
            // Only Down, Up and Cancel change the state. Move and pointer-down or pointer-up
            // actions leave Pressed as it was.
            switch (action)
            {
                case MotionEventActions.Down:
                    button.Pressed = true;
                    break;
                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                    button.Pressed = false;
                    break;
            }
        }
    }
}
