/*
 * Holds the state of one text-drawing operation, mostly as strings, and sums glyph widths over
 * ranges. GetTextWidths parses the comma-separated widths1000 once and caches the result.
 * GetTextWidth adds up a slice of the cached widths. The copy constructor shares every reference,
 * including the TextSpan list, but leaves the width cache empty.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Operations
{
	/// <summary>
	/// Operator to performs a drawing operation from a PDF content stream
	/// </summary>
	[DebuggerDisplay("RawText = {RawText}")]
	internal sealed class DrawTextOperator 
	{
		public PageContents PageContents;
		public int PageID;
		public string StreamID;
		public string StreamOffset;
		public string StreamLength;
		public int TextSpanIndex;
		public List<DrawTextOperator> TextSpan;
		public string Trm;
		public string Tf;
		public string fill;
		public string nonStroke;
		public string RawText;
		public string widths1000;
		public string textLength;
		public ClipState ClipState;
		public TextObject TextObject;
		private int[] mTextWidths;

		public DrawTextOperator() {}

		public DrawTextOperator(DrawTextOperator copy) {
			this.PageContents = copy.PageContents;
			this.PageID = copy.PageID;
			this.StreamID = copy.StreamID;
			this.StreamOffset = copy.StreamOffset;
			this.StreamLength = copy.StreamLength;
			this.TextSpanIndex = copy.TextSpanIndex;
			this.TextSpan = copy.TextSpan;
			this.Trm = copy.Trm;
			this.Tf = copy.Tf;
			this.fill = copy.fill;
			this.nonStroke = copy.nonStroke;
			this.RawText = copy.RawText;
			this.widths1000 = copy.widths1000;
			this.textLength = copy.textLength;
			this.ClipState = copy.ClipState;
			this.TextObject = copy.TextObject;
			// The cache is reset rather than shared, so the copy parses widths1000 again on first
			// use.
			this.mTextWidths = null;
		}

		public int[] GetTextWidths() {
			if (mTextWidths == null) {
				// A null widths1000 gives a new empty array, and nothing is cached.
				if (widths1000 == null) return new int[] { };
				String[] widths = widths1000.Split(',');
				mTextWidths = new int[widths.Length];
				// An entry that does not parse becomes 0, so "500,250,x" gives [500, 250, 0].
				for (int i = 0; i < widths.Length; i++)
					int.TryParse(widths[i], out mTextWidths[i]);
			}
			return mTextWidths;
		}

		public int GetTextWidth(int startPos, int length) {
			int width = 0;
			int[] widths = GetTextWidths();
			// Indexes past the end are ignored, so GetTextWidth(1, 5) on [500, 250, 0] returns
			// 250.
			for (int i = 0; i < length; i++) {
				if (i + startPos >= widths.Length)
					break;
				width += widths[i + startPos];
			}
			return width;
		}

		private static int ParseDouble(String str) {
			double labelLength = 0;
			if (str != null)
				Utilities.TryParseDouble(str, out labelLength);
			// The value is scaled by 1000 and rounded, so "0.5" gives 500; a null or unparsable
			// string gives 0.
			return (int)Math.Round(labelLength * 1000);
		}

		public static int GetInt(String str) {
			int value = 0;
			// A null or unparsable string gives 0.
			if (str != null)
				int.TryParse(str, out value);
			return value;
		}
	}
}
