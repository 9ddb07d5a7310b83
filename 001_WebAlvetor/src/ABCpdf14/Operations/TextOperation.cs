/*
 * Extracts a document's text in reading order and maps output character positions back to the
 * fragments that drew them. MakeXmlList reads each page's rendered XML from PageContents.PageXml
 * into DrawTextOperator lists keyed by page, tracking clip groups, text objects and artifact or
 * obscured marked sections as it goes. GetTextFromContents turns those operators into
 * TextFragments, filtered by the selected pages and rectangles and by clipping, and optionally
 * reorders them. Concatenate joins the fragments with space, tab or line-end strings, applying
 * substitutions, dehyphenation and bidi, and stamps each fragment's StartPos. Select relies on
 * those StartPos values, so GetText must run before it. Several setters set textFragments to null
 * so that the next GetText rebuilds them.
 */
namespace WebAlvetor.ABCpdf14.Operations {
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.Drawing;
using WebAlvetor.ABCpdf14.Atoms;
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using static WebAlvetor.ABCpdf14.Operations.PageContents;

/// <summary>
/// Operation to analyse and extract the text in a document.
/// </summary>
[Category("Component"), Description("Operation to analyse and extract the text in a document.")]
public sealed class TextOperation {
    /// <summary>
    /// Supplies the per-page XML that text is read from; it can be replaced through the
    /// PageContents property.
    /// </summary>
    private PageContents pageContents;
    /// <summary>
    /// Keyed by character in a SortedList, so Substitute walks the keys in ascending character
    /// order; the whole map can be replaced or set to null through Substitutions.
    /// </summary>
    private IDictionary<char, string> substitutions = new SortedList<char, string>();
    /// <summary>
    /// Filled lazily on the first GetTextFromContents and keyed by page number; SortedDictionary
    /// makes fragment building walk pages in ascending order.
    /// </summary>
    private SortedDictionary<int, List<DrawTextOperator>> textOperatorsByPage;
    /// <summary>
    /// Fragments from the last extraction, with StartPos set by Concatenate; null means they must
    /// be rebuilt, and Select throws while it is null.
    /// </summary>
    private List<TextFragment> textFragments;
    /// <summary>
    /// The rectangles and pages passed to the last GetText, kept so a repeat call with the same
    /// selection can reuse textFragments.
    /// </summary>
    private XRect[] selectedRects;
    private int[] selectedPages;
    private XTextStyle.DirectionType direction;
    /// <summary>
    /// Multiplies the taller fragment's height in GetJoin: with heights of 10, a horizontal gap
    /// above 1.5 gives a Space join.
    /// </summary>
    private double wordAffinity = .15;
    /// <summary>
    /// A gap above height times this gives a Tab join when tabChar is not a space; GetJoin also
    /// compares it, times 1000, with the width of a space glyph at a fragment edge.
    /// </summary>
    private double tabAffinity = 1.0;
    /// <summary>
    /// A value of ' ' turns off Tab joins in GetJoin, so wide gaps become Space joins.
    /// </summary>
    private char tabChar = ' ';
    private bool hyphenation = true;
    private bool showClippedText = true;
    /// <summary>
    /// Zero means clipping and selection are tested at one centre point per character; any other
    /// value makes GetTextFromContents test four corners of a box per character.
    /// </summary>
    private double clippedTextTolerance;
    private bool showArtifactText = true;
    private bool showObscuredText = true;
    private bool textObjects;
    private bool nativeColors;
    /// <summary>
    /// Lowest and highest substitution keys, set by SubstituteInit so Substitute can skip text with
    /// no character in that range.
    /// </summary>
    private char substituteMin;
    private char substituteMax;
    /// <summary>
    /// TextOperation constructor.
    /// </summary>
    [Category("Settings"), Description("TextOperation constructor.")]
    public TextOperation(Doc doc) {
        // Images are neither included nor externalised, and inline image and non-clipping path
        // operators are dropped; clipping paths stay because they feed the ClipState built in
        // MakeXmlList.
        pageContents = new PageContents(doc);
        pageContents.ExternalizeImages = false;
        pageContents.IncludeImages = false;
        pageContents.ExcludeInlineImageOperators = true;
        pageContents.ExcludeNonClippingPathOperators = true;

        // Default map: typographic single quotes and primes become an apostrophe, double ones a
        // double quote, hyphen and dash variants a hyphen-minus, and the ligature presentation
        // forms their letter sequences.
        substitutions.Add('\u2018', "'");
        substitutions.Add('\u2019', "'");
        substitutions.Add('\u201A', "'");
        substitutions.Add('\u201B', "'");
        substitutions.Add('\u2032', "'");
        substitutions.Add('\u2035', "'");
        substitutions.Add('\u201C', "\"");
        substitutions.Add('\u201D', "\"");
        substitutions.Add('\u201E', "\"");
        substitutions.Add('\u201F', "\"");
        substitutions.Add('\u2033', "\"");
        substitutions.Add('\u2036', "\"");
        substitutions.Add('\u2010', "-");
        substitutions.Add('\u2011', "-");
        substitutions.Add('\u2012', "-");
        substitutions.Add('\u2013', "-");
        substitutions.Add('\u2014', "-");
        substitutions.Add('\u2015', "-");
        substitutions.Add('\uFB00', "ff");
        substitutions.Add('\uFB01', "fi");
        substitutions.Add('\uFB02', "fl");
        substitutions.Add('\uFB03', "ffi");
        substitutions.Add('\uFB04', "ffl");
        substitutions.Add('\uFB05', "st");
        substitutions.Add('\uFB06', "st");
    }
    /// <summary>
    /// This is the PageContents object associated with this text operation. The contents are set/reset when an Add or Remove method is called. <see cref="WebAlvetor.ABCpdf14.Operations.PageContents"/>
    /// </summary>
    public PageContents PageContents {
        get { return pageContents; }
        set { pageContents = value; }
    }
    /// <summary>
    /// Extracts the text of the document's current page in one call, with annotations optional, no
    /// flattening, and obscured artifact text left out.
    /// </summary>
    internal static string GetPageText(Doc doc, bool includeAnnotations) {
        TextOperation to = new TextOperation(doc) {
            PageContents = { Flatten = false, IncludeAnnotations = includeAnnotations },
            ShowObscuredText = false
        };
        to.PageContents.AddPages(doc.PageNumber);
        return to.GetText();
    }
    /// <summary>
    /// Tells whether clipped text should be included in the analysis. Later calls to GetText and Select will reflect this setting.
    /// </summary>
    public bool ShowClippedText {
        get { return showClippedText; }
        set {
            // A change drops the cached fragments because the clip filter in GetTextFromContents
            // depends on this flag.
            if (showClippedText != value)
                textFragments = null;
            showClippedText = value;
        }
    }
    /// <summary>
    /// Controls what proportions of character geometry should be used to assess clipping. Lower values will increase the volume of observed clipped text. Higher values will decrease it. Later the call to GetText or Select will reflect this setting.
    /// </summary>
    public double ClippedTextTolerance {
        get { return clippedTextTolerance; }
        set { clippedTextTolerance = value; }
    }
    /// <summary>
    /// Tells whether text deemed to be Artifacts should be included in the analysis. Later calls to GetText and Select will reflect this setting.
    /// </summary>
    public bool ShowArtifactText {
        get { return showArtifactText; }
        set { showArtifactText = value; }
    }
    /// <summary>
    /// Tells whether text deemed to be hidden by other significant content on the page should be included in the analysis. Later calls to GetText and Select will reflect this setting.
    /// </summary>
    public bool ShowObscuredText {
        get { return showObscuredText; }
        set { showObscuredText = value; }
    }
    /// <summary>
    /// Sets the word affinity. If the position of successive characters is within the proportion of their average width specified by the word affinity value, they are considered to be part of the same word. Otherwise, a space is inserted.
    /// </summary>
    public double WordAffinity {
        get { return wordAffinity; }
        set { wordAffinity = value; }
    }
    /// <summary>
    /// Sets the tab affinity. If the position of successive characters is within the proportion of their average width specified by the tab affinity value, they are considered to be part of the same field (cell or table column for example). Otherwise, a tab character is inserted.
    /// </summary>
    public double TabAffinity {
        get { return tabAffinity; }
        set {
            // A change drops the cached fragments so the next GetText rebuilds them.
            if (tabAffinity != value)
                textFragments = null;
            tabAffinity = value;
        }
    }
    /// <summary>
    /// Controls the insertion of tabs in the text when successive characters are beyond the tab-space range and are not within the word affinity range of each other.
    /// </summary>
    public char TabChar {
        get { return tabChar; }
        set {
            // A change drops the cached fragments so the next GetText rebuilds them.
            if (tabChar != value)
                textFragments = null;
            tabChar = value;
        }
    }
    /// <summary>
    /// Tells whether text which contains an artificial hyphenation should have that removed.
    /// </summary>
    public bool Hyphenation {
        get { return hyphenation; }
        set { hyphenation = value; }
    }
    /// <summary>
    /// Controls the text direction used when calling GetText.
    /// </summary>
    public XTextStyle.DirectionType Direction {
        get { return direction; }
        set { direction = value; }
    }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal bool TextObjects {
        get { return textObjects; }
        set {
            // A change drops the cached fragments so the next GetText rebuilds them; the flag also
            // decides whether MakeXmlList groups operators into TextObjects.
            if (textObjects != value)
                textFragments = null;
            textObjects = value;
        }
    }
    /// <summary>
    /// Renders a page's text, optionally limiting the text retrieved to an array of supplied areas.
    /// </summary>
    public string GetText() {
        return GetText(null, null);
    }
    /// <summary>
    /// Renders a page's text, optionally limiting the text retrieved to the specified area of the specified page.
    /// </summary>
    public string GetText(XRect rect, int pageNumber) {
        return GetText(rect == null ? null : new XRect[] { rect }, new int[] { pageNumber });
    }
    /// <summary>
    /// Renders a page's text, optionally limiting the text retrieved to the specified areas of the specified pages.
    /// </summary>
    public string GetText(XRect[] rects, int[] pageNumbers) {
        // Compares the requested selection with the previous one; a null array and an empty array
        // count as the same, so passing an empty array after null keeps the cache and stores null.
        int i;
        bool rectsSame = true;
        bool pagesSame = true;
        if (rects != null || selectedRects != null) {
            int rectInLength = this.selectedRects == null ? 0 : this.selectedRects.Length;
            int rectOutLength = rects == null ? 0 : rects.Length;
            rectsSame = (rectInLength == rectOutLength);
            if (rectsSame) {
                for (i = 0; i < rectInLength; i++) {
                    // Rectangles match when they are the same object or Equals holds; the order
                    // must also match, so the same rectangles in a different order count as a new
                    // selection.
                    rectsSame = (ReferenceEquals(this.selectedRects[i], rects[i]) || this.selectedRects[i].Equals(rects[i]));
                    if (!rectsSame) break;
                }
            }
            if (rectsSame && rectOutLength == 0) rects = null;
        }
        if (pageNumbers != null || this.selectedPages != null) {
            int pageInLength = this.selectedPages == null ? 0 : this.selectedPages.Length;
            int pageOutLength = pageNumbers == null ? 0 : pageNumbers.Length;
            pagesSame = (pageInLength == pageOutLength);
            if (pagesSame) {
                for (i = 0; i < pageInLength; i++) {
                    pagesSame = (this.selectedPages[i] == pageNumbers[i]);
                    if (!pagesSame) break;
                }
            }
            if (pagesSame && pageOutLength == 0) pageNumbers = null;
        }
        // A changed selection stores the new one and drops the cached fragments; the substitution
        // bounds are zeroed, and Concatenate sets them again through SubstituteInit.
        if (!rectsSame || !pagesSame) {
            this.selectedRects = rects;
            this.selectedPages = pageNumbers;
            this.textFragments = null;
            this.substituteMin = '\x0';
            this.substituteMax = '\x0';
        }
        return GetTextFromContents();
    }
    /// <summary>
    /// Toggles whether native color information on colored text should be included.
    /// </summary>
    public bool NativeColors {
        get { return nativeColors; }
        set { nativeColors = value; }
    }
    /// <summary>
    /// Selects a collection of TextFragments, where each fragment represents a geometrically aligned, contiguous selection of text from the original source document containg the selected characters.
    /// </summary>
    public IList<TextFragment> Select(int startIndex, int length) {
        // Needs fragments with StartPos values, which only exist after GetText has run.
        if (this.textFragments == null) throw PDFException.Create(am.bkj(1512984075));
        // A bare fragment carrying only StartPos, used as the search key for
        // FragmentStartPosComparer.
        TextFragment key = new TextFragment();
        key.StartPos = startIndex;
        int i = this.textFragments.BinarySearch(key, new FragmentStartPosComparer());
        // A miss returns the complement of the insertion point, which is recovered here and
        // clamped to the last fragment.
        if (i < 0) i = ~i;
        if (i >= this.textFragments.Count) i = this.textFragments.Count - 1;
        // Walks back to the nearest fragment that starts before startIndex. Example: StartPos
        // values 0, 5 and 10 with startIndex 7 give insertion point 2; 10 is not below 7, so i
        // becomes 1, whose StartPos 5 ends the walk.
        while (i > 0) {
            if (this.textFragments[i].StartPos < startIndex) break;
            i--;
        }
        List<TextFragment> resultList = new List<TextFragment>();
        if (i >= 0) {
            for (int j = i; j < this.textFragments.Count; j++) {
                // Skips a fragment whose successor still starts before startIndex, since that
                // successor reaches the range sooner.
                if (j + 1 >= this.textFragments.Count || this.textFragments[j + 1].StartPos >= startIndex) {
                    TextFragment frag = this.textFragments[j];
                    int fragStartPos = frag.StartPos;
                    // Fragments are in StartPos order, so the first one starting past the
                    // requested end ends the scan.
                    if (fragStartPos > startIndex + length) break;
                    // Converts the request into fragment-relative terms: a negative offset means
                    // the fragment starts inside the range, so the length shrinks by the gap.
                    // Example: startIndex 7 and length 6 against a fragment at StartPos 10 give
                    // offset -3, leaving 3 characters from offset 0.
                    int reqStartOffset = startIndex - fragStartPos;
                    int reqLength = (reqStartOffset + length) - reqStartOffset;
                    if (reqStartOffset < 0) {
                        reqLength += reqStartOffset;
                        reqStartOffset = 0;
                    }
                    // Clamps to the characters the fragment holds. Example: StartPos 5 and
                    // DrawTextLength 4 with startIndex 7 give offset 2, so 2 characters remain and
                    // useStart is DrawTextStartPos + 2.
                    int fragAvailableLength = frag.DrawTextLength - reqStartOffset;
                    int useLength = Math.Min(reqLength, fragAvailableLength);
                    int useStart = reqStartOffset + frag.DrawTextStartPos;
                    if (useLength > 0) {
                        // Only a partial range makes a new fragment, whose rectangle is then
                        // recomputed for the narrower substring; a full match reuses the cached
                        // fragment.
                        if (useStart != frag.DrawTextStartPos || useLength != frag.DrawTextLength) {
                            frag = new TextFragment(frag, useStart, useLength);
                        }
                        resultList.Add(frag);
                    }
                }
            }
        }
        return resultList;
    }
    /// <summary>
    /// Generates a collection of TextGroups from the supplied collection of TextFragments.
    /// </summary>
    public IList<TextGroup> Group(IList<TextFragment> fragments) {
        // The first fragment always opens a group, and each later fragment joins the last group
        // unless GetJoin reports LineEnd.
        List<TextGroup> textGroupList = new List<TextGroup>();
        // Holds the most recent fragments on the current line; GetJoin against this list returns
        // the smallest join over all of them, stopping early at None.
        CircularList<TextFragment> previous = new CircularList<TextFragment>(2);
        // A non-zero direction makes GetJoin measure the gap from whichever fragment lies further
        // left.
        bool bidi = (this.direction != 0);
        foreach (TextFragment tf in fragments) {
            TextFragment.JoinType join = (previous.Count == 0) ? TextFragment.JoinType.LineEnd : TextFragment.GetJoin(previous, tf, this.wordAffinity, this.tabAffinity, this.tabChar, bidi);
            if (join != TextFragment.JoinType.LineEnd) {
                textGroupList[textGroupList.Count - 1].AddTextFragment(join, tf, this.tabChar);
            } else {
                TextGroup textGroup = new TextGroup();
                textGroup.AddTextFragment(TextFragment.JoinType.None, tf, this.tabChar);
                textGroupList.Add(textGroup);
                // A new group starts a fresh history; the fragment that opened it is added just
                // below.
                previous.Clear();
            }
            AddToPrevious(previous, tf);
        }
        return textGroupList;
    }
    internal string GetTextFromContents() {
        // Fails when PageContents has been set to null.
        if (this.pageContents == null) throw PDFException.Transcode(new NullReferenceException(am.bkj(1512972541)), true);
        // Built on first use from all pages in PageXml; no code here sets it back to null.
        if (textOperatorsByPage == null) {
            textOperatorsByPage = new SortedDictionary<int, List<DrawTextOperator>>();
            foreach (KeyValuePair<int, PageContents.PageXmlData> kvp in pageContents.PageXml)
                MakeXmlList(kvp.Key, kvp.Value);
        }
        if (this.textFragments == null) {
            // Null means every page is selected.
            var pageNumbers = (selectedPages != null ? new HashSet<int>(selectedPages) : null);
            this.textFragments = new List<TextFragment>();
            bool wantAll = (selectedRects == null || selectedRects.Length == 0);
            // With no rectangles and clipped text wanted, no geometry is tested: each operator on
            // a selected page becomes one whole fragment.
            if (wantAll && ShowClippedText) {
                foreach (var item in textOperatorsByPage) {
                    if (pageNumbers == null || pageNumbers.Contains(item.Key)) {
                        foreach (DrawTextOperator to in item.Value) {
                            TextFragment tf2 = new TextFragment(to);
                            this.textFragments.Add(tf2);
                        }
                    }
                }
            } else {
                // With a non-zero tolerance, each character is tested as a box instead of a point.
                // Example: tolerance 0.2 gives a band of 0.1, so x runs from 0.4 to 0.6 of the
                // character width and y from about 0.2 to 0.4 in text space.
                bool bandOn = Math.Abs(this.clippedTextTolerance) > .0001;
                double cx0t = 0d, cx1t = 1d, cx0r = 0d, cx1r = 0d;
                if (bandOn) {
                    double band = this.clippedTextTolerance * .5;
                    cx1t = .3f - band;
                    cx1r = .3f + band;
                    cx0t = .50 - band;
                    cx0r = .50 + band;
                }
                foreach (var item in textOperatorsByPage) {
                    if (pageNumbers == null || pageNumbers.Contains(item.Key)) {
                        foreach (DrawTextOperator to in item.Value) {
                            // Empty operators are skipped, which also keeps the per-character
                            // division below from dividing by zero.
                            if (to.RawText.Length == 0) continue;
                            // Clipping can be ignored when clipped text is wanted or when the
                            // operator was drawn outside any clip group.
                            bool wantClipped = (ShowClippedText || to.ClipState == null);
                            TextFragment tf = new TextFragment(to);
                            bool anyRectInside = wantAll;
                            bool toInside = wantAll;
                            if (!wantAll) {
                                // A rectangle that intersects the fragment marks it as a
                                // candidate; the search stops at the first rectangle that fully
                                // contains it.
                                foreach (XRect rect in selectedRects) {
                                    if (rect != null && rect.IntersectsWith(tf.Rect)) {
                                        anyRectInside = true;
                                        toInside = rect.Contains(tf.Rect);
                                        if (toInside) break;
                                    }
                                }
                            }
                            if (!anyRectInside) continue;
                            // A fully contained fragment whose clipping doesn't matter is kept
                            // whole, without the per-character tests.
                            if (toInside && wantClipped) {
                                this.textFragments.Add(tf);
                                continue;
                            }
                            PointV[] points = (bandOn ? tf.GetCharacterCenterAreas(cx0t, cx0r, cx1t, cx1r) : tf.GetCharacterCenterPoints());
                            // One point per character in centre mode and four in box mode; the
                            // fragment covers all of RawText, so the division is exact.
                            int ptsPerChar = points.Length / to.RawText.Length;
                            bool[] mask = new bool[to.RawText.Length];
                            if (wantAll) {
                                for (int i3 = 0; i3 < mask.Length; i3++)
                                    mask[i3] = true;
                            } else {
                                // A character counts as selected when all of its points lie inside
                                // any single rectangle; results for the different rectangles are
                                // ORed into the mask.
                                foreach (XRect or in selectedRects) {
                                    if (or == null) continue;
                                    for (int i1 = 0; i1 < mask.Length; i1++) {
                                        bool insideAll = true;
                                        for (int i2 = 0; i2 < ptsPerChar; i2++) {
                                            PointV pt = points[i1 * ptsPerChar + i2];
                                            insideAll = insideAll && or.Contains(pt.X, pt.Y);
                                            if (!insideAll) break;
                                        }
                                        mask[i1] = mask[i1] | insideAll;
                                    }
                                }
                            }
                            // Where clipping applies, a selected character is dropped if any of
                            // its points falls outside its clip region.
                            if (!wantClipped) {
                                for (int i4 = 0; i4 < mask.Length; i4++) {
                                    if (mask[i4]) {
                                        for (int i2 = 0; i2 < ptsPerChar; i2++) {
                                            mask[i4] = mask[i4] && tf.IsInsideClipRegion(points[i4 * ptsPerChar + i2]);
                                            if (!mask[i4]) break;
                                        }
                                    }
                                }
                            }
                            bool maskHasTrue = false;
                            for (int i5 = 0; i5 < mask.Length; i5++)
                                maskHasTrue = maskHasTrue || mask[i5];
                            if (!maskHasTrue) continue;
                            // Splits the mask into runs of selected characters, each becoming a
                            // sub-fragment. Example: mask T,F,T,T gives fragments (0,1) and (2,2);
                            // the first scan stops on the false entry at 1 and steps back to 0.
                            int reqStart = 0;
                            int last = mask.Length - 1;
                            int loEnd;
                            do {
                                while (reqStart < last && !mask[reqStart])
                                    reqStart++;
                                loEnd = reqStart;
                                while (loEnd < last && mask[loEnd])
                                    loEnd++;
                                if (!mask[loEnd] && loEnd > reqStart)
                                    loEnd--;
                                if (mask[reqStart])
                                    this.textFragments.Add(new TextFragment(to, reqStart, loEnd - reqStart + 1));
                                reqStart = loEnd + 1;
                            }
                            while (reqStart < last);
                        }
                    }
                }
            }
            // Geometric reordering happens only when a direction is set; the last argument is true
            // for any direction other than LeftToRight.
            if (direction != 0)
                Reorder(this.textFragments, 1.0, direction != XTextStyle.DirectionType.LeftToRight);
        }
        // Runs on every call, even with cached fragments, because it builds the output string and
        // stamps each StartPos.
        return Concatenate(this.textFragments);
    }
    /// <summary>
    /// Sorts top to bottom, then along the line by paraDir; fragments with the same top and left
    /// are ordered by whether their text x-axes point the same way, with the sign turned by
    /// rotation, the flag passed in and mirroring.
    /// </summary>
    private static void Reorder(List<TextFragment> fragments, double paraDir, bool dirLeftToRight) {
        fragments.Sort(delegate (TextFragment tf1, TextFragment tf2) {
            int result = tf1.Compare(tf2, paraDir);
            if (result == 0) {
                if (tf1.Rect.Left == tf2.Rect.Left) {
                    double rotateMove = (tf1.IsRotated(dirLeftToRight) ? 1.0 : -1.0) * (dirLeftToRight ? 1.0 : -1.0);
                    if (tf1.TextMatrix.Flip) rotateMove = -rotateMove;
                    result = (tf1.CharacterTransform.BxBy.Dot(tf2.CharacterTransform.BxBy) * rotateMove) > 0 ? 1 : -1;
                } else {
                    result = tf1.Rect.Left < tf2.Rect.Left ? -1 : 1;
                }
            }
            return result;
        });
    }
    /// <summary>
    /// Reads one page's rendered XML in a single forward pass, collecting that page's text
    /// operators while tracking clip nesting, text objects and marked sections.
    /// </summary>
    private void MakeXmlList(int pageNumber, PageContents.PageXmlData pageData) {
        TextReader tr = null;
        XmlReader xr = null;
        try {
            tr = pageData.Svg.NewTextReader();
            XmlReaderSettings xrs = new XmlReaderSettings();
            xrs.ConformanceLevel = ConformanceLevel.Fragment;
            xrs.IgnoreWhitespace = true;
            xrs.IgnoreComments = true;
            xr = XmlReader.Create(tr, xrs);
            List<DrawTextOperator> textOperatorList = new List<DrawTextOperator>();
            // The list is registered for the page before parsing, so the page has an entry even
            // when it has no text.
            this.textOperatorsByPage[pageNumber] = textOperatorList;
            // Keyed as "url(#id)" so a g element's clip-path attribute can be looked up directly.
            Dictionary<string, ClipPath> clipPathsById = new Dictionary<string, ClipPath>();
            // The innermost clip state; each g start pushes a child and each g end returns to the
            // parent, and every text operator takes the current one.
            ClipState parentClipState = null;
            // Inverse of the root svg transform, given to clip paths so their SVG coordinates can
            // be mapped back to PDF space.
            XTransform invSvgMTx = null;
            TextObject currentTextObject = null;
            Stack<TextObject> textObjStack = new Stack<TextObject>();
            // Text-showing commands; when text objects are tracked, any other command inside a
            // text object ends it implicitly.
            var filter = (this.textObjects ? new HashSet<string>("EndText,ShowSpaceText,ShowText,ShowTextLine,ShowTextLineSpacing".Split(',')) : null);
            // Marked-section stack, created only when artifact or obscured text is hidden;
            // nArtifact and nObscured count the open sections of each kind.
            Stack<(bool btop,bool bmc)> stack = null;
            if (!(this.showArtifactText && this.showObscuredText))
                stack = new Stack<(bool,bool)>();
            int nArtifact = 0, nObscured = 0;
            bool bArtifact, bObscured;
            while (xr.Read()) {
                if (xr.Name.Equals("svg", StringComparison.InvariantCultureIgnoreCase)) {
                    if (xr.NodeType == XmlNodeType.Element) {
                        invSvgMTx = new XTransform(xr.GetAttribute("transform"));
                        invSvgMTx.Invert();
                        continue;
                    }
                    if (xr.NodeType == XmlNodeType.EndElement)
                        if (this.textObjects)
                            continue;
                }
                // Each ToUnicode element becomes a text operator unless it lies inside an open
                // section of a kind being hidden.
                if (xr.Name.Equals("ToUnicode", StringComparison.InvariantCultureIgnoreCase)) {
                    if (!this.showArtifactText && nArtifact > 0)
                        continue;
                    if (!this.showObscuredText && nObscured > 0)
                        continue;
                    if (xr.NodeType != XmlNodeType.Element)
                        continue;
                    DrawTextOperator to = new DrawTextOperator() {
                        PageContents = pageContents,
                        PageID = pageData.PageId,
                        Trm = xr.GetAttribute("trm"),
                        Tf = xr.GetAttribute("Tf"),
                        Tr = xr.GetAttribute("Tr"),
                        fill = xr.GetAttribute("fill")
                    };
                    // Native colour operators are read only on request; FontColor and
                    // FontColorSpace prefer them when present.
                    if (this.nativeColors)
                        to.nonStroke = xr.GetAttribute("nonStroke");
                    to.widths1000 = xr.GetAttribute("widths1000");
                    to.StreamID = xr.GetAttribute("objid");
                    to.StreamOffset = xr.GetAttribute("n");
                    to.StreamLength = xr.GetAttribute("l");
                    to.ClipState = parentClipState;
                    to.TextObject = currentTextObject;
                    // The next node is either the text itself or the first of several span
                    // children.
                    if (!xr.Read()) continue;
                    // Each span yields its own operator built from the shared attributes plus that
                    // span's trm, widths and text; TextSpanIndex records its position within the
                    // span list.
                    if (xr.Name.Equals("span", StringComparison.InvariantCultureIgnoreCase)) {
                        to.TextSpan = new List<DrawTextOperator>();
                        do {
                            to.Trm = xr.GetAttribute("trm");
                            to.widths1000 = xr.GetAttribute("widths1000");
                            to.textLength = xr.GetAttribute("textLength");
                            to.TextSpanIndex = to.TextSpan.Count;
                            to.RawText = xr.ReadString();
                            DrawTextOperator to2 = new DrawTextOperator(to);
                            to2.TextSpan.Add(to2);
                            textOperatorList.Add(to2);
                            if (currentTextObject != null)
                                currentTextObject.TextOperators.Add(to2);
                        } while (xr.ReadToNextSibling("span"));
                        continue;
                    }
                    // Without spans, the node value is the whole text of the operator.
                    to.RawText = xr.Value;
                    textOperatorList.Add(to);
                    if (currentTextObject != null)
                        currentTextObject.TextOperators.Add(to);
                    continue;
                }
                // Records the clip path's d and transform, skipping over any g wrappers between
                // clipPath and its path element.
                if (xr.Name.Equals("clipPath", StringComparison.InvariantCultureIgnoreCase)) {
                    if (xr.NodeType == XmlNodeType.Element) {
                        ClipPath cp = new ClipPath() {
                            PageContents = pageContents,
                            PageID = pageData.PageId,
                            SvgToPdfTransform = invSvgMTx,
                            ID = xr.GetAttribute("id")
                        };
                        xr.Read();
                        while (xr.Name.Equals("g", StringComparison.InvariantCultureIgnoreCase)) {
                            xr.Read();
                            while (!xr.Name.Equals("g", StringComparison.InvariantCultureIgnoreCase))
                                xr.Read();
                            xr.Read();
                        }
                        cp.Path = xr.GetAttribute("d");
                        cp.Transform = xr.GetAttribute("transform");
                        xr.Read();
                        clipPathsById["url(#" + cp.ID + ")"] = cp;
                    }
                    continue;
                }
                // Every g start pushes a clip state, with an empty ClipPath when none is
                // referenced, so the matching end element always pops a level.
                if (xr.Name.Equals("g", StringComparison.InvariantCultureIgnoreCase)) {
                    if (xr.NodeType == XmlNodeType.Element) {
                        string id = xr.GetAttribute("clip-path");
                        ClipPath cp = null;
                        if (id != null)
                            clipPathsById.TryGetValue(id, out cp);
                        if (cp == null)
                            cp = new ClipPath();
                        parentClipState = new ClipState(parentClipState) {
                            ClipPath = cp
                        };
                    } else if (xr.NodeType == XmlNodeType.EndElement) {
                        if (parentClipState != null)
                            parentClipState = parentClipState.Parent;
                    }
                    continue;
                }
                // op elements are examined only when text objects are tracked or marked sections
                // are counted.
                if (this.textObjects || stack != null) {
                    if (xr.Name.Equals("op", StringComparison.InvariantCultureIgnoreCase)) {
                        if (xr.NodeType == XmlNodeType.Element) {
                            string type = xr.GetAttribute("n");
                            if (type != null) {
                                if (this.textObjects) {
                                    // A BT nested inside an open object saves the outer one on the
                                    // stack.
                                    bool beginText = (type == "BT"), endText = (type == "ET");
                                    bool endTextImplicit = false;
                                    if (!beginText && !endText && currentTextObject != null && !filter.Contains(PageContents.GetCommand(type))) {
                                        endText = true;
                                        endTextImplicit = true;
                                    }
                                    if (!beginText && !endText)
                                        continue;
                                    string sid = xr.GetAttribute("objid");
                                    string n = xr.GetAttribute("n");
                                    if (beginText) {
                                        if (currentTextObject != null)
                                            textObjStack.Push(currentTextObject);
                                        currentTextObject = new TextObject();
                                        currentTextObject.StreamID = sid;
                                        currentTextObject.StreamOffsetStart = n;
                                    } else {
                                        // An end with no open object resumes a stacked outer
                                        // object to close; with nothing stacked the end is
                                        // ignored.
                                        if (currentTextObject == null) {
                                            if (textObjStack.Count <= 0)
                                                continue;
                                            currentTextObject = textObjStack.Pop();
                                        }
                                        currentTextObject.StreamOffsetEnd = n;
                                        currentTextObject.EndTextImplicit = endTextImplicit;
                                        currentTextObject = null;
                                    }
                                }
                                if (stack != null) {
                                    // TopStart and TopEnd both push; only EMC pops. A section
                                    // counts as artifact when its type starts with ArtifactTop,
                                    // and as obscured only when it is also an artifact and
                                    // contains Obscured.
                                    bool topStart = type.EndsWith("TopStart");
                                    bool topEnd = type.EndsWith("TopEnd");
                                    bool mcEnd = type.EndsWith("EMC");
                                    if (topStart || topEnd) {
                                        bArtifact = type.StartsWith("ArtifactTop");
                                        bObscured = bArtifact && type.Contains("Obscured");
                                        stack.Push((bArtifact, bObscured));
                                        if (bArtifact)
                                            nArtifact++;
                                        if (bObscured)
                                            nObscured++;
                                    } else if (mcEnd && stack.Count > 0) {
                                        var si = stack.Pop();
                                        if (si.btop)
                                            nArtifact--;
                                        if (si.bmc)
                                            nObscured--;
                                    }
                                }
                                continue;
                            }
                        }
                    }
                }
            }
        } finally {
            // Readers are closed even when parsing throws.
            if (xr != null) xr.Close();
            if (tr != null) tr.Dispose();
        }
    }
    /// <summary>
    /// Setting null turns substitution off entirely.
    /// </summary>
    public IDictionary<char, string> Substitutions {
        get { return substitutions; }
        set { substitutions = value;  }
    }
    /// <summary>
    /// Scans for the first character within the key range and performs replacements only if one
    /// exists. With the default map, text entirely below U+2010 comes back unchanged without any
    /// Replace calls.
    /// </summary>
    internal string Substitute(string text) {
        if (substitutions == null) return text;
        int i = 0;
        bool flag = false;
        string textStr = text;
        while (i < textStr.Length) {
            char c = textStr[i];
            flag = (c >= substituteMin && c <= substituteMax);
            if (flag) break;
            i++;
        }
        if (flag) {
            foreach (var kvp in substitutions) {
                // Single-character values use the character overload of Replace; longer ones
                // replace the key as a one-character string.
                if (kvp.Value.Length == 1)
                    text = text.Replace(kvp.Key, kvp.Value[0]);
                else
                    text = text.Replace(kvp.Key.ToString(), kvp.Value);
            }
        }
        return text;
    }
    /// <summary>
    /// An empty map leaves min at 0xFFFF and max at 0, so no character falls in range.
    /// </summary>
    internal void SubstituteInit() {
        if (substitutions == null) return;
        substituteMin = '\xFFFF';
        substituteMax = '\x0';
        foreach (KeyValuePair<char, string> kvp in substitutions) {
            if (kvp.Key < substituteMin) substituteMin = kvp.Key;
            if (kvp.Key > substituteMax) substituteMax = kvp.Key;
        }
    }
    /// <summary>
    /// Builds the output text and records in each fragment's StartPos where its text begins.
    /// </summary>
    internal string Concatenate(List<TextFragment> matches) {
        SubstituteInit();
        Bidi bidi = null;
        StringBuilder builder = new StringBuilder();
        bidi = null;
        // With a direction set, fragment text goes through Bidi, which writes into builder and
        // records start positions applied after Flush.
        if (this.direction != 0) {
            bidi = new Bidi(Bidi.ConversionType.GlyphsToChars, (this.direction == XTextStyle.DirectionType.LeftToRight) ? Bidi.Direction.LeftToRight : Bidi.Direction.RightToLeft);
            bidi.Text = builder;
            bidi.StartPositions = new List<int>();
        }
        string text;
        TextFragment.JoinType join;
        int j;
        // Set after a dehyphenation join; the next join that isn't None becomes a LineEnd, and a
        // None join is instead broken at the next fragment's first whitespace.
        bool brokeLeftOver = false;
        CircularList<TextFragment> previous = new CircularList<TextFragment>(2);
        brokeLeftOver = false;
        foreach (TextFragment tf in matches) {
            text = Substitute(tf.Text);
            join = TextFragment.GetJoin(previous, tf, this.wordAffinity, this.tabAffinity, this.tabChar, (bidi != null));
            bool dehyphenate = false;
            if (bidi == null && hyphenation && join == TextFragment.JoinType.LineEnd && previous.Count > 0) {
                // Dehyphenates only at a line end without bidi, when the last fragment ends with
                // '-' preceded by a letter, or is '-' alone: "inter-" followed by "national" on
                // the next line becomes "international".
                string prev = previous[0].RawText.Normalize();
                if (prev.EndsWith("-", StringComparison.Ordinal) && (prev.Length <= 1 || Char.IsLetter(prev[prev.Length - 2])))
                    dehyphenate = true;
            }
            if (dehyphenate) {
                builder.Length--;
                join = TextFragment.JoinType.None;
            }
            if (brokeLeftOver) {
                if (brokeLeftOver && join != TextFragment.JoinType.None) {
                    join = TextFragment.JoinType.LineEnd;
                    brokeLeftOver = false;
                }
                if (brokeLeftOver) {
                    for (j = 0; j < text.Length; j++)
                        if (Char.IsWhiteSpace(text[j])) {
                            builder.Append(text, 0, j);
                            text = text.Substring(j + 1, text.Length - j - 1);
                            join = TextFragment.JoinType.LineEnd;
                            brokeLeftOver = false;
                            break;
                        }
                }
            }
            builder.Append(TextFragment.GetJoinString(join, this.tabChar));
            // Index of the fragment's first character after its join string; Select
            // binary-searches these values.
            tf.StartPos = builder.Length;
            // Embedded carriage returns and line feeds become U+2028, so a fragment's text keeps
            // its length and adds no CR or LF characters.
            string newText = text.Replace('\r', '\u2028').Replace('\n', '\u2028');
            if (bidi != null)
                bidi.Append(newText);
            else
                builder.Append(newText);
            if (dehyphenate)
                brokeLeftOver = true;
            // A line end resets the history so the next fragment is compared only with fragments
            // on its own line.
            if (join == TextFragment.JoinType.LineEnd)
                previous.Clear();
            AddToPrevious(previous, tf);
        }
        // Start positions come back in the order of matches; the list is then re-sorted
        // geometrically with a positive paragraph direction.
        if (bidi != null && matches.Count > 0) {
            bidi.Flush();
            for (j = 0; j < bidi.StartPositions.Count; j++)
                matches[j].StartPos = bidi.StartPositions[j];
            matches.Sort((tf1, tf2) => { return tf1.Compare(tf2, 1.0); });
        }
        return builder.ToString();
    }
    /// <summary>
    /// Earlier fragments stay in the history only if each is below 90% of the new one's font size.
    /// Example: 10 then 12 keeps both, since 10 is below 10.8; 12 then 10 keeps only the 10, since
    /// 12 is at least 9.
    /// </summary>
    internal static void AddToPrevious(CircularList<TextFragment> previous, TextFragment frag) {
        previous.Add(frag);
        if (previous.Count > 1) {
            int i = previous.Count - 1;
            double min = previous[i].FontSize * .9;
            for (int j = 0; j < i; j++) {
                if (previous[j].FontSize >= min) {
                    previous.Clear();
                    previous.Add(frag);
                    break;
                }
            }
        }
    }
}
}
