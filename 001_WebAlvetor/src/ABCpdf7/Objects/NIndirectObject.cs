/*
 * Wraps native indirect-object handles (NIndirectObject) in managed IndirectObject instances and
 * presents the native object collection (NSoup) as a list through ObjectSoup. The soup's indexer,
 * Trailer, ResolveObject, FromString and Clone all build their wrappers through
 * IndirectObjectFactory, which picks a subclass from the native object type and links the wrapper
 * to the soup that produced it, or to no soup. Add and the indexer setter clone an object that
 * already has a soup link, so they insert a copy instead. Each native call is followed by
 * GC.KeepAlive so a finalizer cannot delete a handle while the call runs. IndirectObjectEnumerator
 * walks the soup by index and throws if Count changes during the walk.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf7.Atoms;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf7.Objects {

	/// <summary>
	/// A PDF Indirect Object.
	/// </summary>
	[
	Category("Component"),
	Description("A PDF Indirect Object."),
	]
	public class IndirectObject : ICloneable, IDisposable {

		/// <summary>
		/// IndirectObject constructor.
		/// </summary>
		[
		Category("Settings"),
		Description("IndirectObject constructor."),
		]
		public IndirectObject() {
			// Builds a native object from a null string and links no soup, so Resolve, ResolveRef,
			// ResolveObj and Doc take their null-soup branches.
			mIndirectObject = NIndirectObject.NewFromString(null);
			mObjects = null;
			GC.KeepAlive(this);		
		}
		
		/// <summary>
		/// Stores the given handle directly, so this wrapper's Dispose or finalizer deletes that
		/// native object.
		/// </summary>
		internal IndirectObject(NIndirectObject inIndirectObject, ObjectSoup objects) {
			mIndirectObject = inIndirectObject;
			mObjects = objects;
			GC.KeepAlive(this);
		}
		internal IndirectObject(String value) : this(value, null) {
		}
		internal IndirectObject(String value, ObjectSoup objects) {
			mIndirectObject = NIndirectObject.NewFromString(value);
			mObjects = objects;
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Construct an appropriate type of IndirectObject given a string value.
		/// </summary>
		[
		Category("Settings"),
		Description("Construct an appropriate type of IndirectObject given a string value."),
		]
		public static IndirectObject FromString(String value) {
			// The factory looks at the parsed object's native type, so the caller may get a
			// Catalog, StreamObject or other subclass; the result has no soup link.
			return IndirectObjectFactory.Create(NIndirectObject.NewFromString(value), null);
		}

		/// <summary>
		/// IndirectObject destructor.
		/// </summary>
		[
		Category("Settings"),
		Description("IndirectObject destructor."),
		]
		~IndirectObject() {
			// When Dispose was never called, the finalizer deletes the native object through the
			// same path.
			Dispose(false);
		}

		/// <summary>
		/// Whether the two IndirectObjects are the same.
		/// </summary>
		[
		Category("Settings"),
		Description("Whether the two IndirectObjects are the same."),
		]
		public override bool Equals(object obj) {
			// An exact type match is required, so a Layer and a StreamObject over the same native
			// object compare unequal; when the types match, NativeSame decides instead of
			// reference equality.
			if (obj == null || GetType() != obj.GetType()) {
				return false;
			}
			IndirectObject x = (IndirectObject)obj;
			bool ret = NIndirectObject.NativeSame(mIndirectObject, x.mIndirectObject);
			// Keeping both wrappers alive until after the native comparison stops either finalizer
			// from deleting its handle during the call.
			GC.KeepAlive(this);
			GC.KeepAlive(x);
			return ret;
		}

		/// <summary>
		/// Creates a deep copy of the current IndirectObject.
		/// </summary>
		[
		Category("Settings"),
		Description("Creates a deep copy of the current IndirectObject."),
		]
		public IndirectObject Clone() {
			// Copy clones the native object and links no soup, so the clone's Doc is null and Add
			// or the indexer stores it without cloning it again.
			IndirectObject ret = IndirectObjectFactory.Copy(mIndirectObject);
			GC.KeepAlive(this);
			return ret;			
		}

		/// <summary>
		/// A hash code for the IndirectObject.
		/// </summary>
		[
		Category("Settings"),
		Description("A hash code for the IndirectObject."),
		]
		public override int GetHashCode() {
			// XUtils.KeepAlive returns the native hash while holding this wrapper alive past the
			// read.
			return XUtils.KeepAlive(this, mIndirectObject.Hash);
		}

		/// <summary>
		/// The string representation of the IndirectObject.
		/// </summary>
		[
		Category("Settings"),
		Description("The string representation of the IndirectObject."),
		]
		public override String ToString() {
			// Reads the Value property string from the native object at index 0.
			return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Value, 0));
		}

		/// <summary>
		/// Dispose of the IndirectObject.
		/// </summary>
		[
		Category("Settings"),
		Description("Dispose of the IndirectObject."),
		]
		public void Dispose() {
			Dispose(true);
			// Suppressing finalization after the delete keeps the finalizer from running Dispose a
			// second time.
			GC.SuppressFinalize(this);
		}
		
		/// <summary>
		/// Dispose of the IndirectObject.
		/// </summary>
		[
		Category("Settings"),
		Description("Dispose of the IndirectObject."),
		]
		protected virtual void Dispose(bool disposing) {
			// After Delete, the field is replaced with an empty handle, so a later Dispose or the
			// finalizer skips the delete and each native object is deleted at most once by this
			// wrapper.
			if (mIndirectObject.IsNull == false) {
				mIndirectObject.Delete();
				mIndirectObject = new NIndirectObject();
			}
			GC.KeepAlive(this);
		}

		internal static bool NativeSame(IndirectObject v0, IndirectObject v1) {
			// Two nulls count as the same and one null does not; otherwise the native comparison
			// decides. Unlike Equals, there is no type check.
			bool ret = (v0 == null) ? (v1 == null) : (v1 == null) ? false : NIndirectObject.NativeSame(v0.mIndirectObject, v1.mIndirectObject);
			GC.KeepAlive(v0);
			GC.KeepAlive(v1);
			return ret;
		}

		/// <summary>
		/// The ID of the PDF object.
		/// </summary>
		[
		Category("Settings"),
		Description("The ID of the PDF object."),
		]
		public int ID {
			get { return XUtils.KeepAlive(this, mIndirectObject.ID); }
		}

		/// <summary>
		/// The Generation of the PDF object.
		/// </summary>
		[
		Category("Settings"),
		Description("The Generation of the PDF object."),
		]
		public int Gen {
			get { return XUtils.KeepAlive(this, mIndirectObject.Gen); }
		}

		/// <summary>
		/// The minimum version of the PDF specification required to support this object.
		/// </summary>
		[
		Category("Settings"),
		Description("The minimum version of the PDF specification required to support this object."),
		]
		public int Version {
			// The native version is stored 10 higher. The getter subtracts 10 and the setter adds
			// 10, so setting 5 stores 15 and reading 15 back gives 5.
			get { return XUtils.KeepAlive(this, mIndirectObject.Version) - 10; }
			set {
				mIndirectObject.Version = value+10;
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// The minimum extension level of Adobe Supplement to the PDF specification required to support this object.
		/// </summary>
		[
		Category("Settings"),
		Description("The minimum extension level of Adobe Supplement to the PDF specification required to support this object."),
		]
		public int[] AdbeExtLevel {
			get { 
				int b = 0;
				int l = 0;
				// A false return means no level is set, and the getter gives null. Otherwise the
				// first value uses the same offset of 10 as Version: native (17, 3) reads as {7,
				// 3}.
				if (!mIndirectObject.get_AdbeExtLevel(ref b, ref l)) {
					return null;
				}
				GC.KeepAlive(this);
				return new int[]{b-10,l};
			}
			set {
				// Null clears the level by writing 0 and int.MinValue.
				if (value == null) {
					mIndirectObject.set_AdbeExtLevel(0, int.MinValue);
				} else {
					// Arrays with fewer than two elements, a first element of 0 or less, or a
					// negative second element are ignored without error, and elements past index 1
					// are never read. For example, {7, 3} stores (17, 3).
					if (value.Length >= 2 && value[0] > 0 && value[1] >= 0) {
						mIndirectObject.set_AdbeExtLevel(value[0]+10, value[1]);
					}
				}
				GC.KeepAlive(this);
			}
		}
		
		/// <summary>
		/// Whether the IndirectObject is currently alive.
		/// </summary>
		[
		Category("Settings"),
		Description("Whether the IndirectObject is currently alive."),
		]
		public bool Alive {
			// Any nonzero native Alive value reads as true.
			get { return XUtils.KeepAlive(this, mIndirectObject.Alive) != 0; }
		}
		
		/// <summary>
		/// The atom contained by the IndirectObject.
		/// </summary>
		[
		Category("Settings"),
		Description("The atom contained by the IndirectObject."),
		]
		public Atom Atom {
			get {
				// Each read wraps the native atom pointer in a new Atom instance.
				return Atom.CreateFromIntPtr(XUtils.KeepAlive(this, mIndirectObject.get_Atom()));
			}
			set {
				if (!Equals(value)) {
					// GetInsertable runs before the native atom is passed, and its result replaces
					// value, so the KeepAlive below holds the instance actually stored.
					value = value.GetInsertable();
					mIndirectObject.set_Atom(value.mAtom);
					GC.KeepAlive(this);		
					GC.KeepAlive(value);		
				}
			}
		}
		
		Object ICloneable.Clone() {
			return Clone();
		}

		/// <summary>
		/// Resolves any indirect references and returns the Atom.
		/// </summary>
		[
		Category("Settings"),
		Description("Resolves any indirect references and returns the Atom."),
		]
		public Atom Resolve(Atom atom) {

			// With no soup, references cannot be followed: a RefAtom gives null and any other atom
			// comes back unchanged.
			if (mObjects == null) {
				return (atom is RefAtom) ? null : atom;
			}
			return mObjects.Resolve(atom);
		}		

		/// <summary>
		/// Resolves any indirect references and returns the final RefAtom.
		/// </summary>
		[
		Category("Settings"),
		Description("Resolves any indirect references and returns the final RefAtom."),
		]
		public RefAtom ResolveRef(Atom atom) {
			// With no soup, the result is null even when atom is itself a RefAtom.
			if (mObjects == null) {
				return null;
			}
			return mObjects.ResolveRef(atom);
		}
		
		/// <summary>
		/// Resolves any indirect references and returns the final IndirectObject.
		/// </summary>
		[
		Category("Settings"),
		Description("Resolves any indirect references and returns the final IndirectObject."),
		]
		public IndirectObject ResolveObj(Atom atom) {
			if (mObjects == null) {
				return null;
			}
			return mObjects.ResolveObject(atom);
		}

		/// <summary>
		/// The Doc containing this IndirectObject.
		/// </summary>
		[
		Category("Settings"),
		Description("The Doc containing this IndirectObject."),
		]
		public Doc Doc {
			get {
				// The Doc comes from the soup's owner. It is null for detached objects and for
				// soups that have no owner or have been disposed.
				return (mObjects == null) ? null : mObjects.Doc;
			}
		}
		
		internal static IndirectObject[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
			return MakeArray<IndirectObject>(inIDs, inObjects);
		}
		
		/// <summary>
		/// Each ID is looked up through the soup indexer, which makes a new wrapper. Missing
		/// objects and objects that are not ObjT become null entries, so the result always has
		/// inIDs.Length slots.
		/// </summary>
		internal static ObjT[] MakeArray<ObjT>(int[] inIDs, ObjectSoup inObjects) where ObjT : IndirectObject {
			ObjT[] ret = new ObjT[inIDs.Length];
			for (int i = 0; i < inIDs.Length; i++) {
				IndirectObject value = inObjects[inIDs[i]];
				ret[i] = value as ObjT;
			}
			return ret;
		}
			
		internal NIndirectObject mIndirectObject;
		internal ObjectSoup mObjects;
	}


	//IndirectObjectEnumerator is needed so we can catch any mutation in collection during enumeration.
	//
	//IMPORTANT - never create standalone IndirectObjectEnumerator - always use ObjectSoup.GetEnumerator(),
	//This is because we need intimate knowledge of ObjectSoup, and we would only have proper knowledge
	//if enumerator is created from an instance of an ObjectSoup.
	//
	sealed internal class IndirectObjectEnumerator : System.Collections.Generic.IEnumerator<IndirectObject> {
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] ObjectSoup mCollection;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] int mIndex;
		/// <summary>
		/// Holds the Count at creation; it serves both to detect changes and as the upper bound of
		/// the walk.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] int mVersion;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] IndirectObject mCurrent;

		public IndirectObjectEnumerator(ObjectSoup col) {
			mCollection = col;
			mIndex = -1;
			mVersion = mCollection.Count;
			mCurrent = null;
		}

		void IDisposable.Dispose() {
			//Empty Dispose is no problem.
		}

		public IndirectObject Current {
			get { return mCurrent; }
		}
		Object System.Collections.IEnumerator.Current {
			get { return Current; }	
		}

		public bool MoveNext() {
			// The index is advanced and Current cleared before any check, so after the end, or
			// after a throw, Current is null.
			++mIndex;
			mCurrent = null;
			// Only a change in Count is detected here; storing into an existing slot through the
			// indexer leaves Count unchanged and does not throw.
			if (mVersion != mCollection.Count) {
				throw new System.InvalidOperationException();
			}
			if (mIndex >= 0 && mIndex < mVersion) {
				mCurrent = mCollection[mIndex];
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Reset does not reread Count, so a soup whose size changed still throws on the next
		/// MoveNext.
		/// </summary>
		public void Reset() {
			mIndex = -1;
			mCurrent = null;
		}
	}
	
	/// <summary>
	/// The collection of IndirectObjects for a PDF.
	/// </summary>
	[
	Category("Component"),
	Description("The collection of IndirectObjects for a PDF."),
	]
	public sealed class ObjectSoup : System.Collections.Generic.IList<IndirectObject>, System.Collections.IList, IDisposable {
		internal NSoup mSoup;
		/// <summary>
		/// The Doc that owns the soup. When it is set, the native soup is not deleted by Dispose,
		/// and Catalog and SyncRoot read it.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] Doc mOwner;

		internal ObjectSoup(NSoup inSoup, Doc inOwner) {
			mSoup = inSoup;
			mOwner = inOwner;
		}

		/// <summary>
		/// ObjectSoup destructor.
		/// </summary>
		[
		Category("Settings"),
		Description("ObjectSoup destructor."),
		]
		~ObjectSoup() {
			Dispose(false);
		}

		/// <summary>
		/// Dispose of the Collection.
		/// </summary>
		[
		Category("Settings"),
		Description("Dispose of the Collection."),
		]
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		internal void Dispose(bool disposing) {
			// The native soup is deleted only when no Doc owns it. With an owner, the handle is
			// just dropped.
			if (mSoup.IsNull == false) {
				if (mOwner == null) {
					mSoup.Delete();
				}
				mSoup = new NSoup();
			}
			// The owner is cleared in every case, so Catalog returns null and Doc is null after
			// disposal.
			mOwner = null;
			GC.KeepAlive(this);
		}

		
		/// <summary>
		/// Gets the number of items in the Collection.
		/// </summary>
		[
		Category("Settings"),
		Description("Gets the number of items in the Collection."),
		]
		public int Count {
			get { return XUtils.KeepAlive(this, mSoup.Count); }
		}
		
		/// <summary>
		/// Copies the objects in the Collection to an Array.
		/// </summary>
		[
		Category("Settings"),
		Description("Copies the objects in the Collection to an Array."),
		]
		public void CopyTo(IndirectObject[] array, int index) {
			// Count is read once. Slot i goes to array[index + i], slot 0 included, and each
			// element is a new wrapper or null. An array without n slots from index makes SetValue
			// throw partway, leaving the earlier slots already written.
			int n = mSoup.Count;
			GC.KeepAlive(this);
			for (int i = 0; i < n; i++) {
				array.SetValue(this[i], index);
				index++;
			}
		}
		/// <summary>
		/// Gets or sets the object at the specified index.
		/// </summary>
		[
		Category("Settings"),
		Description("Gets or sets the object at the specified index."),
		]
		public IndirectObject this[int index] {
			get {
				// An empty handle gives null. Otherwise each read makes a new wrapper linked to
				// this soup, so two reads of one slot give different instances that still compare
				// Equal.
				NIndirectObject value = XUtils.GetObject(mSoup, index, true, null);
				GC.KeepAlive(this);
				return value.IsNull ? null : IndirectObjectFactory.Create(value, this);
			}
			set {
				// Negative indexes throw, while index 0 is ignored without any change.
				if (index < 0) {
					throw new ArgumentOutOfRangeException(am.bkj(1512669897));
				}
				if (index == 0) {
					return;
				}
				// A value already linked to a soup is replaced by its clone, so the soup receives
				// its own native object. The caller's instance then keeps its old link, and only
				// the clone is linked below.
				if (value != null && value.mObjects != null) {
					value = value.Clone();
				}
				// A null value stores an empty handle in the slot.
				NIndirectObject item = (value == null) ? new NIndirectObject() : value.mIndirectObject;
				mSoup.put_Item(index, item);
				GC.KeepAlive(this);		
				GC.KeepAlive(value);
				if (value != null) {
					// The soup link is set only after the native store succeeds.
					value.mObjects = this;
				}
			}
		}
		/// <summary>
		/// An index of 0 or less returns an empty handle without a native call. A native IsMinusOne
		/// result is also turned into an empty handle, so callers test only IsNull.
		/// </summary>
		internal NIndirectObject GetObjectPtr(int index) {
			NIndirectObject ret = new NIndirectObject();
			if (index > 0) {
				ret = mSoup.get_Item(index, null);
				GC.KeepAlive(this);
				if (ret.IsMinusOne) {
					ret = new NIndirectObject();
				}
			}
			return ret;
		}
		/// <summary>
		/// The wrapper made while following the chain is disposed, because only the final RefAtom
		/// is returned.
		/// </summary>
		internal RefAtom ResolveRef(Atom atom) {
			RefAtom refAtom;
			IndirectObject objectFromAtom = ResolveObject(ref atom, out refAtom);
			if (objectFromAtom != null) {
				objectFromAtom.Dispose();
			}
			return refAtom;
		}
		/// <summary>
		/// The ref parameter swaps in the atom the reference chain ends at. A direct atom passes
		/// through unchanged, since ResolveObject leaves it alone.
		/// </summary>
		internal Atom Resolve(Atom atom) {
			RefAtom refAtom;
			IndirectObject objectFromAtom = ResolveObject(ref atom, out refAtom);
			if (objectFromAtom != null) {
				objectFromAtom.Dispose();
			}
			return atom;
		}
		internal IndirectObject ResolveObject(Atom atom) {
			RefAtom refAtom;
			return ResolveObject(ref atom, out refAtom);
		}

		/// <summary>
		/// A non-RefAtom returns null with outRefAtom null and atom unchanged, without calling
		/// native code.
		/// </summary>
		internal IndirectObject ResolveObject(ref Atom atom, out RefAtom outRefAtom) {
			if ((atom is RefAtom) == false) {
				outRefAtom = null;
				return null;
			}
			IndirectObject ret = null;
			NIndirectObject ptr = new NIndirectObject();
			NAtom inOutAtom = atom.mAtom;
			NAtom outAtom = new NAtom();
			try {
				// The native call follows the reference chain. inOutAtom ends at the resolved
				// atom, outAtom at the last reference, and ptr at the object reached, or empty.
				ptr = XUtils.ResolveObject(mSoup, ref inOutAtom, out outAtom);
				GC.KeepAlive(this);
				GC.KeepAlive(atom);
			}
			finally {
				//Sets outRefAtom
				outRefAtom = outAtom.IsNull ? null : (RefAtom)((outAtom == atom.mAtom) ? atom : Atom.CreateFromIntPtr(outAtom));
				//Sets atom
				if (inOutAtom != atom.mAtom) {
					// Outputs are set in the finally block so both are assigned even if the native
					// call throws. When a native pointer equals the one already wrapped, the
					// caller's instance is reused instead of a new wrapper, and a null pointer
					// yields null.
					atom = inOutAtom.IsNull ? null : Atom.CreateFromIntPtr(inOutAtom);
				}
				if (ptr.IsNull == false) {
					// The wrapper is created only for a non-empty handle and is linked to this
					// soup. If the call threw, ptr is still empty, so no wrapper is created.
					ret = IndirectObjectFactory.Create(ptr, this);
				}
			}
			return ret;
		}

		/// <summary>
		/// Adds an object to the Collection.
		/// </summary>
		[
		Category("Settings"),
		Description("Adds an object to the Collection."),
		]
		public int Add(IndirectObject value) {
			// Follows the same rules as the indexer setter: a linked value is cloned first, and
			// null stores an empty handle. The returned int is whatever the native Add reports.
			if (value != null && value.mObjects != null) {
				value = value.Clone();
			}
			NIndirectObject item = (value == null) ? new NIndirectObject() : value.mIndirectObject;
			int ret = mSoup.Add(item);			
			GC.KeepAlive(this);
			GC.KeepAlive(value);
			if (value != null) {
				value.mObjects = this;
			}
			return ret;
		}
		
		/// <summary>
		/// Removes all objects from the Collection.
		/// </summary>
		[
		Category("Settings"),
		Description("Removes all objects from the Collection."),
		]
		public void Clear() {
			// n is captured before removing, and slots 1 to n-1 are removed. Slot 0 is left in
			// place, matching the setter's handling of index 0.
			for (int n = Count, i = 1; i < n; i++) {	
				mSoup.Remove(i);
			}
			GC.KeepAlive(this);
		}
		
		/// <summary>
		/// Determines whether the Collection contains a specific object.
		/// </summary>
		[
		Category("Settings"),
		Description("Determines whether the Collection contains a specific object."),
		]
		public bool Contains(IndirectObject value) {
			// value is dereferenced directly, so a null argument throws NullReferenceException
			// instead of returning false.
			bool ret = mSoup.Contains(value.mIndirectObject);
			GC.KeepAlive(this);
			GC.KeepAlive(value);
			return ret;
		}
		
		/// <summary>
		/// Determines the index of a specific object.
		/// </summary>
		[
		Category("Settings"),
		Description("Determines the index of a specific object."),
		]
		public int IndexOf(IndirectObject value) {
			if (Contains(value)) {
				// The object's ID is returned as its index, so positions in this list are object
				// IDs; an object not in the soup gives -1.
				return value.ID;
			}
			return -1;
		}
		
		/// <summary>
		/// Inserts an object into the Collection at the specified position.
		/// </summary>
		[
		Category("Settings"),
		Description("Inserts an object into the Collection at the specified position."),
		]
		public void Insert(int index, IndirectObject value) {
			// Positions are object IDs, so inserting at an arbitrary position is not offered.
			throw new NotSupportedException();
		}
		
		/// <summary>
		/// Removes an object from the Collection.
		/// </summary>
		[
		Category("Settings"),
		Description("Removes an object from the Collection."),
		]
		public bool Remove(IndirectObject value) {
			if (!Contains(value)) {
				return false;
			}	
			// Removal goes by ID, which IndexOf also treats as the position.
			RemoveAt(value.ID);
			return true;
		}
		
		/// <summary>
		/// Removes an object at a specified position from the Collection.
		/// </summary>
		[
		Category("Settings"),
		Description("Removes an object at a specified position from the Collection."),
		]
		public void RemoveAt(int index) {
			// The native Remove reports the index it removed. Any other value throws, after the
			// native call has already run.
			int ret = mSoup.Remove(index);
			GC.KeepAlive(this);
			if (ret != index) {
				throw new ArgumentOutOfRangeException(am.bkj(1512669892));
			}
		}
		
		/// <summary>
		/// Gets an enumerator for the Collection.
		/// </summary>
		[
		Category("Settings"),
		Description("Gets an enumerator for the Collection."),
		]
		public System.Collections.Generic.IEnumerator<IndirectObject> GetEnumerator() {
			// The enumerator records Count at this point; changing the size afterwards makes its
			// next MoveNext throw.
			return new IndirectObjectEnumerator(this);
		}
		
		/// <summary>
		/// The Catalog for the document.
		/// </summary>
		[
		Category("Settings"),
		Description("The Catalog for the document."),
		]
		public Catalog Catalog {
			// Looks up the owner's Root ID. The result is null without an owner, or when that
			// object is not a Catalog.
			get { return (mOwner == null) ? null : this[mOwner.Root] as Catalog; }
		}
		
		/// <summary>
		/// The Trailer or XRef for the document.
		/// </summary>
		[
		Category("Settings"),
		Description("The Trailer or XRef for the document."),
		]
		public StreamObject Trailer {
			get {
				// The result is null when the soup has no trailer, or when the object found does
				// not wrap as a StreamObject.
				NIndirectObject ptr = XUtils.GetTrailer(mSoup, null);
				GC.KeepAlive(this);
				return ptr.IsNull ? null : IndirectObjectFactory.Create(ptr, this) as StreamObject;
			}
		}

		bool System.Collections.Generic.ICollection<IndirectObject>.IsReadOnly {
			get { return false; }	
		}
		void System.Collections.Generic.ICollection<IndirectObject>.Add(IndirectObject value) {
			Add(value);
		}

		// System.Collections.IList

		bool System.Collections.IList.IsFixedSize {
			get { return false; }	
		}
		
		bool System.Collections.IList.IsReadOnly {
			get { return false; }	
		}
		
		Object System.Collections.IList.this[int index] {
			get { return this[index]; }	
			// Setting a value that is not an IndirectObject throws InvalidCastException from the
			// cast.
			set { this[index] = (IndirectObject)value; }	
		}
		
		int System.Collections.IList.Add(Object value) {
			return Add((IndirectObject)value);
		}
		
		bool System.Collections.IList.Contains(Object value) {
			// Non-null values of other types answer false instead of throwing a cast error, while
			// null still goes on to the typed Contains.
			if (value != null && value as IndirectObject == null) {
				return false;
			}
			return Contains((IndirectObject)value);
		}
		
		int System.Collections.IList.IndexOf(Object value) {
			if (value != null && value as IndirectObject == null) {
				return -1;
			}
			return IndexOf((IndirectObject)value);
		}
		
		void System.Collections.IList.Insert(int index, Object value) {
			Insert(index, (IndirectObject)value);
		}
		
		void System.Collections.IList.Remove(Object value) {
			// Values of other types are ignored without error.
			if (value == null || value as IndirectObject != null) {
				Remove((IndirectObject)value);
			}
		}
		
		// System.Collections.ICollection

		bool System.Collections.ICollection.IsSynchronized {
			get { return false; }	
		}
		
		Object System.Collections.ICollection.SyncRoot {
			// Returns the owning Doc, which is null for an unowned or disposed soup.
			get { return mOwner; }
		}
		
		void System.Collections.ICollection.CopyTo(System.Array array, int index) {
			// Behaves like the typed CopyTo, but accepts any Array, so an element type that does
			// not match makes SetValue throw.
			int n = mSoup.Count;
			GC.KeepAlive(this);
			for (int i = 0; i < n; i++) {
				array.SetValue(this[i], index);
				index++;
			}
		}
		
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}
		
	
		internal Doc Doc {
			get { return mOwner; }
		}
	}

	/// <summary>
	/// A layer of visible content.
	/// </summary>
	[
	Category("Component"),
	Description("A layer of visible content."),
	]
	public class Layer : StreamObject {

		internal Layer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
		}

		/// <summary>
		/// The rect defining the bounds of the visible content.
		/// </summary>
		[
		Category("Settings"),
		Description("The rect defining the bounds of the visible content."),
		]
		public XRect Rect {
			// Each read fetches the Rect property string and parses it into a new XRect.
			get { return new XRect(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Rect, 0))); }
		}

		internal void SetRect(double x, double y, double w, double h) {
			// Writes all four values through ObjectUtils on the native object.
			ObjectUtils.SetRect(mIndirectObject, x, y, w, h);
			GC.KeepAlive(this);
		}
		
		internal static Layer[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
			return MakeArray<Layer>(inIDs, inObjects);
		}
	}

	/// <summary>
	/// The top level outline item.
	/// </summary>
	[
	Category("Component"),
	Description("The top level outline item."),
	]
	public class Outline : Bookmark {

		internal Outline(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
		}

		/// <summary>
		/// The new modifier hides Bookmark.MakeArray, so this version returns Outline[] with null
		/// entries for objects that are not Outlines.
		/// </summary>
		internal new static Outline[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
			return MakeArray<Outline>(inIDs, inObjects);
		}
	}

	/// <summary>
	/// Maps native object types to managed wrapper classes. The soup indexer, Trailer,
	/// ResolveObject, FromString and Clone all build their wrappers here.
	/// </summary>
	internal static class IndirectObjectFactory {
		internal static IndirectObject Create(NIndirectObject inIndirectObject, ObjectSoup inObjects) {
			// Several types share one wrapper: XRef, ObjStm, Grid, EPS and others become
			// StreamObject, and Gecko and Layer both become Layer. Unlisted types become
			// StreamObject when the native type marks them as streams, otherwise a plain
			// IndirectObject.
			ObjectTypeEx type_ = inIndirectObject.TypeEx;
			switch (type_.Type) {
				case ObjectType.Catalog:			return new Catalog(inIndirectObject, inObjects);
				case ObjectType.Pages:				return new Pages(inIndirectObject, inObjects);
				case ObjectType.Page:				return new Page(inIndirectObject, inObjects);
				case ObjectType.Annotation:			return new Annotation(inIndirectObject, inObjects);
				case ObjectType.Stream:				return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.Outline:			return new Outline(inIndirectObject, inObjects);
				case ObjectType.Font:				return new FontObject(inIndirectObject, inObjects);
				case ObjectType.Bookmark:			return new Bookmark(inIndirectObject, inObjects);
				case ObjectType.Image:				return new ImageLayer(inIndirectObject, inObjects);
				case ObjectType.PixMap:				return new PixMap(inIndirectObject, inObjects);
				case ObjectType.Text:				return new TextLayer(inIndirectObject, inObjects);
				case ObjectType.Graphic:			return new GraphicLayer(inIndirectObject, inObjects);
				case ObjectType.EMF:				return new ViewLayer(inIndirectObject, inObjects);
				case ObjectType.Gecko:				return new Layer(inIndirectObject, inObjects);
				case ObjectType.Layer:				return new Layer(inIndirectObject, inObjects);
				case ObjectType.Grid:				return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.EPS:				return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.ColorSpace:			return new ColorSpace(inIndirectObject, inObjects);
				case ObjectType.ICCProfile:			return new IccProfile(inIndirectObject, inObjects);
				case ObjectType.XRef:				return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.GraphicsState:		return new GraphicsState(inIndirectObject, inObjects);
				case ObjectType.ObjStm:				return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.FormXObject:		return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.TilingPattern:		return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.StreamShading:		return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.StreamFunction:		return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.EmbeddedFile:		return new StreamObject(inIndirectObject, inObjects);
				default:	
					if (type_.IsStreamObj) {
						return new StreamObject(inIndirectObject, inObjects);
					}
					else {
						return new IndirectObject(inIndirectObject, inObjects);
					}
			}
		}
		/// <summary>
		/// The returned wrapper owns the native clone, so disposing it deletes the copy and leaves
		/// the source object untouched.
		/// </summary>
		internal static IndirectObject Copy(NIndirectObject inIndirectObject) {
			//Cloned objects are no longer in the soup.
			return Create(inIndirectObject.Clone(), null);
		}
	}

}
