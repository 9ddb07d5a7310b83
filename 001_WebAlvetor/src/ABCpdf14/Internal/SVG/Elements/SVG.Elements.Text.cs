/*
 * Parses an SVG text element into an ordered list of plain text chunks and nested spans. It draws
 * them into a sub-content whose y axis runs from the top, then flips that sub-content into the
 * parent content, shifted for the text anchor. Reading, style reparsing and rendering each push
 * this element's attribute level and pop it when done. Each TextChunk keeps the style it was read
 * with; the current reparsed style is swapped in only while the chunk is formatted. Spans report
 * their bounding boxes back through AdjustBBox, so the element's own box covers them.
 */
using System.Collections.Generic;
using System.Xml;
using WebAlvetor.ABCpdf14.Internal.SVG.Attributes;
namespace WebAlvetor.ABCpdf14.Internal.SVG.Elements
{
    internal class Text : BasicText
    {
        protected AttributesLevel mLevel;

        /// <summary>
        /// Holds TextChunk and TextSpan objects in document order. Entries of any other type are
        /// ignored when drawing.
        /// </summary>
        protected List<object> mTextContents = new List<object>();

        protected LengthAttribute mX = new LengthAttribute(0);

        protected LengthAttribute mY = new LengthAttribute(0);

        public TextStyle TextStyle
        {
            get
            {
                return ((ReparsedStyles)mRpStyles).TextStyle;
            }
        }

        /// <summary>
        /// Read runs from this constructor through virtual dispatch, so a subclass override of Read
        /// runs before that subclass's own constructor body.
        /// </summary>
        public Text(SVGElement parent, ReparsedStyles styles) : base(parent, styles)
        {
            mElementType = am.bkj(1512982837);
            Read();
            FindLinkElement();
        }

        public static Text New(SVGElement parent)
        {
            return new Text(parent, new ReparsedStyles());
        }

        public override void Read()
        {
            base.Read();
            mLevel = mDoc.Attributes.ReadLevel(mReader);
            ReparsedStyles styles = (ReparsedStyles)mRpStyles;
            styles.TextStyle = new TextStyle(this);
            SVGOptions options = SVGDoc.SVGOptions;
            // If the element lacks these attributes, mX and mY keep their zero-length defaults.
            string attribute = mReader.GetAttribute(am.bkj(1513027117));
            if (attribute != null)
            {
                mX = LengthAttribute.Parse(attribute, options);
            }
            string attribute2 = mReader.GetAttribute(am.bkj(1512983303));
            if (attribute2 != null)
            {
                mY = LengthAttribute.Parse(attribute2, options);
            }
            // Moves the reader back from the attributes to the element node so the loop below
            // starts at its children. ownName lets the loop stop at this element's own end tag.
            mReader.MoveToElement();
            mReader.MoveToContent();
            string ownName = mReader.LocalName;
            while (mReader.Read() && (mReader.LocalName != ownName || mReader.NodeType != System.Xml.XmlNodeType.EndElement))
            {
                if (mReader.NodeType == System.Xml.XmlNodeType.CDATA || mReader.NodeType == System.Xml.XmlNodeType.Text)
                {
                    // Text and CDATA nodes become chunks tied to the TextStyle built for this
                    // element.
                    TextChunk chunk = new TextChunk(mReader.Value, styles.TextStyle);
                    mTextContents.Add(chunk);
                }
                else if (mReader.LocalName == am.bkj(1512984287))
                {
                    // Child elements carrying the span key become TextSpan objects built with this
                    // element's ascender. A span that reports itself as not displayed is dropped
                    // and never drawn.
                    TextSpan span = new TextSpan(mDoc, mAscender);
                    if (span.Displayed)
                    {
                        mTextContents.Add(span);
                    }
                }
            }
            mDoc.Attributes.ReleaseLevel();
        }

        protected override void ReparseStyleInternal(InheritedAttributes inherited, SVGElement.ReparsedStyles oldStyles)
        {
            base.ReparseStyleInternal(inherited, oldStyles);
            ReparsedStyles newStyles = (ReparsedStyles)mRpStyles;
            ReparsedStyles previousStyles = (ReparsedStyles)oldStyles;
            if (mLevel != null)
            {
                inherited.AddLevel(mLevel);
            }
            // A fresh TextStyle is built from the inheritance flags gathered so far and reparsed
            // against the previous one. The cast of oldStyles requires it to be a
            // Text.ReparsedStyles.
            newStyles.TextStyle = new TextStyle(inherited.Inherited);
            newStyles.TextStyle.ReparseStyle(this, inherited, previousStyles.TextStyle);
            if (mLevel != null)
            {
                inherited.ReleaseLevel();
            }
        }

        public override void ToPDF(PDFContent content, SVGParams p, AttributesCollection attributes)
        {
            // An element with no chunks or spans returns before any style, level or state change.
            if (mTextContents.Count <= 0)
            {
                return;
            }
            SVGElement.ReparsedStyles oldStyles = ((attributes == null) ? null : ReparseStyle(attributes));
            if (attributes != null && mLevel != null)
            {
                attributes.AddLevel(mLevel);
            }
            ReparsedStyles rs = (ReparsedStyles)mRpStyles;
            double x = 0.0;
            double y = 0.0;
            if (mX != null)
            {
                x = mX.ToPixels(p.BBox.Width);
            }
            if (mY != null)
            {
                y = mY.ToPixels(p.BBox.Height);
            }
            content.SaveState();
            PDFContent pdfcontent = content.CreateSubContent();
            pdfcontent.Doc.Pos.X = x;
            // The sub-content measures y from the bottom of its media box, so y is mirrored here,
            // and the transform below mirrors it back. With a media box 800 high and y = 50, the
            // start position is 750.
            pdfcontent.Doc.Pos.Y = pdfcontent.Doc.MediaBox.Height - y;
            for (int i = 0; i < mTextContents.Count; i++)
            {
                if (mTextContents[i] is TextChunk)
                {
                    TextChunk chunk = (TextChunk)mTextContents[i];
                    TextStyle previousStyle = chunk.TextStyle;
                    // The chunk's stored style is replaced by the current reparsed one only for
                    // FormatText and put back afterwards. Later renders therefore start again from
                    // the style the chunk was read with.
                    chunk.TextStyle = rs.TextStyle;
                    pdfcontent.SaveState();
                    FormatText(pdfcontent, chunk);
                    pdfcontent.RestoreState();
                    chunk.TextStyle = previousStyle;
                }
                else if (mTextContents[i] is TextSpan)
                {
                    TextSpan textSpan = (TextSpan)mTextContents[i];
                    pdfcontent.SaveState();
                    textSpan.Style.SetFillStyle(pdfcontent);
                    textSpan.ToPDF(pdfcontent, p, attributes);
                    pdfcontent.RestoreState();
                    if (textSpan.BBox != null)
                    {
                        // Merging each span's box into this element's box is what makes mBBox
                        // cover span text.
                        AdjustBBox(textSpan.BBox.String);
                    }
                }
            }
            if (attributes != null && mLevel != null)
            {
                attributes.ReleaseLevel();
            }
            if (mBBox != null)
            {
                // num is the gap between the start x and the parent content's current x position.
                // One TextAnchor value shifts by half of num and another by all of it; any other
                // value gives zero. With x = 100 and a position of 160, num is -60, so the offset
                // is -30 or -60.
                double num = x - content.Doc.Pos.X;
                double offset = 0.0;
                if (rs.TextStyle.TextAnchor == am.bkj(1512583089))
                {
                    offset = num / 2.0;
                }
                else if (rs.TextStyle.TextAnchor == am.bkj(1513031321))
                {
                    offset = num;
                }
                // The sub-content is added only when a box was produced and SetStyle reports a
                // paint operation; otherwise the text is laid out but not emitted.
                if (SetStyle(content) != PaintOperation.None)
                {
                    // This matrix negates y and shifts by (offset, p.BBox.Height), turning the
                    // sub-content's top-down layout back into the parent's coordinates.
                    content.Transform(1.0, 0.0, 0.0, -1.0, offset, p.BBox.Height);
                    content.AddContent(pdfcontent);
                }
            }
            content.RestoreState();
            if (oldStyles != null)
            {
                UndoReparseStyle(oldStyles);
            }
        }

        /// <summary>
        /// Extends the graphics styles with a TextStyle. Create returns an instance of this subtype
        /// rather than the base type.
        /// </summary>
        public class ReparsedStyles : Graphics.ReparsedStyles
        {
            public TextStyle TextStyle;

            public override SVGElement.ReparsedStyles Create()
            {
                return new ReparsedStyles();
            }
        }
    }
}
