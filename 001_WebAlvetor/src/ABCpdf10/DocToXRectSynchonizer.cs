/*
 * Keeps an XRect and an info entry of a document object in step. UpdateDocFromXRect writes the
 * rect's string form into the object's info under path. UpdateXRectFromDoc reads that entry back
 * into the rect, walking up the parent chain when the object has none. The syncEnabled flag is
 * cleared while reading, so any UpdateDocFromXRect call made during that time returns without
 * writing.
 */
using System;
using WebAlvetor.ABCpdf10.Objects;

namespace WebAlvetor.ABCpdf10
{
	internal class DocToXRectSynchonizer
	{
		private IndirectObject indirectObject;
		private string path;
		private string parentPath;
		private bool syncEnabled;

		public DocToXRectSynchonizer(IndirectObject io, string path, string parent)
		{
			indirectObject = io;
			this.path = path;
			parentPath = parent;
			syncEnabled = true;
		}

		public XRect UpdateDocFromXRect(XRect rect)
		{
			// The flag is false only while UpdateXRectFromDoc runs, so the rect is passed straight
			// through then.
			if (!syncEnabled)
			{
				return rect;
			}
			// With no object or no document there is nowhere to store the rect, and it is returned
			// unchanged.
			Doc doc = ((indirectObject == null) ? null : indirectObject.Doc);
			if (doc == null)
			{
				return rect;
			}
			if (rect != null)
			{
				doc.SetInfo(indirectObject.ID, path + am.bkj(1512967645), rect.String);
			}
			else
			{
				doc.SetInfo(indirectObject.ID, path + am.bkj(1512967593), string.Empty);
			}
			return rect;
		}

		public XRect UpdateXRectFromDoc(XRect rect)
		{
			Doc doc = ((indirectObject == null) ? null : indirectObject.Doc);
			if (rect == null || doc == null)
			{
				return null;
			}
			int num = indirectObject.ID;
			try
			{
				syncEnabled = false;
				// Checks the object itself, then up to 98 ancestors reached through the parentPath
				// entry. The first non-empty value wins.
				for (int i = 1; i < 100; i++)
				{
					string info = doc.GetInfo(num, path + am.bkj(1512967588));
					if (info.Length > 0)
					{
						rect.mRect.String = info;
						break;
					}
					// With no parentPath, or a zero parent ID, num becomes 0 and the search ends
					// with nothing found.
					num = ((parentPath != null) ? doc.GetInfoInt(num, parentPath + am.bkj(1512967601)) : 0);
					if (num == 0)
					{
						break;
					}
				}
				// A zero num means no value was found: the rect is zeroed and null is returned. If
				// the 99-step limit is hit first, num stays non-zero and the rect comes back
				// unchanged.
				if (num == 0)
				{
					rect.SetRect(0.0, 0.0, 0.0, 0.0);
				}
			}
			finally
			{
				// Restoring the flag here keeps writes working even if a GetInfo call throws.
				syncEnabled = true;
			}
			GC.KeepAlive(rect);
			if (num == 0)
			{
				return null;
			}
			return rect;
		}
	}
}
