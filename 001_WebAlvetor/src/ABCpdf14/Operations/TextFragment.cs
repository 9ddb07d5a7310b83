using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.Drawing;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// A fragment of text as it appears in a document.
	/// </summary>
	[Category("Component"), Description("A fragment of text as it appears in a document.")]
	[DebuggerDisplay("Text = {Text}")]
	public sealed class TextFragment
	{
		#region Implementation
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DrawTextOperator m_drawTextOp;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int m_subStringStartPos, m_subStringLength;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XRect m_textRect;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int m_startPos;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XTransform m_transform;
		/// <summary>
		/// -1 marks the rotation as not yet computed; real values are 0..359.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int m_rotation = -1;

		#endregion

		#region Constructors
		internal TextFragment()
		{
			m_drawTextOp = new DrawTextOperator();
		}

		internal TextFragment(TextFragment copy)
		{
			m_drawTextOp = copy.m_drawTextOp;
			m_subStringStartPos = copy.m_subStringStartPos;
			m_subStringLength = copy.m_subStringLength;
			m_textRect = copy.m_textRect;
			m_startPos = copy.m_startPos;
		}

		internal TextFragment(TextFragment copy, int startIndex, int length) : this(copy)
		{
			// The cached rectangle stays valid only when the substring is unchanged. The transform
			// and rotation caches are never copied, so they are rebuilt lazily.
			if (startIndex == m_subStringStartPos && length == m_subStringLength) return;
			m_subStringStartPos = startIndex;
			m_subStringLength = length;
			m_textRect = null;
		}

		internal TextFragment(DrawTextOperator drawTextOp, int startIndex, int length)
		{
			m_drawTextOp = drawTextOp;
			m_subStringStartPos = startIndex;
			m_subStringLength = length;
		}

		internal TextFragment(DrawTextOperator drawTextOp)
		{
			m_drawTextOp = drawTextOp;
			m_subStringStartPos = 0;
			m_subStringLength = drawTextOp.RawText.Length;
		}
		#endregion

		#region Public Members
		/// <summary>
		/// Gets the one-based page ID containing this text fragment.
		/// </summary>
		public int PageID { get { return m_drawTextOp.PageID; } }

		/// <summary>
		/// Gets the stream ID identifying the document stream containing this text fragment.
		/// </summary>
		public int StreamID { get { return DrawTextOperator.GetInt(m_drawTextOp.StreamID); } }

		/// <summary>
		/// Gets the byte offset into the document stream where this text fragment starts. Together with
		/// StreamID, this can be used to identify exactly where in the document this text fragment is
		/// located.
		/// </summary>
		public int StreamOffset { get { return DrawTextOperator.GetInt(m_drawTextOp.StreamOffset); } }

		/// <summary>
		/// Gets the byte length of the document stream text that this text fragment encapsulates.
		/// </summary>
		public int StreamLength { get { return DrawTextOperator.GetInt(m_drawTextOp.StreamLength); } }

		/// <summary>
		/// Gets the zero-based index of the container text span.
		/// <para>
		/// With some PDFs, it is possible that individual characters will span multiple draw commands. This can happen due
		/// to complex kerning requirements or other multi-drawtext operator constructs. The raw document stream offsets,
		/// however, are unique and non-overlapping. <c>TextFragment.TextSpanIndex</c> combined with <c>TextFragment.TextOffset</c>
		/// combined with <c>TextFragment.Text.Length</c>
		/// can be used to find the individual characters contained within the <c>TextFragment</c> that span multiple draw commands.
		/// For example, if the first draw command is rendered as "Hell" and the second drawn command renders as "o", then
		/// because the original text was none-the-less a single unicode sequence, three overlapping text fragments
		/// will result when calling <c>GetTextFragmentsAt(PageID, new XRect(/* etc */))</c>.
		/// </para>
		/// <list type="number">
		/// <item>Fragment one, the "H" character: <c>TextSpanIndex = 0, TextOffset = 0, Text.Length = 1.</c></item>
		/// <item>Fragment two, the "ell" character: <c>TextSpanIndex = 0, TextOffset = 1, Text.Length = 3.</c></item>
		/// <item>Fragment three, the "o" character: <c>TextSpanIndex = 1, TextOffset = 0, Text.Length = 1.</c></item>
		/// </list>
		/// <para>
		/// The start and end position in the original document stream of each text fragment will, however, be unique.
		/// For this reason, <c>TextFragment.TextSpanIndex</c> alone can often be ignored.
		/// </para>
		/// </summary>
		public int TextSpanIndex { get { return m_drawTextOp.TextSpanIndex; } }

		/// <summary>
		/// Gets the zero-based start index of the <c>TextFragment.Text</c>
		/// within the <c>TextFragment.RawText</c>.
		/// <para>
		/// See <c>TextFragment.TextSpanIndex</c> description for more details.
		/// </para>
		/// </summary>
		public int TextOffset { get { return DrawTextStartPos; } }

		/// <summary>
		/// Gets the text for this fragment. Note that this may be a subset of <c>TextFragment.RawText</c>.
		/// </summary>
		public string Text { get { return m_drawTextOp.RawText.Substring(m_subStringStartPos, m_subStringLength); } }

		/// <summary>
		/// Gets the raw text for this fragment and all other fragments that were part of the same document stream text element.
		/// </summary>
		public string RawText { get { return m_drawTextOp.RawText; } }

		/// <summary>
		/// Gets the visual rectangle of this text fragment before any client text transforms and after any client page transforms are applied.
		/// </summary>
		public XRect Rect
		{
			get
			{
				// Cached. The substring constructor clears it so it is recomputed from the new
				// range.
				if (m_textRect == null)
					m_textRect = GetRect(null);
				return m_textRect;
			}
		}

		/// <summary>
		/// Moves the page to and focuses on, the text fragment.
		/// </summary>
		public void Focus()
		{
			// Same text-space box as GetRect. Setting the document transform to Trm lets the
			// rectangle stay in text space.
			var points = GetTextSpacePoints(-0.2, 0.8);
			var r = new XRect();
			r.SetRect(points[0].X, points[0].Y, points[1].X - points[0].X, points[1].Y - points[0].Y);
			var doc = m_drawTextOp.PageContents.Doc;
			doc.Page = PageID;
			doc.Transform.String = m_drawTextOp.Trm;
			doc.Rect.String = r.String;
		}

		#region Type Properties (Rotation, RenderingMode, Font?, ColorSpace?, ...)
		/// <summary>
		/// Gets the rotation in degrees, in the default transform space.
		/// </summary>
		public int Rotation
		{
			get
			{
				if (m_rotation < 0)
				{
					// When there is no Trm, rotation is taken as 0 without
					// building a transform.
					if (string.IsNullOrEmpty(m_drawTextOp.Trm)) //if no Trm
						m_rotation = 0;
					else
					{
						double dAngle;

						const double x = 1.0; //pick any x and y that does not equate to zero
						const double y = 0.0;

						double dx, dy;
						Transform.Map(x, y, out dx, out dy);

						// Only the linear part of the mapping matters for direction, so the
						// translation is removed from the mapped point.
						dx -= Transform.OffsetX;
						dy -= Transform.OffsetY;
						double det = x * dy - dx * y;
						double dot = x * dx + y * dy;

						// With y = 0, det is dy and dot is dx, so this is the angle of the mapped
						// x axis. A 90° rotation maps (1,0) to (0,1), giving det = 1, dot = 0 and
						// 90.
						dAngle = Math.Atan2(det, dot) * (180.0 / Math.PI); //angle between <x,y> and result = <x,y> * Transform
						// Atan2 returns -180..180; this shifts the angle into 0..360.
						if (dAngle < 0)
							dAngle += 360.0;
						var dRound = Math.Round(dAngle);
						// Rounding can give 360 (for example 359.6), so the modulo keeps the
						// cached value within 0..359.
						m_rotation = ((int)dRound) % 360;
					}
				}

				return m_rotation;
			}
		}

		/// <summary>
		/// Gets the rendering mode - fill, stroke, clip or invible, or combinations thereof.
		/// </summary>
		public TextRenderingMode RenderingMode
		{
			get
			{
				var tr = m_drawTextOp.Tr;
				int trValue = 0;
				// A missing or non-numeric Tr defaults to Fill. Numeric values are cast directly.
				if (string.IsNullOrEmpty(tr) || !int.TryParse(tr, out trValue))
					return TextRenderingMode.Fill;
				return (TextRenderingMode)trValue;
			}
		}

		/// <summary>
		/// Gets the font object for this text fragment.
		/// </summary>
		public FontObject Font
		{
			get
			{
				var resourceInfo = m_drawTextOp.PageContents.GetResourceFromPage(PageID, StreamID, Constants.ResourcesFont, m_drawTextOp.Tf);
				if (resourceInfo == null) return null;
				return resourceInfo.Item1 as FontObject;
			}
		}

		/// <summary>
		/// Gets the approximate font size (relative to text space).
		/// </summary>
		public double FontSize
		{
			// The length covered by a one-unit vertical step in text space after the transform. A
			// Trm scaling by 12 gives 12.
			get { return Transform.MappedDistance(0.0, 1.0); }
		}

		/// <summary>
		/// Gets the font color for this text fragment.
		/// </summary>
		public XColor FontColor
		{
			get
			{
				// Nonstroke operators take precedence, but only when they contain a No or NoStar
				// operator. Otherwise the fill string is used.
				if (m_drawTextOp.nonStroke != null && m_drawTextOp.nonStroke.Contains(Constants.No)) //nonStroke color
				{
					var array = ArrayAtom.FromContentStream(m_drawTextOp.nonStroke);
					if (OpAtom.Find(array, Constants.No, Constants.NoStar).Count > 0)
						return XColor.FromContentStream(array);
				}

				var color = new XColor();
				if (m_drawTextOp.fill != null)
				{
					var sIndex = m_drawTextOp.fill.IndexOf('(');
					// Text after the first '(' is used only when '(' is not the first character.
					color.String = sIndex > 0 ? m_drawTextOp.fill.Substring(sIndex + 1) : m_drawTextOp.fill;
				}

				return color;
			}
		}

		/// <summary>
		/// Gets the color space for this text fragment.
		/// </summary>
		public ColorSpace FontColorSpace
		{
			get
			{
				if (m_drawTextOp.nonStroke != null && m_drawTextOp.nonStroke.Contains(Constants.Cs)) //nonStroke color
				{
					var array = ArrayAtom.FromContentStream(m_drawTextOp.nonStroke);
					var matches = OpAtom.Find(array, Constants.Cs);
					if (matches.Count > 0)
					{
						// The last Cs operator is used, since later operators override earlier
						// ones.
						var match = (NameAtom)OpAtom.GetParameter(array, matches[matches.Count - 1].Item2);
						if (match != null)
						{
							var resourceInfo = m_drawTextOp.PageContents.GetResourceFromPage(PageID, StreamID, Constants.ResourcesColorspace, match.Text);
							if (resourceInfo == null) return null;
							var colorSpace = resourceInfo.Item1 as ColorSpace;
							if (colorSpace != null)
								return colorSpace;
							// A resource that is not already a ColorSpace is reloaded from its
							// object ID and transcoded.
							var doc = m_drawTextOp.PageContents.Doc;
							var io = new IndirectObject(resourceInfo.Item2.ToString(), doc.ObjectSoup);
							return io.Transcode() as ColorSpace;
						}
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the obliqueness angle of this text.
		/// </summary>
		public double FontObliqueAngle
		{
			get
			{
				XTransform textTrans = Transform;
				textTrans.Translate(-textTrans.Elements[4], -textTrans.Elements[5]);
				double x1y0_x, x1y0_y, x0y1_x, x0y1_y;
				textTrans.Map(1, 0, out x1y0_x, out x1y0_y);
				textTrans.Map(0, 1, out x0y1_x, out x0y1_y);

				double x1y0_angle = Math.Atan2(x1y0_y, x1y0_x);
				// Skew is how far the mapped y axis departs from 90° to the mapped x axis. An
				// unskewed transform gives 0.
				double x0y1_angle = Math.Atan2(x0y1_y, x0y1_x) - x1y0_angle - (Math.PI / 2);
				return (-x0y1_angle / Math.PI) * 180;
			}
		}
		#endregion

		#region Clip
		internal bool IsInsideClipRegion(PointV pt)
		{
			if (m_drawTextOp.ClipState == null)
				return true;
			return m_drawTextOp.ClipState.IsVisible(pt);
		}
		#endregion
		#region Text Space


		/// <summary>
		/// Gets the transform mapping text space points on to page space points.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XTransform Transform
		{
			get
			{
				if (m_transform == null)
				{
					m_transform = new XTransform(m_drawTextOp.Trm);
					// A substring that does not start at 0 is shifted along the text x axis by the
					// width of the preceding characters. Widths are in thousandths of a text-space
					// unit, so 1500 gives a shift of 1.5.
					if (m_subStringStartPos > 0)
					{
						var distance = m_drawTextOp.GetTextWidth(0, m_subStringStartPos) / 1000;
						XTransform tf = new XTransform(1, 0, 0, 1, distance, 0);
						// PreCombine applies the shift in text space before Trm, so it scales and
						// rotates with the text.
						m_transform.PreCombine(tf);
					}
				}
				return m_transform;
			}
		}
		#endregion
		#endregion

		#region Internal Members
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal DrawTextOperator DrawTextOperator { get { return m_drawTextOp; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal int DrawTextStartPos { get { return m_subStringStartPos; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal int DrawTextLength { get { return m_subStringLength; } }

		internal int StartPos { get { return m_startPos; } set { m_startPos = value; } }

		/// <summary>
		/// Geometric reading order: higher lines first, then along the line, left to right for a
		/// positive paragraph direction and right to left for a negative one.
		/// </summary>
		internal int Compare(TextFragment other, double paraDir)
		{
			XRect a = Rect, b = other.Rect;
			if (a.Top != b.Top) return a.Top > b.Top ? -1 : 1;
			if (a.Left != b.Left) return (a.Left < b.Left ? -1 : 1) * Math.Sign(paraDir);
			return 0;
		}

		/// <summary>
		/// Whether the text runs against the reading direction: turned half round for left to
		/// right reading, or not for right to left reading.
		/// </summary>
		internal bool IsRotated(bool leftToRight)
		{
			return (Rotation == 180) == leftToRight;
		}

		/// <summary>
		/// The direction of the text's x axis on the page, and whether the transform mirrors.
		/// </summary>
		internal struct Axes
		{
			public Vector BxBy;
			public bool Flip;
		}

		internal struct Vector
		{
			public double X, Y;
			public Vector(double x, double y) { X = x; Y = y; }
			public double Dot(Vector v) { return X * v.X + Y * v.Y; }
		}

		internal Axes CharacterTransform
		{
			get
			{
				double m11 = 1, m12 = 0, m21 = 0, m22 = 1, dx = 0, dy = 0;
				Transform.mTrans.GetTransform(ref m11, ref m12, ref m21, ref m22, ref dx, ref dy);
				GC.KeepAlive(m_transform);
				return new Axes { BxBy = new Vector(m11, m12), Flip = m11 * m22 - m12 * m21 < 0 };
			}
		}

		/// <summary>
		/// The text matrix as far as the content stream gives it here: Trm, the same as the
		/// character transform.
		/// </summary>
		internal Axes TextMatrix { get { return CharacterTransform; } }

		internal XRect GetRect(XTransform xf)
		{
			// The box spans -0.2 to 0.8 text-space units around the baseline. With a scale of 10
			// it is 10 units tall and starts 2 below the baseline.
			var points = GetCornerPoints(xf, -0.2, 0.8);
			var r = new XRect();
			r.SetRect(points[0].X, points[0].Y, points[1].X - points[0].X, points[1].Y - points[0].Y);
			return r;
		}

		internal PointV[] GetCornerPoints(XTransform xf, double yMin, double yMax)
		{
			PointV[] pts = GetTextSpacePoints(yMin, yMax);
			XTransform cumulative = new XTransform(m_drawTextOp.Trm);
			try
			{
				// xf is applied after Trm, so it acts in page space. Reversing the order would
				// rotate about the wrong origin.
				if (xf != null) cumulative.Multiply(xf);
				TransformPoints(cumulative, pts);
			}
			finally
			{
				cumulative.Dispose();
			}
			return pts;
		}

		private PointV[] GetTextSpacePoints(double yMin, double yMax)
		{
			var x = m_drawTextOp.GetTextWidth(0, m_subStringStartPos) / 1000;
			var x2 = m_drawTextOp.GetTextWidth(m_subStringStartPos, m_subStringLength) / 1000;
			var points = new PointV[2];
			// Point 0 is the start/bottom and point 1 the end/top in text space. After a rotating
			// transform they need not be the lower-left and upper-right.
			points[0].X = x;
			points[0].Y = yMin;
			points[1].X = x + x2;
			points[1].Y = yMax;
			return points;
		}

		internal PointV[] GetCharacterCenterPoints()
		{
			var w = 0.0;
			var widths = m_drawTextOp.GetTextWidths();
			var result = new PointV[m_subStringLength];
			for (var n = 0; n < widths.Length; ++n)
			{
				var lastW = w;
				w += widths[n] / 1000.0;
				if ((n < m_subStringStartPos) || (n >= m_subStringStartPos + m_subStringLength)) continue;
				result[n - m_subStringStartPos].X = (lastW + w) / 2;
				// 0.3 is the midpoint of the -0.2..0.8 band used for rectangles.
				result[n - m_subStringStartPos].Y = 0.3;
			}

			using (var xf = new XTransform(m_drawTextOp.Trm))
			{
				TransformPoints(xf, result);
			}

			return result;
		}

		internal PointV[] GetCharacterCenterAreas(double x1, double x2, double y1, double y2)
		{
			var w = 0.0;

			PointV[] result;
			{
				var widths = m_drawTextOp.GetTextWidths();

				result = new PointV[m_subStringLength * 4];
				for (var i = 0; i < widths.Length; ++i)
				{
					double charWidth;
					{
						var lastW = w;
						charWidth = widths[i] / 1000.0;
						w += charWidth;
						if ((i < m_subStringStartPos) || (i >= m_subStringStartPos + m_subStringLength)) continue;

						var lastCharW = lastW;
						{
							var charX1 = charWidth * x1;
							var charX2 = charWidth * x2;

							// Four points per character in the order (x1,y1), (x2,y1), (x1,y2),
							// (x2,y2). x1 and x2 are fractions of the character width: for a width
							// of 600 with 0.25 and 0.75, the points sit 0.15 and 0.45 from the
							// character start.
							var n = (i - m_subStringStartPos) * 4;
							result[n].X = lastCharW + charX1;
							result[n].Y = y1;
							++n;
							result[n].X = lastCharW + charX2;
							result[n].Y = y1;
							++n;
							result[n].X = lastCharW + charX1;
							result[n].Y = y2;
							++n;
							result[n].X = lastCharW + charX2;
							result[n].Y = y2;
						}
					}
				}
			}

			using (XTransform xf = new XTransform(m_drawTextOp.Trm))
			{
				TransformPoints(xf, result);
			}

			return result;
		}

		/// <summary>
		/// GetJoin compares these by numeric value and keeps the smallest, so the order None &lt;
		/// Space &lt; Tab &lt; LineEnd must be preserved.
		/// </summary>
		internal enum JoinType
		{
			None = 0,
			Space,
			Tab,
			LineEnd
		}

		/// <summary>
		/// Determines whether two text fragments should be joined as one line, 
		/// and what the resulting join should be (if any).
		/// </summary>
		/// <param name="previous">The first fragment.</param>
		/// <param name="current">The second fragment.</param>
		/// <param name="wordAffinity">The word affinity.</param>
		/// <param name="tabChar">Character to use for tab or use null for auto</param>
		/// <param name="bidirectional">if set to <c>true</c> [bidirectional].</param>
		internal static JoinType GetJoin(CircularList<TextFragment> previous, TextFragment current, double wordAffinity, double tabAffinity, char tabChar, bool bidirectional)
		{
			// Against several previous fragments the weakest join wins. An empty list gives None,
			// and the loop stops as soon as None is reached.
			if (previous.Count == 0) return JoinType.None;
			var result = JoinType.LineEnd;
			for (int n = 0; n < previous.Count; ++n)
			{
				var join = GetJoin(previous[n], current, wordAffinity, tabAffinity, tabChar, bidirectional);
				if (join < result) result = join;
				if (result == JoinType.None) break;
			}
			return result;
		}

		internal static JoinType GetJoin(TextFragment m1, TextFragment m2, double wordAffinity, double tabAffinity, char tabChar, bool bidirectional)
		{
			if (m1 == null || m2 == null) return JoinType.None;
			if (m1.m_drawTextOp.PageID != m2.m_drawTextOp.PageID) return JoinType.LineEnd;
			// Empty raw text is treated as a line end. This also guards the first and last
			// character indexing below.
			if (m1.m_drawTextOp.RawText.Length == 0 || m2.m_drawTextOp.RawText.Length == 0) return JoinType.LineEnd;
			var result = JoinType.None;
			XTransform derotate = null;
			// Both rectangles are derotated about m1's lower-left corner by m1's rotation, so the
			// gap and baseline tests work along m1's baseline.
			if (m1.Rotation != 0)
			{
				derotate = new XTransform();
				derotate.Rotate(-m1.Rotation, m1.Rect.Left, m1.Rect.Bottom);
			}

			var r1 = derotate == null ? m1.Rect : m1.GetRect(derotate);
			var r2 = derotate == null ? m2.Rect : m2.GetRect(derotate);

			double right1 = r1.Right;
			double right2 = r2.Right;
			var bottom1 = r1.Bottom;

			var height1 = r1.Height;
			var height2 = r2.Height;
			var bottom2 = r2.Bottom;

			var left1 = r1.Left;
			var left2 = r2.Left;

			var h = Math.Max(height1, height2);
			var v = Math.Abs(bottom1 - bottom2);
			// h2 is the horizontal gap. In bidirectional mode, when m2 starts left of m1, the gap
			// is measured from m2's right edge to m1's left edge.
			var h2 = (bidirectional ? left2 > left1 : true) ? left2 - right1 : left1 - right2;

			// Thresholds are multiples of the taller height. For example, with h = 10 and
			// wordAffinity = 0.2, a gap over 2 gives a space, and a gap below -50 starts a new
			// line.
			if (h2 < -h * 5)
				result = JoinType.LineEnd;
			else if (v > h / 2 && h2 < 0)
				result = JoinType.LineEnd;
			else if (v > h / 2 && h2 > h)
				result = JoinType.LineEnd;
			else if (tabChar != ' ' && h2 > h * tabAffinity)
				result = JoinType.Tab;
			else if (h2 > h * wordAffinity)
				result = JoinType.Space;

			// A space glyph at the boundary wider than tabAffinity thousandths of a unit turns the
			// join into a tab, overriding whatever the geometry gave, including LineEnd.
			if (tabChar != ' ')
			{
				int lastIndex = m1.m_drawTextOp.RawText.Length - 1;
				if (m1.m_drawTextOp.RawText[lastIndex] == ' ' && m1.m_drawTextOp.GetTextWidths()[lastIndex] > tabAffinity * 1000)
					result = JoinType.Tab;
				else if (m2.m_drawTextOp.RawText[0] == ' ' && m2.m_drawTextOp.GetTextWidths()[0] > tabAffinity * 1000)
					result = JoinType.Tab;
			}
			// When the tab character is already present at the boundary, no extra separator is
			// added.
			if (result == JoinType.Tab)
			{
				if (m1.m_drawTextOp.RawText[m1.m_drawTextOp.RawText.Length - 1] == tabChar)
					result = JoinType.None;
				else if (m2.m_drawTextOp.RawText[0] == tabChar)
					result = JoinType.None;
			}
			// Existing whitespace at either boundary already separates the words, so no space is
			// added.
			if (result == JoinType.Space)
			{
				if (char.IsWhiteSpace(m1.m_drawTextOp.RawText[m1.m_drawTextOp.RawText.Length - 1]))
					result = JoinType.None;
				else if (char.IsWhiteSpace(m2.m_drawTextOp.RawText[0]))
					result = JoinType.None;
			}
			return result;
		}

		internal static string GetJoinString(JoinType join, char tabChar)
		{
			switch (join)
			{
				case JoinType.Space: return Constants.Space;
				case JoinType.Tab: return new string(tabChar, 1);
				case JoinType.LineEnd: return Constants.NewLine;
				default: return string.Empty;
			}
		}

		internal static void TransformPoints(XTransform xform, PointV[] points)
		{
			double elementA = 1.0, elementB = 0, elementC = 0, elementD = 1.0, elementE = 0, elementF = 0;
			xform.mTrans.GetTransform(ref elementA, ref elementB, ref elementC, ref elementD, ref elementE, ref elementF);
			// Keeps xform reachable until GetTransform has returned, so it cannot be collected or
			// finalized while mTrans is in use.
			GC.KeepAlive(xform);

			int pointCount = points.Length;
			for (int i = 0; i < pointCount; ++i)
			{
				double preX = points[i].X;
				double preY = points[i].Y;
				// Row-vector affine mapping: x' = a·x + c·y + e, y' = b·x + d·y + f.
				points[i].X = elementA * preX + elementC * preY + elementE;
				points[i].Y = elementB * preX + elementD * preY + elementF;
			}
		}

		#endregion
	}

	/// <summary>
	/// A group of text fragments that belong together.
	/// </summary>
	[Category("Component"), Description("A group of text fragments that belong together.")]
	[DebuggerDisplay("Text = {Text}")]
	public sealed class TextGroup
	{
		#region Implementation
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<TextFragment> m_textFragments = new List<TextFragment>();
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string m_text = string.Empty;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XRect m_rect = new XRect();
		#endregion

		#region Constructors
		internal TextGroup() { }
		#endregion

		#region Public Members
		/// <summary>
		/// Gets the one-based page ID containing all fragments of the group.
		/// </summary>
		public int PageID
		{
			// An empty group reports page 0.
			get { return m_textFragments.Count > 0 ? m_textFragments[0].PageID : 0; }
		}

		/// <summary>
		/// Gets the rectangle containing all fragments of this group.
		/// </summary>
		public XRect Rect { get { return m_rect; } }

		/// <summary>
		/// Gets the text for the fragments of this group.
		/// </summary>
		public string Text { get { return m_text; } }

		/// <summary>
		/// Gets the fragments of text that belong to this group.
		/// </summary>
		public IList<TextFragment> TextFragments { get { return m_textFragments; } }
		#endregion

		#region Internal Members
		internal void AddTextFragment(TextFragment.JoinType joinWithPrevious, TextFragment fragment, char tabChar)
		{
			TextFragments.Add(fragment);
			// The join string goes before the fragment's text, so the first fragment should be
			// added with None.
			m_text += TextFragment.GetJoinString(joinWithPrevious, tabChar) + fragment.Text;
			Rect.Union(fragment.Rect);
		}
		#endregion
	}

	[DebuggerDisplay("{Text}")]
	internal sealed class TextLine
	{
		public int LineNumber;
		public string Text;
		public int PageID;
		public XRect Rect;
		public IList<TextFragment> Fragments;
		public PixMap PixMap;
		public Annotation Annotation;
		public int StreamID;
		public int StreamOffset;
		public int TabNumber;
		public int TabCount;

		//Content
		public string FontName;
		public double FontSize;
		public string FontColor;
		public string ListItemPrefix;
		public TagUtils.ListType ListType;

		//Styling
		public string FontFamily;
		public bool FontItalic;
		public bool FontOblique;
		public int FontWeight;

		//Transform Info
		public int Rotation;
		public XRect RotatedRect;

		public TextLine(int lineNumber, int pageID, int streamID, int offset, PixMap pixMap, XRect rect, string text)
		{
			LineNumber = lineNumber;
			Text = text;
			PageID = pageID;
			Rect = rect;
			PixMap = pixMap;
			StreamID = streamID;
			StreamOffset = offset;
			FontName = "arial";
			FontFamily = "Arial";
			FontColor = "black";
			FontSize = 12;
			FontWeight = 400;
			Rotation = 0;
			RotatedRect = Rect;
		}

		public TextLine(int lineNumber, int pageID, Annotation annotation, string text)
		{
			LineNumber = lineNumber;
			Text = text;
			PageID = pageID;
			Rect = annotation.Rect;
			Annotation = annotation;
			FontName = "helvetica";
			FontFamily = "Helvetica";
			FontColor = "black";
			FontSize = 12;
			FontWeight = 400;
			Rotation = 0;
			RotatedRect = Rect;
		}

		public TextLine(Dictionary<string, XFont[]> fontCache, TextOperation op, int lineNumber, int tabNumber, int tabCount, string text, int offset, bool trim)
		{
			LineNumber = lineNumber;
			Text = text;
			Fragments = op.Select(offset, Text.Length);
			if (trim)
			{
				// Trimming drops whitespace-only fragments from both ends before the rectangle and
				// dominant styles are computed.
				while (Fragments.Count > 0)
				{
					if (string.IsNullOrWhiteSpace(Fragments[0].Text))
						Fragments.RemoveAt(0);
					else
						break;
				}
				while (Fragments.Count > 0)
				{
					if (string.IsNullOrWhiteSpace(Fragments[Fragments.Count - 1].Text))
						Fragments.RemoveAt(Fragments.Count - 1);
					else
						break;
				}
			}
			// If every fragment was trimmed, PageID and StreamID are 0.
			PageID = Fragments.Count > 0 ? Fragments[0].PageID : 0;
			Rect = new XRect();
			StreamID = Fragments.Count > 0 ? Fragments[0].StreamID : 0;
			StreamOffset = offset;
			TabNumber = tabNumber;
			TabCount = tabCount;

			// Fonts, sizes and colours are weighted by character count. The value covering the
			// most characters wins, and a tie keeps the first reached because only a strictly
			// greater count replaces it.
			var fnts = new Dictionary<string, int>();
			var sizs = new Dictionary<double, int>();
			var cols = new Dictionary<string, int>();
			foreach (var frg in Fragments)
			{
				Rect.Union(frg.Rect);
				var fnt = frg.Font;
				// Fragments without a font add nothing to the font tally. If none has one,
				// FontName stays null and the family lookup is skipped.
				if (fnt != null)
				{
					var n1 = fnt.BaseFont;
					int ni = 0;
					fnts.TryGetValue(n1, out ni);
					fnts[n1] = ni + frg.Text.Length;
				}
				var n2 = frg.FontSize;
				int nj = 0;
				sizs.TryGetValue(n2, out nj);
				sizs[n2] = nj + frg.Text.Length;
				var n3 = frg.FontColor.String;
				int nk = 0;
				cols.TryGetValue(n3, out nk);
				cols[n3] = nk + frg.Text.Length;
			}
			{
				int nMax = 0;
				foreach (var n in fnts)
				{
					if (n.Value > nMax)
					{
						nMax = n.Value;
						FontName = n.Key;
					}
				}
			}
			{
				int nMax = 0;
				foreach (var n in sizs)
				{
					if (n.Value > nMax)
					{
						nMax = n.Value;
						FontSize = n.Key;
					}
				}
			}
			{
				int nMax = 0;
				foreach (var n in cols)
				{
					if (n.Value > nMax)
					{
						nMax = n.Value;
						FontColor = n.Key;
					}
				}
			}
			TagUtils.GetListSymbol(Text, ref ListItemPrefix, ref ListType);
			if (!string.IsNullOrEmpty(FontName))
				TagUtils.GetFontFamilyAndStyle(fontCache, FontName, out FontFamily, out FontItalic, out FontOblique, out FontWeight);
			// The line's rotation comes from its first fragment only.
			if (Fragments != null && Fragments.Count > 0)
				Rotation = Fragments[0].Rotation;
			// Rotation is rounded to the nearest multiple of 90: 80 gives 90, and 135 gives 180
			// because Math.Round rounds 1.5 to even.
			var rndRotation = (int)Math.Round(Rotation / 90.0) * 90;
			RotatedRect = TagUtils.RotateRect(Rect, rndRotation);
		}
	}

	/// <summary>
	/// Represents a single text object in a pdf (which may generate a PixMap for a single TR/BT/ET block)
	/// </summary>
	sealed internal class TextObject
	{
		public string StreamID, StreamOffsetStart, StreamOffsetEnd;
		public bool EndTextImplicit;
		public List<DrawTextOperator> TextOperators = new List<DrawTextOperator>();
	}
}
