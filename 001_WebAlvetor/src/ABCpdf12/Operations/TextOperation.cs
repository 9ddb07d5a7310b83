/*
 * Extracts the text of PDF pages as one string and as positioned fragments. The constructor sets
 * up a PageContents that yields per-page XML; ReadPage parses that XML into DrawTextOperator lists
 * per page, tracking clip paths, text objects and artifact or obscured groups. GetTextFromContents
 * turns the operators into TextFragment items, filtered by the selected rectangles, pages and
 * clipping and optionally sorted by direction, and Concatenate joins them into one string with
 * join strings, hyphen removal, bidi reordering and character substitutions. The operator lists
 * are built once; the fragment list is cached until a setter or a new selection clears it. Select
 * reads that cached list, so GetText must run before it.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Text;
using System.IO;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal.Drawing;

namespace WebAlvetor.ABCpdf12.Operations
{
    /// <summary>
    /// Operation to analyse and extract the text in a document.
    /// </summary>
    [Category("Component"), Description("Operation to analyse and extract the text in a document.")]
    public sealed class TextOperation
    {
        /// <summary>
        /// Source of the page XML. The constructor creates it, and the PageContents property can
        /// replace it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        PageContents pageContents;
        /// <summary>
        /// Maps single characters to replacement strings for Substitute. If it is set to null, no
        /// substitution happens.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        IDictionary<char, string> substitutions = new SortedList<char, string>();
        /// <summary>
        /// Text operators for each page number, filled by ReadPage. It is assigned only on the
        /// first GetTextFromContents call, so later calls reuse the operators read then.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        SortedDictionary<int, List<DrawTextOperator>> pageOperators;
        /// <summary>
        /// Cached fragments for the current selection; null means rebuild on the next
        /// GetTextFromContents. The TabAffinity, TabChar, ShowClippedText and TextObjects setters
        /// clear it when their value changes, and GetText clears it when the rectangles or page
        /// numbers differ from the stored ones.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        List<TextFragment> textFragments;
        /// <summary>
        /// While this holds its default value, fragments are neither sorted nor passed through bidi
        /// reordering. LeftToRight sorts without the reverse flag, and any other value sorts with
        /// it and uses right-to-left bidi.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        XTextStyle.DirectionType direction;
        /// <summary>
        /// Passed to the join decisions in Concatenate and Group together with tabAffinity and
        /// tabChar.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        double wordAffinity = 0.15;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        double tabAffinity = 1;
        /// <summary>
        /// Character written wherever a join resolves to a tab.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        char tabChar = ' ';
        /// <summary>
        /// When true and no bidi is in use, a hyphen that ends a line is removed and the two lines
        /// are joined into one word.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool hyphenation = true;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool showClippedText = true;
        /// <summary>
        /// Any absolute value above 0.0001 makes the character test sample areas around each
        /// character instead of single centre points.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        double clippedTextTolerance;
        /// <summary>
        /// When both this and showObscuredText are true, ReadPage does no group depth tracking at
        /// all.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool showArtifactText = true;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool showObscuredText = true;
        /// <summary>
        /// When true, ReadPage groups text operators into TextObject instances bounded by the text
        /// object group markers.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool textObjects;
        /// <summary>
        /// When true, each text operator also receives the colour-space fill attribute.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool nativeColors;
        /// <summary>
        /// Lowest key in substitutions, set by SubstituteInit. Together with substituteMax it
        /// bounds the quick scan in Substitute.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        char substituteMin;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        char substituteMax;
        /// <summary>
        /// The last selection stored by GetText; null means no filter on rectangles or on pages.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        XRect[] selectedRects;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int[] selectedPageNumbers;

        /// <summary>
        /// Remembers, for each opened artifact or obscured group, which depth counters it raised,
        /// so the matching close lowers exactly those.
        /// </summary>
        struct LimitTest
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool isArtifact;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool isObscured;

            /// <summary>
            /// a is the artifact flag and b the obscured flag.
            /// </summary>
            public LimitTest(bool a, bool b)
            {
                isArtifact = a;
                isObscured = b;
            }
        }

        /// <summary>
        /// TextOperation constructor.
        /// </summary>
        [Category("Settings"), Description("TextOperation constructor.")]
        public TextOperation(Doc doc)
        {
            // Images, inline image operators and non-clipping path operators are left out.
            // ReadPage only looks at svg, text, clip and group elements.
            pageContents = new PageContents(doc);
            pageContents.ExternalizeImages = false;
            pageContents.IncludeImages = false;
            pageContents.ExcludeInlineImageOperators = true;
            pageContents.ExcludeNonClippingPathOperators = true;

            // The default table folds typographic quotes, primes, dashes and ligatures into ASCII.
            // Replacing or clearing it through Substitutions changes every result, because
            // Concatenate recomputes the key range on each call.
            substitutions.Add('\u2018', "\'"); // Left single quotation mark
            substitutions.Add('\u2019', "\'"); // Right single quotation mark
            substitutions.Add('\u201a', "\'"); // Single low-9 quotation mark
            substitutions.Add('\u201b', "\'"); // Single high-reversed-9 quotation mark
            substitutions.Add('\u2032', "\'"); // Prime
            substitutions.Add('\u2035', "\'"); // Reversed prime
            substitutions.Add('\u201c', "\""); // Left double quotation mark
            substitutions.Add('\u201d', "\""); // Right double quotation mark
            substitutions.Add('\u201e', "\""); // Double low-9 quotation mark
            substitutions.Add('\u201f', "\""); // Double high-reversed-9 quotation mark
            substitutions.Add('\u2033', "\""); // Double prime
            substitutions.Add('\u2036', "\""); // Reversed double prime
            substitutions.Add('\u2010', "-");  // Hyphen
            substitutions.Add('\u2011', "-");  // Non-breaking hyphen
            substitutions.Add('\u2012', "-");  // Figure dash
            substitutions.Add('\u2013', "-");  // En dash
            substitutions.Add('\u2014', "-");  // Em dash
            substitutions.Add('\u2015', "-");  // Horizontal bar or quotation dash
            substitutions.Add('\ufb00', "ff"); // Ligatures
            substitutions.Add('\ufb01', "fi");
            substitutions.Add('\ufb02', "fl");
            substitutions.Add('\ufb03', "ffi");
            substitutions.Add('\ufb04', "ffl");
            substitutions.Add('\ufb05', "st");
            substitutions.Add('\ufb06', "st");
        }

        /// <summary>
        /// Extracts the text of the document's current page only. Flattening is off, annotations
        /// are included as requested, and obscured text is dropped.
        /// </summary>
        internal static string GetPageText(Doc doc, bool includeAnnotations)
        {
            // The nested initializer changes the PageContents that the constructor created rather
            // than replacing it, so the constructor's image exclusions still apply.
            TextOperation op = new TextOperation(doc) { PageContents = { Flatten = false, IncludeAnnotations = includeAnnotations }, ShowObscuredText = false };
            op.PageContents.AddPages(doc.PageNumber);
            return op.GetText();
        }

        /// <summary>
        /// Gets or sets the root container from which to obtain text.
        /// </summary>
        public PageContents PageContents { get { return pageContents; } set { pageContents = value; } }
        /// <summary>
        /// Gets or sets the layout direction of the text.
        /// </summary>
        public XTextStyle.DirectionType Direction { get { return direction; } set { direction = value; } }
        /// <summary>
        /// Gets or sets the word affinity up to which words will join without a space.
        /// </summary>
        public double WordAffinity { get { return wordAffinity; } set { wordAffinity = value; } }
        /// <summary>
        /// Gets or sets the tab affinity up to which words will join with a tab.
        /// </summary>
        public double TabAffinity { get { return tabAffinity; } set { if (tabAffinity != value) textFragments = null; tabAffinity = value; } }
        /// <summary>
        /// Gets or sets the char that will substitute a tab.
        /// </summary>
        public char TabChar { get { return tabChar; } set { if (tabChar != value) textFragments = null; tabChar = value; } }
        /// <summary>
        /// Gets or sets whether hyphenations will be preserved or removed.
        /// </summary>
        public bool Hyphenation { get { return hyphenation; } set { hyphenation = value; } }
        /// <summary>
        /// Gets or sets whether clipped text should be reported.
        /// </summary>
        public bool ShowClippedText { get { return showClippedText; } set { if (showClippedText != value) textFragments = null; showClippedText = value; } }
        /// <summary>
        /// Gets or sets the percentage overlap that text must have with clipping paths to avoid being clipped.
        /// </summary>
        public double ClippedTextTolerance { get { return clippedTextTolerance; } set { clippedTextTolerance = value; } }
        /// <summary>
        /// Gets or sets whether artifacts should be reported.
        /// </summary>
        public bool ShowArtifactText { get { return showArtifactText; } set { showArtifactText = value; } }
        /// <summary>
        /// Gets or sets whether obscured text should be reported.
        /// </summary>
        public bool ShowObscuredText { get { return showObscuredText; } set { showObscuredText = value; } }
        /// <summary>
        /// Gets or sets whether TextObjects reporting should be switched on.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool TextObjects { get { return textObjects; } set { if (textObjects != value) textFragments = null; textObjects = value; } }
        /// <summary>
        /// Gets or sets whether native color information should be returned.
        /// </summary>
        public bool NativeColors { get { return nativeColors; } set { nativeColors = value; } }
        /// <summary>
        /// Gets or sets the substitutions applied to all returned text.
        /// </summary>
        public IDictionary<char, string> Substitutions { get { return substitutions; } set { substitutions = value; } }

        /// <summary>
        /// Gets the text matching the given rectangle on a page.
        /// <para>If rect is not null, only text contained within its bounds is returned.</para>
        /// <para>If rect is null, all text is returned.</para>
        /// </summary>
        public string GetText() { return GetText(null, null); }
        /// <summary>
        /// Gets the text matching the given rectangle on a page.
        /// <para>If rect is not null, only text contained within its bounds is returned.</para>
        /// <para>If rect is null, all text is returned.</para>
        /// </summary>
        public string GetText(XRect rect, int pageNumber) { return GetText(rect == null ? null : new XRect[] { rect }, new int[] { pageNumber }); }
        /// <summary>
        /// Get the text in this region of these pages
        /// </summary>
        public string GetText(XRect[] rects, int[] pageNumbers)
        {
            // Compares the requested selection with the stored one, and only a difference
            // invalidates the cached fragments. When both are null, both flags stay true and the
            // cache is kept.
            int xi;
            bool eqRect = true;
            bool eqPageNumber = true;
            if (rects != null || selectedRects != null)
            {
                // Rectangles match by reference or by Equals, position by position. The same
                // rectangles given in another order count as a different selection.
                int n0 = selectedRects == null ? 0 : selectedRects.Length;
                int n1 = rects == null ? 0 : rects.Length;
                eqRect = (n0 == n1);
                if (eqRect)
                    for (xi = 0; xi < n0; xi++) { eqRect = ((object)selectedRects[xi] == (object)rects[xi]) || selectedRects[xi].Equals(rects[xi]); if (!eqRect) break; }
                // An empty array that matches a null or empty stored selection is turned into
                // null, so it behaves like no filter.
                if (eqRect && n1 == 0)
                    rects = null;
            }
            if (pageNumbers != null || selectedPageNumbers != null)
            {
                int y;

                // Page numbers are compared the same way, in order and by value.
                int n0 = selectedPageNumbers == null ? 0 : selectedPageNumbers.Length;
                int n1 = pageNumbers == null ? 0 : pageNumbers.Length;
                eqPageNumber = (n0 == n1);
                if (eqPageNumber)
                    for (y = 0; y < n0; y++) { eqPageNumber = (selectedPageNumbers[y] == pageNumbers[y]); if (!eqPageNumber) break; }
                if (eqPageNumber && n1 == 0)
                    pageNumbers = null;
            }
            if (!eqRect || !eqPageNumber)
            {
                // Clearing the range is harmless because Concatenate calls SubstituteInit before
                // substituting.
                textFragments = null; substituteMin = (char)0; substituteMax = (char)0;
                this.selectedRects = rects;
                this.selectedPageNumbers = pageNumbers;
            }
            return GetTextFromContents();
        }
        internal string GetTextFromContents()
        {
            // Fails with a transcoded exception when no PageContents is set.
            if (pageContents == null) throw WebAlvetor.ABCpdf14.PDFException.Transcode(new NullReferenceException("ABCpdf.TextOperation: the PageContents property has not been set."), false);
            int y, d, h, o, q, w, x;
            bool l;
            // Every page in PageXml is read regardless of the page selection. Page filtering
            // happens later, when the fragments are built.
            if (pageOperators == null)
            {
                pageOperators = new SortedDictionary<int, List<DrawTextOperator>>();
                foreach (KeyValuePair<int, PageContents.PageXmlData> page in pageContents.PageXml)
                    this.ReadPage(page.Key, page.Value);
            }
            if (textFragments == null)
            {
                // A null set means every page is accepted.
                HashSet<int> pageIDSet = selectedPageNumbers == null ? null : new HashSet<int>(selectedPageNumbers);
                textFragments = new List<TextFragment>();
                // pass is true when there is no rectangle filter; a null array and an empty array
                // both count.
                bool pass = (selectedRects == null || selectedRects.Length == 0);
                // Fast path: with no rectangle filter and clipped text shown, each operator
                // becomes one whole fragment. This includes operators with empty text, which the
                // other path skips.
                if (pass && ShowClippedText)
                {
                    foreach (KeyValuePair<int, List<DrawTextOperator>> p0 in pageOperators)
                        if (pageIDSet == null || pageIDSet.Contains(p0.Key))
                            foreach (DrawTextOperator op in p0.Value)
                            {
                                TextFragment frag = new TextFragment(op);
                                textFragments.Add(frag);
                            }
                }
                else
                {
                    bool expand = Math.Abs(clippedTextTolerance) > 0.0001;
                    double z0 = 0;
                    double y0 = 1;
                    double x0 = 0;
                    double w0 = 0;
                    // Worked example: a tolerance of 0.2 gives expandX of 0.1, so
                    // GetCharacterCenterAreas receives about 0.4, 0.6, 0.2 and 0.4. The constant
                    // pair 0.5 and 0.30000001192092896 is widened by half the tolerance on each
                    // side.
                    if (expand)
                    {
                        double expandX = clippedTextTolerance / 2, expandY = expandX;
                        y0 = 0.30000001192092896 - expandY;
                        w0 = 0.30000001192092896 + expandY;
                        z0 = 0.5 - expandX;
                        x0 = 0.5 + expandX;
                    }
                    foreach (KeyValuePair<int, List<DrawTextOperator>> p0 in pageOperators)
                        if (pageIDSet == null || pageIDSet.Contains(p0.Key))
                            foreach (DrawTextOperator op in p0.Value)
                            {
                                // Empty operators are skipped before the division that computes
                                // cc, which would otherwise divide by zero.
                                if (op.RawText.Length <= 0) continue;
                                // An operator with no clip state never needs the clip test, so it
                                // counts as showable even when clipped text is hidden.
                                bool showClipped = this.ShowClippedText || op.ClipState == null;
                                TextFragment frag = new TextFragment(op);
                                bool overlap = pass; bool insideAll = pass;
                                // overlap becomes true at the first rectangle that intersects the
                                // fragment. insideAll reflects the last intersecting rectangle
                                // checked, and the loop stops at the first one that fully contains
                                // it.
                                if (!pass)
                                    foreach (XRect rect in selectedRects)
                                        if (rect != null && rect.IntersectsWith(frag.Rect))
                                        {
                                            overlap = true;
                                            insideAll = rect.Contains(frag.Rect);
                                            if (insideAll) break;
                                        }
                                if (!overlap) continue;
                                // A fragment fully inside a rectangle, with no clip test needed,
                                // is kept whole without per-character checks.
                                if (insideAll && showClipped)
                                {
                                    textFragments.Add(frag); continue;
                                }
                                PointV[] cpoints = expand ? frag.GetCharacterCenterAreas(z0, x0, y0, w0) : frag.GetCharacterCenterPoints();
                                // cc is the number of sample points per character; for example, 12
                                // points over 4 characters gives 3. The points of character d sit
                                // at indexes d*cc up to d*cc+cc-1.
                                int cc = cpoints.Length / op.RawText.Length;
                                bool[] charInRects = new bool[op.RawText.Length];
                                if (pass)
                                {
                                    for (y = 0; y < charInRects.Length; y++) charInRects[y] = true;
                                }
                                else
                                    foreach (XRect rect in selectedRects)
                                    {
                                        if (rect == null) continue;
                                        for (d = 0; d < charInRects.Length; d++)
                                        {
                                            l = true;
                                            for (h = 0; h < cc; h++)
                                            {
                                                PointV p = cpoints[d * cc + h];
                                                l = l && rect.Contains(p.X, p.Y);
                                                if (!l) break;
                                            }
                                            charInRects[d] |= l;
                                        }
                                    }
                                // When clipped text is hidden, a selected character is dropped if
                                // any of its points lies outside the clip region.
                                if (!showClipped)
                                {
                                    for (o = 0; o < charInRects.Length; o++)
                                        if (charInRects[o])
                                            for (q = 0; q < cc; q++)
                                            {
                                                charInRects[o] = charInRects[o] && frag.IsInsideClipRegion(cpoints[o * cc + q]);
                                                if (!charInRects[o]) break;
                                            }
                                }
                                bool any = false;
                                for (w = 0; w < charInRects.Length; w++)
                                    any |= charInRects[w];
                                if (!any)
                                    continue;

                                // Splits the characters into runs of consecutive selected ones,
                                // each becoming a sub-fragment. Worked example: with flags
                                // F,T,T,F,T, end is 4; the first pass adds start 1 with length 2,
                                // the second adds start 4 with length 1, then start becomes 5 and
                                // the loop ends.
                                int start = 0, end = charInRects.Length - 1;
                                for (; ; )
                                {
                                    for (; start < end && !charInRects[start]; start++) ;
                                    for (x = start; x < end && charInRects[x]; x++) ;
                                    // x stops on the first unselected character, so it steps back
                                    // to the last selected one before the run length is computed.
                                    if (!charInRects[x] && x > start) x--;
                                    if (charInRects[start])
                                        textFragments.Add(new TextFragment(op, start, x - start + 1));
                                    if ((start = x + 1) >= end)
                                        break;
                                }
                            }
                }
                // Sorting happens before concatenation, so the output order and StartPos values
                // follow the sorted order.
                if (Direction != default(XTextStyle.DirectionType))
                    TextOperation.SortFragments(textFragments, 1, Direction != XTextStyle.DirectionType.LeftToRight);
            }
            return Concatenate(textFragments);
        }
        /// <summary>
        /// a is sorted in place. b scales TextFragment.DefaultLeftRightSortAffinity, and c is the
        /// reverse flag handed to the comparison.
        /// </summary>
        static void SortFragments(List<TextFragment> a, double b, bool c) { TextFragment.SortComparison cmp = new TextFragment.SortComparison(b * TextFragment.DefaultLeftRightSortAffinity, c); a.Sort(cmp.Compare); }

        /// <summary>
        /// Parses the XML of page n, adding its text operators to pageOperators and linking them to
        /// clip states and text objects as they nest.
        /// </summary>
        void ReadPage(int n, PageContents.PageXmlData xmlData)
        {
            TextReader textReader = null;
            XmlReader reader = null;

            try
            {
                // Fragment conformance allows several top-level nodes. Skipping whitespace and
                // comments lets each Read land on the element or text nodes that the branches
                // below test for.
                textReader = xmlData.Svg.NewTextReader();
                XmlReaderSettings readerSettings = new XmlReaderSettings();
                readerSettings.ConformanceLevel = ConformanceLevel.Fragment;
                readerSettings.IgnoreWhitespace = true;
                readerSettings.IgnoreComments = true;
                reader = XmlReader.Create(textReader, readerSettings);

                // Read XML
                DrawTextOperator op;
                List<DrawTextOperator> ops = new List<DrawTextOperator>();
                // The list is registered before parsing, so a page without text still has an empty
                // entry.
                pageOperators[n] = ops;
                // Clip paths are keyed by the URL form of their id, the form in which clip
                // elements refer to them.
                Dictionary<string, ClipPath> clipPaths = new Dictionary<string, ClipPath>();
                // Clip states form a stack through Parent: each clip start pushes one, and each
                // clip end pops it.
                ClipState clipState = null;
                XTransform svgToPdf = null;
                bool b;
                ClipPath newClipPath;
                TextObject textObject = null;
                Stack<TextObject> textObjectStack = new Stack<TextObject>();
                HashSet<string> textObjectCommands = textObjects ? new HashSet<string>(WebAlvetor.ABCpdf12.Operations.PageContents.TextObjectCommandList.Split(',')) : null;
                // Group depth tracking is needed only when artifacts or obscured text are hidden.
                Stack<LimitTest> limitTests = (showArtifactText && showObscuredText ? null : new Stack<LimitTest>());
                int artifactDepth = 0, obscuredDepth = 0;
                while (reader.Read())
                {
                    if (reader.Name.Equals(PageContents.SvgElementName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            // The svg transform is inverted to map SVG coordinates back to PDF
                            // space. Only clip paths read after this element receive it.
                            svgToPdf = new XTransform(reader.GetAttribute(PageContents.SvgTransformName));
                            svgToPdf.Invert();
                        }
                    }
                    else if (reader.Name.Equals(PageContents.SvgTextName, StringComparison.InvariantCultureIgnoreCase) && (showArtifactText || artifactDepth == 0) && (showObscuredText || obscuredDepth == 0))
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            op = new DrawTextOperator();
                            op.PageContents = pageContents;
                            op.PageID = xmlData.PageId;
                            op.Trm = reader.GetAttribute(PageContents.SvgMatrixName);
                            op.Tf = reader.GetAttribute(PageContents.SvgFontName);
                            op.Tr = reader.GetAttribute(PageContents.SvgRenderingName);
                            op.fill = reader.GetAttribute(PageContents.SvgFillName);
                            // The colour-space fill is read only when native colours are
                            // requested, so nonStroke is otherwise left as it was.
                            if (nativeColors) op.nonStroke = reader.GetAttribute(PageContents.SvgCsFillName);
                            op.widths1000 = reader.GetAttribute(PageContents.SvgWidths1000Name);
                            op.StreamID = reader.GetAttribute(PageContents.SvgStreamIDName);
                            op.StreamOffset = reader.GetAttribute(PageContents.SvgStreamOffsetName);
                            op.StreamLength = reader.GetAttribute(PageContents.SvgStreamLengthName);
                            op.ClipState = clipState;
                            op.TextObject = textObject;
                            // The node after the text start is either a span element, for text
                            // with several runs, or the text node itself.
                            if (reader.Read())
                            {
                                if (reader.Name.Equals(PageContents.SvgTextSpanName, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    op.TextSpan = new List<DrawTextOperator>();
                                    do
                                    {
                                        // Each span overwrites the matrix, widths, length and text
                                        // on the shared op, and a copy is taken. TextSpanIndex
                                        // comes from the TextSpan count before that copy adds
                                        // itself.
                                        op.Trm = reader.GetAttribute(PageContents.SvgMatrixName);
                                        op.widths1000 = reader.GetAttribute(PageContents.SvgWidths1000Name);
                                        op.textLength = reader.GetAttribute(PageContents.SvgTextLengthName);
                                        op.TextSpanIndex = op.TextSpan.Count;
                                        op.RawText = reader.ReadString();
                                        DrawTextOperator top = new DrawTextOperator(op);
                                        top.TextSpan.Add(top);
                                        ops.Add(top);
                                        if (textObject != null)
                                            textObject.TextOperators.Add(top);
                                    }
                                    while (reader.ReadToNextSibling(PageContents.SvgTextSpanName));
                                }
                                else
                                {
                                    // Plain text is taken directly from the text node's value.
                                    op.RawText = reader.Value;
                                    ops.Add(op);
                                    if (textObject != null)
                                        textObject.TextOperators.Add(op);
                                }
                            }
                        }
                    }
                    else if (reader.Name.Equals(PageContents.SvgClipPathName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            ClipPath clipPath = new ClipPath();
                            clipPath.PageContents = pageContents;
                            clipPath.PageID = xmlData.PageId;
                            clipPath.SvgToPdfTransform = svgToPdf;
                            clipPath.ID = reader.GetAttribute(PageContents.SvgIDName);
                            reader.Read();
                            // Clip elements nested inside the clip path definition are skipped:
                            // each is read through to the next clip-named node, its end, and then
                            // past it.
                            while (reader.Name.Equals(PageContents.SvgClipName, StringComparison.InvariantCultureIgnoreCase))
                            {
                                reader.Read(); // start
                                while (!reader.Name.Equals(PageContents.SvgClipName, StringComparison.InvariantCultureIgnoreCase))
                                    reader.Read(); // end
                                reader.Read(); // clip
                            }
                            // After the skipping, the reader stands on the path element, whose d
                            // and transform attributes define the clip.
                            clipPath.Path = reader.GetAttribute(PageContents.SvgDName);
                            clipPath.Transform = reader.GetAttribute(PageContents.SvgTransformName);
                            reader.Read(); // end
                            // A later clip path with the same id replaces the earlier one.
                            clipPaths[PageContents.MakeURL(clipPath.ID)] = clipPath;
                        }
                    }
                    else if (reader.Name.Equals(PageContents.SvgClipName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            string id = reader.GetAttribute(PageContents.SvgClipPathIDName);

                            // An unknown id gets an empty ClipPath, so each start still pushes one
                            // state and keeps the stack balanced with its end.
                            clipPaths.TryGetValue(id, out newClipPath);
                            if (newClipPath == null)
                                newClipPath = new ClipPath();

                            clipState = new ClipState(clipState);
                            clipState.ClipPath = newClipPath;
                        }
                        else if (reader.NodeType == XmlNodeType.EndElement && clipState != null)
                        {
                            clipState = clipState.Parent;
                        }
                    }
                    else if (textObjects || limitTests != null)
                    {
                        // Group elements carry both the text object markers and the artifact and
                        // obscured markers, so only they are examined here.
                        if (reader.Name.Equals(PageContents.SvgGroupName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (reader.NodeType == XmlNodeType.Element)
                            {
                                string id = reader.GetAttribute(PageContents.SvgIDName);
                                if (id != null)
                                {
                                    if (textObjects)
                                    {
                                        // One group id opens a text object, and another marks a
                                        // command group that closes one.
                                        bool isTextObjectGroup = id == PageContents.SvgGroupTextObjectID;
                                        b = id == PageContents.SvgGroupCommandID;

                                        // add implicit shapes for text
                                        bool impliedEndTextAsPath = false;
                                        // Inside an open text object, a command that is not in
                                        // TextObjectCommandList closes it implicitly, and
                                        // EndTextImplicit records that.
                                        if (!b && textObject != null)
                                        {
                                            string command = PageContents.GetCommand(id);
                                            b = !textObjectCommands.Contains(command);
                                            impliedEndTextAsPath = b;
                                        }

                                        if (isTextObjectGroup || b)
                                        {
                                            string streamId = reader.GetAttribute(PageContents.SvgStreamIDName);
                                            string streamOffset = reader.GetAttribute(PageContents.SvgStreamOffsetName);
                                            if (isTextObjectGroup)
                                            {
                                                // A text object opened while another is open pushes
                                                // the outer one, so nesting is kept.
                                                if (textObject != null)
                                                    textObjectStack.Push(textObject);
                                                textObject = new TextObject();
                                                textObject.StreamID = streamId;
                                                textObject.StreamOffsetStart = streamOffset;
                                            }
                                            else
                                            {
                                                // A close with no current object pops the enclosing
                                                // pushed object and closes it. With nothing to pop,
                                                // continue also skips the depth tracking below for
                                                // this group.
                                                if (textObject == null)
                                                {
                                                    if (textObjectStack.Count <= 0) continue;
                                                    textObject = textObjectStack.Pop();
                                                }
                                                textObject.StreamOffsetEnd = streamOffset;
                                                textObject.EndTextImplicit = impliedEndTextAsPath;
                                                textObject = null;
                                            }
                                        }
                                    }
                                    if (limitTests != null)
                                    {
                                        // An id ending in the artifact or obscured begin suffix
                                        // opens a group. Artifact depth rises only if the id
                                        // starts with the artifact id, and obscured depth rises
                                        // only when that holds and the id also contains the
                                        // obscured id.
                                        bool showArtifact = id.EndsWith(PageContents.SvgGroupArtifactBegin);
                                        bool showObscured = id.EndsWith(PageContents.SvgGroupObscuredBegin);
                                        bool isKnownShape = id.EndsWith(PageContents.SvgGroupShapeEnd);
                                        if (showArtifact || showObscured)
                                        {
                                            artifactDepth += (
                                                showArtifact = id.StartsWith(PageContents.SvgGroupArtifactID)
                                                ) ? 1 : 0;
                                            obscuredDepth += (
                                                showObscured = showArtifact && id.Contains(PageContents.SvgGroupObscuredID)
                                                ) ? 1 : 0;
                                            limitTests.Push(new LimitTest(showArtifact, showObscured));
                                        }
                                        else if (isKnownShape && limitTests.Count > 0)
                                        {
                                            LimitTest test = limitTests.Pop();
                                            if (test.isArtifact) artifactDepth--;
                                            if (test.isObscured) obscuredDepth--;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // Both readers are released even when parsing throws.
                if (reader != null)
                    reader.Close();
                if (textReader != null)
                    textReader.Dispose();
            }
            return;
        }
        /// <summary>
        /// Iterate over the fragments on the page.
        /// </summary>
        public IList<TextFragment> Select(int startIndex, int length)
        {
            // Works only on fragments cached by a previous GetText call.
            if (textFragments == null) throw WebAlvetor.ABCpdf14.PDFException.Create("No text loaded.");

            TextFragment frag = new TextFragment();
            frag.StartPos = startIndex;
            // A binary search by StartPos, which assumes the list is ordered by StartPos;
            // Concatenate keeps that order, re-sorting after bidi. The loop below steps back so
            // that a fragment starting before startIndex but running into the range is included.
            int index = textFragments.BinarySearch(frag, new FragmentStartPosComparer());
            if (index < 0) index = ~index;
            if (index >= textFragments.Count) index = textFragments.Count - 1;
            while (index > 0 && textFragments[index].StartPos >= startIndex)
                index--;

            List<TextFragment> ret = new List<TextFragment>();
            for (int xi = index; xi < textFragments.Count; xi++)
            {
                // A fragment whose successor also starts before startIndex ends before the range,
                // so it is skipped.
                if (xi + 1 < textFragments.Count && textFragments[xi + 1].StartPos < startIndex)
                    continue;
                TextFragment fg = textFragments[xi];
                int fgStart = fg.StartPos;
                // A fragment starting exactly at the end of the range still gets past this check,
                // but its trimmed length works out to 0 and it is skipped below.
                if (fgStart > startIndex + length)
                    break;
                // Worked example: startIndex 10, length 5, and a fragment with StartPos 8,
                // DrawTextLength 6 and DrawTextStartPos 0 give length0 2, length2 4 and subStart
                // 2. The next fragment, at StartPos 14, gives length0 -4, which becomes length1 1
                // and length0 0, so it contributes 1 character.
                int length0 = startIndex - fgStart;
                int length1 = length0 + length - length0;
                if (length0 < 0) { length1 += length0; length0 = 0; }
                int n4 = fg.DrawTextLength - length0, length2 = Math.Min(length1, n4);
                int subStart = length0 + fg.DrawTextStartPos;
                if (length2 <= 0)
                    continue;
                // A new sub-fragment is made only when trimming changes the start or length;
                // otherwise the cached instance is returned.
                if (subStart != fg.DrawTextStartPos || length2 != fg.DrawTextLength)
                    fg = new TextFragment(fg, subStart, length2);
                ret.Add(fg);
            }
            return ret;
        }
        /// <summary>
        /// Group fragments together, ready for output at various levels of detail.
        /// </summary>
        public IList<TextGroup> Group(IList<TextFragment> fragments)
        {
            // The first fragment, and each one that joins its predecessor with LineEnd, starts a
            // new group. Any other join appends the fragment to the last group with that join
            // type.
            List<TextGroup> groups = new List<TextGroup>();
            TextFragment prevFrag = null;
            bool bidi = Direction != default(XTextStyle.DirectionType);
            foreach (TextFragment frag in fragments)
            {
                TextFragment.JoinType jt = prevFrag == null ? TextFragment.JoinType.LineEnd : TextFragment.GetJoin(prevFrag, frag, wordAffinity, tabAffinity, tabChar, bidi);
                TextGroup tg;
                if (jt != TextFragment.JoinType.LineEnd)
                    groups[groups.Count - 1].AddTextFragment(jt, frag, tabChar);
                else
                {
                    tg = new TextGroup();
                    tg.AddTextFragment(TextFragment.JoinType.None, frag, tabChar);
                    groups.Add(tg);
                }
                prevFrag = frag;
            }
            return groups;
        }

        internal string Concatenate(List<TextFragment> matches)
        {
            // The substitution range is recomputed on every call, so edits to Substitutions take
            // effect.
            SubstituteInit();
            WebAlvetor.ABCpdf14.Internal.Bidi bidi;
            StringBuilder sb = new StringBuilder();
            bidi = null;
            if (Direction != default(XTextStyle.DirectionType))
            {
                // Bidi writes into the same StringBuilder and collects in StartPositions each
                // fragment's start after reordering.
                bidi = new ABCpdf14.Internal.Bidi(ABCpdf14.Internal.Bidi.ConversionType.GlyphsToChars, (Direction == XTextStyle.DirectionType.LeftToRight ? WebAlvetor.ABCpdf14.Internal.Bidi.Direction.LeftToRight : WebAlvetor.ABCpdf14.Internal.Bidi.Direction.RightToLeft));
                bidi.Text = sb;
                bidi.StartPositions = new List<int>();
            }
            string thisText;
            int n; bool minus = false;
            TextFragment prevFrag = null;
            minus = false;
            foreach (TextFragment tf1 in matches)
            {
                thisText = Substitute(tf1.Text);
                TextFragment.JoinType jt = tf1.Join(prevFrag, wordAffinity, tabAffinity, tabChar, bidi != null);
                bool removeHyphens = false;
                // Hyphen removal applies at a line end when the previous raw text ends in '-' that
                // is either alone or follows a letter. For example, "inter-" and "national" become
                // "international": the last character of sb is deleted and the join becomes None.
                if (bidi == null && hyphenation && jt == TextFragment.JoinType.LineEnd)
                {
                    string str = prevFrag.RawText.Normalize();
                    if (str.EndsWith("-", StringComparison.Ordinal))
                        if (str.Length <= 1 || Char.IsLetter(str[str.Length - 2]))
                            removeHyphens = true;
                }
                if (removeHyphens) { sb.Length--; jt = TextFragment.JoinType.None; }
                // minus means the previous fragment continued a dehyphenated word. If this
                // fragment does not join it directly, the word has ended, and the line break that
                // was consumed is restored as LineEnd.
                if (minus && (minus && jt != TextFragment.JoinType.None))
                {
                    jt = TextFragment.JoinType.LineEnd;
                    minus = false;
                }
                // Still inside the joined word, the first whitespace in this fragment marks where
                // the word ends. The text before it is appended, the whitespace is dropped, and a
                // line end goes before the rest; for example, "national law" appends "national"
                // and then a line end before "law".
                if (minus)
                    for (n = 0; n < thisText.Length; n++)
                        if (Char.IsWhiteSpace(thisText[n]))
                        { // if we'v got some white space, something's obviously added it
                            sb.Append(thisText, 0, n);
                            thisText = thisText.Substring(n + 1, thisText.Length - n - 1);
                            jt = TextFragment.JoinType.LineEnd;
                            minus = false;
                            break; // break out of for loop
                        }                
                
                // The join string is written before the text and StartPos is taken after it, so
                // StartPos points at the fragment's first character.
                sb.Append(TextFragment.GetJoinString(jt, tabChar));
                tf1.StartPos = sb.Length;
                // Carriage returns and line feeds inside a fragment's text are written as U+2028
                // line separators.
                string thisText0 = thisText.Replace('\r', '\u2028').Replace('\n', '\u2028');
                if (bidi != null) 
                    bidi.Append(thisText0);
                else
                    sb.Append(thisText0);
                // The flag carries over to the next fragment, which then checks whether the
                // dehyphenated word continues.
                if (removeHyphens)
                    minus = true;
                prevFrag = tf1;
            }
            if (bidi != null)
            {
                bidi.Flush();
                // The reordered start positions are copied back by index, and the list is sorted
                // by StartPos so that Select's binary search stays valid.
                for (int i = 0; i < bidi.StartPositions.Count; i++) matches[i].StartPos = bidi.StartPositions[i];
                matches.Sort((a, b) => a.StartPos.CompareTo(b.StartPos));
            }
            return sb.ToString();
        }

        internal void SubstituteInit()
        {
            // Without a table, the range fields keep their old values, and Substitute returns
            // early anyway.
            if (substitutions == null) return;
            // An empty table leaves substituteMin at char.MaxValue and substituteMax at 0, so no
            // character falls in the range.
            substituteMin = char.MaxValue; char fileName;
            substituteMax = (char)0;
            foreach (KeyValuePair<char, string> item in substitutions)
            {
                if ((fileName = item.Key) < this.substituteMin) this.substituteMin = fileName;
                if (item.Key > this.substituteMax) this.substituteMax = item.Key;
            }
        }
        internal string Substitute(string text)
        {
            if (substitutions == null) return text;
            int n;
            bool substitute = false;
            string s = text;
            // A quick scan for any character within the key range. For the default table, plain
            // ASCII text such as "abc" never qualifies and is returned as it is.
            for (n = 0; n < s.Length; n++)
            {
                char c = s[n];
                substitute = (c >= substituteMin && c <= substituteMax);
                if (substitute) break;
            }
            // One hit triggers a replace for every entry, applied in the dictionary's order. A
            // character inside the range that is not a key causes only this extra pass.
            if (substitute)
                foreach (KeyValuePair<char, string> item in substitutions)
                    if (item.Value.Length == 1)
                        text = text.Replace(item.Key, item.Value[0]);
                    else
                        text = text.Replace(item.Key.ToString(), item.Value);
            return text;
        }
    }
}
