/*
 * Gathers the images used in a document, each with the places where it is drawn.
 * GetImageProperties starts a fresh table keyed by image object ID. If IncludeAll is set, it first
 * adds every PixMap in the document's object soup, so unplaced images are listed too. It then runs
 * a PageImageScanner over each page's data from PageContents. The table is returned as a list
 * ordered by object ID.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14;

using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Text;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Operations {
	/// <summary>
	/// Operation to analyse the placement of images in a document.
	/// </summary>
	[Category("Component")]
	[Description("Operation to analyse the placement of images in a document.")]
	public sealed partial class ImageOperation {
        /// <summary>
        /// Create an ImageOperation object.
        /// </summary>  
		[Category("Settings")]
		[Description("ImageOperation constructor.")]
		public ImageOperation(Doc doc) {
            _pageContents = new PageContents(doc);
        }

		public bool IncludeAll {
			get { return _includeAll; }
			set { _includeAll = value; }
		}
		public PageContents PageContents { get { return _pageContents; } set { _pageContents = value; } }

		public IList<ImageProperties> GetImageProperties() {
			// A null PageContents, as the setter allows, is rejected here before any work starts.
			if (_pageContents == null) throw PDFException.Transcode(new NullReferenceException(am.bkj(1512972541)), false);
			// The table is rebuilt on every call, so results from an earlier call are not carried
			// over. The SortedDictionary keeps the returned list in ascending ID order.
			_images = new SortedDictionary<int, ImageProperties>();
			if (_includeAll) {
				foreach (IndirectObject pdfObject in _pageContents.Doc.ObjectSoup) {
					if (pdfObject as PixMap != null) {
						// Keying by ID means an image is only entered once, however often the soup
						// enumerates it.
						_images[pdfObject.ID] = new ImageProperties(_pageContents.Doc, pdfObject.ID);
					}
				}
			}
			// The scanner is a struct holding this operation, so each page scan can reach the
			// shared _images table.
			PageImageScanner scanner = new PageImageScanner(this);
			foreach (KeyValuePair<int, PageContents.PageXmlData> kvp in _pageContents.PageXml) {
				scanner.Scan(kvp.Value);
			}
			// The list is a copy of the values, so later calls do not change a list already
			// returned.
			return new List<ImageProperties>(_images.Values);
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] PageContents _pageContents;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] SortedDictionary<int, ImageProperties> _images;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool _includeAll;

		private partial struct PageImageScanner {
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] ImageOperation _operation;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] Page _page;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] List<int> _ids;

			public PageImageScanner(ImageOperation operation) { _operation = operation; _page = null; _ids = null; }
		}
	}
}
