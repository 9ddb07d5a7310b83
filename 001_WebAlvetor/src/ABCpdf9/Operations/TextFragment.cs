/*
 * Represents a slice of one draw-text operator's raw text, starting at drawTextStartIndex and
 * running for drawTextLength characters. All of its geometry comes from the operator's Trm matrix.
 * Positions inside the slice come from glyph widths divided by 1000, so Transform and the corner
 * methods shift the origin by the width of the characters before the slice. Rect is computed
 * lazily and cached until the slice changes or the property is set. GetJoin compares a fragment
 * with the one before it and picks None, Space, Tab or LineEnd, which GetJoinString turns into the
 * text that TextGroup.AddTextFragment appends.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf9.Atoms;
using WebAlvetor.ABCpdf9.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf9.Operations
{
    [Category("Component")]
    [Description("A fragment of text as it appears in a document.")]
    [DebuggerDisplay("Text = {Text}")]
    public sealed class TextFragment
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DrawTextOperator drawTextOp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int drawTextStartIndex;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int drawTextLength;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XRect rect;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int startIndex;

        internal TextFragment()
        {
            this.drawTextOp = new DrawTextOperator();
        }

        internal TextFragment(TextFragment copy)
        {
            this.drawTextOp = copy.drawTextOp;
            this.drawTextStartIndex = copy.drawTextStartIndex;
            this.drawTextLength = copy.drawTextLength;
            this.rect = copy.rect;
            this.startIndex = copy.startIndex;
        }

        /// <summary>
        /// Narrows a copy to a new slice. When the slice is unchanged the copied Rect cache is
        /// kept; otherwise the cache is cleared so Rect is recomputed for the new range.
        /// </summary>
        internal TextFragment(TextFragment copy, int startIndex, int length)
            : this(copy)
        {
            if (startIndex == drawTextStartIndex && length == drawTextLength) return; // why bother?
            this.drawTextStartIndex = startIndex;
            this.drawTextLength = length;
            this.rect = null;
        }

        internal TextFragment(DrawTextOperator drawTextOp, int startIndex, int length)
        {
            this.drawTextOp = drawTextOp;
            this.drawTextStartIndex = startIndex;
            this.drawTextLength = length;
        }

        /// <summary>
        /// Covers the operator's whole raw text, from 0 to RawText.Length.
        /// </summary>
        internal TextFragment(DrawTextOperator drawTextOp)
        {
            this.drawTextOp = drawTextOp;
            this.drawTextStartIndex = 0;
            this.drawTextLength = drawTextOp.RawText.Length;
        }

        /// <summary>
        /// Gets or sets an identifier for the page the text fragment belongs to.
        /// </summary>
        public int PageID
        {
            get
            {
                return this.drawTextOp.PageID;
            }
            set
            {
                drawTextOp.PageID = value;
            }
        }

        /// <summary>
        /// Gets the ID of the stream object the text fragment belongs to.
        /// </summary>
        public int StreamID
        {
            get
            {
                return DrawTextOperator.GetInt(drawTextOp.StreamID);
            }
        }

        /// <summary>
        /// Gets the stream offset of the text fragment. 
        /// </summary>
        public int StreamOffset
        {
            get
            {
                return DrawTextOperator.GetInt(drawTextOp.StreamOffset);
            }
        }

        /// <summary>
        /// Gets the length in bytes of the text fragment in its stream object.
        /// </summary>
        public int StreamLength
        {
            get
            {
                return DrawTextOperator.GetInt(drawTextOp.StreamLength);
            }
        }

        /// <summary>
        /// Gets the text span index of the text fragment. 
        /// </summary>
        public int TextSpanIndex
        {
            get
            {
                return drawTextOp.TextSpanIndex;
            }
        }

        /// <summary>
        /// Gets the text string encapsulated by the text fragment.
        /// </summary>
        public string Text
        {
            // Substring throws ArgumentOutOfRangeException if the slice runs past RawText, for
            // example after RawText is set to a shorter string.
            get
            {
                return drawTextOp.RawText.Substring(this.drawTextStartIndex, this.drawTextLength);
            }
        }

        /// <summary>
        /// Gets or sets the raw text for a text fragment. 
        /// </summary>
        public string RawText
        {
            get
            {
                return this.drawTextOp.RawText;
            }
            set
            {
                drawTextOp.RawText = value;
            }
        }

        /// <summary>
        /// Gets the bounding rectangle for the text fragment in the rotated point coordinate system.
        /// </summary>
        public XRect Rect
        {
            // Setting the property to null makes the next read recompute the rectangle.
            get
            {
                if (this.rect == null)
                {
                    this.rect = GetRect(null);
                }
                return this.rect;
            }
            set
            {
                this.rect = value;
            }
        }

        internal DrawTextOperator DrawTextOperator
        {
            get
            {
                return this.drawTextOp;
            }
        }

        /// <summary>
        /// Gets the rotation in degrees (0,90,180,270) for the text fragment relative to the
        /// point coordinate system.
        /// </summary>
        public int Rotation
        {
            // Maps the unit vector (1,0) through Transform and subtracts the offset to get the
            // baseline direction, then takes its angle. With wid at 1 and hgt at 0, sin is newy
            // and cos is newx. A transform that rotates by 90 degrees maps (1,0) to (0,1), giving
            // Atan2(1, 0), which is 90. The angle is rounded to whole degrees and kept between 0
            // and 359, so 359.6 becomes 0, and angles that are not multiples of 90 come through as
            // they are.
            get
            {
                double ang;
                double wid = 1;
                double hgt = 0;
                double newx, newy;
                Transform.Map(wid, hgt, out newx, out newy);
                newx -= Transform.OffsetX;
                newy -= Transform.OffsetY;
                double sin = wid * newy - newx * hgt;
                double cos = wid * newx + hgt * newy;
                ang = 180.0 / Math.PI * Math.Atan2(sin, cos);
                if (ang < 0) ang += 360;
                return (int)Math.Round(ang) % 360;
            }
        }

        /// <summary>
        /// Gets the FontObject for the text fragment. This is the FontObject that appears in the 
        /// current Resource dictionary with key equal to the text fragment's FontKey property.
        /// </summary>
        public FontObject Font
        {
            get
            {
                // Looks up the font resource named by the operator's Tf value for this page and
                // stream. The result is null when nothing matches or the match is not a
                // FontObject.
                var q = drawTextOp.PageContents.GetResourceFromPage(PageID, StreamID, SystemUtils.Font, drawTextOp.Tf);
                if (q == null) return null;
                return q.Item1 as FontObject;
            }
        }

        /// <summary>
        /// Gets the font point size. The value is negative if the text is mirrored (appears reversed).
        /// </summary>
        public double FontSize
        {
            get
            {
                // Uses the distance to which Transform maps the vertical unit step (0,1).
                return Transform.MappedDistance(0, 1);
            }
        }

        /// <summary>
        /// Gets the font color.
        /// </summary>
        public XColor FontColor
        {
            get
            {
                // A null fill gives a default XColor; otherwise the fill string with " rg" removed
                // becomes the color string.
                XColor color = new XColor();
                if (drawTextOp.fill != null)
                {
                    color.String = drawTextOp.fill.Replace(" rg", string.Empty);
                }
                return color;
            }
        }

        /// <summary>
        /// Gets the clockwise angle in degrees that the font is slanted (obliqued) from being                                                                                                                                                                                                                              
        /// vertical. This is typically 0 for regular text, or -11.5 for obliqued text (which is              
        /// the angle used for Times New Roman Italic for instance). It is possible that the                                                                                                                                                                                                                                            
        /// angle may be valid even though the font is marked as being not oblique.                           
        /// </summary>                                                                                        
        public double FontObliqueAngle
        {
            // a is the direction of the mapped x axis and b is the angle from it to the mapped y
            // axis, and the result is 90 minus b, in degrees. For upright text, (0,1) maps
            // straight up, so b is 90 and the result is 0. If (0,1) maps to (0.2, 1) instead, b is
            // about 78.7 and the result is about 11.3.
            get
            {
                var t = Transform;
                t.Translate(-t.Elements[4], -t.Elements[5]);// remove translation component

                double xx, xy, yx, yy;
                t.Map(1, 0, out xx, out xy);
                t.Map(0, 1, out yx, out yy);
                double a = Math.Atan2(xy, xx);
                double b = Math.Atan2(yy, yx) - a;
                return (Math.PI / 2 - b) / Math.PI * 180;
            }
        }

        /// <summary>
        /// With no clip state, every point counts as inside.
        /// </summary>
        internal bool IsInsideClipRegion(PointF pt)
        {
            if (drawTextOp.ClipState == null)
                return true;
            return drawTextOp.ClipState.IsVisible(pt);
        }

        /// <summary>
        /// Returns a new transform on each call, built from Trm. When the slice starts after
        /// character 0, a shift along x by the width of the earlier characters is pre-combined, so
        /// the origin sits at the slice start. Earlier characters with a total width of 1500 shift
        /// the origin by 1.5.
        /// </summary>
        internal XTransform Transform
        {
            get
            {
                XTransform xf = new XTransform(this.drawTextOp.Trm);
                if (drawTextStartIndex > 0)
                {
                    double dx = drawTextOp.GetTextWidth(0, drawTextStartIndex) / 1000.0;
                    XTransform stringAdvance = new XTransform(1, 0, 0, 1, dx, 0);
                    xf.PreCombine(stringAdvance);
                }
                return xf;
            }
        }

        internal int DrawTextStartPos
        {
            get
            {
                return drawTextStartIndex;
            }
        }
        internal int DrawTextLength
        {
            get
            {
                return this.drawTextLength;
            }
        }

        internal int StartPos
        {
            get
            {
                return startIndex;
            }
            set
            {
                this.startIndex = value;
            }
        }

        /// <summary>
        /// Builds the rectangle from two opposite corners of the slice's box, spanning y from -0.2
        /// to 0.8, using the first corner as origin and the difference as size. Passing xf combines
        /// an extra transform with Trm, which GetJoin uses to undo rotation.
        /// </summary>
        internal XRect GetRect(XTransform xf)
        {
            var pts = GetCornerPoints(xf, -0.2, 0.8);
            XRect r2 = new XRect();
            r2.SetRect(pts[0].X, pts[0].Y, pts[1].X - pts[0].X, pts[1].Y - pts[0].Y);
            return r2;
        }

        /// <summary>
        /// Returns the two corners mapped through Trm, combined with xf when one is given. The
        /// temporary transform is disposed even if the mapping throws.
        /// </summary>
        internal PointF[] GetCornerPoints(XTransform xf, double yMin, double yMax)
        {
            PointF[] pts = GetCharBoundaryBox(yMin, yMax);
            XTransform actualXf = new XTransform(drawTextOp.Trm);
            try
            {
                if (xf != null)
                {
                    actualXf.Multiply(xf);
                }
                actualXf.TransformPoints(pts);
            }
            finally
            {
                actualXf.Dispose();
            }
            return pts;
        }

        /// <summary>
        /// The box runs along x from the width before the slice to that width plus the slice's own
        /// width, and along y from yMin to yMax.
        /// </summary>
        private PointF[] GetCharBoundaryBox(double yMin, double yMax)
        {
            double width0 = drawTextOp.GetTextWidth(0, drawTextStartIndex) / 1000.0; // maps from text space to glyph space
            double width1 = drawTextOp.GetTextWidth(drawTextStartIndex, drawTextLength) / 1000.0;
            PointF[] ptarr = new PointF[2];
            ptarr[0].X = (float)width0;
            ptarr[0].Y = (float)yMin;
            ptarr[1].X = (float)(width0 + width1);
            ptarr[1].Y = (float)yMax;
            return ptarr;
        }

        /// <summary>
        /// Accumulates character widths over the whole operator and records the midpoint of each
        /// character in the slice at y 0.4, then maps the points through Trm. With widths 500 and
        /// 600 and a slice of length 1 starting at 1, the second character spans 0.5 to 1.1 and its
        /// center x is 0.8. Slots past the end of widths stay at (0,0) before mapping.
        /// </summary>
        internal PointF[] GetCharacterCenterPoints()
        {
            double w0 = 0;
            var widths = drawTextOp.GetTextWidths();
            PointF[] pts = new PointF[drawTextLength];
            for (int i = 0; i < widths.Length; i++)
            {
                double w1 = w0 + widths[i] / 1000.0;
                if (i >= drawTextStartIndex && i < drawTextStartIndex + drawTextLength)
                {
                    pts[i - drawTextStartIndex].X = (float)((w0 + w1) / 2);
                    pts[i - drawTextStartIndex].Y = 0.4f;
                }
                w0 = w1;
            }
            XTransform xf = new XTransform(drawTextOp.Trm);
            try
            {
                xf.TransformPoints(pts);
            }
            finally
            {
                xf.Dispose();
            }
            return pts;
        }

        /// <summary>
        /// Treats previous as the fragment that comes first and this fragment as the one that
        /// follows.
        /// </summary>
        internal JoinType Join(TextFragment previous, double wordAffinity, double tabAffinity, char tabChar)
        {
            return GetJoin(previous, this, wordAffinity, tabAffinity, tabChar);
        }

        /// <summary>
        /// A null input gives None, and a page change or an operator with empty raw text gives
        /// LineEnd. When m1 is rotated, both rectangles are rebuilt with m1's rotation undone
        /// around m1's bottom-left corner, so gaps are measured along the baseline.
        /// </summary>
        internal static JoinType GetJoin(TextFragment m1, TextFragment m2, double wordAffinity, double tabAffinity, char tabChar)
        {
            // concatenate fragments into a single string based on proximity and orientation

            if (m1 == null || m2 == null)
            {
                return JoinType.None;
            }

            if (m1.drawTextOp.PageID != m2.drawTextOp.PageID)
            {
                return JoinType.LineEnd;
            }

            if (m1.drawTextOp.RawText.Length == 0 || m2.drawTextOp.RawText.Length == 0)
            {
                return JoinType.LineEnd;
            }

            JoinType join = JoinType.None;

            XTransform xf = null;
            if (m1.Rotation != 0)
            {
                xf = new XTransform();
                xf.Rotate(-m1.Rotation, m1.Rect.Left, m1.Rect.Bottom);
            }
            XRect r1 = (xf == null) ? m1.Rect : m1.GetRect(xf);
            XRect r2 = (xf == null) ? m2.Rect : m2.GetRect(xf);

            double h1 = r1.Height;
            double h2 = r2.Height;
            double s1 = r1.Right;
            double s2 = r2.Left;
            double maxHeight = Math.Max(h1, h2);
            double b1 = r1.Bottom;
            double b2 = r2.Bottom;
            double yDif = Math.Abs(b1 - b2);
            double xDif = s2 - s1;

            // The cases are tried in order and the first match wins. With both heights at 10, a
            // gap of -60 is below -50 and ends the line, and so does a baseline shift of 6 with a
            // gap of either -2 or 12. Otherwise a tab needs a gap over 10 times tabAffinity and is
            // tried before a space, which needs a gap over 10 times wordAffinity, and anything
            // smaller gives None.
            if (xDif < -maxHeight * 5) // probably a new line
            {
                join = JoinType.LineEnd;
            }
            else if (yDif > maxHeight / 2 && xDif < 0) // maybe it's just superscript
            {
                join = JoinType.LineEnd;
            }
            else if (yDif > maxHeight / 2 && xDif > maxHeight)
            {
                join = JoinType.LineEnd;
            }
            else if (tabChar != ' ' && xDif > maxHeight * tabAffinity)
            {
                join = JoinType.Tab;
            }
            else if (xDif > maxHeight * wordAffinity)
            {
                join = JoinType.Space;
            }
            // These boundary tests read the whole operators' RawText, not the slices. A tab is
            // dropped when m1's text ends with tabChar or m2's text starts with it, and a space is
            // dropped when either boundary character is whitespace.
            if (join == JoinType.Tab)
            {
                if (m1.drawTextOp.RawText[m1.drawTextOp.RawText.Length - 1] == tabChar) // allow repeats
                {
                    join = JoinType.None;
                }
                else if (m2.drawTextOp.RawText[0] == tabChar) // allow repeats
                {
                    join = JoinType.None;
                }
            }
            if (join == JoinType.Space)
            {
                if (char.IsWhiteSpace(m1.drawTextOp.RawText[m1.drawTextOp.RawText.Length - 1])) // don't need two
                {
                    join = JoinType.None;
                }
                else if (char.IsWhiteSpace(m2.drawTextOp.RawText[0]))
                {
                    join = JoinType.None;
                }
            }

            return join;
        }

        /// <summary>
        /// None, and any other unlisted value, gives an empty string, while Tab gives a single
        /// tabChar.
        /// </summary>
        internal static string GetJoinString(JoinType join, char tabChar)
        {
            switch (join)
            {
                case JoinType.Space:
                    return am.bkj(1512986946);
                case JoinType.Tab:
                    return new string(tabChar, 1);
                case JoinType.LineEnd:
                    return am.bkj(1512982615);
                default:
                    return string.Empty;
            }
        }

        internal enum JoinType
        {
            None,
            Space,
            Tab,
            LineEnd
        }
    }
}
