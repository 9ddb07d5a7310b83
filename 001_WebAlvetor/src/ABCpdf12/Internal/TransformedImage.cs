/*
 * Writes a source bitmap to a stream as PNG or JPEG after mapping it through a stored transform
 * and an optional clip from the style. The encoder is chosen first; then `Write` either encodes
 * the source unchanged, when the transform is a pure positive scale and no clip applies, or draws
 * it into a new bitmap. For that bitmap, the transform and clip are shifted to the origin,
 * optionally flipped vertically, and scaled to a pixel size derived from the transform. The
 * instance owns its copy of the pixel transform and releases it in `Dispose`.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace WebAlvetor.ABCpdf12.Internal
{
    internal sealed class TransformedImage : IDisposable
    {
        /// <summary>
        /// `_mToP` is a fresh `XTransform` set from the argument, and it is the only field
        /// `Dispose` releases; `mToU` is stored as passed.
        /// </summary>
        public TransformedImage(Style style, BitmapSource source, XTransform mToP, XTransform mToU, bool fUsePngEncoder, bool fUsePngDefaultResolution)
        {
            _style = style;
            _mToP = new XTransform();
            _mToP.SetTransform(mToP);
            _mToU = mToU;
            _source = source;
            _fUsePngEncoder = fUsePngEncoder;
            _fUsePngDefaultResolution = fUsePngDefaultResolution;
        }
        /// <summary>
        /// Width and Height are the source's pixel size, not the size after transforming.
        /// </summary>
        public double Width
        {
            get
            {
                return _source.PixelWidth;
            }
        }
        public double Height
        {
            get
            {
                return _source.PixelHeight;
            }
        }
        public bool IsIdentity
        {
            get
            {
                return _mToP.Matrix.IsIdentity;
            }
        }
        /// <summary>
        /// PNG is used whenever the flag is set or the pixel transform is not identity; only an
        /// identity transform without the flag gets JPEG at quality 50.
        /// </summary>
        public bool UsePngEncoder
        {
            get
            {
                return _fUsePngEncoder || !IsIdentity;
            }
        }

        public BitmapEncoder CreateEncoder()
        {
            if (UsePngEncoder)
            {
                return new PngBitmapEncoder();
            }
            else
            {
                BitmapEncoder encoder = new JpegBitmapEncoder();
                ((JpegBitmapEncoder)encoder).QualityLevel = 50;
                return encoder;
            }
        }

        public void Write(IEmbeddedImage image, System.IO.Stream writeStream)
        {
            BitmapEncoder encoder = CreateEncoder();
            // The six elements feed the `MatrixTransform` constructor in the order M11, M12, M21,
            // M22, OffsetX, OffsetY.
            double[] adMToP = _mToP.Elements;
            MatrixTransform transform = new MatrixTransform(adMToP[0], adMToP[1], adMToP[2], adMToP[3], adMToP[4], adMToP[5]);
            // Bounds of the whole source pixel rectangle after transforming; these set the output
            // size and origin.
            Rect rect = transform.TransformBounds(new Rect(0, 0, _source.PixelWidth, _source.PixelHeight));
            PathGeometry clipGeometry = null;
            if (_style.Clip != null)
            {
                // The clip is dropped when it fully contains those bounds or when the intersection
                // could not be calculated, so it only costs a re-render when it actually cuts the
                // image.
                clipGeometry = _style.Clip.TransformedGeometry(_mToU);
                clipGeometry.FillRule = FillRule.Nonzero;
                IntersectionDetail result = clipGeometry.FillContainsWithDetail(new RectangleGeometry(rect));
                if (result == IntersectionDetail.NotCalculated || result == IntersectionDetail.FullyContains)
                {
                    clipGeometry = null;
                }
            }
            // if true, no need to render a new bitmap for export
            // (could control this by checking if target ImageFormat is PNG, but this could lead to users unwittingly generating huge amounts of data)
            if (clipGeometry == null && transform.Value.M12 == 0 && transform.Value.M21 == 0 && (image.UsesTransformedResolution
                ? transform.Value.M11 == 1 && transform.Value.M22 == (_fUsePngDefaultResolution ? -1 : 1)
                : transform.Value.M11 > 0 && transform.Value.M22 * (_fUsePngDefaultResolution ? -1 : 1) > 0))
            {
                // Fast path: the source bitmap is encoded as it is, without rendering.
                encoder.Frames.Add(BitmapFrame.Create(_source));
                _renderedBitmap = _source;
            }
            else
            {
                // Moves the drawing so the bounds start at 0,0; for example, bounds at (-10, 5,
                // 100, 50) add a translation of (10, -5) and become (0, 0, 100, 50). The clip gets
                // the same shift, plus a vertical flip over the bounds height when the flag is
                // set.
                if (rect.Left != 0 || rect.Top != 0 || (clipGeometry != null && _fUsePngDefaultResolution))
                {
                    Matrix matrix = transform.Matrix;
                    matrix.Translate(-rect.Left, -rect.Top);
                    transform.Matrix = matrix;
                    if (clipGeometry != null)
                    {
                        XTransform clTransform = new XTransform(1, 0, 0, 1, -rect.Left, -rect.Top);
                        using (clTransform)
                        {
                            if (_fUsePngDefaultResolution) clTransform.Multiply(1, 0, 0, -1, 0, rect.Height);
                            clipGeometry = ProxyObjects.GeometryProxy.TransformedGeometry(clipGeometry, clTransform);
                        }
                    }
                    rect.Offset(-rect.Left, -rect.Top);
                }
                // Appends y' = -y + height, so output rows 0..height run bottom to top.
                if (_fUsePngDefaultResolution)
                {
                    Matrix matrix = transform.Matrix;
                    matrix.Scale(1F, -1F);
                    matrix.Translate(0F, rect.Height);
                    transform.Matrix = matrix;
                }
                double width = rect.Width;
                double height = rect.Height;
                // Resizes the output so it keeps roughly the source's own pixel density along each
                // axis. Example: M11 = 0.5, M22 = 2, no skew gives lenX = 0.5 and lenY = 2; width
                // becomes width*(0.5/0.5)/0.5 = 2*width, which is the source width, and height
                // becomes height*(2/2)/2, which is the source height.
                if (!image.UsesTransformedResolution)
                {
                    Matrix matrix = transform.Matrix;
                    // limit resolution
                    const double minValToImproveResolution = 4.930380657631324e-32;
                    double xVecSqr = matrix.M11 * matrix.M11 + matrix.M12 * matrix.M12;
                    double yVecSqr = matrix.M21 * matrix.M21 + matrix.M22 * matrix.M22;
                    if (xVecSqr > minValToImproveResolution || yVecSqr > minValToImproveResolution)
                    {
                        // Only the x row has a usable length; width is enlarged just when that
                        // length is below 1, for example 0.5 turns width 100 into 200.
                        if (yVecSqr <= minValToImproveResolution)
                        {
                            double fResolutionCap = Math.Sqrt(xVecSqr);
                            if (fResolutionCap < 1) width /= fResolutionCap;
                        }
                        else if (xVecSqr <= minValToImproveResolution)
                        {
                            double fResolutionCap = Math.Sqrt(yVecSqr);
                            if (fResolutionCap < 1) height /= fResolutionCap;
                        }
                        else
                        {
                            double lenX = Math.Sqrt(xVecSqr);
                            double lenY = Math.Sqrt(yVecSqr);
                            double absA, absB;
                            absA = Math.Abs(matrix.M11);
                            absB = Math.Abs(matrix.M12);
                            // The tiny threshold skips the update when both entries are
                            // effectively zero, which would otherwise divide by zero.
                            if (absA > 2.220446049250313e-16 || absB > 2.220446049250313e-16)
                            {
                                width = width * (absA / lenX + absB / lenY) / (absA + absB);
                            }
                            absA = Math.Abs(matrix.M21);
                            absB = Math.Abs(matrix.M22);
                            if (absA > 2.220446049250313e-16 || absB > 2.220446049250313e-16)
                            {
                                height = height * (absA / lenX + absB / lenY) / (absA + absB);
                            }
                        }
                    }
                }
                // Values below 1.5, or NaN, give 1 pixel; values too large for an int are clamped;
                // others are rounded, so 2.5 gives 2 under `Math.Round`'s default to-even rule.
                int scaledWidth = !(width >= 1.5F) ? 1
                    : width >= int.MaxValue ? int.MaxValue : (int)Math.Round(width);
                int scaledHeight = !(height >= 1.5F) ? 1
                    : height >= int.MaxValue ? int.MaxValue : (int)Math.Round(height);
                // The scale is appended to the transform and the clip, so it stretches output
                // space to the rounded pixel size.
                if (scaledWidth != rect.Width || scaledHeight != rect.Height)
                {
                    double scaleX = scaledWidth / rect.Width;
                    double scaleY = scaledHeight / rect.Height;
                    Matrix matrix = transform.Matrix;
                    matrix.Scale(scaleX, scaleY);
                    transform.Matrix = matrix;
                    if (clipGeometry != null)
                    {
                        using (XTransform clTransform = new XTransform(scaleX, 0, 0, scaleY, 0, 0))
                        {
                            clipGeometry = ProxyObjects.GeometryProxy.TransformedGeometry(clipGeometry, clTransform);
                        }
                    }
                }
                DrawingVisual visual = new DrawingVisual();
                DrawingContext context = visual.RenderOpen();
                // always draw a transparent rectangle for the PNG
                SolidColorBrush brush = new SolidColorBrush(Colors.Transparent);
                context.DrawRectangle(brush, null, rect);
                if (clipGeometry != null)
                {
                    // The clip is pushed before the transform, so it acts in output pixel
                    // coordinates while the image is drawn in source pixel coordinates.
                    context.PushClip(clipGeometry);
                }
                context.PushTransform(transform);
                context.DrawImage(_source, new Rect(0, 0, _source.PixelWidth, _source.PixelHeight));
                context.Pop();
                context.Close();
                // At 96 DPI, device-independent units equal pixels, so the computed sizes map one
                // to one onto bitmap pixels.
                RenderTargetBitmap bitmap = new RenderTargetBitmap(scaledWidth, scaledHeight, 96, 96, PixelFormats.Default);
                bitmap.Render(visual);
                encoder.Frames.Add(BitmapFrame.Create(bitmap));
                _renderedBitmap = bitmap;
            }
            encoder.Save(writeStream);
        }

        /// <summary>
        /// A second call does nothing because the field is set to null.
        /// </summary>
        public void Dispose()
        {
            if (_mToP != null)
            {
                _mToP.Dispose();
                _mToP = null;
            }
        }
        /// <summary>
        /// Pixel-space transform, owned by this instance; its identity check also decides the
        /// encoder.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private XTransform _mToP;
        /// <summary>
        /// Transform applied to the style's clip before it is tested and drawn.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private XTransform _mToU;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Style _style;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private BitmapSource _source;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private BitmapSource _renderedBitmap;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _fUsePngEncoder;
        /// <summary>
        /// When set, the output is flipped vertically, and the fast path expects M22 to be -1
        /// rather than 1.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _fUsePngDefaultResolution;
    }
}
