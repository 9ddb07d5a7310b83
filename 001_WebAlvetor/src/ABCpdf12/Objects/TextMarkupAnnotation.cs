/*
 * Wraps a text markup annotation built from an existing indirect object and object soup. Its typed
 * element is kept in a private field that only SetTextMarkupElement writes and that
 * TextMarkupElement exposes read-only.
 */
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Elements;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Objects
{
	public class TextMarkupAnnotation : Annotation
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private TextMarkupAnnotationElement mTextMarkupElement;
		private void SetTextMarkupElement(TextMarkupAnnotationElement value)
		{
			this.mTextMarkupElement = value;
		}

		/// <exclude/>
		internal TextMarkupAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects)
		{
		}

		/// <exclude/>
		public TextMarkupAnnotationElement TextMarkupElement
		{
			get { return this.mTextMarkupElement; }
		}
	}
}
