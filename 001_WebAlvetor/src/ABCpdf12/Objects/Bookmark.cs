/*
 * Represents a PDF outline item that is also a mutable list of its child items. The children are
 * cached in mKids, which stays null until Refresh reads the native Kids list, and every list
 * member loads it on first use. Each change goes to the native object through set_PropInt32 calls
 * (Insert, Attach, Detach) or Doc.Delete, and then the cached array is rebuilt by copying, so the
 * two stay in step. Adopt moves an existing bookmark from its current parent to the end of this
 * one, after checking that both share a soup and that no cycle would form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Objects
{
    [Category("Component")]
    [Description("A bookmark or outline item.")]
    public class Bookmark : IndirectObject, IList<Bookmark>, IList, IEquatable<Bookmark>
    {
        /// <summary>
        /// Cached child bookmarks in native order. Null means not yet loaded, and Refresh allows
        /// for null entries.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Bookmark[] mKids;
        /// <summary>
        /// Refresh sets this on each loaded child; the Parent property reads the parent ID from the
        /// native object instead.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Bookmark mParent;
        internal Bookmark(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }
        /// <summary>
        /// Builds a new, bare outline dictionary; Insert adds it to a soup.
        /// </summary>
        internal static Bookmark Create() { return (Bookmark)FromString("<</Type/Outlines>>"); }

        [Category("Settings")]
        [Description("Test whether the two Bookmarks are the same.")]
        public bool Equals(Bookmark other)
        {
            return base.Equals(other);
        }
        [Category("Settings")]
        [Description("Whether the bookmark appears open or closed.")]
        public virtual bool Open
        {
            // Reads and writes the native Open flag; GC.KeepAlive keeps this wrapper reachable
            // until the native call returns.
            get { return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.Open, 0)); }
            set { mIndirectObject.set_PropBool(ObjectMethod.Open, 0, value); GC.KeepAlive(this); }
        }
        [Category("Settings")]
        [Description("The parent of this bookmark.")]
        public virtual Bookmark Parent
        {
            get
            {
                // Resolves the natively stored parent ID through the soup. The as cast yields null
                // when that entry is not a Bookmark, and a bookmark outside any soup has no
                // parent.
                if (mObjects != null) return mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0))] as Bookmark;
                return null;
            }
        }
        [Category("Settings")]
        [Description("The destination Page associated with this bookmark.")]
        public virtual Page Page
        {
            get
            {
                if (mObjects != null) return mObjects[PageID] as Page;
                return null;
            }
            // Clearing the page stores ID 0.
            set { PageID = (value != null ? value.ID : 0); }
        }
        [Category("Settings")]
        [Description("The destination Page ID associated with this bookmark.")]
        public virtual int PageID
        {
            get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Page, 0)); }
            set { mIndirectObject.set_PropInt32(ObjectMethod.Page, 0, value); GC.KeepAlive(this); }
        }
        [Category("Settings")]
        [Description("The bookmark title to be displayed on screen.")]
        public virtual string Title
        {
            get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Title, 0)); }
            set { mIndirectObject.set_PropString(ObjectMethod.Title, 0, value); GC.KeepAlive(this); }
        }
        [Category("Settings")]
        [Description("Refresh and reload the document bookmarks.")]
        public virtual void Refresh()
        {
            // Rebuilds the child cache from the native Kids value, a string of object IDs. The
            // previous array is discarded, and each non-null child is linked back through mParent.
            string str = mIndirectObject.get_PropString(ObjectMethod.Kids, 0);
            GC.KeepAlive(this);
            mKids = MakeArray(Utilities.StringToIntArray(str), mObjects);
            for (int n = 0; n < mKids.Length; n++) { if (mKids[n] != null) mKids[n].mParent = this; }
        }
        [Category("Settings")]
        [Description("Adopt a specified bookmark.")]
        public void Adopt(Bookmark value) { Adopt(value, false); }
        /// <summary>
        /// With allowFail set, each failed check returns silently instead of throwing; the public
        /// overload passes false.
        /// </summary>
        private void Adopt(Bookmark value, bool allowFail)
        {
            if (mKids == null) Refresh();
            // Bookmarks from different soups cannot be linked.
            if (value.mObjects != mObjects)
            {
                if (allowFail) return;
                throw PDFException.Create("O/f5pwYW73kKCrHaJ0C0Z0PayCPe86zxkWb9dwPsgm3A==");
            }
            // Adopting itself is a no-op.
            if (ID == value.ID) return;
            int valueID = value.ID;
            Bookmark current = this;
            // Walks up from this through Parent for at most 1000 levels. Meeting value on the way
            // means value is an ancestor, and adopting it would make a cycle. The walk ends early
            // at the root.
            for (int n = 0; n < 1000; n++)
            {
                if (current.ID == valueID) {
                    if (allowFail) return;
                    throw PDFException.Create("HUyY4Sf6MvRl+NxFgMHYC7D3T2+ysI+GI+tekJQ3bI4E9TqVGTryqY9FCrUuyLdx"); 
                }
                else {  current = current.Parent; if (current == null) break; }
            }
            // A bookmark with no parent cannot be detached, so it is rejected.
            Bookmark valueParent = value.Parent;
            if (valueParent == null) {
                if (allowFail) return;
                throw PDFException.Create("ke9GMzgckL9iM7E3RVssXWIxM9AXtaBNUEZwdQ/MZi9Jh3DyZ8iaFLcP9BGGAdcZ0g/xVdiyVUtfKMqo5Ml8tQ=="); }

            // IndexOf goes through Count, so valueParent.mKids is loaded before the copies below
            // read it.
            int valueParentIndex = valueParent.IndexOf(value);
            if (valueParentIndex < 0) {
                if (allowFail) return;
                throw PDFException.Create("lH1OCYY5NVGwrCNFLLtKwvNysq4086+u6L0z3n7Wjayu3N8S9D5q7Z6Q+ZjuCYF2"); 
            }
            // Drops value from the old parent's cache. For kids [a, b, c] with value b at index 1,
            // a and then c are copied, giving [a, c].
            Bookmark[] newKids = new Bookmark[valueParent.mKids.Length - 1];
            Array.Copy(valueParent.mKids, 0, newKids, 0, valueParentIndex);
            Array.Copy(valueParent.mKids, valueParentIndex + 1, newKids, valueParentIndex, valueParent.mKids.Length - valueParentIndex - 1);
            valueParent.mKids = newKids;
            // Unlinks value natively before this bookmark attaches it at the end of its own native
            // list.
            value.mIndirectObject.set_PropInt32(ObjectMethod.Detach, 0, 0);
            GC.KeepAlive(value);
            newKids = new Bookmark[mKids.Length + 1]; 
            Array.Copy(mKids, 0, newKids, 0, mKids.Length); 
            newKids[mKids.Length] = value;
            mKids = newKids;
            mIndirectObject.set_PropInt32(ObjectMethod.Attach, 0, value.ID);
            GC.KeepAlive(this);
        }

        [Category("Settings")]
        [Description("The number of Bookmarks in the collection.")]
        public int Count {
            // First access triggers Refresh.
            get { if (mKids == null) Refresh(); return mKids.Length; }
        }
        internal ReadOnlyCollection<Bookmark> Items {
            // Wraps this list itself, so the view reflects later changes.
            get { return new System.Collections.ObjectModel.ReadOnlyCollection<Bookmark>(this); }
        }
        [Category("Settings")]
        [Description("Copies the Bookmarks into an array.")]
        public void CopyTo(Bookmark[] array, int index)
        {
            if (mKids == null) Refresh();
            // The target array gets no bounds check here; SetValue throws if index runs past its
            // end.
            for (int n = Count, i = 0; i < n; ++i)
            {
                array.SetValue(mKids[i], index);
                index++;
            }
        }

        [Category("Settings")]
        [Description("Gets or sets the Bookmark at the specified index.")]
        public Bookmark this[int index]
        {
            get { if (mKids == null) Refresh(); if (index < 0 || index >= mKids.Length) throw new ArgumentOutOfRangeException("ol/p6aubbhC8hwb+KQSpEJ+hESc2qhg81bRBgQ9NfIAFt7KqJBVdzJC8"); return mKids[index]; }
            // The setter replaces: the new item is inserted and the old one, now at index + 1, is
            // removed. The same item set again stays where it is.
            set { if (mKids == null) Refresh(); if (index < 0 || index >= mKids.Length) throw new ArgumentOutOfRangeException("MiL6gq+fg085wrC1ZA4BPzjq9OxCj8gC1Tk8iUw5wyEtffSSmh5QV5rBf+/Cpz+lCHo="); if (mKids[index] != null && mKids[index].Equals(value)) return; Insert(index, value); RemoveAt(index + 1); }
        }
        [Category("Settings")]
        [Description("Add a Bookmark to the end of the list.")]
        public int Add(Bookmark value) {
            // Inserting at Count appends, so the returned index is the new last position.
            if (mKids == null) Refresh();
            Insert(mKids.Length, value);
            return mKids.Length - 1;
        }
        [Category("Settings")]
        [Description("Add a Bookmark to the end of the list.")]
        public int Add(string value) {
            if (mKids == null) Refresh();
            Insert(mKids.Length, value);
            return mKids.Length - 1;
        }
        [Category("Settings")]
        [Description("Removes all child Bookmarks.")]
        public void Clear()
        {
            if (mKids == null) Refresh();
            // Count is captured first and index 0 is removed that many times, so each pass removes
            // the current head.
            for (int n = mKids.Length, i = 0; i < n; ++i) RemoveAt(0);
        }
        [Category("Settings")]
        [Description("Determines whether the array contains a specific Bookmark.")]
        public bool Contains(Bookmark value) { return IndexOf(value) >= 0; }
        [Category("Settings")]
        [Description("Determines the index of a specific Bookmark.")]
        public int IndexOf(Bookmark value)
        {
            // A null value is never found; matches use Equals.
            if (value != null) {
                for (int n = Count, i = 0; i < n; ++i) {
                    if (this[i].Equals(value)) return i; }
            }
            return -1;
        }
        [Category("Settings")]
        [Description("Determines the index of a specific Bookmark.")]
        public int IndexOf(string value)
        {
            // Returns the first child whose Title equals value exactly.
            if (value != null) {
                for (int n = Count, i = 0; i < n; ++i) {
                    if (this[i].Title == value) return i; }
            }
            return -1;
        }
        [Category("Settings")]
        [Description("Inserts a Bookmark into the list at the specified position.")]
        public void Insert(int index, Bookmark value)
        {
            if (mKids == null) Refresh();
            // index may equal Count, which appends.
            if (index < 0 || index > mKids.Length) throw new ArgumentOutOfRangeException("PWN0Hu5M1ICO35Ec2xYizz+9prn1uuetDTvjE4iKPYl9qKPaY847iAH0sHFd4g86");
            // Adds value to this soup and continues with the object the soup holds under the
            // returned ID.
            value = (Bookmark)mObjects[mObjects.Add(value)];
            // Inserts natively first, then mirrors the change in the cache. For kids [a, b] and
            // index 1 the result is [a, value, b].
            mIndirectObject.set_PropInt32(ObjectMethod.Insert, index, value.ID);
            Bookmark[] newKids = new Bookmark[mKids.Length + 1]; 
            Array.Copy(mKids, 0, newKids, 0, index);
            newKids[index] = value;
            Array.Copy(mKids, index, newKids, index + 1, mKids.Length - index);
            mKids = newKids;
            GC.KeepAlive(this);
        }
        [Category("Settings")]
        [Description("Inserts a Bookmark into the list at the specified position.")]
        public void Insert(int index, string value) { Insert(index, value, out _); }
        /// <summary>
        /// The new bookmark points to the document's current Page when that value is nonzero.
        /// </summary>
        private void Insert(int index, string value, out Bookmark bookmark)
        {
            if (mKids == null) Refresh();
            if (index < 0 || index > mKids.Length) throw new ArgumentOutOfRangeException("dr0YXjQqEq8OZdlDNCwGTKbLbABbinEXZEeScDiutaCIQr5FrF0t3vvkwqy8HComtASJABg31RvTrx4w/lU6wg==");

            bookmark = Create();
            Insert(index, bookmark);
            bookmark.Title = value;
            if (mObjects != null && mObjects.Doc != null)
            {
                int page = mObjects.Doc.Page;
                if (page != 0) bookmark.PageID = page;
            }
        }
        [Category("Settings")]
        [Description("Removes a Bookmark.")]
        public bool Remove(Bookmark value) { 
            // Returns false, making no change, when value is not a child.
            int n = IndexOf(value);
            if (n < 0) return false;
            RemoveAt(n);
            return true;
        }
        [Category("Settings")]
        [Description("Removes a Bookmark at a specified position.")]
        public void RemoveAt(int index)
        {
            if (mKids == null) Refresh();
            if (index < 0 || index >= mKids.Length) throw new ArgumentOutOfRangeException("I4Rcka+3onfhH7DTlMVecQrPMn+j3uY2M2Bz6hZZ8MqjclGgQF0RhqvixYQKBGYd");
            // When the soup has no Doc, nothing is removed after the range check. A null entry is
            // dropped from the cache without a Delete call.
            if (mObjects != null && mObjects.Doc != null) {
                Bookmark item = this[index];
                // Deletes the child object from the document, then drops it from the cache.
                if (item != null) mObjects.Doc.Delete(item.ID);
                Bookmark[] newKids = new Bookmark[mKids.Length - 1]; 
                Array.Copy(mKids, 0, newKids, 0, index);
                Array.Copy(mKids, index + 1, newKids, index, mKids.Length - index - 1);
                mKids = newKids;
            }
        }
        #region Enumerator

        [Category("Settings")]
        [Description("Gets an enumerator for the Collection.")]
        public new IEnumerator<Bookmark> GetEnumerator() { return new BookmarkEnumerator(this); }
        #endregion

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool ICollection<Bookmark>.IsReadOnly { get { return false; } }

        void ICollection<Bookmark>.Add(Bookmark value) { Add(value); }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool IList.IsFixedSize { get { return false; } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool IList.IsReadOnly { get { return false; } }
        /// <summary>
        /// A value that is not a Bookmark throws InvalidCastException in the setter.
        /// </summary>
        object IList.this[int index] {
            get { return this[index]; }
            set { this[index] = (Bookmark)value; }
        }
        int IList.Add(object value) { return Add((Bookmark)value); }
        bool IList.Contains(object value)
        {
            // Non-Bookmark values are reported as absent rather than throwing.
            if (value != null && value as Bookmark == null) return false;
            return Contains((Bookmark)value);
        }
        int IList.IndexOf(object value)
        {
            if (value != null && value as Bookmark == null) return -1;
            return IndexOf((Bookmark)value);
        }
        void IList.Insert(int index, object value) { Insert(index, (Bookmark)value); }
        void IList.Remove(object value) {
            // Values that are not Bookmarks are ignored.
            if (value == null || value as Bookmark != null) Remove((Bookmark)value);
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool ICollection.IsSynchronized { get { return false; } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        object ICollection.SyncRoot { get { return this; } }
        void ICollection.CopyTo(Array array, int index)
        {
            for (int n = Count, i = 0; i < n; ++i)
            {
                array.SetValue(this[i], index);
                index++;
            }
        }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        /// <summary>
        /// Hides the base MakeArray with a Bookmark-typed wrapper over the generic version.
        /// </summary>
        internal new static Bookmark[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
            return IndirectObject.MakeArray<Bookmark>(inIDs, inObjects);
        }
    }
}
