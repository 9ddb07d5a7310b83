using System;

namespace WebAlvetor.ABCpdf11
{
    /// <summary>
    /// This class helps to
    /// sync doc.XRect with
    /// XRect elements.
    /// </summary>
    internal class DocToXRectSynchonizer
    {   
        /// <summary>
        /// The synchroniser starts enabled, so writes from the rectangle reach the document until a
        /// read disables them.
        /// </summary>
        public DocToXRectSynchonizer(WebAlvetor.ABCpdf11.Objects.IndirectObject io, string path, string parent)
        {
            mObject = io;
            mPath = path;
            mParent = parent;
            mEnabled = true;
        }
        /// <summary>
        /// Stores the value of the XRect
        /// in the info of the underlying
        /// indirect object.
        /// </summary>
        public XRect UpdateDocFromXRect(XRect rect)
        {
            //if synchronisation is disabled
            //we cannot do any updating
            //at this time
            if (!mEnabled)
            {
                // The rectangle is returned unchanged, so a caller can chain through this even
                // while a read is in progress.
                return rect;
            }
            //get access to the doc
            Doc doc = mObject?.Doc;
            if (doc == null)
            {
                // Without an indirect object or document there is nowhere to store the value, so
                // the rectangle passes through untouched.
                return rect;
            }
            //if there is a rect we store its value
            //otherwise we clear the entry
            if (rect != null)
            {
                // The rectangle's string form is written to the object's info, so a later read
                // through the same path reproduces it.
                doc.SetInfo(mObject.ID, mPath + am.bkj(1512967645), rect.String);
            }
            else
            {
                // A null rectangle clears the entry by storing an empty string, which the read
                // treats as not found.
                doc.SetInfo(mObject.ID, mPath + am.bkj(1512967593), string.Empty);
            }
            return rect;
        }
        /// <summary>
        /// Reads the value stored in the info
        /// of the underlying indirect object, or
        /// of its parents, into the XRect.
        /// </summary>
        public XRect UpdateXRectFromDoc(XRect rect)
        {
            //get access to the doc
            Doc doc = mObject?.Doc;
            //if there is not doc or rect
            //we cannot do any updating
            if (rect == null || doc == null)
            {
                return null;
            }
            //start with the id of the
            //underlying indirect object
            int num = mObject.ID;
            // Writes are disabled while reading so that assigning the found value to the rectangle
            // does not trigger a write back to the document.
            try
            {
                //disable XRect to Info dictionary entries
                //synchonisation, because we are going to 
                //be getting and setting ourselves
                mEnabled = false;
                //get the value of the doc
                string value = string.Empty;
                //we need to search until we find it
                //but in some cases it will never be found - so
                //not to have an unbounded loop, specify a maximum
                //of 100 lookups
                for (int i = 1; i < 100; i++)
                {
                    //string which holds the value to find
                    value = doc.GetInfo(num, mPath + am.bkj(1512967588));
                    //evaluate
                    if (value.Length > 0)
                    {
                        //ok found it
                        rect.mRect.String = value;
                        // The first non-empty value wins, so a value on the object itself shadows
                        // any value on its parents.
                        break;
                    }
                    else
                    {
                        //couldn't find it so search in the allowed parent
                        num = mParent == null ? 0 : doc.GetInfoInt(num, mParent + am.bkj(1512967601));
                        //if no parent at all we know that we will not find
                        //so we can stop
                        if (num == 0)
                        {
                            // A zero ID marks the end of the parent chain; it is also the signal,
                            // after the loop, that nothing was found.
                            break;
                        }
                    }
                }
                //if nothing was found we skipped
                //the assignment so we need to manually
                //blank the rectangle
                if (num == 0)
                {
                    // The rectangle is zeroed so it does not keep a stale value when no object in
                    // the chain holds one.
                    rect.SetRect(0, 0, 0, 0);
                }
            }
            finally
            {
                // Re-enabling in finally keeps synchronisation working even if a document lookup
                // throws.
                mEnabled = true;
            }
            // Keeps the rectangle reachable until the read has finished with it.
            GC.KeepAlive(rect);
            //if we found the right indirect object
            //we return the rect otherwise
            //we return null
            return num == 0 ? null : rect;
        }
        /// <summary>
        /// The object whose info holds the value and whose parent links are followed.
        /// </summary>
        private WebAlvetor.ABCpdf11.Objects.IndirectObject mObject;
        private string mPath;
        /// <summary>
        /// When null, only the object itself is searched and no parent is followed.
        /// </summary>
        private string mParent;
        /// <summary>
        /// False only during a read, so that read and write do not feed into each other.
        /// </summary>
        private bool mEnabled;
    }
}
