using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf6.Objects {
	/// <summary>
	/// The collection of IndirectObjects for a PDF.
	/// </summary>
	[Category("Component")]
	[Description("The collection of IndirectObjects for a PDF.")]
	public sealed class ObjectSoup : IList, ICollection, IEnumerable, IDisposable {
		#region Private Fields
		
		internal NSoup mSoup;
		
		#endregion

		#region Internal Constructor and Destructor
		
		/// <summary>
		/// inOwner may be null. Dispose then deletes the native soup itself. Otherwise the owning
		/// Doc is left to release it.
		/// </summary>
		internal ObjectSoup(NSoup inSoup, Doc inOwner) {
			mSoup = inSoup;
			mDoc = inOwner;
		}

		#endregion

		#region Public Destructor

		/// <summary>
		/// ObjectSoup destructor.
		/// </summary>
		[Category("Settings")]
		[Description("ObjectSoup destructor.")]
		~ObjectSoup() { Dispose(false); }

		#endregion

		#region IDisposable Implementation

		/// <summary>
		/// Dispose of the Collection. You should not use the ObjectSoup after this call.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the Collection.")]
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Clearing the handle makes repeat calls, including the finalizer's, skip the delete.
		/// KeepAlive keeps this object from being finalized while the native delete runs.
		/// </summary>
		internal void Dispose(bool disposing) {
			if (!mSoup.IsNull) {
				if (mDoc == null) mSoup.Delete();
				mSoup = default(NSoup);
			}
			mDoc = null;
			GC.KeepAlive(this);
		}
		#endregion

		#region Public Members

		/// <summary>
		/// Gets the number of items in the Collection.
		/// </summary>
		[Category("Settings")]
		[Description("Gets the number of items in the Collection.")]
		public int Count { get { return XUtils.KeepAlive(this, mSoup.Count); } }

		/// <summary>
		/// Copies the objects in the Collection to an Array.
		/// </summary>
		[Category("Settings")]
		[Description("Copies the objects in the Collection to an Array.")]
		public void CopyTo(IndirectObject[] array, int index) {
			int total = mSoup.Count;
			GC.KeepAlive(this);
			for (int i = 0; i < total; i++) {
				// Covers indexes 0 to Count-1 and writes them from position index onward. The
				// array needs room for Count entries, and empty slots are stored as null.
				array.SetValue(this[i], index);
				index++;
			}
		}

		/// <summary>
		/// Gets or sets the object at the specified index.
		/// </summary>
		[Category("Settings")]
		[Description("Gets or sets the object at the specified index.")]
		public IndirectObject this[int index] {
			get { 
				// Every read builds a new wrapper, so two reads of the same index never return the
				// same instance.
				NIndirectObject objAtIndex = XUtils.GetObject(mSoup, index, true, null);
				GC.KeepAlive(this);
				return objAtIndex.IsNull ? null : IndirectObjectFactory.Create(objAtIndex, this);
			}
			set {
				if (index < 0) throw new ArgumentOutOfRangeException(MultiLanguage.Entry(1, "Object index out of range."));
				// Negative indexes throw, while writing slot 0 is silently ignored.
				if (index == 0) return;
				// A value already owned by a soup is cloned first, so one native object never sits
				// in two soups. The caller's original stays where it was.
				if (value != null) if (value.mObjects != null) value = value.Clone();
				// Assigning null stores an empty native object, which clears the slot.
				NIndirectObject replaceObject = value == null ? new NIndirectObject() : value.mIndirectObject;
				mSoup.put_Item(index, replaceObject);
				GC.KeepAlive(this);
				GC.KeepAlive(value);
				// Ownership moves to this soup only after put_Item has returned.
				if (value != null) value.mObjects = this;
			}
		}

		internal NIndirectObject GetObjectPtr(Int32 index) {
			NIndirectObject newPtr = new NIndirectObject();
			if (index > 0) {
				newPtr = mSoup.get_Item(index, null);
				GC.KeepAlive(this);
				// Minus-one handles become an empty object. Index 0 and negative indexes always
				// yield an empty object as well.
				if (newPtr.IsMinusOne) newPtr = new NIndirectObject(); // we're removing these 
			}
			return newPtr;
		}

		/// <summary>
		/// Adds an object to the Collection.
		/// </summary>
		[Category("Settings")]
		[Description("Adds an object to the Collection.")]
		public int Add(IndirectObject value) {
			// Same adoption rule as the indexer setter. Returns the index the soup assigned.
			if (value != null) if (value.mObjects != null) value = value.Clone();
			NIndirectObject replaceObject = value == null ? new NIndirectObject() : value.mIndirectObject;
			int rc = mSoup.Add(replaceObject);
			GC.KeepAlive(this);
			GC.KeepAlive(value);
			if (value != null) value.mObjects = this;
			return rc;
		}

		/// <summary>
		/// Removes all objects from the Collection.
		/// </summary>
		[Category("Settings")]
		[Description("Removes all objects from the Collection.")]
		public void Clear() {
			// The count is read once, before any removal. The loop starts at 1, so slot 0 is never
			// removed.
			int total = Count;
			for (int i = 1; i < total; i++)
				mSoup.Remove(i);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Determines whether the Collection contains a specific object.
		/// </summary>
		[Category("Settings")]
		[Description("Determines whether the Collection contains a specific object.")]
		public bool Contains(IndirectObject value) {
			if (value == null) return false;
			bool found = mSoup.Contains(value.mIndirectObject);
			GC.KeepAlive(this);
			GC.KeepAlive(value);
			return found;
		}

		/// <summary>
		/// Determines the index of a specific object.
		/// </summary>
		[Category("Settings")]
		[Description("Determines the index of a specific object.")]
		public int IndexOf(IndirectObject value) {
			// The index of an object in this collection is its ID.
			if (Contains(value)) return value.ID;
			return -1;
		}

		/// <summary>
		/// Inserts an object into the Collection at the specified position.
		/// </summary>
		[Category("Settings")]
		[Description("Inserts an object into the Collection at the specified position.")]
		public void Insert(int index, IndirectObject value) {
			throw new NotSupportedException();
		}

		/// <summary>
		/// Removes an object from the Collection.
		/// </summary>
		[Category("Settings")]
		[Description("Removes an object from the Collection.")]
		public void Remove(IndirectObject value) {
			// Objects outside this collection are ignored, whereas RemoveAt throws.
			if (Contains(value)) RemoveAt(value.ID);
		}

		/// <summary>
		/// Removes an object at a specified position from the Collection.
		/// </summary>
		[Category("Settings")]
		[Description("Removes an object at a specified position from the Collection.")]
		public void RemoveAt(int index) {
			// Remove returns the removed index, so any other value means nothing was removed.
			Int32 minusOne = mSoup.Remove(index);
			GC.KeepAlive(this);
			if (minusOne != index)
				throw new ArgumentOutOfRangeException(MultiLanguage.Entry(2, "Cannot remove object from Collection."));
		}

		/// <summary>
		/// Gets an enumerator for the Collection.
		/// </summary>
		[Category("Settings")]
		[Description("Gets an enumerator for the Collection.")]
		public IEnumerator GetEnumerator() {
			return new IndirectObjectEnumerator(this);
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Doc mDoc;
		/// <summary>
		/// Gets the Catalog for the document.
		/// </summary>
		[Category("Settings")]
		[Description("The Catalog for the document.")]
		public Catalog Catalog {
			// Null after Dispose, with no owning Doc, or when the Root object is not a Catalog.
			get { return mDoc == null ? null : this[mDoc.Root] as Catalog; }
		}

		/// <summary>
		/// Gets the Trailer or XRef for the document.
		/// </summary>
		[Category("Settings")]
		[Description("The Trailer or XRef for the document.")]
		public StreamObject Trailer { 
			get { 
				NIndirectObject trailerObject = XUtils.GetTrailer(mSoup, null);
				GC.KeepAlive(this);
				return trailerObject.IsNull ? null : IndirectObjectFactory.Create(trailerObject, this) as StreamObject;
			}
		}

		#endregion

		#region IList Implementation
		bool IList.IsFixedSize { get { return false; } }

		bool IList.IsReadOnly { get { return false; } }

		object IList.this[int index] { get { return this[index]; } set { this[index] = (IndirectObject) value; } }

		int IList.Add(object value) { return Add((IndirectObject) value); }

		void IList.Clear() { Clear(); }

		bool IList.Contains(object value) { 
			// Values that are not IndirectObjects count as absent instead of failing the cast.
			if (value != null && !(value is IndirectObject)) return false;
			return Contains((IndirectObject) value); 
		}

		int IList.IndexOf(object value) { 
			if (value != null && !(value is IndirectObject)) return -1;
			return IndexOf((IndirectObject) value); 
		}

		void IList.Insert(int index, object value) { Insert(index, (IndirectObject) value); }

		/// <summary>
		/// Values of other types are ignored silently.
		/// </summary>
		void IList.Remove(object value) { if (value == null || value is IndirectObject) Remove((IndirectObject) value); }

		void IList.RemoveAt(int index) { RemoveAt(index); }
		#endregion

		#region ICollection Implementation
		int ICollection.Count { get { return Count; } }

		bool ICollection.IsSynchronized { get { return false; } }

		/// <summary>
		/// The owning Doc, which is null for an unowned soup and after Dispose.
		/// </summary>
		object ICollection.SyncRoot { get { return mDoc; } }

		void ICollection.CopyTo(Array array, int index) {
			int total = mSoup.Count;
			GC.KeepAlive(this);
			for (int i = 0; i < total; i++) {
				array.SetValue(this[i], index);
				index++;
			}
		}
		#endregion

		#region IEnumerable Implementation
		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}
		#endregion

		internal Doc Doc { get { return mDoc; } }
	}		
}
