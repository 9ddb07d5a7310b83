/*
 * Creates a new PDF annotation in a document from a rectangle and contents text, or wraps an
 * existing one. When a second rectangle is given, the constructor also creates a linked popup
 * annotation and records it as this annotation's Popup entry.
 */
using System;
using System.Diagnostics;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Elements;

using am = WebAlvetor.ABCpdf13.Internal.MibConfig;

namespace WebAlvetor.ABCpdf13.Objects
{
    /// <summary>
    /// A text annotation.
    /// </summary>
    public class TextAnnotation : Annotation
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Elements.TextAnnotationElement mTextElem;

        /// <summary>
        /// TextAnnotation constructor.
        /// </summary>
        public TextAnnotation(Doc doc, XRect rect1, XRect rect2, string contents)
            : base(doc, am.bkj(1513021836))
        {
            // The element is stored first because TextElement only returns the field. All of the
            // entry assignments below depend on it.
            SetTextElement(new Elements.TextAnnotationElement(this.AnnotationElement.Object));
            TextElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect1), this);
            // The Name entry is always set to the same fixed string, whatever the contents are.
            TextElement.EntryName = am.bkj(1513021841);
            TextElement.EntryContents = contents;
            // A popup is created only when rect2 is non-null. The popup receives this annotation's
            // object ID so it can refer back to its parent.
            if (null != rect2)
            {
                PopupAnnotation annot = new PopupAnnotation(doc, rect2, this.AnnotationElement.Object.ID);
                TextElement.EntryPopup = annot.PopUpElement;
            }
        }

        internal TextAnnotation(ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects)
            : base(inIndirectObject, objects)
        {
            // The loading path wraps the existing object and writes no entries, so the object's
            // stored values are kept.
            SetTextElement(new TextAnnotationElement(this));
        }

        /// <summary>
        /// The text annotation element.
        /// </summary>
        public TextAnnotationElement TextElement
        {
            get 
            {
                return mTextElem;
            }
        }
        private void SetTextElement(TextAnnotationElement value)
        {
            mTextElem = value;
        }
    }
}
