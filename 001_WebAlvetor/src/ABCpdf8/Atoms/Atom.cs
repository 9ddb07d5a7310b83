using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf8.Atoms {

	/// <summary>
	/// A PDF atomic object comprising a basic chunk of PDF data.
	/// </summary>
	/// <remarks>
	/// All items encountered in a typical PDF file are usually <see cref="Atoms.DictAtom"/>, <see cref="Atoms.ArrayAtom"/>, <see cref="Atoms.RefAtom"/>, <see cref="Atoms.NumAtom"/>, <see cref="Atoms.BoolAtom"/>, <see cref="Atoms.StringAtom"/> or <see cref="Atoms.NameAtom"/>. 
	/// </remarks>
	[Category("Component"),Description("A PDF atomic object comprising a basic chunk of PDF data.")]
	public abstract class Atom : ICloneable, IDisposable {

		/// <summary>
		/// Handle to the native object. Dispose resets it to an empty handle, so IsNull is the only
		/// test of whether native memory is still owned.
		/// </summary>
		internal NAtom mAtom;

		/// <summary>
		/// New empty atom, must only be used for derived classes.
		/// </summary>
		internal Atom() { 
		}

		internal Atom(NAtom inAtom) {
			mAtom = inAtom;
		}

		/// <summary>
		/// Atom destructor.
		/// </summary>
		[Category("Settings"),Description("Atom destructor.")]
		~Atom() { 
			// Called from the finalizer, so only the native handle is released here; other managed
			// objects may already be collected.
			Dispose(false);
		}

		/// <summary>
		/// Create an appropriate type of Atom from a raw PDF string representation.
		/// </summary>
		/// <param name="value">The string representation of the PDF atom</param>
		/// <returns>A derived instance of Atom</returns>
		[Category("Settings"),Description("Create an appropriate type of Atom from a raw PDF string representation.")] 
		public static Atom FromString(string value) { 
			// The parsed native object decides which derived class is returned, so callers should
			// type-test the result rather than assume one.
			return CreateFromIntPtr(NAtom.NewFromString(value));
		}

		/// <summary>
		/// Gets the Name value from the Atom if it is a NameAtom.
		/// </summary>
		/// <param name="atom">The Atom from which to extract the value</param>
		/// <returns>The name component</returns>
		[Category("Settings"),Description("Gets the Name value from the Atom if it is a NameAtom.")]
		public static string GetName(Atom atom) {
			// Each typed getter returns a neutral default (empty string, false or 0) instead of
			// throwing when the atom is null or of another type.
			if (atom is NameAtom) return ((NameAtom)atom).Text;
			else return string.Empty;
		}

		/// <summary>
		/// Gets the String value from the Atom if it is a StringAtom.
		/// </summary>
		/// <param name="atom">The Atom from which to extract the value</param>
		/// <returns>The string component</returns>
		[Category("Settings"),Description("Gets the String value from the Atom if it is a StringAtom.")]
		public static string GetText(Atom atom) {
			if (atom is StringAtom) return ((StringAtom)atom).Text;
			else return string.Empty;
		}

		/// <summary>
		/// Gets the Boolean value from the Atom if it is a BoolAtom.
		/// </summary>
		/// <param name="atom">The Atom from which to extract the value</param>
		/// <returns>The boolean component</returns>
		[Category("Settings"),Description("Gets the Boolean value from the Atom if it is a BoolAtom.")]
		public static bool GetBool(Atom atom) {
			if (atom is BoolAtom) return ((BoolAtom)atom).Truth;
			else return false;
		}

		/// <summary>
		/// Gets the Integer value from the Atom if it is a NumAtom.
		/// </summary>
		/// <param name="atom">The Atom from which to extract the value</param>
		/// <returns>The number component</returns>
		[Category("Settings"),Description("Gets the Integer value from the Atom if it is a NumAtom.")]
		public static int GetInt(Atom atom) {
			// A NumAtom holding a real number is read through Num here; use GetDouble when the
			// fractional part matters.
			if (atom is NumAtom) return ((NumAtom)atom).Num;
			else return 0;
		}

		/// <summary>
		/// Gets the Double value from the Atom if it is a NumAtom.
		/// </summary>
		/// <param name="atom">The Atom from which to extract the value</param>
		/// <returns>The real number component</returns>
		[Category("Settings"),Description("Gets the Double value from the Atom if it is a NumAtom.")]
		public static double GetDouble(Atom atom) {
			if (atom is NumAtom) return ((NumAtom)atom).Real;
			else return 0.0;
		}

		/// <summary>
		/// Gets the Object ID value from the Atom if it is a RefAtom.
		/// </summary>
		/// <param name="atom">The Atom from which to extract the value</param>
		/// <returns>The reference (object ID) component</returns>
		[Category("Settings"),Description("Gets the Object ID value from the Atom if it is a RefAtom.")]
		public static int GetID(Atom atom) {
			if (atom is RefAtom) return ((RefAtom)atom).ID;
			else return 0;
		}

		/// <summary>
		/// Gets the named entry from the Atom if it is a DictAtom.
		/// </summary>
		/// <param name="atom">The Atom from which to extract the value</param>
		/// <param name="key">The key of the item to lookup</param>
		/// <returns>The value associated with the given key</returns>
		[Category("Settings"),Description("Gets the named entry from the Atom if it is a DictAtom.")]
		public static Atom GetItem(Atom atom, string key) {
			if (atom is DictAtom) return ((DictAtom)atom)[key];
			else return null;
		}

		/// <summary>
		/// Gets the indexed entry from the Atom if it is a DictAtom or ArrayAtom.
		/// </summary>
		/// <param name="atom">The Atom from which to extract the value</param>
		/// <param name="index">The index of the item to lookup</param>
		/// <returns>The value associated with the given index</returns>
		[Category("Settings"),Description("Gets the indexed entry from the Atom if it is a DictAtom or ArrayAtom.")]
		public static Atom GetItem(Atom atom, int index) {
			if (atom is DictAtom) {
				// Dictionary entries are addressed by position through their key, so the index
				// order is whatever KeyAt reports.
				string key = ((DictAtom)atom).KeyAt(index);
				return ((DictAtom)atom)[key];
			}
			else if (atom is ArrayAtom) return ((ArrayAtom)atom)[index];
			else return null;
		}

		/// <summary>
		/// Removes the named entry from the Atom if it is a DictAtom.
		/// </summary>
		/// <param name="atom">The Atom from which to remove the value</param>
		/// <param name="key">The string key under which the item is stored</param>
		[Category("Settings"),Description("Removes the named entry from the Atom if it is a DictAtom.")]
		public static void RemoveItem(Atom atom, string key) {
			if (atom is DictAtom) ((DictAtom)atom).Remove(key);
		}

		/// <summary>
		/// Adds the named entry to the Atom if it is a DictAtom.
		/// </summary>
		/// <param name="atom">The Atom to add the value to</param>
		/// <param name="key">The string key under which to store the item</param>
		/// <param name="val">The value to add</param>
		/// <returns>The item that was added</returns>
		[Category("Settings"),Description("Adds the named entry to the Atom if it is a DictAtom.")]
		public static Atom SetItem(Atom atom, string key, Atom val) {
			Atom added = null;
			if (atom is DictAtom) { 
				((DictAtom)atom)[key] = val;
				// The value is read back because the dictionary may store an insertable copy
				// rather than the object passed in.
				added = ((DictAtom)atom)[key];
			}
			return added;
		}

		/// <summary>
		/// Add the indexed entry to the Atom if it is an ArrayAtom.
		/// </summary>
		/// <param name="atom">The Atom to add the value to</param>
		/// <param name="index">The index used to store the item</param>
		/// <param name="val">The value to add</param>
		/// <returns>The item that was added</returns>
		[Category("Settings"),Description("Add the indexed entry to the Atom if it is an ArrayAtom.")]
		public static Atom SetItem(Atom atom, int index, Atom val) {
			Atom added = null;
			if (atom is ArrayAtom) {
				// A negative index appends, and the following read uses the new last position.
				if (index < 0) index = ((ArrayAtom)atom).Add(val);
				else ((ArrayAtom)atom)[index] = val;
				added = ((ArrayAtom)atom)[index];
			}
			return added;
		}

		/// <summary>
		/// Test whether the two Atoms are the same.
		/// </summary>
		/// <param name="obj">The object to compare</param>
		/// <returns>True if they are the same</returns>
		[Category("Settings"),Description("Test whether the two Atoms are the same.")]
		public override bool Equals(object obj) {
			if (obj == null) return false;
			// Hash codes are compared first as a cheap filter; equal atoms then also need
			// identical PDF text, e.g. "1 0 R" against "1 0 R".
			if (GetHashCode() != obj.GetHashCode()) return false;
			return ToString() == obj.ToString();
		}

		/// <summary>
		/// Creates a deep copy of the current Atom.
		/// </summary>
		/// <remarks>
		/// Since a copy is returned, the new Atom may also be safely inserted.
		/// </remarks>
		/// <returns>A copy of the Atom</returns>
		[Category("Settings"),Description("Creates a deep copy of the current Atom.")]
		public Atom Clone() { 
			NAtom newAtom = mAtom.get_PropAtom(AtomMethod.Copy, 0);
			// Keeps this wrapper alive until the native copy returns, so the finalizer cannot
			// delete the handle mid-call.
			GC.KeepAlive(this);
			return CreateFromIntPtr(newAtom);
		}

		/// <summary>
		/// A hash code for the Atom.
		/// </summary>
		[Category("Settings"),Description("A hash code for the Atom.")]
		public override int GetHashCode() {
			// KeepAlive returns the value it is given while holding the wrapper alive across the
			// native call.
			return XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.Hash, 0));
		}

		/// <summary>
		/// The string representation of the Atom as it would appear in a PDF.
		/// </summary>
		[Category("Settings"),Description("The string representation of the Atom as it would appear in a PDF.")]
		public override string ToString() {
			return XUtils.KeepAlive(this, mAtom.get_PropString(AtomMethod._ToString, 0));
		}

		/// <summary>
		/// Dispose of the Atom.
		/// </summary>
		[Category("Settings"),Description("Dispose of the Atom.")]
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose of the Atom.
		/// </summary>
		[Category("Settings"),Description("Dispose of the Atom.")]
		protected virtual void Dispose(bool disposing) { 
			// The guard makes repeated Dispose calls, and a finalizer run after an explicit
			// Dispose, harmless.
			if (!mAtom.IsNull) { 
				mAtom.Delete();
				// Replaced with an empty handle so later members see IsNull instead of a handle
				// that was already deleted.
				mAtom = new();
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// A null value becomes a NullAtom, so callers always get an atom that can be inserted.
		/// </summary>
		internal static Atom GetInsertable(Atom value) {
			//make sure value is insertable
			if (value == null) value = new NullAtom();
			else value = value.GetInsertable();
			return value;
		}
		
		internal Atom GetInsertable() {
			//make sure value is insertable
			Atom value = this;
			// An atom that is still attached to a container is copied before insertion; a detached
			// one is inserted as is.
			if (mAtom.get_PropInt32(AtomMethod.Detached, 0) == 0) value = value.Clone();
			GC.KeepAlive(this);
			return value;
		}

		object ICloneable.Clone() { 
			return Clone();
		}

		void IDisposable.Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		internal static Atom CreateFromIntPtr(NAtom inAtom) {
			Atom atom = null;
			switch (inAtom.Type) { 
				case AtomType.Bool:
					atom = new BoolAtom(inAtom);
					break;
				case AtomType.Num:
					atom = new NumAtom(inAtom);
					break;
				case AtomType.String:
					atom = new StringAtom(inAtom);
					break;
				case AtomType.Name:
					atom = new NameAtom(inAtom);
					break;
				case AtomType.Array:
					atom = new ArrayAtom(inAtom);
					break;
				case AtomType.Dict:
					atom = new DictAtom(inAtom);
					break;
				case AtomType.Null:
					atom = new NullAtom(inAtom);
					break;
				case AtomType.Ref:
					atom = new RefAtom(inAtom);
					break;
				case AtomType.Stream: {
					// A stream becomes a DictAtom over its dictionary only. The stream handle is
					// deleted afterwards because nothing else will own it.
					atom = new DictAtom(inAtom.get_PropAtom(AtomMethod.Dict, 0));
					inAtom.Delete();
					break;
				}
			}
			// Any type not listed above is wrapped as a NullAtom that still owns the native
			// handle, so it is released on dispose.
			if (atom == null) return new NullAtom(inAtom);
			return atom;
		}
	}
}
