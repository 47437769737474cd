// Stand-in for Mono.Android's Drawable.Alpha property (the rest of Android.Graphics.Drawables is in Graphics/).
namespace Android.Graphics.Drawables
{
    public abstract partial class Drawable
    {
        int _alpha = 255;

        public int Alpha
        {
            get => _alpha;
            set { _alpha = value; SetAlpha(value); }
        }
    }
}
