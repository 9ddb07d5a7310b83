/*
 * Presents a native array atom as a mutable .NET list of Atom wrappers, through both IList<Atom>
 * and the non-generic IList. Each read and write is a property-style call on the NAtom handle
 * keyed by an AtomMethod, so no elements are cached here and each element read builds its wrapper
 * through CreateFromIntPtr. Besides Atoms, typed indexers and Add overloads read and write int,
 * double and string elements directly. The typed getters return a caller-supplied default when the
 * native side returns its sentinel. The enumerator walks the list by index and throws if the
 * length changes during iteration.
 */
namespace WebAlvetor.ABCpdf7.Atoms {
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14;

    ///<summary>An Atom containing an array of other Atoms.</summary>
    [Description("An Atom containing an array of other Atoms."), Category("Component")]
    public sealed class ArrayAtom : Atom, IList<Atom>, IList {
        /// <summary>
        /// Wraps a native atom supplied by the caller; no type check is made here.
        /// </summary>
        internal ArrayAtom(NAtom inAtom) : base(inAtom) { }

        /// <summary>ArrayAtom constructor.</summary>
        [Description("ArrayAtom constructor."), Category("Settings")]
        public ArrayAtom() {
            // Creates a new native atom of array type and stores it in the inherited mAtom field.
            mAtom = NAtom.NewFromType(AtomType.Array);
        }

        #region IList<Atom> Members

        /// <summary>The number of Atoms in the array.</summary>
        [Description("The number of Atoms in the array."), Category("Settings")]
        public int Count {
            // Reads the length from the native atom on each call rather than caching it.
            get { return XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)); }
        }

        /// <summary>Copies the Atoms into an array.</summary>
        [Description("Copies the Atoms into an array."), Category("Settings")]
        public void CopyTo(Atom[] array, int index) {
            // Copies the live elements one by one through the indexer, starting at array[index].
            // For a 3-element list and index 2, the destination slots are 2, 3 and 4.
            int total = this.Count;
            for (int i = 0; i < total; i++) {
                array.SetValue(this[i], index);
                index++;
            }
        }

        /// <summary>Gets or sets the Atom at the specified index.</summary>
        [Description("Gets or sets the Atom at the specified index."), Category("Settings")]
        public Atom this[int index] {
            get {
                NAtom inAtom = mAtom.get_PropAtom(AtomMethod.Item, index);
                System.GC.KeepAlive(this);
                // The native lookup returns a null handle for a position it cannot serve, and that
                // becomes an ArgumentOutOfRangeException. No local range check is made on reads.
                if (inAtom.IsNull)
                    throw new ArgumentOutOfRangeException(am.bkj(1512673103));
                return CreateFromIntPtr(inAtom);
            }
            set {
                // Writes check 0 <= index < Count locally before touching the native atom. An
                // index equal to Count is rejected here, unlike in Insert.
                if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0))
                    throw new ArgumentOutOfRangeException(am.bkj(1512673114));
                // The value is swapped for whatever GetInsertable returns, and that atom's handle
                // is the one stored.
                value = GetInsertable(value);
                mAtom.set_PropAtom(AtomMethod.Item, index, value.mAtom);
                System.GC.KeepAlive(this);
                // The value is kept alive too, since its native handle was just passed in.
                System.GC.KeepAlive(value);
            }
        }

        /// <summary>Gets or sets the integer at the specified index.</summary>
        [Description("Gets or sets the integer at the specified index."), Category("Settings")]
        public int this[int index, int def] {
            get {
                int i = mAtom.get_PropInt32(AtomMethod.Integers, index);
                System.GC.KeepAlive(this);
                // The def argument selects this overload and serves as the fallback. When the
                // native read yields int.MinValue, def is returned, so a stored int.MinValue also
                // comes back as def.
                return (i == int.MinValue) ? def : i;
            }
            set {
                // The setter ignores def and checks index against the live Count. With 4 elements,
                // for example, only 0 to 3 are accepted.
                if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0))
                    throw new ArgumentOutOfRangeException(am.bkj(1512673105));
                mAtom.set_PropInt32(AtomMethod.Integers, index, value);
                System.GC.KeepAlive(this);
            }
        }

        /// <summary>Gets or sets the double at the specified index.</summary>
        [Description("Gets or sets the double at the specified index."), Category("Settings")]
        public double this[int index, double def] {
            get {
                double d = mAtom.get_PropDouble(AtomMethod.Doubles, index);
                System.GC.KeepAlive(this);
                // A double.MaxValue from the native read is replaced by def, so a stored
                // double.MaxValue also reads back as def.
                return (d == double.MaxValue) ? def : d;
            }
            set {
                if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0))
                    throw new ArgumentOutOfRangeException(am.bkj(1512673068));
                mAtom.set_PropDouble(AtomMethod.Doubles, index, value);
                System.GC.KeepAlive(this);
            }
        }

        /// <summary>Gets or sets the string at the specified index.</summary>
        [Description("Gets or sets the string at the specified index."), Category("Settings")]
        public string this[int index, string def] {
            get {
                string s = mAtom.get_PropString(AtomMethod.Strings, index);
                System.GC.KeepAlive(this);
                // A returned string of exactly two U+0001 characters is treated as the sentinel
                // and yields def; any other string is returned as is.
                return ("\x0001\x0001" == s) ? def : s;
            }
            set {
                if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0))
                    throw new ArgumentOutOfRangeException(am.bkj(1512673083));
                mAtom.set_PropString(AtomMethod.Strings, index, value);
                System.GC.KeepAlive(this);
            }
        }

        /// <summary>Add an Atom to the end of the array.</summary>
        [Description("Add an Atom to the end of the array."), Category("Settings")]
        public int Add(Atom value) {
            // The inserted value is the GetInsertable result, appended through AtomMethod.Append.
            value = GetInsertable(value);
            mAtom.set_PropAtom(AtomMethod.Append, 0, value.mAtom);
            System.GC.KeepAlive(this);
            System.GC.KeepAlive(value);
            // Count is read after the append, so the returned index is the new last position. For
            // example, it returns 3 when the list grew from 3 to 4.
            return this.Count - 1;
        }

        /// <summary>Add an integer to the end of the array.</summary>
        [Description("Add an integer to the end of the array."), Category("Settings")]
        public int Add(int value) {
            // int.MaxValue is passed as the position, with no range check, and the reported index
            // is Count - 1 as in the Atom overload.
            mAtom.set_PropInt32(AtomMethod.Integers, 0x7FFFFFFF, value);
            System.GC.KeepAlive(this);
            return this.Count - 1;
        }

        /// <summary>Add a double to the end of the array.</summary>
        [Description("Add a double to the end of the array."), Category("Settings")]
        public int Add(double value) {
            // Same pattern as the int overload, through AtomMethod.Doubles.
            mAtom.set_PropDouble(AtomMethod.Doubles, 0x7FFFFFFF, value);
            System.GC.KeepAlive(this);
            return this.Count - 1;
        }

        /// <summary>Add a string to the end of the array.</summary>
        [Description("Add a string to the end of the array."), Category("Settings")]
        public int Add(string value) {
            // Strings follow the same pattern; no null check is made before the native call.
            mAtom.set_PropString(AtomMethod.Strings, 0x7FFFFFFF, value);
            System.GC.KeepAlive(this);
            return this.Count - 1;
        }

        /// <summary>Removes all Atoms from the array.</summary>
        [Description("Removes all Atoms from the array."), Category("Settings")]
        public void Clear() {
            // The clear happens as a side effect of this read, and the returned value is
            // discarded.
            mAtom.get_PropInt32(AtomMethod.ArrayClear, 0);
            System.GC.KeepAlive(this);
        }

        /// <summary>Determines whether the array contains a specific Atom.</summary>
        [Description("Determines whether the array contains a specific Atom."), Category("Settings")]
        public bool Contains(Atom value) {
            // Equality comes from IndexOf, so it follows Atom.Equals rather than reference
            // identity.
            return IndexOf(value) >= 0;
        }

        /// <summary>Determines the index of a specific Atom.</summary>
        [Description("Determines the index of a specific Atom."), Category("Settings")]
        public int IndexOf(Atom value) {
            // A null value is never searched for and yields -1.
            if (value != null) {
                int total = this.Count;
                for (int i = 0; i < total; i++) {
                    // This is a linear scan that builds a wrapper per element and compares it with
                    // Atom.Equals. The first match wins, so duplicates report their lowest index.
                    if (this[i].Equals(value))
                        return i;
                }
            }
            return -1;
        }

        /// <summary>Inserts an Atom into the array at the specified position.</summary>
        [Description("Inserts an Atom into the array at the specified position."), Category("Settings")]
        public void Insert(int index, Atom value) {
            // Unlike the indexer setter, index == Count is accepted and inserts at the end. With 3
            // elements, for example, 0 to 3 are valid.
            if (index < 0 || index > mAtom.get_PropInt32(AtomMethod.ArrayCount, 0))
                throw new System.ArgumentOutOfRangeException(am.bkj(1512673078));
            value = GetInsertable(value);
            mAtom.set_PropAtom(AtomMethod.Insert, index, value.mAtom);
            System.GC.KeepAlive(this);
            System.GC.KeepAlive(value);
        }

        /// <summary>Removes an Atom from the array.</summary>
        [Description("Removes an Atom from the array."), Category("Settings")]
        public bool Remove(Atom value) {
            // Only the first element equal to value is removed; later duplicates stay.
            int i = IndexOf(value);
            if (i >= 0) {
                RemoveAt(i);
                return true;
            }
            return false;
        }

        /// <summary>Removes an Atom at a specified position from the array.</summary>
        [Description("Removes an Atom at a specified position from the array."), Category("Settings")]
        public void RemoveAt(int index) {
            int res = mAtom.get_PropInt32(AtomMethod.RemoveAt, index);
            System.GC.KeepAlive(this);
            // There is no local range check. The native call reports 0 when it could not remove at
            // index, and that becomes an ArgumentOutOfRangeException.
            if (res == 0)
                throw new System.ArgumentOutOfRangeException(am.bkj(1512673037));
        }

        /// <summary>Gets an enumerator for the Collection.</summary>
        [Description("Gets an enumerator for the Collection."), Category("Settings")]
        public IEnumerator<Atom> GetEnumerator() {
            // The enumerator captures the current Count, so adding or removing elements
            // mid-iteration makes MoveNext throw.
            return new ArrayAtomEnumerator(this);
        }

        /// <summary>
        /// Both read-only flags are false because elements can be added, inserted and removed.
        /// </summary>
        bool System.Collections.Generic.ICollection<Atom>.IsReadOnly { get { return false; } }
        /// <summary>
        /// The index returned by the public Add is discarded here.
        /// </summary>
        void System.Collections.Generic.ICollection<Atom>.Add(Atom value) { Add(value); }

        #endregion

        #region IList Members

        bool System.Collections.IList.IsFixedSize { get { return false; } }
        bool System.Collections.IList.IsReadOnly { get { return false; } }
        object System.Collections.IList.this[int index] {
            get {
                return this[index];
            }
            set {
                // A non-Atom value fails the cast with InvalidCastException before any native
                // call.
                this[index] = (Atom) value;
            }
        }
        int System.Collections.IList.Add(object value) { return Add((Atom) value); }
        bool System.Collections.IList.Contains(object value) {
            // standard behaviour
            if (value != null && !(value is Atom))
                return false;
            // A null value reaches IndexOf, which returns -1, so Contains(null) is false.
            return Contains((Atom) value);
        }
        int System.Collections.IList.IndexOf(object value) {
            // standard behaviour
            if (value != null && !(value is Atom))
                return -1;
            return IndexOf((Atom) value);
        }
        void System.Collections.IList.Insert(int index, object value) { Insert(index, (Atom) value); }
        /// <summary>
        /// Non-Atom values are ignored without error. Null goes to Remove, which finds nothing and
        /// returns.
        /// </summary>
        void System.Collections.IList.Remove(object value) {
            // standard behaviour
            if (value == null || value is Atom)
                Remove((Atom) value);
        }

        bool System.Collections.ICollection.IsSynchronized { get { return false; } }
        /// <summary>
        /// SyncRoot is the list itself; no locking is done inside this class.
        /// </summary>
        object System.Collections.ICollection.SyncRoot { get { return this; } }
        void System.Collections.ICollection.CopyTo(System.Array array, int index) {
            int total = this.Count;
            for (int i = 0; i < total; i++) {
                // Array.SetValue checks the destination element type at run time, so an array that
                // cannot hold Atom throws on the first copy.
                array.SetValue(this[i], index);
                index++;
            }
        }

        #endregion
        
        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }

        #endregion
    }

    /// <summary>
    /// Index-based enumerator that reads elements through the list's indexer, so each step makes a
    /// native call.
    /// </summary>
    internal sealed class ArrayAtomEnumerator : IEnumerator<Atom> {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] ArrayAtom collection;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] int index;
        /// <summary>
        /// Length at creation, compared with the live Count on every MoveNext.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] int count;
        /// <summary>
        /// Null before the first MoveNext, after Reset and once the end is passed; Current throws
        /// while it is null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] Atom current;

        public ArrayAtomEnumerator(ArrayAtom col) {
            collection = col;
            index = -1;
            count = collection.Count;
            current = null;
        }

        #region IEnumerator<Atom> Members

        /// <summary>
        /// Holds no native resource, so disposal has nothing to release.
        /// </summary>
        void System.IDisposable.Dispose() { }

        public Atom Current {
            get {
                if (current == null)
                    throw new InvalidOperationException();
                return current;
            }
        }

        #endregion

        #region IEnumerator Members

        object System.Collections.IEnumerator.Current { get { return Current; } }

        /// <summary>
        /// Moves to the next entry in the collection.
        /// </summary>
        /// <returns>True if the end of the collection was not reached, otherwise false.
        /// </returns>
        /// <exception cref="InvalidOperationException">This exception is thrown if
        /// something changes the number of the entries in the collection after the
        /// creation of this enumerator.</exception>
        public bool MoveNext() {
            index++;
            // The current element is cleared first, so Current throws if this step throws or runs
            // past the end.
            current = null;

            // Only a change in length is detected. Replacing an element through the indexer keeps
            // Count the same and goes unnoticed.
            if (count != collection.Count)
                throw new InvalidOperationException();

            // With a count of 2, calls return true, true and then false. Further calls keep
            // returning false as index grows.
            if (index < 0 || index >= count)
                return false;

            current = collection[index];
            return true;
        }

        /// <summary>
        /// Resets the enumerator to the start of the collection.
        /// </summary>
        public void Reset() {
            // Reset rewinds the position but keeps the count captured at creation. If the length
            // has changed since then, the next MoveNext still throws.
            index = -1;
            current = null;
        }

        #endregion
    }
}
