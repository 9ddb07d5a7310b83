/*
 * Adapts the shared geometry, canvas and drawing code to the Media path types, and renders
 * drawings and images into pages of a Doc as form objects. Most geometry members fill in the Media
 * figure, segment and point types and hand the work to the generic path factory. DrawGeometry and
 * DrawImage only build a MediaDrawing; the real output happens later in its Render. Render writes
 * a content stream into a new form object, places that form on a fresh page with FillRect, and
 * returns a MediaDrawingImage that points at that page and object. Docs, images and drawing images
 * are shared between owners through reference counts, so each Assign must be matched by a Release
 * or Dispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Globalization;
using System.Text;
using System.Diagnostics;
using System.IO;
using WebAlvetor.ABCpdf14.Internal.HTML;
using WebAlvetor.ABCpdf14.Internal.Office;
using WebAlvetor.ABCpdf14.Exporters;
using WebAlvetor.FlashEngine;
using static WebAlvetor.ABCpdf14.Internal.ProxyObjects;

namespace WebAlvetor.ABCpdf14.Internal
{
	using MediaFigureCollection = NotifyList<MediaFigure, IList<MediaFigure>, MediaNotifyFigureChanged>;
	using MediaSegmentCollection = NotifyList<MediaSegment, IList<MediaSegment>, MediaNotifySegmentChanged>;
	using MediaPointCollection = NotifyList<PointD, IList<PointD>, MediaNotifyPointChanged>;

	internal partial struct MediaProxyFactory : IProxyFactory<MediaProxyFactory, MediaPath>
	{
		/// <summary>
		/// Builds a MediaPath from a clip region through the generic path factory. The overload
		/// below does the same from a tessellation, and the later forwarding members follow the
		/// same pattern.
		/// </summary>
		public MediaPath GeometryProxyCreatePath(ClipRegion region, MatrixD matrix, GeometryProxyBase.PointCallback getPoint)
		{
			return GeometryProxy<MediaProxyFactory, MediaPath>.PathFactory<
				MediaFactory, MediaFigure, MediaSegment, MediaLineSegment, MediaPolyLineSegment,
				MediaBezierSegment, MediaPolyBezierSegment, MediaQuadraticBezierSegment, MediaPolyQuadraticBezierSegment, MediaArcSegment,
				MediaFigureCollection, MediaSegmentCollection, MediaPointCollection
			>.CreatePath(region, matrix, getPoint);
		}
		public MediaPath GeometryProxyCreatePath(PathTessellation geo, MatrixD matrix, GeometryProxyBase.PointCallback getPoint)
		{
			return GeometryProxy<MediaProxyFactory, MediaPath>.PathFactory<
				MediaFactory, MediaFigure, MediaSegment, MediaLineSegment, MediaPolyLineSegment,
				MediaBezierSegment, MediaPolyBezierSegment, MediaQuadraticBezierSegment, MediaPolyQuadraticBezierSegment, MediaArcSegment,
				MediaFigureCollection, MediaSegmentCollection, MediaPointCollection
			>.CreatePath(geo, matrix, getPoint);
		}
		/// <summary>
		/// Passes this factory to the canvas' generic region writer so the canvas can call back
		/// into it while writing the path object.
		/// </summary>
		public void HTMLCanvasWriteRegion(Canvas<MediaProxyFactory, MediaPath> canvas, TextWriter writer, PathObject<MediaProxyFactory, MediaPath> pathObj, bool fill, bool stroke)
		{
			canvas.WriteRegion<
				MediaFactory, MediaFigure, MediaSegment, MediaLineSegment, MediaPolyLineSegment,
				MediaBezierSegment, MediaPolyBezierSegment, MediaQuadraticBezierSegment, MediaPolyQuadraticBezierSegment, MediaArcSegment,
				MediaFigureCollection, MediaSegmentCollection, MediaPointCollection
			>(this, writer, pathObj, fill, stroke);
		}
		/// <summary>
		/// Produces VML path text for the path under the matrix, using the generic drawing-path
		/// code.
		/// </summary>
		public string OfficeDrawingCreateVMLPath(MediaPath path, MatrixD matrix)
		{
			return DrawingPath<MediaProxyFactory, MediaPath>.CreateVMLPath<
				MediaFactory, MediaFigure, MediaSegment, MediaLineSegment, MediaPolyLineSegment,
				MediaBezierSegment, MediaPolyBezierSegment, MediaQuadraticBezierSegment, MediaPolyQuadraticBezierSegment, MediaArcSegment,
				MediaFigureCollection, MediaSegmentCollection, MediaPointCollection
			>(path, matrix);
		}
		/// <summary>
		/// A path counts as present only when the reference is non-null.
		/// </summary>
		public bool HasValue(MediaPath path)
		{
			return path != null;
		}
		public MediaFillRule GetFillRule(MediaPath path)
		{
			return path.FillRule;
		}
		public void SetFillRule(MediaPath path, MediaFillRule v)
		{
			path.FillRule = v;
		}
		public RectD GetBounds(MediaPath path)
		{
			return path.GetBounds();
		}
		/// <summary>
		/// The abbreviated text goes into builder; the return value is always null.
		/// </summary>
		public string AppendAbbreviated(MediaPath path, StringBuilder builder, string prefix)
		{
			path.AppendAbbreviated(builder, prefix);
			return null;
		}
		public MediaPath TransformedGeometry(MediaPath path, MatrixD matrix)
		{
			return GeometryProxy<MediaProxyFactory, MediaPath>.PathFactory<
				MediaFactory, MediaFigure, MediaSegment, MediaLineSegment, MediaPolyLineSegment,
				MediaBezierSegment, MediaPolyBezierSegment, MediaQuadraticBezierSegment, MediaPolyQuadraticBezierSegment, MediaArcSegment,
				MediaFigureCollection, MediaSegmentCollection, MediaPointCollection
			>.TransformedGeometry(path, matrix);
		}
		public void Intersect(GeometryProxy<MediaProxyFactory, MediaPath> geometry, MediaPath path)
		{
			GeometryProxy<MediaProxyFactory, MediaPath>.PathFactory<
				MediaFactory, MediaFigure, MediaSegment, MediaLineSegment, MediaPolyLineSegment,
				MediaBezierSegment, MediaPolyBezierSegment, MediaQuadraticBezierSegment, MediaPolyQuadraticBezierSegment, MediaArcSegment,
				MediaFigureCollection, MediaSegmentCollection, MediaPointCollection
			>.Intersect(geometry, path);
		}
		/// <summary>
		/// Classifies path0's fill against path1's using only rectangles. TryGetRect gives an exact
		/// rectangle when a path is one; otherwise the bounding box stands in. FullyContains needs
		/// path0 to be exact, because a bounding box that covers r1 says nothing about the fill
		/// itself. FullyInside needs only path1 to be exact, because path0 always lies within its
		/// own bounds. Example: an exact (0,0,10,10) against a non-rectangular path bounded by
		/// (2,2,3,3) gives FullyContains.
		/// </summary>
		public MediaIntersectionDetail FillContainsWithDetail(MediaPath path0, MediaPath path1)
		{
			var r0 = new RectD();
			var r1 = new RectD();
			bool h0 = path0.TryGetRect(ref r0, false);
			bool h1 = path1.TryGetRect(ref r1, false);
			if (!h0) r0 = path0.GetBounds();
			if (!h1) r1 = path1.GetBounds();
			// Disjoint boxes prove the fills are disjoint, whether or not either box is exact.
			// Edges that only touch still count as overlap because the tests use <=.
			if (!(r0.X <= r1.X + r1.Width && r1.X <= r0.X + r0.Width && r0.Y <= r1.Y + r1.Height && r1.Y <= r0.Y + r0.Height)) return MediaIntersectionDetail.Empty;
			if (h0 && r0.X <= r1.X && r0.Y <= r1.Y && r0.X + r0.Width >= r1.X + r1.Width && r0.Y + r0.Height >= r1.Y + r1.Height) return MediaIntersectionDetail.FullyContains;
			if (h1 && r0.X >= r1.X && r0.Y >= r1.Y && r0.X + r0.Width <= r1.X + r1.Width && r0.Y + r0.Height <= r1.Y + r1.Height) return MediaIntersectionDetail.FullyInside;
			if (r0.X <= r1.X + r1.Width && r1.X <= r0.X + r0.Width && r0.Y <= r1.Y + r1.Height && r1.Y <= r0.Y + r0.Height) {
				// Overlapping exact rectangles really do intersect. When either side is only a
				// bounding box, overlapping boxes do not prove the fills overlap, so the result is
				// NotCalculated.
				return h0 & h1 ? MediaIntersectionDetail.Intersects : MediaIntersectionDetail.NotCalculated;
			}
			return MediaIntersectionDetail.Empty;
		}
		/// <summary>
		/// Same classification against a rectangle, which is always exact, so only the path's
		/// exactness matters. FullyInside needs no exactness check, because the path lies within
		/// its bounds.
		/// </summary>
		public MediaIntersectionDetail FillContainsWithDetail(MediaPath path, RectD rect)
		{
			var r0 = new RectD();
			bool h0 = path.TryGetRect(ref r0, false);
			if (!h0) r0 = path.GetBounds();
			if (!(r0.X <= rect.X + rect.Width && rect.X <= r0.X + r0.Width && r0.Y <= rect.Y + rect.Height && rect.Y <= r0.Y + r0.Height)) return MediaIntersectionDetail.Empty;
			if (h0 && r0.X <= rect.X && r0.Y <= rect.Y && r0.X + r0.Width >= rect.X + rect.Width && r0.Y + r0.Height >= rect.Y + rect.Height) return MediaIntersectionDetail.FullyContains;
			if (r0.X >= rect.X && r0.Y >= rect.Y && r0.X + r0.Width <= rect.X + rect.Width && r0.Y + r0.Height <= rect.Y + rect.Height) return MediaIntersectionDetail.FullyInside;
			if (r0.X <= rect.X + rect.Width && rect.X <= r0.X + r0.Width && r0.Y <= rect.Y + rect.Height && rect.Y <= r0.Y + r0.Height) {
				return h0 ?  MediaIntersectionDetail.Intersects : MediaIntersectionDetail.NotCalculated;
			}
			return MediaIntersectionDetail.Empty;
		}
		/// <summary>
		/// Each call returns separate options that own their own document holders.
		/// </summary>
		public static ProxyOptions NewOptions()
		{
			return new MediaProxyOptions();
		}
		private sealed partial class MediaProxyOptions : ProxyOptions
		{
			/// <summary>
			/// Document holders owned by these options; Clear disposes every one of them.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private List<DocHolder> _docs = new List<DocHolder>();
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private DocHolder _currentDoc = null;
			public override void Dispose()
			{
				Clear();
			}
			/// <summary>
			/// Disposes the current holder first, then the listed holders from last to first, and
			/// then empties the list. DocHolder.Dispose disposes the Doc directly and does not look
			/// at the holder's reference count.
			/// </summary>
			public override void Clear()
			{
				if (_currentDoc != null)
				{
					_currentDoc.Dispose();
					_currentDoc = null;
				}
				if (_docs != null)
				{
					int i = _docs.Count;
					while (i > 0)
					{
						i--;
						_docs[i].Dispose();
					}
					_docs.Clear();
				}
			}
			/// <summary>
			/// Colour spaces pass through unchanged.
			/// </summary>
			public override ColorSpaces GetSupportedCSs(ColorSpaces defaultCSs)
			{
				return defaultCSs;
			}
		}
		/// <summary>
		/// Only prepares a drawing sized to the path; nothing is rendered yet. The bounds grow by
		/// the line width on every side. Example: bounds (10,20,30.2,5) with width 2 become
		/// (8,18,34.2,9), giving 35 by 9 pixels and offsets (-8,-18), which move the path's corner
		/// to the origin.
		/// </summary>
		public RenderDrawingClipped<MediaPath> DrawGeometry(double opacity, BrushInfo fillBrush, Argb fillColor, BrushInfo strokeBrush, Argb strokeColor, StrokeInfo strokeInfo, MediaPath path)
		{
			RectD bounds = path.GetBounds();
			if (strokeInfo != null && strokeInfo.LineWidth > 0)
			{
				bounds.X -= strokeInfo.LineWidth;
				bounds.Y -= strokeInfo.LineWidth;
				bounds.Width += strokeInfo.LineWidth * 2;
				bounds.Height += strokeInfo.LineWidth * 2;
			}
			// Pixel sizes are rounded up and never drop below 3.
			int width = Math.Max(3, (int)Math.Ceiling(bounds.Width));
			int height = Math.Max(3, (int)Math.Ceiling(bounds.Height));
			var drawing = new MediaDrawing(new RectD(0, 0, width, height), width, height, -bounds.X, -bounds.Y, path);
			// The same opacity goes to fill and stroke. A null brush leaves that paint at its
			// default type.
			if (fillBrush != null)
			{
				if (fillBrush.TypeOfBrush == BrushInfo.BrushType.Pattern)
				{
					drawing.FillType = PaintType.Pattern;
					drawing.FillPattern = BitmapProxy.GetImageInputParam(fillBrush.Pattern);
				}
				else
				{
					drawing.FillType = PaintType.Solid;
					drawing.FillColor = fillColor;
				}
				drawing.FillOpacity = opacity;
			}
			// Stroke settings are copied from strokeInfo, so it is read whenever a stroke brush is
			// given.
			if (strokeBrush != null)
			{
				if (strokeBrush.TypeOfBrush == BrushInfo.BrushType.Pattern)
				{
					drawing.StrokeType = PaintType.Pattern;
					drawing.StrokePattern = BitmapProxy.GetImageInputParam(strokeBrush.Pattern);
				}
				else
				{
					drawing.StrokeType = PaintType.Solid;
					drawing.StrokeColor = strokeColor;
				}
				drawing.StrokeOpacity = opacity;
				drawing.LineWidth = strokeInfo.LineWidth;
				drawing.MiterLimit = strokeInfo.MiterLimit;
				drawing.LineCap = strokeInfo.LineCap;
				drawing.LineJoin = strokeInfo.LineJoin;
				drawing.DashArray = strokeInfo.DashArray;
				drawing.DashPhase = strokeInfo.DashPhase;
				drawing.Flatness = strokeInfo.Flatness;
				drawing.Smoothness = strokeInfo.Smoothness;
			}
			return drawing;
		}
		/// <summary>
		/// The cast throws InvalidCastException for any ImageInput that is not a MediaImageInput.
		/// </summary>
		public RenderDrawingClipped<MediaPath> DrawImage(ImageInput image, RectD rect)
		{
			return new MediaDrawing(rect, (MediaImageInput)image);
		}
		private sealed partial class MediaDrawing : RenderDrawingClipped<MediaPath>
		{
			/// <summary>
			/// Translation applied to the geometry when it is rendered. It stays zero for image
			/// drawings, which skip the translation.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private double _offsetX;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private double _offsetY;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private MediaPath _geometry;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public PaintType FillType;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public PaintType StrokeType;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public Argb FillColor;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public Argb StrokeColor;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public ImageInputParam FillPattern;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public ImageInputParam StrokePattern;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public double FillOpacity;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public double StrokeOpacity;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public double LineWidth;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public double MiterLimit;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public PathObject.LineCapType LineCap;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public PathObject.LineJoinType LineJoin;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public double[] DashArray;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public double DashPhase;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public double Flatness;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public double Smoothness;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private MediaImageInput _image;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private MediaDrawingImage _drawingImage;
			/// <summary>
			/// Geometry drawing: holds the path and its offsets. The image fields stay null.
			/// </summary>
			public MediaDrawing(RectD bounds, int pixelWith, int pixelHeight, double offsetX, double offsetY, MediaPath path) : base(bounds, pixelWith, pixelHeight)
			{
				_offsetX = offsetX;
				_offsetY = offsetY;
				_geometry = path;
			}
			/// <summary>
			/// Assign takes a reference on the image, so this drawing shares it until Dispose
			/// releases it.
			/// </summary>
			public MediaDrawing(RectD bounds, MediaImageInput image) : base(bounds, image.PixelWidth, image.PixelHeight)
			{
				MediaProxyFactory.MediaImageInput.Assign(ref _image, image);
				_flags = image.Flags;
			}
			/// <summary>
			/// Wraps an already rendered form. Render can reuse it without drawing again.
			/// </summary>
			public MediaDrawing(RectD bounds, MediaDrawingImage drawingImage, MediaImageInputFlags flags) : base(bounds, drawingImage.PixelWidth, drawingImage.PixelHeight)
			{
				MediaProxyFactory.MediaDrawingImage.Assign(ref _drawingImage, drawingImage);
				_flags = flags;
			}
			/// <summary>
			/// Either field may be null; Release returns early in that case.
			/// </summary>
			public override void Dispose()
			{
				MediaProxyFactory.MediaImageInput.Release(ref _image);
				MediaProxyFactory.MediaDrawingImage.Release(ref _drawingImage);
			}
			public override PointD Offset
			{
				get { return new PointD(_offsetX, _offsetY); }
			}
			/// <summary>
			/// Writes one content stream into a new form object on a new page. The order is: page
			/// transform, clip, drawing transform, then either a form, an image or the geometry
			/// with its paint state. Afterwards it sets the form's bounding box, places the form on
			/// the page with FillRect, and wraps the page as a MediaDrawingImage.
			/// </summary>
			protected override RenderImageClipped<MediaPath> Render(ProxyOptions options, int width, int height, double res, bool usePreciseBounds)
			{
				// Path units are taken as 96 per inch and document units as 72 per inch. Example:
				// 96 path units times 72/96 give 72 document units.
				const double UNITS_TO_DPI = 96.0 / 72.0;
				const double DPI_TO_UNITS = 72.0 / 96.0;

				// apply matrices

				MediaPath path = _clip;
				int width0 = _width;
				int height0 = _height;
				MatrixD matrix0, matrix1;
				// For images, ApplyMatrices can update the size and clip and return the transform
				// still to apply. A null result with a drawing image means the form is reused as
				// it is.
				if (_drawingImage != null || _image != null)
				{
					matrix1 = this.ApplyMatrices<MediaProxyFactory, MediaPath>(usePreciseBounds, ref width0, ref height0, ref path);

					if (matrix1 == null && _drawingImage != null)
					{
						// it is just using a different rendering setup so we can use it as is

						if (_drawingImage.InputFlags != _flags) return new MediaDrawingImage(_drawingImage, _flags); // (shallow copy)
						// AddRef hands the caller its own reference to the same rendered form.
						return _drawingImage.AddRef();
					}
				}
				else
				{
					matrix1 = _matrix;
				}

				// An explicit size replaces the computed one only when both width and height are
				// nonzero.
				if (width != 0 && height != 0)
				{
					width0 = width;
					height0 = height;
				}

				// prepare Doc

				var imgres = _drawingImage != null ? _drawingImage.Holder : ((MediaProxyOptions)options).GetDocHolder();
				Doc doc = imgres.Value;
				// Page size in document units. Example: 200 by 100 pixels at res 144 give 100 by
				// 50.
				doc.MediaBox.SetRect(0, 0, width0 * 72.0 / res, height0 * 72.0 / res);
				int page = doc.AddPage();
				doc.Page = page;

				// Object id 0 means the Doc could not add the form, which is treated as an error.
				int xformobjid = doc.AddObject(EncodedStrings.Get(-916015434));
				if (xformobjid == 0)
				{
					throw PDFException.Create(EncodedStrings.Get(-916014823));
				}

				NumberFormatInfo nfi = GetNumberFormat();
				StringBuilder c = new StringBuilder();

				// matrix0 starts as the path-to-document scale. It is written first for everything
				// except reused forms, which already carry their own scale.
				matrix0 = new MatrixD(DPI_TO_UNITS, 0, 0, DPI_TO_UNITS, 0, 0); // from path units to xform units
				if (_drawingImage == null)
				{
					WriteMatrix(c, matrix0); // put canvas down
				}

				// write clip?
				double pathHeight = height0 * 96.0 / res;
				// pathHeight is the page height in path units (height0 100 at res 72 gives about
				// 133.3), and WritePath uses it to flip y. The clip is written before any drawing
				// so that it limits everything after it. The clip operator is chosen by fill rule
				// and appended only when WritePath returns true.
				if (path != null && WritePath(pathHeight, c, path, false))
				{
					c.Append(path.FillRule == MediaFillRule.Nonzero ? EncodedStrings.Get(-916360510) : EncodedStrings.Get(-916360498));
				}

				// write drawing
				
				MatrixD matrixTransform = matrix0;
				if (_offsetX == 0 && _offsetY == 0) // Still check the offsets, so we don't change an instance passed in
				{
					matrixTransform = matrix1; // if at 0 origin no need to change
				}
				else if (matrix1 == null)
				{
					// No matrix is left, so matrix0 is reused to hold just the offset translation.
					matrixTransform.ResetTranslate(_offsetX, _offsetY);
				}
				else
				{
					// matrix1 is copied into matrix0 before translating, so the matrix that was
					// passed in stays unchanged.
					matrix1.CopyTo(matrixTransform);
					matrixTransform.Translate(_offsetX, _offsetY);
				}
				// A null transform means nothing was left to apply, so no matrix is written.
				if (matrixTransform != null) WriteMatrix(c, matrixTransform);

				string name;
				RectD bounds;
				MediaImageInputFlags inputFlags;
				// write image object
				if (_drawingImage != null)
				{
					// drawimage

					name = AddXObjectResource(doc, xformobjid, _drawingImage.ObjectId);

					// A reused form is drawn by name. Its bounding values are read back from the
					// Doc so that the new form gets matching bounds below.
					c.Append(name + EncodedStrings.Get(-916360039));

					bounds.X = doc.GetInfoDouble(_drawingImage.ObjectId, EncodedStrings.Get(-916014624));
					bounds.Y = doc.GetInfoDouble(_drawingImage.ObjectId, EncodedStrings.Get(-916014635));
					bounds.Width = doc.GetInfoDouble(_drawingImage.ObjectId, EncodedStrings.Get(-916014650));
					bounds.Height = doc.GetInfoDouble(_drawingImage.ObjectId, EncodedStrings.Get(-916014661));
				}
				// write image object
				else if (_image != null)
				{
					// drawimage

					double imageWidth, imageHeight;
					int key;

					XImage image = _image.GetImage();
					if (image != null)
					{
						// The Transparent flag decides whether transparency is kept when the image
						// is added. A key of 0 means the add failed.
						key = doc.AddImageObject(image, (_image.Flags & MediaImageInputFlags.Transparent) != 0, true, true);
						if (key == 0)
						{
							throw PDFException.Create(EncodedStrings.Get(-916014676));
						}
						// Images with a real resolution are sized in 96-per-inch units. Example:
						// 300 pixels at 150 dpi become 192 units.
						if (image.HasRealRes)
						{
							imageWidth = image.Width * 96.0 / (double)(image.HRes);
							imageHeight = image.Height * 96.0 / (double)(image.VRes);
						}
						else
						{
							imageWidth = image.Width;
							imageHeight = image.Height;
						}
					}
					else
					{
						// Without a loaded XImage, both the image and its size come from Param.
						// Example: 200 pixels at 200 dpi become 96 units.
						key = AddImage(doc, _image.Param);
						imageWidth = _image.Param.Width * 96.0 / _image.Param.Dpi;
						imageHeight = _image.Param.Height * 96.0 / _image.Param.Dpi;
					}

					name = AddXObjectResource(doc, xformobjid, key);

					// The image is drawn at its size in path units, under the transform already
					// written.
					c.AppendFormat(nfi, EncodedStrings.Get(-916014706), imageWidth, imageHeight, name);

					// The bounds start at the origin, so Width and Height also serve as right and
					// top edges in the checks below.
					bounds.X = 0;
					bounds.Y = 0;
					bounds.Width = imageWidth;
					bounds.Height = imageHeight;
				}
				else
				{
					// drawgeometry

					if (_geometry != null && (FillType != PaintType.None || StrokeType != PaintType.None)) // write graphics with function only if we have geo info
					{
						double fillOpacity = FillOpacity;

						if (FillType == PaintType.Solid)
						{
							if (FillColor.A < 255)
							{
								// Colour alpha scales the opacity. Example: opacity 0.5 with alpha
								// 128 gives about 0.251.
								fillOpacity = fillOpacity * FillColor.A / 255;
							}
							// Colour channels are written as fractions from 0 to 1; 255 becomes
							// 1.0.
							c.AppendFormat(nfi, EncodedStrings.Get(-916360638), FillColor.R / 255.0, FillColor.G / 255.0, FillColor.B / 255.0, EncodedStrings.Get(-916208987));
						}
						else if (FillType == PaintType.Pattern)
						{
							// The pattern is built with matrixTransform and registered on the form
							// under a name, which the fill command then uses.
							name = AddPatternResource(doc, xformobjid, AddPattern(doc, matrixTransform, FillPattern));
							c.AppendFormat(EncodedStrings.Get(-916015040), name);
						}
						else
						{
							// Without paint, opacity is forced to 1 so that it cannot trigger the
							// graphics state below.
							fillOpacity = 1;
						}

						double strokeOpacity = StrokeOpacity;

						if (StrokeType == PaintType.Solid)
						{
							if (StrokeColor.A < 255)
							{
								strokeOpacity = strokeOpacity * StrokeColor.A / 255;
							}
							c.AppendFormat(nfi, EncodedStrings.Get(-916360638), StrokeColor.R / 255.0, StrokeColor.G / 255.0, StrokeColor.B / 255.0, EncodedStrings.Get(-916208966));
						}
						else if (StrokeType == PaintType.Pattern)
						{
							name = AddPatternResource(doc, xformobjid, AddPattern(doc, matrixTransform, StrokePattern));
							c.AppendFormat(EncodedStrings.Get(-916015044), name);
						}
						else
						{
							strokeOpacity = 1;
						}

						if (StrokeType != PaintType.None)
						{
							// Only settings that differ from the values tested here are written:
							// width 1, butt cap, miter join, miter limit 10 and flatness 1.
							if (LineWidth != 1) c.AppendFormat(nfi, EncodedStrings.Get(-916360598), LineWidth, EncodedStrings.Get(-916247386));

							if (LineCap != PathObject.LineCapType.Butt)
							{
								int capVal = 0;
								// Cap codes: round 1, square 2; any other cap is written as 0.
								// Joins map the same way below, with round 1 and bevel 2.
								switch (LineCap)
								{
								case PathObject.LineCapType.Round: capVal = 1; break;
								case PathObject.LineCapType.Square: capVal = 2; break;
								}
								c.AppendFormat(nfi, EncodedStrings.Get(-916360598), capVal, EncodedStrings.Get(-916247378));
							}

							if (LineJoin != PathObject.LineJoinType.Miter)
							{
								int joinVal = 0;
								switch (LineJoin)
								{
								case PathObject.LineJoinType.Round: joinVal = 1; break;
								case PathObject.LineJoinType.Bevel: joinVal = 2; break;
								}
								c.AppendFormat(nfi, EncodedStrings.Get(-916360598), joinVal, EncodedStrings.Get(-916247402));
							}

							if (MiterLimit != 10) c.AppendFormat(nfi, EncodedStrings.Get(-916360598), MiterLimit, EncodedStrings.Get(-916210242));

							// The first dash value uses one format and the later ones another,
							// then the phase closes the array. An empty array writes nothing.
							if (DashArray != null && DashArray.Length > 0)
							{
								for (int i = 0; i < DashArray.Length; i++)
								{
									c.AppendFormat(nfi, (i > 0) ? EncodedStrings.Get(-916359969) : EncodedStrings.Get(-916359958), DashArray[i]);
								}
								c.AppendFormat(nfi, EncodedStrings.Get(-916360016), DashPhase);
							}

							if (Flatness != 1) c.AppendFormat(nfi, EncodedStrings.Get(-916360598), Flatness, EncodedStrings.Get(-916247418));
						}

						// A graphics-state object is added only when some opacity is below 1, and
						// only those entries are set.
						if (fillOpacity < 1 || strokeOpacity < 1)
						{
							int mask = doc.AddObject(EncodedStrings.Get(-916015080));
							if (mask == 0)
							{
								throw PDFException.Create(EncodedStrings.Get(-916014859));
							}
							if (fillOpacity < 1) doc.SetInfo(mask, EncodedStrings.Get(-916014923), fillOpacity);
							if (strokeOpacity < 1) doc.SetInfo(mask, EncodedStrings.Get(-916014941), strokeOpacity);
							name = AddGraphicsStateResource(doc, xformobjid, mask);
							c.Append(name + EncodedStrings.Get(-916265258));
						}

						// WritePath is told whether the path is fill-only. The paint operator
						// follows only if WritePath returns true.
						if (WritePath(pathHeight, c, _geometry, StrokeType == PaintType.None))
						{
							// Three cases: no stroke fills by fill rule; stroke without fill
							// strokes only; both fill by fill rule and stroke.
							c.Append(StrokeType == PaintType.None ? (_geometry.FillRule == MediaFillRule.Nonzero ? EncodedStrings.Get(-916360537) : EncodedStrings.Get(-916360559)) : (FillType == PaintType.None ? EncodedStrings.Get(-916360550) : (_geometry.FillRule == MediaFillRule.Nonzero ? EncodedStrings.Get(-916014950) : EncodedStrings.Get(-916014959))));
							bounds = _geometry.GetBounds();
							// From here on, bounds holds edges rather than sizes: Width is the
							// right edge, Y the bottom edge and Height the top edge, flipped to
							// PDF y with pathHeight.
							bounds.Width += bounds.X;
							// Example with pathHeight 100 and bounds (10,20,30,40): Width becomes
							// 40, top 80, Y 40 and Height 80.
							double top = pathHeight - bounds.Y;
							bounds.Y = pathHeight - (bounds.Y + bounds.Height);
							bounds.Height = top;
							if (StrokeType != PaintType.None)
							{
								// Strokes widen the edges by five times the line width, with at
								// least 1 used for the width. Example: width 2 inflates by 10,
								// giving (0,30,50,90).
								double lineInflate = Math.Max(1, Math.Abs(LineWidth)) * 5;
								bounds.X -= lineInflate;
								bounds.Y -= lineInflate;
								bounds.Width += lineInflate;
								bounds.Height += lineInflate;
							}
						}
						else
						{
							// When nothing was written, the bounds are empty, which skips the
							// bounding entry below.
							bounds = new RectD();
						}
					}
					else
					{
						bounds = new RectD();
					}
				}

				// finalize form add to doc

				doc.SetInfo(xformobjid, EncodedStrings.Get(-916269607), c.ToString());

				// An empty rectangle has X equal to Width and Y equal to Height, so it is skipped.
				// A bounding entry is set only when an edge pair differs and that far edge is
				// finite.
				if ((bounds.X != bounds.Width && StaticMath.DoubleIsFinite(bounds.Width)) || (bounds.Y != bounds.Height && StaticMath.DoubleIsFinite(bounds.Height)))
				{
					if (matrixTransform != null)
					{
						// The transform is copied into matrix0 before Invert, so matrix1 or
						// _matrix is never changed.
						if (!ReferenceEquals(matrix0, matrixTransform))
						{
							matrixTransform.CopyTo(matrix0);
						}
						matrix0.Invert();
						// Geometry and image bounds also undo the initial path-to-document scale.
						// Reused forms never had that scale written.
						if (_drawingImage == null) matrix0.PostScale(UNITS_TO_DPI, UNITS_TO_DPI);
						// GetRectBounds takes a size, so the edges are turned back into a width
						// and height, mapped, and then turned into edges again.
						matrix0.GetRectBounds(bounds.X, bounds.Y, bounds.Width - bounds.X, bounds.Height - bounds.Y, out bounds.X, out bounds.Y, out bounds.Width, out bounds.Height);
						bounds.Width += bounds.X;
						bounds.Height += bounds.Y;
					}
					else if (_drawingImage == null)
					{
						// With no transform, path-unit edges are scaled into document units
						// directly.
						bounds.X *= UNITS_TO_DPI;
						bounds.Y *= UNITS_TO_DPI;
						bounds.Width *= UNITS_TO_DPI;
						bounds.Height *= UNITS_TO_DPI;
					}
					doc.SetInfo(xformobjid, EncodedStrings.Get(-916014972), string.Format(nfi, EncodedStrings.Get(-916014217), bounds.X, bounds.Y, bounds.Width, bounds.Height));
				}

				// fill rect

				int xObjectId = doc.FillRect();
				if (xObjectId == 0)
				{
					throw PDFException.Create(EncodedStrings.Get(-916014259));
				}

				name = AddXObjectResource(doc, page, xformobjid);
				
				doc.SetInfo(xObjectId, EncodedStrings.Get(-916269607), name + EncodedStrings.Get(-916360039));

				// The result is marked Transparent, dropping Lossless, when a clip exists,
				// geometry is painted, or the matrix has shear terms alongside nonzero scale. In
				// these cases the drawing need not cover the whole page rectangle. Otherwise the
				// flags are kept as they are.
				inputFlags = (_flags & MediaImageInputFlags.Transparent) == 0 && (path != null || (_geometry != null && (FillType != PaintType.None || StrokeType != PaintType.None)) || 
					(_matrix != null && (!StaticMath.DoubleIsZero(_matrix.Matrix01) || !StaticMath.DoubleIsZero(_matrix.Matrix10)) && (!StaticMath.DoubleIsZero(_matrix.Matrix00) || !StaticMath.DoubleIsZero(_matrix.Matrix11)))) ? MediaImageInputFlags.Transparent | (_flags & ~MediaImageInputFlags.Lossless) : _flags;
				// The constructor takes its own reference on imgres.
				var result = new MediaDrawingImage(width0, height0, res, imgres, page, xformobjid, inputFlags);

				// An image rendered without a transform is cached as its drawing image. A later
				// Render then takes the reuse path and returns it without drawing again.
				if (_image != null && matrix1 == null)
				{
					MediaDrawingImage.Assign(ref _drawingImage, result); // cache output (it is now owned by two)
				}
				return result;
			}

			/// <summary>
			/// Turns segments into drawing text, flipping each y to _height minus y. Example: with
			/// height 100, the point (5,10) is written as (5,90). Each method returns true.
			/// </summary>
			internal struct PathWriter : MediaSegment.ISegmentSink
			{
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				private NumberFormatInfo _format;
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				private double _height;
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				private StringBuilder _builder;
				public PathWriter(double yHeight, StringBuilder builder)
				{
					_format = GetNumberFormat();
					_height = yHeight;
					_builder = builder;
				}
				public bool LineTo(PointD point)
				{
					_builder.AppendFormat(_format, EncodedStrings.Get(-916359901), point.X, _height - point.Y);
					return true;
				}
				public bool BezierTo(PointD c0, PointD c1, PointD end)
				{
					_builder.AppendFormat(_format, EncodedStrings.Get(-916359713), c0.X, _height - c0.Y, c1.X, _height - c1.Y, end.X, _height - end.Y);
					return true;
				}
			}
		}
		private interface IRefCounted
		{
			bool TryAddReference(ref bool p0);
			void RemoveReference(ref bool p0);
		}
		private partial struct RefCounter
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int _count;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private bool _released;
		}
		/// <summary>
		/// Counts owners of one disposable value. The count starts at 1 for the creator; each
		/// Assign adds an owner and each Release removes one. Dispose ignores the count and
		/// disposes the value at once.
		/// </summary>
		private class SharedHolder<T> : IDisposable where T : class, IDisposable
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int _refCount;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public T Value;
			public SharedHolder(T disposable)
			{
				_refCount = 1;
				Value = disposable;
			}
			public void Dispose()
			{
				if (Value != null) Value.Dispose();
			}
			private void Decrement(ref bool released)
			{
				// When the count reaches zero, the value is disposed and the caller is told that
				// it was released.
				if (--_refCount <= 0)
				{
					released = true;
					Dispose();
				}
			}
			/// <summary>
			/// The caller's reference is cleared only when this was the last owner. A null
			/// reference is ignored.
			/// </summary>
			public static void Release<THolder>(ref THolder disposableHolder) where THolder : SharedHolder<T>
			{
				if (disposableHolder == null) return;
				bool released = false;
				try
				{
					disposableHolder.Decrement(ref released);
				}
				finally
				{
					if (released) disposableHolder = null;
				}
			}
			/// <summary>
			/// Moves a reference from the old holder to the new one. Passing the same holder twice
			/// changes nothing, which keeps its count from dropping. If disposing the old value
			/// throws, the finally block still leaves the reference null rather than pointing at a
			/// disposed holder.
			/// </summary>
			public static void Assign<THolder>(ref THolder disposableHolder, THolder disposableHolder2) where THolder : SharedHolder<T>
			{
				if (disposableHolder == disposableHolder2) return;
				bool released = false, assigned = false;
				try
				{
					if (disposableHolder != null)
					{
						disposableHolder.Decrement(ref released);
					}
					if (disposableHolder2 != null)
					{
						disposableHolder2._refCount++;
						assigned = true;
					}
				}
				finally
				{
					// The new holder is stored only once its count has been raised. A released old
					// holder or a null new one leaves null.
					if (assigned)
					{
						disposableHolder = disposableHolder2;
					}
					else if (released || disposableHolder2 == null)
					{
						disposableHolder = null;
					}
				}
			}
		}
		/// <summary>
		/// The interface member below forwards to this method, so both return the same kind of
		/// input.
		/// </summary>
		public ImageInput NewImageInput(in ImageInputParam param)
		{
			return new MediaImageInput(in param);
		}
		ImageInput IProxyFactory<MediaProxyFactory, MediaPath>.NewImageInput(in ImageInputParam param)
		{
			return NewImageInput(in param);
		}
		private sealed partial class MediaImageInput : ImageInput, IRefCounted
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private RefCounter _refCount;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private SharedHolder<XImage> _image;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public readonly ImageInputParam Param;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public readonly MediaImageInputFlags Flags;
			/// <summary>
			/// Image-backed input: the XImage is wrapped in a holder with one owner, and Param
			/// keeps its default value.
			/// </summary>
			public MediaImageInput(XImage image, MediaImageInputFlags flags)
			{
				_refCount.Init();
				_image = new SharedHolder<XImage>(image);
				Flags = flags;
			}
			/// <summary>
			/// Param-backed input: the flags are taken from the parameter, and the image is added
			/// to the Doc from Param at render time.
			/// </summary>
			public MediaImageInput(in ImageInputParam param)
			{
				_refCount.Init();
				Param = param;
				Flags = param.InputFlags;
			}
			/// <summary>
			/// Resources are freed only when Release returns true.
			/// </summary>
			public override void Dispose()
			{
				if (_refCount.Release()) this.ReleaseResources();
			}
			public override int PixelWidth
			{
				get
				{
					// Size comes from the loaded image when there is one, otherwise from Param.
					return _image == null ? Param.Width : _image.Value.Width;
				}
			}
			public override int PixelHeight
			{
				get
				{
					return _image == null ? Param.Height : _image.Value.Height;
				}
			}
		}
		/// <summary>
		/// Holder for a Doc shared by options and drawing images.
		/// </summary>
		private sealed class DocHolder : SharedHolder<Doc>
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public int PageCount;
			public DocHolder(Doc doc) : base(doc)
			{
			}
		}
		/// <summary>
		/// PNG data is marked Transparent and JPEG is not. Other types pass null options and no
		/// flags. If loading fails, the XImage is disposed before the exception is rethrown, so
		/// nothing is left open.
		/// </summary>
		public ImageInput NewImageInput(TextureImageType imageType, byte[] data)
		{
			XReadOptions options = null;
			MediaImageInputFlags flags = MediaImageInputFlags.None;
			switch (imageType)
			{
			case TextureImageType.Png:
				options = new XReadOptions() { ReadModule = ReadModuleType.Png };
				flags = MediaImageInputFlags.Transparent;
				break;
			case TextureImageType.Jpeg:
				options = new XReadOptions() { ReadModule = ReadModuleType.Jpeg };
				break;
			}
			var image = new XImage();
			try
			{
				image.SetDataUnmanaged(data, options);
			}
			catch
			{
				image.Dispose();
				throw;
			}
			return new MediaImageInput(image, flags);
		}
		/// <summary>
		/// Same as the data overload, but the image is loaded from a file path.
		/// </summary>
		public ImageInput NewImageInput(TextureImageType imageType, string path)
		{
			XReadOptions options = null;
			MediaImageInputFlags flags = MediaImageInputFlags.None;
			switch (imageType)
			{
			case TextureImageType.Png:
				options = new XReadOptions() { ReadModule = ReadModuleType.Png };
				flags = MediaImageInputFlags.Transparent;
				break;
			case TextureImageType.Jpeg:
				options = new XReadOptions() { ReadModule = ReadModuleType.Jpeg };
				break;
			}
			var image = new XImage();
			try
			{
				image.SetFileUnmanaged(path, options);
			}
			catch
			{
				image.Dispose();
				throw;
			}
			return new MediaImageInput(image, flags);
		}
		private sealed partial class MediaDrawingImage : RenderImageClipped<MediaPath>, IRefCounted
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private RefCounter _refCount;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int _pixelWidth;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int _pixelHeight;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public readonly double Resolution;
			/// <summary>
			/// Shared Doc that holds this image's page and form object; every copy takes its own
			/// reference.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public DocHolder Holder;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public readonly int PageId;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public readonly int ObjectId;
			/// <summary>
			/// Assign raises the holder's count because Holder starts as null.
			/// </summary>
			public MediaDrawingImage(int width, int height, double res, DocHolder imgres, int pageId, int objectId, MediaImageInputFlags flags) : base(flags)
			{
				_refCount.Init();
				_pixelWidth = width;
				_pixelHeight = height;
				Resolution = res;
				DocHolder.Assign(ref Holder, imgres);
				PageId = pageId;
				ObjectId = objectId;
			}
			/// <summary>
			/// Shallow copy: it shares the same Doc, page and form but carries new flags, and adds
			/// a reference to the holder.
			/// </summary>
			public MediaDrawingImage(MediaDrawingImage drawingImage, MediaImageInputFlags flags) : base(flags)
			{
				_refCount.Init();
				_pixelWidth = drawingImage._pixelWidth;
				_pixelHeight = drawingImage._pixelHeight;
				DocHolder.Assign(ref Holder, drawingImage.Holder);
				PageId = drawingImage.PageId;
				ObjectId = drawingImage.ObjectId;
				Resolution = drawingImage.Resolution;
			}
			/// <summary>
			/// Only the release that Release reports as the last one frees the resources.
			/// </summary>
			public override void Dispose()
			{
				if (_refCount.Release()) ReleaseResources();
			}
			public override int PixelWidth
			{
				get
				{
					return _pixelWidth;
				}
			}
			public override int PixelHeight
			{
				get
				{
					return _pixelHeight;
				}
			}
			/// <summary>
			/// An explicit type wins. Otherwise transparency forces Png, and a lossy input with
			/// quality below 100 gives Jpeg. Example: quality 100 gives Png.
			/// </summary>
			public override MediaImageType GetImageType(in RenderImage.EncodeParam param)
			{
				if (param.ImageType.HasValue) return param.ImageType.Value;
				if ((InputFlags & MediaImageInputFlags.Transparent) != 0) return MediaImageType.Png;
				if ((InputFlags & MediaImageInputFlags.Lossless) == 0 && param.Quality < 100) return MediaImageType.Jpeg;
				return MediaImageType.Png;
			}
			/// <summary>
			/// Renders with fixed settings, 75 quality and the same mode key as the Jpeg branch of
			/// Write, so the hash bytes do not depend on encode parameters.
			/// </summary>
			public override byte[] GetDataForHash()
			{
				Doc doc = Holder.Value;
				doc.Page = PageId;
				doc.Rect.SetRect(doc.MediaBox);
				doc.Rendering.DotsPerInch = Resolution;
				doc.Rendering.SaveQuality = 75;
				return doc.Rendering.GetData(EncodedStrings.Get(-916243470));
			}
			/// <summary>
			/// Wraps this image as a drawing with the same flags, so Render can reuse the form.
			/// </summary>
			public override RenderDrawingClipped<MediaPath> ToDrawing()
			{
				return new MediaDrawing(new RectD(0, 0, _pixelWidth, _pixelHeight), this, InputFlags);
			}
			/// <summary>
			/// The page and media box are selected before saving because the Doc is shared. Jpeg
			/// uses the requested quality, while the other mode always saves at 100.
			/// </summary>
			public override void Write(Stream output, in RenderImage.EncodeParam param)
			{
				Doc doc = Holder.Value;
				doc.Page = PageId;
				doc.Rect.SetRect(doc.MediaBox);
				doc.Rendering.DotsPerInch = Resolution;
				string mode;
				if (GetImageType( in param) == MediaImageType.Jpeg)
				{
					mode = EncodedStrings.Get(-916243470);
					doc.Rendering.SaveQuality = param.Quality;
				}
				else
				{
					mode = EncodedStrings.Get(-916243489);
					doc.Rendering.SaveQuality = 100;
				}
				doc.Rendering.Save(mode, output);
			}
		}
	}
}
