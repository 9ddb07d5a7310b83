/*
 * Wraps an indirect object as a text markup annotation and, on construction, attaches a
 * TextMarkupAnnotationElement built around this instance, which TextMarkupElement then returns.
 */
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>
	/// A pdf object of datatype TextMarkupAnnotation.
	/// </summary>
	public class TextMarkupAnnotation : Annotation
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private TextMarkupAnnotationElement Mtextmarkupelement_ = null;
		internal TextMarkupAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects)
		{
			// Runs after the base constructor has finished, so once construction completes the
			// TextMarkupElement getter never returns null.
			TextMarkupElement_Set(new TextMarkupAnnotationElement(this));
		}
		/// <summary>
		///  TextMarkupAnnotation element representation.
		/// </summary>
		public TextMarkupAnnotationElement TextMarkupElement
		{ get { return Mtextmarkupelement_; }  }
		private void TextMarkupElement_Set(TextMarkupAnnotationElement a)
		{ Mtextmarkupelement_ = a; }
	}

} // namespace WebAlvetor.ABCpdf14.Objects
