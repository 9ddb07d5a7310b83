/*
 * Recovers the logical structure of a PDF document's pages and renders it as positioned HTML or as
 * region-tagged text. AnalyseContent runs a fixed pipeline over shared fields. ReadLines turns
 * extracted text into TextLine objects, BuildParagraphs merges them, and image and annotation
 * paragraphs are appended. SortParagraphs groups the paragraphs by page, and BuildPageBlocks
 * builds a block tree for each page. Optional passes then tag repeated headers and footers, lists
 * and tables, and AssignStyleClasses and AssignHeaderLevels classify paragraph styles and heading
 * depth. Each step reads fields that earlier steps fill, so the order matters; GetHtml and GetText
 * return an empty string until the analysis has produced paragraphs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Linq;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf14;

namespace WebAlvetor.ABCpdf13.Operations
{
    /// <summary>
    ///	SemanticAnalysisOperation provides a mechanism to semantically analyse document contents.
    /// </summary>
    [Category("Component"), Description("Operation to analyse the semantic structure of a document.")]
    sealed partial class SemanticAnalysisOperation
    {
        #region Fields

        #region Private Fields

        /// <summary>
        /// Source of page text, images and annotations. The constructor sets IncludeAnnotations to
        /// false and UniqueStreams to true, and AnalyseContent throws unless both settings are
        /// still in place.
        /// </summary>
        private PageContents mPageContents;
        /// <summary>
        /// Created on first access through the TextOperation property and discarded when
        /// PageContents is replaced, so it always reads the current contents.
        /// </summary>
        private TextOperation mTextOperation;
        /// <summary>
        /// Cached in the same way as mTextOperation, through the ImageOperation property.
        /// </summary>
        private ImageOperation mImageOperation;
        /// <summary>
        /// One TextLine for each non-blank tab cell of the extracted text, in extraction order. Its
        /// count is also the first line number given to image and annotation lines.
        /// </summary>
        private List<TextLine> mLines;
        /// <summary>
        /// Lines of each extracted row that split into more than one tab cell, keyed by row index.
        /// GetHtml looks this up by a paragraph's first LineNumber to draw one outline around the
        /// whole row.
        /// </summary>
        private Dictionary<int, List<TextLine>> mTabbedLines;
        /// <summary>
        /// Paragraphs in the order they were created. Each ParaID equals its index at the moment it
        /// was added, and SortParagraphs later uses that ID as the order within a page.
        /// </summary>
        private List<TextParagraph> mParas;
        /// <summary>
        /// Run lengths of consecutive same-page paragraphs in the sorted mParas list.
        /// BuildPageBlocks slices mParas with these counts.
        /// </summary>
        private List<int> mParasPerPage;
        /// <summary>
        /// Maps a paragraph's line CSS text to a generated class name. GetHtml writes one span rule
        /// for each pair and looks classes up by GetLineCSS.
        /// </summary>
        private Dictionary<string, string> mStyleClasses;
        /// <summary>
        /// One laid-out root block for each page that produced at least one block, in page order.
        /// </summary>
        private List<TextBlock> mPageBlocks;
        /// <summary>
        /// Read only by AnalyseContent in this code; true adds image alt text as paragraphs.
        /// </summary>
        private bool mIncludeImages = true;
        /// <summary>
        /// Read only by AnalyseContent in this code; true adds annotation descriptions as
        /// paragraphs.
        /// </summary>
        private bool mIncludeAnnotations = true;
        private bool mFindTables;
        /// <summary>
        /// Detected tables keyed by page ID. FindTableBlocks rebuilds it; otherwise it keeps
        /// whatever an earlier call left, or null.
        /// </summary>
        private Dictionary<int, List<TextBlock>> mTables;
        private bool mFindLists;
        /// <summary>
        /// Detected lists keyed by page ID. FindListBlocks rebuilds it; otherwise it keeps whatever
        /// an earlier call left, or null.
        /// </summary>
        private Dictionary<int, List<TextBlock>> mLists;
        private bool mFindHeaders;
        private bool mFindFooters;
        private bool mFindStructure;
        /// <summary>
        /// Passed to TextParagraph.Adopt when deciding whether a line continues the current
        /// paragraph.
        /// </summary>
        private double mParagraphTolerance = 0.15;
        /// <summary>
        /// A row with at most this many tab cells that starts with a list symbol is kept as one
        /// cell. For example, "1.\tFirst item" splits into 2 cells, and 2 ≤ 2, so the marker and
        /// the text stay on one line.
        /// </summary>
        private int mMaxTabsForList = 2;
        /// <summary>
        /// Selects the page ordering strategy in BuildPageBlocks.
        /// </summary>
        private AccessibilityOperation.LayoutMethod mLayout = AccessibilityOperation.LayoutMethod.Recursive;
        /// <summary>
        /// All paragraphs in final reading order, collected from the page block tree. A non-null
        /// value marks the analysis as done for the lazy properties.
        /// </summary>
        private List<TextParagraph> mOrderedParas;
        /// <summary>
        /// Line CSS of each entry in mOrderedParas, at the same index.
        /// </summary>
        private List<string> mParaStyles;
        /// <summary>
        /// Text of each ordered paragraph at the same index. AssignHeaderLevels sets the entries
        /// for image, annotation and custom-tagged paragraphs to null.
        /// </summary>
        private List<string> mParaTexts;
        /// <summary>
        /// Styles used by list items, table cells or long same-style runs. AssignHeaderLevels
        /// passes these paragraphs to the heading tree with a null style.
        /// </summary>
        private HashSet<string> mNonHeadingStyles;
        /// <summary>
        /// Heading level of each ordered paragraph index. It is filled only when FindStructure is
        /// set.
        /// </summary>
        private int[] mHeaderLevels;

        #endregion
        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        [Category("Settings"), Description("Default constructor.")]
        public SemanticAnalysisOperation(Doc doc)
        {
            // The contents object is created and owned here, and the two flags below are the
            // settings AnalyseContent insists on. Annotations still reach the analysis, as
            // separate paragraphs made by AddAnnotationParagraphs.
            mPageContents = new PageContents(doc);
            mPageContents.IncludeAnnotations = false;
            mPageContents.UniqueStreams = true;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Must be set before AnalyseContent runs; it makes that call run FindTableBlocks and fill
        /// Tables.
        /// </summary>
        public bool FindTables
        {
            get { return mFindTables; }
            set
            {
                mFindTables = value;
            }
        }

        /// <summary>
        /// Null until FindTableBlocks has run, then a list of table blocks for each page ID.
        /// </summary>
        public Dictionary<int, List<TextBlock>> Tables
        {
            get { return mTables; }
        }

        /// <summary>
        /// Must be set before AnalyseContent runs; it makes that call run FindListBlocks and fill
        /// Lists.
        /// </summary>
        public bool FindLists
        {
            get { return mFindLists; }
            set
            {
                mFindLists = value;
            }
        }

        /// <summary>
        /// Null until FindListBlocks has run. Each page that had blocks then gets an entry, which
        /// may be an empty list.
        /// </summary>
        public Dictionary<int, List<TextBlock>> Lists
        {
            get { return mLists; }
        }

        /// <summary>
        /// Either this flag or FindFooters makes AnalyseContent run FindRepeatedContent. That pass
        /// does nothing when there are fewer pages than the repeated-content minimum.
        /// </summary>
        public bool FindHeaders
        {
            get { return mFindHeaders; }
            set
            {
                mFindHeaders = value;
            }
        }

        public bool FindFooters
        {
            get { return mFindFooters; }
            set
            {
                mFindFooters = value;
            }
        }

        /// <summary>
        /// Enables AssignHeaderLevels. Without it, HeaderLevels stays null.
        /// </summary>
        internal bool FindStructure
        {
            get { return mFindStructure; }
            set
            {
                mFindStructure = value;
            }
        }

        /// <summary>
        /// Read for each page in BuildPageBlocks. Only the four LayoutMethod cases handled there
        /// produce a page block.
        /// </summary>
        internal AccessibilityOperation.LayoutMethod Layout
        {
            get { return mLayout; }
            set
            {
                mLayout = value;
            }
        }

        public PageContents PageContents
        {
            get { return mPageContents; }
            set
            {
                // Assigning the instance already held keeps the cached operations. A different
                // instance drops them, so the next access builds them against the new contents.
                if (mPageContents != value)
                {
                    mPageContents = value;
                    mTextOperation = null;
                    mImageOperation = null;
                }
            }
        }

        public TextOperation TextOperation
        {
            get
            {
                // Built on first use from the contents' Doc and bound to the same PageContents
                // object, so its text positions match the shared streams.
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
                // Built lazily and bound to the shared PageContents object, like TextOperation.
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
                // The first read runs the full analysis. Later reads return the cached list even
                // if settings have changed since; call AnalyseContent again to refresh it.
                if (mOrderedParas == null)
                {
                    AnalyseContent();
                }

                return mOrderedParas;
            }
        }

        public int[] HeaderLevels
        {
            get
            {
                // Triggers the analysis if it has not run. The result is still null when
                // FindStructure was false.
                if (mOrderedParas == null)
                {
                    AnalyseContent();
                }

                return mHeaderLevels;
            }
        }

        /// <summary>
        /// Rebuilds lines, paragraphs, page blocks and style data from scratch on each call.
        /// mTables and mLists are reassigned only when their passes run.
        /// </summary>
        public void AnalyseContent()
        {
            // Annotations in the page contents would be read twice, once as content and once by
            // AddAnnotationParagraphs, so this setting is rejected.
            if (mPageContents.IncludeAnnotations)
            {
                throw PDFException.Create("PageContents needs IncludeAnnotations = false for semantic analysis.");
            }

            if (!mPageContents.UniqueStreams)
            {
                throw PDFException.Create("PageContents needs UniqueStreams = true for semantic analysis.");
            }

            // Must come first: every later step works from mLines.
            ReadLines();
            // Must be empty before BuildParagraphs, because each new paragraph takes mParas.Count
            // as its ParaID.
            mParas = new List<TextParagraph>();
            BuildParagraphs();

            if (mIncludeImages)
            {
                // Image and annotation paragraphs are appended after the text, so their ParaIDs
                // follow every text paragraph's ID.
                AddImageParagraphs();
            }

            if (mIncludeAnnotations)
            {
                AddAnnotationParagraphs();
            }

            // Must precede BuildPageBlocks, which slices mParas with the per-page counts computed
            // here.
            SortParagraphs();
            BuildPageBlocks();
            if (mFindHeaders || mFindFooters)
            {
                // Walks the leaves of mPageBlocks, so it runs after the page blocks exist and
                // before list and table detection.
                FindRepeatedContent();
            }

            if (mFindLists)
            {
                FindListBlocks();
            }

            if (mFindTables)
            {
                FindTableBlocks();
            }

            // Reads the Para.Block links set by the repeated-content, list and table passes to
            // decide which styles are lists or table cells.
            AssignStyleClasses();

            if (mFindStructure)
            {
                // Depends on mParaStyles, mStyleClasses and mNonHeadingStyles, which
                // AssignStyleClasses fills.
                AssignHeaderLevels();
            }
        }

        /// <summary>
        /// Splits the extracted text into rows on line breaks and into cells on tabs, then builds a
        /// TextLine for each cell that contains text. Each TextLine receives the cell's character
        /// offset in the full text. Empty rows are dropped by the split, so row indexes count only
        /// non-empty rows.
        /// </summary>
        private void ReadLines()
        {
            TextOperation textOperation = TextOperation;
            textOperation.Hyphenation = false;
            // Gaps inside a row come back as '\t', which the cell split below relies on.
            textOperation.TabChar = '\t';
            String allText = textOperation.GetText();
            String[] rows = allText.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            String[] cells;
            List<TextLine> rowLines;
            String cell;
            int[] leading;
            int[] trailing;
            int nonEmptyCount, lineIndex;
            int start, end, offset;
            String text;
            // Shared by every TextLine built in this call, so font lookups are reused across all
            // rows.
            Dictionary<String, XFont[]> fontCache = new Dictionary<String, XFont[]>();
            mLines = new List<TextLine>();
            mTabbedLines = new Dictionary<int, List<TextLine>>();
            // Character position in allText of the cell being read. It must advance by exactly
            // each cell, each tab and each line break, or the offsets handed to TextLine drift.
            offset = 0;
            for (int row = 0; row < rows.Length; row++)
            {
                cells = rows[row].Split(new[] { '\t' });
                // A short row that starts with a list marker is not split into cells, so the
                // marker stays with its text.
                if (cells.Length <= mMaxTabsForList && TagUtils.GetListSymbol(rows[row], true))
                {
                    cells = new[] { rows[row] };
                }

                leading = new int[cells.Length];
                trailing = new int[cells.Length];
                // Starts at the cell count and loses one for each blank cell. The result goes to
                // every TextLine of the row.
                nonEmptyCount = cells.Length;
                for (int index = 0; index < cells.Length; index++)
                {
                    cell = cells[index];
                    start = TagUtils.CountWhiteSpaceAtStart(cell);
                    end = TagUtils.CountWhiteSpaceAtEnd(cell, start);
                    leading[index] = start;
                    trailing[index] = end;
                    // A cell made only of whitespace counts as blank, and so does an empty cell,
                    // where 0 + 0 >= 0.
                    if (start + end >= cell.Length)
                    {
                        nonEmptyCount--;
                    }
                }

                lineIndex = 0;
                // Only rows with two or more cells get an entry in mTabbedLines, even if some of
                // those cells turn out blank.
                rowLines = cells.Length > 1 ? new List<TextLine>(cells.Length) : null;
                if (rowLines != null)
                {
                    mTabbedLines[row] = rowLines;
                }

                for (int index = 0; index < cells.Length; index++)
                {
                    cell = cells[index];
                    bool isBlank = leading[index] + trailing[index] >= cell.Length;
                    // Whitespace is trimmed only for left-to-right reading. Otherwise start and
                    // skipEnd are 0 and the text keeps its spaces. For example, the cell "  Total
                    // " at offset 10 gives start 2 and text "Total", whose position is 12.
                    start = TagUtils.ReadingDirectionLeftRight ? leading[index] : 0;
                    int skipEnd = TagUtils.ReadingDirectionLeftRight ? trailing[index] : 0;
                    text = isBlank ? null : cell.Substring(start, cell.Length - skipEnd - start);
                    TextLine line = text != null ? new TextLine(fontCache, textOperation, row, lineIndex, nonEmptyCount, text, offset + start, !TagUtils.ReadingDirectionLeftRight) : null;
                    // Text that yields no fragments is dropped, so it gets no line index and no
                    // entry in either list.
                    if (line != null && line.Fragments.Count == 0)
                    {
                        line = null;
                    }

                    if (line != null)
                    {
                        // Counts only kept lines, so indexes within a row have no gaps even when
                        // cells are blank.
                        lineIndex++;
                    }

                    // Moves past the cell, and then past the tab unless this is the last cell. For
                    // the row "a\tbb" starting at 0, "a" is read at 0, the offset becomes 2, "bb"
                    // is read at 2, and the offset ends at 4.
                    offset += cell.Length;
                    if (index != cells.Length - 1)
                    {
                        offset++;
                    }

                    if (line != null)
                    {
                        mLines.Add(line);
                        if (rowLines != null)
                        {
                            rowLines.Add(line);
                        }
                    }
                }

                // The line break and any blank rows after the row are stepped over.
                while (offset < allText.Length && (allText[offset] == '\r' || allText[offset] == '\n'))
                    offset++;
            }
        }

        /// <summary>
        /// Feeds the lines in order to the current paragraph, giving it the following line as
        /// lookahead. When the paragraph refuses a line, or none exists yet, that line starts a new
        /// paragraph. The first line therefore always opens a paragraph, and empty input yields
        /// none.
        /// </summary>
        private void BuildParagraphs()
        {
            TextParagraph para = null;
            for (int index = 0; index < mLines.Count; index++)
            {
                TextLine line = mLines[index];
                TextLine nextLine = index < mLines.Count - 1 ? mLines[index + 1] : null;
                if (para == null || !para.Adopt(line, nextLine, mParagraphTolerance))
                {
                    para = new TextParagraph(line);
                    // Text direction comes from the shared TextOperation's Direction, the same for
                    // every paragraph.
                    para.LeftToRight = TextOperation.Direction != XTextStyle.DirectionType.RightToLeft;
                    para.ParaID = mParas.Count;
                    mParas.Add(para);
                }
            }
        }

        /// <summary>
        /// Adds a paragraph for each image rendition that has alternative text. The text comes from
        /// the rendition's best matching alt tag from mABCChrome, or else from the image object's
        /// Alt entry. Renditions with neither get no paragraph.
        /// </summary>
        private void AddImageParagraphs()
        {
            ImageOperation imageOperation = ImageOperation;
            imageOperation.IncludeAll = false;
            IList<ImageProperties> images = imageOperation.GetImageProperties();
            Dictionary<ImageRendition, String> altTexts = new Dictionary<ImageRendition, String>();
            if (mPageContents.Doc.mABCChrome != null)
            {
                List<WebAlvetor.ABCpdf14.Internal.Chrome.WebPageImports.ImageAltTag> altTags = mPageContents.Doc.mABCChrome.GetAltTags();
                if (altTags.Count > 0)
                {
                    // Tags are grouped by page, so each rendition is compared only with tags on
                    // its own page.
                    Dictionary<int, List<WebAlvetor.ABCpdf14.Internal.Chrome.WebPageImports.ImageAltTag>> tagsByPage = new Dictionary<int, List<WebAlvetor.ABCpdf14.Internal.Chrome.WebPageImports.ImageAltTag>>();
                    List<WebAlvetor.ABCpdf14.Internal.Chrome.WebPageImports.ImageAltTag> pageTags;
                    foreach (WebAlvetor.ABCpdf14.Internal.Chrome.WebPageImports.ImageAltTag tag in altTags)
                    {
                        pageTags = null;
                        tagsByPage.TryGetValue(tag.PageID, out pageTags);
                        if (pageTags == null)
                        {
                            pageTags = new List<WebAlvetor.ABCpdf14.Internal.Chrome.WebPageImports.ImageAltTag>();
                            tagsByPage[tag.PageID] = pageTags;
                        }

                        pageTags.Add(tag);
                    }

                    WebAlvetor.ABCpdf14.Internal.Chrome.WebPageImports.ImageAltTag bestTag;
                    List<WebAlvetor.ABCpdf14.Internal.Chrome.WebPageImports.ImageAltTag> candidates;
                    double largestArea;
                    XRect imageRect, tagRect;
                    XPoint[] corners;
                    double bestOverlap, overlap;
                    foreach (ImageProperties image in images)
                    {
                        foreach (ImageRendition rendition in image.Renditions)
                        {
                            candidates = null;
                            if (tagsByPage.TryGetValue(rendition.PageID, out candidates))
                            {
                                // Placing the unit square through the rendition's matrix gives its
                                // rectangle on the page, in the same space as the tag rectangles.
                                corners = new[] { new XPoint(0, 0), new XPoint(1, 1) };
                                rendition.Matrix.TransformPoints(corners);
                                imageRect = XRect.FromPoints(corners);
                                bestTag = null;
                                // Starting at 0.1 means a tag must cover more than a tenth of the
                                // larger of the two areas to be chosen.
                                bestOverlap = 0.1;
                                foreach (WebAlvetor.ABCpdf14.Internal.Chrome.WebPageImports.ImageAltTag candidate in candidates)
                                {
                                    tagRect = new XRect(candidate.Rect.String);
                                    // The overlap is divided by the larger area, so a large tag
                                    // does not claim a small image or the reverse. For an image of
                                    // 100×50 (5000) and a tag of 80×40 (3200) lying inside it, the
                                    // overlap is 3200/5000 = 0.64.
                                    largestArea = Math.Max(Math.Abs(imageRect.Width * imageRect.Height), Math.Abs(tagRect.Width * tagRect.Height));
                                    // Pairs whose larger area is under 4 square units are skipped,
                                    // which keeps the division below away from near-zero areas.
                                    if (largestArea < 4d)
                                    {
                                        continue;
                                    }

                                    // Intersect changes tagRect in place, which is why tagRect is
                                    // rebuilt from the candidate's Rect string on each pass.
                                    tagRect.Intersect(imageRect);
                                    overlap = Math.Abs(tagRect.Width * tagRect.Height) / largestArea;
                                    // The comparison is strict, so on a tie the earlier candidate
                                    // is kept.
                                    if (overlap > bestOverlap)
                                    {
                                        bestOverlap = overlap;
                                        bestTag = candidate;
                                    }
                                }

                                if (bestTag != null)
                                {
                                    altTexts[rendition] = bestTag.AltTag;
                                }
                            }
                        }
                    }
                }
            }

            // Image line numbers continue after the text lines.
            int lineNumber = mLines.Count;
            String imageAlt, renditionAlt, alt;
            XPoint[] points;
            foreach (ImageProperties image in images)
            {
                imageAlt = Atom.GetText(image.PixMap.Resolve(Atom.GetItem(image.PixMap.Atom, "Alt")));
                // With no own Alt and no matched tags anywhere in the document, the image cannot
                // produce a paragraph, so its renditions are skipped.
                if (String.IsNullOrEmpty(imageAlt) && altTexts.Count == 0)
                {
                    continue;
                }

                foreach (ImageRendition rendition in image.Renditions)
                {
                    renditionAlt = null;
                    altTexts.TryGetValue(rendition, out renditionAlt);
                    // Matched tag text wins over the image's own Alt entry.
                    alt = String.IsNullOrEmpty(renditionAlt) ? imageAlt : renditionAlt;
                    if (String.IsNullOrEmpty(alt))
                    {
                        continue;
                    }

                    points = new[] { new XPoint(0, 0), new XPoint(1, 1) };
                    rendition.Matrix.TransformPoints(points);
                    XRect rect = XRect.FromPoints(points);
                    // The rendition's page, stream and stream offset are carried on the line,
                    // which places the image paragraph on its page.
                    TextParagraph para = new TextParagraph(new TextLine(lineNumber++, rendition.PageID, rendition.StreamID, rendition.StreamOffset, image.PixMap, rect, alt));
                    para.LeftToRight = TextOperation.Direction != XTextStyle.DirectionType.RightToLeft;
                    para.ParaID = mParas.Count;
                    mParas.Add(para);
                }
            }
        }

        /// <summary>
        /// Adds a paragraph for each visible annotation on each page listed in PageXml. Missing Alt
        /// text is generated and written back to the document. The method moves Doc.PageNumber and
        /// leaves it on the last page visited, and it marks each page's atom with
        /// InactiveStructure.
        /// </summary>
        private void AddAnnotationParagraphs()
        {
            int lineNumber = mLines.Count;
            String alt;
            foreach (int pageNumber in PageContents.PageXml.Keys)
            {
                mPageContents.Doc.PageNumber = pageNumber;
                Page page = mPageContents.Doc.ObjectSoup[mPageContents.Doc.Page] as Page;
                Annotation[] annotations = page.GetAnnotations();
                // The entry is added only when absent, so an existing value is kept.
                if (Atom.GetItem(page.Atom, "InactiveStructure") == null)
                {
                    Atom.SetItem(page.Atom, "InactiveStructure", new NameAtom("true"));
                }

                foreach (Annotation annotation in annotations)
                {
                    // Annotations flagged hidden are skipped entirely and get no paragraph or Alt
                    // text.
                    if ((annotation.Flags & Annotation.AnnotationFlags.Hidden) == Annotation.AnnotationFlags.Hidden)
                    {
                        continue;
                    }

                    alt = mPageContents.Doc.GetInfo(annotation.ID, "Alt");
                    if (String.IsNullOrEmpty(alt))
                    {
                        // A form widget is described by its field type and value, such as
                        // FieldType followed by ": abc". Any other subtype becomes subtype plus "
                        // link", so a Link annotation reads "Link link".
                        if (annotation.SubType == "Widget")
                        {
                            alt = annotation.FieldType.ToString() + ": " + annotation.FieldValue;
                        }
                        else
                        {
                            alt = annotation.SubType + " link";
                        }

                        // Stored on the annotation, so a later analysis finds the generated text
                        // and does not rebuild it.
                        mPageContents.Doc.SetInfo(annotation.ID, "Alt", alt);
                    }

                    TextParagraph para = new TextParagraph(new TextLine(lineNumber++, page.ID, annotation, alt));
                    para.LeftToRight = TextOperation.Direction != XTextStyle.DirectionType.RightToLeft;
                    para.ParaID = mParas.Count;
                    mParas.Add(para);
                }
            }
        }

        /// <summary>
        /// Orders paragraphs by each page's position in the page tree, then by ParaID within a
        /// page. It then records how many consecutive paragraphs fall on each page. Because ParaIDs
        /// are unique, the comparer is total, so the result does not depend on the sort being
        /// stable.
        /// </summary>
        private void SortParagraphs()
        {
            Page[] pages = mPageContents.Doc.ObjectSoup.Catalog.Pages.GetPageArrayAll();
            SortedDictionary<int, int> pageOrder = new SortedDictionary<int, int>();
            for (int index = 0, count = pages.Length; index < count; index++)
            {
                // Positions are 1-based. Page objects 12 and 7 in tree order map to 1 and 2, so
                // page 12's paragraphs come first.
                pageOrder[pages[index].ID] = index + 1;
            }

            mParas.Sort((a, b) =>
            {
                if (a.PageID == b.PageID)
                {
                    return a.ParaID.CompareTo(b.ParaID);
                }

                // A paragraph whose PageID is not in the tree makes this lookup throw
                // KeyNotFoundException.
                return pageOrder[a.PageID].CompareTo(pageOrder[b.PageID]);
            });

            // Run-length counts of page IDs. The sorted IDs [5, 5, 9] give [2, 1].
            mParasPerPage = new List<int>();
            int currentPage = 0;
            int paraCount = 0;
            foreach (TextParagraph para in mParas)
            {
                // Zero stands for "no page yet", so the first paragraph opens the first run.
                if (currentPage == 0)
                {
                    currentPage = para.PageID;
                }

                if (para.PageID == currentPage)
                {
                    paraCount++;
                }
                else
                {
                    mParasPerPage.Add(paraCount);
                    currentPage = para.PageID;
                    paraCount = 1;
                }
            }

            // An empty paragraph list leaves mParasPerPage empty, and BuildPageBlocks then builds
            // no page blocks.
            if (paraCount > 0)
            {
                mParasPerPage.Add(paraCount);
            }
        }

        /// <summary>
        /// Cuts the sorted paragraphs into per-page slices, converts each slice to blocks, and lays
        /// them out with Layout. The results become one root, whose paragraphs in tree order form
        /// mOrderedParas. A slice with no blocks, or whose first block does not resolve to a Page,
        /// is skipped, but first still advances past it.
        /// </summary>
        private void BuildPageBlocks()
        {
            mPageBlocks = new List<TextBlock>();
            List<TextBlock> blocks;
            TextBlock pageBlock;
            int first = 0;
            Page page;
            foreach (int count in mParasPerPage)
            {
                blocks = TextBlock.FromParas(mParas, first, count);
                if (blocks.Count > 0)
                {
                    // The page comes from the first block, since all blocks in the slice share one
                    // page.
                    page = mPageContents.Doc.ObjectSoup[blocks[0].PageID] as Page;
                }
                else
                {
                    page = null;
                }

                if (page != null)
                {
                    pageBlock = null;
                    switch (Layout)
                    {
                        case AccessibilityOperation.LayoutMethod.None:
                            pageBlock = new TextBlock(blocks, false);
                            break;
                        case AccessibilityOperation.LayoutMethod.Recursive:
                            pageBlock = LayoutRecursive(page, blocks);
                            break;
                        case AccessibilityOperation.LayoutMethod.TopDownLeftRight:
                            pageBlock = new TextBlock(blocks, false);
                            // The page block wraps the list; the list is then sorted top to
                            // bottom. The final argument false gives left-to-right order, and true
                            // in the next case gives right-to-left.
                            TextBlock.SortTopToBottomLeftToRight(blocks, 1, false);
                            break;
                        case AccessibilityOperation.LayoutMethod.TopDownRightLeft:
                            pageBlock = new TextBlock(blocks, false);
                            TextBlock.SortTopToBottomLeftToRight(blocks, 1, true);
                            break;
                    }

                    mPageBlocks.Add(pageBlock);
                }

                first += count;
            }

            // Paragraph order in the tree now becomes the reading order that style, heading and
            // lazy-property code use.
            TextBlock root = new TextBlock(mPageBlocks, true);
            mOrderedParas = root.GetTextParagraphs(new List<TextParagraph>());
        }

        /// <summary>
        /// Builds a block tree bottom-up. Each pass sweeps the pending blocks into groups,
        /// alternating between column and non-column grouping, and the groups become the pending
        /// items of the next pass. This repeats until the count stops falling, first with context
        /// and then without. Images lying over another block are lifted out first and added back
        /// under that block's parent. The tree is finally sorted by reading direction, corrected
        /// for page rotation.
        /// </summary>
        private TextBlock LayoutRecursive(Page page, List<TextBlock> blocks)
        {
            LinkedList<TextBlock> pending = new LinkedList<TextBlock>(blocks);
            TextBlock current;
            int rotation = page != null ? page.Rotation : 0;
            // Pages rotated 0 or 180 degrees start with non-column grouping; pages rotated 90 or
            // 270 start with columns.
            bool upright = rotation == 0 || rotation == 180;
            bool asColumn = !upright;
            bool firstPass = true, useContext = true;
            int index;
            bool stalled;
            // Pending counts after each pass, including the starting count, used below to detect a
            // stall.
            List<int> counts = new List<int>();
            counts.Add(pending.Count);
            TextBlock result;
            int nextBlockID = 0;
            Dictionary<TextBlock, TextBlock> overlaidImages = new Dictionary<TextBlock, TextBlock>();
            List<TextBlock> images = new List<TextBlock>();
            foreach (TextBlock block in pending)
            {
                if (block.Para != null && block.Para.PixMap != null)
                {
                    images.Add(block);
                }
            }

            TextBlock host;
            foreach (TextBlock image in images)
            {
                // A pending block that the image overlaps becomes its host. Such images are kept
                // out of grouping so they do not join or split text groups.
                host = image.Intersects(pending, null);
                if (host != null)
                {
                    overlaidImages[image] = host;
                    pending.Remove(image);
                }
            }

            List<TextBlock> groups;
            TextBlock item;
            int previousCount;
            bool tooFar, hasTabs;
            LinkedListNode<TextBlock> adopted;
            List<TextBlock> context;
            TextBlock lastKid;
            double maxSeparation;
            while (true)
            {
                // A snapshot of everything pending at the start of the pass, passed to Adopt so a
                // decision can take the other blocks into account.
                context = new List<TextBlock>(pending);
                groups = new List<TextBlock>();
                previousCount = 0;
                current = null;
                while (pending.Count > 0)
                {
                    // A new group starts when none exists yet, or when the last sweep adopted
                    // nothing. With 10 pending, a sweep that adopts 4 leaves 6, so the same group
                    // keeps filling. If the next sweep adopts none, 6 >= 6 and a fresh group
                    // begins.
                    if (current == null || pending.Count >= previousCount)
                    {
                        current = new TextBlock(asColumn);
                        current.BlockID = nextBlockID++;
                        groups.Add(current);
                    }

                    previousCount = pending.Count;
                    LinkedListNode<TextBlock> node = pending.First;
                    while (node != null)
                    {
                        tooFar = false;
                        if (current.Kids.Count > 0)
                        {
                            lastKid = current.Kids[current.Kids.Count - 1];
                            // The allowed gap scales with the mean kid size of the group. The gap
                            // is measured along the group's orientation from its last kid.
                            maxSeparation = current.MeanKidSize * TagUtils.ArbitraryMaxSeparation;
                            tooFar = XRectStruct.Separation(current.IsColumn, lastKid.Rect, node.Value.Rect) > maxSeparation;
                        }

                        adopted = !tooFar && current.Adopt(node.Value, useContext ? context : null) ? node : null;
                        // The next node is read before the adopted one is removed, so the walk
                        // continues from the right place.
                        node = node.Next;
                        if (adopted != null)
                        {
                            pending.Remove(adopted);
                        }
                    }
                }

                pending = new LinkedList<TextBlock>();
                foreach (TextBlock group in groups)
                {
                    // On the first pass, a group with several kids is kept only if some kid has
                    // more than one tab. Otherwise the kids are detached and returned to pending
                    // one by one.
                    if (firstPass && group.Kids != null && group.Kids.Count > 1)
                    {
                        hasTabs = false;
                        foreach (TextBlock kid in group.Kids)
                        {
                            hasTabs = hasTabs || kid.TabCount > 1;
                            if (hasTabs)
                            {
                                break;
                            }
                        }

                        if (!hasTabs)
                        {
                            foreach (TextBlock kid in group.Kids)
                            {
                                kid.Parent = null;
                            }

                            foreach (TextBlock kid in group.Kids)
                            {
                                pending.AddLast(kid);
                            }

                            continue;
                        }
                    }

                    item = group;
                    // A group of one is replaced by its only kid, with the kid's Parent cleared,
                    // so no empty wrapper level is added.
                    if (item.Kids != null && item.Kids.Count == 1)
                    {
                        item = group.Kids[0];
                        item.Parent = null;
                    }

                    pending.AddLast(item);
                }

                counts.Add(pending.Count);
                // A stall means the current count is not below any of the last three recorded
                // counts. The last of these is the current count itself, so in practice it is
                // compared with the two before it. With counts [20, 12, 8, 8, 8], the pass stalls.
                // The first stall turns context off; a second stall ends the loop.
                if (counts.Count > 3)
                {
                    stalled = false;
                    for (index = counts.Count - 3; index < counts.Count; index++)
                    {
                        stalled = pending.Count >= counts[index];
                        if (!stalled)
                        {
                            break;
                        }
                    }

                    if (stalled && useContext)
                    {
                        useContext = false;
                    }
                    else if (stalled && !useContext)
                    {
                        break;
                    }
                }

                // Orientation flips each pass, so columns of rows and rows of columns build up
                // alternately.
                asColumn = !asColumn;
                firstPass = false;
            }

            // The top-level node's column flag equals upright, so an upright page's top level is a
            // column.
            result = new TextBlock(new List<TextBlock>(pending), upright);
            TextBlock parent;
            foreach (KeyValuePair<TextBlock, TextBlock> pair in overlaidImages)
            {
                // An image goes under its host's parent, or under the new root when the host ended
                // at the top level. It is inserted at index 0, before the final sort runs.
                parent = pair.Value.Parent;
                if (parent == null)
                {
                    parent = result;
                }

                parent.Kids.Insert(0, pair.Key);
            }

            bool topDown = TagUtils.ReadingDirectionTopDown;
            bool leftRight = TagUtils.ReadingDirectionLeftRight;
            // Rotation turns the reading axes. 90 flips vertical order, 180 flips both, and 270
            // flips horizontal order. For a top-down, left-to-right reader on a 180-degree page,
            // the sort gets leftRight false and topDown false.
            if (rotation == 90)
            {
                topDown = !topDown;
            }

            if (rotation == 180)
            {
                topDown = !topDown;
                leftRight = !leftRight;
            }

            if (rotation == 270)
            {
                leftRight = !leftRight;
            }

            result.Sort(leftRight, topDown);
            return result;
        }

        /// <summary>
        /// Runs only when there are at least the minimum number of pages for repeated content. For
        /// each page it gathers the leaf blocks with text lines, sorted top to bottom and left to
        /// right, leaving out image and annotation leaves. Headers are matched from the top of each
        /// list. For footers each list is then reversed in place, so matching starts from the
        /// bottom. The header pass must therefore run before the reversal.
        /// </summary>
        private void FindRepeatedContent()
        {
            if (mPageBlocks.Count < TagUtils.ArbitraryRepeatedContentMinimumRepeatedPages)
            {
                return;
            }

            List<List<TextBlock>> pageLeaves = new List<List<TextBlock>>();
            for (int pageIndex = 0; pageIndex < mPageBlocks.Count; pageIndex++)
            {
                List<TextBlock> leaves = new List<TextBlock>();
                mPageBlocks[pageIndex].GetLeafNodes(null, leaves);
                TextBlock.SortTopToBottomLeftToRight(leaves, 1, false);
                List<TextBlock> textLeaves = new List<TextBlock>();
                foreach (TextBlock leaf in leaves)
                {
                    // Leaves whose paragraph has no lines are left out, because the first line is
                    // needed to tell text from an image or annotation.
                    if (leaf.Para.Lines.Count > 0)
                    {
                        TextLine firstLine = leaf.Para.Lines[0];
                        if (firstLine.PixMap == null && firstLine.Annotation == null)
                        {
                            textLeaves.Add(leaf);
                        }
                    }
                }

                pageLeaves.Add(textLeaves);
            }

            if (mFindHeaders)
            {
                TagRepeatedContent(pageLeaves, "RecurringHeader");
            }

            if (mFindFooters)
            {
                foreach (List<TextBlock> leaves in pageLeaves)
                {
                    leaves.Reverse();
                }

                TagRepeatedContent(pageLeaves, "RecurringFooter");
            }
        }

        /// <summary>
        /// For each page, collects runs of consecutive leaves with the same non-None list type into
        /// list blocks. Runs shorter than the minimum item count are dropped. Each kept list's
        /// items then share the median line spacing of its multi-line items. Every page block gets
        /// an entry in mLists, possibly an empty list.
        /// </summary>
        private void FindListBlocks()
        {
            mLists = new Dictionary<int, List<TextBlock>>();
            foreach (TextBlock pageBlock in mPageBlocks)
            {
                List<TextBlock> leaves = new List<TextBlock>();
                pageBlock.GetLeafNodes(null, leaves);
                List<TextBlock> pageLists = new List<TextBlock>();
                mLists[pageBlock.PageID] = pageLists;
                TagUtils.ListType previousType = TagUtils.ListType.None;
                TextBlock list = new TextBlock(true);
                foreach (TextBlock leaf in leaves)
                {
                    TagUtils.ListType listType = leaf.Para.ListType;
                    // A change of list type closes the current run, even from one list type to
                    // another. Two bullet leaves followed by two numbered leaves form two separate
                    // runs.
                    if (listType != previousType)
                    {
                        if (list.Kids.Count >= TagUtils.ArbitraryMinimumListItems)
                        {
                            pageLists.Add(list);
                        }

                        list = new TextBlock(true);
                    }

                    // Leaves of type None are never adopted, so the block stays empty across
                    // non-list stretches and the size check drops it.
                    if (listType != TagUtils.ListType.None)
                    {
                        list.Adopt(leaf);
                    }

                    previousType = listType;
                }

                // The run still open at the end of the page is checked the same way.
                if (list.Kids.Count >= TagUtils.ArbitraryMinimumListItems)
                {
                    pageLists.Add(list);
                }

                foreach (TextBlock pageList in pageLists)
                {
                    List<double> spacings = new List<double>(pageList.Kids.Count);
                    foreach (TextBlock listItem in pageList.Kids)
                    {
                        if (listItem.Para.Lines.Count > 1)
                        {
                            spacings.Add(listItem.Para.LineSpacing);
                        }
                    }

                    spacings.Sort();
                    // Takes the upper-middle value. Spacings [12, 14, 13] sort to [12, 13, 14],
                    // index 1, giving 13; [12, 14] gives index 1, so 14. With no multi-line items,
                    // the spacing becomes 0.
                    double medianSpacing = spacings.Count > 0 ? spacings[spacings.Count / 2] : 0;
                    foreach (TextBlock listItem in pageList.Kids)
                    {
                        // The Block link lets AssignStyleClasses see these paragraphs as list
                        // items.
                        listItem.Para.Block = listItem;
                        listItem.Para.LineSpacing = medianSpacing;
                    }
                }
            }
        }

        /// <summary>
        /// Finds tables on each page in stages. Candidates from GetTextTables are merged while they
        /// overlap, and nearby extra blocks are pulled in. Tables with too few cells are dropped,
        /// and the cells are regrouped into rows and then columns. Tables with too few real columns
        /// go, column groups are split off, and each multi-column table is rebuilt as a
        /// rows-by-columns grid with an estimated number of header rows.
        /// </summary>
        private void FindTableBlocks()
        {
            TextBlock root = new TextBlock(mPageBlocks, true);
            mTables = new Dictionary<int, List<TextBlock>>();
            Dictionary<int, List<TextBlock>> extraBlocks = new Dictionary<int, List<TextBlock>>();
            // Fills mTables with candidate tables per page and extraBlocks with blocks that may
            // belong to them.
            root.GetTextTables(mTables, extraBlocks);
            Dictionary<int, List<TextBlock>> mergedTables = new Dictionary<int, List<TextBlock>>();
            List<TextBlock> tables;
            TextBlock table, other, candidate, kid;
            List<TextBlock> candidates;
            foreach (KeyValuePair<int, List<TextBlock>> pair in mTables)
            {
                int previousCount;
                tables = pair.Value;
                // Each round lets every surviving table absorb the kids of every other table whose
                // rectangle intersects its own. The table is set to null before its inner scan, so
                // it is not compared with itself. Rounds repeat while the table count keeps
                // falling, which catches chains where a grown table comes to touch another.
                while (true)
                {
                    previousCount = tables.Count;
                    List<TextBlock> combined = new List<TextBlock>();
                    for (int index = 0; index < tables.Count; index++)
                    {
                        table = tables[index];
                        if (table != null)
                        {
                            tables[index] = null;
                            combined.Add(table);
                            for (int otherIndex = 0; otherIndex < tables.Count; otherIndex++)
                            {
                                other = tables[otherIndex];
                                if (other != null && table.Rect.IntersectsWith(other.Rect))
                                {
                                    tables[otherIndex] = null;
                                    foreach (TextBlock otherKid in other.Kids)
                                    {
                                        table.Adopt(otherKid);
                                    }
                                }
                            }
                        }
                    }

                    // Overwritten each round, so the entry holds the result of the last round.
                    mergedTables[pair.Key] = combined;
                    if (combined.Count >= previousCount)
                    {
                        break;
                    }

                    tables = combined;
                }
            }

            mTables = mergedTables;
            foreach (KeyValuePair<int, List<TextBlock>> pair in mTables)
            {
                tables = pair.Value;
                for (int index = 0; index < tables.Count; index++)
                {
                    table = tables[index];
                    if (table != null)
                    {
                        candidates = null;
                        extraBlocks.TryGetValue(table.PageID, out candidates);
                        if (candidates != null)
                        {
                            for (int candidateIndex = 0; candidateIndex < candidates.Count; candidateIndex++)
                            {
                                candidate = candidates[candidateIndex];
                                // An extra block joins the table when its overlap exceeds the
                                // table overlap minimum. One block can join several tables on the
                                // page.
                                if (candidate.Rect.Overlap(table.Rect) > TagUtils.ArbitraryTableOverlapMinimum)
                                {
                                    table.Adopt(candidate);
                                }
                            }
                        }
                    }
                }
            }

            foreach (KeyValuePair<int, List<TextBlock>> pair in mTables)
            {
                tables = pair.Value;
                for (int index = tables.Count - 1; index >= 0; index--)
                {
                    // A table needs at least width × height kids. If the minimums were 2 and 2, a
                    // table of 3 blocks would be removed. The loop runs backwards, so RemoveAt
                    // does not skip entries.
                    if (tables[index].Kids.Count < TagUtils.ArbitraryMinimumTableWidth * TagUtils.ArbitraryMinimumTableHeight)
                    {
                        tables.RemoveAt(index);
                    }
                }
            }

            List<TextBlock> kids, rows, columns, current;
            TextBlock row, column, group;
            bool adopted;
            int kidCount, columnCount;
            foreach (KeyValuePair<int, List<TextBlock>> pair in mTables)
            {
                tables = pair.Value;
                for (int tableIndex = tables.Count - 1; tableIndex >= 0; tableIndex--)
                {
                    table = tables[tableIndex];
                    // The sort runs with the table flagged as a column, and the flag is set back
                    // before the kids are regrouped into rows.
                    table.IsColumn = true;
                    table.Sort(true, true);
                    table.IsColumn = false;
                    kids = table.Kids;
                    rows = new List<TextBlock>();
                    kidCount = kids.Count;
                    // Each kid joins the first row that adopts it, judged against all of the
                    // table's kids. Otherwise it starts a new row.
                    for (int index = 0; index < kidCount; index++)
                    {
                        kid = kids[index];
                        adopted = false;
                        for (int rowIndex = 0; rowIndex < rows.Count; rowIndex++)
                        {
                            adopted = rows[rowIndex].Adopt(kid, kids);
                            if (adopted)
                            {
                                break;
                            }
                        }

                        if (!adopted)
                        {
                            row = new TextBlock(true);
                            adopted = row.Adopt(kid, kids);
                            rows.Add(row);
                        }
                    }

                    table.Kids = rows;
                    do
                    {
                        // Rows are ordered by FirstChar, then grouped into columns. The loop
                        // repeats until a pass makes as many columns as it had items, meaning
                        // nothing merged.
                        table.Kids.Sort((a, b) => a.FirstChar.CompareTo(b.FirstChar));
                        current = table.Kids;
                        columns = new List<TextBlock>();
                        kidCount = current.Count;
                        for (int index = 0; index < kidCount; index++)
                        {
                            kid = current[index];
                            adopted = false;
                            for (int columnIndex = 0; columnIndex < columns.Count; columnIndex++)
                            {
                                adopted = columns[columnIndex].AdoptAsColumnRow(kid, columns);
                                if (adopted)
                                {
                                    break;
                                }
                            }

                            if (!adopted)
                            {
                                column = new TextBlock(true);
                                adopted = column.AdoptAsColumnRow(kid, columns);
                                columns.Add(column);
                            }
                        }

                        table.Kids = columns;
                    }
                    while (table.Kids.Count != kidCount);
                    for (int index = 0; index < table.Kids.Count; index++)
                    {
                        table.Kids[index].Flatten();
                    }

                    columnCount = 0;
                    columns = table.Kids;
                    for (int index = 0; index < columns.Count; index++)
                    {
                        column = columns[index];
                        // Columns shorter than the minimum height stay in the table but lose their
                        // column flag, so they do not count and cannot join a column group below.
                        if (column.Kids.Count < TagUtils.ArbitraryMinimumTableHeight)
                        {
                            column.IsColumn = false;
                        }
                        else
                        {
                            columnCount++;
                        }
                    }

                    // Too few real columns means this is not a table. Removing at the current
                    // index is sound because the loop runs backwards and appended groups sit past
                    // it.
                    if (columnCount < TagUtils.ArbitraryMinimumTableWidth)
                    {
                        tables.RemoveAt(tableIndex);
                        continue;
                    }

                    // Shared by all groups of this table while it is split into column groups.
                    Dictionary<TextBlock, HashSet<int>> usedColumns = new Dictionary<TextBlock, HashSet<int>>();
                    table.IsColumn = false;
                    table.Sort(true, true);
                    kids = table.Kids;
                    List<TextBlock> groups = new List<TextBlock>();
                    for (int index = 0; index < kids.Count; index++)
                    {
                        kid = kids[index];
                        adopted = false;
                        // Only flagged columns may join an existing group; demoted columns always
                        // start a group of their own.
                        if (kid.IsColumn)
                        {
                            for (int groupIndex = 0; groupIndex < groups.Count; groupIndex++)
                            {
                                adopted = groups[groupIndex].AdoptAsTableColumn(kid, kids, usedColumns);
                                if (adopted)
                                {
                                    break;
                                }
                            }
                        }

                        if (!adopted)
                        {
                            group = new TextBlock(true);
                            group.Parent = root;
                            adopted = group.AdoptAsTableColumn(kid, kids, usedColumns);
                            groups.Add(group);
                        }
                    }

                    for (int groupIndex = 0; groupIndex < groups.Count; groupIndex++)
                    {
                        group = groups[groupIndex];
                        // The first group replaces the table in place. The others are appended to
                        // the page list and are not revisited by this backward loop.
                        if (groupIndex == 0)
                        {
                            tables[tableIndex] = group;
                        }
                        else
                        {
                            tables.Add(group);
                        }
                    }
                }

                // Visits every table on the page, including the groups just appended. Only tables
                // with more than one column are rebuilt as a grid.
                for (int tableIndex = tables.Count - 1; tableIndex >= 0; tableIndex--)
                {
                    table = tables[tableIndex];
                    if (table.Kids.Count > 1)
                    {
                        // Column rectangles and each cell's column index are recorded before
                        // Flatten removes the column level.
                        XRectStruct[] columnRects = new XRectStruct[table.Kids.Count];
                        Dictionary<TextBlock, int> columnOfCell = new Dictionary<TextBlock, int>();
                        for (int index = 0; index < table.Kids.Count; index++)
                        {
                            column = table.Kids[index];
                            columnRects[index] = column.Rect;
                            foreach (TextBlock cell in column.Kids)
                            {
                                columnOfCell[cell] = index;
                            }
                        }

                        table.Flatten();
                        table.IsColumn = true;
                        table.Sort(true, true);
                        rows = new List<TextBlock>();
                        for (int index = 0; index < table.Kids.Count; index++)
                        {
                            kid = table.Kids[index];
                            adopted = false;
                            for (int rowIndex = 0; rowIndex < rows.Count; rowIndex++)
                            {
                                // Each cell joins the first row that adopts it, with the rows
                                // built so far as context.
                                adopted = rows[rowIndex].Adopt(kid, rows);
                                if (adopted)
                                {
                                    break;
                                }
                            }

                            if (!adopted)
                            {
                                row = new TextBlock(false);
                                adopted = row.Adopt(kid, rows);
                                rows.Add(row);
                            }
                        }

                        for (int rowIndex = 0; rowIndex < rows.Count; rowIndex++)
                        {
                            rows[rowIndex].Sort(true, true);
                        }

                        // The table is rebuilt as rows. Each row gets one empty cell block for
                        // each recorded column, and the real cells are filed into them.
                        table.ClearKids();
                        TextBlock tableRow, cellBlock;
                        for (int rowIndex = 0; rowIndex < rows.Count; rowIndex++)
                        {
                            row = rows[rowIndex];
                            tableRow = table.AddKid();
                            for (int columnIndex = 0; columnIndex < columnRects.Length; columnIndex++)
                            {
                                tableRow.AddKid().TableColumns = columnRects;
                            }

                            for (int cellIndex = 0; cellIndex < row.Kids.Count; cellIndex++)
                            {
                                int columnIndex = 0;
                                cellBlock = row.Kids[cellIndex];
                                // A cell with no recorded column falls into column 0, since
                                // TryGetValue leaves 0 on a miss.
                                columnOfCell.TryGetValue(cellBlock, out columnIndex);
                                cellBlock.TableColumns = columnRects;
                                tableRow.Kids[columnIndex].Adopt(cellBlock);
                            }

                            tableRow.UpdateRectFromImmediateKids();
                        }

                        table.TableColumns = columnRects;
                        table.UpdateRectFromImmediateKids();
                        string[] columnStyles = new string[table.TableColumns.Length];
                        int[] matchingRows = new int[table.TableColumns.Length];
                        HashSet<int> mixedColumns = new HashSet<int>();
                        // For each column, counts the rows that keep the style of the longest
                        // paragraph in that column's cell, starting from the first row with a
                        // style. The column stops counting at its first mismatch. The scan ends
                        // early once every column has mismatched.
                        for (int rowIndex = 0; rowIndex < table.Kids.Count; rowIndex++)
                        {
                            if (mixedColumns.Count >= table.TableColumns.Length)
                            {
                                break;
                            }

                            tableRow = table.Kids[rowIndex];
                            for (int columnIndex = 0; columnIndex < tableRow.Kids.Count; columnIndex++)
                            {
                                if (!mixedColumns.Contains(columnIndex))
                                {
                                    List<TextParagraph> cellParas = tableRow.Kids[columnIndex].GetTextParagraphs(new List<TextParagraph>());
                                    int longest = 0;
                                    string style = null;
                                    foreach (TextParagraph para in cellParas)
                                    {
                                        if (para.Text.Length > longest)
                                        {
                                            longest = para.Text.Length;
                                            style = para.GetLineCSS() + para.GetParaCSS();
                                        }
                                    }

                                    if (columnStyles[columnIndex] == null)
                                    {
                                        columnStyles[columnIndex] = style;
                                        matchingRows[columnIndex]++;
                                    }
                                    else if (columnStyles[columnIndex] == style)
                                    {
                                        matchingRows[columnIndex]++;
                                    }
                                    else
                                    {
                                        mixedColumns.Add(columnIndex);
                                    }
                                }
                            }
                        }

                        List<int> sortedRows = new List<int>(matchingRows);
                        sortedRows.Sort();
                        // The header row count is the upper-middle per-column count, reset to 0 if
                        // it exceeds the header-row maximum or half the rows. With counts [1, 1,
                        // 5], index 1 gives 1 header row. In a 4-row table where every column
                        // keeps one style, every count is 4, and 4 > 2 gives 0.
                        int headerRows = sortedRows[sortedRows.Count / 2];
                        if (headerRows > TagUtils.ArbitraryMaxLinesInTableHeader || headerRows > table.Kids.Count / 2)
                        {
                            headerRows = 0;
                        }

                        table.TableHeaderRows = headerRows;
                        for (int rowIndex = 0; rowIndex < table.Kids.Count; rowIndex++)
                        {
                            tableRow = table.Kids[rowIndex];
                            for (int columnIndex = 0; columnIndex < tableRow.Kids.Count; columnIndex++)
                            {
                                foreach (TextBlock cell in tableRow.Kids[columnIndex].Kids)
                                {
                                    if (cell.Para != null)
                                    {
                                        // The Block link lets AssignStyleClasses recognise these
                                        // paragraphs as table cells through TableColumns.
                                        cell.Para.Block = cell;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keys each ordered paragraph by its line CSS. For single-line paragraphs, it fills in the
        /// most common rounded line spacing of multi-line paragraphs of the same style. Each style
        /// is then classed as a list, table-cell, long-run or body style, and named with a number.
        /// Numbers run in order of total characters, most first, within each category.
        /// </summary>
        private void AssignStyleClasses()
        {
            mStyleClasses = new Dictionary<string, string>();
            mParaStyles = new List<string>(mOrderedParas.Count);
            Dictionary<string, Dictionary<int, int>> spacingsByStyle = new Dictionary<string, Dictionary<int, int>>();
            string style;
            Dictionary<int, int> spacingCounts;
            int index;
            foreach (TextParagraph para in mOrderedParas)
            {
                style = para.GetLineCSS();
                mParaStyles.Add(style);
                if (para.Lines.Count > 1)
                {
                    spacingCounts = null;
                    spacingsByStyle.TryGetValue(style, out spacingCounts);
                    if (spacingCounts == null)
                    {
                        spacingCounts = new Dictionary<int, int>();
                        spacingsByStyle[style] = spacingCounts;
                    }

                    // Line spacing is rounded before counting, so 13.6 and 14.2 both count as 14.
                    int spacing = (int)Math.Round(para.LineSpacing);
                    int spacingCount = 0;
                    spacingCounts.TryGetValue(spacing, out spacingCount);
                    spacingCounts[spacing] = spacingCount + 1;
                }
            }

            Dictionary<string, int> typicalSpacing = new Dictionary<string, int>();
            foreach (KeyValuePair<string, Dictionary<int, int>> pair in spacingsByStyle)
            {
                // Starting below any possible count means the first entry always wins; on a tie,
                // the entry seen first in the dictionary is kept.
                int bestCount = Int16.MinValue;
                int bestSpacing = 0;
                foreach (KeyValuePair<int, int> spacingPair in pair.Value)
                {
                    if (spacingPair.Value > bestCount)
                    {
                        bestCount = spacingPair.Value;
                        bestSpacing = spacingPair.Key;
                    }
                }

                typicalSpacing[pair.Key] = bestSpacing;
            }

            for (index = 0; index < mOrderedParas.Count; index++)
            {
                TextParagraph para = mOrderedParas[index];
                if (para.Lines.Count <= 1)
                {
                    style = mParaStyles[index];
                    int spacing = 0;
                    typicalSpacing.TryGetValue(style, out spacing);
                    // Zero means no usable typical spacing, so the paragraph keeps its own value.
                    if (spacing != 0)
                    {
                        para.LineSpacing = spacing;
                    }
                }
            }

            Dictionary<string, int> charactersByStyle = new Dictionary<string, int>();
            mParaTexts = new List<string>(mOrderedParas.Count);
            mNonHeadingStyles = new HashSet<string>();
            HashSet<string> listStyles = new HashSet<string>();
            HashSet<string> tableStyles = new HashSet<string>();
            HashSet<string> longStyles = new HashSet<string>();
            string previousStyle = null;
            int runLines = 0;
            TextParagraph current;
            TextBlock block;
            for (index = 0; index < mOrderedParas.Count; index++)
            {
                current = mOrderedParas[index];
                style = mParaStyles[index];
                mParaTexts.Add(current.Text);
                int characters = 0;
                charactersByStyle.TryGetValue(style, out characters);
                charactersByStyle[style] = characters + current.Characters;
                block = current.Block;
                // The list check comes before the table check, so a paragraph counts toward at
                // most one of the two sets, and neither counts toward the run of lines below.
                if (block != null && block.ListType != TagUtils.ListType.None)
                {
                    listStyles.Add(style);
                }
                else if (block != null && block.TableColumns != null)
                {
                    tableStyles.Add(style);
                }
                else
                {
                    // Counts lines across consecutive paragraphs of one style. List and table
                    // paragraphs in between do not reset the run. Three body paragraphs of 2 lines
                    // each give 2, 4 and 6, and the style becomes long once the total passes the
                    // header maximum.
                    if (style != previousStyle)
                    {
                        runLines = 0;
                    }

                    runLines += current.Lines.Count;
                    if (runLines > TagUtils.ArbitraryMaxLinesInHeader)
                    {
                        longStyles.Add(style);
                    }

                    previousStyle = style;
                }
            }

            // One style can appear in several of these sets. The naming below checks list first,
            // then table, then long.
            mNonHeadingStyles.UnionWith(listStyles);
            mNonHeadingStyles.UnionWith(tableStyles);
            mNonHeadingStyles.UnionWith(longStyles);
            List<KeyValuePair<string, int>> stylesByUse = new List<KeyValuePair<string, int>>(charactersByStyle.Count);
            foreach (KeyValuePair<string, int> pair in charactersByStyle)
            {
                stylesByUse.Add(pair);
            }

            // Sorted ascending then reversed, giving descending character totals. A body style
            // with 5000 characters becomes body-1, and one with 300 becomes body-2.
            stylesByUse.Sort((a, b) => a.Value.CompareTo(b.Value));
            stylesByUse.Reverse();
            int listNumber = 1;
            int tableNumber = 1;
            int bodyNumber = 1;
            int longNumber = 1;
            foreach (KeyValuePair<string, int> pair in stylesByUse)
            {
                if (listStyles.Contains(pair.Key))
                {
                    mStyleClasses[pair.Key] = "table-list-item-" + listNumber.ToString();
                    listNumber++;
                }
                else if (tableStyles.Contains(pair.Key))
                {
                    mStyleClasses[pair.Key] = "table-cell-" + tableNumber.ToString();
                    tableNumber++;
                }
                else if (longStyles.Contains(pair.Key))
                {
                    // Long-run styles take this prefix as written, numbered separately.
                    mStyleClasses[pair.Key] = "table-header-" + longNumber.ToString();
                    longNumber++;
                }
                else
                {
                    mStyleClasses[pair.Key] = "body-" + bodyNumber.ToString();
                    bodyNumber++;
                }
            }
        }

        /// <summary>
        /// Builds a tree of HeadingNode entries from each paragraph's style class and font size;
        /// the node returned by Add becomes the place for the next paragraph. Complete and
        /// AssignLevels then write a level for each paragraph index, up to the maximum header
        /// level.
        /// </summary>
        private void AssignHeaderLevels()
        {
            Dictionary<string, List<HeadingNode>> nodesByStyle = new Dictionary<string, List<HeadingNode>>();
            // The root's font size is the largest double, so every paragraph ranks below it.
            HeadingNode root = HeadingNode.Create("root", double.MaxValue, null);
            root.Depth = 0;
            HeadingNode current = root;
            for (int index = 0; index < mParaStyles.Count; index++)
            {
                TextParagraph para = mOrderedParas[index];
                // Image, annotation and custom-tagged paragraphs are kept out of the tree, and
                // their text entries are set to null.
                if (para.CustomTag != null || para.PixMap != null || para.Annotation != null)
                {
                    mParaTexts[index] = null;
                    continue;
                }

                string style = mParaStyles[index];
                if (mNonHeadingStyles.Contains(style))
                {
                    style = null;
                }
                else
                {
                    // The generated class name, not the raw CSS, is what the heading tree
                    // compares.
                    style = mStyleClasses[mParaStyles[index]];
                }

                current = current.Add(style, index, para.FontSize, nodesByStyle);
            }

            root.Complete();
            mHeaderLevels = new int[mParaStyles.Count];
            root.AssignLevels(mHeaderLevels, 0, TagUtils.ArbitraryMaxHeaderLevel);
        }

        /// <summary>
        /// Writes the analysed content as HTML. It starts with a style block of span rules, one per
        /// style class, and a print page size taken from page 1. Each page then gets a relative div
        /// holding its paragraphs as p or li elements, followed by its tables and its outline
        /// spans. The method moves Doc.Page while running and restores Doc.Page and Doc.TopDown in
        /// the finally block.
        /// </summary>
        public string GetHtml()
        {
            if (mParas == null || mPageBlocks == null)
            {
                return String.Empty;
            }

            StringBuilder outlines = new StringBuilder();
            int savedPage = mPageContents.Doc.Page;
            bool savedTopDown = mPageContents.Doc.TopDown;
            int firstWidth;
            int firstHeight;
            try
            {
                StringBuilder html = new StringBuilder("");
                html.AppendLine();
                html.AppendLine("<style type='text/css'>");
                html.AppendLine("/* <[CDATA[ */");
                foreach (KeyValuePair<String, String> pair in mStyleClasses)
                {
                    html.Append("span.");
                    html.Append(pair.Value);
                    html.Append(" { ");
                    html.Append(pair.Key);
                    html.AppendLine(" }");
                }

                // Page 1's crop size becomes the print size and the default page div size. Later
                // pages state their size only when it differs after truncation to int.
                mPageContents.Doc.PageNumber = 1;
                firstWidth = (int)mPageContents.Doc.CropBox.Width;
                firstHeight = (int)mPageContents.Doc.CropBox.Height;
                html.AppendLine(String.Format(@"@media print {{ @page {{ size: {0}px {1}px }} }}", firstWidth, firstHeight));
                html.AppendLine("/* ]]> */");
                html.AppendLine("</style>");
                html.AppendLine("<body style='white-space: pre; margin: 0px'>");
                // Zero means no page div is open yet, so the first paragraph does not try to close
                // one.
                int currentPage = 0;
                HashSet<int> outlinedRows = new HashSet<int>();
                TagUtils.ListType listType = TagUtils.ListType.None;
                XRect rowRect;
                int lineNumber;
                TextBlock root = new TextBlock(mPageBlocks, true);
                List<TextParagraph> paras = root.GetTextParagraphs(new List<TextParagraph>());
                foreach (TextParagraph para in paras)
                {
                    if (currentPage != para.PageID)
                    {
                        if (mTables != null)
                        {
                            // When the page changes, the previous page's tables are written first,
                            // then its buffered outlines, and then its div is closed.
                            AppendTables(html, currentPage);
                        }

                        if (currentPage != 0)
                        {
                            html.Append(outlines);

                            outlines.Clear();
                        }

                        if (currentPage != 0)
                        {
                            html.AppendLine("</div>");
                        }

                        currentPage = para.PageID;
                        mPageContents.Doc.Page = para.PageID;
                        if ((int)mPageContents.Doc.CropBox.Width == firstWidth && (int)mPageContents.Doc.CropBox.Height == firstHeight)
                        {
                            html.AppendLine(String.Format(@"<div style='position: relative;'>"));
                        }
                        else
                        {
                            html.AppendLine(String.Format(@"<div style='position: relative; width: {0}px; height: {1}px;'>", (int)mPageContents.Doc.CropBox.Width, (int)mPageContents.Doc.CropBox.Height));
                        }

                        foreach (TextBlock pageBlock in mPageBlocks)
                        {
                            if (pageBlock.PageID == currentPage)
                            {
                                // Outline spans for the page's block structure are buffered and
                                // written after its paragraphs.
                                TagUtils.MakeHtmlOutlines(outlines, pageBlock, firstHeight, 0, pageBlock.Depth);
                            }
                        }
                    }

                    List<TextLine> rowLines = null;
                    rowRect = null;
                    if (para.Lines.Count > 0)
                    {
                        lineNumber = para.Lines[0].LineNumber;
                        // A tabbed row is outlined once, at the first paragraph whose first line
                        // number matches the row; outlinedRows blocks repeats.
                        if (mTabbedLines.TryGetValue(lineNumber, out rowLines) && !outlinedRows.Contains(lineNumber))
                        {
                            rowRect = new XRect();
                            foreach (TextLine rowLine in rowLines)
                            {
                                rowRect.Union(rowLine.Rect);
                            }

                            outlinedRows.Add(lineNumber);
                        }
                    }

                    // On a list-type change, the closing tag for the old type is written first,
                    // even when that type is None, and then the opening tag for the new type if it
                    // is a list.
                    if (listType != para.ListType)
                    {
                        html.AppendLine(TagUtils.GetListTag(listType, false));
                        listType = para.ListType;
                        if (listType != TagUtils.ListType.None)
                        {
                            html.AppendLine(TagUtils.GetListTag(listType, true));
                        }
                    }

                    if (rowRect != null)
                    {
                        // PDF y grows upward and HTML top grows downward, so top is the page
                        // height minus the rectangle's top. A crop height of 792 and a top of 700
                        // give 92px.
                        outlines.AppendLine(String.Format(@"<span option-set='{0}' style='position: absolute; left: {1}px; top: {2}px; width: {3}px; height: {4}px;'></span>", "TR", (int)rowRect.Left, (int)(mPageContents.Doc.CropBox.Height - rowRect.Top), (int)rowRect.Width, (int)rowRect.Height));
                    }

                    XRect paraRect = para.Rect;
                    outlines.AppendLine(String.Format(@"<span para-id='{4}' style='position: absolute; left: {0}px; top: {1}px; width: {2}px; height: {3}px;'>", (int)paraRect.Left, (int)(firstHeight - paraRect.Top), (int)paraRect.Width, (int)paraRect.Height, para.ParaID));
                    html.Append(listType == TagUtils.ListType.None ? "<p style='overflow: hidden'>" : "<li style='overflow: hidden'>");
                    // The class comes from the style map, which AssignStyleClasses fills from each
                    // ordered paragraph's line CSS.
                    html.Append(String.Format(@"<span class='{0}'>", mStyleClasses[para.GetLineCSS()]));
                    html.Append(@"<span style='");
                    html.Append(para.GetParaCSS());
                    TagUtils.CssMakeTextBoxStyle2(html, paraRect, mPageContents.Doc.CropBox.Height, para.Rotation);
                    TagUtils.CssMakeTextAlignStyle(html, para.GetTextAlign(true), false);
                    html.Append('\'');
                    html.AppendLine(@">");
                    foreach (TextLine line in para.Lines)
                    {
                        // A list prefix is split from the body text. Both parts are HTML-encoded,
                        // and a line with no prefix writes an empty prefix.
                        String prefix = line.ListItemPrefix == null ? String.Empty : line.ListItemPrefix;
                        String body = line.ListItemPrefix == null ? line.Text : line.Text.Substring(line.ListItemPrefix.Length);
                        // Lines that differ from their paragraph in italic, oblique, weight or
                        // colour get an inline span that sets only the properties that differ.
                        bool styled = line.FontItalic != para.FontItalic || line.FontOblique != para.FontOblique || line.FontWeight != para.FontWeight || line.FontColor != para.FontColor;
                        if (styled)
                        {
                            html.Append(@"<span style='");
                            if (line.FontItalic != para.FontItalic || line.FontOblique != para.FontOblique)
                            {
                                TagUtils.CssMakeFontStyleStyle(html, line.FontItalic, line.FontOblique, true);
                            }

                            if (line.FontWeight != para.FontWeight)
                            {
                                TagUtils.CssMakeFontWeightStyle(html, line.FontWeight, true);
                            }

                            if (line.FontColor != para.FontColor)
                            {
                                TagUtils.CssMakeColorStyle(html, line.FontColor, true);
                            }

                            html.Append(@"'>");
                        }

                        html.Append(WebAlvetor.ABCpdf14.Internal.HttpUtils.HtmlEncode(prefix, false));
                        html.Append(WebAlvetor.ABCpdf14.Internal.HttpUtils.HtmlEncode(body, false));
                        if (styled)
                        {
                            html.Append(@"</span>");
                        }

                        html.AppendLine();
                    }

                    html.AppendLine(listType == TagUtils.ListType.None ? "</span></p>" : "</li>");
                }

                // A list still open after the last paragraph is closed here.
                if (listType != TagUtils.ListType.None)
                {
                    html.AppendLine(TagUtils.GetListTag(listType, false));
                }

                // The last page's tables and outlines are written here, since no page change
                // follows them.
                if (currentPage != 0)
                {
                    if (mTables != null)
                    {
                        AppendTables(html, currentPage);
                    }

                    html.Append(outlines);

                    outlines.Clear();
                }

                if (currentPage != 0)
                {
                    html.AppendLine("</div>");
                }

                html.AppendLine("</body>");
                html.AppendLine("</html>");
                return html.ToString();
            }
            finally
            {
                mPageContents.Doc.Page = savedPage;
                mPageContents.Doc.TopDown = savedTopDown;
            }
        }

        /// <summary>
        /// Writes each table stored for the page as absolutely positioned divs, with tops flipped
        /// by the current page's crop height. A grid table gets a header div, one div per column
        /// rectangle, and a description line plus a div for each row. The first TableHeaderRows
        /// rows use option-set "p" and the rest "span". A table without columns gets a single
        /// "table" div.
        /// </summary>
        private void AppendTables(StringBuilder html, int pageID)
        {
            TextBlock table;
            int cellIndex;
            TextBlock cell;
            int tableIndex;
            List<TextBlock> tables = null;
            mTables.TryGetValue(pageID, out tables);
            if (tables != null)
            {
                for (tableIndex = 0; tableIndex < tables.Count; tableIndex++)
                {
                    table = tables[tableIndex];
                    html.AppendLine(@"<table style='border-collapse: collapse;'>");
                    if (table.TableColumns != null)
                    {
                        string header = "TH";
                        html.AppendLine(String.Format("<div option-set='table-header' style='position: absolute; left: {0}px; top: {1}px; width: {2}px; height: {3}px;'></div>", (int)table.Rect.Left, (int)(mPageContents.Doc.CropBox.Height - table.Rect.Top), (int)table.Rect.Width, (int)table.Rect.Height, header));
                        html.AppendLine(@"<tr>");
                        string description;
                        string tag;
                        foreach (XRectStruct columnRect in table.TableColumns)
                        {
                            html.AppendLine(String.Format("<div option-set='{0}' style='position: absolute; left: {1}px; top: {2}px; width: {3}px; height: {4}px;'></div>", "TD", (int)columnRect.Left, (int)(mPageContents.Doc.CropBox.Height - columnRect.Top), (int)columnRect.Width, (int)columnRect.Height, "TH"));
                        }

                        html.AppendLine(@"</tr>");
                        for (cellIndex = 0; cellIndex < table.Kids.Count; cellIndex++)
                        {
                            cell = table.Kids[cellIndex];
                            // The description names the page ID, the table index, the row index
                            // and the row's text, and is HTML-encoded before output.
                            description = "Table Cell Page:" + pageID.ToString() + " Block:" + tableIndex.ToString() + " Cell:" + cellIndex.ToString() + " Text:" + cell.Text;
                            tag = cellIndex < table.TableHeaderRows ? "p" : "span";
                            html.AppendLine(string.Format("{0}", WebAlvetor.ABCpdf14.Internal.HttpUtils.HtmlEncode(description, false)));
                            html.AppendLine(string.Format(@"<div option-set='{0}' style='position: absolute; left: {1}px; top: {2}px; width: {3}px; height: {4}px;'>", tag, (int)cell.Rect.Left, (int)(mPageContents.Doc.CropBox.Height - cell.Rect.Top), (int)cell.Rect.Width, (int)cell.Rect.Height, "TH"));
                        }
                    }
                    else
                    {
                        html.AppendLine(@"<div>");
                        html.AppendLine(string.Format("<div option-set='{0}' style='position: absolute; left: {1}px; top: {2}px; width: {3}px; height: {4}px;'>", "table", (int)table.Rect.Left, (int)(mPageContents.Doc.CropBox.Height - table.Rect.Top), (int)table.Rect.Width, (int)table.Rect.Height));
                    }

                    html.AppendLine(@"</div>");
                }
            }
        }

        /// <summary>
        /// Writes the text of each page block in order, each after an output header whose region
        /// number counts from 1. Doc.Page and Doc.TopDown are restored in the finally block.
        /// </summary>
        public string GetText()
        {
            if (mParas == null)
            {
                return String.Empty;
            }

            int savedPage = mPageContents.Doc.Page;
            bool savedTopDown = mPageContents.Doc.TopDown;
            try
            {
                StringBuilder text = new StringBuilder();
                int region = 1;
                foreach (TextBlock pageBlock in mPageBlocks)
                {
                    text.AppendLine(string.Format("<output form='TEXT' region='{0}'>", region++));
                    text.AppendLine();
                    pageBlock.GetText(text);
                    text.AppendLine();
                    text.AppendLine();
                }

                return text.ToString();
            }
            finally
            {
                mPageContents.Doc.Page = savedPage;
                mPageContents.Doc.TopDown = savedTopDown;
            }
        }

        /// <summary>
        /// For each page spacing from 1 to the maximum separation, and each start page, counts how
        /// many leading leaves match on minimumPages pages spaced that far apart. Each page in the
        /// window keeps the largest count seen. That many leaves on each page are then tagged and
        /// linked back to their paragraphs. For example, with a minimum of 2 and step 1, pages 0
        /// and 1 that both open with "Annual Report" then "3" and "4" match 2 leaves.
        /// </summary>
        private void TagRepeatedContent(List<List<TextBlock>> pageLeaves, string tag)
        {
            int matched;
            bool same;
            int start, step, repeat;
            int[] repeatedCounts = new int[mPageBlocks.Count];
            int mark, index, other, pageIndex;
            TextBlock leaf;
            int minimumPages = TagUtils.ArbitraryRepeatedContentMinimumRepeatedPages;
            for (step = 1; step <= TagUtils.ArbitraryRepeatedContentMaxPageSeparation; step++)
            {
                for (start = 0; start < mPageBlocks.Count; start++)
                {
                    matched = 0;
                    while (true)
                    {
                        same = true;
                        for (repeat = 0; repeat < minimumPages; repeat++)
                        {
                            other = start + repeat * step;
                            // A window running past the last page, or a page with no further
                            // leaves, ends the match.
                            same = other < pageLeaves.Count;
                            if (!same)
                            {
                                break;
                            }

                            same = pageLeaves[other].Count > matched;
                            if (!same)
                            {
                                break;
                            }

                            // The start page is the reference, and each other page in the window
                            // is compared with it at the same leaf index.
                            same = repeat == 0 || IsRepeatedText(pageLeaves[start][matched], pageLeaves[other][matched], mPageBlocks.Count);
                            if (!same)
                            {
                                break;
                            }
                        }

                        if (!same)
                        {
                            break;
                        }

                        matched++;
                    }

                    // Every page in the window gets the matched count, unless it already has a
                    // larger one from another window.
                    for (mark = 0; mark < minimumPages; mark++)
                    {
                        pageIndex = start + mark * step;
                        if (pageIndex < repeatedCounts.Length && repeatedCounts[pageIndex] < matched)
                        {
                            repeatedCounts[pageIndex] = matched;
                        }
                    }
                }
            }

            for (pageIndex = 0; pageIndex < mPageBlocks.Count; pageIndex++)
            {
                int count = repeatedCounts[pageIndex];
                if (count > 0)
                {
                    List<TextBlock> leaves = pageLeaves[pageIndex];
                    // For footers the leaf lists were reversed, so index 0 is the lowest leaf and
                    // tagging works up from the bottom.
                    for (index = 0; index < count; index++)
                    {
                        leaf = leaves[index];
                        leaf.CustomTag = tag;
                        leaf.Para.Block = leaf;
                    }
                }
            }
        }

        /// <summary>
        /// Counts two leaves as repeated when their text is equal, or when both parse as integers
        /// from 1 to pageCount, so changing page numbers still match. With 10 pages, "3" and "4"
        /// match, "3" and "12" do not, and "iii" never does.
        /// </summary>
        private bool IsRepeatedText(TextBlock first, TextBlock second, int pageCount)
        {
            if (first.Text == second.Text)
            {
                return true;
            }

            int firstNumber = 0;
            int secondNumber = 0;
            if (!int.TryParse(first.Text, out firstNumber))
            {
                return false;
            }

            if (firstNumber < 1 || firstNumber > pageCount)
            {
                return false;
            }

            if (!int.TryParse(second.Text, out secondNumber))
            {
                return false;
            }

            if (secondNumber < 1 || secondNumber > pageCount)
            {
                return false;
            }

            return true;
        }

        private sealed partial class HeadingNode
        {
            /// <summary>
            /// The style class name this node stands for; null for paragraphs whose style cannot be
            /// a heading.
            /// </summary>
            public string Style;
            /// <summary>
            /// Font size used together with Style to rank nodes; the root uses the largest double.
            /// </summary>
            public double FontSize;
            /// <summary>
            /// Nesting depth in the heading tree; the root is set to 0.
            /// </summary>
            public int Depth;
            /// <summary>
            /// Index of the paragraph in mOrderedParas that this node represents.
            /// </summary>
            public int Index;
            /// <summary>
            /// Enclosing heading node; the root's parent is passed as null when it is created.
            /// </summary>
            public HeadingNode Parent;
            /// <summary>
            /// Child nodes below this heading.
            /// </summary>
            public List<HeadingNode> Kids = new List<HeadingNode>();
        }

        #endregion
    }
}
