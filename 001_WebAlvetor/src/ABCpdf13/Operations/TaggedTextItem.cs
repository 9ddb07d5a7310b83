/*
 * Base for tagged content items, with an Mcid defaulting to -1 and an optional custom tag;
 * PageOrXObjectID returns XObjectID unless it is zero, otherwise PageID.
 */
namespace WebAlvetor.ABCpdf13.Operations
{
    internal abstract class TaggedTextItem
    {
        public int Mcid = -1;
        public string CustomTag;
        public abstract int PageID { get; }
        public abstract int StreamID { get; }
        public abstract int XObjectID { get; }

        protected TaggedTextItem() { }

        public int PageOrXObjectID { get { int x = XObjectID; return x == 0 ? PageID : x; } }
    }
}
