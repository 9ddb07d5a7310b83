using System;
using System.ComponentModel;
using System.IO;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf9.Atoms {
	/// <summary>
	/// A PDF atomic object comprising a basic chunk of PDF data.
	/// </summary>
	[Category("Component")]
	[Description("A PDF atomic object comprising a basic chunk of PDF data.")]
	public abstract class Atom:ICloneable, IDisposable, IEquatable<Atom>, IComparable<Atom> {
		#region Auto properties
		/// <summary>
		/// This is the native handle for the atom's value. Dispose deletes it and resets it to
		/// default, so IsNull marks a disposed atom.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal NAtom													 mAtom;
		#endregion

		#region Friend methods
		internal Atom() {}
		internal Atom(NAtom inAtom) {
			mAtom = inAtom;
		}
		#endregion

		#region Constructor/destructor
		[Category("Settings")]
		[Description("Atom destructor.")]
		~Atom() {
			Dispose(false);
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Create an appropriate type of Atom from a raw PDF string representation.
		/// </summary>
		[Category("Settings")]
		[Description("Create an appropriate type of Atom from a raw PDF string representation.")]
		public static Atom FromString(string value) {
			// The concrete subclass is chosen from the parsed native type. Text that parses to an
			// unknown type comes back as a NullAtom.
			return CreateFromIntPtr(NAtom.NewFromString(value));
		}

		#region Atom helper methods
		/// <summary>
		/// Gets the Name value from the Atom if it is a NameAtom.
		/// </summary>
		[Category("Settings")]
		[Description("Gets the Name value from the Atom if it is a NameAtom.")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "atom")]
		public static string GetName(Atom atom) {
			// Any other atom type, or null, gives string.Empty rather than throwing.
			return (atom as NameAtom) == null ? string.Empty : ((NameAtom)atom).Text;
		}

		/// <summary>
		/// Gets the String value from the Atom if it is a StringAtom.
		/// </summary>
		[Category("Settings")]
		[Description("Gets the String value from the Atom if it is a StringAtom.")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "atom")]
		public static string GetText(Atom atom) {
			return (atom as StringAtom) == null ? string.Empty : ((StringAtom)atom).Text;
		}

		/// <summary>
		/// Gets the Boolean value from the Atom if it is a BoolAtom.
		/// </summary>
		[Category("Settings")]
		[Description("Gets the Boolean value from the Atom if it is a BoolAtom.")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "atom")]
		public static bool GetBool(Atom atom) {
			// Any other atom type, or null, gives false.
			return (atom as BoolAtom) == null ? false : ((BoolAtom)atom).Truth;
		}
		
		/// <summary>
		/// Gets the Integer value from the Atom if it is a NumAtom.
		/// </summary>
		[Category("Settings")]
		[Description("Gets the Integer value from the Atom if it is a NumAtom.")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "atom")]
		public static int GetInt(Atom atom) {
			// Any other atom type, or null, gives 0, so 0 cannot be told apart from "not a
			// number".
			return (atom as NumAtom) == null ? 0 : ((NumAtom)atom).Num;
		}
		
		/// <summary>
		/// Gets the Double value from the Atom if it is a NumAtom.
		/// </summary>
		[Category("Settings")]
		[Description("Gets the Double value from the Atom if it is a NumAtom.")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "atom")]
		public static double GetDouble(Atom atom) {
			return (atom as NumAtom) == null ? 0.0 : ((NumAtom)atom).Real;
		}
		
		/// <summary>
		/// Gets the Object ID value from the Atom if it is a RefAtom.
		/// </summary>
		[Category("Settings")]
		[Description("Gets the Object ID value from the Atom if it is a RefAtom.")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "atom")]
		public static int GetID(Atom atom) {
			return (atom as RefAtom) == null ? 0 : ((RefAtom)atom).ID;
		}
		
		/// <summary>
		/// Gets the named entry from the Atom if it is a DictAtom.
		/// </summary>
		[Category("Settings")]
		[Description("Gets the named entry from the Atom if it is a DictAtom.")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "atom")]
		public static Atom GetItem(Atom atom, string key) {
			// Non-dictionaries, including null, give null.
			return atom is DictAtom ? ((DictAtom)atom)[key] : null;

		}

		/// <summary>
		/// Gets the indexed entry from the Atom if it is a DictAtom or ArrayAtom.
		/// </summary>
		[Category("Settings")]
		[Description("Gets the indexed entry from the Atom if it is a DictAtom or ArrayAtom.")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "atom")]
		public static Atom GetItem(Atom atom, int index) {
			if (atom is DictAtom) {
				// The position is mapped to a key first, so dictionary entries are read in the
				// dictionary's key order.
				string	 tmpKey = ((DictAtom)atom).KeyAt(index);
				return ((DictAtom)atom)[tmpKey];
			} 
			else if (atom is ArrayAtom) {
				return ((ArrayAtom)atom)[index];
			}
			return null;
		}

		/// <summary>
		/// Removes the named entry from the Atom if it is a DictAtom.
		/// </summary>
		[Category("Settings")]
		[Description("Removes the named entry from the Atom if it is a DictAtom.")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "atom")]
		public static void RemoveItem(Atom atom, string key) {
			if (atom is DictAtom) {
				((DictAtom)atom).Remove(key);
			}
		}

		/// <summary>
		/// Adds the named entry to the Atom if it is a DictAtom.
		/// </summary>
		[Category("Settings")]
		[Description("Adds the named entry to the Atom if it is a DictAtom.")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "atom")]
		public static Atom SetItem(Atom atom, string key, Atom val) {
			Atom	 tmpResult = null;
			if (atom is DictAtom) {
				((DictAtom)atom)[key] = val;
				// The entry is read back rather than returning val, because the stored item may be
				// a clone (see GetInsertable).
				tmpResult = ((DictAtom)atom)[key];
			}
			return tmpResult;
		}

		/// <summary>
		/// Add the indexed entry to the Atom if it is an ArrayAtom.
		/// </summary>
		[Category("Settings")]
		[Description("Add the indexed entry to the Atom if it is an ArrayAtom.")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "atom")]
		public static Atom SetItem(Atom atom, int index, Atom val) {
			Atom	 tmpResult = null;
			if (atom is ArrayAtom) {
				// A negative index means append rather than replace.
				if (index < 0) {
					index = ((ArrayAtom)atom).Add(val);
				}
				else {
					((ArrayAtom)atom)[index] = val;
				}
				tmpResult = ((ArrayAtom)atom)[index];
			}
			return tmpResult;
		}		
		#endregion
		#endregion
		
		#region IEquatable<Atom> & IComparable<Atom> & Overrides (not shown by intellisense/ApiDoc)

		/// <summary>
		/// Test whether the two Atoms are the same.
		/// </summary>
		[Category("Settings")]
		[Description("Test whether the two Atoms are the same.")]
		public bool Equals(Atom other) {
			// A null other is never equal. Otherwise the native values are compared, not the
			// wrapper objects.
			bool	 tmpResult = other != null && mAtom.ValueEquals(other.mAtom);
			GC.KeepAlive(this);
			GC.KeepAlive(other);
			return tmpResult;
		}
		
		/// <summary>
		/// Test whether the two Atoms are the same.
		/// </summary>
		[Category("Settings")]
		[Description("Test whether the two Atoms are the same.")]
		public override bool Equals(object obj) {
			return Equals(obj as Atom);
		}

		/// <summary>
		/// A hash code for the Atom.
		/// </summary>
		[Category("Settings")]
		[Description("A hash code for the Atom.")]
		public override int GetHashCode() {
			// The hash comes from the native value, so it agrees with Equals for atoms with equal
			// values.
			return XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.ValueHash, 0));
		}

		/// <summary>
		/// Compares the current object with another object of the same type.
		/// </summary>
		public int CompareTo(Atom other) {
			// A null other sorts first, so this atom compares as greater (1).
			int	 tmpResult = other == null ? 1 : mAtom.Compare(other.mAtom);
			GC.KeepAlive(this);
			GC.KeepAlive(other);
			return tmpResult;
		}

		/// <summary>
		/// Creates a deep copy of the current Atom.
		/// </summary>
		[Category("Settings")]
		[Description("Creates a deep copy of the current Atom.")]
		public Atom Clone() {
			// The native copy is deep, so changes to the clone never reach the source.
			NAtom	 tmpCopy = mAtom.get_PropAtom(AtomMethod.Copy, 0);
			GC.KeepAlive(this);
			return CreateFromIntPtr(tmpCopy);
		}

		/// <summary>
		/// The string representation of the Atom as it would appear in a PDF.
		/// </summary>
		[Category("Settings")]
		[Description("The string representation of the Atom as it would appear in a PDF.")]
		public override string ToString() {
			return XUtils.KeepAlive(this, mAtom.get_PropString(AtomMethod._ToString, 0));
		}
		#endregion

		#region IDisposable Members (not shown by Intellisense/ApiDoc)

		/// <summary>
		/// Dispose of the Atom.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the Atom.")]
		public void Dispose() {
			Dispose(true);
			// The finalizer is suppressed only after the native handle has been freed.
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// Dispose of the Atom.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the Atom.")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "mAtom")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", MessageId = "System.GC.SuppressFinalize(System.Object)")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		protected virtual void Dispose(bool disposing) {
			// The handle is reset after Delete so that a second Dispose, or the finalizer, does
			// not delete it twice.
			if (!mAtom.IsNull) {
				mAtom.Delete();
				mAtom = default(NAtom);
			}
			GC.KeepAlive(this);
		}
		#endregion
		#region Internal/private methods

		internal static Atom GetInsertable(Atom value) {
			if (value == null) {
				value = new NullAtom();
			}
			else {
				// An atom that is already part of another container is cloned. A detached atom is
				// inserted as it is.
				value = value.GetInsertable();
			}
			return value;
		}

		internal Atom GetInsertable() {
			Atom	 tmpResult = this;
			// A Detached value of 0 means the atom is attached somewhere, so a copy is stored
			// instead of the original.
			if (mAtom.get_PropInt32(AtomMethod.Detached, 0) == 0) {
				tmpResult = tmpResult.Clone();
			}
			GC.KeepAlive(this);
			return tmpResult;
		}
		#endregion
		#region IDisposable/ICloneable members (not shown by intellisense/apidoc)

		#region ICloneable Members
		object ICloneable.Clone() {
			return Clone();
		}
		#endregion
		#region IDisposable Members
		void IDisposable.Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion
		#endregion

		#region Friend static methods
		
		internal static Atom CreateFromIntPtr(NAtom inAtom) {
			return CreateFromIntPtr(inAtom, false, false);
		}
		
		/// <summary>
		/// The wrapper takes ownership of inAtom. Callers must not delete the handle afterwards.
		/// </summary>
		internal static Atom CreateFromIntPtr(NAtom inAtom, bool inAllowOperators, bool inAllowStreams) {
			Atom	tmpResult = null;
			switch (inAtom.Type) {
				case AtomType.Bool:
					tmpResult = new BoolAtom(inAtom);
					break;
				case AtomType.Num:
					tmpResult = new NumAtom(inAtom);
					break;
				case AtomType.String:
					tmpResult = new StringAtom(inAtom);
					break;
				case AtomType.Name:
					tmpResult = new NameAtom(inAtom);
					break;
				case AtomType.Array:
					tmpResult = new ArrayAtom(inAtom);
					break;
				case AtomType.Dict:
					tmpResult = new DictAtom(inAtom);
					break;
				case AtomType.Null:
					tmpResult = new NullAtom(inAtom);
					break;
				case AtomType.Ref:
					tmpResult = new RefAtom(inAtom);
					break;
				case AtomType.Stream:
					// A stream is exposed only as its dictionary. The dictionary handle is taken
					// first, then the stream handle is deleted, because no wrapper owns it.
					tmpResult = new DictAtom(inAtom.get_PropAtom(AtomMethod.Dict, 0));
					inAtom.Delete();
					break;
				default:
					break;
			}
			// Unknown types still get a wrapper, so the handle stays owned and freed and callers
			// never receive null.
			return tmpResult ?? (Atom)new NullAtom(inAtom);
		}
		#endregion


	}
}
