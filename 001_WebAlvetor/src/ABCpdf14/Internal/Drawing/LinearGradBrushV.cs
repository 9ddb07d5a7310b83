/*
 * Describes a linear gradient brush as a rectangle, a transform, a wrap mode, two end colors or an
 * interpolation color blend, a blend and a gamma flag. The three TryInit overloads build it from
 * two points, from a rectangle and gradient mode, or from a rectangle and angle. Each fills Rect
 * and Transform, sets LinearColors to the two given colors, and resets InterpolationColors and
 * Blend. Equals and GetHashCode compare by value, and CopyTo clones the arrays and blend objects
 * into the target.
 */
namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    internal class LinearGradBrushV : BrushV
    {
        public MatrixV Transform;
        public WrapModeT WrapMode;
        public ColorBlendV InterpolationColors;
        public ColorV[] LinearColors;
        public BlendV Blend;
        public RectV Rect;
        public bool GammaCorrection;
        public LinearGradBrushV()
        { }

        public override bool Equals(object obj)
        {
            LinearGradBrushV other = obj as LinearGradBrushV;
            if (other == null) return false;
            if (!Transform.Equals(other.Transform)) return false;
            if (!WrapMode.Equals(other.WrapMode)) return false;
            // Brushes differ when only one of them has interpolation colors.
            if ((InterpolationColors != null && other.InterpolationColors == null) || (InterpolationColors == null && other.InterpolationColors != null))
            {
                return false;
            }
            // LinearColors are compared only when there are no interpolation colors; otherwise
            // only the interpolation colors count.
            if (InterpolationColors == null)
            {
                if (!EqualityUtils.ArraysEqual(LinearColors, other.LinearColors))
                {
                    return false;
                }
            }
            else if (!InterpolationColors.Equals(other.InterpolationColors))
            {
                return false;
            }
            // Blend must be set on both or neither, and is compared only when both are set.
            if ((Blend != null && other.Blend == null) || (Blend == null && other.Blend != null))
                return false;
            if (Blend != null && other.Blend != null && !Blend.Equals(other.Blend))
            {
                return false;
            }
            if (!Rect.Equals(other.Rect)) return false;
            if (!GammaCorrection.Equals(other.GammaCorrection)) return false;
            return true;
        }
        public override int GetHashCode()
        {
            int hash = 0;
            NumAlgorithm.CombineHash(ref hash, Transform.GetHashCode());
            NumAlgorithm.CombineHash(ref hash, WrapMode.GetHashCode());
            if (InterpolationColors == null && LinearColors != null)
            {
                // Combines the element hashes, as Equals compares contents, so equal brushes
                // with different arrays hash alike.
                foreach (ColorV color in LinearColors)
                {
                    NumAlgorithm.CombineHash(ref hash, color.GetHashCode());
                }
            }
            if (InterpolationColors != null)
            {
                // Only the interpolation colors are hashed here, matching Equals, which then
                // ignores LinearColors.
                NumAlgorithm.CombineHash(ref hash, InterpolationColors.GetHashCode());
            }
            if (Blend != null)
            {
                NumAlgorithm.CombineHash(ref hash, Blend.GetHashCode());
            }
            NumAlgorithm.CombineHash(ref hash, Rect.GetHashCode());
            NumAlgorithm.CombineHash(ref hash, GammaCorrection.GetHashCode());
            return hash;
        }

        public bool TryInit(PointV pt0, PointV pt1, [In] ref ColorV color0, [In] ref ColorV color1)
        {
            // The rect is the bounding box of the two points.
            Rect.Set(pt0);
            Rect.Include(pt1);
            // A zero width means a vertical gradient line; the rect is widened to a square
            // centered on the line. For example, pt0 (5,0) and pt1 (5,10) give X 0 and Width 10,
            // with both points kept at x 5. Zero extent in both directions fails.
            if (!GdipMath.IsPositive(Rect.Width))
            {
                if (!GdipMath.IsPositive(Rect.Height))
                {
                    return false;
                }
                Rect.X += (Rect.Width - Rect.Height) / 2;
                Rect.Width = Rect.Height;
                pt1.X = pt0.X = Rect.X + Rect.Width / 2;
            }
            else if (!GdipMath.IsPositive(Rect.Height))
            {
                // Same widening for a horizontal gradient line, making the rect as tall as it is
                // wide.
                Rect.Y += (Rect.Height - Rect.Width) / 2;
                Rect.Height = Rect.Width;
                pt1.Y = pt0.Y = Rect.Y + Rect.Height / 2;
            }
            // Infinite or NaN coordinates fail.
            if (!ExMath.DoubleIsFinite(Rect.X) || !ExMath.DoubleIsFinite(Rect.Y) || !ExMath.DoubleIsFinite(Rect.Width) || !ExMath.DoubleIsFinite(Rect.Height))
            {
                return false;
            }
            double dx = pt1.X - pt0.X;
            double dy = pt1.Y - pt0.Y;
            // Equals Height*|dx| + Width*|dy|, since each term's sign is flipped to match dx or
            // dy.
            double sineShearNumerator = (dx < 0 ? -Rect.Height : Rect.Height) * dx + (dy < 0 ? -Rect.Width : Rect.Width) * dy;
            double denominator = dx * dx + dy * dy;
            // The first row maps the rect's width onto the vector pt0 to pt1, and the second row a
            // perpendicular scaled by the numerator. For example, pt0 (0,0) and pt1 (10,0): the
            // rect becomes 10 by 10 at Y -5, the numerator and denominator are both 100, M00 and
            // M11 are 1, M01 and M10 are 0, and M20 is 5.
            Transform.M00 = dx / Rect.Width;
            Transform.M01 = dy / Rect.Width;
            Transform.M10 = -dy * sineShearNumerator / (denominator * Rect.Height);
            Transform.M11 = dx * sineShearNumerator / (denominator * Rect.Height);
            Transform.M20 = (pt0.X + pt1.X) / 2;
            Transform.M21 = (pt0.Y + pt1.Y) / 2;
            // Combines the midpoint offset with the negated rect center; in the example above both
            // are (5,0).
            Transform.Translate(-(Rect.X + Rect.Width / 2), -(Rect.Y + Rect.Height / 2));
            InterpolationColors = null;
            LinearColors = new ColorV[] { color0, color1 };
            Blend = new BlendV();
            return true;
        }
        public Exception TryInit(RectV rect, [In] ref ColorV color0, [In] ref ColorV color1, LinearGradModeT gradMode)
        {
            // Failures are returned as exception objects rather than thrown; a zero width or
            // height gives ArgumentException.
            if (!GdipMath.IsNonZero(rect.Width) || !GdipMath.IsNonZero(rect.Height))
            {
                return new ArgumentException();
            }
            Rect = rect;
            switch (gradMode)
            {
                case LinearGradModeT.Horizontal:
                    // Horizontal uses the transform as reset by Init.
                    Transform.Init();
                    break;
                case LinearGradModeT.Vertical:
                    // For example, a 10 by 20 rect at the origin gives M01 2, M10 -0.5, M20 10 and
                    // M21 0.
                    Transform.M00 = 0;
                    Transform.M01 = Rect.Height / Rect.Width;
                    Transform.M10 = -Rect.Width / Rect.Height;
                    Transform.M11 = 0;
                    Transform.M20 = Rect.X + Rect.Width - Transform.M10 * Rect.Y;
                    Transform.M21 = Rect.Y - Transform.M01 * Rect.X;
                    break;
                case LinearGradModeT.ForwardDiagonal:
                    Transform.M00 = 1;
                    Transform.M01 = Rect.Height / Rect.Width;
                    Transform.M10 = -Rect.Width / Rect.Height;
                    Transform.M11 = 1;
                    Transform.M20 = Rect.Width / 2 - Transform.M10 * Rect.Y;
                    Transform.M21 = -Rect.Height / 2 - Transform.M01 * Rect.X;
                    break;
                case LinearGradModeT.BackwardDiagonal:
                    Transform.M00 = -1;
                    Transform.M01 = Rect.Height / Rect.Width;
                    Transform.M10 = -Rect.Width / Rect.Height;
                    Transform.M11 = -1;
                    Transform.M20 = Rect.X * 2 + Rect.Width + Rect.Width / 2 - Transform.M10 * Rect.Y;
                    Transform.M21 = Rect.Y * 2 + Rect.Height / 2 - Transform.M01 * Rect.X;
                    break;
                default:
                    // Rect has already been replaced when an unknown mode returns this error.
                    return new InvalidEnumArgumentException();
            }
            InterpolationColors = null;
            LinearColors = new ColorV[] { color0, color1 };
            Blend = new BlendV();
            return null;
        }
        public bool TryInit(RectV rect, [In] ref ColorV color0, [In] ref ColorV color1, double angle, bool isAngleScaleable)
        {
            if (!GdipMath.IsNonZero(rect.Width) || !GdipMath.IsNonZero(rect.Height))
            {
                return false;
            }
            Rect = rect;
            double cos = Math.Cos(angle);
            double sin = Math.Sin(angle);
            if (isAngleScaleable)
            {
                // With scaling on, angle 0 gives scale 1 and a unit diagonal. At 45 degrees the
                // scale is about 1.414, giving M00 and M11 of 1, M01 of Height/Width and M10 of
                // -Width/Height.
                double scale = cos + sin;
                Transform.M00 = cos * scale;
                Transform.M01 = sin * scale * Rect.Height / Rect.Width;
                Transform.M10 = -sin * scale * Rect.Width / Rect.Height;
                Transform.M11 = cos * scale;
            }
            else
            {
                // The rect's extent projected onto the angle, e.g. a 10x4 rect at angle 0
                // gives lengthX 10 and lengthY 4.
                double lengthX = ((cos < 0f ? -Rect.Width : Rect.Width) * cos + (sin < 0f ? -Rect.Height : Rect.Height) * sin);
                double lengthY = ((cos < 0f ? -Rect.Height : Rect.Height) * cos + (sin < 0f ? -Rect.Width : Rect.Width) * sin);
                // Continuing the 10 by 4 example at angle 0, M00 and M11 are 1 and M01 and M10 are
                // 0.
                Transform.M00 = cos * lengthX / Rect.Width;
                Transform.M01 = sin * lengthX / Rect.Width;
                Transform.M10 = -sin * lengthY / Rect.Height;
                Transform.M11 = cos * lengthY / Rect.Height;
            }
            Transform.M20 = Rect.X + Rect.Width / 2;
            Transform.M21 = Rect.Y + Rect.Height / 2;
            // Translates by the negated rect center, which was just stored in M20 and M21.
            Transform.Translate(-Transform.M20, -Transform.M21);
            // Every successful init leaves the two-color form with a new default BlendV.
            InterpolationColors = null;
            LinearColors = new ColorV[] { color0, color1 };
            Blend = new BlendV();
            return true;
        }
        public void CopyTo(LinearGradBrushV brush)
        {
            brush.Transform = this.Transform;
            brush.WrapMode = this.WrapMode;
            // The color arrays and blend objects are cloned, so the copy does not share them with
            // this brush.
            brush.InterpolationColors = this.InterpolationColors != null ? this.InterpolationColors.Clone() : null;
            brush.LinearColors = this.LinearColors != null ? (ColorV[])this.LinearColors.Clone() : null;
            brush.Blend = this.Blend != null ? this.Blend.Clone() : null;
            brush.Rect = this.Rect;
            brush.GammaCorrection = this.GammaCorrection;
        }
    }
}
