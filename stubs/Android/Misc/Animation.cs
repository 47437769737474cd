// Stand-in for Android.Animation (Mono.Android): animators have no frames here; Start reports the first value,
// and a finite animation (or End) reports the last one and ends at once.
using System;

namespace Android.Animation
{
    public enum ValueAnimatorRepeatMode { Restart = 1, Reverse = 2 }

    public partial class StateListAnimator : Java.Lang.Object
    {
    }

    public partial interface ITypeEvaluator : Android.Runtime.IJavaObject
    {
    }

    public partial class ArgbEvaluator : Java.Lang.Object, ITypeEvaluator
    {
    }

    public partial class ValueAnimator : Java.Lang.Object
    {
        public const int Infinite = -1;
        protected float From, To;

        public long Duration { get; private set; }
        public ValueAnimatorRepeatMode RepeatMode { get; set; } = ValueAnimatorRepeatMode.Restart;
        public int RepeatCount { get; set; }
        public bool IsRunning { get; private set; }
        public float AnimatedFraction { get; private set; }
        public event EventHandler<AnimatorUpdateEventArgs> Update;
        public event EventHandler AnimationEnd;

        public static ValueAnimator OfFloat(params float[] values) => new ValueAnimator { From = values[0], To = values[values.Length - 1] };
        public ValueAnimator SetDuration(long duration) { Duration = duration; return this; }
        public void SetEvaluator(ITypeEvaluator evaluator) { }

        public virtual void Start()
        {
            IsRunning = true;
            Report(0f);
            if (RepeatCount != Infinite)
            {
                End();
            }
        }

        /// <summary>Finishes the animation on its last value: the end value, or the start after an odd count of reverse repeats.</summary>
        public void End()
        {
            if (!IsRunning)
            {
                return;
            }
            IsRunning = false;
            Report(RepeatMode == ValueAnimatorRepeatMode.Reverse && RepeatCount % 2 == 1 ? 0f : 1f);
            AnimationEnd?.Invoke(this, EventArgs.Empty);
        }

        public void Cancel() => End();

        protected virtual void Report(float fraction)
        {
            AnimatedFraction = fraction;
            Update?.Invoke(this, new AnimatorUpdateEventArgs(this));
        }

        public partial class AnimatorUpdateEventArgs : EventArgs
        {
            public AnimatorUpdateEventArgs(ValueAnimator animation) { Animation = animation; }
            public ValueAnimator Animation { get; }
        }
    }

    /// <summary>Sets a named int property (here: a view's backgroundColor) as the animation reports values.</summary>
    public partial class ObjectAnimator : ValueAnimator
    {
        object _target;
        string _property;

        public static ObjectAnimator OfInt(Java.Lang.Object target, string propertyName, params int[] values)
            => new ObjectAnimator { _target = target, _property = propertyName, From = values[0], To = values[values.Length - 1] };

        protected override void Report(float fraction)
        {
            base.Report(fraction);
            if (_property == "backgroundColor" && _target is Android.Views.View view)
            {
                view.SetBackgroundColor(new Android.Graphics.Color((int)(fraction < 0.5f ? From : To)));
            }
        }
    }
}
