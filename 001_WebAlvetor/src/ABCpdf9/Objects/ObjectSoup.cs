/*
 * Wraps a native object soup as a .NET list of IndirectObject wrappers, where a list index is the
 * object ID. Reads go through XUtils and IndirectObjectFactory, which wrap the native handle and
 * bind the wrapper to this soup. Writes clone any object that already belongs to a soup, hand its
 * native handle to the soup, and then bind it here. Each native call is followed by GC.KeepAlive,
 * so the finalizer, which can delete the native soup, cannot run in the middle of the call. Slot 0
 * is handled apart: the setter ignores it, GetObjectPtr returns a null handle for it and Clear
 * starts at 1.
 */
namespace WebAlvetor.ABCpdf9.Objects
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	
	using WebAlvetor.ABCpdf9.Atoms;
	using WebAlvetor.ABCpdf14.Internal;
	using WebAlvetor.ABCpdf14.Internal.ManagedResource;
	
	using ComponentModel = System.ComponentModel;
	using Diagnostics = System.Diagnostics;
	
	[ComponentModel.Category("Component")]
	[ComponentModel.Description("The collection of IndirectObjects for a PDF.")]
	public sealed class ObjectSoup : IList<IndirectObject>, IList, IDisposable
	{
		[Diagnostics.DebuggerBrowsable(Diagnostics.DebuggerBrowsableState.Never)]
		internal NSoup mSoup;
		[Diagnostics.DebuggerBrowsable(Diagnostics.DebuggerBrowsableState.Never)]
		Doc mDoc;
		
		internal ObjectSoup(NSoup inSoup, Doc inOwner)
		{
			mSoup = inSoup;
			mDoc = inOwner;
		}
		
		[ComponentModel.Category("Settings")]
		[ComponentModel.Description("ObjectSoup destructor.")]
		~ObjectSoup()
		{
			Dispose(false);
		}

		[ComponentModel.Category("Settings")]
		[ComponentModel.Description("Dispose of the Collection.")]
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Deletes the native soup only when no owning Doc was given, otherwise just drops the
		/// handle; either way the wrapper ends with a null handle and no Doc.
		/// </summary>
		internal void Dispose(bool disposing)
		{
			if(!mSoup.IsNull)
			{
				if(mDoc == null)
				{
					mSoup.Delete();
				}
				mSoup = default(NSoup);
			}
			mDoc = null;
			GC.KeepAlive(this);
		}

		[ComponentModel.Category("Settings")]
		[ComponentModel.Description("Gets the number of items in the Collection.")]
		public int Count {get {return XUtils.KeepAlive(this, mSoup.Count);}}

		[ComponentModel.Category("Settings")]
		[ComponentModel.Description("Gets the number of incremental updates. No object in the collection will have a Revision higher than this.")]
		public int Revisions {get {return XUtils.KeepAlive(this, mSoup.Revisions);}}
		
		/// <summary>
		/// A read-only view built on each access; it reads through the indexer, so it follows later
		/// changes to the soup.
		/// </summary>
		internal ReadOnlyCollection<IndirectObject> Items {get {return new ReadOnlyCollection<IndirectObject>(this);}}

		[ComponentModel.Category("Settings")]
		[ComponentModel.Description("Copies the objects in the Collection to an Array.")]
		public void CopyTo(IndirectObject[] array, int index)
		{
			// Copies Count entries from slot 0 upward, each possibly null, into consecutive array
			// positions starting at index; SetValue throws if the array runs out of room.
			int x = mSoup.Count;
			GC.KeepAlive(this);
			for(int i = 0; i < x; ++i)
			{
				array.SetValue(this[i], index);
				++index;
			}
		}

		[ComponentModel.Category("Settings")]
		[ComponentModel.Description("Gets or sets the object at the specified index.")]
		public IndirectObject this[int index]
		{
			get
			{
				// A null native handle yields null rather than a wrapper.
				NIndirectObject ptr = XUtils.GetObject(mSoup, index, true, (ManagedResourceManager.InvokeDelegate)null);
				GC.KeepAlive(this);
				return !ptr.IsNull ? IndirectObjectFactory.Create(ptr, this) : null;
			}
			set
			{
				if(index < 0)
				{
					throw new ArgumentOutOfRangeException("index");
				}
				else if(index == 0)
				{
					// do nothing
				}
				else
				{
					// An object already owned by a soup is cloned, so the original stays attached
					// where it is; the clone, or the unowned object, is then bound to this soup.
					if(value != null && value.mObjects != null)
					{
						value = value.Clone();
					}
					// A null value sends a default native handle to the put.
					NIndirectObject inObj = value == null ? default(NIndirectObject) : value.mIndirectObject;
					mSoup.put_Item(index, inObj);
					GC.KeepAlive(this);
					GC.KeepAlive(value);
					if(value != null)
					{
						value.mObjects = this;
					}
				}
			}
		}
		
		/// <summary>
		/// Returns a null handle for index 0 or below, and when the native lookup reports minus
		/// one, so callers only need to test IsNull.
		/// </summary>
		internal NIndirectObject GetObjectPtr(int index)
		{
			NIndirectObject ptr = default(NIndirectObject);
			if(index > 0)
			{
				ptr = mSoup.get_Item(index, null);
				GC.KeepAlive(this);
				if(ptr.IsMinusOne)
				{
					ptr = default(NIndirectObject);
				}
			}
			return ptr;
		}

		/// <summary>
		/// Returns the RefAtom the native resolution reported; the resolved object wrapper is
		/// disposed because only the reference is wanted.
		/// </summary>
		internal RefAtom ResolveRef(Atom atom)
		{
			RefAtom rr;
			IndirectObject obj = ResolveObject(ref atom, out rr);
			if(obj != null)
			{
				obj.Dispose();
			}
			return rr;
		}

		/// <summary>
		/// Returns the atom a reference points to; atoms that are not references come back
		/// unchanged.
		/// </summary>
		internal Atom Resolve(Atom atom)
		{
			RefAtom rr;
			IndirectObject obj = ResolveObject(ref atom, out rr);
			if(obj != null)
			{
				obj.Dispose();
			}
			return atom;
		}

		internal IndirectObject ResolveObject(Atom atom)
		{
			RefAtom rr;
			return ResolveObject(ref atom, out rr);
		}

		/// <summary>
		/// Only RefAtom input is resolved; anything else returns null with a null outRefAtom and
		/// leaves atom alone. The native call may replace inAtom, and atom is then swapped for a
		/// wrapper of the new handle or null. The out values are set in the finally block, so they
		/// are assigned even when the native call throws.
		/// </summary>
		internal IndirectObject ResolveObject(ref Atom atom, out RefAtom outRefAtom)
		{
			if(atom is RefAtom)
			{
				IndirectObject io = null;
				NIndirectObject ptr = default(NIndirectObject);
				NAtom inAtom = atom.mAtom;
				NAtom outAtom = default(NAtom);
				try
				{
					ptr = XUtils.ResolveObject(mSoup, ref inAtom, out outAtom);
					GC.KeepAlive(this);
					GC.KeepAlive(atom);
				}
				finally
				{
					// Reuses the caller's wrapper when the native result is the same handle,
					// instead of making a second wrapper.
					outRefAtom = outAtom.IsNull ? null : (RefAtom)(outAtom == atom.mAtom ? atom : Atom.CreateFromIntPtr(outAtom));
					if(inAtom != atom.mAtom)
					{
						atom = inAtom.IsNull ? null : Atom.CreateFromIntPtr(inAtom);
					}
					if(!ptr.IsNull)
					{
						io = IndirectObjectFactory.Create(ptr, this);
					}
				}
				return io;
			}
			outRefAtom = null;
			return null;
		}

		[ComponentModel.Category("Settings")]
		[ComponentModel.Description("Adds an object to the Collection.")]
		public int Add(IndirectObject value)
		{
			if(value != null && value.mObjects != null)
			{
				value = value.Clone();
			}
			NIndirectObject inObj = value == null ? default(NIndirectObject) : value.mIndirectObject;
			int ret = mSoup.Add(inObj);
			GC.KeepAlive(this);
			GC.KeepAlive(value);
			if(value != null)
			{
				value.mObjects = this;
			}
			return ret;
		}

		[ComponentModel.Category("Settings")]
		[ComponentModel.Description("Removes all objects from the Collection.")]
		public void Clear()
		{
			// Count is read once; IDs 1 to Count-1 are removed, so slot 0 stays.
			int x = Count;
			for(int i = 1; i < x; ++i)
			{
				mSoup.Remove(i);
			}
			GC.KeepAlive(this);
		}

		[ComponentModel.Category("Settings")]
		[ComponentModel.Description("Determines whether the Collection contains a specific object.")]
		public bool Contains(IndirectObject value)
		{
			// value must be non-null because its handle is read directly.
			bool val = mSoup.Contains(value.mIndirectObject);
			GC.KeepAlive(this);
			GC.KeepAlive(value);
			return val;
		}

		[ComponentModel.Category("Settings")]
		[ComponentModel.Description("Determines the index of a specific object.")]
		public int IndexOf(IndirectObject value)
		{
			// Position equals object ID, so a contained object's ID is its index.
			return Contains(value) ? value.ID : -1;
		}

		[ComponentModel.Category("Settings")]
		[ComponentModel.Description("Inserts an object into the Collection at the specified position.")]
		public void Insert(int index, IndirectObject value)
		{
			throw new NotSupportedException();
		}
		
		[ComponentModel.Category("Settings")]
		[ComponentModel.Description("Removes an object from the Collection.")]
		public bool Remove(IndirectObject value)
		{
			if(!Contains(value))
			{
				return false;
			}
			// The object's ID serves as its index.
			RemoveAt(value.ID);
			return true;
		}

		[ComponentModel.Category("Settings")]
		[ComponentModel.Description("Removes an object at a specified position from the Collection.")]
		public void RemoveAt(int index)
		{
			int val = mSoup.Remove(index);
			GC.KeepAlive(this);
			// The native remove returns the index it removed; any other result is reported as out
			// of range.
			if(val != index)
			{
				throw new ArgumentOutOfRangeException("index");
			}
		}

		[ComponentModel.Category("Settings")]
		[ComponentModel.Description("Gets an enumerator for the Collection.")]
		public IEnumerator<IndirectObject> GetEnumerator()
		{
			return new IndirectObjectEnumerator(this);
		}

		[ComponentModel.Category("Settings")]
		[ComponentModel.Description("The Catalog for the document.")]
		public Catalog Catalog {get {return mDoc == null ? null : this[mDoc.Root] as Catalog;}}

		[ComponentModel.Category("Settings")]
		[ComponentModel.Description("The Trailer or XRef for the document.")]
		public StreamObject Trailer {get {NIndirectObject ptr = XUtils.GetTrailer(mSoup, (ManagedResourceManager.InvokeDelegate)null); GC.KeepAlive(this); return !ptr.IsNull ? IndirectObjectFactory.Create(ptr, this) as StreamObject : null;}}

		[Diagnostics.DebuggerBrowsable(Diagnostics.DebuggerBrowsableState.Never)]
		bool ICollection<IndirectObject>.IsReadOnly {get {return false;}}
		
		void ICollection<IndirectObject>.Add(IndirectObject value) {Add(value);}

		[Diagnostics.DebuggerBrowsable(Diagnostics.DebuggerBrowsableState.Never)]
		bool IList.IsFixedSize {get {return false;}}
		
		[Diagnostics.DebuggerBrowsable(Diagnostics.DebuggerBrowsableState.Never)]
		bool IList.IsReadOnly {get {return false;}}

		object IList.this[int index] {get {return this[index];} set {this[index] = (IndirectObject)value;}}

		int IList.Add(object value)
		{
			return Add((IndirectObject)value);
		}

		bool IList.Contains(object value)
		{
			// Values of another type give false without a cast; null still goes through to
			// Contains.
			return value != null && !(value is IndirectObject) ? false : Contains((IndirectObject)value);
		}

		int IList.IndexOf(object value)
		{
			return value != null && !(value is IndirectObject) ? -1 : IndexOf((IndirectObject)value);
		}

		void IList.Insert(int index, object value)
		{
			Insert(index, (IndirectObject)value);
		}

		void IList.Remove(object value)
		{
			// Values of another type are ignored rather than throwing.
			if(value == null || value is IndirectObject)
			{
				Remove((IndirectObject)value);
			}
		}

		[Diagnostics.DebuggerBrowsable(Diagnostics.DebuggerBrowsableState.Never)]
		bool ICollection.IsSynchronized {get {return false;}}

		[Diagnostics.DebuggerBrowsable(Diagnostics.DebuggerBrowsableState.Never)]
		object ICollection.SyncRoot {get {return mDoc;}}

		void ICollection.CopyTo(Array array, int index)
		{
			int x = mSoup.Count;
			GC.KeepAlive(this);
			for(int i = 0; i < x; ++i)
			{
				array.SetValue(this[i], index);
				++index;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		[Diagnostics.DebuggerBrowsable(Diagnostics.DebuggerBrowsableState.Never)]
		internal Doc Doc {get {return mDoc;}}
	}
}
