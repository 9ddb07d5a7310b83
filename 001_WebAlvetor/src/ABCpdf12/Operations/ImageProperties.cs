/*
 * Collects every place a single image object is painted and derives resolution figures from those
 * placements. ImageProperties is tied to an object ID in a Doc and looks up the PixMap from the
 * object soup on demand. Add creates one ImageRendition per painting and keeps them in the order
 * they were added. Each rendition computes its horizontal and vertical dpi once, in its
 * constructor, from the image's pixel size and its transform. The Dpi figures on ImageProperties
 * are the maxima across all renditions, and each rendition also exposes its stream location,
 * bounding box and a Focus method that works on the Doc.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Versioning;

namespace WebAlvetor.ABCpdf12.Operations {
	/// <include file='NETLibraryDoc.xml' path='**/ClassGroup/Class[@name="ImageProperties"]/*' />
	public sealed class ImageProperties {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		Doc _doc;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int _ioId;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		List<ImageRendition> _renditions = new List<ImageRendition>();

		internal ImageProperties(Doc doc, int id) {
			_doc = doc;
			_ioId = id;
		}

		// internal support
		internal ImageRendition Add(int pageID, int streamID, int streamOffset, int streamLength, XTransform matrix) {
			ImageRendition ir = new ImageRendition(this, pageID, streamID, streamOffset, streamLength, matrix);
			_renditions.Add(ir);
			return ir;
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Doc Doc => _doc;

		/// <summary>
		/// Looked up afresh on each access; the result is null if that ID does not hold a PixMap.
		/// </summary>
		public WebAlvetor.ABCpdf12.Objects.PixMap PixMap => _doc.ObjectSoup[_ioId] as WebAlvetor.ABCpdf12.Objects.PixMap;
		/// <include file='NETLibraryDoc.xml' path='**/ClassGroup/Class[@name="ImageProperties"]/Property[@name="Renditions"]/*' />
		public IList<ImageRendition> Renditions => _renditions;
		/// <include file='NETLibraryDoc.xml' path='**/ClassGroup/Class[@name="ImageProperties"]/Property[@name="Dpi"]/*' />
		public double Dpi {
			// Takes the maximum over all renditions, starting from zero, so an image with no
			// renditions reports 0; for renditions at 150 and 300 dpi the result is 300.
			get {
				double dpi = 0;
				foreach (ImageRendition ir in _renditions) if (ir.Dpi > dpi) dpi = ir.Dpi;
				return dpi;
			}
		}
		/// <include file='NETLibraryDoc.xml' path='**/ClassGroup/Class[@name="ImageProperties"]/Property[@name="DpiX"]/*' />
		public double DpiX {
			// Same maximum as Dpi but for the horizontal axis only; the X and Y maxima may come
			// from different renditions.
			get {
				double dip = 0;
				foreach (ImageRendition ir in _renditions) if (ir.DpiX > dip) dip = ir.DpiX;
				return dip;
			}
		}
		/// <include file='NETLibraryDoc.xml' path='**/ClassGroup/Class[@name="ImageProperties"]/Property[@name="DpiY"]/*' />
		public double DpiY {
			get {
				double dip = 0;
				foreach (ImageRendition ir in _renditions) if (ir.DpiY > dip) dip = ir.DpiY;
				return dip;
			}
		}
	}
	/// <include file='NETLibraryDoc.xml' path='**/ClassGroup/Class[@name="ImageRendition"]/*' />
	public sealed class ImageRendition {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ImageProperties _rendered;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int _pageID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int _streamID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int _streamOffset;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int _streamLength;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		XTransform _matrix;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		double _dpiX;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		double _dpiY;

		internal ImageRendition(ImageProperties image, int pageID, int streamID, int streamOffset, int streamLength, XTransform matrix) {
			_rendered = image;
			_pageID = pageID;
			_streamID = streamID;
			_streamOffset = streamOffset;
			_streamLength = streamLength;
			_matrix = matrix;
			// tw and th are the lengths in points of the image's unit width and unit height after
			// the transform, so rotation and skew are taken into account.
			double tw = _matrix.MappedDistance(1.0, 0.0);
			double th = _matrix.MappedDistance(0.0, 1.0);
			// Pixels per point times 72 gives dots per inch: a 600-pixel-wide image whose unit
			// width maps to 144 points gives 600 / 144 * 72 = 300. A zero-length mapping gives
			// infinity under double division, and Math.Abs keeps the result non-negative.
			_dpiX = Math.Abs(image.PixMap.Width / tw) * 72.0;
			_dpiY = Math.Abs(image.PixMap.Height / th) * 72.0;
		}

		// stuff describing placement, etc
		/// <include file='NETLibraryDoc.xml' path='**/ClassGroup/Class[@name="ImageRendition"]/Property[@name="PageID"]/*' />
		public int PageID => _pageID;
		/// <include file='NETLibraryDoc.xml' path='**/ClassGroup/Class[@name="ImageRendition"]/Property[@name="StreamID"]/*' />
		public int StreamID => _streamID;
		/// <include file='NETLibraryDoc.xml' path='**/ClassGroup/Class[@name="ImageRendition"]/Property[@name="StreamObject"]/*' />
		public WebAlvetor.ABCpdf12.Objects.StreamObject StreamObject => _rendered.Doc.ObjectSoup[_streamID] as WebAlvetor.ABCpdf12.Objects.StreamObject;
		/// <include file='NETLibraryDoc.xml' path='**/ClassGroup/Class[@name="ImageRendition"]/Property[@name="StreamOffset"]/*' />
		public int StreamOffset => _streamOffset;
		/// <include file='NETLibraryDoc.xml' path='**/ClassGroup/Class[@name="ImageRendition"]/Property[@name="StreamLength"]/*' />
		public int StreamLength => _streamLength;
		/// <include file='NETLibraryDoc.xml' path='**/ClassGroup/Class[@name="ImageRendition"]/Property[@name="Matrix"]/*' />
		public XTransform Matrix => _matrix;
		/// <include file='NETLibraryDoc.xml' path='**/ClassGroup/Class[@name="ImageRendition"]/Property[@name="BoundingBox"]/*' />
		public XRect BoundingBox {
			get {
				// These are the corners of the unit square, the space an image is painted into.
				// Mapping all four and taking their enclosing rectangle also covers rotated
				// placements; for a matrix scaling by 200 and 100 and translating by 50, 60, the
				// box runs from (50, 60) to (250, 160).
				XPoint[] p = new XPoint[]{
					new XPoint(0.0, 1.0), 
					new XPoint(1.0, 1.0), 
					new XPoint(0.0, 0.0), 
					new XPoint(1.0, 0.0)};
				_matrix.TransformPoints(p);
				return XRect.FromPoints(p);
			}
		}
		/// <include file='NETLibraryDoc.xml' path='**/ClassGroup/Class[@name="ImageRendition"]/Property[@name="Dpi"]/*' />
		public double Dpi => Math.Max(_dpiX, _dpiY);
		/// <include file='NETLibraryDoc.xml' path='**/ClassGroup/Class[@name="ImageRendition"]/Property[@name="DpiX"]/*' />
		public double DpiX => _dpiX;
		/// <include file='NETLibraryDoc.xml' path='**/ClassGroup/Class[@name="ImageRendition"]/Property[@name="DpiY"]/*' />
		public double DpiY => _dpiY;

		// methods for setting doc state to page XMatrix containing rendition
		/// <include file='NETLibraryDoc.xml' path='**/ClassGroup/Class[@name="ImageRendition"]/Method[@name="Focus()"]/*' />
		public void Focus() {
			// Doc state is captured before the page, rect and transform are changed, and Restore
			// runs in the finally block even if one of those assignments throws.
			TopDownSaver tds = new TopDownSaver(_rendered.Doc);
			try {
				_rendered.Doc.Page = _pageID;
				// The unit rect matches the image space used by BoundingBox, so with the matrix
				// applied it covers the rendition's placement.
				_rendered.Doc.Rect.SetRect(0.0, 0.0, 1.0, 1.0);
				_rendered.Doc.Transform.SetTransform(_matrix);
			} finally {
				tds.Restore();
			}
		}
	}
}
