/*
 * Records one image drawn on a page as a tagged item: its pixmap, alt text, rectangle,
 * marked-content ID, and the page and content stream it was drawn in.
 */
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Operations {
    sealed class DrawImageOperator : TaggedTextItem {

        int pageID, streamID, xobjectID;
        public PixMap PixMap;

        public string Alt;
        public XRect Rect;

        DrawImageOperator() { }

        public DrawImageOperator(Doc doc, int pageID, int streamID, int mcid, PixMap pixmap, string alt, XRect rect) {
            this.pageID = pageID;
            this.streamID = streamID;
            // XObjectID repeats the stream ID only when TagUtils identifies that stream as a form
            // XObject. A page content stream gives 0.
            xobjectID = TagUtils.IsFormXObject(doc, this.streamID) ? this.streamID : 0;
            this.Mcid = mcid;
            this.PixMap = pixmap;
            this.Alt = alt;
            this.Rect = rect;
        }

        public override int PageID => pageID;
        public override int StreamID => streamID;
        public override int XObjectID => xobjectID;
    }
}
