/*
 * Carries images, colors and path geometry from the PDF object model to an output back end that is
 * chosen by a factory type parameter. BitmapProxy checks a bit mask of the color spaces the back
 * end accepts. It then keeps a bitmap's color space, uses its palette, or moves it to DeviceRGB,
 * and packs the pixels into an ImageInputParam. GeometryProxy holds one back end path built from a
 * clip region or a line tessellation. Its nested PathFactory builds such paths from GDI+-style
 * point kinds, transforms them by a matrix (recomputing arc radii, rotation and sweep), and
 * intersects them. GeometryProxy makes a new factory instance for every operation, so state kept
 * in a factory instance does not carry over between calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using WebAlvetor.ABCpdf14.Exporters;
using WebAlvetor.ABCpdf14.Internal.HTML;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static class ProxyObjects
	{
		public sealed class BitmapProxy : IDisposable
		{
			/// <summary>
			/// The alpha variant of each color space flag sits this many bits above the plain flag,
			/// so Gray (1) becomes AGray (256) and Indexed (8) becomes AIndexed (2048).
			/// </summary>
			internal const int CSAlphaShift = 8;

			/// <summary>
			/// Gray, RGB and Indexed, each with and without alpha; CMYK, Separation and DeviceN are
			/// not included.
			/// </summary>
			public const ColorSpaces DefaultCSs = ColorSpaces.Gray | ColorSpaces.RGB | ColorSpaces.Indexed | ColorSpaces.AGray | ColorSpaces.ARGB | ColorSpaces.AIndexed;
			/// <summary>
			/// Every ImageInputParam built by this class gets this resolution, whatever the source
			/// image's own resolution is.
			/// </summary>
			public const int DPI = 96;

			/// <summary>
			/// Owned by the proxy and released in Dispose.
			/// </summary>
			public readonly ImageInput Bitmap;

			public BitmapProxy(ImageInput inBitmap)
			{
				Bitmap = inBitmap;
			}

			public void Dispose()
			{
				if (Bitmap != null)
				{
					Bitmap.Dispose();
				}
			}

			/// <summary>
			/// Color space and palette come from a ConvertResult rather than from the bitmap, so
			/// ConvertIfNeeded must run first to choose them.
			/// </summary>
			public static ImageInputParam GetImageInputParam(ImageBitmap bitmap, in ConvertResult res)
			{
				BitmapPixels pixels = bitmap.Pixels;
				return new ImageInputParam(bitmap.Width, bitmap.Height, DPI, res.ColorSpace, pixels.HasAlpha, IsLossless(bitmap), res.Palette, pixels.Buffer, pixels.Stride);
			}

			/// <summary>
			/// Pattern bitmaps supply their own color space and palette and are always reported as
			/// lossless.
			/// </summary>
			public static ImageInputParam GetImageInputParam(PatternBitmap bitmap)
			{
				BitmapPixels pixels = bitmap.Pixels;
				return new ImageInputParam(bitmap.Width, bitmap.Height, DPI, bitmap.ColorSpaceType, pixels.HasAlpha, IsLossless(bitmap), bitmap.GetPaletteRGBA(), pixels.Buffer, pixels.Stride);
			}

			/// <summary>
			/// Decides how a bitmap in the given color space reaches a back end that accepts
			/// supportedCSs. For example, with DefaultCSs and DeviceCMYK, the enum is CMYK (4).
			/// Neither ACMYK (1024) nor CMYK is in the mask, so doConvert is set. Because AIndexed
			/// is accepted, the bitmap's palette is used if it has one; otherwise colorSpace is
			/// switched to DeviceRGB.
			/// </summary>
			public static ConvertResult ConvertIfNeeded(ColorSpaces supportedCSs, Exporters.ColorSpace colorSpace, ImageBitmap bitmap)
			{
				ConvertResult res = new ConvertResult
				{
					ColorSpace = colorSpace.ColorSpaceType,
				};
				// DeviceRGB is taken as accepted without checking supportedCSs.
				if (res.ColorSpace == ColorSpaceType.DeviceRGB)
				{
					res.Palette = bitmap?.GetPaletteRGBA();
					return res;
				}
				ColorSpaces colorSpaceEnum;
				switch (res.ColorSpace)
				{
					// Separation and every type not listed map to None. Both mask tests then give
					// zero, which forces the conversion path.
					default:
					case ColorSpaceType.Separation:
						colorSpaceEnum = ColorSpaces.None;
						break;
					case ColorSpaceType.DeviceGray:
						colorSpaceEnum = ColorSpaces.Gray;
						break;
					case ColorSpaceType.DeviceCMYK:
						colorSpaceEnum = ColorSpaces.CMYK;
						break;
					case ColorSpaceType.Indexed:
						colorSpaceEnum = ColorSpaces.Indexed;
						break;
				}
				bool hasAlpha = false;
				bool doConvert = false;
				// If the alpha variant is accepted, the image passes as is whether or not it has
				// alpha. If only the plain variant is accepted, an image with alpha must be
				// converted.
				if ((supportedCSs & (ColorSpaces)((int)colorSpaceEnum << CSAlphaShift)) == 0)
				{
					if ((supportedCSs & colorSpaceEnum) == 0)
					{
						doConvert = true;
					}
					else
					{
						// bitmap can be null
						hasAlpha = bitmap != null && (bitmap.StencilFillBrush != null ? bitmap.HasEmbeddedAlpha : bitmap.PixelsHasAlpha);
						if (hasAlpha)
						{
							doConvert = true;
						}
					}
				}
				// Without a palette, Converted is set only when colorSpace's type no longer equals
				// the value read on entry.
				if (!doConvert)
				{
					res.Palette = bitmap?.GetPaletteRGBA();
					if (res.Palette == null)
					{
						ColorSpaceType colorSpaceType = res.ColorSpace;
						res.ColorSpace = colorSpace.ColorSpaceType;
						if (res.ColorSpace != colorSpaceType)
						{
							res.Converted = true;
						}
					}
					return res;
				}
				// The palette route applies when the space is not already Indexed, a bitmap
				// exists, and the back end takes indexed images with alpha, or plain indexed
				// images for a bitmap without alpha. The assignment inside the condition stores
				// the palette. ColorSpace keeps its original type, and Converted stays false.
				if (colorSpaceEnum != ColorSpaces.Indexed && bitmap != null && ((supportedCSs & ColorSpaces.AIndexed) != 0 || ((supportedCSs & ColorSpaces.Indexed) != 0 && !hasAlpha && !(bitmap.StencilFillBrush != null ? bitmap.HasEmbeddedAlpha : bitmap.PixelsHasAlpha))) && (res.Palette = bitmap.GetPaletteRGBA()) != null)
				{
					return res;
				}
				else
				{
					// SetColorSpaceType changes the caller's colorSpace object. If it cannot
					// become DeviceRGB, a localized error is thrown instead of returning an
					// unusable result.
					res.ColorSpace = colorSpace.SetColorSpaceType(ColorSpaceType.DeviceRGB, true);
					if (res.ColorSpace != ColorSpaceType.DeviceRGB)
					{
						throw new InvalidOperationException(Localization.Instance.GetString(1512571866));
					}
					res.Palette = bitmap?.GetPaletteRGBA();
					res.Converted = true;
					return res;
				}
			}

			/// <summary>
			/// Returns false as soon as any filter is DCT, CCITT fax or JBIG2. An empty filter list
			/// counts as lossless.
			/// </summary>
			public static bool IsLossless(ImageBitmap bitmap)
			{
				// ! there are other lossless filters we can add (flate, run length, LZW), but for the purposes
				// of this code, it doesn't matter because we never try and re-use the image data once sent in
				foreach (string filter in bitmap.Filters)
				{
					if (filter == "DCTDecode" || filter == "CCITTFaxDecode" || filter == "JBIG2Decode")
					{
						return false;
					}
				}
				return true;
			}

			public static bool IsLossless(PatternBitmap bitmap)
			{
				return true;
			}

			/// <summary>
			/// Result of ConvertIfNeeded. Palette may be null, and Converted marks a color space
			/// that was changed on the way.
			/// </summary>
			public struct ConvertResult
			{
				public ColorSpaceType ColorSpace;
				public PaletteRGBA Palette;
				public bool Converted;
			}
		}

		/// <summary>
		/// The low byte holds the plain color spaces and the next byte their alpha variants.
		/// Separation (16) and DeviceN (32) have no alpha members.
		/// </summary>
		[Flags]
		public enum ColorSpaces
		{
			None = 0,
			Gray = 1 << 0,
			RGB = 1 << 1,
			CMYK = 1 << 2,
			Indexed = 1 << 3,
			Separation = Indexed << 1,
			DeviceN = Indexed << 2,
			AGray = Gray << BitmapProxy.CSAlphaShift,
			ARGB = RGB << BitmapProxy.CSAlphaShift,
			ACMYK = CMYK << BitmapProxy.CSAlphaShift,
			AIndexed = Indexed << BitmapProxy.CSAlphaShift
		}

		/// <summary>
		/// Holds an Argb color plus its transparency info. Both are set only in the constructors,
		/// so an instance does not change afterwards.
		/// </summary>
		public sealed class ColorProxy
		{
			public ColorProxy(Argb inColor, Color.TransparencyInfo inTransparencyInfo = default(Color.TransparencyInfo))
			{
				ColorSet(MakeArgb(inColor));
				TransparencyInfoSet(inTransparencyInfo);
			}

			public ColorProxy(ColorProxy inColor)
			{
				ColorSet(MakeArgb(inColor.Color));
				TransparencyInfoSet(inColor.TransparencyInfo);
			}

			public ColorProxy(Color inColor)
			{
				ColorSet(MakeArgb(inColor));
				TransparencyInfoSet(inColor.Transparency);
			}

			static Argb MakeArgb(Argb a)
			{
				return a;
			}

			/// <summary>
			/// The space is set to DeviceRGB before Components is read, so comp[0..2] are taken as
			/// red, green and blue. Each value is scaled from 0..1 to 0..255 and clamped into a
			/// byte, alpha included.
			/// </summary>
			static Argb MakeArgb(Color a)
			{
				a.ColorSpace.ColorSpaceType = ColorSpaceType.DeviceRGB;
				double[] comp = a.Components;
				return Argb.FromArgb(StaticMath.ClampToByte(a.Transparency.Alpha * 255d), StaticMath.ClampToByte(comp[0] * 255d), StaticMath.ClampToByte(comp[1] * 255d), StaticMath.ClampToByte(comp[2] * 255d));
			}

			public override string ToString()
			{
				// Prints the channels in R, G, B, A order, with alpha last.
				return string.Format("({0:X2}, {1:X2}, {2:X2}, {3:X2})", TextUtils.MakeStringHex(Color.R), TextUtils.MakeStringHex(Color.G), TextUtils.MakeStringHex(Color.B), TextUtils.MakeStringHex(Color.A));
			}

			public Argb Color
			{
				get
				{
					return color;
				}
			}

			void ColorSet(Argb a)
			{
				color = a;
			}

			public Color.TransparencyInfo TransparencyInfo
			{
				get
				{
					return transparencyInfo;
				}
			}

			void TransparencyInfoSet(Color.TransparencyInfo a)
			{
				transparencyInfo = a;
			}

			Argb color;
			Color.TransparencyInfo transparencyInfo;
		}

		public abstract class GeometryProxyBase
		{
			protected GeometryProxyBase()
			{
			}

			protected static PointD ToPontD(in PointF pt)
			{
				return new PointD(pt.X, pt.Y);
			}

			/// <summary>
			/// The default PointCallback maps the point through the matrix; a null matrix leaves it
			/// unchanged.
			/// </summary>
			protected static PointD NewPoint(PointD pt, MatrixD matrix)
			{
				if (matrix != null)
				{
					matrix.TransformPoint(pt.X, pt.Y, out double x, out double y);
					return new PointD(x, y);
				}
				else
				{
					return pt;
				}
			}

			/// <summary>
			/// Lets callers replace NewPoint when turning region or tessellation points into path
			/// points.
			/// </summary>
			public delegate PointD PointCallback(PointD pt, MatrixD matrix);
		}

		public sealed class GeometryProxy<ProxyFactoryT, PathT> : GeometryProxyBase where ProxyFactoryT : IProxyFactory<ProxyFactoryT, PathT>, new()
		{
			PathT geometry;

			/// <summary>
			/// Copies another proxy by asking it for its geometry transformed by matrix through the
			/// factory.
			/// </summary>
			public GeometryProxy(GeometryProxy<ProxyFactoryT, PathT> proxy, MatrixD matrix = null)
			{
				this.geometry = proxy.TransformedGeometry(matrix);
			}

			public GeometryProxy(PathT geometry, MatrixD matrix = null)
			{
				ProxyFactoryT fact = new ProxyFactoryT();
				this.geometry = fact.TransformedGeometry(geometry, matrix);
			}

			public GeometryProxy(ClipRegion region, MatrixD matrix = null)
			{
				ProxyFactoryT fact = new ProxyFactoryT();
				geometry = fact.GeometryProxyCreatePath(region, matrix, NewPoint);
			}

			public GeometryProxy(ClipRegion region, MatrixD matrix, PointCallback getPoint)
			{
				ProxyFactoryT fact = new ProxyFactoryT();
				geometry = fact.GeometryProxyCreatePath(region, matrix, getPoint);
			}

			public GeometryProxy(PathTessellation geo, MatrixD matrix)
			{
				ProxyFactoryT fact = new ProxyFactoryT();
				geometry = fact.GeometryProxyCreatePath(geo, matrix, NewPoint);
			}

			public GeometryProxy(PathTessellation geo, MatrixD matrix, PointCallback getPoint)
			{
				ProxyFactoryT fact = new ProxyFactoryT();
				geometry = fact.GeometryProxyCreatePath(geo, matrix, getPoint);
			}

			public PathT Geometry
			{
				get { return geometry; }
			}

			#region ToString

			public override string ToString()
			{
				ProxyFactoryT fact = new ProxyFactoryT();
				StringBuilder builder = new StringBuilder();
				// The factory may return the text directly; when it returns null, whatever it
				// appended to the builder is used.
				return fact.AppendAbbreviated(geometry, builder, string.Empty) ?? builder.ToString();
			}

			#endregion

			#region Transformed Geometry

			public PathT TransformedGeometry(MatrixD matrix)
			{
				return new ProxyFactoryT().TransformedGeometry(geometry, matrix);
			}

			#endregion

			// the actual factory does the path operations, and is independent of the underlying system
			public static class PathFactory<FactoryT, FigureT, SegmentT, LineSegmentT, PolyLineSegmentT, BezierSegmentT, PolyBezierSegmentT, QuadraticBezierSegmentT, PolyQuadraticBezierSegmentT, ArcSegmentT, FigureListT, SegmentListT, PointListT>
				where FactoryT : IMediaFactory<PathT, FigureT, SegmentT, LineSegmentT, PolyLineSegmentT, BezierSegmentT, PolyBezierSegmentT, QuadraticBezierSegmentT, PolyQuadraticBezierSegmentT, ArcSegmentT, FigureListT, SegmentListT, PointListT>, new()
				where FigureListT : IList<FigureT>
				where SegmentListT : IList<SegmentT>
				where PointListT : IList<PointD>
			{
				/// <summary>
				/// Commits the previous figure to the figure list only if it exists and has
				/// segments, so empty figures are dropped. The list is created on first use.
				/// Returns a new figure starting at pt.
				/// </summary>
				static FigureT FigureAdd(FactoryT fact, PathT path, ref FigureListT figs, FigureT fig, PointD pt)
				{
					if (fact.HasValue(fig))
					{
						if (fact.HasSegments(fig))
						{
							if (!fact.HasValue(figs))
							{
								figs = fact.MakeFigures(path);
							}
							figs.Add(fig);
						}
					}
					fig = fact.NewFigure();
					fact.SetStartPoint(fig, pt);
					return fig;
				}

				public static PathT CreatePath(ClipRegion region, MatrixD matrix, PointCallback getPoint)
				{
					return CreatePath(region.Points, i => (byte)region.PointTypes[i], region.EvenOdd, matrix, getPoint);
				}

				/// <summary>
				/// Only line tessellations are accepted, and their flags must match the vertices in
				/// length.
				/// </summary>
				public static PathT CreatePath(PathTessellation geo, MatrixD matrix, PointCallback getPoint)
				{
					// Only line tessellations are turned into paths, and each vertex needs its own
					// flag.
					if (geo.Type != PathObject.GeometryType.Lines)
					{
						throw new GraphicsException("Tessellation must be lines type.");
					}
					if (geo.Flags.Length != geo.Vertices.Length)
					{
						throw new GraphicsException("Tessellation types and point arrays should match in length.");
					}
					return CreatePath(geo.Vertices, i => geo.Flags[i], geo.EvenOdd, matrix, getPoint);
				}

				/// <summary>
				/// Point kinds are those of a GDI+ path (and of ClipRegion.PointType): 0 starts a
				/// figure, 1 is a line, 3 is a Bezier taking three points, and the 0x80 bit closes
				/// the figure. A line or Bezier with no open figure, or after a closed one, starts a
				/// new figure at the last point reached (or the transformed origin).
				/// </summary>
				static PathT CreatePath(PointF[] points, Func<int, byte> kindAt, bool evenOdd, MatrixD matrix, PointCallback getPoint)
				{
					FactoryT fact = new FactoryT();
					PathT path = fact.NewPath();
					// Non-zero is set only for winding regions; even-odd regions keep the fill
					// rule that NewPath gives.
					if (!evenOdd)
					{
						fact.SetFillRule(path, MediaFillRule.Nonzero);
					}
					bool started = false;
					FigureT fig = default(FigureT);
					FigureListT figs = default(FigureListT);
					SegmentListT segs = default(SegmentListT);
					PointD pt = default(PointD);
					for (int i = 0; i < points.Length; i++)
					{
						byte kind = kindAt(i);
						// The low seven bits give the point kind, and bit 0x80 is the close flag
						// tested below.
						if ((kind & 0x7f) == 0)
						{
							pt = getPoint(ToPontD(points[i]), matrix);
							fig = FigureAdd(fact, path, ref figs, fig, pt);
							started = true;
							// Clearing segs makes the next segment create a segment list for the
							// new figure.
							segs = default(SegmentListT);
						}
						else if ((kind & 0x7f) == 1 || (kind & 0x7f) == 3)
						{
							PointD p1 = getPoint(ToPontD(points[i]), matrix);
							PointD p2 = p1, p3 = p1;
							// A Bezier consumes the next two points too: kinds 0,3,3,3 start a
							// figure at point 0, build one Bezier from points 1–3, and leave i at
							// 3.
							if ((kind & 0x7f) == 3)
							{
								p2 = getPoint(ToPontD(points[++i]), matrix);
								p3 = getPoint(ToPontD(points[++i]), matrix);
							}
							// A segment with no open figure, or after a closed one, starts an
							// implicit figure. It begins at the last point reached, or at the
							// mapped origin if nothing has started yet.
							if (!started || fact.GetIsClosed(fig))
							{
								fig = FigureAdd(fact, path, ref figs, fig, started ? pt : getPoint(default(PointD), matrix));
								started = true;
								segs = default(SegmentListT);
							}
							if (!fact.HasValue(segs))
							{
								segs = fact.MakeSegments(figs, fig);
							}
							segs.Add((kind & 0x7f) == 1 ? fact.ToSegment(fact.NewLineSegment(p1, true)) : fact.ToSegment(fact.NewBezierSegment(p1, p2, p3, true)));
							// pt tracks the current end point; for a line p3 equals p1.
							pt = p3;
						}
						// A close flag met before any figure has started is ignored.
						if ((kind & 0x80) != 0 && started)
						{
							fact.SetIsClosed(fig, true);
						}
					}
					// The last figure is added only if it received segments.
					if (fact.HasValue(segs))
					{
						if (!fact.HasValue(figs))
						{
							figs = fact.MakeFigures(path);
						}
						figs.Add(fig);
					}
					return path;
				}

				/// <summary>
				/// Returns a new path; the source path is only read.
				/// </summary>
				public static PathT TransformedGeometry(PathT path, MatrixD matrix)
				{
					FactoryT fact = new FactoryT();
					if (matrix == null || matrix.IsIdentity)
					{
						return fact.Clone(path);
					}
					// CloneAlloc makes the container, and SetAlloc then fills it by index in the
					// same order as the source.
					PathT newPath = fact.CloneAlloc(path); // alloc up front
					FigureListT newFigs = fact.GetFigures(newPath);
					FigureListT oldFigs = fact.GetFigures(path);
					int iFig = 0;
					foreach (FigureT old in oldFigs)
					{
						FigureT fig = fact.CloneAlloc(old); // alloc up front
						fact.SetAlloc(newFigs, iFig, fig);
						fact.SetStartPoint(fig, matrix.TransformPoint(fact.GetStartPoint(old)));
						SegmentListT segs = fact.GetSegments(newFigs, fig);
						SegmentListT oldSegs = fact.GetSegments(oldFigs, old);
						int iSeg = 0;
						foreach (SegmentT oldSeg in oldSegs)
						{
							SegmentT seg;
							if (fact.IsLineSegment(oldSeg, out LineSegmentT ls))
							{
								LineSegmentT iLineSegment = fact.Clone(ls);
								fact.SetPoint(iLineSegment, matrix.TransformPoint(fact.GetPoint(iLineSegment)));
								seg = fact.ToSegment(iLineSegment);
							}
							else if (fact.IsBezierSegment(oldSeg, out BezierSegmentT bs))
							{
								BezierSegmentT iBezierSegment = fact.Clone(bs);
								fact.SetPoint1(iBezierSegment, matrix.TransformPoint(fact.GetPoint1(iBezierSegment)));
								fact.SetPoint2(iBezierSegment, matrix.TransformPoint(fact.GetPoint2(iBezierSegment)));
								fact.SetPoint3(iBezierSegment, matrix.TransformPoint(fact.GetPoint3(iBezierSegment)));
								seg = fact.ToSegment(iBezierSegment);
							}
							else if (fact.IsQuadraticBezierSegment(oldSeg, out QuadraticBezierSegmentT qbs))
							{
								QuadraticBezierSegmentT iQuadraticBezierSegment = fact.Clone(qbs);
								fact.SetPoint1(iQuadraticBezierSegment, matrix.TransformPoint(fact.GetPoint1(iQuadraticBezierSegment)));
								fact.SetPoint2(iQuadraticBezierSegment, matrix.TransformPoint(fact.GetPoint2(iQuadraticBezierSegment)));
								seg = fact.ToSegment(iQuadraticBezierSegment);
							}
							else if (fact.IsArcSegment(oldSeg, out ArcSegmentT arcSeg))
							{
								ArcSegmentT iArcSegment = fact.Clone(arcSeg);
								fact.SetPoint(iArcSegment, matrix.TransformPoint(fact.GetPoint(iArcSegment)));
								// A matrix that only translates leaves radii, rotation and sweep
								// as they are, so only the end point moves.
								if (!matrix.MultiplierIsIdentity)
								{
									// t starts as the caller's matrix and is cloned before Rotate
									// or Scale, so the caller's matrix is not changed.
									MatrixD t = matrix;
									double iAngle = fact.GetRotationAngle(iArcSegment);
									if (iAngle != 0d)
									{
										t = t.Clone();
										t.Rotate(iAngle * (Math.PI / 180d));
									}
									// Unequal radii are folded into t by scaling. Equal radii are
									// left out here and multiplied in after the eigenvalues are
									// found.
									SizeD iSize = fact.GetSize(iArcSegment);
									double xMag = Math.Abs(iSize.Width);
									double yMag = Math.Abs(iSize.Height);
									if (xMag != yMag)
									{
										if (ReferenceEquals(t, matrix))
										{
											t = t.Clone();
										}
										t.Scale(xMag, yMag);
									}
									double det = t.Determinant;
									// A mirroring matrix reverses orientation, so the sweep
									// direction is flipped.
									if (det < 0d)
									{ // CCW <-> CW
										fact.SetSweepDirection(iArcSegment, fact.GetSweepDirection(iArcSegment) == MediaSweepDirection.Clockwise ? MediaSweepDirection.Counterclockwise : MediaSweepDirection.Clockwise);
									}
									// see http://www.w3.org/TR/SVG/coords.html#TransformMatrixDefined for :
									// * the correct transformation matrix
									// * defining the new width and height
									// * defining the new rotation angle
									// this is the standard quadratic form https://en.wikipedia.org/wiki/Quadratic_form
									// the cross term coefficient is m12 and m21 because we are in 2D; the matrix would be bigger for 3D
									double aa = t.Matrix01 * t.Matrix01 + t.Matrix11 * t.Matrix11;
									// aa, bb and a12 form a symmetric 2x2 matrix from t's entries,
									// and w and h are its eigenvalues, (trace ± √(trace² − 4·det))
									// / 2. For t with Matrix00 = 2, Matrix11 = 1 and the rest 0:
									// aa = 1, bb = 4, a12 = 0, t2 = 5, t3 = 3, so w = 4 and h = 1.
									double bb = t.Matrix00 * t.Matrix00 + t.Matrix10 * t.Matrix10;
									double a12 = t.Matrix00 * t.Matrix01 + t.Matrix10 * t.Matrix11;
									double t2 = aa + bb;
									double t3 = t2 * t2 - 4d * (aa * bb - a12 * a12);
									// A discriminant that rounding makes slightly negative is
									// clamped to zero, so the square root does not return NaN.
									t3 = t3 <= 0 ? 0 : Math.Sqrt(t3);
									double w = (t2 + t3) / 2d;
									double h;
									h = (t2 - t3) / 2d;
									double coA;
									bool coAI;
									// Takes the difference with the farther eigenvalue, which has
									// the larger magnitude, to build a better-conditioned
									// eigenvector. coAI records whether that eigenvalue was h. In
									// the example, aa = 1 gives coA = 1 − 4 = −3 with coAI false.
									if (Math.Abs(aa - w) < Math.Abs(aa - h))
									{
										coA = aa - h;
										coAI = true;
									}
									else
									{
										coA = aa - w;
										coAI = false;
									}
									double coB;
									bool coBI;
									// In the example, bb = 4 equals w, so coB = 4 − 1 = 3 with
									// coBI true.
									if (Math.Abs(bb - w) < Math.Abs(bb - h))
									{
										coB = bb - h;
										coBI = true;
									}
									else
									{
										coB = bb - w;
										coBI = false;
									}
									double i1;
									double x1;
									double x1I;
									// The eigenvector (x1, x1I) is built from the larger
									// coefficient. In the example |−3| is not below |3|, so x1 =
									// 0, x1I = −3 and i1 = 0.
									if (Math.Abs(coA) < Math.Abs(coB))
									{
										x1 = coB;
										x1I = a12;
										i1 = coBI ? 1 : 0;
									}
									else
									{
										x1 = a12;
										x1I = coA;
										i1 = coAI ? 1 : 0;
									}
									double rot = 0;
									// When the eigenvector is zero the matrix gives no direction
									// (for example a pure uniform scale), so the rotation is left
									// unchanged and only the size is set, below.
									if (x1 > double.Epsilon || x1 < -double.Epsilon || x1I > double.Epsilon || x1I < -double.Epsilon)
									{
										bool swap;
										// With a non-singular t, each coefficient measures how
										// much of the eigenvector falls along one row of t,
										// normalized by that row's squared length. In the example
										// coA = 0 and coB = 9, so swap is true.
										if (det > double.Epsilon || det < -double.Epsilon)
										{
											coA = x1 * t.Matrix00 + x1I * t.Matrix01;
											coA = coA * coA / (t.Matrix00 * t.Matrix00 + t.Matrix01 * t.Matrix01);
											coB = x1 * t.Matrix10 + x1I * t.Matrix11;
											coB = coB * coB / (t.Matrix10 * t.Matrix10 + t.Matrix11 * t.Matrix11);
											swap = coA < coB;
										}
										else
										{ // squashes, so we fix ratio to match largest length
											swap = xMag < yMag;
										}
										// ArcSegment rotation angle changes 180' can be handled by switching w/h
										if (swap)
										{ // invert rotation x : y axis
											// The vector is turned a quarter turn. In the example
											// it goes from (0, −3) to (−3, 0).
											a12 = x1I;
											x1I = -x1;
											x1 = a12;
										}
										// Converts the eigenvector angle from radians to degrees.
										// In the example atan2(0, −3) gives 180, which the wrap
										// below brings to 0.
										double ir = Math.Atan2(x1I, x1);
										rot = ir * 57.29577951308232;
										if (rot > 90d)
										{ // putting in the range [-90, 90] allows ArcSegment to still render correctly
											rot -= 180d;
										}
										else if (rot <= -90d)
										{ // note that <= and > to ensure unique mapping; without this, rot of -90 can end up as +90
											rot += 180d;
										}
										fact.SetRotationAngle(iArcSegment, rot);
										// With equal radii no Scale was applied to t, so the squared radii
										// are multiplied in here instead. With unequal radii they
										// are already folded into t by Scale(xMag, yMag).
										if (xMag == yMag)
										{ // 150x150 transformed by 2,0 is not rotated
											w *= xMag * xMag;
											h *= xMag * xMag;
										}
										// Abs guards against tiny negative eigenvalues left by
										// rounding.
										w = Math.Sqrt(Math.Abs(w));
										h = Math.Sqrt(Math.Abs(h));
										// Width and height are exchanged when the swap flag and
										// the eigenvalue choice recorded in i1 disagree.
										if (swap != i1 > 0.5)
										{ // switch width and height
											a12 = h;
											h = w;
											w = a12;
										}
										fact.SetSize(iArcSegment, new SizeD(w, h));
									}
									else
									{ // equal eigenvalues: the arc stays a circle, of radius √w
										w = Math.Sqrt(Math.Abs(xMag == yMag ? w * xMag * xMag : w));
										fact.SetSize(iArcSegment, new SizeD(w, w));
									}
								}
								seg = fact.ToSegment(iArcSegment);
							}
							else
							{
								// Poly segments are copied by CloneAlloc, and then each point is
								// transformed into the new point list by index. Any other segment
								// kind is cloned without its points being changed.
								PointListT iLinePs = default(PointListT), iNewPs = default(PointListT);
								if (fact.IsPolyLineSegment(oldSeg, out PolyLineSegmentT pls))
								{
									PolyLineSegmentT iPolyLineSegment = fact.CloneAlloc(pls);
									iLinePs = fact.GetPoints(oldSegs, pls);
									iNewPs = fact.GetPoints(segs, iPolyLineSegment);
									seg = fact.ToSegment(iPolyLineSegment);
								}
								else if (fact.IsPolyBezierSegment(oldSeg, out PolyBezierSegmentT pbs))
								{
									PolyBezierSegmentT iPolyLineSegment = fact.CloneAlloc(pbs);
									iLinePs = fact.GetPoints(oldSegs, pbs);
									iNewPs = fact.GetPoints(segs, iPolyLineSegment);
									seg = fact.ToSegment(iPolyLineSegment);
								}
								else if (fact.IsPolyQuadraticBezierSegment(oldSeg, out PolyQuadraticBezierSegmentT pqbs))
								{
									PolyQuadraticBezierSegmentT iPolyLineSegment = fact.CloneAlloc(pqbs);
									iLinePs = fact.GetPoints(oldSegs, pqbs);
									iNewPs = fact.GetPoints(segs, iPolyLineSegment);
									seg = fact.ToSegment(iPolyLineSegment);
								}
								else
								{
									seg = fact.Clone(oldSeg);
								}
								if (fact.HasValue(iLinePs))
								{
									for (int iPt = 0; iPt < iLinePs.Count; iPt++)
									{
										fact.SetAlloc(iNewPs, iPt, matrix.TransformPoint(iLinePs[iPt]));
									}
								}
							}
							// Segments are stored at the same index they had in the source figure.
							fact.SetAlloc(segs, iSeg, seg);
							iSeg++;
						}
						iFig++;
					}
					return newPath;
				}

				/// <summary>
				/// Replaces the proxy's geometry in place. When both paths pass ColinearCheck, the
				/// result is the intersection of their bounding rectangles. Otherwise the factory's
				/// general path intersection is used.
				/// </summary>
				public static void Intersect(GeometryProxy<ProxyFactoryT, PathT> geometry, PathT path)
				{
					FactoryT fact = new FactoryT();
					RectD boundsPath = fact.GetBounds(path);
					RectD boundsGeometry = fact.GetBounds(geometry.geometry);
					// fast path for colinear and rect-rect
					if (!ColinearCheck(fact, path, boundsPath) || !ColinearCheck(fact, geometry.geometry, boundsGeometry))
					{
						geometry.geometry = fact.IntersectPaths(geometry.geometry, path);
						return;
					}
					boundsGeometry.Intersect(boundsPath);
					geometry.geometry = fact.PathFromRect(boundsGeometry);
				}

				static bool ColinearCheck(FactoryT fact, PathT path, RectD bounds)
				{ // simplistic : won't work when arc is in the path
					// True when the bounds have zero width or height, or when the path's area
					// equals its bounding-box area. double.Epsilon is the smallest positive
					// double, so this area test needs almost exact equality.
					return bounds.Width <= double.Epsilon || bounds.Height <= double.Epsilon || Math.Abs(fact.GetArea(path) - bounds.Width * bounds.Height) <= double.Epsilon;
				}
			}
		}

		/// <summary>
		/// The contract a back end implements for GeometryProxy. Because it is constructed with
		/// new() for every call, it must have a parameterless constructor.
		/// </summary>
		public interface IProxyFactory<ProxyFactoryT, PathT> where ProxyFactoryT : IProxyFactory<ProxyFactoryT, PathT>, new()
		{
			PathT GeometryProxyCreatePath(ClipRegion region, MatrixD matrix, GeometryProxyBase.PointCallback getPoint);

			PathT GeometryProxyCreatePath(PathTessellation geo, MatrixD matrix, GeometryProxyBase.PointCallback getPoint);

			void HTMLCanvasWriteRegion(Canvas<ProxyFactoryT, PathT> canvas, TextWriter writer, PathObject<ProxyFactoryT, PathT> pathObj, bool fill, bool stroke);

			string OfficeDrawingCreateVMLPath(PathT path, MatrixD matrix);

			bool HasValue(PathT path);

			#region Properties

			MediaFillRule GetFillRule(PathT path);

			void SetFillRule(PathT path, MediaFillRule v);

			RectD GetBounds(PathT path);

			#endregion

			#region AbbreviatedString

			string AppendAbbreviated(PathT path, StringBuilder builder, string prefix);

			#endregion

			#region TransformedGeometry

			PathT TransformedGeometry(PathT path, MatrixD matrix);

			#endregion

			#region Intersect

			void Intersect(GeometryProxy<ProxyFactoryT, PathT> geometry, PathT path);

			#endregion

			#region FillContainsWithDetail

			MediaIntersectionDetail FillContainsWithDetail(PathT path0, PathT path1);

			MediaIntersectionDetail FillContainsWithDetail(PathT path, RectD rect);

			#endregion

			#region DrawingMethods

			RenderDrawingClipped<PathT> DrawGeometry(double opacity, BrushInfo fillBrush, Argb fillColor, BrushInfo strokeBrush, Argb strokeColor, StrokeInfo strokeInfo, PathT path);

			ImageInput NewImageInput(TextureImageType imageType, byte[] data);

			ImageInput NewImageInput(TextureImageType imageType, string path);

			ImageInput NewImageInput(in ImageInputParam param);

			RenderDrawingClipped<PathT> DrawImage(ImageInput image, RectD rect);

			#endregion
		}

		public abstract class ProxyOptions : IDisposable
		{
			#region IDisposable

			public abstract void Dispose();

			public abstract void Clear();

			#endregion

			/// <summary>
			/// Takes and returns a ColorSpaces bit mask; the meaning of the returned mask is left
			/// to derived classes.
			/// </summary>
			public abstract ColorSpaces GetSupportedCSs(ColorSpaces css);
		}

		/// <summary>
		/// Raw pixel data with its size, resolution, color space, palette and flags. Stride is the
		/// byte length of one row in Data.
		/// </summary>
		public struct ImageInputParam
		{
			public ImageInputParam(int width, int height, double dpi, ColorSpaceType colorSpace, bool hasAlpha, bool lossless, PaletteRGBA palette, byte[] data, int stride)
			{
				Width = width;
				Height = height;
				Dpi = dpi;
				ColorSpace = colorSpace;
				HasAlpha = hasAlpha;
				Lossless = lossless;
				Palette = palette;
				Data = data;
				Stride = stride;
			}

			public MediaImageInputFlags InputFlags
			{
				get
				{
					// Each flag is added on its own; for example, HasAlpha true with Lossless
					// false gives only Transparent.
					return (HasAlpha ? MediaImageInputFlags.Transparent : MediaImageInputFlags.None)
						| (Lossless ? MediaImageInputFlags.Lossless : MediaImageInputFlags.None);
				}
			}

			public int Width;
			public int Height;
			public double Dpi;
			public ColorSpaceType ColorSpace;
			public bool HasAlpha;
			public bool Lossless;
			public PaletteRGBA Palette;
			public byte[] Data;
			public int Stride;
		}
	}
}
