/*
 * Adapts a plain Action to the support library's Animatable2Compat callback, which is used with
 * AnimatedVectorDrawableCompat, so code can react when the animation ends.
 */
using System;
using Android.Graphics.Drawables;
using Android.Support.Graphics.Drawable;

namespace PridaVan.AndroidController.BusinessLogic.Wrappers
{
    class AnimationCallbackCompatWrapper : Animatable2CompatAnimationCallback
    {
        private readonly AnimatedVectorDrawableCompat _animatedVectorDrawableCompat;
        private readonly Action _onAnimationEnd;

        public AnimationCallbackCompatWrapper(AnimatedVectorDrawableCompat animatedVectorDrawableCompat, Action onAnimationEnd)
        {
            _animatedVectorDrawableCompat = animatedVectorDrawableCompat;
            _onAnimationEnd = onAnimationEnd;
        }

        /// <summary>
        /// Runs the base handler first, then the optional action. A null action is skipped.
        /// </summary>
        public override void OnAnimationEnd(Drawable drawable)
        {
            base.OnAnimationEnd(drawable);
            _onAnimationEnd?.Invoke();
        }
    }
}
