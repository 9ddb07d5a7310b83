/*
 * Extracts each page's content as SVG-style text from a Doc and stores it by page number, for
 * later XML access and resource lookup. The AddPages overloads check page ranges and may run a
 * one-time preflight that reloads the document when a page has layers. They then call AddPage,
 * which can de-inline images, regenerate font Unicode maps and flatten the page before GetContents
 * extracts its text. GetContents keeps one running length counter across all stored pages, so
 * together they stay within a 10*1024*1024 budget. Option setters must be called before the first
 * Add*() call, and PageXml requires some Add*() call to have completed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace WebAlvetor.ABCpdf10.Operations
{
    using WebAlvetor.ABCpdf14;
    using WebAlvetor.ABCpdf14.Internal;

    /// <summary>
    /// Object to hold the extracted content of a document.
    /// </summary>
    [System.ComponentModel.Category("Component"),
    System.ComponentModel.Description("Object to hold the extracted content of a document.")]
    public sealed class PageContents : object
    {
        /// <summary>
        /// Re-extracts pages whose Svg is null before returning the map. The done check comes after
        /// that step, so an object on which no Add*() method has run throws here.
        /// </summary>
        internal IDictionary<int, PageContents.PageXmlData> PageXml
        {
            get
            {
                // Pages that had not been processed by any Add*() call (including preflight)
                List<int> unprocessedPages = null;
                foreach (KeyValuePair<int, PageContents.PageXmlData> pair in this.pageXmlData)
                {
                    // Page numbers are collected first and added after the loop, because AddPage
                    // writes to pageXmlData and a SortedDictionary cannot be changed while it is
                    // being enumerated.
                    if (pair.Value.Svg == null)
                    {
                        if (unprocessedPages == null)
                        {
                            unprocessedPages = new List<int>();
                        }
                        unprocessedPages.Add(pair.Key);
                    }
                }
                if (unprocessedPages != null)
                {
                    for (int i = 0; i < unprocessedPages.Count; i++)
                    {
                        // AddPages(int) checks the number against the current page count again, so
                        // a stored page beyond that count throws here.
                        this.AddPages(unprocessedPages[i]);
                    }
                }
                if (!this.done)
                {
                    throw PDFException.Create("PageXml: Add*() methods must be called before trying to access XML.");
                }
                return this.pageXmlData;
            }
        }

        internal bool Flatten
        {
            get
            {
                return this.flatten;
            }
            set
            {
                this.flatten = value;
            }
        }

        /// <summary>
        /// When true (the default), AddPage de-inlines a page's images if HasXImages finds a Do
        /// operator in its layers or Form XObjects.
        /// </summary>
        internal bool ExternalizeImages
        {
            get
            {
                return this.xImages;
            }
            set
            {
                // Once any page is stored, changing the value throws, but setting the same value
                // again is allowed. The other option setters below follow the same rule.
                if (this.xImages != value && this.pageXmlData.Count > 0)
                {
                    throw PDFException.Create("ExternalizeImages: Must be set before Add*().");
                }
                this.xImages = value;
            }
        }

        /// <summary>
        /// Off by default. When on, the first AddPages(start, end) call runs RunPreflight, and it
        /// runs only once; AddLayers never triggers it.
        /// </summary>
        internal bool Preflight
        {
            get
            {
                return this.doPreflight;
            }
            set
            {
                if (this.doPreflight != value && this.pageXmlData.Count > 0)
                {
                    throw PDFException.Create("Preflight: Must be set before Add*().");
                }
                this.doPreflight = value;
            }
        }

        internal bool PreflightDone
        {
            get
            {
                return this.preflightDone;
            }
        }

        /// <summary>
        /// Forwarded to atomizeOps, whose Flags go into every extraction; AddPage and HasXImages
        /// also pass it to their resource walks.
        /// </summary>
        public bool IncludeAnnotations
        {
            get
            {
                return this.atomizeOps.IncludeAnnotations;
            }
            set
            {
                if (this.atomizeOps.IncludeAnnotations != value && this.pageXmlData.Count > 0)
                {
                    throw PDFException.Create("IncludeAnnotations: Must be set before Add*().");
                }
                this.atomizeOps.IncludeAnnotations = value;
            }
        }

        internal bool IncludeImages
        {
            get
            {
                return this.atomizeOps.IncludeImages;
            }
            set
            {
                if (this.atomizeOps.IncludeImages != value && this.pageXmlData.Count > 0)
                {
                    throw PDFException.Create("IncludeImages: Must be set before Add*().");
                }
                this.atomizeOps.IncludeImages = value;
            }
        }

        public bool IncludeColor
        {
            get
            {
                return this.atomizeOps.IncludeColors;
            }
            set
            {
                if (this.atomizeOps.IncludeColors != value && this.pageXmlData.Count > 0)
                {
                    throw PDFException.Create("IncludeColor: Must be set before Add*().");
                }
                this.atomizeOps.IncludeColors = value;
            }
        }

        /// <summary>
        /// On by default. AddPage then calls RegenerateToUnicode on every font object among the
        /// page's font resources before extracting the page.
        /// </summary>
        public bool RegenerateUnicode
        {
            get
            {
                return this.regenerateUnicode;
            }
            set
            {
                if (this.regenerateUnicode != value && this.pageXmlData.Count > 0)
                {
                    throw PDFException.Create("RegenerateUnicode: Must be set before Add*().");
                }
                this.regenerateUnicode = value;
            }
        }

        internal Doc Doc
        {
            get
            {
                return this.doc;
            }
        }

        internal bool ExcludeInlineImageOperators
        {
            get
            {
                return this.atomizeOps.ExcludeInlineImageOperators;
            }
            set
            {
                if (this.atomizeOps.ExcludeInlineImageOperators != value && this.pageXmlData.Count > 0)
                {
                    throw PDFException.Create("ExcludeInlineImageOperators: Must be set before Add*().");
                }
                this.atomizeOps.ExcludeInlineImageOperators = value;
            }
        }

        internal bool ExcludeNonClippingPathOperators
        {
            get
            {
                return this.atomizeOps.ExcludeNonClippingPathOperators;
            }
            set
            {
                if (this.atomizeOps.ExcludeNonClippingPathOperators != value && this.pageXmlData.Count > 0)
                {
                    throw PDFException.Create("ExcludeNonClippingPathOperators: Must be set before Add*().");
                }
                this.atomizeOps.ExcludeNonClippingPathOperators = value;
            }
        }

        /// <summary>
        /// PageContents constructor.
        /// </summary>
        /// <param name="doc">The document being processed.</param>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("PageContents constructor.")]
		public PageContents(Doc doc)
		{
			if (doc == null)
			{
				throw PDFException.Transcode(new ArgumentNullException("Null encountered"), false);
			}
			// All other state comes from the field initialisers: flatten, xImages and
			// regenerateUnicode are on, and preflight is off.
			this.doc = doc;
		}

		/// <summary>
		/// Extracts the page with the combined content of the given layers passed to GetContents as
		/// an override, and stores the result under the page number, replacing any earlier entry.
		/// Because that entry has a non-null Svg, a later AddPage for the same page returns without
		/// extracting it again.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "page")]
		public void AddLayers(Objects.Page page, Objects.Layer[] layers)
		{
			// page.Ms/Contents wipeout, add layer content in instead
			string layerContents = Objects.Page.LayersToContents(layers);

			CompressibleString contents = this.GetContents(page, Objects.Page.TextType.SvgPlus2, layerContents);

			this.pageXmlData[page.PageNumber] = new PageContents.PageXmlData(page.ID, contents);

			this.done = true;
		}

		public void AddPages()
		{
			// For a document with no pages nothing is extracted, but done is still set, so PageXml
			// then returns an empty map.
			int pageCount = this.doc.PageCount;
            if (pageCount > 0)
            {
                this.AddPages(1, pageCount);
            }
			this.done = true;
		}

		public void AddPages([SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int")] int pageNumber)
		{
			int pageCount = this.doc.PageCount;
			if (pageNumber < 1 || pageNumber > pageCount)
			{
				throw PDFException.Transcode(
					new ArgumentOutOfRangeException(
						nameof(pageNumber),
						pageNumber,
						"Page number must be >= 1 and <= total page count."),
					false);
			}
            this.AddPages(pageNumber, pageNumber);
            this.done = true;
		}

		public void AddPages(
			[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int")] int startPageNumber,
			[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int")] int endPageNumber)
		{
			int pageCount = this.doc.PageCount;
			// Both bounds are 1-based and inclusive. For a 5-page document, (2, 4) extracts pages
			// 2, 3 and 4, while (4, 2) and (1, 6) both throw.
			if (startPageNumber < 1 || startPageNumber > pageCount)
			{
				throw PDFException.Transcode(
					new ArgumentOutOfRangeException(
						nameof(startPageNumber),
						startPageNumber,
						"Page number must be >= 1 and <= total page count."),
					false);
			}
			if (endPageNumber < startPageNumber || endPageNumber > pageCount)
			{
				throw PDFException.Transcode(
					new ArgumentOutOfRangeException(
						nameof(endPageNumber),
						endPageNumber,
						"Page number must be >= start page and <= total page count."),
					false);
			}

			// Preflight happens before the first page is extracted, because it may reload the
			// whole document.
			if (this.doPreflight && !this.preflightDone)
			{
				this.RunPreflight();
			}

			for (int pageNumber = startPageNumber; pageNumber <= endPageNumber; pageNumber++)
			{
				this.AddPage(pageNumber);
            }

            this.done = true;
		}

		/// <summary>
		/// Scans the pages in order and stops at the first layer that is an Objects.Layer. Only
		/// when one is found does it reload the document from its own data.
		/// </summary>
		private void RunPreflight()
		{
			// Set before the scan, so a failure below is not retried by later AddPages calls.
			this.preflightDone = true;

			// Check whether any pages have Layers
			bool hasLayers = false;
			for (int pageNumber = 1, n = this.doc.PageCount; pageNumber <= n; pageNumber++)
			{
				this.doc.PageNumber = pageNumber;
				Objects.Page page = (Objects.Page)this.doc.ObjectSoup[this.doc.Page];
				foreach (Objects.StreamObject layer in page.GetLayers())
				{
					if (layer is Objects.Layer)
					{
						hasLayers = true;
						break;
					}
				}
				if (hasLayers)
				{
					break;
				}
			}
			if (hasLayers)
			{
				// Put everything back for the user
				bool preLinearize = this.doc.SaveOptions.Linearize;
				bool preRemap = this.doc.SaveOptions.Remap;
				bool preFlipOrigin = this.doc.TopDown;
				UnitType preUnits = this.doc.Units;
				string preDocString = this.doc.String;
				string preEncStringString = this.doc.Encryption.String;
				int prePageNumber = this.doc.PageNumber;
				int preLayer = this.doc.Layer;
				string preRectString = this.doc.Rect.String;
				string prePosString = this.doc.Pos.String;
				try
				{
					// The data produced by GetData and read back in is therefore made without
					// encryption, linearization or remapping.
					this.doc.Encryption.Type = 0;
					this.doc.SaveOptions.Linearize = false;
					this.doc.SaveOptions.Remap = false;
					this.doc.Read(this.doc.GetData());
				}
				finally
				{
					this.doc.SaveOptions.Linearize = preLinearize;
					this.doc.SaveOptions.Remap = preRemap;
					this.doc.TopDown = preFlipOrigin;
					this.doc.Units = preUnits;
					this.doc.String = preDocString;
					this.doc.Encryption.String = preEncStringString;
					this.doc.PageNumber = prePageNumber;
					this.doc.Layer = preLayer;
					this.doc.Rect.String = preRectString;
					this.doc.Pos.String = prePosString;
				}
			}
		}

		/// <summary>
		/// Extracts one page unless it already has content. The order matters: images are
		/// de-inlined, fonts regenerated and the page flattened before GetContents runs, so the
		/// stored text reflects those edits.
		/// </summary>
		private void AddPage(int pageNumber)
		{
			PageContents.PageXmlData pageData;
			// For a missing key, TryGetValue leaves pageData as the default struct, whose Svg is
			// null. An absent page and an invalidated page therefore both go on to extraction.
			this.pageXmlData.TryGetValue(pageNumber, out pageData);
			if (pageData.Svg != null)
			{
				// We've already processed it
				return;
			}

			this.doc.PageNumber = pageNumber;
			Objects.Page page = (Objects.Page)this.doc.ObjectSoup[this.doc.Page];
			// xImages is checked first so that HasXImages, which itself flattens the page, runs
			// only when externalizing is on.
			if (this.xImages && this.HasXImages(page))
			{
				page.DeInline(true);
			}
			if (this.regenerateUnicode)
			{
				// The same visitedResources set is passed for every page this object processes.
				foreach (Atoms.Atom fontRef in page.GetResourcesByType("Font", this.IncludeAnnotations, true, true, true, this.visitedResources))
				{
					Objects.FontObject font = page.ResolveObj(fontRef) as Objects.FontObject;
					if (font != null)
					{
						font.RegenerateToUnicode();
					}
				}
			}
			if (this.flatten)
			{
				page.Flatten(true, false);
			}
			// Passing null as the override extracts the page's own content.
			pageData = new PageContents.PageXmlData(page.ID, this.GetContents(page, Objects.Page.TextType.SvgPlus2, null));
			this.pageXmlData[pageNumber] = pageData;
		}

		/// <summary>
		/// Clears a stored page's content so the next PageXml access re-extracts it. Its length is
		/// given back to the budget unless the counter is pinned at int.MaxValue. Unknown pages and
		/// pages already cleared are ignored.
		/// </summary>
		internal void InvalidatePage(int pageNumber)
		{
			PageContents.PageXmlData page;
			if (!this.pageXmlData.TryGetValue(pageNumber, out page))
			{
				return;
			}
			if (page.Svg == null)
			{
				return;
			}
			if (this.currentSvgLength < int.MaxValue)
			{
				this.currentSvgLength -= (int)page.Svg.Length;
			}
			page.Svg = null;
			// PageXmlData is a struct, so the changed copy must be written back into the
			// dictionary.
			this.pageXmlData[pageNumber] = page;
		}

		/// <summary>
		/// Returns true when any layer of the flattened page, or any Form XObject among its XObject
		/// resources, contains a Do operator according to HasDO.
		/// </summary>
		private bool HasXImages(Objects.Page p)
		{
			// Drawn images are for sure covered by IncludeImages; this covers weird cases like those drawn inside annotations.
			p.Flatten(true, false);

			foreach (Objects.StreamObject layer in p.GetLayers())
			{
				if (layer.Decompress() && HasDO(layer.GetData()))
				{
					return true;
				}
			}

			foreach (Atoms.Atom xObjectRef in p.GetResourcesByType("XObject", this.IncludeAnnotations, true, true, true, this.visitedXObjects))
			{
				Objects.StreamObject xObject = p.ResolveObj(xObjectRef) as Objects.StreamObject;
				if (xObject != null)
				{
					string subType = Atoms.Atom.GetName(p.Resolve(Atoms.Atom.GetItem(xObject.Atom, "Subtype")));
					if (subType != null && subType == "Form" && xObject != null && xObject.Decompress() && HasDO(xObject.GetData()))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Finds each "Do" in the raw bytes and reads a 16-byte window from it. If the window
		/// starts with "Do" and a NUL, 6 characters are skipped, otherwise 2. A match counts when
		/// the next character is whitespace and the trimmed rest is empty or starts with a digit.
		/// For example, "Do\n0 0 m" trims to "0 0 m" and returns true, while "/Dog" fails at 'g'.
		/// </summary>
		private static bool HasDO(byte[] content)
		{
			// The start++ moves one byte past each match, so the next search does not find the
			// same Do again.
			for (int start = 0; start >= 0; start++)
			{
				start = Utilities.IndexOf(content, "Do", start, content.Length - start);
				// A match with fewer than 16 bytes left ends the whole scan, not just that match.
				if (start < 0 || content.Length - start < 16)
				{
					break;
				}
				string check = System.Text.Encoding.ASCII.GetString(content, start, 16);
				if (check.StartsWith("Do\0"))
				{
					check = check.Substring(6);
				}
				else
				{
					check = check.Substring(2);
				}
				if (char.IsWhiteSpace(check[0]))
				{
					check = check.Trim();
					if (check.Length == 0 || char.IsNumber(check[0]))
					{
						return true;
					}
				}
			}
			return false;
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "page")]
		private CompressibleString GetContents(Objects.Page page, Objects.Page.TextType textType, string contentsOverride)
		{
			Doc doc = this.Doc;
			if (doc == null)
			{
				throw new NullReferenceException("Doc not set.");
			}

			string contentsOld = null;
			try
			{
				// We copy everything so we can set this and use it
				if (contentsOverride != null)
				{
					// The previous value is restored in finally. If GetInfo returns null, there is
					// nothing to restore and the override stays set.
					contentsOld = doc.GetInfo(page.ID, "WCDeInlineXTmp");
					doc.SetInfo(page.ID, "WCDeInlineXTmp", contentsOverride);
				}

				int ourMethod = 0;
				switch (textType)
				{
				case Objects.Page.TextType.RawText: ourMethod = ObjectMethod.ContentAsText; break;
				case Objects.Page.TextType.Svg: ourMethod = ObjectMethod.ContentAsSvg; break;
				case Objects.Page.TextType.SvgPlus: ourMethod = ObjectMethod.ContentAsSvgPlus; break;
				case Objects.Page.TextType.SvgPlus2: ourMethod = ObjectMethod.ContentAsSvgPlus2; break;
				default:
					// Any other text type yields an empty string and leaves currentSvgLength
					// unchanged.
					return new CompressibleString(string.Empty);
				}

				// Limit the size of the returned value across multiple stored values
				int maxLength = 10 * 1024 * 1024;
				// With no page stored, the full budget is granted; otherwise what the stored pages
				// leave of it.
				if (this.pageXmlData.Count > 0)
				{
					// Example: with 4,000,000 already counted, the cap is 10,485,760 - 4,000,000 =
					// 6,485,760. Once the counter reaches 10,485,760 or is int.MaxValue, the cap
					// is 0.
					maxLength = this.currentSvgLength >= maxLength ? 0 : (maxLength - this.currentSvgLength);
				}

				CompressibleString result = page.mIndirectObject.get_PropCompressibleString(ourMethod, this.atomizeOps.Flags, 0, maxLength);
				// Keeps page reachable until the call on its inner indirect object has returned.
				GC.KeepAlive(page);
				// A result that reaches the cap means the budget is used up. Stored results are
				// compressed once, which is skipped when the counter is already past the budget.
				// The counter is then pinned at int.MaxValue, so every later call gets a cap of 0
				// and InvalidatePage stops subtracting.
				if (result.Length >= maxLength)
				{
					if (this.currentSvgLength < 10 * 1024 * 1024)
					{
						// Compress all the existing results since we won't be using them
						foreach (var pair in this.pageXmlData)
						{
							if (pair.Value.Svg != null)
							{
								pair.Value.Svg.Compress();
							}
						}
					}
					this.currentSvgLength = int.MaxValue;
				}
				else
				{
					// This might overflow a bit, but only a bit
					this.currentSvgLength += (int)result.Length;
				}
				return result;
			}
			finally
			{
				if (contentsOld != null)
				{
					doc.SetInfo(page.ID, "WCDeInlineXTmp", contentsOld);
				}
			}
		}

		/// <summary>
		/// Looks for a named resource of the given type first among the resources of the stream
		/// streamID, then among the page's own resources. Returns the resolved object paired with
		/// the atom that refers to it, or null if neither has it.
		/// </summary>
		internal Tuple<Objects.IndirectObject, Atoms.Atom> GetResourceFromPage(int pageID, int streamID, string type, string name)
		{
			// First search in the annotation/xobject
			Tuple<Objects.IndirectObject, Atoms.Atom> result = this.FindInMap(pageID, streamID, type, name);
			if (result != null)
			{
				return result;
			}

			// Next search in the page
			return this.FindInMap(pageID, pageID, type, name);
		}

		private Tuple<Objects.IndirectObject, Atoms.Atom> FindInMap(int pageID, int streamID, string type, string name)
		{
			// Keys look like "R#12#Font" and do not include pageID, so lookups with the same
			// stream ID and type share one map whichever page they pass. Each map is built on its
			// first lookup.
			string cacheName = string.Format(CultureInfo.InvariantCulture, "R#{0}#{1}", streamID, type);
			Dictionary<string, Tuple<Objects.IndirectObject, Atoms.Atom>> map;
			if (!this.pathResourceCache.TryGetValue(cacheName, out map))
			{
				// Not in the cache, load
				map = this.CreateResourceMapCache(pageID, streamID, type);
				this.pathResourceCache[cacheName] = map;
			}
			Tuple<Objects.IndirectObject, Atoms.Atom> result = null;
			map.TryGetValue(name, out result);
			return result;
		}

		private Dictionary<string, Tuple<Objects.IndirectObject, Atoms.Atom>> CreateResourceMapCache(int pageID, int streamID, string type)
		{
			// Each atom is resolved once here, so later lookups return the cached object directly.
			Objects.Page page = (Objects.Page)this.doc.ObjectSoup[pageID];
			IDictionary<string, Atoms.Atom> resourceMap = page.GetResourceMap(streamID, type);
			Dictionary<string, Tuple<Objects.IndirectObject, Atoms.Atom>> result 
				= new Dictionary<string, Tuple<Objects.IndirectObject, Atoms.Atom>>(resourceMap.Count);
			foreach (KeyValuePair<string, Atoms.Atom> pair in resourceMap)
			{
				result[pair.Key] = new Tuple<Objects.IndirectObject, Atoms.Atom>(page.ResolveObj(pair.Value), pair.Value);
			}
			return result;
		}

		/// <summary>
		/// Returns the text after the last space, closing bracket, tab, line break, form feed or
		/// NUL. For example, "0 0 m" gives "m" and "(Hi) Tj" gives "Tj", while "BT", which has none
		/// of these characters, is returned whole.
		/// </summary>
		internal static string GetCommand(string op)
		{
			int index = op.LastIndexOfAny(new char[] { ' ', ')', '>', ']', '\t', '\n', '\r', '\f', '\0' });
			if (index < 0)
			{
				return op;
			}
			return op.Substring(index + 1);
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Doc doc;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool done;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool flatten = true;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool xImages = true;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool doPreflight;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool preflightDone;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ABCpdf14.Internal.PageTextParams atomizeOps = new ABCpdf14.Internal.PageTextParams(true, true, true, true, true);
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool regenerateUnicode = true;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private HashSet<int> visitedResources = new HashSet<int>();

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private HashSet<int> visitedXObjects = new HashSet<int>();

		// Maps streamID plus resource type to [resource name to the resource object and its path]
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Dictionary<string, Dictionary<string, Tuple<Objects.IndirectObject, Atoms.Atom>>> pathResourceCache = new Dictionary<string, Dictionary<string, Tuple<Objects.IndirectObject, Atoms.Atom>>>();
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private SortedDictionary<int, PageContents.PageXmlData> pageXmlData = new SortedDictionary<int, PageContents.PageXmlData>();

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int currentSvgLength;

		internal struct PageXmlData
		{
			public PageXmlData(int pageId, CompressibleString svg)
			{
				this.PageId = pageId;
				this.Svg = svg;
			}

			public int PageId;
			public CompressibleString Svg;
		}
	}
}
