/*
 * Turns one laid-out paragraph (its text lines, text runs and drawings) into WordprocessingML
 * elements appended to the exporter's document body. Serialize fixes the order: spacer paragraphs
 * for space above, the paragraph's w:p and w:pPr, spacing and exact line height, tab stops found
 * from wide gaps between runs, paragraph-mark run properties, one run per stretch of text, then
 * spacer paragraphs for space below. State flows between these steps through fields. WriteGlyphs
 * fills fColumns and WriteText reads it. WriteParPr sets fSpaceBelow, which WriteSpaceBelow then
 * consumes. Paragraphs are chained through Previous and Next, which decide first and last
 * handling, and a PageContext passed by ref counts the column breaks already written on the page.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using System.Linq;
using System.Text;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.CommonExporters;
using WebAlvetor.ABCpdf12.Exporters;
using WebAlvetor.ABCpdf12.Fonts;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Internal.Office {

    internal sealed partial class WordParagraph : IDisposable {
        /// <summary>
        /// Twips positions where a wide gap between runs was found, mapped to how often each
        /// occurred; the sorted order lets tab stops be written left to right and lets WriteText
        /// walk them in order.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedDictionary<ulong,int>             fColumns    = new SortedDictionary<ulong,int>();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private WordExporter                            fWordExporter;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XmlElement                              fParagraph;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XmlElement                              fParPr;
        /// <summary>
        /// Paragraph properties of the most recent spacer paragraph; WriteSpaceAbove resets it to
        /// null, so afterwards it can only point to a space-below spacer.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XmlElement                              fLastParPr;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private LayoutParagraph                         fParagraphLayoutInfo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private WordParagraph_Style                     fStyle;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PageLayout                              fPageLayoutInfo;
        /// <summary>
        /// One wrapper per layout text line, in layout order; Top, Height and the line breaks in
        /// WriteText depend on index 0 being the first line.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private WordParagraph_Line[]                    fLayoutLines;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private WordParagraph                           fPrevious;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private WordParagraph                           fNext;
        /// <summary>
        /// Height already written as spacer paragraphs above this one; WriteParPr subtracts it so
        /// the same space is not added again as spacing before.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double                                  fSpaceAbove;
        /// <summary>
        /// Space below that WriteParPr found larger than the paragraph height; it is written as
        /// spacer paragraphs by WriteSpaceBelow and is also added into Bottom.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double                                  fSpaceBelow;
        /// <summary>
        /// Guards WriteColumnBreaks so that a spacer paragraph and the text paragraph do not both
        /// emit the column breaks.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool                                    fWroteColumnBreaks;

        /// <summary>
        /// Leaves the layout lines, paragraph layout and style unset; Fixed reports false here
        /// because the paragraph layout info is null.
        /// </summary>
        public WordParagraph( WordExporter aWordExporter, PageLayout aPageLayoutInfo ) {
            fWordExporter = aWordExporter;
            fPageLayoutInfo = aPageLayoutInfo;
        }

        /// <summary>
        /// Wraps every layout text line. The paragraph style comes from the first run of the first
        /// line; with no lines or no runs, null is passed, and WordParagraph_Style then asks the
        /// exporter for a new style instead.
        /// </summary>
        public WordParagraph( WordExporter aWordExporter, LayoutParagraph aParagraphLayoutInfo, PageLayout aPageLayoutInfo ) {
            fWordExporter = aWordExporter;
            fParagraphLayoutInfo = aParagraphLayoutInfo;
            fPageLayoutInfo = aPageLayoutInfo;
            fLayoutLines = new WordParagraph_Line[aParagraphLayoutInfo.TextLines.Length];
            for ( int i=0; i<fLayoutLines.Length; i++ ) {
                fLayoutLines[i] = new WordParagraph_Line(aParagraphLayoutInfo.TextLines[i], this);
            }
            fStyle = new WordParagraph_Style((fLayoutLines.Length>0 && fLayoutLines[0].Glyphs!=null && fLayoutLines[0].Glyphs.Length>0) ? fLayoutLines[0].Glyphs[0] : null, fWordExporter);
       }

        public void Dispose() {
            DisposeHelper.DisposeOfArray(fLayoutLines);
        }

        /// <summary>
        /// The order is required. Spacers must come before the w:p is created so they precede it in
        /// the body. WriteParPr must run before WriteText because it produces scrollY. WriteGlyphs
        /// must run before WriteText because it fills fColumns, which WriteText uses to place tabs.
        /// </summary>
        public bool Serialize( OpenXmlFactory aFactory, ref PageContext aContext ) {
            WriteSpaceAbove(aFactory, ref aContext);
            CreateParagraphElements(aFactory);
            double scrollY = 0;
            // Stays zero unless WriteParPr shrinks the paragraph to absorb negative space below;
            // WriteText then scales the baselines by it.
            WriteParPr(aFactory, ref scrollY);
            WriteIndent(aFactory, fParPr, Fixed);
            WriteGlyphs(aFactory);
            WriteMarkProperties(aFactory);
            WriteText(aFactory, ref aContext, scrollY);
            WriteSpaceBelow(aFactory, ref aContext);

            return true;
        }

        public void CreateParagraphElements( OpenXmlFactory aFactory ) {
            // The w:p and its w:pPr are kept in fields so the later Write steps can add properties
            // and runs to them.
            fParagraph = aFactory.NewElement(Document, Body, aFactory.NewParam("w:p"));
            fParPr = aFactory.NewElement(Document, fParagraph, aFactory.NewParam("w:pPr"));

            // A fixed paragraph is placed by absolute page coordinates in a frame sized to the
            // paragraph's own bounds, instead of by spacing and indent.
            if ( Fixed ) {
                // Also create frame properties
                WriteFramePr(aFactory, fParPr, Left, Top, Width, Height);
            }
        }

        /// <summary>
        /// The empty paragraph's pPr becomes fLastParPr. Column breaks are allowed here so that the
        /// first spacer of a first paragraph in a later column carries them ahead of the text.
        /// </summary>
        private void WriteSpacer( OpenXmlFactory aFactory, ref PageContext aContext, double aHeight ) {
            // Output an empty paragraph of the given height
            var paragraph = aFactory.NewElement(Document, Body, aFactory.NewParam("w:p"));
            fLastParPr = aFactory.NewElement(Document, paragraph, aFactory.NewParam("w:pPr"));
            WriteContainer(aFactory, ref aContext, paragraph, fLastParPr, aHeight, Fixed, true);
        }

        /// <summary>
        /// Gives a spacer or drawing paragraph the same property set as the text paragraph, but
        /// with an exact line height of aHeight and no spacing before or after, so the empty
        /// paragraph takes up exactly aHeight.
        /// </summary>
        private void WriteContainer( OpenXmlFactory aFactory, ref PageContext aContext, XmlElement aParent, XmlElement aParPr, double aHeight, bool aFixed, bool aWriteColumnBreaks ) {
            aFactory.NewElementWithAttributes(Document, aParPr, aFactory.NewParam("w:noProof"), aFactory.NewParam(StrConst.w_val, StrConst.w_on));
            aFactory.NewElementWithAttributes(Document, aParPr, aFactory.NewParam("w:lang"), aFactory.NewParam(StrConst.w_val, StrConst.w_on));
            aFactory.NewElementWithAttributes(Document, aParPr, aFactory.NewParam("w:sz"), aFactory.NewParam(StrConst.w_val, StrConst.w_on));
            aFactory.NewElementWithAttributes(Document, aParPr, aFactory.NewParam("w:kern"),
                aFactory.NewParam(StrConst.w_spcBefore, StrConst.w_on),
                aFactory.NewParam(StrConst.w_spcAfter, StrConst.w_on),
                aFactory.NewParam(StrConst.w_line, TextUtils.MakeString((double) WordCoords.ToTwipsU(aHeight))),
                aFactory.NewParam(StrConst.w_lineRule, StrConst.Exact));
            CreateRunProperties(aFactory, aParPr, fStyle);
            WriteIndent(aFactory, aParPr, aFixed);

            // Breaks are written only when HasBlankLine allows it; after the first call,
            // fWroteColumnBreaks stops any repeat.
            if ( aWriteColumnBreaks && HasBlankLine() ) {
                WriteColumnBreaks(aFactory, ref aContext, aParent);
            }
        }

        /// <summary>
        /// Writes page-anchored frame properties. The width is padded by 10 before conversion and
        /// the height uses an exact rule, so the frame keeps the size of the layout bounds.
        /// </summary>
        private void WriteFramePr( OpenXmlFactory aFactory, XmlElement aParent, double aLeft, double aTop, double aWidth, double aHeight ) {
            aFactory.NewElementWithAttributes(Document, aParent, aFactory.NewParam(StrConst.w_framePr),
                aFactory.NewParam("w:w", TextUtils.MakeString((double) WordCoords.ToTwipsU(aWidth + 10))),
                aFactory.NewParam(StrConst.w_h, TextUtils.MakeString((double) WordCoords.ToTwipsU(aHeight))),
                aFactory.NewParam(StrConst.w_hRule, StrConst.Exact),
                aFactory.NewParam(StrConst.w_hSpace, StrConst.TwipsEqRight),
                aFactory.NewParam(StrConst.w_hAnchor, StrConst.Page),
                aFactory.NewParam(StrConst.w_vAnchor, StrConst.Page),
                aFactory.NewParam(StrConst.w_x, TextUtils.MakeString((double) WordCoords.ToTwipsU(aLeft))),
                aFactory.NewParam(StrConst.w_y, TextUtils.MakeString((double) WordCoords.ToTwipsU(aTop))));
        }

        /// <summary>
        /// Collects tab-stop positions. For every pair of adjacent runs in a line, the gap is run
        /// k's T minus run k-1's R. It counts as a column when it exceeds four space widths, or 18
        /// when neither run has a space width. For example, with a space width of 3, a gap of 15
        /// exceeds 12 and run k's T, in twips, is recorded.
        /// </summary>
        private void WriteGlyphs( OpenXmlFactory aFactory ) {
            int k, j;

            for (j = 0; j < fLayoutLines.Length; j++) {
                WordParagraph_Line line = fLayoutLines[j];
                if (line.Glyphs != null) {
                    for (k = 1; k < line.Glyphs.Length; k++) {
                        double concatenation = line.Glyphs[k].T - line.Glyphs[k-1].R;
                        // Uses the current run's space width and falls back to the previous run's
                        // width when the current one has none.
                        var spaceWidth = line.Glyphs[k].SpaceWidth > 0d ? line.Glyphs[k].SpaceWidth : line.Glyphs[k - 1].SpaceWidth;
                        if (concatenation > (spaceWidth == 0.0 ? 18.0 : (4.0 * spaceWidth))) {
                            ulong twips = WordCoords.ToTwipsU(line.Glyphs[k].T);
                            // Gaps at the same twips position across several lines share one key,
                            // so each position produces a single tab stop.
                            if (!fColumns.ContainsKey(twips)) {
                                fColumns.Add(twips, 1);
                            } else {
                                fColumns[twips]++;
                            }
                        }
                    }
                }
            }

            // With no gaps found, no w:tabs element is written at all.
            if (fColumns.Count == 0)
                return;

            XmlElement tabs = aFactory.NewElement(Document, fParPr, aFactory.NewParam("w:tabs"));
            // Tab positions are relative to the left edge of the paragraph's column. For example,
            // a key of 2880 twips with a column left of 1440 twips gives a tab at pos 1440.
            XRect columns = fWordExporter.WordPage.Columns[fParagraphLayoutInfo.Column];

            foreach (var column in fColumns.Keys) {
                aFactory.NewElementWithAttributes(Document, tabs, aFactory.NewParam("w:tab"), aFactory.NewParam(StrConst.w_val, StrConst.w_left), aFactory.NewParam("w:pos", TextUtils.MakeString((double)(column - WordCoords.ToTwipsU(columns.Left)))));
            }
        }
        
        /// <summary>
        /// Writes the runs line by line. Drawings come first, then each visible run; the gaps
        /// between characters and runs are encoded as space characters or as kern values, and a
        /// w:br follows every line except the last.
        /// </summary>
        private void WriteText( OpenXmlFactory aFactory, ref PageContext aContext, double aScrollY ) {
            // Column breaks have to come before any text so that the text lands in the right
            // column.
            if ( HasBlankLine() ) {
                WriteColumnBreaks(aFactory, ref aContext, fParagraph);
            }

            WordParagraph_Line.Glyph_Info glyphInfo;

            WordParagraph_Style style = null;
            StringBuilder stBuf = null;

            // Top and height are read once. The scaling below measures each baseline against the
            // paragraph's unscaled extent.
            double height = Height, top = Top;
            
            double right;
            double left;
            double yPos;
            ulong twips;
            int iLine, k;
            for (iLine = 0; iLine < fLayoutLines.Length; iLine++) {
                WordParagraph_Line line = fLayoutLines[iLine];

                if (line.Drawings != null) {
                    foreach (WordParagraph_Line.Drawing_Info drawing in line.Drawings) {
                        WriteDrawing(aFactory, ref aContext, drawing, fParagraph);
                    }
                }

                if (line.Glyphs != null) {
                    yPos = line.Base;
                    // Moves each baseline in proportion to its distance from the top. For example,
                    // with top 100, height 50 and scrollY -10, a base of 140 becomes 140 +
                    // (-10*40)/50 = 132.
                    if ( aScrollY != 0 ) {
                        // Scaled
                        yPos = yPos + (aScrollY * (yPos - top)) / height;
                    }

                    // Tracks the R of the previously emitted run, starting at the line's left; tab
                    // placement and the first gap of each run are measured from it.
                    left = line.Left;
                    for (k = 0; k < line.Glyphs.Length; k++) {
                        glyphInfo = line.Glyphs[k];
                        // A clipped run writes nothing. When the last run of a line is clipped,
                        // the w:br for that line is skipped as well.
                        if ( !glyphInfo.Clipped ) {
                            // not clipped
                            if (!(glyphInfo.FillOn ? !glyphInfo.StrokeOn && glyphInfo.StyleObj.Fill.A==0 : glyphInfo.StrokeOn && glyphInfo.StyleObj.Stroke.A==0)) {
                                style = new WordParagraph_Style(glyphInfo, fWordExporter);
                                twips = WordCoords.ToTwipsU(glyphInfo.T);
                                bool alreadyOutput = false;
                                // When the run starts at a recorded column, one empty tab run is
                                // written for each recorded position beyond 'left', up to and
                                // including this run's position. For example, with keys 1000, 2000
                                // and 3000, left at 500 and the run at 2000, two tabs are written.
                                if (fColumns.ContainsKey(twips)) {
                                    alreadyOutput = true;
                                    ulong firstTab = WordCoords.ToTwipsU(left);
                                    foreach (ulong tabColumns in fColumns.Keys) {
                                        if (tabColumns > firstTab)
                                            WriteBuffer(aFactory, fParagraph, style, null, 0.0, 0.0, true);
                                        if (tabColumns == twips)
                                            break;
                                    }
                                }

                                if (glyphInfo.Text.Length>0) {
                                    // Vertical offset of this run from the line's (possibly
                                    // scaled) baseline, measured against the run's B; WriteBuffer
                                    // writes it as w:position.
                                    double drop = yPos-glyphInfo.B;
                                    // Picks the width of one space in this order: the run's space
                                    // width if the font has one; else the run's average glyph
                                    // width if the font has a missing-glyph width; else half the
                                    // font size if the default glyph width lies in (0, 0.5]; else
                                    // a quarter of the default font size.
                                    double spaceWidth = glyphInfo.FontInfo.SpaceWidth>0 ? glyphInfo.SpaceWidth : glyphInfo.FontInfo.MissingGlyphWidth>0 ? glyphInfo.AverageGlyphWidth : glyphInfo.FontInfo.DefaultGlyphWidth>0 && glyphInfo.FontInfo.DefaultGlyphWidth<=0.5 ? glyphInfo.FontSize/2 : glyphInfo.DefaultFontSize*0.25;
                                    // This width is the unit IncrementBuffer uses to turn
                                    // horizontal gaps into a count of space characters.
                                    double kern = spaceWidth;

                                    right = glyphInfo.T;
                                    // After tabs, the gap is measured from the run's own T, since
                                    // the tabs already cover the distance. Otherwise it is
                                    // measured from the previous run's R, so that distance becomes
                                    // spaces.
                                    double lastR = alreadyOutput ? glyphInfo.T : left;
                                    double total = 0;
                                    // stBuf is reused across runs; text left over from an earlier
                                    // run must not leak into this one.
                                    if (stBuf!=null) stBuf.Clear();
                                    double lastTotal = 0;
                                    // j marks the first character of this run not yet written;
                                    // IncrementBuffer moves it forward when it flushes text.
                                    int j = 0;
                                    for (int n = 0; n<glyphInfo.Text.Length; n++) {
                                        // The advance is the gap between where character n
                                        // actually sits (right plus its offset) and where the
                                        // previous character ended (lastR). IncrementBuffer turns
                                        // a large gap into spaces and adds a small one to total.
                                        IncrementBuffer(aFactory, fParagraph, style, ref stBuf, kern, drop, glyphInfo.Text, ref j, n, ref total, right + glyphInfo.GetOffset(n) - lastR);
                                        lastTotal = glyphInfo.GetWidth(n);
                                        // A tab is dropped from the output text. The characters
                                        // before it are copied into stBuf, so later characters are
                                        // appended there instead of being taken as a substring,
                                        // and the tab's width and kern go into the advance.
                                        if (glyphInfo.Text[n]=='\t') {
                                            lastTotal += glyphInfo.GetKern(n);
                                            if (stBuf == null)
                                                stBuf = new StringBuilder(glyphInfo.Text, j, n-j, glyphInfo.Text.Length - j -1);
                                            else if (stBuf.Length<=0)
                                                stBuf.Append(glyphInfo.Text, j, n-j);
                                        } else {
                                            right += glyphInfo.GetKern(n);
                                            if (stBuf != null && stBuf.Length>0)
                                                stBuf.Append(glyphInfo.Text[n]);
                                        }
                                        // lastR keeps the position before this character's width
                                        // is added, so the next advance measures only the space
                                        // between characters.
                                        lastR = right;
                                        right += lastTotal;
                                    }

                                    double kernDiff;
                                    // When this run's R lies past the next run's T, the overlap is
                                    // negative. If the last character's width can absorb it, right
                                    // is simply pulled back. Otherwise the width is removed and
                                    // trailing spaces are trimmed to cover the rest.
                                    if ( glyphInfo.Text.Length > 0 && k<line.Glyphs.Length-1 ) {
                                        kernDiff = line.Glyphs[k+1].T - glyphInfo.R;
                                        if ( kernDiff < 0 && !WordCoords.TooSmall(kernDiff) ) {
                                            if ( lastTotal + kernDiff >= 0 ) {
                                                right += kernDiff;
                                            }
                                            else {
                                                // The last character's width is removed from right
                                                // here. If any of the overlap is left after
                                                // trimming, it is added back further down.
                                                right -= lastTotal;
                                                if ( !WordCoords.TooSmall(lastTotal + kernDiff) ) {
                                                    // Trimming applies only when the text ends in a
                                                    // space, checked in stBuf when it holds text and in
                                                    // the unwritten rest of the run's text otherwise.
                                                    if ( stBuf!=null && stBuf.Length>0 ? stBuf[stBuf.Length-1]==' ' : (j<glyphInfo.Text.Length && glyphInfo.Text[glyphInfo.Text.Length-1]==' ' ) ) {
                                                        lastTotal += kernDiff;
                                                        int textLength = ( stBuf != null && stBuf.Length>0 ) ? stBuf.Length : glyphInfo.Text.Length-j;
                                                        // Each trimmed space gives back one space width plus
                                                        // the average extra spacing per character. For
                                                        // example, with lastTotal 3 and kernDiff -10,
                                                        // lastTotal becomes -7; with a space width of 2.5
                                                        // and total 0, maxAdj is about 2.8 and rounds up to
                                                        // 3 spaces.
                                                        double eachAdj = spaceWidth + total/textLength;
                                                        double maxAdj = (-lastTotal - WordCoords.SmallEpsilon) / eachAdj;
                                                        // The count is capped at the length of the pending
                                                        // text, so no more characters are removed than
                                                        // exist.
                                                        int cSpaces = (maxAdj<=textLength) ? (int)Math.Ceiling(maxAdj) : textLength;
                                                        if ( stBuf!=null && stBuf.Length>0 ) {
                                                            int ii;
                                                            // Walks back from the end of the text and stops at
                                                            // the first non-space, reducing cSpaces to the
                                                            // number of trailing spaces actually present.
                                                            for ( ii=textLength; ii>textLength-cSpaces; ii-- ) {
                                                                if (stBuf[ii-1] != ' ') {
                                                                    cSpaces = textLength-ii;
                                                                    break;
                                                                }
                                                            }
                                                        } else {
                                                            int ii;
                                                            for ( ii=textLength; ii>textLength-cSpaces; ii-- ) {
                                                                if (glyphInfo.Text[j+ii-1] != ' ') {
                                                                    cSpaces = textLength-ii;
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                        if ( cSpaces>0 ) {
                                                            // If every pending character is a space, nothing is
                                                            // left to write, so j jumps to the end and the
                                                            // buffer is emptied.
                                                            if ( cSpaces>=textLength ) {
                                                                if (stBuf!=null) stBuf.Clear();
                                                                j = glyphInfo.Text.Length;
                                                            } else {
                                                                if (stBuf == null)
                                                                    stBuf = new StringBuilder(glyphInfo.Text, j, textLength-cSpaces, textLength-cSpaces);
                                                                else if (stBuf.Length<=0)
                                                                    stBuf.Append(glyphInfo.Text, j, textLength-cSpaces);
                                                                else
                                                                    stBuf.Remove(textLength-cSpaces, cSpaces);
                                                            }
                                                            // Continuing the example, three spaces return 7.5,
                                                            // so lastTotal goes from -7 to 0.5 and right moves
                                                            // forward by 0.5.
                                                            lastTotal += cSpaces * eachAdj;
                                                            if ( lastTotal > 0 )
                                                                right += lastTotal;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // Final flush. The advance from lastR to right takes in the
                                    // gap up to the run's adjusted end, which may add trailing
                                    // spaces or extra spacing.
                                    IncrementBuffer(aFactory, fParagraph, style, ref stBuf, kern, drop, glyphInfo.Text, ref j, glyphInfo.Text.Length, ref total, right - lastR);
                                    string output = null;
                                    if (stBuf!=null && stBuf.Length>0)
                                        output = stBuf.ToString();
                                    else if (j < glyphInfo.Text.Length)
                                        output = glyphInfo.Text.Substring(j, glyphInfo.Text.Length - j);
                                    // The accumulated extra spacing in total is spread evenly over
                                    // the characters of the last run written.
                                    if (output!=null)
                                        WriteBuffer(aFactory, fParagraph, style, output, total/output.Length, drop, false);
                                }
                                left = glyphInfo.R;
                                // A break is written after the last run of every line except the
                                // paragraph's last, so Word keeps the layout's line breaks.
                                if (k==line.Glyphs.Length-1 && iLine<fParagraphLayoutInfo.TextLines.Length-1)
                                    aFactory.NewElementWithValue(Document, fParagraph, aFactory.NewParam("w:br"), aFactory.NewParam(StrConst.w_t));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Converts an advance into spaces once it exceeds half a space width, rounding to the
        /// nearest count with a cap of 2048. For example, a space width of 3 and an advance of 7
        /// give 2 spaces, 1 of extra and 0.5 per space. Math.Round uses banker's rounding here, so
        /// a ratio of 2.5 gives 2.
        /// </summary>
        private void IncrementBuffer( OpenXmlFactory aFactory, XmlElement aParent, WordParagraph_Style aStyle, ref StringBuilder aBuffer, double aSpaceWidth, double aDrop, string aText, ref int aStart, int anEnd, ref double aTotal, double anAdvance ) {
            int spaces = 0;
            if ( aSpaceWidth > 0 && anAdvance > aSpaceWidth / 2 ) {
                double ratio = anAdvance / aSpaceWidth;
                spaces = ratio <= 2048 ? (int)Math.Round(ratio, 0) : 2048;
            }
            // Smaller advances, or a zero space width, are not spaces; they add to aTotal as extra
            // spacing, which is later spread over the pending text.
            if ( spaces <= 0 ) {
                aTotal += anAdvance;
                return;
            }

            double extra = anAdvance - aSpaceWidth * spaces;
            double eachExtra = extra / spaces;
            bool hasBuffer = aBuffer != null && aBuffer.Length > 0;
            if ( hasBuffer || aStart < anEnd ) {
                int length = hasBuffer ? aBuffer.Length : anEnd - aStart;
                // If the extra per space matches the pending text's average spacing, the spaces
                // are added to that text, so a single run with one kern value stays correct.
                if ( WordCoords.TooSmall(eachExtra - aTotal / length) ) {
                    // The gap matches the current spacing, so the spaces join the pending text
                    if ( aBuffer == null )
                        aBuffer = new StringBuilder(aText, aStart, anEnd - aStart, aText.Length - aStart + spaces);
                    else if ( aBuffer.Length <= 0 )
                        aBuffer.Append(aText, aStart, anEnd - aStart);
                    aBuffer.Append(' ', spaces);
                    aTotal += extra;
                    return;
                }
            }

            // Otherwise the pending text is flushed with its own average kern, the spaces get a
            // separate run with their own kern, and aTotal starts over.
            string output = null;
            if ( aBuffer != null && aBuffer.Length > 0 )
                output = aBuffer.ToString();
            else if ( aStart < anEnd )
                output = aText.Substring(aStart, anEnd - aStart);
            if ( output != null ) {
                WriteBuffer(aFactory, fParagraph, aStyle, output, aTotal / output.Length, aDrop, false);
                if ( aBuffer != null )
                    aBuffer.Clear();
                // After a flush, aStart moves to anEnd so the flushed characters are not written
                // again.
                aStart = anEnd;
            }
            WriteBuffer(aFactory, fParagraph, aStyle, new string(' ', spaces), eachExtra, 0.0, false);
            aTotal = 0;
        }

        /// <summary>
        /// Writes a drawing as a run with proofing switched off. A fixed drawing gets its own
        /// framed paragraph at its layout bounds, with a zero-height container and no column
        /// breaks; any other drawing goes into the text paragraph.
        /// </summary>
        private void WriteDrawing( OpenXmlFactory aFactory, ref PageContext aContext, WordParagraph_Line.Drawing_Info aDrawing, XmlElement aParent ) {
            if ( aDrawing.IsFixed ) {
                // Fixed drawings go in a paragraph of their own
                aParent = aFactory.NewElement(Document, Body, aFactory.NewParam("w:p"));
                XmlElement parPr = aFactory.NewElement(Document, aParent, aFactory.NewParam("w:pPr"));
                WriteFramePr(aFactory, parPr, aDrawing.Left, aDrawing.Top, aDrawing.Width, aDrawing.Height);
                WriteContainer(aFactory, ref aContext, aParent, parPr, 0.0, true, false);
            }
            XmlElement run = aFactory.NewElement(Document, aParent, aFactory.NewParam("w:r"));
            XmlElement rPr = aFactory.NewElement(Document, run, aFactory.NewParam("w:rPr"));
            aFactory.NewElement(Document, rPr, aFactory.NewParam("w:noProof"));
            aDrawing.Serialize(run);
        }

        /// <summary>
        /// Empty text writes nothing and returns null. Null text writes a run that holds only
        /// properties, plus a w:tab when asked; WriteColumnBreaks uses that returned run to hold
        /// its breaks.
        /// </summary>
        private XmlElement WriteBuffer( OpenXmlFactory aFactory, XmlElement parent, WordParagraph_Style aParagraphStyle, string txt, double advance, double drop, bool addEmptyNodeIfSpaces ) {
            if (txt!=null && txt.Length==0)
                return null; // skip this buffer
            XmlElement run = aFactory.NewElement(Document, parent, aFactory.NewParam("w:r"));
            if (aParagraphStyle!=null) {
                XmlElement rPr = CreateRunElements(aFactory, run, aParagraphStyle);
                if (advance!=0) {
                    // Advances that round to zero twips are left out, so near-zero spacing does
                    // not produce empty kern entries.
                    long twips = WordCoords.ToTwips(advance);
                    if (twips!=0) // perhaps 'nearly' zero in twips
                        aFactory.NewElementWithAttributes(Document, rPr, aFactory.NewParam("w:kern"), aFactory.NewParam("w:val", TextUtils.MakeString(twips)));
                }
                // The horizontal scale is written as a percentage, so an HScale of 0.8 becomes 80.
                if (aParagraphStyle.StyleInfo!=null && aParagraphStyle.StyleInfo.HScale!=1)
                    aFactory.NewElementWithAttributes(Document, rPr, aFactory.NewParam("w:w"), aFactory.NewParam(StrConst.w_val, TextUtils.MakeString(aParagraphStyle.StyleInfo.HScale*100)));
                if (drop!=0)
                    aFactory.NewElementWithAttributes(Document, rPr, aFactory.NewParam("w:position"), aFactory.NewParam("w:val", TextUtils.MakeString(WordCoords.ToHalfPts(drop))));
                // Text that is stroked but not filled is marked as struck through.
                if (aParagraphStyle.StyleInfo!=null && aParagraphStyle.StyleInfo.StrokeOn && !aParagraphStyle.StyleInfo.FillOn)
                    aFactory.NewElementWithAttributes(Document, rPr, aFactory.NewParam("w:strike"), aFactory.NewParam("w:val", StrConst._1));
                if (aParagraphStyle.StyleInfo!=null && aParagraphStyle.StyleInfo.IsVeryItalic) {
                    aFactory.NewElementWithAttributes(Document, rPr, aFactory.NewParam(StrConst.w_iCs), aFactory.NewParam(StrConst.w_val, StrConst._1));
                    aFactory.NewElementWithAttributes(Document, rPr, aFactory.NewParam(StrConst.w_i), aFactory.NewParam(StrConst.w_val, StrConst._1));
                }
            }
            if (txt!=null) {
                string output = WriteCorrectedText( txt, aParagraphStyle );
                XmlElement xt = aFactory.NewElementWithValue(Document, run, aFactory.NewParam(StrConst.w_t), aFactory.NewParam(StrConst.w_t, output));
                // xml:space is set to preserve when the text is empty or contains a space, newline
                // or tab, so leading, trailing and repeated whitespace survives in Word.
                if (output.Length==0 || output.IndexOfAny(new char[] { ' ', '\n', '\t' }) >=0 ) {
                    xt.SetAttributeNode(aFactory.NewAttribute(Document, StrConst.space, StrConst.w_preserve, StrConst.xml_namespace));
                }
            } else if (addEmptyNodeIfSpaces) {
                aFactory.NewElement(Document, run, aFactory.NewParam("w:tab"));
            }
            return run;
        }

        /// <summary>
        /// aStyle and its StyleName must be non-null. The Symbol check is an exact match and the
        /// webdings check is a substring match.
        /// </summary>
        private string WriteCorrectedText( string aText, WordParagraph_Style aStyle ) {
            if ( aStyle.StyleName==StrConst.Symbol || aStyle.StyleName.Contains(StrConst.webdings) ) {
                // Symbol and Webdings fonts need a different bullet character
                aText = aText.Replace('•', '·');
            }

            return aText;
        }

        /// <summary>
        /// Splits the space above into spacer paragraphs of LineHeight each, with the remainder in
        /// the last one. For example, 30 of space with a line height of 12 gives spacers of 12 and
        /// 18. A space of 5 gives a single spacer of 12 + (5 - 12) = 5.
        /// </summary>
        private void WriteSpaceAbove( OpenXmlFactory aFactory, ref PageContext aContext ) {
            if ( Fixed )
                return;

            double spacerHeight = Math.Max(0, GetSpaceAbove());
            if (spacerHeight>0) {
                int lines = spacerHeight>LineHeight ? (int)(spacerHeight / LineHeight):1;
                double remainder = spacerHeight>LineHeight ? (spacerHeight % LineHeight):(spacerHeight - LineHeight);
                for( int i=0;i<lines; i++ )
                    WriteSpacer(aFactory, ref aContext, (i==lines-1) ? LineHeight+remainder : LineHeight);
                // Records how much was written, so WriteParPr leaves only the rest as spacing
                // before.
                fSpaceAbove = spacerHeight;
                fLastParPr = null;
            }
        }
        
        /// <summary>
        /// Writes the space below that WriteParPr deferred, using the same split into line-height
        /// spacers as WriteSpaceAbove.
        /// </summary>
        private void WriteSpaceBelow( OpenXmlFactory aFactory, ref PageContext aContext ) {
            if ( Fixed || IsLast() )
                return;

            // Use spacing below if we need it but only if we're not the last paragraph.
            if(fSpaceBelow>0) {
                int lines = fSpaceBelow>LineHeight ? (int)(fSpaceBelow / LineHeight):1;
                double remainder = fSpaceBelow>LineHeight ? (fSpaceBelow % LineHeight):(fSpaceBelow - LineHeight);
                for( int i=0;i<lines; i++ )
                    WriteSpacer(aFactory, ref aContext, (i==lines-1) ? LineHeight+remainder : LineHeight);
            }
        }
        
        /// <summary>
        /// True only for a non-fixed first paragraph in a column after the first, and only until
        /// its breaks have been written.
        /// </summary>
        private bool HasBlankLine() {
            return !Fixed && IsFirst() && fParagraphLayoutInfo.Column > 0 && !fWroteColumnBreaks;
        }

        /// <summary>
        /// Adds column-type breaks to one empty run until the shared count reaches this paragraph's
        /// column. For example, a count of 0 and column 2 give two breaks and leave the count at 2,
        /// so later paragraphs on the page add none.
        /// </summary>
        private void WriteColumnBreaks( OpenXmlFactory aFactory, ref PageContext aContext, XmlElement aParent ) {
            if ( fWroteColumnBreaks )
                return;

            var run = WriteBuffer(aFactory, aParent, fStyle, null, 0.0, 0.0, false);
            while (aContext.ColumnBreakCount<fParagraphLayoutInfo.Column) {
                // We need preceding column breaks to push things into place.
                aFactory.NewElementWithAttributes(Document, run, aFactory.NewParam("w:br"), aFactory.NewParam(StrConst.w_type, StrConst.column));
                aContext.ColumnBreakCount++;
            }
            
            fWroteColumnBreaks = true;
        }

        /// <summary>
        /// Computes spacing and line height. For example, with a height of 40 and a space below of
        /// -10, scrollY becomes -10 and the height 30. With -50, scrollY becomes -40 and the height
        /// 0. With 60, which exceeds 40, the 60 moves to fSpaceBelow and spacing after is 0.
        /// </summary>
        private void WriteParPr( OpenXmlFactory aFactory, ref double aScrollY ) {
            aFactory.NewElementWithAttributes(Document, fParPr, aFactory.NewParam("w:noProof"), aFactory.NewParam(StrConst.w_val, StrConst.w_on));
            aFactory.NewElementWithAttributes(Document, fParPr, aFactory.NewParam("w:lang"), aFactory.NewParam(StrConst.w_val, StrConst.w_on));
            aFactory.NewElementWithAttributes(Document, fParPr, aFactory.NewParam("w:sz"), aFactory.NewParam(StrConst.w_val, StrConst.w_on));

            XmlElement runProps = aFactory.NewElement(Document, fParPr, aFactory.NewParam("w:kern"));
            double height = Height;
            if ( !Fixed ) {
                // The last paragraph gets no spacing after. Its space down to the bottom margin is
                // not written.
                double spaceBelow = IsLast() ? 0 : GetSpaceBelow();
                // Removes what WriteSpaceAbove already wrote. For the first paragraph this leaves
                // zero, or a negative value when the paragraph starts above the top margin.
                double spaceAbove = GetSpaceAbove() - fSpaceAbove;
                if ( spaceAbove < 0 ) {
                    // Apply negative spacing to spaceBelow instead.
                    spaceBelow += spaceAbove;
                    spaceAbove = 0;
                }
                if ( spaceBelow < 0 ) {
                    // Any overage should be offset ahead of this paragraph.
                    aScrollY += (height + spaceBelow >= 0) ? spaceBelow : -height;
                    height = Math.Max(0, height + spaceBelow);
                    spaceBelow = 0;
                }
                if ( spaceBelow > height ) {
                    // Excessive spacing is applied in subsequent spacing <w:p> elements instead.
                    fSpaceBelow = spaceBelow;
                    spaceBelow = 0; 
                }

                runProps.SetAttributeNode(aFactory.NewAttribute(Document, StrConst.w_spcBefore, TextUtils.MakeString(WordCoords.ToTwipsU(spaceAbove))));
                runProps.SetAttributeNode(aFactory.NewAttribute(Document, StrConst.w_spcAfter, TextUtils.MakeString(WordCoords.ToTwipsU(spaceBelow))));
            }
            // The line height is the adjusted paragraph height divided by the number of lines,
            // with an exact rule. For example, 30 over 3 lines gives 10 per line; with no lines it
            // is 0.
            runProps.SetAttributeNode(aFactory.NewAttribute(Document, StrConst.w_line, TextUtils.MakeString(WordCoords.ToTwips((fLayoutLines.Length==0) ? 0 : (height / fLayoutLines.Length)))));
            runProps.SetAttributeNode(aFactory.NewAttribute(Document, StrConst.w_lineRule, StrConst.Exact));
        }

        /// <summary>
        /// Fixed paragraphs get no indent because their frame positions them. Other paragraphs are
        /// indented by their leftmost line's distance from their column's left edge.
        /// </summary>
        private void WriteIndent( OpenXmlFactory aFactory, XmlElement aParPr, bool aFixed ) {
            if ( aFixed ) {
                WriteStyle(aFactory, aParPr, LayoutParagraph.AlignmentType.AlignmentLeft);
                return;
            }
            XRect column = fWordExporter.WordPage.Columns[fParagraphLayoutInfo.Column];
            double indent = Left - column.Left;
            aFactory.NewElementWithAttributes(Document, aParPr, aFactory.NewParam("w:ind"), aFactory.NewParam("w:left", TextUtils.MakeString(WordCoords.ToTwips(indent))));
            WriteStyle(aFactory, aParPr, LayoutParagraph.AlignmentType.AlignmentLeft);
        }
        
        /// <summary>
        /// AlignmentNone writes no w:jc element; the other listed values map to left, right, center
        /// and both.
        /// </summary>
        private void WriteStyle(OpenXmlFactory aFactory, XmlElement aRPr, LayoutParagraph.AlignmentType atype) {
            if (atype!=LayoutParagraph.AlignmentType.AlignmentNone) {
                XmlElement jc = aFactory.NewElement(Document, aRPr, aFactory.NewParam("w:jc"));
                switch (atype) {
                case LayoutParagraph.AlignmentType.AlignmentLeft:
                    jc.SetAttributeNode(aFactory.NewAttribute(Document, StrConst.w_val, StrConst.w_left));
                    break;
                case LayoutParagraph.AlignmentType.AlignmentRight:
                    jc.SetAttributeNode(aFactory.NewAttribute(Document, StrConst.w_val, StrConst.right));
                    break;
                case LayoutParagraph.AlignmentType.AlignmentCentered:
                    jc.SetAttributeNode(aFactory.NewAttribute(Document, StrConst.w_val, StrConst.center));
                    break;
                case LayoutParagraph.AlignmentType.AlignmentJustified:
                    jc.SetAttributeNode(aFactory.NewAttribute(Document, StrConst.w_val, StrConst.both));
                    break;
                }
            }
        }

        /// <summary>
        /// Writes the paragraph mark's run properties only when the first line has runs, which is
        /// the case where fStyle was built from an actual run.
        /// </summary>
        private void WriteMarkProperties( OpenXmlFactory aFactory ) {
            if (fLayoutLines.Length==0)
                return;
            if (fLayoutLines[0].Glyphs==null || fLayoutLines[0].Glyphs.Length==0)
                return;
            CreateRunProperties(aFactory, fParPr, fStyle);
        }

        private XmlElement CreateRunElements( OpenXmlFactory aFactory, XmlElement parent, WordParagraph_Style rStyle ) {
            return CreateRunProperties(aFactory, parent, rStyle);
        }

        /// <summary>
        /// Always creates the w:rPr element and returns it, even when the style is null. The same
        /// font name is set for all three font slots, and the size in half-points goes to both sz
        /// and szCs.
        /// </summary>
        private XmlElement CreateRunProperties( OpenXmlFactory aFactory, XmlElement parent, WordParagraph_Style rStyle ) {
            var run = aFactory.NewElement(Document, parent, aFactory.NewParam("w:rPr"));
            if (rStyle==null)
                return run;
            aFactory.NewElementWithAttributes(Document, run, aFactory.NewParam("w:rFonts"), aFactory.NewParam(StrConst.asciiAttr, rStyle.StyleName), aFactory.NewParam(StrConst.hAnsi, rStyle.StyleName), aFactory.NewParam(StrConst.eastAsia, rStyle.StyleName));
            aFactory.NewElementWithAttributes(Document, run, aFactory.NewParam(StrConst.color), aFactory.NewParam(StrConst.w_val, rStyle.StyleColour));
            long twips = WordCoords.ToHalfPts(rStyle.StyleSize);
            aFactory.NewElementWithAttributes(Document, run, aFactory.NewParam("w:sz"), aFactory.NewParam(StrConst.w_val, TextUtils.MakeString(twips)));
            aFactory.NewElementWithAttributes(Document, run, aFactory.NewParam(StrConst.w_szCs), aFactory.NewParam(StrConst.w_val, TextUtils.MakeString(twips)));
            // Bold and italic are written only when the font is substituted; otherwise nothing is
            // written for them.
            if (rStyle.StyleInfo!=null && rStyle.StyleInfo.FontInfo.Bold && rStyle.StyleInfo.FontInfo.IsSubstituted) {
                aFactory.NewElementWithAttributes(Document, run, aFactory.NewParam(StrConst.w_bCs), aFactory.NewParam(StrConst.w_val, StrConst._1));
                aFactory.NewElementWithAttributes(Document, run, aFactory.NewParam(StrConst.w_b), aFactory.NewParam(StrConst.w_val, StrConst._1));
            }
            if (rStyle.StyleInfo!=null && rStyle.StyleInfo.FontInfo.Italic && rStyle.StyleInfo.FontInfo.IsSubstituted) {
                aFactory.NewElementWithAttributes(Document, run, aFactory.NewParam(StrConst.w_iCs), aFactory.NewParam(StrConst.w_val, StrConst._1));
                aFactory.NewElementWithAttributes(Document, run, aFactory.NewParam(StrConst.w_i), aFactory.NewParam(StrConst.w_val, StrConst._1));
            }
            return run;
        }

        public XmlElement ParPr {
            get { return fParPr; }
        }

        /// <summary>
        /// Depends on the caller having linked the paragraphs; an unlinked paragraph counts as both
        /// first and last.
        /// </summary>
        private bool IsLast() {
            return Next == null;
        }

        private bool IsFirst() {
            return Previous == null;
        }

        public double Top {
            get {
                WordParagraph_Line first = (fLayoutLines.Length!=0) ? fLayoutLines[0] : null;
                return first!=null ? first.Top : 0.0;
            }
        }

        /// <summary>
        /// Includes fSpaceBelow, which WriteParPr sets, so the value can grow once the paragraph
        /// has been serialized.
        /// </summary>
        public double Bottom {
            get {
                WordParagraph_Line last = (fLayoutLines.Length!=0) ? fLayoutLines[fLayoutLines.Length-1] : null;
                double dy = fSpaceBelow;
                return last!=null ? last.Bottom+dy : dy;
            }
        }

        /// <summary>
        /// Starts from the page width so that any line's left is smaller; with no lines, the page
        /// width itself is returned.
        /// </summary>
        public double Left {
            get {
                double first = fWordExporter.WordPage.Width;
                foreach (WordParagraph_Line line in fLayoutLines) {
                    if( first > line.Left )
                        first = line.Left;
                }
                return first;
            }
        }

        public double Right {
            get {
                double last = 0.0;
                foreach (WordParagraph_Line line in fLayoutLines) {
                    if( last < line.Right )
                        last = line.Right;
                }
                return last;
            }
        }

        public double Width {
            get {
                double left = fWordExporter.WordPage.Width;
                double right = 0.0;
                foreach (WordParagraph_Line line in fLayoutLines) {
                    if( left > line.Left )
                        left = line.Left;
                    if( right < line.Right )
                        right = line.Right;
                }
                return right - left;
            }
        }

        /// <summary>
        /// The last line's bottom minus the first line's top, so any gaps between lines are
        /// included.
        /// </summary>
        public double Height {
            get {
                if (fLayoutLines.Length==0)
                    return 0.0;
                double first = fLayoutLines[fLayoutLines.Length-1].Bottom;
                double last = fLayoutLines[0].Top;
                return first - last;
            }
        }

        public int Column {
            get { return fParagraphLayoutInfo.Column; }
        }

        // Will be zero unless we're the first
        private double GetSpaceAbove() {
            if ( !IsFirst() )
                return 0;

            return Top - (fWordExporter.WordPage.MarginTop);
        }
        
        /// <summary>
        /// The gap to the next paragraph's top, or for the last paragraph the distance to the page
        /// height minus the bottom margin.
        /// </summary>
        private double GetSpaceBelow() {
            WordParagraph_Line last = (fLayoutLines.Length!=0) ? fLayoutLines[fLayoutLines.Length-1] : null;
            double bottom = last!=null ? last.Bottom : 0.0;

            if ( !IsLast() ) {
                return Next.Top - bottom;
            }
            return WordPage.Height - bottom - (fWordExporter.WordPage.MarginBottom);
        }

        /// <summary>
        /// The average line height. WriteSpaceAbove and WriteSpaceBelow use it as the size of each
        /// spacer.
        /// </summary>
        public double LineHeight {
            get {
                if (fLayoutLines.Length==0)
                    return 0.0;
                return Height / fLayoutLines.Length;
            }
        }
        
        public bool Fixed {
            get { return (fParagraphLayoutInfo!=null && fParagraphLayoutInfo.Fixed); }
        }

        /// <summary>
        /// Points to the last space-below spacer when one was written, otherwise to this
        /// paragraph's own properties.
        /// </summary>
        public XmlElement LastParPr {
            get { return fLastParPr ?? ParPr; }
        }
        
        public WordParagraph Previous {
            get { return fPrevious; }
            set { fPrevious=value;}
        }
        public WordParagraph Next {
            get { return fNext; }
            set { fNext=value;}
        }
        private XmlDocument Document {
            get { return fWordExporter.Document; }
        }
        private WordPage WordPage {
            get { return fWordExporter.WordPage; }
        }
        private WordExporter WordExporter {
            get { return fWordExporter; }
        }
        private XmlElement Body {
            get { return fWordExporter.Body; }
        }
        
        /// <summary>
        /// Per-page state shared between paragraphs by ref. ColumnBreakCount counts the column
        /// breaks already written, so each break is emitted only once.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        public struct PageContext {
            public int ColumnBreakCount;
        }

        private sealed partial class WordParagraph_Style {
            private readonly WordExporter           fWordExporter;
            private WordParagraph_Line.Glyph_Info   fStyleInfo;
            private Style                           fStyle;

            /// <summary>
            /// Without run info, a new exporter style is used and StyleInfo stays null, so the
            /// stroke, italic, scale and bold checks in WriteBuffer and CreateRunProperties skip
            /// it.
            /// </summary>
            public WordParagraph_Style(WordParagraph_Line.Glyph_Info aInfo, WordExporter aWordExporter) {
                fWordExporter = aWordExporter;
                if (aInfo != null) {
                    fStyleInfo = aInfo;
                    fStyle = fStyleInfo.StyleObj;
                }
                else
                    fStyle = aWordExporter.AddStyle();
            }

            /// <summary>
            /// Two paragraph styles are equal when their Style objects have the same Hash.
            /// </summary>
            public override bool Equals(object obj) {
                var other = (WordParagraph_Style) obj;
                return fStyle.Hash==other.fStyle.Hash;
            }

            public override int GetHashCode() {
                return fStyle.GetHashCode();
            }
        }

        private sealed partial class WordParagraph_Line : IDisposable {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Glyph_Info[]            fGlyphs;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Drawing_Info[]          fDrawings;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private LayoutLine              fLayoutObj;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private WordParagraph           fParagraph;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private double                  fT;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private double                  fR;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private double                  fTop;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private double                  fBottom;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private double                  fBase;

            /// <summary>
            /// Builds one Glyph_Info for each text run by looking up its LayoutID in the exporter.
            /// If an ID does not resolve to a text object, a PDFException is thrown.
            /// CalculateBounds is called only when the line has runs.
            /// </summary>
            public WordParagraph_Line( LayoutLine aLayoutInfo, WordParagraph aParagraph ) {
                fLayoutObj = aLayoutInfo;
                fParagraph = aParagraph;
                if (aLayoutInfo.TextRuns!=null && aLayoutInfo.TextRuns.Length>0) {
                    fGlyphs = new Glyph_Info[aLayoutInfo.TextRuns.Length];
                    for (int i=0; i<fGlyphs.Length; i++) {
                        HashableTextObject textObj = aParagraph.WordExporter.GetHashableObject(aLayoutInfo.TextRuns[i].LayoutID) as HashableTextObject;
                        if (textObj!=null)
                            fGlyphs[i] = new Glyph_Info(textObj, aLayoutInfo.TextRuns[i], aParagraph.WordExporter.GetStyle(aLayoutInfo.TextRuns[i].LayoutID), aParagraph.WordPage.Transform, aParagraph.WordPage.Height);
                        else
                            throw PDFException.Create(StrConst.Internal + StrConst.Export);
                    }
                    CalculateBounds();
                }

                // Drawings are wrapped the same way. Drawing_Info throws when an ID does not
                // resolve to a drawing.
                if ( aLayoutInfo.Drawings!=null && aLayoutInfo.Drawings.Length > 0 ) {
                    fDrawings = new Drawing_Info[ aLayoutInfo.Drawings.Length ];
                    for ( int i=0; i<fDrawings.Length; i++ )
                        fDrawings[i] = new Drawing_Info(aLayoutInfo.Drawings[i].LayoutID, aParagraph.WordExporter);
                }
            }

            /// <summary>
            /// Only the glyph wrappers are disposed here; the drawing wrappers are not IDisposable.
            /// </summary>
            public void Dispose() {
                DisposeHelper.DisposeOfArray(fGlyphs);
            }

            public sealed partial class Drawing_Info {  
                private Drawing             fDrawingObj;
                private Style               fStyle;
                private string              fInfo;

                /// <summary>
                /// Fetches the drawing together with its info string and style. When the drawing
                /// uses a fixed paragraph, the info is decoded at once.
                /// </summary>
                public Drawing_Info( string anID, WordExporter aWordExporter ) {
                    fDrawingObj = aWordExporter.GetHashableObject(anID) as Drawing;
                    if ( fDrawingObj != null ) {
                        fInfo = aWordExporter.GetObjectInfo(anID);
                        fStyle = aWordExporter.GetStyle(anID);
                        if ( fDrawingObj.UseFixedPar )
                            fDrawingObj.DecodeInfo(fInfo);
                    }
                    else
                        throw PDFException.Create(StrConst.AtEx_NotFound + StrConst.ImageName + StrConst.Export);
                }
            }

            public sealed partial class Glyph_Info : IDisposable {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                private HashableTextObject  fTextObj;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                private Style               fStyle;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                private TextLayoutInfo      fInfo;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                private XRect               fSourceRect;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                private XTransform          fTransform;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                private double              fLastKern;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                private double              fPageH;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                private double              fAverageGlyphWidth;

                /// <summary>
                /// The transform is a new copy of the text matrix multiplied by the page transform.
                /// DetermineAdvance is called after that, so it sees the combined transform.
                /// </summary>
                public Glyph_Info( HashableTextObject aTextObj, TextLayoutInfo aLayoutObj, Style aStyle, XTransform aMasterTransform, double aPageH ) {
                    fPageH = aPageH;
                    fTextObj = aTextObj;
                    fInfo = aLayoutObj;
                    fStyle = aStyle;
                    fTransform = new XTransform(fTextObj.Text.Matrix.Elements);
                    fTransform.Multiply(aMasterTransform);
                    DetermineAdvance();
                }

                /// <summary>
                /// Each owned object is disposed only if it was created, so a run whose source
                /// rectangle was never set is still disposed without error.
                /// </summary>
                public void Dispose() {
                    if ( fTransform!=null)
                        fTransform.Dispose();
                    if ( fSourceRect!=null)
                        fSourceRect.Dispose();
                }
            }
        }
    }
}
