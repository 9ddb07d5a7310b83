namespace WebAlvetor.ABCpdf12.Objects;

using System;
using WebAlvetor.ABCpdf12.Elements;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf14;

/// <summary>
/// An annotation for a circle.
/// </summary>
public class CircleAnnotation : Annotation {
	/// <summary>
	/// CircleAnnotation constructor.
	/// </summary>
	/// <param name="doc">The document for the annotation to be added.</param>
	/// <param name="rect">The rectangle for the annotation.</param>
	/// <param name="borderColor">The border color for the annotation.</param>
	/// <param name="fillColor">The fill color for the annotation.</param>
	public CircleAnnotation( Doc doc, XRect rect, XColor borderColor, XColor fillColor )
		: base( doc, "Circle" ) {
		// The element wraps the annotation's own dictionary, so entries set here land on this
		// annotation.
		this.CircleElement = new CircleAnnotationElement( this.AnnotationElement.Object );
		this.CircleElement.EntryRect = new RectangleElement( ArrayAtom.FromXRect( rect ), this );
		// Component counts follow each colour's space, so border and fill may use different
		// spaces.
		this.CircleElement.EntryC = borderColor.Components;
		this.CircleElement.EntryIC = fillColor.Components;
	}

	internal CircleAnnotation( NIndirectObject inIndirectObject, ObjectSoup objects )
		: base( inIndirectObject, objects ) { }

	/// <summary>
	/// Circle element dictionary interface.
	/// </summary>
	public CircleAnnotationElement CircleElement { get; private set; }
}
