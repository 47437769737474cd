using System;
using System.Drawing;

namespace XamSvg.Shared.Utils
{
    /// <summary>An affine transform; each operation acts on points before the ones already in it.</summary>
    public interface IMatrix
    {
        void Concat(IMatrix matrix);
        void SetValues(float r11, float r12, float r13, float r21, float r22, float r23);
        (float scaleX, float skewX, float transX, float skewY, float scaleY, float transY) GetValues();
        void Translate(float tx, float ty);
        void Scale(float sx, float sy);
        void Skew(float v1, float v2);
        void Rotate(float angleDeg);
        void RotateAbout(float rotation, float centerX, float centerY);
        IMatrix Invert();
        PointF TransformPoint(PointF point);
        IMatrix Clone();
    }

    public interface IMatrixFactory
    {
        IMatrix Create();
    }

    public enum SvgFillMode
    {
        /// <summary>Scaled to fit the size, keeping its aspect ratio.</summary>
        None,
        /// <summary>Scaled on each axis to the size.</summary>
        Fill,
        /// <summary>Scaled to cover the size, keeping its aspect ratio.</summary>
        FillWithOriginalAspectRatio,
        /// <summary>Scaled on each axis to the size, and the view stretches it over its whole area.</summary>
        Stretch,
    }

    public static class DimensionExtensions
    {
        /// <summary>
        /// Rewrites width and height to the size that they take in a box of maxWidth by maxHeight
        /// in the fill mode, and returns the factors used. A box side of 0 or less takes the other
        /// side's factor; with both, nothing changes.
        /// </summary>
        public static (double scaleX, double scaleY) Scale(ref double width, ref double height, double maxWidth, double maxHeight, SvgFillMode fillMode)
        {
            if (width <= 0 || height <= 0 || (maxWidth <= 0 && maxHeight <= 0))
                return (1, 1);
            double scaleX = maxWidth / width, scaleY = maxHeight / height;
            if (maxWidth <= 0) scaleX = scaleY;
            else if (maxHeight <= 0) scaleY = scaleX;
            else if (fillMode == SvgFillMode.None) scaleX = scaleY = Math.Min(scaleX, scaleY);
            else if (fillMode == SvgFillMode.FillWithOriginalAspectRatio) scaleX = scaleY = Math.Max(scaleX, scaleY);
            width *= scaleX;
            height *= scaleY;
            return (scaleX, scaleY);
        }
    }
}

namespace XamSvg.Shared
{
    public class RenderMatrixChangedEventArgs : EventArgs
    {
        public RenderMatrixChangedEventArgs(Utils.IMatrix renderMatrix) { RenderMatrix = renderMatrix; }

        public Utils.IMatrix RenderMatrix { get; }
    }
}
