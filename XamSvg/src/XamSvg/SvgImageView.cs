/*
 * Hosts an SVG image in an Android view, showing one of up to three drawables (normal, selected,
 * disabled) chosen by the view's enabled, pressed and selected state. Setting the source, color
 * mappings, viewport transform or a color mapper, or a change in an observable mapper's
 * collection, goes through MayRecreateDrawable, which cancels any earlier load, disposes the
 * current drawables and builds new ones through CreateDrawables, on the thread pool when
 * IsLoadAsync is on. Finished drawables are swapped in on the UI thread through SetImageDrawable,
 * which sets their bounds via OnVisualChanged and may request a new layout. OnMeasure sizes the
 * view from the drawable's intrinsic size, the measure specs, the padding and the fill mode. The
 * shared cancellation source and a semaphore make sure only the newest request applies its result.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using XamSvg.Abstractions;
using XamSvg.Shared;
using XamSvg.Shared.Cross;
using XamSvg.Shared.Utils;
using Size = System.Drawing.Size;

namespace XamSvg
{
    /// <summary>
    /// Svg image view.
    /// </summary>
    [Register("xamsvg.SvgImageView")]
    [DesignTimeVisible(true)]
    public class SvgImageView : View, IComponent, IDisposable
    {
        #region internal fields

        /// <summary>
        /// Left null when the configured logger is the null logger, so every "_log?." call below
        /// skips building its message string.
        /// </summary>
        private readonly ILogger __log
            = ReferenceEquals(Config.NativeLogger, NullLogger.Instance) ? null : Config.NativeLogger;

        /// <summary>
        /// Hands out the logger only while tracing is on, so all trace output can be switched per
        /// view through TraceEnabled.
        /// </summary>
        private ILogger _log => traceEnabled ? __log : null;

        #endregion internal fields

        #region fields

        /// <summary>
        /// Replaced on every MayRecreateDrawable call after the previous one is cancelled; loads
        /// capture the token of the source current when they start, so a newer request or Dispose
        /// stops them from applying results.
        /// </summary>
        private CancellationTokenSource cts = new CancellationTokenSource();

        /// <summary>
        /// Tag for android system log.
        /// </summary>
        public const string LogTag = "svg";

        /// <summary>
        /// Shared counter for ids; the first view created gets 1, the next 2, and so on. The id
        /// only tags log and trace output and is copied into each SvgPictureDrawable.
        /// </summary>
        private static int nextSvgId = 1;
        private readonly int svgId = nextSvgId++;

        /// <summary>
        /// Read by the _log property and copied into each SvgPictureDrawable when it is created or
        /// when TraceEnabled changes.
        /// </summary>
        private bool traceEnabled;

        private ISite site;

        private SvgFillMode fillMode;

        /// <summary>
        /// The normal-state drawable; it is also the one whose intrinsic size drives measuring and
        /// whose bounds are computed first.
        /// </summary>
        private Drawable imageDrawable;

        /// <summary>
        /// Decides both how the semaphore is awaited and whether the drawables are built on the
        /// thread pool; constructors in code leave it false, while XML inflation reads it with a
        /// default of true.
        /// </summary>
        private bool isLoadAsync;
        /// <summary>
        /// Intrinsic width of imageDrawable, or -1 once it has been cleared; OnDraw draws nothing
        /// while either size is not positive.
        /// </summary>
        private int drawableWidth;
        private int drawableHeight;
        private bool isHighlightOnPressedEnabled = false;
        private bool isSelectionEnabled = false;
        private bool adjustViewBounds = true;
        private GravityFlags gravity = GravityFlags.Center;

        private Drawable imageSelectedDrawable;

        private Drawable imageDisabledDrawable;

        /// <summary>
        /// State used by the last OnDraw; starts as Unset, which GetCurrentState never returns, so
        /// before the first draw any pressed or selected change posts a redraw.
        /// </summary>
        private VisualState currentState;

        /// <summary>
        /// Held only while the cancellation source is swapped, so two concurrent
        /// MayRecreateDrawable calls cannot both cancel and replace it at the same moment.
        /// </summary>
        private readonly SemaphoreSlim imageLoadLocker = new SemaphoreSlim(1);
        /// <summary>
        /// Last render transform read from the main SvgPictureDrawable after its bounds changed.
        /// </summary>
        private IMatrix renderMatrix;

        #endregion fields

        /// <summary>
        /// Runs once per process before the first view is created, so the SVG library is set up
        /// before any drawable is requested.
        /// </summary>
        static SvgImageView()
        {
            // Done in the static constructor so every constructor, including the JNI one, sees an
            // initialized library.
            Setup.InitSvgLib();
        }

        #region property

        /// <summary>
        /// Occurs when the view is disposed.
        /// </summary>
        public event EventHandler Disposed;

        [Browsable(true)]
        public int SvgId => svgId;

        [Browsable(true)]
        public bool IsLoadAsync
        {
            get => isLoadAsync;
            // Takes effect on the next MayRecreateDrawable call; it does not move a load already
            // running.
            set => isLoadAsync = value;
        }

        [Browsable(true)]
        public int DrawableWidth
        {
            get => drawableWidth;
            // Set only by InternalSetImageDrawable from the drawable's intrinsic size.
            private set => drawableWidth = value;
        }

        [Browsable(true)]
        public int DrawableHeight
        {
            get => drawableHeight;
            private set => drawableHeight = value;
        }

        [Browsable(true)]
        public bool IsHighlightOnPressedEnabled
        {
            get => isHighlightOnPressedEnabled;
            // Initialize turns this on, so a pressed view shows the selected drawable when one
            // exists.
            set => isHighlightOnPressedEnabled = value;
        }

        [Browsable(true)]
        public bool IsSelectionEnabled
        {
            get => isSelectionEnabled;
            // Initialize turns this on, so a selected view shows the selected drawable when one
            // exists.
            set => isSelectionEnabled = value;
        }

        [Browsable(true)]
        public bool AdjustViewBounds
        {
            get => adjustViewBounds;
            // When false, SetImageDrawable never asks for a new layout after the intrinsic size
            // changes, only for a redraw.
            set => adjustViewBounds = value;
        }

        [Browsable(true)]
        public GravityFlags Gravity
        {
            get => gravity;
            // Read by OnVisualChanged when placing a non-stretched drawable; setting it does not
            // reposition the drawable until the size changes or a new drawable is set.
            set => gravity = value;
        }


        [Browsable(true)]
        public bool AutoMirrored
        {
            get => autoMirrored;

            // Pushes the flag to each existing drawable; drawables built later get it from
            // CreateDrawables.
            set
            {
                autoMirrored = value;

                if (imageDrawable is { })
                {
                    imageDrawable.AutoMirrored = value;

                }

                if (imageSelectedDrawable is { })
                {
                    imageSelectedDrawable.AutoMirrored = value;
                }

                if (imageDisabledDrawable is { })
                {
                    imageDisabledDrawable.AutoMirrored = value;
                }

                // PostInvalidate is used so the setter can be called off the UI thread.
                PostInvalidate();
            }
        }

        public override LayoutDirection LayoutDirection
        {
            get
            {
                return base.LayoutDirection;
            }

            // Forwards the direction to the drawables unless the view is disposed, since after
            // Dispose the cancellation source stays cancelled.
            set
            {
                base.LayoutDirection = value;

                if (!cts.IsCancellationRequested)
                {
                    ApplyMyLayoutDirection();
                    PostInvalidate();
                }
            }
        }

        /// <summary>
        /// Passes the view's resolved layout direction to the drawables so that auto-mirrored
        /// content flips in right-to-left layouts.
        /// </summary>
        private void ApplyMyLayoutDirection()
        {
            if (cts.IsCancellationRequested) { return; }
            // On KitKat and later the direction is not final until resolved, so nothing is applied
            // yet; OnMeasure and OnAttachedToWindow call this again later.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Kitkat && !IsLayoutDirectionResolved)
            {
                return;
            }

            // SVG drawables take the direction through their own property; other drawables, such
            // as a design-mode bitmap, only support SetLayoutDirection from Android M on.
            if (imageDrawable is SvgPictureDrawable imageDrawable_)
            {

                imageDrawable_.MyLayoutDirection = LayoutDirection;
            }
            else if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                imageDrawable?.SetLayoutDirection(LayoutDirection);
            }

            // CreateDrawables only ever produces SvgPictureDrawable for the selected and disabled
            // variants, so these casts hold for values set by this class.
            if (ImageSelectedDrawable is {})
            {
                ((SvgPictureDrawable)ImageSelectedDrawable).MyLayoutDirection = LayoutDirection;
            }
            if (ImageDisabledDrawable is { })
            {
                ((SvgPictureDrawable)ImageDisabledDrawable).MyLayoutDirection = LayoutDirection;
            }
        }

        public ISite Site
        {
            get => site;

            set
            {
                site = value;

                // DesignMode is read here but the value is not kept; CreateDrawables and
                // MayRecreateDrawable query Site again each time.
                if (value is { })
                {
                    _ = value.DesignMode;
                }

                _log?.LogTrace(string.Format(Strings.SetSite, value?.DesignMode));
            }
        }

        [Browsable(true)]
        public bool TraceEnabled
        {
            get => traceEnabled;
            // Also turns tracing on or off in the drawables that already exist, without rebuilding
            // them.
            set
            {
                traceEnabled = value;

                if (imageDrawable is SvgPictureDrawable imageDrawable_)
                {

                    imageDrawable_.TraceEnabled = value;
                }

                if (ImageSelectedDrawable is SvgPictureDrawable imageSelectedDrawable_)
                {
                    imageSelectedDrawable_.TraceEnabled = value;
                }

                if (ImageDisabledDrawable is SvgPictureDrawable imageDisabledDrawable_)
                {
                    imageDisabledDrawable_.TraceEnabled = value;
                }

            }
        }

        [Browsable(true)]
        public SvgFillMode FillMode
        {
            get => fillMode;

            // Updates existing SVG drawables in place instead of rebuilding them; bounds are
            // recomputed only on the next size change or drawable swap.
            set
            {
                fillMode = value;

                if (imageDrawable is SvgPictureDrawable imageDrawable_)
                {

                    imageDrawable_.FillMode = value;
                }

                if (ImageSelectedDrawable is SvgPictureDrawable imageSelectedDrawable_)
                {
                    imageSelectedDrawable_.FillMode = value;
                }

                if (ImageDisabledDrawable is SvgPictureDrawable imageDisabledDrawable_)
                {
                    imageDisabledDrawable_.FillMode = value;
                }

                PostInvalidate();
            }
        }

        public ISvgColorMapper ColorMapper
        {
            get => colorMapper;
            // Each mapper setter shares ColorMapperChanged, which moves the collection-change
            // subscription and rebuilds the drawables.
            set => ColorMapperChanged(ref colorMapper, value);
        }


        public ISvgColorMapper ColorMapperSelected
        {
            get => colorMapperSelected;
            set => ColorMapperChanged(ref colorMapperSelected, value);
        }


        public ISvgColorMapper ColorMapperDisabled
        {
            get => colorMapperDisabled;
            set => ColorMapperChanged(ref colorMapperDisabled, value);
        }

        [Browsable(true)]
        public string ColorMapping
        {
            get => colorMapping;
            // The index picks the target: 0 is normal, 1 selected, 2 disabled; the string is
            // parsed into the matching mapper and the drawables are rebuilt.
            set => SetColorMapping(value, 0, true);
        }

        [Browsable(true)]
        public string ColorMappingSelected
        {
            get => colorMappingSelected;
            set => SetColorMapping(value, 1, true);
        }

        [Browsable(true)]
        public string ColorMappingDisabled
        {
            get => colorMappingDisabled;
            set => SetColorMapping(value, 2, true);
        }

        private ISvgColorMapper colorMapper;

        private ISvgColorMapper colorMapperSelected;

        private ISvgColorMapper colorMapperDisabled;

        private string colorMapping;

        private string colorMappingSelected;

        private string colorMappingDisabled;

        [Browsable(false)]
        public IMatrix? ViewportTransform
        {
            get => viewportTransform;
            set
            {
                viewportTransform = value;

                // Rebuilds even when the same transform is set again; the returned task is not
                // awaited.
                _ = MayRecreateDrawable(Context);
            }
        }

        private IMatrix? viewportTransform;

        private SvgSource svgSource;

        private bool autoMirrored = false;
        [Browsable(true)]
        public string Svg
        {
            get => svgSource?.Path;

            set
            {
                // Only a different path counts as a change, so setting the same path string does
                // not reload the image.
                if (value != svgSource?.Path)
                {
                    Source = new SvgSource(value);

                    _ = MayRecreateDrawable(Context);
                }
            }
        }

        /// <summary>
        /// The source of svg image packed in <see cref="SvgSource"/>.
        /// </summary>
        /// <seealso cref="SvgSource.Path"/>
        public SvgSource Source
        {
            get
            {
                return svgSource;
            }

            set
            {
                // Compared by path, so assigning another SvgSource object with the same path is
                // ignored; null to null also counts as no change.
                var newPath = value?.Path;
                var currentPath = svgSource?.Path;
                if (newPath != currentPath)
                {
                    svgSource = value;

                    _ = MayRecreateDrawable(Context);
                }
            }
        }

        public Drawable ImageDrawable => imageDrawable;

        public Drawable ImageSelectedDrawable
        {
            get => imageSelectedDrawable;
            private set => imageSelectedDrawable = value;
        }

        public Drawable ImageDisabledDrawable
        {
            get => imageDisabledDrawable;
            private set => imageDisabledDrawable = value;
        }
        #endregion property

        #region constructor
        /// <summary>
        /// Class constructor.
        /// Initializes a new instance of the <see cref="SvgImageView"/> class
        /// from an existing unmanaged native resource.
        /// </summary>
        /// <param name="javaReference">Java reference.</param>
        /// <param name="transfer">Transfer.</param>
        [Preserve(Conditional = true)]
        protected SvgImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="SvgImageView"/> class with no image specified.
        /// </summary>
        /// <param name="context">Context.</param>
        [Preserve(Conditional = true)]
        public SvgImageView(Context context) : base(context)
        {
            // No attributes are read here, so IsLoadAsync stays false and loads run inline.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SvgImageView"/> class.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="attrs">Attributes.</param>
        [Preserve(Conditional = true)]
        public SvgImageView(Context context, IAttributeSet? attrs) : base(context, attrs)
        {
            Initialize();

            // Reads the XML attributes after Initialize so values from layout files override the
            // defaults set there.
            MayGetStyledAttributes(context, attrs);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SvgImageView"/> class.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="attrs">Attributes.</param>
        /// <param name="defStyle">Def style.</param>
        [Preserve(Conditional = true)]
        public SvgImageView(Context context, IAttributeSet? attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();

            MayGetStyledAttributes(context, attrs, defStyle);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SvgImageView"/> class.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="attrs">Attributes.</param>
        /// <param name="defStyle">Def style.</param>
        /// <param name="defStyleRes">Def style res.</param>
        [Preserve(Conditional = true)]
        public SvgImageView(Context context, IAttributeSet? attrs, int defStyle, int defStyleRes) : base(context, attrs, defStyle, defStyleRes)
        {
            Initialize();

            MayGetStyledAttributes(context, attrs, defStyle, defStyleRes);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SvgImageView"/> class.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="svgString">Svg string.</param>
        /// <param name="colorMappingString">Color mapping.</param>
        /// <param name="colorMappingSelectedString">Color mapping when selected.</param>
        /// <param name="colorMappingDisabledString">Color mapping when disabled.</param>
        public SvgImageView(
            Context context,
            string svgString,
            string? colorMappingString = null,
            string? colorMappingSelectedString = null,
            string? colorMappingDisabledString = null)
            : base(context)
        {
            // Mappings are stored without rebuilding, and setting Svg then starts a single load
            // with all three mappings in place.
            Initialize();

            SetColorMapping(colorMappingString, 0, false);
            SetColorMapping(colorMappingSelectedString, 1, false);
            SetColorMapping(colorMappingDisabledString, 2, false);

            Svg = svgString;
        }

        /// <summary>
        /// Compares by reference; when the mapper changes, the handler is moved from the old
        /// observable mapper to the new one before the drawables are rebuilt, so edits to the
        /// current mapper's collection also trigger a rebuild.
        /// </summary>
        private void ColorMapperChanged(ref ISvgColorMapper target, ISvgColorMapper colorMapper)
        {
            if (target != colorMapper)
            {

                if (target is INotifyCollectionChanged notifyCollectionChanged)
                {
                    notifyCollectionChanged.CollectionChanged -= ColorMapperCollectionChanged;
                }



                if (colorMapper is INotifyCollectionChanged notifyCollectionChanged1)
                {
                    notifyCollectionChanged1.CollectionChanged += ColorMapperCollectionChanged;
                }


                target = colorMapper;

                _ = MayRecreateDrawable(Context);
            }
        }

        /// <summary>
        /// Any add, remove or replace in an observed mapper's collection rebuilds all drawables
        /// with the current mappers.
        /// </summary>
        private void ColorMapperCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            _ = MayRecreateDrawable(Context);
        }

        /// <summary>
        /// Parses a mapping string with SvgColorMapperFactory into the mapper chosen by valueType
        /// (0 normal, 1 selected, 2 disabled); any other value changes nothing. The text is stored
        /// before parsing, so when parsing throws, the error is logged, the text field holds the
        /// new string and the mapper field keeps its previous value.
        /// </summary>
        private void SetColorMapping(string? colorMapping, int valueType, bool reRecreateDrawable)
        {
            try
            {
                if (valueType == 0)
                {
                    this.colorMapping = colorMapping;
                    var old = colorMapper;
                    colorMapper = SvgColorMapperFactory.FromString(colorMapping);
                    if (old is INotifyCollectionChanged notifyCollectionChanged) notifyCollectionChanged.CollectionChanged -= ColorMapperCollectionChanged;
                }
                else if (valueType == 1)
                {
                    colorMappingSelected = colorMapping;
                    var old = colorMapperSelected;
                    colorMapperSelected = SvgColorMapperFactory.FromString(colorMapping);
                    if (old is INotifyCollectionChanged notifyCollectionChanged) notifyCollectionChanged.CollectionChanged -= ColorMapperCollectionChanged;
                }
                else if (valueType == 2)
                {
                    colorMappingDisabled = colorMapping;
                    var old = colorMapperDisabled;
                    colorMapperDisabled = SvgColorMapperFactory.FromString(colorMapping);
                    if (old is INotifyCollectionChanged notifyCollectionChanged) notifyCollectionChanged.CollectionChanged -= ColorMapperCollectionChanged;
                }
            }
            catch
            {
                Log.Error(LogTag, string.Format(@"SvgId:{0}, ColorsDict is error, value:""{1}""", SvgId, colorMapping));
            }

            // Callers that set several mappings in a row pass false and rebuild once at the end.
            if (reRecreateDrawable)
            {
                _ = MayRecreateDrawable(Context);
            }
        }

        /// <summary>
        /// Turns a resource id into a path of the form res/drawable/&lt;id&gt;.svg, for example
        /// 2131165200 gives res/drawable/2131165200.svg; the value returned is always true.
        /// </summary>
        public bool SetSvg(int svgRawResourceId, string? colorMappingString = null, string? colorMappingSelectedString = null, string? colorMappingDisabledString = null)
        {
            SetColorMapping(colorMappingString, 0, false);
            SetColorMapping(colorMappingSelectedString, 1, false);
            SetColorMapping(colorMappingDisabledString, 2, false);

            Source = new SvgSource($"res/drawable/{svgRawResourceId}.svg");

            return true;
        }

        #endregion constructor

        /// <summary>
        /// Runs in every public constructor before any attribute or property is applied.
        /// </summary>
        private void Initialize()
        {
            this.IsHighlightOnPressedEnabled = true;
            this.IsSelectionEnabled = true;

            // Forces a software layer from the start; OnAttachedToWindow repeats this on
            // hardware-accelerated windows before Android M.
            this.SetLayerType(LayerType.Software, null);
        }
        /// <summary>
        /// With no attribute set the style resource overload is used, so a view created from code
        /// with defStyleRes still picks up its style.
        /// </summary>
        private void MayGetStyledAttributes(Context context, IAttributeSet? attrs, int defStyle = 0, int defStyleRes = 0)
        {
            using var styledAttributes =
                attrs is { }
                    ? context.ObtainStyledAttributes(attrs, Resource.Styleable.SvgImageView, defStyle, defStyleRes)
                    : context.ObtainStyledAttributes(defStyleRes, Resource.Styleable.SvgImageView);
            // The svg attribute is read both as a resource id and as text; a non-blank string
            // wins, and the resource id is used only when no path text is found.
            var res = styledAttributes.GetResourceId(Resource.Styleable.SvgImageView_svg, 0);
            var path = styledAttributes.GetString(Resource.Styleable.SvgImageView_svg);

            SetColorMapping(

                styledAttributes.GetString(Resource.Styleable.SvgImageView_colorMapping),
                0,
                false
                );

            SetColorMapping(styledAttributes.GetString(Resource.Styleable.SvgImageView_colorMappingSelected), 1, false);
            SetColorMapping(styledAttributes.GetString(Resource.Styleable.SvgImageView_colorMappingDisabled), 2, false);

            TraceEnabled = styledAttributes.GetBoolean(Resource.Styleable.SvgImageView_traceEnabled, false);

            // Views inflated from XML load asynchronously unless the layout sets loadAsync to
            // false.
            IsLoadAsync = styledAttributes.GetBoolean(Resource.Styleable.SvgImageView_loadAsync, true);

            FillMode = (SvgFillMode)styledAttributes.GetInteger(Resource.Styleable.SvgImageView_fillMode, (int)SvgFillMode.None);
            AdjustViewBounds = styledAttributes.GetBoolean(Resource.Styleable.SvgImageView_android_adjustViewBounds, true);
            Gravity = (GravityFlags)styledAttributes.GetInt(Resource.Styleable.SvgImageView_android_gravity, (int)GravityFlags.Center);

            AutoMirrored = styledAttributes.GetBoolean(Resource.Styleable.SvgImageView_android_autoMirrored, false);

            // Recycle runs before Source is assigned, since only the already copied values are
            // needed afterwards.
            styledAttributes.Recycle();

            // Source is set last so the single load started here sees every other attribute
            // already applied.
            if (!string.IsNullOrWhiteSpace(path))
            {
                Source = new SvgSource(path);
            }
            else if (res != 0)
            {
                Source = new SvgSource($"res/drawable/{res}.svg");
            }
        }

        #region draw

        /// <summary>
        /// Cancels any earlier load, swaps in a fresh cancellation source, disposes the current
        /// three drawables and then builds new ones. Calls are not awaited by their callers, so
        /// several may overlap; each one's cancellation makes older ones drop their results.
        /// </summary>
        private async Task MayRecreateDrawable(Context context)
        {
            _log?.LogTrace(string.Format(Strings.MayRecreateImageDrawable, SvgId, svgSource));

            // The semaphore is awaited in async mode and blocked on otherwise, matching how the
            // rest of the load runs.
            if (IsLoadAsync)
            {
                await imageLoadLocker.WaitAsync();
            }
            else
            {
                imageLoadLocker.Wait();
            }

            cts.Cancel();

            var cancellation =
            cts = new CancellationTokenSource();

            // Released right after the swap, so the slow drawable creation below runs outside the
            // lock.
            _ = imageLoadLocker.Release();

            if (cancellation.IsCancellationRequested)
            {
                return;
            }

            try
            {
                // Selected and disabled drawables are detached before they are disposed, so
                // VerifyDrawable and OnDraw stop using them.
                var oldDrawable = this.ImageSelectedDrawable;
                if (oldDrawable is { })
                {
                    this.ImageSelectedDrawable = null;
                    oldDrawable.Dispose();
                }

                oldDrawable = this.ImageDisabledDrawable;
                if (oldDrawable is { })
                {
                    this.ImageDisabledDrawable = null;
                    oldDrawable.Dispose();
                }

                oldDrawable = imageDrawable;
                bool? requestLayout = default;
                if (oldDrawable is { })
                {
                    // Detaching the main drawable yields false rather than null, so requestLayout
                    // having a value means an old image was removed.
                    requestLayout = SetImageDrawable(null);
                    oldDrawable.Dispose();
                }

                // With no source, the view is only redrawn if an image was removed, which clears
                // it; nothing new is loaded.
                if (this.svgSource is null)
                {
                    if (requestLayout.HasValue)
                    {
                        Invalidate();
                    }
                    return;
                }
            }
            catch (ObjectDisposedException)
            {
                cancellation.Cancel();
            }
            catch (ArgumentException)
            {
                cancellation.Cancel();
            }

            // Design-time hosts always load inline, so the designer gets the drawable within this
            // call.
            if (IsLoadAsync && Site?.DesignMode != true)
            {
                _ = Task.Run(() => MayRecreateDrawable0());
            }
            else
            {
                await MayRecreateDrawable0();
            }

            // Builds the drawables and, if the result is not null, queues the swap on the UI
            // thread through Post.
            async Task MayRecreateDrawable0()
            {
                var result = await CreateDrawables(context, cancellation.Token);

                // Null means the load was cancelled, failed or found no image; the view then stays
                // without a drawable.
                if (result is null)
                {
                    return;
                }

                // Swapping in the drawables and touching layout must happen on the UI thread.
                // The token is checked again because a newer request may have arrived while this
                // was queued.
                Post(() =>
                {
                    if (!cancellation.IsCancellationRequested)
                    {
                        // The bounds of the selected and disabled variants are set by
                        // OnVisualChanged, which runs inside SetImageDrawable.
                        ImageSelectedDrawable = result.Value.Item2;
                        ImageDisabledDrawable = result.Value.Item3;
                        var requestLayout = SetImageDrawable(result.Value.Item1);
                        // Logged through the Android log even when tracing is off.
                        Log.Debug(LogTag, string.Format(Strings.ApplyDrawablesTrace, SvgId, colorMapper, cancellation.IsCancellationRequested));

                        if (!cancellation.IsCancellationRequested)
                        {
                            ApplyMyLayoutDirection();
                        }

                        // Uses the same token, so a layout request queued by this result is
                        // dropped if a newer load has started.
                        AfterSetImageDrawable(requestLayout, cancellation.Token);
                    }
                });
            }
        }

        /// <summary>
        /// Builds the normal drawable and, only when their mappers are set, the selected and
        /// disabled drawables, all from the same source, fill mode and viewport transform. Returns
        /// null when cancelled, when no normal drawable could be made, or when any step throws; the
        /// exception is logged and not passed on.
        /// </summary>
        private async ValueTask<(Drawable, SvgPictureDrawable, SvgPictureDrawable)?> CreateDrawables(Context context, CancellationToken cancellationToken)
        {
            _log?.LogTrace(string.Format(Strings.CreateDrawablesTrace, SvgId, svgSource));

            Drawable imageTemp_;
            SvgPictureDrawable selectedTemp_ = null;
            SvgPictureDrawable disabledTemp_ = null;

            try
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return null;
                }

                imageTemp_ = await SvgFactory.GetDrawable(this.svgSource, colorMapper!, this.fillMode, viewportTransform, cancellationToken);

                if (imageTemp_ is null)
                {
                    // In design mode, when no SVG picture drawable is returned, a bitmap drawable
                    // is rendered at the view's current width and height instead.
                    if (Site?.DesignMode ?? false)
                    {
                        if (this.svgSource is { } && !cancellationToken.IsCancellationRequested)
                        {
                            imageTemp_ = await SvgFactory.GetBitmapDrawable(
                                context,
                                this.svgSource,
                                Width,
                                Height,
                                colorMapper!,
                                this.fillMode,
                                viewportTransform,
                                cancellationToken);
                        }
                    }
                }

                if (imageTemp_ is null || cancellationToken.IsCancellationRequested)
                {
                    return null;
                }

                if (imageTemp_ is SvgPictureDrawable pictureDrawable)
                {
                    pictureDrawable.TraceEnabled = TraceEnabled;
                    pictureDrawable.SvgId = SvgId;
                }

                if (colorMapperSelected is { })
                {

                    // A selected drawable of null is kept as null, so GetCurrentState then never
                    // reports the selected state.
                    selectedTemp_ = await SvgFactory.GetDrawable(this.svgSource, colorMapperSelected!, this.fillMode, viewportTransform, cancellationToken);

                    if (cancellationToken.IsCancellationRequested)
                    {
                        return null;
                    }

                    if (selectedTemp_ is { })
                    {
                        selectedTemp_.TraceEnabled = TraceEnabled;
                        selectedTemp_.SvgId = SvgId;
                    }
                }

                if (colorMapperDisabled is { })
                {
                    disabledTemp_ = await SvgFactory.GetDrawable(this.svgSource, colorMapperDisabled!, this.fillMode, viewportTransform, cancellationToken);

                    if (cancellationToken.IsCancellationRequested)
                    {
                        return null;
                    }

                    if (disabledTemp_ is { })
                    {
                        disabledTemp_.TraceEnabled = TraceEnabled;
                        disabledTemp_.SvgId = SvgId;
                    }
                }
            }
            catch (Exception exc)
            {
                // Catches every exception, so a bad file or mapping only leaves the view empty and
                // writes an error to the Android log.
                Log.Error(LogTag, string.Format(@"SvgId:{0}, MayRecreateDrawable, Source:{1}, exc:""{2}"", stackTrace:""{3}""", SvgId, svgSource, exc.Message, exc.StackTrace));
                return null;
            }


            // Runs after the try block; imageTemp_ is known to be non-null here because the null
            // case returned earlier.
            imageTemp_.AutoMirrored = AutoMirrored;
            if (selectedTemp_ is { })
            {
                selectedTemp_.AutoMirrored = AutoMirrored;
            }
            if (disabledTemp_ is { })
            {
                disabledTemp_.AutoMirrored = AutoMirrored;
            }

            return (imageTemp_, selectedTemp_, disabledTemp_);
        }

        /// <summary>
        /// Returns null when the drawable is already current, true when bounds adjustment is on and
        /// the intrinsic size changed, and false otherwise. For example, replacing a 24x24 drawable
        /// with a 48x48 one returns true, while replacing it with another 24x24 drawable returns
        /// false.
        /// </summary>
        private bool? SetImageDrawable(Drawable drawable)
        {
            if (imageDrawable != drawable)
            {
                var oldWidth = DrawableWidth;
                var oldHeight = DrawableHeight;

                this.InternalSetImageDrawable(drawable);
                // Setting null always gives false here, since the check needs a drawable.
                var requestLayout = AdjustViewBounds && drawable is { } && (oldWidth != DrawableWidth || oldHeight != DrawableHeight);
                return requestLayout;
            }
            return default;
        }

        /// <summary>
        /// Null does nothing; true posts a layout request plus redraw, because a new intrinsic size
        /// can change the measured size; false only posts a redraw.
        /// </summary>
        private void AfterSetImageDrawable(bool? requestLayout, CancellationToken requestLayoutCancellationToken)
        {
            if (requestLayout is { } && !requestLayoutCancellationToken.IsCancellationRequested)
            {
                if (requestLayout.Value)
                {
                    this.Post(() =>
                    {
                        if (!requestLayoutCancellationToken.IsCancellationRequested)
                        {
                            RequestLayout();
                            Invalidate();
                        }
                    });

                    return;
                }

                this.PostInvalidate();
            }
        }

        /// <summary>
        /// Accepting all three drawables lets them schedule work and call back into the view.
        /// </summary>
        protected override bool VerifyDrawable(Drawable who)
        {
            return who == imageDrawable || who == ImageSelectedDrawable || who == ImageDisabledDrawable || base.VerifyDrawable(who);
        }

        /// <inheritdoc/>
        public override void InvalidateDrawable(Drawable drawable)
        {
            // Uses PostInvalidate so invalidation requests are queued for the UI thread.
            if (drawable == imageDrawable || drawable == ImageSelectedDrawable || drawable == ImageDisabledDrawable)
            {
                PostInvalidate();
            }
            else
                base.InvalidateDrawable(drawable);
        }

        /// <summary>
        /// Moves the view's callback from the old drawable to the new one, copies the current
        /// drawable state, records the intrinsic size and then places the drawable through
        /// OnVisualChanged. The selected and disabled drawables must be assigned before this runs
        /// so they receive the same bounds.
        /// </summary>
        private void InternalSetImageDrawable(Drawable drawable)
        {
            if (imageDrawable is { })
            {
                imageDrawable.SetCallback(null);
                // Unscheduling stops pending work of the old drawable from calling back into this
                // view.
                UnscheduleDrawable(imageDrawable);
            }

            if (drawable is { })
            {
                drawable.SetCallback(this);
                if (drawable.IsStateful)
                {
                    var state = GetDrawableState();
                    if (state is { })
                    {
                        drawable.SetState(state);
                    }
                }

                DrawableWidth = drawable.IntrinsicWidth;
                DrawableHeight = drawable.IntrinsicHeight;
                imageDrawable = drawable;

                // Width and Height are zero before the first layout; OnVisualChanged then returns
                // early and OnSizeChanged places the drawable later.
                OnVisualChanged(Width, Height);
            }
            else
            {
                imageDrawable = null!;
                // The -1 sizes make OnMeasure report 0x0 and stop OnDraw from drawing.
                DrawableWidth = DrawableHeight = -1;
            }
        }

        /// <inheritdoc/>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // Spec mode check..
            // http://developer.android.com/reference/android/view/View.MeasureSpec.html
            var widthMode = MeasureSpec.GetMode(widthMeasureSpec);
            // The size of a spec with mode Unspecified is usually 0, which is why the branches
            // below also treat it as open-ended.
            var widthSize = MeasureSpec.GetSize(widthMeasureSpec);
            var heightMode = MeasureSpec.GetMode(heightMeasureSpec);
            var heightSize = MeasureSpec.GetSize(heightMeasureSpec);

            _log?.LogTrace(string.Format(
                Strings.SvgImageViewOnMeasure,
                SvgId, widthMode, widthSize, heightMode, heightSize, fillMode,
                DrawableWidth, DrawableHeight));

            // Starts at 0x0, which stays the result when there is no drawable, when its size is
            // not positive, or when a bounded spec has size 0.
            var measuredSizeValue = new Size();

            //late loading handling because measurement is called before drawing
            if (imageDrawable is { } && this.DrawableWidth > float.Epsilon && DrawableHeight > float.Epsilon)
            {
                if (widthSize > 0 || widthMode == MeasureSpecMode.Unspecified)
                {
                    if (heightSize > 0 || heightMode == MeasureSpecMode.Unspecified)
                    {
                        // Exact sizes in both directions are used as they are, without looking at
                        // the drawable.
                        if (widthMode == MeasureSpecMode.Exactly && heightMode == MeasureSpecMode.Exactly)
                        {
                            // Use the exact size
                            SetMeasuredSize(widthSize, heightSize, ref measuredSizeValue);
                        }
                        else
                        {
                            var paddingWidth = PaddingStart + PaddingEnd;
                            var paddingHeight = PaddingTop + PaddingBottom;
                            // Width over height of the drawable's intrinsic size; for example
                            // 100x50 gives 2.
                            var ratio = (float)this.DrawableWidth / this.DrawableHeight;

                            // For both sides unspecified, a 100x50 drawable with no padding and
                            // spec sizes of 0 first gives 100x50; outside Stretch the height is
                            // then recomputed from the width as ceil(100 / 2) = 50, keeping the
                            // drawable's shape.
                            if (widthMode == MeasureSpecMode.Unspecified && heightMode == MeasureSpecMode.Unspecified)
                            {
                                var size = new Size(Math.Max(widthSize, DrawableWidth), Math.Max(heightSize, DrawableHeight));

                                SetMeasuredSize(
                                    Math.Max(widthSize, DrawableWidth + paddingWidth),
                                    Math.Max(heightSize, DrawableHeight + paddingHeight),
                                    ref measuredSizeValue
                                    );

                                if (fillMode != SvgFillMode.Stretch)
                                {
                                    if (measuredSizeValue.Width == 0)
                                    {
                                        measuredSizeValue.Width = (int)Math.Ceiling(size.Height * ratio) + paddingWidth;
                                    }
                                    else
                                    {
                                        measuredSizeValue.Height = (int)Math.Ceiling(size.Width / ratio) + paddingHeight;
                                    }
                                }

                            }
                            else if (heightMode == MeasureSpecMode.Unspecified)
                            {
                                // With FillMode None the height follows the width through the
                                // ratio. For example, width 300, padding 10 on each side and ratio
                                // 2 give ceil(280 / 2) + 20 = 160.
                                if (fillMode == SvgFillMode.None)
                                {
                                    //It should be noted that int and float can easily cause a lot of precision loss when used for measurement
                                    SetMeasuredSize(
                                        widthSize,
                                        (int)Math.Ceiling(Math.Max(0, widthSize - paddingWidth) / ratio) + paddingHeight
                                        , ref measuredSizeValue
                                        );
                                }
                                else
                                {
                                    SetMeasuredSize(
                                        widthSize,
                                        Math.Max(
                                            heightSize,
                                            DrawableHeight + paddingHeight),
                                        ref measuredSizeValue
                                        );
                                }
                            }
                            else if (widthMode == MeasureSpecMode.Unspecified)
                            {
                                // The mirror case: with FillMode None, height 200, no padding and
                                // ratio 2 give a width of ceil(200 * 2) = 400.
                                if (fillMode == SvgFillMode.None)
                                {
                                    SetMeasuredSize(
                                        (int)Math.Ceiling(Math.Max(0, heightSize - paddingHeight) * ratio) + paddingWidth,
                                        heightSize
                                        , ref measuredSizeValue
                                        );
                                }
                                else
                                {
                                    SetMeasuredSize(
                                        Math.Max(
                                            widthSize,
                                            DrawableWidth + paddingWidth)
                                        , heightSize
                                        , ref measuredSizeValue
                                        );
                                }
                            }
                            else if (fillMode == SvgFillMode.Stretch)
                            {
                                // Stretch takes the whole size offered by the specs.
                                SetMeasuredSize(widthSize, heightSize, ref measuredSizeValue);
                            }

                            else if (widthMode == MeasureSpecMode.Exactly)
                            {
                                // Width is fixed; the height follows the ratio but stays within
                                // the height limit. For example, width 300, no padding, ratio 2
                                // and a limit of 400 give 300x150.
                                var differWidthSize = (int)Math.Ceiling(Math.Max(0, widthSize - paddingWidth) / ratio) + paddingHeight;
                                SetMeasuredSize(widthSize, Math.Min(differWidthSize, heightSize), ref measuredSizeValue);
                            }
                            else if (heightMode == MeasureSpecMode.Exactly)
                            {
                                // Height is fixed; the width follows the ratio but stays within
                                // the width limit.
                                var differHeightSize = (int)Math.Ceiling(Math.Max(0, heightSize - paddingHeight) * ratio) + paddingWidth;
                                SetMeasuredSize(Math.Min(differHeightSize, widthSize), heightSize, ref measuredSizeValue);
                            }
                            else
                            {
                                //Given the mandatory scaling will destroy the scale
                                //the ratio of w and h is used to determine the limit edge
                                //after comparison, the original size is scaled in the form of scale
                                //w/h changes according to the ratio of the maximum edge
                                double differWidth = DrawableWidth;
                                double differHeight = DrawableHeight;
                                int maxWidth = Math.Max(0, widthSize - paddingWidth);//Get the size minus the padding
                                int maxHeight = Math.Max(0, heightSize - paddingHeight);
                                // Both sides have an upper limit here, so the intrinsic size is
                                // scaled into the space left after padding by the rules of
                                // DimensionExtensions.Scale for the current fill mode.
                                DimensionExtensions.Scale(ref differWidth, ref differHeight, maxWidth, maxHeight, fillMode);

                                if (fillMode == SvgFillMode.FillWithOriginalAspectRatio)
                                {
                                    if (differWidth > maxWidth)
                                        differWidth = maxWidth;
                                    if (differHeight > maxHeight)
                                        differHeight = maxHeight;
                                }


                                // The Math.Min calls keep the result within each spec's limit even
                                // after rounding up and adding padding.
                                SetMeasuredSize(
                                    Math.Min(widthSize, paddingWidth + (int)Math.Ceiling(differWidth)),
                                    Math.Min(heightSize, paddingHeight + (int)Math.Ceiling(differHeight))
                                    , ref measuredSizeValue
                                    );
                            }
                        }
                    }
                }
            }

            _log?.LogTrace(string.Format(Strings.SetMeasuredDimension, SvgId, measuredSizeValue.Width, measuredSizeValue.Height));

            SetMeasuredDimension(measuredSizeValue.Width, measuredSizeValue.Height);

            // Layout direction is resolved by the time measuring runs, so the drawables get the
            // final direction here.
            ApplyMyLayoutDirection();
        }

        private static void SetMeasuredSize(int width, int height, ref Size measuredSizeValue)
        {
            measuredSizeValue.Width = width;
            measuredSizeValue.Height = height;
        }

        /// <inheritdoc/>
        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);

            _log?.LogTrace(string.Format(Strings.OnSizeChanged, SvgId, w, h));
            // Drawable bounds depend on the view size, so they are recomputed on every size
            // change.
            this.OnVisualChanged(w, h);
        }

        /// <summary>
        /// Computes the rectangle the drawables occupy inside the padding and gives all three the
        /// same bounds. Outside Stretch the intrinsic size is scaled to the content area and placed
        /// by the gravity; with Stretch it fills the content area. Returns early while there is no
        /// drawable or the view has zero width or height.
        /// </summary>
        private void OnVisualChanged(int w, int h)
        {
            if (imageDrawable is null || w == 0 || h == 0)
            {
                return;
            }

            var visualWidth = w - PaddingStart - PaddingEnd;
            var visualHeight = h - PaddingTop - PaddingBottom;

            // Start padding is on the right in right-to-left layouts, so the left padding is
            // PaddingEnd there.
            var paddingLeft = LayoutDirection == LayoutDirection.Ltr ? PaddingStart : PaddingEnd;

            int x;
            int y;
            int right;
            int bottom;

            #region shift and rescale
            if (fillMode != SvgFillMode.Stretch)
            {
                double differWidth = DrawableWidth;
                double differHeight = DrawableHeight;

                DimensionExtensions.Scale(ref differWidth, ref differHeight, visualWidth, visualHeight, fillMode);

                if (fillMode == SvgFillMode.FillWithOriginalAspectRatio)
                {
                    // For this fill mode the scaled size is clamped to the content area on each
                    // axis.
                    if (differWidth > visualWidth)
                        differWidth = visualWidth;
                    if (differHeight > visualHeight)
                        differHeight = visualHeight;
                }

                int dx;
                int dy;

                // Resolves Start and End gravity to Left and Right for the current direction, so
                // only absolute flags need to be handled below.
                var absGravity = Android.Views.Gravity.GetAbsoluteGravity(Gravity, LayoutDirection);

                //render x-axis
                switch (absGravity & GravityFlags.HorizontalGravityMask)
                {
                    case GravityFlags.CenterHorizontal:
                        // For example, a 200-wide content area and a scaled width of 100 give dx =
                        // 50, so the drawable spans 50 to 150 plus the left padding.
                        dx = (int)Math.Round(((visualWidth) - differWidth) / 2);
                        break;
                    case GravityFlags.Right:
                        dx = (int)Math.Round(visualWidth - differWidth);
                        break;
                    // Left and any gravity without a horizontal flag place the drawable at the
                    // start of the content area.
                    default:
                        dx = 0;
                        break;
                }

                switch (absGravity & GravityFlags.VerticalGravityMask)
                {
                    case GravityFlags.CenterVertical:
                        dy = (int)Math.Round(((visualHeight) - differHeight) / 2);
                        break;
                    case GravityFlags.Bottom:
                        dy = (int)Math.Round(visualHeight - differHeight);
                        break;
                    // Top and any gravity without a vertical flag place the drawable at the top of
                    // the content area.
                    default:
                        dy = 0;
                        break;
                }

                x = paddingLeft + dx;
                y = PaddingTop + dy;
                // Right and bottom are rounded from the unrounded scaled size, so the bounds can
                // differ by one pixel from x plus a rounded width.
                right = (int)Math.Round(paddingLeft + dx + differWidth);
                bottom = (int)Math.Round(PaddingTop + dy + differHeight);

            }
            else
            {
                x = paddingLeft;
                y = PaddingTop;
                right = paddingLeft + visualWidth;
                bottom = PaddingTop + visualHeight;
            }
            #endregion

            imageDrawable?.SetBounds(x, y, right, bottom);
            ImageSelectedDrawable?.SetBounds(x, y, right, bottom);
            ImageDisabledDrawable?.SetBounds(x, y, right, bottom);

            // Bounds changes can change the SVG drawable's render transform, so the event is
            // checked after each placement.
            CheckRenderTransform();

            _log?.LogTrace(string.Format(Strings.OnVisualChanged, SvgId, visualWidth, visualHeight));
        }

        /// <inheritdoc/>
        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();

            // Hardware-accelerated windows before Android M are switched back to a software layer
            // when the view is attached.
            if (IsHardwareAccelerated && Build.VERSION.SdkInt < BuildVersionCodes.M)
            {
                SetLayerType(LayerType.Software, null);
            }

            ApplyMyLayoutDirection();
        }

        /// <summary>
        /// Disabled takes priority over selected, and each state is reported only when its drawable
        /// exists; otherwise the normal drawable is used. Pressed counts only with
        /// IsHighlightOnPressedEnabled, selected only with IsSelectionEnabled.
        /// </summary>
        private VisualState GetCurrentState()
        {
            return ImageDisabledDrawable is { } && Enabled is false
                ? VisualState.Disabled
                : ImageSelectedDrawable is { } && ((Pressed && IsHighlightOnPressedEnabled) || (Selected && IsSelectionEnabled))
                    ? VisualState.Selected2
                    : VisualState.Normal;
        }

        /// <summary>
        /// Raised by CheckRenderTransform with the main SVG drawable's render transform after its
        /// bounds were set.
        /// </summary>
        public event EventHandler<RenderMatrixChangedEventArgs> RenderMatrixChanged;

        private void CheckRenderTransform()
        {
            // Only SVG drawables with a render transform raise the event; for other drawables
            // renderMatrix keeps its last value.
            if (imageDrawable is SvgPictureDrawable drawable && drawable.RenderTransform is { } renderTransform)
            {
                renderMatrix = renderTransform;
                RenderMatrixChanged?.Invoke(this, new RenderMatrixChangedEventArgs(renderMatrix));
            }
        }

        /// <inheritdoc/>
        protected override void OnDraw(Canvas canvas)
        {
            _log?.LogTrace(string.Format(Strings.OnDraw, SvgId));

            // Stored so the Pressed and Selected setters can tell whether a change needs a redraw.
            currentState = GetCurrentState();
            var visual = this.currentState == VisualState.Disabled
                ? ImageDisabledDrawable
                : this.currentState == VisualState.Selected2
                    ? ImageSelectedDrawable
                    : this.imageDrawable;

            _log?.LogTrace(string.Format(Strings.DrawVisual,
                SvgId, this.currentState, visual?.Bounds.Width(), visual?.Bounds.Height(),
                Width, Height, DrawableWidth, DrawableHeight, this.currentState,
                ReferenceEquals(visual, this.imageDrawable), svgSource));

            // DrawColor with the default mode blends, so a transparent fill leaves the canvas
            // unchanged.
            canvas.DrawColor(Color.Transparent);

            // The chosen drawable is drawn only while the main drawable has a positive intrinsic
            // size.
            if (DrawableWidth > 0 && DrawableHeight > 0 && visual is { })
            {
                visual.Draw(canvas);
            }

            // When tracing is on, a text label is drawn 10 pixels right and 20 pixels down from
            // the top-left of the clip bounds.
            if (TraceEnabled)
            {
                var helloLayout = string.Format(Strings.TraceLayoutString, SvgId);
                var paint = new TextPaint
                {
                    Color = Color.Wheat,
                    TextSize = 24,
                    StrokeWidth = 4
                };

                var staticLayout = new StaticLayout(helloLayout, paint, canvas.Width, Android.Text.Layout.Alignment.AlignNormal, 1, 0, false);

                canvas.Save();
                var bound = new Rect();
                _ = canvas.GetClipBounds(bound);
                canvas.Translate(bound.Left + 10, bound.Top + 20);
                staticLayout.Draw(canvas);
                canvas.Restore();
            }
        }

        /// <inheritdoc/>
        public override int Baseline => -1;

        /// <inheritdoc/>
        public override bool Pressed
        {
            get => base.Pressed;

            set
            {
                if (base.Pressed != value)
                {

                    _log?.LogTrace(string.Format(Strings.SetPressed, SvgId, value));
                    base.Pressed = value;

                    // Compares against the state of the last draw, so pressing a view without a
                    // selected drawable does not redraw it.
                    if (GetCurrentState() != currentState)
                    {
                        PostInvalidate();
                    }
                }
            }
        }

        /// <inheritdoc/>
        public override bool Activated
        {
            get => base.Activated;

            set
            {
                base.Activated = value;
                // Activated does not take part in GetCurrentState, yet every set posts a redraw.
                PostInvalidate();
            }
        }

        /// <inheritdoc/>
        public override bool Selected
        {
            get => base.Selected;

            set
            {
                if (base.Selected != value)
                {

                    _log?.LogTrace(string.Format(Strings.SetSelected, SvgId, value));
                    base.Selected = value;

                    // Same rule as Pressed: a redraw is posted only when the visible state
                    // changes.
                    if (GetCurrentState() != currentState)
                    {
                        PostInvalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Cancels the current load token, so a queued swap and ApplyMyLayoutDirection then do
        /// nothing; when disposing from code it raises Disposed and removes the collection handlers
        /// from all three mappers before the base view is released.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            cts.Cancel();

            if (disposing)
            {
                Disposed?.Invoke(this, EventArgs.Empty);

                if (colorMapper is INotifyCollectionChanged)
                {
                    INotifyCollectionChanged notifyCollectionChanged = (INotifyCollectionChanged)colorMapper;
                    notifyCollectionChanged.CollectionChanged -= ColorMapperCollectionChanged;
                }

                if (colorMapperSelected is INotifyCollectionChanged)
                {
                    INotifyCollectionChanged notifyCollectionChanged = (INotifyCollectionChanged)colorMapperSelected;
                    notifyCollectionChanged.CollectionChanged -= ColorMapperCollectionChanged;
                }

                if (colorMapperDisabled is INotifyCollectionChanged)
                {
                    INotifyCollectionChanged notifyCollectionChanged = (INotifyCollectionChanged)colorMapperDisabled;
                    notifyCollectionChanged.CollectionChanged -= ColorMapperCollectionChanged;
                }
            }

            cts.Cancel();

            base.Dispose(disposing);
        }
        #endregion draw

        /// <summary>
        /// Unset is only the starting value of currentState; GetCurrentState returns one of the
        /// other three.
        /// </summary>
        private enum VisualState
        {
            Unset = 0,
            Normal = 1,
            Disabled = 2,
            Selected2 = 3,
        }
    }
}
