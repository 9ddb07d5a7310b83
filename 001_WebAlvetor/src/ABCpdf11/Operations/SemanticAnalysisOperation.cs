/*
 * Turns the text, images and annotations of a PDF Doc into paragraphs grouped into per-page layout
 * blocks. It can then mark repeated headers and footers, lists, tables and a heading hierarchy,
 * and renders the result as HTML or plain text. AnalyseContent runs the stages in a fixed order,
 * each storing its result in fields that later stages read: lines, paragraphs, paragraphs by page,
 * page blocks, detectors, CSS categories and header levels. Paragraphs and HeaderLevels start that
 * analysis on first use, while GetHtml and GetText return an empty string until it has run. Both
 * renderers switch the document's current page and put it back afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf14.Internal.Chrome.WebPageImports;

namespace WebAlvetor.ABCpdf11.Operations
{
    [Category("Component"), Description("Operation to analyse the semantic structure of a document.")]
    sealed partial class SemanticAnalysisOperation
    {
        /// <summary>
        /// Source of the page text and content. The constructor builds it with annotations turned
        /// off, and AnalyseContent throws if they are turned back on, because annotations enter the
        /// analysis only through FindAnnotations.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        PageContents mPageContents;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        TextOperation mTextOperation;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ImageOperation mImageOperation;

        /// <summary>
        /// Starts true, so AnalyseContent adds paragraphs for images that carry alt text unless
        /// this is changed.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool mFindImages = true;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool mFindAnnotations = true;

        /// <summary>
        /// Passed as the last argument of TextParagraph.Adopt each time a line is offered to the
        /// current paragraph in AnalyseLinesAsParagraphs.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        double mLeadingThreshold = 0.15;

        /// <summary>
        /// Upper bound on tab-separated parts for a line that may still be kept whole as a list
        /// item. With 2, a line with at most one tab that TagUtils.GetListSymbol accepts is not
        /// split into cells.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int mMaxTabCount = 2;

        /// <summary>
        /// Every kept fragment produced by AnalyseLines, in text order. The line numbers given to
        /// image and annotation paragraphs continue from its count.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        List<TextLine> mTextLines;

        /// <summary>
        /// Keyed by the index of a source line in the split text, and present only for lines that
        /// split into two or more tab parts. Each entry holds the fragments kept from that line,
        /// and GetHtml uses it to draw one masking div over their union.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Dictionary<int, List<TextLine>> mTextLinesByFragmentParent;

        /// <summary>
        /// All paragraphs: text paragraphs first, then image and annotation paragraphs, later
        /// reordered by page in AnalyseParagraphsByPage. Each ParaID is the paragraph's position in
        /// this list at the moment it was added.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        List<TextParagraph> mTextParas;

        /// <summary>
        /// Run lengths of same-page paragraphs in mTextParas after sorting. For example, page IDs
        /// 5, 5, 9 give 2, 1. AnalyseContentBlocks walks mTextParas in slices of these sizes.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        List<int> mParasByPage;

        /// <summary>
        /// Maps a paragraph's GetLineCSS string to a generated class name. GetHtml writes each pair
        /// as a rule with the name as selector and the CSS string as body, then uses the name as
        /// each paragraph's class.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Dictionary<string, string> mCssStyles;

        /// <summary>
        /// One top-level block per page that had paragraphs and a Page object, in page order. It is
        /// the input to the header, footer, list and table passes and to both renderers.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        List<TextBlock> mPageBlocks;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool mFindTables;

        /// <summary>
        /// Tables per page ID. It stays null unless FindTextTables ran; when it is set, GetHtml
        /// writes each page's entries through OutputTextTables.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Dictionary<int, List<TextBlock>> mPageTables;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool mFindLists;

        /// <summary>
        /// Lists per page ID, filled by FindTextLists. Every page block gets an entry, even an
        /// empty one.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Dictionary<int, List<TextBlock>> mPageLists;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool mFindHeaders;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool mFindFooters;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool mFindStructure;

        /// <summary>
        /// Paragraphs in reading order, collected from mPageBlocks. An index into this list is also
        /// the index used by mParaStyles, mTextStrings and mHeaderLevels.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        List<TextParagraph> mStructure;

        /// <summary>
        /// Line CSS of each paragraph in mStructure, at the same index.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        List<string> mParaStyles;

        /// <summary>
        /// Paragraph text by mStructure index. AnalyseStructure nulls the entries of tagged, image
        /// and annotation paragraphs.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        List<string> mTextStrings;

        /// <summary>
        /// Styles used by list items, table cells or long runs of same-style lines.
        /// AnalyseStructure pushes paragraphs with these styles onto the header stack without a
        /// class name.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        HashSet<string> mRepeatedStyleExcludes;

        /// <summary>
        /// One level per paragraph of mStructure. It is filled only when FindStructure is set and
        /// otherwise stays null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int[] mHeaderLevels;

        /// <summary>
        /// Chooses how AnalyseContentBlocks orders each page. It is Recursive unless changed
        /// through the Layout property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        AccessibilityOperation.LayoutMethod mLayout = AccessibilityOperation.LayoutMethod.Recursive;

        [Category("Settings"), Description("Default constructor.")]
        public SemanticAnalysisOperation(Doc doc)
        {
            // Annotations are switched off here because AnalyseContent refuses to run with them
            // included; FindAnnotations adds them back as separate paragraphs.
            mPageContents = new PageContents(doc);
            mPageContents.IncludeAnnotations = false;
        }

        public bool FindTables
        {
            set { mFindTables = value; }
            get { return mFindTables; }
        }

        public Dictionary<int, List<TextBlock>> Tables
        {
            get { return mPageTables; }
        }

        public bool FindLists
        {
            set { mFindLists = value; }
            get { return mFindLists; }
        }

        public Dictionary<int, List<TextBlock>> Lists
        {
            get { return mPageLists; }
        }

        public bool FindHeaders
        {
            set { mFindHeaders = value; }
            get { return mFindHeaders; }
        }

        public bool FindFooters
        {
            set { mFindFooters = value; }
            get { return mFindFooters; }
        }

        internal bool FindStructure
        {
            set { mFindStructure = value; }
            get { return mFindStructure; }
        }

        internal AccessibilityOperation.LayoutMethod Layout
        {
            set { mLayout = value; }
            get { return mLayout; }
        }

        public PageContents PageContents
        {
            set
            {
                // Only a different instance resets the cached text and image operations, so the
                // next access to TextOperation or ImageOperation rebuilds them on the new
                // contents. Assigning the same instance keeps them.
                if (mPageContents != value)
                {
                    mPageContents = value;
                    mTextOperation = null;
                    mImageOperation = null;
                }
            }
            get { return mPageContents; }
        }

        public TextOperation TextOperation
        {
            get
            {
                // Created on first use against the current PageContents. AnalyseLines changes its
                // hyphenation and tab settings, and those settings stay on this shared instance.
                if (mTextOperation == null)
                {
                    mTextOperation = new TextOperation(mPageContents.Doc);
                    mTextOperation.PageContents = mPageContents;
                }
                return mTextOperation;
            }
        }

        public ImageOperation ImageOperation
        {
            get
            {
                // Created on first use in the same way as TextOperation. FindImages turns
                // IncludeAll off on it.
                if (mImageOperation == null)
                {
                    mImageOperation = new ImageOperation(mPageContents.Doc);
                    mImageOperation.PageContents = mPageContents;
                }
                return mImageOperation;
            }
        }

        public List<TextParagraph> Paragraphs
        {
            get
            {
                // mStructure is set by AnalyseContentBlocks, so the first read runs the whole
                // pipeline once. Later reads return the stored list even if settings have changed
                // since.
                if (mStructure == null) AnalyseContent();
                return mStructure;
            }
        }

        public int[] HeaderLevels
        {
            get
            {
                // Reading this also triggers analysis, but mHeaderLevels is filled only by
                // AnalyseStructure, so this returns null when FindStructure is false.
                if (mStructure == null) AnalyseContent();
                return mHeaderLevels;
            }
        }

        public void AnalyseContent()
        {
            if (mPageContents.IncludeAnnotations) throw WebAlvetor.ABCpdf14.PDFException.Create(
                "You must disable inclusion of annotations when performing a page analysis."
            );

            // The stages share state through fields and must run in this order. Lines feed
            // paragraphs, and image and annotation paragraphs are appended before the page sort.
            // Page blocks must exist before the header, footer, list and table passes. Those
            // passes set Para.Block before CategoriseParagraphs reads it, and AnalyseStructure
            // needs the styles that CategoriseParagraphs produces.
            AnalyseLines();

            // Created here so that the later image and annotation stages append to the same list
            // and take their ParaID from its count.
            mTextParas = new List<TextParagraph>();
            AnalyseLinesAsParagraphs();
            if (mFindImages) FindImages();
            if (mFindAnnotations) FindAnnotations();
            AnalyseParagraphsByPage();
            AnalyseContentBlocks();
            if (mFindHeaders || mFindFooters) FindRepeatedPageContent();
            if (mFindLists) FindTextLists();
            if (mFindTables) FindTextTables();
            CategoriseParagraphs();
            if (mFindStructure) AnalyseStructure();
        }

        void AnalyseLines()
        {
            // Hyphenation is turned off and tabs are emitted as '\t' so the loop below can split
            // each line into cell parts at tab characters.
            TextOperation textOp = TextOperation;
            textOp.Hyphenation = false;
            textOp.TabChar = '\t';
            string text = textOp.GetText();
            // Empty entries are dropped, so blank lines and CR/LF pairs yield no line. This is why
            // lineStart is moved past line breaks after each line.
            string[] lines = text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

            mTextLines = new List<TextLine>();
            mTextLinesByFragmentParent = new Dictionary<int, List<TextLine>>();
            Dictionary<string, XFont[]> fontLookup = new Dictionary<string, XFont[]>();
            // Character offset into text of the part being processed. It is handed to TextLine so
            // each fragment refers back to its position in the full GetText result.
            int lineStart = 0;
            for (int lineID = 0; lineID < lines.Length; lineID++)
            {
                // break lines up by cell
                string[] lparts = lines[lineID].Split(new char[] { '\t' });

                // but if the whole line is a list item, don't break it up
                if (lparts.Length <= mMaxTabCount && TagUtils.GetListSymbol(lines[lineID], true))
                {
                    lparts = new string[] { lines[lineID] };
                }

                // find out how much whitespace at each end we should add for offsets
                int[] leadingWhiteSpace = new int[lparts.Length];
                int[] trailingWhiteSpace = new int[lparts.Length];
                // Parts holding nothing but whitespace are subtracted, so the count given to each
                // TextLine covers only parts that can produce text.
                int nonEmptyPartCount = lparts.Length;
                for (int i = 0; i < lparts.Length; i++)
                {
                    string s = lparts[i];
                    int lws = TagUtils.CountWhiteSpaceAtStart(s);
                    int tws = TagUtils.CountWhiteSpaceAtEnd(s, lws);
                    leadingWhiteSpace[i] = lws;
                    trailingWhiteSpace[i] = tws;

                    // if a part is (potentially) only white space, note it for trailing exclusion within the line
                    // because a part still 'counts' if it has nothing but trailing whitespace in it
                    if (lws + tws >= s.Length) nonEmptyPartCount--;
                }

                // Index of the next kept fragment within this source line; it advances only when a
                // TextLine is kept.
                int lPartStart = 0;
                // Only multi-part lines are recorded as fragment parents; a single-part line has
                // no entry in mTextLinesByFragmentParent.
                List<TextLine> frags = lparts.Length > 1 ? new List<TextLine>(lparts.Length) : null;
                if (frags != null) mTextLinesByFragmentParent[lineID] = frags;
                for (int i = 0; i < lparts.Length; i++)
                {
                    string s = lparts[i];

                    bool totallyWhiteSpace = leadingWhiteSpace[i] + trailingWhiteSpace[i] >= s.Length;
                    // Trimming offsets apply only for left-to-right reading; otherwise the part is
                    // passed untrimmed. For example, the part "  abc " has 2 leading and 1
                    // trailing spaces, giving the text "abc" starting at lineStart + 2.
                    int leadingTrillingOffset = TagUtils.ReadingDirectionLeftRight ? leadingWhiteSpace[i] : 0;
                    int trailingLeadingOffset = TagUtils.ReadingDirectionLeftRight ? trailingWhiteSpace[i] : 0;

                    // A part made only of whitespace yields no text and therefore no TextLine.
                    string l = totallyWhiteSpace ? null : s.Substring(leadingTrillingOffset, s.Length - trailingLeadingOffset - leadingTrillingOffset);

                    TextLine line = l != null ? new TextLine(fontLookup, textOp, lineID, lPartStart, nonEmptyPartCount, l, lineStart + leadingTrillingOffset,
                        !TagUtils.ReadingDirectionLeftRight) : null;
                    // A TextLine that ended up with no fragments is discarded and does not use up
                    // a fragment index.
                    if (line != null && line.Fragments.Count == 0) line = null;
                    if (line != null) lPartStart++;
                    // Advance past this part and, except after the last part, past the tab removed
                    // by the split. For a line "a", tab, "bb", the part "a" starts at offset 0 and
                    // "bb" at offset 2.
                    lineStart += s.Length;
                    if (i != lparts.Length - 1) lineStart++;

                    if (line != null)
                    {
                        mTextLines.Add(line);
                        if (frags != null) frags.Add(line);
                    }
                }
                // Skips the CR and LF characters removed by the split, blank lines included, so
                // lineStart stays an offset into the full text from GetText.
                while (lineStart < text.Length && (text[lineStart] == '\r' || text[lineStart] == '\n'))
                    lineStart++;
            }
        }

        void AnalyseLinesAsParagraphs()
        {
            TextParagraph para = null;
            // Each line is offered to the current paragraph together with the following line as
            // lookahead. When there is no paragraph yet, or the paragraph refuses the line, the
            // line opens a new paragraph whose ParaID is its position in mTextParas.
            for (int lineID = 0; lineID < mTextLines.Count; lineID++)
            {
                TextLine line = mTextLines[lineID];
                TextLine next = lineID < mTextLines.Count - 1 ? mTextLines[lineID + 1] : null;
                if (para == null || !para.Adopt(line, next, mLeadingThreshold))
                {
                    para = new TextParagraph(line);
                    para.LeftToRight = TextOperation.Direction != XTextStyle.DirectionType.RightToLeft;
                    para.ParaID = mTextParas.Count;
                    mTextParas.Add(para);
                }
            }
        }

        void FindImages()
        {
            // get the image operation
            ImageOperation imgOp = ImageOperation;
            imgOp.IncludeAll = false;

            // grab the properties of all images, only return structural images
            var pis = imgOp.GetImageProperties();

            // find alt tags if doc is a html render
            Dictionary<ImageRendition, string> overrides = new Dictionary<ImageRendition, string>();
            // Alt tags are looked up only when mABCChrome is set. They are grouped by page ID so
            // each rendition is compared only with tags from its own page.
            if (mPageContents.Doc.mABCChrome != null)
            {
                List<ImageAltTag> chromeAlts = mPageContents.Doc.mABCChrome.GetAltTags();
                if (chromeAlts.Count > 0)
                {
                    Dictionary<int, List<ImageAltTag>> byPage = new Dictionary<int, List<ImageAltTag>>();
                    List<ImageAltTag> perPage;
                    foreach (ImageAltTag alt in chromeAlts)
                    {
                        perPage = null;
                        byPage.TryGetValue(alt.PageID, out perPage);
                        if (perPage == null)
                        {
                            perPage = new List<ImageAltTag>();
                            byPage[alt.PageID] = perPage;
                        }
                        perPage.Add(alt);
                    }
                    foreach (ImageProperties ip in pis)
                    {
                        foreach (ImageRendition rend in ip.Renditions)
                        {
                            List<ImageAltTag> relevant = null;
                            if (byPage.TryGetValue(rend.PageID, out relevant))
                            {
                                // guess the position of the image based on its transform
                                XPoint[] pts = new XPoint[] { new XPoint(0.0, 0.0), new XPoint(1.0, 1.0) };
                                // An image is drawn into the unit square, so mapping (0,0) and
                                // (1,1) through the rendition's matrix gives the corners of its
                                // placed rectangle.
                                rend.Matrix.TransformPoints(pts);
                                XRect imgRect = XRect.FromPoints(pts);

                                // find the biggest overlap
                                ImageAltTag winner = null;
                                // An alt tag must cover more than 10% of the larger of the two
                                // areas to count, and the tag with the largest share wins. For
                                // example, a 100x50 image with a 100x40 tag lying inside it gives
                                // 4000 / 5000 = 0.8.
                                double bestOverlap = 0.1;
                                foreach (ImageAltTag alt in relevant)
                                {
                                    XRect altRect = new XRect(alt.Rect.String);
                                    double bigger = Math.Max(Math.Abs(imgRect.Width * imgRect.Height), Math.Abs(altRect.Width * altRect.Height));
                                    // Pairs in which both rectangles are under 4 square units are
                                    // skipped, which also keeps the division below away from
                                    // near-zero areas.
                                    if (bigger < 4.0) continue;
                                    XRect intersect = altRect;
                                    intersect.Intersect(imgRect);
                                    double overlap = Math.Abs((intersect.Width * intersect.Height) / bigger);
                                    if (overlap > bestOverlap)
                                    {
                                        bestOverlap = overlap;
                                        winner = alt;
                                    }
                                }

                                // set the override if found
                                if (winner != null)
                                {
                                    overrides[rend] = winner.AltTag;
                                }
                            }
                        }
                    }
                }
            }

            // add images to our standard tags
            int lIdx = mTextLines.Count;
            foreach (ImageProperties ip in pis)
            {
                // check for ActualText
                string alt = Atom.GetText(ip.PixMap.Resolve(Atom.GetItem(ip.PixMap.Atom, "ActualText")));
                // When the image has no ActualText and no alt-tag override exists, it adds
                // nothing. When overrides exist, each rendition is still checked and skipped
                // unless some text applies to it.
                if (!String.IsNullOrEmpty(alt) || overrides.Count > 0)
                {
                    // add a tag for every instance of the image on the same page
                    foreach (ImageRendition rend in ip.Renditions)
                    {
                        // do we have an override? if so use it instead
                        string overText = null;
                        overrides.TryGetValue(rend, out overText);
                        // An alt tag matched to this rendition takes precedence over ActualText,
                        // and renditions with neither are skipped.
                        string theText = String.IsNullOrEmpty(overText) ? alt : overText;
                        if (String.IsNullOrEmpty(theText)) continue;

                        // guess the position of the image based on its transform
                        XPoint[] pts = new XPoint[] { new XPoint(0.0, 0.0), new XPoint(1.0, 1.0) };
                        rend.Matrix.TransformPoints(pts);
                        XRect rect = XRect.FromPoints(pts);

                        // add a paragraph and line
                        TextParagraph para = new TextParagraph(new TextLine(lIdx++, rend.PageID, rend.StreamID, rend.StreamOffset, ip.PixMap, rect, theText));
                        para.LeftToRight = TextOperation.Direction != XTextStyle.DirectionType.RightToLeft;
                        para.ParaID = mTextParas.Count;
                        mTextParas.Add(para);
                    }
                }
            }
        }

        void FindAnnotations()
        {
            // find the text for each annotation
            int lIdx = mTextLines.Count;
            // Visits each page present in PageXml and sets the document's current page to it so
            // ObjectSoup can return that page.
            foreach (int pgIdx in PageContents.PageXml.Keys)
            {
                // get the page and annotations
                mPageContents.Doc.PageNumber = pgIdx;
                Page page = mPageContents.Doc.ObjectSoup[mPageContents.Doc.Page] as Page;
                Annotation[] ans = page.GetAnnotations();
                // Pages without a StructParents entry get one holding a name atom, so the
                // document's page objects change as a side effect.
                if (Atom.GetItem(page.Atom, "StructParents") == null)
                {
                    Atom.SetItem(page.Atom, "StructParents", new NameAtom("ABC"));
                }

                // assign tags to annotations as needed
                foreach (Annotation a in ans)
                {
                    // ignore hidden annotations
                    if ((a.Flags & Annotation.AnnotationFlags.Hidden) == Annotation.AnnotationFlags.Hidden) continue;

                    // get the alt text
                    string text = mPageContents.Doc.GetInfo(a.ID, "Contents");
                    // When an annotation has no Contents, a description is built and written back
                    // into the annotation. A form widget gets its field type followed by its
                    // value; any other kind gets its subtype followed by " annotation", such as
                    // "Link annotation".
                    if (String.IsNullOrEmpty(text))
                    {
                        if (a.SubType == "Widget")
                        {
                            text = a.FieldType.ToString() + ": " + a.FieldValue;
                        }
                        else
                        {
                            text = a.SubType + " annotation";
                        }
                        mPageContents.Doc.SetInfo(a.ID, "Contents", text);
                    }

                    // add a text paragraph
                    TextParagraph para = new TextParagraph(new TextLine(lIdx++, page.ID, a, text));
                    para.LeftToRight = TextOperation.Direction != XTextStyle.DirectionType.RightToLeft;
                    para.ParaID = mTextParas.Count;
                    mTextParas.Add(para);
                }
            }
        }

        void AnalyseParagraphsByPage()
        {
            // sort by page
            Page[] pages = mPageContents.Doc.ObjectSoup.Catalog.Pages.GetPageArrayAll();
            var pages2 = new SortedDictionary<int, int>();
            for (int i = 0, n = pages.Length; i < n; i++) pages2[pages[i].ID] = i + 1;
            // Paragraphs are compared by page position; if either page ID is not in the map, the
            // pair compares as equal.
            mTextParas.Sort((p1, p2) => 
            {
                int o1, o2;
                return pages2.TryGetValue(p1.PageID, out o1) && pages2.TryGetValue(p2.PageID, out o2) ? o1 - o2 : 0;
            });

            // analysis and store structure
            mParasByPage = new List<int>();
            int page = 0;
            int pageCount = 0;
            foreach (TextParagraph para in mTextParas)
            {
                // A page value of 0 means no run has started, so the first paragraph's page ID
                // starts the first run.
                if (page == 0) page = para.PageID; // first valid result
                if (para.PageID == page)
                {
                    pageCount++;
                }
                else
                {
                    // A change of page closes the previous run, so each entry counts one
                    // contiguous group. Paragraphs of one page that are not adjacent would
                    // therefore produce more than one entry.
                    mParasByPage.Add(pageCount);
                    page = para.PageID;
                    pageCount = 1;
                }
            }
            // An empty mTextParas adds nothing, which leaves mParasByPage empty and gives no page
            // blocks.
            if (pageCount > 0) mParasByPage.Add(pageCount);
        }

        void AnalyseContentBlocks()
        {
            mPageBlocks = new List<TextBlock>();
            int gPara = 0;
            foreach (int paraCount in mParasByPage)
            {
                // FromParas turns the slice of paraCount paragraphs starting at gPara into blocks,
                // and the page is taken from the first of those blocks.
                List<TextBlock> blocks = TextBlock.FromParas(mTextParas, gPara, paraCount);
                Page pg = blocks.Count > 0 ? mPageContents.Doc.ObjectSoup[blocks[0].PageID] as Page : null;
                if (pg != null)
                {
                    TextBlock pageBlock = null;
                    // None keeps the blocks in the order they arrive, and Recursive regroups them
                    // geometrically. The two TopDown methods pass the list to
                    // SortTopToBottomLeftToRight, with true selecting the right-to-left variant.
                    switch (Layout)
                    {
                        case AccessibilityOperation.LayoutMethod.None:
                            pageBlock = new TextBlock(blocks, false);
                            break;

                        case AccessibilityOperation.LayoutMethod.Recursive:
                            pageBlock = RecursiveBlockAnalysis(pg, blocks);
                            break;

                        case AccessibilityOperation.LayoutMethod.TopDownLeftRight:
                            pageBlock = new TextBlock(blocks, false);
                            TextBlock.SortTopToBottomLeftToRight(blocks, 1.0, false);
                            break;

                        case AccessibilityOperation.LayoutMethod.TopDownRightLeft:
                            pageBlock = new TextBlock(blocks, false);
                            TextBlock.SortTopToBottomLeftToRight(blocks, 1.0, true);
                            break;
                    }
                    // A slice whose first block has no Page object adds nothing here, but gPara
                    // still advances past it so later slices stay aligned.
                    mPageBlocks.Add(pageBlock);
                }
                gPara += paraCount;
            }

            // resort all paragraphs
            TextBlock doc = new TextBlock(mPageBlocks, true);
            mStructure = doc.GetTextParagraphs(new List<TextParagraph>());
        }

        TextBlock RecursiveBlockAnalysis(Page page, List<TextBlock> paras)
        {
            // set up linked list
            LinkedList<TextBlock> aTextBlocks = new LinkedList<TextBlock>(paras);
            // wasColumn is the orientation of the final container: columns for unrotated or
            // upside-down pages, rows for 90 or 270. The passes alternate orientation, starting
            // with the opposite of wasColumn.
            int rotation = page != null ? page.Rotation : 0;
            bool wasColumn = rotation == 0 || rotation == 180;
            bool isColumn = !wasColumn;
            // While this is true, Adopt receives the blocks present at the start of the pass as
            // context. It is turned off after the first stalled pass, and the loop ends at the
            // next stall.
            bool firstContainsPrevious = true;
            bool isFirst = true;
            List<int> counts = new List<int>();
            // Block counts after each pass, starting with the input count. They are used to detect
            // when passes stop reducing the number of blocks.
            counts.Add(aTextBlocks.Count);
            int blockID = 0;

            // pull out graphical paragraphs and remember where to put them
            // this prevents graphical text from being assigned to textblocks and disrupting them
            Dictionary<TextBlock, TextBlock> graphics = new Dictionary<TextBlock,TextBlock>();
            List<TextBlock> images = new List<TextBlock>();
            foreach (TextBlock block in aTextBlocks)
            {
                // Image paragraphs are recognised by their PixMap. Only images overlapping another
                // block are taken out, and each one remembers the block it overlapped.
                if (block.Para != null && block.Para.PixMap != null) images.Add(block);
            }
            foreach (TextBlock image in images)
            {
                TextBlock match = image.Intersects(aTextBlocks, null);
                if (match != null)
                {
                    graphics[image] = match;
                    aTextBlocks.Remove(image);
                }
            }

            while (true)
            {
                // don't let the first pass be as picky as the next
                List<TextBlock> aRemaining = new List<TextBlock>(aTextBlocks);
                List<TextBlock> aNewBlocks = new List<TextBlock>();
                int available = 0;
                TextBlock block = null;

                // adopt relations into linear sequence
                while (aTextBlocks.Count > 0)
                {
                    // start a new block
                    if (block == null || aTextBlocks.Count >= available)
                    {
                        block = new TextBlock(isColumn);
                        block.BlockID = blockID++;
                        aNewBlocks.Add(block);
                    }
                    available = aTextBlocks.Count;

                    // iterate down the available cells
                    LinkedListNode<TextBlock> node = aTextBlocks.First;
                    while (node != null)
                    {
                        // make sure adoption won't create an unreasonable outlier
                        bool tooFar = false;
                        // A candidate farther from the last adopted kid than the block's mean kid
                        // size times TagUtils.ArbitraryMaxSeparation is not offered for adoption.
                        if (block.Kids.Count != 0)
                        {
                            TextBlock prevKid = block.Kids[block.Kids.Count - 1];
                            double maxSeparation = block.MeanKidSize * TagUtils.ArbitraryMaxSeparation;
                            tooFar = XRectStruct.Separation(block.IsColumn, prevKid.Rect, node.Value.Rect) > maxSeparation;
                        }

                        // if separation is reasonable, try to adopt
                        LinkedListNode<TextBlock> aNext = !tooFar && block.Adopt(node.Value, firstContainsPrevious ? aRemaining : null) ? node : null;
                        node = node.Next;

                        // remove the adopted element
                        if (aNext != null) aTextBlocks.Remove(aNext);
                    }
                }

                // swap our new layout for our current layout, which now contains all the unadoptable elements
                aTextBlocks = new LinkedList<TextBlock>();

                // prospectively convert single-kid blocks
                foreach (TextBlock aTextBlock in aNewBlocks)
                {
                    // convert a two item column that has nothing on the second line into a row to help catch text tables
                    if (isFirst && aTextBlock.Kids != null && aTextBlock.Kids.Count > 1)
                    {
                        // On the first pass only, a multi-kid block in which no kid has more than
                        // one tab is dissolved. Its kids are detached and passed on one by one to
                        // the next pass; blocks with a tabbed kid are kept.
                        bool haveATab = false;
                        foreach (TextBlock test in aTextBlock.Kids)
                        {
                            haveATab = haveATab || test.TabCount > 1;
                            if (haveATab) break;
                        }
                        if (!haveATab)
                        {
                            foreach (TextBlock kid in aTextBlock.Kids) kid.Parent = null;
                            foreach (TextBlock kid in aTextBlock.Kids) aTextBlocks.AddLast(kid);
                            continue;
                        }
                    }

                    // convert a single item to a box for the next pass
                    TextBlock aSingle = aTextBlock;
                    // A block that adopted only one kid is replaced by that kid, detached from the
                    // wrapper, so single-child wrappers do not carry into later passes.
                    if (aSingle.Kids != null && aSingle.Kids.Count == 1)
                    {
                        aSingle = aTextBlock.Kids[0];
                        aSingle.Parent = null;
                    }
                    aTextBlocks.AddLast(aSingle);
                }
                counts.Add(aTextBlocks.Count);

                // stop when a pass makes no material difference
                if (counts.Count > 3)
                {
                    bool allSame = false;
                    for (int i = counts.Count - 3; i < counts.Count; i++)
                    {
                        allSame = aTextBlocks.Count >= counts[i];
                        if (!allSame) break;
                    }

                    // if we've gone through a second pass with the same number of items, become less picky
                    if (allSame && firstContainsPrevious)firstContainsPrevious = false;
                    else if (allSame && !firstContainsPrevious) break;
                }

                // Each pass groups in the other direction, so rows found in one pass can be
                // stacked into columns in the next.
                isColumn = !isColumn;
                isFirst = false;
            }

            // roll up remaining blocks into a final container
            TextBlock final = new TextBlock(new List<TextBlock>(aTextBlocks), wasColumn);
            // Each removed image block goes back at the front of the kids of its matched block's
            // parent, or of the final container when that block has no parent.
            foreach (KeyValuePair<TextBlock, TextBlock> pair in graphics)
            {
                TextBlock parent = pair.Value.Parent;
                if (parent == null) parent = final;
                parent.Kids.Insert(0, pair.Key);
            }

            // sort from origin
            bool topDown = TagUtils.ReadingDirectionTopDown;
            bool leftRight = TagUtils.ReadingDirectionLeftRight;
            if (rotation == 90) topDown = !topDown;
            if (rotation == 180)
            {
                topDown = !topDown;
                leftRight = !leftRight;
            }
            if (rotation == 270) leftRight = !leftRight;
            final.Sort(leftRight, topDown);

            return final;
        }

        void FindRepeatedPageContent()
        {
            // break out of analysis if not enough pages
            if (mPageBlocks.Count < TagUtils.ArbitraryRepeatedContentMinimumRepeatedPages) return;

            // scan to find leaf content nodes sorted top to bottom
            List<List<TextBlock>> sortedByPage = new List<List<TextBlock>>();
            for (int i = 0; i < mPageBlocks.Count; i++)
            {
                List<TextBlock> onPage = new List<TextBlock>();
                // Leaf blocks are sorted top to bottom so element 0 is the topmost content, which
                // is the position compared across pages for headers.
                mPageBlocks[i].GetLeafNodes(null, onPage);
                TextBlock.SortTopToBottomLeftToRight(onPage, 1.0, false);

                // filter results to remove images and annotations, which can move around significantly
                List<TextBlock> contentBlocks = new List<TextBlock>();
                foreach (TextBlock block in onPage)
                {
                    // Leaves are read through their paragraph. Those with no lines, or whose first
                    // line is an image or annotation, are left out of the comparison.
                    if (block.Para.Lines.Count > 0)
                    {
                        TextLine line = block.Para.Lines[0];
                        if (line.PixMap == null && line.Annotation == null) contentBlocks.Add(block);
                    }
                }

                // pile them up for the next part of the process
                sortedByPage.Add(contentBlocks);
            }

            // classify content blocks by position (headers at the top, footers at the bottom)
            if (mFindHeaders) classifyRepeatedContentNodes(sortedByPage, "header");
            if (mFindFooters)
            {
                // Reversing each page list puts the bottom block first, so the same routine
                // compares positions from the bottom for footers. The lists stay reversed
                // afterwards.
                foreach (List<TextBlock> blocks in sortedByPage) blocks.Reverse();
                classifyRepeatedContentNodes(sortedByPage, "footer");
            }
        }

        void FindTextLists()
        {
            mPageLists = new Dictionary<int, List<TextBlock>>();
            foreach (TextBlock page in mPageBlocks)
            {
                List<TextBlock> paras = new List<TextBlock>();
                page.GetLeafNodes(null, paras);

                List<TextBlock> ourList = new List<TextBlock>();
                mPageLists[page.PageID] = ourList;
                TagUtils.ListType currentStyle = TagUtils.ListType.None;
                TextBlock list = new TextBlock(true);
                // Leaf paragraphs are scanned in reading order, and consecutive paragraphs with
                // the same list type other than None form one candidate list.
                foreach (TextBlock para in paras)
                {
                    // see where we are in terms of lists
                    TagUtils.ListType paraStyle = para.Para.ListType;

                    // store results if we are changing styles
                    if (paraStyle != currentStyle)
                    {
                        if (list.Kids.Count >= TagUtils.ArbitraryMinimumListItems) ourList.Add(list);
                        list = new TextBlock(true);
                    }

                    // add items to a list
                    if (paraStyle != TagUtils.ListType.None) list.Adopt(para);

                    // update style
                    currentStyle = paraStyle;
                }
                // store results if we are changing styles
                if (list.Kids.Count >= TagUtils.ArbitraryMinimumListItems) ourList.Add(list);

                // normalise the leading between items
                foreach (TextBlock aList in ourList)
                {
                    // sort all of the line spacings
                    List<double> spacings = new List<double>(aList.Kids.Count);
                    // Only items with more than one line have a line spacing to contribute.
                    foreach (TextBlock item in aList.Kids)
                    {
                        if (item.Para.Lines.Count > 1) spacings.Add(item.Para.LineSpacing);
                    }
                    // The element at Count / 2 of the sorted spacings is used, which is the upper
                    // median for even counts: spacings 10, 12, 14, 20 give 14. With no multi-line
                    // items the spacing becomes 0.
                    spacings.Sort();

                    // find the median line spacing
                    double lineSpacing = spacings.Count > 0 ? spacings[spacings.Count / 2] : 0.0;

                    // reset all the paragraph leadings to the same
                    foreach (TextBlock item in aList.Kids)
                    {
                        // Linking each paragraph back to its list item lets CategoriseParagraphs
                        // see the block's ListType. Every item in the list receives the same
                        // spacing.
                        item.Para.Block = item;
                        item.Para.LineSpacing = lineSpacing;
                    }
                }
            }
        }

        void FindTextTables()
        {
            // look for blocks arranged as columns, or tables or column-ordered tables
            TextBlock doc = new TextBlock(mPageBlocks, true);
            mPageTables = new Dictionary<int, List<TextBlock>>();
            Dictionary<int, List<TextBlock>> mPageCols = new Dictionary<int, List<TextBlock>>();
            doc.GetTextTables(mPageTables, mPageCols);

            // combine cells that belong together spatially, they may have been separated for some reason
            Dictionary<int, List<TextBlock>> mRawPageTables = new Dictionary<int, List<TextBlock>>();
            foreach (KeyValuePair<int, List<TextBlock>> pair in mPageTables)
            {
                // we will try to populate these
                List<TextBlock> btables = pair.Value;
                // Candidates on a page whose rectangles intersect are merged by adopting the other
                // candidate's kids into the first. Passes repeat on the merged list until one no
                // longer lowers the count. For example, three candidates where the first two touch
                // give two tables, and a second pass with no merge stops.
                while (true)
                {
                    int tableCount = btables.Count;
                    List<TextBlock> allTables = new List<TextBlock>();
                    for (int i = 0; i < btables.Count; i++)
                    {
                        TextBlock item = btables[i];
                        // Slots are nulled as they are consumed, so each candidate is either kept
                        // once or absorbed once and is never compared with itself.
                        if (item == null) continue;
                        btables[i] = null;
                        allTables.Add(item);
                        for (int j = 0; j < btables.Count; j++)
                        {
                            TextBlock one = btables[j];
                            if (one != null && item.Rect.IntersectsWith(one.Rect))
                            {
                                btables[j] = null;
                                foreach (TextBlock sub in one.Kids) item.Adopt(sub);
                            }
                        }
                    }
                    mRawPageTables[pair.Key] = allTables;
                    if (allTables.Count >= tableCount) break;
                    btables = allTables;
                }
            }
            mPageTables = mRawPageTables;

            // combine content identified as bordered tables if it seems to belong to one of our unbordered tables
            foreach (KeyValuePair<int, List<TextBlock>> pair in mPageTables)
            {
                List<TextBlock> rawTables = pair.Value;
                for (int i = 0; i < rawTables.Count; i++)
                {
                    TextBlock aTable = rawTables[i];
                    if (aTable != null)
                    {
                        List<TextBlock> getTables = null;
                        mPageCols.TryGetValue(aTable.PageID, out getTables);
                        if (getTables != null)
                        {
                            for (int j = 0; j < getTables.Count; j++)
                            {
                                TextBlock sub = getTables[j];
                                // A bordered block is adopted into every unbordered table it
                                // overlaps by more than TagUtils.ArbitraryTableOverlapMinimum.
                                if (sub.Rect.Overlap(aTable.Rect) > TagUtils.ArbitraryTableOverlapMinimum) aTable.Adopt(sub);
                            }
                        }
                    }
                }
            }

            // remove small tables
            foreach (KeyValuePair<int, List<TextBlock>> pair in mPageTables)
            {
                List<TextBlock> cTables = pair.Value;
                for (int i = cTables.Count - 1; i >= 0; i--)
                {
                    // A table with fewer kids than TagUtils.ArbitraryMinimumTableWidth times
                    // ArbitraryMinimumTableHeight cannot fill the smallest grid and is dropped.
                    // The loop runs backwards so RemoveAt does not skip entries.
                    if (cTables[i].Kids.Count < TagUtils.ArbitraryMinimumTableWidth * TagUtils.ArbitraryMinimumTableHeight)
                        cTables.RemoveAt(i);
                }
            }

            // sort elements
            foreach (KeyValuePair<int, List<TextBlock>> pair in mPageTables)
            {
                List<TextBlock> blocks = pair.Value;
                // Walking backwards lets this loop remove the current table and append split
                // tables at the end without revisiting them.
                for (int i = blocks.Count - 1; i >= 0; i--)
                {
                    // sort left to right
                    TextBlock block = blocks[i];
                    block.IsColumn = true;
                    block.Sort(true, true);
                    block.IsColumn = false;

                    // re-organise to respect column arrangement
                    // this is important if we will encounter a table that contains sections of columns
                    List<TextBlock> original = block.Kids;
                    List<TextBlock> newColumns = new List<TextBlock>();
                    // Cells are grouped into columns: each cell goes to the first column that
                    // adopts it, with the full cell list as context, or else starts a new column.
                    for (int k = 0, j = original.Count; k < j; k++)
                    {
                        TextBlock move = original[k];
                        bool adopted = false;
                        for (int m = 0; m < newColumns.Count; m++)
                        {
                            adopted = newColumns[m].Adopt(move, original);
                            if (adopted) break;
                        }
                        if (!adopted)
                        {
                            TextBlock newColumn = new TextBlock(true);
                            adopted = newColumn.Adopt(move, original);
                            newColumns.Add(newColumn);
                        }
                    }
                    block.Kids = newColumns;

                    // look for rows that straddle column breaks, and fix them up
                    int jnew;
                    // Columns are regrouped into rows until a pass produces as many groups as it
                    // started with. AdoptAsColumnRow sees the rows built so far.
                    do
                    {
                        // sort columns top to bottom
                        block.Kids.Sort((o1, o2) =>
                        {
                            // sort by left side first so our columns don't overlap
                            double d = o1.Rect.Left - o2.Rect.Left;
                            if ((float)d != 0.0f) return (int)Math.Sign(d);
                            return (int)Math.Sign(o2.Rect.Top - o1.Rect.Top);
                        });

                        // rearrange tables so column rows are together
                        original = block.Kids;
                        List<TextBlock> newRows = new List<TextBlock>();
                        jnew = original.Count;
                        for (int j = 0; j < jnew; j++)
                        {
                            TextBlock move = original[j];
                            bool adopted = false;
                            for (int m = 0; m < newRows.Count; m++)
                            {
                                adopted = newRows[m].AdoptAsColumnRow(move, newRows);
                                if (adopted) break;
                            }
                            if (!adopted)
                            {
                                TextBlock newRow = new TextBlock(true);
                                adopted = newRow.AdoptAsColumnRow(move, newRows);
                                newRows.Add(newRow);
                            }
                        }
                        block.Kids = newRows;
                    } while (block.Kids.Count != jnew);

                    // since we're using the rectangles a lot, flatten the columns
                    for (int newRow = 0; newRow < block.Kids.Count; newRow++)
                    {
                        block.Kids[newRow].Flatten();
                    }

                    // get rid of tables with too few rows and columns
                    int colCount = 0;
                    List<TextBlock> rows = block.Kids;
                    for (int j = 0, m = rows.Count; j < m; j++)
                    {
                        TextBlock aCol = rows[j];
                        if (aCol.Kids.Count < TagUtils.ArbitraryMinimumTableHeight)
                        {
                            aCol.IsColumn = false;
                        }
                        else
                        {
                            colCount++;
                        }
                    }
                    if (colCount < TagUtils.ArbitraryMinimumTableWidth)
                    {
                        blocks.RemoveAt(i);
                        continue;
                    }

                    // align the rows of the table
                    Dictionary<TextBlock, HashSet<int>> adoptives = new Dictionary<TextBlock, HashSet<int>>();
                    block.IsColumn = false;
                    block.Sort(true, true);
                    original = block.Kids;
                    List<TextBlock> newTablesInPlace = new List<TextBlock>();
                    for (int j = 0; j < original.Count; j++)
                    {
                        TextBlock move = original[j];
                        bool adopted = false;

                        if (move.IsColumn)
                        {
                            for (int k = 0; k < newTablesInPlace.Count; k++)
                            {
                                adopted = newTablesInPlace[k].AdoptAsTableColumn(move, original, adoptives);
                                if (adopted) break;
                            }
                        }

                        // Only blocks still marked as columns can join an existing arrangement.
                        // Any other block, or a column that no arrangement accepts, starts a new
                        // one parented to the document container.
                        if (!adopted)
                        {
                            // create a new table arrangement and move this cell and any remaining cells in its column there
                            TextBlock newTable = new TextBlock(true);
                            newTable.Parent = doc;
                            adopted = newTable.AdoptAsTableColumn(move, original, adoptives);
                            newTablesInPlace.Add(newTable);
                        }
                    }

                    // copy the tables back out
                    for (int j = 0; j < newTablesInPlace.Count; j++)
                    {
                        TextBlock newTable = newTablesInPlace[j];
                        // The first arrangement replaces the original table in place and the rest
                        // are appended, where the backward loop will not reach them.
                        if (j == 0)
                        {
                            blocks[i] = newTable;
                            block = newTable;
                        }
                        else
                        {
                            blocks.Add(newTable);
                        }
                    }
                }

                // go through the tables with more than one column, applying fixes
                for (int i = blocks.Count - 1; i >= 0; i--)
                {
                    TextBlock aTable = blocks[i];
                    // Tables with a single kid are left as they are; the steps below rebuild
                    // tables with several.
                    if (aTable.Kids.Count <= 1) continue;

                    // apply fixes
                    XRectStruct[] tableColumns = new XRectStruct[aTable.Kids.Count];

                    // (1) adjust table bounds to encompass all cells - attach cells to columns
                    Dictionary<TextBlock, int> adoptIndices = new Dictionary<TextBlock, int>();
                    for (int k = 0; k < aTable.Kids.Count; k++)
                    {
                        // move the column rectangle out to include all its children
                        TextBlock column = aTable.Kids[k];
                        tableColumns[k] = column.Rect;

                        // record when we saw the column
                        foreach (TextBlock child in column.Kids)
                        {
                            adoptIndices[child] = k;
                        }
                    }

                    // (2) flatten the columns so their kids are the cells we want to pass upwards
                    aTable.Flatten();
                    // (3) flip since we're going to use the top level for our next round of cleanup
                    aTable.IsColumn = true;

                    // (4) split into adopted sections
                    aTable.Sort(true, true);
                    // Kids are grouped into sections: each kid goes to the first section that
                    // adopts it, with the section list as context, or else starts a new section in
                    // row orientation.
                    List<TextBlock> newTablesSplit = new List<TextBlock>();
                    for (int j = 0; j < aTable.Kids.Count; j++)
                    {
                        TextBlock move = aTable.Kids[j];
                        bool adopted = false;
                        for (int k = 0; k < newTablesSplit.Count; k++)
                        {
                            adopted = newTablesSplit[k].Adopt(move, newTablesSplit);
                            if (adopted) break;
                        }
                        if (!adopted)
                        {
                            // create a new table arrangement and move this cell and any remaining cells there
                            TextBlock newTable = new TextBlock(false);
                            adopted = newTable.Adopt(move, newTablesSplit);
                            newTablesSplit.Add(newTable);
                        }
                    }

                    // go to next level
                    for (int k = 0; k < newTablesSplit.Count; k++) newTablesSplit[k].Sort(true, true);

                    // (5) Replace the table with the new version that contains an adoption column
                    aTable.ClearKids();
                    for (int k = 0; k < newTablesSplit.Count; k++)
                    {
                        // add an extra level of hierarchy so we can group by column alignment group
                        // this is important if a true table for some reason segments into a number of column alignment groups
                        TextBlock workTable = newTablesSplit[k];
                        // For each section, a table kid is added with one empty column per
                        // recorded rectangle. Each row goes into the column it came from, or into
                        // column 0 when it has no recorded index.
                        TextBlock entireTable = aTable.AddKid();
                        for (int l = 0; l < tableColumns.Length; l++)
                        {
                            TextBlock somecol = entireTable.AddKid();
                            somecol.TableColumns = tableColumns;
                        }
                        for (int j = 0; j < workTable.Kids.Count; j++)
                        {
                            int j2 = 0;
                            TextBlock aRow = workTable.Kids[j];
                            adoptIndices.TryGetValue(aRow, out j2);
                            aRow.TableColumns = tableColumns;
                            entireTable.Kids[j2].Adopt(aRow);
                        }
                        entireTable.UpdateRectFromImmediateKids();
                    }
                    // restore our column list which we just messed with
                    aTable.TableColumns = tableColumns;

                    // update the table bounds from its rows
                    aTable.UpdateRectFromImmediateKids();

                    // (6) Identify the row on which the header rows end
                    string[] headerFormatStyle = new string[aTable.TableColumns.Length];
                    // Header rows are found column by column. A column counts how many leading
                    // rows share the style of their paragraph with the most characters, and stops
                    // at the first row whose style differs. The scan ends once every column has
                    // differed.
                    int[] columnSameCount = new int[aTable.TableColumns.Length];
                    HashSet<int> notSame = new HashSet<int>();
                    for (int l = 0; l < aTable.Kids.Count; l++)
                    {
                        if (notSame.Count >= aTable.TableColumns.Length) break;
                        TextBlock row = aTable.Kids[l];
                        for (int k = 0; k < row.Kids.Count; k++)
                        {
                            if (notSame.Contains(k)) continue;
                            List<TextParagraph> paras = row.Kids[k].GetTextParagraphs(new List<TextParagraph>());
                            int pCharMax = 0;
                            string styleWithMostCharacters = null;
                            foreach (TextParagraph para in paras)
                            {
                                if (para.Text.Length <= pCharMax) continue;
                                pCharMax = para.Text.Length;
                                styleWithMostCharacters = para.GetLineCSS() + para.GetParaCSS();
                            }
                            if (headerFormatStyle[k] == null)
                            {
                                headerFormatStyle[k] = styleWithMostCharacters;
                                columnSameCount[k]++;
                            }
                            else if (headerFormatStyle[k] == styleWithMostCharacters)
                            {
                                columnSameCount[k]++;
                            }
                            else
                            {
                                notSame.Add(k);
                            }
                        }
                    }
                    List<int> sortSameCounts = new List<int>(columnSameCount);
                    sortSameCounts.Sort();
                    // The header row count is the upper median of the per-column counts. It drops
                    // to 0 if it exceeds TagUtils.ArbitraryMaxLinesInTableHeader or half the rows.
                    // For example, counts 1, 5, 2 sort to 1, 2, 5 and give 2, which is kept for a
                    // 6-row table if the maximum allows.
                    int headerCount = sortSameCounts[sortSameCounts.Count / 2];
                    if (headerCount > TagUtils.ArbitraryMaxLinesInTableHeader || headerCount > aTable.Kids.Count / 2)
                        headerCount = 0;
                    aTable.TableHeaderRows = headerCount;

                    // (+) make sure paragraphs know what block they belong to
                    for (int j = 0; j < aTable.Kids.Count; j++)
                    {
                        TextBlock aRow = aTable.Kids[j];
                        // Pointing each paragraph at the block that carries TableColumns is what
                        // makes CategoriseParagraphs treat its style as a table style.
                        for (int k = 0; k < aRow.Kids.Count; k++)
                        {
                            foreach (TextBlock cell in aRow.Kids[k].Kids)
                                if (cell.Para != null) cell.Para.Block = cell;
                        }
                    }
                }
            }
        }

        void CategoriseParagraphs()
        {
            // count the lengths of strings used to name lines
            mCssStyles = new Dictionary<string, string>();
            // mParaStyles is filled in mStructure order, so later loops can pair mStructure[i]
            // with mParaStyles[i].
            mParaStyles = new List<string>(mStructure.Count);
            string tag;
            Dictionary<string, int> stringLengths = new Dictionary<string, int>();
            Dictionary<int, int> lineSpacings;
            Dictionary<string, Dictionary<int, int>> lineSpacingsPerCSS = new Dictionary<string, Dictionary<int, int>>();
            for (int i = 0; i < mStructure.Count; i++)
            {
                TextParagraph para = mStructure[i];
                tag = para.GetLineCSS();
                mParaStyles.Add(tag);

                // work out the most common type of line spacing
                if (para.Lines.Count > 1)
                {
                    // For multi-line paragraphs, the spacing is rounded to whole units and counted
                    // per style; for example, 11.6 counts under 12.
                    lineSpacings = null;
                    lineSpacingsPerCSS.TryGetValue(tag, out lineSpacings);
                    if (lineSpacings == null)
                    {
                        lineSpacings = new Dictionary<int, int>();
                        lineSpacingsPerCSS[tag] = lineSpacings;
                    }
                    int roundedSpacing = (int)Math.Round(para.LineSpacing);
                    int lineCount = 0;
                    lineSpacings.TryGetValue(roundedSpacing, out lineCount);
                    lineSpacings[roundedSpacing] = lineCount + 1;
                }
            }

            // pick the most common leading for CSS and patch up paragraphs made from one line
            Dictionary<string, int> overrideLeading = new Dictionary<string, int>();
            foreach (KeyValuePair<string, Dictionary<int, int>> item in lineSpacingsPerCSS)
            {
                // The most frequent rounded spacing of each style wins. Because the starting count
                // is below any real count, every style with data gets a winner.
                int winnerCount = short.MinValue;
                int winnerLeading = 0;
                foreach (KeyValuePair<int, int> pair in item.Value)
                {
                    if (pair.Value > winnerCount)
                    {
                        winnerCount = pair.Value;
                        winnerLeading = pair.Key;
                    }
                }
                overrideLeading[item.Key] = winnerLeading;
            }
            for (int i = 0; i < mStructure.Count; i++)
            {
                TextParagraph para = mStructure[i];
                // Only single-line paragraphs are patched, and they take their style's winning
                // spacing. Styles with no multi-line paragraph have no entry, read 0, and leave
                // the spacing unchanged.
                if (para.Lines.Count > 1) continue;
                string css = mParaStyles[i];
                int overrideStyling = 0;
                overrideLeading.TryGetValue(css, out overrideStyling);
                if (overrideStyling != 0.0) para.LineSpacing = overrideStyling;
            }

            // find repeated strings that aren't header elements, since they're most likely repeated content
            mRepeatedStyleExcludes = new HashSet<string>();
            mTextStrings = new List<string>(mStructure.Count);
            HashSet<string> listItemLookup, tableItemLookup, repeatedItemLookup;
            listItemLookup = new HashSet<string>();
            tableItemLookup = new HashSet<string>();
            repeatedItemLookup = new HashSet<string>();
            int successionCount;
            string previousCSS;
            previousCSS = null;
            successionCount = 0;
            for (int i = 0; i < mStructure.Count; i++)
            {
                TextParagraph para = mStructure[i];
                tag = mParaStyles[i];
                mTextStrings.Add(para.Text);
                int getCount;
                stringLengths.TryGetValue(tag, out getCount);
                // Characters are totalled per style so that styles can be ranked by how much text
                // they carry.
                stringLengths[tag] = getCount + para.Characters;
                TextBlock block = para.Block;
                // Each paragraph records its style under its first matching role: a list block,
                // then a table block. Otherwise the style is recorded when a run of consecutive
                // same-style paragraphs has more lines than TagUtils.ArbitraryMaxLinesInHeader.
                // For example, three adjacent two-line paragraphs of one style reach 6 lines.
                if (block != null && block.ListType != TagUtils.ListType.None)
                {
                    listItemLookup.Add(tag);
                }
                else if (block != null && block.TableColumns != null)
                {
                    tableItemLookup.Add(tag);
                }
                else
                {
                    if (tag != previousCSS) successionCount = 0;
                    successionCount += para.Lines.Count;
                    if (successionCount > TagUtils.ArbitraryMaxLinesInHeader) repeatedItemLookup.Add(tag);
                    previousCSS = tag;
                }
            }
            mRepeatedStyleExcludes.UnionWith(listItemLookup);
            mRepeatedStyleExcludes.UnionWith(tableItemLookup);
            mRepeatedStyleExcludes.UnionWith(repeatedItemLookup);

            // sort by weight
            HashSet<string> allTagsSorted = new HashSet<string>(stringLengths.Keys);
            allTagsSorted.ExceptWith(mRepeatedStyleExcludes);
            List<KeyValuePair<string, int>> cssTagSorted = new List<KeyValuePair<string, int>>(stringLengths.Count);
            foreach (KeyValuePair<string, int> pair in stringLengths) cssTagSorted.Add(pair);
            // Styles are ranked by total characters, largest first, so the style carrying the most
            // text gets the lowest number under its prefix.
            cssTagSorted.Sort((o1, o2) => o1.Value - o2.Value);
            cssTagSorted.Reverse();

            // start renaming
            int listSequence = 1;
            int tableSequence = 1;
            int headerSequence = 1;
            int pSequence = 1;
            foreach (KeyValuePair<string, int> pair in cssTagSorted)
            {
                // Naming checks list, then table, then repeated, then everything else: a style
                // found in several lookups takes the first prefix that applies, and each prefix
                // keeps its own counter. For example, the two heaviest styles found in no lookup
                // become pL1 and pL2.
                if (listItemLookup.Contains(pair.Key))
                {
                    mCssStyles[pair.Key] = "LL" + listSequence.ToString();
                    listSequence++;
                }
                else if (tableItemLookup.Contains(pair.Key))
                {
                    mCssStyles[pair.Key] = "TL" + tableSequence.ToString();
                    tableSequence++;
                }
                else if (repeatedItemLookup.Contains(pair.Key))
                {
                    mCssStyles[pair.Key] = "HL" + headerSequence.ToString();
                    headerSequence++;
                }
                else
                {
                    mCssStyles[pair.Key] = "pL" + pSequence.ToString();
                    pSequence++;
                }
            }
        }

        void AnalyseStructure()
        {
            // look only at lines we don't know what to do with yet, and aren't known to repeat a lot
            Dictionary<string, List<HeaderStackElement>> headerStack = new Dictionary<string, List<HeaderStackElement>>();
            // The root element has an empty style and the largest possible font size. stop tracks
            // the element that the next paragraph is pushed against, and each push returns the new
            // one.
            HeaderStackElement top = HeaderStackElement.PushToStack("", double.MaxValue, null);
            top.FoundAt = 0;
            HeaderStackElement stop = top;
            for (int i = 0; i < mParaStyles.Count; i++)
            {
                string sClass = mParaStyles[i];
                TextParagraph para = mStructure[i];
                // Paragraphs tagged as header or footer, and image and annotation paragraphs, take
                // no part in the hierarchy, and their text entries are cleared.
                if (para.CustomTag != null || para.PixMap != null || para.Annotation != null)
                {
                    mTextStrings[i] = null;
                    continue;
                }
                // Excluded styles are still pushed in sequence but carry no class name.
                if (mRepeatedStyleExcludes.Contains(sClass))
                {
                    sClass = null;
                }
                else
                {
                    sClass = mCssStyles[mParaStyles[i]];
                }
                stop = stop.PushToStack(sClass, i, para.FontSize, headerStack);
            }

            // resolve stack
            top.PushToStack();

            // One level per paragraph of mStructure, filled from the root down, with
            // TagUtils.ArbitraryMaxHeaderLevel as the limit passed to PopFromStack.
            mHeaderLevels = new int[mParaStyles.Count];
            top.PopFromStack(mHeaderLevels, 0, TagUtils.ArbitraryMaxHeaderLevel);
        }

        public string GetHtml()
        {
            // bail if not ready
            if (mTextParas == null || mPageBlocks == null) return string.Empty;

            // remember page settings
            int oldPage = mPageContents.Doc.Page;
            bool oldOrder = mPageContents.Doc.TopDown;
            try
            {
                // things we'll need to build HTML
                StringBuilder sb = new StringBuilder("<html");
                sb.AppendLine();
                sb.AppendLine("<head><style>");
                sb.AppendLine("<meta name=\"Generator\" content=\"ABCpdf\">");

                // figure out the CSS for the document
                foreach (KeyValuePair<string, string> cssPair in mCssStyles)
                {
                    sb.Append(".");
                    sb.Append(cssPair.Value);
                    sb.Append("{");
                    sb.Append(cssPair.Key);
                    sb.AppendLine("}");
                }
                // Page 1's crop box sets the default page size in the ABCP rule, and later pages
                // of a different size get their size inline. Sizes are truncated to whole points.
                mPageContents.Doc.PageNumber = 1;
                int pageWidth = (int)mPageContents.Doc.CropBox.Width;
                int pageHeight = (int)mPageContents.Doc.CropBox.Height;
                sb.AppendLine(string.Format(".ABCP{{border-width:1px; border-style:solid; position:absolute; overflow:hidden; margin:0px; z-index:2;width:{0}pt;height:{1}pt;}}", pageWidth, pageHeight));
                sb.AppendLine(".ABCTH{position:absolute;border-width:0px;overflow:visible;color:transparent;text-decoration:none;width:1000pt;height:1000pt;left:-100%;top:-100%;z-index:3;}");
                sb.AppendLine("</style>");
                sb.AppendLine("</head>");

                // HTML points from TL 
                int pageCount = 0;
                // Source lines already masked, so a split line's mask div is written once even
                // though several paragraphs come from its fragments.
                HashSet<int> lineSet = new HashSet<int>();

                // total hack, spit out HTML little line at a time
                StringBuilder sbElements = new StringBuilder();
                // sbText and sbElements are the same builder, so mask and navigation divs collect
                // with the outlines and are flushed after each page's paragraphs and tables.
                StringBuilder sbText = sbElements;

                // track together in same list
                TagUtils.ListType listMode = TagUtils.ListType.None;

                // take the paragraphs in page block order
                List<TextParagraph> paras = mTextParas;
                TextBlock docum = new TextBlock(mPageBlocks, true);
                paras = docum.GetTextParagraphs(new List<TextParagraph>());

                foreach (TextParagraph para in paras)
                {
                    // if moving on to a new page
                    if (pageCount != para.PageID)
                    {
                        // save text tables
                        if (mPageTables != null) OutputTextTables(sb, pageCount);

                        // cough up element stream
                        if (pageCount != 0)
                        {
                            sb.Append(sbElements);
                            sbElements.Clear();
                        }

                        // close page/div if previous page is valid, which it will not be on first page
                        if (pageCount != 0) sb.AppendLine("</div>");

                        // get ready for a new page
                        pageCount = para.PageID;
                        // Switching the document page lets CropBox report this page's size.
                        mPageContents.Doc.Page = para.PageID;
                        if ((int)mPageContents.Doc.CropBox.Width != pageWidth || (int)mPageContents.Doc.CropBox.Height != pageHeight)
                        {
                            sb.AppendLine(string.Format("<div class=\"ABCP\" style=\"border-style:solid;border-width:1px;left:0pt;top:0pt;width:{0}pt;height:{1}pt;background-color:transparent ;-webkit-transform:rotate(0deg); transform:rotate(0deg);\">",
                                (int)mPageContents.Doc.CropBox.Width, (int)mPageContents.Doc.CropBox.Height));
                        }
                        else
                        {
                            sb.AppendLine("<div class=\"ABCP\">");
                        }

                        // find paragraphs from same page and output the div for them 
                        foreach (TextBlock block in mPageBlocks)
                        {
                            if (block.PageID != pageCount) continue;
                            // Outlines of every top-level block on this page go into the element
                            // stream, positioned using page 1's height.
                            TagUtils.MakeHtmlOutlines(sbElements, block, pageHeight, 0, block.Depth);
                        }
                    }

                    List<TextLine> textLines = null;
                    XRect rect = null;
                    if (para.Lines.Count > 0)
                    {
                        // A mask is drawn only for a paragraph whose first line came from a split
                        // source line, and only for the first such paragraph of that line. Its
                        // rect is the union of all of that line's fragments.
                        int index = para.Lines[0].LineNumber;
                        if (mTextLinesByFragmentParent.TryGetValue(index, out textLines) && !lineSet.Contains(index))
                        {
                            rect = new XRect();
                            foreach (TextLine textLine in textLines) rect.Union(textLine.Rect);
                            lineSet.Add(index);
                        }
                    }

                    // handle switches between list modes
                    if (listMode != para.ListType)
                    {
                        sb.AppendLine(TagUtils.GetListTag(listMode, false));
                        listMode = para.ListType;
                        if (listMode != TagUtils.ListType.None) sb.AppendLine(TagUtils.GetListTag(listMode, true));
                    }

                    // if the paragraph is a fragment of a larger line, mask off that line with a div
                    if (rect != null)
                    {
                        // Vertical positions are given as offsets from the top of the current
                        // page, found by subtracting rect.Top from the crop box height.
                        sbText.AppendLine(string.Format("<div class=\"ABCDIV\" style=\"position:absolute;left:{0}pt;top:{1}pt;width:{2}pt;height:{3}pt;\"></div>",
                            (int)(rect.Left), (int)(mPageContents.Doc.CropBox.Height - rect.Top), (int)rect.Width, (int)rect.Height));
                    }

                    // The navigation div is positioned with page 1's height, while the paragraph
                    // box uses the current crop box height. The div's id is "para" followed by the
                    // ParaID.
                    XRect bbox = para.Rect;

                    // navigation information - essential for making the text tag work properly
                    sbText.AppendLine(string.Format("<div class=\"ABCTH\" style=\"left:{0}pt;top:{1}pt;width:{2}pt;height:{3}pt\" id=\"para{4}\">[{4}]</div>",
                            (int)(bbox.Left), (int)(pageHeight - bbox.Top), (int)bbox.Width, (int)bbox.Height, para.ParaID));

                    // start paragraph tag
                    sb.Append(listMode == TagUtils.ListType.None ? "<div " : "<li ");
                    // The class is looked up by the paragraph's line CSS, the same key under which
                    // CategoriseParagraphs stored the generated names.
                    sb.Append(string.Format("class=\"{0}\"", mCssStyles[para.GetLineCSS()]));
                    sb.Append(" style='");
                    sb.Append(para.GetParaCSS());
                    TagUtils.CssMakeTextBoxStyle2(sb, bbox, mPageContents.Doc.CropBox.Height, para.Rotation);
                    TagUtils.CssMakeTextAlignStyle(sb, para.GetTextAlign(true), false);
                    sb.Append('\'');
                    sb.AppendLine(">");

                    // do the lines
                    foreach (TextLine line in para.Lines)
                    {
                        // A list item prefix is written first and cut from the start of the line
                        // text, so it appears only once.
                        string sPrefix = line.ListItemPrefix == null ? string.Empty : line.ListItemPrefix;
                        string sSuffix = line.ListItemPrefix == null ? line.Text : line.Text.Substring(line.ListItemPrefix.Length);

                        // add in-line formatting information if needed
                        bool needSpanEnd = line.FontItalic != para.FontItalic || line.FontOblique != para.FontOblique ||
                            line.FontWeight != para.FontWeight || line.FontColor != para.FontColor;
                        // A span is opened only when the line's italic, oblique, weight or colour
                        // differs from its paragraph, and it holds only the properties that
                        // differ.
                        if (needSpanEnd)
                        {
                            sb.Append("<span style=\"");
                            if (line.FontItalic != para.FontItalic || line.FontOblique != para.FontOblique)
                            {
                                TagUtils.CssMakeFontStyleStyle(sb, line.FontItalic, line.FontOblique, true);
                            }
                            if (line.FontWeight != para.FontWeight)
                            {
                                TagUtils.CssMakeFontWeightStyle(sb, line.FontWeight, true);
                            }
                            if (line.FontColor != para.FontColor)
                            {
                                TagUtils.CssMakeColorStyle(sb, line.FontColor, true);
                            }
                            sb.Append("\">");
                        }

                        // output the strings
                        sb.Append(ABCpdf14.Internal.HttpUtils.HtmlEncode(sPrefix, false));
                        sb.Append(ABCpdf14.Internal.HttpUtils.HtmlEncode(sSuffix, false));

                        // end in-line formatting information if needed
                        if (needSpanEnd) sb.Append("</span>");

                        // done
                        sb.AppendLine("<br />");
                    }
                    sb.AppendLine(listMode == TagUtils.ListType.None ? "</div>" : "</li>");
                }

                // close any open list
                if (listMode != TagUtils.ListType.None)
                {
                    sb.AppendLine(TagUtils.GetListTag(listMode, false));
                }

                // complete a section if needed
                if (pageCount != 0)
                {
                    // save text tables
                    if (mPageTables != null) OutputTextTables(sb, pageCount);

                    // cough up element stream
                    sb.Append(sbElements);
                    sbElements.Clear();
                }

                // close last page if valid
                if (pageCount != 0) sb.AppendLine("</div>");

                // end the document
                sb.AppendLine("</body>");
                sb.AppendLine("</html>");

                // return entire sb
                return sb.ToString();
            }
            finally
            {
                // restore
                mPageContents.Doc.Page = oldPage;
                mPageContents.Doc.TopDown = oldOrder;
            }
        }

        void OutputTextTables(StringBuilder sb, int pageCount)
        {
            // add tables for page just completed - work needed to make sure tables at TextBlocks are at at right Z-seq
            List<TextBlock> tables = null;
            // Tables are looked up by page ID, so a page with no entry writes nothing; this
            // includes the 0 passed before the first page.
            mPageTables.TryGetValue(pageCount, out tables);
            if (tables != null) for (int tableID = 0; tableID < tables.Count; tableID++)
                {
                    TextBlock atable = tables[tableID];
                    sb.AppendLine("<!-- Table -->");

                    // if the block is part of a grid structure, put header the for table
                    if (atable.TableColumns != null)
                    {
                        string tableID2 = "Table";
                        sb.AppendLine(string.Format("<table class=\"ABCTBL\" border=\"1\" style=\"left:{0}pt;top:{1}pt;width:{2}pt;height:{3}pt;\" id=\"{4}\">",
                            (int)atable.Rect.Left, (int)(mPageContents.Doc.CropBox.Height - atable.Rect.Top), (int)atable.Rect.Width, (int)atable.Rect.Height, tableID2));
                        sb.AppendLine("<colgroup>");

                        // find the columns that exist across all rows
                        foreach (XRectStruct column in atable.TableColumns)
                        {
                            sb.AppendLine(string.Format("<col class=\"{0}\" style=\"left:{1}pt;top:{2}pt;width:{3}pt;height:{4}pt;\" id=\"{5}\"/>", "ABCCOL", (int)column.Left,
                                (int)(mPageContents.Doc.CropBox.Height - column.Top), (int)column.Width, (int)column.Height, "Table"));
                        }
                        sb.AppendLine("</colgroup>");

                        // we know the max width so we can create columns that are spanned if each row does not have a block
                        for (int i = 0; i < atable.Kids.Count; i++)
                        {
                            // we know that the row is a column
                            TextBlock arow = atable.Kids[i];
                            // The row id combines the page ID, table index, row index and the
                            // row's text, and it is HTML-encoded because that text comes from the
                            // document.
                            string elementID = "para" + pageCount.ToString() + "-b" + tableID.ToString() + "-c" + i.ToString() + "-c0---" + arow.Text;
                            string cssItem = i < atable.TableHeaderRows ? "ABCTHR" : "ABCTD";
                            sb.AppendLine(string.Format("<tr id=\"{0}\">", ABCpdf14.Internal.HttpUtils.HtmlEncode(elementID, false)));
                            sb.AppendLine(string.Format("<td class=\"{0}\" style=\"left:{1}pt;top:{2}pt;width:{3}pt;height:{4}pt;\" id=\"{5}\"></td>",
                                cssItem, (int)arow.Rect.Left, (int)(mPageContents.Doc.CropBox.Height - arow.Rect.Top), (int)arow.Rect.Width, (int)arow.Rect.Height, "Table"));
                        }
                    }
                    else
                    {
                        // exception, this is like a CSS header
                        sb.AppendLine("<table class=\"ABCTBL\">");
                        sb.AppendLine(string.Format("<td class=\"{0}\" style=\"left:{1}pt;top:{2}pt;width:{3}pt;height:{4}pt;\"></td>",
                            "ABCTBX", (int)atable.Rect.Left, (int)(mPageContents.Doc.CropBox.Height - atable.Rect.Top), (int)atable.Rect.Width, (int)atable.Rect.Height));
                    }

                    // wrap up
                    sb.AppendLine("</table>");
                }
        }

        public string GetText()
        {
            // Returns an empty string until paragraphs exist. Each page block is written under a
            // "Page n" heading numbered from 1 in block order, so pages without a block take no
            // number.
            if (mTextParas == null) return string.Empty;

            // remember page settings
            int oldPage = mPageContents.Doc.Page;
            bool oldOrder = mPageContents.Doc.TopDown;
            try
            {
                // things we'll need to build the text
                StringBuilder sb = new StringBuilder();

                // walk structure
                int count = 1;
                foreach (TextBlock page in mPageBlocks)
                {
                    sb.AppendLine(string.Format("Page {0}\n\n", count++));
                    sb.AppendLine();
                    page.GetText(sb);

                    sb.AppendLine();
                    sb.AppendLine();
                }

                // return entire sb
                return sb.ToString();
            }
            finally
            {
                // restore
                mPageContents.Doc.Page = oldPage;
                mPageContents.Doc.TopDown = oldOrder;
            }
        }

        /// <summary>
        /// submitThrough[p] ends up as the number of leading blocks on page p that repeat. For each
        /// page gap from 1 to TagUtils.ArbitraryRepeatedContentMaxPageSeparation and each reference
        /// page, the element position is extended while the block at that position matches on
        /// maxRepeatedPages pages spaced by the gap.
        /// </summary>
        void classifyRepeatedContentNodes(List<List<TextBlock>> easySortedByPages, string tag)
        {
            // some content might repeat from page to page, like a header or footer, or something that disappears a lot
            int[] submitThrough = new int[mPageBlocks.Count];
            // maxRepeatedPages is the number of pages a match must span, taken from the repeated
            // content minimum.
            int maxRepeatedPages = TagUtils.ArbitraryRepeatedContentMinimumRepeatedPages;
            int maxAbsoluteError = TagUtils.ArbitraryRepeatedContentMaxPageSeparation;
            for (int pgSep = 1; pgSep <= maxAbsoluteError; pgSep++)
            {
                for (int refPage = 0; refPage < mPageBlocks.Count; refPage++)
                {
                    // repeat - until we find a failure, starting with the first element
                    int cElement = 0;
                    while (true)
                    {
                        // repeat again - until we find a failure, starting with the second element
                        bool repeated = true;
                        for (int i = 0; i < maxRepeatedPages; i++)
                        {
                            // For example, with a group of 3 pages and a gap of 2, reference page
                            // 0 is compared with pages 2 and 4. A group that runs past the last
                            // page fails.
                            int cPage = refPage + i * pgSep;
                            repeated = cPage < easySortedByPages.Count;
                            if (!repeated) break;

                            // ensure the other page has enough content on it to warrant a match
                            repeated = easySortedByPages[cPage].Count > cElement;
                            if (!repeated) break;

                            // The reference page matches itself; every other page compares its
                            // block at the same position using matchPageTemplates.
                            repeated = i == 0 || matchPageTemplates(easySortedByPages[refPage][cElement], easySortedByPages[cPage][cElement], mPageBlocks.Count);
                            if (!repeated) break;
                        }

                        // if failed to repeat, cache result and move on
                        if (!repeated) break;
                        // The depth grows until some page in the group lacks a block at that
                        // position or differs, so cElement ends as the count of matching leading
                        // blocks.
                        cElement++;
                    }

                    // remember we've already checked far enough
                    for (int i = 0; i < maxRepeatedPages; i++)
                    {
                        int cPage = refPage + i * pgSep;
                        // Every page in the group records the deepest match found for it, since
                        // the same page is checked under several gaps and reference pages.
                        if (cPage < submitThrough.Length && submitThrough[cPage] < cElement) submitThrough[cPage] = cElement;
                    }
                }
            }

            // assign tags to everything that got tagged as repeated
            for (int i = 0; i < mPageBlocks.Count; i++)
            {
                int stopAt = submitThrough[i];
                if (stopAt <= 0) continue;
                List<TextBlock> onPage = easySortedByPages[i];
                for (int j = 0; j < stopAt; j++)
                {
                    TextBlock block = onPage[j];
                    // Matched blocks get the tag, and their paragraphs are linked back to them so
                    // later stages can reach the tagged block.
                    block.CustomTag = tag;
                    block.Para.Block = block;
                }
            }
        }

        bool matchPageTemplates(TextBlock leafIn, TextBlock leafOut, int maxOut)
        {
            // Equal text matches, and so do two texts that both parse as integers from 1 to
            // maxOut, which lets changing page numbers count as repeated content. For example, "3"
            // and "4" in a 10-page document match, but "0" never does.
            if (leafIn.Text == leafOut.Text) return true;
            int intParsedIn = 0;
            int intParsedOut = 0;
            if (!int.TryParse(leafIn.Text, out intParsedIn)) return false;
            if (intParsedIn < 1 || intParsedIn > maxOut) return false;
            if (!int.TryParse(leafOut.Text, out intParsedOut)) return false;
            if (intParsedOut < 1 || intParsedOut > maxOut) return false;
            return true;
        }

        sealed partial class HeaderStackElement
        {
            /// <summary>
            /// AnalyseStructure creates the root entry with an empty Style, double.MaxValue as
            /// FontSize and FoundAt 0; Parent and Kids link entries into a tree.
            /// </summary>
            public string Style;
            public double FontSize;
            public int FoundAt;
            public int Level;
            public HeaderStackElement Parent;
            public List<HeaderStackElement> Kids = new List<HeaderStackElement>();
        }
    }
}
