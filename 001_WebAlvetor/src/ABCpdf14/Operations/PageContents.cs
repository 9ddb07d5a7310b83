using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
#if (NET6_0_OR_GREATER && WINDOWS_BUILD)
#endif
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// ABCpdf internal use PageContents object.
	/// </summary>
	[Category("Component"), Description("Object to hold the extracted content of a document.")] 
	public sealed class PageContents
	{
		/// <summary>
		/// PageContents constructor.
		/// </summary>
		/// <param name="doc">The document object.</param>
		[Category("Settings"), Description("PageContents constructor.")] 
		public PageContents(Doc doc)
		{
            if (doc == null)
            {
                throw PDFException.Transcode(new ArgumentNullException("doc"), true);
            }
			this.mDoc = doc;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Doc mDoc;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mLoadPageXml = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool LoadPageXml
		{
			get { return mLoadPageXml; }
			set { mLoadPageXml = value; }
		}

		/// <summary>
		/// The document object.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Doc Doc
		{
            get { return this.mDoc; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SortedDictionary<int, PageXmlData> mPageXml = new SortedDictionary<int, PageXmlData>();
		/// <summary>
		/// The dictionary holding the pages and their PageText XML.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal IDictionary<int, PageXmlData> PageXml
		{
			get
			{
				List<int> lIds = null;
				foreach (var p in this.mPageXml)
				{
					if (p.Value.Svg != null)
					{
						continue;
					}
					if (lIds == null)
					{
						lIds = new List<int>();
					}
					lIds.Add(p.Key);
				}
				if (lIds != null)
				{
					for (int i = 0; i < lIds.Count; i++)
					{
						this.AddPages(lIds[i]);
					}
				}
				if (!this.mPreprocessed)
				{
					throw PDFException.Create(SR.PageContentsNotPreprocessed);
				}
				return this.mPageXml;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SortedDictionary<int, Layer[]> PageLayers = new SortedDictionary<int, Layer[]>();

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mFlatten = true;
		/// <summary>
		/// Gets or sets a value indicating whether the document should be flattened.
		/// </summary>
		/// <value>
		/// Default value is true.
		/// </value>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool Flatten
		{
			get { return this.mFlatten; }
			set { this.mFlatten = value; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mExternalizeImages = true;
		/// <summary>
		/// Gets or sets a value indicating whether inline images and resources should be externalized.
		/// </summary>
		/// <value>
		/// Default value is true.
		/// </value>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool ExternalizeImages
		{
			get { return this.mExternalizeImages; }
			set
			{
				if (this.mExternalizeImages != value && this.mPageXml.Count > 0)
				{
					throw PDFException.Create(SR.PageContentsDeinlineProperty);
				}
				this.mExternalizeImages = value;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mPreflight = false;
		/// <summary>
		/// Gets or sets a value indicating whether the document should be preflighted (Preflight procedures have no effect when Preflight is false).
		/// </summary>
		/// <value>
		/// Default value is false.
		/// </value>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool Preflight
		{
			get { return this.mPreflight; }
			set
			{
				if (this.mPreflight != value && this.mPageXml.Count > 0)
				{
					throw PDFException.Create(SR.PageContentsPreflightProperty);
				}
				this.mPreflight = value;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mPreflightDone;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool PreflightDone
		{
			get { return this.mPreflightDone; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the page text should include annotation text.
		/// </summary>
		/// <value>
		/// Default value is true.
		/// </value>
		public bool IncludeAnnotations
		{
			get { return this.mTextParams.IncludeAnnotations; }
			set
			{
				if (this.mTextParams.IncludeAnnotations != value && this.mPageXml.Count > 0)
				{
					throw PDFException.Create(SR.PageContentsIncludeAnnotationsProperty);
				}
				this.mTextParams.IncludeAnnotations = value;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool IncludeImages
		{
			get { return this.mTextParams.IncludeImages; }
			set
			{
				if (this.mTextParams.IncludeImages != value && this.mPageXml.Count > 0)
				{
					throw PDFException.Create(SR.PageContentsIncludeImagesProperty);
				}
				this.mTextParams.IncludeImages = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the page text should include color operators.
		/// </summary>
		/// <value>
		/// Default value is true.
		/// </value>
		public bool IncludeColor
		{
			get { return this.mTextParams.IncludeColors; }
			set
			{
				if (this.mTextParams.IncludeColors != value && this.mPageXml.Count > 0)
				{
					throw PDFException.Create(SR.PageContentsIncludeColorProperty);
				}
				this.mTextParams.IncludeColors = value;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool ExcludeInlineImageOperators
		{
			get { return this.mTextParams.ExcludeInlineImageOperators; }
			set
			{
				if (this.mTextParams.ExcludeInlineImageOperators != value && this.mPageXml.Count > 0)
				{
					throw PDFException.Create(SR.ExcludeInlineImageOperatorsProperty);
				}
				this.mTextParams.ExcludeInlineImageOperators = value;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool ExcludeNonClippingPathOperators
		{
			get { return this.mTextParams.ExcludeNonClippingPathOperators; }
			set
			{
				if (this.mTextParams.ExcludeNonClippingPathOperators != value && this.mPageXml.Count > 0)
				{
					throw PDFException.Create(SR.ExcludeNonClippingPathOperatorsProperty);
				}
				this.mTextParams.ExcludeNonClippingPathOperators = value;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mRegenerateUnicode = true;
		/// <summary>
		/// Gets or sets a value indicating whether the ToUnicode for the fonts used on this page should be re-generated.
		/// </summary>
		/// <value>
		/// Default value is true.
		/// </value>
		public bool RegenerateUnicode
		{
			get { return this.mRegenerateUnicode; }
			set
			{
				if (this.mRegenerateUnicode != value && this.mPageXml.Count > 0)
				{
					throw PDFException.Create(SR.PageContentsRegenerateUnicodeProperty);
				}
				this.mRegenerateUnicode = value;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private HashSet<int> mEncounteredStreamIDs = new HashSet<int>();
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal HashSet<int> CompressedObjectIDs = new HashSet<int>();
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mUniqueStreams = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool UniqueStreams
		{
			get { return this.mUniqueStreams; }
			set
			{
				if (this.mUniqueStreams != value && this.mPageXml.Count > 0)
				{
#pragma warning disable 612 
					throw PDFException.Create(SR.PageContentsUniqueStreams);
#pragma warning restore 612
				}
				this.mUniqueStreams = value;
			}
		}

		/// <summary>
		/// Adds layers to the contents tree.
		/// </summary>
		/// <param name="page">The page object.</param>
		/// <param name="layers">The layers.</param>
		public void AddLayers(Page page, Layer[] layers)
		{
			CompressibleString str = this.GetPageXml(page, Page.TextType.SvgPlus2, Page.LayersToContents(layers));
			this.mPageXml[page.PageNumber] = new PageXmlData(page.ID, str);
			this.PageLayers[page.PageNumber] = layers;
			this.mPreprocessed = true;
		}

		/// <summary>
		/// Adds all the pages to the contents tree, if not already added.
		/// </summary>
		public void AddPages()
		{
			int pageCount = this.mDoc.PageCount;
			if (pageCount > 0)
			{
				this.AddPages(1, pageCount);
			}
			this.mPreprocessed = true;
		}

		/// <summary>
		/// Adds the specified page to the contents tree, if not already added.
		/// </summary>
		/// <param name="pageNumber">The page number.</param>
		public void AddPages(int pageNumber)
		{
			if (pageNumber < 1 || pageNumber > this.mDoc.PageCount)
			{
                throw PDFException.Transcode(new ArgumentOutOfRangeException("pageNumber", pageNumber, SR.DocPageNumberOutOfRange), true);
			}
			this.AddPages(pageNumber, pageNumber);
			this.mPreprocessed = true;
		}

		/// <summary>
		/// Adds the specified page range to the contents tree, if not already added.
		/// </summary>
		/// <param name="startPageNumber">The starting page number.</param>
		/// <param name="endPageNumber">The ending page number.</param>
		public void AddPages(int startPageNumber, int endPageNumber)
		{
            int pageCount = this.mDoc.PageCount;
			if (startPageNumber < 1 || startPageNumber > pageCount)
			{
				throw PDFException.Transcode(new ArgumentOutOfRangeException("startPageNumber", startPageNumber, SR.DocPageNumberOutOfRange), true);
			}
			if (endPageNumber < startPageNumber || endPageNumber > pageCount)
			{
                throw PDFException.Transcode(new ArgumentOutOfRangeException("endPageNumber", endPageNumber, SR.DocEndPageNumberOutOfRange), true);
			}
			if (this.mPreflight && !this.mPreflightDone)
			{
				this.mPreflightDone = true;
				PageContentUtilities.DoPreflight(this.mDoc);
			}
			for (int i = startPageNumber; i <= endPageNumber; i++)
			{
				this.PopulatePageContent(i);
			}
			this.mPreprocessed = true;
		}

		private void PopulatePageContent(int pageNumber)
		{
			if (!this.PageLayers.ContainsKey(pageNumber))
			{
				this.PageLayers[pageNumber] = null;
			}

			PageXmlData pdata;
			if (this.mPageXml.TryGetValue(pageNumber, out pdata) && pdata.Svg != null)
			{
				return;
			}
            
			bool deInline = this.mExternalizeImages;
			this.mDoc.PageNumber = pageNumber;
			Page page = (Page)this.mDoc.ObjectSoup[mDoc.Page];

            if (deInline && PageContentUtilities.PageNeedsDeInline(page, mTextParams.IncludeAnnotations, mPageIDs))
            {
                page.DeInline(true);
                StreamObject[] lLayers = page.GetLayers();
                if (lLayers.Length == 1 && lLayers[0].Compressed)
                {
                    CompressedObjectIDs.Add(lLayers[0].ID);
                }
            }

            if (this.mRegenerateUnicode)
            {
                ISet<Atom> fontAtoms = page.GetResourcesByType("Font", mTextParams.IncludeAnnotations, true, true, true, mFontIDs);
                foreach (Atom fontAtom in fontAtoms)
                {
                    FontObject font = page.ResolveObj(fontAtom) as FontObject;
                    if (font != null)
                    {
                        font.RegenerateToUnicode();
                    }
                }
            }
            
			if (this.mFlatten)
			{
				page.Flatten(true, false);
			}
			if (this.mUniqueStreams)
			{
				StreamObject[] lLayers = page.GetLayers();
				for (int i = 0; i < lLayers.Length; i++)
				{
                    if (!this.mEncounteredStreamIDs.Contains(lLayers[i].ID))
                    {
				        this.mEncounteredStreamIDs.Add(lLayers[i].ID);
                    }
                    else
                    {
					    IndirectObject clone = lLayers[i].Clone();
					    this.Doc.ObjectSoup.Add(clone);
                        ArrayAtom contentsAtom = page.Resolve(Atom.GetItem(page.Atom, "/Contents")) as ArrayAtom;
                        if (contentsAtom != null)
                        {
                            contentsAtom[i] = new RefAtom(clone);
                        }
                        else
                        {
                            Atom.SetItem(page.Atom, "/Contents", new RefAtom(clone));
                        }
                    }
				}
			}

            pdata = new PageXmlData(page.ID, GetPageXml(page, Page.TextType.SvgPlus2, null));
            this.mPageXml[pageNumber] = pdata;
        }
        internal void InvalidatePage(int pageNumber)
        {
            PageXmlData data;
            if (!this.mPageXml.TryGetValue(pageNumber, out data))
            {
                return;
            }
            if (data.Svg == null)
            {
                return;
            }
            if (this.m_CachedPageXmlLength < int.MaxValue)
            {
                this.m_CachedPageXmlLength -= (int)data.Svg.Length;
            }
            data.Svg = null;
            this.mPageXml[pageNumber] = data;
        }

        internal struct PageXmlData
		{
            public PageXmlData(Int32 pageId, CompressibleString svg)
            {
                this.PageId = pageId;
                this.Svg = svg;
            }
            public CompressibleString Svg;
            public Int32 PageId;
		}

        internal Tuple<IndirectObject, Atom> GetResourceFromPage(int pageID, int streamID, string type, string name)
        {
            Tuple<IndirectObject, Atom> info = GetResourceFromPage2(pageID, streamID, type, name);
            if (info != null)
            {
                return info;
            }
            return GetResourceFromPage2(pageID, pageID, type, name);
        }

        private CompressibleString GetPageXml(Page page, Page.TextType textType, string contentsOverride)
        {
            if (!this.LoadPageXml)
            {
                return null;
            }
            Doc doc = this.Doc;
            if (doc == null)
            {
                throw new NullReferenceException("Unexpected null PageCollection over doc");
            }
            string strOrigPageContents32 = null;
            try
            {
                if (contentsOverride != null)
                {
                    strOrigPageContents32 = doc.GetInfo(page.ID, "!ABCPDF32_2740");
                    doc.SetInfo(page.ID, "!ABCPDF32_2740", contentsOverride);
                }
                int method = 0;
                switch (textType)
                {
                    case Page.TextType.RawText: method = ObjectMethod.ContentAsText; break;
                    case Page.TextType.Svg: method = ObjectMethod.ContentAsSvg; break;
                    case Page.TextType.SvgPlus: method = ObjectMethod.ContentAsSvgPlus; break;
                    case Page.TextType.SvgPlus2: method = ObjectMethod.ContentAsSvgPlus2; break;
                    default: return new CompressibleString(string.Empty);
                }
                int maxLength = 10 * 0x100000;
                if (this.mPageXml.Count > 0)
                {
                    maxLength = this.m_CachedPageXmlLength >= maxLength ? 0 : maxLength - this.m_CachedPageXmlLength;
                }
                else
                {
                    maxLength = 10 * 0x100000;
                }
                CompressibleString result = page.mIndirectObject.get_PropCompressibleString(method, this.mTextParams.Flags, 0, maxLength);
                GC.KeepAlive(page);
                if (result.Length >= maxLength)
                {
                    if (this.m_CachedPageXmlLength < 10 * 0x100000)
                    {
                        foreach (var kv in this.mPageXml) 
                        {
                            if (kv.Value.Svg != null)
                            {
                                kv.Value.Svg.Compress();
                            }
                        }
                    }
                    this.m_CachedPageXmlLength = int.MaxValue;
                }
                else
                {
                    this.m_CachedPageXmlLength += (int)result.Length;
                }
                return result;
            }
            finally
            {
                if (strOrigPageContents32 != null)
                {
                    doc.SetInfo(page.ID, "!ABCPDF32_2740", strOrigPageContents32);
                }
            }
        }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mPreprocessed = false; 

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int m_CachedPageXmlLength;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private HashSet<int> mPageIDs = new HashSet<int>();
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private HashSet<int> mFontIDs = new HashSet<int>();
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PageTextParams mTextParams = new PageTextParams(true, true, true, true, true) { DoNotConvertToRGB = true }; // defaults here for API : .NET conversion test consistency

		private Tuple<IndirectObject, Atom> GetResourceFromPage2(int pageID, int streamID, string type, string objectName)
		{
			string bucket = String.Format("{0}.{1}", streamID, type);
			Dictionary<string, Tuple<IndirectObject, Atom>> bucketItems;
			if (!this.mAvailableResourceCache.TryGetValue(bucket, out bucketItems))
			{
				bucketItems = GetResourceFromPage3(pageID, streamID, type);
				this.mAvailableResourceCache[bucket] = bucketItems;
			}
			Tuple<IndirectObject, Atom> result = null;
			bucketItems.TryGetValue(objectName, out result);
			return result;
		}

		private Dictionary<string, Tuple<IndirectObject, Atom>> GetResourceFromPage3(int pageID, int streamID, string type)
		{
			Page page = (Page)this.mDoc.ObjectSoup[pageID];
			IDictionary<string, Atom> resources = page.GetResourceMap(streamID, type);
			Dictionary<string, Tuple<IndirectObject, Atom>> result = new Dictionary<string, Tuple<IndirectObject, Atom>>(resources.Count);
			foreach (var resource in resources)
			{
				result[resource.Key] = new Tuple<IndirectObject, Atom>(page.ResolveObj(resource.Value), resource.Value);
			}
			return result;
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Dictionary<string, Dictionary<string, Tuple<IndirectObject, Atom>>> mAvailableResourceCache = new Dictionary<string, Dictionary<string, Tuple<IndirectObject, Atom>>>();

        internal static string GetCommand(string op)
        {
            // whitespace from https://stackoverflow.com/questions/18892644/remove-leading-spaces-from-text-but-keep-tabs
            // note: excludes escape character, which can get overwhelmed by print type of output wrt showing lots of text as escape char.
            int pos = op.LastIndexOfAny(new char[] { ' ', ')', '>', ']', '\t', '\n', '\r', '\f', '\x000' });
            if (pos < 0)
            {
                return op;
            }
            return op.Substring(pos + 1);
        }
    }

	/// <summary>
	/// A combination a text operation (representing a line of text on a page) and a text fragment 
	/// (representing a text operator that draws text, e.g. Tj), where the fragment and operation 
	/// are known to be overlapping (though the fragment's bounding box is not known beforehand, 
	/// and may be smaller the text operation's, if the ctm applied by the operator fragment makes 
	/// the text shorter than the ctm applied by the line operation). 
	/// </summary>
    internal sealed class PartialDrawTextOperator : TaggedTextItem
	{
		/// <summary>
		/// The text operation corresponding to the partial fragment's line of text.
		/// </summary>
		public TextOperation TextOperation;

		/// <summary>
		/// Flag representing whether the partial operator encapsulates the entire 
		/// corresponding drawTextOperator
		/// </summary>
		public bool IsPartialOperator;

		private PartialDrawTextOperator() { }

		public PartialDrawTextOperator(TextOperation textOp)
		{
			this.TextOperation = textOp;
		}

		/// <summary>
		/// Get the text corresponding to the partial operator
		/// </summary>
		public string Text
		{
			get { return this.TextOperation.Concatenate(Fragments); }
		}

		/// <summary>
		/// Return the list of text fragments contained in this operator
		/// </summary>
		public List<TextFragment> Fragments = new List<TextFragment>();

		/// <summary>
		/// Return the DrawTextOperator corresponding to this operator. 
		/// If the operator is empty, return null.
		/// </summary>
		public DrawTextOperator DrawTextOperator
		{
			get
			{
				if (this.Fragments.Count > 0)
				{
					return this.Fragments[0].DrawTextOperator;
				}
				return null;
			}
		}

		/// <summary>
		/// Return the index of the text fragment in the drawTextOperator TargetFragments list. 
		/// If the operator is empty, return zero.
		/// </summary>
		public int TextSpanIndex
		{
			get
			{
				if (this.Fragments.Count > 0)
				{
					return this.Fragments[0].TextSpanIndex;
				}
				return 0;
			}
		}

		/// <summary>
		/// Return the list of text fragments corresponding to the drawTextOperator's TargetFragments
		/// </summary>
		public List<DrawTextOperator> TextSpan
		{
			get
			{
				if (this.Fragments.Count > 0)
				{
					return this.Fragments[0].DrawTextOperator.TextSpan;
				}
				return null;
			}
		}

        /// <summary>
		/// Unique identifier for the line within the page list of text lines.
		/// </summary>
		public override int PageID
        {
            get
            {
                var ignore = this.DrawTextOperator;
                if (ignore == null)
                {
                    return 0;
                }
                return ignore.PageID;
            }
        }

        /// <summary>
        /// Identifier for the stream that the fragment was found in.
        /// </summary>
        public override int StreamID
        {
            get
            {
                var drawTextOperator = this.DrawTextOperator;
                int objectId = 0;
                if (drawTextOperator != null)
                {
                    int.TryParse(drawTextOperator.StreamID, out objectId);
                }
                return objectId;
            }
        }

        /// <summary>
		/// Zero if the fragment wasn't encapsulated within a Form XObject. 
		/// Otherwise, identifies the Form XObject in the stream which corresponds to the page's Resources dictionary. 
		/// </summary>
        public override int XObjectID
        {
            get
            {
                var drawTextOperator = this.DrawTextOperator;
                if (drawTextOperator == null)
                {
                    return 0;
                }
                if (!TagUtils.IsFormXObject(drawTextOperator.PageContents.Doc, this.StreamID))
                {
                    return 0;
                }

                return this.StreamID;
            }
        }

		/// <summary>
		/// Attempt to add the text fragment to the partial operator. If it corresponds 
		/// exclusively to the known part of the drawTExtOperator encapsulated (i.e. it 
		/// will have the same XObjectID and StreamIndex), and is the next fragment in 
		/// the drawTextOperator, return true. If this is false, the caller should create 
		/// a new PartialDrawTextOperator. 
		/// </summary>
		public bool Add(TextFragment fragment)
		{
			if (this.Fragments.Count == 0)
			{
				this.Fragments.Add(fragment);
				return true;
			}

			var lastFragment = this.Fragments[this.Fragments.Count - 1];
			bool haveSameXObject = fragment.StreamID == lastFragment.StreamID && fragment.StreamOffset == lastFragment.StreamOffset;
			bool haveSequentialSpanIndices = haveSameXObject && fragment.TextSpanIndex == lastFragment.TextSpanIndex + 1;

			if (haveSameXObject && haveSequentialSpanIndices)
			{
				this.Fragments.Add(fragment);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Determine whether the partial operator corresponds to the entire text fragment (i.e. the Draw
		/// text fragment has a single target, and all its fragments are in the partial operator).  In any
		/// case, determine which fragments are 'used' by the PartialOperator (i.e. we will share bounding 
		/// boxes later with these fragments), and establish the TextOperation to which this PartialOperator
		/// corresponds.
		/// </summary>
		/// <param name="fragsInUse"></param>
		public void FinishCreate(HashSet<DrawTextOperator> fragsInUse)
		{
			this.IsPartialOperator = false;

			int numFrags = this.Fragments.Count;
			if (numFrags <= 0)
			{
				return;
			}

			var frag = this.Fragments[0];
			DrawTextOperator dto = frag.DrawTextOperator;
			int numFragsOfDTO = (dto.TextSpan != null) ? dto.TextSpan.Count : 1;
			this.IsPartialOperator = numFrags != numFragsOfDTO;

			if (!this.IsPartialOperator)
			{
				// no partial frags
				return;
			}

			var lastFrag = this.Fragments[this.Fragments.Count - 1];
			dto = frag.DrawTextOperator;
			// need to determine whether this entire operator has been consumed by another partial frag
			for (int i = 0; i < frag.TextSpanIndex; i++)
			{
				var frag2 = dto.TextSpan[i];
				if (fragsInUse.Contains(frag2))
				{
					return;
				}
			}
			for (int i = lastFrag.TextSpanIndex + 1; i < dto.TextSpan.Count; i++)
			{
				var frag2 = dto.TextSpan[i];
				if (fragsInUse.Contains(frag2))
				{
					return;
				}
			}

			// ok... no partial frags conflict, so we can use this one
			this.IsPartialOperator = false;

			// 'claim' the operator fragments for our partial frag
			for (int i = 0; i <= lastFrag.TextSpanIndex; i++)
			{
				var frag2 = dto.TextSpan[i];
				fragsInUse.Add(frag2);
			}
			for (int i = lastFrag.TextSpanIndex + 1; i < dto.TextSpan.Count; i++)
			{
				var frag2 = dto.TextSpan[i];
				fragsInUse.Add(frag2);
			}
		}
	}


	/// <summary>
	/// The PDF conformance identification.
	/// </summary>
	[Category("Settings"), Description("The PDF conformance identification.")]
	public sealed class PdfConformanceIdentification
	{
		/// <summary>
		/// Gets the conformance identification from a document.
		/// </summary>
		[Category("Settings"), Description("Gets the conformance identification from a document.")]
		public static PdfConformanceIdentification FromDoc(Doc doc, PdfConformance conformance)
		{
			char standard;
			switch (conformance)
			{
			case PdfConformance.PdfA1a:
			case PdfConformance.PdfA1b:
			case PdfConformance.PdfA2a:
			case PdfConformance.PdfA2b:
			case PdfConformance.PdfA2u:
			case PdfConformance.PdfA3a:
			case PdfConformance.PdfA3b:
			case PdfConformance.PdfA3u:
			case PdfConformance.PdfA4:
				standard = 'a';
				break;
			case PdfConformance.PdfUA1:
			case PdfConformance.PdfUA2:
				standard = 'u';
				break;
			default:
				throw new ArgumentException(SR.PdfConformanceInvalidArgument, "conformance");
			}
			var result = new PdfConformanceIdentification();
			var ex = result.mIdentifier.FromDoc(doc.mDoc, standard);
			GC.KeepAlive(doc);
			if (ex != null)
			{
				throw ex;
			}
			return result;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Internal.PdfA.ConformanceIdentifier mIdentifier;

		/// <summary>
		/// Schema namespace prefix.
		/// </summary>
		[Category("Settings"), Description("Schema namespace prefix.")]
		public string Prefix
		{
			get
			{
				return this.mIdentifier.Prefix;
			}
			set
			{
				this.mIdentifier.Prefix = value;
			}
		}

		/// <summary>
		/// Conformance version identifier.
		/// </summary>
		[Category("Settings"), Description("Conformance version identifier.")]
		public string Part
		{
			get
			{
				return this.mIdentifier.Part;
			}
			set
			{
				this.mIdentifier.Part = value;
			}
		}

		/// <summary>
		/// Conformance amendment identifier.
		/// </summary>
		[Category("Settings"), Description("Conformance amendment identifier.")]
		public string Amd
		{
			get
			{
				return this.mIdentifier.Amd;
			}
			set
			{
				this.mIdentifier.Amd = value;
			}
		}

		/// <summary>
		/// Conformance corrigendum identifier.
		/// </summary>
		[Category("Settings"), Description("Conformance corrigendum identifier.")]
		public string Corr
		{
			get
			{
				return this.mIdentifier.Corr;
			}
			set
			{
				this.mIdentifier.Corr = value;
			}
		}

		/// <summary>
		/// Conformance level.
		/// </summary>
		[Category("Settings"), Description("Conformance level.")]
		public string Conformance
		{
			get
			{
				return this.mIdentifier.Conformance;
			}
			set
			{
				this.mIdentifier.Conformance = value;
			}
		}

		/// <summary>
		/// The effective PdfConformance value.
		/// </summary>
		[Category("Settings"), Description("The effective PdfConformance value.")]
		public PdfConformance EffectiveConformance
		{
			get
			{
				switch (this.mIdentifier.Standard)
				{
				case 'a':
					switch (this.mIdentifier.Part)
					{
					case "1":
						return this.mIdentifier.Conformance == "A" ? PdfConformance.PdfA1a : PdfConformance.PdfA1b;
					case "2":
						switch (this.mIdentifier.Conformance)
						{
						case "A":
							return PdfConformance.PdfA2a;
						case "U":
							return PdfConformance.PdfA2u;
						default:
							return PdfConformance.PdfA2b;
						}
					case "3":
						switch (this.mIdentifier.Conformance)
						{
						case "A":
							return PdfConformance.PdfA3a;
						case "U":
							return PdfConformance.PdfA3u;
						default:
							return PdfConformance.PdfA3b;
						}
					case "4":
						return PdfConformance.PdfA4;
					}
					break;
				case 'u':
					switch (this.mIdentifier.Part)
					{
					case "1":
						return PdfConformance.PdfUA1;
					case "2":
						return PdfConformance.PdfUA2;
					}
					break;
				}
				return PdfConformance.Pdf;
			}
		}

	}
}
