/*
 * Turns the text, images and annotations of a PDF document into ordered paragraphs with a semantic
 * layout, then renders them as HTML or plain text. AnalyseContent runs a fixed pipeline over
 * shared fields: text lines become paragraphs, image alt text and visible annotations become extra
 * paragraphs, and all are sorted by page and built into one TextBlock tree per page. Optional
 * passes then mark repeated headers and footers, lists and tables, classify paragraphs by line
 * style and derive heading levels. Paragraphs and HeaderLevels run the analysis on first use.
 * GetHtml and GetText return an empty string until the analysis has run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.Chrome;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// Operation to analyse the semantic structure of a document.
	/// </summary>
    [Category("Component")]
    [Description("Operation to analyse the semantic structure of a document.")]
    internal sealed partial class SemanticAnalysisOperation
    {
        // settings
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mFindLayout = true;
        /// <summary>
        /// When true, AnalyseContent calls AddGraphics, which turns each visible annotation on each
        /// analysed page into a paragraph of its own.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mFindGraphics = true;
        /// <summary>
        /// Tolerance handed to every TextParagraph.Adopt call in AddParagraphs when deciding
        /// whether a line joins the paragraph that is currently open.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double mScriptOverlap = 0.15;
        /// <summary>
        /// Column limit for the list-symbol case in AddLines. A line that splits into at most this
        /// many tab-separated columns and starts with a list symbol is kept as one column. For
        /// example, "•\tItem" splits into 2 columns and is kept whole.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int mGlyphSeparation = 2;
        /// <summary>
        /// Table detection is off by default. When it stays off, Tables keeps whatever it held
        /// before, which is null for a new instance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mFindTables = false;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mFindLists = false;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mFindHeaders = false;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mFindFooters = false;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mFindStructure = false;
        /// <summary>
        /// Selects how MakeTextBlocks lays out each page. The default, Recursive, uses the
        /// iterative grouping in MakeTextBlocksForPage.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private AccessibilityOperation.LayoutMethod mLayout = AccessibilityOperation.LayoutMethod.Recursive;

        // contents and operation
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PageContents mContents;
        /// <summary>
        /// Created lazily by the TextOperation property and bound to mContents. The PageContents
        /// setter clears it when the contents change.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TextOperation mTextOperation;
        /// <summary>
        /// Created lazily by the ImageOperation property. It is cleared together with the text
        /// operation when the contents change.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ImageOperation mImageOperation;

        // results
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<TextLine> mAllLines;
        /// <summary>
        /// Keyed by LineNumber, holding the TextLines of each split text row that had more than one
        /// tab column. GetHtml uses it to draw one outline around a whole tabbed row.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, List<TextLine>> mAllIndents;
        /// <summary>
        /// All paragraphs: text first, then image and annotation ones. ParaID is the list index at
        /// creation, and SortParagraphs later reorders the list by page.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<TextParagraph> mTextParagraphs;
        /// <summary>
        /// Run lengths of consecutive same-page paragraphs after sorting. MakeTextBlocks uses them
        /// to slice mTextParagraphs into pages.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<int> mPageCounts;
        /// <summary>
        /// Maps each distinct line CSS string to the generated class name that GetHtml writes into
        /// each paragraph and style rule.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<string, string> mParaClasses;
        /// <summary>
        /// One root TextBlock per page slice whose first block resolves to a Page. Every later pass
        /// walks these roots.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<TextBlock> mParaBlocks;
        /// <summary>
        /// Per page object ID, the tables found. The merge loop in FindTablesInContent replaces the
        /// whole dictionary.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, List<TextBlock>> mTables;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, List<TextBlock>> mLists;
        /// <summary>
        /// Paragraphs in reading order, taken from the layout trees. Paragraphs and HeaderLevels
        /// treat null here as "analysis not yet run".
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<TextParagraph> mOrderedParas;
        /// <summary>
        /// Line CSS string for each paragraph, at the same index as mOrderedParas.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<string> mParaClassesList;
        /// <summary>
        /// Paragraph text, at the same index as mOrderedParas. MakeHeaderLevels sets entries to
        /// null for tagged, image and annotation paragraphs.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<string> mParaText;
        /// <summary>
        /// Line CSS strings of list, table and long-run paragraphs. MakeHeaderLevels treats
        /// paragraphs with these classes as body text, never as headings.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private HashSet<string> mHeaderClasses;
        /// <summary>
        /// Heading level per entry of mOrderedParas. Entries that are not headings stay 0.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int[] mHeaderLevels;

        /// <summary>
        /// Default constructor.
        /// </summary>
        [Category("Settings")]
        [Description("Default constructor.")]
        public SemanticAnalysisOperation(Doc doc)
        {
            // AnalyseContent throws unless annotations are excluded and streams are unique, so the
            // constructor sets both. Annotations reach the analysis only through AddGraphics.
            mContents = new PageContents(doc);
            mContents.IncludeAnnotations = false;
            mContents.UniqueStreams = true;
        }

        /// <summary>
        /// Gets or sets whether to look for text tables.
        /// </summary>
        public bool FindTables
        {
            // Read by AnalyseContent; setting it only affects the next analysis run.
            get { return mFindTables; }
            set { mFindTables = value; }
        }

        /// <summary>
        /// Gets the text tables detected in the document.
        /// </summary>
        public Dictionary<int, List<TextBlock>> Tables
        {
            // Null until FindTablesInContent runs. Afterwards each page ID maps to that page's
            // tables, with rows of cells and TableColumns filled in.
            get { return mTables; }
        }

        /// <summary>
        /// Gets or sets whether to look for text lists.
        /// </summary>
        public bool FindLists
        {
            get { return mFindLists; }
            set { mFindLists = value; }
        }
        
        /// <summary>
        /// Gets the text lists detected in the document.
        /// </summary>
        public Dictionary<int, List<TextBlock>> Lists
        {
            // Null until FindListsInContent runs. Afterwards every analysed page has an entry,
            // which may be an empty list.
            get { return mLists; }
        }

        /// <summary>
        /// Gets or sets whether to look for repeated headers.
        /// </summary>
        public bool FindHeaders
        {
            get { return mFindHeaders; }
            set { mFindHeaders = value; }
        }

        /// <summary>
        /// Gets or sets whether to look for repeated footers.
        /// </summary>
        public bool FindFooters
        {
            get { return mFindFooters; }
            set { mFindFooters = value; }
        }

        /// <summary>
        /// Gets or sets whether to construct a semantic hierarchy.
        /// </summary>
        internal bool FindStructure
        {
            // Only when this is true does AnalyseContent call MakeHeaderLevels, which assigns the
            // array that HeaderLevels returns.
            get { return mFindStructure; }
            set { mFindStructure = value; }
        }

        /// <summary>
        /// Gets or sets the method used to lay out the page content.
        /// </summary>
        internal AccessibilityOperation.LayoutMethod Layout
        {
            // Read once per page inside MakeTextBlocks, so changing it affects only the next
            // analysis.
            get { return mLayout; }
            set { mLayout = value; }
        }

        /// <summary>
        /// Gets or sets the contents for analysis.
        /// </summary>
        public PageContents PageContents
        {
            get { return mContents; }
            set
            {
                // The comparison is by reference. On a real change, both cached operations are
                // dropped so that the next access rebuilds them against the new contents. The new
                // contents must still exclude annotations and use unique streams, or
                // AnalyseContent throws.
                if(mContents != value)
                {
                    mContents = value;
                    mTextOperation = null;
                    mImageOperation = null;
                }
            }
        }

        /// <summary>
        /// Private text operation.
        /// </summary>
        public TextOperation TextOperation
        {
            get
            {
                // Built on first use from mContents.Doc and bound to mContents, so text extraction
                // sees the same contents as the rest of the analysis.
                if (mTextOperation == null)
                {
                    mTextOperation = new TextOperation(mContents.Doc);
                    mTextOperation.PageContents = mContents;
                }
                return mTextOperation;
            }
        }

        /// <summary>
        /// Private image operation.
        /// </summary>
        public ImageOperation ImageOperation
        {
            get
            {
                // Built on first use in the same way as the text operation, so image properties
                // come from the same PageContents.
                if (mImageOperation == null)
                {
                    mImageOperation = new ImageOperation(mContents.Doc);
                    mImageOperation.PageContents = mContents;
                }
                return mImageOperation;
            }
        }

        /// <summary>
        /// The paragraphs discovered by semantic analysis.
        /// </summary>
        public List<TextParagraph> Paragraphs
        {
            get
            {
                // mOrderedParas is assigned inside MakeTextBlocks, so any later access skips the
                // analysis and returns the same list.
                if (mOrderedParas == null)
                    AnalyseContent();
                return mOrderedParas;
            }
        }

        /// <summary>
        /// The heading level for each paragraph.
        /// </summary>
        public int[] HeaderLevels
        {
            get
            {
                // The analysis runs if it has not yet happened. The array is only assigned by
                // MakeHeaderLevels, so it stays null unless FindStructure was true during the run.
                if (mOrderedParas == null)
                    AnalyseContent();
                return mHeaderLevels;
            }
        }
     

        /// <summary>
        /// Semantically analyse a document's contents.
        /// </summary>
        public void AnalyseContent()
        {
            // Both contents settings are preconditions; each violation throws a PDFException
            // before any work is done.
            if (mContents.IncludeAnnotations)
                throw PDFException.Create(am.bkj(1512988298));
            if (!mContents.UniqueStreams)
                throw PDFException.Create(am.bkj(1513044304));

            // The order matters. Lines must exist before paragraphs, and extra paragraphs must be
            // appended before sorting. SortParagraphs produces mPageCounts for MakeTextBlocks,
            // which in turn produces mParaBlocks and mOrderedParas for every later pass. The
            // header, list and table passes set Para.Block, which ClassifyParagraphs reads, and
            // its class lists feed MakeHeaderLevels.
            AddLines();
            mTextParagraphs = new List<TextParagraph>();
            AddParagraphs();
            if (mFindLayout)
                AddSupportingText();
            if (mFindGraphics)
                AddGraphics();
            SortParagraphs();
            MakeTextBlocks();
            if (mFindHeaders || mFindFooters)
                FindPerPageRepetition();
            if (mFindLists)
                FindListsInContent();
            if (mFindTables)
                FindTablesInContent();
            ClassifyParagraphs();
            if (mFindStructure)
                MakeHeaderLevels();
        }

        private void AddLines()
        {
            // Hyphenation is turned off and tabs are used as column separators, so each gap in a
            // text row appears as a tab that the split below relies on.
            TextOperation textOperation = TextOperation;
            textOperation.Hyphenation = false;
            textOperation.TabChar = '\t';
            string text = textOperation.GetText();
            // Splitting on both CR and LF with empty entries removed means that a CRLF pair or a
            // blank line never makes an empty row. As a result, l counts only non-empty rows, and
            // charID tracks positions in the original text separately.
            string[] lines = text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            // One cache of fonts shared by every TextLine built in this pass.
            Dictionary<string, XFont[]> uninstFonts = new Dictionary<string, XFont[]>();

            mAllLines = new List<TextLine>();
            mAllIndents = new Dictionary<int, List<TextLine>>();
            // Offset in the full extracted text of the column being processed. TextLine receives
            // it, so it must stay in step with the text exactly.
            int charID = 0;

            // initial breakdown into rows
            for (int l = 0; l < lines.Length; l++)
            {
                // Each tab-separated piece is treated as a column of the row.
                string[] cols = lines[l].Split('\t');
                // 1a is a special case - the whole line may have started with a listitem symbol
                if (cols.Length <= this.mGlyphSeparation && TagUtils.GetListSymbol(lines[l], true))
                    cols = new string[] { lines[l] };

                // A first pass records the leading and trailing whitespace of each column. This
                // lets trimmedCols, the number of non-blank columns, be known before any TextLine
                // is built, since each one receives it. For example, "  A\t \tB" has 3 columns,
                // and the whitespace-only middle one leaves trimmedCols at 2.
                int[] trimOfsStart = new int[cols.Length];
                int[] trimOfsEnd = new int[cols.Length];

                int trimmedCols = cols.Length;

                for (int c = 0; c < cols.Length; c++)
                {
                    string col = cols[c];
                    int col_Si = TagUtils.CountWhiteSpaceAtStart(col);
                    int col_Ei = TagUtils.CountWhiteSpaceAtEnd(col, col_Si);
                    trimOfsStart[c] = col_Si;
                    trimOfsEnd[c] = col_Ei;
                    // A column is blank when its leading and trailing whitespace together cover
                    // its whole length.
                    if (col_Si + col_Ei >= col.Length)
                        trimmedCols--;
                }

                // Index of the next non-blank column within this row. It only advances when a
                // TextLine is kept.
                int thisRow = 0;
                // Only rows with several columns get an entry in mAllIndents, keyed by the row
                // index l.
                List<TextLine> indents = (cols.Length > 1) ? new List<TextLine>(cols.Length) : null;
                if (indents != null)
                    mAllIndents[l] = indents;

                for (int c = 0; c < cols.Length; c++)
                {
                    string col = cols[c];

                    TextLine chars = null;
                    int col_o = trimOfsStart[c];
                    int col_s = trimOfsEnd[c];
                    bool trimded = col_o + col_s >= col.Length;
                    // Whitespace is trimmed only for left-to-right reading. Otherwise the whole
                    // column string, spaces included, goes to TextLine at offset charID. For
                    // left-to-right, "  Hi " gives "Hi" at offset charID + 2.
                    int trimStart = (TagUtils.ReadingDirectionLeftRight) ? col_o : 0;
                    int trimEnd = (TagUtils.ReadingDirectionLeftRight) ? col_s : 0;
                    string tidy = (!trimded) ? col.Substring(trimStart, col.Length - trimEnd - trimStart): null;
                    chars = (tidy != null) ? new TextLine(uninstFonts, textOperation, l, thisRow, trimmedCols, tidy, charID + trimStart, !TagUtils.ReadingDirectionLeftRight) : null;
                    // A TextLine without fragments has no drawable text behind it, so it is
                    // dropped and does not use up a row index.
                    if (chars != null && chars.Fragments.Count == 0)
                        chars = null;

                    if (chars != null)
                        thisRow++;

                    // Every column advances the offset by its full length, plus one for the tab
                    // that follows it, except for the last column. For example, in "ab\tcd" the
                    // second column starts 3 characters after the first.
                    charID += col.Length;
                    if (c != cols.Length - 1)
                        charID++;    // tab char

                    if (chars != null)
                    {
                        mAllLines.Add(chars);
                        if (indents != null)
                            indents.Add(chars);
                    }
                }

                // Skips the line-break characters that Split removed, including runs of several,
                // so that charID points at the first character of the next non-empty row.
                while (charID < text.Length && (text[charID] == '\r' || text[charID] == '\n'))
                    charID++;
            }
        }

        private void AddParagraphs()
        {
            TextParagraph lastPara = null;

            // Greedy grouping. Each line is offered to the most recent paragraph, with the
            // following line as lookahead, and a refusal starts a new paragraph. ParaID is set to
            // the list index, which SortParagraphs later uses as the tie-break within a page.
            for(int l=0; l<mAllLines.Count; l++)
            {
                TextLine line = mAllLines[l];
                TextLine nextLine = (l < mAllLines.Count - 1) ? mAllLines[l + 1] : null;

                if (lastPara == null || !lastPara.Adopt(line, nextLine, mScriptOverlap))
                {
                    lastPara = new TextParagraph(line);
                    lastPara.LeftToRight = (TextOperation.Direction != XTextStyle.DirectionType.RightToLeft);
                    lastPara.ParaID = mTextParagraphs.Count;
                    mTextParagraphs.Add(lastPara);
                }
            }
        }

        private void AddSupportingText()
        {
            // Image properties are read with IncludeAll turned off. Regions will map each image
            // placement to alt text taken from mABCChrome, when the document has one.
            ImageOperation imageOp = ImageOperation;
            imageOp.IncludeAll = false;
            IList<ImageProperties> imageProperties = imageOp.GetImageProperties();
            Dictionary<ImageRendition, string> regions = new Dictionary<ImageRendition, string>();
            if (mContents.Doc.mABCChrome != null)
            {
                List<WebPageImports.ImageAltTag> altTags = mContents.Doc.mABCChrome.GetAltTags();
                if (altTags.Count > 0)
                {
                    // Alt tags are grouped by page ID, so each image placement is only compared
                    // with the tags from its own page.
                    Dictionary<int, List<WebPageImports.ImageAltTag>> pageIDtoAlt = new Dictionary<int, List<WebPageImports.ImageAltTag>>();
                    foreach (WebPageImports.ImageAltTag tag in altTags)
                    {
                        List<WebPageImports.ImageAltTag> alts = null;
                        pageIDtoAlt.TryGetValue(tag.PageID, out alts);
                        if (alts == null)
                        {
                            alts = new List<WebPageImports.ImageAltTag>();
                            pageIDtoAlt[tag.PageID] = alts;
                        }
                        alts.Add(tag);
                    }

                    foreach (ImageProperties imageProperty in imageProperties)
                    {
                        foreach (ImageRendition ir in imageProperty.Renditions)
                        {
                            List<WebPageImports.ImageAltTag> tags = null;
                            if (!pageIDtoAlt.TryGetValue(ir.PageID, out tags))
                                continue;

                            // The unit square mapped through the placement matrix gives the
                            // rectangle the image covers on the page.
                            XPoint[] delim = new XPoint[] { new XPoint(0, 0), new XPoint(1, 1) };
                            ir.Matrix.TransformPoints(delim);
                            XRect imgRect = XRect.FromPoints(delim);

                            WebPageImports.ImageAltTag bestMatch = null;
                            // The winner is the tag whose overlap, divided by the larger of the
                            // two areas, is highest and above 0.1. Pairs whose larger area is
                            // under 4 are skipped. For example, a 100x50 image with a 100x40 tag
                            // fully inside it gives an overlap of 4000 / 5000 = 0.8.
                            double bestArea = 0.1;
                            foreach (WebPageImports.ImageAltTag tag in tags)
                            {
                                XRect tagRect = new XRect(tag.Rect.String);
                                double fullArea = Math.Max(Math.Abs(imgRect.Width * imgRect.Height), Math.Abs(tagRect.Width * tagRect.Height));
                                if (fullArea < 4)
                                    continue;

                                // Intersect changes tagRect in place. This is harmless because
                                // tagRect is rebuilt from the tag for each comparison.
                                tagRect.Intersect(imgRect);
                                double area = Math.Abs(tagRect.Width * tagRect.Height) / fullArea;
                                if (area > bestArea)
                                {
                                    bestArea = area;
                                    bestMatch = tag;
                                }
                            }

                            if (bestMatch != null)
                                regions[ir] = bestMatch.AltTag;
                        }
                    }
                }
            }

            // Line numbers for the image lines continue after the real text lines, so they never
            // collide with keys in mAllIndents.
            int lineNumber = mAllLines.Count;

            foreach (ImageProperties imageProperty in imageProperties)
            {
                // Alt text stored in the image object's dictionary. An image is skipped here only
                // when it has no such text and no placement matched any region.
                string alt = Atom.GetText(imageProperty.PixMap.Resolve(Atom.GetItem(imageProperty.PixMap.Atom, am.bkj(1512988278))));
                if (string.IsNullOrEmpty(alt) && regions.Count == 0)
                    continue;

                foreach (ImageRendition ir in imageProperty.Renditions)
                {
                    string alt2 = null;
                    regions.TryGetValue(ir, out alt2);
                    // For each placement, alt text matched by region wins over the image's own alt
                    // text. A placement with neither is skipped.
                    string use = (!string.IsNullOrEmpty(alt2)) ? alt2 : alt;
                    if (string.IsNullOrEmpty(use))
                        continue;

                    XPoint[] delim = new XPoint[] { new XPoint(0, 0), new XPoint(1, 1) };
                    ir.Matrix.TransformPoints(delim);
                    XRect r = XRect.FromPoints(delim);

                    // Each placement gets its own paragraph, so an image drawn twice yields two
                    // paragraphs with different rectangles.
                    TextParagraph textPara = new TextParagraph(new TextLine(lineNumber++, ir.PageID, ir.StreamID, ir.StreamOffset, imageProperty.PixMap, r, use));
                    textPara.LeftToRight = (TextOperation.Direction != XTextStyle.DirectionType.RightToLeft);
                    textPara.ParaID = mTextParagraphs.Count;
                    mTextParagraphs.Add(textPara);
                }
            }
        }

        private void AddGraphics()
        {
            int lineNumber = mAllLines.Count;

            // Walks every page in the contents' PageXml. Setting PageNumber moves the document's
            // current page, so Doc.Page identifies the page being read.
            foreach (int i in this.PageContents.PageXml.Keys)
            {
                mContents.Doc.PageNumber = i;
                Page pg = mContents.Doc.ObjectSoup[mContents.Doc.Page] as Page;
                Annotation[] annots = pg.GetAnnotations();
                // The page entry is only added when it is missing, so any existing value is kept.
                if (Atom.GetItem(pg.Atom, am.bkj(1512988226)) == null)
                    Atom.SetItem(pg.Atom, am.bkj(1512988226), new NameAtom(am.bkj(1512988249)));
                foreach (Annotation annot in annots)
                {
                    // Hidden annotations produce no paragraph.
                    if ((annot.Flags & Annotation.AnnotationFlags.Hidden) == Annotation.AnnotationFlags.Hidden)
                        continue;
                    // The class tag is read from the document info for the annotation. When it is
                    // missing, it is built from the subtype, or for one subtype from the field
                    // type and value, and then stored back so that later runs find it.
                    string classTag = mContents.Doc.GetInfo(annot.ID, am.bkj(1512988241));
                    if (string.IsNullOrEmpty(classTag))
                    {
                        if (annot.SubType == am.bkj(1512976342))
                            classTag = annot.FieldType.ToString() + am.bkj(1512988218) + annot.FieldValue;
                        else
                            classTag = annot.SubType + am.bkj(1512988163);
                        mContents.Doc.SetInfo(annot.ID, am.bkj(1512988241), classTag);
                    }
                    // Every visible annotation becomes a one-line paragraph carrying the
                    // annotation and its class tag.
                    TextParagraph textPara = new TextParagraph(new TextLine(lineNumber++, pg.ID, annot, classTag));
                    textPara.LeftToRight = (TextOperation.Direction != XTextStyle.DirectionType.RightToLeft);
                    textPara.ParaID = mTextParagraphs.Count;
                    mTextParagraphs.Add(textPara);
                }
            }
        }

        private void SortParagraphs()
        {
            // order paragraphs by page and count the paragraphs on each page
            Page[] pages = mContents.Doc.ObjectSoup.Catalog.Pages.GetPageArrayAll();
            // Maps each page object ID to its 1-based position in document order. Every
            // paragraph's PageID must be a page of the document, or the lookup in the comparer
            // throws.
            SortedDictionary<int, int> pageOrder = new SortedDictionary<int, int>();
            for (int i = 0; i < pages.Length; i++)
                pageOrder[pages[i].ID] = i + 1;
            // Orders by page position and then by ParaID. Because ParaIDs are unique the order is
            // total, and on each page the text paragraphs come before image and annotation ones,
            // which were created later.
            mTextParagraphs.Sort(delegate(TextParagraph p1, TextParagraph p2)
            {
                int result = pageOrder[p1.PageID].CompareTo(pageOrder[p2.PageID]);
                return (result != 0) ? result : p1.ParaID.CompareTo(p2.ParaID);
            });

            // Counts runs of equal PageID, using 0 as the "no page yet" marker. For example,
            // paragraphs on pages A, A, B give [2, 1]. No paragraphs at all gives an empty list.
            mPageCounts = new List<int>();
            int pageID = 0;
            int count = 0;
            foreach (TextParagraph para in mTextParagraphs)
            {
                if (pageID == 0)
                    pageID = para.PageID;
                if (para.PageID == pageID)
                    count++;
                else
                {
                    mPageCounts.Add(count);
                    pageID = para.PageID;
                    count = 1;
                }
            }
            if (count > 0)
                mPageCounts.Add(count);
        }

        private TextBlock MakeTextBlocksForPage(Page pg, List<TextBlock> blocks)
        {
            // Working queue for one page. Each grouping pass empties it and refills it with the
            // merged blocks.
            LinkedList<TextBlock> vertQueue = new LinkedList<TextBlock>(blocks);

            // TOP DOWN, LEFT RIGHT INITIAL BLOCKS
            int viewRotate = pg != null ? pg.Rotation : 0;
            bool horzFlow = viewRotate != 0 && viewRotate != 180;
            bool colFlow = !horzFlow;
            // While true, Adopt judges each candidate against the queue as it stood at the start
            // of the pass. It is turned off once the queue stops shrinking.
            bool initialsOnly = true;
            bool tryAndSpan = true;
            // History of queue sizes, used below to detect when the passes have stopped making
            // progress.
            List<int> queueSizes = new List<int>();
            queueSizes.Add(vertQueue.Count);
            int blockID = 0;

            // DEAL WITH IMAGES ON TOP OF TEXT
            Dictionary<TextBlock, TextBlock> blocksSpanMapping = new Dictionary<TextBlock, TextBlock>();
            List<TextBlock> pixmaps = new List<TextBlock>();
            // Image blocks that overlap some other block are removed before grouping and
            // remembered with that block. They are reinserted as the first kid of its parent, or
            // of the root, after layout.
            foreach (TextBlock v in vertQueue)
            {
                if ((v.Para != null) && (v.Para.PixMap != null))
                    pixmaps.Add(v);
            }
            foreach (TextBlock pixmap in pixmaps)
            {
                TextBlock match = pixmap.Intersects(vertQueue, null);
                if (match != null)
                {
                    blocksSpanMapping[pixmap] = match;
                    vertQueue.Remove(pixmap);
                }
            }

            // PARA, LINE INITIAL BLOCKS
            while (true)
            {
                // Snapshot of the queue at the start of the pass, given to Adopt while
                // initialsOnly is set.
                List<TextBlock> startSizes = new List<TextBlock>(vertQueue);
                List<TextBlock> blockRows = new List<TextBlock>();
                int listCount = 0;
                TextBlock vert = null;
                while (vertQueue.Count > 0)
                {
                    // A new grouping block starts on the first sweep, and whenever the previous
                    // sweep removed nothing from the queue. Each sweep offers every queued block
                    // to the current group and removes the ones it adopts.
                    if (vert == null || vertQueue.Count >= listCount)
                    {
                        vert = new TextBlock(horzFlow);
                        vert.BlockID = blockID++;
                        blockRows.Add(vert);
                    }
                    listCount = vertQueue.Count;

                    LinkedListNode<TextBlock> node = vertQueue.First;
                    while (node != null)
                    {
                        bool badSeparation = false;
                        if (vert.Kids.Count > 0)
                        {
                            TextBlock lastKid = vert.Kids[vert.Kids.Count - 1];
                            // A candidate is refused when its gap from the group's last kid, along
                            // the group's axis, exceeds the mean kid size times
                            // ArbitraryMaxSeparation.
                            double largestSensible = vert.MeanKidSize * TagUtils.ArbitraryMaxSeparation;
                            badSeparation = XRectStruct.Separation(vert.IsColumn, lastKid.Rect, node.Value.Rect) > largestSensible;
                        }

                        LinkedListNode<TextBlock> removeNode = ((!badSeparation && vert.Adopt(node.Value, initialsOnly ? startSizes : null)) ? node : null);
                        node = node.Next;
                        if (removeNode != null)
                            vertQueue.Remove(removeNode);
                    }
                }

                // Rebuilds the queue from the new groups. A group with a single kid is replaced by
                // that kid with its parent link cleared, so that trivial nesting does not build
                // up.
                vertQueue = new LinkedList<TextBlock>();
                foreach (TextBlock block in blockRows)
                {
                    // initials only edge case - a row of words should not combine into a column of words
                    if (tryAndSpan && block.Kids != null && block.Kids.Count > 1)
                    {
                        // On the first pass, a group of several kids where no kid has more than
                        // one tab is dissolved. Its kids go back into the queue on their own.
                        bool contfstab = false;
                        foreach (TextBlock kid in block.Kids)
                        {
                            contfstab = contfstab || kid.TabCount > 1;
                            if (contfstab)
                                break;
                        }
                        if (!contfstab)
                        {
                            foreach (TextBlock skink in block.Kids)
                                skink.Parent = null;
                            foreach (TextBlock skink in block.Kids)
                                vertQueue.AddLast(skink);
                            continue;
                        }
                    }

                    TextBlock addBlock = block;
                    if (addBlock.Kids != null && addBlock.Kids.Count == 1)
                    {
                        addBlock = block.Kids[0];
                        addBlock.Parent = null;
                    }
                    vertQueue.AddLast(addBlock);
                }

                queueSizes.Add(vertQueue.Count);

                // Compares the current size with the last three recorded sizes, the current one
                // included. Example: sizes 10, 6, 4, 4, 4 first find no shrink over the last three
                // entries and turn initialsOnly off. One more pass at 4 then ends the loop.
                if (queueSizes.Count > 3)
                {
                    bool reducing = false;
                    for (int i = queueSizes.Count - 3; i < queueSizes.Count; i++)
                    {
                        reducing = vertQueue.Count >= queueSizes[i];
                        if (!reducing)
                            break;
                    }
                    if (reducing && initialsOnly)
                        initialsOnly = false;
                    else if (reducing && !initialsOnly)
                        break;
                }

                // Passes alternate between grouping into rows and grouping into columns.
                horzFlow = !horzFlow;
                tryAndSpan = false;
            }
            TextBlock root = new TextBlock(new List<TextBlock>(vertQueue), colFlow);

            foreach (KeyValuePair<TextBlock, TextBlock> kvp in blocksSpanMapping)
            {
                // An image is put back in front of the kids of its overlapped block's parent. If
                // that block is top-level, it goes into the root.
                TextBlock below = kvp.Value.Parent;
                if (below == null)
                    below = root;
                below.Kids.Insert(0, kvp.Key);
            }

            // Reading direction is adjusted for page rotation: 90 flips vertical order, 180 flips
            // both, and 270 flips horizontal order. The tree is then sorted in that direction.
            bool topDown = TagUtils.ReadingDirectionTopDown;
            bool leftRight = TagUtils.ReadingDirectionLeftRight;
            if (viewRotate == 90)
                topDown = !topDown;
            if (viewRotate == 180)
            {
                topDown = !topDown;
                leftRight = !leftRight;
            }
            if (viewRotate == 270)
                leftRight = !leftRight;

            root.Sort(leftRight, topDown);

            return root;
        }

        /// <summary>
        /// Builds the text block layout for each page.
        /// </summary>
        private void MakeTextBlocks()
        {
            // Page slices depend on mTextParagraphs being sorted by page and on mPageCounts
            // matching it, both set by SortParagraphs.
            mParaBlocks = new List<TextBlock>();

            // set up initial blocks
            int paraCount = 0;
            foreach (int curPageCount in mPageCounts)
            {
                List<TextBlock> blocks = TextBlock.FromParas(mTextParagraphs, paraCount, curPageCount);
                // The page is found from the first block's PageID. A slice whose ID does not
                // resolve to a Page adds no root, but paraCount still advances past it.
                Page pg = (blocks.Count > 0) ? mContents.Doc.ObjectSoup[blocks[0].PageID] as Page : null;
                if (pg != null)
                {
                    TextBlock root = null;
                    // None and the TopDown orders use one flat root for the page. The TopDown
                    // cases then sort the block list top to bottom, with columns left to right or
                    // right to left.
                    switch(Layout)
                    {
                        case AccessibilityOperation.LayoutMethod.None:
                            root = new TextBlock(blocks, false);
                            break;
                        case AccessibilityOperation.LayoutMethod.Recursive:
                            root = MakeTextBlocksForPage(pg, blocks);
                            break;
                        case AccessibilityOperation.LayoutMethod.TopDownLeftRight:
                            root = new TextBlock(blocks, false);
                            TextBlock.SortTopToBottomLeftToRight(blocks, 1, false);
                            break;
                        case AccessibilityOperation.LayoutMethod.TopDownRightLeft:
                            root = new TextBlock(blocks, false);
                            TextBlock.SortTopToBottomLeftToRight(blocks, 1, true);
                            break;
                    }
                    mParaBlocks.Add(root);
                }
                paraCount += curPageCount;
            }

            // further reuseable results from text blocks
            TextBlock doc = new TextBlock(mParaBlocks, true);
            mOrderedParas = doc.GetTextParagraphs(new List<TextParagraph>());
        }

        private void FindPerPageRepetition()
        {
            // Repetition needs at least as many page roots as the minimum number of repeated
            // pages. Otherwise nothing is tagged.
            if(mParaBlocks.Count < TagUtils.ArbitraryRepeatedContentMinimumRepeatedPages)
                return;

            // array will contain lines from top to bottom
            List<List<TextBlock>> lines = new List<List<TextBlock>>();
            // For each page, leaf blocks are sorted top to bottom, and only blocks whose first
            // line is plain text are kept. Image and annotation paragraphs never count as repeated
            // headers or footers.
            for (int i = 0; i < mParaBlocks.Count; i++)
            {
                List<TextBlock> pageLeaves = new List<TextBlock>();
                mParaBlocks[i].GetLeafNodes(null, pageLeaves);
                TextBlock.SortTopToBottomLeftToRight(pageLeaves, 1, false);

                List<TextBlock> pageLines = new List<TextBlock>();
                foreach(TextBlock block in pageLeaves)
                {
                    if (block.Para.Lines.Count <= 0)
                        continue;
                    TextLine line = block.Para.Lines[0];
                    if (line.PixMap == null && line.Annotation == null)
                        pageLines.Add(block);
                }

                lines.Add(pageLines);
            }

            if (mFindHeaders)
                FindPerPageRepetitionIn(lines, am.bkj(1512988177));
            if (mFindFooters)
            {
                // Footers are searched by reversing each page's line list in place, so the header
                // search has to run before it.
                foreach (List<TextBlock> list in lines)
                    list.Reverse();
                FindPerPageRepetitionIn(lines, am.bkj(1512988637));
            }
        }

        private void FindListsInContent()
        {
            mLists = new Dictionary<int, List<TextBlock>>();

            // for each page, consider blocks in order, adopting them when of matching list type, and resetting when not
            foreach (TextBlock page in mParaBlocks)
            {
                List<TextBlock> blocks = new List<TextBlock>();
                page.GetLeafNodes(null, blocks);
                List<TextBlock> found = new List<TextBlock>();
                mLists[page.PageID] = found;

                TagUtils.ListType lastType = TagUtils.ListType.None;
                TextBlock active = new TextBlock(true);
                foreach (TextBlock block in blocks)
                {
                    TagUtils.ListType curType = block.Para.ListType;
                    if (curType != lastType)
                    {
                        if (active.Kids.Count >= TagUtils.ArbitraryMinimumListItems)
                            found.Add(active);
                        active = new TextBlock(true);
                    }
                    if (curType != TagUtils.ListType.None)
                        active.Adopt(block);
                    lastType = curType;
                }
                if (active.Kids.Count >= TagUtils.ArbitraryMinimumListItems)
                    found.Add(active);

                // in lists each line spacing the same
                foreach (TextBlock list in found)
                {
                    List<double> lineSpacings = new List<double>(list.Kids.Count);
                    foreach (TextBlock listItem in list.Kids)
                    {
                        if (listItem.Para.Lines.Count > 1)
                            lineSpacings.Add(listItem.Para.LineSpacing);
                    }
                    lineSpacings.Sort();
                    double medianLineSpacing = (lineSpacings.Count > 0) ? lineSpacings[lineSpacings.Count / 2] : 0;
                    foreach (TextBlock listItem in list.Kids)
                    {
                        listItem.Para.Block = listItem;
                        listItem.Para.LineSpacing = medianLineSpacing;
                    }
                }
            }
        }

        private void FindTablesInContent()
        {
            // GetTextTables fills the candidate tables and, per page, the other area blocks that
            // may belong to them.
            TextBlock doc = new TextBlock(mParaBlocks, true);
            mTables = new Dictionary<int, List<TextBlock>>();
            Dictionary<int, List<TextBlock>> areas = new Dictionary<int, List<TextBlock>>();
            doc.GetTextTables(mTables, areas);

            // tables are almost rows - fix this
            Dictionary<int, List<TextBlock>> swap = new Dictionary<int, List<TextBlock>>();
            foreach (KeyValuePair<int, List<TextBlock>> kvp in mTables)
            {
                List<TextBlock> l2 = kvp.Value;
                // Merges candidates on the same page whose rectangles intersect. The first one
                // takes over the other's kids, and the other's slot is set to null. The pass
                // repeats until it no longer reduces the count. The outer slot is nulled before
                // the inner scan, so a block is never merged with itself.
                while (true)
                {
                    int oldCount = l2.Count;
                    List<TextBlock> newList = new List<TextBlock>();
                    for (int i = 0; i < l2.Count; i++)
                    {
                        TextBlock i0 = l2[i];
                        if (i0 == null)
                            continue;

                        l2[i] = null;
                        newList.Add(i0);

                        for (int j = 0; j < l2.Count; j++)
                        {
                            TextBlock j0 = l2[j];
                            if (j0 == null)
                                continue;

                            if (i0.Rect.IntersectsWith(j0.Rect))
                            {
                                l2[j] = null;
                                foreach (TextBlock kid in j0.Kids)
                                    i0.Adopt(kid);
                            }
                        }
                    }

                    swap[kvp.Key] = newList;
                    if (newList.Count >= oldCount)
                        break;

                    l2 = newList;
                }
            }
            mTables = swap;
     
            // ties tables to their doc parents
            foreach (KeyValuePair<int, List<TextBlock>> kvp in mTables)
            {
                List<TextBlock> l2 = kvp.Value;
                for (int i = 0; i < l2.Count; i++)
                {
                    TextBlock l1 = l2[i];
                    if (l1 == null)
                        continue;

                    List<TextBlock> areasList = null;
                    areas.TryGetValue(l1.PageID, out areasList);
                    if (areasList == null)
                        continue;

                    for (int j = 0; j < areasList.Count; j++)
                    {
                        TextBlock l0 = areasList[j];
                        if (l0.Rect.Overlap(l1.Rect) > TagUtils.ArbitraryTableOverlapMinimum)
                            l1.Adopt(l0);
                    }
                }
            }

            // remove tables that are too small to be sensible
            foreach (KeyValuePair<int, List<TextBlock>> kvp in mTables)
            {
                List<TextBlock> pageTables = kvp.Value;
                for (int i = pageTables.Count - 1; i >= 0; i--)
                    if (pageTables[i].Kids.Count < TagUtils.ArbitraryMinimumTableWidth * TagUtils.ArbitraryMinimumTableHeight)
                        pageTables.RemoveAt(i);
            }

            // sort the tables
            foreach (KeyValuePair<int, List<TextBlock>> kvp in mTables)
            {
                List<TextBlock> pageTables = kvp.Value;

                // sort the tables
                for (int k = pageTables.Count - 1; k >= 0; k--)
                {
                    TextBlock table = pageTables[k];
                    // The kids are sorted as a column, and the table is then switched to row
                    // orientation for the grouping below.
                    table.IsColumn = true;
                    table.Sort(true, true);
                    table.IsColumn = false;

                    // organise the table to single columns
                    List<TextBlock> vertQueue = table.Kids;
                    List<TextBlock> blockRows = new List<TextBlock>();
                    int startOverlaps = vertQueue.Count;
                    for (int i = 0; i < startOverlaps; i++)
                    {
                        TextBlock block = vertQueue[i];
                        bool adopted = false;
                        for (int j = 0; j < blockRows.Count; j++)
                        {
                            adopted = blockRows[j].Adopt(block, vertQueue);
                            if (adopted)
                                break;
                        }
                        if (!adopted)
                        {
                            TextBlock newBlock = new TextBlock(true);
                            adopted = newBlock.Adopt(block, vertQueue);
                            blockRows.Add(newBlock);
                        }
                    }
                    table.Kids = blockRows;

                    // finally the above has column rows, so reorganise to rows of columns (and repeat till satisfied)
                    int startOverlaps2 = 0;
                    do
                    {
                        table.Kids.Sort(delegate(TextBlock tb1, TextBlock tb2) { return tb1.Rect.Top.CompareTo(tb2.Rect.Top); });
                        List<TextBlock> vertQueue2 = table.Kids;
                        List<TextBlock> blockRows2 = new List<TextBlock>();
                        startOverlaps2 = vertQueue2.Count;
                        for (int i = 0; i < startOverlaps2; i++)
                        {
                            TextBlock block = vertQueue2[i];
                            bool adopted = false;
                            for (int j = 0; j < blockRows2.Count; j++)
                            {
                                adopted = blockRows2[j].AdoptAsColumnRow(block, blockRows2);
                                if (adopted)
                                    break;
                            }
                            if (!adopted)
                            {
                                TextBlock newBlock = new TextBlock(true);
                                adopted = newBlock.AdoptAsColumnRow(block, blockRows2);
                                blockRows2.Add(newBlock);
                            }
                        }
                        table.Kids = blockRows2;
                    } while (table.Kids.Count != startOverlaps2);

                    // flatten out overwide rows to straight cells - not all go deeper like even rows
                    for (int l = 0; l < table.Kids.Count; l++)
                        table.Kids[l].Flatten();

                    // remove tables that do not have enough columns
                    int widths = 0;
                    // A kid with fewer than ArbitraryMinimumTableHeight kids is marked as not a
                    // column. A table with fewer qualifying columns than
                    // ArbitraryMinimumTableWidth is dropped.
                    foreach (TextBlock kid in table.Kids)
                    {
                        if (kid.Kids.Count < TagUtils.ArbitraryMinimumTableHeight)
                            kid.IsColumn = false;
                        else
                            widths++;
                    }
                    if (widths < TagUtils.ArbitraryMinimumTableWidth)
                    {
                        pageTables.RemoveAt(k);
                        continue;
                    }

                    // flattened results now need clusters of child columns separated
                    Dictionary<TextBlock, HashSet<int>> childrenOverlaps = new Dictionary<TextBlock, HashSet<int>>();
                    table.IsColumn = false;
                    table.Sort(true, true);
                    List<TextBlock> vertQueue3 = table.Kids;
                    List<TextBlock> blockRows3 = new List<TextBlock>();
                    // Columns are clustered with AdoptAsTableColumn, and a non-column kid always
                    // starts its own cluster. Each cluster becomes a table: the first replaces the
                    // original at k, and the rest are appended.
                    for (int i = 0; i < vertQueue3.Count; i++)
                    {
                        TextBlock block = vertQueue3[i];
                        bool adopted = false;
                        if (block.IsColumn)
                        {
                            for (int j = 0; j < blockRows3.Count; j++)
                            {
                                adopted = blockRows3[j].AdoptAsTableColumn(block, vertQueue3, childrenOverlaps);
                                if (adopted)
                                    break;
                            }
                        }
                        if (!adopted)
                        {
                            TextBlock newBlock = new TextBlock(true);
                            newBlock.Parent = doc;
                            adopted = newBlock.AdoptAsTableColumn(block, vertQueue3, childrenOverlaps);
                            blockRows3.Add(newBlock);
                        }
                    }

                    // serialise the columns
                    for (int i = 0; i < blockRows3.Count; i++)
                    {
                        TextBlock serialise = blockRows3[i];
                        if (i == 0)
                        {
                            pageTables[k] = serialise;
                            table = serialise;
                        }
                        else
                        {
                            pageTables.Add(serialise);
                        }
                    }
                }
                
                // magic out just the width components
                for (int m = pageTables.Count - 1; m >= 0; m--)
                {
                    TextBlock table = pageTables[m];
                    // Tables with one kid or none keep their current form and receive no column or
                    // header layout.
                    if (table.Kids.Count <= 1)
                        continue;

                    XRectStruct[] tableColumns = new XRectStruct[table.Kids.Count];
                    Dictionary<TextBlock, int> columnLookup = new Dictionary<TextBlock, int>();

                    // Records each column's rectangle and which column each cell block belonged
                    // to, before flattening erases that nesting.
                    for (int i = 0; i < table.Kids.Count; i++)
                    {
                        TextBlock l1 = table.Kids[i];
                        tableColumns[i] = l1.Rect;

                        foreach (TextBlock l0 in l1.Kids)
                            columnLookup[l0] = i;
                    }

                    // flatten the work in the table to a kid level
                    table.Flatten();

                    // rejig the blocks to make rows where needed
                    table.IsColumn = true;
                    // After flattening, the cells are sorted as a column and regrouped into rows
                    // with Adopt, using the rows built so far as context.
                    table.Sort(true, true);

                     // organise table to single row
                    List<TextBlock> vertQueue3 = table.Kids;
                    List<TextBlock> blockRows3 = new List<TextBlock>();
                    for (int i = 0; i < vertQueue3.Count; i++)
                    {
                        TextBlock block = vertQueue3[i];
                        bool adopted = false;
                        for (int j = 0; j < blockRows3.Count; j++)
                        {
                            adopted = blockRows3[j].Adopt(block, blockRows3);
                            if (adopted)
                                break;
                        }
                        if (!adopted)
                        {
                            TextBlock newBlock = new TextBlock(false);
                            adopted = newBlock.Adopt(block, blockRows3);
                            blockRows3.Add(newBlock);
                        }
                    }
                    for (int i = 0; i < blockRows3.Count; i++)
                        blockRows3[i].Sort(true, true);

                    // and serialise them - but make sure all contents are in same sized columns as the header
                    table.ClearKids();
                    // Each rebuilt row gets one empty cell per recorded column, and each block is
                    // adopted into the cell of its original column. A block missing from
                    // columnLookup falls into column 0, because TryGetValue leaves the default
                    // value.
                    for (int i = 0; i < blockRows3.Count; i++)
                    {
                        TextBlock block = blockRows3[i];
                        TextBlock row = table.AddKid();

                        // just one list and one column to start with
                        for (int h = 0; h < tableColumns.Length; h++)
                            row.AddKid().TableColumns = tableColumns;

                        // now go through and adopt each kid with its new parent
                        for (int j = 0; j < block.Kids.Count; j++)
                        {
                            int column = 0;
                            TextBlock k1 = block.Kids[j];
                            columnLookup.TryGetValue(k1, out column);

                            k1.TableColumns = tableColumns;
                            row.Kids[column].Adopt(k1);
                        }
                        row.UpdateRectFromImmediateKids();
                    }
                    table.TableColumns = tableColumns;
                    table.UpdateRectFromImmediateKids();

                    // figure out how many rows make up a table header
                    string[] headerBlockClasses = new string[table.TableColumns.Length];
                    int[] headerBlockClassCounts = new int[table.TableColumns.Length];
                    HashSet<int> varieties = new HashSet<int>();
                    // For each column, walking from the top row, the style of the paragraph with
                    // the most characters in each cell is compared with the first row's style. A
                    // column stops counting at its first different style, and the walk stops once
                    // every column has varied. An empty cell has a null style, so it still counts,
                    // and the next row's style becomes the reference.
                    for (int row = 0; row < table.Kids.Count; row++)
                    {
                        if (varieties.Count >= table.TableColumns.Length)
                            break;

                        TextBlock trow = table.Kids[row];
                        for (int col = 0; col < trow.Kids.Count; col++)
                        {
                            if (varieties.Contains(col))
                                continue;
                            List<TextParagraph> paras = trow.Kids[col].GetTextParagraphs(new List<TextParagraph>());
                            int mostChars = 0;
                            string styleClass = null;
                            foreach (TextParagraph para in paras)
                            {
                                if (para.Text.Length > mostChars)
                                {
                                    mostChars = para.Text.Length;
                                    styleClass = para.GetLineCSS() + para.GetParaCSS();
                                }
                            }

                            if (headerBlockClasses[col] == null)
                            {
                                headerBlockClasses[col] = styleClass;
                                headerBlockClassCounts[col]++;
                            }
                            else if (headerBlockClasses[col] == styleClass)
                                headerBlockClassCounts[col]++;
                            else
                                varieties.Add(col);
                        }
                    }

                    // The header row count is the median of the per-column counts, taking the
                    // upper middle. For example, counts 1, 1, 4 give 1, and counts 1, 3 give 3.
                    // The count is reset to 0 when it exceeds ArbitraryMaxLinesInTableHeader or
                    // half the row count, using integer division.
                    List<int> all = new List<int>(headerBlockClassCounts);
                    all.Sort();
                    int headerRows = all[all.Count / 2];

                    if (headerRows > TagUtils.ArbitraryMaxLinesInTableHeader || headerRows > table.Kids.Count / 2)
                        headerRows = 0;

                    table.TableHeaderRows = headerRows;

                    // Each cell's paragraph points back to its cell block, whose TableColumns lets
                    // ClassifyParagraphs treat it as table text.
                    for (int row = 0; row < table.Kids.Count; row++)
                    {
                        TextBlock rw = table.Kids[row];
                        for (int col = 0; col < rw.Kids.Count; col++)
                        {
                            foreach (TextBlock cel in rw.Kids[col].Kids)
                            {
                                if (cel.Para != null)
                                    cel.Para.Block = cel;
                            }
                        }
                    }
                }
            }
        }

        private void ClassifyParagraphs()
        {
            // The line CSS string of each paragraph acts as its class key throughout the rest of
            // the analysis.
            mParaClasses = new Dictionary<string, string>();
            mParaClassesList = new List<string>(mOrderedParas.Count);

            // calculate the line classes
            foreach (TextParagraph each in mOrderedParas)
            {
                string cls = each.GetLineCSS();
                mParaClassesList.Add(cls);
            }
            // For multi-line paragraphs, builds a count of rounded line spacings per class and
            // picks the most frequent. On a tie the first one seen wins, because the comparison is
            // strict. Single-line paragraphs of that class then take it. For example, spacings 14,
            // 14, 16 give 14. A resulting spacing of 0 is not applied.
            Dictionary<string, Dictionary<int, int>> lineSpacings = new Dictionary<string, Dictionary<int, int>>();
            foreach (TextParagraph each in mOrderedParas)
            {
                if (each.Lines.Count <= 1)
                    continue;

                string cls = each.GetLineCSS();
                Dictionary<int, int> thisClass = null;
                lineSpacings.TryGetValue(cls, out thisClass);
                if (thisClass == null)
                {
                    thisClass = new Dictionary<int, int>();
                    lineSpacings[cls] = thisClass;
                }

                int ls = (int)Math.Round(each.LineSpacing);
                int c = 0;
                thisClass.TryGetValue(ls, out c);
                thisClass[ls] = c + 1;
            }
            Dictionary<string, int> lineSpacingArea = new Dictionary<string, int>();
            foreach (KeyValuePair<string, Dictionary<int, int>> kvp in lineSpacings)
            {
                int bestCount = short.MinValue;
                int bestLs = 0;
                foreach (KeyValuePair<int, int> kvp2 in kvp.Value)
                {
                    if (kvp2.Value > bestCount)
                    {
                        bestCount = kvp2.Value;
                        bestLs = kvp2.Key;
                    }
                }
                lineSpacingArea[kvp.Key] = bestLs;
            }
            for (int i = 0; i < mOrderedParas.Count; i++)
            {
                TextParagraph each = mOrderedParas[i];
                if (each.Lines.Count > 1)
                    continue;

                string cls = mParaClassesList[i];
                int bestLs = 0;
                lineSpacingArea.TryGetValue(cls, out bestLs);
                if (bestLs != 0)
                    each.LineSpacing = bestLs;
            }

            // convert into actual class names
            Dictionary<string, int> paraSameClassIndex = new Dictionary<string, int>();
            // Characters are summed per class, and each class is checked for whether it should be
            // kept out of heading detection.
            mParaText = new List<string>(mOrderedParas.Count);
            mHeaderClasses = new HashSet<string>();
            HashSet<string> listSuspects = new HashSet<string>();
            HashSet<string> tableSuspects = new HashSet<string>();
            HashSet<string> headerSuspects = new HashSet<string>();
            string lastCls = null;
            int currentRun = 0;
            for (int i = 0; i < mOrderedParas.Count; i++)
            {
                TextParagraph para = mOrderedParas[i];
                string cls = mParaClassesList[i];

                mParaText.Add(para.Text);

                int curClassCharSum = 0;
                paraSameClassIndex.TryGetValue(cls, out curClassCharSum);
                paraSameClassIndex[cls] = curClassCharSum + para.Characters;

                // List and table classes become suspects at once. For other paragraphs, a run of
                // consecutive paragraphs with the same class counts its lines, and it becomes a
                // suspect when the total exceeds ArbitraryMaxLinesInHeader. List and table
                // paragraphs do not reset the run. For example, with a maximum of 3, two
                // same-class paragraphs of 2 lines each reach 4.
                TextBlock block = para.Block;
                if (block != null && block.ListType != TagUtils.ListType.None)
                    listSuspects.Add(cls);
                else if (block != null && block.TableColumns != null)
                    tableSuspects.Add(cls);
                else
                {
                    if (cls != lastCls)
                        currentRun = 0;
                    currentRun += para.Lines.Count;
                    if (currentRun > TagUtils.ArbitraryMaxLinesInHeader)
                        headerSuspects.Add(cls);
                    lastCls = cls;
                }
            }
            mHeaderClasses.UnionWith(listSuspects);
            mHeaderClasses.UnionWith(tableSuspects);
            mHeaderClasses.UnionWith(headerSuspects);

            // highest char count classes get the lowest class number - does not account for extreme short text blocks
            List<KeyValuePair<string, int>> sortmeOut = new List<KeyValuePair<string, int>>(paraSameClassIndex.Count);
            foreach (KeyValuePair<string, int> kvp in paraSameClassIndex)
                sortmeOut.Add(kvp);
            sortmeOut.Sort(delegate(KeyValuePair<string, int> kvp1, KeyValuePair<string, int> kvp2) { return kvp1.Value.CompareTo((int)kvp2.Value); });
            sortmeOut.Reverse();

            int listIndex = 1;
            int tableIndex = 1;
            int otherIndex = 1;
            int paraIndex = 1;
            foreach (KeyValuePair<string, int> item in sortmeOut)
            {
                if (listSuspects.Contains(item.Key))
                {
                    mParaClasses[item.Key] = am.bkj(1512988569) + (listIndex++).ToString();
                }
                else if (tableSuspects.Contains(item.Key))
                {
                    mParaClasses[item.Key] = am.bkj(1512988564) + (tableIndex++).ToString();
                }
                else if (headerSuspects.Contains(item.Key))
                {
                    mParaClasses[item.Key] = am.bkj(1512988512) + (otherIndex++).ToString();
                }
                else
                {
                    mParaClasses[item.Key] = am.bkj(1512988543) + (paraIndex++).ToString();
                }
            }
        }

        private void MakeHeaderLevels()
        {
            // Builds a heading tree from the ordered paragraphs. The root's font size is
            // double.MaxValue and it has no parent, so the upward climb in Add always stops at it.
            // Suspect classes pass null and leave the tree unchanged. For example, P1 at 18
            // points, P2 at 12 points, then P1 again give levels 1, 2 and 1.
            Dictionary<string, List<HeaderNode>> nodesByClass = new Dictionary<string, List<HeaderNode>>();
            HeaderNode root = HeaderNode.Create(am.bkj(1512988490), double.MaxValue, null);
            root.Index = 0;
            HeaderNode current = root;
            for (int i = 0; i < mParaClassesList.Count; i++)
            {
                TextParagraph para = mOrderedParas[i];
                // Tagged, image and annotation paragraphs take no part in heading levels, and
                // their text entries are cleared.
                if (para.CustomTag != null || para.PixMap != null || para.Annotation != null)
                {
                    mParaText[i] = null;
                    continue;
                }

                string cls = mParaClassesList[i];
                if (mHeaderClasses.Contains(cls))
                    cls = null;
                else
                    cls = mParaClasses[mParaClassesList[i]];
                current = current.Add(cls, i, para.FontSize, nodesByClass);
            }
            // Levels are only computed after pruning, so a header and its same-sized single child
            // share a level. Untouched entries stay 0.
            root.Prune();
            mHeaderLevels = new int[mParaClassesList.Count];
            root.GetLevels(mHeaderLevels, 0, TagUtils.ArbitraryMaxHeaderLevel);
        }

        private void FindPerPageRepetitionIn(List<List<TextBlock>> lines, string replacementTag)
        {
            // For every page separation up to the maximum and every starting page, counts how many
            // leading lines match on pages i, i + sep, and so on for minReappear pages, comparing
            // each with page i. Each page keeps the largest count found. With minReappear 3 and
            // sep 2, page 0 is checked against pages 2 and 4.
            int maxSepPages = TagUtils.ArbitraryRepeatedContentMaxPageSeparation;
            int minReappear = TagUtils.ArbitraryRepeatedContentMinimumRepeatedPages;

            bool found;
            int count;

            int[] results = new int[mParaBlocks.Count];

            for (int sep = 1; sep <= maxSepPages; sep++)
            {
                for (int i = 0; i < mParaBlocks.Count; i++)
                {
                    int firstLineCount = 0;
                    while (true)
                    {
                        found = true;

                        // can i line up minRepeat blocks of this (or any) size
                        for (int j = 0; j < minReappear; j++)
                        {
                            // Page indexes here are positions in mParaBlocks, not page numbers.
                            // Running past the end of the list, or past a page's line count, ends
                            // the match.
                            int checkIndex = i + j * sep;
                            found = checkIndex < lines.Count;
                            if (!found)
                                break;
                            found = lines[checkIndex].Count > firstLineCount;
                            if (!found)
                                break;
                            found = j == 0 || (AreLinesTheSame(lines[i][firstLineCount], lines[checkIndex][firstLineCount], mParaBlocks.Count));
                            if (!found)
                                break;
                        }

                        if (!found)
                            break;
                        firstLineCount++;
                    }

                    // Every page in the matched set is credited with the count, but a page never
                    // gets less than an earlier pass gave it.
                    for (int j = 0; j < minReappear; j++)
                    {
                        int checkIndex = i + j * sep;
                        if (checkIndex < results.Length)
                        {
                            if (results[checkIndex] < firstLineCount)
                                results[checkIndex] = firstLineCount;
                        }
                    }
                }
            }

            for (int i = 0; i < mParaBlocks.Count; i++)
            {
                // Each page's first count lines are given the replacement tag, and their
                // paragraphs point back to the block so that later passes see the tag.
                count = results[i];
                if (count <= 0)
                    continue;

                List<TextBlock> referenceLines = lines[i];
                for (int j = 0; j < count; j++)
                {
                    TextBlock block = referenceLines[j];
                    block.CustomTag = replacementTag;
                    block.Para.Block = block;
                }
            }
        }

        private bool AreLinesTheSame(TextBlock line1, TextBlock line2, int pageCount)
        {
            // Texts match when equal. Otherwise two whole numbers both between 1 and the page
            // count also match, so page-number lines such as "3" and "4" count as repeats. "Page
            // 3" does not parse, so it only matches identical text.
            bool ret = false;

            if (line1.Text == line2.Text)
                ret = true;
            else
            {
                // at least try this to see if can match page numbers
                int i1, i2;
                ret = true;
                ret &= int.TryParse(line1.Text, out i1);
                ret &= i1 >= 1 && i1 <= pageCount;
                ret &= int.TryParse(line2.Text, out i2);
                ret &= i2 >= 1 && i2 <= pageCount;
            }

            return ret;
        }

        /// <summary>
        /// Gets HTML page text of semantic body.
        /// </summary>
        public string GetHtml()
        {
            // Returns empty before the analysis. The current page and TopDown setting are saved,
            // because the loop moves Doc.Page, and the finally block restores them.
            if (mTextParagraphs == null || mParaBlocks == null)
                return string.Empty;

            int existingPageNo = mContents.Doc.Page;
            bool existingTopDown = mContents.Doc.TopDown;
            StringBuilder sb = new StringBuilder(am.bkj(1512988481));
            sb.AppendLine();
            sb.AppendLine(am.bkj(1512988498));
            sb.AppendLine(am.bkj(1512988463));
            // Writes one style rule per class, linking the generated class name to its line CSS
            // string.
            foreach (KeyValuePair<string, string> kvp in mParaClasses)
            {
                sb.Append(am.bkj(1512988425));
                sb.Append(kvp.Value);
                sb.Append(am.bkj(1512988422));
                sb.Append(kvp.Key);
                sb.AppendLine(am.bkj(1512988447));
            }
            try
            {
                // Page 1's crop box sets the default page size. Only pages of a different size get
                // an explicit size below, and that default height is also used to flip y for
                // paragraph outlines.
                mContents.Doc.PageNumber = 1;
                int w = (int)mContents.Doc.CropBox.Width;
                int h = (int)mContents.Doc.CropBox.Height;
                sb.AppendLine(string.Format(am.bkj(1512988436), w, h));
                sb.AppendLine(am.bkj(1512987818));
                sb.AppendLine(am.bkj(1512987813));
                sb.AppendLine(am.bkj(1512987831));

                int pagePosn = 0;
                int skipLine = int.MinValue;
                HashSet<int> outlinedLines = new HashSet<int>();
                TagUtils.ListType present = TagUtils.ListType.None;

                StringBuilder sbOutlines = new StringBuilder();

                // The paragraph list is immediately rebuilt in reading order from the page roots.
                // Tagged header and footer paragraphs still appear in it.
                List<TextParagraph> paras = this.mTextParagraphs;
                TextBlock docBlock = new TextBlock(mParaBlocks, true);
                paras = docBlock.GetTextParagraphs(new List<TextParagraph>());

                foreach (TextParagraph para in paras)
                {
                    // On each change of page, the previous page's tables are written, then its
                    // collected outlines, then the page is closed before the new one opens. The
                    // first page has no previous content to flush, and pagePosn 0 matches no table
                    // entry.
                    if (pagePosn != para.PageID)
                    {
                        if (mTables != null)
                            HtmlTables(sb, pagePosn);

                        if (pagePosn != 0)
                        {
                            sb.Append(sbOutlines);
                            sbOutlines.Clear();
                        }

                        if (pagePosn != 0)
                            sb.AppendLine(am.bkj(1512987799));
                        pagePosn = para.PageID;
                        mContents.Doc.Page = para.PageID;
                        if (((int)mContents.Doc.CropBox.Width == w) && ((int)mContents.Doc.CropBox.Height == h))
                            sb.AppendLine(string.Format(am.bkj(1512987750)));
                        else
                            sb.AppendLine(string.Format(am.bkj(1512987724), (int)mContents.Doc.CropBox.Width, (int)mContents.Doc.CropBox.Height));

                        foreach (TextBlock block in mParaBlocks)
                        {
                            if (block.PageID != pagePosn)
                                continue;

                            TagUtils.MakeHtmlOutlines(sbOutlines, block, h, 0, block.Depth);
                        }
                    }

                    List<TextLine> indent = null;
                    XRect indentOuter = null;
                    if (para.Lines.Count > 0)
                    {
                        // A tabbed row is outlined once, for the first paragraph that starts on
                        // it: HashSet.Add returns false for any later paragraph from the same row.
                        skipLine = para.Lines[0].LineNumber;
                        mAllIndents.TryGetValue(skipLine, out indent);
                        if (indent != null && !outlinedLines.Add(skipLine))
                            indent = null;
                    }
                    if (indent != null)
                    {
                        indentOuter = new XRect();
                        foreach (TextLine t in indent)
                            indentOuter.Union(t.Rect);
                    }

                    // When the list type changes, the previous list is closed and a new one opened
                    // unless the new type is None. Each paragraph uses the item element inside a
                    // list and the plain element outside one.
                    if (present != para.ListType)
                    {
                        sb.AppendLine(TagUtils.GetListTag(present, false));
                        present = para.ListType;
                        if (present != TagUtils.ListType.None)
                            sb.AppendLine(TagUtils.GetListTag(present, true));
                    }

                    if (indentOuter != null)
                        sbOutlines.AppendLine(string.Format(am.bkj(1512987657), (int)indentOuter.Left, (int)(mContents.Doc.CropBox.Height - indentOuter.Top), (int)(indentOuter.Width), (int)indentOuter.Height));
                    XRect paraRect = para.Rect;
                    sbOutlines.AppendLine(string.Format(am.bkj(1512988086), (int)paraRect.Left, (int)(h - paraRect.Top), (int)(paraRect.Width), (int)paraRect.Height, para.ParaID));

                    sb.Append((present == TagUtils.ListType.None) ? am.bkj(1512985289) : am.bkj(1512985331));
                    sb.Append(string.Format(am.bkj(1512985284), mParaClasses[para.GetLineCSS()]));
                    sb.Append(am.bkj(1512985259));
                    sb.Append(para.GetParaCSS());
                    TagUtils.CssMakeTextBoxStyle2(sb, paraRect, mContents.Doc.CropBox.Height, para.Rotation);
                    TagUtils.CssMakeTextAlignStyle(sb, para.GetTextAlign(true), false);
                    sb.Append('\'');
                    sb.AppendLine(am.bkj(1512985274));

                    // A list prefix is split off so that it is encoded separately from the text. A
                    // span is added only when the line's italic, oblique, weight or colour differs
                    // from its paragraph's.
                    foreach (TextLine line in para.Lines)
                    {
                        string prefix = (line.ListItemPrefix != null) ? line.ListItemPrefix : string.Empty;
                        string text = (line.ListItemPrefix != null) ? line.Text.Substring(line.ListItemPrefix.Length) : line.Text;

                        bool spanCssClass = line.FontItalic != para.FontItalic || line.FontOblique != para.FontOblique || line.FontWeight != para.FontWeight || line.FontColor != para.FontColor;
                        if (spanCssClass)
                        {
                            sb.Append(am.bkj(1512985266));
                            if (line.FontItalic != para.FontItalic || line.FontOblique != para.FontOblique)
                                TagUtils.CssMakeFontStyleStyle(sb, line.FontItalic, line.FontOblique, true);
                            if (line.FontWeight != para.FontWeight)
                                TagUtils.CssMakeFontWeightStyle(sb, line.FontWeight, true);
                            if (line.FontColor != para.FontColor)
                                TagUtils.CssMakeColorStyle(sb, line.FontColor, true);
                            sb.Append(am.bkj(1512985222));
                        }

                        sb.Append(HttpUtils.HtmlEncode(prefix, false));
                        sb.Append(HttpUtils.HtmlEncode(text, false));

                        if (spanCssClass)
                            sb.Append(am.bkj(1512985247));

                        sb.AppendLine(am.bkj(1512985193));
                    }
                    sb.AppendLine((present == TagUtils.ListType.None) ? am.bkj(1512985200) : am.bkj(1512985188));
                }

                // Closes a list still open after the last paragraph, then flushes the final page's
                // tables and outlines and closes the page.
                if (present != TagUtils.ListType.None)
                    sb.AppendLine(TagUtils.GetListTag(present, false));

                if (pagePosn != 0)
                {
                    if (mTables != null)
                        HtmlTables(sb, pagePosn);

                    sb.Append(sbOutlines);
                    sbOutlines.Clear();
                }
                if (pagePosn != 0)
                    sb.AppendLine(am.bkj(1512985200));

                sb.AppendLine(am.bkj(1512985165));
                sb.AppendLine(am.bkj(1512985183));
            }
            finally
            {
                mContents.Doc.Page = existingPageNo;
                mContents.Doc.TopDown = existingTopDown;
            }

            return sb.ToString();
        }

        /// <summary>
        /// Writes the tables for one page. A table with TableColumns gets its outline, one box per
        /// column and one keyed row per kid, marked as header or body by TableHeaderRows. Any other
        /// table gets a single outline.
        /// </summary>
        private void HtmlTables(StringBuilder sb, int pageID)
        {
            List<TextBlock> pageTables = null;
            mTables.TryGetValue(pageID, out pageTables);
            if (pageTables != null)
            {
                for (int l = 0; l < pageTables.Count; l++)
                {
                    TextBlock t = pageTables[l];
                    sb.AppendLine(am.bkj(1512985129));
                    if (t.TableColumns != null)
                    {
                        string rw = am.bkj(1512985140);
                        sb.AppendLine(string.Format(am.bkj(1512985089), (int)t.Rect.Left, (int)(mContents.Doc.CropBox.Height - t.Rect.Top), (int)(t.Rect.Width), (int)t.Rect.Height, rw));
                        sb.AppendLine(am.bkj(1512985422));
                        foreach (XRectStruct rect  in t.TableColumns)
                        {
                            sb.AppendLine(string.Format(am.bkj(1512985425), am.bkj(1512984757), (int)rect.Left, (int)(mContents.Doc.CropBox.Height - rect.Top), (int)(rect.Width), (int)rect.Height, am.bkj(1512985140)));
                        }
                        sb.AppendLine(am.bkj(1512984711));
                        for (int m = 0; m < t.Kids.Count; m++)
                        {
                            TextBlock r = t.Kids[m];
                            // The row key combines the page ID, table index, row index and row
                            // text. It is HTML-encoded when written.
                            string hk = am.bkj(1512984683) + pageID.ToString() + am.bkj(1512984677) + l.ToString() + am.bkj(1512984694) + m.ToString() + am.bkj(1512984653) + r.Text;
                            string cc = (m < t.TableHeaderRows) ? am.bkj(1512984619) : am.bkj(1512984666);
                            sb.AppendLine(string.Format(am.bkj(1512984613), HttpUtils.HtmlEncode(hk, false)));
                            sb.AppendLine(string.Format(am.bkj(1512984584), cc, (int)r.Rect.Left, (int)(mContents.Doc.CropBox.Height - r.Rect.Top), (int)(r.Rect.Width), (int)r.Rect.Height, am.bkj(1512985140)));
                        }
                    }
                    else
                    {
                        sb.AppendLine(am.bkj(1512984956));
                        sb.AppendLine(string.Format(am.bkj(1512984852), am.bkj(1512986257), (int)t.Rect.Left, (int)(mContents.Doc.CropBox.Height - t.Rect.Top), (int)(t.Rect.Width), (int)t.Rect.Height));
                    }
                    sb.AppendLine(am.bkj(1512986220));
                }
            }
        }

        /// <summary>
        /// Gets raw text of semantic body.
        /// </summary>
        public string GetText()
        {
            // Writes each page root under a numbered heading, counting from 1. The page and
            // TopDown settings are restored afterwards in the same way as GetHtml.
            if (mTextParagraphs == null)
                return string.Empty;

            int existingPageNo = mContents.Doc.Page;
            bool existingTopDown = mContents.Doc.TopDown;
            try
            {
                StringBuilder sb = new StringBuilder();
                int index = 1;
                foreach (TextBlock tb in mParaBlocks)
                {
                    sb.AppendLine(string.Format(am.bkj(1512986229), index++));
                    sb.AppendLine();

                    tb.GetText(sb);

                    sb.AppendLine();
                    sb.AppendLine();
                }
                return sb.ToString();
            }
            finally
            {
                mContents.Doc.Page = existingPageNo;
                mContents.Doc.TopDown = existingTopDown;
            }
        }

        private sealed partial class HeaderNode
        {
            /// <summary>
            /// ClassName is the generated class name, and Index is the paragraph's position in
            /// mOrderedParas. Level is written by GetLevels and capped at the maximum level.
            /// </summary>
            public string ClassName;
            public double FontSize;
            public int Index;
            public int Level;
            public HeaderNode Parent;
            public List<HeaderNode> Kids = new List<HeaderNode>();

            /// <summary>
            /// Links the new node into its parent's kids on creation, so the tree is always kept in
            /// document order.
            /// </summary>
            public static HeaderNode Create(string className, double fontSize, HeaderNode parent)
            {
                HeaderNode node = new HeaderNode { ClassName = className, FontSize = fontSize, Parent = parent };
                if (parent != null) parent.Kids.Add(node);
                return node;
            }

            /// <summary>
            /// Places paragraph index under the tree and returns the node that later paragraphs
            /// follow. Body text (a null class) changes nothing. A header of a class seen before
            /// becomes a sibling of the last header of that class; a new class goes under the
            /// nearest header above it with a larger font.
            /// </summary>
            public HeaderNode Add(string className, int index, double fontSize, Dictionary<string, List<HeaderNode>> nodesByClass)
            {
                if (className == null) return this;
                HeaderNode parent;
                if (nodesByClass.TryGetValue(className, out List<HeaderNode> same))
                    parent = same[same.Count - 1].Parent;
                else
                {
                    same = new List<HeaderNode>();
                    nodesByClass[className] = same;
                    parent = this;
                    // Climbs from the most recent header while the ancestor's font is not larger
                    // than the new one. The root has no parent, so the climb ends there at the
                    // latest.
                    while (parent.Parent != null && parent.FontSize <= fontSize)
                        parent = parent.Parent;
                }
                HeaderNode node = Create(className, fontSize, parent);
                node.Index = index;
                same.Add(node);
                return node;
            }

            /// <summary>
            /// A header whose only kid has the same font size is one level with it: the kid's
            /// kids move up so that both get the same level.
            /// </summary>
            public void Prune()
            {
                // Kids are pruned first, over a copy, because a kid's Prune inserts its own child
                // into this node's kids while the loop runs.
                foreach (HeaderNode kid in Kids.ToArray())
                    kid.Prune();
                if (Parent != null && Kids.Count == 1 && Kids[0].FontSize == FontSize)
                {
                    HeaderNode kid = Kids[0];
                    Kids.Clear();
                    // The child is inserted directly after its old parent among the grandparent's
                    // kids, so document order is kept.
                    Parent.Kids.Insert(Parent.Kids.IndexOf(this) + 1, kid);
                    kid.Parent = Parent;
                }
            }

            /// <summary>
            /// Writes the level of each header paragraph: one for the root's kids, one more for
            /// each step down, at most maxLevel.
            /// </summary>
            public void GetLevels(int[] levels, int level, int maxLevel)
            {
                if (Parent != null)
                {
                    Level = Math.Min(level, maxLevel);
                    levels[Index] = Level;
                }
                // Uses a copy of the kids so the walk sees a fixed set. Each step down adds one
                // level before the cap is applied.
                foreach (HeaderNode kid in Kids.ToArray())
                    kid.GetLevels(levels, level + 1, maxLevel);
            }
        }
    }
}
