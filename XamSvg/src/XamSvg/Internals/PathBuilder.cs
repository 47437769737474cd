/*
 * Turns parsed SVG path commands into an Android Path, mapping the fill rule, moves, quadratic and
 * cubic curves, arcs and closes onto native calls. Arcs become cubic Bézier segments built on the
 * unit circle, then scaled, rotated and moved into place. The file also turns flat point arrays
 * into line paths, and matrix strings into Android matrices through TransformParser.
 */
using System;
using Android.Graphics;
using TextResources;

using APath = Android.Graphics.Path;

namespace XamSvg.Internals
{
	internal class PathBuilder : PathBuilderBase
	{
		private readonly APath mPath = new APath();
		private readonly RectF mBounds = new RectF();

		public APath Path => mPath;

		protected override void SetFillType(string pFillRule)
		{
			// Only a rule equal to table entry 39 selects even-odd filling and sets evenOdd. Any other
			// value, including null, gives winding.
			if (pFillRule == StringTable.GetString39()) {
				base.evenOdd = true;
				mPath.SetFillType(APath.FillType.EvenOdd);
				return;
			}

			base.evenOdd = false;
			mPath.SetFillType(APath.FillType.Winding);
		}

		protected override void MoveTo(double pX, double pY)
		{
			mPath.MoveTo((float)pX, (float)pY);
		}

		protected override void CurveTo(double pX1, double pY1, double pX2, double pY2, double pX, double pY)
		{
			mPath.CubicTo((float)pX1, (float)pY1, (float)pX2, (float)pY2, (float)pX, (float)pY);
		}

		protected override void QuadTo(double pX1, double pY1, double pX, double pY)
		{
			mPath.QuadTo((float)pX1, (float)pY1, (float)pX, (float)pY);
		}

		protected override void ArcTo(double pCenterX, double pCenterY, double pRadiusX, double pRadiusY, double pStartAngle, double pSweepAngle, double pRotation, double pEndX, double pEndY)
		{
			// Points come back as six floats per segment: two control points and an end point, all
			// on the unit circle. Each segment starts at the path's current point.
			float[] points = CreateUnitArc(pStartAngle, pSweepAngle);

			Android.Graphics.Matrix transform = new Android.Graphics.Matrix();
			// Post calls apply in call order, so each point is scaled by the radii, then rotated,
			// then moved to the center; with radii 10 and 5, the unit point (1, 0) becomes (10, 0)
			// before rotation.
			transform.PostScale((float)pRadiusX, (float)pRadiusY);
			transform.PostRotate((float)pRotation);
			transform.PostTranslate((float)pCenterX, (float)pCenterY);
			transform.MapPoints(points);

			// Snap the last point exactly onto the requested end point
			points[points.Length - 2] = (float)pEndX;
			points[points.Length - 1] = (float)pEndY;

			// Steps six floats at a time, one CubicTo per segment; the pinned end point lands in
			// the final call, after float rounding in the transform could have moved it slightly.
			for (int i = 0; i < points.Length; i += 6)
			{
				mPath.CubicTo(points[i], points[i + 1], points[i + 2], points[i + 3], points[i + 4], points[i + 5]);
			}
		}

		// Approximates an arc of the unit circle with cubic bezier segments of at most 90 degrees each
		private float[] CreateUnitArc(double pStartAngle, double pSweepAngle)
		{
			// Splits the sweep into pieces of at most 90 degrees in either direction: a sweep of
			// -135 gives Ceiling(1.5) = 2 segments of -67.5 degrees each.
			int segmentCount = (int)Math.Ceiling(Math.Abs(pSweepAngle) / 90d);
			double start = PathBuilderBase.ToRadians(pStartAngle);
			double sweep = PathBuilderBase.ToRadians(pSweepAngle);
			float segmentSweep = (float)(sweep / segmentCount);
			// Control-point distance along the tangent for one segment, 4/3 · sin(θ/2) / (1 +
			// cos(θ/2)), which equals 4/3 · tan(θ/4); for a 90-degree segment it is about 0.5523.
			double handle = 4d / 3d * Math.Sin(segmentSweep / 2d) / (1d + Math.Cos(segmentSweep / 2d));

			float[] points = new float[segmentCount * 6];
			int index = 0;
			for (int segment = 0; segment < segmentCount; segment++)
			{
				double angle = start + segment * segmentSweep;
				double cos = Math.Cos(angle);
				double sin = Math.Sin(angle);
				// First control point: the start point pushed along the tangent (-sin, cos) by
				// handle. A negative sweep gives a negative handle, so the tangent flips with the
				// direction.
				points[index++] = (float)(cos - handle * sin);
				points[index++] = (float)(sin + handle * cos);

				angle += segmentSweep;
				cos = Math.Cos(angle);
				sin = Math.Sin(angle);
				// Second control point pulls back from the segment's end along its tangent; the
				// end point itself follows.
				points[index++] = (float)(cos + handle * sin);
				points[index++] = (float)(sin - handle * cos);
				points[index++] = (float)cos;
				points[index++] = (float)sin;
			}

			return points;
		}

		protected override void Close()
		{
			mPath.Close();
		}
	}
}

namespace XamSvg.Internals
{
	internal class PolylineFactory
	{
		/// <summary>
		/// Reads pPoints as x, y pairs: the first pair starts the path and each later pair adds a
		/// straight line, leaving the path open. For {0, 0, 10, 0, 10, 10} it moves to (0, 0) and
		/// draws lines to (10, 0) and (10, 10).
		/// </summary>
		internal static APath ToPath(float[] pPoints)
		{
			APath path = new APath();
			path.MoveTo(pPoints[0], pPoints[1]);

			for( int i = 2; i < pPoints.Length; i += 2 ) 
			{
			  float x = pPoints[i];
			  float y = pPoints[i + 1];

			  path.LineTo(x, y);
			}

			return path;
		}
	}
}


namespace XamSvg.Internals
{
	internal class MatrixStringParser
	{
		public static Android.Graphics.Matrix ParseMatrix(string pValue)
		{
			// A missing value yields a null matrix rather than an identity one, so callers must
			// handle null.
			if (pValue == null) {
				return null;
			}

			// TransformParser builds a PlatformMatrix; only its native Android matrix is returned.
			var matrix = TransformParser<PlatformMatrix>.Parse(pValue);
			return matrix.NativeMatrix;
		}
	}
}
