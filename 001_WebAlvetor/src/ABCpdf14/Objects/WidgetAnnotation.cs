using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>
	/// A pdf object of datatype WidgetAnnotation.
	/// </summary>
	public class WidgetAnnotation : Annotation
	{
		/// <summary>
		/// Constructor
		/// Initializes a new WidgetAnnotation.
		/// </summary>
		public WidgetAnnotation(Doc doc)
			: base(doc, "Widget")
		{
			// Both constructors attach the element, so WidgetElement is never null after
			// construction.
			WidgetElement_Set(new WidgetAnnotationElement(this));

		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private WidgetAnnotationElement Mwidgetelement_ = null;
		internal WidgetAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects)
		{
			WidgetElement_Set(new WidgetAnnotationElement(this));
		}
		/// <summary>
		///  WidgetAnnotation element representation.
		/// </summary>
		public WidgetAnnotationElement WidgetElement
		{ get { return Mwidgetelement_; }  }
		private void WidgetElement_Set(WidgetAnnotationElement a)
		{ Mwidgetelement_ = a; }
	}

} // namespace WebAlvetor.ABCpdf14.Objects
