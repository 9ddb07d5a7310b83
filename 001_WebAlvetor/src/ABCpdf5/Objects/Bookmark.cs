using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using am = WebAlvetor.ABCpdf14.Internal.am;

namespace WebAlvetor.ABCpdf5.Objects
{
	/// <summary>
	/// A bookmark or Outline item.
	/// </summary>
	[Category("Component"), Description("A bookmark or outline item.")]
	public class Bookmark : IndirectObject, IList, ICollection, System.Collections.IEnumerable
	{
		internal Bookmark(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }
		internal static Bookmark Create() { return (Bookmark)IndirectObject.FromString(am.bkj(1512964322)); }

		internal Bookmark[] mKids;
		internal Bookmark mParent;

		/// <summary>
		/// Whether the bookmark appears open or closed.
		/// </summary>
		[Category("Settings"), Description("Whether the bookmark appears open or closed.")]
		public virtual bool Open
		{
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.Open, 0)); }
			set
			{
				mIndirectObject.set_PropBool(ObjectMethod.Open, 0, value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The parent of this bookmark.
		/// </summary>
		[Category("Settings"), Description("The parent of this bookmark.")]
		public virtual Bookmark Parent
		{
			get
			{
				ObjectSoup soup = mObjects;
				if (soup != null)
				{
					int ptr = XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0));
					return soup[ptr] as Bookmark;
				}
				return null;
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
				ObjectSoup soup = mObjects;
				if (soup != null)
				{
					return soup[PageID] as Page;
				}
				return null;
			}
			set { PageID = value != null ? value.ID : 0; }
		}

		/// <summary>
		/// The destination Page ID associated with this bookmark.
		/// </summary>
		[Category("Settings"), Description("The destination Page ID associated with this bookmark.")]
		public virtual int PageID
		{
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Page, 0)); }
			set
			{
				mIndirectObject.set_PropInt32(ObjectMethod.Page, 0, value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The bookmark title to be displayed on screen.
		/// </summary>
		[Category("Settings"), Description("The bookmark title to be displayed on screen.")]
		public virtual string Title
		{
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Title, 0)); }
			set
			{
				mIndirectObject.set_PropString(ObjectMethod.Title, 0, value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Refresh and reload the document bookmarks.
		/// </summary>
		[Category("Settings"), Description("Refresh and reload the document bookmarks.")]
		public virtual void Refresh()
		{
			string retVal = mIndirectObject.get_PropString(ObjectMethod.Kids, 0);
			GC.KeepAlive(this);
			// Rebuilds the cached child list from the native kids and links each child back to
			// this bookmark; null entries are kept as they are.
			mKids = MakeArray(Utilities.StringToIntArray(retVal), mObjects);
			for (int i = 0; i < mKids.Length; ++i)
			{
				Bookmark child = mKids[i];
				if (child != null) child.mParent = this;
			}
		}

		/// <summary>
		/// Adopt a specified bookmark.
		/// </summary>
		/// <param name="value">Bookmark to adopt.</param>
		[Category("Settings"), Description("Adopt a specified bookmark.")]
		public void Adopt(Bookmark value)
		{
			if (mKids == null) Refresh();
			// Moving a bookmark between documents is refused; both must share the same object
			// soup.
			if (!object.ReferenceEquals(value.mObjects, mObjects)) throw PDFException.Create(am.bkj(1512964294));
			int id = value.ID;
			// Adopting itself is a no-op.
			if (ID == id) return;
			Bookmark parent;
			parent = this;
			// Walk up from this bookmark to the root; if the candidate appears among the
			// ancestors, adopting it would create a cycle. The walk is capped at 1000 levels so a
			// corrupt, looping parent chain cannot spin forever.
			for (int i = 0; i < 1000; i++)
			{
				if (parent.ID == id) throw PDFException.Create(am.bkj(1512964238));
				parent = parent.Parent;
				if (parent == null) break;
			}
			// Only a bookmark that currently has a parent can be adopted, since it must first be
			// detached from that parent's list.
			parent = value.Parent;
			if (parent == null) throw PDFException.Create(am.bkj(1512964193));
			int index = parent.IndexOf(value);
			if (index < 0) throw PDFException.Create(am.bkj(1512964185));
			Bookmark[] kids;
			// Remove the value from the old parent's cached kids before detaching it natively,
			// keeping the cache and the document in step. Example: kids of length 4 with index 1
			// copies items 0, then 2 and 3.
			kids = new Bookmark[parent.mKids.Length - 1];
			Array.Copy(parent.mKids, 0, kids, 0, index);
			Array.Copy(parent.mKids, index + 1, kids, index, parent.mKids.Length - index - 1);
			parent.mKids = kids;
			value.mIndirectObject.set_PropInt32(ObjectMethod.Detach, 0, 0);
			GC.KeepAlive(value);
			// The adopted bookmark is always appended as the last child.
			kids = new Bookmark[mKids.Length + 1];
			Array.Copy(mKids, 0, kids, 0, mKids.Length);
			kids[mKids.Length] = value;
			mKids = kids;
			mIndirectObject.set_PropInt32(ObjectMethod.Attach, 0, value.ID);
			GC.KeepAlive(this);
		}

		#region IList members

		#region public members

		/// <summary>
		/// Gets the number of child Bookmarks.
		/// </summary>
		[Category("Settings"), Description("The number of Bookmarks in the collection.")]
		public int Count
		{
			get 
			{ 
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
			int count = Count;
			for (int i = 0; i < count; i++)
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
				// Every accessor first loads the child cache lazily, so the first access reads the
				// document.
				if (index < 0 || index >= mKids.Length) throw new ArgumentOutOfRangeException(am.bkj(1512672996));
				return mKids[index]; 
			}
			set
			{
				if (mKids == null) Refresh();
				if (index < 0 || index >= mKids.Length) throw new ArgumentOutOfRangeException(am.bkj(1512673011));
				// The setter replaces: the new item is inserted and the old one, now one place up,
				// is removed. The same item set again stays where it is.
				if (mKids[index] != null && mKids[index].Equals(value)) return;
				Insert(index, value);
				RemoveAt(index + 1);
			}
		}

		/// <summary>
		/// Add a Bookmark to the end of the list.
		/// </summary>
		/// <returns>The index at which the Bookmark was added.</returns>
		[Category("Settings"), Description("Add a Bookmark to the end of the list.")]
		public int Add(Bookmark value)
		{
			if (mKids == null) Refresh();
			Insert(mKids.Length, value);
			// Insert has already grown mKids, so the new item sits at Length - 1.
			return mKids.Length - 1;
		}

		/// <summary>
		/// Add a Bookmark to the end of the list.
		/// </summary>
		/// <returns>The index at which the Bookmark was added.</returns>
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
			int count = mKids.Length;
			// Always removes index 0, since each removal shifts the remaining children down; the
			// count is captured before the loop.
			for (int i = 0; i < count; i++) RemoveAt(0);
		}

		/// <summary>
		/// Determines whether the array contains a specific Bookmark.
		/// </summary>
		/// <returns>True if the Bookmark is found, false if not found.</returns>
		[Category("Settings"), Description("Determines whether the array contains a specific Bookmark.")]
		public bool Contains(Bookmark value)
		{
			return IndexOf(value) >= 0;
		}

		/// <summary>
		/// Determines the index of a specific Bookmark.
		/// </summary>
		/// <returns>The index, or -1 if not found.</returns>
		[Category("Settings"), Description("Determines the index of a specific Bookmark.")]
		public int IndexOf(Bookmark value)
		{
			if (value != null)
			{
				int count = Count;
				for (int i = 0; i < count; i++)
				{
					// Comparison uses Equals on each child; a null child in the list would throw
					// here.
					if (this[i].Equals(value)) return i;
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
			if (index < 0 || index > mKids.Length) throw new ArgumentOutOfRangeException(am.bkj(1512672974));
			// Adding to the soup returns the ID of the stored object, and the stored instance
			// replaces the argument so the list holds the soup's copy.
			value = (Bookmark)mObjects[mObjects.Add(value)];
			// The native insert happens before the cache update so both reflect the same position.
			mIndirectObject.set_PropInt32(ObjectMethod.Insert, index, value.ID);
			Bookmark[] kids = new Bookmark[mKids.Length + 1];
			Array.Copy(mKids, 0, kids, 0, index);
			kids[index] = value;
			Array.Copy(mKids, index, kids, index + 1, mKids.Length - index);
			mKids = kids;
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Inserts a Bookmark into the list at the specified position.
		/// </summary>
		[Category("Settings"), Description("Inserts a Bookmark into the list at the specified position.")]
		public void Insert(int index, string value)
		{
			if (mKids == null) Refresh();
			if (index < 0 || index > mKids.Length) throw new ArgumentOutOfRangeException(am.bkj(1512672965));
			Bookmark bookmark = Bookmark.Create();
			// The new bookmark is inserted first, then titled, and pointed at the document's
			// current page when there is one (page ID zero means none).
			Insert(index, bookmark);
			bookmark.Title = value;

			var soup = mObjects;
			if (soup != null)
			{
				Doc doc = soup.Doc;
				if (doc != null)
				{
					int pageID = doc.Page;
					if (pageID != 0) bookmark.PageID = pageID;
				}
			}
		}

		/// <summary>
		/// Removes a Bookmark.
		/// </summary>
		[Category("Settings"), Description("Removes a Bookmark.")]
		public void Remove(Bookmark value)
		{
			int index = IndexOf(value);
			if (index >= 0) RemoveAt(index);
		}

		/// <summary>
		/// Removes a Bookmark at a specified position.
		/// </summary>
		[Category("Settings"), Description("Removes a Bookmark at a specified position.")]
		public void RemoveAt(int index)
		{
			if (mKids == null) Refresh();
			if (index < 0 || index >= mKids.Length) throw new ArgumentOutOfRangeException(am.bkj(1512672976));

			// Without an owning document nothing is deleted and the cache is left unchanged.
			var soup = mObjects;
			if (soup != null)
			{
				Doc doc = soup.Doc;
				if (doc != null)
				{
					Bookmark item = this[index];
					// Deletes the child object from the document, then drops it from the cached
					// list.
					if (item != null) doc.Delete(item.ID);
					Bookmark[] kids;
					kids = new Bookmark[mKids.Length - 1];
					Array.Copy(mKids, 0, kids, 0, index);
					Array.Copy(mKids, index + 1, kids, index, mKids.Length - index - 1);
					mKids = kids;
				}
			}
		}

		/// <summary>
		/// Gets an enumerator for the Collection.
		/// </summary>
		[Category("Settings"), Description("Gets an enumerator for the Collection.")]
		public System.Collections.IEnumerator GetEnumerator()
		{
			return new BookmarkEnumerator(this);
		}

		#endregion

		#region IList explicit interface members

		bool IList.IsFixedSize
		{
			get { return false; }
		}

		bool IList.IsReadOnly
		{
			get { return false; }
		}

		object IList.this[int index]
		{
			get { return this[index]; }
			set { this[index] = (Bookmark)value; }
		}

		int IList.Add(object value)
		{
			return Add((Bookmark)value);
		}

		void IList.Clear()
		{
			Clear();
		}

		bool IList.Contains(object value)
		{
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
			if (value == null || value is Bookmark)
			{
				Remove((Bookmark)value);
			}
		}

		void IList.RemoveAt(int index)
		{
			RemoveAt(index);
		}

		#endregion

		#endregion

		#region ICollection members

		#region public members

		/// <summary>
		/// Gets the number of child Bookmarks.
		/// </summary>
		int ICollection.Count
		{
			get { return Count; }
		}

		#endregion

		#region ICollection explicit interface members

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		object ICollection.SyncRoot
		{
			get { return this; }
		}

		/// <summary>
		/// Copies the Bookmarks into an array.
		/// </summary>
		void ICollection.CopyTo(Array array, int index)
		{
			int count = Count;
			for (int i = 0; i < count; i++)
			{
				array.SetValue(this[i], index);
				index++;
			}
		}

		#endregion

		#region IEnumerable explicit interface members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		#endregion

		internal static Bookmark[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return IndirectObject.MakeArray<Bookmark>(inIDs, inObjects);
		}
	}

	#region BookmarkEnumerator

	sealed internal class BookmarkEnumerator : System.Collections.IEnumerator
	{
		public BookmarkEnumerator(Bookmark col)
		{
			mCol = col;
			mPos = -1;
			mItem = null;
		}

		object System.Collections.IEnumerator.Current
		{
			get
			{
				if (mItem == null) throw new InvalidOperationException();
				return mItem;
			}
		}

		bool System.Collections.IEnumerator.MoveNext()
		{
			++mPos;
			mItem = null;
			// Count is re-read on each step, so changes made during enumeration alter how far it
			// goes.
			if (mPos < 0 || mPos >= mCol.Count) return false;
			mItem = mCol[mPos];
			return true;
		}

		void System.Collections.IEnumerator.Reset()
		{
			mPos = -1;
			mItem = null;
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private Bookmark mCol;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private int mPos;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private Bookmark mItem;
	}

	#endregion
}
