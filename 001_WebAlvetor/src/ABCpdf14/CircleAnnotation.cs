using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14 {
	/// <summary>
	/// Defines an ABCpdf <see cref="WebAlvetor.ABCpdf14.CircleAnnotation">circle annotation</see>.
	/// </summary>
	public class CircleAnnotation : Annotation {

		/// <summary>
		/// Initializes a new instance of the <see cref="T:ABCpdf.CircleAnnotation" /> class.
		/// </summary>
		/// <param name="doc">The document that will own this annotation.</param>
		/// <param name="rect">The bounding rectangle of the annotation.</param>
		/// <param name="borderColor">The border color of the annotation.</param>
		/// <param name="fillColor">The fill color of the annotation.</param>
		public CircleAnnotation(Doc doc, XRect rect, XColor borderColor, XColor fillColor)
			: base(doc, "Circle") {
			// The element is built over the new annotation's underlying object, so the entries
			// below write into that dictionary.
			CircleElement = new CircleAnnotationElement(AnnotationElement.Object);
			CircleElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
			// The component count of each color decides its color space, so border and fill may
			// differ in kind.
			CircleElement.EntryC = borderColor.Components;
			CircleElement.EntryIC = fillColor.Components;
		}

		internal CircleAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects) {
			// When wrapping an existing object, the element reads the entries already present
			// instead of writing new ones.
			CircleElement = new CircleAnnotationElement(this);
		}

		/// <summary>
		/// Gets the <see cref="WebAlvetor.ABCpdf14.Elements.CircleAnnotationElement">Circle Annotation Element</see> for this <see cref="WebAlvetor.ABCpdf14.CircleAnnotation">Circle Annotation</see>.
		/// </summary>
		public CircleAnnotationElement CircleElement { get { return mCircleElement; } private set { mCircleElement = value; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private CircleAnnotationElement mCircleElement;
	}
}
