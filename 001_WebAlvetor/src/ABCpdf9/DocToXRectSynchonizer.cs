/*
 * Loads an XRect from a document entry on an indirect object, looking up a chain of parent objects
 * when that object holds no entry.
 */
using System;
using WebAlvetor.ABCpdf9.Objects;
#pragma warning disable 1591

namespace WebAlvetor.ABCpdf9
{
	internal class DocToXRectSynchonizer
	{
		private IndirectObject mObject;
		private string mPath;
		private string mParent;
		public DocToXRectSynchonizer(IndirectObject io, string path, string parent)
		{
			this.mObject = io;
			this.mPath = path;
			this.mParent = parent;
		}

		public XRect UpdateDocFromXRect(XRect rect)
		{
			return rect;
		}

		public XRect UpdateXRectFromDoc(XRect rect)
		{
			Doc document = (this.mObject != null) ? this.mObject.Doc : null;
			if (rect == null || document == null)
			{
				return null;
			}
			int num = this.mObject.ID;
			string str = string.Empty;
			// Tries at most 99 objects; an empty entry under mPath moves num to the ID stored
			// under mParent.
			for (int i = 1; i < 100; i++)
			{
				str = document.GetInfo(num, this.mPath + (StringTable.Get(1512967588)));
				if (str.Length > 0)
				{
					rect.mRect.String = str;
					break;
				}
				num = (this.mParent != null) ? document.GetInfoInt(num, this.mParent + (StringTable.Get(1512967601))) : 0;
				if (num == 0)
				{
					break;
				}
			}
			// Zero means the parent chain ran out, so the rect is zeroed and null is returned.
			if (num == 0)
			{
				rect.SetRect(0.0, 0.0, 0.0, 0.0);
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
#pragma warning restore 1591
