/*
 * Wraps a new annotation's underlying object in a free-text element and stores the given rectangle
 * as its entry rect, keeping the element in a private field that FreeTextElement reads.
 */
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Elements;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Objects
{
	public class FreeTextAnnotation : Annotation
	{
		public FreeTextAnnotation(Doc doc, XRect rect) : base(doc, RuntimeMessages.mru)
		{
			this.SetFreeTextElement(new FreeTextAnnotationElement(this.AnnotationElement.Object));
			// Must follow SetFreeTextElement, since FreeTextElement only returns the stored field.
			this.FreeTextElement.EntryRect= new RectangleElement(ArrayAtom.FromXRect(rect), this);
		}

		/// <summary>
		/// Sets no free-text element, so FreeTextElement returns null for objects built here.
		/// </summary>
		internal FreeTextAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		public FreeTextAnnotationElement FreeTextElement
		{
			get
			{
				return this.mFreeTextElement;
			}
		}
		private void SetFreeTextElement(FreeTextAnnotationElement element)
		{
			this.mFreeTextElement= element;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private FreeTextAnnotationElement mFreeTextElement;
	}
}
