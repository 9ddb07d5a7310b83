/*
 * Holds one path ready for output. AddPath tessellates an exporter path into line segments, builds
 * Matrix from the extra, first and line transforms, and derives Rect from the mapped bounds. It
 * then clips the geometry against the style's clip and records a solid or pattern fill and stroke.
 * Geometry points are shifted so Rect's left and bottom become the origin, which GetCoordOrigin
 * and GetSize assume. Pattern brushes go through CreatePattern, which shares embedded images
 * through the ImageCache.
 */
using System;
using System.Windows.Media;
using WebAlvetor.ABCpdf12.Exporters;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12;

namespace WebAlvetor.ABCpdf12.Internal
{	
	internal sealed class PathObject : HashableObject
	{
		double mOpacity;

		ImageCache mCache;
		Style mStyle;
		StrokeInfo mStrokeInfo;
		SolidColorBrush mFill;
		IEmbeddedImage mFillPattern;
		SolidColorBrush mStroke;
	

		IEmbeddedImage mStrokePattern;
		

		ProxyObjects.GeometryProxy mGeometry;
		XRect mRect;
		XTransform mMatrix;
		/// <summary>
		/// The first transform feeds Matrix and the clip; the second transform feeds only pattern
		/// images and their cache key.
		/// </summary>
		XTransform mFirstTransform;
		XTransform mSecondTransform;

		bool mEvenOdd;
		uint mId;
		#region Constructor
		/// <summary>
		/// Stroke width after Matrix, averaged over both axes; it stays zero unless a stroked path
		/// was added.
		/// </summary>
		double mLineWidth;
		public PathObject(Style sty, XTransform firstTransform, XTransform secondTransform, uint id, ImageCache cache)
		{	
			mStyle = sty;
			mFirstTransform = firstTransform;
			mSecondTransform = secondTransform;
			mId = id;
			// The id's text form is the hash, and ToString returns it unchanged.
			Hash = TextUtils.MakeString((double)mId);
			mCache = cache;
		}
		#endregion

		#region Public properties
		public double LineWidth
		{
			get { return mLineWidth; }
		}

		public Style Style
		{
			get { return mStyle; }
		}

		public bool EvenOdd
		{
			get { return mEvenOdd; }
		}

		public ProxyObjects.GeometryProxy Geometry
		{
			get { return mGeometry; }
		}

		public XRect Rect
		{
			get { return mRect; }
		}

		public XTransform Matrix
		{
			get { return mMatrix; }
		}

		public SolidColorBrush Fill
		{
			get { return mFill; }
		}

		public IEmbeddedImage FillPattern
		{
			get { return mFillPattern; }
		}

		public SolidColorBrush Stroke
		{
			get { return mStroke; }
		}

		public IEmbeddedImage StrokePattern
		{
			get { return mStrokePattern; }
		}

		public StrokeInfo StrokeInfo
		{
			get { return mStrokeInfo; }
		}

		public double Opacity
		{
			get { return mOpacity; }
		}

		public uint Id
		{
			get { return mId; }
		}
		#endregion

		#region Query methods
		public bool Stroked
		{
			// True when AddPath set either a solid brush or a pattern.
			get { return ((mStroke != null) || (mStrokePattern != null)); }
		}

		public bool Filled
		{
			get { return ((mFill != null) || (mFillPattern != null)); }
		}

		public string GetCoordOrigin(int scaleX, int scaleY)
		{
			// The origin is fixed because the geometry is already shifted to Rect's left and
			// bottom; the scale arguments do not change it.
			return "0,0";
		}

		public string GetSize(int scaleX, int scaleY)
		{
			// Scales each side of Rect, e.g. a 12.5 by 4 rect with scales 100 and 10 gives the
			// pair 1250 and 40.
			return TextUtils.MakeString(mRect.Width * scaleX) + "," + TextUtils.MakeString(mRect.Height * scaleY);
		}
		#endregion

		#region Data input methods

		public string AddPath(Exporters.PathObject po, ImageCache.CreateMethod image)
		{
			// Same as the overload below with no extra transform.
			return AddPath(po, null, image);
		}
	
		public string AddPath(Exporters.PathObject po, XTransform extra, ImageCache.CreateMethod image)
		{
			// Tessellates into line segments with per-vertex flags; a result type of 0 means there
			// is nothing to draw and returns an empty string.
			var settings = new Exporters.PathObject.TessellationSettings(Exporters.PathObject.GeometryType.Lines, Exporters.PathObject.TessellationFlags.UseVertexFlags, 0);
			PathTessellation tess;
			po.GenerateTessellation(settings, out tess);

			if(tess.Type == 0)
				return string.Empty;

			// Matrix is rebuilt on every call: it starts from extra when given, then pre-combines
			// the first transform and the stroke line matrix, skipping either when it is identity.
			mMatrix = new XTransform();
			if (extra != null)
				mMatrix.SetTransform(extra);
			if(!mFirstTransform.Matrix.IsIdentity)
				mMatrix.PreCombine(mFirstTransform);
			if(po.StrokeInfo != null && !po.StrokeInfo.LineMatrix.IsIdentity)
				mMatrix.PreCombine(po.StrokeInfo.LineMatrix);

			mEvenOdd = tess.EvenOdd;
			mRect = new XRect();
			mMatrix.Map(tess.Bounds.Left, tess.Bounds.Bottom, tess.Bounds.Right, tess.Bounds.Top, mRect);

			// Grows Rect by the line width on every side so the stroke fits: a 10 by 5 rect at 0,0
			// with width 2 becomes 14 by 9 at -2,-2.
			if(po.Stroke != null) {
				var lw = po.StrokeInfo.LineWidth;
				mRect.Move(-lw, -lw);
				mRect.Resize(mRect.Width + lw * 2, mRect.Height + lw * 2);
			}
			
			// clip the path
			if(mStyle.Clip != null)
			{
				XTransform tempMatrix;
				Geometry clip;

				// The clip is mapped with extra and the first transform, combined as in Matrix but
				// without the stroke line matrix.
				if(extra == null)
					clip = mStyle.Clip.TransformedGeometry(mFirstTransform);
				else if(mFirstTransform.Matrix.IsIdentity)
					clip = mStyle.Clip.TransformedGeometry(extra);
				else {
					using(tempMatrix = new XTransform())
					{
						tempMatrix.SetTransform(extra);
						tempMatrix.PreCombine(mFirstTransform);
						clip = mStyle.Clip.TransformedGeometry(tempMatrix);
					}
				}

				var proxy = new ProxyObjects.GeometryProxy(tess, mMatrix);
				var detail = clip.FillContainsWithDetail(proxy.Geometry);
				switch(detail)
				{
					// A path wholly outside the clip returns null before any geometry, fill or
					// stroke is recorded.
					case IntersectionDetail.Empty:
						return null;
					// Fully inside: the path is kept as is and only shifted so Rect's left and
					// bottom are the origin.
					case IntersectionDetail.FullyContains:
						mGeometry = new ProxyObjects.GeometryProxy(proxy.Geometry, new XTransform(1, 0, 0, 1, -mRect.Left, -mRect.Bottom));
						break;
					// Partial overlap: the path is cut by the clip, then shifted the same way.
					default:
						proxy.Intersect(clip);
						mGeometry = new ProxyObjects.GeometryProxy(proxy.Geometry, new XTransform(1, 0, 0, 1, -mRect.Left, -mRect.Bottom));
						break;
				}
			}
			else
				mGeometry = new ProxyObjects.GeometryProxy(tess, mMatrix, NewPoint);

			if(po.Fill != null)
			{
				// Solid fills take their color from the style's fill, not from the brush. Opacity
				// comes from the path's alpha and is shared by fill and stroke.
				if(po.Fill.TypeOfBrush == BrushInfo.BrushType.Pattern)
					mFillPattern = CreatePattern(po.Fill.Pattern, image);
				else
					mFill = new SolidColorBrush(mStyle.Fill);

				mOpacity = po.Alpha;
			}

			if(po.Stroke != null)
			{
				if(po.Stroke.TypeOfBrush == BrushInfo.BrushType.Pattern)
					mStrokePattern = CreatePattern(po.Stroke.Pattern, image);
				else
					mStroke = new SolidColorBrush(mStyle.Stroke);

				mOpacity = po.Alpha;

				mStrokeInfo = po.StrokeInfo;

				// Maps a line-width square through Matrix and averages the sides of its bounds.
				// For example, width 2 under x scale 3 and y scale 1 gives 6 by 2, so LineWidth is
				// 4.
				XRect sexy = XRect.FromSides(0, 0, mStrokeInfo.LineWidth, mStrokeInfo.LineWidth);
				sexy = XRect.FromPoints(mMatrix.TransformPoints(sexy.GetCorners()));
				mLineWidth = (Math.Abs(sexy.Width) + Math.Abs(sexy.Height)) / 2;
			}

			// Null is returned on success too; only a tessellation of type 0 returns an empty
			// string.
			return null;
		}

		/// <summary>
		/// Pattern images are cached by a hash of their pixel buffer, offset, view and second
		/// transform, so identical patterns are built and embedded once.
		/// </summary>
		IEmbeddedImage CreatePattern(PatternBitmap pattern, ImageCache.CreateMethod image)
		{ 
			IEmbeddedImage embed;
			// The key joins a hash of the pixel buffer, the pattern offset, the view rectangle and
			// the second transform's text.
			string h = MakeHash(pattern.Pixels.Buffer)
				+ "_" + TextUtils.MakeString((double)pattern.Left) + "_" + TextUtils.MakeString((double)pattern.Top)
				+ "_" + TextUtils.MakeString((double)pattern.ViewX) + "_" + TextUtils.MakeString((double)pattern.ViewY)
				+ "_" + TextUtils.MakeString((double)pattern.ViewWidth) + "_" + TextUtils.MakeString((double)pattern.ViewHeight)
				+ "_" + mSecondTransform.String;

			if((embed = mCache.Get(h)) == null)
			{
				var bitmap = new ProxyObjects.BitmapProxy(pattern);
				// The image transform is the pattern's offset multiplied by the second transform.
				using (XTransform mtrx = new XTransform(1, 0, 0, 1, pattern.Left, pattern.Top))
				{
					mtrx.Multiply(mSecondTransform);
				
					embed = image(bitmap.Bitmap, h, mStyle, mtrx, true);
				}
				// The view is set and the image embedded before caching, so later cache hits reuse
				// it as is.
				embed.SetView(pattern.ViewX, pattern.ViewY, pattern.ViewWidth, pattern.ViewHeight);
				embed.Embed();

				mCache.Add(h, embed);
			}

			return embed;
		}

		/// <summary>
		/// Point callback for unclipped geometry: maps a vertex and subtracts Rect's left and
		/// bottom. A point mapped to 15,20 with left 10 and bottom 5 becomes 5,15. AddPath sets
		/// Rect before building the geometry that calls this.
		/// </summary>
		public string NewPoint(double x, double y, XTransform transform)
		{
			double px, py;

			transform.Map(x, y, out px, out py);
			px -= mRect.Left;
			py -= mRect.Bottom;

			return TextUtils.MakeString(new System.Windows.Point(px, py));
		}
		#endregion

		public override string ToString()
		{
			return Hash;
		}
	}
}
