/*
 * Creates a new widget-based text field annotation, or wraps one that already exists. The widget
 * element comes from the base class, and only its rectangle entry is set here.
 */
namespace WebAlvetor.ABCpdf13.Objects
{
    /// <summary>
    /// A text field annotation.
    /// </summary>
    public class TextFieldAnnotation : WidgetAnnotation
    {
        /// <summary>
        /// TextFieldAnnotation constructor.
        /// </summary>
        public TextFieldAnnotation(Doc doc, XRect rect) : base(doc)
        {
            // The rectangle is the only entry written here, so everything else is left as the base
            // widget set it.
            WidgetElement.EntryRect = new Elements.RectangleElement(Atoms.ArrayAtom.FromXRect(rect), this);
        }

        internal TextFieldAnnotation(ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
        {
        }
    }
}
