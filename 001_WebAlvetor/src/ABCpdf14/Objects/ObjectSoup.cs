using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Collections.ObjectModel;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>
	/// The collection of IndirectObjects for a PDF.
	/// </summary>
    [Category(@"Component")]
	[Description(@"The collection of IndirectObjects for a PDF.")]
    public sealed partial class ObjectSoup : IList<IndirectObject>, IList, IDisposable
    {
        //---------------------------------------------------------------------------------------------------------
        #region -- 1 Fields ------------------------------------------------------------------------------------

        /// <summary>
        /// The string converter.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Converter mConvert;
        /// <summary>
        /// The underlying container.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal NSoup mSoup;
        /// <summary>
        /// Document we belong to.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Doc mDoc;
        /// <summary>
        /// IndirectObject cache. This ensure a 1-1 relationship between C# objects and their
        /// underlying representation.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ObjectCache mCache;
        /// <summary>
        /// Eof instance cache.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, WeakReference> mEofs;
        /// <summary>
        /// Used to assign unique Ids to Eof objects.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int mNextEofId;

        #endregion // 1 Fields

        //---------------------------------------------------------------------------------------------------------
        #region -- 2 Constructors ------------------------------------------------------------------------------

        /// <summary>
        /// Initializes a new instance of the ObjectSoup class.
        /// ObjectSoups are created automatically by Docs.
        /// </summary>
        internal ObjectSoup(NSoup inSoup, Doc inOwner)
        {
            mSoup = inSoup;
            mDoc = inOwner;
            mCache = new ObjectCache(new Dictionary<int, IndirectObject>());
            this.Convert = new Converter(this);
        }

        /// <summary>
        /// Finalizes the ObjectSoup.
        /// </summary>
        [Category(@"Settings")]
        [Description(@"ObjectSoup destructor.")]
        ~ObjectSoup()
        {
            Dispose(false);
        }

        /// <summary>
        /// Dispose of the Collection.
        /// </summary>
        [Category(@"Settings")]
        [Description(@"Dispose of the Collection.")]
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Shared by Dispose() and the finalizer. Eofs are released first with removeFromSoup
        /// false, so none of them calls back into RemoveEof while mEofs is being enumerated.
        /// </summary>
        internal void Dispose(bool disposing)
        {
            if (mEofs != null)
            {
                foreach (KeyValuePair<int, WeakReference> kvpWkRef in mEofs)
                {
                    WeakReference wkRef = kvpWkRef.Value;
                    object target = wkRef.Target;
                    ObjectSoup.Eof eof = target as ObjectSoup.Eof;
                    if (eof != null)
                    {
                        // Passing false stops the Eof from removing its own entry from mEofs,
                        // which would change the dictionary during this foreach.
                        eof.Dispose(false);
                    }
                    if (target != null)
                    {
                        // Clearing the target lets an Eof that is still alive be collected without
                        // this soup keeping a link to it.
                        wkRef.Target = null;
                    }
                }
                mEofs = null;
            }
            // The native soup is deleted only when no Doc owns it. When a Doc is present, the Doc
            // owns the soup and only the handle is dropped here.
            if (!mSoup.IsNull)
            {
                if (mDoc == null)
                {
                    mSoup.Delete();
                }
                // Swapping in an empty NSoup makes a second Dispose call skip this block.
                mSoup = new NSoup();
            }
            mDoc = null;
            // Each cached wrapper is disposed, then the cache is replaced, so a repeated Dispose
            // finds nothing left to release.
            if (!mCache.nbd())
            {
                foreach (KeyValuePair<int, IndirectObject> kvpObj in mCache.Map)
                {
                    if (kvpObj.Value != null)
                    {
                        kvpObj.Value.Dispose();
                    }
                }
                mCache = new ObjectCache();
            }
            // Keeps this object reachable until the cleanup above has finished using its fields.
            GC.KeepAlive(this);
        }

        #endregion // 2 Constructors

        //---------------------------------------------------------------------------------------------------------
        #region -- 3 Properties --------------------------------------------------------------------------------

        /// <summary>
        /// Gets a converter which can be used for accessing and resolving Atom values.
        /// </summary>
		[Category(@"Settings")]
		[Description(@"Gets a converter which can be used for accessing and resolving Atom values.")]
		public Converter Convert
		{
            get { return this.mConvert; }
            private set { this.mConvert = value; }
        }

        /// <summary>
        /// Gets the number of items in the Collection.
        /// </summary>
        [Category(@"Settings")]
        [Description(@"Gets the number of items in the Collection.")]
        public int Count
        {
            // KeepAlive stops the finalizer from running while the native Count call is still in
            // progress.
            get { return XUtils.KeepAlive((object)this, mSoup.Count); }
        }

        /// <summary>
        /// Gets the number of incremental updates. No object in the collection will
        /// have a Revision higher than this.
        /// </summary>
        [Category(@"Settings")]
        [Description(@"Gets the number of incremental updates. No object in the collection will have a Revision higher than this.")]
        public int Revisions
        {
            get { return XUtils.KeepAlive((object)this, mSoup.Revisions); }
        }

        /// <summary>
        /// The array represents the positions of all EOF records in the Doc. Usually
        /// there would only just one record but after a document has been modified
        /// a new EOF mark is written every time it is saved, giving an array with 
        /// multiple values. The last element should always contain the last EOF in
        /// the file. A corrupt or damaged file may have an EOF which does not point to 
        /// a valid XRef. Entries having a position of -1 value are for EOFs present 
        /// in the ObjectSoup at a given time but for which there is no valid XRef or
        /// trailing Prev entry.
        /// </summary>
        public long[] RevisionEOFs
        {
            // GetRevisions returns the number of EOF records and writes the last cross-reference
            // position into xrefPos. That value always goes in the final slot.
            get
            {
                long xrefPos = 0;
                long[] ret = new long[mSoup.GetRevisions(ref xrefPos)];
                if (ret.Length != 0)
                {
                    ret[ret.Length - 1] = xrefPos;
                    // The earlier EOFs are read into slots 0 to Length-2. Any slot the native call
                    // leaves unfilled is set to -1. For example, with 3 revisions where only 1
                    // earlier EOF is found, the result is [p0, -1, xrefPos].
                    if (ret.Length > 1)
                    {
                        int fill = mSoup.GetRevisionEOFs(1, ret, ret.Length - 1);
                        while (fill < ret.Length - 1)
                        {
                            ret[fill++] = -1;
                        }
                    }
                }
                GC.KeepAlive(this);
                return ret;
            }
        }

        /// <summary>
        /// Returns a ReadOnlyCollection containing all elements in this SoupCollection.
        /// </summary>
        internal ReadOnlyCollection<IndirectObject> Items
        {
            get { return new ReadOnlyCollection<IndirectObject>(this); }
        }

        #endregion // 3 Properties

        //---------------------------------------------------------------------------------------------------------
        #region -- 4 Methods -----------------------------------------------------------------------------------

        /// <summary>
        /// Copies the objects in the Collection to an Array.
        /// </summary>
        [Category(@"Settings")]
        [Description(@"Copies the objects in the Collection to an Array.")]
        public void CopyTo(IndirectObject[] array, int index)
        {
            // The count is read once, so the copy covers the objects present when the call starts.
            // The destination must have room for Count items from index onward.
            int count = this.mSoup.Count;
            GC.KeepAlive(this);
            for (int n = 0; n < count; n++)
            {
                array.SetValue(((IList<IndirectObject>)this)[n], index);
                index++;
            }
        }

        /// <summary>
        /// Gets or sets the object at the specified index.
        /// </summary>
        [Category(@"Settings")]
        [Description(@"Gets or sets the object at the specified index.")]
        public IndirectObject this[int index]
        {
            get
            {
                return XUtils.GetObject<ObjectCache, IndirectObject, ObjectSoup>(this.mCache.nbc(), this.mCache, this, this.mSoup, index, true, null);
            }
            set
            {
                // Index 0 is never written: the setter skips it without raising an error. Only
                // negative indices throw.
                if(index < 0)
                {
                    throw new ArgumentOutOfRangeException(am.bkj(1512676770));
                }
                if(index == 0)
                {
                    return;
                }
                // if already associated with a collection, take a copy
                if(value != null && value.mObjects != null)
                {
                    value = value.Clone();
                }
                // A null value stores an empty native object in the slot.
                NIndirectObject nobj = (value == null) ? new NIndirectObject() : value.mIndirectObject;
                this.mSoup.put_Item(index, nobj);
                GC.KeepAlive(this);
                GC.KeepAlive(value);
                if(value != null)
                {
                    // Ownership is recorded only after the native put succeeds, so a failed put
                    // leaves value unowned.
                    value.mObjects = this;
                }
            }
        }

        /// <summary>
        /// Get an IndirectObject of the specified type.
        /// </summary>
        internal IndirectObject GetObjectOfType(int index, ObjectType[] types)
        {
            // Returns null when no object exists at index or the object is not one of the given
            // types. A null types array is passed with a length of 0.
            NIndirectObject iobj = XUtils.GetObjectOfType(this.mSoup, index, true, false, types, (types == null) ? 0 : types.Length);
            GC.KeepAlive(this);
            return (!iobj.IsNull) ? IndirectObjectFactory.Create(iobj, this) : null;
        }

        /// <summary>
        /// Get a StreamObject of the specified type.
        /// </summary>
        internal StreamObject GetStreamObjectOfType(int index, ObjectType[] types)
        {
            NIndirectObject iobj = XUtils.GetObjectOfType(this.mSoup, index, true, true, types, (types == null) ? 0 : types.Length);
            GC.KeepAlive(this);
            // Returns null when the object found is not a StreamObject.
            return (iobj.IsNull) ? null : IndirectObjectFactory.Create(iobj, this) as StreamObject;
        }

        /// <summary>
        /// Get an unresolved pointer to an IndirectObject. This pointer is only valid
        /// during the current method call.
        /// </summary>
        internal NIndirectObject GetObjectPtr(int index)
        {
            // Indices of 0 or below return an empty pointer without asking the soup. A native
            // result of minus one is also turned into an empty pointer, so callers need to check
            // only IsNull.
            NIndirectObject iobj = new NIndirectObject();
            if(index > 0)
            {
                iobj = this.mSoup.get_Item(index, null);
				GC.KeepAlive(this);
                if(iobj.IsMinusOne)
                {
                    iobj = new NIndirectObject();
                }
            }
            return iobj;
        }

        /// <summary>
        /// Get an IndirectObject. Adds a ref.
        /// </summary>
        internal IndirectObject GetObject(int index, bool throwException, Internal.ManagedResource.ManagedResourceManager.InvokeDelegate validator)
        {
            return XUtils.GetObject<ObjectCache, IndirectObject, ObjectSoup>(this.mCache.nbc(), this.mCache, this, this.mSoup, index, throwException, validator);
        }
		
		// get the Trailer PDF dictionary or XRef stream object. 
		internal StreamObject GetTrailer(Internal.ManagedResource.ManagedResourceManager.InvokeDelegate validator)
		{
            return XUtils.GetTrailer<ObjectCache, IndirectObject, ObjectSoup>(this.mCache.nbc(), this.mCache, this, this.mSoup, validator) as StreamObject;
		}

        /// <summary>
        /// Resolve any indirect references to IndirectObjects, returning as indirect ref.
        /// </summary>
        /// <param name="atom">Atom to resolve.</param>
        internal RefAtom ResolveRef(Atom atom)
        {
            // Only the reference is wanted here. The resolved wrapper is disposed at once so its
            // reference is not held.
            RefAtom refAtom;
            IndirectObject obj = this.ResolveObject(ref atom, out refAtom);
            if (obj != null)
            {
                obj.Dispose();
            }
            return refAtom;
        }
		
		// resolve any indirect references to Atoms. 
		internal Atom Resolve(Atom atom)
		{
            RefAtom refAtom;
            // The resolved wrapper is discarded. The caller gets the atom, which ResolveObject may
            // have replaced with the resolved value.
            IndirectObject obj = this.ResolveObject(ref atom, out refAtom);
            if (obj != null)
            {
                obj.Dispose();
            }
			return atom;
        }
        internal IndirectObject ResolveObject(Atom atom)
        {
            RefAtom refAtom;
            return ResolveObject(ref atom, out refAtom);
        }
		
		// resolve any indirect references to IndirectObjects. 
		internal IndirectObject ResolveObject(ref Atom atom, out RefAtom outRefAtom)
		{
			// check for an indirect reference
			if(atom is RefAtom == false)
			{
                outRefAtom = null;
				return null;
			}
			
			// the indirect reference and resolved object
			IndirectObject obj = null;
            NIndirectObject iobj = new NIndirectObject();
            NAtom natom = atom.mAtom;
			NAtom nrefatom = new NAtom();
			try
			{
				// resolve it
                iobj = XUtils.ResolveObject(
                        this.mSoup,
                        ref natom,
                        out nrefatom
                    );
				GC.KeepAlive(this);
				GC.KeepAlive(atom);
				
			}
			finally
			{
                // This runs in finally, so the out and ref outputs are set even when native
                // resolution throws. If the native reference is the same as the input, the
                // existing RefAtom wrapper is reused instead of creating a new one.
                outRefAtom = (nrefatom.IsNull) ? null : (nrefatom == atom.mAtom) ? (RefAtom)atom : (RefAtom)Atom.CreateFromIntPtr(nrefatom);
				
                // if the atom was changed, update it
                if(natom != atom.mAtom)
                {
                    atom = natom.IsNull ? null : Atom.CreateFromIntPtr(natom);
                }

                // now that we're ready to return, add the wrapper
                if(iobj.IsNull == false)
                {
                    obj = IndirectObjectFactory.Create(iobj, this);
                }
            }
			
			return obj;
		}
                        
        /// <summary>
        /// Adds an object to the Collection.
        /// </summary>
        [Category(@"Settings")]
        [Description(@"Adds an object to the Collection.")]
        public int Add(IndirectObject value)
        {
            // Same ownership rule as the indexer: an object that already has an owner is cloned
            // before it is added.
            if(value != null && value.mObjects != null)
            {
                value = value.Clone();
            }
            NIndirectObject pobj = (value == null) ? new NIndirectObject() : value.mIndirectObject;
            // Returns the new object's index as given by the native soup.
            int ret = this.mSoup.Add(pobj);
            GC.KeepAlive(this);
            GC.KeepAlive(value);
            if(value != null)
            {
                value.mObjects = this;
            }
            return ret;
        }
		
		/// <summary>
		/// Removes all objects from the Collection.
		/// </summary>
        [Category(@"Settings")]
        [Description(@"Removes all objects from the Collection.")]
        public void Clear()
        {
            int count = this.Count;
            // Starts at 1, matching the indexer, which never writes slot 0.
            for(int n = 1; n < count; n++)
            {
                this.mSoup.Remove(n);
            }
            GC.KeepAlive(this);
        }
		
        /// <summary>
        /// Determines whether the Collection contains a specific object.
        /// </summary>
        [Category(@"Settings")]
        [Description(@"Determines whether the Collection contains a specific object.")]
        public bool Contains(IndirectObject value)
        {
            if(value == null)
            {
                return false;
            }
			bool found = this.mSoup.Contains(value.mIndirectObject);
            GC.KeepAlive(this);
            GC.KeepAlive(value);
            return found;
        }
		
        /// <summary>
        /// Determines the index of a specific object.
        /// </summary>
		[Category(@"Settings")]
		[Description(@"Determines the index of a specific object.")]
		public int IndexOf(IndirectObject value)
		{
			// The object's ID is used as its index, and only after Contains confirms it belongs to
			// this collection.
			return Contains(value) ? value.ID : -1;
        }
		
        /// <summary>
        /// Inserts an object into the Collection at the specified position.
        /// </summary>
        [Category(@"Settings")]
        [Description(@"Inserts an object into the Collection at the specified position.")]
        public void Insert(int index, IndirectObject value)
        {
            // Objects are placed by ID, so inserting at an arbitrary position is not supported.
            throw new NotSupportedException();
        }
		
        /// <summary>
        /// Removes an object from the Collection.
        /// </summary>
        [Category(@"Settings")]
        [Description(@"Removes an object from the Collection.")]
        public bool Remove(IndirectObject value)
        {

            bool found = this.Contains(value);
            if(found)
            {
                this.RemoveAt(value.ID);
            }
            return found;
        }

        /// <summary>
        /// Removes an object at a specified position from the Collection.
        /// </summary>
        [Category(@"Settings")]
        [Description(@"Removes an object at a specified position from the Collection.")]
        public void RemoveAt(int index)
        {
            int ret = this.mSoup.Remove(index);
            GC.KeepAlive(this);
            // The native Remove returns the index it removed. Any other value means nothing was
            // removed at that index.
            if(ret != index)
            {
                throw new ArgumentOutOfRangeException(am.bkj(1512676793));
            }
        }

		/// <summary>
		/// Gets an enumerator for the Collection.
		/// </summary>
        [Category(@"Settings")]
        [Description(@"Gets an enumerator for the Collection.")]
        public IEnumerator<IndirectObject> GetEnumerator()
        {
            return new IndirectObjectEnumerator(this);
        }
		
		#endregion // 4 Methods

        //---------------------------------------------------------------------------------------------------------
        #region -- 5 Doc ---------------------------------------------------------------------------------------

        /// <summary>
        /// The Catalog for the document.
        /// </summary>
        [Category(@"Settings")]
        [Description(@"The Catalog for the document.")]
        public Catalog Catalog
        {
            get
            {
                // The Doc's Root number is used as an index into this collection. A detached soup
                // returns null, and a Root that is not a Catalog also returns null.
                return (this.mDoc == null) ? null : this[this.mDoc.Root] as Catalog;
            }
        }

        /// <summary>
        /// The Trailer or XRef for the document.
        /// </summary>
        [Category(@"Settings")]
        [Description(@"The Trailer or XRef for the document.")]
        public StreamObject Trailer
        {
            get
            {
                return XUtils.GetTrailer<ObjectCache, IndirectObject, ObjectSoup>(this.mCache.nbc(), this.mCache, this, this.mSoup, null) as StreamObject;
            }
        }

        /// <summary>
        /// The Doc this collection belongs to.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Doc Doc
        {
            get { return this.mDoc; }
        }

        #endregion // 5 Doc

        //---------------------------------------------------------------------------------------------------------
        #region -- 6 ICollection<IndirectObject> ---------------------------------------------------------------

        /// <summary>
        /// Gets whether the Collection is read-only.
        /// </summary>
	    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool ICollection<IndirectObject>.IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Adds an object to the Collection.
        /// </summary>
        void ICollection<IndirectObject>.Add(IndirectObject value)
        {
            Add(value);
        }

        #endregion // 6 ICollection<IndirectObject>

        //---------------------------------------------------------------------------------------------------------
        #region -- 7 IList ------------------------------------------------------------------------------------

        /// <summary>
        /// Gets whether the Collection has a fixed size.
        /// </summary>
	    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool IList.IsFixedSize
        {
            get { return false; }
        }

        /// <summary>
        /// Gets whether the Collection is read-only.
        /// </summary>
	    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool IList.IsReadOnly
        {
            get { return false; }
        }
		
		/// <summary>
		/// Gets or sets the object at the specified index.
		/// </summary>
        object IList.this[int index]
        {
            get { return this[index]; }
            set { this[index] = (IndirectObject) value; }
        }
		
        /// <summary>
        /// Adds an object to the Collection.
        /// </summary>
        int IList.Add(object value)
        {
            return Add((IndirectObject)value);
        }
		
        /// <summary>
        /// Determines whether the Collection contains a specific object.
        /// </summary>
        bool IList.Contains(object value)
        {
            // null is passed on to Contains, which returns false. Any non-null value that is not
            // an IndirectObject returns false.
            return value != null && value is IndirectObject == false ? false : Contains((IndirectObject) value);
        }
		
        /// <summary>
        /// Determines the index of a specific object.
        /// </summary>
        int IList.IndexOf(object value)
        {
            return value != null && value is IndirectObject == false ? -1 : IndexOf((IndirectObject) value);
        }
		
        /// <summary>
        /// Inserts an object into the Collection at the specified position.
        /// </summary>
        void IList.Insert(int index, object value)
        {
            Insert(index, (IndirectObject) value);
        }
		
        /// <summary>
        /// Removes an object from the Collection.
        /// </summary>
        void IList.Remove(object value)
        {
            // Values of other types are ignored instead of throwing.
            if(value == null || value is IndirectObject)
            {
                Remove((IndirectObject) value);
            }
        }
		
        #endregion // 7 IList

        //---------------------------------------------------------------------------------------------------------
        #region -- 8 ICollection -------------------------------------------------------------------------------

        /// <summary>
        /// Gets whether access to the Collection is synchronized.
        /// </summary>
	    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        /// <summary>
        /// Gets an object that can be used to synchronize access to the Collection.
        /// </summary>
	    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        object ICollection.SyncRoot
        {
            // The owning Doc is used as the sync root, so this returns null once the soup is
            // disposed.
            get { return this.mDoc; }
        }
        
        /// <summary>
        /// Copies the objects in the Collection to an Array.
        /// </summary>
        void ICollection.CopyTo(Array array, int index)
        {
            int count = this.mSoup.Count;
            GC.KeepAlive(this);
            for(int n = 0; n < count; n++)
            {
                array.SetValue(((IList<IndirectObject>)this)[n], index);
                ++index;
            }
        }
		
        #endregion // 8 ICollection

        //---------------------------------------------------------------------------------------------------------
        #region -- 9 IEnumerable -------------------------------------------------------------------------------

        /// <summary>
        /// Gets an enumerator for the Collection.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
		
        #endregion // 9 IEnumerable

        //---------------------------------------------------------------------------------------------------------
        #region -- 10 Eof registration -------------------------------------------------------------------------

        /// <summary>
        /// Registers an Eof with this collection and returns its unique Id.
        /// </summary>
        private int AddEof(Eof eof)
        {
            if (mEofs == null)
            {
                mEofs = new Dictionary<int, WeakReference>();
            }
            // Ids count up and wrap on overflow. A slot whose WeakReference is dead is reused for
            // the new Eof. An overflow is raised only after every id has been tried and all are
            // held by live Eofs.
            int start = mNextEofId;
            int id = mNextEofId++;
            WeakReference wkRef = new WeakReference(eof);
            while (!mEofs.TryAdd(id, wkRef))
            {
                WeakReference existing = mEofs[id];
                if (existing.Target == null)
                {
                    // The existing WeakReference is reused, so the new wkRef is cleared and left
                    // unused.
                    existing.Target = eof;
                    wkRef.Target = null;
                    return id;
                }
                // Returning to the starting id means a full cycle of ids has been searched.
                if (mNextEofId == start)
                {
                    throw new OverflowException(am.bkj(1513032385));
                }
                id = mNextEofId++;
            }
            return id;
        }

        /// <summary>
        /// Unregisters an Eof from this collection.
        /// </summary>
        private bool RemoveEof(int id, Eof eof)
        {
            WeakReference wkRef;
            // Returns true only when the entry for id still points at this eof. A dead entry is
            // removed but the call reports false.
            if (!mEofs.TryGetValue(id, out wkRef))
            {
                return false;
            }
            object target = wkRef.Target;
            if (target == eof)
            {
                wkRef.Target = null;
                return mEofs.Remove(id);
            }
            if (target == null)
            {
                mEofs.Remove(id);
            }
            return false;
        }

        #endregion // 10 Eof registration

    }
}
