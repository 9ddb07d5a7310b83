/*
 * Represents an outline item that is also a mutable list of its child items, backed by a native
 * object that holds the real outline tree. The children are cached in mKids, which Refresh fills
 * lazily from the native list of child IDs the first time any list member runs. Each change first
 * goes to the native object (Insert, Attach, Detach or a document Delete), and then the cached
 * array is rebuilt one longer or one shorter with Array.Copy. Adopt moves an existing item from
 * its current parent to the end of this one, and BookmarkEnumerator walks the cache by index while
 * checking that Count has not changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf7.Objects
{
    /// <summary>
    /// ArrayEnumerator is a strongly typed enumerator for a Bookmark collection.
    /// </summary>
    internal sealed class BookmarkEnumerator : IEnumerator<Bookmark>, IEnumerator, IDisposable
    {
        /// <summary>
        /// The bookmark whose children are walked; it is read by index on each MoveNext.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Bookmark mCol;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int mCurrent;
        /// <summary>
        /// Child count taken at construction. MoveNext compares it with the live Count, so adding
        /// or removing children during a walk throws instead of skipping or repeating items.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int mCount;
        /// <summary>
        /// The item MoveNext last produced, or null before the first step, after the end and after
        /// Reset.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Bookmark mValue;

        public BookmarkEnumerator(Bookmark col)
        {
            mCol = col;
            // Starts one before the first child, so the first MoveNext lands on index 0.
            mCurrent = -1;
            mCount = mCol.Count;
            mValue = null;
        }

        /// <summary>
        /// The enumerator holds no resources, so disposing it does nothing.
        /// </summary>
        void System.IDisposable.Dispose() { }

        public Bookmark Current
        {
            get
            {
                // Throws whenever no item is current, which also covers a child slot that is
                // itself null.
                if (mValue == null) throw new InvalidOperationException();
                return mValue;
            }
        }

        object System.Collections.IEnumerator.Current
        {
            get { return Current; }
        }

        public bool MoveNext()
        {
            mCurrent++;
            mValue = null;
            // mValue is cleared before this check, so after a throw Current throws too.
            if (mCount != mCol.Count) throw new InvalidOperationException();
            // For two children the calls return true, true, then false with mCurrent at 2. Further
            // calls keep returning false as mCurrent keeps growing.
            if (mCurrent < 0 || mCurrent >= mCount) return false;
            mValue = mCol[mCurrent];
            return true;
        }

        public void Reset()
        {
            // mCount is not re-read, so after the list has changed, a Reset still leaves the next
            // MoveNext throwing.
            mCurrent = -1;
            mValue = null;
        }
    }

    /// <summary>
    /// Bookmark encapsulates a Bookmark. Its collection methods are ala ADO.NET.
    /// </summary>
    [Category("Component"), Description("A bookmark or outline item.")]
    public class Bookmark : IndirectObject, System.Collections.Generic.IList<Bookmark>, System.Collections.IList
    {
        /// <summary>
        /// Cached child items in display order. It is null until the first Refresh, and its slots
        /// may be null, as Refresh allows.
        /// </summary>
        internal Bookmark[] mKids;
        /// <summary>
        /// Set by Refresh on each child to the bookmark that loaded it. The Parent property reads
        /// the native parent ID instead.
        /// </summary>
        internal Bookmark mParent;

        internal Bookmark(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
        {
        }

        /// <summary>
        /// Builds a new bookmark by parsing the object text that Bootstrap.Request returns. The
        /// result is not yet in any soup; InsertInternal adds it through Insert.
        /// </summary>
        internal static Bookmark Create()
        {
            return (Bookmark)Objects.IndirectObject.FromString(Bootstrap.Request(32));
        }

        /// <summary>
        /// Whether the bookmark appears open or closed.
        /// </summary>
        [Category("Settings"), Description("Whether the bookmark appears open or closed.")]
        public virtual bool Open
        {
            get { return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.Open, 0)); }
            // GC.KeepAlive keeps this wrapper reachable until the native setter has returned.
            set { mIndirectObject.set_PropBool(ObjectMethod.Open, 0, value); System.GC.KeepAlive(this); }
        }

        /// <summary>
        /// The parent of this bookmark.
        /// </summary>
        [Category("Settings"), Description("The parent of this bookmark.")]
        public virtual Bookmark Parent
        {
            // Looks the parent up in the soup by the ID the native object reports, rather than
            // using mParent. With no soup, or when that ID does not resolve to a Bookmark, the
            // result is null.
            get
            {
                if (mObjects != null)
                {
                    return mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0))] as Bookmark;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The destination Page associated with this bookmark.
        /// </summary>
        [Category("Settings"), Description("The destination Page associated with this bookmark.")]
        public virtual Page Page
        {
            get
            {
                if (mObjects != null)
                {
                    return mObjects[PageID] as Page;
                }
                else
                {
                    return null;
                }
            }
            // Null clears the destination by storing page ID 0, the same value that InsertInternal
            // treats as no current page.
            set
            {
                PageID = value != null ? value.ID : 0;
            }
        }

        /// <summary>
        /// The destination Page ID associated with this bookmark.
        /// </summary>
        [Category("Settings"), Description("The destination Page ID associated with this bookmark.")]
        public virtual int PageID
        {
            get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Page, 0)); }
            set { mIndirectObject.set_PropInt32(ObjectMethod.Page, 0, value); System.GC.KeepAlive(this); }
        }

        /// <summary>
        /// The bookmark title to be displayed on screen.
        /// </summary>
        [Category("Settings"), Description("The bookmark title to be displayed on screen.")]
        public virtual string Title
        {
            get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Title, 0)); }
            set { mIndirectObject.set_PropString(ObjectMethod.Title, 0, value); System.GC.KeepAlive(this); }
        }

        /// <summary>
        /// Refresh and reload the document bookmarks.
        /// </summary>
        [Category("Settings"), Description("Refresh and reload the document bookmarks.")]
        public virtual void Refresh()
        {
            // The native Kids value is a string of child IDs, parsed into integers and resolved to
            // Bookmark wrappers in the soup. Each call rebuilds the whole cache from that list.
            string s = mIndirectObject.get_PropString(ObjectMethod.Kids, 0);
            System.GC.KeepAlive(this);
            mKids = MakeArray(Utilities.StringToIntArray(s), mObjects);
            for (int i = 0; i < mKids.Length; i++)
            {
                Bookmark b = mKids[i];
                // Null slots are skipped, so only resolved children get their back reference.
                if (b != null) b.mParent = this;
            }
        }

        /// <summary>
        /// Adopt a specified bookmark.
        /// </summary>
        [Category("Settings"), Description("Adopt a specified bookmark.")]
        public void Adopt(Bookmark value)
        {
            AdoptInternal(value, false);
        }

        /// <summary>
        /// Moves value under this bookmark as its last child. With inSoft true, each failed check
        /// returns quietly instead of throwing a PDFException.
        /// </summary>
        private void AdoptInternal(Bookmark value, bool inSoft)
        {
            // The cache must exist because the new child is appended to it at the end.
            if (mKids == null) Refresh();
            //
            if (value.mObjects != mObjects)
            {
                if (inSoft) return;
                throw PDFException.Create(Bootstrap.Request(2));
            }
            // Adopting itself is a no-op.
            if (ID == value.ID) return;
            //
            int id = value.ID;
            Bookmark thisBookmark = this;
            // Walks up from this bookmark through at most 1000 ancestors. If value is found among
            // them, adopting it would make the tree a cycle, so the call fails. The walk stops at
            // the root, where Parent is null.
            for (int i = 0; i < 1000; i++)
            {
                // check foster parent is not this child
                if (thisBookmark.ID == id)
                {
                    if (inSoft) return;
                    throw PDFException.Create(Bootstrap.Request(3));
                }
                // check next up
                thisBookmark = thisBookmark.Parent;
                if (thisBookmark == null) break;
            }
            // get foster parent
            thisBookmark = value.Parent;
            // A bookmark with no parent cannot be moved, since it must first be taken out of its
            // current parent's list.
            if (thisBookmark == null)
            {
                if (inSoft) return;
                throw PDFException.Create(Bootstrap.Request(4));
            }
            // IndexOf runs Count on the current parent, which loads that parent's cache, so its
            // mKids is non-null below.
            int index = thisBookmark.IndexOf(value);
            if (index < 0)
            {
                if (inSoft) return;
                throw PDFException.Create(Bootstrap.Request(5));
            }
            // Removes value from the current parent's cache. For kids [A, value, C] and index 1, A
            // is copied, then C goes into index 1, giving [A, C].
            Bookmark[] fosterKids = new Bookmark[thisBookmark.mKids.Length - 1];
            Array.Copy(thisBookmark.mKids, 0, fosterKids, 0, index);
            Array.Copy(thisBookmark.mKids, index + 1, fosterKids, index, thisBookmark.mKids.Length - index - 1);
            thisBookmark.mKids = fosterKids;
            // change them over
            value.mIndirectObject.set_PropInt32(ObjectMethod.Detach, 0, 0);
            System.GC.KeepAlive(value);
            // Appends value to this cache: three children become four, with value at index 3.
            Bookmark[] citovyKids = new Bookmark[mKids.Length + 1];
            Array.Copy(mKids, 0, citovyKids, 0, mKids.Length);
            citovyKids[mKids.Length] = value;
            mKids = citovyKids;
            // The native attach takes the child's ID and runs after the local append.
            mIndirectObject.set_PropInt32(ObjectMethod.Attach, 0, value.ID);
            System.GC.KeepAlive(this);
        }

		// IList implementation
        /// <summary>
        /// The number of Bookmarks in the collection.
        /// </summary>
        [Category("Settings"), Description("The number of Bookmarks in the collection.")]
        public int Count
        {
            get
            {
                // Count first loads the cache, so on a fresh bookmark it reads the children
                // natively.
                if (mKids == null) Refresh();
                return mKids.Length;
            }
        }

        /// <summary>
        /// Copies the Bookmarks into an array.
        /// </summary>
        [Category("Settings"), Description("Copies the Bookmarks into an array.")]
        public void CopyTo(Bookmark[] array, int index)
        {
            if (mKids == null) Refresh();
            // e equals mKids.Length. array.SetValue throws if the target array runs out before all
            // children are copied.
            int e = Count;
            for (int i = 0; i < e; i++)
            {
                array.SetValue(mKids[i], index);
                index++;
            }
        }

        /// <summary>
        /// Gets or sets the Bookmark at the specified index.
        /// </summary>
        [Category("Settings"), Description("Gets or sets the Bookmark at the specified index.")]
        public Bookmark this[int index]
        {
            get
            {
                if (mKids == null) Refresh();
                if (index < 0 || index >= mKids.Length) throw new ArgumentOutOfRangeException(Bootstrap.Request(39));
                return mKids[index];
            }
            set
            {
                if (mKids == null) Refresh();
                if (index < 0 || index >= mKids.Length) throw new ArgumentOutOfRangeException(Bootstrap.Request(38));
                // The setter replaces: the new item is inserted and the old one, now at index+1,
                // is removed. The same item set again stays where it is.
                if (mKids[index] != null && mKids[index].Equals(value)) return;
                // Replacing also deletes the old item through RemoveAt. For [A, B, C], setting
                // index 1 to D gives [A, D, B, C] and then [A, D, C], and B is deleted when the
                // soup has a document.
                Insert(index, value);
                RemoveAt(index + 1);
            }
        }

        /// <summary>
        /// Add a Bookmark to the end of the list.
        /// </summary>
        [Category("Settings"), Description("Add a Bookmark to the end of the list.")]
        public int Add(Bookmark value)
        {
            if (mKids == null) Refresh();
            Insert(mKids.Length, value);
            // After the append the new item is in the last slot: with three children it goes in at
            // 3, the length becomes 4, and 3 is returned.
            return mKids.Length - 1;
        }

        /// <summary>
        /// Add a Bookmark to the end of the list.
        /// </summary>
        [Category("Settings"), Description("Add a Bookmark to the end of the list.")]
        public int Add(string value)
        {
            if (mKids == null) Refresh();
            Insert(mKids.Length, value);
            return mKids.Length - 1;
        }

        /// <summary>
        /// Removes all child Bookmarks.
        /// </summary>
        [Category("Settings"), Description("Removes all child Bookmarks.")]
        public void Clear()
        {
            if (mKids == null) Refresh();
            // The length is read once because each RemoveAt(0) shrinks mKids. With no document in
            // the soup, RemoveAt changes nothing and the children stay.
            int l = mKids.Length;
            for (int i = 0; i < l; i++)
            {
                RemoveAt(0);
            }
        }

        /// <summary>
        /// Determines whether the array contains a specific Bookmark.
        /// </summary>
        [Category("Settings"), Description("Determines whether the array contains a specific Bookmark.")]
        public bool Contains(Bookmark value)
        {
            return IndexOf(value) >= 0;
        }

        /// <summary>
        /// Determines the index of a specific Bookmark.
        /// </summary>
        [Category("Settings"), Description("Determines the index of a specific Bookmark.")]
        public int IndexOf(Bookmark value)
        {
            // Null gives -1 without loading the cache. Children are compared with Equals through
            // the indexer, so the first equal child wins.
            if (value != null)
            {
                int e = Count;
                for (int i = 0; i < e; i++)
                {
                    if (this[i].Equals(value)) return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Determines the index of a specific Bookmark.
        /// </summary>
        [Category("Settings"), Description("Determines the index of a specific Bookmark.")]
        public int IndexOf(string value)
        {
            if (value != null)
            {
                int e = Count;
                for (int i = 0; i < e; i++)
                {
                    // Titles are matched with string equality, which is ordinal and
                    // case-sensitive; the first child with that title wins.
                    if (this[i].Title == value) return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Inserts a Bookmark into the list at the specified position.
        /// </summary>
        [Category("Settings"), Description("Inserts a Bookmark into the list at the specified position.")]
        public void Insert(int index, Bookmark value)
        {
            if (mKids == null) Refresh();
            // index may equal the length, which appends.
            if (index < 0 || index > mKids.Length) throw new ArgumentOutOfRangeException(Bootstrap.Request(36));
            // add if need be
            value = (Bookmark)mObjects[mObjects.Add(value)];
            // just ask C++ to do it
            mIndirectObject.set_PropInt32(ObjectMethod.Insert, index, value.ID); // do this first
            // update local kids
            Bookmark[] newKids = new Bookmark[mKids.Length + 1];
            // For [A, B] and index 1, A is copied, value is put at 1, then B goes to 2, giving [A,
            // value, B].
            Array.Copy(mKids, 0, newKids, 0, index);
            newKids[index] = value;
            Array.Copy(mKids, index, newKids, index + 1, mKids.Length - index);
            // The native insert above runs before the cache is touched, so if it throws, the cache
            // still matches the native list.
            mKids = newKids;
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Inserts a Bookmark into the list at the specified position.
        /// </summary>
        [Category("Settings"), Description("Inserts a Bookmark into the list at the specified position.")]
        public void Insert(int index, string value)
        {
            InsertInternal(index, value);
        }

        private Bookmark InsertInternal(int index, string value)
        {
            if (mKids == null) Refresh();
            if (index < 0 || index > mKids.Length) throw new ArgumentOutOfRangeException(Bootstrap.Request(35));
            Bookmark v = Create();
            Insert(index, v);
            v.Title = value;
            //
            if (mObjects != null && mObjects.Doc != null)
            {
                // The document's current page becomes the destination. A page of zero leaves the
                // destination unset, so a bookmark made with no current page has no target.
                int temp = mObjects.Doc.Page;
                if (temp != 0) v.PageID = temp;
            }
            return v;
        }

        /// <summary>
        /// Removes a Bookmark.
        /// </summary>
        [Category("Settings"), Description("Removes a Bookmark.")]
        public bool Remove(Bookmark value)
        {
            int index = IndexOf(value);
            // Returns false rather than throwing when value is null or is not a child.
            if (index < 0) return false;
            RemoveAt(index);
            return true;
        }

        /// <summary>
        /// Removes a Bookmark at a specified position.
        /// </summary>
        [Category("Settings"), Description("Removes a Bookmark at a specified position.")]
        public void RemoveAt(int index)
        {
            if (mKids == null) Refresh();
            if (index < 0 || index >= mKids.Length) throw new ArgumentOutOfRangeException(Bootstrap.Request(34));
            // The child is deleted and the cache shortened only when the soup has a document;
            // otherwise the call leaves both unchanged.
            if (mObjects != null && mObjects.Doc != null)
            {
                Bookmark value = this[index];
                // The child is deleted from the whole document by its ID, not just unlinked,
                // before the cache drops it.
                if (value != null) mObjects.Doc.Delete(value.ID);
                Bookmark[] newKids = new Bookmark[mKids.Length - 1];
                Array.Copy(mKids, 0, newKids, 0, index);
                Array.Copy(mKids, index + 1, newKids, index, mKids.Length - index - 1);
                mKids = newKids;
            }
        }

        /// <summary>
        /// Gets an enumerator for the Collection.
        /// </summary>
        [Category("Settings"), Description("Gets an enumerator for the Collection.")]
        public System.Collections.Generic.IEnumerator<Bookmark> GetEnumerator()
        {
            // Each call gives a new enumerator, which snapshots Count at that moment.
            return new BookmarkEnumerator(this);
        }

        // ICollection<Bookmark> implementation
        bool System.Collections.Generic.ICollection<Bookmark>.IsReadOnly { get { return false; } }
        void System.Collections.Generic.ICollection<Bookmark>.Add(Bookmark value) { Add(value); }

        #region IList implementation

        // IList implementation
        bool System.Collections.IList.IsFixedSize { get { return false; } }
        bool System.Collections.IList.IsReadOnly { get { return false; } }

        object System.Collections.IList.this[int index]
        {
            get { return this[index]; }
            set { this[index] = (Bookmark)value; }
        }

        int System.Collections.IList.Add(object value) { return Add((Bookmark)value); }
        /// <summary>
        /// Objects of another type are not children, so the result is false. A null goes on to the
        /// typed Contains, which returns false.
        /// </summary>
        bool System.Collections.IList.Contains(object value) { if (value != null && !(value is Bookmark)) return false; return Contains((Bookmark)value); }
        int System.Collections.IList.IndexOf(object value) { if (value != null && !(value is Bookmark)) return -1; return IndexOf((Bookmark)value); }
        void System.Collections.IList.Insert(int index, object value) { Insert(index, (Bookmark)value); }
        /// <summary>
        /// Non-Bookmark objects are ignored rather than raising an error.
        /// </summary>
        void System.Collections.IList.Remove(object value) { if (value == null || value is Bookmark) Remove((Bookmark)value); }

        // ICollection implementation
        bool System.Collections.ICollection.IsSynchronized { get { return false; } }
        /// <summary>
        /// The collection itself is the lock object. IsSynchronized is false, so callers that share
        /// it across threads lock it themselves.
        /// </summary>
        object System.Collections.ICollection.SyncRoot { get { return this; } }
        void System.Collections.ICollection.CopyTo(System.Array array, int index)
        {
            // Same copy as the typed CopyTo, but reading through the indexer, which loads the
            // cache on first use.
            int e = Count;
            for (int i = 0; i < e; i++)
            {
                array.SetValue(this[i], index);
                index++;
            }
        }


        #endregion

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }

        /// <summary>
        /// Resolves each ID to a Bookmark wrapper from the soup. Refresh relies on this to build
        /// the cache.
        /// </summary>
        internal static Bookmark[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
            return IndirectObject.MakeArray<Bookmark>(inIDs, inObjects);
        }
    }
}
