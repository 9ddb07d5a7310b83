/*
 * Wraps a native PDF atom handle in a managed object and maps each native atom type to the
 * matching managed subclass. Each instance owns the handle in mAtom. Values, hashes, comparisons,
 * copies and text are all read from that handle through property calls. Dispose or the finalizer
 * deletes the handle once and then leaves an empty handle behind. Native results become managed
 * objects through CreateFromIntPtr, which FromString and Clone both use. The static getters and
 * setters let callers read or change an atom of unknown type and give a default when the type does
 * not match. GC.KeepAlive follows native calls so the finalizer cannot delete the handle while a
 * call is still using it.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using WebAlvetor.ABCpdf14.Internal;
using J = WebAlvetor.ABCpdf14.Internal;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace WebAlvetor.ABCpdf12.Atoms
{
    /// <summary>
    /// Atom object from a PDF file.
    /// </summary>
    [Category("Component"), Description("A PDF atomic object comprising a basic chunk of PDF data.")]
	public abstract class Atom : ICloneable, IDisposable, IEquatable<Atom>, IComparable<Atom>
	{
        /// <summary>
        /// Native handle owned by this instance. After deletion it is replaced with an empty NAtom,
        /// and Dispose checks for that empty state so it never deletes twice.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal NAtom mAtom;

		/// <summary>
		/// Leaves mAtom as a default handle, so a subclass constructor such as BoolAtom() must
		/// create the native atom and assign it.
		/// </summary>
		internal Atom()
		{
		}

		/// <summary>
		/// Takes ownership of an existing native handle, so disposing this wrapper deletes that
		/// handle.
		/// </summary>
		internal Atom(NAtom inAtom)
		{
			mAtom = inAtom;
		}

		[Category("Settings"), Description("Atom destructor.")]
		~Atom()
		{
			// Runs only when Dispose was never called, because Dispose suppresses finalization.
			// The native handle is still released here.
			Dispose(false);
		}

        [Category("Settings"), Description("Create an appropriate type of Atom from a raw PDF string representation.")]
        static public Atom FromString(string value)
        {
            // The native parser decides the atom type, and CreateFromIntPtr picks the wrapper
            // class from it, so text that parses as a number comes back as a NumAtom.
            return Atom.CreateFromIntPtr(NAtom.NewFromString(value));
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal IntPtr UnwrappedAtom => XUtils.KeepAlive<IntPtr>(this, mAtom.UnwrappedAtom);

        internal static bool NativeSame(Atom v0, Atom v1)
        {
            // Two nulls count as the same, and a null against a non-null does not. Otherwise the
            // native layer compares the handles; this is the identity test behind
            // ComparisonType.Object, separate from the value test in Equals.
            bool ret = (v0 == null ? v1 == null : v1 != null && NAtom.NativeSame(v0.mAtom, v1.mAtom));
            GC.KeepAlive(v0);
            GC.KeepAlive(v1);
            return ret;
        }

        [Category("Settings"), Description("Gets the Name value from the Atom if it is a NameAtom.")]
        static public string GetName(Atom atom)
        {
            // Each static getter returns a default instead of throwing when the atom is null or of
            // another type: an empty string here and in GetText, false in GetBool, and 0 in
            // GetInt, GetDouble and GetID.
            if (!(atom is NameAtom)) return string.Empty;
            return ((NameAtom)atom).Text;
        }

        [Category("Settings"), Description("Gets the String value from the Atom if it is a StringAtom.")]
        static public string GetText(Atom atom)
        {
            if (!(atom is StringAtom)) return string.Empty;
            return ((StringAtom)atom).Text;
        }

        [Category("Settings"), Description("Gets the Boolean value from the Atom if it is a BoolAtom.")]
        static public bool GetBool(Atom atom)
        {
            if (!(atom is BoolAtom)) return false;
            return ((BoolAtom)atom).Truth;
        }

        [Category("Settings"), Description("Gets the Integer value from the Atom if it is a NumAtom.")]
        static public int GetInt(Atom atom)
        {
            if (!(atom is NumAtom)) return 0;
            return ((NumAtom)atom).Num;
        }

        [Category("Settings"), Description("Gets the Double value from the Atom if it is a NumAtom.")]
        static public double GetDouble(Atom atom)
        {
            if (!(atom is NumAtom)) return 0.0;
            return ((NumAtom)atom).Real;
        }

        [Category("Settings"), Description("Gets the Object ID value from the Atom if it is a RefAtom.")]
        static public int GetID(Atom atom)
        {
            if (!(atom is RefAtom)) return 0;
            return ((RefAtom)atom).ID;
        }

        [Category("Settings"), Description("Gets the named entry from the Atom if it is a DictAtom.")]
        static public Atom GetItem(Atom atom, string key)
        {
            // A null or non-dictionary atom yields null.
            if (!(atom is DictAtom)) return null;
            return ((DictAtom)atom)[key];
        }

        [Category("Settings"), Description("Gets the indexed entry from the Atom if it is a DictAtom or ArrayAtom.")]
        static public Atom GetItem(Atom atom, int index)
        {
            if (atom is DictAtom)
            {
                // Dictionary entries are reached by position through their key, so index 0 reads
                // whichever key KeyAt reports at position 0.
                string key = ((DictAtom)atom).KeyAt(index);
                return ((DictAtom)atom)[key];
            }
            else if (atom is ArrayAtom)
            {
                return ((ArrayAtom)atom)[index];
            }
            return null;
        }

        [Category("Settings"), Description("Removes the named entry from the Atom if it is a DictAtom.")]
        static public void RemoveItem(Atom atom, string key)
        {
            // Does nothing for a null or non-dictionary atom.
            if (!(atom is DictAtom)) return;
            ((DictAtom)atom).Remove(key);
        }

        [Category("Settings"), Description("Adds the named entry to the Atom if it is a DictAtom.")]
        static public Atom SetItem(Atom atom, string key, Atom val)
        {
            // The result is the entry read back after the store rather than val itself. It stays
            // null when atom is not a dictionary.
            Atom ret = null;
            if (atom is DictAtom)
            {
                ((DictAtom)atom)[key] = val;
                ret = ((DictAtom)atom)[key];
            }
            return ret;
        }

        [Category("Settings"), Description("Add the indexed entry to the Atom if it is an ArrayAtom.")]
        static public Atom SetItem(Atom atom, int index, Atom val)
        {
            // As in the dictionary overload, the return value is read back from the array, and a
            // non-array gives null.
            Atom ret = null;
            if (atom is ArrayAtom)
            {
                // A negative index appends, and the read below uses the index of the appended entry.
                if (index < 0) index = ((ArrayAtom)atom).Add(val);
                else ((ArrayAtom)atom)[index] = val;
                ret = ((ArrayAtom)atom)[index];
            }
            return ret;
        }

		// IEquatable<Atom>

        [Category("Settings"), Description("Test whether the two Atoms are the same.")]
		public bool Equals(Atom other)
		{
			// The native layer compares values. Both atoms stay alive until it returns, so neither
			// handle can be finalized mid-call.
			bool ret = ((other != null) && mAtom.ValueEquals(other.mAtom));
			GC.KeepAlive(this);
			GC.KeepAlive(other);
			return ret;
		}

        // object

        [Category("Settings"), Description("Test whether the two Atoms are the same.")]
        public override bool Equals(object obj)
        {
            // A non-Atom object becomes null through the as cast and so compares unequal.
            return this.Equals(obj as Atom);
        }

        [Category("Settings"), Description("Test whether the two Atoms are the same.")]
        public bool Equals(Atom other, ComparisonType type)
        {
            // Each flag set in type adds one test: Object requires NativeSame and Atom requires
            // value equality. With neither flag set, any non-null other returns true; with both
            // set, both tests must pass.
            if (other == null) return false;
            if ((type & ComparisonType.Object) == ComparisonType.Object && !NativeSame(this, other)) return false;
            if ((type & ComparisonType.Atom) == ComparisonType.Atom && !Equals(other)) return false;
            return true;
        }

        [Category("Settings"), Description("A hash code for the Atom.")]
		public override int GetHashCode()
		{
			// Uses the native value hash, in line with Equals(Atom) comparing values.
			return XUtils.KeepAlive<int>(this, mAtom.get_PropInt32(AtomMethod.ValueHash, 0));
		}

        [Category("Settings"), Description("A hash code derived from this Atom.")]
        public int GetHashCode(ComparisonType type)
        {
            // Atom alone returns exactly GetHashCode(). Other flag sets start at 17 and fold in
            // the object hash, then the value hash, for each flag present. So Object|Atom gives a
            // different number from Atom alone, and no flags gives 17.
            if (type == ComparisonType.Atom) return GetHashCode();
            int ret = 17;
            ret = (type & ComparisonType.Object) == ComparisonType.Object ? Utilities.CombineHash(ret, XUtils.KeepAlive<int>(this, mAtom.get_PropInt32(AtomMethod.Hash, 0))) : ret;
            ret = (type & ComparisonType.Atom) == ComparisonType.Atom ? Utilities.CombineHash(ret, XUtils.KeepAlive<int>(this, mAtom.get_PropInt32(AtomMethod.ValueHash, 0))) : ret;
            return ret;
        }

		// IComparable<Atom>

        public int CompareTo(Atom other)
        {
            // A null other gives 1, so this atom sorts after null. Otherwise the native comparison
            // sets the order.
            int ret = (other == null ? 1 : mAtom.Compare(other.mAtom));
            GC.KeepAlive(this);
            GC.KeepAlive(other);
            return ret;
        }

        [Category("Settings"), Description("Creates a deep copy of the current Atom.")]
        public Atom Clone()
        {
			// The copy is a new native handle that the returned wrapper owns; this atom is left as
			// it was.
			NAtom ret = mAtom.get_PropAtom(AtomMethod.Copy, 0);
            GC.KeepAlive(this);
            return Atom.CreateFromIntPtr(ret);
        }

        [Category("Settings"), Description("The string representation of the Atom as it would appear in a PDF.")]
        public override string ToString()
        {
            return XUtils.KeepAlive<string>(this, mAtom.get_PropString(AtomMethod._ToString, 0));
        }

        [Category("Settings"), Description("The string representation of the Atom as it would appear in a PDF.")]
        public virtual string ToString(string format)
        {
            return XUtils.KeepAlive<string>(this, mAtom.get_PropString(AtomMethod._ToString, 0));
        }

        [Category("Settings"), Description("The byte array representation of the Atom as it would appear in a PDF.")]
        public byte[] GetData()
        {
            return XUtils.KeepAlive<byte[]>(this, ObjectUtils.GetPropData(mAtom, AtomMethod.PdfData, 0, 0, 0));
        }

		// IDisposable

        [Category("Settings"), Description("Dispose of the Atom.")]
		public void Dispose()
		{
			// Suppressing finalization after disposal stops the finalizer from running Dispose a
			// second time.
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		
        [Category("Settings"), Description("Dispose of the Atom.")]
		protected virtual void Dispose(bool disposing)
		{
			// Deleting once and swapping in an empty handle makes repeated Dispose calls, and any
			// later finalizer, do nothing.
			if (!mAtom.IsNull)
			{
				mAtom.Delete();
				mAtom = new NAtom();
			}

            // Keeps this instance reachable until the delete has finished.
            GC.KeepAlive(this);
		}

        internal static Atom GetInsertable(Atom value)
        {
            // A null value becomes a fresh NullAtom, so callers always get an atom to insert.
            if (value == null)
            {
                value = new NullAtom();
            }
            else
            {
                value = value.GetInsertable();
            }
            return value;
        }

        internal Atom GetInsertable()
        {
            Atom ret = this;
            // An atom the native layer does not report as detached is cloned, so the result is a
            // separate instance. A detached atom is returned unchanged.
            if (mAtom.get_PropInt32(AtomMethod.Detached, 0) == 0)
            {
                // forces a copy
                ret = ret.Clone();
            }
            GC.KeepAlive(this);
            return ret;
        }

		// ICloneable

		object ICloneable.Clone()
		{
			// Same deep copy as the public Clone, typed as object for ICloneable.
			return Clone();
		}

		// IDisposable

		void IDisposable.Dispose()
		{
			// Same steps as the public Dispose.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

        internal static Atom CreateFromIntPtr(NAtom inAtom)
        {
            // Operators are not allowed here, so an Op atom comes back as a NullAtom.
            return CreateFromIntPtr(inAtom, false, false);
        }
		internal static Atom CreateFromIntPtr(NAtom inAtom, bool inAllowOperators, bool inAllowStreams)
		{
			Atom ret = null;

			// Each native type maps to one wrapper class, which takes ownership of inAtom.
			switch (inAtom.Type)
			{
				case AtomType.Bool:
                    ret = new BoolAtom(inAtom);
					break;
				case AtomType.Num:
                    ret = new NumAtom(inAtom);
					break;
				case AtomType.String:
                    ret = new StringAtom(inAtom);
					break;
				case AtomType.Name:
                    ret = new NameAtom(inAtom);
					break;
				case AtomType.Array:
                    ret = new ArrayAtom(inAtom);
					break;
				case AtomType.Dict:
                    ret = new DictAtom(inAtom);
					break;
				case AtomType.Null:
                    ret = new NullAtom(inAtom);
					break;
				case AtomType.Ref:
                    ret = new RefAtom(inAtom);
					break;
				case AtomType.Stream:
					// A stream is reduced to its dictionary. The dictionary handle is wrapped, and
					// the stream handle is deleted, leaving the new DictAtom as the owner of what
					// is returned.
					ret = new DictAtom(inAtom.get_PropAtom(AtomMethod.Dict, 0));
					inAtom.Delete();
					break;
				case AtomType.Op:
					// With operators disallowed this stays null and falls through to the NullAtom
					// below.
					ret = inAllowOperators ? new OpAtom(inAtom) : null;
					break;
			}

			// Disallowed operators and any type without a case end here. The NullAtom wraps the
			// original handle, so that handle is still owned and later deleted.
			if (ret == null)
			{
				return new NullAtom(inAtom);
			}
			return ret;
		}
    }
}
