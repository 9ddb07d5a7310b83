/*
 * Holds one line of extracted text, with its position, page, source stream and a summary of its
 * font and list formatting. It can be built in three ways: from a located rectangle with a pixmap,
 * from an annotation, or from a character range of a TextOperation's output. The last form gets
 * its fragments through TextOperation.Select, so that operation must already have produced its
 * text. That form then picks the most common font name, size and colour by character count. It
 * also fills in the list-symbol, font-style and rotation fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal.Drawing;
using WebAlvetor.ABCpdf10.Objects;

namespace WebAlvetor.ABCpdf10.Operations
{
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
		public string FontName;
		public double FontSize;
		public string FontColor;
		public string ListItemPrefix;
		public TagUtils.ListType ListType;

		public string FontFamily;
		public bool FontItalic;
		public bool FontOblique;
		public int FontWeight;
		public int Rotation;
		public XRect RotatedRect;

		/// <summary>
		/// Line placed by stream and offset with a pixmap; the font fields get fixed defaults (size
		/// 12, weight 400, the normal weight), and RotatedRect equals Rect because Rotation is 0.
		/// </summary>
		public TextLine(int lineNumber, int pageID, int streamID, int offset, PixMap pixMap, XRect rect, string text)
		{
			LineNumber = lineNumber;
			Text = text;
			PageID = pageID;
			Rect = rect;
			PixMap = pixMap;
			StreamID = streamID;
			StreamOffset = offset;
			FontName = am.bkj(1512982572);
			FontFamily = am.bkj(1512982588);
			FontColor = am.bkj(1512982534);
			FontSize = 12d;
			FontWeight = 400;
			Rotation = 0;
			RotatedRect = Rect;
		}

		/// <summary>
		/// Line taken from an annotation: its rectangle becomes Rect, and the stream fields keep
		/// their default of 0.
		/// </summary>
		public TextLine(int lineNumber, int pageID, Annotation annotation, string text)
		{
			LineNumber = lineNumber;
			Text = text;
			PageID = pageID;
			Rect = annotation.Rect;
			Annotation = annotation;
			FontName = am.bkj(1512982544);
			FontFamily = am.bkj(1512983008);
			FontColor = am.bkj(1512982534);
			FontSize = 12d;
			FontWeight = 400;
			Rotation = 0;
			RotatedRect = Rect;
		}

		public TextLine(Dictionary<string, XFont[]> fontCache, TextOperation op, int lineNumber, int tabNumber, int tabCount, string text, int offset)
		{
			LineNumber = lineNumber;
			Text = text;
			// Select reads the StartPos values that TextOperation.Concatenate sets, so op must
			// already have produced the text that offset and Text.Length index into.
			Fragments = op.Select(offset, Text.Length);
			// When no fragment falls in the range, PageID and StreamID fall back to 0.
			PageID = Fragments.Count > 0 ? Fragments[0].PageID : 0;
			Rect = new XRect();
			StreamID = Fragments.Count > 0 ? Fragments[0].StreamID : 0;
			StreamOffset = offset;
			TabNumber = tabNumber;
			TabCount = tabCount;

			Dictionary<string, int> fc = new Dictionary<string, int>();
			Dictionary<double, int> fsc = new Dictionary<double, int>();
			Dictionary<string, int> fxc = new Dictionary<string, int>();

			// Tallies characters per font name, per size and per colour, so a short fragment in
			// another font does not outweigh the bulk of the line.
			foreach (TextFragment txtFrag in Fragments)
			{
				Rect.Union(txtFrag.Rect);

				FontObject fo = txtFrag.Font;
				if (fo != null)
				{
					string key = fo.BaseFont;
					int val = 0;
					fc.TryGetValue(key, out val);
					fc[key] = val + txtFrag.Text.Length;
				}

				double fs = txtFrag.FontSize;
				int cs = 0;
				fsc.TryGetValue(fs, out cs);
				fsc[fs] = cs + txtFrag.Text.Length;

				string fx = txtFrag.FontColor.String;
				int cx = 0;
				fxc.TryGetValue(fx, out cx);
				fxc[fx] = cx + txtFrag.Text.Length;
			}

			// The value with the most characters wins; because the comparison is strict, a tie
			// keeps whichever value was enumerated first. For example, "Hello " in one font (6)
			// and "world" in another (5) gives the first font. With no fragments, FontName and
			// FontColor stay null and FontSize stays 0.
			int maxF = 0;
			foreach (KeyValuePair<string, int> item in fc)
			{
				if (item.Value > maxF)
				{
					maxF = item.Value;
					FontName = item.Key;
				}
			}

			int maxS = 0;
			foreach (KeyValuePair<double, int> item in fsc)
			{
				if (item.Value > maxS)
				{
					maxS = item.Value;
					FontSize = item.Key;
				}
			}

			int maxX = 0;
			foreach (KeyValuePair<string, int> item in fxc)
			{
				if (item.Value > maxX)
				{
					maxX = item.Value;
					FontColor = item.Key;
				}
			}

			// get list item stuff
			TagUtils.GetListSymbol(Text, ref ListItemPrefix, ref ListType);

			// get the font info
			if (string.IsNullOrEmpty(FontName) == false)
			{
				TagUtils.GetFontFamilyAndStyle(fontCache, FontName, out FontFamily, out FontItalic, out FontOblique, out FontWeight);
			}

			// set the rotation from the first fragment
			if (Fragments != null && Fragments.Count > 0)
			{
				Rotation = Fragments[0].Rotation;
			}
			// Snaps the angle to a quarter turn: 80 gives 90, 45 gives 0 and 135 gives 180,
			// because Math.Round rounds halves to even.
			int quadrant = (int)Math.Round(Rotation / 90d) * 90;

			// rotate the text rect to match the current alignment
			RotatedRect = TagUtils.RotateRect(Rect, quadrant);
		}
	}
}
