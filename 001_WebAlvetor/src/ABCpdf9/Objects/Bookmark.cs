/*
 * Models one node of the document outline as an editable list of its child bookmarks, implementing
 * the generic and non-generic list interfaces over a cached array, mKids. Refresh fills that cache
 * lazily from the child IDs stored on mIndirectObject, and most list members call it first when
 * mKids is null. Insert, RemoveAt and Adopt each change the document and then rebuild mKids as a
 * new array, so the cache follows the stored children. Adopt moves an existing bookmark under this
 * one, InsertTitle creates a new titled child, and BookmarkEnumerator walks the children but fails
 * if their count changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf9;


namespace WebAlvetor.ABCpdf9.Objects
{
    [Category("Component")]
    [Description("A bookmark or outline item.")]
    public class Bookmark : IndirectObject, IList<Bookmark>, IList, ICollection
    {
        internal Bookmark(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
        {
        }

        /// <summary>
        /// Builds a new, unattached bookmark from a dictionary literal; InsertTitle then inserts it
        /// and sets its title and page.
        /// </summary>
        internal static Bookmark Create()
        {
            return (Bookmark)IndirectObject.FromString("<</count 14 0 R /first 14 0 R /last 14 0 R>>");
        }

        [Category("Settings")]
        [Description("Whether the bookmark appears open or closed.")]
        public virtual bool Open
        {
            get
            {
                return XUtils.KeepAlive(this,
                                        mIndirectObject.get_PropBool(ObjectMethod.Open, 0));
            }

            set
            {
                mIndirectObject.set_PropBool(ObjectMethod.Open, 0, value);

                GC.KeepAlive(this);
            }
        }

        [Category("Settings")]
        [Description("The parent of this bookmark.")]
        public virtual Bookmark Parent
        {
            get
            {
                // Parent is read from the stored parent ID, not from mParent. It resolves to null
                // when there is no soup or when the ID does not name a Bookmark.
                if (mObjects != null)
                {
                    return mObjects[XUtils.KeepAlive(this,
                                                     mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0))] as Bookmark;
                }
                return null;
            }
        }



        [Category("Settings")]
        [Description("The destination Page associated with this bookmark.")]
        public virtual Page Page
        {
            get
            {
                if (mObjects != null)
                {
                    return mObjects[PageID] as Page;
                }

                return null;
            }

            set
            {
                // A null page is stored as page ID 0.
                PageID = (value != null ? value.ID : 0);
            }
        }

        [Category("Settings")]
        [Description("The destination Page ID associated with this bookmark.")]
        public virtual Int32 PageID
        {
            get
            {
                return XUtils.KeepAlive(this,
                                        mIndirectObject.get_PropInt32(ObjectMethod.Page, 0));
            }

            set
            {
                mIndirectObject.set_PropInt32(ObjectMethod.Page, 0, value);

                GC.KeepAlive(this);
            }
        }

        [Category("Settings")]
        [Description("The bookmark title to be displayed on screen.")]
        public virtual String Title
        {
            get
            {
                return XUtils.KeepAlive(this,
                                        mIndirectObject.get_PropString(ObjectMethod.Title, 0));
            }

            set
            {
                mIndirectObject.set_PropString(ObjectMethod.Title, 0, value);

                GC.KeepAlive(this);
            }
        }

        [Category("Settings")]
        [Description("Refresh and reload the document bookmarks.")]
        public virtual void Refresh()
        {
            string data;
            // The children come back as a string of IDs, which is parsed into ints and resolved
            // through the soup; any null entries are skipped when setting each child's mParent
            // back-link.
            data = mIndirectObject.get_PropString(ObjectMethod.Kids, 0);

            GC.KeepAlive(this);
            mKids = MakeArray(Utilities.StringToIntArray(data), mObjects);

            for (int count1 = 0; count1 < mKids.Length; ++count1)
            {
                Bookmark item1 = mKids[count1];
                if (item1 != null) item1.mParent = this;
            }
        }

        [Category("Settings")]
        [Description("Adopt a specified bookmark.")]
        public void Adopt(Bookmark value)
        {
            Adopt(value, false);
        }

        /// <summary>
        /// bQuiet turns every failure into a silent return instead of a PDFException; the public
        /// overload always passes false.
        /// </summary>
        void Adopt(Bookmark value, bool bQuiet)
        {
            if (mKids == null) Refresh();
            // Both bookmarks must share the same object soup, and adopting itself is a no-op.
            if (value.mObjects != mObjects)
            {
                if (bQuiet) return;
                throw PDFException.Create("Invalid bookmark.");
            }
            if (ID == value.ID) return;

            int id = value.ID;
            Bookmark item = this;
            //prevent infinite loop by only going up 1000 levels maximum
            for (int count = 0; count < 1000; ++count)
            {
                // Walks up from this bookmark through Parent. Meeting value's ID means value is
                // this bookmark or one of its ancestors, so adopting it would create a cycle. The
                // walk stops at the root or after 1000 steps.
                if (item.ID == id)
                {
                    if (bQuiet) return;
                    throw PDFException.Create("Circular reference.");
                }
                item = item.Parent;
                if (item == null) break;
            }

            // Value must currently have a parent that lists it as a child. IndexOf goes through
            // Count, which refreshes the old parent's mKids if they are not yet loaded.
            item = value.Parent;
            if (item == null)
            {
                if (bQuiet) return;
                throw PDFException.Create("Invalid bookmark.");
            }
            int nDex = item.IndexOf(value);
            if (nDex < 0)
            {
                if (bQuiet) return;
                throw PDFException.Create("Invalid bookmark.");
            }

            Bookmark[] array1;

            {
                // Removes value from the old parent's cache by copying around nDex. For kids [A,
                // B, C] and nDex 1, the new array is [A, C].
                array1 = new Bookmark[item.mKids.Length - 1];
                Array.Copy(item.mKids, 0, array1, 0, nDex);
                Array.Copy(item.mKids, nDex + 1, array1, nDex, item.mKids.Length - nDex - 1);
                item.mKids = array1;
            }

            // Value is detached from its old place in the document before being attached here, and
            // it is appended to this bookmark's cache as the last child.
            value.mIndirectObject.set_PropInt32(ObjectMethod.Detach, 0, 0);
            GC.KeepAlive(value);
            array1 = new Bookmark[mKids.Length + 1];
            Array.Copy(mKids, 0, array1, 0, mKids.Length);
            array1[mKids.Length] = value;
            mKids = array1;

            // Attach receives value's ID, matching the append to the end of mKids above.
            mIndirectObject.set_PropInt32(ObjectMethod.Attach, 0, value.ID);

            GC.KeepAlive(this);
        }

        [Category("Settings")]
        [Description("The number of Bookmarks in the collection.")]
        public int Count
        {
            get
            {
                if (mKids == null) Refresh();
                return mKids.Length;
            }
        }

        /// <summary>
        /// A read-only view that wraps this list, so reads still go through the same lazy Refresh.
        /// </summary>
        internal ReadOnlyCollection<Bookmark> Items
        {
            get
            {
                return new ReadOnlyCollection<Bookmark>(this);
            }
        }

        [Category("Settings")]
        [Description("Copies the Bookmarks into an array.")]
        public void CopyTo(Bookmark[] array, int index)
        {
            if (mKids == null) Refresh();
            // The target array must hold Count items starting at index; otherwise SetValue throws
            // partway through the copy.
            int count = Count;
            Bookmark item;
            for (int count2 = 0; count2 < count; ++count2)
            {
                item = mKids[count2];
                array.SetValue(item, index);
                ++index;
            }
        }

        [Category("Settings")]
        [Description("Gets or sets the Bookmark at the specified index.")]
        public Bookmark this[int index]
        {
            get
            {
                if (mKids == null) Refresh();
                if (index < 0 || index >= mKids.Length) throw new ArgumentOutOfRangeException();
                return mKids[index];
            }
            set
            {
                if (mKids == null) Refresh();
                if (index < 0 || index >= mKids.Length) throw new ArgumentOutOfRangeException();
                // Inserts the value at index, then removes the item that was previously there. The
                // same item set again stays where it is.
                if (mKids[index] != null && mKids[index].Equals(value)) return;
                // Insert shifts the old item to index + 1, and RemoveAt then deletes it from the
                // document. For [A, B] with index 0 and value X, the list goes to [X, A, B] and
                // then to [X, B].
                Insert(index, value);
                RemoveAt(index + 1);
            }
        }

        [Category("Settings")]
        [Description("Add a Bookmark to the end of the list.")]
        public int Add(Bookmark value)
        {
            if (mKids == null) Refresh();
            Insert(mKids.Length, value);
            // After the insert at the end, the new item sits at the last index, which is returned;
            // for an empty list that index is 0.
            return mKids.Length - 1;

        }

        [Category("Settings")]
        [Description("Add a Bookmark to the end of the list.")]
        public int Add(string value)
        {
            if (mKids == null) Refresh();
            // This string overload creates a new titled bookmark through InsertTitle.
            Insert(mKids.Length, value);
            return mKids.Length - 1;
        }

        [Category("Settings")]
        [Description("Removes all child Bookmarks.")]
        public void Clear()
        {
            if (mKids == null) Refresh();
            int count = mKids.Length;
            // The original count is captured before the loop, and index 0 is removed that many
            // times rather than re-reading the length on each pass.
            for (int count2 = 0; count2 < count; ++count2) RemoveAt(0);
        }


        [Category("Settings")]
        [Description("Determines whether the array contains a specific Bookmark.")]
        public bool Contains(Bookmark value)
        {
            return IndexOf(value) >= 0;
        }

        [Category("Settings")]
        [Description("Determines the index of a specific Bookmark.")]
        public int IndexOf(Bookmark value)
        {
            // Compares each child in order using Equals and returns the first match. A null value
            // returns -1 without loading the children.
            if (value != null)
            {
                int count = Count;
                for (int count2 = 0; count2 < count; ++count2)
                    if (this[count2].Equals(value)) return count2;
            }
            return -1;
        }

        [Category("Settings")]
        [Description("Determines the index of a specific Bookmark.")]
        public int IndexOf(string value)
        {
            // Matches by exact, case-sensitive title and returns the first child with that title,
            // or -1 if none matches.
            if (value != null)
            {
                int count = Count;
                for (int count2 = 0; count2 < count; ++count2)
                    if (this[count2].Title == value) return count2;
            }
            return -1;
        }

        [Category("Settings")]
        [Description("Inserts a Bookmark into the list at the specified position.")]
        public void Insert(int index, Bookmark value)
        {
            if (mKids == null) Refresh();
            // The index may equal Count, which appends the value.
            if (index < 0 || index > mKids.Length) throw new ArgumentOutOfRangeException();

            // Registers value with this soup and continues with the instance the soup returns for
            // the new ID, so the document and the cache both hold the soup's object.
            value = (Bookmark)mObjects[mObjects.Add(value)];

            // The document insert happens before the cache update. mKids then gets value spliced
            // in at index, so [A, B] with index 1 becomes [A, value, B].
            mIndirectObject.set_PropInt32(ObjectMethod.Insert, index, value.ID);

            Bookmark[] array1 = new Bookmark[mKids.Length + 1];
            Array.Copy(mKids, 0, array1, 0, index);
            array1[index] = value;
            Array.Copy(mKids, index, array1, index + 1, mKids.Length - index);
            mKids = array1;

            GC.KeepAlive(this);
        }

        [Category("Settings")]
        [Description("Inserts a Bookmark into the list at the specified position.")]
        public void Insert(int index, String value)
        {
            InsertTitle(index, value);
        }

        private Bookmark InsertTitle(int index, String value)
        {
            if (mKids == null) Refresh();
            if (index < 0 || index > mKids.Length) throw new ArgumentOutOfRangeException();
            // The new bookmark is inserted first so that it belongs to the soup, and only then is
            // it given its title.
            Bookmark toReturn = Bookmark.Create();
            Insert(index, toReturn);
            toReturn.Title = value;
            //will only be set on outlines which are part of this xdoc
            if (mObjects != null && mObjects.Doc != null)
            {
                // When the soup has a document, the document's current page becomes the new
                // bookmark's destination; a page of 0 leaves the destination unset.
                int page = mObjects.Doc.Page;
                if (page != 0) toReturn.PageID = page;
            }
            return toReturn;
        }

        [Category("Settings")]
        [Description("Removes a Bookmark.")]
        public bool Remove(Bookmark value)
        {
            int nDex = IndexOf(value);
            if (nDex < 0) return false;
            RemoveAt(nDex);
            return true;
        }

        [Category("Settings")]
        [Description("Removes a Bookmark at a specified position.")]
        public void RemoveAt(int index)
        {
            if (mKids == null) Refresh();
            if (index < 0 || index >= mKids.Length) throw new ArgumentOutOfRangeException();
            // The child is deleted from the document and dropped from mKids only when the soup has
            // a document.
            if (mObjects != null && mObjects.Doc != null)
            {
                Bookmark value = this[index];
                if (value != null) mObjects.Doc.Delete(value.ID);

                Bookmark[] array = new Bookmark[mKids.Length - 1];
                Array.Copy(mKids, 0, array, 0, index);
                Array.Copy(mKids, index + 1, array, index, mKids.Length - index - 1);
                mKids = array;
            }
        }

        [Category("Settings")]
        [Description("Gets an enumerator for the Collection.")]
        public IEnumerator<Bookmark> GetEnumerator()
        {
            // The enumerator records Count when it is created and fails if the count changes
            // during iteration.
            return new BookmarkEnumerator(this);
        }



        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool ICollection<Bookmark>.IsReadOnly
        {
            get
            {
                return false;
            }
        }

        void ICollection<Bookmark>.Add(Bookmark value)
        {
            Add(value);
        }



        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool IList.IsFixedSize
        {
            get
            {
                return false;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool IList.IsReadOnly
        {
            get
            {
                return false;
            }
        }

        object IList.this[int index]
        {
            get
            {
                return this[index];
            }

            set
            {
                this[index] = (Bookmark)value;
            }
        }

        int IList.Add(object value)
        {
            return Add((Bookmark)value);
        }

        bool IList.Contains(object value)
        {
            // A non-Bookmark value is never contained. A null value is passed on and yields false
            // through IndexOf.
            if (value != null && !(value is Bookmark)) return false;
            return Contains((Bookmark)value);
        }

        int IList.IndexOf(object value)
        {
            if (value != null && !(value is Bookmark)) return -1;
            return IndexOf((Bookmark)value);
        }

        void IList.Insert(int index, object value)
        {
            Insert(index, (Bookmark)value);
        }

        void IList.Remove(object value)
        {
            // Values that are not Bookmarks are ignored rather than raising an error.
            if (value == null || value is Bookmark) Remove((Bookmark)value);
            return;
        }



        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool ICollection.IsSynchronized
        {
            get
            {
                return false;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        object ICollection.SyncRoot
        {
            get
            {
                // SyncRoot is the bookmark itself, and IsSynchronized is false, so callers that
                // need locking must lock on it themselves.
                return this;
            }
        }

        /// <summary>
        /// Unlike the generic CopyTo, this version reads through the indexer, which refreshes and
        /// range-checks each item.
        /// </summary>
        void ICollection.CopyTo(Array array, int index)
        {
            int count = Count;
            Bookmark item;
            for (int count2 = 0; count2 < count; ++count2)
            {
                item = this[count2];
                array.SetValue(item, index);
                ++index;
            }
        }



        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal static Bookmark[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
            return IndirectObject.MakeArray<Bookmark>(inIDs, inObjects);
        }


        /// <summary>
        /// Cached child array. Null means the children have not been loaded yet, and Refresh fills
        /// it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Bookmark[] mKids = null;

        /// <summary>
        /// Back-link that Refresh sets on each loaded child; the Parent property reads the stored
        /// parent ID instead.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Bookmark mParent = null;
    }

    /// <summary>
    /// Forward-only enumerator over a bookmark's children that captures the child count when it is
    /// created.
    /// </summary>
    internal sealed class BookmarkEnumerator : IEnumerator<Bookmark>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Bookmark mCollection;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int mCount;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int mPosition;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Bookmark mCurrent;

        public BookmarkEnumerator(Bookmark col)
        {
            mCollection = col;
            mPosition = -1;
            // Reading Count here loads the children if they have not been loaded yet.
            mCount = mCollection.Count;
            mCurrent = null;
        }

        void IDisposable.Dispose()
        {
        }

        public Bookmark Current
        {
            get
            {
                // Current is null before the first MoveNext, after the end and after Reset, so
                // reading it then throws. A null child entry throws in the same way.
                if (mCurrent == null) throw new InvalidOperationException();
                return mCurrent;
            }
        }
        object IEnumerator.Current
        {
            get
            {
                return Current;
            }
        }

        public bool MoveNext()
        {
            ++mPosition;
            mCurrent = null;
            // Only the count is compared. The indexer setter inserts and then removes, so it
            // leaves the count unchanged.
            if (mCount != mCollection.Count) throw new InvalidOperationException();
            if (mPosition < 0 || mPosition >= mCount) return false;
            mCurrent = mCollection[mPosition];
            return true;
        }

        public void Reset()
        {
            mPosition = -1;
            mCurrent = null;
        }
    }
}
