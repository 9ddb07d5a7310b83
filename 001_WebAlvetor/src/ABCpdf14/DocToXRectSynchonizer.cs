/*
 * Keeps an XRect and the Rect entry at a path on an indirect object's Doc in step: one method
 * writes the rect's string into the doc, and the other reads it back, climbing Parent links when
 * the object has no Rect of its own.
 */
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14
{
	internal class DocToXRectSynchonizer
	{
		private IndirectObject mDocToXRectIO;
		private string mDocToXRectPath;
		private string mDocToXRectParent;
		private bool mAllowUpdateFromDoc;

		public DocToXRectSynchonizer(IndirectObject io, string path, string parent)
		{
			mDocToXRectIO = io;
			mDocToXRectPath = path;
			mDocToXRectParent = parent;
			mAllowUpdateFromDoc = true;
		}

		public XRect UpdateDocFromXRect(XRect rect)
		{
			if (!mAllowUpdateFromDoc)
			{
				return rect;
			}
			Doc doc = mDocToXRectIO != null ? mDocToXRectIO.Doc : null;
			if (doc == null)
			{
				return rect;
			}
			if (rect != null)
			{
				doc.SetInfo(mDocToXRectIO.ID, $"{mDocToXRectPath}/{"Rect"}", rect.String);
			}
			else
			{
				doc.SetInfo(mDocToXRectIO.ID, $"{mDocToXRectPath}/{"Rect"}", string.Empty);
			}
			return rect;
		}

		public XRect UpdateXRectFromDoc(XRect rect)
		{
			Doc doc = mDocToXRectIO != null ? mDocToXRectIO.Doc : null;
			if (rect == null || doc == null)
			{
				return null;
			}
			int objectId = mDocToXRectIO.ID;
			try
			{
				// While this is false, UpdateDocFromXRect returns without writing, so any call
				// made while the rect is being loaded leaves the doc unchanged.
				mAllowUpdateFromDoc = false;
				string rectString = string.Empty;
				for (int i = 1; i < 100; i++)
				{
					rectString = doc.GetInfo(objectId, $"{mDocToXRectPath}/{"Rect"}");
					if (rectString.Length > 0)
					{
						rect.mRect.String = rectString;
						break;
					}
					// With no parent path, or at the top of the chain, the id becomes 0 and the
					// search ends.
					objectId = ((mDocToXRectParent != null) ? doc.GetInfoInt(objectId, $"{mDocToXRectParent}/{"Parent"}") : 0);
					if (objectId == 0)
					{
						break;
					}
				}
				// An id of 0 means no object in the chain had a Rect, so the rect is zeroed and
				// null is returned.
				if (objectId == 0)
				{
					rect.SetRect(0.0, 0.0, 0.0, 0.0);
				}
			}
			finally
			{
				mAllowUpdateFromDoc = true;
			}
			System.GC.KeepAlive(rect);
			if (objectId == 0)
			{
				return null;
			}
			return rect;
		}
	}
}
