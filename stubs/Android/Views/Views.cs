// Stand-in for Android.Views (Mono.Android): views that keep their state (id, visibility, enabled, children,
// listeners, bounds) and raise their events, touch dispatch through view groups, motion events, windows
// and the LayoutInflater that builds views from the app's Resources/layout XML.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    [Flags]
    public enum SystemUiFlags
    {
        Visible = 0, LowProfile = 1, HideNavigation = 2, Fullscreen = 4, LayoutStable = 256,
        LayoutHideNavigation = 512, LayoutFullscreen = 1024, Immersive = 2048, ImmersiveSticky = 4096,
    }

    public enum StatusBarVisibility { Visible = 0, Hidden = 1 }

    [Flags]
    public enum WindowManagerFlags { KeepScreenOn = 128 }

    [Flags]
    public enum GravityFlags { NoGravity = 0, CenterHorizontal = 1, Right = 5, HorizontalGravityMask = 7, CenterVertical = 16, Center = 17, Bottom = 80, VerticalGravityMask = 112 }

    public enum MotionEventActions
    {
        Down = 0, Up = 1, Move = 2, Cancel = 3, Outside = 4, PointerDown = 5, PointerUp = 6, HoverMove = 7,
        HoverEnter = 9, HoverExit = 10, ButtonPress = 11, ButtonRelease = 12, Mask = 255, PointerIndexShift = 8,
    }

    public partial interface IViewParent : IJavaObject
    {
    }

    /// <summary>One touch event: the action, the index of the pointer it is about, and every pointer down.</summary>
    public partial class MotionEvent : Java.Lang.Object
    {
        readonly List<(int Id, float X, float Y)> _pointers;
        float _offsetX, _offsetY;

        /// <summary>For the host: pointers in screen coordinates.</summary>
        public MotionEvent(MotionEventActions actionMasked, int actionIndex, IEnumerable<(int Id, float X, float Y)> pointers)
        {
            ActionMasked = actionMasked;
            ActionIndex = actionIndex;
            _pointers = pointers.ToList();
        }

        public MotionEventActions ActionMasked { get; }
        public int ActionIndex { get; }
        public MotionEventActions Action => (MotionEventActions)((int)ActionMasked | (ActionIndex << 8));
        public int PointerCount => _pointers.Count;
        public int GetPointerId(int pointerIndex) => _pointers[pointerIndex].Id;
        public int FindPointerIndex(int pointerId) => _pointers.FindIndex(p => p.Id == pointerId);
        public float GetRawX(int pointerIndex) => _pointers[pointerIndex].X;
        public float GetRawY(int pointerIndex) => _pointers[pointerIndex].Y;
        public float RawX => GetRawX(0);
        public float RawY => GetRawY(0);
        public float GetX(int pointerIndex) => _pointers[pointerIndex].X - _offsetX;
        public float GetY(int pointerIndex) => _pointers[pointerIndex].Y - _offsetY;
        public float GetX() => GetX(0);
        public float GetY() => GetY(0);
        public float X => GetX();
        public float Y => GetY();

        /// <summary>The same event seen from a view whose top-left corner is at left, top on the screen.</summary>
        internal MotionEvent For(View view)
        {
            var location = new int[2];
            view.GetLocationOnScreen(location);
            return new MotionEvent(ActionMasked, ActionIndex, _pointers) { _offsetX = location[0], _offsetY = location[1] };
        }
    }

    /// <summary>A context that answers with another theme (a style of the app) and otherwise as the wrapped one.</summary>
    public partial class ContextThemeWrapper : Context
    {
        readonly Context _base;
        readonly Android.Content.Res.Resources.Theme _theme;

        public ContextThemeWrapper(Context context, int themeResId)
        {
            _base = context;
            _theme = new Android.Content.Res.Resources.Theme(context.Resources) { StyleName = context.Resources.GetName(themeResId).Name.Replace('_', '.') };
        }

        public override Android.Content.Res.Resources.Theme Theme => _theme;
        public override Context ApplicationContext => _base.ApplicationContext;
        public override void StartActivity(Intent intent) => _base.StartActivity(intent);
    }

    public partial class ViewConfiguration : Java.Lang.Object
    {
        /// <summary>
        /// A fixed 8 pixels in this stub, and Get makes a new object each call; Android scales its
        /// touch slop by the screen density.
        /// </summary>
        public int ScaledTouchSlop => 8;
        public static ViewConfiguration Get(Context context) => new ViewConfiguration();
    }

    public partial class View : Java.Lang.Object
    {
        public View(Context context) { Context = context; }
        public View(Context context, IAttributeSet attrs) : this(context) { Attributes = attrs; }
        /// <summary>
        /// defStyleAttr and defStyleRes are dropped here, so no default style is applied, unlike
        /// Android.
        /// </summary>
        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
        public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context, attrs) { }
        protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Context Context { get; }
        /// <summary>The layout XML attributes this view was inflated from (for the host's listing).</summary>
        public IAttributeSet Attributes { get; }
        public int Id { get; set; } = -1;
        public ViewStates Visibility { get; set; }
        public virtual bool Enabled { get; set; } = true;
        public bool Clickable { get; set; }
        public virtual bool Pressed { get; set; }
        public virtual bool Selected { get; set; }
        public float Alpha { get; set; } = 1f;
        public float Elevation { get; set; }
        public float TranslationX { get; set; }
        public float TranslationY { get; set; }
        public float ScaleX { get; set; } = 1f;
        public float ScaleY { get; set; } = 1f;
        public Java.Lang.Object Tag { get; set; }
        public IViewParent Parent { get; internal set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        /// <summary>None until set, as for a view made in code on a device.</summary>
        public Drawable Background { get; set; }
        public Android.Animation.StateListAnimator StateListAnimator { get; set; }
        public Android.Content.Res.Resources Resources => Context.Resources;
        public virtual StatusBarVisibility SystemUiVisibility
        {
            get => _systemUiVisibility;
            set { _systemUiVisibility = value; SystemUiVisibilityChange?.Invoke(this, new SystemUiVisibilityChangeEventArgs((StatusBarVisibility)value)); }
        }
        StatusBarVisibility _systemUiVisibility;

        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        public int MeasuredWidth { get; private set; }
        public int MeasuredHeight { get; private set; }
        /// <summary>
        /// A visible view with no parent counts as shown here; Android returns false for a view
        /// that is not attached to a window.
        /// </summary>
        public bool IsShown => Visibility == ViewStates.Visible && (Parent as View)?.IsShown != false;

        public event EventHandler Click;
        public event EventHandler<TouchEventArgs> Touch;
        public event EventHandler<SystemUiVisibilityChangeEventArgs> SystemUiVisibilityChange;

        IOnClickListener _clickListener;
        IOnTouchListener _touchListener;
        public void SetOnClickListener(IOnClickListener listener) { _clickListener = listener; Clickable = true; }
        public void SetOnTouchListener(IOnTouchListener listener) => _touchListener = listener;

        public virtual bool PerformClick()
        {
            if (Click == null && _clickListener == null)
            {
                return false;
            }
            Click?.Invoke(this, EventArgs.Empty);
            _clickListener?.OnClick(this);
            return true;
        }

        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            var local = e.For(this);
            if (Enabled && _touchListener != null && _touchListener.OnTouch(this, local))
            {
                return true;
            }
            if (Enabled && Touch != null)
            {
                var args = new TouchEventArgs(true, local);
                Touch(this, args);
                if (args.Handled)
                {
                    return true;
                }
            }
            return OnTouchEvent(local);
        }

        /// <summary>A click when the gesture ends on an enabled view that has a click listener.</summary>
        public virtual bool OnTouchEvent(MotionEvent e)
        {
            // Unlike Android, a disabled clickable view returns false here instead of consuming
            // the event, and Pressed is never set during the gesture.
            if (!Enabled || (Click == null && _clickListener == null && !Clickable))
            {
                return false;
            }
            if (e.ActionMasked == MotionEventActions.Up)
            {
                // Any Up performs the click, even when the pointer has left the view; Android
                // clicks only when the release stays within the view.
                PerformClick();
            }
            return true;
        }

        public View FindViewById(int id) => FindViewTraversal(id);
        public T FindViewById<T>(int id) where T : View => FindViewTraversal(id) as T;
        internal virtual View FindViewTraversal(int id) => Id == id ? this : null;

        public void GetLocationOnScreen(int[] location)
        {
            var x = Left;
            var y = Top;
            for (var parent = Parent as View; parent != null; parent = parent.Parent as View)
            {
                x += parent.Left;
                y += parent.Top;
            }
            location[0] = x;
            location[1] = y;
        }

        /// <summary>The top view of this view's window.</summary>
        public View RootView() => Parent is View parent ? parent.RootView() : this;
        public float GetX() => Left + TranslationX;
        public float GetY() => Top + TranslationY;
        public void SetPadding(int left, int top, int right, int bottom) { PaddingStart = left; PaddingTop = top; PaddingEnd = right; PaddingBottom = bottom; }
        /// <summary>
        /// Does nothing in this stub; on Android it schedules a redraw.
        /// </summary>
        public void Invalidate() { }
        public void PostInvalidate() => Invalidate();
        /// <summary>
        /// Does nothing here; on Android it schedules a new measure and layout pass.
        /// </summary>
        public void RequestLayout() { }
        public void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);
        public void SetBackgroundResource(int resId) => Background = Context.Resources.GetDrawable(resId, null);
        /// <summary>
        /// Runs the action at once on the calling thread; Android queues it for the UI thread and
        /// returns before it runs.
        /// </summary>
        public bool Post(Action action) { action(); return true; }

        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
            => SetMeasuredDimension(MeasureSpec.GetSize(widthMeasureSpec), MeasureSpec.GetSize(heightMeasureSpec));
        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight) { MeasuredWidth = measuredWidth; MeasuredHeight = measuredHeight; }
        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }
        protected virtual void OnDraw(Canvas canvas) { }
        /// <summary>
        /// Only OnDraw runs here; Android's Draw also paints the background and dispatches drawing
        /// to children.
        /// </summary>
        public virtual void Draw(Canvas canvas) => OnDraw(canvas);

        /// <summary>Measures and places this view at left, top in its parent, then its children.</summary>
        public void Measure(int widthMeasureSpec, int heightMeasureSpec) => OnMeasure(widthMeasureSpec, heightMeasureSpec);
        public void Layout(int left, int top, int right, int bottom)
        {
            var (oldWidth, oldHeight) = (Width, Height);
            Left = left; Top = top; Width = right - left; Height = bottom - top;
            if (Width != oldWidth || Height != oldHeight)
                OnSizeChanged(Width, Height, oldWidth, oldHeight);
            // changed is always true here; Android passes whether the size or position actually
            // changed.
            OnLayout(true, left, top, right, bottom);
        }

        public static partial class MeasureSpec
        {
            public static int GetSize(int measureSpec) => measureSpec & 0x3FFFFFFF;
            public static MeasureSpecMode GetMode(int measureSpec) => (MeasureSpecMode)(measureSpec & unchecked((int)0xC0000000));
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & 0x3FFFFFFF) | (int)mode;
        }

        public partial interface IOnClickListener : IJavaObject
        {
            void OnClick(View v);
        }

        public partial interface IOnTouchListener : IJavaObject
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public partial class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }

        public partial class SystemUiVisibilityChangeEventArgs : EventArgs
        {
            public SystemUiVisibilityChangeEventArgs(StatusBarVisibility visibility) { Visibility = visibility; }
            public StatusBarVisibility Visibility { get; }
        }
    }

    public partial class ViewGroup : View, IViewParent
    {
        readonly List<View> _children = new List<View>();
        readonly Dictionary<int, View> _touchTargets = new Dictionary<int, View>();
        bool _intercepted;

        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs) { }

        public int ChildCount => _children.Count;
        public View GetChildAt(int index) => index >= 0 && index < _children.Count ? _children[index] : null;

        public void AddView(View child) => AddView(child, -1);
        public void AddView(View child, ViewGroup.LayoutParams layoutParams) { child.LayoutParameters = layoutParams; AddView(child); }
        public virtual void AddView(View child, int index)
        {
            if (child.Parent != null)
            {
                throw new Java.Lang.IllegalStateException("The specified child already has a parent.");
            }
            child.Parent = this;
            _children.Insert(index < 0 ? _children.Count : index, child);
            // The child is measured and placed at once, from its XML attributes; LayoutParameters
            // set in code are not read, unlike Android, which lays out in a later pass from the
            // layout params.
            LayoutChild(child);
        }

        public void RemoveView(View child)
        {
            if (_children.Remove(child))
            {
                child.Parent = null;
            }
        }

        public void RemoveAllViews()
        {
            foreach (var child in _children)
            {
                child.Parent = null;
            }
            _children.Clear();
        }

        internal override View FindViewTraversal(int id)
        {
            if (Id == id)
            {
                return this;
            }
            foreach (var child in _children)
            {
                var found = child.FindViewTraversal(id);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// A plain layout: a child takes its XML size in dp, fills this group (match_parent; beside siblings in
        /// rows it wraps instead), or wraps its children (a view without children is 100 dp square); children of
        /// a FrameLayout lie on one another, a centring LinearLayout's only child sits in its middle, those of a LinearLayout follow its orientation, those of other groups
        /// follow one another in rows.
        /// </summary>
        bool _wrapping;

        internal void LayoutChild(View child)
        {
            var index = _children.IndexOf(child);
            var previous = index > 0 ? _children[index - 1] : null;
            var group = child as ViewGroup;
            var wrapped = 100 * (int)child.Context.Resources.DisplayMetrics.Density;
            var frame = this is Android.Widget.FrameLayout;
            var rows = !frame && !(this is Android.Widget.LinearLayout) && _children.Count > 1 || _wrapping;
            var width = Size(child, "layout_width", rows ? wrapped : Width, wrapped);
            var height = Size(child, "layout_height", rows ? wrapped : Height, wrapped);
            child.Measure(MeasureSpec.MakeMeasureSpec(width, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(height, MeasureSpecMode.Exactly));
            child.Layout(0, 0, child.MeasuredWidth, child.MeasuredHeight);
            if (group != null)
            {
                bool Wraps(string attribute) => IsWrap(child, attribute) || rows && !char.IsDigit((child.Attributes?.GetAttributeValue(null, attribute) ?? "m")[0]);
                group._wrapping = Wraps("layout_width") || Wraps("layout_height");
                foreach (var grandChild in group._children)
                {
                    group.LayoutChild(grandChild);
                }
                if (group._wrapping)
                {
                    var right = group._children.Select(c => c.Left + c.Width).DefaultIfEmpty(wrapped).Max();
                    var bottom = group._children.Select(c => c.Top + c.Height).DefaultIfEmpty(wrapped).Max();
                    child.Layout(0, 0, Wraps("layout_width") ? right : child.Width, Wraps("layout_height") ? bottom : child.Height);
                }
            }
            int left = 0, top = 0;
            if (previous != null && !frame)
            {
                var vertical = this is Android.Widget.LinearLayout linear && linear.Orientation == Android.Widget.Orientation.Vertical;
                var horizontal = this is Android.Widget.LinearLayout && !vertical;
                left = vertical ? 0 : previous.Left + previous.Width;
                top = vertical ? previous.Top + previous.Height : previous.Top;
                if (!horizontal && !vertical && left + child.Width > Math.Max(Width, child.Width))
                {
                    left = 0;
                    top = _children.Take(index).Max(c => c.Top + c.Height);
                }
            }
            if ((this as Android.Widget.LinearLayout)?.Gravity == GravityFlags.Center && _children.Count == 1)
            {
                left = (Width - child.Width) / 2;
                top = (Height - child.Height) / 2;
            }
            child.Layout(left, top, left + child.Width, top + child.Height);
        }

        static bool IsWrap(View child, string attribute) => child.Attributes?.GetAttributeValue(null, attribute) == "wrap_content";

        static int Size(View child, string attribute, int parentSize, int wrapped)
        {
            var text = child.Attributes?.GetAttributeValue(null, attribute) ?? "match_parent";
            var number = new string(text.TakeWhile(c => char.IsDigit(c) || c == '.').ToArray());
            if (number.Length > 0)
            {
                return (int)(float.Parse(number, System.Globalization.CultureInfo.InvariantCulture) * child.Context.Resources.DisplayMetrics.Density);
            }
            return text == "wrap_content" && !(child is ViewGroup) ? wrapped : parentSize;
        }

        public virtual bool OnInterceptTouchEvent(MotionEvent e) => false;

        /// <summary>
        /// Offers the event to OnInterceptTouchEvent, then to the visible child under the pointer that went down
        /// (kept as that pointer's target for the rest of the gesture), and last to this group's own OnTouchEvent.
        /// </summary>
        public override bool DispatchTouchEvent(MotionEvent e)
        {
            var action = e.ActionMasked;
            if (action == MotionEventActions.Down)
            {
                _touchTargets.Clear();
                _intercepted = false;
            }
            if (!_intercepted && OnInterceptTouchEvent(e.For(this)))
            {
                _intercepted = true;
                foreach (var target in _touchTargets.Values.Distinct())
                {
                    target.DispatchTouchEvent(new MotionEvent(MotionEventActions.Cancel, 0, new[] { (0, e.RawX, e.RawY) }));
                }
                _touchTargets.Clear();
            }
            if (_intercepted)
            {
                return base.DispatchTouchEvent(e);
            }
            var pointerId = e.GetPointerId(action == MotionEventActions.Move ? 0 : e.ActionIndex);
            if (action == MotionEventActions.Down || action == MotionEventActions.PointerDown)
            {
                var x = e.GetRawX(e.ActionIndex);
                var y = e.GetRawY(e.ActionIndex);
                foreach (var child in Enumerable.Reverse(_children).Where(c => c.Visibility == ViewStates.Visible && Contains(c, x, y)))
                {
                    if (child.DispatchTouchEvent(e))
                    {
                        _touchTargets[pointerId] = child;
                        return true;
                    }
                }
                return base.DispatchTouchEvent(e);
            }
            // A Move goes whole to every target, so each child sees all pointers; Android by
            // default splits the event so each child gets only the pointers it owns.
            var targets = action == MotionEventActions.Move
                ? _touchTargets.Values.Distinct().ToList()
                : _touchTargets.TryGetValue(pointerId, out var t) ? new List<View> { t } : new List<View>();
            if (action == MotionEventActions.Up || action == MotionEventActions.PointerUp || action == MotionEventActions.Cancel)
            {
                _touchTargets.Remove(pointerId);
            }
            if (targets.Count == 0)
            {
                return base.DispatchTouchEvent(e);
            }
            var handled = false;
            foreach (var target in targets)
            {
                handled |= target.DispatchTouchEvent(e);
            }
            return handled;
        }

        static bool Contains(View view, float x, float y)
        {
            var location = new int[2];
            view.GetLocationOnScreen(location);
            return x >= location[0] && y >= location[1] && x < location[0] + view.Width && y < location[1] + view.Height;
        }

        public partial class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public int Width { get; set; }
            public int Height { get; set; }
        }

        public partial class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
        }
    }

    /// <summary>A window: the decor view holds the content; shown windows stack in Open, the last one on top.</summary>
    public partial class Window : Java.Lang.Object
    {
        public static readonly List<Window> Open = new List<Window>();

        public Window(Context context)
        {
            DecorView = new Android.Widget.FrameLayout(context);
            Content = new Android.Widget.FrameLayout(context) { Id = 16908290 };
            DecorView.Layout(0, 0, context.Resources.DisplayMetrics.WidthPixels, context.Resources.DisplayMetrics.HeightPixels);
            DecorView.AddView(Content);
        }

        public ViewGroup DecorView { get; }
        public ViewGroup Content { get; }
        public WindowManagerFlags Flags { get; private set; }
        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
        /// <summary>What Back does while this window is on top: a dialog's window cancels the dialog.</summary>
        public Action BackPressed { get; set; }
        public void Show() { lock (Open) { Open.Remove(this); Open.Add(this); } }
        public void Close() { lock (Open) Open.Remove(this); }
    }

    /// <summary>
    /// Builds views from the app's Resources/layout/NAME.xml: each element's tag names its class (a framework
    /// view in Android.Widget/Android.Views, or a full class name such as the app's own controls), made with its
    /// (Context, IAttributeSet) constructor; android:id="@+id/x" gives the id from the app's Resource.Id.
    /// </summary>
    public partial class LayoutInflater : Java.Lang.Object
    {
        readonly Context _context;
        LayoutInflater(Context context) { _context = context; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);
        public static LayoutInflater FromContext(Context context) => From(context);
        public LayoutInflater CloneInContext(Context newContext) => From(newContext);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var name = _context.Resources.GetName(resource).Name;
            var file = System.IO.Path.Combine(Android.Content.Res.Resources.Directory, "layout", name + ".xml");
            var element = System.Xml.Linq.XElement.Load(file);
            // Android throws an InflateException for merge unless root is non-null and
            // attachToRoot is true; this stub adds the children to root whatever attachToRoot is.
            if (element.Name.LocalName == "merge")
            {
                foreach (var child in element.Elements())
                {
                    root.AddView(Create(child));
                }
                return root;
            }
            var view = Create(element);
            if (attachToRoot && root != null)
            {
                root.AddView(view);
                return root;
            }
            if (root != null)
            {
                (root as ViewGroup)?.LayoutChild(view);
            }
            return view;
        }

        View Create(System.Xml.Linq.XElement element)
        {
            var attributes = element.Attributes().ToDictionary(a => a.Name.LocalName, a => a.Value);
            var set = new XmlAttributeSet(attributes);
            // Android reports an unknown tag with an InflateException; this stub throws
            // InvalidOperationException.
            var type = FindType(element.Name.LocalName) ?? throw new InvalidOperationException("Binary XML: error inflating class " + element.Name.LocalName);
            var view = (View)Activator.CreateInstance(type, _context, set);
            if (attributes.TryGetValue("id", out var id))
            {
                var field = Android.Content.Res.Resources.ResourceClass?.GetNestedType("Id")?.GetField(id.Substring(id.IndexOf('/') + 1));
                view.Id = field != null ? (int)field.GetValue(null) : -1;
            }
            if (attributes.TryGetValue("visibility", out var visibility))
            {
                view.Visibility = Enum.Parse<ViewStates>(visibility, true);
            }
            if (view is Android.Widget.TextView text && attributes.TryGetValue("text", out var value))
            {
                text.Text = value.StartsWith("@string/") ? _context.Resources.GetString((int)Android.Content.Res.Resources.ResourceClass.GetNestedType("String").GetField(value.Substring(8)).GetValue(null)) : value;
            }
            if (view is ViewGroup group)
            {
                foreach (var child in element.Elements())
                {
                    group.AddView(Create(child));
                }
            }
            return view;
        }

        static readonly Dictionary<string, Type> Types = new Dictionary<string, Type>();

        static Type FindType(string tag)
        {
            lock (Types)
            {
                if (!Types.TryGetValue(tag, out var type))
                {
                    var names = tag.Contains('.')
                        ? new[] { tag, SupportName(tag) }
                        : new[] { "Android.Widget." + tag, "Android.Views." + tag };
                    type = AppDomain.CurrentDomain.GetAssemblies()
                        .SelectMany(a => names.Select(n => a.GetType(n, false, true)))
                        .FirstOrDefault(t => t != null);
                    Types[tag] = type;
                }
                return type;
            }
        }

        /// <summary>android.support.v4.view.ViewPager is Android.Support.V4.View.ViewPager in C#.</summary>
        static string SupportName(string tag) => string.Join(".", tag.Split('.').Select(p => p.Length > 0 ? char.ToUpperInvariant(p[0]) + p.Substring(1) : p));
    }
}
