/*
 * Wraps a native PDF object handle (NIndirectObject) together with the ObjectSoup that owns it,
 * and offers identity, equality, hashing, cloning, disposal and typed get/set helpers over the
 * native info store. Most members call through mIndirectObject and then GC.KeepAlive, directly or
 * via XUtils.KeepAlive, so the wrapper, whose finalizer deletes the native object, stays reachable
 * until the native call has returned. Reference resolution and resource lookup go through
 * mObjects, so without a soup they return null or pass atoms through. GetResourcesByType walks a
 * graph of objects with an explicit stack and a shared skip set; AddResourceInternal builds on it
 * to reuse or allocate a resource name. The nullable Get/Set helpers store values as strings
 * through GetInfo/SetInfo, picking the kind of value by a path suffix and clearing with an empty
 * string.
 */
using System;
using System.Collections.Generic;
using am = WebAlvetor.ABCpdf11.Localize.AtomMarshal;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Objects
{
    #region IndirectObject

    /// <summary>A PDF Indirect Object</summary>
    [System.ComponentModel.Category("Component")]
    [System.ComponentModel.Description("A PDF Indirect Object.")]
    [System.Diagnostics.DebuggerDisplayAttribute("ID {ID} {ToString()}")]
    public class IndirectObject : ICloneable, IDisposable, IEquatable<IndirectObject>
    {
        /// <summary>
        /// Handle to the native object that every property and method reads through; Dispose
        /// deletes it and replaces it with a default NIndirectObject.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal NIndirectObject mIndirectObject;
        /// <summary>
        /// Owning ObjectSoup, or null for a free-standing object; when it is null, Resolve passes
        /// non-ref atoms through, ResolveRef, ResolveObj and Doc return null, and AddIndirectObject
        /// throws.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal ObjectSoup mObjects;

        #region Construction

        /// <summary>
        /// Adopts an existing native handle; from then on this wrapper's Dispose or finalizer is
        /// what deletes it.
        /// </summary>
        internal IndirectObject(NIndirectObject inIndirectObject, ObjectSoup objects)
        {
            mIndirectObject = inIndirectObject;
			mObjects = objects;

		    // Keeps the wrapper reachable until the field assignments above have completed; the
		    // same pattern follows native calls throughout.
		    GC.KeepAlive(this);
        }

        /// <summary>
        /// Parses the string into a new native object with no owning soup.
        /// </summary>
        internal IndirectObject(String value) : this(value, null) { }
        internal IndirectObject(String value, ObjectSoup objects)
        {
            mIndirectObject = NIndirectObject.NewFromString(value);
			mObjects = objects;

			GC.KeepAlive(this);
        }

		/// <summary>
		/// IndirectObject constructor.
		/// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("IndirectObject constructor.")]
        public IndirectObject()
		{
            // Same as the string constructor with a null value and no soup.
            mIndirectObject = WebAlvetor.ABCpdf14.Internal.NIndirectObject.NewFromString(null);
			mObjects = null;

			GC.KeepAlive(this);
		}

		/// <summary>
		/// Construct an appropriate type of IndirectObject given a string value.
		/// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Construct an appropriate type of IndirectObject given a string value.")]
		public static IndirectObject FromString(String value)
		{
            // Unlike the constructors, this goes through IndirectObjectFactory, so the returned
            // wrapper can be of a derived type chosen from the parsed content; no soup is passed.
            NIndirectObject nio = NIndirectObject.NewFromString(value);
            return IndirectObjectFactory.Create(nio, null);
        }

		/// <summary>
		/// Construct an appropriate type of IndirectObject given a string value.
		/// </summary>
		/// <param name="value"> The string value to be used. */
		/// </param>
		/// <param name="soup"> The ObjectSoup to which this object should be assigned. */
		/// </param>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Construct an appropriate type of IndirectObject given a string value.")]
		public static IndirectObject FromString(String value, ObjectSoup soup)
		{
            // Precondition: soup must be non-null, because Add is called on it without a check
            // after the object has been created.
            IndirectObject nio = IndirectObject.FromString(value);
            soup.Add(nio);
			return nio;
		}

		/// <summary>
		/// IndirectObject destructor.
		/// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("IndirectObject destructor.")]
        ~IndirectObject() { Dispose(false); }

		/// <summary>
		/// Whether the two objects are the same.
		/// </summary>
		/// <param name="obj"> The other object to compare against. */
		/// </param>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Whether the two IndirectObjects are the same.")]
        public override bool Equals(Object obj)
		{
			// The runtime types must match exactly, so a derived wrapper and a plain
			// IndirectObject over the same native object compare unequal here; the typed
			// Equals(IndirectObject) below has no such check.
			if (obj == null || this.GetType() != obj.GetType()) return false;

			IndirectObject io = (IndirectObject)obj;
			// Identity is delegated to NativeSame on the two native handles; content comparison is
			// available separately through Equals(other, ComparisonType.Data).
			bool same = NIndirectObject.NativeSame(mIndirectObject, io.mIndirectObject);

		    // Both wrappers stay alive past the native comparison so neither finalizer can delete
		    // a handle during the call.
		    GC.KeepAlive(this);
            GC.KeepAlive(io);

			return same;
		}

		/// <summary>
		/// Test whether the two IndirectObjects are the same.
		/// </summary>
		/// <returns> Whether the two objects are equal. */
		/// </returns>
		/// <param name="other"> The IndirectObject to compare with. */
		/// </param>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Test whether the two IndirectObjects are the same.")]
        public bool Equals(IndirectObject other)
		{  
			// Unlike Equals(Object), no runtime type check is made, so wrappers of different types
			// over the same native object can compare equal.
			if (other == null) return false;

			bool same = NIndirectObject.NativeSame(mIndirectObject, other.mIndirectObject);

		    GC.KeepAlive(this);
            GC.KeepAlive(other);

			return same;
		}

		/// <summary>
		/// Test whether the two IndirectObjects are the same.
		/// </summary>
		/// <returns> Whether the two objects are equal. */
		/// </returns>
		/// <param name="other"> The IndirectObject to compare with. */
		/// </param>
		/// <param name="type"> A mask indicating whether to test ID, atom and/or data. */
		/// </param>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Test whether the two IndirectObjects are the same.")]
        public bool Equals(IndirectObject other, ComparisonType type)
        {
            // handle nulls
            if (other == null) return false;

            // When the Object bit is present it overrides all others: identity equality is
            // returned and the ID, Atom and Data bits are ignored.
            if ((type & ComparisonType.Object) == ComparisonType.Object)
            {
                return Equals(other);
            }

            // compare ID
            if ((type & ComparisonType.ID) == ComparisonType.ID && this.ID != other.ID) return false;
            // compare Atom
            if ((type & ComparisonType.Atom) == ComparisonType.Atom && !this.Atom.Equals(other.Atom)) return false;
            // compare data
            if ((type & ComparisonType.Data) == ComparisonType.Data && !XUtils.KeepAlive(this, mIndirectObject.DataEquals(other.mIndirectObject))) return false;
            
            // Reached only when every requested component matched; with no bits set, any non-null
            // other is equal. For example, ID|Data compares ID and then DataEquals, and never
            // looks at Atom.
            return true;
        }

		/// <summary>
		/// Creates a deep copy of the current IndirectObject.
		/// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Creates a deep copy of the current IndirectObject.")]
        public IndirectObject Clone()
		{
			// Only the native handle is passed to the factory, not mObjects.
			IndirectObject retval = IndirectObjectFactory.Copy(mIndirectObject);

			GC.KeepAlive(this);

			return retval;
		}

		/// <summary>
		/// Transcodes and reloads the IndirectObject.
		/// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Transcodes and reloads the IndirectObject.")]
		public IndirectObject Transcode()
		{
			// Unlike Clone, the owning soup is passed along to the factory.
			IndirectObject retval = IndirectObjectFactory.Transcode(mIndirectObject, mObjects);

		    GC.KeepAlive(this);

			return retval;
		}

		/// <summary>
		/// A hash code for the IndirectObject.
		/// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("A hash code for the IndirectObject.")]
		public override int GetHashCode()
		{
			// The hash is read from the native handle's Hash property.
			return XUtils.KeepAlive(this, mIndirectObject.Hash);
		}

		/// <summary>
		/// A hash code derived from this IndirectObject.
		/// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("A hash code derived from this IndirectObject.")]
        public int GetHashCode(ComparisonType type)
        {
            // Uses the same precedence as Equals(other, type): the Object bit returns the identity
            // hash.
            if ((type & ComparisonType.Object) == ComparisonType.Object)
            {
                return GetHashCode();
            }

            // Seed 0x11 (17); each selected component is folded in with CombineHash in ID, Atom,
            // Data order, so with no bits set the result is 17.
            int hash = 0x11;

            hash = (type & ComparisonType.ID) == ComparisonType.ID ? Utilities.CombineHash(hash, ID) : hash;
            hash = (type & ComparisonType.Atom) == ComparisonType.Atom ? Utilities.CombineHash(hash, Atom.GetHashCode()) : hash;
            hash = (type & ComparisonType.Data) == ComparisonType.Data ? Utilities.CombineHash(hash, XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.DataHash, 0))) : hash;

            return hash;
        }

		/// <summary>
		/// The string representation of the IndirectObject.
		/// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The string representation of the IndirectObject.")]
        public override String ToString()
		{
			// Returns the native Value property as text.
			return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Value, 0));
		}

        #endregion

        #region IDisposable

		/// <summary>
		/// Dispose of the IndirectObject.
		/// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Dispose of the IndirectObject.")]
		public void Dispose()
		{
			// Native deletion happens in Dispose(true), then finalization is suppressed because
			// the finalizer would have nothing left to do.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose of the IndirectObject.
		/// </summary>
		/// <param name="disposing"> Whether to deterministically dispose of the Object. */
		/// </param>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Dispose of the IndirectObject.")]
		protected virtual void Dispose(bool disposing)
		{
			// The disposing flag makes no difference: explicit disposal and finalization both
			// delete the native object once and then swap in a default handle in place of the
			// deleted one.
			if (!mIndirectObject.IsNull) 
            {
				mIndirectObject.Delete();
				mIndirectObject = new NIndirectObject();
			}

			GC.KeepAlive(this);
		}
        #endregion

        #region Internal

        /// <summary>
        /// Null-tolerant identity test: two nulls are the same, one null is not, and otherwise the
        /// native handles are compared; unlike Equals(Object), no type check is made.
        /// </summary>
        internal static bool NativeSame(IndirectObject v0, IndirectObject v1)
        {
            bool same;
            if (v0 == null) same = v1 == null;
            else same = v1 != null && NIndirectObject.NativeSame(v0.mIndirectObject, v1.mIndirectObject);
            
            GC.KeepAlive(v0);
            GC.KeepAlive(v1);
            
            return same;
        }
        #endregion

        #region Properties

		/// <summary>
		/// The ID of the PDF object.
		/// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The ID of the PDF object.")]
		public Int32 ID
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.ID);
			}
		}

		/// <summary>
		/// The Generation of the PDF object.
		/// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The Generation of the PDF object.")]
		public Int32 Gen
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.Gen);
			}
		}

		/// <summary>
		/// The revision of the document in which this object is stored. One is the oldest update and larger values are more recent.
		/// A value of zero indicates that the object was not read from stream.
		/// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The revision of the document in which this object is stored. One is the oldest update and larger values are more recent. A value of zero indicates that the object was not read from stream.")]
        public Int32 Revision
		{
			get
			{
                return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Revision, 0));
			}
		}

		/// <summary>
		/// The minimum version of the PDF specification required to support this object.
		/// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The minimum version of the PDF specification required to support this object.")]
		public Int32 Version
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.Version);
			}
            set
            {
                mIndirectObject.Version = value;

                GC.KeepAlive(this);
            }
		}

		/// <summary>
		/// The minimum extension level of Adobe Supplement to the PDF specification required to support this object.
		/// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The minimum extension level of Adobe Supplement to the PDF specification required to support this object.")]
		public Int32[] AdbeExtLevel
		{
			get
			{
                Int32 archVer = 0, extVer = 0;
                // The native call fills archVer and extVer by reference and reports whether a
                // level is present; false yields null rather than an array.
                bool result = mIndirectObject.get_AdbeExtLevel(ref archVer, ref extVer);
                if (result == false) return null;

                GC.KeepAlive(this);

                // Returned as a two-element array {archVer, extVer}.
                return new Int32[] { archVer, extVer };
			}
			set
			{
                // Null clears the level by writing 0 with Int32.MinValue. A non-null array needs
                // at least two entries with value[0] > 0 and value[1] >= 0, and is otherwise
                // ignored silently: {1, 3} is stored, while {0, 3} or {1} changes nothing.
                if (value == null)
                {
                    mIndirectObject.set_AdbeExtLevel(0, Int32.MinValue);
                }
                else if (value.Length >= 2 && value[0] > 0 && value[1] >= 0)
                {
                    mIndirectObject.set_AdbeExtLevel(value[0], value[1]);
                }

                GC.KeepAlive(this);
            }
		}

		/// <summary>
		/// Whether the IndirectObject is currently alive.
		/// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Whether the IndirectObject is currently alive.")]
        public bool Alive
		{
			get
			{
				// The native Alive value is an integer, and any nonzero value counts as alive.
				return XUtils.KeepAlive(this, mIndirectObject.Alive) != 0;
			}
		}

		/// <summary>
		/// The atom contained by the IndirectObject.
		/// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The atom contained by the IndirectObject.")]
		public Atom Atom
		{
			get
			{
                // Wraps the native atom handle through Atom.CreateFromIntPtr on every read.
                NAtom natom = XUtils.KeepAlive(this, mIndirectObject.get_Atom());
				return Atom.CreateFromIntPtr(natom);
			}
			set
			{
				if (this.Equals(value)) return;

				// value must be non-null, since GetInsertable is called on it before its native
				// atom is stored.
				value = value.GetInsertable();

			    mIndirectObject.set_Atom(value.mAtom);
				
				GC.KeepAlive(this);
				GC.KeepAlive(value);
			}
		}
		#endregion

        /// <summary>
        /// Explicit ICloneable implementation that returns the typed Clone as object.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }

		/// <summary>
		/// Resolves any indirect references and returns the Atom.
		/// </summary>
		/// <param name="atom"> The atom to resolve. */
		/// </param>
		/// <returns> The resolved Atom. */
		/// </returns>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Resolves any indirect references and returns the Atom.")]
        public Atom Resolve(Atom atom)
		{
            // Without a soup, references can't be followed: a RefAtom yields null and any other
            // atom, including null, is returned unchanged.
            if (mObjects == null)
            {
                if (atom is RefAtom)
                {
                    // A RefAtom needs an ObjectSoup to do its thing
                    return null;
                }
                else
                {
                    return atom;
                }
            }
            else
            {
                return mObjects.Resolve(atom);
            }
		}

		/// <summary>
		/// Resolves any indirect references and returns the final RefAtom.
		/// </summary>
		/// <param name="atom"> The atom to resolve. */
		/// </param>
		/// <returns> The resolved Atom or null. */
		/// </returns>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Resolves any indirect references and returns the final RefAtom.")]
        public RefAtom ResolveRef(Atom atom)
		{
            // ResolveRef and ResolveObj depend entirely on the soup and return null without one.
            if (mObjects == null)
            {
                return null;
            }
            else
            {
                return mObjects.ResolveRef(atom);
            }
		}

		/// <summary>
		/// Resolves any indirect references and returns the final IndirectObject.
		/// </summary>
		/// <returns> The final IndirectObject. */
		/// </returns>
		/// <param name="atom"> The atom to resolve. */
		/// </param>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Resolves any indirect references and returns the final IndirectObject.")]
        public IndirectObject ResolveObj(Atom atom)
		{
            if (mObjects == null)
            {
                return null;
            }
            else
            {
                return mObjects.ResolveObject(atom);
            }
		}

		/// <summary>
		/// The Doc containing this IndirectObject.
		/// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The Doc containing this IndirectObject.")]
        public Doc Doc
		{
			get
			{
                // The Doc is reachable only through the owning soup.
                if (mObjects == null) return null;

                return mObjects.Doc;
			}
		}

		/// <summary>
		/// The ObjectSoup containing this IndirectObject.
		/// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The ObjectSoup containing this IndirectObject.")]
		public ObjectSoup Soup
		{
			get
			{
				return mObjects;
			}
		}

        #region IInternalObject

		internal DecompressedStream GetStreamRawData(
            bool release=false)
        {
            // release is passed straight to the native read, and the wrapper is kept alive until
            // that read has returned.
            DecompressedStream decoded = mIndirectObject.GetStreamRawData(release);
            GC.KeepAlive(this);

            return decoded;
        }

		internal static IndirectObject[] MakeArray(Int32[] inIDs, ObjectSoup inObjects)
		{
			return IndirectObject.MakeArray<IndirectObject>(inIDs, inObjects);
		}

		internal static ObjT[] MakeArray<ObjT>(Int32[] inIDs, ObjectSoup inObjects) where ObjT : IndirectObject
		{
			// The output is parallel to inIDs: element i is the soup's object for inIDs[i] cast
			// with 'as', so an object that isn't an ObjT leaves null in that slot instead of
			// throwing. For example, IDs {5, 9} where 9 is a plain IndirectObject and ObjT is
			// IccProfile give {profile, null}.
			ObjT[] retval = new ObjT[inIDs.Length];

			for (Int32 i=0; i<inIDs.Length; i++)
			{
				IndirectObject io = inObjects[inIDs[i]];
				retval[i] = io as ObjT;
			}

			return retval;
		}
        #endregion

        #region Internal (Application)

		/// <summary>
		/// Flattens every dictionary found by the list overload: set receives all values, and map
		/// keeps the first value seen for each key, so later dictionaries don't overwrite it.
		/// Either target may be null; skip must be non-null and receives every visited ID.
		/// </summary>
		internal void GetResourcesByType(Int32 objWithResID, String type, Boolean includeAnnots, Boolean includeXObj, Boolean includePatterns, Boolean includeParents, ISet<Int32> skip, ISet<Atom> set, IDictionary<String, Atom> map)
        {
            List<DictAtom> resDAs = new List<DictAtom>();
            // resDAs is filled in visit order, which decides which value wins in map.
            GetResourcesByType( objWithResID, type, includeAnnots, includeXObj, includePatterns, includeParents, skip, resDAs );
            foreach ( DictAtom resDA in resDAs ) {
                 foreach ( KeyValuePair<String, Atom> kvp in resDA ) {
                    if ( set != null )
                        set.Add( kvp.Value );
                    if ( map != null && !map.ContainsKey( kvp.Key ) )
                        map[ kvp.Key ] = kvp.Value;
                }
            }
        }

        #region Local

        /// <summary>
        /// Picks the next object to visit, holding at most one pending ID in the caller's variable
        /// and the rest on a stack created on first use. A null io, an ID of 0, or an ID already in
        /// skip (skip.Add returns false) leaves resourcesID unchanged; otherwise any pending ID is
        /// pushed and the new one becomes pending. Example: pending 7, io with ID 12 not yet in
        /// skip: push 7, return 12.
        /// </summary>
        private static Int32 QueueResourceID(
            ref Stack<Int32> idStack,
            Int32 resourcesID,
            IndirectObject io,
            ISet<Int32> skip
        ) {
            Int32 objID = io == null ? 0 : io.ID;
            // Adding to skip at queue time rather than at visit time ensures each object is queued
            // and visited at most once.
            if ( objID == 0 || !skip.Add( objID ) ) return resourcesID;
            if ( resourcesID != 0 ) {
                if ( idStack == null ) idStack = new Stack<Int32>();
                idStack.Push( resourcesID );
            }
            return objID;
        }
        #endregion

        internal void GetResourcesByType(Int32 objWithResID, String type, Boolean includeAnnots, Boolean includeXObj, Boolean includePatterns, Boolean includeParents, ISet<Int32> skip, IList<DictAtom> resources)
        {
            // The starting ID is marked visited before the loop; 0 or an already visited ID
            // returns without adding anything.
            if ( objWithResID == 0 || !skip.Add( objWithResID ) ) return;
            Int32 i;
            IndirectObject io;
            Stack<Int32> idStack = null;
            // Each pass visits the pending ID, or pops one when none is pending; the loop
            // condition guarantees the stack is non-empty whenever a pop is needed.
            do {
                if ( objWithResID == 0 ) objWithResID = idStack.Pop( );
                io = mObjects[ objWithResID ];
                // An ID with no object in the soup is dropped, and continue jumps to the loop
                // condition, which pops the next queued ID if any remain.
                if ( io == null ) {
                    objWithResID = 0;
                    continue;
                }
                // Looks up one dictionary in this object's atom by a fixed key and then the entry
                // named by type inside it; each typed dictionary found is appended in visit order.
                DictAtom resPageDA = io.Resolve( Atom.GetItem( io.Atom, am.bkj(1512976504) ) ) as DictAtom;
                ArrayAtom aaKids;
                DictAtom typeDA = io.Resolve( Atom.GetItem( resPageDA, type ) ) as DictAtom;
                if ( typeDA != null ) resources.Add( typeDA );
                // Cleared so the queueing calls below start this pass with nothing pending.
                objWithResID = 0;
                IndirectObject parentIO, kidIO, annotIO, xObjIO, shadeIO;
                // The parent link is optional; the object it resolves to is queued like any other.
                if ( includeParents ) {
                    parentIO = io.ResolveObj( Atom.GetItem( io.Atom, am.bkj(1512976456) ) );
                    objWithResID = QueueResourceID( ref idStack, objWithResID, parentIO, skip );
                }
                DictAtom annotRD, annotDA, extGSDA, shadingDA;
                Int32 c;
                // For each element of an array entry that resolves to an object, looks up a
                // dictionary in it: a value that resolves to an object is queued directly, and a
                // value that is a nested dictionary has each of its own values resolved and
                // queued. Elements that don't resolve or lack the dictionary are skipped.
                if ( includeAnnots ) {
                    aaKids = io.Resolve( Atom.GetItem( io.Atom, am.bkj(1512964983) ) ) as ArrayAtom;
                    if ( aaKids != null ) {
                        c = aaKids.Count;
                        for ( i = 0; i < c; i++ ) {
                            kidIO = io.ResolveObj( aaKids[ i ] );
                            if ( kidIO == null ) {
                                continue;
                            }
                            annotRD = io.Resolve( Atom.GetItem( kidIO.Atom, am.bkj(1512976453) ) ) as DictAtom;
                            if ( annotRD == null ) {
                                continue;
                            }
                            foreach ( KeyValuePair<String, Atom> kvp in annotRD ) {
                                annotIO = io.ResolveObj( kvp.Value );
                                if ( annotIO != null ) {
                                    objWithResID = QueueResourceID( ref idStack, objWithResID, annotIO, skip );
                                } else {
                                    annotDA = io.Resolve( kvp.Value ) as DictAtom;
                                    if ( annotDA != null ) {
                                        foreach ( KeyValuePair<String, Atom> kvp2 in annotDA ) {
                                            annotIO = io.ResolveObj( kvp2.Value );
                                            objWithResID = QueueResourceID( ref idStack, objWithResID, annotIO, skip );
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Each entry of this sub-dictionary of the resources that resolves to an object is
                // queued, so that object's own resources are visited in a later pass.
                if ( includePatterns ) {
                    extGSDA = io.Resolve( Atom.GetItem( resPageDA, am.bkj(1512979390) ) ) as DictAtom;
                    if ( extGSDA != null ) {
                        foreach ( KeyValuePair<String, Atom> kvp in extGSDA ) {
                            shadeIO = io.ResolveObj( kvp.Value );
                            objWithResID = QueueResourceID( ref idStack, objWithResID, shadeIO, skip );
                        }
                    }
                }
                // Same queueing as the block above, applied to another sub-dictionary of the
                // resources.
                if ( includeXObj ) {
                    shadingDA = io.Resolve( Atom.GetItem( resPageDA, am.bkj(1512967730) ) ) as DictAtom;
                    if ( shadingDA != null ) {
                        foreach ( KeyValuePair<String, Atom> kvp in shadingDA ) {
                            xObjIO = io.ResolveObj( kvp.Value );
                            objWithResID = QueueResourceID( ref idStack, objWithResID, xObjIO, skip );
                        }
                    }
                }
            } while ( objWithResID != 0 || ( idStack != null && idStack.Count > 0 ) );
        }

        /// <summary>
        /// Returns the name under which resource is already listed in container's own resources of
        /// this type, matching a RefAtom by both ID and Gen. If none is found, it probes Doc info
        /// paths built from holder, type and name plus a numeric suffix until one is empty, stores
        /// resource.ID there and returns name plus that suffix. Example: if the path for "Im" is
        /// taken and the one for "Im1" is empty, "Im1" is returned.
        /// </summary>
        internal String AddResourceInternal(IndirectObject container, IndirectObject resource, String holder, String type, String name )
        {
            SortedSet<Int32> set = new SortedSet<Int32>();
            Dictionary<String, Atom> map = new Dictionary<String, Atom>();
            // With every include flag false, only container itself is searched; a fresh skip set
            // excludes nothing, and set is null because only the name map is needed.
            GetResourcesByType(container.ID, type, false, false, false, false, set, null, map);
            
            foreach (KeyValuePair<String, Atom> kvp in map) {
				RefAtom ra = kvp.Value as RefAtom;

				if (ra != null && ra.ID == resource.ID && ra.Gen == resource.Gen) {
					return kvp.Key;
				}
			}

			// A suffix of 0 means no suffix; after that 1, 2, ... are appended as decimal text,
			// and the loop stops only at the first empty path.
			Int32 suffixNumber = 0;
			String baseInfoPath = holder + am.bkj(1512976466) + type + am.bkj(1512976466) + name;
			while (true) {
                String resPath = baseInfoPath + (suffixNumber==0 ? String.Empty : suffixNumber.ToString());
				if (Doc.GetInfo(container.ID,resPath).Length == 0) {
                    Doc.SetInfo( container.ID,resPath + am.bkj(1512967601),resource.ID);
					return name + (suffixNumber==0 ? String.Empty : suffixNumber.ToString());
				}
				suffixNumber += 1;
			}
        }

        /// <summary>
        /// Adopts io into this soup if it has none, accepts io already in this soup as it is, and
        /// passes null through. Throws InvalidOperationException when this object has no soup or
        /// when io belongs to a different soup.
        /// </summary>
        internal IndirectObject AddIndirectObject(IndirectObject io)
		{
			if (io != null) {

				if (mObjects == null) {
					// There's no containing ObjectSoup
                    throw new InvalidOperationException(am.bkj(1512976427));
				}
				else if (io.mObjects == null) {
					mObjects.Add(io);
				} else if (io.mObjects != mObjects) {
					// It was made in another ObjectSoup and is being reused in this one
                    throw new InvalidOperationException(am.bkj(1512976401));
				}
			}

			return io;
		}

		/// <summary>
		/// Reads the object ID stored at path under a suffix and returns the soup's object for it;
		/// empty or unparsable text yields null.
		/// </summary>
		internal IndirectObject GetIndirectObject(String path) 
		{
			Int32 objectID;
            if (Utilities.TryParseInt32(GetInfo(path + am.bkj(1512967601)), out objectID) == false) return null;
			
			return mObjects[objectID];
		}

		/// <summary>
		/// Null clears the path by writing an empty string under a clearing suffix; otherwise io is
		/// first adopted into this soup, which can throw, and then its ID is stored for
		/// GetIndirectObject to read back.
		/// </summary>
		internal void SetIndirectObject(String path, IndirectObject io) 
		{
			if (io == null) {
				SetInfo(path + am.bkj(1512967593), String.Empty);
			} else {
				AddIndirectObject(io);
				SetInfo(path + am.bkj(1512967601), io.ID.ToString());
			}
		}

		/// <summary>
		/// The stored text is interpreted by ObjectUtils.GetNullableString.
		/// </summary>
		internal String GetNullableString(String path)
		{
			return ObjectUtils.GetNullableString(GetInfo(path + am.bkj(1512976809)));
		}

		internal void SetNullableString(String path, String value)
		{
			if (value == null) {
				SetInfo(path + am.bkj(1512967593), String.Empty);
			} else {
				SetInfo(path + am.bkj(1512976824), value);
			}
		}

        // Returns null if the name is empty
        internal String GetNullableName(String path)
        {
            String name = GetInfo(path + am.bkj(1512976778));
            if (String.IsNullOrEmpty(name)) return null;
            return name;
        }

        internal void SetNullableName(String path, String value)
        {
            if (value == null) {
                SetInfo(path + am.bkj(1512967593), String.Empty);
            } else {
                SetInfo(path + am.bkj(1512976775), value);
            }
        }

		/// <summary>
		/// Any text that TryParseInt32 rejects, including empty text, reads as null.
		/// </summary>
		internal Int32? GetNullableInt(String path) 
		{
			Int32 result;
			if (Utilities.TryParseInt32(GetInfo(path + am.bkj(1512976787)), out result)) {
				return result;
			}
			else {
				return null;
			}
		}

		internal void SetNullableInt(String path, Int32? value) 
		{
			if (!value.HasValue) {
				SetInfo(path + am.bkj(1512967593), String.Empty);
			} else {
				SetInfo(path + am.bkj(1512976751), value.Value.ToString());
			}
		}

		/// <summary>
		/// Empty text reads as null, and so does any text for which ParsePdfDate returns
		/// DateTime.MinValue, which is treated as a parse failure.
		/// </summary>
		internal DateTime? GetNullableDateTime(String path) 
		{
			String value = GetInfo(path + am.bkj(1512980303));

			if (String.IsNullOrEmpty(value)) return null;
			
			DateTime date = Utilities.ParsePdfDate(value, false);
			if (date == DateTime.MinValue) {
				return null;
			}
			else {
				return date;
			}
		}

		internal void SetNullableDateTime(String path, DateTime? value) 
		{
			if (!value.HasValue) {
				SetInfo(path + am.bkj(1512967593), String.Empty);
			} else {
				SetInfo(path + am.bkj(1512980303),Utilities.FormatPdfDate(value.Value));
			}
		}

		/// <summary>
		/// Only the two exact ordinal tokens written by SetNullableBool map to true and false; any
		/// other text, including empty text, gives null.
		/// </summary>
		internal Boolean? GetNullableBool(String path) 
		{
			String value = GetInfo(path + am.bkj(1512976762));

			if (value.Equals(am.bkj(1512976754), StringComparison.Ordinal)) {
				return true;
			} else if (value.Equals(am.bkj(1512976713), StringComparison.Ordinal)) {
				return false;
			} else {
				return null;
			}
		}

		/// <summary>
		/// The setters share one convention: null writes an empty string under a common clearing
		/// suffix, while a value is written under its own type suffix.
		/// </summary>
		internal void SetNullableBool(String path, Boolean? value)  
		{
			if (!value.HasValue) {
				SetInfo(path + am.bkj(1512967593), String.Empty);
			} else {
				SetInfo(path + am.bkj(1512976762), value.Value ? am.bkj(1512976754) : am.bkj(1512976713));
			}
		}

		internal String GetInfo(String type)
		{
			return XUtils.KeepAlive(this, mIndirectObject.GetInfo(type, null));
		}

		/// <summary>
		/// The parse result is ignored, so on failure whatever TryParseInt32 leaves in result is
		/// returned.
		/// </summary>
		internal Int32 GetInfoInt(String type)
		{
			Int32 result;
			Utilities.TryParseInt32(GetInfo(type), out result);
			return result;
		}

		internal DateTime GetInfoDate(String type)
		{
			return GetInfoDate(type, false);
		}

		/// <summary>
		/// allowLocal is passed through to ParsePdfDate; the one-argument overload passes false.
		/// </summary>
		internal DateTime GetInfoDate(String type, Boolean allowLocal)
		{
			return Utilities.ParsePdfDate(GetInfo(type), allowLocal);
		}

		/// <summary>
		/// Every info write, typed or nullable, goes through here to the native SetInfo.
		/// </summary>
		internal void SetInfo(String type, String value)
		{
			mIndirectObject.SetInfo(type, value);
			
			GC.KeepAlive(this);
		}

		internal void SetInfoInt(String type, Int32 info)
		{
			SetInfo(type, info.ToString());
		}

		internal void SetInfoDate(String type, DateTime info)
		{	
			SetInfo(type, Utilities.FormatPdfDate(info));
		}
        #endregion
    }
    #endregion
}
