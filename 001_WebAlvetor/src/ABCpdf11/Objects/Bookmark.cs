/*
 * Represents one outline item and, at the same time, the list of its child items. Child wrappers
 * are cached in mKids beside the native object's own kid list. Refresh fills the cache on demand
 * from the native Kids string. Each list operation refreshes first when needed, then updates the
 * native object through ObjectMethod calls and rebuilds the cached array by copying. Adopt moves
 * an existing bookmark from its parent to the end of this one, and BookmarkEnumerator walks the
 * children by index.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf11.Objects {

	/// <summary>
	/// A bookmark or outline item.
	/// </summary>
	[Category("Component"), Description("A bookmark or outline item.")]
	public class Bookmark : IndirectObject, IList<Bookmark>, IList, IEquatable<Bookmark> {

		/// <summary>
		/// Cached child wrappers in native order. It is null until the first Refresh, after which
		/// Insert, RemoveAt and Adopt keep it in step rather than reloading it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Bookmark[] mKids;
		/// <summary>
		/// Set by the parent's Refresh. The Parent property does not read this field; it asks the
		/// native object instead.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Bookmark mParent;

	// --------------------------------------------------------------------------

		internal Bookmark( NIndirectObject inIndirectObject, ObjectSoup objects ) : base(inIndirectObject, objects)
			{}


	// --------------------------------------------------------------------------

		internal static Bookmark Create() {
			// A new bookmark starts from a minimal dictionary that holds only a Title entry.
			return (Bookmark)Bookmark.FromString("<</Title($)>>");
		}


	// --------------------------------------------------------------------------

		/// <summary>
		/// Test whether the two Bookmarks are the same.
		/// </summary>
		[Category("Settings"), Description("Test whether the two Bookmarks are the same.")]
		public bool Equals( Bookmark other ) {
			return base.Equals(other);
		}

	// --------------------------------------------------------------------------
		/// <summary>
		/// Whether the bookmark appears open or closed.
		/// </summary>
		[Category("Settings"), Description("Whether the bookmark appears open or closed.")]
		public virtual bool Open {
			get {
				return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.Open, 0));
			}
			set {
				mIndirectObject.set_PropBool( ObjectMethod.Open, 0, value );
				GC.KeepAlive(this);
			}
		}


	// --------------------------------------------------------------------------
		
		/// <summary>
		/// The parent of this bookmark.
		/// </summary>
		[Category("Settings"), Description("The parent of this bookmark.")]
		public virtual Bookmark Parent {
			get {
				if ( mObjects != null ) {
					// The parent ID from the native object is looked up in the object soup. An ID
					// that maps to anything other than a Bookmark yields null.
					return mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0))] as Bookmark;
				}
				return null;
			}
		}


	// --------------------------------------------------------------------------
		
		/// <summary>
		/// The destination Page associated with this bookmark.
		/// </summary>
		[Category("Settings"), Description("The destination Page associated with this bookmark.")]
		public virtual Page Page {
			get {
				if ( mObjects != null ) {
					return mObjects[PageID] as Page;
				}
				return null;
			}
			set {
				// Assigning null clears the destination by storing page ID 0.
				PageID = value != null ? value.ID : 0;
			}
		}


	// --------------------------------------------------------------------------
		
		/// <summary>
		/// The destination Page ID associated with this bookmark.
		/// </summary>
		[Category("Settings"), Description("The destination Page ID associated with this bookmark.")]
		public virtual int PageID {
			get {
				return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Page, 0));
			}
			set {
				mIndirectObject.set_PropInt32( ObjectMethod.Page, 0, value );
				GC.KeepAlive(this);
			}
		}


	// --------------------------------------------------------------------------
		/// <summary>
		/// The bookmark title to be displayed on screen.
		/// </summary>
		[Category("Settings"), Description("The bookmark title to be displayed on screen.")]
		public virtual string Title {
			get {
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Title, 0));
			}
			set {
				mIndirectObject.set_PropString( ObjectMethod.Title, 0, value );
				GC.KeepAlive(this);
			}
		}


	// --------------------------------------------------------------------------

		/// <summary>
		/// Refresh and reload the document bookmarks.
		/// </summary>
		[Category("Settings"), Description("Refresh and reload the document bookmarks.")]
		public virtual void Refresh() {
			// Rebuilds the whole cache from the native list of kid IDs and discards any earlier
			// array. Each non-null child gets this bookmark as its mParent, and null entries are
			// skipped.
			string kids = mIndirectObject.get_PropString(ObjectMethod.Kids, 0);
			GC.KeepAlive(this);
			mKids = MakeArray( Utilities.StringToIntArray(kids), mObjects );
			for ( int i = 0; i < mKids.Length; i++ ) {
				Bookmark mark = mKids[i];
				if ( mark != null ) {
					mark.mParent = this;
				}
			}
		}


	// --------------------------------------------------------------------------
		/// <summary>
		/// Adopt a specified bookmark.
		/// </summary>
		[Category("Settings"), Description("Adopt a specified bookmark.")]
		public void Adopt( Bookmark value) {
			// The throwing form of TryAdopt; with the silent flag, every failure returns quietly
			// instead.
			TryAdopt(value,false);
		}
		
		/// <summary>
		/// Runs its checks in order: same document, not itself, no cycle, not a root, found in its
		/// parent. Only then does it move the bookmark in both the caches and the native tree.
		/// </summary>
		private void TryAdopt(Bookmark value,bool inSilent) {
			if ( mKids == null ) Refresh();

			// A bookmark from another document's object soup cannot be moved in.
			if ( !object.ReferenceEquals(value.mObjects,mObjects) ) {
				if ( inSilent ) return;
				throw PDFException.Create("Attempt to adopt Bookmark from different document");
			}

			// Adopting itself is a no-op.
			if ( ID == value.ID ) return;
		
			int valueID = value.ID;
			int i;

			Bookmark cur = this;

			// Walks up from this bookmark through native parents, for at most 1000 steps. The move
			// is rejected if value is this bookmark or one of its ancestors, because that would
			// create a loop. For example, adopting a grandparent into its grandchild finds the
			// grandparent two steps up and throws.
			for ( i = 0; i < 1000; i++ ) {
				if ( cur.ID == valueID ) {
					if ( inSilent ) return;
					throw PDFException.Create("Recursive adopt");
				}
				cur = cur.Parent;
				if ( cur == null ) {
					break;
				}
			}

			// A bookmark without a parent is an outline root and is not moved.
			cur = value.Parent;
			if ( cur == null ) {
				if ( inSilent ) return;
				throw PDFException.Create("Attempt to move root Bookmark");
			}

			// IndexOf refreshes the old parent if needed, so its cache exists before it is copied
			// below.
			i = cur.IndexOf(value);
			if ( i < 0 ) {
				if ( inSilent ) return;
				throw PDFException.Create("Internal error");
			}

			// Removes value from the old parent's cache only; the native tree changes through the
			// Detach and Attach calls that follow. If the old parent is this bookmark, the child
			// is removed here and appended again below. For example, children A, B, C with
			// Adopt(A) become B, C, A.
			Bookmark[] newMarks = new Bookmark[cur.mKids.Length-1];
			Array.Copy(cur.mKids,0,newMarks,0,i);
			Array.Copy(cur.mKids,i+1,newMarks,i,cur.mKids.Length-i-1);
			cur.mKids = newMarks;

			value.mIndirectObject.set_PropInt32(ObjectMethod.Detach, 0, 0);
			GC.KeepAlive(value);
			
			newMarks = new Bookmark[mKids.Length+1];
			Array.Copy(mKids,0,newMarks,0,mKids.Length);
			newMarks[mKids.Length] = value;
			mKids = newMarks;

			// The native attach is made after the cache has gained value as its last entry.
			mIndirectObject.set_PropInt32(ObjectMethod.Attach, 0, value.ID);
			GC.KeepAlive(this);
		}

	// --------------------------------------------------------------------------
		/// <summary>
		/// The number of Bookmarks in the collection.
		/// </summary>
		[Category("Settings"), Description("The number of Bookmarks in the collection.")]
		public int Count {
			get {
				// Reading the count triggers the first Refresh.
				if ( mKids == null ) Refresh();
				return mKids.Length;
			}
		}

		internal ReadOnlyCollection<Bookmark> Items {
			get {
				// ReadOnlyCollection wraps this live list, so it reflects later changes.
				return new ReadOnlyCollection<Bookmark>(this);
			}
		}


	// --------------------------------------------------------------------------
		/// <summary>
		/// Copies the Bookmarks into an array.
		/// </summary>
		[Category("Settings"), Description("Copies the Bookmarks into an array.")]
		public void CopyTo(Bookmark[] array, int index) {
			if ( mKids == null ) Refresh();
			// Copies Count entries into the array, starting at position index.
			for ( int i = Count, j = 0; j < i; j++ ) {
				array.SetValue(mKids[j],index);
				index++;
			}
		}


	// --------------------------------------------------------------------------
		/// <summary>
		/// Gets or sets the Bookmark at the specified index.
		/// </summary>
		[Category("Settings"), Description("Gets or sets the Bookmark at the specified index.")]
		public Bookmark this[int index] {
			get {
				if ( mKids == null ) Refresh();
				if ( index < 0 || index >= mKids.Length ) {
					throw new ArgumentOutOfRangeException("Index out of range");
				}
				return mKids[index] as Bookmark;
			}
			set {
				if ( mKids == null ) Refresh();
				if ( index < 0 || index >= mKids.Length ) {
					throw new ArgumentOutOfRangeException("Index out of range");
				}
				// The setter replaces: the new entry is inserted and the old one, now at index + 1,
				// is removed. The same entry set again stays where it is.
				if ( mKids[index] != null && mKids[index].Equals(value) ) return;
				Insert(index,value);
				RemoveAt(index + 1);
			}
		}


	// --------------------------------------------------------------------------
		/// <summary>
		/// Add a Bookmark to the end of the list.
		/// </summary>
		[Category("Settings"), Description("Add a Bookmark to the end of the list.")]
		public int Add( Bookmark value) {
			if ( mKids == null ) Refresh();
			// Inserts at the end, so the returned index is the new last slot. For example, adding
			// to a list of 3 returns 3.
			Insert(mKids.Length,value);
			return(mKids.Length-1);
		}


	// --------------------------------------------------------------------------
		/// <summary>
		/// Add a Bookmark to the end of the list.
		/// </summary>
		[Category("Settings"), Description("Add a Bookmark to the end of the list.")]
		public int Add( string value) {
			if ( mKids == null ) Refresh();
			// Uses the string overload, which creates a new bookmark with that title.
			Insert(mKids.Length,value);
			return(mKids.Length-1);
		}


	// --------------------------------------------------------------------------
		/// <summary>
		/// Removes all child Bookmarks.
		/// </summary>
		[Category("Settings"), Description("Removes all child Bookmarks.")]
		public void Clear() {
			if ( mKids == null ) Refresh();
			// Removes the first child as many times as there were children at the start.
			for ( int j = mKids.Length, i = 0; i < j; i++ ) {
				RemoveAt(0);
			}
		}

	// --------------------------------------------------------------------------
		/// <summary>
		/// Determines whether the array contains a specific Bookmark.
		/// </summary>
		[Category("Settings"), Description("Determines whether the array contains a specific Bookmark.")]
		public bool Contains( Bookmark value) {
			return (IndexOf(value)>=0);
		}


	// --------------------------------------------------------------------------
		/// <summary>
		/// Determines the index of a specific Bookmark.
		/// </summary>
		[Category("Settings"), Description("Determines the index of a specific Bookmark.")]
		public int IndexOf( Bookmark value) {
			if ( value != null ) {
				for ( int j = Count, i = 0; i < j; i++ ) {
					// A linear search by Equals that returns the first match. A null value or no
					// match gives -1.
					if ( this[i].Equals(value) ) {
						return(i);
					}
				}
			}
			return -1;
		}


	// --------------------------------------------------------------------------
		/// <summary>
		/// Determines the index of a specific Bookmark.
		/// </summary>
		[Category("Settings"), Description("Determines the index of a specific Bookmark.")]
		public int IndexOf( string value) {
			if ( value != null ) {
				for ( int j = Count, i = 0; i < j; i++ ) {
					// Matches the exact, case-sensitive title, and the first child with that title
					// wins.
					if ( this[i].Title == value ) {
						return(i);
					}
				}
			}
			return -1;
		}


	// --------------------------------------------------------------------------
		/// <summary>
		/// Inserts a Bookmark into the list at the specified position.
		/// </summary>
		[Category("Settings"), Description("Inserts a Bookmark into the list at the specified position.")]
		public void Insert(int index, Bookmark value) {
			if ( mKids == null ) Refresh();
			if ( index < 0 || index > mKids.Length ) {
				throw new ArgumentOutOfRangeException("Index out of range");
			}


			// The value is added to the object soup, and the object the soup holds at the returned
			// index is used from here on, for both the native insert and the cache.
			value = (Bookmark)mObjects[ mObjects.Add(value) ];
			
			// The native kid list receives the ID at the same index the cache uses below.
			mIndirectObject.set_PropInt32(ObjectMethod.Insert, index, value.ID);

			// Rebuilds the cache with one extra slot. For example, kids A, B with index 1 become
			// A, value, B.
			Bookmark[] marks = new Bookmark[mKids.Length+1];
			Array.Copy(mKids,0,marks,0,index);
			marks[index] = value as Bookmark;
			Array.Copy(mKids,index,marks,index+1,mKids.Length-index);
			mKids = marks;
			
			GC.KeepAlive(this);
		}


	// --------------------------------------------------------------------------
		/// <summary>
		/// Inserts a Bookmark into the list at the specified position.
		/// </summary>
		[Category("Settings"), Description("Inserts a Bookmark into the list at the specified position.")]
		public void Insert(int index, string value) {
			InsertBookmark(index,value);
		}
		
		private Bookmark InsertBookmark(int index, string value) {
			if ( mKids == null ) Refresh();
			if ( index < 0 || index > mKids.Length ) {
				throw new ArgumentOutOfRangeException("Index out of range");
			}

			// The bookmark is inserted before its title and page are set. It points at the
			// document's current page only when that page ID is non-zero.
			Bookmark mark = Bookmark.Create();
			Insert(index,mark);
			mark.Title = value;
			if ( mObjects != null && mObjects.Doc != null ) {
				int pageID = mObjects.Doc.Page;
				if ( pageID != 0 ) {
					mark.PageID = pageID;
				}
			}
			return mark;
		}


	// --------------------------------------------------------------------------
		/// <summary>
		/// Removes a Bookmark.
		/// </summary>
		[Category("Settings"), Description("Removes a Bookmark.")]
		public bool Remove(Bookmark value) {
			int index = IndexOf(value);
			if ( index < 0 ) return false;
			RemoveAt(index);
			return true;
		}


	// --------------------------------------------------------------------------
		/// <summary>
		/// Removes a Bookmark at a specified position.
		/// </summary>
		[Category("Settings"), Description("Removes a Bookmark at a specified position.")]
		public void RemoveAt(int index) {
			if ( mKids == null ) Refresh();
			if ( index < 0 || index >= mKids.Length ) {
				throw new ArgumentOutOfRangeException("Index out of range");
			}

			// The child is deleted from the document and dropped from the cache only when both the
			// object soup and its document exist. Otherwise nothing changes after the range check.
			if ( mObjects != null && mObjects.Doc != null ) {
				Bookmark mark = this[index];
				if ( mark != null ) {
					mObjects.Doc.Delete(mark.ID);
				}
				Bookmark[] marks = new Bookmark[mKids.Length-1];
				Array.Copy(mKids,0,marks,0,index);
				Array.Copy(mKids,index+1,marks,index,mKids.Length-index-1);
				mKids = marks;
			}
		}


	// --------------------------------------------------------------------------
		/// <summary>
		/// Gets an enumerator for the Collection.
		/// </summary>
		[Category("Settings"), Description("Gets an enumerator for the Collection.")]
		public IEnumerator<Bookmark> GetEnumerator() {
			// The enumerator records Count when it is created.
			return new BookmarkEnumerator(this);
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool ICollection<Bookmark>.IsReadOnly {
			get {
				return false;
			}
		}

		/// <summary>
		/// The index returned by Add is discarded here.
		/// </summary>
		void ICollection<Bookmark>.Add(Bookmark value) {
			Add(value);
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IList.IsFixedSize {
			get {
				return false;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IList.IsReadOnly {
			get {
				return false;
			}
		}

		object IList.this[int index] {
			get {
				return this[index];
			}
			set {
				// A value that is not a Bookmark throws InvalidCastException at the cast.
				this[index] = (Bookmark) value;
			}
		}

		int IList.Add(object value) {
			return Add((Bookmark) value);
		}

		bool IList.Contains(object value) {
			// An object of another type is simply not found. Null falls through and gives false,
			// because IndexOf(null) returns -1.
			if ( value != null && !(value is Bookmark) ) return false;
			return Contains((Bookmark) value);
		}

		int IList.IndexOf(object value) {
			if ( value != null && !(value is Bookmark) ) return -1;
			return IndexOf((Bookmark) value);
		}

		void IList.Insert(int index, object value) {
			Insert(index,(Bookmark) value);
		}

		void IList.Remove(object value) {
			// A value of another type is ignored rather than throwing.
			if ( value == null || value is Bookmark ) {
				Remove((Bookmark) value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool ICollection.IsSynchronized {
			get {
				return false;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		object ICollection.SyncRoot {
			get {
				return this;
			}
		}

		/// <summary>
		/// Unlike the typed CopyTo, this reads through the indexer, which refreshes and
		/// range-checks each access.
		/// </summary>
		void ICollection.CopyTo(Array array, int index) {
			for ( int i = Count, j = 0; j < i; j++ ) {
				array.SetValue(this[j],index);
				index++;
			}
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}


	// --------------------------------------------------------------------------

		internal static Bookmark[] MakeArray( int[] inIDs, ObjectSoup inObjects ) {
			return MakeArray<Bookmark>(inIDs,inObjects);
		}

	}

}

namespace WebAlvetor.ABCpdf11.Objects {

	/// <summary>
	/// Provides an iterator for a Bookmark Collection.
	/// </summary>
	internal sealed class BookmarkEnumerator : IEnumerator<Bookmark> {

		/// <summary>
		/// The bookmark whose children are enumerated.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Bookmark mCol;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mIndex;
		/// <summary>
		/// The child count at creation. MoveNext compares it with the live count to detect a change
		/// in size.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mCount;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Bookmark mCurrent;
	
	
// --------------------------------------------------------------------------
	
		public BookmarkEnumerator( Bookmark col) {
			mCol = col;
			mIndex = -1;
			mCount = mCol.Count;
			mCurrent = null;
		}
		

// --------------------------------------------------------------------------

		void IDisposable.Dispose() {}


		public Bookmark Current {
			get {
				// mCurrent is null before the first MoveNext, after the end and after Reset, so
				// reading Current throws at those points.
				if ( mCurrent == null ) throw new InvalidOperationException();
				return mCurrent;
			}
		}

    	object System.Collections.IEnumerator.Current {
			get {
				return Current;
			}
		}


// --------------------------------------------------------------------------

		public bool MoveNext() {
			mIndex++;
			mCurrent = null;
			// If the number of children has changed since the enumerator was created, MoveNext
			// throws.
			if ( mCount != mCol.Count ) throw new InvalidOperationException();
			if ( mIndex < 0 || mIndex >= mCount ) {
				return false;
			}
			mCurrent = mCol[mIndex];

			return true;
		}


// --------------------------------------------------------------------------

		public void Reset() {
			// Resets only the position. The recorded count stays, so a later MoveNext still throws
			// if the list has changed size.
			mIndex = -1;
			mCurrent = null;
		}


	}

}
