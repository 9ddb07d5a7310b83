/*
 * Creates a new PDF annotation in a document, or wraps an existing one, and stores its rectangle,
 * border colour and fill colour. The public constructor builds the annotation and writes these
 * entries. The internal constructor only wraps an indirect object that was already loaded.
 */
using System;
using System.Diagnostics;

using am = WebAlvetor.ABCpdf13.Internal.MibConfig;

namespace WebAlvetor.ABCpdf13.Objects
{
    /// <summary>
    /// A square annotation.
    /// </summary>
    public class SquareAnnotation : Annotation
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Elements.SquareAnnotationElement mSquareElem;

        /// <summary>
        /// SquareAnnotation constructor.
        /// </summary>
        public SquareAnnotation(Doc doc, XRect rect, XColor borderColor, XColor fillColor) : base(doc, am.bkj(1513022393))
        {
            // The element must be stored before any entries are set. SquareElement just returns
            // this field, so setting entries first would dereference null.
            SetSquareElement(new Elements.SquareAnnotationElement(this.AnnotationElement.Object));
            SquareElement.EntryRect = new Elements.RectangleElement(Atoms.ArrayAtom.FromXRect(rect), this);
            // The border colour goes into C and the fill colour into IC, each as a raw component
            // array.
            SquareElement.EntryC = borderColor.Components;
            SquareElement.EntryIC = fillColor.Components;
        }

        internal SquareAnnotation(ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects)
            : base(inIndirectObject, objects)
        {
            SetSquareElement(new Elements.SquareAnnotationElement(this));
        }

        /// <summary>
        /// The square annotation element.
        /// </summary>
        public Elements.SquareAnnotationElement SquareElement
        {
            get 
            {
                return mSquareElem;
            }
        }
        private void SetSquareElement(Elements.SquareAnnotationElement value)
        {
            mSquareElem = value;
        }
    }
}
