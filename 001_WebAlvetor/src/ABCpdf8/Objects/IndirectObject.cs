/*
 * Managed wrappers around native PDF object handles, and the collection that holds them. An
 * IndirectObject owns one NIndirectObject handle and may also point to the ObjectSoup it belongs
 * to, which it uses to resolve references and to find its Doc. IndirectObjectFactory picks the
 * wrapper subclass from the native object type whenever a handle is wrapped, whether by the soup
 * indexer, by reference resolution or by Clone. ObjectSoup wraps a native soup and creates a new
 * wrapper on every index read; before storing an object that already belongs to a soup, it stores
 * a clone instead. Native handles are released in Dispose or in finalizers, so every native call
 * is paired with GC.KeepAlive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using WebAlvetor.ABCpdf8.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf8.Objects {

	/// <summary>
	/// A PDF Indirect Object.
	/// </summary>
	[Category("Component")]
	[Description("A PDF Indirect Object.")]
	public class IndirectObject: ICloneable, IDisposable {
		#region Variables (Internal)

		/// <summary>
		/// The native handle owned by this wrapper. The finalizer deletes it through
		/// Dispose(false), so each member that uses it calls GC.KeepAlive(this) afterwards;
		/// otherwise the wrapper could be finalized, and the handle deleted, while a native call is
		/// still running.
		/// </summary>
		internal NIndirectObject mIndirectObject;
		/// <summary>
		/// The owning soup, or null for a detached object. With null, Doc is null and the Resolve
		/// methods cannot follow references.
		/// </summary>
		internal ObjectSoup mObjects;

		#endregion
		#region Constructor (Internal)
		internal IndirectObject(NIndirectObject inIndirectObject, ObjectSoup objects) {
			mIndirectObject = inIndirectObject;
			mObjects = objects;
			GC.KeepAlive(this);
		}
		internal IndirectObject(string value) : this(value, null) {}
		internal IndirectObject(string value, ObjectSoup objects) {
			mIndirectObject = NIndirectObject.NewFromString(value);
			mObjects = objects;
			GC.KeepAlive(this);
		}
		#endregion
		#region Constructor (Public)
		/// <summary>
		/// IndirectObject constructor.
		/// </summary>
		[Category("Settings")]
		[Description("IndirectObject constructor.")]
		public IndirectObject() {
			mIndirectObject =	NIndirectObject.NewFromString(null);
			mObjects = null;
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Construct an appropriate type of IndirectObject given a string value.
		/// </summary>
		[Category("Settings")]
		[Description("Construct an appropriate type of IndirectObject given a string value.")]
		public static IndirectObject FromString(string value) {
			// Unlike the constructors, this goes through the factory, so the returned wrapper's
			// subclass matches the type of the parsed object. The result has no soup.
			return IndirectObjectFactory.Create(NIndirectObject.NewFromString(value), null);
		}
		/// <summary>
		/// IndirectObject destructor.
		/// </summary>
		[Category("Settings")]
		[Description("IndirectObject destructor.")]
		~IndirectObject() {
			Dispose(false);
		}
		#endregion
		#region Methods (Public)
		/// <summary>
		/// Whether the two IndirectObjects are the same.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the two IndirectObjects are the same.")]
		public override bool Equals(object obj) {
			if (obj == null) return(false);
			// Exact runtime types must match, so wrappers of different classes are unequal
			// whatever their native handles hold.
			if (GetType() != obj.GetType()) return(false);
			IndirectObject val = (IndirectObject) obj;
			bool fRet = NIndirectObject.NativeSame(mIndirectObject, val.mIndirectObject);
			GC.KeepAlive(this);
			GC.KeepAlive(val);
			return(fRet);
		}
		/// <summary>
		/// Creates a deep copy of the current IndirectObject.
		/// </summary>
		[Category("Settings")]
		[Description("Creates a deep copy of the current IndirectObject.")]
		public IndirectObject Clone() {
			// The copy is a new native object wrapped with a null soup, so it is detached even
			// when this object belongs to a document.
			IndirectObject clone = IndirectObjectFactory.Copy(mIndirectObject);
			GC.KeepAlive(this);
			return(clone);
		}
		/// <summary>
		/// A hash code for the IndirectObject.
		/// </summary>
		[Category("Settings")]
		[Description("A hash code for the IndirectObject.")]
		public override int GetHashCode() {
			return(XUtils.KeepAlive(this, mIndirectObject.Hash));
		}
		/// <summary>
		/// The string representation of the IndirectObject.
		/// </summary>
		[Category("Settings")]
		[Description("The string representation of the IndirectObject.")]
		public override string ToString() {
			// The text comes from the native Value property with no flags.
			return(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Value, PFlags.None)));
		}
		/// <summary>
		/// Dispose of the IndirectObject.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the IndirectObject.")]
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// Dispose of the IndirectObject.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the IndirectObject.")]
		protected virtual void Dispose(bool disposing) {
			// The handle is reset after Delete, so a second Dispose, or the finalizer after an
			// explicit Dispose, does nothing.
			if (!mIndirectObject.IsNull) {
				mIndirectObject.Delete();
				mIndirectObject = default;
			}
			GC.KeepAlive(this);
		}
		#endregion
		#region Methods (Internal)
		internal static bool NativeSame(IndirectObject v0, IndirectObject v1) {
			// Two nulls count as the same; exactly one null counts as different; otherwise the
			// native handles are compared.
			bool fRet = (v0 == null) ? (v1 == null) : (v1 != null && NIndirectObject.NativeSame(v0.mIndirectObject, v1.mIndirectObject));
			GC.KeepAlive(v0);
			GC.KeepAlive(v1);
			return(fRet);
		}
		#endregion
		#region Properties (Public)
		/// <summary>
		/// The ID of the PDF object.
		/// </summary>
		[Category("Settings")]
		[Description("The ID of the PDF object.")]
		public int ID {
			get { return(XUtils.KeepAlive(this, mIndirectObject.ID)); }
		}
		/// <summary>
		/// The Generation of the PDF object.
		/// </summary>
		[Category("Settings")]
		[Description("The Generation of the PDF object.")]
		public int Gen {
			get { return(XUtils.KeepAlive(this, mIndirectObject.Gen)); }
		}
		/// <summary>
		/// The minimum version of the PDF specification required to support this object.
		/// </summary>
		[Category("Settings")]
		[Description("The minimum version of the PDF specification required to support this object.")]
		public int Version {
			// The native version is held 10 higher than the public one. For example, setting 4
			// stores 14, and reading 14 gives back 4.
			get { return(XUtils.KeepAlive(this, mIndirectObject.Version) - 10); }
			set {
				mIndirectObject.Version = value + 10;
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// The minimum extension level of Adobe Supplement to the PDF specification required to support this object.
		/// </summary>
		[Category("Settings")]
		[Description("The minimum extension level of Adobe Supplement to the PDF specification required to support this object.")]
		public int[] AdbeExtLevel {
			get {
				int iLevel = 0, iBaseVersion = 0;
				// A false result from native means no extension level is set, and the getter
				// returns null.
				bool fValid = mIndirectObject.get_AdbeExtLevel(ref iLevel, ref iBaseVersion);
				GC.KeepAlive(this);
				if (!fValid) return(null);
				// The level is shifted down by 10, like Version, but the base version is returned
				// unchanged. A native pair (13, 7) comes back as {3, 7}.
				return(new int[] { iLevel - 10, iBaseVersion });
			}
			//	value[0] is the extension level, value[1] is the minimum base PDF version.
			//	Setting value to null invalidates the values.
			set {
				// Null clears the setting by passing level 0 with Int32.MinValue. An array shorter
				// than two, a level of 0 or less, or a negative base version leaves the stored
				// values unchanged without any error.
				if (value == null) mIndirectObject.set_AdbeExtLevel(0, Int32.MinValue);
				else if (value.Length >= 2 && value[0] > 0 && value[1] >= 0) mIndirectObject.set_AdbeExtLevel(value[0] + 10, value[1]);
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// Whether the IndirectObject is currently alive.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the IndirectObject is currently alive.")]
		public bool Alive {
			get {
				// Native reports liveness as an integer; any nonzero value means alive.
				return(XUtils.KeepAlive(this, mIndirectObject.Alive) != 0);
			}
		}
		/// <summary>
		/// The atom contained by the IndirectObject.
		/// </summary>
		[Category("Settings")]
		[Description("The atom contained by the IndirectObject.")]
		public Atom Atom {
			get {
				// Each read builds a new Atom wrapper from the native pointer.
				return(Atom.CreateFromIntPtr(XUtils.KeepAlive(this, mIndirectObject.get_Atom())));
			}
			set {
				if (!Equals(value)) {
					// The atom is converted with GetInsertable before its native handle is stored,
					// and both wrappers are kept alive until set_Atom returns.
					value = value.GetInsertable();
					mIndirectObject.set_Atom(value.mAtom);
					GC.KeepAlive(this);
					GC.KeepAlive(value);
				}
			}
		}
		#endregion
		#region Methods (Resolution)

		/// <summary>
		/// Resolves any indirect references and returns the Atom.
		/// </summary>
		[Category("Settings")]
		[Description("Resolves any indirect references and returns the Atom.")]
		public Atom Resolve(Atom atom) {
			// Without a soup there is nothing to look references up in. A reference atom gives
			// null, and any other atom is returned as is.
			if (mObjects == null) return(atom is RefAtom ? null : atom);
			return(mObjects.Resolve(atom));
		}

		/// <summary>
		/// Resolves any indirect references and returns the final RefAtom.
		/// </summary>
		[Category("Settings")]
		[Description("Resolves any indirect references and returns the final RefAtom.")]
		public RefAtom ResolveRef(Atom atom) {
			if (mObjects == null) return(null);
			return(mObjects.ResolveRef(atom));
		}
		/// <summary>
		/// Resolves any indirect references and returns the final IndirectObject.
		/// </summary>
		[Category("Settings")]
		[Description("Resolves any indirect references and returns the final IndirectObject.")]
		public IndirectObject ResolveObj(Atom atom) {
			if (mObjects == null) return(null);
			return(mObjects.ResolveObject(atom));
		}

		#endregion
		#region Properties (Attached)
		/// <summary>
		/// The Doc containing this IndirectObject.
		/// </summary>
		[Category("Settings")]
		[Description("The Doc containing this IndirectObject.")]
		public Doc Doc {
			get { return mObjects == null ? null : mObjects.Doc; }
		}
		#endregion
		#region ICloneable
		object ICloneable.Clone() {
			return(Clone());
		}
		#endregion
		#region Static Methods (Internal)
		internal static IndirectObject[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
			return MakeArray<IndirectObject>(inIDs, inObjects);
		}
		internal static ObjT[] MakeArray<ObjT>(int[] inIDs, ObjectSoup inObjects) where ObjT: IndirectObject {
			// The result always has one entry per ID, in the same order. An entry is null when the
			// soup slot is empty or holds an object that is not an ObjT.
			ObjT[] retArray = new ObjT[inIDs.Length];
			for (int n=0;n<inIDs.Length;n++) {
				IndirectObject inObject = inObjects[inIDs[n]];
				retArray[n] = inObject as ObjT;
			}
			return retArray;
		}

		#endregion
	}

	/// <summary>
	/// Internal Enumerator for the Collection.
	/// </summary>
	internal sealed class IndirectObjectEnumerator: System.Collections.Generic.IEnumerator<IndirectObject> {
		#region Variables (Private)

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ObjectSoup mCollection;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int mIndex;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int mCount;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private IndirectObject mCurrent;

		#endregion
		#region Constructor (Internal)

		/// <summary>
		/// The count is taken once here and checked on each MoveNext, so adding or removing objects
		/// during enumeration throws.
		/// </summary>
		public IndirectObjectEnumerator(ObjectSoup col) {
			mCollection = col;
			mIndex = -1;
			mCount = mCollection.Count;
			mCurrent = null;
		}

		#endregion
		#region IEnumerator

		void IDisposable.Dispose() {}

		public IndirectObject Current {
			get { return(mCurrent); }
		}

		object IEnumerator.Current {
			get { return(Current); }
		}

		public bool MoveNext() {
			++mIndex;
			mCurrent = null;
			// Current is cleared before this check, so after the throw it reads null.
			if (mCount != mCollection.Count) throw new InvalidOperationException();
			// Indices run from 0 to Count - 1 and include slot 0. Current can be null for an empty
			// slot, because the indexer returns null for a null handle.
			if (mIndex < 0 || mIndex >= mCount) return false;
			mCurrent = mCollection[mIndex];
			return(true);
		}

		/// <summary>
		/// Reset does not re-read the count, so a collection changed since the enumerator was
		/// created will still throw on the next MoveNext.
		/// </summary>
		public void Reset() {
			mIndex = -1;
			mCurrent = null;
		}

		#endregion
	}

	internal static class IndirectObjectFactory {
		internal static IndirectObject Create(NIndirectObject inIndirectObject, ObjectSoup inObjects) {
			// Several native types share one wrapper. Grid, EPS, XRef, object streams, form
			// XObjects, patterns, shadings, functions and embedded files all become StreamObject;
			// Gecko and Layer both become Layer; EMF becomes ViewLayer.
			switch(inIndirectObject.TypeEx.Type) {
			case ObjectType.Catalog: return new Catalog(inIndirectObject, inObjects);
			case ObjectType.Pages: return new Pages(inIndirectObject, inObjects);
			case ObjectType.Page: return new Page(inIndirectObject, inObjects);
			case ObjectType.Annotation: return new Annotation(inIndirectObject, inObjects);
			case ObjectType.Stream: return new StreamObject(inIndirectObject, inObjects);
			case ObjectType.Outline: return new Outline(inIndirectObject, inObjects);
			case ObjectType.Font: return new FontObject(inIndirectObject, inObjects);
			case ObjectType.Bookmark: return new Bookmark(inIndirectObject, inObjects);
			case ObjectType.Image: return new ImageLayer(inIndirectObject, inObjects);
			case ObjectType.PixMap: return new PixMap(inIndirectObject, inObjects);
			case ObjectType.Text: return new TextLayer(inIndirectObject, inObjects);
			case ObjectType.Graphic: return new GraphicLayer(inIndirectObject, inObjects);
			case ObjectType.EMF: return new ViewLayer(inIndirectObject, inObjects);
			case ObjectType.Gecko: return new Layer(inIndirectObject, inObjects);
			case ObjectType.Layer: return new Layer(inIndirectObject, inObjects);
			case ObjectType.Grid: return new StreamObject(inIndirectObject, inObjects);
			case ObjectType.EPS: return new StreamObject(inIndirectObject, inObjects);
			case ObjectType.ColorSpace: return new ColorSpace(inIndirectObject, inObjects);
			case ObjectType.ICCProfile: return new IccProfile(inIndirectObject, inObjects);
			case ObjectType.XRef: return new StreamObject(inIndirectObject, inObjects);
			case ObjectType.GraphicsState: return new GraphicsState(inIndirectObject, inObjects);
			case ObjectType.ObjStm: return new StreamObject(inIndirectObject, inObjects);
			case ObjectType.FormXObject: return new StreamObject(inIndirectObject, inObjects);
			case ObjectType.TilingPattern: return new StreamObject(inIndirectObject, inObjects);
			case ObjectType.StreamShading: return new StreamObject(inIndirectObject, inObjects);
			case ObjectType.StreamFunction: return new StreamObject(inIndirectObject, inObjects);
			case ObjectType.EmbeddedFile: return new StreamObject(inIndirectObject, inObjects);
			// Unlisted types still get stream members when the native type marks them as streams;
			// all other unlisted types get the base class.
			default: return inIndirectObject.TypeEx.IsStreamObj ? (IndirectObject) new StreamObject(inIndirectObject, inObjects) : (IndirectObject) new IndirectObject(inIndirectObject, inObjects);
			}
		}
		internal static IndirectObject Copy(NIndirectObject inIndirectObject) {
			// The native object is cloned and wrapped with no soup, so the result is detached and
			// has no Doc.
			return(Create(inIndirectObject.Clone(), null));
		}
	}

	/// <summary>
	/// A layer of visible content.
	/// </summary>
	[Category("Component")]
	[Description("A layer of visible content.")]
	public class Layer: StreamObject {
		#region Constructor (Internal)

		internal Layer(NIndirectObject inIndirectObject, ObjectSoup objects): base(inIndirectObject, objects) {
		}

		#endregion
		#region Properties (Public)

		/// <summary>
		/// The rect defining the bounds of the visible content.
		/// </summary>
		[Category("Settings")]
		[Description("The rect defining the bounds of the visible content.")]
		public XRect Rect {
			// The native Rect property is read as text and parsed by XRect on each access.
			get { return(new XRect(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Rect, PFlags.None)))); }
		}

		internal void SetRect(double x, double y, double w, double h) {
			ObjectUtils.SetRect(mIndirectObject, x, y, w, h);
			GC.KeepAlive(this);
		}

		#endregion
		#region Methods (Internal)

		/// <summary>
		/// Hides the base version so callers get a typed Layer array. IDs whose object is not a
		/// Layer give null entries.
		/// </summary>
		internal static new Layer[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
			return MakeArray<Layer>(inIDs, inObjects);
		}

		#endregion
	}

	/// <summary>
	/// The collection of IndirectObjects for a PDF.
	/// </summary>
	[Category("Component")]
	[Description("The collection of IndirectObjects for a PDF.")]
	public sealed class ObjectSoup: IList<IndirectObject>, IList, IDisposable {
		#region Variables (Internal)

		/// <summary>
		/// The native soup handle. Dispose resets it, and after that the collection members can no
		/// longer use it.
		/// </summary>
		internal NSoup mSoup;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Doc mDoc;

		#endregion
		#region Constructor (Internal)

		internal ObjectSoup(NSoup inSoup, Doc inOwner) {
			mSoup = inSoup;
			mDoc = inOwner;
		}

		#endregion
		#region Destructor (Public)

		/// <summary>
		/// ObjectSoup destructor.
		/// </summary>
		[Category("Settings")]
		[Description("ObjectSoup destructor.")]
		~ObjectSoup() {
			Dispose(false);
		}

		#endregion
		#region Methods (Public)

		/// <summary>
		/// Dispose of the Collection.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the Collection.")]
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		internal void Dispose(bool disposing) {
			// A soup attached to a Doc is only detached here; its native soup is deleted only when
			// there is no owning Doc.
			if (!mSoup.IsNull) {
				if (mDoc == null) mSoup.Delete();
				mSoup = default;
			}
			mDoc = null;
			GC.KeepAlive(this);
		}

		#endregion
		#region Properties (Public)

		/// <summary>
		/// Gets the number of items in the Collection.
		/// </summary>
		[Category("Settings")]
		[Description("Gets the number of items in the Collection.")]
		public int Count {
			get {
				return(XUtils.KeepAlive(this, mSoup.Count));
			}
		}

		#endregion
		#region Methods (Public)

		/// <summary>
		/// Copies the objects in the Collection to an Array.
		/// </summary>
		[Category("Settings")]
		[Description("Copies the objects in the Collection to an Array.")]
		public void CopyTo(IndirectObject[] array, int index) {
			// One slot is copied for each native index, empty slots included as null, starting at
			// the given array offset. The array must have room for Count entries from that point.
			int count = XUtils.KeepAlive(this, mSoup.Count);
			for (int n=0;n<count;n++) {
				array.SetValue(this[n], index);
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
				// Each read wraps the handle in a new object with the subclass the factory picks,
				// so two reads of one index give distinct wrappers, which compare equal through
				// Equals.
				NIndirectObject indirectObject = XUtils.GetObject(mSoup, index, true, null);
				GC.KeepAlive(this);
				return(indirectObject.IsNull ? null : IndirectObjectFactory.Create(indirectObject, this));
			}
			set {
				// Negative indices throw, but writes to index 0 are silently ignored; Clear also
				// leaves slot 0 untouched.
				if (index < 0) throw new ArgumentOutOfRangeException("index");
				if (index == 0) return;
				// An object that already belongs to a soup is cloned, so the caller's wrapper
				// stays with its original soup and the clone is the one stored and adopted here.
				if (value != null && value.mObjects != null) value = value.Clone();
				// Null stores a null handle, emptying the slot.
				NIndirectObject inIndirectObject = value == null ? default : value.mIndirectObject;
				mSoup.put_Item(index, inIndirectObject);
				GC.KeepAlive(this);
				GC.KeepAlive(value);
				// The stored wrapper is tied to this soup only after the native put succeeds, so
				// from then on it resolves references against this soup.
				if (value != null) value.mObjects = this;
			}
		}

		internal NIndirectObject GetObjectPtr(int index) {
			NIndirectObject inIndirectObject = default;
			// Index 0 and negative indices give a null handle without calling native.
			if (index > 0) {
				inIndirectObject = mSoup.get_Item(index, null);
				GC.KeepAlive(this);
				// Native marks a missing object with a minus-one handle; it is turned into a null
				// handle here.
				if (inIndirectObject.IsMinusOne) inIndirectObject = default;
			}
			return inIndirectObject;
		}
		internal RefAtom ResolveRef(Atom atom) {
			RefAtom outRefAtom;
			// Only the final reference is wanted here. The resolved object's wrapper is disposed
			// at once so its handle is not left for the finalizer.
			IndirectObject indirectObject = ResolveObject(ref atom, out outRefAtom);
			indirectObject?.Dispose();
			return(outRefAtom);
		}
		internal Atom Resolve(Atom atom) {
			RefAtom outRefAtom;
			IndirectObject indirectObject = ResolveObject(ref atom, out outRefAtom);
			indirectObject?.Dispose();
			// Returns the atom as replaced by ResolveObject. A non-reference atom comes back
			// unchanged, and a reference becomes the atom it points to, or null.
			return(atom);
		}
		internal IndirectObject ResolveObject(Atom atom) {
			return ResolveObject(ref atom, out _);
		}
		internal IndirectObject ResolveObject(ref Atom atom, out RefAtom outRefAtom) {
			// Only reference atoms are looked up; any other atom gives null for both the object
			// and the final reference.
			if (!(atom is RefAtom)) {
				outRefAtom = null;
				return(null);
			}
			IndirectObject retIndirectObject = null;
			NIndirectObject inIndirectObj = default;
			NAtom inAtomIn = atom.mAtom;
			NAtom inAtomRef = default;
			try {
				inIndirectObj = XUtils.ResolveObject(mSoup, ref inAtomIn, out inAtomRef);
				GC.KeepAlive(this);
				GC.KeepAlive(atom);
			} finally {
				// This runs in finally, so the out values are set even when native resolution
				// throws. If the final reference is the caller's own atom handle, the caller's
				// wrapper is reused rather than a new one made.
				outRefAtom = inAtomRef.IsNull ? null : (RefAtom) (inAtomRef == atom.mAtom ? atom : Atom.CreateFromIntPtr(inAtomRef));
				// The ref atom is replaced only when native changed the handle, which gives a null
				// or a new wrapper for the resolved target.
				if (inAtomIn != atom.mAtom) atom = inAtomIn.IsNull ? null : Atom.CreateFromIntPtr(inAtomIn);
				if (!inIndirectObj.IsNull) retIndirectObject = IndirectObjectFactory.Create(inIndirectObj, this);
			}
			return(retIndirectObject);
		}
		#endregion
		#region Methods (Public)

		/// <summary>
		/// Adds an object to the Collection.
		/// </summary>
		[Category("Settings")]
		[Description("Adds an object to the Collection.")]
		public int Add(IndirectObject value) {
			// Same ownership rule as the indexer setter: an object from another soup is cloned
			// before it is added, and only the added object is tied to this soup.
			if (value != null && value.mObjects != null) value = value.Clone();
			NIndirectObject inIndirectObject = value == null ? default : value.mIndirectObject;
			int retIndex = mSoup.Add(inIndirectObject);
			GC.KeepAlive(this);
			GC.KeepAlive(value);
			if (value != null) value.mObjects = this;
			return(retIndex);
		}

		/// <summary>
		/// Removes all objects from the Collection.
		/// </summary>
		[Category("Settings")]
		[Description("Removes all objects from the Collection.")]
		public void Clear() {
			var count = Count;
			// Starts at 1 so slot 0 is kept, as with the indexer setter. The count is read once
			// before any removals.
			for (int n = 1; n < count; n++) mSoup.Remove(n);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Determines whether the Collection contains a specific object.
		/// </summary>
		[Category("Settings")]
		[Description("Determines whether the Collection contains a specific object.")]
		public bool Contains(IndirectObject value) {
			bool fRet = mSoup.Contains(value.mIndirectObject);
			GC.KeepAlive(this);
			GC.KeepAlive(value);
			return(fRet);
		}

		/// <summary>
		/// Determines the index of a specific object.
		/// </summary>
		[Category("Settings")]
		[Description("Determines the index of a specific object.")]
		public int IndexOf(IndirectObject value) {
			// An object's index in the soup is its ID, so this returns the ID, or -1 when the
			// object is not present.
			return(Contains(value) ? value.ID : -1);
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
		public bool Remove(IndirectObject value) {
			bool fRet = Contains(value);
			// Removal goes by the object's ID, the same value IndexOf returns.
			if (fRet) RemoveAt(value.ID);
			return(fRet);
		}

		/// <summary>
		/// Removes an object at a specified position from the Collection.
		/// </summary>
		[Category("Settings")]
		[Description("Removes an object at a specified position from the Collection.")]
		public void RemoveAt(int index) {
			int iRet = mSoup.Remove(index);
			GC.KeepAlive(this);
			// The native removal is tried first; a returned index that differs from the one asked
			// for then throws.
			if (iRet != index) throw new ArgumentOutOfRangeException("index");
		}

		/// <summary>
		/// Gets an enumerator for the Collection.
		/// </summary>
		[Category("Settings")]
		[Description("Gets an enumerator for the Collection.")]
		public IEnumerator<IndirectObject> GetEnumerator() {
			return(new IndirectObjectEnumerator(this));
		}

		#endregion
		#region Properties (Attached)

		/// <summary>
		/// The Catalog for the document.
		/// </summary>
		[Category("Settings")]
		[Description("The Catalog for the document.")]
		public Catalog Catalog {
			get {
				// Uses the Doc's Root as an index. The result is null without a Doc, or when that
				// slot does not hold a Catalog.
				return(mDoc != null ? this[mDoc.Root] as Catalog : null);
			}
		}

		/// <summary>
		/// The Trailer or XRef for the document.
		/// </summary>
		[Category("Settings")]
		[Description("The Trailer or XRef for the document.")]
		public StreamObject Trailer {
			get {
				var trailer = XUtils.GetTrailer(mSoup, null);
				GC.KeepAlive(this);
				// Null when native has no trailer, or when the trailer object is not wrapped as a
				// StreamObject.
				return(trailer.IsNull ? (StreamObject)null : IndirectObjectFactory.Create(trailer, this) as StreamObject);
			}
		}
		#endregion
		#region System.Collections.Generic.ICollection<IndirectObject> Members

		bool ICollection<IndirectObject>.IsReadOnly {
			get { return(false); }
		}

		void ICollection<IndirectObject>.Add(IndirectObject value) {
			Add(value);
		}

		#endregion
		#region IList Members

		bool IList.IsFixedSize {
			get { return(false); }
		}

		bool IList.IsReadOnly {
			get { return(false); }
		}

		object IList.this[int index] {
			get {
				return(this[index]);
			}
			set {
				this[index] = (IndirectObject) value;
			}
		}

		int IList.Add(object value) {
			return(Add((IndirectObject) value));
		}

		bool IList.Contains(object value) {
			// Values of any type other than IndirectObject give false here, and -1 from IndexOf
			// below, instead of failing on the cast.
			return(value == null || value is IndirectObject ? Contains((IndirectObject) value) : false);
		}

		int IList.IndexOf(object value) {
			return(value == null || value is IndirectObject ? IndexOf((IndirectObject) value) : -1);
		}

		void IList.Insert(int index, object value) {
			Insert(index, (IndirectObject) value);
		}

		void IList.Remove(object value) {
			if (value == null || value is IndirectObject) Remove((IndirectObject) value);
		}

		#endregion
		#region System.Collections.ICollection Members

		bool ICollection.IsSynchronized {
			get { return(false); }
		}

		object ICollection.SyncRoot {
			// The owning Doc is the sync root; it is null for a soup without a Doc or after
			// Dispose.
			get { return(mDoc); }
		}

		void ICollection.CopyTo(Array array, int index) {
			int count = XUtils.KeepAlive(this, mSoup.Count);
			for (int n=0;n<count;n++) {
				array.SetValue(this[n], index);
				index++;
			}
		}

		#endregion
		#region System.Collections.IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator() {
			return(GetEnumerator());
		}

		#endregion
		#region Properties (Internal)

		internal Doc Doc { get { return mDoc; } }

		#endregion
	}

	/// <summary>
	/// The top level outline item.
	/// </summary>
	[Category("Component")]
	[Description("The top level outline item.")]
	public class Outline: Bookmark {
		#region Constructor (Internal)
		internal Outline(NIndirectObject inIndirectObject, ObjectSoup objects): base(inIndirectObject, objects) {}
		#endregion
		#region Methods (Private)
		/// <summary>
		/// Hides the base version so callers get a typed Outline array. IDs whose object is not an
		/// Outline give null entries.
		/// </summary>
		internal new static Outline[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
			return MakeArray<Outline>(inIDs, inObjects);
		}
		#endregion
	}
}
