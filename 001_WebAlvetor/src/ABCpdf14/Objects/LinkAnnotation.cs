/*
 * Wraps a PDF link annotation. The public constructor has the base create a new annotation with
 * the Link subtype in the document and then sets its Rect, while the internal constructor wraps an
 * existing native object.
 */
using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;

namespace WebAlvetor.ABCpdf14.Objects
{
    /// <summary>
    /// Represents a hyperlink.
    /// </summary>
    public class LinkAnnotation : WebAlvetor.ABCpdf14.Objects.Annotation
    {
        /// <summary>
        /// Construct a link annotation.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="rect">The rectangle defining the annotation boundary.</param>
        public LinkAnnotation(WebAlvetor.ABCpdf14.Doc doc, XRect rect) : base(doc, AtomNames.Link)
        {
            // The element must be stored before LinkElement is read on the next line, because
            // LinkElement just returns mLinkElement, which stays null until SetElement runs.
            this.SetElement(new LinkAnnotationElement(this.AnnotationElement.Object));
            this.LinkElement.EntryRect = new RectangleElement(WebAlvetor.ABCpdf14.Atoms.ArrayAtom.FromXRect(rect), this);
        }
        internal LinkAnnotation(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, WebAlvetor.ABCpdf14.Objects.ObjectSoup objects) : base(inIndirectObject, objects)
        {
            this.SetElement(new LinkAnnotationElement(this));
        }
        /// <summary>
        /// Get the annotation element.
        /// </summary>
        public WebAlvetor.ABCpdf14.Elements.LinkAnnotationElement LinkElement
        {
            get { return mLinkElement; }
        }
        private void SetElement(LinkAnnotationElement element)
        {
            mLinkElement = element;
        }
        private WebAlvetor.ABCpdf14.Elements.LinkAnnotationElement mLinkElement;
    }
}
