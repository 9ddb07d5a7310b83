using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf10.Objects;

namespace WebAlvetor.ABCpdf10.Operations
{
	/// <summary>
	/// Operation to analyse the placement of images in a document.
	/// </summary>
	[System.ComponentModel.Category("Component"),
	System.ComponentModel.Description("Operation to analyse the placement of images in a document.")]
	public sealed partial class ImageOperation
	{
		private PageContents _pageContents;
		private SortedDictionary<int, ImageProperties> _images;
		private bool _includeAll;

		/// <summary>
		/// ImageOperation constructor.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("ImageOperation constructor.")]
		public ImageOperation(Doc doc)
		{
			_pageContents = new PageContents(doc);
		}

		/// <summary>
		/// Whether all images in the document are reported, including those that are not rendered.
		/// </summary>
		public bool IncludeAll
		{
			get { return _includeAll; }
			set { _includeAll = value; }
		}

		/// <summary>
		/// The page contents that are analysed.
		/// </summary>
		public PageContents PageContents
		{
			get { return _pageContents; }
			set { _pageContents = value; }
		}

		/// <summary>
		/// Gets the properties of the images in the document.
		/// </summary>
		public ICollection<ImageProperties> GetImageProperties()
		{
			if (_pageContents == null)
				throw WebAlvetor.ABCpdf14.PDFException.Transcode(new NullReferenceException(), false);
			// A new dictionary on each call, so repeated calls do not pile up renditions from
			// earlier runs. Entries are keyed by object ID, so an image drawn many times keeps a
			// single entry.
			_images = new SortedDictionary<int, ImageProperties>();
			// With IncludeAll set, every PixMap is entered before any page is read. An image never
			// drawn still appears, with no renditions and a Dpi of 0.
			if (_includeAll) {
				foreach (IndirectObject obj in _pageContents.Doc.ObjectSoup) {
					if (obj is PixMap)
						_images[obj.ID] = new ImageProperties(_pageContents.Doc, obj.ID);
				}
			}
			// One processor serves every page in turn. Its page and stream fields start out null.
			PageProcessor processor = new PageProcessor(this);
			foreach (KeyValuePair<int, PageContents.PageXmlData> pair in _pageContents.PageXml) {
				processor.ProcessPage(pair.Value);
			}
			// SortedDictionary yields its values in ascending object ID order, not in drawing
			// order.
			return _images.Values;
		}

		private partial struct PageProcessor
		{
			private ImageOperation _operation;
			private Page _page;
			private List<int> _streamIDs;

			public PageProcessor(ImageOperation operation)
			{
				_operation = operation;
				_page = null;
				_streamIDs = null;
			}
		}
	}
}
