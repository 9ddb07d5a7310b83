/*
 * Holds one annotation taken from a page, with its alternate text and rectangle, as a tagged text
 * item tied to a page by ID.
 */
namespace WebAlvetor.ABCpdf12.Operations
{
    using WebAlvetor.ABCpdf12;
    using WebAlvetor.ABCpdf12.Objects;

    internal sealed class DrawAnnotationOperator : TaggedTextItem
    {
        private int mPageID = 0;

        public Annotation Annotation;
        public string Alt;
        public XRect Rect;

        private DrawAnnotationOperator() {}
        public DrawAnnotationOperator(Doc doc, int pageID, Annotation annot, string alt, XRect rect)
        { 
            mPageID = pageID;
            Annotation = annot;
            Alt = alt;
            Rect = rect;
        }

        public override int PageID { get { return mPageID; } }
        /// <summary>
        /// The stream and XObject IDs are fixed at zero here, while the page ID comes from the
        /// constructor.
        /// </summary>
        public override int StreamID { get { return 0; } }
        public override int XObjectID { get { return 0; } }
    }
}
