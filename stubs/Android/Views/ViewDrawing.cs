// Stand-in for the parts of Android.Views.View that a view drawing its own drawables uses: layout
// direction, padding, layer type, measure modes, gravity, state flags, size and attach callbacks
// and the drawable callback.
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android
{
    public static partial class Resource
    {
        public static partial class Attribute
        {
            public const int StateFocused = 16842908;
            public const int StatePressed = 16842919;
        }
    }
}

namespace Android.Views
{
    public enum LayoutDirection { Ltr = 0, Rtl = 1, Inherit = 2, Locale = 3 }
    public enum LayerType { None = 0, Software = 1, Hardware = 2 }
    public enum MeasureSpecMode { Unspecified = 0, Exactly = 1073741824, AtMost = -2147483648 }

    public static partial class Gravity
    {
        /// <summary>Start and End (the relative bit 0x800000 with Left or Right) become Left or Right for the direction.</summary>
        public static GravityFlags GetAbsoluteGravity(GravityFlags gravity, LayoutDirection layoutDirection)
        {
            var value = (int)gravity;
            if ((value & 0x800000) == 0)
                return gravity;
            value &= ~0x800000;
            if (layoutDirection == LayoutDirection.Rtl && (value & 7) is 3 or 5)
                value ^= 6;
            return (GravityFlags)value;
        }
    }

    public partial class View : Drawable.ICallback
    {
        public virtual LayoutDirection LayoutDirection { get; set; } = LayoutDirection.Ltr;
        public bool IsLayoutDirectionResolved => true;
        public virtual int Baseline => -1;
        public virtual bool Activated { get; set; }
        public int PaddingStart { get; private set; }
        public int PaddingEnd { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingBottom { get; private set; }
        /// <summary>The host draws in software.</summary>
        public bool IsHardwareAccelerated => false;
        public LayerType LayerType { get; private set; }
        public void SetLayerType(LayerType layerType, Paint paint) => LayerType = layerType;

        protected int[] GetDrawableState() => Pressed ? new[] { Android.Resource.Attribute.StatePressed } : new int[0];
        protected virtual bool VerifyDrawable(Drawable who) => who == Background;
        public virtual void InvalidateDrawable(Drawable drawable) => Invalidate();
        public void ScheduleDrawable(Drawable who, Java.Lang.IRunnable what, long when) { }
        public void UnscheduleDrawable(Drawable who, Java.Lang.IRunnable what) { }
        public void UnscheduleDrawable(Drawable who) { }

        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }
        protected virtual void OnAttachedToWindow() { }
        protected virtual void OnDetachedFromWindow() { }
    }
}
