using System;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Elements;

namespace WebAlvetor.ABCpdf14 {
/// <summary>
/// An polyline line with optional arrow terminations.
/// </summary>
public class PolylineAnnotation: Annotation {

	/// <summary>
	/// Creates a PolylineAnnotation with specified coordinates.
	/// </summary>
	/// <param name="doc">The document in which this annotation will be created in</param>
	/// <param name="vertices">An ordered array of tuplets, `CoordPair` for each vertice in the line.</param>
	/// <param name="borderColor">The color to be used for the lines border.</param>
	public PolylineAnnotation(Doc doc, Double[] vertices, XColor borderColor) : base(doc,"PolyLine") {
		PolylineElement = new PolylineAnnotationElement(AnnotationElement.Object);
		// The subtype is set here as well as being passed to the base constructor.
		PolylineElement.EntrySubtype = "PolyLine";
		PolylineElement.EntryVertices = vertices;
		// The bounds come from the vertices with a 0.5 margin, the same way as the polygon, so the
		// stroke stays inside the rect.
		PolylineElement.EntryRect=new RectangleElement(ArrayAtom.FromXRect(GetVerticesRect(vertices,0.5)),this);
		PolylineElement.EntryC=borderColor.Components;
	}
	
    internal PolylineAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject,objects) {
		// This wraps an existing annotation from the document, so no entries are written.
		PolylineElement=new PolylineAnnotationElement(this);
	}
	
	/// <summary>
	/// The Polyline Annotation element. Give access to the annotation functions.
	/// </summary>
	public PolylineAnnotationElement PolylineElement { get; private set; }

}

}
