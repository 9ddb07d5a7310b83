/*
 * Reads a nested text span into an ordered list of text chunks and further spans. It draws them
 * into whatever content its parent passes in, with no sub-content or transform of its own. It
 * carries a fill Style, which the parent applies before calling ToPDF, and a TextStyle, which it
 * lends to its chunks while formatting them. Its attribute level is pushed during reading,
 * reparsing and rendering and popped each time. Child span boxes are merged into its own box so a
 * parent can merge this span in turn.
 */
using System.Collections.Generic;
using System.Xml;
namespace WebAlvetor.ABCpdf14.Internal.SVG.Elements
{
    internal sealed class TextSpan : BasicText
    {
        private List<object> mContents = new List<object>();

        private AttributesLevel mLevel;

        private double mPosX;

        private double mPosY;

        public Style Style
        {
            get
            {
                return ((ReparsedStyles)mRpStyles).Style;
            }
        }

        public double X
        {
            get
            {
                return mPosX;
            }
            set
            {
                mPosX = value;
            }
        }

        public double Y
        {
            get
            {
                return mPosY;
            }
            set
            {
                mPosY = value;
            }
        }

        public TextSpan(SVGDoc parent) : base(parent, new ReparsedStyles())
        {
            mElementType = am.bkj(1512984287);
            Read();
        }

        /// <summary>
        /// The ascender from the enclosing Text is stored only after Read returns.
        /// </summary>
        public TextSpan(SVGDoc parent, int ascender) : base(parent, new ReparsedStyles())
        {
            mElementType = am.bkj(1512984287);
            Read();
            mAscender = ascender;
        }

        public override void Read()
        {
            base.Read();
            mLevel = mDoc.Attributes.ReadLevel(mReader);
            ReparsedStyles rs = (ReparsedStyles)mRpStyles;
            rs.Style = new Style(this);
            mReader.MoveToContent();
            // A self-closing span has no children; checking this first keeps the loop from reading
            // on into the parent's nodes.
            bool isEmpty = mReader.IsEmptyElement;
            rs.TextStyle = new TextStyle(this);
            // The loop stops at an end tag whose local name is the span key.
            while (!isEmpty && mReader.Read() && (mReader.LocalName != am.bkj(1512984287) || mReader.NodeType != System.Xml.XmlNodeType.EndElement))
            {
                if (mReader.NodeType == System.Xml.XmlNodeType.CDATA || mReader.NodeType == System.Xml.XmlNodeType.Text)
                {
                    TextChunk text = new TextChunk(mReader.Value, rs.TextStyle);
                    mContents.Add(text);
                }
                else if (mReader.LocalName == am.bkj(1512984287))
                {
                    // Nested spans are built without an ascender argument.
                    mContents.Add(new TextSpan(mDoc));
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
            // Both styles are rebuilt from the current inheritance flags and reparsed against the
            // previous ones, with this span's level pushed so its own attributes are seen.
            newStyles.Style = new Style(inherited.Inherited);
            newStyles.Style.ReparseStyle(this, inherited, previousStyles.Style);
            newStyles.TextStyle = new TextStyle(inherited.Inherited);
            newStyles.TextStyle.ReparseStyle(this, inherited, previousStyles.TextStyle);
            if (mLevel != null)
            {
                inherited.ReleaseLevel();
            }
        }

        public override sealed void ToPDF(PDFContent content, SVGParams p, AttributesCollection attributes)
        {
            SVGElement.ReparsedStyles oldStyles = ((attributes == null) ? null : ReparseStyle(attributes));
            if (attributes != null && mLevel != null)
            {
                attributes.AddLevel(mLevel);
            }
            ReparsedStyles rs = (ReparsedStyles)mRpStyles;
            for (int i = 0; i < mContents.Count; i++)
            {
                if (mContents[i] is TextChunk)
                {
                    TextChunk chunk = (TextChunk)mContents[i];
                    TextStyle previousStyle = chunk.TextStyle;
                    // This is the same swap as in Text: the current TextStyle is lent to the chunk
                    // only while FormatText runs.
                    chunk.TextStyle = rs.TextStyle;
                    content.SaveState();
                    FormatText(content, chunk);
                    content.RestoreState();
                    chunk.TextStyle = previousStyle;
                }
                else if (mContents[i] is TextSpan)
                {
                    TextSpan textSpan = (TextSpan)mContents[i];
                    content.SaveState();
                    // The child's fill is set inside a saved state so it does not carry over to
                    // later siblings.
                    textSpan.Style.SetFillStyle(content);
                    textSpan.ToPDF(content, p, attributes);
                    content.RestoreState();
                    if (textSpan.BBox != null)
                    {
                        // Merged into this span's box, which Text in turn merges into its own.
                        AdjustBBox(textSpan.BBox.String);
                    }
                }
            }
            if (attributes != null && mLevel != null)
            {
                attributes.ReleaseLevel();
            }
            if (oldStyles != null)
            {
                UndoReparseStyle(oldStyles);
            }
        }

        public sealed class ReparsedStyles : Graphics.ReparsedStyles
        {
            public Style Style;

            public TextStyle TextStyle;

            public override SVGElement.ReparsedStyles Create()
            {
                return new ReparsedStyles();
            }
        }
    }
}
