/*
 * Holds one image object, by its ID in a Doc, together with the renditions that record each place
 * it is drawn. Renditions are appended through Add. The Dpi, DpiX and DpiY figures are the highest
 * values found across those renditions.
 */
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;	
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf11;

using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Text;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Operations {
	/// <summary>
	/// Collection of ImageRendition objects.
	/// </summary>
	public sealed class ImageProperties {
		internal ImageProperties(Doc doc, int id) {
			_doc = doc;
			_id = id;
		}

		/// <summary>
		/// The new rendition gets this object as its parent, so it can reach the Doc and PixMap
		/// when it works out its own resolution.
		/// </summary>
		internal ImageRendition Add(int pageID, int streamID, int streamOffset, int streamLength, XTransform matrix) {
			ImageRendition rendition = new ImageRendition(this, pageID, streamID, streamOffset, streamLength, matrix);
			_renditions.Add(rendition);
			return rendition;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Doc Doc { get { return _doc; } }
		/// <summary>
		/// The object is looked up again on each read, and the result is null if the ID no longer
		/// resolves to a PixMap.
		/// </summary>
		public PixMap PixMap { get { return _doc.ObjectSoup[_id] as PixMap; } }
		public IList<ImageRendition> Renditions { get { return _renditions; } }

		/// <summary>
		/// Takes the highest rendition Dpi, so the sharpest placement wins. For example, renditions
		/// at 150 and 300 give 300. An image with no renditions gives 0.
		/// </summary>
		public double Dpi {
			get {
				double maxDpi = 0;
				foreach (ImageRendition renditions in _renditions) {
					if (renditions.Dpi > maxDpi) {
						maxDpi = renditions.Dpi;
					}
				}
				return maxDpi;
			}
		}
		/// <summary>
		/// Works like Dpi but on the horizontal figure alone, and also gives 0 when there are no
		/// renditions.
		/// </summary>
		public double DpiX {
			get {
				double maxDpi = 0;
				foreach (ImageRendition renditions in _renditions) {
					if (renditions.DpiX > maxDpi) {
						maxDpi = renditions.DpiX;
					}
				}
				return maxDpi;
			}
		}
		/// <summary>
		/// Works like Dpi but on the vertical figure alone, and also gives 0 when there are no
		/// renditions.
		/// </summary>
		public double DpiY {
			get {
				double maxDpi = 0;
				foreach (ImageRendition renditions in _renditions) {
					if (renditions.DpiY > maxDpi) {
						maxDpi = renditions.DpiY;
					}
				}
				return maxDpi;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] Doc _doc;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] int _id;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] List<ImageRendition> _renditions = new List<ImageRendition>();
	}
}
