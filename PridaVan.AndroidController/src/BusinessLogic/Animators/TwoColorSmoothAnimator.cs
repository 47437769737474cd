/*
 * Animates a colour from one value to another by blending hue, saturation and value in straight
 * lines, and passes each intermediate colour to a callback. A ValueAnimator running from 0 to 1
 * drives the updates, and its animated fraction weights each channel. Repeat mode, repeat count
 * and duration are passed through unchanged.
 */
using System;
using Android.Animation;
using Android.Graphics;

namespace PridaVan.AndroidController.BusinessLogic.Animators
{
    internal class TwoColorSmoothAnimator
    {
        private ValueAnimator _colourAnimator;
        private readonly Action<Color> _onColorChnagedAction;
        /// <summary>
        /// Three-element HSV arrays: hue in degrees from 0 to 360, saturation and value from 0 to
        /// 1. _hsv is reused on every frame.
        /// </summary>
        private float[] _from = new float[3];
        private float[] _to = new float[3];
        private float[] _hsv = new float[3];

        public TwoColorSmoothAnimator(Color fromColor, Color toColor, ValueAnimatorRepeatMode repeatMode, int repeatCount, int duration, Action<Color> onColorChnagedAction, Action onAnimationEnd)
        {
            Color.ColorToHSV(fromColor, _from);
            Color.ColorToHSV(toColor, _to);

            _colourAnimator = ValueAnimator.OfFloat(0f, 1f);
            _colourAnimator.SetDuration(duration);
            _colourAnimator.RepeatMode = repeatMode;
            _colourAnimator.RepeatCount = repeatCount;
            _colourAnimator.Update += ColourAnimator_Update;
            _colourAnimator.AnimationEnd += (sender, args) => onAnimationEnd();

            _onColorChnagedAction = onColorChnagedAction;
        }

        private void ColourAnimator_Update(object sender, ValueAnimator.AnimatorUpdateEventArgs e)
        {
            // Hue is blended as a plain number. At fraction 0.5, a blend from 0 to 240 degrees
            // gives 120, and a blend from 350 to 10 passes through 180.
            _hsv[0] = _from[0] + (_to[0] - _from[0]) * e.Animation.AnimatedFraction;
            _hsv[1] = _from[1] + (_to[1] - _from[1]) * e.Animation.AnimatedFraction;
            _hsv[2] = _from[2] + (_to[2] - _from[2]) * e.Animation.AnimatedFraction;

            var color = Color.HSVToColor(_hsv);

            _onColorChnagedAction(color);
        }

        public void Start()
        {
            // End first finishes any pass in progress, so Start always begins again from the first
            // colour.
            _colourAnimator.End();
            _colourAnimator.Start();
        }

        public void Stop()
        {
            _colourAnimator.End();
        }
    }
}
