/*
 * Records one image drawn on a page as a tagged text item: the page, the content stream that drew
 * it, its marked-content ID, the pixmap, its alternate text and its rectangle.
 */
namespace WebAlvetor.ABCpdf12.Operations
{
    using WebAlvetor.ABCpdf12;
    using WebAlvetor.ABCpdf12.Objects;

    internal sealed class DrawImageOperator : TaggedTextItem
    {
        private int mPageID = 0;
        private int mStreamID = 0;
        private int mXObjectID = 0;

        public PixMap PixMap;
        public string Alt;
        public XRect Rect;

        private DrawImageOperator() {}
        public DrawImageOperator(Doc doc, int pageID, int streamID, int mcid, PixMap pixmap, string alt, XRect rect)
        {  
            mPageID = pageID;
            mStreamID = streamID;
            // The XObject ID copies the stream ID only when that stream is a form XObject; for any
            // other stream it stays 0.
            mXObjectID = TagUtils.IsFormXObject(doc, mStreamID) ? mStreamID : 0;
            // Mcid is the inherited marked-content ID, set here from the caller's value.
            Mcid = mcid;
            PixMap = pixmap;
            Alt = alt;
            Rect = rect;
        }

        public override int PageID { get { return mPageID; } }
        public override int StreamID { get { return mStreamID; } }
        public override int XObjectID { get { return mXObjectID; } }
    }
}
