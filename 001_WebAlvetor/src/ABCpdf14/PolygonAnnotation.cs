using System;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Elements;

namespace WebAlvetor.ABCpdf14 {
/// <summary>
/// An polygon with optional borders and interior effect.
/// </summary>
public class PolygonAnnotation: Annotation {
	
	/// <summary>
	/// Creates a PolygonAnnotation with specified vertices, border colour and fill colour.
	/// </summary>
	/// <param name="doc">The document in which this annotation will be created in.</param>
	/// <param name="vertices">An ordered array of tuplets, `CoordPair` for each vertice in the shape.</param>
	/// <param name="borderColor">The color to be used for the shape's border.</param>
	/// <param name="fillColor">The color to be used for filling the shape.</param>
	public PolygonAnnotation(Doc doc, Double[] vertices, XColor borderColor, XColor fillColor) : base(doc,"Polygon") {
		PolygonElement=new PolygonAnnotationElement(AnnotationElement.Object);
		PolygonElement.EntryVertices=vertices;
		// The annotation rect is derived from the vertices with a 0.5 margin so the drawn border
		// is not clipped. The vertices are a flat array of x, y pairs.
		PolygonElement.EntryRect=new RectangleElement(ArrayAtom.FromXRect(GetVerticesRect(vertices,0.5)),this);
		// C and IC take the raw color components, so the number of components sets the color model
		// that is written.
		PolygonElement.EntryC=borderColor.Components;
		PolygonElement.EntryIC=fillColor.Components;
	}

    internal PolygonAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject,objects) {
		PolygonElement=new PolygonAnnotationElement(this);
	}

	/// <summary>
	/// The Polygon Annotation element. Give access to the annotation functions.
	/// </summary>
	public PolygonAnnotationElement PolygonElement { get; private set; }

	/// <summary>
	/// Causes the polygon to become a cloudy shape
	/// </summary>
	public double CloudyEffect {
		set{
			// Zero or a negative value does nothing. It never removes an existing cloudy border.
			if(value > 0){
				if(PolygonElement.EntryBE is null){
					PolygonElement.EntryBE = new BorderEffectElement(PolygonElement);	
				}
				// Style C marks the border as cloudy, and the value is stored as its intensity.
				// The border effect entry is created only when needed.
				PolygonElement.EntryBE.EntryS = "C";
				PolygonElement.EntryBE.EntryI = value;
			}
		}
	}
}

}
