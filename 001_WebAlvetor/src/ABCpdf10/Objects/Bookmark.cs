/*
 * Wraps a native outline item and exposes it both as a set of properties and as an editable list
 * of its child bookmarks. Property reads and writes go straight to the native object through
 * mIndirectObject. The children are cached in mKids, which Refresh fills from the native Kids list
 * the first time any list member needs it. Each list change updates the native object (Insert,
 * Attach, Detach or Doc.Delete) and then updates the cached array the same way, so index
 * arithmetic done on mKids matches the native order. GC.KeepAlive after each native call keeps
 * this wrapper reachable until that call has returned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;
using System.Collections.ObjectModel;

using WebAlvetor.ABCpdf10.Atoms;
using WebAlvetor.ABCpdf10.Objects;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf10.Objects {
    /// <summary>
    /// A bookmark or outline item.
    /// </summary>
    [Category("Component")]
    [Description("A bookmark or outline item.")]
    public class Bookmark : IndirectObject, IList<Bookmark>, IList, IEquatable<Bookmark> {
        /// <summary>
        /// Cached children, left null until the first Refresh. Entries can be null, which is why
        /// Refresh and the indexer setter check each one before using it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Bookmark[] mKids = null;
        /// <summary>
        /// Set by the parent's Refresh. The Parent property does not read this field; it asks the
        /// native object each time.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Bookmark mParent = null;
        /// <summary>
        /// Constructor for internal use.
        /// </summary>
        internal Bookmark(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
        }
        /// <summary>
        /// Builds a dictionary with an empty Title. The bookmark only joins the object soup when
        /// Insert calls mObjects.Add on it.
        /// </summary>
        internal static Bookmark Create() {
            return (Bookmark)FromString("<</Title ()>>");
        }
        /// <summary>
        /// Test whether the two Bookmarks are the same.
        /// </summary>
        [Category("Settings")]
        [Description("Test whether the two Bookmarks are the same.")]
        public bool Equals(Bookmark other) {
            return base.Equals(other);
        }
        /// <summary>
        /// Whether the bookmark appears open or closed.
        /// </summary>
        [Category("Settings")]
        [Description("Whether the bookmark appears open or closed.")]
        public virtual bool Open {
            get { return this.KeepAlive(mIndirectObject.get_PropBool(ObjectMethod.Open, 0)); }
            set { mIndirectObject.set_PropBool(ObjectMethod.Open, 0, value); GC.KeepAlive(this); }
        }
        /// <summary>
        /// The parent of this bookmark.
        /// </summary>
        [Category("Settings")]
        [Description("The parent of this bookmark.")]
        public virtual Bookmark Parent {
            get {
                // Resolves the native parent ID through the object soup. It returns null when
                // there is no soup or when that ID does not map to a Bookmark.
                return mObjects == null ? null : mObjects[this.KeepAlive(mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0))] as Bookmark;
            }
        }
        /// <summary>
        /// The destination Page associated with this bookmark.
        /// </summary>
        [Category("Settings")]
        [Description("The destination Page associated with this bookmark.")]
        public virtual Page Page {
            get {
                // Returns null when there is no soup or when PageID does not map to a Page.
                return mObjects == null ? null : mObjects[PageID] as Page;
            }
            set {
                // Setting null writes page ID 0.
                PageID = value == null ? 0 : value.ID;
            }
        }
        /// <summary>
        /// The destination Page ID associated with this bookmark.
        /// </summary>
        [Category("Settings")]
        [Description("The destination Page ID associated with this bookmark.")]
        public virtual int PageID {
            get { return this.KeepAlive(mIndirectObject.get_PropInt32(ObjectMethod.Page, 0)); }
            set { mIndirectObject.set_PropInt32(ObjectMethod.Page, 0, value); GC.KeepAlive(this); }
        }
        /// <summary>
        /// The bookmark title to be displayed on screen.
        /// </summary>
        [Category("Settings")]
        [Description("The bookmark title to be displayed on screen.")]
        public virtual string Title {
            get {
                return this.KeepAlive(mIndirectObject.get_PropString(ObjectMethod.Title, 0));
            }
            set {
                mIndirectObject.set_PropString(ObjectMethod.Title, 0, value);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// Refresh and reload the document bookmarks.
        /// </summary>
        [Category("Settings")]
        [Description("Refresh and reload the document bookmarks.")]
        public virtual void Refresh() {
            // Refresh discards the cached children and rebuilds them from the native ID list. The
            // list arrives as a string and is parsed into ints before MakeArray maps the IDs to
            // wrappers. Each child found gets its mParent pointed back at this bookmark.
            string kids = mIndirectObject.get_PropString(ObjectMethod.Kids, 0);
            GC.KeepAlive(this);
            mKids = MakeArray(Utilities.StringToIntArray(kids), mObjects);
            for(int ii = 0; ii < mKids.Length; ii++) {
                Bookmark bk = mKids[ii];
                if(bk != null) {
                    bk.mParent = this;
                }
            }
        }
        /// <summary>
        /// Adopt a specified bookmark.
        /// </summary>
        [Category("Settings")]
        [Description("Adopt a specified bookmark.")]
        public void Adopt(Bookmark value) {
            Adopt(value, false);
        }
        /// <summary>
        /// When supress is true, every failed check below returns silently instead of throwing. The
        /// public Adopt always passes false.
        /// </summary>
        void Adopt(Bookmark value, bool supress) {
            if(mKids == null) {
                Refresh();
            }
            // Moving a bookmark between documents is refused, because the IDs used below only have
            // meaning within one object soup.
            if(!object.ReferenceEquals(value.mObjects, this.mObjects)) {
                if(supress) {
                    return;
                }
                throw PDFException.Create("Can only adopt bookmark that share a common parent doc.");
            }
            // Adopting yourself is a no-op.
            if(ID == value.ID) {
                return;
            }
            int vChild = value.ID;
            Bookmark vWalker = this;
            int ii;
            // Walks from this bookmark up through its ancestors. If the candidate child is found
            // on that path, adopting it would create a cycle. The walk stops after 1000 steps, so
            // it ends even if the parent chain loops.
            for(ii = 0; ii < 1000; ii++) {
                if(vWalker.ID == vChild) {
                    if(supress) {
                        return;
                    }
                    throw PDFException.Create("Cannot adopt a parent of this bookmark as a child.");
                }
                vWalker = vWalker.Parent;
                if(vWalker == null) {
                    break;
                }
            }
            // The bookmark being adopted must have a current parent, because it is first removed
            // from that parent's children.
            vWalker = value.Parent;
            if(vWalker == null) {
                if(supress) {
                    return;
                }
                throw PDFException.Create("Orphaned bookmarks cannot be adopted.");
            }
            // IndexOf refreshes the old parent's cache if it is still null, so vWalker.mKids is
            // loaded before the copies below use it.
            int vWhere = vWalker.IndexOf(value);
            if(vWhere < 0) {
                if(supress) {
                    return;
                }
                throw PDFException.Create("Bookmark disown error.");
            }
            // Removes the adopted bookmark from the old parent's cache. For example, with kids
            // [A,B,C] and B at index 1, A is copied and then C, giving [A,C].
            Bookmark[] vNew1 = new Bookmark[vWalker.mKids.Length - 1];
            Array.Copy(vWalker.mKids, 0, vNew1, 0, vWhere);
            Array.Copy(vWalker.mKids, vWhere + 1, vNew1, vWhere, vWalker.mKids.Length - vWhere - 1);
            vWalker.mKids = vNew1;
            // Detaches the bookmark natively from its old parent. It is then appended to the end
            // of this bookmark's cache and attached natively by ID.
            value.mIndirectObject.set_PropInt32(ObjectMethod.Detach, 0, 0);
            GC.KeepAlive(value);
            vNew1 = new Bookmark[mKids.Length + 1];
            Array.Copy(mKids, 0, vNew1, 0, mKids.Length);
            vNew1[mKids.Length] = value;
            mKids = vNew1;
            mIndirectObject.set_PropInt32(ObjectMethod.Attach, 0, value.ID);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// The number of Bookmarks in the collection.
        /// </summary>
        [Category("Settings")]
        [Description("The number of Bookmarks in the collection.")]
        public int Count {
            // Loads the children on first use, like every list member here.
            get {
                if(mKids == null) {
                    Refresh();
                }
                return mKids.Length;
            }
        }
        /// <summary>
        /// Gives a read-only view over this bookmark's own list methods.
        /// </summary>
        internal ReadOnlyCollection<Bookmark> Items {
            get { return new ReadOnlyCollection<Bookmark>(this); }
        }
        /// <summary>
        /// Copies the Bookmarks into an array.
        /// </summary>
        [Category("Settings")]
        [Description("Copies the Bookmarks into an array.")]
        public void CopyTo(Bookmark[] array, int index) {
            // No bounds check is made. If the array is too small, SetValue throws partway through
            // the copy.
            if(mKids == null) {
                Refresh();
            }
            int vCount = this.Count;
            for(int ii = 0; ii < vCount; ii++) {
                array.SetValue(mKids[ii], index);
                index++;
            }
        }
        /// <summary>
        /// Gets or sets the Bookmark at the specified index.
        /// </summary>
        [Category("Settings")]
        [Description("Gets or sets the Bookmark at the specified index.")]
        public Bookmark this[int index] {
            get {
                if(mKids == null) {
                    Refresh();
                }
                if(index < 0 || index >= mKids.Length) {
                    throw new ArgumentOutOfRangeException("Index should be in range.");
                }
                return mKids[index];
            }
            set {
                if(mKids == null) {
                    Refresh();
                }
                if(index < 0 || index >= mKids.Length) {
                    throw new ArgumentOutOfRangeException("Index should be in range.");
                }
                // The setter replaces the child at index. The new child is inserted first and the
                // old one, now at index+1, is then removed.
                if(mKids[index] != null && mKids[index].Equals(value)) {
                    return;
                }
                // Replacement works by inserting and then removing. For example, with kids [A,B],
                // setting index 1 to X gives [A,X,B] after Insert, then RemoveAt(2) deletes B from
                // the document, leaving [A,X].
                Insert(index, value);
                RemoveAt(index + 1);
            }
        }
        /// <summary>
        /// Add a Bookmark to the end of the list.
        /// </summary>
        [Category("Settings")]
        [Description("Add a Bookmark to the end of the list.")]
        public int Add(Bookmark value) {
            if(mKids == null) {
                Refresh();
            }
            // Inserting at Length appends, so the returned index is the new last position. With
            // two children the call returns 2.
            Insert(mKids.Length, value);
            return mKids.Length - 1;
        }
        /// <summary>
        /// Add a Bookmark to the end of the list.
        /// </summary>
        [Category("Settings")]
        [Description("Add a Bookmark to the end of the list.")]
        public int Add(string value) {
            if(mKids == null) {
                Refresh();
            }
            // Creates a new bookmark with this title, using the same path as Insert(int, string).
            Insert(mKids.Length, value);
            return mKids.Length - 1;
        }
        /// <summary>
        /// Removes all child Bookmarks.
        /// </summary>
        [Category("Settings")]
        [Description("Removes all child Bookmarks.")]
        public void Clear() {
            if(mKids == null) {
                Refresh();
            }
            // Repeatedly removes the first child, because each RemoveAt shifts the remaining
            // children down to index 0.
            int vCount = mKids.Length;
            for(int ii = 0; ii < vCount; ii++) {
                RemoveAt(0);
            }
        }
        /// <summary>
        /// Determines whether the array contains a specific Bookmark.
        /// </summary>
        [Category("Settings")]
        [Description("Determines whether the array contains a specific Bookmark.")]
        public bool Contains(Bookmark value) {
            return this.IndexOf(value) >= 0;
        }
        /// <summary>
        /// Determines the index of a specific Bookmark.
        /// </summary>
        [Category("Settings")]
        [Description("Determines the index of a specific Bookmark.")]
        public int IndexOf(Bookmark value) {
            // Matches by Equals in list order. A null value returns -1 without loading the
            // children.
            if(value != null) {
                int vCount = this.Count;
                for(int ii = 0; ii < vCount; ii++) {
                    if(this[ii].Equals(value)) {
                        return ii;
                    }
                }
            }
            return -1;
        }
        /// <summary>
        /// Determines the index of a specific Bookmark.
        /// </summary>
        [Category("Settings")]
        [Description("Determines the index of a specific Bookmark.")]
        public int IndexOf(string value) {
            if(value != null) {
                int vCount = this.Count;
                for(int ii = 0; ii < vCount; ii++) {
                    // Uses the string == operator, which compares titles exactly and
                    // case-sensitively. The first match wins.
                    if(this[ii].Title == value) {
                        return ii;
                    }
                }
            }
            return -1;
        }
        /// <summary>
        /// Inserts a Bookmark into the list at the specified position.
        /// </summary>
        [Category("Settings")]
        [Description("Inserts a Bookmark into the list at the specified position.")]
        public void Insert(int index, Bookmark value) {
            if(mKids == null) {
                Refresh();
            }
            // An index equal to Length is allowed and means append.
            if(index < 0 || index > mKids.Length) {
                throw new ArgumentOutOfRangeException("Index should be in range.");
            }
            // Adds the bookmark to the object soup. It then continues with whatever object the
            // soup returns for the new ID, so the cache and the native list both refer to the
            // soup's instance.
            value = (Bookmark)mObjects[mObjects.Add(value)];
            // Inserts natively first, then builds a new cache array one element longer. For
            // example, inserting X at 1 into [A,B] gives [A,X,B].
            mIndirectObject.set_PropInt32(ObjectMethod.Insert, index, value.ID);
            Bookmark[] vNew = new Bookmark[mKids.Length + 1];
            Array.Copy(mKids, 0, vNew, 0, index);
            vNew[index] = value;
            Array.Copy(mKids, index, vNew, index + 1, mKids.Length - index);
            mKids = vNew;
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Inserts a Bookmark into the list at the specified position.
        /// </summary>
        [Category("Settings")]
        [Description("Inserts a Bookmark into the list at the specified position.")]
        public void Insert(int index, string value) {
            InsertNewBookmark(index, value);
        }
        Bookmark InsertNewBookmark(int index, string title) {
            if(mKids == null) {
                Refresh();
            }
            if(index < 0 || index > mKids.Length) {
                throw new ArgumentOutOfRangeException("Index should be in range.");
            }
            // The title is set only after Insert, so it is written to the object the soup returns
            // rather than to the fresh copy.
            Bookmark bkmk = Create();
            Insert(index, bkmk);
            bkmk.Title = title;
            // Set the bookmark page
            if(mObjects != null && mObjects.Doc != null) {
                int pageid = mObjects.Doc.Page;
                if(pageid != 0) {
                    bkmk.PageID = pageid;
                }
            }
            return bkmk;
        }
        /// <summary>
        /// Removes a Bookmark.
        /// </summary>
        [Category("Settings")]
        [Description("Removes a Bookmark.")]
        public bool Remove(Bookmark value) {
            // Returns false for a null value or one that is not a child.
            int index = this.IndexOf(value);
            if(index < 0) {
                return false;
            }
            this.RemoveAt(index);
            return true;
        }
        /// <summary>
        /// Removes a Bookmark at a specified position.
        /// </summary>
        [Category("Settings")]
        [Description("Removes a Bookmark at a specified position.")]
        public void RemoveAt(int index) {
            if(mKids == null) {
                Refresh();
            }
            if(index < 0 || index >= mKids.Length) {
                throw new ArgumentOutOfRangeException("Index should be in range.");
            }
            // Both the deletion and the cache update happen only when a soup with a document
            // exists. Otherwise only the range check runs.
            if(mObjects != null && mObjects.Doc != null) {
                Bookmark vCurr = this[index];
                if(vCurr != null) {
                    // The child is deleted from the document, not merely unlinked from this
                    // bookmark.
                    mObjects.Doc.Delete(vCurr.ID);
                }
                Bookmark[] vNew = new Bookmark[mKids.Length - 1];
                Array.Copy(mKids, 0, vNew, 0, index);
                Array.Copy(mKids, index + 1, vNew, index, mKids.Length - index - 1);
                mKids = vNew;
            }
        }
        /// <summary>
        /// Gets an enumerator for the Collection.
        /// </summary>
        [Category("Settings")]
        [Description("Gets an enumerator for the Collection.")]
        public IEnumerator<Bookmark> GetEnumerator() {
            // The enumerator records the child count when it is created, and each MoveNext
            // compares against it.
            return new BookmarkEnumerator(this);
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool ICollection<Bookmark>.IsReadOnly {
            get { return false; }
        }
        void ICollection<Bookmark>.Add(Bookmark value) {
            this.Add(value);
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool IList.IsFixedSize {
            get { return false; }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool IList.IsReadOnly {
            get { return false; }
        }
        object IList.this[int index] {
            get { return this[index]; }
            // A non-Bookmark value throws InvalidCastException. As with the typed indexer, this
            // replaces the child at index.
            set { this[index] = (Bookmark)value; }
        }
        int IList.Add(object value) {
            return this.Add((Bookmark)value);
        }
        /// <summary>
        /// Other types give false. Null reaches IndexOf, which returns -1, so it also gives false.
        /// </summary>
        bool IList.Contains(object value) {
            if(value != null && !(value is Bookmark)) {
                return false;
            }
            return Contains((Bookmark)value);
        }
        int IList.IndexOf(object value) {
            if(value != null && !(value is Bookmark)) {
                return -1;
            }
            return IndexOf((Bookmark)value);
        }
        void IList.Insert(int index, object value) {
            Insert(index, (Bookmark)value);
        }
        /// <summary>
        /// Values that are not bookmarks are ignored without any error.
        /// </summary>
        void IList.Remove(object value) {
            if(value == null || value is Bookmark) {
                Remove((Bookmark)value);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool ICollection.IsSynchronized {
            get { return false; }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        object ICollection.SyncRoot {
            get { return this; }
        }
        /// <summary>
        /// Same as the typed CopyTo, but it reads each child through the bound-checked indexer.
        /// </summary>
        void ICollection.CopyTo(Array array, int index) {
            int vCount = this.Count;
            for(int ii = 0; ii < vCount; ii++) {
                array.SetValue(this[ii], index);
                index++;
            }
        }
        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        internal static Bookmark[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
            return IndirectObject.MakeArray<Bookmark>(inIDs, inObjects);
        }
    }
}

namespace WebAlvetor.ABCpdf10.Objects {
    /// <summary>
    /// Walks a bookmark's children by index, in the style of the standard collection enumerators.
    /// </summary>
    internal sealed class BookmarkEnumerator : IEnumerator<Bookmark> {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Bookmark mBookmark;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int mCurr;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int mCount;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Bookmark mCurrent;
        public BookmarkEnumerator(Bookmark col) {
            mBookmark = col;
            mCurr = -1;
            // The recorded count lets MoveNext detect children being added or removed during a
            // foreach.
            mCount = mBookmark.Count;
            mCurrent = null;
        }
        void IDisposable.Dispose() {
        }
        public Bookmark Current {
            get {
                // Throws before the first MoveNext, after the last one, after Reset, and when the
                // current child entry is null.
                if(mCurrent == null) {
                    throw new InvalidOperationException();
                }
                return mCurrent;
            }
        }
        object IEnumerator.Current {
            get {
                return Current;
            }
        }
        public bool MoveNext() {
            mCurr++;
            mCurrent = null;
            // The count is checked before the range test, so even the MoveNext that would end the
            // walk throws if the list has changed.
            if(mCount != mBookmark.Count) {
                throw new InvalidOperationException();
            }
            if(mCurr < 0 || mCurr >= mCount) {
                return false;
            }
            mCurrent = mBookmark[mCurr];
            return true;
        }
        /// <summary>
        /// Reset keeps the count recorded in the constructor, so any change made before Reset still
        /// causes MoveNext to throw.
        /// </summary>
        public void Reset() {
            mCurr = -1;
            mCurrent = null;
        }
    }
}
