using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Collections;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf5.Objects {
    /// <summary>
    /// A collection of <b>IndirectObject</b>s representing a PDF.
    /// </summary>
    [Category("Component")]
    [Description("The collection of IndirectObjects for a PDF.")]
    public sealed class ObjectSoup : System.Collections.IList, IDisposable {	

		#region Implementation			
        /// <summary>
        /// Native object table. A default value means it is already released, and every member then
        /// runs against a null handle.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        NSoup mSoup;
        /// <summary>
        /// Owning document. When set, the document controls the native soup's lifetime and this
        /// wrapper must not delete it. It also serves as SyncRoot and gives the Root ID for
        /// Catalog.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Doc mOwner;
        /// <summary>
        /// Internal only. A null inOwner makes this wrapper responsible for deleting inSoup on
        /// Dispose or finalization.
        /// </summary>
        internal ObjectSoup(NSoup inSoup, Doc inOwner) {
            mSoup = inSoup;
            mOwner = inOwner;
        }
		#endregion
		
        #region IDisposable Members

        /// <summary>
        /// ObjectSoup destructor.
        /// </summary>
        [Category("Settings")]
        [Description("ObjectSoup destructor.")]
        ~ObjectSoup() {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }

        /// <summary>
        /// Dispose of the Collection.
        /// </summary>
        [Category("Settings")]
        [Description("Dispose of the Collection.")]
        public void Dispose() {
            // Take yourself off the Finalization queue 
            // to prevent finalization code for this object
            // from executing a second time.
            Dispose(true);
            // Runs after Dispose(true), so a Dispose that throws leaves the finalizer in place to
            // try again.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Finalizer and Dispose both come here. Clearing mSoup makes a second call skip the
        /// delete, so the native soup is freed at most once.
        /// </summary>
        internal void Dispose(bool disposing) {
            // If you need thread safety, use a lock around these  
            // operations, as well as in your methods that use the resource.
            if(!mSoup.IsNull) {
	            // A soup reached through a Doc belongs to that Doc. Deleting it here would leave
	            // the document holding a freed handle.
	            if(mOwner == null) { // only delete if not accessed via XDoc
                    mSoup.Delete();
	            }
                mSoup = default(NSoup);
            }
            mOwner = null;
            // Keeps the wrapper reachable until the native delete has returned.
            GC.KeepAlive(this);
        }

        #endregion

        /// <summary>
        /// Gets the number of items in the Collection.
        /// </summary>
        [Category("Settings")]
        [Description("Gets the number of items in the Collection.")]
        public int Count {
            get {
                // Count includes slot 0, which the setter and Clear reserve for the trailer or
                // xref.
                return XUtils.KeepAlive(this, mSoup.Count);
            }
        }

        /// <summary>
        /// Copies the objects in the Collection to an Array.
        /// </summary>
        [Category("Settings")]
        [Description("Copies the objects in the Collection to an Array.")]
        public void CopyTo(IndirectObject[] array, int index) {
           // Count is read once. The destination needs room for Count slots from index. Otherwise
           // SetValue throws partway and leaves the earlier slots already written.
           int count = mSoup.Count;
           GC.KeepAlive(this);
           for(int i = 0; i < count; i++) {
               // Slots whose native object is null are copied as null entries.
               array.SetValue(this[i], index);
               index++;
           }
        }

        /// <summary>
        /// Gets or sets the object at the specified index.
        /// <para>Assigning an object to the Collection creates a copy of the object not a reference.
        /// If you need to modify and assign an object to the collection, first call its Clone method
        /// and modify the copy.</para>
        /// </summary>
        [Category("Settings")]
        [Description("Gets or sets the object at the specified index.")]
        public IndirectObject this[int index] {
            get {
                // Each read builds a new wrapper, so two reads of one index return different
                // objects that share one native object.
                NIndirectObject inIndirectObject = XUtils.GetObject(mSoup, index, true, null);
                GC.KeepAlive(this);
                if(!inIndirectObject.IsNull) {
                    // The wrapper's mObjects is set to this collection. Assigning it elsewhere
                    // then clones it.
                    return IndirectObjectFactory.Create(inIndirectObject, this); // doc owns it
                } else {
                    return null;
                }
            }
            set {
				// Only negative indexes are rejected here. Indexes past the end go to the native
				// put_Item unchecked.
				if(index < 0) {
					throw new ArgumentOutOfRangeException(am.bkj(1512672923));
				}
				// Writes to slot 0 are ignored without an error, so the trailer or xref can't be
				// replaced through the indexer.
				if(index == 0) { // trailer or xref
					return;
				}
                // clone if attempting to re-parent it
                if(value != null && value.mObjects != null) {
                    // An object already in a collection is cloned. The stored object is the copy,
                    // and the caller's instance stays tied to its first collection.
                    value = value.Clone();
                }
                NIndirectObject inIndirectObject = (value == null ? default(NIndirectObject) : value.mIndirectObject);
                // A null value stores a null native object, leaving the slot empty.
                mSoup.put_Item(index, inIndirectObject);
                GC.KeepAlive(this);
                GC.KeepAlive(value);
				if(value != null) {
                    // Set only after put_Item succeeds, so a failed put leaves the value unowned.
                    value.mObjects = this;
                }
            }
        }

        /// <summary>
        /// Returns a null handle for index 0 and below, and for a native result of minus one.
        /// Callers test for null only, not for minus one.
        /// </summary>
        internal NIndirectObject GetObjectPtr(int index) {
            NIndirectObject objectPtr = default(NIndirectObject);
            if(index > 0) {
                objectPtr = mSoup.get_Item(index, null);
                GC.KeepAlive(this);
                if(objectPtr.IsMinusOne) {
                    objectPtr = default(NIndirectObject);
                }
            }
            return objectPtr;
        }

        /// <summary>
        /// Adds an object to the Collection.
        /// <para>Adding an object to the Collection creates a copy of the object not a reference.
        /// If you need to modify and add an object to the collection, first call its Clone method
        /// and modify the copy.</para>
        /// </summary>
        [Category("Settings")]
        [Description("Adds an object to the Collection.")]
        public int Add(IndirectObject value) {
            // clone if attempting to re-parent it
            if(value != null && value.mObjects != null) {
                value = value.Clone();
            }
            NIndirectObject inIndirectObject = (value == null ? default(NIndirectObject) : value.mIndirectObject);
            // The returned index is the one the native soup assigned, which IndexOf later reports
            // as the object's ID.
            int ret = mSoup.Add(inIndirectObject);
            GC.KeepAlive(this);
            GC.KeepAlive(value);
			if(value != null) {
                value.mObjects = this;
            }
            return ret;
        }

        /// <summary>
        /// Removes all objects from the Collection.
        /// </summary>
        [Category("Settings")]
        [Description("Removes all objects from the Collection.")]
        public void Clear() {
            // Starts at 1, so slot 0 (trailer or xref) survives Clear. Count is taken before any
            // removal.
            int count = Count;
            for(int i = 1; i < count; i++) {
                mSoup.Remove(i);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Determines whether the Collection contains a specific object.
        /// </summary>
        [Category("Settings")]
        [Description("Determines whether the Collection contains a specific object.")]
        public bool Contains(IndirectObject value) {
            // Reads value.mIndirectObject directly, so value must not be null.
            bool ret = mSoup.Contains(value.mIndirectObject);
            GC.KeepAlive(this);
            GC.KeepAlive(value);
            return ret;
        }

        /// <summary>
        /// Determines the index of a specific object.
        /// </summary>
        [Category("Settings")]
        [Description("Determines the index of a specific object.")]
        public int IndexOf(IndirectObject value) {
           if(Contains(value)) {
               // An object's index in the collection is its ID. Returning the ID avoids a scan.
               return value.ID;
           } else {
			    return -1;
		    }
        }

        /// <summary>
        /// Inserts an object into the Collection at the specified position.
        /// <para>This method is not supported.</para>
        /// </summary>
        [Category("Settings")]
        [Description("Inserts an object into the Collection at the specified position.")]
        public void Insert(int index, IndirectObject value) {
            // IDs are positions, so inserting would renumber every later object. Use Add instead.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Removes an object from the Collection.
        /// </summary>
        [Category("Settings")]
        [Description("Removes an object from the Collection.")]
        public void Remove(IndirectObject value) {
           if(Contains(value)) {
               RemoveAt(value.ID);
           }
        }

        /// <summary>
        /// Removes an object at a specified position from the Collection.
        /// </summary>
		[Category("Settings")]
		[Description("Removes an object at a specified position from the Collection.")]
		public void RemoveAt(int index) {
            // The native call returns the index it removed. Any other value means nothing was
            // removed at that index.
            int result = mSoup.Remove(index);
            GC.KeepAlive(this);
			if(result != index) {
				throw new ArgumentOutOfRangeException(am.bkj(1512672918));
			}
        }

        /// <summary>
        /// Gets an enumerator for the Collection.
        /// </summary>
        [Category("Settings")]
        [Description("Gets an enumerator for the Collection.")]
        public IEnumerator GetEnumerator() {
            return new IndirectObjectEnumerator(this);
        }

        /// <summary>
        /// The Catalog for the document.
        /// </summary>
        [Category("Settings")]
        [Description("The Catalog for the document.")]
        public Catalog Catalog {
            get {
                // Null when there is no owning Doc, or when the Root slot does not hold a Catalog.
                return mOwner != null ? this[mOwner.Root] as Catalog : null;
            }
        }

        /// <summary>
        /// The Trailer or XRef for the document.
        /// </summary>
        [Category("Settings")]
        [Description("The Trailer or XRef for the document.")]
        public StreamObject Trailer {
            get {
                // The native call locates the trailer itself and does not go through slot 0 of the
                // indexer.
                NIndirectObject inIndirectObject = XUtils.GetTrailer(mSoup, null);
                GC.KeepAlive(this);
                if(!inIndirectObject.IsNull) {
                    // Null when the trailer or xref is not a stream object.
                    return IndirectObjectFactory.Create(inIndirectObject, this) as StreamObject;
                } else {
                    return null;
                }
            }
        }

        #region IList Members

		bool System.Collections.IList.IsFixedSize {
			get {
				return false;
			}
		}

		bool System.Collections.IList.IsReadOnly {
			get {
				return false;
			}
		}

		object System.Collections.IList.this[int index] {
			get {
				return this[index];
			}
			set {
				this[index] = (IndirectObject)value;
			}
		}

		int System.Collections.IList.Add(object value) {
			return this.Add((IndirectObject)value);
		}

		void System.Collections.IList.Clear() {
			this.Clear();
		}

		bool System.Collections.IList.Contains(object value) {
			// Non-IndirectObject values give false here instead of an InvalidCastException from
			// the cast below.
			if(value != null && !(value is IndirectObject)) {
                return false;
            }
			return this.Contains((IndirectObject)value);
		}

		int System.Collections.IList.IndexOf(object value) {
			if(value != null && !(value is IndirectObject)) {
                return -1;
            }
			return this.IndexOf((IndirectObject)value);
		}

		void System.Collections.IList.Insert(int index, object value) {
			this.Insert(index, (IndirectObject)value);
		}

		void System.Collections.IList.Remove(object value) {
			// Values of any other type are ignored without an error, as ICollection-style Remove
			// expects.
			if(value == null || value is IndirectObject) {
				this.Remove( (IndirectObject)value);
			}
		}

		void System.Collections.IList.RemoveAt(int index) {
			this.RemoveAt(index);
		}

        #endregion

        #region ICollection Members

		int System.Collections.ICollection.Count {
			get {
				return this.Count;
			}
		}

		bool System.Collections.ICollection.IsSynchronized {
			get {
				return false;
			}
		}

		object System.Collections.ICollection.SyncRoot {
			get {
				// The owning Doc, or null for a soup with no owner.
				return mOwner;
			}
		}

		void System.Collections.ICollection.CopyTo(Array array, int index) {
			int count = mSoup.Count;
            GC.KeepAlive(this);
			for(int i = 0; i < count; i++) {
				// The destination's element type must accept IndirectObject, or SetValue throws
				// InvalidCastException.
				array.SetValue(this[i], index);
                index++;
			}
		}

        #endregion

        #region IEnumerable Members

		IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return this.GetEnumerator();
		}

        #endregion

		internal Doc Doc {
			get {
                return mOwner;
            }
        }
    }
}
