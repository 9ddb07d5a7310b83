/*
 * Parses an SVG text element into an ordered list of plain text chunks and nested tspans, then
 * renders them into a sub-content that is positioned at the element's x/y and flipped into PDF
 * coordinates. The element's attribute level stays on the document stack while its content is
 * read, so tspans inherit from it. The same level is pushed again during reparsing and drawing.
 * Text anchoring shifts the finished block by half or all of its width before it is added to the
 * page.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal.SVG.Attributes;
using WebAlvetor.FlashEngine.Geometry;
using System.Xml;

namespace WebAlvetor.ABCpdf12.Internal.SVG.Elements
{
	internal class Text : BasicText
	{
		protected AttributesLevel mLevel;
		protected LengthAttribute mX = new LengthAttribute(0);
		protected LengthAttribute mY = new LengthAttribute(0);
		/// <summary>
		/// Holds TextChunk and TextSpan objects in document order, and ToPDF renders them in that
		/// order.
		/// </summary>
		protected List<object> mTextContents = new List<object>();

		public Text(SVGElement parent, ReparsedStyles factory) : base(parent, factory)
		{
			this.mElementType = "text";
			this.Read();
			this.FindLinkElement();
		}

		public TextStyle TextStyle { get { return ((ReparsedStyles)this.mRpStyles).TextStyle; } }

		public static Text New(SVGElement parent)
		{
			return new Text(parent, new ReparsedStyles());
		}

		public override void Read()
		{
			base.Read();

			this.mLevel = this.mDoc.Attributes.ReadLevel(this.mReader);
			ReparsedStyles rs = (ReparsedStyles)this.mRpStyles;
			rs.TextStyle = new TextStyle(this);

			SVGOptions options = this.SVGDoc.SVGOptions;
			String attribute = this.mReader.GetAttribute("x");
			if (attribute != null) this.mX = LengthAttribute.Parse(attribute, options);

			attribute = this.mReader.GetAttribute("y");
			if (attribute != null) this.mY = LengthAttribute.Parse(attribute, options);

			this.mReader.MoveToElement();
			this.mReader.MoveToContent();
			// The local name of the opening tag is saved so that reading stops at its matching end
			// element; nested tspans consume their own end tags while they are constructed.
			string endName = this.mReader.LocalName;
			// Collects character data and tspans until the closing tag of this element.
			while (this.mReader.Read() && (this.mReader.LocalName != endName || this.mReader.NodeType != XmlNodeType.EndElement))
			{
				if (this.mReader.NodeType == XmlNodeType.CDATA || this.mReader.NodeType == XmlNodeType.Text)
				{
					TextChunk tc = new TextChunk(this.mReader.Value, rs.TextStyle);
					this.mTextContents.Add(tc);
				}
				else if (this.mReader.LocalName == "tspan")
				{
					// The tspan reads its own content from the shared reader, and it is kept only
					// when Displayed is true.
					TextSpan ts = new TextSpan(this.mDoc, this.mAscender);
					if (ts.Displayed) this.mTextContents.Add(ts);
				}
			}
			this.mDoc.Attributes.ReleaseLevel();
		}

		protected override void ReparseStyleInternal(InheritedAttributes levels, SVGElement.ReparsedStyles factory)
		{
			base.ReparseStyleInternal(levels, factory);

			ReparsedStyles rs = (ReparsedStyles)this.mRpStyles;
			ReparsedStyles factoryStyle = (ReparsedStyles)factory;

			// The element's own level must be pushed before TextStyle is rebuilt so that its
			// attributes override inherited ones, and it is released afterward to keep the stack
			// balanced.
			if (this.mLevel != null) levels.AddLevel(this.mLevel);
			rs.TextStyle = new TextStyle(levels.Inherited);
			rs.TextStyle.ReparseStyle(this, levels, factoryStyle.TextStyle);
			if (this.mLevel != null) levels.ReleaseLevel();
		}

		public override void ToPDF(PDFContent pdf, SVGParams p, AttributesCollection attributes)
		{
			if (this.mTextContents.Count <= 0) return;

			SVGElement.ReparsedStyles grs = attributes == null ? null : this.ReparseStyle(attributes);
			if (attributes != null && this.mLevel != null) attributes.AddLevel(this.mLevel);

			ReparsedStyles rs = (ReparsedStyles)this.mRpStyles;

			double left = 0;
			double top = 0;
			// Lengths are resolved against the bounding box, so a percentage x is measured against
			// its width and a percentage y against its height.
			if (this.mX != null) left += this.mX.ToPixels(p.BBox.Width);
			if (this.mY != null) top += this.mY.ToPixels(p.BBox.Height);

			pdf.SaveState();
			PDFContent subpdf = pdf.CreateSubContent();
			subpdf.Doc.Pos.X = left;
			// PDF y grows upward, so the SVG top offset is subtracted from the media box height.
			// With a height of 800 and a top of 100, Pos.Y becomes 700.
			subpdf.Doc.Pos.Y = subpdf.Doc.MediaBox.Height - top;
			for (int i = 0; i < this.mTextContents.Count; ++i)
			{
				if (this.mTextContents[i] is TextChunk)
				{
					TextChunk tc = (TextChunk)this.mTextContents[i];
					TextStyle ts = tc.TextStyle;
					// The chunk's stored style is swapped for the freshly reparsed one while it is
					// formatted, then put back so the chunk is unchanged for the next render.
					tc.TextStyle = rs.TextStyle;
					subpdf.SaveState();
					this.FormatText(subpdf, (TextChunk)tc);
					subpdf.RestoreState();
					tc.TextStyle = ts;
				}
				else if (this.mTextContents[i] is TextSpan)
				{
					TextSpan ts = (TextSpan)this.mTextContents[i];
					subpdf.SaveState();
					ts.Style.SetFillStyle(subpdf);
					ts.ToPDF(subpdf, p, attributes);
					subpdf.RestoreState();
					if (ts.BBox != null) this.AdjustBBox(ts.BBox.String);
				}
			}
			if (attributes != null && this.mLevel != null) attributes.ReleaseLevel();

			if (this.mBBox != null)
			{
				// Anchor offset example: with left 100 and a current position of 40, width is 60,
				// so "middle" adds 30 and "end" adds 60.
				double width = left - pdf.Doc.Pos.X;
				double add = 0;
				if (rs.TextStyle.TextAnchor == "middle") add = width / 2;
				else if (rs.TextStyle.TextAnchor == "end") add = width;

				// The sub-content is added only when a bounding box exists and SetStyle does not
				// report Skip; otherwise the rendered text is discarded.
				if (this.SetStyle(pdf) != PreRenderCheck.Skip)
				{
					// The matrix flips the vertical axis and moves it down by the box height,
					// while also applying the anchor shift.
					pdf.Transform(1, 0, 0, -1, add, p.BBox.Height);
					pdf.AddContent(subpdf);
				}
			}
			pdf.RestoreState();

			if (grs != null) this.UndoReparseStyle(grs);
		}

		public class ReparsedStyles : Graphics.ReparsedStyles
		{
			public TextStyle TextStyle;

			public ReparsedStyles() : base()
			{
			}
			public override SVGElement.ReparsedStyles Create() { return new ReparsedStyles(); }
		}
	}
}
