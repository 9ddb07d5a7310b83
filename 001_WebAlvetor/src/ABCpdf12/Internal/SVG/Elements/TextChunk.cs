/*
 * Pairs a run of character data with a text style; the style is settable so that renderers can
 * swap it briefly and then restore it.
 */
using System;

using WebAlvetor.ABCpdf12.Internal.SVG.Attributes;

namespace WebAlvetor.ABCpdf12.Internal.SVG.Elements
{
	internal sealed class TextChunk
	{
		private String mText;
		private TextStyle mTextStyle;

		public TextChunk(String text, TextStyle textStyle)
		{
			this.mText = text;
			this.mTextStyle = textStyle;
		}

		public String Text { get { return this.mText; } }
		public TextStyle TextStyle { get { return this.mTextStyle; } set { this.mTextStyle = value; } }
	}

}
