/*
 * Represents a slice of one draw-text operator's raw text, given by a start index and a character
 * count, and derives page geometry and styling for that slice from the operator. Geometry comes
 * from the operator's glyph widths, read in thousandths of a text-space unit, mapped through its
 * Trm matrix, and optionally through an extra transform. The bounding rectangle, the transform and
 * the rotation are computed on first use and then cached in fields. The static join logic compares
 * two fragments' rectangles to decide whether a space, a tab, a line end or nothing belongs
 * between their texts.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal.Drawing;
using WebAlvetor.ABCpdf14.Util;

namespace WebAlvetor.ABCpdf12.Operations {

    /// <summary>
    /// A fragment of text as it appears in a document.
    /// </summary>
    [Category("Component")]
    [Description("A fragment of text as it appears in a document.")]
    [DebuggerDisplay("Text = {Text}")]
    public sealed class TextFragment {

        /// <summary>
        /// Shared, not owned: copies and sub-fragments built from this fragment point to the same
        /// operator.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DrawTextOperator op; // the original text operator

        /// <summary>
        /// Index of the fragment's first character within the operator's RawText; it is set only by
        /// constructors, so the cached transform stays valid.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int startPos; // start position in text string
        /// <summary>
        /// Count of characters, not an end index; Text uses it as the Substring length.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int length; // number of characters

        /// <summary>
        /// Lazily filled by Rect. Null means the value still has to be computed from the glyph
        /// widths.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XRect rect; // the bounding rectangle

        /// <summary>
        /// Position that callers assign through StartPos; it is kept apart from startPos, which
        /// indexes into the operator's text.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int runStartPos = 0;


        /// <summary>
        /// Cache for Transform; null until first use.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XTransform xf = null;
        /// <summary>
        /// Cache for Rotation; -1 marks it as not yet computed, since real values are in the range
        /// 0 to 359.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int rotation = -1;

        /// <summary>
        /// Builds an empty fragment on a fresh operator; startPos and length stay 0.
        /// </summary>
        internal TextFragment() {
            op = new DrawTextOperator();
        }

        // copy the basic info for splitting
        internal TextFragment(TextFragment copy) {
            // Copies only the position data. xf and rotation keep their initial null and -1, so a
            // split fragment recomputes them from its own startPos.
            op = copy.op;
            startPos = copy.startPos;
            length = copy.length;
            rect = copy.rect;
            runStartPos = copy.runStartPos;
        }

        // extract a portion of a text fragment
        internal TextFragment(TextFragment copy, int startIndex, int length)
        : this(copy) {
            // Asking for the same range keeps the copied rectangle. Any other range clears it, so
            // Rect recomputes it for the new span.
            if (startIndex == this.startPos && length == this.length)
                return;
            this.startPos = startIndex;
            this.length = length;
            this.rect = null;
        }

        // create a new fragment from a draw operation
        internal TextFragment(DrawTextOperator drawTextOp, int startIndex, int length) {
            // rect, xf and rotation are left unset, so the first reads of Rect, Transform and
            // Rotation compute them.
            op = drawTextOp;
            startPos = startIndex;
            this.length = length;
        }

        // if it is a full operator then set length straight away
        internal TextFragment(DrawTextOperator drawTextOp) {
            op = drawTextOp;
            startPos = 0;
            // Spans the operator's whole text, so Text equals RawText.
            length = drawTextOp.RawText.Length;
        }

        /// <summary>
        /// The page ID.
        /// </summary>
        public int PageID {
            // Writes through to the shared operator, so every fragment on that operator sees the
            // new page.
            get { return op.PageID; }
            set { op.PageID = value; }
        }

        /// <summary>
        /// The text stream ID within the page.
        /// </summary>
        public int StreamID {
            // The operator holds stream data as strings; GetInt converts them to numbers.
            get { return DrawTextOperator.GetInt(op.StreamID); }
        }

        /// <summary>
        /// The text stream offset within the page.
        /// </summary>
        public int StreamOffset {
            get { return DrawTextOperator.GetInt(op.StreamOffset); }
        }

        /// <summary>
        /// The text stream length within the page.
        /// </summary>
        public int StreamLength {
            get { return DrawTextOperator.GetInt(op.StreamLength); }
        }

        /// <summary>
        /// Which text span the fragment belongs to.
        /// </summary>
        public int TextSpanIndex {
            get { return op.TextSpanIndex; }
        }

        /// <summary>
        /// The position of the fragment from the beginning of a text span.
        /// </summary>
        public int TextOffset {
            // This is the index within the draw operator's text, not the settable run position
            // exposed by StartPos.
            get { return DrawTextStartPos; }
        }

        /// <summary>
        /// The actual text of this fragment.
        /// </summary>
        public string Text {
            // Throws if startPos + length runs past RawText, so any constructor arguments must
            // stay inside the operator's text.
            get { return op.RawText.Substring(startPos, length); }
        }

        /// <summary>
        /// The text of the entire draw operation that contains this fragment.
        /// </summary>
        public string RawText {
            get { return op.RawText; }
        }

        /// <summary>
        /// The bounding rectangle in the page.
        /// </summary>
        public XRect Rect {
            get {
                // Uses no extra transform, so the result is in page space from Trm alone.
                if (rect == null)
                    rect = GetRect(null);
                return rect;
            }
        }

        /// <summary>
        /// Set the document page, transform and rect to this fragment.
        /// </summary>
        public void Focus() {
            // These points stay in text space and are not mapped through Trm, because the document
            // transform is set to Trm below, so the document applies the mapping itself.
            PointV[] pts = GetRectPoints(-0.2, 0.8);
            XRect r = new XRect();
            r.SetRect(pts[0].X, pts[0].Y, pts[1].X - pts[0].X, pts[1].Y - pts[0].Y);

            // Changes the shared document state: its current page, transform and rect all point at
            // this fragment afterwards.
            Doc doc = op.PageContents.Doc;
            doc.Page = this.PageID;
            doc.Transform.String = op.Trm;
            doc.Rect.String = r.String;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal DrawTextOperator DrawTextOperator {
            get { return op; }
        }

        /// <summary>
        /// The rotation of the text in degrees clockwise.
        /// </summary>
        public int Rotation {
            get {
                if (rotation < 0) {
                    // A missing Trm is treated as unrotated, which skips the matrix work.
                    if (string.IsNullOrEmpty(op.Trm))
                        rotation = 0;
                    else {
                        // Maps the unit text-space x axis and measures its angle from (1,0).
                        // Because opY is 0, det reduces to trmY and dot to trmX.
                        double rotationDegrees;
                        double opX = 1.0;
                        double opY = 0.0;
                        double trmX, trmY;
                        Transform.Map(opX, opY, out trmX, out trmY);
                        // Removing the offset leaves only the linear part of the matrix, so the
                        // translation does not tilt the measured direction.
                        trmX -= Transform.OffsetX;
                        trmY -= Transform.OffsetY;
                        double det = opX * trmY - trmX * opY;
                        double dot = opX * trmX + opY * trmY;
                        // Example: a Trm that sends (1,0) to (0,1) gives atan2(1, 0) = 90 degrees;
                        // one that sends it to (0,-1) gives -90, which becomes 270 below.
                        rotationDegrees = Math.Atan2(det, dot) * (180 / Math.PI);
                        if (rotationDegrees < 0) {
                            rotationDegrees += 360;
                        }
                        // The modulo folds a rounded 359.6 (360) back to 0, which keeps the result
                        // in the range 0 to 359.
                        int rotation360 = (int)Math.Round(rotationDegrees);
                        rotation = rotation360 % 360;
                    }
                }
                return rotation;
            }
        }

        /// <summary>
        /// The render mode of the text.
        /// </summary>
        public TextRenderingMode RenderingMode {
            get {
                string tr = op.Tr;
                int n = 0;
                // An empty Tr, or one that is not an integer, falls back to Fill. Any parsed
                // integer is cast without a range check.
                if (string.IsNullOrEmpty(tr) || !int.TryParse(tr, out n))
                    return TextRenderingMode.Fill;
                return (TextRenderingMode)n;
            }
        }

        /// <summary>
        /// The font of the text.
        /// </summary>
        public FontObject Font {
            get {
                // Looks up the operator's Tf name among the page's Font resources for this stream.
                // A missing resource, or one that is not a FontObject, gives null.
                var location = op.PageContents.GetResourceFromPage(PageID, StreamID, "Font", op.Tf);
                return location?.Item1 as FontObject;
            }
        }

        /// <summary>
        /// The font size of the text.
        /// </summary>
        public double FontSize {
            get {
                // Measures the mapped length of a one-unit vertical step, which includes any start
                // offset but no rotation. Under a Trm of 12 0 0 12 x y this gives 12.
                return Transform.MappedDistance(0.0, 1.0);
            }
        }

        /// <summary>
        /// The color of the text.
        /// </summary>
        public XColor FontColor {
            get {
                if (op.nonStroke != null && op.nonStroke.Contains("rg")) // fast check
                    return XColor.FromContentStream(ArrayAtom.FromContentStream(op.nonStroke));
                // Otherwise the color comes from the fill string. Only the text after its first
                // '(' is kept, unless that '(' is at index 0 or absent, in which case the whole
                // string is used.
                XColor result = new XColor();
                if (op.fill != null) {
                    int d = op.fill.IndexOf('(');
                    result.String = d > 0 ? op.fill.Substring(d + 1) : op.fill;
                }
                return result;
            }
        }

        /// <summary>
        /// The font colorspace of the text.
        /// </summary>
        public ColorSpace FontColorSpace {
            get {
                if (op.nonStroke != null && op.nonStroke.Contains("cs")) { // fast check
                    // Parses the nonstroke operators and takes the parameter of the last cs found,
                    // since that is the color space in effect.
                    ArrayAtom target = ArrayAtom.FromContentStream(op.nonStroke);
                    var m = OpAtom.Find(target, new string[]{"cs"});
                    if (m.Count > 0) {
                        NameAtom csAtom = (NameAtom)OpAtom.GetParameter(target, m[m.Count - 1].Item2);
                        if (csAtom != null) {
                            var res = op.PageContents.GetResourceFromPage(PageID, StreamID, "ColorSpace", csAtom.Text);
                            // A name with no matching page resource gives null, not a default
                            // color space.
                            if (res == null)
                                return null;
                            if (res.Item1 is ColorSpace cs)
                                return cs;
                            Doc doc = op.PageContents.Doc;
                            // The resource is not already a ColorSpace, so it is reloaded from its
                            // object reference in the document's object store and transcoded.
                            IndirectObject io = new IndirectObject(res.Item2.ToString(), doc.ObjectSoup);
                            return io.Transcode() as ColorSpace;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// The oblique angle of the text in degrees.
        /// </summary>
        public double FontObliqueAngle {
            get {
                XTransform trmRowMajor = Transform;
                trmRowMajor.Translate(-trmRowMajor.Elements[4], -trmRowMajor.Elements[5]);
                double scaledRightX = 0.0;
                double scaledRightY = 0.0;
                double scaledUpX = 0.0;
                double scaledUpY = 0.0;
                trmRowMajor.Map(1, 0, out scaledRightX, out scaledRightY);
                trmRowMajor.Map(0, 1, out scaledUpX, out scaledUpY);

                // Subtracts the angle of the mapped x axis from the angle of the mapped y axis. An
                // unskewed matrix gives 90 degrees between them, and so an oblique angle of 0.
                double rightAngle = Math.Atan2(scaledRightY, scaledRightX);
                double angleFromUpToRight = Math.Atan2(scaledUpY, scaledUpX) - rightAngle;
                return (Math.PI / 2 - angleFromUpToRight) / Math.PI * 180;
            }
        }

        internal bool IsInsideClipRegion(PointV pt) {
            // With no clip state recorded, every point counts as visible.
            if (op.ClipState == null)
                return true;
            return op.ClipState.IsVisible(pt);
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal XTransform Transform {
            get {
                if (xf == null) {
                    // Built from Trm on first use. For a fragment that starts past the beginning
                    // of the operator, it is shifted along text-space x by the width of the
                    // preceding characters.
                    xf = new XTransform(op.Trm);
                    if (startPos > 0) {
                        // Example: preceding glyph widths of 500 and 250 give an offset of 0.75
                        // text-space units.
                        double scaledOffset = op.GetTextWidth(0, startPos) / 1000.0;
                        XTransform fragmentTransform = new XTransform(1.0, 0.0, 0.0, 1.0, scaledOffset, 0.0);
                        xf.PreCombine(fragmentTransform);
                    }
                }
                return xf;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int DrawTextStartPos {
            get { return startPos; }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int DrawTextLength {
            get { return length; }
        }

        internal int StartPos {
            get { return runStartPos; }
            set { runStartPos = value; }
        }

        internal XRect GetRect(XTransform xf) {
            // Spans from -0.2 to 0.8 in text-space y, a band around the baseline. Only the two
            // opposite corners are transformed and turned into a rect.
            PointV[] points = GetCornerPoints(xf, -0.2, 0.8);
            XRect r = new XRect();
            r.SetRect(points[0].X, points[0].Y, points[1].X - points[0].X, points[1].Y - points[0].Y);
            return r;
        }

        internal PointV[] GetCornerPoints(XTransform xf, double yMin, double yMax) {
            PointV[] points = GetRectPoints(yMin, yMax);
            // Starts from Trm and then multiplies in xf. The points already hold the fragment's x
            // offset, so the cached Transform is not used here.
            XTransform combined = new XTransform(op.Trm);
            try {
                if (xf != null)
                    combined.Multiply(xf);
                TransformPoints(combined, points);
            } finally { ((IDisposable)combined).Dispose(); }
            return points;
        }

        private PointV[] GetRectPoints(double yMin, double yMax) {
            // start is the width of the text before the fragment. end is the fragment's own width,
            // not an end position, so the right edge is start + end.
            double start = op.GetTextWidth(0, startPos) / 1000.0;
            double end = op.GetTextWidth(startPos, length) / 1000.0;
            PointV[] points = new PointV[2];
            points[0].X = start;
            points[0].Y = yMin;
            points[1].X = start + end;
            points[1].Y = yMax;
            return points;
        }

        // returns normal center points by default (no xf)
        internal PointV[] GetCharacterCenterPoints() {
            double start = 0.0;
            // Walks every glyph of the operator to build running x positions, but records only
            // those inside the fragment.
            int[] widths = op.GetTextWidths();
            // The array is sized by length and the loop keeps indexes below startPos + length.
            // This treats length as a count, like Text.
            PointV[] points = new PointV[ length ];
            for (int ii = 0; ii < widths.Length; ii++) {
                double end = start + widths[ii] / 1000.0;
                if (ii >= startPos && ii < startPos + length) {
                    // Each center is the middle of the glyph's advance, at height 0.3 in text
                    // space. Example: widths [500, 250] with startPos 1 and length 1 give a glyph
                    // from 0.5 to 0.75, so its center is 0.625.
                    points[ii - startPos].X = (start + end) / 2.0;
                    points[ii - startPos].Y = 0.3;
                }
                start = end;
            }
            XTransform combined = new XTransform(op.Trm);
            try {
                TransformPoints(combined, points);
            } finally { ((IDisposable)combined).Dispose(); }
            return points;
        }

        internal PointV[] GetCharacterCenterAreas(double x1, double x2, double y1, double y2) {
            double start = 0.0;
            int[] widths = op.GetTextWidths();
            // Four points per character, in the order (x1,y1), (x2,y1), (x1,y2), (x2,y2). x1 and
            // x2 are fractions of the glyph's width measured from its left edge.
            PointV[] points = new PointV[ length * 4 ];
            for (int ii = 0; ii < widths.Length; ii++) {
                double width = widths[ii] / 1000.0;
                double end = start + width;
                if (ii >= startPos && ii < startPos + length) {
                    double x = start;
                    double X1 = width * x1;
                    double X2 = width * x2;
                    int nextPt = (ii - startPos) * 4;
                    points[nextPt].X = x + X1;
                    points[nextPt].Y = y1;
                    nextPt++;
                    points[nextPt].X = x + X2;
                    points[nextPt].Y = y1;
                    nextPt++;
                    points[nextPt].X = x + X1;
                    points[nextPt].Y = y2;
                    nextPt++;
                    points[nextPt].X = x + X2;
                    points[nextPt].Y = y2;
                }
                start = end;
            }
            // Maps by Trm alone, because the x positions are already measured from the start of
            // the operator.
            XTransform combined = new XTransform(op.Trm);
            try {
                TransformPoints(combined, points);
            } finally { ((IDisposable)combined).Dispose(); }
            return points;
        }

        internal enum JoinType {
            None,
            Space,
            Tab,
            LineEnd
        }

        internal JoinType Join(TextFragment previous, double wordAffinity, double tabAffinity, char tabChar, bool bidirectional) {
            return GetJoin(previous, this, wordAffinity, tabAffinity, tabChar, bidirectional);
        }

        internal static JoinType GetJoin(TextFragment m1, TextFragment m2, double wordAffinity, double tabAffinity, char tabChar, bool bidirectional) {
            // A missing neighbor means nothing is joined. A page change, or an empty operator text
            // on either side, always gives a line end.
            if (m1 == null || m2 == null)
                return JoinType.None;
            if (m1.op.PageID != m2.op.PageID)
                return JoinType.LineEnd;

            if (m1.op.RawText.Length == 0 || m2.op.RawText.Length == 0)
                return JoinType.LineEnd;

            JoinType join = JoinType.None;
            XTransform xform = null;
            // For rotated text, both rects are rotated back around the bottom-left of m1, so the
            // horizontal and vertical tests below work as if the text were level.
            if (m1.Rotation != 0) {
                xform = new XTransform();
                xform.Rotate(-m1.Rotation, m1.Rect.Left, m1.Rect.Bottom);
            }

            // check for line break or tab
            double affinity;

            XRect r1 = null;
            XRect r2 = null;
            if (xform == null) {
                r1 = m1.Rect;
                r2 = m2.Rect;
            } else {
                r1 = m1.GetRect(xform);
                r2 = m2.GetRect(xform);
            }

            double affinityMidFound;
            double affinityHoriz;

            double m1Right = r1.Right;
            double m2Right = r2.Right;

            double m1Bottom = r1.Bottom;
            double m1Height = r1.Height;

            double m2Top = r2.Height;
            double m2Bottom = r2.Bottom;

            double m1Left = r1.Left;
            double m2Left = r2.Left;

            // affinity is the larger of the two rect heights. It scales every threshold, so the
            // rules adapt to the font size.
            affinity = Math.Max(m1Height, m2Top);

            // The vertical offset between the two rect bottoms shows whether the fragments sit on
            // the same line.
            affinityMidFound = Math.Abs(m1Bottom - m2Bottom);

            // The horizontal gap is measured left to right. When bidirectional is set and m2 lies
            // to the left, the gap is measured from m2's right edge to m1's left edge instead.
            affinityHoriz = !bidirectional || m2Left > m1Left ? 
                m2Left - m1Right :
                m1Left - m2Right;
            
            // Checks run in order and the first match wins. Example: heights 10, wordAffinity 0.1
            // and a gap of 2 on the same baseline skip the line-end and tab tests, and 2 > 1 gives
            // Space.
            if (affinityHoriz < -affinity * 5.0)
                join = JoinType.LineEnd;
            else if (affinityMidFound > affinity / 2.0 && affinityHoriz < 0.0)
                join = JoinType.LineEnd;
            else if (affinityMidFound > affinity / 2.0 && affinityHoriz > affinity)
                join = JoinType.LineEnd;
            else if (tabChar != ' ' && affinityHoriz > affinity * tabAffinity)
                join = JoinType.Tab;
            else if (affinityHoriz > affinity * wordAffinity)
                join = JoinType.Space;

            // A space glyph wider than tabAffinity times 1000 at m1's end or m2's start forces
            // Tab. This overrides whatever the geometric checks chose, including LineEnd.
            if (tabChar != ' ') {
                int last = m1.op.RawText.Length - 1;
                if (m1.op.RawText[last] == ' ' && m1.op.GetTextWidths()[last] > tabAffinity * 1000.0)
                    join = JoinType.Tab;
                else if (m2.op.RawText[0] == ' ' && m2.op.GetTextWidths()[0] > tabAffinity * 1000.0)
                    join = JoinType.Tab;
            }

            // A separator is dropped when the boundary text already contains one: a tab char for
            // Tab, or any whitespace for Space.
            if (join == JoinType.Tab) {
                if (m1.op.RawText[m1.op.RawText.Length - 1] == tabChar)
                    join = JoinType.None; // no need to join in already found a tab char at the end
                else if (m2.op.RawText[0] == tabChar)
                    join = JoinType.None; // no need to join in a tab char at the start
            }
            if (join == JoinType.Space) {
                if (char.IsWhiteSpace(m1.op.RawText[m1.op.RawText.Length - 1]))
                    join = JoinType.None;
                else if (char.IsWhiteSpace(m2.op.RawText[0]))
                    join = JoinType.None;
            }
            return join;
        }

        internal static string GetJoinString(JoinType join, char tabChar) {
            // Tab returns the caller's tab character once. None returns an empty string.
            switch (join) {
                case JoinType.Space:
                    return SR.B("AA=");
                case JoinType.Tab:
                    return new string(tabChar, 1);
                case JoinType.LineEnd:
                    return SR.B("IA==");
                default:
                    return string.Empty;
            }
        }

        internal static void TransformPoints(XTransform xform, PointV[] points) {
            double a = 1.0, b = 0.0, c = 0.0, d = 1.0, e = 0.0, f = 0.0;
            // Reads the six affine coefficients once and applies x' = a*x + c*y + e and y' = b*x +
            // d*y + f to each point in place.
            xform.mTrans.GetTransform(ref a, ref b, ref c, ref d, ref e, ref f);
            // Keeps the transform from being finalized before the read from its inner object has
            // finished.
            GC.KeepAlive(xform);
            int n = points.Length;
            for (int i = 0; i < n; i++) {
                double x = points[i].X;
                double y = points[i].Y;
                points[i].X = a * x + c * y + e;
                points[i].Y = b * x + d * y + f;
            }
        }
    }
}
