/*
 * Records one placement of an image: the page, the content stream with the byte offset and length
 * where the drawing happens, and the transform that maps the image's unit square onto the page.
 * The horizontal and vertical resolution are worked out once, in the constructor, from the pixel
 * size and that transform. Focus points the Doc at the placement so later drawing lands on the
 * same area.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf11;

using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Operations {
	/// <summary>
	/// An image rendition.
	/// </summary>
	public sealed class ImageRendition {
		internal ImageRendition(ImageProperties image, int pageID, int streamID, int streamOffset, int streamLength, XTransform matrix) {
			_image = image;
			_pageID = pageID;
			_streamID = streamID;
			_streamOffset = streamOffset;
			_streamLength = streamLength;
			_matrix = matrix;

			// Maps unit vectors through the transform to get the drawn width and height in points.
			// For example, an image drawn 144 points wide has a widthMag of 144.
			double widthMag = Math.Abs(_matrix.MappedDistance(1, 0));
			double heightMag = Math.Abs(_matrix.MappedDistance(0, 1));
			// Converts pixels per point into pixels per inch, at 72 points to the inch. For
			// example, 600 pixels over 144 points gives 600 / 144 × 72 = 300 dpi. PixMap must
			// resolve here, because the constructor reads its size.
			_dpiX = Math.Abs(image.PixMap.Width / widthMag) * 72.0;
			_dpiY = Math.Abs(image.PixMap.Height / heightMag) * 72.0;
		}

		public int PageID { get { return _pageID; } }
		public int StreamID { get { return _streamID; } }
		public StreamObject StreamObject { get { return _image.Doc.ObjectSoup[StreamID] as StreamObject; } }
		public int StreamOffset { get { return _streamOffset; } }
		public int StreamLength { get { return _streamLength; } }
		public XTransform Matrix { get { return _matrix; } }
		/// <summary>
		/// Maps the four corners of the unit square through the transform and takes the rectangle
		/// around them, so rotated or skewed placements give the full covering box.
		/// </summary>
		public XRect BoundingBox {
			get {
				XPoint[] points = new XPoint[] { new XPoint(0, 1), new XPoint(1, 1), new XPoint(0, 0), new XPoint(1, 0) };
				_matrix.TransformPoints(points);
				return XRect.FromPoints(points);
			}
		}
		/// <summary>
		/// Reports the larger of the two dpi values.
		/// </summary>
		public double Dpi { get { return Math.Max(_dpiX , _dpiY); } }
		public double DpiX { get { return _dpiX; } }
		public double DpiY { get { return _dpiY; } }
		/// <summary>
		/// Sets the Doc's page, a unit-square rect and the placement matrix as its transform, so
		/// the rect covers the image's area.
		/// </summary>
		public void Focus() {
			// The saver is created before any change, and Restore runs in the finally block even
			// if one of the setters throws.
			TopDownSaver saver = new TopDownSaver(_image.Doc);
			try {
				_image.Doc.Page = _pageID;
				_image.Doc.Rect.SetRect(0, 0, 1.0, 1.0);
				_image.Doc.Transform.SetTransform(_matrix);
			} finally {
				saver.Restore();
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] ImageProperties _image;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] int _pageID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] int _streamID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] int _streamOffset;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] int _streamLength;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] XTransform _matrix;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] double _dpiX;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] double _dpiY;
	}
}
