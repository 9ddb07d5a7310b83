/*
 * Creates a standalone page object in a Doc with the given bounds as its MediaBox and an empty
 * Resources dictionary. It makes that page the Doc's current page and sets the drawing rectangle
 * to those bounds, so later drawing through the Doc lands on it. GetFormXObject then turns what
 * was drawn into a Flate-compressed form XObject.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Operations
{
    [Category("Component")]
    [Description("Operation to for drawing onto a virtual page.")]
    public class VirtualPageOperation
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Doc _doc;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int _page;

        private VirtualPageOperation() { }

        public VirtualPageOperation(Doc doc)
            : this(doc, doc.MediaBox) { }

        /// <summary>
        /// The width and height become a rectangle with its lower-left corner at the origin. For
        /// example, 200 by 100 gives sides 0, 0, 200, 100.
        /// </summary>
        public VirtualPageOperation(Doc doc, double width, double height)
            : this(doc, XRect.FromSides(0, 0, width, height))
        {
        }

        public VirtualPageOperation(Doc doc, XRect rect)
        {
            _doc = doc;
            // The id returned by AddObject is stored as Page. GetFormXObject later uses it to find
            // this page in the object soup.
            Page = _doc.AddObject("<</MediaBox[" + rect.DirectRect.String + "]/Type/Page/Resources<<>>>>");
            _doc.Page = Page;
			_doc.Rect.SetRect(rect);
        }

        public int Page
        {
            get { return _page; }
            private set { _page = value; }
        }

        public FormXObject GetFormXObject()
        {
            Page page = (_doc.ObjectSoup[Page] as Page);
            byte[] data = page.GetContentData();
            FormXObject xobj = new FormXObject(_doc.ObjectSoup);
            xobj.SetData(data);
            xobj.BBox = page.MediaBox;
            // The Resources entry is cloned so that the form XObject does not share its resource
            // atom with the page. If the page has no Resources entry, the XObject is left without
            // one.
            Atom atom = Atom.GetItem(page.Atom, "Resources");
            if (atom != null)
                Atom.SetItem(xobj.Atom, "Resources", atom.Clone());
            xobj.CompressFlate();
            return xobj;
        }
    }
}
