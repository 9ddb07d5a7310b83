/*
 * A bookmark that is also an editable list of its own child bookmarks. The children are kept in
 * the mKids cache, which Refresh builds from the native object's Kids id string, and every list
 * member loads that cache first if it is still null. Each change calls the native indirect object
 * (Insert, Detach, Attach, Delete through the document) and also rebuilds the cached array one
 * slot longer or shorter, so the cache and the native tree must be kept in step. Adopt moves an
 * existing bookmark from its current parent to the end of this one. BookmarkEnumerator walks the
 * children by index through the indexer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Elements;
namespace WebAlvetor.ABCpdf13.Objects {
    [Description("A bookmark or outline item.")]
    [Category("Component")]
    public class Bookmark : IndirectObject, IList<Bookmark>, IList, ICollection, System.IEquatable<Bookmark> {
        /// <summary>
        /// Cached children. It is null until the first Refresh, and Refresh replaces the whole
        /// array from the native Kids list. Entries can be null, which Refresh allows for.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Bookmark[] mKids;
        /// <summary>
        /// Set by the parent's Refresh. The Parent property does not read this field; it asks the
        /// native object for the parent id.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Bookmark mParent;
        #region Constructors
        internal Bookmark(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }
        /// <summary>
        /// Builds a new bookmark by parsing a fixed object string through FromString, and casts the
        /// result to Bookmark.
        /// </summary>
        internal static Bookmark Create() {
            return (Bookmark)FromString(am.bkj(1512964322));
        }
        #endregion
        #region Standard Methods
        [Category("Settings")]
        [Description("Test whether the two Bookmarks are the same.")]
        public bool Equals(Bookmark other) { return base.Equals((IndirectObject)other); } // proper implementation of IEquatable<T>.Equals
        #endregion
        #region Standard Properties
        [Category("Settings")]
        [Description("Whether the bookmark appears open or closed.")]
        public virtual bool Open {
                                    // In the getters, XUtils.KeepAlive passes the native result
                                    // through while taking this object. The setters use
                                    // GC.KeepAlive for the same purpose, so the wrapper stays
                                    // reachable until the native call returns.
                                    get { return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.Open, 0)); }
                                    set { mIndirectObject.set_PropBool(ObjectMethod.Open, 0, value); GC.KeepAlive(this); }
                                 }
        [Category("Settings")]
        [Description("The parent of this bookmark.")]
        public virtual Bookmark Parent { get { return (mObjects == null) ? null : mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0))] as Bookmark; } }
        [Category("Settings")]
        [Description("The destination Page associated with this bookmark.")]
        public virtual Page Page {
                                     // Resolves PageID through the soup. It yields null when the
                                     // id does not name a Page.
                                     get { return (mObjects == null) ? null : mObjects[PageID] as Page; }
                                     // Assigning null stores id 0, which InsertTitle also treats
                                     // as meaning no page.
                                     set { PageID = (value == null) ? 0 : value.ID; }
                                 }
        [Category("Settings")]
        [Description("The destination Page ID associated with this bookmark.")]
        public virtual int PageID {
                                      get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Page, 0)); }
                                      set { mIndirectObject.set_PropInt32(ObjectMethod.Page, 0, value); GC.KeepAlive(this); }
                                  }
        [Category("Settings")]
        [Description("The bookmark title to be displayed on screen.")]
        public virtual string Title {
                                        get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Title, 0)); }
                                        set { mIndirectObject.set_PropString(ObjectMethod.Title, 0, value); GC.KeepAlive(this); }
                                    }
        #endregion
        #region Standard Methods
        [Category("Settings")]
        [Description("Refresh and reload the document bookmarks.")]
        public virtual void Refresh() {
            // Kids arrives as a string of object ids. It is turned into an int array and then into
            // Bookmark instances. Each child that resolves gets this bookmark as its cached
            // mParent.
            string kids = mIndirectObject.get_PropString(ObjectMethod.Kids, 0); GC.KeepAlive(this);
            mKids = MakeArray(Utilities.StringToIntArray(kids), mObjects);
            for(int pass = 0; pass < mKids.Length; pass ++) {
                Bookmark child = mKids[pass];
                if(child != null) 
                    child.mParent = this;
            }
        }
        #endregion
        #region Standard Methods & Obsolete Properties
        [Category("Settings")]
        [Description("Adopt a specified bookmark.")]
        public void Adopt(Bookmark value) { Adopt(value, false); }
        #endregion
                              #region Private Methods
                              /// <summary>
                              /// With inIgnore true, every failed check returns quietly instead of
                              /// throwing. The public Adopt passes false.
                              /// </summary>
                              private void Adopt(Bookmark inValue, bool inIgnore) {
                                  if(mKids == null)
                                      Refresh();

                                  // Both bookmarks must share the very same object soup instance,
                                  // because reference equality is checked, not just an equal soup.
                                  if(!ReferenceEquals(inValue.mObjects, mObjects)) {
                                      if(inIgnore)
                                          return;
                                      throw PDFException.Create(am.bkj(1512964294));
                                  }

                                  // Adopting itself is a no-op.
                                  if(ID == inValue.ID)
                                      return;

                                  int inTargetID = inValue.ID;
                                  Bookmark test = this;
                                  // Walks up from this bookmark through Parent. If inValue is this
                                  // node or one of its ancestors, adopting it would make a cycle,
                                  // so that is refused. The walk stops after 1000 steps or at the
                                  // root.
                                  for(int pass = 0; pass < 1000; pass ++) {
                                      if(test.ID == inTargetID) {
                                          if(inIgnore)
                                              return;
                                          throw PDFException.Create(am.bkj(1512964238));
                                      }
                                      test = test.Parent;
                                      if(test == null)
                                          break;
                                  }

                                  // Only a bookmark that has a parent, and is listed by that
                                  // parent, can be moved.
                                  Bookmark parent = inValue.Parent;
                                  if(parent == null) {
                                      if(inIgnore)
                                          return;
                                      throw PDFException.Create(am.bkj(1512964193));
                                  }

                                  // IndexOf goes through Count, which makes the parent Refresh if
                                  // needed, so parent.mKids is loaded before it is copied below.
                                  int index = parent.IndexOf(inValue);
                                  if(index < 0) {
                                      if(inIgnore)
                                          return;
                                      throw PDFException.Create(am.bkj(1512964185));
                                  }

                                  // Drops the child from the old parent's cache. Example: with 4
                                  // kids and index 1, slot 0 is copied, then slots 2 and 3 fill
                                  // new slots 1 and 2.
                                  Bookmark[] kids = new Bookmark[parent.mKids.Length - 1];
                                  Array.Copy(parent.mKids, 0, kids, 0, index);
                                  Array.Copy(parent.mKids, index + 1, kids, index, parent.mKids.Length - index - 1);
                                  parent.mKids = kids;

                                  // The native detach runs before the native attach, in the same
                                  // order as the two cache updates around it.
                                  inValue.mIndirectObject.set_PropInt32(ObjectMethod.Detach, 0, 0);
                                  GC.KeepAlive(inValue);

                                  // In the cache, the adopted bookmark always becomes the last
                                  // child of this one.
                                  kids = new Bookmark[mKids.Length + 1];
                                  Array.Copy(mKids, 0, kids, 0, mKids.Length);
                                  kids[mKids.Length] = inValue;
                                  mKids = kids;

                                  mIndirectObject.set_PropInt32(ObjectMethod.Attach, 0, inValue.ID);
                                  GC.KeepAlive(this);
                              }
                              #endregion
        #region IndirectObject.IList
        #region Standard Properties
        [Category("Settings")]
        [Description("The number of Bookmarks in the collection.")]
        public int Count { get { if(mKids == null) Refresh(); return mKids.Length; } }
        /// <summary>
        /// A read-only view that wraps this list rather than copying it.
        /// </summary>
        internal ReadOnlyCollection<Bookmark> Items { get { return new ReadOnlyCollection<Bookmark>(this); } }
        #endregion
        #region Standard Methods
        [Category("Settings")]
        [Description("Copies the Bookmarks into an array.")]
        public void CopyTo(Bookmark[] array, int index) {
            if(mKids == null) Refresh();
            // Writes Count children into array starting at index. SetValue throws if the array is
            // too short.
            for(int dex = Count, pass = 0; pass < dex; pass ++) {
                array.SetValue(mKids[pass], index);
                ++index;
            }
        }
        #endregion
        #region Standard Properties
        [Category("Settings")]
        [Description("Gets or sets the Bookmark at the specified index.")]
        public Bookmark this[int index] {
                                            get {
                                                if(mKids == null) Refresh();
                                                if((index < 0) || (index >= mKids.Length)) 
                                                    throw new ArgumentOutOfRangeException(am.bkj(1513035539));
                                                return mKids[index];
                                            }
                                            set {
                                                if(mKids == null) Refresh();
                                                if((index < 0) || (index >= mKids.Length)) 
                                                    throw new ArgumentOutOfRangeException(am.bkj(1513034990));
                                                // The setter replaces: the new kid is inserted and
                                                // the old one, now one place up, is removed. The
                                                // same kid set again stays where it is.
                                                if(mKids[index] != null && mKids[index].Equals(value)) return;
                                                // Example: with kids [A,B,C], setting [1]=X first
                                                // gives [A,X,B,C], then RemoveAt(2) deletes B from
                                                // the document, leaving [A,X,C].
                                                Insert(index, value);
                                                RemoveAt(index + 1);
                                            }
                                        }
        #endregion
        #region Standard Methods
        [Category("Settings")]
        [Description("Add a Bookmark to the end of the list.")]
        public int Add(Bookmark value) {
            if(mKids == null) Refresh();
            // Insert grows mKids by one, so Length - 1 is the new child's index.
            Insert(mKids.Length, value);
            return mKids.Length - 1;
        }
        [Category("Settings")]
        [Description("Add a Bookmark to the end of the list.")]
        public int Add(string value) {
            if(mKids == null) Refresh();
            // The string overload goes through Insert(int, string), which creates a new bookmark
            // with this title.
            Insert(mKids.Length, value);
            return mKids.Length - 1;
        }
        [Category("Settings")]
        [Description("Removes all child Bookmarks.")]
        public void Clear() {
            if(mKids == null) Refresh();
            // The count is read once, and the item at index 0 is removed that many times. Each
            // RemoveAt deletes the child object from the document, not just from the list.
            for(int dex = mKids.Length, pass = 0; pass < dex; pass ++)
                RemoveAt(0);
        }
        [Category("Settings")]
        [Description("Determines whether the array contains a specific Bookmark.")]
        public bool Contains(Bookmark value) { return IndexOf(value) >= 0; }
        [Category("Settings")]
        [Description("Determines the index of a specific Bookmark.")]
        public int IndexOf(Bookmark value) {
            // A null value gives -1. Otherwise this returns the first child that is Equals to the
            // value.
            if(value != null) {
                for(int dex = Count, pass = 0; pass < dex; pass ++) {
                    if(this[pass].Equals(value))
                        return pass;
                }
            }
            return -1;
        }
        [Category("Settings")]
        [Description("Determines the index of a specific Bookmark.")]
        public int IndexOf(string value) {
            if(value != null) {
                for(int dex = Count, pass = 0; pass < dex; pass ++) {
                    // Finds the first child whose Title matches exactly, using ordinal,
                    // case-sensitive string equality.
                    if(this[pass].Title == value)
                        return pass;
                }
            }
            return -1;
        }
        [Category("Settings")]
        [Description("Inserts a Bookmark into the list at the specified position.")]
        public void Insert(int index, Bookmark value) {
            if(mKids == null) Refresh();
            if(index < 0 || index > mKids.Length) 
                throw new ArgumentOutOfRangeException(am.bkj(1513034981));
            // The value is added to the soup, and whatever the soup holds under the returned key
            // is used from then on. That may be a different instance from the one the caller
            // passed.
            value = (Bookmark)mObjects[mObjects.Add(value)];
            // The native insert gets the position and the child id. The cache then mirrors it: for
            // length 2 and index 1 it becomes [k0, value, k1].
            mIndirectObject.set_PropInt32(ObjectMethod.Insert, index, value.ID);
            Bookmark[] kids = new Bookmark[mKids.Length + 1];
            Array.Copy(mKids, 0, kids, 0, index);
            kids[index] = value;
            Array.Copy(mKids, index, kids, index + 1, mKids.Length - index);
            mKids = kids;
            GC.KeepAlive(this);
        }
        [Category("Settings")]
        [Description("Inserts a Bookmark into the list at the specified position.")]
        public void Insert(int index, string value) { InsertTitle(index, value); }
        #endregion
                              #region Private Methods
                              /// <summary>
                              /// The index is checked before Bookmark.Create, so a bad index
                              /// creates no object. The title and page are set after the insert.
                              /// The page comes from the document's current Page, and is only set
                              /// when that value is non-zero.
                              /// </summary>
                              private Bookmark InsertTitle(int inIndex, string inObject) {
                                  if(mKids == null) Refresh();
                                  if(inIndex < 0 || inIndex > mKids.Length) 
                                      throw new ArgumentOutOfRangeException(am.bkj(1513034992));
                                  Bookmark result = Bookmark.Create();
                                  Insert(inIndex, result);
                                  result.Title = inObject;
                                  if(mObjects != null && mObjects.Doc != null) {
                                      int page = mObjects.Doc.Page;
                                      if(page != 0)
                                          result.PageID = page;
                                  }
                                  return result;
                              }
                              #endregion
        #region Standard Methods
        [Category("Settings")]
        [Description("Removes a Bookmark.")]
        public bool Remove(Bookmark value) {
            // Returns false, and changes nothing, when the value is null or not a child.
            int index = IndexOf(value);
            if(index < 0)
                return false;
            RemoveAt(index);
            return true;
        }
        [Category("Settings")]
        [Description("Removes a Bookmark at a specified position.")]
        public void RemoveAt(int index) {
            if(mKids == null) Refresh();
            if(index < 0 || index >= mKids.Length) 
                throw new ArgumentOutOfRangeException(am.bkj(1513034959));
            // The child object is deleted from the document by its ID before it is dropped from
            // the cache.
            if(mObjects != null && mObjects.Doc != null) {
                Bookmark kid = this[index];
                if(kid != null)
                    mObjects.Doc.Delete(kid.ID);

                Bookmark[] kids = new Bookmark[mKids.Length - 1];
                Array.Copy(mKids, 0, kids, 0, index);
                Array.Copy(mKids, index + 1, kids, index, mKids.Length - index - 1);
                mKids = kids;
            }
        }
        [Category("Settings")]
        [Description("Gets an enumerator for the Collection.")]
        public IEnumerator<Bookmark> GetEnumerator() { return new BookmarkEnumerator(this); }
        [DebuggerBrowsable(DebuggerBrowsableState.Never), System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification="Explicit implementation must remain an instance method.")]
        bool ICollection<Bookmark>.IsReadOnly { get { return false; } }
        void ICollection<Bookmark>.Add(Bookmark value) { Add(value); }
        [DebuggerBrowsable(DebuggerBrowsableState.Never), System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification="Explicit implementation must remain an instance method.")]
        bool IList.IsFixedSize { get { return false; } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never), System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification="Explicit implementation must remain an instance method.")]
        bool IList.IsReadOnly { get { return false; } }
        /// <summary>
        /// The non-generic members cast to Bookmark, so a value of another type throws
        /// InvalidCastException here, in Add and in Insert.
        /// </summary>
        object IList.this[int index] { get { return this[index]; } set { this[index] = (Bookmark)value; } }
        int IList.Add(object value) { return Add((Bookmark)value); }
        /// <summary>
        /// Contains returns false for a non-null object that is not a Bookmark. IndexOf returns -1
        /// in that case. A null value is passed on and still yields false or -1.
        /// </summary>
        bool IList.Contains(object value) { return (value != null) && !(value is Bookmark) ? false : Contains((Bookmark)value); }
        int IList.IndexOf(object value) { return (value != null) && !(value is Bookmark) ? -1 : IndexOf((Bookmark)value); }
        void IList.Insert(int index, object value) { Insert(index, (Bookmark)value); }
        /// <summary>
        /// Values of other types are ignored silently.
        /// </summary>
        void IList.Remove(object value) { if(value == null || value is Bookmark) Remove((Bookmark)value); }
        #endregion
        #endregion
        #region IndirectObject.ICollection
        #region Standard Properties
        [DebuggerBrowsable(DebuggerBrowsableState.Never), System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification="Explicit implementation must remain an instance method.")]
        bool ICollection.IsSynchronized { get { return false; } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never), System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification="Explicit implementation must remain an instance method.")]
        object ICollection.SyncRoot { get { return this; } }
        #endregion
        #region Standard Methods
        /// <summary>
        /// Copies through the indexer, so the cache is loaded on first access.
        /// </summary>
        void ICollection.CopyTo(Array array, int index) {
            for(int dex = Count, pass = 0; pass < dex; pass ++) {
                array.SetValue(this[pass], index);
                ++index;
            }
        }
        #endregion
        #endregion
        #region IndirectObject.IEnumerable
        #region Standard Methods
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        #endregion
        #endregion
        #region Internal Methods
        /// <summary>
        /// Resolves each id through the soup by way of the generic MakeArray.
        /// </summary>
        internal static Bookmark[] MakeArray(int[] inIDs, ObjectSoup inObjects) { return MakeArray<Bookmark>(inIDs, inObjects); }
        #endregion
    }

	/// <summary>
	/// Steps through a bookmark's children by index. Count is taken when the enumerator is created.
	/// MoveNext throws InvalidOperationException once the live Count differs, so adding or removing
	/// children during a foreach fails on the next step.
	/// </summary>
	internal sealed class BookmarkEnumerator : IEnumerator<Bookmark> {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly Bookmark mBookmarks;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mIndex;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mCount;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Bookmark mPresent;

		public BookmarkEnumerator(Bookmark inCollection) {
			mBookmarks = inCollection;
			mIndex = -1;
            mCount = mBookmarks.Count;
			mPresent = null;
		}
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification="Disposable not required.")]
        void IDisposable.Dispose() { }

		/// <summary>
		/// mPresent is null before the first MoveNext, after the end and after Reset, so Current
		/// throws in each of those states.
		/// </summary>
		public Bookmark Current {
                                    get { 
                                        if(mPresent == null)
                                            throw new System.InvalidOperationException();
                                        return mPresent; 
                                    } 
                                }

		object IEnumerator.Current { get { return Current; } }

		public bool MoveNext() {
			// The index moves and mPresent is cleared before any check, so a failed or finished
			// MoveNext leaves Current throwing.
			++mIndex;
            mPresent = null;
            if(mCount != mBookmarks.Count)
                throw new System.InvalidOperationException();
			if(mIndex < 0 || mIndex >= mCount) 
				return false;
			mPresent = mBookmarks[mIndex];
			return true;
		}
		/// <summary>
		/// Rewinds to before the first child. It keeps the Count taken at construction.
		/// </summary>
		public void Reset() {
            mIndex = -1;
            mPresent = null;
        }
	}
}
