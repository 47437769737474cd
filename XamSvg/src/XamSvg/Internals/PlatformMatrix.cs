/*
 * Wraps an Android Matrix behind the shared IMatrix interface, so cross-platform transform code
 * can build and query transforms. Every transform call pre-concatenates, so the newest operation
 * is applied to points first.
 */
using System;
using System.Drawing;
using XamSvg.Shared.Utils;
using AMatrix = Android.Graphics.Matrix;

namespace XamSvg.Internals
{
	internal sealed class PlatformMatrix : IMatrix, IDisposable
	{
		public AMatrix NativeMatrix = new AMatrix();

		public PlatformMatrix()
		{
			NativeMatrix.Reset();
		}

		public void Concat(IMatrix matrix)
		{
			// The cast assumes the argument is a PlatformMatrix; any other IMatrix makes it throw
			// InvalidCastException.
			var underlyingMatrix = ((PlatformMatrix)matrix).NativeMatrix;
			NativeMatrix.PreConcat(underlyingMatrix);
		}

		public void SetValues(float r11, float r12, float r13, float r21, float r22, float r23)
		{
			NativeMatrix.SetValues(new float[]
			{
				r11, r12, r13,
				r21, r22, r23,
				0, 0, 1
			});
		}

		/// <summary>
		/// Returns the first two rows of the row-major 3×3 values and drops the fixed last row.
		/// </summary>
		public (float scaleX, float skewX, float transX, float skewY, float scaleY, float transY) GetValues()
		{
			float[] array = new float[9];
			NativeMatrix.GetValues(array);

			return (array[0], array[1], array[2], array[3], array[4], array[5]);
		}

		public void Translate(float tx, float ty)
		{
			NativeMatrix.PreTranslate(tx, ty);
		}

		public void Scale(float sx, float sy)
		{
			NativeMatrix.PreScale(sx, sy);
		}

		public void Skew(float v1, float v2)
		{
			NativeMatrix.PreSkew(v1, v2);
		}

		public void Rotate(float angleDeg)
		{
			NativeMatrix.PreRotate(angleDeg);
		}

		public IMatrix Invert()
		{
			AMatrix matrix = new AMatrix();
			NativeMatrix.Invert(matrix);

			return new PlatformMatrix() {NativeMatrix = matrix};
		}

		public PointF TransformPoint(PointF point)
		{
			float[] pts = new float[] { point.X, point.Y };
			NativeMatrix.MapPoints(pts);

			return new PointF(pts[0], pts[1]);
		}

		public void RotateAbout(float rotation, Single centerX, Single centerY)
		{
			// Because of pre-concatenation, a point is first shifted by minus the center, then
			// rotated, then shifted back, which turns it about (centerX, centerY).
			this.Translate(centerX, centerY);
			this.Rotate(rotation);
			this.Translate(-centerX, -centerY);
		}

		public void Dispose()
		{
			NativeMatrix.Dispose();
		}

		public IMatrix Clone()
		{
			return new PlatformMatrix() {NativeMatrix = new AMatrix(NativeMatrix)};
		}
	}
}
