using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Internal;
using System;
using System.Diagnostics;
#if !NETFX_CORE
#endif

namespace WebAlvetor.ABCpdf14.Objects
{
    /// <summary>
    /// Text annotations content.
    /// </summary>
    public class TextAnnotation : Annotation
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TextAnnotationElement mText;

		public TextAnnotation(Doc doc, XRect rect1, XRect rect2, string contents) : base(doc, "Text")
		{
			SetTextElement(new TextAnnotationElement(AnnotationElement.Object));

			TextElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect1), this);
			TextElement.EntryName = "Comment";
			TextElement.EntryContents = contents;

			if (rect2 != null)
			{
				PopupAnnotation popup = new PopupAnnotation(doc, rect2, AnnotationElement.Object.ID);
				TextElement.EntryPopup = popup.PopUpElement;
			}
		}

		internal TextAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
			SetTextElement(new TextAnnotationElement(this));
		}

        public TextAnnotationElement TextElement
        {
            get { return mText; }
        }

        private void SetTextElement(TextAnnotationElement value)
        {
            mText = value;
        }
    }
}
