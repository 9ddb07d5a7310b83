using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13.Atoms {
	/// <summary>
	/// An Atom represents an atomic unit of PDF concrete data.
	/// </summary>
	/// <remarks>
	/// Atoms are discrete chunks of concrete PDF objects, and as such have no concept of indirection. 
	/// For instance a dictionary may have only the 8 allowed atomic types as entries: NullAtom, BoolAtom, 
	/// NumAtom, StringAtom, NameAtom, ArrayAtom, DictAtom and RefAtom. A RefAtom can contain an indirect 
	/// reference to any abstract PDF object, but only as an object ID and generation number. To preserve 
	/// this, each Atom type can handle any data type being treated as another data type, but no one data 
	/// type is singled out as the intended/default type. In short no data types can be implicitly coerced 
	/// or converted between each other, meaning that attempts to read information from any one data type 
	/// as another will return the default value for the type. For instance a BoolAtom having the value of 
	/// true will always return true from the Truth property as normal, but will always return 0 from 
	/// ToInt or as an Int32 or Double data type. No Atom will ever throw an exception for type mismatches, 
	/// and dictionary/array enumeration functions will simply return empty dictionaries and arrays, or 
	/// the value NullAtom for an item access, when required information is unavailable.
	/// </remarks> 
	[Category("Component")]
	[Description("A PDF atomic object comprising a basic chunk of PDF data.")]
	public abstract class Atom : ICloneable, IDisposable, IEquatable<Atom>, IComparable<Atom> {

		/// <summary>The native object for NAtom wrapping. Internal.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal NAtom mAtom;

		/// <summary>Create an Atom. Internal.</summary>
		internal Atom() { }

		/// <summary>Create an Atom from a native object. Internal.</summary>
		internal Atom(NAtom inAtom) {

			mAtom = inAtom;
		}

		/// <summary>Destroy an Atom.</summary>
		[Category("Settings")]
		[Description("Atom destructor.")]
		~Atom() {

			Dispose(false);
		}

		/// <summary>
		/// Create an appropriate type of Atom from a raw PDF string representation.
		/// </summary>
		[Category("Settings")]
		[Description("Create an appropriate type of Atom from a raw PDF string representation.")]
		public static Atom FromString(
			string value) {

			return Atom.CreateFromIntPtr(NAtom.NewFromString(value));
		}

		/// <summary>Provide the IntPtr to the native code.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal IntPtr UnwrappedAtom {
			get {
				// The pointer stays valid only until this Atom is disposed, because Dispose
				// deletes the native object.
				return XUtils.KeepAlive(this, mAtom.UnwrappedAtom);
			}
		}

		internal static bool NativeSame(Atom v0, Atom v1) {

			// Two nulls count as the same object, and one null against a non-null does not.
			bool rc = (v0 == null) ? (v1 == null) : (v1 != null && NAtom.NativeSame(v0.mAtom, v1.mAtom));

			// The finalizer deletes the native object. Keeping both wrappers alive stops the
			// garbage collector from finalizing either one while NativeSame is still using its
			// handle.
			GC.KeepAlive(v0);
			GC.KeepAlive(v1);

			return rc;
		}

		/// <summary>
		/// The Name value of the Atom if it is a NameAtom.
		/// </summary>
		[Category("Settings")]
		[Description("Gets the Name value from the Atom if it is a NameAtom.")]
		public static string GetName(Atom atom)
		{
			// These static getters never throw on a mismatch. A null or differently typed Atom
			// yields the type's default: empty string, false or 0.
			return (atom is NameAtom) ? ((NameAtom)atom).Text : String.Empty;
		}

		/// <summary>
		/// The String value of the Atom if it is a StringAtom.
		/// </summary>
		[Category("Settings")]
		[Description("Gets the String value from the Atom if it is a StringAtom.")]
		public static string GetText(Atom atom)
		{
			return (atom is StringAtom) ? ((StringAtom)atom).Text : String.Empty;
		}

		/// <summary>
		/// The value of the Atom if it is a BoolAtom.
		/// </summary>
		[Category("Settings")]
		[Description("Gets the Boolean value from the Atom if it is a BoolAtom.")]
		public static bool GetBool(Atom atom)
		{
			return (atom is BoolAtom) ? ((BoolAtom)atom).Truth : false;
		}

		/// <summary>
		/// The value of the Atom if it is a NumAtom.
		/// </summary>
		[Category("Settings")]
		[Description("Gets the Integer value from the Atom if it is a NumAtom.")]
		public static int GetInt(Atom atom)
		{
			return (atom is NumAtom) ? ((NumAtom)atom).Num : 0;
		}

		/// <summary>
		/// The value of the Atom if it is a NumAtom.
		/// </summary>
		[Category("Settings")]
		[Description("Gets the Double value from the Atom if it is a NumAtom.")]
		public static Double GetDouble(Atom atom)
		{
			return (atom is NumAtom) ? ((NumAtom)atom).Real : 0;
		}

		/// <summary>
		/// The ID value of the Atom if it is a RefAtom.
		/// </summary>
		[Category("Settings")]
		[Description("Gets the Object ID value from the Atom if it is a RefAtom.")]
		public static int GetID(Atom atom)
		{
			return (atom is RefAtom) ? ((RefAtom)atom).ID : 0;
		}

		/// <summary>
		/// A named entry in the Atom if it is a DictAtom.
		/// </summary>
		[Category("Settings")]
		[Description("Gets the named entry from the Atom if it is a DictAtom.")]
		public static Atom GetItem(Atom atom, string key) {

			// A non-dictionary gives null here, not a NullAtom.
			return (atom is DictAtom) ? ((DictAtom)atom)[key] : null;
		}

		/// <summary>
		/// An indexed entry in the Atom if it is a DictAtom or ArrayAtom.
		/// </summary>
		[Category("Settings")]
		[Description("Gets the indexed entry from the Atom if it is a DictAtom or ArrayAtom.")]
		public static Atom GetItem(Atom atom, int index) {

			if (atom is DictAtom d) { 
				// Dictionary entries are reached by position through their key, so the order
				// follows KeyAt.
				string key = d.KeyAt(index); 
				return d[key];
			}
			if (atom is ArrayAtom) return ((ArrayAtom)atom)[index]; 
			return null;
		}

		/// <summary>
		/// Removes the named entry from the Atom if it is a DictAtom.
		/// </summary>
		[Category("Settings")]
		[Description("Removes the named entry from the Atom if it is a DictAtom.")]
		public static void RemoveItem(
			Atom atom, 
			string key) {

			if (atom is DictAtom) ((DictAtom)atom).Remove (key);
		}

		/// <summary>
		/// Add the named entry to the Atom if it is a DictAtom.
		/// </summary>
		[Category("Settings")]
		[Description("Adds the named entry to the Atom if it is a DictAtom.")]
		public static Atom SetItem(
			Atom atom, 
			string key,
			Atom val) {

			Atom rc = null;

			if (atom is DictAtom) {
				
				DictAtom d = (DictAtom)atom;

				d[key] = val;

				// The entry is read back rather than returning val, so the caller gets the Atom as
				// the dictionary holds it.
				rc = d[key];
			}

			return rc;
		}

		/// <summary>
		/// Add the indexed entry to the Atom if it is an ArrayAtom.
		/// </summary>
		[Category("Settings")]
		[Description("Add the indexed entry to the Atom if it is an ArrayAtom.")]
		public static Atom SetItem(
			Atom atom, 
			int index,
			Atom val) {

			Atom rc = null;

			if (atom is ArrayAtom) {
				
				ArrayAtom a = (ArrayAtom)atom;
				
				if (index < 0) 
					index = a.Add (val);
				else
					a[index] = val;

				rc = a[index];
			}

			return rc;
		}

		/// <summary>Whether two atoms are identical.</summary> 
		[Category("Settings")]
		[Description("Test whether the two Atoms are the same.")]
		public bool Equals(Atom other) {
			
			bool rc = (other != null && mAtom.ValueEquals(other.mAtom));
			GC.KeepAlive(this);
			GC.KeepAlive(other);
			return rc;
		}

		/// <summary>Whether an object matches this Atom.</summary>
		[Category("Settings")]
		[Description("Test whether the two Atoms are the same.")]
		public override bool Equals(object obj) {
			
			// Objects that are not Atoms, and null, become null and so compare unequal.
			return this.Equals(obj as Atom);
		}

		/// <summary>Whether another Atom matches this Atom.</summary>
		[Category("Settings")]
		[Description("Test whether the two Atoms are the same.")]
		public bool Equals(Atom other, ComparisonType type) {

			if (other == null) return false;
			// Each flag that is set must hold. With both flags set, identity and value must both
			// match. With neither set, any non-null Atom matches.
			if ((type & ComparisonType.Object) ==  ComparisonType.Object && !Atom.NativeSame(this, other)) return false;
			if ((type & ComparisonType.Atom) == ComparisonType.Atom && !this.Equals(other)) return false;
			return true;
		}

		/// <summary>A hash code for the Atom, reflecting any identity or content differences.</summary>
		[Category("Settings")]
		[Description("A hash code for the Atom.")]
		public override int GetHashCode() {
			return XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.ValueHash, 0));
		}

		/// <summary>A hash code for the Atom.</summary>
		[Category("Settings")]
		[Description("A hash code derived from this Atom.")]
		public int GetHashCode(ComparisonType type) {
			
			// A plain Atom comparison returns the same hash as GetHashCode, so it stays consistent
			// with Equals(Atom).
			if (type == ComparisonType.Atom) return this.GetHashCode();
			
			// The hash starts from a fixed seed. Each requested part (identity hash, value hash)
			// is then mixed in, in that order.
			int code = 17;
			
			code = ((type & ComparisonType.Object) == ComparisonType.Object) ? Utilities.CombineHash(code, XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.Hash, 0))) : code;
			code = ((type & ComparisonType.Atom) == ComparisonType.Atom) ? Utilities.CombineHash(code, XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.ValueHash, 0))) : code;

			return code;
		}

		/// <summary>Whether:
		/// &lt; 0 - This Atom is 'less' than another
		/// 0 - This Atom is identical to another
		/// &gt; 0 - This Atom is 'greater' than another
		/// Only like valued atoms can be directly compared and text strings are compared case insensitive.
		/// NameAtom comparisons use the shortest possible (case sensitive) name encoding for each name.
		/// All other atom types are treated as unequal and compared using the AtomType enumeration values.</summary>
		public int CompareTo(Atom other) {

			// Any Atom sorts after null, because a null argument always gives 1.
			int rc = (other == null ? 1 : mAtom.Compare(other.mAtom));
			GC.KeepAlive(this);
			GC.KeepAlive(other);
			return rc;
		}

		/// <summary>
		/// A copy of the Atom.
		/// </summary>
		[Category("Settings")]
		[Description("Creates a deep copy of the current Atom.")]
		public Atom Clone() {
			
			NAtom copy = mAtom.get_PropAtom(AtomMethod.Copy, 0);
			// The copy is taken before this Atom can be collected. The new wrapper then owns the
			// copy independently of this Atom.
			GC.KeepAlive(this);
			
			return Atom.CreateFromIntPtr(copy);
		}

		/// <summary>
		/// The Atom expressed as a raw PDF value string.
		/// </summary>
		[Category("Settings")]
		[Description("The string representation of the Atom as it would appear in a PDF.")]
		public override string ToString()
		{
			return XUtils.KeepAlive(this, mAtom.get_PropString(AtomMethod._ToString, 0));
		}

		/// <summary>
		/// A formatted String representation of the Object.
		/// </summary>
		[Category("Settings")]
		[Description("The string representation of the Atom as it would appear in a PDF.")]
		public virtual string ToString(string format)
		{
			return XUtils.KeepAlive(this, mAtom.get_PropString(AtomMethod._ToString, 0));
		}

		/// <summary>
		/// The Atom expressed as PDF data.
		/// </summary>
		[Category("Settings")]
		[Description("The byte array representation of the Atom as it would appear in a PDF.")]
		public byte[] GetData()
		{
			return XUtils.KeepAlive(this, ObjectUtils.GetPropData(mAtom, AtomMethod.PdfData, 0, 0, 0));
		}

		/// <summary>
		/// Dispose of the Atom.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the Atom.")]
		public void Dispose() {

			Dispose (true);
			// The native object is already freed, so the finalizer has nothing left to do.
			GC.SuppressFinalize(this);
		}		

		/// <summary>
		/// Dispose of the Atom.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the Atom.")]
		protected virtual void Dispose(
			bool disposing) {

			// The handle is reset after deletion. A second Dispose call, or a later finalizer,
			// then finds it null and does not delete it twice.
			if (mAtom.IsNull == false) {
				
				mAtom.Delete();
				mAtom = default(NAtom);
			}
			GC.KeepAlive(this);
		}

		/// <summary>Internal.</summary>
		internal static Atom GetInsertable (
			Atom value) {

			// A null value is turned into a NullAtom, so containers never store a null reference.
			if (value == null)
				value = new NullAtom();
			else
				value = value.GetInsertable ();

			return value;
		}

		/// <summary>Internal.</summary>
		internal Atom GetInsertable () {
			
			Atom atom = this;
			// When the native object reports Detached as 0, a copy is returned instead of this
			// Atom. The original is then never inserted into a second container.
			int detached = mAtom.get_PropInt32 (AtomMethod.Detached, 0);

			if (detached == 0) 
				atom = atom.Clone ();

			GC.KeepAlive(this);
			return atom;
		}

		object ICloneable.Clone () {

			return Clone();
		}

		void IDisposable.Dispose() {

			Dispose (true);
			GC.SuppressFinalize (this);
		}

		/// <summary>Internal.</summary>
		internal static Atom CreateFromIntPtr(NAtom inAtom) {

			// Operators are not allowed here, so an operator passed to FromString comes back as a
			// NullAtom.
			return CreateFromIntPtr (inAtom, false, false);
		}

		/// <summary>Internal.</summary>
		internal static Atom CreateFromIntPtr(NAtom inAtom, bool inAllowOperators, bool inAllowStreams) {

			Atom atom = null;

			switch (inAtom.Type) {
				case AtomType.Bool: atom = new BoolAtom (inAtom); break;
				case AtomType.Num: atom = new NumAtom (inAtom); break;
				case AtomType.String: atom = new StringAtom (inAtom); break;
				case AtomType.Name: atom = new NameAtom (inAtom); break;
				case AtomType.Array: atom = new ArrayAtom (inAtom); break;
				case AtomType.Dict: atom = new DictAtom (inAtom); break;
				case AtomType.Null: atom = new NullAtom (inAtom); break;
				case AtomType.Ref: atom = new RefAtom (inAtom); break;
				case AtomType.Stream:
					// A stream is represented by its dictionary only. The dictionary is wrapped as
					// a new native object, and the stream's own native object is deleted here
					// because nothing else will own it.
					atom = new DictAtom(inAtom.get_PropAtom(AtomMethod.Dict, 0));
					inAtom.Delete();
					break;
				case AtomType.Op: atom = inAllowOperators ? new OpAtom(inAtom) : null; break;
			}

			// safe failure
			if (atom == null) atom = new NullAtom (inAtom);

			return atom;
		}


	}
}
