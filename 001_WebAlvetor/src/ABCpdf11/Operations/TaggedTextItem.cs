/*
 * Base for content-stream items with an optional custom tag and a marked-content id defaulting to
 * -1; PageOrXObjectID gives the XObject id, or the page id when that is 0.
 */
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf11.Operations {
	internal abstract class TaggedTextItem {
		public string CustomTag;
		public int Mcid = -1;

		protected TaggedTextItem() {
		}

		public int PageOrXObjectID {
			get {
				int xObjectID = XObjectID;
				return xObjectID == 0 ? PageID : xObjectID;
			}
		}

		public abstract int PageID { get; }

		public abstract int StreamID { get; }

		public abstract int XObjectID { get; }
	}
}
