/*
 * Represents one outline item that is also the list of its own children. The children are cached
 * in mKids, which stays null until Refresh builds it from the Kids property, a string of object
 * IDs; every list member calls Refresh first when the cache is null. Insert, RemoveAt and Adopt
 * first change the underlying object or the document, then rebuild mKids with array copies so the
 * cache keeps the same order. BookmarkEnumerator walks the list through the indexer and throws if
 * Count changes while it runs.
 */
using System;
using System.Collections;
using System.IO;
using System.Diagnostics;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using System.Collections.Generic;
using am = WebAlvetor.ABCpdf14.am;

namespace WebAlvetor.ABCpdf8.Objects
{
	[Category("Component"), Description("A bookmark or outline item.")] 
	public class Bookmark : IndirectObject, IList<Bookmark>, IList
	{
		/// <summary>
		/// Cached children in order; null means not yet loaded, and entries may be null, which
		/// Refresh allows for.
		/// </summary>
		internal Bookmark[] mKids;
		/// <summary>
		/// Set by the parent's Refresh; the Parent property does not read this field but asks the
		/// underlying object.
		/// </summary>
		internal Bookmark mParent;
		internal Bookmark(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, (ObjectSoup)objects)
		{
		}

		internal static Bookmark Create() 
		{
			// The new bookmark is built from an atom string and belongs to no soup until Insert
			// adds it.
			return (Bookmark)FromString(am.bkj(1512964322)); 
		}

		[Category("Settings"), Description("Whether the bookmark appears open or closed.")] 
		public virtual bool Open
		{
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.Open, 0)); }
			set { mIndirectObject.set_PropBool(ObjectMethod.Open, 0, value); GC.KeepAlive(this); }
		}

		[Category("Settings"), Description("The parent of this bookmark.")] 
		public virtual Bookmark Parent
		{
			get 
			{
				if (mObjects!=null) return mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0))] as Bookmark; 
				return null;
			}
		}
		[Category("Settings"), Description("The destination Page associated with this bookmark.")] 
		public virtual Page Page
		{
			get 
			{
				if (mObjects!=null) return mObjects[PageID] as Page; 
				return null;
			}
			set
			{ 
				// A null page is stored as ID 0.
				PageID = (value!=null)?value.ID:0;
			}
		}

		[Category("Settings"), Description("The destination Page ID associated with this bookmark.")] 
		public virtual int PageID
		{
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Page, 0)); }
			set { mIndirectObject.set_PropInt32(ObjectMethod.Page, 0, value); GC.KeepAlive(this); }
		}

		[Category("Settings"), Description("The bookmark title to be displayed on screen.")] 
		public virtual string Title
		{
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Title, 0)); }
			set { mIndirectObject.set_PropString(ObjectMethod.Title, 0, value); GC.KeepAlive(this); }
		}
		[Category("Settings"), Description("Refresh and reload the document bookmarks.")] 
		public virtual void Refresh()
		{
			string kidsString=mIndirectObject.get_PropString(ObjectMethod.Kids, 0);
			GC.KeepAlive(this);
			// The ID string is parsed into integers and each is wrapped, replacing any cached
			// array.
			mKids=MakeArray(Utilities.StringToIntArray(kidsString), mObjects);
			for (int i=0; i<mKids.Length; i++) 
			{
				Bookmark bm=mKids[i];
				if (bm!=null) bm.mParent=this;
			}
		}

		[Category("Settings"), Description("Adopt a specified bookmark.")] 
		public void Adopt(WebAlvetor.ABCpdf8.Objects.Bookmark value)
		{ 
			Adopt(value, false); 
		}
		/// <summary>
		/// With fast set, every failed check returns silently instead of throwing; the public Adopt
		/// passes false.
		/// </summary>
		private void Adopt(WebAlvetor.ABCpdf8.Objects.Bookmark value, bool fast)
		{
			if (mKids==null) Refresh();

			// check that we can adopt this obj
			if (!object.ReferenceEquals(value.mObjects, mObjects))
			{
				if (fast) return;
				throw PDFException.Create(am.bkj(1512964294));
			}

			// do nothing if already adopted
			if (ID==value.ID) return;
			int valid=value.ID;

			// verify that nodes are not related
			Bookmark check;
			int i;
			check=this;
			// Walk up from this bookmark through Parent, at most 1000 steps; if value is this
			// bookmark or one of its ancestors, adopting it would make a loop. Example: with A > B
			// > C, C.Adopt(A) visits C, B, then A and fails.
			for (i=0; i<1000; i++)
			{
				if (check.ID==valid) 
				{
					if (fast) return;
					throw PDFException.Create(am.bkj(1512964238));
				}
				check=check.Parent;
				if (check==null) break;
			}
			// Value must already have a parent, since it is moved out of that parent's list below.
			check=value.Parent;
			if (check==null)
			{
				if (fast) return;
				throw PDFException.Create(am.bkj(1512964193));
			}

			// remove from previous parent
			int delta=check.IndexOf(value);
			if (delta<0) 
			{
				if (fast) return;
				throw PDFException.Create(am.bkj(1512964185));
			}
			// Drop value from the old parent's cache by copying around position delta; the IndexOf
			// call above has already loaded check.mKids. Example: kids [X, V, Y] with delta 1
			// become [X, Y].
			WebAlvetor.ABCpdf8.Objects.Bookmark[] correctedNodes=new WebAlvetor.ABCpdf8.Objects.Bookmark[check.mKids.Length-1];
			Array.Copy(check.mKids, 0, correctedNodes, 0, delta);
			Array.Copy(check.mKids, delta+1, correctedNodes, delta, check.mKids.Length-delta-1);
			check.mKids=correctedNodes;
			// The underlying object is detached from its old parent before this bookmark attaches
			// it by ID, and the cache appends it as the last child.
			value.mIndirectObject.set_PropInt32(ObjectMethod.Detach, 0, 0);
			GC.KeepAlive(value);

			// set the parent
			correctedNodes=new WebAlvetor.ABCpdf8.Objects.Bookmark[mKids.Length+1];
			Array.Copy(mKids, 0, correctedNodes, 0, mKids.Length);
			correctedNodes[mKids.Length]=value;
			mKids=correctedNodes;
			mIndirectObject.set_PropInt32(ObjectMethod.Attach, 0, value.ID);
			GC.KeepAlive(this);
		}

		#region IList implementation
		[Category("Settings"), Description("The number of Bookmarks in the collection.")] 
		public int Count
		{
			get
			{
				if (mKids==null) Refresh();
				return mKids.Length;
			}
		}
		[Category("Settings"), Description("Copies the Bookmarks into an array.")] 
		public void CopyTo(WebAlvetor.ABCpdf8.Objects.Bookmark[] array, int index)
		{
			if (mKids==null) Refresh();
			int n=this.Count;
			for(int i=0; i<n; i++)
			{
				array.SetValue(mKids[i], index);
				index++;
			}
		}

		[Category("Settings"), Description("Gets or sets the Bookmark at the specified index.")] 
		public WebAlvetor.ABCpdf8.Objects.Bookmark this[int index]
		{
			get 
			{
				if (mKids==null) Refresh();
				if (index<0 || index>=mKids.Length) throw new ArgumentOutOfRangeException(am.bkj(1512669682));
				return mKids[index];
			}
			set
			{
				if (mKids==null) Refresh();
				if (index<0 || index>=mKids.Length) throw new ArgumentOutOfRangeException(am.bkj(1512669641));
				// The setter replaces: the new item is inserted and the old one, now one place up,
				// is removed. The same item set again stays where it is.
				if (mKids[index] != null && mKids[index].Equals(value)) return;
				// RemoveAt goes on to delete the replaced child from the document, not only from
				// this list.
				Insert(index, value);
				RemoveAt(index + 1);
			}
		}

		[Category("Settings"), Description("Add a Bookmark to the end of the list.")] 
		public int Add(WebAlvetor.ABCpdf8.Objects.Bookmark value)
		{
			if (mKids==null) Refresh();
			Insert(mKids.Length, value);
			// The new child is last, so its index is the old count.
			return mKids.Length-1;
		}

		[Category("Settings"), Description("Add a Bookmark to the end of the list.")] 
		public int Add(string value)
		{
			if (mKids==null) Refresh();
			// A new bookmark with this title is created and appended.
			Insert(mKids.Length, value);
			return mKids.Length-1;
		}

		[Category("Settings"), Description("Removes all child Bookmarks.")] 
		public void Clear()
		{
			if (mKids==null) Refresh();
			// The count is taken once because each RemoveAt(0) shrinks the list; when the soup has
			// a Doc, each child is also deleted from the document.
			int n=this.Count;
			for(int i=0; i<n; i++)
			{
				RemoveAt(0);
			}
		}

		[Category("Settings"), Description("Determines whether the array contains a specific Bookmark.")] 
		public bool Contains(WebAlvetor.ABCpdf8.Objects.Bookmark value)
		{
			return (IndexOf(value)>=0);
		}

		[Category("Settings"), Description("Determines the index of a specific Bookmark.")] 
		public int IndexOf(WebAlvetor.ABCpdf8.Objects.Bookmark value)
		{
			if (value!=null) 
			{
				int n=this.Count;
				for(int i=0; i<n; i++)
				{
					// Matching uses Equals on each child in turn; null gives -1.
					if (this[i].Equals(value)) return i;
				}	
			}
			return -1;
		}

		[Category("Settings"), Description("Determines the index of a specific Bookmark.")] 
		public int IndexOf(string value)
		{
			if (value!=null) 
			{
				int n=this.Count;
				for(int i=0; i<n; i++)
				{
					// Returns the first child whose Title equals value by string comparison.
					if (this[i].Title==value) return i;
				}	
			}
			return -1;
		}

		[Category("Settings"), Description("Inserts a Bookmark into the list at the specified position.")] 
		public void Insert(int index, WebAlvetor.ABCpdf8.Objects.Bookmark value)
		{
			if (mKids==null) Refresh();
			if (index<0 || index>mKids.Length) throw new ArgumentOutOfRangeException(am.bkj(1512669636));
			
			// reposition added child
			value=(WebAlvetor.ABCpdf8.Objects.Bookmark)mObjects[mObjects.Add(value)];
			mIndirectObject.set_PropInt32(ObjectMethod.Insert, index, value.ID);

			// update array
			Bookmark[] old=mKids;
			mKids=new Bookmark[old.Length+1];
			// Shift the tail up one place. Example: [A, B] with Insert(1, N) becomes [A, N, B];
			// index may equal the count, which appends.
			Array.Copy(old, 0, mKids, 0, index);
			mKids[index]=value;
			Array.Copy(old, index, mKids, index+1, old.Length-index);
			GC.KeepAlive(this);
		}

		[Category("Settings"), Description("Inserts a Bookmark into the list at the specified position.")] 
		public void Insert(int index, string value)
		{
			InsertNew(index, value);
		}
		private Bookmark InsertNew(int index, string value)
		{
			if (mKids==null) Refresh();
			if (index<0 || index>mKids.Length) throw new ArgumentOutOfRangeException(am.bkj(1512669651));

			// create, insert, and set new bookmark
			Bookmark res=WebAlvetor.ABCpdf8.Objects.Bookmark.Create();
			Insert(index, res);
			res.Title=value;
			if (mObjects!=null && mObjects.Doc!=null) 
			{
				// set the page near the inserting doc page number
				int page=mObjects.Doc.Page;
				// The new bookmark points at the document's current page, unless that is 0.
				if (page!=0) res.PageID=page;
			}
			return res;
		}

		[Category("Settings"), Description("Removes a Bookmark.")] 
		public bool Remove(Bookmark value)
		{
			int i=IndexOf(value);
			if (i<0) return false;
			RemoveAt(i);
			return true;
		}

		[Category("Settings"), Description("Removes a Bookmark at a specified position.")] 
		public void RemoveAt(int index)
		{
			if (mKids==null) Refresh();
			if (index<0 || index>=mKids.Length) throw new ArgumentOutOfRangeException(am.bkj(1512669614));
			// Without a soup and Doc, nothing is deleted and the cache is left as it is; otherwise
			// the child is deleted from the document by ID and dropped from the cache.
			if (mObjects!=null && mObjects.Doc!=null) 
			{
				Bookmark child=this[index];
				if (child!=null) mObjects.Doc.Delete(child.ID);
				Bookmark[] newKids=new Bookmark[mKids.Length-1];
				Array.Copy(mKids, 0, newKids, 0, index);
				Array.Copy(mKids, index+1, newKids, index, mKids.Length-index-1);
				mKids=newKids;
			}
		}

		[Category("Settings"), Description("Gets an enumerator for the Collection.")] 
		public IEnumerator<Bookmark> GetEnumerator()
		{
			return new BookmarkEnumerator(this);
		}

		#region IList<Bookmark> Members

		bool System.Collections.Generic.ICollection<Bookmark>.IsReadOnly
		{
			get { return false; }
		}

		void System.Collections.Generic.ICollection<Bookmark>.Add(Bookmark value)
		{
			Add(value);
		}

		#endregion

		#region IList Members
		bool System.Collections.IList.IsFixedSize
		{
			get { return false; }
		}

		bool System.Collections.IList.IsReadOnly
		{
			get { return false; }
		}

		object System.Collections.IList.this[int index]
		{
			get { return this[index]; }
			set { this[index]=(WebAlvetor.ABCpdf8.Objects.Bookmark)value; }
		}

		int System.Collections.IList.Add(object value)
		{
			return Add((WebAlvetor.ABCpdf8.Objects.Bookmark)value);
		}

		bool System.Collections.IList.Contains(object value)
		{
			// A non-Bookmark is never contained; null falls through to the typed Contains, which
			// returns false.
			if (value !=null && !(value is WebAlvetor.ABCpdf8.Objects.Bookmark)) return false;
			return Contains((WebAlvetor.ABCpdf8.Objects.Bookmark)value);
		}

		int System.Collections.IList.IndexOf(object value)
		{
			if (value !=null && !(value is WebAlvetor.ABCpdf8.Objects.Bookmark)) return -1;
			return IndexOf((WebAlvetor.ABCpdf8.Objects.Bookmark)value);
		}

		void System.Collections.IList.Insert(int index, object value)
		{
			Insert(index, (WebAlvetor.ABCpdf8.Objects.Bookmark)value);
		}

		void System.Collections.IList.Remove(object value)
		{
			// Objects of other types are ignored; null reaches the typed Remove, which finds
			// nothing.
			if (value==null || value is WebAlvetor.ABCpdf8.Objects.Bookmark) Remove((WebAlvetor.ABCpdf8.Objects.Bookmark)value);
		}
		#endregion

		#region ICollection Members

		bool System.Collections.ICollection.IsSynchronized
		{
			get { return false; }
		}

		object System.Collections.ICollection.SyncRoot
		{
			get { return this; }
		}

		void System.Collections.ICollection.CopyTo(Array array, int index)
		{
			// Reads through the indexer, which loads the cache if needed.
			int n=this.Count;
			for(int i=0; i<n; i++)
			{
				array.SetValue(this[i], index);
				index++;
			}
		}
		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		#endregion
		internal static Bookmark[] MakeArray(int[] inIDs, ObjectSoup inObjects) { return IndirectObject.MakeArray<Bookmark>(inIDs, inObjects); } 
	}

	internal sealed class BookmarkEnumerator: IEnumerator<Bookmark>, IEnumerator, IDisposable
	{
		public BookmarkEnumerator(Bookmark col) 
		{ 
			this.col = col;
			index = -1; 
			// The count at creation serves as the version: MoveNext throws once Count differs from
			// it.
			version = col.Count; 
			current = null;
		}
		
		#region IDisposable Members
		void IDisposable.Dispose() {}
		#endregion

		#region IEnumerator Members
		public Bookmark Current 
		{
			get 
			{ 
				// Current is null before the first MoveNext, after the end, after Reset and for a
				// null child, so all of these throw.
				if (current == null) throw new InvalidOperationException(); 
				return current; 
			}
		}

		Object IEnumerator.Current 
		{
			get { return Current; }
		}

		public bool MoveNext() 
		{
			// The index moves and current is cleared before the checks, so a false result leaves
			// Current throwing.
			++index;
			current = null;

			if (version != col.Count) throw new InvalidOperationException(); 
			if (index < 0 || index >= version) return false;

			current = col[index];
			return true;
		}

		public void Reset() 
		{ 
			index = -1; 
			current = null;
		}
		#endregion

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		Bookmark col;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int index;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int version;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		Bookmark current;
	}
}
