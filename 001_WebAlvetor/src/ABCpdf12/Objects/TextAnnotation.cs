/*
 * Creates a text note annotation. Its rectangle, Note icon name and contents are written into a
 * TextAnnotationElement that wraps the base annotation dictionary, and a popup annotation can
 * optionally be linked to it.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Elements;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Objects
{
	public class TextAnnotation : Annotation
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private TextAnnotationElement mTextElement;
		private void SetTextElement(TextAnnotationElement value)
		{
			mTextElement = value;
		}
 
		/// <exclude/>
		public TextAnnotation(Doc doc, XRect rect1, XRect rect2, string contents)
		: base(doc, "Text")
		{
			this.SetTextElement(new TextAnnotationElement(this.AnnotationElement.Object));
			this.TextElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect1), this);
			this.TextElement.EntryName = "Note";
			this.TextElement.EntryContents = contents;
			// When a second rectangle is given, the popup is created with this annotation's object
			// ID so it refers back to the note, and the note's Popup entry points to the popup.
			if (rect2 != null)
			{
				PopupAnnotation tmpPopup = new PopupAnnotation(doc, rect2, this.AnnotationElement.Object.ID);
				this.TextElement.EntryPopup = tmpPopup.PopUpElement;
			}
		}

		/// <exclude/>
		internal TextAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects)
		{
		}

		public TextAnnotationElement TextElement
		{
			get { return this.mTextElement; }
		}
	}
}
