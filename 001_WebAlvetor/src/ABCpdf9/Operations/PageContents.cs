/*
 * Extracts each page of a Doc as SVG-style text, one CompressibleString per page, cached in a map
 * sorted by page number. The AddPages overloads check a page range, run a one-time layer preflight
 * if it is enabled, and then call GetPageContent for each page. GetPageContent returns cached text
 * when present; otherwise it prepares the page (externalizing inline images, regenerating font
 * Unicode maps, flattening) and extracts its text through GetPageText. GetPageText caps the
 * combined text at 10485760 characters and compresses the cached pages once that cap is reached.
 * Every extraction setting except Flatten refuses to change once any page is cached, so cached
 * pages never mix options. Separately, GetResourceFromPage resolves named resources through a
 * per-stream, per-type cache.
 */
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf9.Objects;
using WebAlvetor.ABCpdf9.Atoms;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf9.Operations
{
    [Category("Component")]
	[Description("Object to hold the extracted content of a document.")]
    public sealed class PageContents
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Doc mDoc;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mPagesAdded;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int mTotalLength;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mPreflight;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mPreflightDone;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedDictionary<int, CompressibleString> mPages = new SortedDictionary<int, CompressibleString>(); 
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mFlatten = true;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mExternalizeImages = true;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PageTextParams mTextParams = new PageTextParams(true, true, true, true, true);
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mRegenerateUnicode = true;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private HashSet<int> mFontIDs = new HashSet<int>();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private HashSet<int> mXObjectIDs = new HashSet<int>();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<string, Dictionary<string, Tuple<IndirectObject, Atom>>> mResourceCache = new Dictionary<string, Dictionary<string, Tuple<IndirectObject, Atom>>>();

        [Category("Settings")]
        [Description("PageContents constructor.")]
        public PageContents(Doc doc)
        {
			if (doc == null)
			{
				throw PDFException.Transcode(new ArgumentNullException(am.bkj(1512973930)), false);
			}
			mDoc = doc;
        }

		internal Doc Doc
		{
			get {
				return mDoc;
			}
		}

		/// <summary>
		/// Re-extracts invalidated pages and then returns the live map. It throws if no AddPages
		/// call has completed.
		/// </summary>
		internal IDictionary<int, CompressibleString> PageXml
		{
			get
			{
				// Missing keys are collected first because AddPages writes into mPages, and
				// changing a SortedDictionary while enumerating it would throw.
				List<int> missing = null;
				foreach (KeyValuePair<int, CompressibleString> pair in mPages)
				{
					if (pair.Value == null)
					{
						if (missing == null)
						{
							missing = new List<int>();
						}
						missing.Add(pair.Key);
					}
				}
				if (missing != null)
				{
					for (int i = 0; i < missing.Count; i++)
					{
						AddPages(missing[i]);
					}
				}
				// mPagesAdded is also set by AddPages() on an empty document, so an empty document
				// yields an empty map instead of this exception.
				if (!mPagesAdded)
				{
					throw PDFException.Create(am.bkj(1512973920));
				}
				return mPages;
			}
		}

		/// <summary>
		/// Unlike the other settings, Flatten can change after pages are cached. The change only
		/// affects pages extracted afterwards.
		/// </summary>
		internal bool Flatten
		{
			get {
				return mFlatten;
			}
			set {
				mFlatten = value;
			}
		}

        internal bool ExternalizeImages {
			get {
				return mExternalizeImages;
			}
			set {
				// The guard compares against the current value, so assigning the same value again
				// is still allowed after extraction has started.
				if (mExternalizeImages != value && mPages.Count > 0)
				{
					throw PDFException.Create(am.bkj(1512973832));
				}
				mExternalizeImages = value;
			}
		}
		

		internal bool Preflight {
			get {
				return mPreflight;
			}
			set {
				if (mPreflight != value && mPages.Count > 0)
				{
					throw PDFException.Create(am.bkj(1512974278));
				}
				mPreflight = value;
			}
		}
		

		internal bool PreflightDone {
			get {
				return mPreflightDone;
			}
		}
		

		public bool IncludeAnnotations {
			get {
				return mTextParams.IncludeAnnotations;
			}
			set {
				if (mTextParams.IncludeAnnotations != value && mPages.Count > 0)
				{
					throw PDFException.Create(am.bkj(1512974212));
				}
				mTextParams.IncludeAnnotations = value;
			}
		}
		

		internal bool IncludeImages {
			get {
				return mTextParams.IncludeImages;
			}
			set {
				if (mTextParams.IncludeImages != value && mPages.Count > 0)
				{
					throw PDFException.Create(am.bkj(1512974163));
				}
				mTextParams.IncludeImages = value;
			}
		}
		

		public bool IncludeColor {
			get {
				return mTextParams.IncludeColors;
			}
			set {
				if (mTextParams.IncludeColors != value && mPages.Count > 0)
				{
					throw PDFException.Create(am.bkj(1512974101));
				}
				mTextParams.IncludeColors = value;
			}
		}
		

		internal bool ExcludeInlineImageOperators {
			get {
				return mTextParams.ExcludeInlineImageOperators;
			}
			set {
				if (mTextParams.ExcludeInlineImageOperators != value && mPages.Count > 0)
				{
					throw PDFException.Create(am.bkj(1512973486));
				}
				mTextParams.ExcludeInlineImageOperators = value;
			}
		}
		

		internal bool ExcludeNonClippingPathOperators {
			get {
				return mTextParams.ExcludeNonClippingPathOperators;
			}
			set {
				if (mTextParams.ExcludeNonClippingPathOperators != value && mPages.Count > 0)
				{
					throw PDFException.Create(am.bkj(1512973426));
				}
				mTextParams.ExcludeNonClippingPathOperators = value;
			}
		}
		

		public bool RegenerateUnicode {
			get {
				return mRegenerateUnicode;
			}
			set {
				if (mRegenerateUnicode != value && mPages.Count > 0)
				{
					throw PDFException.Create(am.bkj(1512973338));
				}
				mRegenerateUnicode = value;
			}
		}


		public void AddPages()
		{
			// With zero pages the range overload is skipped, because its start check (1 > 0) would
			// throw. The content is still marked as added.
			int pageCount = mDoc.PageCount;
			if (pageCount > 0)
			{
				AddPages(1, pageCount);
			}
			mPagesAdded = true;
		}
		

		public void AddPages(int pageNumber)
		{
			if (pageNumber < 1 || pageNumber > mDoc.PageCount)
			{
				throw PDFException.Transcode(new ArgumentOutOfRangeException(am.bkj(1512973776), pageNumber, am.bkj(1512973729)), false);
			}
			AddPages(pageNumber, pageNumber);
			mPagesAdded = true;
		}
		

		public void AddPages(int startPageNumber, int endPageNumber)
		{
			int pageCount = mDoc.PageCount;
			if (startPageNumber < 1 || startPageNumber > pageCount)
			{
				throw PDFException.Transcode(new ArgumentOutOfRangeException(am.bkj(1512973694), startPageNumber, am.bkj(1512973729)), false);
			}
			// Example: for a 5-page document, AddPages(2, 5) extracts pages 2 to 5, while
			// AddPages(4, 3) throws because the end is before the start.
			if (endPageNumber < startPageNumber || endPageNumber > pageCount)
			{
				throw PDFException.Transcode(new ArgumentOutOfRangeException(am.bkj(1512973632), endPageNumber, am.bkj(1512973652)), false);
			}
			// The preflight runs at most once, before any page is extracted, because it reloads
			// the document from its own data.
			if (mPreflight && !mPreflightDone)
			{
				PreflightLayers();
			}
			for (int page = startPageNumber; page <= endPageNumber; page++)
			{
				GetPageContent(page);
			}
			mPagesAdded = true;
		}

		/// <summary>
		/// Scans pages until one has a stream of type Layer. Only then does it round-trip the
		/// document through GetData and Read with encryption, linearization and remap turned off.
		/// mPreflightDone is set first, so a failure is not retried on the next AddPages call.
		/// </summary>
		void PreflightLayers()
		{
			mPreflightDone = true;
			int page;
			bool hasLayers = false;
			{
				page = 1; int pageCount = mDoc.PageCount;
				for (; page <= pageCount; page++)
				{
					mDoc.PageNumber = page;
					foreach (StreamObject layer in ((Page)mDoc.ObjectSoup[mDoc.Page]).GetLayers())
					{
						if (layer is Layer)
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
			}
			if (hasLayers)
			{
				// Captures the Doc state that Read would reset, so the finally block can restore
				// it even when reading fails.
				bool linearize = mDoc.SaveOptions.Linearize;
				bool remap = mDoc.SaveOptions.Remap;
				bool topDown = mDoc.TopDown; UnitType units = mDoc.Units;
				string docString = mDoc.String;
				string encryptionString = mDoc.Encryption.String;
				int pageNumber = mDoc.PageNumber;
				int layerID = mDoc.Layer;
				string rect = mDoc.Rect.String;
				string pos = mDoc.Pos.String;
				try
				{
					mDoc.Encryption.Type = EncryptionType.None;
					mDoc.SaveOptions.Linearize = false;
					mDoc.SaveOptions.Remap = false;
					mDoc.Read(mDoc.GetData());
				}
				finally
				{
					mDoc.SaveOptions.Linearize = linearize;
					mDoc.SaveOptions.Remap = remap;
					mDoc.TopDown = topDown;
					mDoc.Units = units;
					mDoc.String = docString;
					mDoc.Encryption.String = encryptionString;
					mDoc.PageNumber = pageNumber;
					mDoc.Layer = layerID;
					mDoc.Rect.String = rect;
					mDoc.Pos.String = pos;
				}
			}
		}

		/// <summary>
		/// Selecting the page changes mDoc.PageNumber as a side effect. The order matters: the
		/// inline-image check, then fonts, then flattening, then text extraction.
		/// </summary>
		CompressibleString GetPageContent(int pageNumber)
		{
			Page page; CompressibleString content;
			mPages.TryGetValue(pageNumber, out content);
			if (content != null)
			{
				return content;
			}
			mDoc.PageNumber = pageNumber;
			page = (Page)mDoc.ObjectSoup[mDoc.Page];
			// HasInlineImages is only called when externalizing is on, and it flattens the page
			// itself.
			if (ExternalizeImages && HasInlineImages(page))
			{
				page.DeInline(true);
			}
			if (RegenerateUnicode)
			{
				// Covers font resources reachable from the page, including annotations when
				// IncludeAnnotations is set. Atoms that do not resolve to a FontObject are
				// skipped.
				foreach (Atom fontAtom in page.GetResourcesByType(am.bkj(1512967825), IncludeAnnotations, true, true, true, mFontIDs))
				{
					FontObject font = page.ResolveObj(fontAtom) as FontObject;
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
			content = GetPageText(page, Page.TextType.SvgPlus2);
			mPages[pageNumber] = content;
			return content;
		}

		/// <summary>
		/// Pages that were never added, or that are already cleared, are ignored. Otherwise the
		/// page's length is removed from the running total, unless the total is pinned at
		/// int.MaxValue.
		/// </summary>
		internal void InvalidatePage(int pageNumber)
		{
			CompressibleString content;
			if (!mPages.TryGetValue(pageNumber, out content))
			{
				return;
			}
			if (content == null)
			{
				return;
			}
			if (mTotalLength < int.MaxValue)
			{
				mTotalLength -= (int)content.Length;
			}
			mPages[pageNumber] = null;
		}

		/// <summary>
		/// Returns at the first hit. Layer streams are checked first, then XObject streams whose
		/// subtype matches a fixed name and that decompress successfully.
		/// </summary>
		bool HasInlineImages(Page page)
		{
			page.Flatten(true, false);
			StreamObject stream; string subtype;
			foreach (StreamObject layer in page.GetLayers())
			{
				if (ContainsInlineImage(layer.GetData()))
				{
					return true;
				}
			}
			foreach (Atom atom in page.GetResourcesByType(am.bkj(1512967730), IncludeAnnotations, true, true, true, mXObjectIDs))
			{
				stream = page.ResolveObj(atom) as StreamObject;
				if (stream != null)
				{
					subtype = Atom.GetName(page.Resolve(Atom.GetItem(stream.Atom, am.bkj(1512964490))));
					if (subtype != null && !(subtype != am.bkj(1512987384)) && stream != null && stream.Decompress() && ContainsInlineImage(stream.GetData()))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Searches the bytes for a fixed marker and decodes a 16-byte ASCII window at each match.
		/// It drops a 6-character or 2-character prefix, then reports an inline image when the
		/// remainder starts with whitespace and, once trimmed, is empty or starts with a digit. A
		/// match closer than 16 bytes to the end stops the scan.
		/// </summary>
		bool ContainsInlineImage(byte[] data)
		{
			int index; string text;
			// The index++ makes the next search start one byte past the previous match. A negative
			// index ends the loop.
			for (index = 0; index >= 0; index++)
			{
				index = Utilities.IndexOf(data, am.bkj(1512987383), index, data.Length - index);
				if (index < 0 || data.Length - index < 16)
				{
					break;
				}
				text = System.Text.Encoding.ASCII.GetString(data, index, 16);
				if (text.StartsWith(am.bkj(1512987340)))
				{
					text = text.Substring(6);
				}
				else
				{
					text = text.Substring(2);
				}
				if (char.IsWhiteSpace(text[0]))
				{
					text = text.Trim();
					if (text.Length == 0 || char.IsNumber(text[0]))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Looks up the name in the given stream's resources first, then falls back to the page's
		/// own resources by using the page ID as the stream ID.
		/// </summary>
		internal Tuple<IndirectObject, Atom> GetResourceFromPage(int pageID, int streamID, string type, string name)
		{
			Tuple<IndirectObject, Atom> resource = FindResource(pageID, streamID, type, name);
			if (resource != null)
			{
				return resource;
            }
            return FindResource(pageID, pageID, type, name);
		}

        /// <summary>
        /// Only SvgPlus2 is requested here, and unknown types yield empty text.
        /// </summary>
        CompressibleString GetPageText(Page page, Page.TextType type)
        {
			int method = 0;
			switch (type)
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
				default:
					return new CompressibleString(string.Empty);
			}
			int limit = 10485760;
			if (mPages.Count > 0)
			{
				// Example: with 10,000,000 characters already cached, the limit is 485,760. Once
				// the total reaches the cap or is pinned, the limit is 0.
				limit = (mTotalLength >= 10485760) ? 0 : (10485760 - mTotalLength);
			}
			CompressibleString text = page.mIndirectObject.get_PropCompressibleString(method, mTextParams.Flags, 0, limit);
			// Keeps the page reachable until the call on its indirect object has finished.
			GC.KeepAlive(page);
			if (text.Length >= limit)
			{
				// Cached pages are compressed only on the first overflow. After that the total is
				// pinned at int.MaxValue, so this branch is not entered again.
				if (mTotalLength < 10485760)
				{
					foreach (KeyValuePair<int, CompressibleString> pair in mPages)
					{
						if (pair.Value != null)
						{
							pair.Value.Compress();
						}
					}
				}
				mTotalLength = int.MaxValue;
			}
			else
			{
				mTotalLength += (int)text.Length;
			}
			return text;
        }

        /// <summary>
        /// Returns null when the name is absent from the stream's resource map.
        /// </summary>
        Tuple<IndirectObject, Atom> FindResource(int pageID, int streamID, string type, string name)
        {
            string key = string.Format(am.bkj(1512987353), streamID, type);
			Dictionary<string, Tuple<IndirectObject, Atom>> map;
			if (!mResourceCache.TryGetValue(key, out map))
			{
				map = LoadResourceMap(pageID, streamID, type);
				mResourceCache[key] = map;
            }
            Tuple<IndirectObject, Atom> resource = null;
			map.TryGetValue(name, out resource);
			return resource;
        }

        /// <summary>
        /// Resolves each resource atom once, so later lookups reuse the resolved object.
        /// </summary>
        Dictionary<string, Tuple<IndirectObject, Atom>> LoadResourceMap(int pageID, int streamID, string type)
        {
            Page page = (Page)mDoc.ObjectSoup[pageID];
            IDictionary<string, Atom> atoms = page.GetResourceMap(streamID, type);
            var map = new Dictionary<string, Tuple<IndirectObject, Atom>>(atoms.Count);
            foreach (KeyValuePair<string, Atom> pair in atoms)
            {
                map[pair.Key] = new Tuple<IndirectObject, Atom>(page.ResolveObj(pair.Value), pair.Value);
            }
            return map;
        }

		/// <summary>
		/// Returns the operator token after the last delimiter. For example, "(Hello) Tj" gives
		/// "Tj", "[(a)-2(b)]TJ" gives "TJ", and "BT", which has no delimiter, is returned whole.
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
        
    }
}
