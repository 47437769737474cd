/*
 * Adapts a plain Action to the platform Animatable2 animation callback, so callers can react when
 * an AnimatedVectorDrawable finishes.
 */
using System;
using Android.Graphics.Drawables;
using Android.Support.Graphics.Drawable;

namespace PridaVan.AndroidController.BusinessLogic.Wrappers
{
    class AnimationCallbackWrapper : Animatable2AnimationCallback
    {
        private readonly AnimatedVectorDrawable _animatedVectorDrawable;
        private readonly Action _onAnimationEnd;

        public AnimationCallbackWrapper(AnimatedVectorDrawable animatedVectorDrawable, Action onAnimationEnd)
        {
            _animatedVectorDrawable = animatedVectorDrawable;
            _onAnimationEnd = onAnimationEnd;
        }

        /// <summary>
        /// Runs the base handler first, then the action if one was supplied.
        /// </summary>
        public override void OnAnimationEnd(Drawable drawable)
        {
            base.OnAnimationEnd(drawable);
            _onAnimationEnd?.Invoke();
        }
    }
}
