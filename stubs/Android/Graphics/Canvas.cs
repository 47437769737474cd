// Stand-in for Android's drawing classes (Mono.Android Android.Graphics: Canvas, Paint, Picture, Bitmap,
// BitmapFactory, shaders and mask filters). No pixels: a Canvas records each draw call with a copy of
// its path, paint and the matrix in force, into the Bitmap or Picture it draws on; a gradient shader
// records its points, colours and positions.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Graphics
{
    /// <summary>One recorded draw call: Kind is Path, Paint, Color, Bitmap or Text.</summary>
    public partial class DrawOperation
    {
        public string Kind { get; set; }
        public Path Path { get; set; }
        public Paint Paint { get; set; }
        public Matrix Matrix { get; set; }
        public Color Color { get; set; }
        public Bitmap Bitmap { get; set; }
        public string Text { get; set; }

        public override string ToString() => Kind switch
        {
            "Path" => $"Path {Path} {Paint} {Matrix}",
            "Color" => $"Color {Color}",
            "Bitmap" => $"Bitmap {Bitmap?.Width}x{Bitmap?.Height} {Matrix}",
            "Text" => $"Text \"{Text}\" {Paint} {Matrix}",
            _ => $"{Kind} {Paint} {Matrix}",
        };
    }

    public partial class Canvas : Java.Lang.Object
    {
        readonly List<DrawOperation> _operations;
        readonly Stack<Matrix> _saved = new Stack<Matrix>();
        Matrix _matrix = new Matrix();

        public Canvas() : this(new List<DrawOperation>(), 0, 0) { }

        public Canvas(Bitmap bitmap) : this(bitmap.Operations, bitmap.Width, bitmap.Height)
        {
            Density = bitmap.Density;
        }

        internal Canvas(List<DrawOperation> operations, int width, int height)
        {
            _operations = operations;
            Width = width;
            Height = height;
        }

        /// <summary>What was drawn on this canvas, in order.</summary>
        public IReadOnlyList<DrawOperation> Operations => _operations;

        public int Width { get; }
        public int Height { get; }
        public int Density { get; set; }
        public virtual bool IsHardwareAccelerated => false;

        public Matrix Matrix
        {
            get => new Matrix(_matrix);
            set => _matrix = new Matrix(value);
        }

        public int SaveCount => _saved.Count + 1;

        /// <summary>
        /// Only the matrix is saved. This stub has no clip, whereas Android's Save also saves the
        /// clip.
        /// </summary>
        public int Save()
        {
            _saved.Push(new Matrix(_matrix));
            return _saved.Count;
        }

        public void Restore()
        {
            // Underflow throws InvalidOperationException here, where Android throws
            // IllegalStateException.
            if (_saved.Count == 0) throw new InvalidOperationException("Underflow in restore");
            _matrix = _saved.Pop();
        }

        /// <summary>
        /// A saveCount below 1 pops every saved matrix here, where Android throws
        /// IllegalArgumentException.
        /// </summary>
        public void RestoreToCount(int saveCount)
        {
            while (_saved.Count >= saveCount && _saved.Count > 0)
                _matrix = _saved.Pop();
        }

        public void Translate(float dx, float dy) => _matrix.PreTranslate(dx, dy);
        public void Scale(float sx, float sy) => _matrix.PreScale(sx, sy);
        public void Concat(Matrix matrix) { if (matrix != null) _matrix.PreConcat(matrix); }

        /// <summary>
        /// This always gives the whole canvas size and ignores the matrix. Android returns the clip
        /// in local coordinates, through the inverse of the current matrix.
        /// </summary>
        public bool GetClipBounds(Rect bounds)
        {
            bounds.Set(0, 0, Width, Height);
            return Width > 0 && Height > 0;
        }

        void Record(DrawOperation op)
        {
            op.Matrix ??= new Matrix(_matrix);
            _operations.Add(op);
        }

        public void DrawPath(Path path, Paint paint) => Record(new DrawOperation { Kind = "Path", Path = new Path(path), Paint = new Paint(paint) });
        public void DrawPaint(Paint paint) => Record(new DrawOperation { Kind = "Paint", Paint = new Paint(paint) });
        public void DrawColor(Color color) => Record(new DrawOperation { Kind = "Color", Color = color });
        public void DrawText(string text, float x, float y, Paint paint)
        {
            var m = new Matrix(_matrix);
            m.PreTranslate(x, y);
            Record(new DrawOperation { Kind = "Text", Text = text, Paint = new Paint(paint), Matrix = m });
        }

        /// <summary>
        /// The bitmap's Density is not compared with the canvas's, so nothing is scaled, and a
        /// recycled bitmap is recorded without error. Android scales for differing densities and
        /// throws on a recycled bitmap.
        /// </summary>
        public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint)
        {
            var m = new Matrix(_matrix);
            m.PreTranslate(left, top);
            Record(new DrawOperation { Kind = "Bitmap", Bitmap = bitmap, Paint = paint == null ? null : new Paint(paint), Matrix = m });
        }

        public void DrawPicture(Picture picture) => picture.Draw(this);

        /// <summary>Plays the picture back stretched into dst: each of its operations is recorded here with the matrix composed.</summary>
        public void DrawPicture(Picture picture, RectF dst)
        {
            int count = Save();
            Translate(dst.Left, dst.Top);
            if (picture.Width > 0 && picture.Height > 0)
                Scale(dst.Width() / picture.Width, dst.Height() / picture.Height);
            picture.Draw(this);
            RestoreToCount(count);
        }

        public void DrawPicture(Picture picture, Rect dst) => DrawPicture(picture, new RectF(dst));

        internal void Replay(IEnumerable<DrawOperation> operations)
        {
            foreach (var op in operations.ToList())
            {
                var m = new Matrix(_matrix);
                m.PreConcat(op.Matrix);
                _operations.Add(new DrawOperation { Kind = op.Kind, Path = op.Path, Paint = op.Paint, Color = op.Color, Bitmap = op.Bitmap, Text = op.Text, Matrix = m });
            }
        }
    }

    /// <summary>A recording: BeginRecording hands out a canvas that writes into it.</summary>
    public partial class Picture : Java.Lang.Object
    {
        readonly List<DrawOperation> _operations = new List<DrawOperation>();

        public int Width { get; private set; }
        public int Height { get; private set; }
        public bool IsRecording { get; private set; }
        public IReadOnlyList<DrawOperation> Operations => _operations;

        public Canvas BeginRecording(int width, int height)
        {
            _operations.Clear();
            Width = width;
            Height = height;
            IsRecording = true;
            return new Canvas(_operations, width, height);
        }

        public void EndRecording() => IsRecording = false;

        public void Draw(Canvas canvas) => canvas.Replay(_operations);
    }

    public partial class Bitmap : Java.Lang.Object
    {
        public enum Config { Alpha8, Rgb565, Argb4444, Argb8888 }

        public int Width { get; private set; }
        public int Height { get; private set; }
        /// <summary>
        /// Every bitmap starts at 160 here, where Android gives a new bitmap the device's display
        /// density.
        /// </summary>
        public int Density { get; set; } = 160;
        public bool IsRecycled { get; private set; }
        public Config BitmapConfig { get; private set; }

        /// <summary>What canvases drew on this bitmap, in order.</summary>
        public List<DrawOperation> Operations { get; } = new List<DrawOperation>();

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            // This throws ArgumentException, where Android throws IllegalArgumentException.
            if (width <= 0 || height <= 0)
                throw new ArgumentException("width and height must be > 0");
            return new Bitmap { Width = width, Height = height, BitmapConfig = config };
        }

        public Config GetConfig() => BitmapConfig;
        public void Recycle() => IsRecycled = true;
    }

    /// <summary>Reads the size from a PNG, GIF or BMP header; other or broken data decodes to null.</summary>
    public static partial class BitmapFactory
    {
        /// <summary>
        /// Only the PNG, GIF and BMP headers are read and no pixels are decoded, so JPEG or WebP
        /// data gives null here, though Android decodes them.
        /// </summary>
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            if (data == null || length < 26 || offset < 0 || offset + length > data.Length)
                return null;
            var d = new ReadOnlySpan<byte>(data, offset, length);
            int w = 0, h = 0;
            if (d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                w = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
                h = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
            }
            else if (d[0] == 'G' && d[1] == 'I' && d[2] == 'F')
            {
                w = d[6] | d[7] << 8;
                h = d[8] | d[9] << 8;
            }
            else if (d[0] == 'B' && d[1] == 'M')
            {
                w = BitConverter.ToInt32(d.Slice(18, 4));
                h = Math.Abs(BitConverter.ToInt32(d.Slice(22, 4)));
            }
            return w > 0 && h > 0 ? Bitmap.CreateBitmap(w, h, Bitmap.Config.Argb8888) : null;
        }
    }

    public partial class Paint : Java.Lang.Object
    {
        public enum Style { Fill, Stroke, FillAndStroke }
        public enum Cap { Butt, Round, Square }
        public enum Join { Miter, Round, Bevel }

        Style _style;

        public Paint() { Reset(); }
        public Paint(Paint src) { Set(src); }

        public Color Color { get; set; }
        public int Alpha
        {
            get => Color.A;
            set => Color = new Color(Color.R, Color.G, Color.B, Math.Clamp(value, 0, 255));
        }
        public bool AntiAlias { get; set; }
        public float StrokeWidth { get; set; }
        public Cap StrokeCap { get; set; }
        public Join StrokeJoin { get; set; }
        public float TextSize { get; set; }
        public Shader Shader { get; private set; }
        public ColorFilter ColorFilter { get; private set; }
        public MaskFilter MaskFilter { get; private set; }

        public void SetStyle(Style style) => _style = style;
        public Style GetStyle() => _style;
        public Shader SetShader(Shader shader) => Shader = shader;
        public ColorFilter SetColorFilter(ColorFilter filter) => ColorFilter = filter;
        public MaskFilter SetMaskFilter(MaskFilter filter) => MaskFilter = filter;

        public void Reset()
        {
            Color = Color.Black;
            AntiAlias = false;
            StrokeWidth = 0;
            StrokeCap = Cap.Butt;
            StrokeJoin = Join.Miter;
            TextSize = 12;
            _style = Style.Fill;
            Shader = null;
            ColorFilter = null;
            MaskFilter = null;
        }

        public void Set(Paint src)
        {
            Color = src.Color; AntiAlias = src.AntiAlias; StrokeWidth = src.StrokeWidth; StrokeCap = src.StrokeCap;
            StrokeJoin = src.StrokeJoin; TextSize = src.TextSize; _style = src._style; Shader = src.Shader;
            ColorFilter = src.ColorFilter; MaskFilter = src.MaskFilter;
        }

        public override string ToString() =>
            $"{_style.ToString().ToLowerInvariant()} {Color}" + (_style != Style.Fill ? $" width {StrokeWidth}" : "") +
            (Shader != null ? " " + Shader : "") + (MaskFilter != null ? " " + MaskFilter : "");
    }

    public partial class Shader : Java.Lang.Object
    {
        public enum TileMode { Clamp, Repeat, Mirror }

        /// <summary>
        /// Record reads positions[i] for each colour, so a null positions or stops array throws
        /// here, where Android spreads the colours evenly.
        /// </summary>
        string _recorded;

        /// <summary>Keeps a gradient as its text: kind, points (and radius), colours at their positions, tile mode.</summary>
        protected void Record(string kind, float[] points, int[] colors, float[] positions, TileMode tile) =>
            _recorded = $"{kind}({string.Join(", ", points.Select(N))}; {string.Join(", ", colors.Select((c, i) => $"{new Color(c)} {N(positions[i])}"))}; {tile})";

        static string N(float value) => value.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture);

        public override string ToString() => _recorded;
    }

    public partial class LinearGradient : Shader
    {
        public LinearGradient(float x0, float y0, float x1, float y1, int[] colors, float[] positions, TileMode tile) =>
            Record("LinearGradient", new[] { x0, y0, x1, y1 }, colors, positions, tile);
    }

    public partial class RadialGradient : Shader
    {
        public RadialGradient(float centerX, float centerY, float radius, int[] colors, float[] stops, TileMode tileMode) =>
            Record("RadialGradient", new[] { centerX, centerY, radius }, colors, stops, tileMode);
    }

    public partial class BitmapShader : Shader
    {
        public BitmapShader(Bitmap bitmap, TileMode tileX, TileMode tileY) { Bitmap = bitmap; TileX = tileX; TileY = tileY; }
        public Bitmap Bitmap { get; }
        public TileMode TileX { get; }
        public TileMode TileY { get; }
        public override string ToString() => $"BitmapShader({Bitmap?.Width}x{Bitmap?.Height}, {TileX}, {TileY})";
    }

    public partial class MaskFilter : Java.Lang.Object
    {
    }

    public partial class BlurMaskFilter : MaskFilter
    {
        public enum Blur { Normal, Solid, Outer, Inner }
        public BlurMaskFilter(float radius, Blur style) { Radius = radius; Style = style; }
        public float Radius { get; }
        public Blur Style { get; }
        public override string ToString() => $"Blur({Radius}, {Style})";
    }
}
