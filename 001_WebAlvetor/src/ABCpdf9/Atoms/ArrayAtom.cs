using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf9.Atoms {
	/// <summary>
	/// An Atom containing an array of other Atoms.
	/// </summary>
	[Category("Component")]
	[Description("An Atom containing an array of other Atoms.")]
	[DebuggerDisplay("{ToString()}")]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
	public sealed class ArrayAtom:Atom,
	 IEnumerable<Atom>,

	#region Interface stuff
	 IList<Atom>, 
	 IList, 
	 ICollection, 
	 IEquatable<ArrayAtom>,
	 IComparable<ArrayAtom>
	#endregion
	{

		#region Friend methods
		/// <summary>
		/// When set, element reads pass true for both flags of CreateFromIntPtr; otherwise both are
		/// false.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool			 IsContentStream;
		/// <summary>
		/// Wraps an existing native handle without copying it; disposing or finalizing this wrapper
		/// deletes that handle.
		/// </summary>
		internal ArrayAtom(NAtom inAtom):base(inAtom) {}
		#endregion

		#region Constructor

		/// <summary>
		/// ArrayAtom constructor.
		/// </summary>
		[Category("Settings")]
		[Description("ArrayAtom constructor.")]
		public ArrayAtom():base() {
			// Creates a new empty native array object owned by this wrapper.
			mAtom = NAtom.NewFromType(AtomType.Array);
		}
		
		/// <summary>
		/// Create an ArrayAtom from a XRect representation.
		/// </summary>
		[Category("Settings")]
		[Description("Create an ArrayAtom from a XRect representation.")]
		internal static ArrayAtom FromXRect(XRect value) {
			// Builds PDF array syntax by wrapping the rectangle's string form in brackets and
			// parsing it; the as cast yields null if the parse produces any other atom type.
			return FromString("[" + value.ToString() + "]") as ArrayAtom;
		}

		/// <summary>
		/// Create an ArrayAtom from a XTransform representation.
		/// </summary>
		[Category("Settings")]
		[Description("Create an ArrayAtom from a XTransform representation.")]
		internal static ArrayAtom FromXTransform(XTransform value) {
			// Same bracket-and-parse route as FromXRect, applied to the transform's string form.
			return FromString("[" + value.ToString() + "]") as ArrayAtom;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// The number of Atoms in the array.
		/// </summary>
		[Category("Settings")]
		[Description("The number of Atoms in the array.")]
		public int Count {
			get {
				// Asks the native array for its length; XUtils.KeepAlive holds this wrapper alive
				// until the value is returned.
				return XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.ArrayCount, 0));
			}
		}
		
		internal ReadOnlyCollection<Atom> Items {
			get {
				// Returns a read-only view over this list rather than a snapshot, so later changes
				// to the array show through it.
				return new ReadOnlyCollection<Atom>(this);
			}
		}
		
		#endregion

		#region Public methods
		
		/// <summary>
		/// Copies the Atoms into an array.
		/// </summary>
		[Category("Settings")]
		[Description("Copies the Atoms into an array.")]
		public void CopyTo(Atom[] array, int index) {
			// Count is read once; elements go to consecutive slots from index, and SetValue throws
			// if the destination is too short, leaving slots already written in place.
			int c = Count;
			for(int l = 0; l < c; l++) {
				array.SetValue(this[l], index);
				index++;
			}
		}
		
		#endregion

		#region Protected properties
		#endregion

		#region Protected methods
		#endregion

		#region Event handlers
		#endregion

		#region Delegates
		#endregion

		#region Public events
		#endregion

		#region Public operators
		#endregion

		#region Public static methods
		#endregion

		#region Public indexers
		/// <summary>
		/// Gets or sets the Atom at the specified index.
		/// </summary>
		[Category("Settings")]
		[Description("Gets or sets the Atom at the specified index.")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Int")]
		public Atom this[int index] {
			get {
				// No bounds check is made here; a null handle from the native lookup is taken to
				// mean the index is out of range.
				NAtom	 tmpResult = mAtom.get_PropAtom(AtomMethod.Item, index);
				GC.KeepAlive(this);
				if (tmpResult.IsNull) {
					throw new ArgumentOutOfRangeException(am.bkj(1512669461));
				}
				bool	 tmpStream = IsContentStream;
				// Each read returns a new wrapper around the handle, so two reads of the same
				// index give distinct objects that compare equal by value.
				return CreateFromIntPtr(tmpResult, tmpStream, tmpStream);
			}
			set {
				// Replacing requires an existing slot: index must lie in 0 to Count - 1, unlike
				// Insert, which also accepts Count.
				if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)) {
					throw new ArgumentOutOfRangeException(am.bkj(1512670944));
				}
				// A null value becomes a NullAtom, and an atom whose native Detached flag is 0 is
				// cloned, so the stored element is never that still-attached object itself.
				value = GetInsertable(value);
				mAtom.set_PropAtom(AtomMethod.Item, index, value.mAtom);
				GC.KeepAlive(this);
				// value may now be a new clone, so it is kept alive too until set_PropAtom has
				// finished with its handle.
				GC.KeepAlive(value);
			}
		}
		
		/// <summary>
		/// Gets or sets the integer at the specified index.
		/// </summary>
		[Category("Settings")]
		[Description("Gets or sets the integer at the specified index.")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Int")]
		public int this[int index, int def] {
			get {
				int	 tmpResult = mAtom.get_PropInt32(AtomMethod.Integers, index);
				GC.KeepAlive(this);
				// int.MinValue from the native call is treated as no integer at this index, so def
				// is returned; a stored int.MinValue therefore also reads back as def.
				return (tmpResult != int.MinValue) ? tmpResult : def;
			}
			set {
				if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)) {
					throw new ArgumentOutOfRangeException(am.bkj(1512670975));
				}
				mAtom.set_PropInt32(AtomMethod.Integers, index, value);
				GC.KeepAlive(this);
			}
		}
		
		/// <summary>
		/// Gets or sets the double at the specified index.
		/// </summary>
		[Category("Settings")]
		[Description("Gets or sets the double at the specified index.")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Int")]
		public double this[int index, double def] {
			get {
				double	 tmpResult = mAtom.get_PropDouble(AtomMethod.Doubles, index);
				GC.KeepAlive(this);
				// double.MaxValue from the native call is treated as no number at this index, so
				// def is returned; a stored double.MaxValue also reads back as def.
				return (tmpResult != double.MaxValue) ? tmpResult : def;
			}
			set {
				if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)) {
					throw new ArgumentOutOfRangeException(am.bkj(1512670922));
				}
				mAtom.set_PropDouble(AtomMethod.Doubles, index, value);
				GC.KeepAlive(this);
			}
		}
		
		/// <summary>
		/// Gets or sets the string at the specified index.
		/// </summary>
		[Category("Settings")]
		[Description("Gets or sets the string at the specified index.")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Int")]
		public string this[int index, string def] {
			get {
				string	 tmpResult = mAtom.get_PropString(AtomMethod.Strings, index);
				GC.KeepAlive(this);
				// A result equal to the marker string from am.bkj is treated as no string at this
				// index and replaced by def.
				return tmpResult != am.bkj(1512966897)? tmpResult : def;
			}
			set {
				if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)) {
					throw new ArgumentOutOfRangeException(am.bkj(1512670913));
				}
				mAtom.set_PropString(AtomMethod.Strings, index, value);
				GC.KeepAlive(this);
			}
		}
		#endregion
		#region Public methods

		#region IList<T> Members (T is Atom)
		/// <summary>
		/// Add an Atom to the end of the array.
		/// </summary>
		[Category("Settings")]
		[Description("Add an Atom to the end of the array.")]
		public int Add(Atom value) {
			value = GetInsertable(value);
			mAtom.set_PropAtom(AtomMethod.Append, 0, value.mAtom);
			GC.KeepAlive(this);
			GC.KeepAlive(value);
			// The returned index is Count - 1 read after the append, which is the new element's
			// position: 3 when the array held 3 elements beforehand.
			return Count - 1;
		}
		
		/// <summary>
		/// Add an integer to the end of the array.
		/// </summary>
		[Category("Settings")]
		[Description("Add an integer to the end of the array.")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Int")]
		public int Add(int value) {
			// int.MaxValue as the index selects the end of the array, so the integer is appended;
			// the return value is again Count - 1.
			mAtom.set_PropInt32(AtomMethod.Integers, int.MaxValue, value);
			GC.KeepAlive(this);
			return Count - 1;
		}
		
		/// <summary>
		/// Add a double to the end of the array.
		/// </summary>
		[Category("Settings")]
		[Description("Add a double to the end of the array.")]
		public int Add(double value) {
			mAtom.set_PropDouble(AtomMethod.Doubles, int.MaxValue, value);
			GC.KeepAlive(this);
			return Count - 1;
		}
		
		/// <summary>
		/// Add a string to the end of the array.
		/// </summary>
		[Category("Settings")]
		[Description("Add a string to the end of the array.")]
		public int Add(string value) {
			mAtom.set_PropString(AtomMethod.Strings, int.MaxValue, value);
			GC.KeepAlive(this);
			return Count - 1;
		}
		
		/// <summary>
		/// Removes all Atoms from the array.
		/// </summary>
		[Category("Settings")]
		[Description("Removes all Atoms from the array.")]
		public void Clear() {
			// The getter call itself empties the native array; its return value is discarded.
			mAtom.get_PropInt32(AtomMethod.ArrayClear, 0);
			GC.KeepAlive(this);
		}
		
		/// <summary>
		/// Determines whether the array contains a specific Atom.
		/// </summary>
		[Category("Settings")]
		[Description("Determines whether the array contains a specific Atom.")]
		public bool Contains(Atom value)
		{
			return IndexOf(value) >= 0;
		}
		
		/// <summary>
		/// Determines the index of a specific Atom.
		/// </summary>
		[Category("Settings")]
		[Description("Determines the index of a specific Atom.")]
		public int IndexOf(Atom value)
		{
			// Null never matches and yields -1; comparison is by value through Atom.Equals, so the
			// first element with equal PDF content wins, not the same wrapper instance.
			if (value != null) {
				int	 tmpCount = Count;
				for(int l = 0; l < tmpCount; l++) {
					// Each this[l] builds a new wrapper, so a search costs one native lookup and
					// allocation per element examined.
					if (this[l].Equals(value)) {
						return l;
					}
				}
			}
			return -1;
		}
		
		/// <summary>
		/// Inserts an Atom into the array at the specified position.
		/// </summary>
		[Category("Settings")]
		[Description("Inserts an Atom into the array at the specified position.")]
		public void Insert(int index, Atom value) {
			// index may equal Count, which appends at the end; anything beyond throws before the
			// value is prepared.
			if (index < 0 || index > mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)) {
				throw new ArgumentOutOfRangeException(am.bkj(1512670940));
			}
			value = GetInsertable(value);
			mAtom.set_PropAtom(AtomMethod.Insert, index, value.mAtom);
			GC.KeepAlive(this);
			GC.KeepAlive(value);
		}
		
		/// <summary>
		/// Removes an Atom from the array.
		/// </summary>
		[Category("Settings")]
		[Description("Removes an Atom from the array.")]
		public bool Remove(Atom value)
		{
			// Only the first value-equal element is removed; later duplicates stay.
			int	 tmpIndex = IndexOf(value);
			if (tmpIndex < 0) {
				return false;
			}
			RemoveAt(tmpIndex);
			return true;
		}
		
		/// <summary>
		/// Removes an Atom at a specified position from the array.
		/// </summary>
		[Category("Settings")]
		[Description("Removes an Atom at a specified position from the array.")]
		public void RemoveAt(int index)
		{
			// The native call both removes the element and reports success; 0 means the index was
			// out of range and nothing was removed.
			int	 tmpStatus = mAtom.get_PropInt32(AtomMethod.RemoveAt, index);
			GC.KeepAlive(this);
			if (tmpStatus == 0) {
				throw new ArgumentOutOfRangeException(am.bkj(1512670891));
			}
		}
		#endregion
		#region IEnumerable<T> Members (T is Atom)
		/// <summary>
		/// Gets an enumerator for the Collection.
		/// </summary>
		[Category("Settings")]
		[Description("Gets an enumerator for the Collection.")]
		public IEnumerator<Atom> GetEnumerator()
		{
			return new ArrayAtomEnumerator(this);
		}
		#endregion

		#region IList implementation (not shown by intellisense/apidoc)
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool ICollection<Atom>.IsReadOnly {
			get { return false; }
		}

		void ICollection<Atom>.Add(Atom value)
		{
			Add(value);
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IList.IsFixedSize {
			get { return false; }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IList.IsReadOnly {
			get { return false; }
		}
		object IList.this[int index] {
			get { return this[index]; }
			[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
			set { this[index] = (Atom)value; }
		}
		int IList.Add(object value)
		{
			return Add((Atom)value);
		}
		bool IList.Contains(object value)
		{
			// Non-Atom values, including null, are reported as absent instead of failing on the
			// cast.
			return value is Atom && Contains((Atom)value);
		}
		int IList.IndexOf(object value)
		{
			return value is Atom ? IndexOf((Atom)value) : -1;
		}
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
		void IList.Insert(int index, object value)
		{
			Insert(index, (Atom)value);
		}
		void IList.Remove(object value)
		{
			// Objects of other types are ignored; null goes through to Remove, whose IndexOf finds
			// no match, so nothing changes.
			if (value == null || value is Atom) Remove((Atom)value);
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool ICollection.IsSynchronized {
			get { return false; }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		object ICollection.SyncRoot {
			get { return this; }
		}
		void ICollection.CopyTo(Array array, int index)
		{
			int	 tmpCount = Count;
			for(int l = 0; l < tmpCount; l++) {
				// will throw an exception if not compatible
				array.SetValue(this[l], index);
				index++;
			}
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		#endregion
		#endregion
		
		#region IEquatable<ArrayAtom> & IComparable<ArrayAtom> (not shown by intellisense/ApiDoc)

		/// <summary>
		/// Test whether the two ArrayAtoms are the same.
		/// </summary>
		[Category("Settings")]
		[Description("Test whether the two ArrayAtoms are the same.")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2218:OverrideGetHashCodeOnOverridingEquals")]
		public bool Equals(ArrayAtom other) {
			// Delegates to value comparison in Atom, so two different native arrays with the same
			// content are equal.
			return base.Equals(other);
		}

		/// <summary>
		/// Compares the current object with another object of the same type.
		/// </summary>
		public int CompareTo(ArrayAtom other) {
			// Defers to the native ordering in Atom.CompareTo; a null other gives 1.
			return base.CompareTo(other);
		}
		#endregion
		

	}
	
	/// <summary>
	/// Index-based enumerator that records Count at creation and compares it against the live Count
	/// on every MoveNext.
	/// </summary>
	internal sealed class ArrayAtomEnumerator:IEnumerator<Atom> {
		#region Auto properties
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ArrayAtom												 mCollection;
		/// <summary>
		/// mIndex starts at -1 so the first MoveNext lands on 0; mCount is the length captured when
		/// the enumerator was made.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int												 mIndex, mCount;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		Atom												 mCurrent;
		#endregion

		#region Constructor
		public ArrayAtomEnumerator(ArrayAtom col) {
			mCollection = col;
			mIndex = -1;
			mCount = mCollection.Count;
			mCurrent = null;
		}
		#endregion

		#region IDisposable members
		void IDisposable.Dispose()
		{
		}
		#endregion
		
		#region IEnumerator members
		public Atom Current {
			get {
				// mCurrent is null before the first MoveNext and after the end, so reading Current
				// then throws.
				if (mCurrent == null) throw new InvalidOperationException();
				return mCurrent;
			}
		}
		
		object IEnumerator.Current {
			get { return Current; }
		}

		public bool MoveNext() {
			mIndex++;
			mCurrent = null;
			// A length different from the one captured at creation throws; replacing elements in
			// place keeps the length and is not detected.
			if (mCount != mCollection.Count) throw new InvalidOperationException();
			if (mIndex >= 0 && mIndex < mCount) {
				mCurrent = mCollection[mIndex];
				return true;
			}
			return false;
		}
		
		public void Reset() {
			mIndex = -1;
			// mCount is not refreshed, so once the array has changed length MoveNext keeps
			// throwing even after Reset.
			mCurrent = null;
		}
		#endregion
		
	}
}
