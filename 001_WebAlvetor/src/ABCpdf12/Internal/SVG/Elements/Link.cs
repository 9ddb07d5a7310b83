/*
 * Represents an SVG a element as a container. Read takes its xlink:href and parses its children
 * into a list. ToPDF draws those children in order, passing on the same presentation attributes,
 * after reparsing its own style; it undoes that style afterwards.
 */
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf12.Internal.SVG.Elements
{
    /// <summary>
    /// Summary description for Link.
    /// </summary>
    internal sealed class Link : SVGElement
    {
        private string mXLink;

        private List<SVGElement> mElements = new List<SVGElement>();

        public Link(SVGElement parent) : base(parent, new ReparsedStyles())
        {
            mElementType = "a";
            Read();
        }

        public string XLink
        {
            get { return mXLink; }
        }

        public override void Read()
        {
            mXLink = mReader.GetAttribute("xlink:href"); // Svgxlink
            // Children go into mElements at construction time, because the constructor calls Read.
            // mXLink is only exposed through the XLink property.
            mDoc.ParseContent("a", this, mElements);
        }

        public sealed override void ToPDF(PDFContent content, SVGParams param, AttributesCollection presentation_attributes)
        {
            ReparsedStyles rp = presentation_attributes == null ? null : ReparseStyle(presentation_attributes);
            for (int i = 0; i < mElements.Count; i++)
                mElements[i].ToPDF(content, param, presentation_attributes);
            if (rp != null)
                UndoReparseStyle(rp);
        }
    }
}
