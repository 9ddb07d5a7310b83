/*
 * Builds a text field widget annotation for a document at a given rectangle, or wraps an existing
 * indirect object as one.
 */
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Objects
{
    /// <summary>
    /// A text field annotation.
    /// </summary>
    public class TextFieldAnnotation : WidgetAnnotation
    {
		public TextFieldAnnotation(Doc doc, XRect rect) : base(doc)
		{
			// Stores the rectangle as the widget's Rect array entry.
			WidgetElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
		}

		internal TextFieldAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }
	}
}
