using System;
using System.ComponentModel;
using System.Diagnostics;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf11.Atoms
{
    /// <summary>A PDF atomic object comprising a basic chunk of PDF data.</summary>
    [Category("Component")]
    [Description("A PDF atomic object comprising a basic chunk of PDF data.")]
    public abstract class Atom : ICloneable, IDisposable, IEquatable<Atom>, IComparable<Atom>
    {
        /// <summary>
        /// Native handle owned by this wrapper; after Dispose it is replaced with an empty handle,
        /// never left dangling.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal NAtom mAtom;

        internal Atom () : base ()
        {
        }

        internal Atom (NAtom inAtom) : base ()
        {
            mAtom = inAtom;
        }

        /// <summary>Atom destructor.</summary>
        [Category("Settings")]
        [Description("Atom destructor.")]
        ~Atom ()
        {
            // The finalizer deletes the native handle too, so wrappers that are never disposed
            // still release it.
            Dispose(false);
        }

        #region Static Methods
        
        /// <summary>Create an appropriate type of Atom from a raw PDF string representation.</summary>
        [Category("Settings")]
        [Description("Create an appropriate type of Atom from a raw PDF string representation.")]
        public static Atom FromString(String value)
        {
            return CreateFromIntPtr(NAtom.NewFromString(value));
        }
        
        #endregion

        #region Properties

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal IntPtr UnwrappedAtom
        {
            get { return XUtils.KeepAlive(this, mAtom.UnwrappedAtom); }
        }
        
        internal static Boolean NativeSame(Atom v0, Atom v1)
        {            
            // Compares native object identity, not value; two nulls count as the same.
            Boolean same = v0 == null ? v1 == null : v1 != null && NAtom.NativeSame(v0.mAtom, v1.mAtom);
            GC.KeepAlive(v0);
            GC.KeepAlive(v1);
            return same;            
        }
        
        #endregion

        #region Static, Failsafes

        ///<summary>Gets the Name value from the Atom if it is a NameAtom.</summary>
        [Category("Settings")]
        [Description("Gets the Name value from the Atom if it is a NameAtom.")]
        public static String GetName(Atom atom)
        {
            // Any non-NameAtom, including null, yields an empty string instead of throwing.
            if (!(atom is NameAtom)) return String.Empty;
            return ((NameAtom)atom).Text;
        }

        /// <summary>Gets the String value from the Atom if it is a StringAtom.</summary>
        [Category("Settings")]
        [Description("Gets the String value from the Atom if it is a StringAtom.")]
        public static String GetText(Atom atom)
        {
            if (!(atom is StringAtom)) return String.Empty;
            return ((StringAtom)atom).Text;
        }

        /// <summary>Gets the Boolean value from the Atom if it is a BoolAtom.</summary>
        [Category("Settings")]
        [Description("Gets the Boolean value from the Atom if it is a BoolAtom.")]
        public static Boolean GetBool(Atom atom)
        {
            if (!(atom is BoolAtom)) return false;
            return ((BoolAtom)atom).Truth;
        }

        /// <summary>Gets the Integer value from the Atom if it is a NumAtom.</summary>
        [Category("Settings")]
        [Description("Gets the Integer value from the Atom if it is a NumAtom.")]
        public static Int32 GetInt(Atom atom)
        {
            if (!(atom is NumAtom)) return 0;
            return ((NumAtom)atom).Num;
        }

        /// <summary>Gets the Double value from the Atom if it is a NumAtom.</summary>
        [Category("Settings")]
        [Description("Gets the Double value from the Atom if it is a NumAtom.")]
        public static Double GetDouble(Atom atom)
        {
            if (!(atom is NumAtom)) return 0.0;
            return ((NumAtom)atom).Real;
        }

        /// <summary>Gets the Object ID value from the Atom if it is a RefAtom.</summary>
        [Category("Settings")]
        [Description("Gets the Object ID value from the Atom if it is a RefAtom.")]
        public static Int32 GetID(Atom atom)
        {
            if (!(atom is RefAtom)) return 0;
            return ((RefAtom)atom).ID;
        }

        /// <summary>Gets the named entry from the Atom if it is a DictAtom.</summary>
        [Category("Settings")]
        [Description("Gets the named entry from the Atom if it is a DictAtom.")]
        public static Atom GetItem(Atom atom, String key)
        {
            if (!(atom is DictAtom)) return null;
            return ((DictAtom)atom)[key];
        }

        /// <summary>Gets the indexed entry from the Atom if it is a DictAtom or ArrayAtom.</summary>
        [Category("Settings")]
        [Description("Gets the indexed entry from the Atom if it is a DictAtom or ArrayAtom.")]
        public static Atom GetItem(Atom atom, Int32 index)
        {
            if (atom is DictAtom)
            {
                // For a dictionary the index selects a key by position, and the lookup is then by
                // that key.
                String key = ((DictAtom)atom).KeyAt(index);
                return ((DictAtom)atom)[key];
            }
            else if (atom is ArrayAtom) return ((ArrayAtom)atom)[index];
            return null;
        }

        /// <summary>Removes the named entry from the Atom if it is a DictAtom.</summary>
        [Category("Settings")]
        [Description("Removes the named entry from the Atom if it is a DictAtom.")]
        public static void RemoveItem(Atom atom, String key)
        {
            if (atom is DictAtom) ((DictAtom)atom).Remove(key);
        }

        /// <summary>Adds the named entry to the Atom if it is a DictAtom.</summary>
        [Category("Settings")]
        [Description("Adds the named entry to the Atom if it is a DictAtom.")]
        public static Atom SetItem(Atom atom, String key, Atom val)
        {
            Atom temp = null;
            // Reads the entry back because the stored atom may be a clone or a NullAtom rather
            // than val.
            if (atom is DictAtom) { ((DictAtom)atom)[key] = val; temp = ((DictAtom)atom)[key]; }
            return temp;
        }

        /// <summary>Add the indexed entry to the Atom if it is an ArrayAtom.</summary>
        [Category("Settings")]
        [Description("Add the indexed entry to the Atom if it is an ArrayAtom.")]
        public static Atom SetItem(Atom atom, Int32 index, Atom val)
        {
            Atom temp = null;
            if (atom is ArrayAtom)
            {
                // A negative index appends, and the read-back below uses the index of the appended
                // entry.
                if (index < 0) { ((ArrayAtom)atom).Add(val); index = ((ArrayAtom)atom).Count - 1; }
                else ((ArrayAtom)atom)[index] = val;
                temp = ((ArrayAtom)atom)[index];
            }
            return temp;
        }

        #endregion

        #region Methods

        /// <summary>Test whether the two Atoms are the same.</summary>
        [Category("Settings")]
        [Description("Test whether the two Atoms are the same.")]
        public Boolean Equals(Atom other)
        {
            // Value equality, done natively; use NativeSame for identity.
            Boolean equals = other != null && (mAtom.ValueEquals(other.mAtom));
            GC.KeepAlive(this);
            GC.KeepAlive(other);
            return equals;
        }
        
        /// <summary>Test whether the two Atoms are the same.</summary>
        [Category("Settings")]
        [Description("Test whether the two Atoms are the same.")]
        public override Boolean Equals(Object obj)
        {
            return Equals(obj as Atom);
        }

        /// <summary>Test whether the two Atoms are the same.</summary>
        [Category("Settings")]
        [Description("Test whether the two Atoms are the same.")]
        public Boolean Equals(Atom other, ComparisonType type)
        {
            if (other == null) return false;
            // ComparisonType is treated as flags; every requested kind must match.
            if ((type & ComparisonType.Object) == ComparisonType.Object && !NativeSame(this, other)) return false;
            if ((type & ComparisonType.Atom) == ComparisonType.Atom && !Equals(other)) return false;
            return true;
        }

        /// <summary>A hash code for the Atom.</summary>
        [Category("Settings")]
        [Description("A hash code for the Atom.")]
        public override Int32 GetHashCode()
        {
            return XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.ValueHash, IntPtr.Zero));
        }

        /// <summary>A hash code derived from this Atom.</summary>
        [Category("Settings")]
        [Description("A hash code derived from this Atom.")]
        public Int32 GetHashCode(ComparisonType type)
        {
            // An exact Atom type gives the plain value hash so it agrees with Equals(Object).
            if (type == ComparisonType.Atom) return GetHashCode();

            const Int32 seed = 17;
            int hash = seed;

            // Seed 17 is combined with the identity hash and then the value hash, each only when
            // its flag is set.
            if ((type & ComparisonType.Object) == ComparisonType.Object) hash = Utilities.CombineHash(hash, XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.Hash, IntPtr.Zero)));
            if ((type & ComparisonType.Atom) == ComparisonType.Atom) hash = Utilities.CombineHash(hash, XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.ValueHash, IntPtr.Zero)));

            return hash;
        }

        /// <summary>Used internally.</summary>
        public Int32 CompareTo(Atom other)
        {
            // A null other sorts before this atom.
            int num = other == null ? 1 : mAtom.Compare(other.mAtom);
            GC.KeepAlive(this);
            GC.KeepAlive(other);

            return num;            
        }

        /// <summary>Creates a deep copy of the current Atom.</summary>
        [Category("Settings")]
        [Description("Creates a deep copy of the current Atom.")]
        public Atom Clone()
        {
            // The copy is a new native handle owned by the returned wrapper.
            NAtom native = mAtom.get_PropAtom(AtomMethod.Copy, IntPtr.Zero);
            GC.KeepAlive(this);
            return CreateFromIntPtr(native);
        }

        /// <summary>The string representation of the Atom as it would appear in a PDF.</summary>
        [Category("Settings")]
        [Description("The string representation of the Atom as it would appear in a PDF.")]
        public override String ToString()
        {
            return XUtils.KeepAlive(this, mAtom.get_PropString(AtomMethod._ToString, IntPtr.Zero));
        }

        /// <summary>The byte array representation of the Atom as it would appear in a PDF.</summary>
        [Category("Settings")]
        [Description("The byte array representation of the Atom as it would appear in a PDF.")]
        public Byte[] GetData()
        {
            return XUtils.KeepAlive(this, ObjectUtils.GetPropData(mAtom, AtomMethod.PdfData, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero));
        }
        
        /// <summary>Dispose of the Atom.</summary>
        [Category("Settings")]
        [Description("Dispose of the Atom.")]
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        /// <summary>Dispose of the Atom.</summary>
        [Category("Settings")]
        [Description("Dispose of the Atom.")]
        protected virtual void Dispose(Boolean disposing)
        {
            // The null check makes repeated Dispose calls and a finalizer after Dispose harmless.
            if (!mAtom.IsNull) {
                mAtom.Delete();
                mAtom = new NAtom();
            }
            GC.KeepAlive(this);
        }

        internal static Atom GetInsertable(Atom value)
        {
            // The cast to Object forces a reference null check even if equality operators are
            // overloaded.
            if ((Object)value == null) value = new NullAtom();
            else value = value.GetInsertable();
            return value;
        }
        
        internal Atom GetInsertable()
        {
            Atom atom = this;
            // An atom not reported as detached, for example one already inside another container,
            // is cloned so one native node is never shared by two parents.
            if (mAtom.get_PropInt32(AtomMethod.Detached, IntPtr.Zero) == 0) atom = atom.Clone();
            GC.KeepAlive(this);
            return atom;
        }

        Object ICloneable.Clone()
        {
            return Clone();
        }

        void IDisposable.Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        #endregion

        internal static Atom CreateFromIntPtr (NAtom inAtom)
        {
            return CreateFromIntPtr(inAtom, false, false);
        }
            
        internal static Atom CreateFromIntPtr (NAtom inAtom, Boolean inAllowOperators, Boolean inAllowStreams)
        {
            Atom atom = null;
            switch (inAtom.Type) {
                case AtomType.Bool : atom = new BoolAtom(inAtom); break;
                case AtomType.Num : atom = new NumAtom(inAtom); break;
                case AtomType.String : atom = new StringAtom(inAtom); break;
                case AtomType.Name : atom = new NameAtom(inAtom); break;
                case AtomType.Array : atom = new ArrayAtom(inAtom); break;
                case AtomType.Dict : atom = new DictAtom(inAtom); break;
                case AtomType.Null : atom = new NullAtom(inAtom); break;
                case AtomType.Ref : atom = new RefAtom(inAtom); break;
                // A stream is exposed only through its dictionary; the stream handle is deleted
                // here after the dictionary is taken from it.
                case AtomType.Stream : atom = new DictAtom(inAtom.get_PropAtom(AtomMethod.Dict, IntPtr.Zero)); inAtom.Delete(); break;
                case AtomType.Op : atom = inAllowOperators ? new OpAtom(inAtom) : null; break;
            }
            // Unknown types, and operators when not allowed, become a NullAtom wrapping the
            // original handle, so a non-null result is always returned.
            if (atom == null) atom = new NullAtom(inAtom);
            return atom;
        }
    }
}
