using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf10.Atoms;
using WebAlvetor.ABCpdf10.Objects;
using WebAlvetor.ABCpdf10.Operations;
using WebAlvetor.ABCpdf14.Internal.Drawing;

namespace WebAlvetor.ABCpdf10 {
	/// <summary>
	/// Holds a fragment of text as it appears in a document.
	/// </summary>
	[Category("Component"), Description("A fragment of text as it appears in a document."), DebuggerDisplay("Text = {Text}")]
	public sealed class TextFragment {
		#region member variables
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]DrawTextOperator fDrawText;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]int fDrawTextStartPos;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]int fDrawTextLength;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]XRect fRect;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]int fStartPos;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]XTransform fTransform;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]int fRotation = -1;
		#endregion
		#region private
		internal TextFragment() {
			fDrawText = new DrawTextOperator();
		}
		internal TextFragment(TextFragment copy) {
			fDrawText = copy.fDrawText;
			fDrawTextStartPos = copy.fDrawTextStartPos;
			fDrawTextLength = copy.fDrawTextLength;
			fRect = copy.fRect;
			fStartPos = copy.fStartPos;
		}
		/// <summary>
		/// Only a true sub-range drops the cached rect, so the rect is recomputed for the new span.
		/// </summary>
		internal TextFragment(TextFragment copy, int startIndex, int length) : this(copy) {
			if (startIndex == fDrawTextStartPos && length == fDrawTextLength)
				return;
			fDrawTextStartPos = startIndex;
			fDrawTextLength = length;
			fRect = null;
		}
		internal TextFragment(DrawTextOperator drawTextOp, int startIndex, int length) {
			fDrawText = drawTextOp;
			fDrawTextStartPos = startIndex;
			fDrawTextLength = length;
		}
		/// <summary>
		/// This covers the whole operator text.
		/// </summary>
		internal TextFragment(DrawTextOperator drawTextOp) {
			fDrawText = drawTextOp;
			fDrawTextStartPos = 0;
			fDrawTextLength = drawTextOp.RawText.Length;
		}
		#endregion
		#region public properties
		/// <summary>
		/// PageID identifies the physical page on which this text fragment was found.
		/// </summary>
		public int PageID {
			get {
				return fDrawText.PageID;
			}
			set {
				fDrawText.PageID = value;
			}
		}

		/// <summary>
		/// StreamID identifies the content stream within which the text fragment was found.
		/// </summary>
		public int StreamID {
			get {
				return DrawTextOperator.GetInt(fDrawText.StreamID);
			}
		}

		/// <summary>
		/// StreamOffset identifies the physical location of the text
		/// fragment within the underlying (decoded) content stream.
		/// The offset points to the target <c>BT</c> or <c>Tj</c> operator.
		/// </summary>
		public int StreamOffset {
			get {
				return DrawTextOperator.GetInt(fDrawText.StreamOffset);
			}
		}

		/// <summary>
		/// StreamLength holds the length in characters of the matching <c>BT</c> / <c>ET</c>
		/// or <c>Tj</c> stream.
		/// </summary>
		public int StreamLength {
			get {
				return DrawTextOperator.GetInt(fDrawText.StreamLength);
			}
		}

		/// <summary>
		/// TextSpanIndex identifies the index of the text fragment within a text block
		/// </summary>
		public int TextSpanIndex {
			get {
				return fDrawText.TextSpanIndex;
			}
		}

		/// <summary>
		/// TextOffset holds the offset of the current character within the string matching the <c>Tj</c> operator.
		/// </summary>
		public int TextOffset {
			get {
				return this.fDrawTextStartPos;
			}
		}

		/// <summary>
		/// Holds the actual text value in Unicode. The underlying string may contain
		/// ciphertext, however this property will always provide text in Unicode,
		/// or <c>Null</c> if this is not possible.
		/// </summary>
		public string Text {
			get {
				return fDrawText.RawText.Substring(fDrawTextStartPos, fDrawTextLength);
			}
		}
		public string RawText {
			get {
				return fDrawText.RawText;
			}
		}

		/// <summary>
		/// Holds the location of the text (in view coordinates).
		/// </summary>
		public XRect Rect {
			get {
				if (fRect == null)
					fRect = GetRect(null);
				return fRect;
			}
		}

		internal void Focus() {
			PointV[] corners = GetCornerPoints(-.2, .8);
			XRect clip = new XRect();
			clip.SetRect(corners[0].X, corners[0].Y, corners[1].X - corners[0].X, corners[1].Y - corners[0].Y);
			Doc doc = this.fDrawText.PageContents.Doc;
			doc.Page = this.PageID;
			doc.Transform.String = this.fDrawText.Trm;
			doc.Rect.String = clip.String;
		}

		internal DrawTextOperator DrawTextOperator {
			get {
				return this.fDrawText;
			}
		}

		/// <summary>
		/// Returns the rotation of the text.
		/// </summary>
		public int Rotation {
			get {
				if (fRotation < 0) {
					// With no text matrix string, rotation is treated as 0.
					if (string.IsNullOrEmpty(fDrawText.Trm)) {
						fRotation = 0;
					} else {
						double aangle;
						double x = 1, y = 0;
						double mx, my;
						// Maps the unit x vector and removes translation, which leaves only the
						// direction of the baseline.
						this.Transform.Map(x, y, out mx, out my);
						mx -= this.Transform.OffsetX;
						my -= this.Transform.OffsetY;
						double det = x * my - mx * y;
						double dot = x * mx + y * my;
						// atan2(cross, dot) gives the signed angle from x to its mapped vector.
						// For example, a mapping to (0,1) gives 90. The result is normalised to 0
						// to 359.
						aangle = Math.Atan2(det, dot) * 180.0 / Math.PI;
						if (aangle < 0.0)
							aangle += 360.0;
						int c = (int)Math.Round(aangle);
						fRotation = c % 360;
					}
				}
				return fRotation;
			}
		}

		/// <summary>
		/// Returns the font being used to render the fragment.
		/// </summary>
		public FontObject Font {
			get {
				Tuple<IndirectObject, Atom> font = fDrawText.PageContents.GetResourceFromPage(PageID, StreamID, "Font", fDrawText.Tf);
				if (font == null)
					return null;
				object result = font.Item1;
				return result as FontObject;
			}
		}

		/// <summary>
		/// Returns the size (in points) of the font being used to render the fragment.
		/// </summary>
		public double FontSize {
			get {
				// This is the length of the mapped unit y vector, so it includes any scaling from
				// the text matrix.
				return Transform.MappedDistance(0, +1.0);
			}
		}

		/// <summary>
		/// Returns the color of the font being used to render the fragment.
		/// </summary>
		public XColor FontColor {
			get {
				if (fDrawText.nonStroke != null && fDrawText.nonStroke.Contains("cs")) {
					return XColor.FromContentStream(ArrayAtom.FromContentStream(fDrawText.nonStroke));
				} else {
					XColor color = new XColor();
					if (fDrawText.fill != null) {
						// Only an "rg" operator is stripped here, so other fill operators pass
						// through unchanged.
						color.String = fDrawText.fill.Replace("rg", string.Empty);
					}
					return color;
				}
			}
		}

		/// <summary>
		/// Returns the color space of the font being used to render the fragment.
		/// </summary>
		public ColorSpace FontColorSpace {
			get {
				if (fDrawText.nonStroke != null && fDrawText.nonStroke.Contains("cs")) {
					ArrayAtom atom = ArrayAtom.FromContentStream(fDrawText.nonStroke);
					var parameters = OpAtom.Find(atom, new string[] { "cs" });
					if (parameters.Count > 0) {
						// The last "cs" operator wins, since it is the colour space in effect.
						NameAtom name = (NameAtom)OpAtom.GetParameter(atom, parameters[parameters.Count - 1].Item2);
						if (name != null) {
							Tuple<IndirectObject, Atom> res = fDrawText.PageContents.GetResourceFromPage(PageID, StreamID, "ColorSpace", name.Text);
							if (res == null)
								return null;
							ColorSpace cs = res.Item1 as ColorSpace;
							if (cs != null)
								return cs;
							Doc doc = fDrawText.PageContents.Doc;
							IndirectObject obj = new IndirectObject(res.Item2.ToString(), doc.ObjectSoup);
							return obj.Transcode() as ColorSpace;
						}
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Returns the oblique angle (in degrees) of the font being used to render the fragment.
		/// </summary>
		public double FontObliqueAngle {
			get {
				XTransform tm = Transform;
				// Removes translation so that only the basis vectors are measured.
				tm.Translate(-tm.Elements[4], -tm.Elements[5]);
				double x1 = 0, y1 = 0, x2 = 0, y2 = 0;
				tm.Map(1, 0, out x1, out y1);
				tm.Map(0, 1, out x2, out y2);
				double a1 = Math.Atan2(y1, x1);
				double a2 = Math.Atan2(y2, x2) - a1;
				// This returns 90 degrees minus the angle between the mapped x and y axes, so an
				// unskewed matrix gives 0.
				return (Math.PI / 2.0 - a2) / Math.PI * 180.0;
			}
		}

		#endregion

		#region internal functions
		/// <summary>
		/// Returns true if the text is inside the clip region.
		/// </summary>
		internal bool IsInsideClipRegion(PointV pt) {
			if (fDrawText.ClipState == null)
				return true;
			return fDrawText.ClipState.IsVisible(pt);
		}

		/// <summary>
		/// Returns the transformation used to render the fragment.
		/// </summary>
		internal XTransform Transform {
			get {
				if (fTransform == null) {
					fTransform = new XTransform(fDrawText.Trm);
					if (fDrawTextStartPos > 0) {
						// Widths are in thousandths of text space units, which is why they are
						// divided by 1000. The fragment's origin is moved along the baseline past
						// the preceding characters.
						double trm = fDrawText.GetTextWidth(0, this.fDrawTextStartPos) / 1000.0;
						XTransform translateTrm = new XTransform(1, 0, 0, 1, trm, 0);
						// adjust text matrix to account for portion of text preceding the fragment
						fTransform.PreCombine(translateTrm);
					}
				}
				return fTransform;
			}
		}

		internal int DrawTextStartPos {
			get {
				return fDrawTextStartPos;
			}
		}

		internal int DrawTextLength {
			get {
				return fDrawTextLength;
			}
		}

		/// <summary>
		/// StartPos holds the offset of the start of the DrawText operation
		/// within the PageText stream.
		/// </summary>
		internal int StartPos {
			get {
				return fStartPos;
			}
			set {
				fStartPos = value;
			}
		}
		#endregion

		#region utility

		/// <summary>
		/// Returns the visible rectangle (in view coordinates) for the fragment.
		/// </summary>
		internal XRect GetRect(XTransform xf) {
			// The vertical extent runs from -0.2 to 0.8 of the text space height, which roughly
			// covers descenders and ascenders.
			PointV[] corners = GetCornerPoints(xf, -.2, .8);
			XRect rect = new XRect();
			rect.SetRect(corners[0].X, corners[0].Y, corners[1].X - corners[0].X, corners[1].Y - corners[0].Y);
			return rect;
		}

		internal PointV[] GetCornerPoints(XTransform xf, double yMin, double yMax) {
			PointV[] corners = GetCornerPoints(yMin, yMax);
			XTransform tm = new XTransform(fDrawText.Trm);
			try {
				if (xf != null)
					tm.Multiply(xf);
				TransformPoints(tm, corners);
			} finally {
				tm.Dispose();
			}
			return corners;
		}

		private PointV[] GetCornerPoints(double yMin, double yMax) {
			double x1 = fDrawText.GetTextWidth(0, fDrawTextStartPos) / 1000.0;
			double x2 = fDrawText.GetTextWidth(fDrawTextStartPos, fDrawTextLength) / 1000.0;
			PointV[] points = new PointV[2];
			points[0].X = x1;
			points[0].Y = yMin;
			points[1].X = x1 + x2;
			points[1].Y = yMax;
			return points;
		}

		internal PointV[] GetCharacterCenterPoints() {
			double x1 = 0.0;
			int[] ws = fDrawText.GetTextWidths();
			PointV[] points = new PointV[fDrawTextLength];
			// Walks every glyph to build up x, but emits points only for those inside the
			// fragment's range.
			for (int c = 0; c < ws.Length; c++) {
				double x2 = x1 + ws[c] / 1000.0;
				if (c >= fDrawTextStartPos && c < fDrawTextStartPos + fDrawTextLength) {
					points[c - fDrawTextStartPos].X = (x1 + x2) / 2.0;
					points[c - fDrawTextStartPos].Y = 0.3;
				}
				x1 = x2;
			}
			XTransform tm = new XTransform(fDrawText.Trm);
			try {
				TransformPoints(tm, points);
			} finally {
				tm.Dispose();
			}
			return points;
		}

		internal PointV[] GetCharacterCenterAreas(double x1, double x2, double y1, double y2) {
			int q;
			double x0 = 0.0;
			int[] ws = fDrawText.GetTextWidths();
			PointV[] points = new PointV[fDrawTextLength * 4];
			for (int c = 0; c < ws.Length; c++) {
				Double w0 = ws[c] / 1000.0;
				double x3 = x0 + w0;
				if (c >= fDrawTextStartPos && c < fDrawTextStartPos + fDrawTextLength) {
					double xBase = x0;
					// x1 and x2 are fractions of each glyph's width. Four corners are emitted per
					// character, at indices 4k to 4k+3.
					double hiFactor = w0 * x1;
					double loFactor = w0 * x2;
					q = (c - fDrawTextStartPos) * 4;
					points[q].X = xBase + hiFactor; points[q].Y = y1;
					q++;
					points[q].X = xBase + loFactor; points[q].Y = y1;
					q++;
					points[q].X = xBase + hiFactor; points[q].Y = y2;
					q++;
					points[q].X = xBase + loFactor; points[q].Y = y2;
				}
				x0 = x3;
			}
			XTransform tm = new XTransform(fDrawText.Trm);
			try {
				TransformPoints(tm, points);
			} finally {
				tm.Dispose();
			}
			return points;
		}

		internal JoinType Join(TextFragment previous, double wordAffinity, double tabAffinity, char tabChar) {
			return GetJoin(previous, this, wordAffinity, tabAffinity, tabChar);
		}

		internal static JoinType GetJoin(TextFragment m1, TextFragment m2, double wordAffinity, double tabAffinity, char tabChar) {
			if (m1 == null || m2 == null)
				return JoinType.None;
			// Fragments on different pages always break the line.
			if (m1.fDrawText.PageID != m2.fDrawText.PageID)
				return JoinType.LineEnd;
			if (m1.fDrawText.RawText.Length == 0 || m2.fDrawText.RawText.Length == 0)
				return JoinType.LineEnd;
			JoinType join = JoinType.None;
			XTransform xf = null;
			// Rotated text is unrotated about m1's corner, so the tests below work in upright
			// axes.
			if (m1.Rotation != 0) {
				xf = new XTransform();
				xf.Rotate(-m1.Rotation, m1.Rect.Left, m1.Rect.Bottom);
			}
			XRect r1 = xf == null ? m1.Rect : m1.GetRect(xf);
			XRect r2 = xf == null ? m2.Rect : m2.GetRect(xf);

			double measure;

			// measure deltaY
			double y1 = r1.Bottom;
			double y2 = r2.Bottom;
			double y3 = r1.Height;
			double y4 = r2.Height;
			// The taller fragment's height is the scale for every threshold below.
			measure = Math.Max(y3, y4);
			double deltaY = Math.Abs(y1 - y2);

			// measure deltaX
			double x1 = r1.Right;
			double x2 = r2.Left;
			double deltaX = x2 - x1;

			// A gap more than five heights to the left means the text has jumped back to a new
			// line.
			if (deltaX < -measure * 5) // one fragment over the other
				join = JoinType.LineEnd;
			else if (deltaY > measure / 2 && deltaX < 0) // next line start
				join = JoinType.LineEnd;
			else if (deltaY > measure / 2 && deltaX > (measure)) // next line end + feed
				join = JoinType.LineEnd;
			else if (tabChar != ' ' && (deltaX > (measure) * tabAffinity)) // tab char were not activated, so no infer here
				join = JoinType.Tab;
			else if (deltaX > (measure) * wordAffinity)
				join = JoinType.Space;

			// look for well defined, real tab characters
			if (tabChar != ' ') {
				// A wide space glyph at the boundary, wider than tabAffinity in text space units,
				// is taken as a real tab.
				int c1 = m1.fDrawText.RawText.Length - 1;
				if (m1.fDrawText.RawText[c1] == ' ' && m1.fDrawText.GetTextWidths()[c1] > tabAffinity * 1000.0) {
					join = JoinType.Tab;
				} else if (m2.fDrawText.RawText[0] == ' ' && m2.fDrawText.GetTextWidths()[0] > tabAffinity * 1000.0) {
					join = JoinType.Tab;
				}
			}

			// never a tab next to a meanigful tab
			if (join == JoinType.Tab) {
				if (m1.fDrawText.RawText[m1.fDrawText.RawText.Length - 1] == tabChar)
					join = JoinType.None;
				else if (m2.fDrawText.RawText[0] == tabChar)
					join = JoinType.None;
			}
			// don't put a join next to white space
			if (join == JoinType.Space) {
				if (char.IsWhiteSpace(m1.fDrawText.RawText[m1.fDrawText.RawText.Length - 1]))
					join = JoinType.None;
				else if (char.IsWhiteSpace(m2.fDrawText.RawText[0]))
					join = JoinType.None;
			}

			return join;
		}

		internal static string GetJoinString(JoinType join, char tabChar) {
			switch (join) {
				case JoinType.Space: return " ";
				case JoinType.Tab: return tabChar.ToString();
				case JoinType.LineEnd: return "\n";
				default: return string.Empty;
			}
		}

		internal enum JoinType {
			None,
			Space,
			Tab,
			LineEnd
		}

		internal static void TransformPoints(XTransform xform, PointV[] points) {
			double m00 = 1.0;
			double m10 = 0.0;
			double m20 = 0.0;
			double m01 = 1.0;
			double m11 = 0.0;
			double m21 = 0.0;
			xform.mTrans.GetTransform(ref m00, ref m10, ref m20, ref m01, ref m11, ref m21);
			GC.KeepAlive(xform);
			int z = points.Length;
			for (int c = 0; c < z; c++) {
				double x = points[c].X;
				double y = points[c].Y;
				// Element order follows GetTransform's output, so m11 and m21 act as the
				// translation terms.
				points[c].X = m00 * x + m20 * y + m11;
				points[c].Y = m10 * x + m01 * y + m21;
			}
		}


		#endregion

	}
}
