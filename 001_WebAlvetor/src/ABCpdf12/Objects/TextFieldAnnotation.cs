/*
 * Creates a text field widget. The base WidgetAnnotation builds the widget, and this constructor
 * only writes the given rectangle into its Rect entry.
 */
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Elements;

namespace WebAlvetor.ABCpdf12.Objects
{
	public class TextFieldAnnotation : WidgetAnnotation
	{
		/// <exclude/>
		public TextFieldAnnotation(Doc doc, XRect rect)
		: base(doc)
		{			
			this.WidgetElement.EntryRect = new RectangleElement((ArrayAtom.FromXRect(rect)), this);
		}

		/// <exclude/>
		internal TextFieldAnnotation(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects)
		: base(inIndirectObject, objects)
		{
		}		
	}
}
