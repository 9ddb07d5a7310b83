/*
 * Lays text along a polyline (Shape), producing one Item per character with a position and a
 * baseline angle in radians. Font metrics and character widths come from Doc.GetInfo as strings in
 * thousandths of the font size. DrawShapedText clears Items and calls Layout, which steps along
 * the polyline with Advance and records characters through AddItem. SplitAt may insert points into
 * Shape, so the list passed in is modified. HAlign selects a left-anchored, right-anchored or
 * intermediate start, the last found in two passes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
	internal sealed class ShapedText
	{
		public struct Item
		{
			public readonly char Char;

			public readonly PointV Pos;

			public readonly double Angle;

			public Item(char c, PointV pos, double angle)
			{
				Char = c;
				Pos = pos;
				Angle = angle;
			}
		}

		private enum Anchor
		{
			Left = 0,
			Right = 1
		}

		private NDoc doc;

		private int fontID;

		private double fontSize;

		private string text;

		private List<PointV> shape;

		private double hAlign;

		private double vAlign;

		private double tracking;

		private List<Item> items;

		internal ShapedText(NDoc inDoc, int fontID, double fontSize, string inText, List<PointV> shape)
		{
			Doc = inDoc;
			FontID = fontID;
			FontSize = fontSize;
			Text = inText;
			Shape = shape;
			Tracking = 0.0;
			HAlign = 0.0;
			VAlign = 0.0;
			Tracking = 0.0;
			SetItems(new List<Item>());
		}

		public NDoc Doc
		{
			get
			{
				return doc;
			}
			set
			{
				doc = value;
			}
		}

		public int FontID
		{
			get
			{
				return fontID;
			}
			set
			{
				fontID = value;
			}
		}

		public double FontSize
		{
			get
			{
				return fontSize;
			}
			set
			{
				fontSize = value;
			}
		}

		public string Text
		{
			get
			{
				return text;
			}
			set
			{
				text = value;
			}
		}

		public List<PointV> Shape
		{
			get
			{
				return shape;
			}
			set
			{
				shape = value;
			}
		}

		public double HAlign
		{
			get
			{
				return hAlign;
			}
			set
			{
				hAlign = value;
			}
		}

		public double VAlign
		{
			get
			{
				return vAlign;
			}
			set
			{
				vAlign = value;
			}
		}

		public double Tracking
		{
			get
			{
				return tracking;
			}
			set
			{
				tracking = value;
			}
		}

		public List<Item> Items
		{
			get
			{
				return items;
			}
		}

		private void SetItems(List<Item> a)
		{
			items = a;
		}

		public double Ascent
		{
			get
			{
				// Metrics are per 1000 units of font size. For example, an Ascent of 800 at size
				// 12 gives 9.6.
				return double.Parse(Doc.GetInfo(FontID, "Ascent", null), NumberFormatInfo.InvariantInfo) * FontSize / 1000.0;
			}
		}

		public double Descent
		{
			get
			{
				// Negated, so a negative Descent value from the font becomes a positive distance
				// for LineHeight.
				return 0.0 - double.Parse(Doc.GetInfo(FontID, "Descent", null), NumberFormatInfo.InvariantInfo) * FontSize / 1000.0;
			}
		}

		public double Baseline
		{
			get
			{
				return double.Parse(Doc.GetInfo(FontID, "CapHeight", null), NumberFormatInfo.InvariantInfo) * FontSize / 1000.0;
			}
		}

		public double LineHeight
		{
			get
			{
				return Ascent + Descent;
			}
		}

		public double[] Widths
		{
			get
			{
				// Each read queries Doc again. Splitting on commas, colons, equals signs and
				// spaces keeps every token, and tokens that fail to parse leave a zero entry in
				// the result.
				string[] array = Doc.GetInfo(FontID, string.Format(NumberFormatInfo.InvariantInfo, "CharWidthList:{0}", Text), null).Split(',', ':', '=', ' ');
				double[] array2 = new double[array?.Length ?? 0];
				double result = 0.0;
				double num = FontSize / 1000.0;
				for (int i = 0; i < array2.Length; i++)
				{
					if (double.TryParse(array[i], NumberStyles.Float | NumberStyles.AllowThousands, NumberFormatInfo.InvariantInfo, out result))
					{
						array2[i] = result * num;
					}
				}
				return array2;
			}
		}

		public double VertOffset
		{
			get
			{
				return FontSize - LineHeight * VAlign;
			}
		}

		internal double TextKerning
		{
			get
			{
				return Tracking * FontSize / 1000.0;
			}
		}

		/// <summary>
		/// Sums every entry of Widths, plus Tracking once per entry.
		/// </summary>
		public double TextWidth
		{
			get
			{
				double num = 0.0;
				double[] widths = Widths;
				foreach (double num2 in widths)
				{
					num += num2 + Tracking;
				}
				return num;
			}
		}

		/// <summary>
		/// HAlign below 0.01 places characters forward from the path start; above 0.99 places them
		/// backward from the path end, starting with the last character. Otherwise a non-drawing
		/// pass finds the vertex the text reaches from a first split. The free length is then
		/// recomputed from that span and the path is split again before drawing. Example: path
		/// length 100, text width 40 and HAlign 0.5 give a first split at 30.
		/// </summary>
		internal void DrawShapedText()
		{
			Items.Clear();
			if (HAlign < 0.01)
			{
				Layout(Anchor.Left, 0, 0, draw: true);
				return;
			}
			if (HAlign > 0.99)
			{
				Layout(Anchor.Right, Shape.Count - 1, Text.Length - 1, draw: true);
				return;
			}
			double dist = (TotalLength() - TextWidth) * HAlign;
			int num = SplitAt(dist);
			int num2 = Layout(Anchor.Left, num, 0, draw: false);
			dist = (TotalLength() - SegmentLength(num, num2)) * HAlign;
			num = SplitAt(dist);
			Layout(Anchor.Left, num, 0, draw: true);
		}

		/// <summary>
		/// Returns the shape index reached. It stops when a character runs past the end of the path
		/// (or its start when anchored right), and later characters are not placed. Each character
		/// takes its width plus one unit along the path, and TextKerning more is skipped before the
		/// next one.
		/// </summary>
		private int Layout(Anchor anchor, int si, int ti, bool draw)
		{
			if (ti < 0 || ti >= Text.Length)
			{
				return si;
			}
			if (si < 0)
			{
				si = 0;
			}
			if (si >= Shape.Count)
			{
				si = Shape.Count - 1;
			}
			// Indexes are clamped into the path, so an out-of-range start begins at the first or
			// last vertex.
			PointV first = Shape[si];
			PointV outP = Shape[si];
			while (true)
			{
				// Advance measures straight-line distance from the current point, so a character
				// near a corner is placed along a chord.
				si = Advance(anchor, Widths[ti] + 1.0, first, si, out outP);
				if ((anchor == Anchor.Left) ? (si >= Shape.Count) : (si < 0))
				{
					break;
				}
				if (draw)
				{
					AddItem(anchor, first, outP, ti);
				}
				if ((anchor == Anchor.Left) ? (++ti >= Text.Length) : (--ti < 0))
				{
					break;
				}
				if (TextKerning != 0.0)
				{
					si = Advance(anchor, TextKerning, outP, si, out first);
					if ((anchor == Anchor.Left) ? (si >= Shape.Count) : (si < 0))
					{
						break;
					}
				}
				else
				{
					first.X = outP.X;
					first.Y = outP.Y;
				}
			}
			return si;
		}

		/// <summary>
		/// Returns the index of the first vertex at or beyond distance along the path. When the
		/// distance falls inside a segment, an interpolated vertex is inserted. Returns 0 if the
		/// path is shorter. Example: points (0,0), (10,0), (20,0) with distance 15: at i=2 the sum
		/// is 20, u = 1−5/10 = 0.5, so (15,0) is inserted at index 2 and 2 is returned.
		/// </summary>
		private int SplitAt(double distance)
		{
			double num = 0.0;
			for (int i = 1; i < Shape.Count; i++)
			{
				double num2 = Shape[i - 1].Distance(Shape[i]);
				num += num2;
				if (num >= distance)
				{
					if (i > 0 && num != distance)
					{
						PointV pointV = Shape[i];
						pointV.Subtract(Shape[i - 1]);
						double u = 1.0 - (num - distance) / num2;
						pointV.Multiply(u, u);
						pointV.Add(Shape[i - 1]);
						Shape.Insert(i, pointV);
					}
					return i;
				}
			}
			return 0;
		}

		/// <summary>
		/// Sums segments from vertex si to vertex ti, with ti clamped to the last vertex. Returns 0
		/// when ti ≤ si.
		/// </summary>
		private double SegmentLength(int si, int ti)
		{
			double num = 0.0;
			if (Shape != null)
			{
				ti = Math.Min(ti, Shape.Count - 1);
				for (int i = si + 1; i <= ti; i++)
				{
					num += Shape[i - 1].Distance(Shape[i]);
				}
			}
			return num;
		}

		/// <summary>
		/// Walks vertices in the anchor's direction until one lies at least distance from 'from',
		/// then places 'to' that far along the straight line towards it. When no vertex is far
		/// enough, it returns Count or −1 and leaves 'to' equal to 'from'.
		/// </summary>
		private int Advance(Anchor anchor, double distance, PointV from, int index, out PointV to)
		{
			to = from;
			double num = 0.0;
			while (true)
			{
				num = from.Distance(Shape[index]);
				if (num >= distance)
				{
					break;
				}
				if (anchor == Anchor.Left)
				{
					if (++index >= Shape.Count)
					{
						return index;
					}
				}
				else if (--index < 0)
				{
					return index;
				}
			}
			PointV pointV = Shape[index];
			// num is zero only when distance ≤ 0 and the vertex coincides with 'from'. The guard
			// keeps 'to' at 'from' instead of dividing by zero.
			double num2 = (!(num != 0.0)) ? 0.0 : (distance / num);
			to.X = from.X + (pointV.X - from.X) * num2;
			to.Y = from.Y + (pointV.Y - from.Y) * num2;
			return index;
		}

		/// <summary>
		/// The angle is atan(−dy/dx), with y negated. Runs with |dx| &lt; 0.01 use π/2 or 3π/2
		/// directly to avoid a huge ratio. π is added when the run goes against the anchor's
		/// direction. Example: Left, start (0,0), end (10,−10) gives atan(1) = π/4. The item sits
		/// at start for Left and at end for Right.
		/// </summary>
		private void AddItem(Anchor anchor, PointV start, PointV end, int ix)
		{
			double num = 0.0;
			double num2 = end.X - start.X;
			double num3 = end.Y - start.Y;
			PointV pt = default(PointV);
			if (num2 < 0.01 && num2 > -0.01)
			{
				num = ((anchor == Anchor.Left) ? ((num3 <= 0.0) ? 1.5707963267948966 : 4.71238898038469) : ((num3 <= 0.0) ? 4.71238898038469 : 1.5707963267948966));
			}
			else
			{
				num = Math.Atan(0.0 - num3 / num2);
			}
			if (((anchor == Anchor.Left) ? (num2 < 0.0) : (num2 > 0.0)))
			{
				num += Math.PI;
			}
			if (anchor == Anchor.Left)
			{
				pt.X = start.X;
				pt.Y = start.Y;
			}
			else
			{
				pt.X = end.X;
				pt.Y = end.Y;
			}
			Items.Add(new Item(Text[ix], pt, num));
		}

		/// <summary>
		/// Sum of all segment lengths; 0 when Shape is null or has fewer than two points.
		/// </summary>
		private double TotalLength()
		{
			if (Shape != null)
			{
				double num = 0.0;
				for (int i = 1; i < Shape.Count; i++)
				{
					num += Shape[i - 1].Distance(Shape[i]);
				}
				return num;
			}
			return 0.0;
		}
	}
}
