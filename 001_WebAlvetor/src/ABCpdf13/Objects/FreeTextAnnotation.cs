using System;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Elements;

namespace WebAlvetor.ABCpdf13.Objects
{
    /// <summary>
    /// A FreeText annotation (PDF 1.3) is a markup annotation (PDF 1.3) that displays text directly on the page. Unlike an ordinary text annotation (PDF 1.0), a FreeText 
    /// annotation has no open or closed state; instead of popping up a window containing text, it displays text directly. These annotations can be used for such things as 
    /// labeling the parts of a drawing or diagram.
    /// </summary>
    public class FreeTextAnnotation : Annotation
    {
        /// <summary>
        /// Creates a new FreeText annotation.
        /// </summary>        
        public FreeTextAnnotation(Doc doc, XRect rect) : base(doc, KeyGenerator.OpenCS_Quickcrypt(1513025121))
        {
            // In this constructor the element is built from the base annotation's object, whereas
            // the internal one passes this instance.
            Create(new FreeTextAnnotationElement(AnnotationElement.Object));

            // The rect is set after Create, because FreeTextElement stays null until Create has
            // run.
            FreeTextElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
        }

        /// <summary>
        /// Wraps an annotation that already exists; no rect is written, so the stored one is kept.
        /// </summary>
        internal FreeTextAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
        {
            Create(new FreeTextAnnotationElement(this));
        }

        /// <summary>
        /// The corresponding FreeText annotation element.
        /// </summary>
        public FreeTextAnnotationElement FreeTextElement
        {
            get { return m_freeTextElement; }
        }

        private void Create(FreeTextAnnotationElement elem)
        {
            m_freeTextElement = elem;
        }

        private FreeTextAnnotationElement m_freeTextElement;
    }
}
