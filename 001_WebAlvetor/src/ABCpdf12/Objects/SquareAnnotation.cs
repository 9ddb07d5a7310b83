/*
 * Creates a square annotation. The constructor passes the subtype to the base Annotation, wraps
 * the resulting annotation dictionary in a SquareAnnotationElement, and then writes the rectangle,
 * border colour and interior colour entries. The element is stored once through SetSquareElement
 * and exposed read-only through SquareElement.
 */
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Elements;

namespace WebAlvetor.ABCpdf12.Objects
{
	public class SquareAnnotation : Annotation
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SquareAnnotationElement mSquareElement;

		/// <exclude/>
		public SquareAnnotation(Doc doc, XRect rect, XColor borderColor, XColor fillColor)
		: base(doc, "Square")
		{
			// The element has to be set first, because the following lines write through
			// SquareElement.
			this.SetSquareElement(new SquareAnnotationElement(this.AnnotationElement.Object));
			this.SquareElement.EntryRect = new RectangleElement((ArrayAtom.FromXRect(rect)), this);
			this.SquareElement.EntryC = borderColor.Components;
			this.SquareElement.EntryIC = fillColor.Components;
		}

		/// <exclude/>
		internal SquareAnnotation(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects)
		: base(inIndirectObject, objects)
		{
		}


		//---------------------------------------------------------------------
		public SquareAnnotationElement SquareElement
		{
			get { return this.mSquareElement; }
		}

		//---------------------------------------------------------------------
		private void SetSquareElement(SquareAnnotationElement value)
		{
			this.mSquareElement = value;
		}
	}
}
