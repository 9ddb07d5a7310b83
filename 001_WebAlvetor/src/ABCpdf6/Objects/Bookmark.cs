using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Collections;
using WebAlvetor.ABCpdf6.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14;

namespace WebAlvetor.ABCpdf6.Objects
{
	/// <summary>
	/// A bookmark or outline item.
	/// </summary>
	[Category("Component"),Description("A bookmark or outline item.")]
	public class Bookmark : IndirectObject, IList
	{
		/// <summary>
		/// Cached child list, filled lazily by Refresh; null means not yet loaded, and every list
		/// member reloads it first.
		/// </summary>
		internal Bookmark[] mKids;
		internal Bookmark mParent;

		internal Bookmark(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}

		internal static Bookmark Create() { return (Bookmark)IndirectObject.FromString("<<>>"); }

		/// <summary>
		/// Whether the bookmark appears open or closed.
		/// </summary>
		[Category("Settings"),Description("Whether the bookmark appears open or closed.")]
		public virtual bool Open
		{
			get {return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.Open, 0));}
			set {mIndirectObject.set_PropBool(ObjectMethod.Open, 0, value); GC.KeepAlive(this);}
		}

		/// <summary>
		/// The parent of this bookmark.
		/// </summary>
		[Category("Settings"),Description("The parent of this bookmark.")]
		public virtual Bookmark Parent
		{
			get 
			{ 
				if (mObjects != null)
					return mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0))] as Bookmark;
				return null;
			}
		}

		/// <summary>
		/// The destination Page associated with this bookmark.
		/// </summary>
		[Category("Settings"),Description("The destination Page associated with this bookmark.")]
		public virtual Page Page
		{
			get 
			{ 
				if (mObjects != null)
					return mObjects[this.PageID] as Page;
				return null;
			}
			set 
			{
				// A null page is stored as ID 0, which clears the destination.
				this.PageID = (value != null ? value.ID : 0);
			}
		}

		/// <summary>
		/// The destination Page ID associated with this bookmark.
		/// </summary>
		[Category("Settings"),Description("The destination Page ID associated with this bookmark.")]
		public virtual int PageID
		{
			get 
			{ 
				return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Page, 0));
			}
			set 
			{
				mIndirectObject.set_PropInt32(ObjectMethod.Page, 0, value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The bookmark title to be displayed on screen.
		/// </summary> 
		[Category("Settings"),Description("The bookmark title to be displayed on screen.")]
		public virtual string Title
		{
			get {return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Title, 0));}
			set {mIndirectObject.set_PropString(ObjectMethod.Title, 0, value); GC.KeepAlive(this); }
		}

		/// <summary>
		/// Refresh and reload the document bookmarks.
		/// </summary>
		[Category("Settings"),Description("Refresh and reload the document bookmarks.")]
		public virtual void Refresh()
		{
			string kids = mIndirectObject.get_PropString(ObjectMethod.Kids, 0);
			GC.KeepAlive(this);
			// Rebuilds the child cache from the low-level Kids ID list and points each child back
			// at this bookmark.
			this.mKids = Bookmark.MakeArray(Utilities.StringToIntArray(kids), mObjects);
			for (int i = 0; i < this.mKids.Length; ++i)
			{
				Bookmark kid = this.mKids[i];
				// MakeArray may leave null slots, so they are skipped when setting the parent
				// link.
				if (kid != null)
					kid.mParent = this;
			}
		}

		/// <summary>
		/// Adopt a specified bookmark.
		/// </summary>
		[Category("Settings"),Description("Adopt a specified bookmark.")]
		public void Adopt(Bookmark value)
		{
			if (mKids == null)
				Refresh();
			// Both bookmarks must share the same object soup; moving one between documents is
			// rejected.
			if (!object.ReferenceEquals(value.mObjects, mObjects))
				throw PDFException.Create(Atom.k_subDoc);
			if (ID == value.ID)
				return; // don't attach to self
			Bookmark parent;

			// protects against circular structures
			int valueID = value.ID;
			// Walks up from this bookmark to the root, at most 1000 levels, and refuses the move
			// if the value is an ancestor, which would create a loop.
			parent = this;
			for (int i = 0; i < 1000; ++i)
			{
				if (parent.ID == valueID)
					throw PDFException.Create(Atom.k_circularDirectObjects);
				parent = parent.Parent;
				if (parent == null)
					break;
			}

			// detach the value
			// get the parent of the value
			parent = value.Parent;
			// A bookmark with no parent cannot be detached, so it cannot be adopted either.
			if (parent == null)
				throw PDFException.Create(Atom.k_cannotDetach);
			// find the index of the value
			int index = parent.IndexOf(value);
			if (index < 0)
				throw PDFException.Create(Atom.k_xrefInvalidLocation);
			// remove the item
			Bookmark[] dest = new Bookmark[parent.mKids.Length-1];
			Array.Copy(parent.mKids, 0, dest, 0, index);
			Array.Copy(parent.mKids, index + 1, dest, index, parent.mKids.Length - index - 1);
			parent.mKids = dest;
			// remove in the low-level too
			value.mIndirectObject.set_PropInt32(ObjectMethod.Detach, 0, 0);
			GC.KeepAlive(value);

			// attach the value
			// add the value
			dest = new Bookmark[mKids.Length+1];
			Array.Copy(mKids, 0, dest, 0, mKids.Length);
			dest[mKids.Length] = value;
			mKids = dest;
			// add in the low level too
			mIndirectObject.set_PropInt32(ObjectMethod.Attach, 0, value.ID);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// The number of Bookmarks in the collection.
		/// </summary>
		[Category("Settings"),Description("The number of Bookmarks in the collection.")]
		public int Count { get {if (mKids == null) Refresh(); return mKids.Length; } }

		/// <summary>
		/// Copies the Bookmarks into an array.
		/// </summary>
		[Category("Settings"),Description("Copies the Bookmarks into an array.")]
		public void CopyTo(Bookmark[] array, int index)
		{
			if (mKids == null) Refresh();
			int n = Count;
			for (int i = 0; i < n; ++i) 
			{
				// Array.SetValue needs room for Count items from index onward, or it throws.
				array.SetValue(this.mKids[i], index);
				++index;
			}
		}

		/// <summary>
		/// Gets or sets the Bookmark at the specified index.
		/// </summary>
		[Category("Settings"),Description("Gets or sets the Bookmark at the specified index.")]
		public Bookmark this[int index]
		{
			get
			{
				if (mKids == null) Refresh();
				if (index < 0 || index >= mKids.Length)
					throw new ArgumentOutOfRangeException(Atom.k_invalidIndex);
				return this.mKids[index];
			}
			set
			{
				if (mKids == null) Refresh();
				if (index < 0 || index >= mKids.Length)
					throw new ArgumentOutOfRangeException(Atom.k_invalidIndex);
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
		[Category("Settings"),Description("Add a Bookmark to the end of the list.")]
		public int Add(Bookmark value)
		{
			if (mKids == null)
				Refresh();
			Insert(mKids.Length, value);
			// Insert has already grown mKids, so the new item sits at Length - 1.
			return mKids.Length - 1;
		}
		
		/// <summary>
		/// Add a Bookmark to the end of the list.
		/// </summary>
		[Category("Settings"),Description("Add a Bookmark to the end of the list.")]
		public int Add(string value)
		{
			if (mKids == null)
				Refresh();
			Insert(mKids.Length, value);
			return mKids.Length - 1;
		}

		/// <summary>
		/// Removes all child Bookmarks.
		/// </summary>
		[Category("Settings"),Description("Removes all child Bookmarks.")]
		public void Clear()
		{
			if (mKids == null)
				Refresh();
			int n = mKids.Length;
			// Always removes index 0 because each removal shifts the rest down; n is captured
			// first because the length shrinks.
			for(int i= 0; i < n; ++i)
				RemoveAt(0);
		}
		
		/// <summary>
		/// Determines whether the array contains a specific Bookmark.
		/// </summary>
		[Category("Settings"),Description("Determines whether the array contains a specific Bookmark.")]
		public bool Contains(Bookmark value)
		{
			return IndexOf(value) >= 0;
		}
		
		/// <summary>
		/// Determines the index of a specific Bookmark.
		/// </summary>
		[Category("Settings"),Description("Determines the index of a specific Bookmark.")]
		public int IndexOf(Bookmark value)
		{
			if (value != null)
			{
				// Items are matched with Equals, so a different wrapper for the same object can
				// still match.
				int n = this.Count;
				for (int i = 0; i < n; ++i)
					if (this[i].Equals(value))
						return i;
			}
			return -1;
		}

		/// <summary>
		/// Inserts a Bookmark into the list at the specified position.
		/// </summary>
		[Category("Settings"),Description("Inserts a Bookmark into the list at the specified position.")]
		public void Insert(int index, Bookmark value)
		{
			if (mKids == null)
				Refresh();
			if (index < 0 || index > mKids.Length)
				throw new ArgumentOutOfRangeException(Atom.k_invalidIndex);
			// Adds the value to the soup and uses the object the soup returns, so the child list
			// holds the soup's instance and its ID.
			value = (Bookmark)mObjects[mObjects.Add(value)];
			// The low-level insert happens before the cache is rebuilt so both show the same
			// order.
			mIndirectObject.set_PropInt32(ObjectMethod.Insert, index, value.ID);
			Bookmark[] kids = new Bookmark[mKids.Length + 1];
			Array.Copy(mKids, 0, kids, 0, index);
			kids[index] = value;
			Array.Copy(mKids, index, kids, index+1, mKids.Length - index);
			this.mKids = kids;
			GC.KeepAlive(this);
		}
		
		/// <summary>
		/// Inserts a Bookmark into the list at the specified position.
		/// </summary>
		[Category("Settings"),Description("Inserts a Bookmark into the list at the specified position.")]
		public void Insert(int index, string value)
		{
			if (mKids == null)
				Refresh();
			if (index < 0 || index > mKids.Length)
				throw new ArgumentOutOfRangeException(Atom.k_invalidIndex);

			// The item is inserted before the title and page are set, because those setters write
			// to the object the soup now holds.
			Bookmark item = Bookmark.Create();
			Insert(index, item);
			item.Title = value;
			if (mObjects != null && mObjects.Doc != null)
			{
				int page = mObjects.Doc.Page;
				// Zero means the document has no current page, so no destination is set.
				if (page != 0)
				{
					item.PageID = page;
				}
			}
		}		

		/// <summary>
		/// Removes a Bookmark.
		/// </summary>
		[Category("Settings"),Description("Removes a Bookmark.")]
		public void Remove(Bookmark value)
		{
			int index = IndexOf(value);
			if (index >= 0)
				RemoveAt(index);
		}

		/// <summary>
		/// Removes a Bookmark at a specified position.
		/// </summary>
		[Category("Settings"),Description("Removes a Bookmark at a specified position.")]
		public void RemoveAt(int index)
		{
			if (mKids == null)
				Refresh();
			if (index < 0 || index >= mKids.Length)
				throw new ArgumentOutOfRangeException(Atom.k_invalidIndex);
			// With no soup or document nothing is deleted and the cache is left as it was, so
			// RemoveAt does nothing in that case.
			if (mObjects != null && mObjects.Doc != null)
			{
				Bookmark kid = this[index];
				if (kid != null)
					mObjects.Doc.Delete(kid.ID);
				Bookmark[] kids = new Bookmark[mKids.Length - 1];
				Array.Copy(mKids, 0, kids, 0, index);
				Array.Copy(mKids, index + 1, kids, index, mKids.Length - index - 1);
				this.mKids = kids;
			}
		}

		/// <summary>
		/// Gets an enumerator for the Collection.
		/// </summary>
		[Category("Settings"),Description("Gets an enumerator for the Collection.")]
		public System.Collections.IEnumerator GetEnumerator()
		{
			return new BookmarkEnumerator(this);
		}

		bool IList.IsFixedSize				{ get { return false; } }
		bool IList.IsReadOnly				{ get { return false; } }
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
			// Objects that are not Bookmarks are never found; null is passed through and yields
			// false.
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
				Remove((Bookmark)value);
		}

		void IList.RemoveAt(int index)
		{
			RemoveAt(index);
		}

		int ICollection.Count				{ get { return Count; } }
		bool ICollection.IsSynchronized		{ get { return false; } }
		object ICollection.SyncRoot			{ get { return this; } }

		void ICollection.CopyTo(Array array, int index)
		{
			int n = Count;
			for (int i = 0; i < n; ++i) 
			{
				array.SetValue(this[i], index);
				++index;
			}
		}
		
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		internal static new Bookmark[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return IndirectObject.MakeArray<Bookmark>(inIDs, inObjects);
		}
	}
	
	internal sealed class BookmarkEnumerator : IEnumerator
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Bookmark _current;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _index;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _count;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Bookmark _itemObject;
		
		public BookmarkEnumerator(Bookmark col)
		{
			_current = col;
			_index = -1;
			// The count is captured so MoveNext can throw if the list changes while it is being
			// enumerated.
			_count = _current.Count;
			_itemObject = null;
		}
		
		object IEnumerator.Current
		{
			get
			{
				// Current throws both before the first MoveNext and after the last item.
				if (_itemObject == null)
					throw new InvalidOperationException();
				else
					return _itemObject;
			}
		}
		
		bool IEnumerator.MoveNext()
		{
			++_index;
			_itemObject = null;
			if (_count != _current.Count)
				throw new InvalidOperationException();
			if (_index >= 0 && _index < _count)
			{
				_itemObject = _current[_index];
				return true;
			}
			else
				return false;
		}
		
		void IEnumerator.Reset()
		{
			_index = -1;
			_itemObject = null;
		}
	}
}
