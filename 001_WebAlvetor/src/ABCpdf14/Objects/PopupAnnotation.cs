/*
 * Wraps a PDF popup annotation in a typed element view. It can build a new popup on a document or
 * attach to an object already loaded into the soup. Both constructors install the view through
 * SetPopUpElement, which must happen before PopUpElement is read.
 */
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;

namespace WebAlvetor.ABCpdf14.Objects {
    public class PopupAnnotation: Annotation {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private PopUpAnnotationElement popUpElement;

        public PopupAnnotation(Doc doc, XRect rect, int parentID) : base(doc, am.bkj(1513025325)) {
            this.SetPopUpElement(new PopUpAnnotationElement(AnnotationElement.Object));
            PopUpElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
            // A parentID of zero leaves the parent entry null; any other value is looked up in the
            // soup.
            PopUpElement.EntryParent = parentID != 0 ? new AnnotationElement(this.Soup[parentID]) : null;
            PopUpElement.EntryOpen = true;
        }

        internal PopupAnnotation(Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
            this.SetPopUpElement(new PopUpAnnotationElement(this));
        }

        public PopUpAnnotationElement PopUpElement {
            get { return this.popUpElement; }
        }

        private void SetPopUpElement(PopUpAnnotationElement element) {
            this.popUpElement = element;
        }
    }
}
