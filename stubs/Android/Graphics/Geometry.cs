// Stand-in for Android.Graphics geometry (Mono.Android): Rect, RectF, an affine Matrix that really
// multiplies, and a Path that keeps its verbs and points so a recorded drawing can be read back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Graphics
{
    public partial class Rect : Java.Lang.Object
    {
        public int Left, Top, Right, Bottom;

        public Rect() { }
        public Rect(int left, int top, int right, int bottom) { Set(left, top, right, bottom); }

        public void Set(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public int Width() => Right - Left;
        public int Height() => Bottom - Top;
        public bool IsEmpty => Left >= Right || Top >= Bottom;
        public override string ToString() => $"Rect({Left}, {Top} - {Right}, {Bottom})";
    }

    public partial class RectF : Java.Lang.Object
    {
        public float Left, Top, Right, Bottom;

        public RectF() { }
        public RectF(float left, float top, float right, float bottom) { Set(left, top, right, bottom); }
        public RectF(Rect r) : this(r.Left, r.Top, r.Right, r.Bottom) { }

        public void Set(float left, float top, float right, float bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public float Width() => Right - Left;
        public float Height() => Bottom - Top;
        public bool IsEmpty => Left >= Right || Top >= Bottom;
        public void Offset(float dx, float dy) { Left += dx; Right += dx; Top += dy; Bottom += dy; }
        public override string ToString() => $"RectF({Left}, {Top}, {Right}, {Bottom})";
    }

    /// <summary>3x3 matrix in Android's row-major order: scaleX, skewX, transX, skewY, scaleY, transY, persp0..2.</summary>
    public partial class Matrix : Java.Lang.Object
    {
        float[] _v = { 1, 0, 0, 0, 1, 0, 0, 0, 1 };

        public Matrix() { }
        public Matrix(Matrix src) { if (src != null) _v = (float[])src._v.Clone(); }

        public bool IsIdentity => _v.SequenceEqual(new float[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 });
        public void Reset() => _v = new float[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 };
        public void Set(Matrix src) { if (src == null) Reset(); else _v = (float[])src._v.Clone(); }
        public void SetValues(float[] values) => Array.Copy(values, _v, 9);
        public void GetValues(float[] values) => Array.Copy(_v, values, 9);

        static float[] Mul(float[] a, float[] b)
        {
            var r = new float[9];
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    r[i * 3 + j] = a[i * 3] * b[j] + a[i * 3 + 1] * b[3 + j] + a[i * 3 + 2] * b[6 + j];
            return r;
        }

        static float[] Translation(float dx, float dy) => new float[] { 1, 0, dx, 0, 1, dy, 0, 0, 1 };
        static float[] Scaling(float sx, float sy) => new float[] { sx, 0, 0, 0, sy, 0, 0, 0, 1 };
        static float[] Skewing(float kx, float ky) => new float[] { 1, kx, 0, ky, 1, 0, 0, 0, 1 };
        static float[] Rotation(float degrees)
        {
            double a = degrees * Math.PI / 180;
            float c = (float)Math.Cos(a), s = (float)Math.Sin(a);
            return new float[] { c, -s, 0, s, c, 0, 0, 0, 1 };
        }

        public bool PreConcat(Matrix other) { _v = Mul(_v, other._v); return true; }
        public bool PostConcat(Matrix other) { _v = Mul(other._v, _v); return true; }
        public bool PreTranslate(float dx, float dy) { _v = Mul(_v, Translation(dx, dy)); return true; }
        public bool PreScale(float sx, float sy) { _v = Mul(_v, Scaling(sx, sy)); return true; }
        public bool PreSkew(float kx, float ky) { _v = Mul(_v, Skewing(kx, ky)); return true; }
        public bool PreRotate(float degrees) { _v = Mul(_v, Rotation(degrees)); return true; }
        public bool PostTranslate(float dx, float dy) { _v = Mul(Translation(dx, dy), _v); return true; }
        public bool PostScale(float sx, float sy) { _v = Mul(Scaling(sx, sy), _v); return true; }
        public bool PostRotate(float degrees) { _v = Mul(Rotation(degrees), _v); return true; }

        /// <summary>Writes the inverse into inverse; false (and inverse untouched) when singular. Affine only.</summary>
        public bool Invert(Matrix inverse)
        {
            float a = _v[0], b = _v[1], c = _v[2], d = _v[3], e = _v[4], f = _v[5];
            float det = a * e - b * d;
            if (det == 0) return false;
            inverse._v = new float[] { e / det, -b / det, (b * f - c * e) / det, -d / det, a / det, (c * d - a * f) / det, 0, 0, 1 };
            return true;
        }

        /// <summary>Maps x, y pairs in place.</summary>
        public void MapPoints(float[] pts)
        {
            // Only the first two rows are used, so perspective values set through SetValues have
            // no effect. Android divides by the perspective term.
            for (int i = 0; i + 1 < pts.Length; i += 2)
            {
                float x = pts[i], y = pts[i + 1];
                pts[i] = _v[0] * x + _v[1] * y + _v[2];
                pts[i + 1] = _v[3] * x + _v[4] * y + _v[5];
            }
        }

        public override string ToString() => "Matrix[" + string.Join(", ", _v.Take(6).Select(x => x.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture))) + "]";
    }

    /// <summary>A path keeps its segments: each verb with the points it ends on, in path coordinates.</summary>
    public partial class Path : Java.Lang.Object
    {
        public enum FillType { Winding = 0, EvenOdd = 1, InverseWinding = 2, InverseEvenOdd = 3 }

        public partial class Segment
        {
            public string Verb { get; set; }
            public float[] Points { get; set; }
            public override string ToString() => Verb + (Points.Length > 0 ? " " + string.Join(" ", Points.Select(p => p.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture))) : "");
        }

        readonly List<Segment> _segments = new List<Segment>();
        FillType _fillType;

        public Path() { }
        public Path(Path src)
        {
            if (src == null) return;
            _fillType = src._fillType;
            _segments.AddRange(src._segments.Select(s => new Segment { Verb = s.Verb, Points = (float[])s.Points.Clone() }));
        }

        public IReadOnlyList<Segment> Segments => _segments;
        public bool IsEmpty => _segments.Count == 0;

        public void SetFillType(FillType fillType) => _fillType = fillType;
        public FillType GetFillType() => _fillType;

        void Add(string verb, params float[] pts) => _segments.Add(new Segment { Verb = verb, Points = pts });
        public void MoveTo(float x, float y) => Add("M", x, y);
        public void LineTo(float x, float y) => Add("L", x, y);
        public void QuadTo(float x1, float y1, float x2, float y2) => Add("Q", x1, y1, x2, y2);
        public void CubicTo(float x1, float y1, float x2, float y2, float x3, float y3) => Add("C", x1, y1, x2, y2, x3, y3);
        public void Close() => Add("Z");
        /// <summary>
        /// This also resets the fill type to Winding. Android's Reset keeps the fill type.
        /// </summary>
        public void Reset() { _segments.Clear(); _fillType = FillType.Winding; }

        /// <summary>Maps every point through the matrix, as Android's Path.Transform.</summary>
        public void Transform(Matrix matrix)
        {
            foreach (var s in _segments)
                matrix.MapPoints(s.Points);
        }

        /// <summary>Bounds of all points, control points included (as Android's ComputeBounds with exact=false).</summary>
        public void ComputeBounds(RectF bounds, bool exact)
        {
            var pts = _segments.SelectMany(s => s.Points).ToArray();
            if (pts.Length == 0) { bounds.Set(0, 0, 0, 0); return; }
            var xs = pts.Where((_, i) => i % 2 == 0).ToArray();
            var ys = pts.Where((_, i) => i % 2 == 1).ToArray();
            bounds.Set(xs.Min(), ys.Min(), xs.Max(), ys.Max());
        }

        public override string ToString() => string.Join(" ", _segments);
    }
}
