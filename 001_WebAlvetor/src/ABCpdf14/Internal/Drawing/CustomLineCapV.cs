/*
 * Describes a line-end decoration as a fill path, a stroke path or both, drawn in line-width
 * units, along with scale and inset settings. FromType builds one of a fixed set of shapes around
 * the origin from a LineCapT value and returns null for any other value. GetBounds turns those
 * unit paths into an extent for a given line width, stretched by WidthScale and AspectRatio.
 * HasSize reports whether both of those factors are non-zero. StrokeJoin and MiterLimit are public
 * fields that FromType never sets.
 */
using System;

namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
    internal sealed class CustomLineCapV
    {
        //=========================================================================================================
        //	Constructor
        //=========================================================================================================

        public CustomLineCapV()
        {
        }

        //=========================================================================================================
        //	Properties
        //=========================================================================================================

        public double WidthScale
        {
            get => widthScale;
            set => widthScale = value;
        }

        public double AspectRatio
        {
            get => aspectRatio;
            set => aspectRatio = value;
        }

        public double BaseInset
        {
            get => baseInset;
            set => baseInset = value;
        }

        /// <summary>
        /// False when either factor is zero within ExMath's tolerance, because GetBounds multiplies
        /// by WidthScale and divides by AspectRatio.
        /// </summary>
        public bool HasSize => !ExMath.DoubleIsZero(WidthScale) && !ExMath.DoubleIsZero(AspectRatio);

        //=========================================================================================================
        //	Methods
        //=========================================================================================================


        public RectV GetBounds(double lineWidth)
        {
            // Fill geometry is scaled by the line width only. Stroke geometry is also widened by
            // half a line width on each side, because a stroke of that width reaches that far past
            // its centre line. The union is then stretched by WidthScale × AspectRatio
            // horizontally and WidthScale ÷ AspectRatio vertically. For example, WidthScale 2 and
            // AspectRatio 2 give factors 4 and 1, and with both at their default of 1 the union is
            // unchanged.
            RectV bounds = new();
            if (FillPath != null)
            {
                RectV fillBounds = FillPath.GetBounds();
                fillBounds.Scale(lineWidth, lineWidth);
                bounds.Union(fillBounds);
            }
            if (StrokePath != null)
            {
                RectV strokeBounds = StrokePath.GetBounds();
                strokeBounds.Scale(lineWidth, lineWidth);
                strokeBounds.Inflate(lineWidth / 2, lineWidth / 2);
                bounds.Union(strokeBounds);
            }
            bounds.Scale(WidthScale * AspectRatio, WidthScale / AspectRatio);
            return bounds;
        }

        //=========================================================================================================
        //	Static Methods
        //=========================================================================================================

        public static CustomLineCapV FromType(LineCapT symbol, double lineWidth)
        {
            // Coordinates are in line-width units, since GetBounds multiplies them by lineWidth.
            // lineWidth itself is read only by the two reverse-arrow cases. Every closed shape is
            // filled, and every open one is stroked.
            GraphicsPathV path = new();
            CustomLineCapV customLineCap = new();
            double angle;
            switch (symbol)
            {
                case LineCapT.Triangle:
                    path.MoveTo(new(0.0, 0.5));
                    path.LineTo(new(0.5, 0.0));
                    path.LineTo(new(0.0, -0.5));
                    path.CloseSubpath();
                    customLineCap.FillPath = path;
                    break;
                case LineCapT.SquareAnchor:
                    path.MoveTo(new(-1, -1));
                    path.LineTo(new(1, -1));
                    path.LineTo(new(1, 1));
                    path.LineTo(new(-1, 1));
                    path.CloseSubpath();
                    customLineCap.FillPath = path;
                    break;
                case LineCapT.RoundAnchor:
                    path.AddEllipse(new(-1, -1, 2, 2));
                    customLineCap.FillPath = path;
                    break;
                case LineCapT.DiamondAnchor:
                    path.MoveTo(new(0, -1));
                    path.LineTo(new(1, 0));
                    path.LineTo(new(0, 1));
                    path.LineTo(new(-1, 0));
                    path.CloseSubpath();
                    customLineCap.FillPath = path;
                    break;
                case LineCapT.OpenArrowAnchor:
                    path.MoveTo(new(-3.0, 1.5));
                    path.LineTo(new(0.0, 0.0));
                    path.LineTo(new(-3.0, -1.5));
                    customLineCap.StrokePath = path;
                    break;
                case LineCapT.ArrowAnchor:
                    path.MoveTo(new(-2, -1));
                    path.LineTo(new(0, 0));
                    path.LineTo(new(-2, 1));
                    path.CloseSubpath();
                    customLineCap.FillPath = path;
                    // BaseInset equals the distance from the tip at x = 0 back to the base at x =
                    // -2. The closed and compass arrows below use 4, and their bases sit at x =
                    // -4.
                    customLineCap.BaseInset = 2;
                    break;
                case LineCapT.ClosedArrowAnchor:
                    path.MoveTo(new(-4, -2));
                    path.LineTo(new(0, 0));
                    path.LineTo(new(-4, 2));
                    path.CloseSubpath();
                    customLineCap.FillPath = path;
                    customLineCap.BaseInset = 4;
                    break;
                case LineCapT.ButtAnchor:
                    path.MoveTo(new(-0.5, -1));
                    path.LineTo(new(-0.5, 1));
                    customLineCap.StrokePath = path;
                    break;
                case LineCapT.BigButtAnchor:
                    path.MoveTo(new(-0.5, -2));
                    path.LineTo(new(-0.5, 2));
                    customLineCap.StrokePath = path;
                    break;
                case LineCapT.ReverseOpenArrowAnchor:
                    // angle is the half-angle of the head, a rise of 1.5 over a run of 4.
                    // pointInset shifts the whole shape along x by an amount that depends on
                    // lineWidth. For lineWidth 1, 1/cos(angle) ≈ 1.068 and 2·tan(angle) = 0.75, so
                    // pointInset ≈ -(1 - 1.068) / 0.75 ≈ 0.09. That puts the point at x ≈ 0.09 and
                    // the open ends at x ≈ 4.09.
                    angle = Math.Atan2(1.5, 4.0);
                    var pointInset = -(1.0 / lineWidth - 1.0 / Math.Cos(angle)) / (2.0 * Math.Tan(angle));
                    path.MoveTo(new(4.0 + pointInset, 1.5));
                    path.LineTo(new(pointInset, 0.0));
                    path.LineTo(new(4.0 + pointInset, -1.5));
                    customLineCap.StrokePath = path;
                    break;
                case LineCapT.ReverseClosedArrowAnchor:
                    // This is the same construction with a run of 3. For lineWidth 1, 1/cos ≈
                    // 1.118 and 2·tan = 1, so pointInset ≈ 0.118 and the base corners sit at x ≈
                    // 3.118.
                    angle = Math.Atan2(1.5, 3.0);
                    var pointInset2 = -(1.0 / lineWidth - 1.0 / Math.Cos(angle)) / (2.0 * Math.Tan(angle));
                    path.MoveTo(new(3.0 + pointInset2, 1.5));
                    path.LineTo(new(pointInset2, 0.0));
                    path.LineTo(new(3.0 + pointInset2, -1.5));
                    path.CloseSubpath();
                    customLineCap.FillPath = path;
                    // One path object serves as both fill and stroke, so a change made through
                    // either field shows in the other.
                    customLineCap.StrokePath = path;
                    break;
                case LineCapT.SlashAnchor:
                    path.MoveTo(new(-1, -2));
                    path.LineTo(new(1, 2));
                    customLineCap.StrokePath = path;
                    break;
                case LineCapT.CompassArrowAnchor:
                    // The first point at (-2, 0) notches the base. The outline runs from the notch
                    // out to (-4, -2), on to the tip at the origin, then to (-4, 2), and closes
                    // back to the notch.
                    path.MoveTo(new(-2, 0));
                    path.LineTo(new(-4, -2));
                    path.LineTo(new(0, 0));
                    path.LineTo(new(-4, 2));
                    path.CloseSubpath();
                    customLineCap.FillPath = path;
                    customLineCap.BaseInset = 4;
                    break;
                // Any other LineCapT value yields null rather than a cap with no paths.
                default:
                    return null;
            }
            return customLineCap;
        }

        //=========================================================================================================
        //	Fields
        //=========================================================================================================

        private double baseInset;
        /// <summary>
        /// Both factors start at 1, so a new cap is unscaled in GetBounds and HasSize is true.
        /// BaseInset starts at 0.
        /// </summary>
        private double widthScale = 1;
        private double aspectRatio = 1;

        public LineJoinT? StrokeJoin;
        public double? MiterLimit;
        public GraphicsPathV FillPath;
        public GraphicsPathV StrokePath;
    }
}
