using System;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.FlashWrite
{
    internal sealed partial class SwfExporter
    {
        private abstract partial class BaseConverter
        {
            /// <summary>
            /// Page space to Flash space: scaled by the page scale, less the page offset.
            /// </summary>
            protected double ToFlashX(double x)
            {
                return x * scale - offsetX;
            }

            protected double ToFlashY(double y)
            {
                return y * scale - offsetY;
            }

            /// <summary>
            /// A page-space matrix (none is the identity) as the place matrix of content that was
            /// itself converted into Flash space.
            /// </summary>
            public void TransformMatrix(MatrixD matrix, out SwfMatrix outV)
            {
                ShapeTransform identity = new ShapeTransform(1.0, 0.0, 0.0);
                outV = new SwfMatrix(FlashSnap(matrix, ref identity));
            }

            /// <summary>
            /// The place matrix of a shape whose coordinates were written through transform.
            /// </summary>
            public void TransformShape(MatrixD matrix, ref ShapeTransform transform, out SwfMatrix outV)
            {
                outV = new SwfMatrix(FlashSnap(matrix, ref transform));
            }

            /// <summary>
            /// A page-space length, such as a line width, in Flash units.
            /// </summary>
            public double FlashSnapDistance(double distance)
            {
                return distance * scale;
            }

            /// <summary>
            /// The matrix taken on into Flash space.
            /// </summary>
            protected void ToFlash(MatrixD matrix)
            {
                matrix.PostScale(scale, scale);
                matrix.PostTranslate(-offsetX, -offsetY);
            }

            /// <summary>
            /// The matrix that places content converted into Flash space (p to p * scale - offset)
            /// and then written through transform (scaled by transform.Scale after the transform's
            /// translation): it undoes both, applies matrix (none is the identity) and converts the
            /// result into Flash space again.
            /// </summary>
            protected MatrixD ToFlash(MatrixD matrix, ref ShapeTransform transform)
            {
                MatrixD undoTransform = new MatrixD(1.0 / transform.Scale, 0.0, 0.0, 1.0 / transform.Scale, -transform.TranslateX, -transform.TranslateY);
                MatrixD undoFlash = new MatrixD(1.0 / scale, 0.0, 0.0, 1.0 / scale, offsetX / scale, offsetY / scale);
                MatrixD result = new MatrixD(new MatrixD(matrix ?? new MatrixD(), undoFlash), undoTransform);
                ToFlash(result);
                return result;
            }
        }

        /// <summary>
        /// Converts and snaps to whole Flash units (twips).
        /// </summary>
        private sealed partial class RoundingConverter
        {
            public override void FlashSnap(MatrixD matrix)
            {
                ToFlash(matrix);
                matrix.Matrix20 = Math.Round(matrix.Matrix20);
                matrix.Matrix21 = Math.Round(matrix.Matrix21);
            }

            public override MatrixD FlashSnap(MatrixD matrix, ref ShapeTransform transform)
            {
                MatrixD result = ToFlash(matrix, ref transform);
                result.Matrix20 = Math.Round(result.Matrix20);
                result.Matrix21 = Math.Round(result.Matrix21);
                return result;
            }

            public override PointD FlashSnap(double x, double y)
            {
                return new PointD(FlashSnapX(x), FlashSnapY(y));
            }

            public override double FlashSnapX(double x)
            {
                return Math.Round(ToFlashX(x));
            }

            public override double FlashSnapY(double y)
            {
                return Math.Round(ToFlashY(y));
            }

            public override double FlashX(double x)
            {
                return ToFlashX(x);
            }

            public override double FlashY(double y)
            {
                return ToFlashY(y);
            }
        }

        /// <summary>
        /// Converts without snapping: Flash coordinates keep their fractions until they are
        /// written.
        /// </summary>
        private sealed partial class DefaultConverter
        {
            public override void FlashSnap(MatrixD matrix)
            {
                ToFlash(matrix);
            }

            public override MatrixD FlashSnap(MatrixD matrix, ref ShapeTransform transform)
            {
                return ToFlash(matrix, ref transform);
            }

            public override PointD FlashSnap(double x, double y)
            {
                return new PointD(ToFlashX(x), ToFlashY(y));
            }

            public override double FlashSnapX(double x)
            {
                return ToFlashX(x);
            }

            public override double FlashSnapY(double y)
            {
                return ToFlashY(y);
            }

            public override double FlashX(double x)
            {
                return ToFlashX(x);
            }

            public override double FlashY(double y)
            {
                return ToFlashY(y);
            }
        }
    }
}
