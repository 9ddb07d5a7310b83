/*
 * Groups text lines into paragraphs and derives their style. A TextParagraph starts from one line,
 * and Adopt then accepts or rejects each following candidate line. The first adopted line fixes
 * LineSpacing. Every later line must match that spacing, the font and an alignment the lines
 * share. Paragraph-wide values come from the first line or from a majority vote over all lines,
 * and they are turned into CSS fragments. TopDownSaver switches a Doc to bottom-up coordinates in
 * points, and Restore must be called afterwards to put back the caller's settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Operations
{
	//=================================================================================================
	[System.Diagnostics.DebuggerDisplay("{Text}")]
	internal sealed class TextParagraph
	{
		#region Private Members
		private TextParagraph()
		{
		}
		#endregion

		#region Public Members
		/// <summary>
		/// Identifier for the paragraph; it is not read or set in this class.
		/// </summary>
		public int ParaID;
		/// <summary>
		/// Gap between successive line bottoms. It stays 0 until a second line is adopted, and each
		/// line after that is checked against it.
		/// </summary>
		public double LineSpacing;
		/// <summary>
		/// Enclosing block; only used to supply CustomTag.
		/// </summary>
		public TextBlock Block;
		public List<TextLine> Lines = new List<TextLine>();
		public bool LeftToRight = true;
		//-------------------------------------------------------------------------------------------------
		public TextParagraph(TextLine line)
		{
			this.Lines.Add(line);
		}
		//-------------------------------------------------------------------------------------------------
		public bool Adopt(TextLine line1, TextLine line2, double epsilon)
		{

			// A line that carries a list-item prefix is never merged into an existing paragraph.
			if(line1 != null && line1.ListItemPrefix != null)
				return false;

			// With only one line there is no spacing yet, so this pair sets it. Later lines are
			// checked against the stored spacing inside _AreEqual instead.
			if(this.Lines.Count == 1) {
				if(!_AreEqual(line1, this.Lines[0], epsilon))
					return false; // boundary not defined
						
				// Positive when line1 sits lower than the current line in bottom-up coordinates;
				// for example, bottoms of 700 and 686 give a spacing of 14.
				double lineSpacing1 = TextParagraph._AreEqual(this.Lines[0], line1);
				// Looks ahead one line. If line1 is much closer to line2 than to this paragraph,
				// line1 probably starts a new paragraph. For example, spacing1 20 and spacing2 14
				// with epsilon 0.1 give |1 - 20/14| = 0.43, so line1 is rejected.
				if(line2 != null && _AreEqual(line2, line1, epsilon)) {
					double lineSpacing2 = TextParagraph._AreEqual(line1, line2);
					if(lineSpacing2 < lineSpacing1 && !TextParagraph._TestEqual(lineSpacing1, lineSpacing2, epsilon))
						return false; // line 1 and 2 give conflicting information
				}

				// The spacing limit scales with font size, so a large gap between small-font lines
				// is not taken as one paragraph.
				if(lineSpacing1 > TagUtils.ArbitraryMaxLineSpacing * line1.FontSize)
					return false; // too big

				this.LineSpacing = lineSpacing1;
			}
			else {
				// Compares the candidate with the last line, not the first, so the spacing check
				// at each step measures the distance from the line just above.
				if(!_AreEqual(line1, this.Lines[this.Lines.Count-1], epsilon)) {
					if(this.Lines.Count == 1)
						this.LineSpacing = 0.0;
					return false; // boundary not defined
				}
			}

			this.Lines.Add(line1);

			return true;
		}
		//-------------------------------------------------------------------------------------------------
		public TagUtils.ListType ListType
		{
			get
			{
				// An empty paragraph reports no list type. The properties that follow likewise
				// return 0 or null when there are no lines.
				if(this.Lines.Count <= 0)
					return TagUtils.ListType.None;
				return this.Lines[0].ListType;
			}
		}
		//-------------------------------------------------------------------------------------------------
		public int PageID
		{
			get
			{
				return (this.Lines.Count <= 0) ? 0 : this.Lines[0].PageID;
			}
		}
		//-------------------------------------------------------------------------------------------------
		public int StreamID
		{
			get
			{
				return (this.Lines.Count <= 0) ? 0 : this.Lines[0].StreamID;
			}
		}
		//-------------------------------------------------------------------------------------------------
		public int StreamOffset
		{
			get
			{
				return (this.Lines.Count <= 0) ? 0 : this.Lines[0].StreamOffset;
			}
		}
		//-------------------------------------------------------------------------------------------------
		public int TabCount
		{
			get
			{
				return (this.Lines.Count <= 0) ? 0 : this.Lines[0].TabCount;
			}
		}
		//-------------------------------------------------------------------------------------------------
		public bool Tabbed
		{
			get
			{
				// A paragraph counts as tabbed when any line has more than one tab column.
				foreach(TextLine line in this.Lines)
					if(line.TabCount > 1)
						return true;
				return false;
			}
		}
		
		
		//-------------------------------------------------------------------------------------------------
		public int TabLine
		{
			get
			{
				// Returns the LineNumber of the first tabbed line, or -1 when no line has more
				// than one tab column.
				foreach(TextLine line in this.Lines)
					if(line.TabCount > 1)
						return line.LineNumber;
				return -1;
			}
		}
		
		//-------------------------------------------------------------------------------------------------
		public int Rotation
		{
			get
			{
				return (this.Lines.Count <= 0) ? 0 : this.Lines[0].Rotation;
			}
		}
		//-------------------------------------------------------------------------------------------------
		public String CustomTag
		{
			get
			{
				return (this.Block == null) ? null : this.Block.CustomTag;
			}
		}
		//-------------------------------------------------------------------------------------------------
		public WebAlvetor.ABCpdf13.Objects.PixMap PixMap
		{
			get
			{
				return (this.Lines.Count <= 0) ? null : this.Lines[0].PixMap;
			}
		}
		//-------------------------------------------------------------------------------------------------
		public WebAlvetor.ABCpdf13.Objects.Annotation Annotation
		{
			get
			{
				return (this.Lines.Count <= 0) ? null : this.Lines[0].Annotation;
			}
		}
		//-------------------------------------------------------------------------------------------------
		public int Characters
		{
			get
			{
				int count = 0;
				// Sums only the line texts; the line breaks that Text adds are not counted.
				foreach(TextLine line in this.Lines)
					count += line.Text.Length;
				return count;
			}
		}
		//-------------------------------------------------------------------------------------------------
		public XRect Rect
		{
			get
			{
				XRect rect = new XRect();
				foreach(TextLine line in this.Lines)
					rect.Union(line.Rect);
				return rect;
			}
		}
		public String Text
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				// AppendLine puts a newline after every line, including the last one.
				foreach(TextLine line in this.Lines)
					sb.AppendLine(line.Text);
				return sb.ToString();
			}

		}
		//-------------------------------------------------------------------------------------------------
		public String FontFamily // voted most popular
		{
			get
			{
				// Blank or whitespace-only family names are not counted. With no usable names the
				// result is String.Empty. Only a strictly higher count replaces the current best,
				// so ties keep whichever key is enumerated first.
				Dictionary<String, int> d = new Dictionary<string, int>();
				foreach(TextLine line in this.Lines)
					if(!String.IsNullOrWhiteSpace(line.FontFamily)) {
						int count = 0;
						d.TryGetValue(line.FontFamily, out count);
						d[line.FontFamily] = count + 1;
					}

				{
					int bestCount = -1;
					String bestString = String.Empty;
					foreach(var kv in d)
						if(kv.Value > bestCount) {
							bestString = kv.Key;
							bestCount = kv.Value;
						}
					return bestString;
				}
			}
		}

		//-------------------------------------------------------------------------------------------------
		public bool FontItalic
		{
			get
			{
				int vNeg = 0;
				int vPos = 0;
				foreach(TextLine line in this.Lines) {
					// Needs a strict majority; an equal split, or no lines at all, gives false.
					if(line.FontItalic)
						++vPos;
					else
						++vNeg;
				}
				return vPos > vNeg;
			}
		}

		//-------------------------------------------------------------------------------------------------
		public bool FontOblique
		{
			get
			{
				int vNeg = 0;
				int vPos = 0;
				foreach(TextLine line in this.Lines) {
					if(line.FontOblique)
						++vPos;
					else
						++vNeg;
				}
				return vPos > vNeg;
			}
		}
		
		//-------------------------------------------------------------------------------------------------
		public int FontWeight // voted most popular
		{
			get
			{
				// A SortedDictionary enumerates weights in ascending order, so a tie goes to the
				// lighter weight. 400 is returned only when there are no lines.
				SortedDictionary<int, int> d = new SortedDictionary<int, int>();
				foreach(TextLine line in this.Lines) {
					int count = 0;
					d.TryGetValue(line.FontWeight, out count);
					d[line.FontWeight] = count + 1;
				}

				int bestCount = -1;
				int best = 400;
				foreach(var kv in d) 
					if(kv.Value > bestCount) {
						best = kv.Key;
						bestCount = kv.Value;
					}

				return best;
			}
		}
		//-------------------------------------------------------------------------------------------------
		public double FontSize // voted most popular
		{
			get
			{
				// Sizes are keyed by exact double value, so 11.99 and 12 are counted as different
				// sizes.
				Dictionary<double, int> d = new Dictionary<double, int>();
				foreach(TextLine line in this.Lines) {
					int count = 0;
					d.TryGetValue(line.FontSize, out count);
					d[line.FontSize] = count + 1;
				}

				int bestCount = -1;
				double best = 0.0;
				foreach(var kv in d) 
					if(kv.Value > bestCount) {
						best = kv.Key;
						bestCount = kv.Value;
					}
				return best;
			}
		}
		//-------------------------------------------------------------------------------------------------
		public String FontColor // voted most popular
		{
			get
			{
				Dictionary<String, int> d = new Dictionary<String, int>();
				foreach(TextLine line in this.Lines) {
					int count = 0;
					d.TryGetValue(line.FontColor, out count);
					d[line.FontColor] = count + 1;
				}

				int bestCount = -1;
				String best = String.Empty;
				foreach(var kv in d) 
					if(kv.Value > bestCount) {
						best = kv.Key;
						bestCount = kv.Value;
					}
				return best;
			}
		}
		/// <summary>
		/// Builds the character-style CSS from the voted font size, family, italic/oblique, weight
		/// and colour.
		/// </summary>
		public String GetLineCSS()
		{
			if(this.Lines.Count == 0)
				return String.Empty;

			StringBuilder sb = new StringBuilder();

			TagUtils.CssMakeFontSizeStyle(sb, this.FontSize);
			TagUtils.CssMakeFontFamilyStyle(sb, this.FontFamily);
			TagUtils.CssMakeFontStyleStyle(sb, this.FontItalic, this.FontOblique, false);
			TagUtils.CssMakeFontWeightStyle(sb, this.FontWeight, false);
			TagUtils.CssMakeColorStyle(sb, this.FontColor, false);

			return sb.ToString();
		}
		//-------------------------------------------------------------------------------------------------
		public String GetParaCSS()
		{
			if(this.Lines.Count == 0)
				return String.Empty;

			StringBuilder sb = new StringBuilder();

			// Rounds to whole points; 13.6 becomes "line-height:14pt;". A spacing that rounds to 0
			// or below emits nothing.
			int lineSpacing = (int)Math.Round(this.LineSpacing);
			if(lineSpacing > 0) {
				sb.Append("line-height:");
				sb.Append(lineSpacing.ToString());
				sb.Append("pt;");
			}

			return sb.ToString();
		}
		#endregion

		#region Private Stuff
		//-----------------------------------------------------------------------------------------------------
		static private double _TestOverlapAmount(TextLine a, TextLine b)
		{
			return _TestOverlapAmount(a.RotatedRect, b.RotatedRect);
		}
		//-----------------------------------------------------------------------------------------------------
		static private double _TestOverlapAmount(XRect a, XRect b)
		{
			// Returns the horizontal overlap as a fraction of the narrower width, and it is
			// negative when the rects are disjoint. For example, spans 0–100 and 50–200 give (100
			// - 50) / 100 = 0.5.
			double denom = Math.Min(a.Width, b.Width);
			double x0 = Math.Max(a.Left, b.Left);
			return (Math.Min(a.Right, b.Right) - x0) / denom;
		}
		//-------------------------------------------------------------------------------------------------
		static private bool _TestEqual(double a, double b, double epsilon)
		{
			// A ratio cannot be taken against zero, so zero values must match exactly. Otherwise
			// the test is relative: 14 vs 14.5 gives |1 - 0.9655| = 0.034, which is under 0.05.
			if(a == 0.0 || b == 0.0)
				return a == b;
			
			return Math.Abs(1.0 - (a / b)) < epsilon;
		}
		//-------------------------------------------------------------------------------------------------
		static private bool _TestEqualAbsolute(double a, double b, double epsilon)
		{
			return Math.Abs(a - b) < epsilon;
		}
		//-------------------------------------------------------------------------------------------------
		static private double _AreEqual(TextLine a, TextLine b)
		{
			// Vertical distance from b's bottom to a's bottom, as the bottom of a minus the bottom
			// of b.
			return a.RotatedRect.Bottom - b.RotatedRect.Bottom;
		}
		//-------------------------------------------------------------------------------------------------
		private bool _AreEqual(TextLine a, TextLine b, double epsilon)
		{
			if(b.PageID != a.PageID)
				return false;
		
			if(b.FontFamily != a.FontFamily)
				return false;

			if(!_TestEqualAbsolute(b.FontSize, a.FontSize, TagUtils.ArbitraryFontSizeLeniency))
				return false;

			// With top-down reading, the new line must not sit above the reference line in
			// bottom-up coordinates.
			if(TagUtils.ReadingDirectionTopDown && a.RotatedRect.Bottom > b.RotatedRect.Bottom) // anti order
				return false;

			// The spacing check applies only once LineSpacing has been set by an earlier adoption.
			if(this.Lines.Count > 1 && !_TestEqual(b.RotatedRect.Bottom - a.RotatedRect.Bottom, this.LineSpacing, epsilon))
				return false;
			
			if(TextParagraph._TestOverlapAmount(b, a) < 0.0)
				return false;

			if(b.Rotation != a.Rotation)
				return false;
						
			// When the tab structure differs, or tabbed lines are not in consecutive tab columns,
			// only italic, oblique, weight and colour decide the result, and the alignment checks
			// below are skipped.
			if(b.TabCount != a.TabCount || (b.TabCount > 1 && (b.TabNumber+1) != a.TabNumber)) {
				if(b.FontItalic != a.FontItalic)
					return false;
				if(b.FontOblique != a.FontOblique)
					return false;
				if(b.FontWeight != a.FontWeight)
					return false;
				if(b.FontColor != a.FontColor)
					return false;
				return true;
			}

			// Two list lines are never joined; each list item stays its own paragraph.
			if(this.ListType != TagUtils.ListType.None && a.ListType != TagUtils.ListType.None)
				return false;

			// A lone line accepts any shared left, right or centre edge. A longer paragraph needs
			// the pair to share the alignment the paragraph already has.
			if(this.Lines.Count == 1) {
				if(_GetOverlap(b, a).Count == 0)
					return false;
			}
			else {
				TagUtils.TextAlign textAlign = GetTextAlign(false);
				HashSet<TagUtils.TextAlign> overlap = _GetOverlap(b, a);
				if(!overlap.Contains(textAlign))
					return false;
			}

			return true;
		}
		
		public TagUtils.TextAlign GetTextAlign(bool includeJustify)
		{
			// Every multiple of 90 degrees, including 0, gets an axis-aligned rotated rect. Other
			// angles use the unrotated union rect.
			XRect xrect = (this.Rotation % 90 == 0) ? TagUtils.RotateRect(this.Rect, this.Rotation) : this.Rect;
			
			bool left = true; bool right = true; bool center = true; bool all = false;
			// The last line is skipped because a short final line says nothing about alignment.
			// With one line the loop does not run, all flags stay true, and the reading direction
			// picks Left or Right.
			for(int i = 0; i < this.Lines.Count-1; ++i) { // ignore last line
				TextLine line = this.Lines[i];
				// The tolerance scales with font size, so larger text may be offset further from
				// the edges.
				double epsilon = TagUtils.ArbitraryTextAlignmentLeniency * line.FontSize;
				double d1 = Math.Abs(line.RotatedRect.Left - xrect.Left);
				double d2 = Math.Abs(line.RotatedRect.Right - xrect.Right);
				double line_centre = line.RotatedRect.Left + line.RotatedRect.Width / 2.0;
				double para_centre = xrect.Left + xrect.Width / 2.0;
				double d3 = Math.Abs(line_centre - para_centre);
				left = left && d1 < epsilon;
				right = right && d2 < epsilon;
				center = center && d3 < epsilon;
				// Only the value set on the final iteration counts. It is true when every line
				// except the last is flush on both sides.
				all = (i == this.Lines.Count-2) && left && right;
			}
			if(all && includeJustify && this.Lines.Count > 1)
				return TagUtils.TextAlign.Justify;
				
			// Reading direction decides which edge wins when a line is flush on both sides; centre
			// is tried only after both edges, and Left is the fallback when nothing matches.
			if(TagUtils.ReadingDirectionLeftRight) {
				if(left)
					return TagUtils.TextAlign.Left;
				if(right)
					return TagUtils.TextAlign.Right;
			}
			else {
				if(right)
					return TagUtils.TextAlign.Right;
				if(left)
					return TagUtils.TextAlign.Left;
			}
			if(center)
				return TagUtils.TextAlign.Center;	
			return TagUtils.TextAlign.Left;
		}

		//-------------------------------------------------------------------------------------------------
		static private HashSet<TagUtils.TextAlign> _GetOverlap(TextLine a, TextLine b)
		{
			HashSet<TagUtils.TextAlign> overlap = new HashSet<TagUtils.TextAlign>();
		
			// The tolerance uses a's font size only, so swapping the arguments can change the
			// result.
			double epsilon = TagUtils.ArbitraryTextAlignmentLeniency * a.FontSize;
			double left = Math.Abs(a.RotatedRect.Left - b.RotatedRect.Left);
			double right = Math.Abs(a.RotatedRect.Right - b.RotatedRect.Right);
			double line_centre1 = a.RotatedRect.Left + a.RotatedRect.Width / 2.0;
			double line_centre2 = b.RotatedRect.Left + b.RotatedRect.Width / 2.0;
			double center = Math.Abs(line_centre1 - line_centre2);
			bool left_match = (left < epsilon);
			bool right_match = (right < epsilon);
			bool center_match = (center < epsilon);

			// More than one alignment can match at once; equal-width lines that start together
			// match all three.
			if(left_match)
				overlap.Add(TagUtils.TextAlign.Left);
			if(right_match)
				overlap.Add(TagUtils.TextAlign.Right);
			if(center_match)
				overlap.Add(TagUtils.TextAlign.Center);
								
			return overlap;
		}
		#endregion
	}
		//=================================================================================================
	internal sealed class TopDownSaver
	{
		private Doc _Doc;
		private bool _TopDown;
		private UnitType _Units;
		
		private TopDownSaver()
		{
		}
		public TopDownSaver(Doc doc)
		{
			_Doc = doc;
			// The caller's settings are recorded before anything is changed, so Restore can undo
			// exactly what the constructor changed.
			_TopDown = doc.TopDown;
			_Units = doc.Units;
			if(_TopDown)
				doc.TopDown = false;
			if(_Units != UnitType.Points)
				doc.Units = UnitType.Points;
		}
		public void Restore()
		{
			// Each setting is written back only if the constructor changed it; settings that were
			// already bottom-up or in points are left alone.
			if(_TopDown)
				_Doc.TopDown = _TopDown;
			if(_Units != UnitType.Points)
				_Doc.Units = _Units;
		}
	}
}
