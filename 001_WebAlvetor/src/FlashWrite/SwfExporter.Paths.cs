using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.FlashEngine;
using GraphicsState = WebAlvetor.ABCpdf14.Internal.Render.GraphicsState;

namespace WebAlvetor.FlashWrite
{
    internal sealed partial class SwfExporter
    {
        /// <summary>
        /// Adds the current path to the pending shape, painted as paintType says with the current
        /// colours (or rendered patterns) at the given alpha; the pending shape takes the alpha and
        /// transform of what it holds.
        /// </summary>
        private String ApplyPath(PaintType paintType, Double alpha)
        {
            GraphicsState graphicsState = GraphicsState;
            GetPathAlgorithmData data = new GetPathAlgorithmData(alpha);
            data.Matrix = graphicsState.Transform ?? new MatrixD();
            data.Shape = pendingShape;

            String error;
            if ((paintType & PaintType.Stroke) != 0)
            {
                if (graphicsState.StrokePattern != null)
                {
                    if ((error = RenderPattern(true, queuedLastDownPoint, ref data.StrokePaint)) != null)
                    {
                        return error;
                    }
                }
                else
                {
                    GetStrokeSwfColor(out data.StrokePaint.Color);
                }
            }
            if ((paintType & PaintType.Fill) != 0)
            {
                if (graphicsState.FillPattern != null)
                {
                    if ((error = RenderPattern(false, queuedLastDownPoint, ref data.FillPaint)) != null)
                    {
                        return error;
                    }
                }
                else
                {
                    GetFillSwfColor(out data.FillPaint.Color);
                }
            }

            pendingShapeForClip = false;
            ApplyPath(paintType, Path, ref queuedLastDownPoint, false, ref data, ref pendingShapeMatrix, ref pendingShapeAlpha, SolidGetPath);
            return null;
        }

        /// <summary>
        /// A clip shape only needs coverage: one opaque solid fill.
        /// </summary>
        private Int32 ClipGetPath(ref GetPathAlgorithmData data)
        {
            FillStyle fs = data.Shape.AddFillStyle(out data.FillStyleId);
            fs.StyleType = SwfFillStyleType.Solid;
            fs.Color = Argb.Black;
            return data.FillStyleId;
        }

        /// <summary>
        /// Makes the fill style paint what paint holds: its colour, or the bitmap that a pattern
        /// was rendered to, written as a definition of its own and placed where the pattern was
        /// rendered (pixels at paint.ScaleX by paint.ScaleY points, top row at the top).
        /// </summary>
        private void FillToShape(MatrixD matrix, ref GetPathAlgorithmData.PaintData paint, FillStyle fs)
        {
            if (paint.Bitmap == IntPtr.Zero)
            {
                fs.StyleType = SwfFillStyleType.Solid;
                fs.Color = paint.Color;
                return;
            }

            DefineBits bits = CreateDefineBits();
            bits.Width = (ushort)paint.PixelWidth;
            bits.Height = (ushort)paint.PixelHeight;
            DefineBitsId bitsId = bits.WriteTo(writer, ++characterId, null, false, paint.HasAlpha, paint.Bitmap, paint.Stride, IntPtr.Zero, 0);
            WriteDefineBits(ref defineBitsToWrite, ref bitsId);

            fs.StyleType = displaySmoothing == RasterSmoothing.Alias ? SwfFillStyleType.AliasedBitmap : SwfFillStyleType.AntiAliasedBitmap;
            fs.DefineBitsId = bitsId;

            // Bitmap pixels to page space, then page space to the path's own space, then into
            // Flash space as the shape's edges are.
            MatrixD pixelToPage = new MatrixD(paint.ScaleX, 0.0, 0.0, -paint.ScaleY, paint.X, paint.Y + paint.ScaleY * paint.PixelHeight);
            MatrixD pageToPath = matrix == null ? new MatrixD() : matrix.Clone();
            if (matrix != null)
            {
                pageToPath.Invert();
            }
            MatrixD fillMatrix = new MatrixD(pageToPath, pixelToPage);
            baseConverter.FlashSnap(fillMatrix);
            fs.Matrix = fillMatrix;
        }

    }
}
