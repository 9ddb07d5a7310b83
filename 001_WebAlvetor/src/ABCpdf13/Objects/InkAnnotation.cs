namespace WebAlvetor.ABCpdf13.Objects
{
	using System.Diagnostics;

	using WebAlvetor.ABCpdf13.Atoms;
	using WebAlvetor.ABCpdf13.Elements;
	using WebAlvetor.ABCpdf14.Internal;

	/// <summary>Represents an ink annotation.</summary>
	public class InkAnnotation : Annotation
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private InkAnnotationElement mInk;

		/// <summary>Creates a new ink annotation object.</summary>
		/// <param name="doc">Destination document for the annotation.</param>
		/// <param name="rect">Bounds of the Ink Annotation in points.</param>
		public InkAnnotation(Doc doc, XRect rect) : base(doc, __("Ink"))
		{
			// When creating, the element wraps the object of the base annotation element; when
			// loading, it wraps this annotation directly.
			SetInk(new InkAnnotationElement(AnnotationElement.Object));
			// The rectangle is stored as an array of four numbers taken from the given bounds.
			InkElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
		}

		internal InkAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
			// Only the element wrapper is set here, and every entry is read from the existing
			// dictionary.
			SetInk(new InkAnnotationElement(this));
		}

		/// <summary>Returns an Ink annotation element that supports adding and modifying all ink annotation entries within the annotation dictionary.</summary>
		public InkAnnotationElement InkElement => mInk;

		private void SetInk(InkAnnotationElement inInk)
		{
			mInk = inInk;
		}
	}
}
