// Stand-in for Android.Widget (Mono.Android): text views, buttons, edit texts, image views, layouts, progress
// bars, adapters and toasts, keeping their state and raising their events; Android.Text paints and layouts.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public enum Orientation { Horizontal = 0, Vertical = 1 }
    public enum ToastLength { Short = 0, Long = 1 }

    public partial class TextView : View
    {
        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        /// <summary>
        /// The style arguments are dropped in this stub, so no style or theme defaults apply,
        /// unlike Android, which reads defaults from them.
        /// </summary>
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs) { }

        string _text = string.Empty;
        public virtual string Text
        {
            get => _text;
            set
            {
                var old = _text;
                _text = value ?? string.Empty;
                // Setting text equal to the current text raises no TextChanged here, unlike
                // Android, which notifies its text watchers on every SetText call.
                if (old != _text)
                {
                    TextChanged?.Invoke(this, new TextChangedEventArgs(_text, 0, old.Length, _text.Length));
                }
            }
        }

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public Typeface Typeface { get; set; }
        public float TextSize { get; set; } = 14f;
        public float ShadowRadius { get; private set; }
        public Color ShadowColor { get; private set; }
        public GravityFlags Gravity { get; set; }
        public Color CurrentTextColor { get; private set; }
        public void SetText(int resId) => Text = Context.GetString(resId);
        public void SetTextColor(Color color) => CurrentTextColor = color;
        public void SetShadowLayer(float radius, float dx, float dy, int color) { ShadowRadius = radius; ShadowColor = new Color(color); }
    }

    public partial class Button : TextView
    {
        public Button(Context context) : base(context) { Clickable = true; }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
        public Button(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { Clickable = true; }
        public Button(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs) { Clickable = true; }
    }

    public partial class CompoundButton : Button
    {
        public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Click += (s, e) => Checked = !Checked;
        }

        bool _checked;
        public bool Checked
        {
            get => _checked;
            set
            {
                if (_checked != value)
                {
                    _checked = value;
                    CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
                }
            }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public partial class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; }
        }
    }

    public partial class Switch : CompoundButton
    {
        public Switch(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public partial class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
        /// <summary>
        /// Any index is stored unchecked in this stub, while Android throws
        /// IndexOutOfBoundsException when the index lies outside the text.
        /// </summary>
        public void SetSelection(int index) => SelectionStart = index;
        public int SelectionStart { get; private set; }
    }

    public partial class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs) { }

        public Drawable Drawable { get; private set; }
        public void SetImageDrawable(Drawable drawable) => Drawable = drawable;
        public void SetImageBitmap(Bitmap bitmap) => Drawable = new BitmapDrawable(Context.Resources, bitmap);
        public void SetImageResource(int resId) => Drawable = Context.Resources.GetDrawable(resId, null);
    }

    public partial class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs) { }

        public new partial class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }

    public partial class LinearLayout : ViewGroup
    {
        /// <summary>
        /// This stub defaults to vertical, unlike Android, where a LinearLayout given no
        /// orientation is horizontal.
        /// </summary>
        public LinearLayout(Context context) : base(context) { Orientation = Orientation.Vertical; }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Orientation = attrs?.GetAttributeValue(null, "orientation") == "vertical" ? Orientation.Vertical : Orientation.Horizontal;
        }
        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context, attrs) { }
        public Orientation Orientation { get; set; }
        public GravityFlags Gravity { get; private set; }
        public void SetGravity(GravityFlags gravity) => Gravity = gravity;
    }

    public partial class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs) { }
    }

    public partial class GridLayout : ViewGroup
    {
        public GridLayout(Context context) : base(context) { }
        public GridLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public GridLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        public GridLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs) { }
    }

    public partial class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        /// <summary>
        /// Progress is stored as given here, while Android clamps it to the range from 0 to Max.
        /// </summary>
        public int Progress { get; set; }
        public int Max { get; set; } = 100;
    }

    public abstract partial class BaseAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public event EventHandler DataSetChanged;
        public void NotifyDataSetChanged() => DataSetChanged?.Invoke(this, EventArgs.Empty);
    }

    public abstract partial class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
    }

    public partial class AdapterView : ViewGroup
    {
        public AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public partial class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(View view, int position) { View = view; Position = position; }
            public View View { get; }
            public int Position { get; }
        }
    }

    /// <summary>Shows one child view per adapter item (made again when the data set changes); a tap on one raises ItemClick.</summary>
    public partial class ListView : AdapterView
    {
        BaseAdapter _adapter;

        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public BaseAdapter Adapter
        {
            get => _adapter;
            set
            {
                if (_adapter != null)
                {
                    _adapter.DataSetChanged -= OnDataSetChanged;
                }
                _adapter = value;
                // A null adapter throws here, unlike Android, which accepts null to empty the
                // list.
                _adapter.DataSetChanged += OnDataSetChanged;
                OnDataSetChanged(this, EventArgs.Empty);
            }
        }

        void OnDataSetChanged(object sender, EventArgs e)
        {
            RemoveAllViews();
            // Every item's view is built at once and convertView is always null, unlike Android's
            // ListView, which builds only the visible rows and recycles them.
            for (var i = 0; i < _adapter.Count; i++)
            {
                var position = i;
                var item = _adapter.GetView(i, null, this);
                item.Click += (s, a) => ItemClick?.Invoke(this, new ItemClickEventArgs(item, position));
                AddView(item);
            }
        }
    }

    /// <summary>Toasts shown are recorded for the host, newest last.</summary>
    public partial class Toast : Java.Lang.Object
    {
        public static readonly List<string> Shown = new List<string>();
        string _text;
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { _text = text };
        public static Toast MakeText(Context context, int resId, ToastLength duration) => new Toast { _text = context.GetString(resId) };
        public View View { get; set; }
        public void Show() { lock (Shown) Shown.Add((View as TextView)?.Text ?? _text); }
    }
}

namespace Android.Text
{
    public partial class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string text, int start, int before, int after) { Text = text; Start = start; BeforeCount = before; AfterCount = after; }
        public string Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }

    public partial class TextPaint : Android.Graphics.Paint
    {
    }

    public abstract partial class Layout : Java.Lang.Object
    {
        public enum Alignment { AlignNormal = 0, AlignOpposite = 1, AlignCenter = 2 }
    }

    /// <summary>Text laid out in one line at the top-left: drawing records it on the canvas.</summary>
    public partial class StaticLayout : Layout
    {
        readonly string _text;
        readonly TextPaint _paint;
        public StaticLayout(string source, TextPaint paint, int width, Alignment align, float spacingmult, float spacingadd, bool includepad) { _text = source; _paint = paint; }
        public void Draw(Android.Graphics.Canvas canvas) => canvas.DrawText(_text, 0, _paint.TextSize, _paint);
    }
}
