using System;
using System.Diagnostics;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Elements;

using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Objects
{
	/// <summary>
	/// An annotation in the shape of lines joining an array of points.
	/// </summary>
	public class PolylineAnnotation: Annotation
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PolylineAnnotationElement mPolylineElement;

		/// <summary>
		/// PolylineAnnotation constructor. 
		/// </summary>
		/// <param name="doc">The enclosing Doc.</param>
		/// <param name="vertices">The vertices of the polyline.</param>
		/// <param name="borderColor">The border (line) color.</param>
		public PolylineAnnotation(Doc doc, double[] vertices, XColor borderColor):
			base(doc, "PolyLine")
		{
			// This must be set before the entries below, because the property only returns the
			// stored field.
			SetPolylineElement(new PolylineAnnotationElement(AnnotationElement.Object));
			// The subtype is written explicitly as "PolyLine", matching the name passed to the
			// base constructor.
			PolylineElement.EntrySubtype = "PolyLine";
			PolylineElement.EntryVertices = vertices;
			// The rect is padded by 0.5 around the vertices, as for polygons.
			PolylineElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(Annotation.GetVerticesRect(vertices, 0.5)), this);
			PolylineElement.EntryC = borderColor.Components;
		}

		internal PolylineAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects):
			base(inIndirectObject, objects)
		{}

		/// <summary>
		/// Encapsulates the Polyline annotation dictionary.
		/// </summary>
		public PolylineAnnotationElement PolylineElement
		{
			get { return mPolylineElement; }
		}

		private void SetPolylineElement(PolylineAnnotationElement element)
		{
			mPolylineElement = element;
		}
	}
}
