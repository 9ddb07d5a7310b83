using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;

namespace WebAlvetor.ABCpdf14.Objects
{
    /// <summary>
    /// Displays a sequence of lines.
    /// </summary>
    public class InkAnnotation : WebAlvetor.ABCpdf14.Objects.Annotation
    {
        /// <summary>
        /// Construct an Ink annotation.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="rect">The rectangle defining the annotation handle.</param>
        public InkAnnotation(Doc doc, XRect rect) : base(doc, AtomNames.Ink)
        {
            // The new-annotation constructor wraps the base annotation's own object, so the ink
            // element and AnnotationElement edit the same entries.
            this.SetElement(new InkAnnotationElement(this.AnnotationElement.Object));
            // Rect is the only entry set here, so the ink paths must be supplied through
            // InkElement afterwards.
            this.InkElement.EntryRect = new RectangleElement(WebAlvetor.ABCpdf14.Atoms.ArrayAtom.FromXRect(rect), this);
        }
        internal InkAnnotation(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, WebAlvetor.ABCpdf14.Objects.ObjectSoup objects) : base(inIndirectObject, objects)
        {
            // When wrapping an existing object the element is bound to this annotation rather than
            // to a fresh object.
            this.SetElement(new InkAnnotationElement(this));
        }
        /// <summary>
        /// Get the annotation element.
        /// </summary>
        public WebAlvetor.ABCpdf14.Elements.InkAnnotationElement InkElement
        {
            get { return mInkElement; }
        }
        private void SetElement(WebAlvetor.ABCpdf14.Elements.InkAnnotationElement element)
        {
            mInkElement = element;
        }
        private WebAlvetor.ABCpdf14.Elements.InkAnnotationElement mInkElement;
    }
}
