/*
 * Keeps an XRect in step with a string property on one document object. Writes store the
 * rectangle's string in the object's info. Reads load it back, following an integer-id link to
 * another object when the entry is empty. A flag blocks writes while a read is running.
 */
using System;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13
{
	// ==============================================================================

	internal class DocToXRectSynchonizer
	{
		// ==============================================================================

		private IndirectObject mIO;
		private string mProperty;
		private string mSiblingProperty;
		/// <summary>
		/// This is true except during UpdateXRectFromDoc; while it is false, UpdateDocFromXRect
		/// returns without writing.
		/// </summary>
		private bool mNoSendUpdate;

		// ==============================================================================

		public DocToXRectSynchonizer(IndirectObject io, String path, String parent)
		{
			mIO = io;
			mProperty = path;
			mSiblingProperty = parent;
			mNoSendUpdate = true;
		}

		// ==============================================================================

		public XRect UpdateDocFromXRect(XRect rect)
		{
			if (!mNoSendUpdate) { return rect; }

			var doc = mIO != null ? mIO.Doc : null;
			if (doc == null) { return rect; }
			// A null rectangle is stored as an empty string, which a later read treats as not
			// found.
			if (rect != null)
				doc.SetInfo(mIO.ID, mProperty + am.bkj(1512967645), rect.String);
			else
				doc.SetInfo(mIO.ID, mProperty + am.bkj(1512967593), string.Empty);
			return rect;
		}

		// ==============================================================================

		public XRect UpdateXRectFromDoc(XRect rect)
		{
			var doc = mIO != null ? mIO.Doc : null;
			if (rect == null || doc == null) { return null; }

			var id = mIO.ID;
			try
			{
				mNoSendUpdate = false;
				var found = string.Empty;
				// The loop follows at most 99 links. If no link property was given or the id reads
				// 0, the walk ends, the rectangle is zeroed and null is returned.
				for (var i = 1; i < 100; ++i)
				{
					found = doc.GetInfo(id, mProperty + am.bkj(1512967588));
					if (found.Length > 0)
					{
						rect.mRect.String = found;
						break;
					}

					id = mSiblingProperty != null ? doc.GetInfoInt(id, mSiblingProperty + am.bkj(1512967601)) : 0;
					if (id == 0) { break; }
				}
				if (id == 0) { rect.SetRect(0, 0, 0, 0); }
			}
			finally
			{
				mNoSendUpdate = true;
			}
			GC.KeepAlive(rect);
			return id != 0 ? rect : null;
		}
	}
}
