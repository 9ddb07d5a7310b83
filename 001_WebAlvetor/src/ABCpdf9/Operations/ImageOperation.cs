/*
 * Collects, for each image object, every place a page draws it and the resolution it is drawn at.
 * ImageOperation reads the per-page XML held by a PageContents and picks out lines that start with
 * "<Image". From each it takes the id, ref, sw, so and sl attributes. Each match becomes an
 * ImageRendition under the ImageProperties for that id. Each rendition works out its horizontal
 * and vertical dpi from its placement matrix and the image's pixel size. GetImageProperties
 * rebuilds the whole map on every call and changes the document's current page as it goes.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf9.Objects;

namespace WebAlvetor.ABCpdf9.Operations
{
	/// <summary>
	/// Operation to analyse the placement of images in a document.
	/// </summary>
    [Category("Component"), Description("Operation to analyse the placement of images in a document.")]
	public sealed class ImageOperation
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		PageContents mPageContents;
		/// <summary>
		/// Keyed by object ID, so the returned values come out in ID order.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		SortedDictionary<int, ImageProperties> mImageProperties;
		/// <summary>
		/// When true, every PixMap in the object soup gets an entry even if no page draws it; such
		/// an entry has no renditions and a Dpi of 0.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool mIncludeAll;

		/// <summary>
		/// ImageOperation constructor.
		/// </summary>
		[Category("Settings"), Description("ImageOperation constructor.")]
		public ImageOperation(Doc doc)
		{
			mPageContents = new PageContents(doc);
		}

		public bool IncludeAll
		{
			get { return mIncludeAll; }
			set { mIncludeAll = value; }
		}

		public PageContents PageContents
		{
			get { return mPageContents; }
			set { mPageContents = value; }
		}

		public ICollection<ImageProperties> GetImageProperties()
		{
			// The constructor always assigns a PageContents, so this only fires after null is set
			// through the property.
			if (mPageContents == null) throw PDFException.Transcode(new System.NullReferenceException("Must Init first"), false);
			mImageProperties = new SortedDictionary<int, ImageProperties>();
			if (mIncludeAll)
			{
				foreach (IndirectObject io in mPageContents.Doc.ObjectSoup) if (io is PixMap) mImageProperties[io.ID] = new ImageProperties(mPageContents.Doc, io.ID);
			}
			foreach (KeyValuePair<int, CompressibleString> kvp in mPageContents.PageXml)
			{
				// Setting PageNumber first makes doc.Page, which ProcessXmlStr reads, refer to the
				// page this XML came from; the document stays on the last page processed.
				mPageContents.Doc.PageNumber = kvp.Key;
				ProcessXmlStr(mPageContents.Doc, kvp.Value);
			}
			return mImageProperties.Values;
		}

		private void ProcessXmlStr(Doc doc, CompressibleString xmls)
		{
			using (TextReader sr = xmls.NewTextReader())
			{
				string s;
				while ((s = sr.ReadLine()) != null)
				{
					int p = Utilities.IndexOfNotTrimmed(s, 0);
					// The length check keeps the six-character ordinal compare inside the line
					// before the "<Image" prefix is tested at position p.
					if (p >= 0 && p + 6 <= s.Length && String.CompareOrdinal(s, p, "<Image", 0, 6) == 0)
					{
						// Each attribute is found by a leading space and its name, and its value
						// is the text between the next two double quotes. If an attribute is
						// missing, IndexOf returns -1, the next IndexOf or Substring throws, and
						// the catch below drops the whole line.
						try
						{
							p = s.IndexOf(" id=");
							p = s.IndexOf('"', p) + 1;
							int q = s.IndexOf('"', p);
							string ids = s.Substring(p, q - p);
							p = s.IndexOf(" ref=");
							p = s.IndexOf('"', p) + 1;
							q = s.IndexOf('"', p);
							string rfs = s.Substring(p, q - p);
							int id = 0;
							// TryParse leaves 0 when the text is not an integer, so a malformed id
							// files the rendition under ID 0 instead of failing.
							Int32.TryParse(ids, out id);
							p = s.IndexOf(" sw=");
							p = s.IndexOf('"', p) + 1;
							q = s.IndexOf('"', p);
							string sws = s.Substring(p, q - p);
							int sw = 0;
							Int32.TryParse(sws, out sw);
							p = s.IndexOf(" so=");
							p = s.IndexOf('"', p) + 1;
							q = s.IndexOf('"', p);
							string sos = s.Substring(p, q - p);
							int so = 0;
							Int32.TryParse(sos, out so);
							p = s.IndexOf(" sl=");
							p = s.IndexOf('"', p) + 1;
							q = s.IndexOf('"', p);
							string sls = s.Substring(p, q - p);
							int sl = 0;
							Int32.TryParse(sls, out sl);
							ImageProperties ip;
							if (!mImageProperties.TryGetValue(id, out ip))
							{
								ip = new ImageProperties(doc, id);
								mImageProperties.Add(id, ip);
							}
							// The ref text becomes the rendition's matrix, and sw, so and sl
							// become its stream ID, offset and length. If the id is not a PixMap,
							// the rendition constructor throws and the line is skipped, but the
							// entry added just above stays in the map.
							ip.Add(doc.Page, sw, so, sl, rfs);
						}
						catch
						{
							//ignore it
						}
					}
				}
			}
		}
	}

	public sealed class ImageProperties
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		Doc mDoc;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int mId;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		List<ImageRendition> mRenditions = new List<ImageRendition>();

		internal ImageProperties(Doc doc, int id)
		{
			mDoc = doc;
			mId = id;
		}

		internal ImageRendition Add(int pageID, int streamID, int streamOffset, int streamLength, string matrix)
		{
			ImageRendition ir = new ImageRendition(this, pageID, streamID, streamOffset, streamLength, matrix);
			mRenditions.Add(ir);
			return ir;
		}

		internal Doc Doc { get { return mDoc; } }

		public PixMap PixMap { get { return mDoc.ObjectSoup[mId] as PixMap; } }

		public IList<ImageRendition> Renditions { get { return mRenditions; } }

		/// <summary>
		/// Returns the highest rendition Dpi, or 0 when there are none. DpiX and DpiY take their
		/// maxima separately, so the two may come from different renditions.
		/// </summary>
		public double Dpi
		{
			get
			{
				double d = 0;
				foreach (ImageRendition ir in mRenditions) if (ir.Dpi > d) d = ir.Dpi;
				return d;
			}
		}

		public double DpiX
		{
			get
			{
				double d = 0;
				foreach (ImageRendition ir in mRenditions) if (ir.DpiX > d) d = ir.DpiX;
				return d;
			}
		}

		public double DpiY
		{
			get
			{
				double d = 0;
				foreach (ImageRendition ir in mRenditions) if (ir.DpiY > d) d = ir.DpiY;
				return d;
			}
		}
	}

	public sealed class ImageRendition
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ImageProperties mImage;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int mPageID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int mStreamID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int mStreamOffset;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int mStreamLength;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		XTransform mMatrix;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		double mDpiX;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		double mDpiY;

		internal ImageRendition(ImageProperties image, int pageID, int streamID, int streamOffset, int streamLength, string matrix)
		{
			mImage = image;
			mPageID = pageID;
			mStreamID = streamID;
			mStreamOffset = streamOffset;
			mStreamLength = streamLength;
			mMatrix = new XTransform(matrix);
			// dx and dy are how far unit steps along x and y map under the matrix, in points. For
			// example, 300 pixels across a mapped width of 144 gives 300 / 144 * 72 = 150 dpi. Abs
			// keeps the result positive when the mapped distance is negative.
			double dx = mMatrix.MappedDistance(1, 0);
			double dy = mMatrix.MappedDistance(0, 1);
			mDpiX = Math.Abs(image.PixMap.Width / dx) * 72;
			mDpiY = Math.Abs(image.PixMap.Height / dy) * 72;
		}

		public int PageID { get { return mPageID; } }

		public int StreamID { get { return mStreamID; } }

		public StreamObject StreamObject { get { return mImage.Doc.ObjectSoup[StreamID] as StreamObject; } }

		public int StreamOffset { get { return mStreamOffset; } }

		public int StreamLength { get { return mStreamLength; } }

		public XTransform Matrix { get { return mMatrix; } }

		public XRect BoundingBox
		{
			get
			{
				// The corners of the unit square are mapped through the placement matrix, and the
				// rectangle enclosing them is the area the image covers on the page.
				XPoint[] p = new XPoint[] 
				{
					new XPoint(0, 1),
					new XPoint(1, 1),
					new XPoint(0, 0),
					new XPoint(1, 0),
				};
				mMatrix.TransformPoints(p);
				return XRect.FromPoints(p);
			}
		}

		public double Dpi
		{
			get { return Math.Max(mDpiX, mDpiY); }
		}

		public double DpiX { get { return mDpiX; } }

		public double DpiY { get { return mDpiY; } }

		public void Focus()
		{
			// The page, Rect and Transform changes are made after creating the TopDownSaver, and
			// Restore runs in finally, so it runs even if one of the setters throws.
			TopDownSaver tds = new TopDownSaver(mImage.Doc);
			try
			{
				mImage.Doc.Page = mPageID;
				mImage.Doc.Rect.SetRect(0, 0, 1, 1);
				mImage.Doc.Transform.SetTransform(mMatrix);
			}
			finally
			{
				tds.Restore();
			}
		}
	}
}
