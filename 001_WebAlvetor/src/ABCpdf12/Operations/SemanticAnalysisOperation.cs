/*
 * Turns the text, image alt texts and annotations on a document's pages into paragraphs in reading
 * order, and can optionally mark repeated headers and footers, lists and tables and work out
 * header levels. AnalyseContent runs a fixed pipeline. Extracted text is cut into TextLine pieces
 * and merged into TextParagraphs, and image and annotation paragraphs are appended after them. The
 * paragraphs are then sorted by page, and one TextBlock tree is built per page in mPageBlocks. The
 * later detection steps read those trees and mark paragraphs through Para.Block, which
 * CalculateHeaderLevels reads. GetHtml and GetText only give output once the analysis has run, and
 * both put back the document's Page and TopDown afterwards.
 */
using System;
using System.Collections.Generic;
using System.Text;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf14.Internal;

#pragma warning disable 1591
namespace WebAlvetor.ABCpdf12.Operations
{
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("Operation to analyse the semantic structure of a document.")]
	internal sealed partial class SemanticAnalysisOperation
	{
		/// <summary>
		/// Both flags default to true and decide whether AnalyseContent runs
		/// FindTextualImageAlternatives and FindAnnotations.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		bool mFindImageAlts = true; // find image alternatives
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		bool mFindAnnotations = true; // find annotations
		
		//settings
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		double mSpaceWorthy = 0.15; //spaceWorthy
		/// <summary>
		/// When a line splits at tabs into at most this many pieces and starts with a list symbol,
		/// it is kept whole. With the default of 2, a bullet, one tab and the item text stay one
		/// TextLine instead of two.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		int mMaxListTabSplits = 2;
		/// <summary>
		/// Chooses how SegmentPages orders each page. The default, Recursive, clusters the blocks
		/// through ArrangeIntoParagraphs.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		AccessibilityOperation.LayoutMethod mLayout = AccessibilityOperation.LayoutMethod.Recursive;
		
		//page details
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		PageContents mContents = null;
		/// <summary>
		/// Built on first access by the TextOperation and ImageOperation properties and bound to
		/// mContents. Both are cleared when PageContents is given a different instance, so they are
		/// rebuilt against it.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		TextOperation mTextOp = null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		ImageOperation mImageOp = null;
		
		//analysis
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		List<TextLine> mLines = null;
		/// <summary>
		/// Keyed by the index of a non-empty source line. It holds the TextLines made from a line
		/// that split at tabs into more than one piece, and GetHtml uses it to outline the union of
		/// those pieces once.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		Dictionary<int, List<TextLine>> mSplitLines;
		/// <summary>
		/// Every paragraph in the order it was created: text first, then image alts, then
		/// annotations. ParaID is set to the list's count at creation, and SortParagraphs later
		/// reorders the list by page.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		List<TextParagraph> mParas = null;
		/// <summary>
		/// Lengths of the runs of consecutive same-page paragraphs after sorting. SegmentPages cuts
		/// mParas into per-page slices using these lengths. For example, page IDs 5,5,9 give [2,1].
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		List<int> mParasPerPage = null;
		/// <summary>
		/// Maps a paragraph's line CSS to a generated style name such as xTextStyle1. Filled by
		/// CalculateHeaderLevels and read by GetHtml and CalculateStructureHeaderLevels.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		Dictionary<string, string> mCssToStyle = null;
		/// <summary>
		/// One TextBlock tree for each page that has paragraphs and resolves to a Page, in page
		/// order. Header/footer, list and table detection use it, and so do both output methods.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		List<TextBlock> mPageBlocks = null;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		bool mFindTables; // find tables
		/// <summary>
		/// Page ID to the detected tables. It stays null unless DetectTables has run, and GetHtml
		/// checks for null before describing tables.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		Dictionary<int, List<TextBlock>> mTables; // tables

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		bool mFindLists; // find lists
		/// <summary>
		/// Page ID to the list blocks found on that page. DetectLists gives every page in
		/// mPageBlocks an entry, which may be an empty list.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		Dictionary<int, List<TextBlock>> mLists; // lists


		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		bool mFindHeaders; // output headers
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		bool mFindFooters; // output footers
		/// <summary>
		/// Decides whether CalculateStructureHeaderLevels runs. Without it mHeaderLevels stays
		/// null, so HeaderLevels returns null.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		bool mFindStructure; // find structural header levels
		/// <summary>
		/// Paragraphs in final reading order, taken from the page trees. While it is null,
		/// Paragraphs and HeaderLevels treat the content as not yet analysed.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		List<TextParagraph> mOrderedParas = null;
		/// <summary>
		/// mParaCss and mParaTexts run parallel to mOrderedParas by index.
		/// CalculateStructureHeaderLevels sets the mParaTexts entries of image, annotation and
		/// custom-tagged paragraphs to null.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		List<string> mParaCss = null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		List<string> mParaTexts = null;
		/// <summary>
		/// Line CSS values that are never given a header style: those used in lists or tables, or
		/// in runs of too many lines.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		HashSet<string> mNonHeaderCss = null;
		/// <summary>
		/// One level per entry of mOrderedParas, written by CalculateStructureHeaderLevels.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		int[] mHeaderLevels = null;
		
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Default constructor.")]
		public SemanticAnalysisOperation(Doc doc)
		{
			// The operations used for text and image extraction are created later from this
			// PageContents, not here.
			mContents = new PageContents(doc);
			mContents.IncludeAnnotations = false; // deal with annots separately
		}

		public bool FindTables
		{
			get { return mFindTables; }
			set { mFindTables = value; }
		}
		/// <summary>
		/// Unlike Paragraphs, this getter does not start the analysis. It returns null until
		/// AnalyseContent has run with FindTables set.
		/// </summary>
		public Dictionary<int, List<TextBlock>> Tables
		{
			get { return mTables; }
		}

		public bool FindLists
		{
			get { return mFindLists; }
			set { mFindLists = value; }
		}
		/// <summary>
		/// Returns null until AnalyseContent has run with FindLists set.
		/// </summary>
		public Dictionary<int, List<TextBlock>> Lists
		{
			get { return mLists; }
		}

		public bool FindHeaders
		{
			get { return mFindHeaders; }
			set { mFindHeaders = value; }
		}
		public bool FindFooters
		{
			get { return mFindFooters; }
			set { mFindFooters = value; }
		}

		internal bool FindStructure
		{
			get { return mFindStructure; }
			set { mFindStructure = value; }
		}

		internal AccessibilityOperation.LayoutMethod Layout
		{
			get { return mLayout; }
			set { mLayout = value; }
		}

		public PageContents PageContents
		{
			get { return mContents; }
			set
			{
				// Compared by reference. Assigning the same instance keeps the cached operations,
				// while a different one drops them so the next access rebinds to the new contents.
				if ((object)mContents != (object)value)
				{
					mContents = value;
					mTextOp = null;
					mImageOp = null;
				}
			}
		}
		public TextOperation TextOperation
		{
			get
			{
				// Created once and bound to the current contents. Setting PageContents to another
				// instance is the only way to reset it.
				if (mTextOp == null)
				{
					mTextOp = new TextOperation(mContents.Doc);
					mTextOp.PageContents = mContents;
				}
				return mTextOp;
			}
		}
		public ImageOperation ImageOperation
		{
			get
			{
				if (mImageOp == null)
				{
					mImageOp = new ImageOperation(mContents.Doc);
					mImageOp.PageContents = mContents;
				}
				return mImageOp;
			}
		}

		public List<TextParagraph> Paragraphs
		{
			get
			{
				// The first read runs the whole analysis. Later reads return the stored list even
				// if the Find settings have changed since, so call AnalyseContent again to redo
				// it.
				if (mOrderedParas == null)
					AnalyseContent();
				return mOrderedParas;
			}
		}
		public int[] HeaderLevels
		{
			get
			{
				// Also starts the analysis when needed, but the array is only filled when
				// FindStructure is set.
				if (mOrderedParas == null)
					AnalyseContent();
				return mHeaderLevels;
			}
		}

		/// <summary>
		/// The order of the steps matters. Paragraphs must be grouped by page before SegmentPages
		/// cuts them up. The detection steps read mPageBlocks, and CalculateHeaderLevels reads the
		/// Para.Block marks they leave behind.
		/// </summary>
		public void AnalyseContent()
        {
			// FindAnnotations turns annotations into their own paragraphs, so the page contents
			// must leave them out.
			if (mContents.IncludeAnnotations)	
				throw WebAlvetor.ABCpdf14.PDFException.Create("Cannot analyse content when including annotations.");

			PerformTextAnalysis();
			// Created here so that ArrangeTextIntoParagraphs, FindTextualImageAlternatives and
			// FindAnnotations all append to one list.
			mParas = new List<TextParagraph>();
			ArrangeTextIntoParagraphs();
			if (mFindImageAlts)
				FindTextualImageAlternatives();
			if (mFindAnnotations)
				FindAnnotations();
			SortParagraphs();
			SegmentPages();
			// These steps all need the per-page trees that SegmentPages has just built in
			// mPageBlocks.
			if (mFindHeaders || mFindFooters)
				FindHeadersAndFooters();
			if (mFindLists)
				DetectLists();
			if (mFindTables)
				DetectTables();
			// Runs after list and table detection because it tells list and table paragraphs apart
			// by the Block each one was given.
			CalculateHeaderLevels();
			// Needs mParaCss, mCssToStyle and mNonHeaderCss from CalculateHeaderLevels.
			if (mFindStructure)
				CalculateStructureHeaderLevels();
        }

		/// <summary>
		/// Takes the page text as one string and splits it into non-empty lines, then splits each
		/// line at tabs. A TextLine is made for each piece that is not just whitespace, with
		/// charPos holding the offset of each piece in the full text.
		/// </summary>
		void PerformTextAnalysis()
		{
			TextOperation textOperation = TextOperation;
			// Hyphenation is turned off and tabs are emitted as '\t', so column gaps can be split
			// on below.
			textOperation.Hyphenation = false;
			textOperation.TabChar = '\t';
			string text = textOperation.GetText();
			// RemoveEmptyEntries drops blank lines, so i counts only non-empty lines. The line
			// numbers given to TextLine and the mSplitLines keys use this index.
			string[] lines = text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			mLines = new List<TextLine>();
			mSplitLines = new Dictionary<int, List<TextLine>>();
			
			// Passed to every TextLine built in this pass, so all the pieces share one font
			// lookup.
			Dictionary<string, XFont[]> fonts = new Dictionary<string, XFont[]>();
			string[] splits;
			string fullText, splitText;
			List<TextLine> causeSplits;
			int start;
			int[] prefixLengths, suffixLengths;
			int fragments;
			int charPos = 0;
			int fragPos, fragPosEnd, i;

			for (i = 0; i < lines.Length; i++)
			{
				// For example, "Name\tAge\tCity" gives three pieces.
				splits = lines[i].Split('\t');
				// keep short lines that start with a list symbol whole
				if (splits.Length <= mMaxListTabSplits)
				{
					// A piece count within mMaxListTabSplits is needed too, so a bulleted line
					// with many tabs is still split.
					bool lineHasBullet = TagUtils.GetListSymbol(lines[i], true);
					if (lineHasBullet)
					{
						splits = new string[1] { lines[i] };
					}
				}

				prefixLengths = new int[splits.Length];
				suffixLengths = new int[splits.Length];
				fragments = splits.Length;
				// Counts the leading and trailing whitespace of each piece. A piece that is all
				// whitespace lowers fragments, so each TextLine is told how many real pieces its
				// source line has. For example, "A\t \tB" has 3 splits but fragments is 2.
				for (fragPos = 0; fragPos < splits.Length; fragPos++)
				{
					string fullFrag = splits[fragPos];
					int prefix = TagUtils.CountWhiteSpaceAtStart(fullFrag);
					int suffix = TagUtils.CountWhiteSpaceAtEnd(fullFrag, prefix);
					prefixLengths[fragPos] = prefix;
					suffixLengths[fragPos] = suffix;
					if (prefix + suffix >= fullFrag.Length)
						fragments--;
				}

				start = 0;
				// Only lines with more than one piece get an mSplitLines entry. The entry is added
				// before the pieces are filled in.
				causeSplits = splits.Length > 1 ? new List<TextLine>(splits.Length) : null;
				if (causeSplits != null)
					mSplitLines[i] = causeSplits;
				for (fragPos = 0; fragPos < splits.Length; fragPos++)
				{
					fullText = splits[fragPos];
					bool blankOrWhiteSpace = prefixLengths[fragPos] + suffixLengths[fragPos] >= fullText.Length;
					// When reading left to right the piece is trimmed at both ends, and the
					// TextLine's position points to its first kept character. For example, "
					// Total " has prefix 2 and suffix 1, giving "Total" at charPos+2. Otherwise
					// the piece is used whole.
					fragPosEnd = TagUtils.ReadingDirectionLeftRight ? prefixLengths[fragPos] : 0;
					int suffix = TagUtils.ReadingDirectionLeftRight ? suffixLengths[fragPos] : 0;
					splitText = blankOrWhiteSpace ? null : fullText.Substring(fragPosEnd, fullText.Length - suffix - fragPosEnd);
					// start is the index of this TextLine among the kept pieces of its source
					// line, and it only grows when a line is actually made.
					TextLine line = splitText == null ? null : new TextLine(fonts, textOperation, i, start, fragments, splitText, charPos+fragPosEnd, !TagUtils.ReadingDirectionLeftRight);
					if (line != null && line.Fragments.Count == 0)
						line = null;
					if (line != null)
						start++;

					// Steps over the piece and over the tab that separated it from the next one,
					// so charPos stays aligned with text. In "ab\tc", after "ab" charPos grows by
					// 2 and then by 1, so "c" starts at 3. A line kept whole moves by its full
					// length, tabs included.
					charPos += fullText.Length;
					if (fragPos != splits.Length - 1)
						charPos++;

					if (line != null)
					{
						mLines.Add(line);
						if (causeSplits != null)
							causeSplits.Add(line);
					}
				}
				// Each source line was split on CR or LF, so charPos steps past every CR and LF
				// that follows it, blank lines included.
				while (charPos < text.Length && (text[charPos] == '\r' || text[charPos] == '\n'))
					charPos++;
			}
		}
		/// <summary>
		/// Groups lines greedily. Each line is offered to the current paragraph through Adopt, with
		/// the following line as lookahead and mSpaceWorthy (0.15) as the spacing setting. A
		/// refusal starts a new paragraph, so a line can only join the paragraph directly before
		/// it.
		/// </summary>
		void ArrangeTextIntoParagraphs()
		{
			TextParagraph para = null;
			for (int i = 0; i < mLines.Count; i++)
			{
				TextLine line = mLines[i];
				TextLine next = i < mLines.Count - 1 ? mLines[i + 1] : null;
				if (para == null
					|| !para.Adopt(line, next, mSpaceWorthy))
				{
					para = new TextParagraph(line);
					// The paragraph direction comes from the text operation's direction. Only
					// RightToLeft makes a paragraph right-to-left.
					para.LeftToRight = TextOperation.Direction != XTextStyle.DirectionType.RightToLeft;
					para.ParaID = mParas.Count;
					mParas.Add(para);
				}
			}
		}
		void FindTextualImageAlternatives()
		{
			// add existing images alts
			ImageOperation iop = ImageOperation;
			iop.IncludeAll = false;
			IList<ImageProperties> imgs = iop.GetImageProperties();

			#region apply preprocessed alt tags
			Dictionary<ImageRendition, string> renditionToAlt = new Dictionary<ImageRendition, string>();
			// The alt tags of mABCChrome are used only when that object exists. They are first
			// grouped by page ID, so each rendition is only compared with tags on its own page.
			if (mContents.Doc.mABCChrome != null)
			{
				List<WebAlvetor.ABCpdf14.Internal.Chrome.WebPageImports.ImageAltTag> alts = mContents.Doc.mABCChrome.GetAltTags();
				if (alts.Count > 0)
				{
					Dictionary<int, List<WebAlvetor.ABCpdf14.Internal.Chrome.WebPageImports.ImageAltTag>> pageToAlt = new Dictionary<int, List<WebAlvetor.ABCpdf14.Internal.Chrome.WebPageImports.ImageAltTag>>();
					foreach(WebAlvetor.ABCpdf14.Internal.Chrome.WebPageImports.ImageAltTag alt in alts)
					{
						List<WebAlvetor.ABCpdf14.Internal.Chrome.WebPageImports.ImageAltTag> pageAlts = null;
						pageToAlt.TryGetValue(alt.PageID, out pageAlts);
						if (pageAlts == null)
						{
							pageAlts = new List<WebAlvetor.ABCpdf14.Internal.Chrome.WebPageImports.ImageAltTag>();
							pageToAlt[alt.PageID] = pageAlts;
						}
						pageAlts.Add(alt);
					}

					foreach (ImageProperties img in imgs)
						foreach (ImageRendition ir in img.Renditions)
						{
							List<WebAlvetor.ABCpdf14.Internal.Chrome.WebPageImports.ImageAltTag> renditionAlts = null;
							if (pageToAlt.TryGetValue(ir.PageID, out renditionAlts))
							{
								// Mapping the unit square through the rendition's matrix gives the
								// rectangle the image covers on the page.
								XPoint[] pts = new XPoint[2] { new XPoint(0, 0), new XPoint(1, 1) };
								ir.Matrix.TransformPoints(pts);
								XRect imgRect = XRect.FromPoints(pts);
								// search for intersecting alt
								WebAlvetor.ABCpdf14.Internal.Chrome.WebPageImports.ImageAltTag bestRect = null;
								// A tag must cover more than a tenth of the larger of the two
								// areas to win. For example, a 100x100 image with a 50x50 tag
								// fully inside gives 2500/10000 = 0.25, which is accepted. Pairs
								// where both areas are under 4 are skipped.
								double bestRatio = 0.1;
								foreach (WebAlvetor.ABCpdf14.Internal.Chrome.WebPageImports.ImageAltTag alt in renditionAlts)
								{
									XRect aret = new XRect(alt.Rect.String);
									double maxArea = Math.Max(Math.Abs(imgRect.Width * imgRect.Height), Math.Abs(aret.Width * aret.Height));
									if (maxArea < 4)
										continue;
									// The tag's rectangle is cut down in place to its overlap with
									// the image, and that overlap's area gives the ratio.
									aret.Intersect(imgRect);
									double thisRatio = Math.Abs(aret.Width * aret.Height) / maxArea;
									if (thisRatio > bestRatio)
									{
										bestRatio = thisRatio;
										bestRect = alt;
									}
								}
								if (bestRect != null)
									renditionToAlt[ir] = bestRect.AltTag;
							}
						}
				}
			}
			#endregion

			int lineNum = mLines.Count;
			foreach (ImageProperties imgProperties in imgs)
			{
				// The image object's own Alt entry, if any.
				string alt = Atom.GetText(imgProperties.PixMap.Resolve(Atom.GetItem(imgProperties.PixMap.Atom, "Alt")));
				// An image is skipped only when it has no Alt of its own and no rendition anywhere
				// was matched to a tag.
				if (String.IsNullOrEmpty(alt) && renditionToAlt.Count == 0)
					continue;
				foreach (ImageRendition ir in imgProperties.Renditions)
				{
					string renditionAlt = null;
					renditionToAlt.TryGetValue(ir, out renditionAlt);
					// A tag matched to this rendition takes precedence over the image's own Alt.
					// Renditions with neither produce no paragraph.
					string useAlt = String.IsNullOrEmpty(renditionAlt) ? alt : renditionAlt;
					if (String.IsNullOrEmpty(useAlt))
						continue;

					XPoint[] pts = new XPoint[2] { new XPoint(0, 0), new XPoint(1, 1) };
					ir.Matrix.TransformPoints(pts);
					XRect ret = XRect.FromPoints(pts);

					// Each rendition becomes a one-line paragraph placed at the image's rectangle.
					// Line numbers continue upward from mLines.Count.
					TextLine line = new TextLine(lineNum++, ir.PageID, ir.StreamID, ir.StreamOffset, imgProperties.PixMap, ret, useAlt);
					TextParagraph para = new TextParagraph(line);
					para.LeftToRight = TextOperation.Direction != XTextStyle.DirectionType.RightToLeft;
					para.ParaID = mParas.Count;
					mParas.Add(para);
				}
			}
		}
		/// <summary>
		/// Adds one paragraph per visible annotation on each page in PageXml. Annotations without
		/// an Alt get a generated one, which is written back into the document.
		/// </summary>
		void FindAnnotations()
		{
			int lineNum = mLines.Count;
			foreach (int pageID in PageContents.PageXml.Keys)
			{
				// Changes the document's current page. AnalyseContent does not set it back.
				mContents.Doc.PageNumber = pageID;
				Page p = mContents.Doc.ObjectSoup[mContents.Doc.Page] as Page;
				Annotation[] anns = p.GetAnnotations();

				// Need to work around reader bugs - set an annotation tab order by default.
				if (Atom.GetItem(p.Atom, "Tabs") == null)
					Atom.SetItem(p.Atom, "Tabs", new NameAtom("S"));

				// Annotations with the Hidden flag produce no paragraph.
				foreach (Annotation a in anns)
				{
					if ((a.Flags & Annotation.AnnotationFlags.Hidden) == Annotation.AnnotationFlags.Hidden)
						continue;

					// The fallback text is "FieldType, FieldValue" when SubType is "Tx", and
					// otherwise the subtype followed by " field", so for example "Link" gives
					// "Link field". SetInfo stores it, so later runs find it through GetInfo.
					string alt = mContents.Doc.GetInfo(a.ID, "Alt");
					if (String.IsNullOrEmpty(alt))
					{
						if (a.SubType == "Tx")
							alt = a.FieldType + ", " + a.FieldValue;
						else
							alt = a.SubType + " field";
						mContents.Doc.SetInfo(a.ID, "Alt", alt);
					}

					TextLine line = new TextLine(lineNum++, p.ID, a, alt);
					TextParagraph para = new TextParagraph(line);
					para.LeftToRight = TextOperation.Direction != XTextStyle.DirectionType.RightToLeft;
					para.ParaID = mParas.Count;
					mParas.Add(para);
				}
			}
		}
		/// <summary>
		/// Sorts all paragraphs with IdSort.Compare, then records how many consecutive paragraphs
		/// share each page ID.
		/// </summary>
		void SortParagraphs()
		{
			int i, j;
			// IdSort's dict maps each page object ID to its 1-based position in the document's
			// page array.
			IdSort idSort = new IdSort();
			Page[] pages = mContents.Doc.ObjectSoup.Catalog.Pages.GetPageArrayAll();
			idSort.dict = new SortedDictionary<int, int>();
			for (i = 0, j = pages.Length; i < j; i++)
				idSort.dict[pages[i].ID] = i + 1; // offset by 1 to reserve 0 for not found
			mParas.Sort(idSort.Compare);

			// Find paragraphs per page
			mParasPerPage = new List<int>();
			// A currentPageID of 0 means no page has been seen yet. With page IDs 5,5,9 this gives
			// [2,1], and with no paragraphs the list stays empty.
			int currentPageID = 0, count = 0;
			foreach (TextParagraph para in mParas)
			{
				if (currentPageID == 0)
					currentPageID = para.PageID;
				if (para.PageID == currentPageID)
					count++;
				else
				{
					mParasPerPage.Add(count);
					currentPageID = para.PageID;
					count = 1;
				}
			}
			if (count > 0)
				mParasPerPage.Add(count);
		}
		/// <summary>
		/// Takes the paragraphs one page run at a time, turns each run into a TextBlock tree
		/// according to Layout, and collects the trees in mPageBlocks. A run whose first block does
		/// not resolve to a Page adds no tree, but offset still moves past it.
		/// </summary>
		void SegmentPages()
		{
			mPageBlocks = new List<TextBlock>();
			int offset = 0;
			foreach (int blockCount in mParasPerPage)
			{
				List<TextBlock> blocks = TextBlock.FromParas(mParas, offset, blockCount);
                // The page is looked up from the first block's PageID. This is valid because
                // SortParagraphs has grouped each run by page.
                Page page = blocks.Count > 0 ? mContents.Doc.ObjectSoup[blocks[0].PageID] as Page : null;
				if (page != null)
				{
					TextBlock block = null;
					switch (Layout)
					{
					case AccessibilityOperation.LayoutMethod.None:
						block = new TextBlock(blocks, false);
						break;
					case AccessibilityOperation.LayoutMethod.Recursive:
						block = ArrangeIntoParagraphs(page, blocks);
						break;
					// The page tree is built from blocks first, and the same list is then sorted
					// top to bottom, with the last argument choosing between left-to-right and
					// right-to-left.
					case AccessibilityOperation.LayoutMethod.TopDownLeftRight:
						block = new TextBlock(blocks, false);
						TextBlock.SortTopToBottomLeftToRight(blocks, 1, false);
						break;
					case AccessibilityOperation.LayoutMethod.TopDownRightLeft:
						block = new TextBlock(blocks, false);
						TextBlock.SortTopToBottomLeftToRight(blocks, 1, true);
						break;
					}
					mPageBlocks.Add(block);
				}
				offset += blockCount;
			}

			// A root over all page trees yields the paragraphs in reading order. This order
			// becomes mOrderedParas, which later steps index by position.
			TextBlock root = new TextBlock(mPageBlocks, true);
			mOrderedParas = root.GetTextParagraphs(new List<TextParagraph>());
		}
		/// <summary>
		/// Clusters a page's blocks in repeated passes until the number of top-level blocks stops
		/// falling, then sorts the result for the page rotation. Image blocks that overlap another
		/// block are kept out of the clustering and put back at the end.
		/// </summary>
		TextBlock ArrangeIntoParagraphs(Page p, List<TextBlock> blocks)
		{
			LinkedList<TextBlock> clusterings = new LinkedList<TextBlock>(blocks);
			// topTenRot is true for upright and upside-down pages. topTenCurr starts as its
			// opposite and flips after every pass, so successive passes alternate the flag given
			// to new clusters.
			int rotation = p == null ? 0 : p.Rotation;
			bool topTenRot = rotation == 0 || rotation == 180;
			bool topTenCurr = !topTenRot;
			bool useLetterSize = true;
			List<int> counts = new List<int>();
			counts.Add(clusterings.Count);
			int clusterID = 0;

			bool topDownRemove = true;

			TextBlock clusterBlock;

			Dictionary<TextBlock, TextBlock> imageAlts = new Dictionary<TextBlock, TextBlock>();
			List<TextBlock> imageBlocks = new List<TextBlock>();

			// An image block that Intersects finds a match for is taken off the list and
			// remembered with that match, so it is never clustered itself.
			foreach (TextBlock tb in clusterings)
				if (tb.Para != null && tb.Para.PixMap != null)
					imageBlocks.Add(tb);
			foreach (TextBlock tb in imageBlocks)
			{
				clusterBlock = tb.Intersects(clusterings, null);
				if (clusterBlock != null)
				{
					imageAlts[tb] = clusterBlock;
					clusterings.Remove(tb);
				}
			}

			for (; ; )
			{
				List<TextBlock> targetCollection = new List<TextBlock>(clusterings);
				List<TextBlock> targetNextIter = new List<TextBlock>();
				int targetIndex = 0;
				clusterBlock = null;
				// Sweeps the remaining blocks over and over, offering each one to the current
				// cluster. A new cluster starts only when a sweep removed nothing. For example, 5
				// blocks with 2 adopted leaves 3, so the same cluster keeps growing; if the next
				// sweep still leaves 3, a new cluster is opened.
				while (clusterings.Count > 0)
				{
					if (clusterBlock == null || clusterings.Count >= targetIndex)
					{
						clusterBlock = new TextBlock(topTenCurr);
						clusterBlock.BlockID = clusterID++;
						targetNextIter.Add(clusterBlock);

					}
					targetIndex = clusterings.Count;
					LinkedListNode<TextBlock> node = clusterings.First;
					while (node != null)
					{
						bool adoptFailIndic = false;
						if (clusterBlock.Kids.Count > 0)
						{
							TextBlock last = clusterBlock.Kids[clusterBlock.Kids.Count - 1];
							// A block is refused outright when its separation from the cluster's
							// last kid is more than the mean kid size times
							// ArbitraryMaxSeparation.
							double wps = clusterBlock.MeanKidSize * TagUtils.ArbitraryMaxSeparation;
							adoptFailIndic = XRectStruct.Separation(clusterBlock.IsColumn, last.Rect, node.Value.Rect) > wps;
						}
						// While useLetterSize is on, Adopt also gets a snapshot of all blocks
						// taken at the start of this pass. The node is removed only after node has
						// moved on, so the walk continues.
						LinkedListNode<TextBlock> removeNode = !adoptFailIndic && clusterBlock.Adopt(node.Value, useLetterSize ? targetCollection : null) ? node : null;
						node = node.Next;
						if (removeNode != null)
							clusterings.Remove(removeNode);
					}
				}

				// Builds the block list for the next pass. On the first pass only, clusters with
				// several kids where no kid has TabCount above 1 are broken up and their kids
				// queued again with Parent cleared. Single-kid clusters are replaced by their kid.
				clusterings = new LinkedList<TextBlock>();
				foreach (TextBlock target in targetNextIter)
				{
					if (topDownRemove && target.Kids != null && target.Kids.Count > 1)
					{
						bool hasTabs = false;
						foreach (TextBlock tb in target.Kids)
						{
							hasTabs = hasTabs || tb.TabCount > 1;
							if (hasTabs)
								break;
						}
						if (!hasTabs)
						{
							foreach (TextBlock kid in target.Kids)
								kid.Parent = null;
							foreach (TextBlock kid in target.Kids)
								clusterings.AddLast(kid);
							continue;
						}
					}
					TextBlock next = target;
					if (next.Kids != null && next.Kids.Count == 1)
					{
						next = target.Kids[0];
						next.Parent = null;
					}
					clusterings.AddLast(next);
				}

				// counts holds the block count after every pass. Once it has more than three
				// entries, the current count is compared with the last three counts, its own
				// included. If it is not below any of them, the first such stall turns off
				// useLetterSize and the second ends the loop. For example, [10,6,4,4,4] stalls.
				counts.Add(clusterings.Count);

				if (counts.Count > 3)
				{
					bool nAdopteds = false;
					for (int ace = counts.Count - 3; ace < counts.Count; ace++)
					{
						nAdopteds = clusterings.Count >= counts[ace];
						if (!nAdopteds)
							break;
					}
					if (nAdopteds && useLetterSize)
						useLetterSize = false;
					else if (nAdopteds && !useLetterSize)
						break;
				}
				topTenCurr = !topTenCurr;
				topDownRemove = false;
			}

			// The blocks left after the last pass become the page tree, using the page's own
			// orientation flag.
			TextBlock result = new TextBlock(new List<TextBlock>(clusterings), topTenRot);

			// Each held-out image is put first among the kids of the block it overlapped, or at
			// the root if that block is top-level. The final sort then places it.
			foreach (KeyValuePair<TextBlock, TextBlock> kvp in imageAlts)
			{
				TextBlock parent = kvp.Value.Parent;
				if (parent == null)
					parent = result;
				parent.Kids.Insert(0, kvp.Key);
			}

			// The reading direction is adjusted for rotation: 90 flips finalSort, 180 flips both
			// flags, and 270 flips finalAscending.
			bool finalSort;
			bool finalAscending;
			finalSort = TagUtils.ReadingDirectionTopDown;
			finalAscending = TagUtils.ReadingDirectionLeftRight;
			if (rotation == 90)
				finalSort = !finalSort;
			if (rotation == 180)
			{
				finalSort = !finalSort;
				finalAscending = !finalAscending;
			}
			if (rotation == 270)
				finalAscending = !finalAscending;

			result.Sort(finalAscending, finalSort);
			return result;
		}
		/// <summary>
		/// Builds a list for each page of its text leaves from top to bottom, without image and
		/// annotation leaves. The lists are then checked for repeated leading leaves as headers,
		/// and after reversal as footers. Nothing is done when there are fewer pages than the
		/// repeat minimum.
		/// </summary>
		void FindHeadersAndFooters()
		{
			// find header and footers on non text pages
			if (mPageBlocks.Count < TagUtils.ArbitraryRepeatedContentMinimumRepeatedPages)
				return;
				
			List<List<TextBlock>> lists = new List<List<TextBlock>>();
			for (int i = 0; i < mPageBlocks.Count; i++)
			{
                List<TextBlock> leafs = new List<TextBlock>();
                mPageBlocks[i].GetLeafNodes(null, leafs);
				// sort leaves accounting for page rotation
				TextBlock.SortTopToBottomLeftToRight(leafs, 1, false);
                // remove text frags on image pages
                List<TextBlock> leafsMinusImages = new List<TextBlock>();
                foreach (TextBlock leaf in leafs)
                {
                    // Leaves whose paragraph has no lines are dropped as well.
                    if (leaf.Para.Lines.Count > 0)
                    {
                        TextLine line = leaf.Para.Lines[0];
                        if (line.PixMap == null && line.Annotation == null)
                            leafsMinusImages.Add(leaf);
                    }
                }
				lists.Add(leafsMinusImages);
			}

			if (mFindHeaders)
				TestRepeatedHeaders(lists, "SemanticTagHeader");

			if (mFindFooters)
			{
				// Reversing in place makes the footer test count from the bottom. This comes after
				// the header test so that test sees the original order.
				foreach (List<TextBlock> list in lists)
					list.Reverse();
				TestRepeatedHeaders(lists, "SemanticTagFooter");
			}
		}
		/// <summary>
		/// On each page, runs of consecutive leaves with the same non-None ListType become list
		/// blocks. Runs shorter than ArbitraryMinimumListItems are dropped. For example, with a
		/// minimum of 2, Bullet,Bullet,Bullet,None,Number keeps only the three bullets.
		/// </summary>
		void DetectLists()
		{
			mLists = new Dictionary<int, List<TextBlock>>();

			foreach (TextBlock picCluster in mPageBlocks)
			{
				List<TextBlock> texts = new List<TextBlock>();
                picCluster.GetLeafNodes(null, texts);
                List<TextBlock> lists = new List<TextBlock>();
                mLists[picCluster.PageID] = lists;

				TagUtils.ListType current = TagUtils.ListType.None;
				TextBlock list = new TextBlock(true);

				foreach (TextBlock text in texts)
				{
					TagUtils.ListType next = text.Para.ListType;
					if (next != current)
					{
						// A change of type closes the current run, and a None leaf is never
						// adopted, so None only acts as a separator.
						if (list.Kids.Count >= TagUtils.ArbitraryMinimumListItems)
                            lists.Add(list);
						list = new TextBlock(true);
					}
					if (next != TagUtils.ListType.None)
						list.Adopt(text);
					current = next;
				}

                if (list.Kids.Count >= TagUtils.ArbitraryMinimumListItems)
                    lists.Add(list);

				// ensure all list items have a sensible line height
                foreach (TextBlock l in lists)
                {
                    List<double> spaces = new List<double>(l.Kids.Count);
                    foreach (TextBlock li in l.Kids)
                        if (li.Para.Lines.Count > 1)
                            spaces.Add(li.Para.LineSpacing);
                    spaces.Sort();
                    double median = spaces.Count > 0 ? spaces[spaces.Count / 2] : 0;
                    foreach (TextBlock li in l.Kids)
                    {
                        li.Para.Block = li;
                        li.Para.LineSpacing = median;
                    }
                }
			}
		}
		/// <summary>
		/// Finds table candidates over all pages and merges overlapping ones. It adds nearby
		/// fragments, drops candidates that are too small, and groups kids into columns and rows.
		/// Each table is then rebuilt as a grid of one cell per column in every row, with a guessed
		/// number of header rows.
		/// </summary>
		void DetectTables()
		{
			int minRows = TagUtils.ArbitraryMinimumTableHeight;
			int minCols = TagUtils.ArbitraryMinimumTableWidth;

			// build a tree
			TextBlock root = new TextBlock(mPageBlocks, true);

			// build a list of tables
			mTables = new Dictionary<int, List<TextBlock>>();
			Dictionary<int, List<TextBlock>> pageToNonTableFragments = new Dictionary<int, List<TextBlock>>();
			// Fills mTables with candidates per page, and pageToNonTableFragments with the page's
			// blocks that were not put in any candidate.
			root.GetTextTables(mTables, pageToNonTableFragments);

			// remove overlaps
			Dictionary<int, List<TextBlock>> pageToPurgedParas = new Dictionary<int, List<TextBlock>>();
			// On each page, a candidate takes in the kids of every other candidate it intersects,
			// and those candidates are removed. This repeats until a pass no longer lowers the
			// count. For example, A, B and C where only A meets B give [A+B, C], and the next pass
			// ends the loop.
			foreach (KeyValuePair<int, List<TextBlock>> pageToTablesKVP in mTables)
			{
				List<TextBlock> tbList = pageToTablesKVP.Value;
				List<TextBlock> purgedList;
				for (; ; )
				{
					int iterTag = tbList.Count;
					purgedList = new List<TextBlock>();
					for (int i = 0; i < tbList.Count; i++)
					{
						TextBlock tb = tbList[i];
						if (tb == null)
							continue;
						tbList[i] = null;
						purgedList.Add(tb);
						for (int k = 0; k < tbList.Count; k++)
						{
							TextBlock tg = tbList[k];
							if (tg == null)
								continue;
							if (tb.Rect.IntersectsWith(tg.Rect))
							{
								tbList[k] = null;
								foreach (TextBlock cVictim in tg.Kids)
									tb.Adopt(cVictim);
							}
						}
					}

					pageToPurgedParas[pageToTablesKVP.Key] = purgedList;
					if (purgedList.Count >= iterTag)
						break;
					else
						tbList = purgedList;
				}
			}
			// From here on, mTables holds only the merged candidates.
			mTables = pageToPurgedParas;

			// collect nonascribed paragraphs
			foreach(KeyValuePair<int, List<TextBlock>> tabKeyVal in mTables)
			{
				List<TextBlock> tableList = tabKeyVal.Value;
				for (int i = 0; i < tableList.Count; i++)
				{
					TextBlock table = tableList[i];
					if (table != null)
					{
						List<TextBlock> stragglers = null;
						pageToNonTableFragments.TryGetValue(table.PageID, out stragglers);
                        if (stragglers != null)
						{
							for (int k = 0; k < stragglers.Count; k++)
							{
                                TextBlock like = stragglers[k];
								// A leftover fragment is added to a table when its Overlap with
								// the table's rectangle is above ArbitraryTableOverlapMinimum.
								if (like.Rect.Overlap(table.Rect) > TagUtils.ArbitraryTableOverlapMinimum)
									table.Adopt(like);
							}
                        }
					}
				}
			}

			// get rid obvious non-tables
			foreach (KeyValuePair<int, List<TextBlock>> kvp in mTables)
			{
				List<TextBlock> tbList = kvp.Value;
				for (int i = tbList.Count - 1; i >= 0; i--)
				{
					// A table needs at least minCols times minRows kids to be kept.
					if (tbList[i].Kids.Count < minCols * minRows)
						tbList.RemoveAt(i);
				}
			}
			

			// The loop runs backwards from the original end, so the extra tables appended below
			// are not handled again here, but the next loop does reach them.
			foreach (KeyValuePair<int, List<TextBlock>> kvp in mTables)
			{
				List<TextBlock> tbList = kvp.Value;
				for (int i = tbList.Count - 1; i >= 0; i--)
				{
					TextBlock table = tbList[i];
					// make all children columns
					table.IsColumn = true;
					// Sorting with IsColumn set orders the kids for column grouping, and the flag
					// is then cleared. Each kid joins the first group that adopts it, or else
					// starts a new group.
					table.Sort(true, true);
					table.IsColumn = false;

					// figure out which columns are adjacent
					List<TextBlock> candidateCols = table.Kids;
					List<TextBlock> mustAdoptCols = new List<TextBlock>();

					int byeCount = candidateCols.Count;
					for (int j = 0; j < byeCount; j++)
					{
						TextBlock colCandidate = candidateCols[j];
						bool adopted = false;
						for (int h = 0; h < mustAdoptCols.Count; h++)
						{
							adopted = mustAdoptCols[h].Adopt(colCandidate, candidateCols);
							if (adopted)
								break;
						}
						if (!adopted)
						{
							TextBlock hopefuls = new TextBlock(true);
							adopted = hopefuls.Adopt(colCandidate, candidateCols);
							mustAdoptCols.Add(hopefuls);
						}
					}

					table.Kids = mustAdoptCols;

					// make rows of columns
					do
					{
						// Groups are sorted by Left and then Top, and merged with
						// AdoptAsColumnRow. This repeats until a pass leaves the number of groups
						// unchanged.
						table.Kids.Sort((a, b) => { return a.Rect.Left < b.Rect.Left ? -1 : a.Rect.Left > b.Rect.Left ? 1 : a.Rect.Top < b.Rect.Top ? -1 : a.Rect.Top > b.Rect.Top ? 1 : 0; });

						candidateCols = table.Kids;
						mustAdoptCols = new List<TextBlock>();

						byeCount = candidateCols.Count;
						for (int j = 0; j < byeCount; j++)
						{
							TextBlock colCandidate = candidateCols[j];
							bool adopted = false;
							for (int h = 0; h < mustAdoptCols.Count; h++)
							{
								adopted = mustAdoptCols[h].AdoptAsColumnRow(colCandidate, mustAdoptCols);
								if (adopted)
									break;
							}
							if (!adopted)
							{
								TextBlock hopefuls = new TextBlock(true);
								adopted = hopefuls.AdoptAsColumnRow(colCandidate, mustAdoptCols);
								mustAdoptCols.Add(hopefuls);
							}
						}

						table.Kids = mustAdoptCols;
					}
					while (table.Kids.Count != byeCount);

					// flatten each row
					for (int j = 0; j < table.Kids.Count; j++)
						table.Kids[j].Flatten();

					// After flattening, groups with fewer than minRows kids stop being columns. A
					// table with fewer than minCols real columns is removed.
					int columnRows = 0;
					List<TextBlock> rows = table.Kids;
					for (int j = 0; j < rows.Count; j++)
					{
						if (rows[j].Kids.Count < minRows)
							rows[j].IsColumn = false;
						else
							columnRows++;
					}

					// lets not accept the rest of this as a table
					if (columnRows < minCols)
					{
						tbList.RemoveAt(i);
						continue;
					}



					// create a newly aligned table
					// find edges
					Dictionary<TextBlock, HashSet<int>> initTable = new Dictionary<TextBlock, HashSet<int>>();

					table.IsColumn = false;
					table.Sort(true, true);

					List<TextBlock> initCandidateCols = table.Kids;
					List<TextBlock> initMustAdoptCols = new List<TextBlock>();

					// Column groups can join an existing group through AdoptAsTableColumn, which
					// shares initTable across the whole table. Non-column groups always start a
					// new group parented to root. The first resulting group replaces the table,
					// and any others are added as separate tables.
					for (int j = 0; j < initCandidateCols.Count; j++)
					{
						TextBlock colCandidate = initCandidateCols[j];
						bool adopted = false;

						if (colCandidate.IsColumn)
						{
							for (int h = 0; h < initMustAdoptCols.Count; h++)
							{
								adopted = initMustAdoptCols[h].AdoptAsTableColumn(colCandidate, initCandidateCols, initTable);
								if (adopted)
									break;
							}
						}

						if (!adopted)
						{
							TextBlock hopefuls = new TextBlock(true);
							hopefuls.Parent = root;
							adopted = hopefuls.AdoptAsTableColumn(colCandidate, initCandidateCols, initTable);
							initMustAdoptCols.Add(hopefuls);
						}
					}

					for (int a = 0; a < initMustAdoptCols.Count; a++)
					{
						TextBlock target = initMustAdoptCols[a];
						if (a == 0)
						{
							tbList[i] = target;
							table = target;
						}
						else
							tbList.Add(target);
					}
				}

				for (int i = tbList.Count - 1; i >= 0; i--)
				{
					TextBlock table = tbList[i];
					// now add the column and row marks and update children as appropriate
					if (table.Kids.Count > 1)
					{
						// Every kid's rectangle is kept as a column edge, and every grandchild is
						// mapped to the index of its column before the table is flattened.
						XRectStruct[] columns = new XRectStruct[table.Kids.Count];
						Dictionary<TextBlock, int> columnLookup = new Dictionary<TextBlock, int>();
						for (int k = 0; k < table.Kids.Count; k++)
						{
							TextBlock oldRow = table.Kids[k];
							columns[k] = oldRow.Rect;
							foreach (TextBlock haveCol in oldRow.Kids)
								columnLookup[haveCol] = k;
						}

						table.Flatten();
						table.IsColumn = true;
						table.Sort(true, true);

						List<TextBlock> candidateCols = table.Kids;
						List<TextBlock> mustAdoptCols = new List<TextBlock>();

						for (int k = 0; k < candidateCols.Count; k++)
						{
							TextBlock colCandidate = candidateCols[k];
							bool adopted = false;

							for (int h = 0; h < mustAdoptCols.Count; h++)
							{
								adopted = mustAdoptCols[h].Adopt(colCandidate, mustAdoptCols);
								if (adopted)
									break;
							}
							if (!adopted)
							{
								// Flattened cells are grouped into row blocks with Adopt, and each
								// row is sorted afterwards.
								TextBlock hopefuls = new TextBlock(false);
								adopted = hopefuls.Adopt(colCandidate, mustAdoptCols);
								mustAdoptCols.Add(hopefuls);
							}
						}

						for (int k = 0; k < mustAdoptCols.Count; k++)
							mustAdoptCols[k].Sort(true, true);

						table.ClearKids();

						for (int k = 0; k < mustAdoptCols.Count; k++)
						{
							TextBlock newRow = mustAdoptCols[k];
							// Every row gets one cell per column, and each kid goes into the cell
							// for its column index. A kid with no recorded column defaults to
							// index 0. For example, a kid from column 2 goes to preRow.Kids[2].
							TextBlock preRow = table.AddKid();
							for (int l = 0; l < columns.Length; l++)
								preRow.AddKid().TableColumns = columns;

							for (int h = 0; h < newRow.Kids.Count; h++)
							{
								int position = 0;
								TextBlock kid = newRow.Kids[h];
								columnLookup.TryGetValue(kid, out position);
								kid.TableColumns = columns;
								preRow.Kids[position].Adopt(kid);
							}

							preRow.UpdateRectFromImmediateKids();
						}
						table.TableColumns = columns;
						table.UpdateRectFromImmediateKids();


						// guess at the header rows
						string[] tablePropagationTest = new string[table.TableColumns.Length];
						int[] tablePropagationCount = new int[table.TableColumns.Length];
						HashSet<int> tablePropagationBreaks = new HashSet<int>();

						for (int j = 0; j < table.Kids.Count; j++)
						{
							if (tablePropagationBreaks.Count >= table.TableColumns.Length)
								break;
							TextBlock row = table.Kids[j];
							for (int k = 0; k < row.Kids.Count; k++)
							{
								if (!tablePropagationBreaks.Contains(k))
								{
									List<TextParagraph> paras = row.Kids[k].GetTextParagraphs(new List<TextParagraph>());
									int biggestCount = 0;
									string biggestCssLine = null;
									foreach (TextParagraph tp in paras)
									{
										int count = tp.Text.Length;
										if (count > biggestCount)
										{
											biggestCount = count;
											biggestCssLine = tp.GetLineCSS() + tp.GetParaCSS();
										}
									}

									if (tablePropagationTest[k] == null)
									{
										tablePropagationTest[k] = biggestCssLine;
										tablePropagationCount[k]++;
									}
									else
									{
										if (tablePropagationTest[k] == biggestCssLine)
											tablePropagationCount[k]++;
										else
										{
											tablePropagationBreaks.Add(k);
											continue;
										}
									}
								}
							}
						}
							
						List<int> tabSorter = new List<int>(tablePropagationCount);
						tabSorter.Sort();

						int headerLines = tabSorter[tabSorter.Count / 2];
						if (headerLines > TagUtils.ArbitraryMaxLinesInTableHeader || headerLines > table.Kids.Count / 2)
							headerLines = 0;

						table.TableHeaderRows = headerLines;

						// set this table as owner of the paras
						for (int j = 0; j < table.Kids.Count; j++)
						{
							TextBlock row = table.Kids[j];
							for (int k = 0; k < row.Kids.Count; k++)
							{
								foreach (TextBlock tb in row.Kids[k].Kids)
								{
									if (tb.Para != null)
										tb.Para.Block = tb;
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Groups the ordered paragraphs by line CSS. It gives single-line paragraphs their group's
		/// most common line spacing, and collects the CSS values that can never be headers. Each
		/// CSS then gets a style name ranked by how much text uses it.
		/// </summary>
		void CalculateHeaderLevels()
		{
			mCssToStyle = new Dictionary<string, string>();
			mParaCss = new List<string>(mOrderedParas.Count);
			
			// find spacing which occurs most frequently per css class
			Dictionary<string, Dictionary<int, int>> cssToSpacingCount = new Dictionary<string, Dictionary<int, int>>();
			{
				foreach (TextParagraph tp in mOrderedParas)
				{
					string cssLine = tp.GetLineCSS();
					mParaCss.Add(cssLine);
					// Only multi-line paragraphs count, and spacing is rounded to whole units, so
					// 13.6 and 14.2 both count as 14.
					if (tp.Lines.Count > 1)
					{
						Dictionary<int, int> spacingCount = null;
						cssToSpacingCount.TryGetValue(cssLine, out spacingCount);
						if (spacingCount == null)
						{
							spacingCount = new Dictionary<int, int>();
							cssToSpacingCount[cssLine] = spacingCount;
						}
						int spacing = (int)Math.Round(tp.LineSpacing);
						int count = 0;
						spacingCount.TryGetValue(spacing, out count);
						spacingCount[spacing] = count + 1;
					}
				}
			}
			
			// find most common line spacing per cssLine
			Dictionary<string, int> cssToMaxSpacing;
			{
				cssToMaxSpacing = new Dictionary<string, int>();
				foreach (KeyValuePair<string, Dictionary<int, int>> kvp in cssToSpacingCount)
				{
					// Starting at short.MinValue lets the first count always win. If two spacings
					// are equally common, the first one met is kept.
					int maxCount = short.MinValue;
					int maxSpacing = 0;
					foreach (KeyValuePair<int, int> iKvp in kvp.Value)
					{
						if (iKvp.Value > maxCount)
						{
							maxCount = iKvp.Value;
							maxSpacing = iKvp.Key;
						}
					}
					cssToMaxSpacing[kvp.Key] = maxSpacing;
				}
			}
			
			// assume all single line paras have the valid spacing (they may be widely spaced but qualify as a heading if anything)
			int i;
			TextParagraph para;
			// For example, if CSS X has multi-line spacings 14,14,16, a single-line X paragraph
			// gets LineSpacing 14. A result of 0 leaves the spacing as it was.
			for (i = 0; i < mOrderedParas.Count; i++)
			{
				para = mOrderedParas[i];
				if (para.Lines.Count <= 1)
				{
					string cssLine = mParaCss[i];
					int spacing = 0;
					cssToMaxSpacing.TryGetValue(cssLine, out spacing);
					if (spacing != 0)
						para.LineSpacing = spacing;
				}
			}

			// count total text
			Dictionary<string, int> cssCharacterCounts = new Dictionary<string, int>();
			mParaTexts = new List<string>(mOrderedParas.Count);
			mNonHeaderCss = new HashSet<string>();
			// find guaranteed non-header paras
			HashSet<string> list = new HashSet<string>();
			HashSet<string> table = new HashSet<string>();
			HashSet<string> tooSmall = new HashSet<string>();
			string previousCss = null;
			int smallLines = 0;
			for (i = 0; i < mOrderedParas.Count; i++)
			{
				para = mOrderedParas[i];
				string cssLine = mParaCss[i];
				mParaTexts.Add(para.Text);

				int charCount = 0;
				cssCharacterCounts.TryGetValue(cssLine, out charCount);
				cssCharacterCounts[cssLine] = charCount + para.Characters;

				TextBlock paraBlock = para.Block;

                // List and table paragraphs mark their CSS and do not touch the run count. For
                // other paragraphs, consecutive ones with the same CSS add up their lines. For
                // example, with a maximum of 3, two paragraphs of 2 lines in CSS Y make 4, so Y is
                // marked.
                if (paraBlock != null && paraBlock.ListType != TagUtils.ListType.None)
					list.Add(cssLine);
				else if (paraBlock != null && paraBlock.TableColumns != null)
					table.Add(cssLine);
				else
				{
					if (cssLine != previousCss)
						smallLines = 0;
					smallLines += para.Lines.Count;
					if (smallLines > TagUtils.ArbitraryMaxLinesInHeader)
						tooSmall.Add(cssLine);
					previousCss = cssLine;
				}
			}
			// One CSS may fall into several sets. The naming below gives list the first priority,
			// then table, then too many lines.
			mNonHeaderCss.UnionWith(list);
			mNonHeaderCss.UnionWith(table);
			mNonHeaderCss.UnionWith(tooSmall);

			// resort
			List<KeyValuePair<string, int>> cssCharStyles = new List<KeyValuePair<string, int>>(cssCharacterCounts.Count);
			foreach (KeyValuePair<string, int> kvp in cssCharacterCounts)
				cssCharStyles.Add(kvp);
			// After sorting by total characters and reversing, the CSS with the most text comes
			// first. For example, body text with 5000 characters gets xTextStyle1 and a
			// 40-character title gets xTextStyle2. Each category has its own numbering.
			cssCharStyles.Sort((a, b) => { return a.Value < b.Value ? -1 : a.Value > b.Value ? 1 : 0; });
			cssCharStyles.Reverse();
			// set text body styles
			int listLevel = 1, tableLevel = 1, textLevel = 1, hideLevel = 1;
			foreach(KeyValuePair<string, int> kvp in cssCharStyles)
			{
				if (list.Contains(kvp.Key))
					mCssToStyle[kvp.Key] = "xListStyle" + (listLevel++).ToString();
				else if (table.Contains(kvp.Key))
					mCssToStyle[kvp.Key] = "xTableStyle" + (tableLevel++).ToString();
				else if (tooSmall.Contains(kvp.Key))
					mCssToStyle[kvp.Key] = "xHideStyle" + (hideLevel++).ToString();
				else mCssToStyle[kvp.Key] = "xTextStyle" + (textLevel++).ToString();
			}
		}

		/// <summary>
		/// Sends each eligible paragraph's style and font size through HeaderNode.Add, starting
		/// from a root with the largest possible font size and level 0. The tree is resolved, and
		/// levels capped at ArbitraryMaxHeaderLevel are written into mHeaderLevels.
		/// </summary>
		void CalculateStructureHeaderLevels()
		{
			Dictionary<string, List<HeaderNode>> styleNodes = new Dictionary<string, List<HeaderNode>>();
			HeaderNode top = HeaderNode.Create(S(1512988490), double.MaxValue, null);
			top.Level = 0;
			HeaderNode current = top;
			for (int i = 0; i < mParaCss.Count; i++)
			{
				TextParagraph potentialHeader = mOrderedParas[i];
				// Paragraphs with a custom tag, an image or an annotation are left out of the
				// tree, and their text entry is set to null.
				if (potentialHeader.CustomTag != null || potentialHeader.PixMap != null || potentialHeader.Annotation != null)
					mParaTexts[i] = null;
				else
				{
					string headerStyle = mParaCss[i];
					// Every CSS in mParaCss received a style name in CalculateHeaderLevels, so
					// this lookup always finds one. Non-header CSS is passed as a null style.
					if (mNonHeaderCss.Contains(headerStyle))
						headerStyle = null;
					else
						headerStyle = mCssToStyle[mParaCss[i]];
					current = current.Add(headerStyle, i, potentialHeader.FontSize, styleNodes);
				}
			}
			
			top.Resolve();

			mHeaderLevels = new int[mParaCss.Count];
			top.AssignLevels(mHeaderLevels, 0, TagUtils.ArbitraryMaxHeaderLevel);
		}
		sealed partial class HeaderNode
		{
			/// <summary>
			/// Data for one node of the header tree, linked through Parent and Kids.
			/// </summary>
			public string Style = null;
			public double FontSize = 0;
			public int Level = 0;
			public int Index;
			public HeaderNode Parent = null;
			public List<HeaderNode> Kids = new List<HeaderNode>();
		}
		sealed partial class IdSort
		{
			/// <summary>
			/// Page object ID to its 1-based position in the page array, filled by SortParagraphs.
			/// </summary>
			public SortedDictionary<int, int> dict;
		}

		/// <summary>
		/// Writes one markup document from the analysed paragraphs, page by page. Each page's block
		/// outlines, split-line rectangles and table descriptions are held back and written when
		/// the page ends. The result is empty before AnalyseContent has run.
		/// </summary>
		public string GetHtml()
		{
			if (mParas == null || mPageBlocks == null)
				return string.Empty;

			StringBuilder outlines = new StringBuilder();
			int savedPage = mContents.Doc.Page;
			bool savedTopDown = mContents.Doc.TopDown;
			try
			{
				StringBuilder html = new StringBuilder(S(1512988481));
				html.AppendLine();
				html.AppendLine(S(1512988498));
				html.AppendLine(S(1512988463));
				// Writes each generated style name next to the CSS text it stands for.
				foreach (KeyValuePair<string, string> kvp in mCssToStyle)
				{
					html.Append(S(1512988425));
					html.Append(kvp.Value);
					html.Append(S(1512988422));
					html.Append(kvp.Key);
					html.AppendLine(S(1512988447));
				}

				// Page one's crop box, cut to whole units, is the default size. Later pages of the
				// same size use the short form, and others state their own width and height.
				mContents.Doc.PageNumber = 1;
				int docWidth = (int)mContents.Doc.CropBox.Width;
				int docHeight = (int)mContents.Doc.CropBox.Height;
				html.AppendLine(string.Format(S(1512988436), docWidth, docHeight));
				html.AppendLine(S(1512987818));
				html.AppendLine(S(1512987813));
				html.AppendLine(S(1512987831));

				int page = 0;
				HashSet<int> drawRects = new HashSet<int>();
				TagUtils.ListType currentListType = TagUtils.ListType.None;
				// A new root over the page trees gives the paragraphs in the same order as
				// mOrderedParas.
				TextBlock cluster = new TextBlock(mPageBlocks, true);
				List<TextParagraph> txts = cluster.GetTextParagraphs(new List<TextParagraph>());
				foreach (TextParagraph para in txts)
				{
					// start of a new page
					if (page != para.PageID)
					{
						// Tables and outlines for the page just finished are written before it is
						// closed, while Doc.Page still points at it. For the first paragraph page
						// is 0, so nothing has been collected yet.
						if (mTables != null)
							DescribeTableHtmlOutline(html, page);

						if (page != 0)
						{
							html.Append(outlines);
							outlines.Clear();
						}
						if (page != 0)
							html.AppendLine(S(1512987799));

						page = para.PageID;
						// Switching the current page makes CropBox and the table description read
						// this page's size.
						mContents.Doc.Page = page;
						if ((int)mContents.Doc.CropBox.Width == docWidth && (int)mContents.Doc.CropBox.Height == docHeight)
							html.AppendLine(string.Format(S(1512987750)));
						else html.AppendLine(string.Format(S(1512987724), (int)mContents.Doc.CropBox.Width, (int)mContents.Doc.CropBox.Height));

						foreach (TextBlock rootCluster in mPageBlocks)
						{
							if (rootCluster.PageID != page)
								continue;
							// Outlines for this page's trees go into the held-back buffer, so they
							// appear after the page's paragraphs.
							TagUtils.MakeHtmlOutlines(outlines, rootCluster, docHeight, 0, rootCluster.Depth);
						}
					}

					List<TextLine> causeSplits = null;
					XRect hr = null;
					if (para.Lines.Count > 0)
					{
						int lineNo = para.Lines[0].LineNumber;
						// For the first paragraph from a tab-split source line, the union of all
						// its pieces is outlined once. drawRects stops it being drawn again by
						// later pieces.
						if (mSplitLines.TryGetValue(lineNo, out causeSplits) && !drawRects.Contains(lineNo))
						{
							hr = new XRect();
							foreach (TextLine splitLine in causeSplits)
								hr.Union(splitLine.Rect);
							drawRects.Add(lineNo);
						}
					}

					if (currentListType != para.ListType)
					{
						// The previous list type is closed on every change, including a change
						// away from None. A new list is opened only for a type other than None.
						html.AppendLine(TagUtils.GetListTag(currentListType, false));
						currentListType = para.ListType;
						if (currentListType != TagUtils.ListType.None)
							html.AppendLine(TagUtils.GetListTag(currentListType, true));
					}

					if (hr != null)
						outlines.AppendLine(string.Format(S(1512987657), (int)hr.Left, (int)(mContents.Doc.CropBox.Height - hr.Top), (int)hr.Width, (int)hr.Height));

					XRect myRect = para.Rect;
					outlines.AppendLine(string.Format(S(1512988086), (int)myRect.Left, (int)(docHeight - myRect.Top), (int)myRect.Width, (int)myRect.Height, para.ParaID));

					html.Append(currentListType == TagUtils.ListType.None ? S(1512985289) : S(1512985331));
					html.Append(string.Format(S(1512985284), mCssToStyle[para.GetLineCSS()]));
					html.Append(S(1512985259));
					html.Append(para.GetParaCSS());
					TagUtils.CssMakeTextBoxStyle2(html, myRect, mContents.Doc.CropBox.Height, para.Rotation);
					TagUtils.CssMakeTextAlignStyle(html, para.GetTextAlign(true), false);
					html.Append('\'');
					html.AppendLine(S(1512985274));
					foreach (TextLine line in para.Lines)
					{
						// Text is taken to begin with ListItemPrefix, which is encoded on its own
						// ahead of the rest.
						string prefix = line.ListItemPrefix == null ? string.Empty : line.ListItemPrefix;
						string text = line.ListItemPrefix == null ? line.Text : line.Text.Substring(line.ListItemPrefix.Length);
						// A line gets its own inline style only where its italic, oblique, weight
						// or colour differs from the paragraph's, and only for the properties that
						// differ.
						bool hasStyle = line.FontItalic != para.FontItalic || line.FontOblique != para.FontOblique || line.FontWeight != para.FontWeight || line.FontColor != para.FontColor;
						if (hasStyle)
						{
							html.Append(S(1512985266));
							if (line.FontItalic != para.FontItalic || line.FontOblique != para.FontOblique)
								TagUtils.CssMakeFontStyleStyle(html, line.FontItalic, line.FontOblique, true);
							if (line.FontWeight != para.FontWeight)
								TagUtils.CssMakeFontWeightStyle(html, line.FontWeight, true);
							if (line.FontColor != para.FontColor)
								TagUtils.CssMakeColorStyle(html, line.FontColor, true);
							html.Append(S(1512985222));
						}
						html.Append(HttpUtils.HtmlEncode(prefix, false));
						html.Append(HttpUtils.HtmlEncode(text, false));
						if (hasStyle)
							html.Append(S(1512985247));
						html.AppendLine(S(1512985193));
					}
					html.AppendLine(currentListType == TagUtils.ListType.None ? S(1512985200) : S(1512985188));
				}
				if (currentListType != TagUtils.ListType.None)
					html.AppendLine(TagUtils.GetListTag(currentListType, false));

				// Flushes the last page's tables and outlines in the same way a page change does.
				if (page != 0)
				{
					if (mTables != null)
						DescribeTableHtmlOutline(html, page);
					html.Append(outlines);
					outlines.Clear();
				}
				if (page != 0)
					html.AppendLine(S(1512985200));

				html.AppendLine(S(1512985165));
				html.AppendLine(S(1512985183));

				return html.ToString();
			}
			finally
			{
				// Restores the page and orientation that were current before the call, even if an
				// exception was thrown.
				mContents.Doc.Page = savedPage;
				mContents.Doc.TopDown = savedTopDown;
			}
		}

		/// <summary>
		/// For each table on a page, writes the table's rectangle, its column rectangles and one
		/// row entry per row. The row entry carries a title built from page, table index, row index
		/// and row text. Rows before TableHeaderRows get a different tag. Tables without column
		/// data only get their bounding rectangle, and every Y uses the current page's crop box
		/// height.
		/// </summary>
		void DescribeTableHtmlOutline(StringBuilder buff, int page)
		{
			List<TextBlock> tables = null;
			mTables.TryGetValue(page, out tables);
			if (tables != null)
			{
				for (int i = 0; i < tables.Count; i++)
				{
					TextBlock table = tables[i];
					buff.AppendLine(S(1512985129));
					if (table.TableColumns != null)
					{
						string rolemap = S(1512985140);
						buff.AppendLine(string.Format(S(1512985089), (int)table.Rect.Left, (int)(mContents.Doc.CropBox.Height - table.Rect.Top), (int)table.Rect.Width, (int)table.Rect.Height, rolemap));
						buff.AppendLine(S(1512985422));

						foreach (XRectStruct cols in table.TableColumns)
							buff.AppendLine(string.Format(S(1512985425), S(1512984757), (int)cols.Left, (int)(mContents.Doc.CropBox.Height - cols.Top), (int)cols.Width, (int)cols.Height, S(1512985140)));
						buff.AppendLine(S(1512984711));

						for (int j = 0; j < table.Kids.Count; j++)
						{
							TextBlock row = table.Kids[j];
							string title = S(1512984683) + page.ToString() + S(1512984677) + i.ToString() + S(1512984694) + j.ToString() + S(1512984653) + row.Text;
							string tag = j < table.TableHeaderRows ? S(1512984619) : S(1512984666);
							buff.AppendLine(string.Format(S(1512984613), HttpUtils.HtmlEncode(title, false)));
							buff.AppendLine(string.Format(S(1512984584), tag, (int)row.Rect.Left, (int)(mContents.Doc.CropBox.Height - row.Rect.Top), (int)row.Rect.Width, (int)row.Rect.Height, rolemap));
						}
					}
					else
					{
						buff.AppendLine(S(1512984956));
						buff.AppendLine(string.Format(S(1512984852), S(1512986257), (int)table.Rect.Left, (int)(mContents.Doc.CropBox.Height - table.Rect.Top), (int)table.Rect.Width, (int)table.Rect.Height));
					}
					buff.AppendLine(S(1512986220));
				}
			}
		}


		/// <summary>
		/// Writes each page tree's text under a page heading numbered from 1, with blank lines
		/// between pages.
		/// </summary>
		public string GetText()
		{
			if (mParas == null)
				return String.Empty;

			int savedPage = mContents.Doc.Page;
			bool savedTopDown = mContents.Doc.TopDown;
			try
			{
				StringBuilder sb = new StringBuilder();
				
				int i = 1;
				foreach (TextBlock block in mPageBlocks)
				{
					sb.AppendLine(string.Format(S(1512986229), i++));
					sb.AppendLine();
					block.GetText(sb);
					sb.AppendLine();
					sb.AppendLine();
				}
				return sb.ToString();
			}
			finally
			{
				mContents.Doc.Page = savedPage;
				mContents.Doc.TopDown = savedTopDown;
			}
		}

		/// <summary>
		/// For each page step from 1 to the maximum separation, and each start page, counts the
		/// leading leaves that match along a chain of pages start, start+step, and so on. Every
		/// page in the chain keeps the highest count it gets, and that many leading leaves on each
		/// page are then tagged.
		/// </summary>
		void TestRepeatedHeaders(List<List<TextBlock>> lists, string tag)
		{
			int repeats = TagUtils.ArbitraryRepeatedContentMinimumRepeatedPages;
			int sep, page, i, j, possibilities, maxPossibility;
			int[] possibility = new int[mPageBlocks.Count];

			for (sep = 1; sep <= TagUtils.ArbitraryRepeatedContentMaxPageSeparation; sep++)
			{
				for (page = 0; page < mPageBlocks.Count; page++)
				{
					possibilities = 0;
					// possibilities keeps growing while every page in the chain exists, has more
					// leaves than the current count, and has a leaf at that position matching the
					// start page's leaf. For example, three pages starting with the same title and
					// then differing give 1.
					for (; ; )
					{
						bool valid = true;
						for (i = 0; i < repeats; i++)
						{
							maxPossibility = page + (i * sep);
							valid = maxPossibility < lists.Count;
							if (!valid)
								break;
							valid = lists[maxPossibility].Count > possibilities;
							if (!valid)
								break;
							valid = i == 0 || RepeatingPossibility(lists[page][possibilities], lists[maxPossibility][possibilities], mPageBlocks.Count);
							if (!valid)
								break;
						}
						if (!valid)
							break;
						possibilities++;
					}

					for (j = 0; j < repeats; j++)
					{
						maxPossibility = page + (j * sep);
						if (maxPossibility < possibility.Length)
							if (possibility[maxPossibility] < possibilities)
								possibility[maxPossibility] = possibilities;
					}
				}
			}

			for (i = 0; i < mPageBlocks.Count; i++)
			{
				int paraCount = possibility[i];
				if (paraCount > 0)
				{
					List<TextBlock> paras = lists[i];
					for (j = 0; j < paraCount; j++)
					{
						// Tags the leaf and points its paragraph's Block at it.
						// CalculateStructureHeaderLevels then sees the custom tag and leaves the
						// paragraph out of the header tree.
						TextBlock para = paras[j];
						para.CustomTag = tag;
						para.Para.Block = para;
					}
				}
			}
		}

		/// <summary>
		/// Identical texts match. Otherwise both texts must parse as whole numbers from 1 to
		/// blockCount, so running page numbers match. For example, "3" and "4" match on a 10-page
		/// document, while "0", "11" or "Page 3" against "Page 4" do not.
		/// </summary>
		bool RepeatingPossibility(TextBlock testF, TextBlock testS, int blockCount)
		{
			if (testF.Text == testS.Text)
				return true;

			int placeholderFirst = 0;
			int placeholderSecond = 0;

			if (!int.TryParse(testF.Text, out placeholderFirst))
				return false;
			if (placeholderFirst < 1 || placeholderFirst > blockCount)
				return false;
			if (!int.TryParse(testS.Text, out placeholderSecond))
				return false;
			if (placeholderSecond < 1 || placeholderSecond > blockCount)
				return false;
			return true;
		}
	}
}
