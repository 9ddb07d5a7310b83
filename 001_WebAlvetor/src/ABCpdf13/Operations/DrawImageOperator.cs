/*
 * Records an image drawn in a page content stream as a TaggedTextItem, along with its
 * marked-content ID, pixmap, alternate text and rectangle.
 */
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Internal;
using WebAlvetor.ABCpdf13.Operations;

namespace WebAlvetor.ABCpdf13.Operations
{
    sealed class DrawImageOperator : TaggedTextItem
    {
        private int mPageID;
        private int mStreamID;
        private int mXObjectID;

        public PixMap PixMap;
        public string Alt;
        public XRect Rect;

        DrawImageOperator() { }

        public DrawImageOperator(Doc doc, int pageID, int streamID, int mcid, PixMap pixmap, string alt, XRect rect)
        {
            mPageID = pageID;
            mStreamID = streamID;
            // XObjectID equals the stream ID only when TagUtils reports that stream to be a form
            // XObject, and it is 0 otherwise.
            mXObjectID = TagUtils.IsFormXObject(doc, mStreamID) ? mStreamID : 0;
            Mcid = mcid;
            PixMap = pixmap;
            Alt = alt;
            Rect = rect;
        }

        public override int PageID
        {
            get { return mPageID; }
        }

        public override int StreamID
        {
            get { return mStreamID; }
        }

        public override int XObjectID
        {
            get { return mXObjectID; }
        }
    }
}
