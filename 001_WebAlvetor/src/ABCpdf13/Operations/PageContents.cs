/*
 * Holds per-page extracted content from a Doc, keyed by page number, together with the options
 * that control extraction. AddPages checks the range, runs a preflight once, and passes each page
 * not yet held to AddPage. AddPage can de-inline images, regenerate font Unicode maps, flatten the
 * page and give reused content streams their own copies, then renders the page through
 * GetPageXmlForPage. All pages share one 10 MiB text budget tracked in totalPageXmlLength. Options
 * must be set before the first page is stored. InvalidatePage clears a page so that the next read
 * of PageXml rebuilds it, and GetResourceFromPage looks up named resources through a per-stream
 * cache.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;


namespace WebAlvetor.ABCpdf13.Operations
{
	/// <summary>
	/// Object to hold the extracted content of a document.
	/// </summary>
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("Object to hold the extracted content of a document.")]
	public sealed class PageContents
	{
		/// <summary>
		/// PageContents constructor.
		/// </summary>
		/// <param name="doc"></param>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("PageContents constructor.")]
		public PageContents(Doc doc)
		{
			// AddPages and the resource lookups read doc without their own null check, so a null
			// document is rejected up front.
			if (doc == null)
			{
				throw PDFException.Transcode(new ArgumentNullException(ConstantStrings.dictionaryKeyNamedDestinations), false);
			}
			this.doc = doc;
		}
		#region FIELDS
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Doc doc;

		/// <summary>
		/// Set by every AddPages or AddLayers call, even one that adds nothing; PageXml throws
		/// until it is true, so a document with no pages still reads as an empty dictionary after
		/// AddPages().
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool pageXmlCreated;

		/// <summary>
		/// Running sum of the lengths of stored page strings, measured against the 10 MiB budget;
		/// the value int.MaxValue marks that the budget was exceeded and that lengths are no longer
		/// tracked.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int totalPageXmlLength;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool loadPageXml = true;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool flatten = true;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool extractImages = true;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool preflight;

		/// <summary>
		/// Ensures PageContentUtilities.DoPreflight runs at most once per instance, on the first
		/// AddPages range while Preflight is on.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool preflightDone;

		/// <summary>
		/// IDs of content streams already met on any processed page; with UniqueStreams on, a later
		/// page that uses one of them gets a cloned copy instead.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private HashSet<int> uniqueStreamIDs = new HashSet<int>();

		/// <summary>
		/// Its Flags go to the native extraction call, and the annotation, image, colour and
		/// operator-exclusion properties below write straight into it.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private PageTextParams pageTextParams = new PageTextParams(true, true, true, true, true) { DoNotConvertToRGB = true };

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool regenerateUnicode = true;

		/// <summary>
		/// Passed to GetResourcesByType for every page during Unicode regeneration, so the same set
		/// lives across all pages.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private HashSet<int> fontIDs = new HashSet<int>();

		/// <summary>
		/// Passed to PageContentUtilities.PageNeedsDeInline for every page, so its contents carry
		/// over from page to page.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private HashSet<int> sharedFormIDs = new HashSet<int>();

		/// <summary>
		/// Maps a key made of a stream ID and a resource type to that stream's resources by name,
		/// each with its resolved object; entries are built once and never removed.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Dictionary<string, Dictionary<string, Tuple<IndirectObject, Atom>>> resCache = new Dictionary<string, Dictionary<string, Tuple<IndirectObject, Atom>>>();

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool uniqueStreams;

		/// <summary>
		/// Receives the layer ID of a de-inlined page whose content ended up as a single compressed
		/// layer.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal HashSet<int> CompressedObjectIDs = new HashSet<int>();
		#endregion

		#region INTERNAL_PROPERTIES
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal bool LoadPageXml
		{ get { return loadPageXml; } set { loadPageXml = value; } }

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal Doc Doc
		{
			get
			{
				return doc;
			}
		}

		/// <summary>
		/// A value type, so a copy read from pageXmlData must be written back before a change takes
		/// effect; a null Svg marks a page that still has to be processed.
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

		/// <summary>
		/// Sorted by page number, so enumeration and the PageXml result run in ascending page
		/// order.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private SortedDictionary<int, PageXmlData> pageXmlData = new SortedDictionary<int,PageXmlData>();

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal IDictionary<int, PageXmlData> PageXml
		{
			get
			{
				// Pages with a null Svg are collected first and re-added afterwards, because
				// AddPages writes into pageXmlData and a SortedDictionary cannot change while it
				// is being enumerated.
				List<int> missingPageIds = null;
				foreach (KeyValuePair<int, PageXmlData> kvp in pageXmlData)
				{
					if (kvp.Value.Svg == null)
					{
						if (missingPageIds == null)
						{
							missingPageIds = new List<int>();
						}
						missingPageIds.Add(kvp.Key);
					}
				}
				if (missingPageIds != null)
				{
					for (int i = 0; i < missingPageIds.Count; ++i)
					{
						AddPages(missingPageIds[i]);
					}
				}
				// Throws if no AddPages or AddLayers call has run yet; otherwise the live
				// dictionary itself is returned, not a copy.
				if (!pageXmlCreated)
				{
					throw PDFException.Create(ConstantStrings.errorPageNotAdded);
				}
				return pageXmlData;
			}
		}
		
		/// <summary>
		/// For each page number, the layers passed to AddLayers, or null for pages that AddPage
		/// added whole.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal SortedDictionary<int, Layer[]> PageLayers = new SortedDictionary<int,Layer[]>();
		
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal bool Flatten
		{ get { return flatten; } set { flatten = value; } }

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal bool ExternalizeImages
		{
			get
			{
				return extractImages;
			}
			set
			{
				// Setting the current value is always allowed; only a change after a page is
				// stored throws, because stored pages were extracted under the old setting.
				if (extractImages != value && pageXmlData.Count > 0)
				{
					throw PDFException.Create(ConstantStrings.errorOptionMustBeSetBeforeAddingPages);
				}
				extractImages = value;
			}
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal bool Preflight
		{
			get
			{
				return preflight;
			}
			set
			{
				if (preflight != value && pageXmlData.Count > 0)
				{
					throw PDFException.Create(ConstantStrings.errorOptionMustBeSetBeforeAddingPages);
				}
				preflight = value;
			}
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal bool PreflightDone { get { return preflightDone; } }

		public bool IncludeAnnotations
		{
			get
			{
				return pageTextParams.IncludeAnnotations;
			}
			set
			{
				if (pageTextParams.IncludeAnnotations != value && pageXmlData.Count > 0)
				{
					throw PDFException.Create(ConstantStrings.errorOptionMustBeSetBeforeAddingPages);
				}
				pageTextParams.IncludeAnnotations = value;
			}
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal bool IncludeImages
		{
			get
			{
				return pageTextParams.IncludeImages;
			}
			set
			{
				if (pageTextParams.IncludeImages != value && pageXmlData.Count > 0)
				{
					throw PDFException.Create(ConstantStrings.errorOptionMustBeSetBeforeAddingPages);
				}
				pageTextParams.IncludeImages = value;
			}
		}

		public bool IncludeColor
		{
			get
			{
				return pageTextParams.IncludeColors;
			}
			set
			{
				if (pageTextParams.IncludeColors != value && pageXmlData.Count > 0)
				{
					throw PDFException.Create(ConstantStrings.errorOptionMustBeSetBeforeAddingPages);
				}
				pageTextParams.IncludeColors = value;
			}
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal bool ExcludeInlineImageOperators
		{
			get
			{
				return pageTextParams.ExcludeInlineImageOperators;
			}
			set
			{
				if (pageTextParams.ExcludeInlineImageOperators != value && pageXmlData.Count > 0)
				{
					throw PDFException.Create(ConstantStrings.errorOptionMustBeSetBeforeAddingPages);
				}
				pageTextParams.ExcludeInlineImageOperators = value;
			}
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal bool ExcludeNonClippingPathOperators
		{
			get
			{
				return pageTextParams.ExcludeNonClippingPathOperators;
			}
			set
			{
				if (pageTextParams.ExcludeNonClippingPathOperators != value && pageXmlData.Count > 0)
				{
					throw PDFException.Create(ConstantStrings.errorOptionMustBeSetBeforeAddingPages);
				}
				pageTextParams.ExcludeNonClippingPathOperators = value;
			}
		}

		public bool RegenerateUnicode
		{
			get
			{
				return regenerateUnicode;
			}
			set
			{
				if (regenerateUnicode != value && pageXmlData.Count > 0)
				{
					throw PDFException.Create(ConstantStrings.errorOptionMustBeSetBeforeAddingPages);
				}
				regenerateUnicode = value;
			}
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal bool UniqueStreams
		{
			get { return uniqueStreams; }
			set
			{
				if (uniqueStreams != value && pageXmlData.Count > 0)
				{
					throw PDFException.Create(ConstantStrings.avoidDuplicateReferencesStreams);
				}
				uniqueStreams = value;
			}
		}
		#endregion

		#region PUBLIC_METHODS
		/// <summary>
		/// Adds layers to a PageContents object.
		/// </summary>
		/// <param name="page">The source page.</param>
		/// <param name="layers">The layers to add.</param>
		public void AddLayers(Page page, Layer[] layers)
		{
			// The page is rendered from the given layers' content in place of its own Contents. It
			// skips the preflight, de-inlining, Unicode regeneration, flattening and stream
			// cloning that AddPage applies, and it replaces any existing entry for the page
			// number.
			CompressibleString pageXml = GetPageXmlForPage(page, Page.TextType.SvgPlus2, Page.LayersToContents(layers));
			pageXmlData[page.PageNumber] = new PageXmlData(page.ID, pageXml);
			PageLayers[page.PageNumber] = layers;
			pageXmlCreated = true;
		}

		/// <summary>
		/// Adds all pages to the PageContents object.
		/// </summary>
		public void AddPages()
		{
			// With zero pages nothing is added, yet pageXmlCreated is still set so PageXml returns
			// an empty dictionary instead of throwing.
			int pageCount = doc.PageCount;
			if (pageCount > 0)
			{
				AddPages(1, pageCount);
			}
			pageXmlCreated = true;
		}

		/// <summary>
		/// Adds a page to the PageContents object.
		/// </summary>
		/// <param name="pageNumber">The source page number.</param>
		public void AddPages(int pageNumber)
		{
			// Checked here too, so an out-of-range value is reported against pageNumber rather
			// than startPageNumber.
			if (pageNumber < 1 || pageNumber > doc.PageCount)
			{
				throw PDFException.Transcode(new ArgumentOutOfRangeException(ConstantStrings.PageNumber, pageNumber, ConstantStrings.PageNumberArgumentExceptionMessage), false);
			}
			AddPages(pageNumber, pageNumber);
			pageXmlCreated = true;
		}

		/// <summary>
		/// Adds a range of pages to the PageContents object.
		/// </summary>
		/// <param name="startPageNumber">The source page number.</param>
		/// <param name="endPageNumber">The source page number.</param>
		public void AddPages(int startPageNumber, int endPageNumber)
		{
			int pageCount = doc.PageCount;
			// Valid ranges run from 1 to PageCount with the end not below the start; in a 5-page
			// document, (2, 4) adds pages 2, 3 and 4, while (4, 2) throws.
			if (startPageNumber < 1 || startPageNumber > pageCount)
			{
				throw PDFException.Transcode(new ArgumentOutOfRangeException(ConstantStrings.startPageNumber, startPageNumber, ConstantStrings.PageNumberArgumentExceptionMessage), false);
			}
			if (endPageNumber < startPageNumber || endPageNumber > pageCount)
			{
				throw PDFException.Transcode(new ArgumentOutOfRangeException(ConstantStrings.endPageNumber, endPageNumber, ConstantStrings.endPageNumberMustBeGreaterThanEqualtoStartPage), false);
			}

			// preflightDone is set before the call, so a preflight that throws is not tried again
			// on a later range.
			if (preflight && !preflightDone)
			{
				preflightDone = true;
				PageContentUtilities.DoPreflight(doc);
			}
			for (int i = startPageNumber; i <= endPageNumber; ++i)
			{
				AddPage(i);
			}
			pageXmlCreated = true;
		}

		private void AddPage(int pageNumber)
		{
			// A null entry records that the page is held whole; an entry already made by AddLayers
			// is kept.
			if (!PageLayers.ContainsKey(pageNumber))
			{
				PageLayers[pageNumber] = null;
			}
			PageXmlData pageData;
			// For a page not yet stored, TryGetValue leaves a default struct with a null Svg, so
			// only pages that already hold text are skipped here.
			pageXmlData.TryGetValue(pageNumber, out pageData);
			if (pageData.Svg != null)
			{
				return;
			}
			// The page object is found by moving the document's current page, and the document
			// stays on this page after the method returns.
			this.doc.PageNumber = pageNumber;
			Page page = (Page)this.doc.ObjectSoup[this.doc.Page];
			// De-inlining happens only when images are extracted and the page needs it;
			// afterwards, a page left with exactly one compressed layer has that layer's ID
			// recorded.
			if (extractImages && PageContentUtilities.PageNeedsDeInline(page, this.IncludeAnnotations, this.sharedFormIDs))
			{
				page.DeInline(true);
				Layer[] layers = page.GetLayers();
				if (layers.Length == 1 && layers[0].Compressed)
				{
					this.CompressedObjectIDs.Add(layers[0].ID);
				}
			}

			// Every font resource that resolves to a FontObject has its Unicode mapping rebuilt
			// before the text is extracted below; the fonts come from the page, and from its
			// annotations when IncludeAnnotations is set.
			if (this.RegenerateUnicode)
			{
				foreach (Atom atom in page.GetResourcesByType(ConstantStrings.typeFont, this.IncludeAnnotations, true, true, true, this.fontIDs))
				{
					FontObject fontObjectBIBean = page.ResolveObj(atom) as FontObject;
					if (fontObjectBIBean != null)
					{
						fontObjectBIBean.RegenerateToUnicode();
					}
				}
			}
			if (this.Flatten)
			{
				page.Flatten(true, false);
			}
			// The first page to use a stream keeps it, and each later use gets a clone added to
			// the document; for example, if pages 1 and 2 both use stream 42, page 1 records 42
			// and page 2 is pointed at a new copy.
			if (this.UniqueStreams)
			{
				Layer[] layers2 = page.GetLayers();
				for (int i = 0; i < layers2.Length; i++)
				{
					if (!this.uniqueStreamIDs.Contains(layers2[i].ID))
					{
						this.uniqueStreamIDs.Add(layers2[i].ID);
					}
					else
					{
						IndirectObject indirectObject = layers2[i].Clone();
						this.Doc.ObjectSoup.Add(indirectObject);
						// The clone replaces entry i of an array Contents, matching the layer
						// index; a Contents that is not an array is replaced outright.
						ArrayAtom contents = page.Resolve(Atom.GetItem(page.Atom, ConstantStrings.dictionaryKeyContents)) as ArrayAtom;
						if (contents != null) contents[i] = new RefAtom(indirectObject);
						else Atom.SetItem(page.Atom, ConstantStrings.dictionaryKeyContents, new RefAtom(indirectObject));
					}
				}
			}
			// Extraction runs last so the text reflects the de-inlining, flattening and stream
			// changes made above.
			pageData = new PageXmlData(page.ID, GetPageXmlForPage(page, Page.TextType.SvgPlus2, null));
			pageXmlData[pageNumber] = pageData;
		}

		/// <summary>
		/// Invalidates the page without reloading the document. Re-processing is triggered when the page XML is next requested.
		/// </summary>
		/// <param name="pageNumber">The page to invalidate.</param>
		internal void InvalidatePage(int pageNumber)
		{
			PageXmlData pageData;
			// Does nothing for pages that were never added or that are already waiting to be
			// processed again.
			if (!pageXmlData.TryGetValue(pageNumber, out pageData))
			{
				return;
			}
			if (pageData.Svg == null)
			{
				return;
			}

			// subtract page length from total, but NOT if we have already gone over the limit, because we no longer keep track.
			if (totalPageXmlLength < int.MaxValue)
			{
				totalPageXmlLength -= (int)pageData.Svg.Length;
			}

			// setting svg to null will trigger re-processing
			pageData.Svg = null;
			// The struct copy must be written back, or the null Svg would never reach the
			// dictionary and the page would not be rebuilt.
			pageXmlData[pageNumber] = pageData;
		}
		#endregion



		#region INTERNAL_METHODS
		internal Tuple<IndirectObject, Atom> GetResourceFromPage(int pageID, int streamID, string type, string name)
		{
			// The stream's own resources, found through page pageID, are searched first; then the
			// page's resources are searched by passing pageID as both holder and stream. The
			// result is null when neither has the name.
			Tuple<IndirectObject, Atom> result = GetResource(pageID, streamID, type, name);
			if (result != null)
			{
				return result;
			}
			return GetResource(pageID, pageID, type, name);
		}
		#endregion



		#region PRIVATE_METHODS
		private CompressibleString GetPageXmlForPage(Page page, Page.TextType textType, string pageContent)
		{
			// With LoadPageXml off, no text is made; callers store a null Svg, which PageXml later
			// treats as a page to process again.
			if (!this.LoadPageXml)
			{
				return null;
			}

			Doc doc = this.Doc;
			if (doc == null)
			{
				throw new NullReferenceException(null);
			}
			string oldoffset = null;
			try
			{
				// Contents is swapped for the supplied content only while the text is extracted;
				// the finally block restores the old value even if extraction throws.
				if (pageContent != null)
				{
					oldoffset = doc.GetInfo(page.ID, ConstantStrings.dictionaryKeyContents);
					doc.SetInfo(page.ID, ConstantStrings.dictionaryKeyContents, pageContent);
				}
				int method = 0;
				switch (textType)
				{
				case Page.TextType.RawText:
					method = ObjectMethod.ContentAsText;
					break;
				case Page.TextType.Svg:
					method = ObjectMethod.ContentAsSvg;
					break;
				case Page.TextType.SvgPlus:
					method = ObjectMethod.ContentAsSvgPlus;
					break;
				case Page.TextType.SvgPlus2:
					method = ObjectMethod.ContentAsSvgPlus2;
					break;
				case Page.TextType.Text:
				// Text and any unlisted type return an empty string that is not counted against
				// the budget.
				default:
					return new CompressibleString("");
				}
				// All pages share 10 * 1024 * 1024 = 10,485,760 units of length. With 9,000,000
				// already stored, the next page may use 1,485,760; once the total reaches the
				// limit, the page gets 0. While no page is stored, the full budget applies.
				int available = 10 * 1024 * 1024;
				if (this.pageXmlData.Count > 0)
				{
					available = (totalPageXmlLength >= (10 * 1024 * 1024)) ? 0 : ((10 * 1024 * 1024) - totalPageXmlLength);
				}
				// The remaining budget goes in as the last argument, and the page is kept
				// reachable until this call through its mIndirectObject has returned.
				CompressibleString svg = page.mIndirectObject.get_PropCompressibleString(method, pageTextParams.Flags, 0, available);
				GC.KeepAlive(page);
				// Reaching the budget means overflow. On the first overflow, every stored string
				// is compressed and the total is pinned at int.MaxValue. Later calls then get a
				// budget of 0 while pages exist, so they land in this branch again. The string
				// just made is not stored yet, so it is not compressed here.
				if (svg.Length >= available)
				{
					if (totalPageXmlLength < (10 * 1024 * 1024))
					{
						foreach (KeyValuePair<int, PageXmlData> kvp in pageXmlData)
						{
							if (kvp.Value.Svg != null)
							{
								kvp.Value.Svg.Compress();
							}
						}
					}
					// indicate overflow!
					totalPageXmlLength = int.MaxValue;
				}
				else
				{
					totalPageXmlLength += (int)svg.Length;
				}
				return svg;
			}
			finally
			{
				if (oldoffset != null)
				{
					doc.SetInfo(page.ID, ConstantStrings.dictionaryKeyContents, oldoffset);
				}
			}
		}


		private Tuple<IndirectObject, Atom> GetResource(int resourceHolderID, int pageID, string type, string name)
		{
			// The key is the stream ID and the type, such as 17 joined to the type name by an
			// underscore; the holder is not part of it, so calls with the same stream and type
			// share one map whichever holder they pass.
			string key = string.Format("{0}_{1}", pageID, type);
			Dictionary<string, Tuple<IndirectObject, Atom>> dictionary;
			if (!resCache.TryGetValue(key, out dictionary))
			{
				dictionary = GetResourceDictionary(resourceHolderID, pageID, type);
				resCache[key] = dictionary;
			}
			Tuple<IndirectObject, Atom> result = null;
			// An unknown name gives null; because the whole map is cached, the miss is answered
			// from the cache next time.
			dictionary.TryGetValue(name, out result);
			return result;
		}

		private Dictionary<string, Tuple<IndirectObject, Atom>> GetResourceDictionary(int resourceHolderID, int pageID, string type)
		{
			// The holder must be a Page or the cast throws; each entry keeps both the resolved
			// object and the original atom.
			Page resourceHolder = (Page)doc.ObjectSoup[resourceHolderID];
			IDictionary<string, Atom> map = resourceHolder.GetResourceMap(pageID, type);
			Dictionary<string, Tuple<IndirectObject, Atom>> dictionary = new Dictionary<string, Tuple<IndirectObject, Atom>>(map.Count);
			foreach (KeyValuePair<string, Atom> kvp in map)
			{
				dictionary[kvp.Key] = new Tuple<IndirectObject, Atom>(resourceHolder.ResolveObj(kvp.Value), kvp.Value);
			}
			return dictionary;
		}
		#endregion



		#region STATIC_PUBLIC_METHODS
		internal static string GetCommand(string op)
		{
			// Returns the text after the last delimiter, which is the operator of a content
			// fragment: "0 0 Td" gives "Td", "(Hi) Tj" gives "Tj", "Tj" alone comes back
			// unchanged, and "(x)", which ends in a delimiter, gives an empty string.
			int n = op.LastIndexOfAny(new char[] { ' ', ')', '>', ']', '\t', '\n', '\r', '\f', '\0' });
			if (n < 0)
			{
				return op;
			}
			return op.Substring(n + 1);
		}
		#endregion
	}
}
