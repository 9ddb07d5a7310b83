using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
#if WPF
#endif
#if OFFICETOOLS
using DocumentFormat.OpenXml.Drawing;
using System.Linq;
#endif
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Operations
{
	/// <summary>
	/// Object to hold the extracted content of a document.
	/// </summary>
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("Object to hold the extracted content of a document.")]
	public sealed class PageContents
	{
		internal struct PageXmlData
		{
			public int PageId;
			public CompressibleString Svg;
			public PageXmlData(int pageId, CompressibleString svg)
			{
				PageId = pageId;
				Svg = svg;
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Doc mDoc;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool mHasPages;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private SortedDictionary<int, PageXmlData> mPageXml = new SortedDictionary<int, PageXmlData>();
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int mSvgSize;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool mFlatten = true;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool mExternalizeImages = true;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool mPreflight;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool mPreflightDone;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private PageTextParams mTextParams = new PageTextParams(true, true, true, true, true) { DoNotConvertToRGB = true };
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool mRegenerateUnicode = true;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private HashSet<int> mRegeneratedFonts = new HashSet<int>();
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private HashSet<int> mDeInlineChecked = new HashSet<int>();
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Dictionary<string, Dictionary<string, Tuple<IndirectObject, WebAlvetor.ABCpdf11.Atoms.Atom>>> mResourceCache = new Dictionary<string, Dictionary<string, Tuple<IndirectObject, WebAlvetor.ABCpdf11.Atoms.Atom>>>();
		/// <summary>
		/// PageContents constructor.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("PageContents constructor.")]
		public PageContents(Doc doc)
		{
			if (doc == null) { throw PDFException.Transcode(new ArgumentNullException(am.bkj(1512973930)), false); }
			mDoc = doc;
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal Doc Doc
		{
			get
			{
				return mDoc;
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal IDictionary<int, PageXmlData> PageXml
		{
			get
			{
				List<int> missing = null;
				foreach (KeyValuePair<int, PageXmlData> kvp in mPageXml)
				{
					if (kvp.Value.Svg == null)
					{
						if (missing == null) { missing = new List<int>(); }
						missing.Add(kvp.Key);
					}
				}
				if (missing != null)
				{
					for (int i = 0; i < missing.Count; i++)
					{
						AddPages(missing[i]);
					}
				}
				if (!mHasPages) { throw PDFException.Create(am.bkj(1512973920)); }
				return mPageXml;
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal bool Flatten
		{
			get
			{
				return mFlatten;
			}
			set
			{
				mFlatten = value;
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal bool ExternalizeImages
		{
			get
			{
				return mExternalizeImages;
			}
			set
			{
				if (mExternalizeImages != value && mPageXml.Count > 0) { throw PDFException.Create(am.bkj(1512973832)); }
				mExternalizeImages = value;
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal bool Preflight
		{
			get
			{
				return mPreflight;
			}
			set
			{
				if (mPreflight != value && mPageXml.Count > 0) { throw PDFException.Create(am.bkj(1512974278)); }
				mPreflight = value;
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal bool PreflightDone
		{
			get
			{
				return mPreflightDone;
			}
		}
		public bool IncludeAnnotations
		{
			get
			{
				return mTextParams.IncludeAnnotations;
			}
			set
			{
				if (mTextParams.IncludeAnnotations != value && mPageXml.Count > 0) { throw PDFException.Create(am.bkj(1512974212)); }
				mTextParams.IncludeAnnotations = value;
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal bool IncludeImages
		{
			get
			{
				return mTextParams.IncludeImages;
			}
			set
			{
				if (mTextParams.IncludeImages != value && mPageXml.Count > 0) { throw PDFException.Create(am.bkj(1512974163)); }
				mTextParams.IncludeImages = value;
			}
		}
		public bool IncludeColor
		{
			get
			{
				return mTextParams.IncludeColors;
			}
			set
			{
				if (mTextParams.IncludeColors != value && mPageXml.Count > 0) { throw PDFException.Create(am.bkj(1512974101)); }
				mTextParams.IncludeColors = value;
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal bool ExcludeInlineImageOperators
		{
			get
			{
				return mTextParams.ExcludeInlineImageOperators;
			}
			set
			{
				if (mTextParams.ExcludeInlineImageOperators != value && mPageXml.Count > 0) { throw PDFException.Create(am.bkj(1512973486)); }
				mTextParams.ExcludeInlineImageOperators = value;
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal bool ExcludeNonClippingPathOperators
		{
			get
			{
				return mTextParams.ExcludeNonClippingPathOperators;
			}
			set
			{
				if (mTextParams.ExcludeNonClippingPathOperators != value && mPageXml.Count > 0) { throw PDFException.Create(am.bkj(1512973426)); }
				mTextParams.ExcludeNonClippingPathOperators = value;
			}
		}
		public bool RegenerateUnicode
		{
			get
			{
				return mRegenerateUnicode;
			}
			set
			{
				if (mRegenerateUnicode != value && mPageXml.Count > 0) { throw PDFException.Create(am.bkj(1512973338)); }
				mRegenerateUnicode = value;
			}
		}
		public void AddLayers(Page page, Layer[] layers)
		{
			CompressibleString svg = GetSvg(page, Page.TextType.SvgPlus2, Page.LayersToContents(layers));
			mPageXml[page.PageNumber] = new PageXmlData(page.ID, svg);
			mHasPages = true;
		}
		public void AddPages()
		{
			int countOfPages = mDoc.PageCount;
			if (countOfPages > 0)
			{
				AddPages(1, countOfPages);
			}
			mHasPages = true;
		}
		public void AddPages(int pageNumber)
		{
			if (pageNumber < 1 || pageNumber > mDoc.PageCount)
			{
				throw PDFException.Transcode(new ArgumentOutOfRangeException(am.bkj(1512973776), pageNumber, am.bkj(1512973729)), false);
			}
			AddPages(pageNumber, pageNumber);
			mHasPages = true;
		}
		public void AddPages(int startPageNumber, int endPageNumber)
		{
			int countOfPages = mDoc.PageCount;
			if (startPageNumber < 1 || startPageNumber > countOfPages)
			{
				throw PDFException.Transcode(new ArgumentOutOfRangeException(am.bkj(1512973694), startPageNumber, am.bkj(1512973729)), false);
			}
			if (endPageNumber < startPageNumber || endPageNumber > countOfPages)
			{
				throw PDFException.Transcode(new ArgumentOutOfRangeException(am.bkj(1512973632), endPageNumber, am.bkj(1512973652)), false);
			}
			if (mPreflight && !mPreflightDone)
			{
				mPreflightDone = true;
				PageContentUtilities.DoPreflight(mDoc);
			}
			for (int pageNumber = startPageNumber; pageNumber <= endPageNumber; pageNumber++)
			{
				AddPage(pageNumber);
			}
			mHasPages = true;
		}
		private void AddPage(int pageNumber)
		{
			PageXmlData dummy;
			mPageXml.TryGetValue(pageNumber, out dummy);
			if (dummy.Svg != null)
			{
				return;
			}
			mDoc.PageNumber = pageNumber;
			Page page = (Page)mDoc.ObjectSoup[mDoc.Page];

			//if requested, extract inline images!
			if (ExternalizeImages && PageContentUtilities.PageNeedsDeInline(page, IncludeAnnotations, mDeInlineChecked))
			{
				page.DeInline(true);
			}

			// regenerate ToUnicode for the fonts used,
			// keeping track of which have already been done
			if (RegenerateUnicode)
			{
				foreach (var atom in page.GetResourcesByType(am.bkj(1512967825), IncludeAnnotations, true, true, true, mRegeneratedFonts))
				{
					var font = page.ResolveObj(atom) as FontObject;
					if (font != null)
					{
						font.RegenerateToUnicode();
					}
				}
			}
			if (Flatten)
			{
				page.Flatten(true, false);
			}
			dummy = new PageXmlData(page.ID, GetSvg(page, Page.TextType.SvgPlus2, null));
			mPageXml[pageNumber] = dummy;
		}

		internal void InvalidatePage(int pageNumber)
		{
			PageXmlData xmlData;
			if (!mPageXml.TryGetValue(pageNumber, out xmlData)) { return; }
			if (xmlData.Svg == null) { return; }
			if (mSvgSize < Int32.MaxValue)
			{
				mSvgSize -= (int)(xmlData.Svg.Length);
			}
			xmlData.Svg = null;
			mPageXml[pageNumber] = xmlData;
		}

		internal Tuple<IndirectObject, WebAlvetor.ABCpdf11.Atoms.Atom> GetResourceFromPage(int pageID, int streamID, string type, string name)
		{
			Tuple<IndirectObject, WebAlvetor.ABCpdf11.Atoms.Atom> res = GetPageResource(pageID, streamID, type, name);
			if (res != null) { return res; }
			return GetPageResource(pageID, pageID, type, name);
		}

		private CompressibleString GetSvg(Page page, Page.TextType svgType, string viewList)
		{
			var doc = this.Doc;
			if (doc == null) { throw new NullReferenceException(am.bkj(1512977960)); }

			string viewListOld = null;
			try
			{
				if (viewList != null)
				{
					viewListOld = doc.GetInfo(page.ID, am.bkj(1512977936));
					doc.SetInfo(page.ID, am.bkj(1512977936), viewList);
				}

				int method = 0;
				switch (svgType)
				{
					case Page.TextType.RawText:
					{
						method = ObjectMethod.ContentAsText;
						break;
					}
					case Page.TextType.Svg:
					{
						method = ObjectMethod.ContentAsSvg;
						break;
					}
					case Page.TextType.SvgPlus:
					{
						method = ObjectMethod.ContentAsSvgPlus;
						break;
					}
					case Page.TextType.SvgPlus2:
					{
						method = ObjectMethod.ContentAsSvgPlus2;
						break;
					}
					default:
					{
						return new CompressibleString(string.Empty);
					}
				}
				int maxSize = 10 * 1024 * 1024;

				if (mPageXml.Count > 0)
				{
					maxSize = (mSvgSize >= 10 * 1024 * 1024) ? 0 : 10 * 1024 * 1024 - mSvgSize;
				}

				CompressibleString result = page.mIndirectObject.get_PropCompressibleString(method, mTextParams.Flags, 0, maxSize);
				GC.KeepAlive(page);

				if (result.Length >= maxSize)
				{
					if (mSvgSize < 10 * 1024 * 1024)
					{
						foreach (var kvp in mPageXml)
						{
							if (kvp.Value.Svg != null) { kvp.Value.Svg.Compress(); }
						}
					}
					mSvgSize = int.MaxValue;
				}
				else
				{
					mSvgSize += (int)(result.Length);
				}
				return result;
			}
			finally
			{
				if (viewListOld != null)
				{
					doc.SetInfo(page.ID, am.bkj(1512977936), viewListOld);
				}
			}
		}

		private Tuple<IndirectObject, WebAlvetor.ABCpdf11.Atoms.Atom> GetPageResource(int pageID, int streamID, string type, string name)
		{
			string key = string.Format(am.bkj(1512987353), streamID, type);
			Dictionary<string, Tuple<IndirectObject, WebAlvetor.ABCpdf11.Atoms.Atom>> rMap;
			if (!mResourceCache.TryGetValue(key, out rMap))
			{
				rMap = GetPageResources(pageID, streamID, type);
				mResourceCache[key] = rMap;
			}

			Tuple<IndirectObject, WebAlvetor.ABCpdf11.Atoms.Atom> res = null;
			rMap.TryGetValue(name, out res);
			return res;
		}

		private Dictionary<string, Tuple<IndirectObject, WebAlvetor.ABCpdf11.Atoms.Atom>> GetPageResources(int pageID, int refID, string type)
		{
			Page page = (Page)mDoc.ObjectSoup[pageID];
			IDictionary<string, WebAlvetor.ABCpdf11.Atoms.Atom> prMap = page.GetResourceMap(refID, type);
			var rMap = new Dictionary<string, Tuple<IndirectObject, WebAlvetor.ABCpdf11.Atoms.Atom>>(prMap.Count);
			foreach (var item in prMap)
			{
				rMap[item.Key] = new Tuple<IndirectObject, WebAlvetor.ABCpdf11.Atoms.Atom>(page.ResolveObj(item.Value), item.Value);
			}
			return rMap;
		}

		internal static string GetCommand(string op)
		{
			int pos = op.LastIndexOfAny(new char[] { ' ', ')', '>', ']', '\t', '\n', '\r', '\f', '\0' });
			if (pos < 0) { return op; }
			return op.Substring(pos + 1);
		}
	}
}
