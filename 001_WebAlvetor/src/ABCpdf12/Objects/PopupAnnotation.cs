using System;
using System.Diagnostics;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Elements;

using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Objects
{
	/// <summary>
	/// An annotation providing a comment facility.
	/// </summary>
	public class PopupAnnotation: Annotation
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PopUpAnnotationElement mPopUpElement;

		/// <summary>
		/// PopupAnnotation constructor. 
		/// </summary>
		/// <param name="doc">The enclosing Doc.</param>
		/// <param name="rect">The position of the popup in user space.</param>
		/// <param name="parentID">The object ID of the parent annotation.</param>
		public PopupAnnotation(Doc doc, XRect rect, int parentID):
			base(doc, "Popup")
		{
			// The element wraps this annotation's dictionary. It must exist before the entries are
			// set.
			SetPopUpElement(new PopUpAnnotationElement(AnnotationElement.Object));
			PopUpElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
			// A parentID of zero means the popup has no parent entry. Any other ID is looked up in
			// the soup as is.
			PopUpElement.EntryParent = parentID != 0 ? new AnnotationElement(Soup[parentID]) : null;
			// The popup is created in the open state.
			PopUpElement.EntryOpen = true;
		}

		internal PopupAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects):
			base(inIndirectObject, objects)
		{}

		/// <summary>
		/// Encapsulates the PopUp annotation dictionary.
		/// </summary>
		public PopUpAnnotationElement PopUpElement
		{
			get { return mPopUpElement; }
		}

		private void SetPopUpElement(PopUpAnnotationElement element)
		{
			mPopUpElement = element;
		}
	}
}
