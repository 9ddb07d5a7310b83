/*
 * Parses a tspan recursively into text chunks and nested spans, keeping its attribute level and
 * its reparsed fill and text styles. Nested tspans are built directly from the shared XML reader
 * and each consumes its own content up to its end tag, so the parent's loop stops at its own
 * closing tag. Rendering mirrors Text: chunks are formatted with the reparsed text style, while
 * nested spans set their fill, draw themselves and extend this span's bounding box.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal.SVG.Attributes;
using WebAlvetor.FlashEngine.Geometry;
using System.Xml;

namespace WebAlvetor.ABCpdf12.Internal.SVG.Elements
{
	internal sealed class TextSpan : BasicText
	{
		private List<object> mTextContents = new List<object>();
		private AttributesLevel mLevel;
		private Double mX;
		private Double mY;

		public TextSpan(SVGDoc doc) : base(doc, new ReparsedStyles())
		{
			this.mElementType = "tspan";
			this.Read();
		}

		public TextSpan(SVGDoc doc, Int32 ascender) : base(doc, new ReparsedStyles())
		{
			this.mElementType = "tspan";
			this.Read();
			// Read runs before the ascender is assigned, so the value applies to later formatting
			// but not to anything Read computed.
			this.mAscender = ascender;
		}

		public Style Style { get { return ((ReparsedStyles)this.mRpStyles).Style; } }
		public Double X { get { return this.mX; } set { this.mX = value; } }
		public Double Y { get { return this.mY; } set { this.mY = value; } }

		public override void Read()
		{
			base.Read();

			this.mLevel = this.mDoc.Attributes.ReadLevel(this.mReader);
			ReparsedStyles rs = (ReparsedStyles)this.mRpStyles;
			rs.Style = new Style(this);

			this.mReader.MoveToContent();
			// A self-closing tspan has no end tag, so the loop is skipped entirely rather than
			// reading into the following siblings.
			bool isEmpty = this.mReader.IsEmptyElement;

			rs.TextStyle = new TextStyle(this);
			while (!isEmpty && this.mReader.Read() && (this.mReader.LocalName != "tspan" || this.mReader.NodeType != XmlNodeType.EndElement))
			{
				if (this.mReader.NodeType == XmlNodeType.CDATA || this.mReader.NodeType == XmlNodeType.Text)
				{
					TextChunk tc = new TextChunk(this.mReader.Value, rs.TextStyle);
					this.mTextContents.Add((Object)tc);
				}
				else if (this.mReader.LocalName == "tspan")
				{
					// The nested span advances the shared reader past its own end tag, so the loop
					// condition then meets the end tag of this span.
					this.mTextContents.Add((Object)new TextSpan(this.mDoc));
				}
			}
			this.mDoc.Attributes.ReleaseLevel();
		}

		protected override void ReparseStyleInternal(InheritedAttributes levels, SVGElement.ReparsedStyles factory)
		{
			base.ReparseStyleInternal(levels, factory);

			ReparsedStyles rs = (ReparsedStyles)this.mRpStyles;
			ReparsedStyles factoryStyle = (ReparsedStyles)factory;

			if (this.mLevel != null) levels.AddLevel(this.mLevel);
			// Both styles are rebuilt from the inherited state with this span's level on the
			// stack, and each one is reparsed against the matching style from the factory.
			rs.Style = new Style(levels.Inherited);
			rs.Style.ReparseStyle(this, levels, factoryStyle.Style);

			rs.TextStyle = new TextStyle(levels.Inherited);
			rs.TextStyle.ReparseStyle(this, levels, factoryStyle.TextStyle);
			if (this.mLevel != null) levels.ReleaseLevel();
		}

		public sealed override void ToPDF(PDFContent pdf, SVGParams p, AttributesCollection attributes)
		{
			SVGElement.ReparsedStyles grs = attributes == null ? null : this.ReparseStyle(attributes);
			if (attributes != null && this.mLevel != null) attributes.AddLevel(this.mLevel);

			ReparsedStyles rs = (ReparsedStyles)this.mRpStyles;

			for (int i = 0; i < this.mTextContents.Count; ++i)
			{
				if (this.mTextContents[i] is TextChunk)
				{
					TextChunk tc = (TextChunk)this.mTextContents[i];
					TextStyle ts = tc.TextStyle;
					// As in Text, the reparsed style replaces the chunk's style only while it is
					// formatted, and the original is restored afterward.
					tc.TextStyle = rs.TextStyle;
					pdf.SaveState();
					this.FormatText(pdf, (TextChunk)tc);
					pdf.RestoreState();
					tc.TextStyle = ts;
				}
				else if (this.mTextContents[i] is TextSpan)
				{
					TextSpan ts = (TextSpan)this.mTextContents[i];
					pdf.SaveState();
					ts.Style.SetFillStyle(pdf);
					ts.ToPDF(pdf, p, attributes);
					pdf.RestoreState();
					// Each nested span's bounds are merged into this span's bounding box after it
					// has been drawn.
					if (ts.BBox != null) this.AdjustBBox(ts.BBox.String);
				}
			}
			if (attributes != null && this.mLevel != null) attributes.ReleaseLevel();
			if (grs != null) this.UndoReparseStyle(grs);
		}
		public sealed class ReparsedStyles : Graphics.ReparsedStyles
		{
			public Style Style;
			public TextStyle TextStyle;
			public ReparsedStyles() : base() { }
			public override SVGElement.ReparsedStyles Create() { return new ReparsedStyles(); }
		}
	}
}
