/*
 * Replays the operators recorded for each page, which are stored as an XML fragment, to hooks that
 * subclasses override. Rewrite visits each page of PageContents and makes it the document's
 * current page. RewriteXmlResults then fills four parallel lists with operator text, group id,
 * offset and length, and RewriteFinish walks those lists. While walking, it keeps an indent level
 * and a last handled index for each group in dictionaries that last for the whole Rewrite call.
 * StreamChanging runs whenever the group id changes, and the Rewrite overloads run once for each
 * operator that is kept. The file also holds records for drawn annotations, images and text, and a
 * transparency-flattening operation that packs its settings into one string for a native call.
 */
using System;
using System.Xml;
using System.Diagnostics;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;

using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf10.Operations {
	/// <summary>
	/// Subclasses fill the three command sets before calling Rewrite; a null set turns that feature
	/// off.
	/// </summary>
	abstract class ContentRewriter {
		public PageContents PageContents;

		/// <summary>
		/// An operator whose command name, as returned by PageContents.GetCommand, is in this set
		/// is dropped before any indenting or grouping; null skips nothing.
		/// </summary>
		public HashSet<string> CommandsToSkip;
		/// <summary>
		/// A command in IndentRightCommands raises IndentLevel after it is passed on, and one in
		/// IndentLeftCommands lowers it before. So a closing command gets the same level as its
		/// opener: open, inner, close get 0, 1, 0.
		/// </summary>
		public HashSet<string> IndentRightCommands;
		public HashSet<string> IndentLeftCommands;


		/// <summary>
		/// The current nesting depth, read by overrides. It is saved and restored per group, set to
		/// 0 for a new or null group, and goes below 0 if there are more closers than openers.
		/// </summary>
		public int IndentLevel;
		ContentRewriter() { }

		/// <summary>
		/// A null contents argument throws a PDFException wrapping a NullReferenceException.
		/// operatorsToSkip is stored as given, so null turns skipping off.
		/// </summary>
		public ContentRewriter(PageContents contents, HashSet<string> operatorsToSkip) {
			this.PageContents = contents;
			if (this.PageContents == null) throw WebAlvetor.ABCpdf14.PDFException.Transcode(new NullReferenceException(Helpers.str(1512972541)), false);

			CommandsToSkip = operatorsToSkip;
		}

		/// <summary>
		/// Returns the operator list of the page scanned last; it is replaced for each page and is
		/// null before the first Rewrite.
		/// </summary>
		public List<string> Operators {
			get {
				return svgOps;
			}
		}

		/// <summary>
		/// lastGroup and lastItem describe the group being walked and the highest list index passed
		/// on. groupLevels and groupLastItems keep both values per group id when the walk moves to
		/// another group.
		/// </summary>
		string lastGroup;
		int lastItem;
		Dictionary<string, int> groupLevels, groupLastItems;

		/// <summary>
		/// Parallel lists refilled per page: index i in each list comes from the same XML element,
		/// with null where that attribute is absent.
		/// </summary>
		List<string> svgOps, xmlGroups, offsets, lengths;

		/// <summary>
		/// The dictionaries are created once per call, not once per page, so a group id seen again
		/// on a later page resumes with its saved indent and last index.
		/// </summary>
		public void Rewrite() {
			this.groupLevels = new Dictionary<string, int>();
			this.groupLastItems = new Dictionary<string, int>();

			foreach (var page in this.PageContents.PageXml) {
				// Setting PageNumber first makes the document's current page the page being
				// replayed, for overrides that work through doc.
				this.PageContents.Doc.PageNumber = page.Key;

				// scan the xml data. store the ops, and group values
				this.RewriteXmlResults(this.PageContents.Doc, page.Value.Svg);
				this.RewriteFinish(this.PageContents.Doc);
			}
		}

		/// <summary>
		/// Each element with a non-empty op attribute adds one entry to all four lists, so the list
		/// counts always stay equal.
		/// </summary>
		private void RewriteXmlResults(Doc doc, CompressibleString svgInstructions) {
			this.svgOps = new List<string>();
			this.xmlGroups = new List<string>();
			this.offsets = new List<string>();
			this.lengths = new List<string>();

			TextReader ssr = null;
			XmlReader reader = null;
			try {
				ssr = svgInstructions.NewTextReader();
				XmlReaderSettings settings = new XmlReaderSettings();
				// Fragment conformance lets the reader accept several top-level elements instead
				// of failing after the first one.
				settings.ConformanceLevel = ConformanceLevel.Fragment;
				settings.IgnoreWhitespace = true;
				settings.IgnoreComments = true;
				reader = XmlReader.Create(ssr, settings);

				while (reader.Read()) {
					// Elements with one fixed name, compared case-insensitively, are skipped as
					// both start and end tags, so they never add an entry even if they carry an op
					// attribute.
					if (reader.Name.Equals(Helpers.str(1512972496), StringComparison.InvariantCultureIgnoreCase)) {
						if (reader.NodeType == XmlNodeType.Element |
							reader.NodeType == XmlNodeType.EndElement) continue;
					}

					if (reader.NodeType == XmlNodeType.Element) {
						string op = reader.GetAttribute(Helpers.str(1512972462));
						// An element with no op, or an empty op, is ignored completely, including
						// its group, offset and length.
						if (op == null || op.Length == 0) continue;
						string group = reader.GetAttribute(Helpers.str(1512972475));
						string offset = reader.GetAttribute(Helpers.str(1512972430));
						string length = reader.GetAttribute(Helpers.str(1512972433));
						this.svgOps.Add(op);
						this.xmlGroups.Add(group);
						this.offsets.Add(offset);
						this.lengths.Add(length);
						continue;
					}
				}
			} finally {
				// The XmlReader is closed before the text reader under it is disposed; both run
				// even when malformed XML throws.
				if (reader != null) reader.Close();
				if (ssr != null) ssr.Dispose();
			}
		}

		/// <summary>
		/// Example with groups 5, 5, 7, 5 at indices 0 to 3. At index 2, group 5's level and last
		/// index 1 are saved, StreamChanging(5, 7) runs, and group 7 starts at level 0 with last
		/// index -1. At index 3, group 7 is saved with last index 2 and group 5's level and last
		/// index 1 are restored; since 3 &gt; 1, the item is passed on.
		/// </summary>
		private void RewriteFinish(Doc doc) {
			int count = this.svgOps.Count;
			for (int i = 0; i < count; i++) {
                string svgOperator = PageContents.GetCommand(this.svgOps[i]);

				// Skipped operators return before the group logic, so they neither switch groups
				// nor advance lastItem.
				if (CommandsToSkip != null && CommandsToSkip.Contains(svgOperator)) continue;

				if (IndentLeftCommands != null && IndentLeftCommands.Contains(svgOperator)) {
					IndentLevel--;
				}

				string group = this.xmlGroups[i];
				// String != compares contents, so equal ids read from different elements count as
				// the same group.
				if (group != this.lastGroup) {
					if (this.lastGroup != null) {
						this.groupLevels[this.lastGroup] = this.IndentLevel;
						this.groupLastItems[this.lastGroup] = this.lastItem;
					}
					// This runs before lastGroup is updated, so overrides see the old and new ids.
					// The first change on a page reports old id 0, because lastGroup is null at
					// that point.
					StreamChanging(lastGroup, group);

					this.lastGroup = group;

					// TryGetValue writes straight into the fields; for an unknown or null id, they
					// are reset to 0 and -1.
					if (lastGroup == null || !groupLevels.TryGetValue(lastGroup, out IndentLevel))
						IndentLevel = 0;
					if (lastGroup == null || !groupLastItems.TryGetValue(lastGroup, out lastItem))
						this.lastItem = -1;
				}

				// Drops items whose index is not past the group's recorded last index. Within one
				// page, restored values are earlier indices, so this matters mainly for a group
				// resumed from an earlier page.
				if (i <= this.lastItem) 
					continue;
				
				this.lastItem = i;
				// Passes the command name, the full operator text and the element's raw group,
				// offset and length strings.
				Rewrite(doc, svgOperator, this.svgOps[i], group, this.offsets[i], this.lengths[i]);

				if (IndentRightCommands != null && IndentRightCommands.Contains(svgOperator)) {
					IndentLevel++;
				}
			}
			// Saves the last group's state and reports a change to id 0. lastGroup is then cleared
			// so the next page starts with no current group.
			if (this.lastGroup != null) {
				this.groupLevels[this.lastGroup] = this.IndentLevel;
				this.groupLastItems[this.lastGroup] = this.lastItem;
			}
			StreamChanging(lastGroup, null);
			this.lastGroup = null;
		}

		/// <summary>
		/// Null or non-numeric ids become 0, so to overrides a missing group looks the same as
		/// group 0.
		/// </summary>
		private void StreamChanging(string oldID, string newID) {
			int iOldID = 0;
			int iNewID = 0;
			if (oldID != null) Int32.TryParse(oldID, out iOldID);
			if (newID != null) Int32.TryParse(newID, out iNewID);
			StreamChanging(iOldID, iNewID);
		}

		/// <summary>
		/// Empty by default; it is called on each group change and once at the end of each page.
		/// </summary>
		public virtual void StreamChanging(int oldID, int newID) { }

		/// <summary>
		/// Parses id, offset and length with Int32.TryParse, so null or non-numeric text becomes 0,
		/// then forwards to the integer overload.
		/// </summary>
		public virtual void Rewrite(Doc doc, string command, string op, string id, string offset, string length) {
			int iID = 0;
			int iOffset = 0;
			int iLength = 0;
			Int32.TryParse(id, out iID);
			Int32.TryParse(offset, out iOffset);
			Int32.TryParse(length, out iLength);

			Rewrite(doc, op, command, iID, iOffset, iLength);
		}

		/// <summary>
		/// Empty by default; subclasses override this, or the string overload if they need the raw
		/// text.
		/// </summary>
		public virtual void Rewrite(Doc doc, string command, string op, int id, int offset, int length) { }
	}
	
	/// <summary>
	/// Records an annotation drawn on a page, with its alternate text and rectangle. It is tied to
	/// the page itself, so StreamID and XObjectID return 0.
	/// </summary>
	sealed class DrawAnnotationOperator : TaggedTextItem {
		private int mPageID;
		public Objects.Annotation Annotation;
		public string Alt;
		public XRect Rect;

		DrawAnnotationOperator() { }
		public DrawAnnotationOperator(Doc doc, int pageID, Objects.Annotation annot, string alt, XRect rect) {
			this.mPageID = pageID;
			this.Annotation = annot;
			this.Alt = alt;
			this.Rect = rect;
		}
		public override int PageID { get { return this.mPageID; } }
		public override int StreamID { get { return 0; } }
		public override int XObjectID { get { return 0; } }
	}
	
	/// <summary>
	/// Records an image drawn from a content stream. XObjectID repeats the stream id only when
	/// TagUtils reports that stream is a form XObject, and is 0 otherwise; the marked-content id is
	/// stored on the base item.
	/// </summary>
	sealed class DrawImageOperator : TaggedTextItem {
		private int mPageID;
		private int mStreamID;
		private int mXobject;
		public Objects.PixMap PixMap;
		public string Alt;
		public XRect Rect;

		DrawImageOperator() { }
		public DrawImageOperator(Doc doc, int pageID, int streamID, int mcid, Objects.PixMap pixmap, string alt, XRect rect) {
			this.mPageID = pageID;
			this.mStreamID = streamID;
			this.mXobject = TagUtils.IsFormXObject(doc, mStreamID) ? mStreamID : 0;
			this.Mcid = mcid;
			this.PixMap = pixmap;
			this.Alt = alt;
			this.Rect = rect;
		}

		public override int PageID { get { return this.mPageID; } }
		public override int StreamID { get { return this.mStreamID; } }
		public override int XObjectID { get { return this.mXobject; } }
	}

	/// <summary>
	/// Keeps the attributes of one drawn text run as strings and parses them only when asked.
	/// </summary>
	[DebuggerDisplay("RawText = {RawText}")]
	sealed class DrawTextOperator {
		public PageContents PageContents;

		public int PageID;
		public string StreamID;
		public string StreamOffset;
		public string StreamLength;
		public int TextSpanIndex = 0;
		public List<DrawTextOperator> TextSpan;

		public string Trm;
		public string Tf;
		public string fill;
		public string nonStroke;

		public string RawText;
		public string widths1000;

		public string textLength;

		public ClipState ClipState;
		public TextObject TextObject;

        /// <summary>
        /// Cache for GetTextWidths, filled on the first call.
        /// </summary>
        int[] mTextWidths;
		public DrawTextOperator() { }
        /// <summary>
        /// Copies every field. The list, clip state and text object are references, so the copy
        /// shares them with the source; the width cache is cleared and rebuilt when next needed.
        /// </summary>
        public DrawTextOperator(DrawTextOperator copy) {
            this.PageContents = copy.PageContents;
            this.PageID = copy.PageID;
            this.StreamID = copy.StreamID;
            this.StreamOffset = copy.StreamOffset;
            this.StreamLength = copy.StreamLength;
            this.TextSpanIndex = copy.TextSpanIndex;
            this.TextSpan = copy.TextSpan;
            this.Trm = copy.Trm;
            this.Tf = copy.Tf;
            this.fill = copy.fill;
            this.nonStroke = copy.nonStroke;
            this.RawText = copy.RawText;
            this.widths1000 = copy.widths1000;
            this.textLength = copy.textLength;
            this.ClipState = copy.ClipState;
            this.TextObject = copy.TextObject;
            this.mTextWidths = null;
        }
		
		/// <summary>
		/// Parses widths1000 as comma-separated integers once and caches the array; entries that
		/// fail to parse stay 0, so "500,250,x" gives [500, 250, 0]. A null widths1000 returns a
		/// new empty array that is not cached.
		/// </summary>
		public int[] GetTextWidths() {
			if (mTextWidths == null) {
				if (widths1000 == null) return new int[0];
				var wstrs = widths1000.Split(',');
				mTextWidths = new int[wstrs.Length];
				for (int i = 0; i < wstrs.Length; i++)
					Int32.TryParse(wstrs[i], out mTextWidths[i]);
			}

			return mTextWidths;
		}

		/// <summary>
		/// Adds up length widths starting at startPos and stops at the end of the array. With
		/// widths [500, 250, 600], GetTextWidth(1, 5) adds 250 and 600 to give 850; a length of 0
		/// gives 0.
		/// </summary>
		public int GetTextWidth(int startPos, int length) {
			int ret = 0;
			var widths = GetTextWidths();
			for (int i = 0; i < length; i++) {
				if (i + startPos >= widths.Length) break;
				ret += (int)widths[i + startPos];
			}
			return ret;
		}
		
		/// <summary>
		/// Multiplies a decimal string by 1000 and rounds it, so "0.25" gives 250; a null string
		/// gives 0.
		/// </summary>
		private static int parse1000(string trmString) {
            double d = 0; ;
			if (trmString != null)
				Utilities.TryParseDouble(trmString, out d);
			int i = (int)Math.Round(d * 1000);
            return i;
		}

		/// <summary>
		/// Returns 0 for null or for text that Int32.TryParse rejects.
		/// </summary>
		public static int GetInt(string str) {
			int ret = 0;
			if (str != null)
				Int32.TryParse(str, out ret);
			return ret;
		}
	}

	/// <summary>
	/// The settings live in fields and are packed into one string, which is passed page by page to
	/// the native FlattenTransparency method. Each page's returned text is appended to Log.
	/// </summary>
	[Category("Component"), Description("Replace transparent overlaps with opaque results of transparent object interactions.")]
	public sealed class FlattenTransparencyOperation : Operation {
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private double mDotsPerInch;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private double mAlpha;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private XRendering.ColorSpaceType mColorSpace;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string mIccGray;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string mIccRgb;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string mIccCmyk;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string mLog;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool mAntiAliasText;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool mAntiAliasPoly;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool mConvertAnnotations;

		/// <summary>
		/// Defaults are 72 dpi, backdrop alpha 1, RGB compositing, text anti-aliasing and
		/// annotation conversion on, and polygon anti-aliasing off. All three profile paths are set
		/// to the same stored string.
		/// </summary>
		[Category("Settings"), Description("FlattenTransOperation constructor.")]
		public FlattenTransparencyOperation() {
			mDotsPerInch = 72.0;
			mAlpha = 1.0;
			mColorSpace = XRendering.ColorSpaceType.Rgb;
			mIccGray = Helpers.str(1512972774);
			mIccRgb = Helpers.str(1512972774);
			mIccCmyk = Helpers.str(1512972774);
			mAntiAliasText = true;
			mConvertAnnotations = true;
		}

		[Category("Settings"), Description("Gets or sets a value indicating whether annotations are to be flattened.")]
		public bool ConvertAnnotations {
			get { return mConvertAnnotations; }
			set { mConvertAnnotations = value; }
		}

		[Category("Settings"), Description("The rasterized resolution in dots per inch.")]
		public double DotsPerInch {
			get { return mDotsPerInch; }
			set { mDotsPerInch = value; }
		}

		[Category("Settings"), Description("Whether to anti-alias rasterized text.")]
		public bool AntiAliasText {
			get { return mAntiAliasText; }
			set { mAntiAliasText = value; }
		}

		[Category("Settings"), Description("Whether to anti-alias rasterized polygons.")]
		public bool AntiAliasPoly {
			get { return mAntiAliasPoly; }
			set { mAntiAliasPoly = value; }
		}

		[Category("Settings"), Description("Compositing ColorSpace (Gray (Grey), RGB, CMYK)")]
		public XRendering.ColorSpaceType ColorSpace { get { return mColorSpace; } set { mColorSpace = value; } }

		/// <summary>
		/// Grows across calls, because each flattened page appends its result; no member of this
		/// class clears it.
		/// </summary>
		[Category("Settings"), Description("Log message with details on the previous Flattening operation")]
		public string Log { get { return mLog; } }

		/// <summary>
		/// Accepts 0 to 1 inclusive. The negated comparisons also reject NaN, since NaN fails both
		/// tests.
		/// </summary>
		[Category("Settings"), Description("The alpha of the backdrop, range 0..1 (default 1)")]
		public double Alpha {
			get { return mAlpha; }
			set {
				if (!(value >= 0) || !(value <= 1.0)) throw WebAlvetor.ABCpdf14.PDFException.Create(Helpers.str(1512972785));
				mAlpha = value;
			}
		}

		[Category("Settings"), Description("The path to the default Gray ICC color profile.")]
		public string IccGray { get { return mIccGray; } set { mIccGray = value; } }

		[Category("Settings"), Description("The path to the default RGB ICC color profile.")]
		public string IccRgb { get { return mIccRgb; } set { mIccRgb = value; } }

		[Category("Settings"), Description("The path to the default CMYK ICC color profile.")]
		public string IccCmyk { get { return mIccCmyk; } set { mIccCmyk = value; } }

		/// <summary>
		/// Flattens every page under the catalog's page tree.
		/// </summary>
		[Category("Operation"), Description("Flatten the transparency in a document.")]
		public void Flatten(Doc doc) {
			this.Flatten(doc.ObjectSoup.Catalog.Pages);
		}

		/// <summary>
		/// Checks the licence and requires the page's mObjects to be set before running the native
		/// method on the page's indirect object. KeepAlive holds page reachable until that call
		/// returns.
		/// </summary>
		[Category("Operation"), Description("Flattens a page.")]
		public void Flatten(WebAlvetor.ABCpdf10.Objects.Page page) {
			CheckAvailability();
			if (page.mObjects == null) throw WebAlvetor.ABCpdf14.PDFException.Create(Helpers.str(1512978040));

			
			var name = GetSettingsString();

			mLog += page.mIndirectObject.InvokeMethod(WebAlvetor.ABCpdf14.Internal.XMethod.FlattenTransparency, 0, 0, name);

			GC.KeepAlive(page);
		}

		/// <summary>
		/// Checks every page before flattening any, so one page with no mObjects throws without
		/// changing the others. An empty tree returns after the licence check and leaves Log
		/// unchanged.
		/// </summary>
		[Category("Operation"), Description("Flattens the transparency in the pages referenced by a Pages IndirectObject.")]
		public void Flatten(WebAlvetor.ABCpdf10.Objects.Pages pages) {
			CheckAvailability();

			var pagesCollection = pages.GetDescendantPageList();
			if (pagesCollection.Count <= 0)
				return;

			foreach (var page in pagesCollection) {
				if (page.mObjects == null) throw WebAlvetor.ABCpdf14.PDFException.Create(Helpers.str(1512978040));
			}

			// The settings string is built once and reused for every page.
			var name = GetSettingsString();

			foreach (var page in pagesCollection) {
				var objs = page.mObjects;
				mLog += page.mIndirectObject.InvokeMethod(XMethod.FlattenTransparency, 0, 0, name);
				GC.KeepAlive(page);
			}
		}

		/// <summary>
		/// Throws unless NSettings reports a Pro licence; this happens before any page is touched.
		/// </summary>
		private static void CheckAvailability() {
			if (!NSettings.LicenseIsPro()) throw WebAlvetor.ABCpdf14.PDFException.Create(Helpers.str(1512972731));
		}

		/// <summary>
		/// Joins nine values with one separator in a fixed order: dpi, the gray, RGB and CMYK
		/// profiles, the colour space name, alpha, then the three flags, each written as one of two
		/// fixed strings. Numbers use the invariant culture so the decimal mark does not depend on
		/// the thread culture. Changing the order shifts every later position.
		/// </summary>
		private string GetSettingsString() {
			var culture = System.Globalization.CultureInfo.InvariantCulture;
			string ret = mDotsPerInch.ToString(culture) + Helpers.str(1512972593) + mIccGray + Helpers.str(1512972593) + mIccRgb + Helpers.str(1512972593) + mIccCmyk + Helpers.str(1512972593) + mColorSpace.ToString() + Helpers.str(1512972593) + mAlpha.ToString(culture) + Helpers.str(1512972593) + (mAntiAliasText ? Helpers.str(1512979699) : Helpers.str(1512972553)) + Helpers.str(1512972593) + (mAntiAliasPoly ? Helpers.str(1512979699) : Helpers.str(1512972553)) + Helpers.str(1512972593) + (mConvertAnnotations ? Helpers.str(1512979699) : Helpers.str(1512972553));
			return ret;
		}
	}
}
