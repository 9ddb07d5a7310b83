using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf10.Objects;
using WebAlvetor.ABCpdf10.Atoms;
using System.Collections;

namespace WebAlvetor.ABCpdf10.Objects
{
	#pragma warning disable 1591

	/// <summary>
	/// The ObjectSoup collection holds the IndirectObjects representing a
	/// PDF file's objects.  Each document has one ObjectSoup, that can be
	/// accessed directly at any time using the <see cref="Doc.ObjectSoup [Doc]"/> property.
	/// </summary>
	[Category("Component"), Description("The collection of IndirectObjects for a PDF.")]
	public sealed class ObjectSoup : IList<IndirectObject>, IList, IDisposable
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal NSoup mSoup;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] // only referenced as a back pointer
		private Doc           mDoc  =  null;

		internal ObjectSoup(NSoup inSoup, Doc inOwner)
		{
			mSoup = inSoup;
			mDoc  = inOwner;
		}
    
		/// <summary>
		/// Destruction.
		/// </summary>
		[Category("Settings"), Description("ObjectSoup destructor.")]
		~ObjectSoup()
		{
			Dispose(false);
		}

		/// <summary>
		/// Dispose of the collection.
		/// </summary>
		[Category("Settings"), Description("Dispose of the Collection.")]
		public void Dispose() 
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		internal void Dispose(bool disposing) 
		{
			// The null check lets Dispose run more than once, and from the finalizer, without a
			// second delete.
			if (!mSoup.IsNull) 
			{
				// With an owning Doc the native soup is left for the Doc to delete. Only a soup
				// with no owner deletes it here.
				if (mDoc == null) mSoup.Delete();
				mSoup = default(NSoup);
			}
			mDoc  = null;
			GC.KeepAlive(this);
		}
    
		/// <summary>
		/// Number of IndirectObjects in the ObjectSoup.
		/// </summary>
		[Category("Settings"), Description("Gets the number of items in the Collection.")]
		public int Count
		{
			get
			{
				return XUtils.KeepAlive(this, mSoup.Count);
			}
		}

        /// <summary>
        /// Number of Revisions in the ObjectSoup.
        /// </summary>
        [Category("Settings"), Description("Gets the number of incremental updates. No object in the collection will have a Revision higher than this.")]
        public int Revisions
        {
            get
            {
                return XUtils.KeepAlive(this, mSoup.Revisions);
            }
        }

		internal ReadOnlyCollection<IndirectObject> Items
		{
			get
			{
				return new ReadOnlyCollection<IndirectObject>(this);
			}
		}

		/// <summary>
		/// Copy the ObjectSoup's IndirectObjects to an array. The destination array must be big enough
		/// to hold the number of IndirectObjects in the ObjectSoup.
		/// </summary>
		/// <param name="array">The destination array.</param>
		/// <param name="index">The first element in the destination array you want to set.</param>
		[Category("Settings"), Description("Copies the objects in the Collection to an Array.")]
		public void CopyTo(IndirectObject[] array, int index)
		{
			int count  = Count;
			GC.KeepAlive(this);
			for (int i = 0; i < count; i++) 
			{
				// This reads IDs 0 to Count-1, and an empty slot copies as null. The destination
				// needs Count free slots from index.
				array.SetValue(this[i], index);
				index ++;
			}
		}
    
		/// <summary>
		/// Gets and Sets IndirectObjects with the specified ID.
		/// </summary>
		[Category("Settings"), Description("Gets or sets the object at the specified index.")]
		public IndirectObject this[int index] 
		{
			get 
			{
				NIndirectObject no = XUtils.GetObject(mSoup, index, true);
				GC.KeepAlive(this);
				// An ID with no object gives null. A new wrapper is built on each access, so two
				// reads of one ID return different instances.
				return no.IsNull ? null : IndirectObjectFactory.Create(no, this);
			}
			set 
			{
				if (index < 0) throw new ArgumentOutOfRangeException("index", "Object IDs must be greater than 0.");
				// Object 0 cannot be replaced, and the write is ignored rather than rejected with
				// an error.
				if (index == 0) return; // silently reject attempts to alter object 0
                // An object already owned by a soup is cloned, so the original stays in its own
                // soup and this slot gets the copy.
                if (value != null && value.mObjects != null) value = value.Clone(); // silently clone objects to soup which already belong to a different soup
                // A null value stores an empty native object, which clears the slot.
                mSoup.put_Item(index, value == null ? new NIndirectObject() : value.mIndirectObject);
				GC.KeepAlive(this);
				GC.KeepAlive(value);
                // Ownership is set only after the store, so a value that fails to be stored is not
                // claimed by this soup.
                if (value != null) value.mObjects = this;
			}
		}

		internal IndirectObject GetObjectOfType(int index, ObjectType [] types)
		{
			NIndirectObject no = XUtils.GetObjectOfType(mSoup, index, true, false, types, types == null ? 0 : types.Length);
			GC.KeepAlive(this);
			return no.IsNull ? null : IndirectObjectFactory.Create(no, this);
		}
        
		internal StreamObject GetStreamObjectOfType(int index, ObjectType [] types)
		{			
			NIndirectObject no = XUtils.GetObjectOfType(mSoup, index, true, true, types, types == null ? 0 : types.Length);
			GC.KeepAlive(this);
			return no.IsNull ? null : IndirectObjectFactory.Create(no, this) as StreamObject;
		}

		/// <summary>
		/// IDs of zero or less, and minus-one results from the native side, both come back as an
		/// empty native object and never as minus-one.
		/// </summary>
		internal NIndirectObject GetObjectPtr(int index)
		{
			NIndirectObject no = new NIndirectObject();
            if (index > 0)
            {
                no = mSoup.get_Item(index, null);
                GC.KeepAlive(this);
                if (no.IsMinusOne)
                    no = new NIndirectObject();
            }
            return no;
		}

		internal RefAtom ResolveRef(Atom atom)
		{
			RefAtom ra;
            // The resolved object is disposed at once because only the reference is wanted.
            using (IndirectObject io = ResolveObject(ref atom, out ra)) { return ra; }
		}

        internal Atom Resolve(Atom atom)
		{
			RefAtom ra;
            // On return, atom holds the resolved value, which may differ from the reference that
            // was passed in.
            using (IndirectObject io = ResolveObject(ref atom, out ra)) { return atom; }
		}

		internal IndirectObject ResolveObject(Atom atom)
		{
			RefAtom ra;
			return ResolveObject(ref atom, out ra);
		}

		/// <summary>
		/// Anything other than a RefAtom resolves to null with no reference. The out reference and
		/// the rewritten atom are set in finally, so they are filled even if the native resolve
		/// throws.
		/// </summary>
		internal IndirectObject ResolveObject(ref Atom atom, out RefAtom outRefAtom)
		{
			if (!(atom is RefAtom))
			{
				outRefAtom = null;
				return null;
			}
		
			IndirectObject io = null;
			NIndirectObject no = new NIndirectObject();
			NAtom na = atom.mAtom;
            NAtom nj = new NAtom();
			try 
			{
				no = XUtils.ResolveObject(mSoup, ref na, out nj);
				GC.KeepAlive(this);
				GC.KeepAlive(atom);
			}
			finally
			{
				// The caller's own RefAtom instance is reused when the native reference is
				// unchanged, so no new wrapper is made for it.
				outRefAtom = nj.IsNull ? null : (nj == atom.mAtom ? (RefAtom)atom : (RefAtom)Atom.CreateFromIntPtr(nj));
				if (na != atom.mAtom) atom = na.IsNull ? null : Atom.CreateFromIntPtr(na);
				if (!no.IsNull) io = IndirectObjectFactory.Create(no, this);
			}
            return io;
		}

		#region member methods

		/// <summary>
		/// Adds an object to the collection.
		/// </summary>
		[Category("Settings"), Description("Adds an object to the Collection.")]
		public int Add(IndirectObject value) 
		{
			// Same ownership rule as the indexer: an object that already belongs to a soup is
			// cloned first, and the returned ID refers to the clone.
			if (value != null && value.mObjects != null) value = value.Clone(); // silently clone objects to soup which already belong to a different soup
			int ret = mSoup.Add(value == null ? new NIndirectObject() : value.mIndirectObject);
			GC.KeepAlive(this);
			GC.KeepAlive(value);
			if (value != null) value.mObjects = this;
			return ret;
		}

		/// <summary>
		/// Removes all the IndirectObjects from the ObjectSoup.
		/// </summary>
		[Category("Settings"), Description("Removes all objects from the Collection.")]
		public void Clear()
		{
			// Starts at ID 1, so object 0 is never removed, and Count is read once before the
			// loop.
			for (int i = Count, id = 1; id < i; id++)
			{
				mSoup.Remove(id);
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Determines whether the ObjectSoup contains a specific IndirectObject.
		/// </summary>
		[Category("Settings"), Description("Determines whether the Collection contains a specific object.")]
		public bool Contains(IndirectObject value) 
		{
			if (value == null) return false;
			bool ret = mSoup.Contains(value.mIndirectObject);
			GC.KeepAlive(this);
			GC.KeepAlive(value);
			return ret;
		}

		/// <summary>
		/// Determines the index of a specific IndirectObject.
		/// </summary>
		[Category("Settings"), Description("Determines the index of a specific object.")]
		public int IndexOf(IndirectObject value)
		{
			// The result is the object's ID and not a position. It is -1 if the object is not in
			// the soup.
			return (Contains(value)) ? value.ID : -1;
		}

		/// <summary>
		/// Inserts an item into the ObjectSoup at the specified index.
		/// </summary>
		[Category("Settings"), Description("Inserts an object into the Collection at the specified position.")]
		public void Insert(int index, IndirectObject value)
		{
			// IDs are assigned by the soup, so inserting at a chosen position is not supported.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Removes an IndirectObject from the ObjectSoup.
		/// </summary>
		[Category("Settings"), Description("Removes an object from the Collection.")]
		public bool Remove(IndirectObject value)
		{
			if (!Contains(value)) return false;
			RemoveAt(value.ID);
			return true;
		}

		/// <summary>
		/// Removes an IndirectObject from the ObjectSoup.
		/// </summary>
		[Category("Settings"), Description("Removes an object at a specified position from the Collection.")]
		public void RemoveAt(int index) 
		{
			int ret = mSoup.Remove(index);
			GC.KeepAlive(this);
			// The native remove returns the ID it removed, and any other value means no object had
			// that ID.
			if (ret != index) throw new ArgumentOutOfRangeException("index", "Could not remove object - can't find it.");
		}

		/// <summary>
		/// Returns the enumerator for the ObjectSoup.
		/// </summary>
		[Category("Settings"), Description("Gets an enumerator for the Collection.")]
		public IEnumerator<IndirectObject> GetEnumerator()
		{
			return new IndirectObjectEnumerator(this);
		}
	
		#endregion

		#region public properties

		/// <summary>
		/// Returns the Catalog for the document.
		/// </summary>
		[Category("Settings"), Description("The Catalog for the document.")]
		public Catalog Catalog
		{
			get
			{
				// A soup with no owning Doc has no root ID, so it has no Catalog.
				return (mDoc == null) ? null : this[mDoc.Root] as Catalog;
			}
		}

		/// <summary>
		/// Returns the XRef for the document.
		/// </summary>
		[Category("Settings"), Description("The Trailer or XRef for the document.")]
		public StreamObject Trailer
		{
			get
			{
				NIndirectObject no = XUtils.GetTrailer(mSoup);
				GC.KeepAlive(this);
				return no.IsNull ? null : IndirectObjectFactory.Create(no, this) as StreamObject;
			}
		}
	
		#endregion

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool ICollection<IndirectObject>.IsReadOnly
		{
			get
			{
				return false;
			}
		}
		void ICollection<IndirectObject>.Add(IndirectObject value)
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
				this[index] = (IndirectObject)value;
			}
		}
		int IList.Add(object value)
		{
			return Add((IndirectObject)value);
		}
		bool IList.Contains(object value)
		{
			if (value != null && !(value is IndirectObject)) return false;
			return Contains((IndirectObject)value);
		}
		int IList.IndexOf(object value)
		{
			if (value != null && !(value is IndirectObject)) return -1;
			return IndexOf((IndirectObject)value);
		}
		void IList.Insert(int index, object value)
		{
			Insert(index, (IndirectObject)value);
		}
		void IList.Remove(object value)
		{
            // Values of other types are ignored without error, as the IList contract allows.
            if (value == null || value is IndirectObject) Remove((IndirectObject)value);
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
				// Locking on the Doc means every user of the Doc shares one sync root with the
				// soup.
				return mDoc;
			}
		}
		void ICollection.CopyTo(Array array, int index)
		{
			int count  = Count;
			GC.KeepAlive(this);
			for (int i = 0; i < count; i++) 
			{
				array.SetValue(this[i], index);
				index ++;
			}
		}
		#region IEnumerable Members
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		#endregion

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] // only referenced as a back pointer
		internal Doc Doc
		{
			get
			{
				return mDoc;
			}
		}
	}

	/// <summary>
	/// The ObjectSet collection holds the set of IndirectObjects constructed when copying objects from a source ObjectSoup to a destination ObjectSoup.
	/// </summary>
	[Category("Component"), Description("A set of IndirectObjects from an ObjectSoup. This may be used for selecting related objects and copying them to a new soup while maintaining the relationships between the items in the selection.")]
	public sealed class ObjectSoupSubset
	{
		/// <summary>
		/// Limits recursion depth in both the tracker and the remap. Deeper structures throw
		/// instead of overflowing the stack.
		/// </summary>
		private const int kInclusionLevel = 100;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] // only referenced as a back pointer
		private ObjectSoup mSoup = null;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ObjectTrackerDelegate mTracker = new ObjectTrackerDelegate(DefaultTracker);

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Dictionary<string, int> mTypes = new Dictionary<string, int>();

		/// <summary>
		/// Maps source IDs to destination IDs. It is sorted by source ID, as is mObjects, so CopyTo
		/// adds objects in ascending source-ID order.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IDictionary<int, int> mIDs = new SortedDictionary<int, int>();
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IDictionary<int, IndirectObject> mObjects = new SortedDictionary<int, IndirectObject>();

		private ObjectSoupSubset()
		{
		}

		/// <summary>
		/// Create a new subset based on the specified ObjectSoup.
		/// </summary>
		[Category("Settings"), Description("ObjectSet constructor.")]
		public ObjectSoupSubset(ObjectSoup soup)
		{
			mSoup = soup;
		}

		/// <summary>
		/// Gets a dictionary used to redirect all objects of a specific type to a specific object ID.
		/// </summary>
		[Category("Settings"), Description("Gets a dictionary used to redirect all objects of a specific type to a specific object ID.")]
		public IDictionary<string, int> RemapTypes
		{
			get
			{
				return mTypes;
			}
		}

		/// <summary>
		/// Gets the dictionary used to map object IDs from the source soup to new object IDs in the final soup.
		/// Some mappings may be populated via the RemapTypes as IndirectObjects are added. Most will be populated at the point that the CopyTo method is called.
		/// </summary>
		[Category("Settings"), Description("Gets the dictionary used to map object IDs from the source soup to new object IDs in the final soup. Some mappings may be populated via the RemapTypes as IndirectObjects are added. Most will be populated at the point that the CopyTo method is called.")]
		public IDictionary<int, int> RemapIDs
		{
			get
			{
				return mIDs;
			}
		}

        /// <summary>
        /// Gets the collection of contained IndirectObject items.
        /// </summary>
        [Category("Settings"), Description("Gets the collection of IndirectObjects currently contained in the subset.")]
        public ICollection<IndirectObject> Objects
        {
            get
            {
                return mObjects.Values;
            }
        }

		/// <summary>
		/// Add a parent object along with all objects it refers to.
		/// </summary>
		[Category("Settings"), Description("Add a parent object along with all objects it refers to.")]
		public int AddFamily(IndirectObject parent)
		{
			int count = mObjects.Count;
			DefaultTracker(parent, kInclusionLevel);
			return mObjects.Count - count;
		}
		/// <summary>
		/// Add all the objects this dictionary refers to.
		/// </summary>
		[Category("Settings"), Description("Add all the objects this dictionary refers to.")]
		public int AddFamily(DictAtom parent)
		{
			int count = mObjects.Count;
			// A bare dictionary has no object of its own, so references in it are resolved against
			// the Catalog.
			IndirectObject root = mSoup.Catalog;
			DefaultTracker(root, parent, kInclusionLevel);
			return mObjects.Count - count;
		}

		private void DefaultTracker(IndirectObject io, int level)
		{
			if (AddOnlyOne(io))
			{
				DefaultTracker(io, io.Atom, level);
			}
		}

		private void DefaultTracker(IndirectObject io, Atom atom, int level)
		{
            // The visited check in AddOnlyOne already stops true cycles, so this limit trips on
            // depth, including long linear chains such as linked lists.
            if (level < 0) throw new Exception("Quite possibly you've found your way into a circular structure - like a linked list that loops around to its beginning.");
			if (atom is DictAtom)
			{
				DictAtom da = atom as DictAtom;
				foreach (KeyValuePair<string, Atom> entry in da)
				{
					DefaultTracker(io, entry.Value, level-1);
				}
			}
			else if (atom is ArrayAtom)
			{
				ArrayAtom aa = atom as ArrayAtom;
				foreach (Atom sub in aa)
				{
					DefaultTracker(io, sub, level-1);
				}
			}
			else if (atom is RefAtom)
			{
				RefAtom ra = atom as RefAtom;
				IndirectObject sub = io.ResolveObj(ra);
				DefaultTracker(sub, level-1);
			}
		}

		/// <summary>
		/// Add just this object ignoring any objects it may refer to.
		/// </summary>
		[Category("Settings"), Description("Add just this object ignoring any objects it may refer to.")]
		public bool AddOnlyOne(IndirectObject io)
		{
			if (io == null) return false;
			if (io.Doc == null || io.Doc.ObjectSoup == null) throw new Exception("Can't add a non-member to a subset set");
			if (io.Doc.ObjectSoup != mSoup) throw new Exception("The object's soup must match the set's soup.");
			// An object already in the set returns false, which also stops the recursion from
			// walking it a second time.
			if (mObjects.ContainsKey(io.ID)) return false;
			bool ret = mTracker(this, io);
			// The tracker can veto an object. A vetoed object is not stored, so its children are
			// not walked.
			if (ret) mObjects[io.ID] = io;
			return ret;
		}

		private static bool DefaultTracker(ObjectSoupSubset set, IndirectObject io)
		{
			// A missing or non-name Type uses the empty-string key, so an entry for "" in
			// RemapTypes redirects untyped objects.
			NameAtom na = io.Resolve(Atom.GetItem(io.Atom, "Type")) as NameAtom;
			string type = na == null ? string.Empty : na.Text;
			if (set.RemapTypes.ContainsKey(type))
			{
				// The object is not copied, and references to it point at the mapped ID in the
				// destination instead.
				set.RemapIDs[io.ID] = set.RemapTypes[type];
				return false;
			}
			return true;
		}

		/// <summary>
		/// Copy the objects in this subset to a new soup while preserving the relationships between the items in the selection.
		/// </summary>
		[Category("Settings"), Description("Copy the objects in this subset to a new soup while preserving the relationships between the items in the selection.")]
		public void CopyTo(ObjectSoup soup)
		{
			// Every clone is added first so that every destination ID is known. Only then are
			// references rewritten, because a forward reference needs its target's new ID.
			List<IndirectObject> objs = new List<IndirectObject>();
			foreach (KeyValuePair<int, IndirectObject> e in mObjects)
			{
				IndirectObject io = e.Value.Clone();
				mIDs[e.Value.ID] = soup.Add(io);
				objs.Add(io);
			}
			foreach (IndirectObject io in objs)
			{
				RemapAtomIDs(io.Atom, mIDs, kInclusionLevel);
			}
		}

		private static bool RemapAtomIDs(Atom atom, IDictionary<int, int> remap, int level)
		{
            if (atom == null) return true;
            if (level < 0) throw new Exception("Quite possibly you've found your way into a circular structure - like a linked list that loops around to its beginning.");
			if (atom is DictAtom)
			{
				DictAtom da = atom as DictAtom;
				for (int i = 0, ie = da.Count; i < ie; i++)
				{
					// A reference whose target is neither in the subset nor remapped is replaced
					// by null, so it never points at an unrelated object in the destination.
					if (!RemapAtomIDs(da.EntryAt(i), remap, level-1)) da[da.KeyAt(i)] = new NullAtom();
				}

			}
			else if (atom is ArrayAtom)
			{
				ArrayAtom aa = atom as ArrayAtom;
				for (int i = 0, ie = aa.Count; i < ie; i++)
				{
					if (!RemapAtomIDs(aa[i], remap, level-1)) aa[i] = new NullAtom();
				}
			}
			else if (atom is RefAtom)
			{
				RefAtom ra = atom as RefAtom;
				int id = 0;
                bool exists = remap.TryGetValue(ra.ID, out id);
				// The ID is overwritten even when no mapping exists, and the caller then replaces
				// the whole atom with null.
				ra.ID = id;
                return exists;
			}
            return true;
		}
		private delegate bool ObjectTrackerDelegate(ObjectSoupSubset instance, IndirectObject io);
	}
}
