using System;
using System.Collections.Generic;
using System.Linq;
using WebAlvetor.ABCpdf10.Objects;

namespace WebAlvetor.ABCpdf10.Operations
{
	/// <summary>
	/// Contains properties about an image and its document renditions.
	/// </summary> 
	public sealed class ImageProperties
	{
		private Doc _doc;
		private int _id;
		private List<ImageRendition> _renditions = new List<ImageRendition>();

		internal ImageProperties(Doc doc, int id)
		{
			_doc = doc;
			_id = id;
		}

		internal ImageRendition Add(int pageID, int streamID, int streamOffset, int streamLength, XTransform matrix)
		{
			ImageRendition result = new ImageRendition(this, pageID, streamID, streamOffset, streamLength, matrix);
			_renditions.Add(result);
			return result;
		}

		internal Doc Doc
		{
			get { return _doc; }
		}

		/// <summary>
		/// The image after which all dpi measurements refer.
		/// </summary>
		public PixMap PixMap
		{
			// The image is looked up in the document on each access. The result is null if that ID
			// no longer holds a PixMap.
			get { return _doc.ObjectSoup[_id] as PixMap; }
		}
		
		/// <summary>
		/// The individual image renditions in the document.
		/// </summary>
		public IList<ImageRendition> Renditions
		{
			get { return _renditions; }
		}

		/// <summary>
		/// The largest dpi of all the renditions.
		/// </summary>
		public double Dpi
		{
			// With no renditions the loop does not run and 0 is returned. The same holds for DpiX
			// and DpiY.
			get { 
				double result = 0;
				foreach (ImageRendition rendition in _renditions) {
					if (rendition.Dpi > result) result = rendition.Dpi;
				}
				return result;
			}
		}

		/// <summary>
		/// The largest horizontal dpi of all the renditions.
		/// </summary>
		public double DpiX
		{
			get { 
				double result = 0;
				foreach (ImageRendition rendition in _renditions) {
					if (rendition.DpiX > result) result = rendition.DpiX;
				}
				return result;
			}
		}
		
		/// <summary>
		/// The largest vertical dpi of all the renditions.
		/// </summary>
		public double DpiY
		{
			get { 
				double result = 0;
				foreach (ImageRendition rendition in _renditions) {
					if (rendition.DpiY > result) result = rendition.DpiY;
				}
				return result;
			}
		}
	}

	/// <summary>
	/// Contains properties about an image rendition.
	/// </summary> 
	public sealed class ImageRendition
	{
		private ImageProperties _image;
		private int _page_id;
		private int _stream_id;
		private int _stream_offset;
		private int _stream_length;
		private XTransform _matrix;
		private double _dpix;
		private double _dpiy;

		internal ImageRendition(ImageProperties image, int pageID, int streamID, int streamOffset, int streamLength, XTransform matrix)
		{
			_image = image;
			_page_id = pageID;
			_stream_id = streamID;
			_stream_offset = streamOffset;
			_stream_length = streamLength;
			_matrix = matrix;

			// The matrix maps the image's unit square onto the page. These are the point lengths
			// of one unit along each image axis, so skew and rotation change the length but not
			// the direction used.
			double x = _matrix.MappedDistance(1, 0);
			double y = _matrix.MappedDistance(0, 1);
			// Pixels per point times 72 gives dots per inch. Take a 300x150 pixel image drawn 144
			// points wide and 72 high. Then x = 144 and DpiX = 300 / 144 * 72 = 150, and y = 72
			// and DpiY = 150 / 72 * 72 = 150. A matrix that collapses an axis gives a distance of
			// 0, and the division then yields infinity or NaN.
			_dpix = Math.Abs(image.PixMap.Width / x) * 72.0;
			_dpiy = Math.Abs(image.PixMap.Height / y) * 72.0;
		}

		/// <summary>
		/// The ID of the page object in which the image is rendered. If the image belongs to an XObject, 
		/// then the ID refers to the page that is referring to (using) the XObject in which the image
		/// is rendered.
		/// </summary>
		public int PageID
		{
			get { return _page_id; }
		}

		/// <summary>
		/// The ID of the stream object in which the image is rendered. If the stream is a page contents
		/// stream, then the id refers to the containing page object. All other streams are XObjects.
		/// </summary>
		public int StreamID
		{
			get { return _stream_id; }
		}

		/// <summary>
		/// The stream object in which the image is rendered. If the stream is a page contents
		/// stream, then the id refers to the containing page object. All other streams are XObjects.
		/// </summary>
		public StreamObject StreamObject
		{
			get { return _image.Doc.ObjectSoup[_stream_id] as StreamObject; }
		}

		/// <summary>
		/// Offset in the stream to the image using it matrix. The matrix is expressed in document space.
		/// </summary>
		public int StreamOffset
		{
			get { return _stream_offset; }
		}

		/// <summary>
		/// Length in the stream to the image using its matrix. The matrix is expressed in document space.
		/// </summary>
		public int StreamLength
		{
			get { return _stream_length; }
		}

		/// <summary>
		/// The transformation matrix with which the image is rendered. This value is invalidated if the 
		/// containing PageContents is changed.
		/// </summary>
		public XTransform Matrix
		{
			get { return _matrix; }
		}

		/// <summary>
		/// The bounding box of the image when it is rendered. The bounding box is just the transformed
		/// unit rect.
		/// </summary>
		public XRect BoundingBox
		{
			get { 
				// All four corners are transformed because under rotation or skew any corner may
				// be the extreme one. The box encloses the mapped points, so it can be larger than
				// the drawn image.
				XPoint[] points = new XPoint[] { new XPoint(0, 1), new XPoint(1, 1), new XPoint(0, 0), new XPoint(1, 0) };
				_matrix.TransformPoints(points);
				return XRect.FromPoints(points);
			}
		}

		/// <summary>
		/// The dpi of the rendition. This is the largest value of the horizontal
		/// and vertical dpi.
		/// </summary>
		public double Dpi
		{
			get { return Math.Max(_dpix, _dpiy); }
		}

		/// <summary>
		/// The fixed horizontal dpi of the rendition. This ignores skew and rotation
		/// in the rendering matrix.
		/// </summary>
		public double DpiX
		{
			get { return _dpix; }
		}

		/// <summary>
		/// The fixed vertical dpi of the rendition. This ignores skew and rotation 
		/// in the rendering matrix.
		/// </summary>
		public double DpiY
		{
			get { return _dpiy; }
		}

		/// <summary>
		/// Focuses the Doc object on this image. This is useful for visual inspecting
		/// the page contents. The original page and graphic state are restored afterwards.
		/// </summary>
		public void Focus()
		{
			// The saver captures the page and graphic state first. The finally block restores it
			// even if setting the page or transform throws.
			TopDownSaver saver = new TopDownSaver(_image.Doc);
			try
			{
				_image.Doc.Page = _page_id;
				// A unit rect under the rendition matrix covers the same area the image occupies
				// on the page.
				_image.Doc.Rect.SetRect(0, 0, 1, 1);
				_image.Doc.Transform.SetTransform(_matrix);
			}
			finally
			{
				saver.Restore();
			}
		}
	}
}
