/*
 * Records an annotation to be tagged on a page, along with its alternate text and rectangle, as a
 * TaggedTextItem. It is tied to the page alone, since StreamID and XObjectID always return 0.
 */
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Internal;
using WebAlvetor.ABCpdf13.Operations;

namespace WebAlvetor.ABCpdf13.Operations
{
    sealed class DrawAnnotationOperator : TaggedTextItem
    {
        private int mPageID;

        public Annotation Annotation;
        public string Alt;
        public XRect Rect;

        DrawAnnotationOperator() { }

        public DrawAnnotationOperator(Doc doc, int pageID, Annotation annot, string alt, XRect rect)
        {
            mPageID = pageID;
            Annotation = annot;
            Alt = alt;
            Rect = rect;
        }

        public override int PageID
        {
            get { return mPageID; }
        }

        public override int StreamID
        {
            get { return 0; }
        }

        public override int XObjectID
        {
            get { return 0; }
        }
    }
}
