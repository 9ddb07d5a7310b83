using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Elements;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
namespace WebAlvetor.ABCpdf13.Objects
{
	/// <summary>
	/// An annotation that displays a circle.
	/// </summary>
	public class CircleAnnotation : Annotation
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private CircleAnnotationElement m_circleElement;

		/// <summary>
		/// The circle element associated with this annotation.
		/// </summary>
		/// <value>The circle element.</value>
		public CircleAnnotationElement CircleElement
		{
			get
			{
				return m_circleElement;
			}
		}

		/// <summary>
		/// Create a new circle annotation.
		/// </summary>
		/// <param name="doc">The document.</param>
		/// <param name="rect">The rectangle for the annotation.</param>
		/// <param name="borderColor">The border color.</param>
		/// <param name="fillColor">The fill color.</param>
		public CircleAnnotation(Doc doc, XRect rect, XColor borderColor, XColor fillColor) : base(doc, am.bkj(1513023876))
		{
			// The element wraps the annotation's underlying object, so entries set through
			// CircleElement change this annotation.
			InitCircleAnnotation(new CircleAnnotationElement(base.AnnotationElement.Object));
			CircleElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
			// Colours are stored as their raw components, so the component count decides the
			// colour space used for each entry.
			CircleElement.EntryC = borderColor.Components;
			CircleElement.EntryIC = fillColor.Components;
		}

		/// <summary>
		/// Initializes the specified instance of <see cref="T:WebAlvetor.ABCpdf13.Objects.CircleAnnotation" />.
		/// </summary>
		/// <param name="inIndirectObject">The indirect object.</param>
		/// <param name="objects">The objects.</param>
		internal CircleAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
			// Loaded annotations wrap this object directly, while created ones wrap the base
			// annotation element's object; both routes set the field through InitCircleAnnotation.
			InitCircleAnnotation(new CircleAnnotationElement(this));
		}

		private void InitCircleAnnotation(CircleAnnotationElement element)
		{
			m_circleElement = element;
		}
	}
}
