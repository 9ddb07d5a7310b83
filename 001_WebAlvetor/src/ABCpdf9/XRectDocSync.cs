/*
 * Passes XRect changes to an optional synchronizer, which pushes values to the document or pulls
 * them back; with no synchronizer, each method returns null.
 */
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf9 {

	public partial class XRect {

		internal XRect UpdateXRectFromDoc() {
			if (mSync == null) return null;
			return mSync.UpdateXRectFromDoc(this);
		}

		private XRect SyncDoc() {
			if (mSync == null) return null;
			return mSync.UpdateDocFromXRect(this);
		}

		internal XRect UpdateDocFromXRect(XRect rect) {
			// This rectangle takes rect's values even without a synchronizer; the synchronizer
			// then gets rect, not this.
			if (rect != null) DirectRect.SetRect(rect.DirectRect);
			if (mSync == null) return null;
			return mSync.UpdateDocFromXRect(rect);
		}
	}
}
