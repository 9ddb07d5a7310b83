using System;
using System.Diagnostics;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Elements;

using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Objects
{
	/// <summary>
	/// An annotation in the shape of polygon.
	/// </summary>
	public class PolygonAnnotation: Annotation
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PolygonAnnotationElement mPolygonElement;

		/// <summary>
		/// PolygonAnnotation constructor. 
		/// </summary>
		/// <param name="doc">The enclosing Doc.</param>
		/// <param name="vertices">The vertices of the polygon.</param>
		/// <param name="borderColor">The border (line) color.</param>
		/// <param name="fillColor">The fill color.</param>
		public PolygonAnnotation(Doc doc, double[] vertices, XColor borderColor, XColor fillColor):
			base(doc, "Polygon")
		{
			// The element wraps the same dictionary as this annotation. It must be set before any
			// entry below is written.
			SetPolygonElement(new PolygonAnnotationElement(AnnotationElement.Object));
			PolygonElement.EntryVertices = vertices;
			// The bounding rect is computed from the vertices with a 0.5 margin on each side, so
			// the border line is not clipped.
			PolygonElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(Annotation.GetVerticesRect(vertices, 0.5)), this);
			PolygonElement.EntryC = borderColor.Components;
			PolygonElement.EntryIC = fillColor.Components;
		}

		internal PolygonAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects):
			base(inIndirectObject, objects)
		{
			SetPolygonElement(new PolygonAnnotationElement(this));
		}

		/// <summary>
		/// Encapsulates the Polygon annotation dictionary.
		/// </summary>
		public PolygonAnnotationElement PolygonElement
		{
			get { return mPolygonElement; }
		}

		private void SetPolygonElement(PolygonAnnotationElement element)
		{
			mPolygonElement = element;
		}

		/// <summary>
		/// Specifies the effect of the cloudy annotation shape. Values can range from
		/// 0 to 2. Low values produce 'soft' clouds, while higher values yield more
		/// scalloped edges.
		/// </summary>
		public double CloudyEffect
		{
			set 
			{
				// Zero or negative values are ignored and leave any existing border effect
				// unchanged. There is no getter.
				if (value > 0)
				{
					if (PolygonElement.EntryBE == null)
						PolygonElement.EntryBE = new BorderEffectElement(PolygonElement, CreationOptions.Default);
					PolygonElement.EntryBE.EntryS = "C";
					PolygonElement.EntryBE.EntryI = value;
				}
			}
		}
	}
}
