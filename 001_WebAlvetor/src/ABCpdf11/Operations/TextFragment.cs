using System;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf14.Internal.Drawing;
using WebAlvetor.ABCpdf11;

namespace WebAlvetor.ABCpdf11.Operations
{
  /// <summary>
  /// A fragment of text as it appears in a document.
  /// </summary>
  [Category("Component")]
  [Description("A fragment of text as it appears in a document.")]
  [DebuggerDisplay("Text = {Text}")]
  public sealed class TextFragment
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private DrawTextOperator _drawTextOp;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _drawTextStartPos;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _drawTextLength;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private XRect _rect;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _startPos;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private XTransform _trm;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _rotation = -1;

    internal TextFragment()
    {
      _drawTextOp = new DrawTextOperator();
    }

    /// <summary>
    /// Shares the same DrawTextOperator, so PageID changes through either copy affect both;
    /// rotation and transform are left to be recomputed lazily.
    /// </summary>
    internal TextFragment(TextFragment copy)
    {
      _drawTextOp = copy._drawTextOp;
      _drawTextStartPos = copy._drawTextStartPos;
      _drawTextLength = copy._drawTextLength;
      _rect = copy._rect;
      _startPos = copy._startPos;
    }

    internal TextFragment(TextFragment copy, int startIndex, int length)
      : this(copy)
    {
      // When the requested range matches the copied one the cached rect stays valid; any other
      // range clears it so Rect is recomputed for the new substring.
      if (startIndex == _drawTextStartPos && length == _drawTextLength)
        return;
      _drawTextStartPos = startIndex;
      _drawTextLength = length;
      _rect = null;
    }

    internal TextFragment(DrawTextOperator drawTextOp, int startIndex, int length)
    {
      _drawTextOp = drawTextOp;
      _drawTextStartPos = startIndex;
      _drawTextLength = length;
    }

    internal TextFragment(DrawTextOperator drawTextOp)
    {
      _drawTextOp = drawTextOp;
      _drawTextStartPos = 0;
      _drawTextLength = drawTextOp.RawText.Length;
    }

    /// <summary>
    /// Gets or sets the Id of the page this belongs to.
    /// </summary>
    public int PageID
    {
      get
      {
        return _drawTextOp.PageID;
      }
      set
      {
        _drawTextOp.PageID = value;
      }
    }

    /// <summary>
    /// Gets the stream id of the stream this belongs to.
    /// </summary>
    public int StreamID
    {
      get
      {
        return DrawTextOperator.GetInt(_drawTextOp.StreamID);
      }
    }

    /// <summary>
    /// Gets the offset in the stream where this starts.
    /// </summary>
    public int StreamOffset
    {
      get
      {
        return DrawTextOperator.GetInt(_drawTextOp.StreamOffset);
      }
    }

    /// <summary>
    /// Gets the length in the stream that this covers.
    /// </summary>
    public int StreamLength
    {
      get
      {
        return DrawTextOperator.GetInt(_drawTextOp.StreamLength);
      }
    }

    /// <summary>
    /// Gets the index into the source text. Two fragments that share the same index are from the same Tj or TJ operation.
    /// </summary>
    public int TextSpanIndex
    {
      get
      {
        return _drawTextOp.TextSpanIndex;
      }
    }

    /// <summary>
    /// Gets the offset into the source text. This will differ from StreamOffset because of string escape sequences.
    /// </summary>
    public int TextOffset
    {
      get
      {
        return DrawTextStartPos;
      }
    }

    /// <summary>
    /// Gets the text this fragment represents.
    /// </summary>
    public string Text
    {
      get
      {
        return _drawTextOp.RawText.Substring(_drawTextStartPos, _drawTextLength);
      }
    }

    /// <summary>
    /// Gets the entire source text this fragment belongs to.
    /// </summary>
    public string RawText
    {
      get
      {
        return _drawTextOp.RawText;
      }
    }

    /// <summary>
    /// Gets the rectangle this fragment occupies on the page.
    /// </summary>
    public XRect Rect
    {
      get
      {
        if (_rect == null)
          _rect = GetRect(null);
        return _rect;
      }
    }

    /// <summary>
    /// Makes the parent document show this fragment.
    /// </summary>
    public void Focus()
    {
      PointV[] corners = GetCenteredCornerPoints(-0.2, 0.8);
      XRect theRect = new XRect();
      theRect.SetRect(corners[0].X, corners[0].Y, corners[1].X - corners[0].X, corners[1].Y - corners[0].Y);
      
      Doc theDoc = _drawTextOp.PageContents.Doc;
      theDoc.Page = PageID;
      theDoc.Transform.String = _drawTextOp.Trm;
      theDoc.Rect.String = theRect.String;
    }

    #region Internal internal properties

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal DrawTextOperator DrawTextOperator
    {
      get { return _drawTextOp; }
    }

    #endregion

    #region internal virtual

    /// <summary>
    /// Gets the rotation of the fragment in degrees.
    /// </summary>
    public int Rotation
    {
      get
      {
        // -1 marks the rotation as not yet computed; valid values are 0..359.
        if (_rotation < 0)
        {
          // Without a matrix string the rotation is taken as zero and the mapping is
          // skipped.
          if (string.IsNullOrEmpty(_drawTextOp.Trm))
            _rotation = 0;
          else
          {
            double A;
            double x1 = 1;
            double y1 = 0;
            double px, py;
            // Offsets are subtracted so only the linear part of the matrix affects the angle.
            Transform.Map(x1, y1, out px, out py);
            px -= Transform.OffsetX;
            py -= Transform.OffsetY;
            double det = x1 * py - px * y1;
            double dot = x1 * px + y1 * py;
            // Angle of the mapped unit x vector against (1,0) in degrees, folded into 0..359; e.g.
            // a 90 degree Tm maps (1,0) to (0,s) giving 90.
            A = Math.Atan2(det, dot) * (180 / Math.PI);
            if (A < 0)
              A += 360;
            int inta = (int)(Math.Round(A));
            _rotation = inta % 360;
          }
        }
        return _rotation;
      }
    }

    /// <summary>
    /// Gets the font used for this fragment.
    /// </summary>
    public FontObject Font
    {
      get
      {
        Tuple<IndirectObject, Atom> xlatedFont = _drawTextOp.PageContents.GetResourceFromPage(PageID, StreamID, "Font", _drawTextOp.Tf);
        if (xlatedFont == null)
          return null;
        return xlatedFont.Item1 as FontObject;
      }
    }

    /// <summary>
    /// Gets the font size used for this fragment.
    /// </summary>
    public double FontSize
    {
      get
      {
        // Font size is the length of a unit vertical step in text space after mapping, so it
        // includes any scaling in the text matrix.
        return Transform.MappedDistance(0, 1);
      }
    }

    /// <summary>
    /// Gets the color of the font used for this fragment.
    /// </summary>
    public XColor FontColor
    {
      get
      {
        if (_drawTextOp.nonStroke != null && _drawTextOp.nonStroke.Contains("sc"))
        {
          return XColor.FromContentStream(ArrayAtom.FromContentStream(_drawTextOp.nonStroke));
        }
        else
        {
          XColor result = new XColor();
          if (_drawTextOp.fill != null)
          {
            int open = _drawTextOp.fill.IndexOf('(');
            // Any text up to and including the first '(' is dropped; when '(' is at index 0 the
            // whole string is kept unchanged.
            result.String = open > 0 ? _drawTextOp.fill.Substring(open + 1) : _drawTextOp.fill;
          }
          return result;
        }
      }
    }

    /// <summary>
    /// Gets the colorspace used for the font color when using scn or SCN.
    /// </summary>
    public ColorSpace FontColorSpace
    {
      get
      {
        if (_drawTextOp.nonStroke != null && _drawTextOp.nonStroke.Contains("scn"))
        {
          ArrayAtom currnsTokens = ArrayAtom.FromContentStream(_drawTextOp.nonStroke);
          var cs = OpAtom.Find(currnsTokens, new string[] { "scn" });
          if (cs.Count > 0)
          {
            // The colour space name comes from the parameters of the last scn in the non-stroking
            // state.
            NameAtom csAtom = OpAtom.GetParameter(currnsTokens, cs[cs.Count - 1].Item2) as NameAtom;
            if (csAtom != null)
            {
              Tuple<IndirectObject, Atom> xlatedCS = _drawTextOp.PageContents.GetResourceFromPage(PageID, StreamID, "ColorSpace", csAtom.Text);
              if (xlatedCS == null)
                return null;

              ColorSpace result = xlatedCS.Item1 as ColorSpace;
              if (result != null)
                return result;

              // When the resource is not already a ColorSpace object, the atom is wrapped and
              // transcoded to produce one.
              Doc doc = _drawTextOp.PageContents.Doc;
              IndirectObject obj = new IndirectObject(xlatedCS.Item2.ToString(), doc.ObjectSoup);
              return obj.Transcode() as ColorSpace;
            }
          }
        }
        return null;
      }
    }
    /// <summary>
    /// Gets the difference in degrees from the fragments orientation and one that's completely vertical.
    /// </summary>
    public double FontObliqueAngle
    {
      get
      {
        XTransform trm = Transform;
        // Translation is removed before mapping the unit vectors so only their directions are
        // compared.
        trm.Translate(-trm.Elements[4], -trm.Elements[5]);

        double tx = 0, ty = 0;
        double xx = 0, xy = 0;
        trm.Map(1, 0, out tx, out ty);
        trm.Map(0, 1, out xx, out xy);
        double cos = Math.Atan2(ty, tx);
        double diff = Math.Atan2(xy, xx) - cos;
        // The result is 90 degrees minus the angle between the mapped x and y axes, so upright
        // text gives 0 and sheared text gives a non-zero tilt.
        return ((Math.PI / 2) - diff) / Math.PI * 180;
      }
    }

    #endregion

    /// <summary>
    /// Gets whether the current clip state implies the fragment would be visible at the given point.
    /// </summary>
    internal bool IsInsideClipRegion(PointV pt)
    {
      if (_drawTextOp.ClipState == null)
        return true;
      return _drawTextOp.ClipState.IsVisible(pt);
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal XTransform Transform
    {
      get
      {
        if (_trm == null)
        {
          _trm = new XTransform(_drawTextOp.Trm);
          if (_drawTextStartPos > 0)
          {
            //if this fragment is a substring of the text we need to move down the line
            double dist = _drawTextOp.GetTextWidth(0, _drawTextStartPos) / 1000.0;
            XTransform tx = new XTransform(1, 0, 0, 1, dist, 0);
            _trm.PreCombine(tx);
          }
        }
        return _trm;
      }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int DrawTextStartPos
    {
      get
      {
        return _drawTextStartPos;
      }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int DrawTextLength
    {
      get
      {
        return _drawTextLength;
      }
    }

    internal int StartPos
    {
      get
      {
        return _startPos;
      }
      set
      {
        _startPos = value;
      }
    }

    internal XRect GetRect(XTransform xf)
    {
      PointV[] corners = GetCornerPoints(xf, -0.2, 0.8);
      XRect theRect = new XRect();
      theRect.SetRect(corners[0].X, corners[0].Y, corners[1].X - corners[0].X, corners[1].Y - corners[0].Y);
      return theRect;
    }

    internal PointV[] GetCornerPoints(XTransform xf, double yMin, double yMax)
    {
      PointV[] corners = GetCenteredCornerPoints(yMin, yMax);

      XTransform temp = new XTransform(_drawTextOp.Trm);
      try
      {
        if (xf != null)
          temp.Multiply(xf);
        TransformPoints(temp, corners);
      }
      finally
      {
        temp.Dispose();
      }
      return corners;
    }

    /// <summary>
    /// Box in unscaled text space, running from yMin to yMax em around the baseline; -0.2 and 0.8
    /// are used for rects so descenders are included.
    /// </summary>
    private PointV[] GetCenteredCornerPoints(double yMin, double yMax)
    {
      double left = _drawTextOp.GetTextWidth(0, _drawTextStartPos) / 1000.0;
      double width = _drawTextOp.GetTextWidth(_drawTextStartPos, _drawTextLength) / 1000.0;
      PointV[] corners = new PointV[2] { new PointV(), new PointV() };
      corners[0].X = left;
      corners[0].Y = yMin;
      corners[1].X = left + width;
      corners[1].Y = yMax;
      return corners;
    }

    internal PointV[] GetCharacterCenterPoints()
    {
      double textOffset = 0;
      int[] widths = _drawTextOp.GetTextWidths();
      PointV[] points = new PointV[_drawTextLength];
      // This walks every glyph in the operator so that offsets accumulate, and only writes points
      // for glyphs inside this fragment's range.
      for (int i = 0; i < widths.Length; i++)
      {
        double next = textOffset + widths[i] / 1000.0;
        if (i >= _drawTextStartPos && i < _drawTextStartPos + _drawTextLength)
        {
          points[i - _drawTextStartPos].X = (textOffset + next) / 2.0;
          // The centre is placed 0.3 em above the baseline.
          points[i - _drawTextStartPos].Y = 0.3;
        }
        textOffset = next;
      }

      XTransform temp = new XTransform(_drawTextOp.Trm);
      try
      {
        TransformPoints(temp, points);
      }
      finally
      {
        temp.Dispose();
      }

      return points;
    }


    /// <summary>
    /// Four points per glyph: x1 and x2 are fractions of the glyph width, y1 and y2 are em heights,
    /// ordered bottom-left, bottom-right, top-left, top-right.
    /// </summary>
    internal PointV[] GetCharacterCenterAreas(double x1, double x2, double y1, double y2)
    {
      //returns array of points covering the area of the character - ie define a quad around the char
      //with the given parameters
      double textOffset = 0;
      int[] widths = _drawTextOp.GetTextWidths();
      PointV[] points = new PointV[_drawTextLength * 4];
      for (int i = 0; i < widths.Length; i++)
      {
        double w = widths[i] / 1000.0;
        double next = textOffset + w;
        if (i >= _drawTextStartPos && i < _drawTextStartPos + _drawTextLength)
        {
          double x = textOffset;
          double s1 = (w * x1);
          double s2 = (w * x2);
          int j = (i - _drawTextStartPos) * 4;
          points[j].X = x + s1;
          points[j++].Y = y1;
          points[j].X = x + s2;
          points[j++].Y = y1;
          points[j].X = x + s1;
          points[j++].Y = y2;
          points[j].X = x + s2;
          points[j++].Y = y2;
        }
        textOffset = next;
      }

      XTransform temp = new XTransform(_drawTextOp.Trm);
      try
      {
        TransformPoints(temp, points);
      }
      finally
      {
        temp.Dispose();
      }


      return points;
    }

    internal enum JoinType
    {
      None,
      Space,
      Tab,
      LineEnd
    }

    internal JoinType Join(TextFragment previous, double wordAffinity, double tabAffinity, char tabChar, bool bidirectional)
    {
      return GetJoin(previous, this, wordAffinity, tabAffinity, tabChar, bidirectional);
    }

    /// <summary>
    /// This is a very quick way of testing if two text fragments should normally be considered as part
    /// of the same line.
    /// </summary>
    internal static JoinType GetJoin(TextFragment m1, TextFragment m2, double wordAffinity, double tabAffinity, char tabChar, bool bidirectional)
    {
      if (m1 == null || m2 == null)
        return JoinType.None;
      if (m1._drawTextOp.PageID != m2._drawTextOp.PageID)
        return JoinType.LineEnd;
      // Empty source text is ruled out here because the checks below index the first and last
      // characters of RawText.
      if (m1._drawTextOp.RawText.Length == 0 || m2._drawTextOp.RawText.Length == 0)
        return JoinType.LineEnd;

      JoinType result = JoinType.None;

      //it would seem odd to make paragraphs oriented text in separate lines - although it makes sense in log terms - no easy way to turn off
      XTransform temp = null;
      // For rotated text both rects are unrotated about m1's bottom-left corner so the horizontal
      // and vertical tests below work in the text's own direction.
      if (m1.Rotation != 0)
      {
        temp = new XTransform();
        temp.Rotate(-m1.Rotation, m1.Rect.Left, m1.Rect.Bottom);
      }
      XRect r1 = temp == null ? m1.Rect : m1.GetRect(temp);
      XRect r2 = temp == null ? m2.Rect : m2.GetRect(temp);
      double separation;

      double r1r = r1.Right;
      double r2r = r2.Right;
      double r1b = r1.Bottom;
      double r1h = r1.Height;
      double r2h = r2.Height;
      double r2b = r2.Bottom;
      double r1l = r1.Left;
      double r2l = r2.Left;
      double biggest = Math.Max(r1h, r2h);
      double yOffset = Math.Abs(r1b - r2b);
      // Separation is normally the gap from m1's right edge to m2's left edge; in bidirectional
      // mode, when m2 sits left of m1, it is measured the other way so right-to-left runs still
      // join.
      separation = (bidirectional ? r2l > r1l : true) ? r2l - r1r : r1l - r2r;
      // A large backwards jump, more than five line heights, means a new line even on the same
      // baseline; e.g. height 10 and separation -60 gives LineEnd.
      if (separation < -biggest * 5)
        result = JoinType.LineEnd;
      else if (yOffset > biggest / 2 && separation < 0)
        result = JoinType.LineEnd;
      else if (yOffset > biggest / 2 && separation > biggest)
        result = JoinType.LineEnd;
      else
      {
        // Tabs are only produced when the tab character differs from a space, and the tab
        // threshold is tested before the word threshold so it should be the larger of the two.
        if (tabChar != ' ' && separation > biggest * tabAffinity)
          result = JoinType.Tab;
        else if (separation > biggest * wordAffinity)
          result = JoinType.Space;
      }

      //if we see a big space yet we're turning them into tabs we need to chuck in a tab here
      //since it would be weird to lose all the whitespace
      if (tabChar != ' ')
      {
        int i1 = m1._drawTextOp.RawText.Length - 1;
        if (m1._drawTextOp.RawText[i1] == ' ' && m1._drawTextOp.GetTextWidths()[i1] > tabAffinity * 1000)
          result = JoinType.Tab;
        else if (m2._drawTextOp.RawText[0] == ' ' && m2._drawTextOp.GetTextWidths()[0] > tabAffinity * 1000)
          result = JoinType.Tab;
      }

      //childish but if there's already a tab at the join there's no need to add another one
      if (result == JoinType.Tab)
      {
        if (m1._drawTextOp.RawText[m1._drawTextOp.RawText.Length - 1] == tabChar)
          result = JoinType.None;
        else if (m2._drawTextOp.RawText[0] == tabChar)
          result = JoinType.None;
      }

      //childish but if there's already a space at the join there's no need to add another one
      if (result == JoinType.Space)
      {
        if (char.IsWhiteSpace(m1._drawTextOp.RawText[m1._drawTextOp.RawText.Length - 1]))
          result = JoinType.None;
        else if (char.IsWhiteSpace(m2._drawTextOp.RawText[0]))
          result = JoinType.None;
      }


      return result;
    }

    internal static string GetJoinString(JoinType join, char tabChar)
    {
      switch (join)
      {
        case JoinType.Space: return " ";
        case JoinType.Tab: return new string(tabChar, 1);
        // A line end always yields CRLF regardless of the platform.
        case JoinType.LineEnd: return "\r\n";
        default: return string.Empty;
      }
    }

    internal static void TransformPoints(XTransform xform, PointV[] points)
    {
      int i, count;
      double a = 1.0, b = 0.0, c = 0.0, d = 1.0, e = 0.0, f = 0.0;
      double x, y;
      xform.mTrans.GetTransform(ref a, ref b, ref c, ref d, ref e, ref f);
      // Keeps xform reachable until the native matrix has been read.
      GC.KeepAlive(xform);
      for (i = 0, count = points.Length; i < count; i++)
      {
        x = points[i].X;
        y = points[i].Y;
        points[i].X = a * x + c * y + e;
        points[i].Y = b * x + d * y + f;
      }
    }
  }
}
