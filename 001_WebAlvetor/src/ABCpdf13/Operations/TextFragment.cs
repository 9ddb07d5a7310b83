using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.Drawing;

namespace WebAlvetor.ABCpdf13.Operations
{
    /// <summary>
    /// A TextFragment is a fragment of text as it appears in a document. 
    /// 
    /// TextFragment represents a selection returned by Doc.Search and an element 
    /// of the collection returned by Doc.TextFragments.
    /// </summary>
    [Category("Component")]
    [Description("A fragment of text as it appears in a document.")]
    [DebuggerDisplay("Text = {Text}")]
    public sealed class TextFragment
    {
        #region Fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        DrawTextOperator m_DrawTextOperator;    // the drawtext operator holding the chars and rendering details
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int m_DrawTextStartPos;                 // offset into the drawtext chars
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int m_DrawTextLength;                   // length in the drawtext chars
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        XRect m_Rect;                           // cached rect, for all the text in this fragment
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int m_StartPos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XTransform m_Transform;         // text transform, offset by the start position within the run of Drawtext
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int m_Rotation = -1;

        #endregion

        #region Constructors etc.

        internal TextFragment()
        {
            m_DrawTextOperator = new DrawTextOperator();
        }

        /// <summary>
        /// The DrawTextOperator is shared with the copy rather than duplicated, so setting PageID
        /// on either fragment changes both.
        /// </summary>
        internal TextFragment(TextFragment copy)
        {
            m_DrawTextOperator = copy.m_DrawTextOperator;
            m_DrawTextStartPos = copy.m_DrawTextStartPos;
            m_DrawTextLength = copy.m_DrawTextLength;
            m_Rect = copy.m_Rect;
            m_StartPos = copy.m_StartPos;
        }

        internal TextFragment(TextFragment copy, int startIndex, int length)
            : this(copy)
        {
            // When the requested span equals the copied span, the copied rect still describes this
            // fragment, so it is kept and Rect skips recomputing it.
            if (startIndex == m_DrawTextStartPos && length == m_DrawTextLength)
                return; // no change, so keep the copied rect
            m_DrawTextStartPos = startIndex;
            m_DrawTextLength = length;
            // The transform and rotation are not copied, so they are rebuilt lazily from the new
            // start position on first use.
            m_Rect = null; // m_Rect still belongs to the copied fragment
         }

        internal TextFragment(DrawTextOperator drawTextOp, int startIndex, int length)
        {
            m_DrawTextOperator = drawTextOp;
            m_DrawTextStartPos = startIndex;
            m_DrawTextLength = length;
        }

        internal TextFragment(DrawTextOperator drawTextOp)
        {
            m_DrawTextOperator = drawTextOp;
            m_DrawTextStartPos = 0;
            // The fragment covers the whole run of the operator, from the first char to the last.
            m_DrawTextLength = drawTextOp.RawText.Length;
        }

        #endregion

        #region Public Interface

        /// <summary>
        /// Gets the page ID for the page that this text fragment appears on.
        /// </summary>
        public int PageID
        {
            get { return m_DrawTextOperator.PageID; }
            set { m_DrawTextOperator.PageID = value; }
        }

        /// <summary>
        /// Gets the stream ID for the stream that this text fragment appears on.
        /// </summary>
        public int StreamID
        {
            get { return DrawTextOperator.GetInt(m_DrawTextOperator.StreamID);}
        }

        /// <summary>
        /// Gets the offset within the given stream of the beginning of this TextFragment.
        /// </summary>
        public int StreamOffset
        {
            get { return DrawTextOperator.GetInt(m_DrawTextOperator.StreamOffset);}
        }

        /// <summary>
        /// Gets the length within the stream of this TextFragment.
        /// </summary>
        public int StreamLength
        {
            get { return DrawTextOperator.GetInt(m_DrawTextOperator.StreamLength);}
        }

        /// <summary>
        /// Gets the index of this text span on the page.
        /// </summary>
        public int TextSpanIndex
        {
            get { return m_DrawTextOperator.TextSpanIndex;}
        }

        /// <summary>
        /// Gets the offset from the beginning of the page of the beginning of this text fragment.
        /// </summary>
        public int TextOffset
        {
            // This is the offset within the operator's chars, the same value as DrawTextStartPos.
            get { return DrawTextStartPos; }
        }
        
        /// <summary>
        /// Gets the text represented by this TextFragment.
        /// </summary>
        public string Text
        {
            // Start and length must lie within RawText, or Substring throws.
            get { return m_DrawTextOperator.RawText.Substring(m_DrawTextStartPos, m_DrawTextLength); }
        }

        /// <summary>
        /// The RawText property gets the raw text for the page on which this TextFragment appears.
        /// </summary>
        public string RawText
        {
            get { return m_DrawTextOperator.RawText; }
        }

        /// <summary>
        /// Gets the rectangle that bounds this TextFragment.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Note that that selected text usually contains whitespace at the beginning and end, 
        /// which will not be reflected by the bounding rectangle.
        /// </para>
        /// </remarks>
        public XRect Rect
        {
            get
            {
                // Computed once in untransformed page space and cached; a changed start or length
                // in the sub-span constructor clears it.
                if (m_Rect == null)
                    m_Rect = GetRect(null);
                return m_Rect;
            }
        }

        /// <summary>
        /// Modifies Doc.Rect and Doc.Transform to focus on this text fragment. Then call Doc.Mask.
        /// </summary>
        public void Focus()
        {
            // The y range runs from -0.2 to 0.8 of the text space unit, roughly descender to
            // ascender height, matching GetRect.
            var pts = ComputeTextRect(-0.2, 0.8);
            var r = new XRect();
            r.SetRect(pts[0].X, pts[0].Y, pts[1].X - pts[0].X, pts[1].Y - pts[0].Y);
            var doc = m_DrawTextOperator.PageContents.Doc;
            doc.Page = PageID;
            // The rect is in text space, so the doc transform is set to the rendering matrix
            // rather than mapping the points here.
            doc.Transform.String = m_DrawTextOperator.Trm;
            doc.Rect.String = r.String;
        }

        #endregion

        #region Private details...
        #region Internal Interface

        /// <summary>
        /// Gets the DrawTextOperator associated with this text fragment.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal DrawTextOperator DrawTextOperator
        {
            get { return m_DrawTextOperator;}
        }

        /// <summary>
        /// Gets the rotation of this text, in degrees clockwise from upright. A value of 90 degrees indicates that the text
        /// is rotated 90 degrees clockwise.
        /// </summary>
        public int Rotation
        {
            get
            {
                // A negative value marks the rotation as not yet computed; the computed value is
                // always 0 to 359.
                if (m_Rotation < 0) {
                    var trm = m_DrawTextOperator.Trm;
                    // Without a text matrix the text is treated as unrotated.
                    if (string.IsNullOrEmpty(trm)) {
                        m_Rotation = 0;
                    }
                    else {
                        double angle;
                        double x = 1.0;
                        double y = 0.0;
                        // Map the unit x vector and subtract the translation, leaving only the
                        // rotated direction of the baseline.
                        Transform.Map(x, y, out double dx, out double dy);
                        dx -= Transform.OffsetX;
                        dy -= Transform.OffsetY;
                        double det = x * dy - dx * y;
                        double dot = x * dx + y * dy;
                        // With x=1 and y=0, det reduces to dy and dot to dx, so this is atan2(dy,
                        // dx) in degrees.
                        angle = Math.Atan2(det, dot) * (180 / Math.PI);
                        if (angle < 0) angle += 360; // put in range 0-360
                        // Rounding can yield 360 from an angle just under it, which the modulus
                        // folds back to 0.
                        int rotate = (int)Math.Round(angle);
                        m_Rotation = rotate % 360;
                    }
                }
                return m_Rotation;
            }
        }

        /// <summary>
        /// Gets the text rendering mode for this text fragment
        /// </summary>
        public TextRenderingMode RenderingMode
        {
            get
            {
                string value = m_DrawTextOperator.Tr;
                int mode = 0;
                // Missing or unparsable modes fall back to Fill, the default PDF rendering mode.
                if (string.IsNullOrEmpty(value) || !int.TryParse(value, out mode))
                    return TextRenderingMode.Fill;
                return (TextRenderingMode)mode;
            }
        }

        /// <summary>
        /// Gets the font for this text fragment.
        /// </summary>
        public FontObject Font
        {
            get
            {
                // Returns null when the page has no font resource under the Tf name.
                var res = m_DrawTextOperator.PageContents.GetResourceFromPage(PageID, StreamID, "Font", m_DrawTextOperator.Tf);
                if (res == null)
                    return null;
                var fo = res.Item1 as FontObject;
                return fo;
            }
        }

        /// <summary>
        /// Gets the font size for this text fragment.
        /// </summary>
        public double FontSize
        {
            // The height of one text space unit after the full transform, so scaling in Trm as
            // well as Tf counts toward the size.
            get { return Transform.MappedDistance(0, 1); }
        }

        /// <summary>
        /// Gets the non-stroking (fill) colour for this fragment of text.
        /// </summary>
        public XColor FontColor
        {
            get
            {
                // A colour set through scn takes precedence over the plain fill string.
                if (m_DrawTextOperator.nonStroke != null && m_DrawTextOperator.nonStroke.Contains("scn"))
                {
                    var cs = ArrayAtom.FromContentStream(m_DrawTextOperator.nonStroke);
                    var scn = OpAtom.Find(cs, "scn", "SCN");
                    if (scn.Count > 0)
                        return XColor.FromContentStream(cs);
                }
                var xc = new XColor();
                if (m_DrawTextOperator.fill != null) {
                    // Doc.FromHtmlText sets a fill with opening and closing brackets, followed by additional information
                    var parenPos = m_DrawTextOperator.fill.IndexOf('(');
                    // Only text after the first bracket is parsed; a bracket at position 0 is not
                    // treated as a prefix.
                    xc.String = parenPos > 0 ? m_DrawTextOperator.fill.Substring(parenPos + 1) : m_DrawTextOperator.fill;
                }
                return xc;
            }
        }

        /// <summary>
        /// Gets the font colour space for this text fragment.
        /// </summary>
        public ColorSpace FontColorSpace
        {
            get
            {
                // Looks for the last cs operator in the non-stroking state, since a later cs
                // overrides earlier ones.
                if (m_DrawTextOperator.nonStroke != null && m_DrawTextOperator.nonStroke.Contains("cs"))
                {
                    var cs = ArrayAtom.FromContentStream(m_DrawTextOperator.nonStroke);
                    var csArray = OpAtom.Find(cs, "cs");
                    if (csArray.Count > 0)
                    {
                        var name = (NameAtom)OpAtom.GetParameter(cs, csArray[csArray.Count - 1].Item2);
                        if (name != null)
                        {
                            var res = m_DrawTextOperator.PageContents.GetResourceFromPage(PageID, StreamID, "ColorSpace", name.Text);
                            if (res == null)
                                return null;
                            var cso = res.Item1 as ColorSpace;
                            if (cso != null)
                                return cso;
                            // When the resource is not directly a ColorSpace, it is reread by
                            // object reference and transcoded.
                            var doc = m_DrawTextOperator.PageContents.Doc;
                            var en = new IndirectObject(res.Item2.ToString(), doc.ObjectSoup);
                            var ot = en.Transcode();
                            return ot as ColorSpace;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the font obliqueness (in degrees) for this text fragment.
        /// </summary>
        public double FontObliqueAngle
        {
            get
            {
                // Transform returns the cached instance, so the Translate below alters the cached
                // transform itself.
                var x = Transform;
                x.Translate(-x.Elements[4], -x.Elements[5]);
                double x1 = 0.0;
                double y1 = 0.0;
                double x2 = 0.0;
                double y2 = 0.0;
                x.Map(1,0, out x1, out y1);
                x.Map(0,1, out x2, out y2);
                var a1 = Math.Atan2(y1, x1);
                var a2 = Math.Atan2(y2, x2) - a1;
                // Reports 90 degrees minus the angle between the mapped x and y axes; upright
                // unskewed text gives 0, and an x-to-y angle of 80 degrees gives 10.
                return (Math.PI / 2 - a2) / Math.PI * 180;
            }
        }


        internal bool IsInsideClipRegion(PointV pt)
        {
            // No clip state means no clipping applies.
            if (m_DrawTextOperator.ClipState == null)
                return true;        // no clip set, so everything is visible
            return m_DrawTextOperator.ClipState.IsVisible(pt);
        }

        /// <summary>
        /// Returns the text rendering transformation matrix (possibly modified to handle a startPos that does not point to the beginning of the Drawtext)
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal XTransform Transform
        {
            get
            {
                if (m_Transform == null)
                {
                    m_Transform = new XTransform(m_DrawTextOperator.Trm);
                    if (m_DrawTextStartPos > 0)
                    {
                        // Widths are in thousandths of a text space unit; the start is moved right
                        // along the baseline by the width of the preceding chars.
                        double d = m_DrawTextOperator.GetTextWidth(0, m_DrawTextStartPos) / 1000;
                        var newTrm = new XTransform(1, 0, 0, 1, d, 0);
                        // Precombining applies the shift in text space before Trm, so it follows
                        // the text's rotation and scale.
                        m_Transform.PreCombine(newTrm);
                    }
                }
                return m_Transform;
            }
        }
        /// <summary>
        /// Gets the offset into Draw_Text where this TextFragment starts.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int DrawTextStartPos
        {
            get { return m_DrawTextStartPos; }
        }

        /// <summary>
        /// Gets the length in Draw_Text of this TextFragment.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int DrawTextLength
        {
            get { return m_DrawTextLength; }
        }

        /// <summary>
        /// The index of the start character
        /// </summary>
        internal int StartPos
        {
            get { return m_StartPos; }
            set { m_StartPos = value; }
        }

        /// <summary>
        /// Gets the rectangle that bounds this TextFragment.
        /// </summary>
        internal XRect GetRect(XTransform xf)
        {
            var pts = GetCornerPoints(xf, -0.2, 0.8);
            var rect = new XRect();
            rect.SetRect(pts[0].X, pts[0].Y, pts[1].X - pts[0].X, pts[1].Y - pts[0].Y);
            return rect;
        }

        internal PointV[] GetCornerPoints(XTransform? xf, double yMin, double yMax)
        {
            // Points start in text space as the lower-left and upper-right corners and are mapped
            // in place.
            PointV[] xy = ComputeTextRect(yMin, yMax);
            // transform rect
            var trm = new XTransform(m_DrawTextOperator.Trm);
            try
            {
                // An extra transform, such as the derotation in GetJoin, is applied after Trm.
                if (xf != null)
                    trm.Multiply(xf);
                TransformPoints(trm, xy);
            }
            finally
            {
                // The transform is disposed even if mapping throws.
                trm.Dispose();
            }
            return xy;
        }

        private PointV[] ComputeTextRect(double yMin, double yMax)
        {
            // x1 is the width of the chars before the fragment; x2 is the fragment's own width,
            // both in text space units.
            double x1 = m_DrawTextOperator.GetTextWidth(0, m_DrawTextStartPos) / 1000;
            double x2 = m_DrawTextOperator.GetTextWidth(m_DrawTextStartPos, m_DrawTextLength) / 1000;
            var xy = new PointV[2];
            xy[0].X = x1;
            xy[0].Y = yMin;
            xy[1].X = x1 + x2;
            xy[1].Y = yMax;
            return xy;
        }

        internal PointV[] GetCharacterCenterPoints()
        {
            double x = 0;
            int[] widths = m_DrawTextOperator.GetTextWidths();
            var xy = new PointV[m_DrawTextLength];
            // The loop covers every width of the operator so x accumulates from the run's start;
            // only chars inside the fragment are stored.
            for (int loop = 0; loop < widths.Length; ++loop)
            {
                double x2 = x + widths[loop] / 1000.0;
                if (loop >= m_DrawTextStartPos && loop < m_DrawTextStartPos + m_DrawTextLength)
                {
                    xy[loop - m_DrawTextStartPos].X = (x + x2) / 2;
                    xy[loop - m_DrawTextStartPos].Y = 0.3;  // the vertical middle of the glyph
                }
                x = x2;
            }
            using (var trm = new XTransform(m_DrawTextOperator.Trm)) 
                TransformPoints(trm, xy);
            return xy;
        }

        internal PointV[] GetCharacterCenterAreas(double x1, double x2, double y1, double y2)
        {
            double x = 0;
            int[] widths = m_DrawTextOperator.GetTextWidths();
            // Each char gets four points, at the given fractions of its width, on the lower and
            // upper y.
            var xy = new PointV[m_DrawTextLength * 4];
            for (int loop = 0; loop < widths.Length; ++loop)
            {
                double cw = widths[loop] / 1000.0;
                double x2a = x + cw;
                if (loop >= m_DrawTextStartPos && loop < m_DrawTextStartPos + m_DrawTextLength)
                {
                    double x1a = x;
                    // x1 and x2 are fractions of the char width; for example 0.25 and 0.75 of a
                    // 600 width give offsets 0.15 and 0.45.
                    double dx1 = cw * x1;
                    double dx2 = cw * x2;
                    int pos = (loop - m_DrawTextStartPos) * 4;
                    xy[pos].X = x1a + dx1;
                    xy[pos].Y = y1;
                    ++pos;
                    xy[pos].X = x1a + dx2;
                    xy[pos].Y = y1;
                    ++pos;
                    xy[pos].X = x1a + dx1;
                    xy[pos].Y = y2;
                    ++pos;
                    xy[pos].X = x1a + dx2;
                    xy[pos].Y = y2;
                }
                x = x2a;
            }
            using (var trm = new XTransform(m_DrawTextOperator.Trm)) 
                TransformPoints(trm, xy);
            return xy;
        }

        internal enum JoinType
        {
            /// <summary>
            /// The order matters: GetJoin keeps the lowest value, so None beats Space, Tab and
            /// LineEnd.
            /// </summary>
            None, Space, Tab, LineEnd
        };

        internal static JoinType GetJoin(CircularList<TextFragment> previous, TextFragment current, double wordAffinity, double tabAffinity, char tabChar, bool bidirectional)
        {
            if (previous.Count == 0)
                return JoinType.None;
            var result = JoinType.LineEnd;
            // The weakest join against any earlier fragment wins, so a fragment touching any of
            // them is joined with nothing.
            for (int loop = 0; loop < previous.Count; ++loop)
            {
                var j = GetJoin(previous[loop], current, wordAffinity, tabAffinity, tabChar, bidirectional);
                if (j < result)
                    result = j;
                if (result == JoinType.None)
                    break;
            }
            return result;
        }

        internal static JoinType GetJoin(TextFragment? m1, TextFragment? m2, double wordAffinity, double tabAffinity, char tabChar, bool bidirectional)
        {
            if (m1 == null || m2 == null)
                return JoinType.None;
            if (m1.m_DrawTextOperator.PageID != m2.m_DrawTextOperator.PageID)
                return JoinType.LineEnd;
            // Empty text cannot be indexed for the first and last chars below, so it is treated as
            // a line break.
            if (m1.m_DrawTextOperator.RawText.Length == 0 || m2.m_DrawTextOperator.RawText.Length == 0)
                return JoinType.LineEnd;
            JoinType result = JoinType.None;
            XTransform? xf = null;
            // Both rects are turned about m1's lower-left corner so that lines run horizontally
            // before gaps are measured.
            if (m1.Rotation != 0)
            {
                xf = new XTransform();
                xf.Rotate(-m1.Rotation, m1.Rect.Left, m1.Rect.Bottom);
            }
            double m1h;
            double dist;
            var m1r = xf == null ? m1.Rect : m1.GetRect(xf);
            var m2r = xf == null ? m2.Rect : m2.GetRect(xf);
            var m1Right = m1r.Right;
            var m2Right = m2r.Right;
            var m1Bottom = m1r.Bottom;
            var m1Height = m1r.Height;
            var m2Height = m2r.Height;
            var m2Bottom = m2r.Bottom;
            double m1Left = m1r.Left;
            double m2Left = m2r.Left;
            m1h = Math.Max(m1Height, m2Height);
            double vDist = Math.Abs(m1Bottom - m2Bottom);
            // In bidirectional mode the gap is measured from whichever side m2 lies on, so
            // right-to-left text is not seen as a backward jump.
            if (bidirectional && m2Left > m1Left || !bidirectional)
                dist = m2Left - m1Right;
            else
                dist = m1Left - m2Right;
            // A backward jump of more than five line heights is taken as a new line even when
            // baselines match.
            if (dist < -m1h * 5)
                result = JoinType.LineEnd;
            else
            if (vDist > m1h / 2 && dist < 0)
                // m2 is on another line
                result = JoinType.LineEnd;
            else
            if (vDist > m1h / 2 && dist > m1h)
                // m2 is on another line
                result = JoinType.LineEnd;
            else
            if (tabChar != ' ' && dist > m1h * tabAffinity)
                // m2 is a long way off
                result = JoinType.Tab;
            else
            if (dist > m1h * wordAffinity)
                // m2 is a little way off
                result = JoinType.Space;
            // Wide space glyphs at the end of m1 or the start of m2 count as tabs; tabAffinity is
            // in text space units, hence the scale by 1000.
            if (tabChar != ' ')
            {
                int c1 = m1.m_DrawTextOperator.RawText.Length - 1;
                if (m1.m_DrawTextOperator.RawText[c1] == ' ' && m1.m_DrawTextOperator.GetTextWidths()[c1] > tabAffinity * 1000)
                    result = JoinType.Tab;
                else
                if (m2.m_DrawTextOperator.RawText[0] == ' ' && m2.m_DrawTextOperator.GetTextWidths()[0] > tabAffinity * 1000)
                    result = JoinType.Tab;
            }
            // No tab is added when one side already ends or starts with the tab char.
            if (result == JoinType.Tab)
            {
                // test for joining characters
                if (m1.m_DrawTextOperator.RawText[m1.m_DrawTextOperator.RawText.Length - 1] == tabChar)
                    result = JoinType.None;
                else
                if (m2.m_DrawTextOperator.RawText[0] == tabChar)
                    result = JoinType.None;
            }
            // No space is added when the text already has whitespace at the junction.
            if (result == JoinType.Space)
            {
                // test for joining characters
                if (char.IsWhiteSpace(m1.m_DrawTextOperator.RawText[m1.m_DrawTextOperator.RawText.Length - 1]))
                    result = JoinType.None;
                else
                if (char.IsWhiteSpace(m2.m_DrawTextOperator.RawText[0]))
                    result = JoinType.None;
            }
            return result;
        }

        internal static string GetJoinString(JoinType join, char tabChar)
        {
            switch (join)
            {
                case JoinType.None:
                    return String.Empty;
                case JoinType.Space:
                    return " ";
                case JoinType.Tab:
                    return new string(tabChar, 1);
                case JoinType.LineEnd:
                    return "\n";
                default:
                    return String.Empty;
            }
        }

        internal static void TransformPoints(XTransform xform, PointV[] points)
        {
            double a = 1, b = 0, c = 0, d = 1, tx = 0, ty = 0;
            // Only the six affine coefficients are read; KeepAlive keeps xform from being
            // collected and finalised while the native transform is used.
            xform.mTrans.GetTransform(ref a, ref b, ref c, ref d, ref tx, ref ty);
            GC.KeepAlive(xform);

            int count = points.Length;
            for (int loop = 0; loop < count; ++loop)
            {
                double x = points[loop].X;
                double y = points[loop].Y;
                points[loop].X = a * x + c * y + tx;
                points[loop].Y = b * x + d * y + ty;
            }
        }

        #endregion
        #endregion
    }
}
