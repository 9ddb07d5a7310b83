/*
 * Records an annotation to draw on a page as a tagged item, with alt text and a target rectangle.
 * It ties to a page only: stream and XObject IDs are reported as 0.
 */
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Operations {
    sealed class DrawAnnotationOperator : TaggedTextItem {

        int pageID;
        public Annotation Annotation;
        public string Alt;
        public XRect Rect;

        DrawAnnotationOperator() { }

        public DrawAnnotationOperator(Doc doc, int pageID, Annotation annot, string alt, XRect rect) {
            this.pageID = pageID;
            Annotation = annot;
            Alt = alt;
            Rect = rect;

        }

        public override int PageID => pageID;
        public override int StreamID => 0;
        public override int XObjectID => 0;
    }

}
