/*
 * Collects extracted page content for a Doc in a map sorted by page number. The map also keeps a
 * layer array per page and a cache of named page resources. Options must be set first, because
 * most setters throw once any page is stored. AddPages and AddLayers then run each page through a
 * one-time preflight, optional de-inlining, ToUnicode regeneration and flattening before
 * GetPageContent extracts it. A running total caps stored content at 10 MB; after that, later
 * pages get a zero limit. InvalidatePage clears a page's content, and the PageXml getter
 * re-extracts every cleared page before returning the map.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;

using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf12.Objects;
using PDFException = WebAlvetor.ABCpdf14.PDFException;
using Atom = WebAlvetor.ABCpdf12.Atoms.Atom;
using Dict = WebAlvetor.ABCpdf12.Atoms.Dict;
using Array = WebAlvetor.ABCpdf12.Atoms.Array;
using AtomString = WebAlvetor.ABCpdf12.Atoms.AtomString; // Necessary as .NET BCL has similarly named class

namespace WebAlvetor.ABCpdf12.Operations
{
	/// <summary>
	/// Object to hold the extracted content of a document
	/// </summary>
	[System.ComponentModel.Category("Component"), System.ComponentModel.Description("Object to hold the extracted content of a document.")]
	public sealed class PageContents
	{
		/// <summary>
		/// Constructor for PageContents. You need one of these 
		/// before calling any of the page content methods.
		/// </summary>
		[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("PageContents constructor.")]
		public
		PageContents(Doc doc)
		{
			// Every operation reads mDoc, so a null doc is rejected here instead of failing later
			// inside extraction.
			if (doc == null) throw PDFException.Transcode(new ArgumentNullException(S._("Parameter doc must be non-null")), false);

			mDoc = doc;
		}

		#region Internal properties
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal bool LoadPageXml
		{
			get { return mLoadPageXml; }
			set { mLoadPageXml = value; }
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal Doc Doc { get { return mDoc; } }

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal System.Collections.Generic.IDictionary<int, PageXmlData> PageXml
		{
			get 
			{
				// Cleared pages (Svg null, for example after InvalidatePage) are gathered into a
				// separate list first, because AddPages writes into mPageXml and changing a
				// SortedDictionary during its foreach would throw InvalidOperationException.
				List<int> load = null;
				foreach (var pair in mPageXml)
				{
					if (pair.Value.Svg == null)
					{
						if (load == null) load = new System.Collections.Generic.List<int>();
						load.Add(pair.Key);
					}
				}
				if (load != null)
				{
					for (int pge = 0; pge < load.Count; ++pge)
					{
						// AddPages(int) checks the number against the current page count again,
						// then runs the full AddPage pipeline, which re-extracts only because Svg
						// is null.
						AddPages(load[pge]);
					}
				}
				// Throws only when no Add method has ever run; AddPages() on an empty document
				// still sets the flag, so that case returns an empty map instead.
				if (!mPagesAdded) throw PDFException.Create(S._("No pages were added"));
				return mPageXml; 
			}
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal bool Flatten
		{
			get { return mFlatten; }
			set { mFlatten = value; }
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal bool ExternalizeImages
		{
			get { return mExternalizeImages; }
			set 
			{
				// Extraction settings are frozen once any page is stored, so every stored page
				// shares one set of settings; assigning the value the property already has is
				// still allowed.
				if (mExternalizeImages != value && mPageXml.Count > 0) throw PDFException.Create(S._("Cannot change ExternalizeImages after pages have been added"));
				mExternalizeImages = value;
			}
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal bool Preflight
		{
			get { return mPreflight; }
			set
			{
				if (mPreflight != value && mPageXml.Count > 0) throw PDFException.Create(S._("Cannot change Preflight after pages have been added"));
				mPreflight = value;
			}
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal bool PreflightDone
		{
			get { return mPreflightDone; }
		}
		#endregion

		#region Public properties
		/// <summary>
		/// Public property for including annotations.
		/// </summary>
		public bool IncludeAnnotations
		{
			// Besides the extraction flags in mTextParams, this value also steers AddPage's font
			// collection and its de-inline check.
			get { return mTextParams.IncludeAnnotations; }
			set 
			{
				if (mTextParams.IncludeAnnotations != value && mPageXml.Count > 0) throw PDFException.Create(S._("Cannot change IncludeAnnotations after pages have been added"));
				mTextParams.IncludeAnnotations = value;
			}
		}

		/// <summary>
		/// Property for including images.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal bool IncludeImages
		{
			get { return mTextParams.IncludeImages; }
			set 
			{
				if (mTextParams.IncludeImages != value && mPageXml.Count > 0) throw PDFException.Create(S._("Cannot change IncludeImages after pages have been added"));
				mTextParams.IncludeImages = value;
			}
		}
		
		/// <summary>
		/// Public property for including color.
		/// </summary>
		public bool IncludeColor
		{
			get { return mTextParams.IncludeColors; }
			set 
			{
				if (mTextParams.IncludeColors != value && mPageXml.Count > 0) throw PDFException.Create(S._("Cannot change IncludeColor after pages have been added"));
				mTextParams.IncludeColors = value;
			}
		}

		/// <summary>
		/// Exclude inline image operators from the generated XML.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal bool ExcludeInlineImageOperators
		{
			get { return mTextParams.ExcludeInlineImageOperators; }
			set
			{
				if (mTextParams.ExcludeInlineImageOperators != value && mPageXml.Count > 0) throw PDFException.Create(S._("Cannot change ExcludeInlineImageOperators after pages have been added"));
				mTextParams.ExcludeInlineImageOperators = value;
			}
		}

		/// <summary>
		/// Exclude path operators that do not begin a clipping region from the generated XML.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal bool ExcludeNonClippingPathOperators
		{
			get { return mTextParams.ExcludeNonClippingPathOperators; }
			set
			{
				if (mTextParams.ExcludeNonClippingPathOperators != value && mPageXml.Count > 0) throw PDFException.Create(S._("Cannot change ExcludeNonClippingPathOperators after pages have been added"));
				mTextParams.ExcludeNonClippingPathOperators = value;
			}
		}


		/// <summary>
		/// Determines whether the ToUnicode CMap of embedded fonts will be regenerated.
		/// </summary>
		public bool RegenerateUnicode
		{
			get { return mRegenerateUnicode; }
			set 
			{
				if (mRegenerateUnicode != value && mPageXml.Count > 0) throw PDFException.Create(S._("Cannot change RegenerateUnicode after pages have been added"));
				mRegenerateUnicode = value; 
			}
		}
		#endregion

		#region Operations

		/// <summary>
		/// Adds a series of layers
		/// </summary>
		/// <param name="page">The source page</param>
		/// <param name="layers">An array of layers to add.</param>
		public void AddLayers(Page page, Layer[] layers)
		{
			// LayersToContents turns the layers into a Job info string, which GetPageContent sets
			// on the page only for the duration of extraction. Unlike AddPage, this overwrites any
			// stored content for the page and skips preflight, de-inlining, font regeneration and
			// flattening.
			CompressibleString svg = GetPageContent(page, Page.TextType.SvgPlus2, Page.LayersToContents(layers));

			mPageXml[page.PageNumber] = new PageXmlData(page.ID, svg);
			// The layers are stored under the same page number, so PageLayers and mPageXml stay
			// paired.
			PageLayers[page.PageNumber] = layers;
			mPagesAdded = true;
		}

		/// <summary>
		/// Adds all the pages in the document to the current page contents.
		/// </summary>
		public void AddPages()
		{
			// A document with no pages extracts nothing, but mPagesAdded is still set, so PageXml
			// returns an empty map rather than throwing.
			int pageCount = mDoc.PageCount;
			if (pageCount > 0)
			{
				AddPages(1, pageCount);
			}
			mPagesAdded = true;
		}
		
		/// <summary>
		/// Adds a specified page to the current page contents
		/// </summary>
		/// <param name="pageNumber">The page number.</param>
		public void AddPages(int pageNumber)
		{
			if (pageNumber < 1 || pageNumber > mDoc.PageCount) throw PDFException.Transcode(new ArgumentOutOfRangeException(S._("pageNumber"), pageNumber, S._("Page number must be between 1 and the total number of pages in the document")), false);
			AddPages(pageNumber, pageNumber);
			mPagesAdded = true;
		}
		
		/// <summary>
		/// Adds a range of pages to the current page contents.
		/// </summary>
		/// <param name="startPageNumber">The starting page number.</param>
		/// <param name="endPageNumber">The ending page number.</param>
		public void AddPages(int startPageNumber, int endPageNumber)
		{
			int pageCount = mDoc.PageCount;
			if (startPageNumber < 1 || startPageNumber > pageCount) throw PDFException.Transcode(new ArgumentOutOfRangeException(S._("startPageNumber"), startPageNumber, S._("Page number must be between 1 and the total number of pages in the document")), false);
			// Valid ranges run from 1 to PageCount. For example, with 5 pages, (2, 4) adds pages
			// 2, 3 and 4, while (4, 2) or (2, 6) throws.
			if (endPageNumber < startPageNumber || endPageNumber > pageCount) throw PDFException.Transcode(new ArgumentOutOfRangeException(S._("endPageNumber"), endPageNumber, S._("The end page number must not be larger than the start page number or greater than the total number of pages in the document")), false);

			// Preflight runs over the whole document at most once per instance, before the first
			// page is extracted. The flag is set before the call, so a failing DoPreflight is not
			// retried.
			if (mPreflight && !mPreflightDone)
			{
				mPreflightDone = true;
				PageContentUtilities.DoPreflight(mDoc);
			}

			for (int pge = startPageNumber; pge <= endPageNumber; ++pge)
			{
				AddPage(pge);
			}
			mPagesAdded = true;
		}
		#endregion

		#region Private methods
		private void AddPage(int pageNumber)
		{
			// Gives every added page a PageLayers entry, null when it has no layers, without
			// overwriting layers set earlier by AddLayers.
			if (!PageLayers.ContainsKey(pageNumber))
			{
				PageLayers[pageNumber] = null;
			}
			PageXmlData pxd;
			// When the page is missing, TryGetValue leaves pxd at its default with Svg null.
			// Missing and invalidated pages therefore go on to extraction, and already extracted
			// pages are skipped.
			mPageXml.TryGetValue(pageNumber, out pxd);
			if (pxd.Svg != null) return;

			// The page is selected through the document's current page, so this call also changes
			// Doc.PageNumber as a side effect.
			mDoc.PageNumber = pageNumber;
			Page page = (Page)mDoc.ObjectSoup[mDoc.Page];
			// mDeInlineDone is one set kept for the life of this instance and handed to the check
			// on every page.
			if (ExternalizeImages && PageContentUtilities.PageNeedsDeInline(page, IncludeAnnotations, mDeInlineDone)) 
				page.DeInline(true);

			Atom[] atms;
			if (RegenerateUnicode)
			{
				FontObject fonObj;
				// Font resources are collected with the long-lived mFontsDone set. Each atom is
				// resolved, and only results that are FontObject instances regenerate their
				// ToUnicode map.
				atms = page.GetResourcesByType(S._("Font"), IncludeAnnotations, true, true, true, mFontsDone);
				foreach(Atom atm in atms)
				{
					fonObj = page.ResolveObj(atm) as FontObject;
					if (fonObj != null) fonObj.RegenerateToUnicode();
				}
			}

			// Flattening comes after font regeneration and before extraction, so the stored
			// content reflects the flattened page.
			if (Flatten) page.Flatten(true, false);

			// Plain page adds pass no job info, so the page's Job entry is left untouched.
			pxd = new PageXmlData(page.ID, GetPageContent(page, Page.TextType.SvgPlus2, null));
			mPageXml[pageNumber] = pxd;
		}

		/// <summary>
		/// Subtracts the page's length from the running total unless the total has saturated at
		/// int.MaxValue. The struct is then written back, because PageXmlData is a value type and
		/// clearing the local copy alone would not reach the dictionary.
		/// </summary>
		internal void InvalidatePage(int pageNumber)
		{
			PageXmlData xmlData;
			if (!mPageXml.TryGetValue(pageNumber, out xmlData)) return;
			if (xmlData.Svg == null) return; // Avoid readding length when already invalidated
			if (mTotalSize < int.MaxValue) mTotalSize -= (int)xmlData.Svg.Length;
			xmlData.Svg = null;
			mPageXml[pageNumber] = xmlData;
		}

		/// <summary>
		/// The name is looked up first in the given stream's resource map, then in the page's own
		/// resources, which are reached by passing the page ID as the stream ID.
		/// </summary>
		internal Tuple<IndirectObject, Atom> GetResourceFromPage(int pageID, int streamID, string type, string name)
		{
			Tuple<IndirectObject, Atom> resource = FindResource(pageID, streamID, type, name);
			if (resource != null) return resource;
			return FindResource(pageID, pageID, type, name);
		}
		#endregion

		#region Private methods

		private CompressibleString GetPageContent(Page page, Page.TextType textType, string jobinf)
		{
			// With LoadPageXml off, the method returns null without touching the size total, so
			// stored entries have a null Svg.
			if (!LoadPageXml) return null;
			Doc doc = Doc;
			if (doc == null) throw new System.NullReferenceException(S._("Cannot resolve Doc"));
			string infDic = null;

			try
			{
				// The page's previous Job value is saved and restored in the finally block, even
				// if extraction throws. Restoration happens only when the saved value is non-null.
				if (jobinf != null)
				{
					infDic = doc.GetInfo(page.ID, S._("Job"));
					doc.SetInfo(page.ID, S._("Job"), jobinf);
				}

				int prop = 0;
				switch (textType)
				{
					case Page.TextType.RawText: prop = ObjectMethod.ContentAsText; break;
					case Page.TextType.Svg: prop = ObjectMethod.ContentAsSvg; break;
					case Page.TextType.SvgPlus: prop = ObjectMethod.ContentAsSvgPlus; break;
					case Page.TextType.SvgPlus2: prop = ObjectMethod.ContentAsSvgPlus2; break;
					// Text and any type not listed return an empty string without touching the
					// size total.
					case Page.TextType.Text:
					default:
						return new CompressibleString(string.Empty);
				}

				// Budget example: with 3 MB already stored, the next page may use up to 7 MB. Once
				// the total reaches 10 MB, the limit becomes 0.
				int maxSize = 10 * 1024 * 1024;
				// With no page stored, the full 10 MB limit applies.
				if (mPageXml.Count > 0)
				{
					maxSize = mTotalSize >= maxSize ? 0 : maxSize - mTotalSize;
				}
				// The remaining budget is passed as the size limit. KeepAlive keeps the page
				// reachable until the property call on its indirect object has returned.
				CompressibleString rv = page.mIndirectObject.get_PropCompressibleString(prop, mTextParams.Flags, 0, maxSize);
				System.GC.KeepAlive(page);

				// A result at or above the limit marks the budget as used up, and the total
				// saturates at int.MaxValue. From then on maxSize is 0, this branch is always
				// taken, and InvalidatePage stops subtracting.
				if (rv.Length >= maxSize)
				{
					// The total stays below 10 MB only until saturation, so this pass, which
					// compresses every stored content, runs once, on the transition.
					if (mTotalSize < 10 * 1024 * 1024)
					{
						// We want to aggressively compress previously stored uncompressed items
						foreach (var pair in mPageXml)
						{
							if (pair.Value.Svg != null)
							{
								pair.Value.Svg.Compress();
							}
						}
					}
					mTotalSize = int.MaxValue;
				}
				else
				{
					mTotalSize += (int)rv.Length;
				}
				return rv;
			}
			finally
			{
				if (infDic != null)
				{
					doc.SetInfo(page.ID, S._("Job"), infDic);
				}
			}
		}

		private Tuple<IndirectObject, Atom> FindResource(int pageID, int streamID, string type, string name)
		{
			// The cache key joins stream ID and type, for example stream 12 with "XObject" gives
			// "12_XObject". pageID is used only when the map is first built for that key.
			string key = string.Format("{0}_{1}", streamID, type);
			Dictionary<string, Tuple<IndirectObject, Atom>> xobj;
			if (!mResourceCache.TryGetValue(key, out xobj))
			{
				xobj = BuildResourceMap(pageID, streamID, type);
				mResourceCache[key] = xobj;
			}
			Tuple<IndirectObject, Atom> rv = null;
			// A name absent from the map leaves rv null, which the caller treats as not found.
			xobj.TryGetValue(name, out rv);
			return rv;
		}

		private Dictionary<string, Tuple<IndirectObject, Atom>> BuildResourceMap(int pageID, int streamID, string resType)
		{
			Page page = (Page)mDoc.ObjectSoup[pageID];
			IDictionary<string, Atom> atoms = page.GetResourceMap(streamID, resType);
			Dictionary<string, Tuple<IndirectObject, Atom>> xobjs = new Dictionary<string, Tuple<IndirectObject, Atom>>(atoms.Count);

			foreach (var pair in atoms)
			{
				// Each entry pairs the resolved indirect object with the original atom, keyed by
				// resource name.
				xobjs[pair.Key] = new Tuple<IndirectObject, Atom>(page.ResolveObj(pair.Value), pair.Value);
			}
			return xobjs;
		}
		#endregion

		#region Private data
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Doc mDoc;
		/// <summary>
		/// Sorted by page number, so enumeration and the PageXml result follow page order.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private System.Collections.Generic.SortedDictionary<int, PageXmlData> mPageXml = new System.Collections.Generic.SortedDictionary<int, PageXmlData>();
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool mPagesAdded;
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
		private HashSet<int> mFontsDone = new HashSet<int>();
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private HashSet<int> mDeInlineDone = new HashSet<int>();
		/// <summary>
		/// Resource maps cached by "streamID_type" key, filled by FindResource.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Dictionary<string, Dictionary<string, Tuple<IndirectObject, Atom>>> mResourceCache = new Dictionary<string, Dictionary<string, Tuple<IndirectObject, Atom>>>();
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool mLoadPageXml = true;
		/// <summary>
		/// Layer definition in page XML
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal System.Collections.Generic.SortedDictionary<int, Layer[]> PageLayers = new System.Collections.Generic.SortedDictionary<int, Layer[]>();
		/// <summary>
		/// Running sum of stored content lengths, or int.MaxValue once the 10 MB budget is used up.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int mTotalSize = 0;
		#endregion

		#region Utility routines
		internal static string GetCommand(string op)
		{
			// Returns the text after the last delimiter. For example, "0 0 m" gives "m" and
			// "(abc)Tj" gives "Tj". A string with no delimiter comes back whole, and one ending in
			// a delimiter gives an empty string.
			int pos = op.LastIndexOfAny(new char[] { ' ', ')', '>', ']', '\x09', '\x0a', '\x0d', '\x0c', '\x00' });
			if (pos < 0) return op;
			return op.Substring(pos + 1);
		}
		#endregion

		/// <summary>
		/// Value type: copies read from mPageXml must be stored back for changes to take effect.
		/// </summary>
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
	}
}
