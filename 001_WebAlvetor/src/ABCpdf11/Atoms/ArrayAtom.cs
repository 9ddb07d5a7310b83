/*
 * ArrayAtom presents a native PDF array handle, held in mAtom, as a mutable .NET list of Atoms.
 * Counting, reading, writing, inserting and removing all go through property calls on that handle,
 * usually followed by GC.KeepAlive, so the finalizer of Atom cannot delete the handle while a
 * native call is still using it. Reads wrap each native entry in a new managed Atom through
 * CreateFromIntPtr. Writes pass through GetInsertable first, which turns null into a NullAtom and
 * clones any atom that is not detached. IsContentStream is set by FromContentStream and changes
 * how the indexer wraps operator entries. ArrayAtomEnumerator walks the array by index and stops
 * with an exception if the element count changes during enumeration.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf11.Atoms
{
    [Category("Component")]
    [Description("An Atom containing an array of other Atoms.")]
    [DebuggerDisplay("{ToString()}")]
    public sealed class ArrayAtom : Atom, IList<Atom>, IList, IEquatable<ArrayAtom>, IComparable<ArrayAtom>
    {
        /// <summary>Used internally.</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Boolean IsContentStream;

        /// <summary>
        /// Wraps an existing native handle; Atom.Dispose and the finalizer delete that handle, so
        /// the new wrapper owns it from here on.
        /// </summary>
        internal ArrayAtom (NAtom inAtom) : base (inAtom)
        {
        }

        /// <summary>ArrayAtom constructor.</summary>
        /// <seealso cref="Atom.FromString"/>
        [Category("Settings")]
        [Description("ArrayAtom constructor.")]
        public ArrayAtom ()
        {
            // Starts with a new, empty native array.
            mAtom = NAtom.NewFromType(AtomType.Array);
        }

        #region Static Methods

        /// <summary>Create an ArrayAtom from a XRect representation.</summary>
        [Category("Settings")]
        [Description("Create an ArrayAtom from a XRect representation.")]
        public static ArrayAtom FromXRect (XRect value)
        {
            // The rectangle's text is wrapped in brackets and parsed as PDF, and the `as` cast
            // yields null if the parse does not produce an array; FromXTransform below works the
            // same way.
            return FromString("[" + value.ToString() + "]") as ArrayAtom;
        }

        /// <summary>Create an ArrayAtom from a XTransform representation.</summary>
        [Category("Settings")]
        [Description("Create an ArrayAtom from a XTransform representation.")]
        public static ArrayAtom FromXTransform (XTransform value)
        {
            return FromString("[" + value.ToString() + "]") as ArrayAtom;
        }

        /// <summary>Create an array of Atoms from a string containing a sequence of PDF objects.</summary>
        [Category("Settings")]
        [Description("Create an array of Atoms from a string containing a sequence of PDF objects.")]
        public static ArrayAtom FromContentStream (String value)
        {
            // The text is first converted to bytes and then parsed by the byte overload, so both
            // overloads give the same result and both set IsContentStream.
            return FromContentStream(ObjectUtils.ContentStreamToBytes(value));
        }

        /// <summary>Create an array of Atoms from a byte array containing a sequence of PDF objects.</summary>
        [Category("Settings")]
        [Description("Create an array of Atoms from a byte array containing a sequence of PDF objects.")]
        public static ArrayAtom FromContentStream (Byte[] value)
        {
            // value.Length is passed as the byte count, so a null array throws here before any
            // native call.
            ArrayAtom a = (ArrayAtom)CreateFromIntPtr(NAtom.NewArrayFromStream(value, value.Length));
            // With this flag set, the indexer keeps operator entries as OpAtoms instead of turning
            // them into NullAtoms.
            a.IsContentStream = true;
            return a;
        }

        /// <summary>Create an array of NameAtoms from an array containing a list of strings.</summary>
        [Category("Settings")]
        [Description("Create an array of NameAtoms from an array containing a list of strings.")]
        public static ArrayAtom FromNames (IList<String> items)
        {
            // A null list gives null rather than an empty array; an empty list gives an empty
            // ArrayAtom.
            if (items == null) return null;
            ArrayAtom array = new ArrayAtom();
            // Each NameAtom is appended through Add(Atom), so it goes through GetInsertable like
            // any other inserted atom; the same holds for FromStrings and both FromNums overloads.
            foreach (String name in items) array.Add(new NameAtom(name));
            return array;
        }

        /// <summary>Create an array of StringAtoms from an array containing a list of strings.</summary>
        [Category("Settings")]
        [Description("Create an array of StringAtoms from an array containing a list of strings.")]
        public static ArrayAtom FromStrings (IList<String> items)
        {
            if (items == null) return null;
            ArrayAtom array = new ArrayAtom();
            foreach (String str in items) array.Add(new StringAtom(str));
            return array;
        }

        /// <summary>Create an array of NumAtoms from an array containing a list of integers.</summary>
        [Category("Settings")]
        [Description("Create an array of NumAtoms from an array containing a list of integers.")]
        public static ArrayAtom FromNums (IList<Int32> items)
        {
            if (items == null) return null;
            ArrayAtom array = new ArrayAtom();
            foreach (int num in items) array.Add(new NumAtom(num));
            return array;
        }

        /// <summary>Create an array of NumAtoms from an array containing a list of doubles.</summary>
        [Category("Settings")]
        [Description("Create an array of NumAtoms from an array containing a list of doubles.")]
        public static ArrayAtom FromNums (IList<Double> items)
        {
            if (items == null) return null;
            ArrayAtom array = new ArrayAtom();
            foreach (Double num in items) array.Add(new NumAtom(num));
            return array;
        }

        #endregion

        #region Properties

        /// <summary>The number of Atoms in the array.</summary>
        [Category("Settings")]
        [Description("The number of Atoms in the array.")]
        public int Count
        {
            // XUtils.KeepAlive passes the native count through while keeping this wrapper alive
            // until the count has been read.
            get { return XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.ArrayCount, IntPtr.Zero)); }
        }

        internal System.Collections.ObjectModel.ReadOnlyCollection<Atom> Items
        {
            // ReadOnlyCollection wraps this list instead of copying it, so the view shows later
            // changes to the array.
            get { return new System.Collections.ObjectModel.ReadOnlyCollection<Atom>(this); }
        }

        #endregion

        #region Methods

        /// <summary>Copies the Atoms into an array.</summary>
        [Category("Settings")]
        [Description("Copies the Atoms into an array.")]
        public void CopyTo(Atom[] array, Int32 index)
        {
            // There is no bounds check on the target: SetValue throws if it is too short. For
            // example, Count 3 and index 2 write slots 2, 3 and 4. Each element is a new wrapper
            // made by the indexer.
            for (int num = Count, i = 0; i < num; ++i)
            {
                array.SetValue(this[i], index);
                ++index;
            }
        }

        /// <summary>Gets or sets the Atom at the specified index.</summary>
        [Category("Settings")]
        [Description("Gets or sets the Atom at the specified index.")]
        public Atom this[Int32 index]
        {
            get
            {
                // The native layer returns a null handle for an index it cannot serve, and that
                // case becomes ArgumentOutOfRangeException below.
                NAtom native = mAtom.get_PropAtom(AtomMethod.Item, index);
                GC.KeepAlive(this);
                if (native.IsNull) throw new ArgumentOutOfRangeException("index");
                // Only arrays built by FromContentStream pass true, so an operator entry in any
                // other array comes back as a NullAtom wrapper.
                Boolean allow = IsContentStream;
                return CreateFromIntPtr(native, allow, allow);
            }
            set
            {
                // The setter only replaces existing slots (0 to Count - 1); growing the array
                // needs Add or Insert.
                if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, IntPtr.Zero)) throw new ArgumentOutOfRangeException("index");
                // GetInsertable stores a NullAtom for null and clones an atom whose native
                // Detached flag is zero, so an atom already held elsewhere is copied instead of
                // shared.
                value = GetInsertable(value);
                mAtom.set_PropAtom(AtomMethod.Item, index, value.mAtom);
                GC.KeepAlive(this);
                GC.KeepAlive(value);
            }
        }

        /// <summary>Gets or sets the integer at the specified index.</summary>
        [Category("Settings")]
        [Description("Gets or sets the integer at the specified index.")]
        public Int32 this[Int32 index, Int32 def]
        {
            get {
                // Int32.MinValue is the native "no value" marker, so an entry reported as
                // Int32.MinValue, including a genuine stored Int32.MinValue, returns def. This
                // getter does no range check of its own, unlike the setter.
                int num = mAtom.get_PropInt32(AtomMethod.Integers, index);
                GC.KeepAlive(this);
                if (num != Int32.MinValue) return num;
                return def;
            }
            set
            {
                if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, IntPtr.Zero)) throw new ArgumentOutOfRangeException("index");
                mAtom.set_PropInt32(AtomMethod.Integers, index, value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>Gets or sets the double at the specified index.</summary>
        [Category("Settings")]
        [Description("Gets or sets the double at the specified index.")]
        public Double this[Int32 index, Double def]
        {
            get
            {
                // Double.MaxValue is the marker here, so an entry whose stored value equals
                // Double.MaxValue also returns def.
                double num = mAtom.get_PropDouble(AtomMethod.Doubles, index);
                GC.KeepAlive(this);
                if (num != Double.MaxValue) return num;
                return def;
            }
            set
            {
                if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, IntPtr.Zero)) throw new ArgumentOutOfRangeException("index");
                mAtom.set_PropDouble(AtomMethod.Doubles, index, value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>Gets or sets the string at the specified index.</summary>
        [Category("Settings")]
        [Description("Gets or sets the string at the specified index.")]
        public String this[Int32 index, String def]
        {
            get
            {
                String str = mAtom.get_PropString(AtomMethod.Strings, index);
                GC.KeepAlive(this);
                // String inequality compares by value, so any string equal to
                // XInternal.NoValueReturned is treated as missing and gives def.
                if (str != XInternal.NoValueReturned) return str;
                return def;
            }
            set
            {
                if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, IntPtr.Zero)) throw new ArgumentOutOfRangeException("index");
                mAtom.set_PropString(AtomMethod.Strings, index, value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>Add an Atom to the end of the array.</summary>
        [Category("Settings")]
        [Description("Add an Atom to the end of the array.")]
        public Int32 Add (Atom value)
        {
            // After this line value may be a different object (a NullAtom or a clone), so the
            // caller's atom is not the one stored.
            value = GetInsertable(value);
            mAtom.set_PropAtom(AtomMethod.Append, 0, value.mAtom);

            GC.KeepAlive(this);
            GC.KeepAlive(value);

            // The new index comes from re-reading the count: an array of 3 items grows to 4, and 3
            // is returned.
            return Count - 1;
        }

        /// <summary>Add an integer to the end of the array.</summary>
        [Category("Settings")]
        [Description("Add an integer to the end of the array.")]
        public Int32 Add (Int32 value)
        {
            // Passing Int32.MaxValue as the index makes this typed write an append; the Double and
            // String overloads use the same convention.
            mAtom.set_PropInt32(AtomMethod.Integers, Int32.MaxValue, value);
            GC.KeepAlive(this);
            return Count - 1;
        }

        /// <summary>Add a double to the end of the array.</summary>
        [Category("Settings")]
        [Description("Add a double to the end of the array.")]
        public Int32 Add (Double value)
        {
            mAtom.set_PropDouble(AtomMethod.Doubles, Int32.MaxValue, value);
            GC.KeepAlive(this);
            return Count - 1;
        }

        /// <summary>Add a string to the end of the array.</summary>
        [Category("Settings")]
        [Description("Add a string to the end of the array.")]
        public Int32 Add (String value)
        {
            mAtom.set_PropString(AtomMethod.Strings, Int32.MaxValue, value);
            GC.KeepAlive(this);
            return Count - 1;
        }

        /// <summary>Removes all Atoms from the array.</summary>
        [Category("Settings")]
        [Description("Removes all Atoms from the array.")]
        public void Clear ()
        {
            // The clear runs through a getter call, and its return value is ignored.
            mAtom.get_PropInt32(AtomMethod.ArrayClear, IntPtr.Zero);
            GC.KeepAlive(this);
        }

        /// <summary>Determines whether the array contains a specific Atom.</summary>
        [Category("Settings")]
        [Description("Determines whether the array contains a specific Atom.")]
        public Boolean Contains (Atom value)
        {
            return IndexOf(value) >= 0;
        }

        /// <summary>Determines the index of a specific Atom.</summary>
        [Category("Settings")]
        [Description("Determines the index of a specific Atom.")]
        public Int32 IndexOf (Atom value)
        {
            if (value != null)
            {
                // This is a linear search by value equality (Atom.Equals), so it finds the first
                // equal entry, not necessarily the same object, and each step builds a new
                // wrapper. A null value returns -1 even though Add stores a NullAtom for null.
                for (int num = Count, index = 0; index < num; index++)
                {
                    if (this[index].Equals(value)) return index;
                }
            }
            return -1;
        }

        /// <summary>Inserts an Atom into the array at the specified position.</summary>
        [Category("Settings")]
        [Description("Inserts an Atom into the array at the specified position.")]
        public void Insert (Int32 index, Atom value)
        {
            // Unlike the setter, index may equal Count here, which appends.
            if (index < 0 || index > mAtom.get_PropInt32(AtomMethod.ArrayCount, IntPtr.Zero)) throw new ArgumentOutOfRangeException("index");
            value = GetInsertable(value);
            mAtom.set_PropAtom(AtomMethod.Insert, index, value.mAtom);
            GC.KeepAlive(this);
            GC.KeepAlive(value);
        }

        /// <summary>Removes an Atom from the array.</summary>
        [Category("Settings")]
        [Description("Removes an Atom from the array.")]
        public Boolean Remove (Atom value)
        {
            // Only the first entry that is value-equal to value is removed.
            Int32 index = IndexOf(value);
            if (index < 0) return false;
            RemoveAt(index);
            return true;
        }

        /// <summary>Removes an Atom at a specified position from the array.</summary>
        [Category("Settings")]
        [Description("Removes an Atom at a specified position from the array.")]
        public void RemoveAt (Int32 index)
        {
            // A result of zero means the native layer removed nothing (for example, an index out
            // of range), and that is reported as an exception.
            int num = mAtom.get_PropInt32(AtomMethod.RemoveAt, index);
            GC.KeepAlive(this);
            if (num == 0) throw new ArgumentOutOfRangeException("index");
        }

        /// <summary>Gets an enumerator for the Collection.</summary>
        [Category("Settings")]
        [Description("Gets an enumerator for the Collection.")]
        public IEnumerator<Atom> GetEnumerator()
        {
            // Each call returns a new enumerator that records the count at the moment it is
            // created.
            return new ArrayAtomEnumerator(this);
        }
        #endregion

        #region IList<Atom> Members

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool ICollection<Atom>.IsReadOnly
        {
            get { return false; }
        }
        void ICollection<Atom>.Add(Atom value)
        {
            // The index returned by Add is discarded, as ICollection<T>.Add returns void.
            Add(value);
        }

        #endregion

        #region IList Members

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool IList.IsFixedSize
        {
            get { return false; }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool IList.IsReadOnly
        {
            get { return false; }
        }
        object IList.this[int index]
        {
            get { return this[index]; }
            // A non-Atom value throws InvalidCastException; null goes through GetInsertable and is
            // stored as a NullAtom.
            set { this[index] = (Atom)value; }
        }
        int IList.Add(object value)
        {
            return Add((Atom)value);
        }
        bool IList.Contains(object value)
        {
            // A non-Atom argument returns false instead of throwing; null reaches IndexOf, which
            // returns -1.
            if (value != null && !(value is Atom)) return false;
            return Contains((Atom)value);
        }
        int IList.IndexOf(object value)
        {
            if (value != null && !(value is Atom)) return -1;
            return IndexOf((Atom)value);
        }
        void IList.Insert(int index, object value)
        {
            Insert(index, (Atom)value);
        }
        void IList.Remove(object value)
        {
            // A non-Atom argument is ignored silently rather than throwing.
            if (value == null || value is Atom) Remove((Atom)value);
        }

        #endregion

        #region ICollection Members

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        object ICollection.SyncRoot
        {
            // Callers that lock on SyncRoot are locking this array.
            get { return this; }
        }

        /// <summary>
        /// This copies in the same way as the public CopyTo, including the lack of a target bounds
        /// check.
        /// </summary>
        void ICollection.CopyTo(Array array, int index)
        {
            for (int num = Count, i = 0; i < num; ++i)
            {
                array.SetValue(this[i], index);
                ++index;
            }
        }

        #endregion

        #region IEnumerable Members
        
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        
        #endregion

        #region IEquatable<ArrayAtom>, IComparable<ArrayAtom> Members
        
        /// <summary>Test whether the two ArrayAtoms are the same.</summary>
        [Category("Settings")]
        [Description("Test whether the two ArrayAtoms are the same.")]
        public Boolean Equals(ArrayAtom other)
        {
            // Equality is value equality through the native comparison, not reference identity.
            return base.Equals(other);
        }

        /// <summary>Used internally.</summary>
        public Int32 CompareTo(ArrayAtom other)
        {
            return base.CompareTo(other);
        }

        /// <summary>Used internally.</summary>
        public void InsertRange(Int32 index, ArrayAtom array)
        {
            // The native call copies array.Count entries starting at the other array's index 0,
            // and the source array is left unchanged.
            if (array == null) throw new ArgumentNullException("array");
            // index == Count is allowed, which makes this an append; AddRange relies on that.
            if (index < 0 || index > Count) throw new ArgumentOutOfRangeException("index");
            mAtom.InsertRange(index, array.mAtom, 0, array.Count);
            GC.KeepAlive(this);
            GC.KeepAlive(array);
        }        

        /// <summary>Used internally.</summary>
        public void AddRange(ArrayAtom array)
        {
            // Count is read before the insert, so the entries land after the current last element.
            InsertRange(Count, array);
        }

        /// <summary>Used internally.</summary>
        public ArrayAtom GetRange(Int32 index, Int32 count)
        {
            // The range must fit inside the array. For example, index 2 and count 3 on a 4-item
            // array give 5 > 4, which throws ArgumentException.
            if (index < 0 || count < 0) throw new ArgumentOutOfRangeException();
            if (index + count > Count) throw new ArgumentException();
            ArrayAtom array = new ArrayAtom();
            // Both arrays are kept alive until the native copy has finished.
            array.mAtom.InsertRange(0, mAtom, index, count);
            GC.KeepAlive(this);
            GC.KeepAlive(array);
            // The result is a new array filled by a native copy, separate from this one.
            return array;
        }
        
        /// <summary>Used internally.</summary>
        public void RemoveRange(Int32 index, Int32 count)
        {
            if (index < 0 || count < 0) throw new ArgumentOutOfRangeException();
            if (index + count > Count) throw new ArgumentException();
            // The count travels in the value slot of the native integer setter.
            mAtom.set_PropInt32(AtomMethod.RemoveRange, index, count);
            GC.KeepAlive(this);
        }        
        
        #endregion
    }

    /// <summary>
    /// The enumerator walks the array by index and detects changes only through the count, so
    /// replacing an element through the indexer during enumeration is not detected.
    /// </summary>
    internal sealed class ArrayAtomEnumerator : IEnumerator<Atom>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ArrayAtom m_collection;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 m_cursor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 m_size;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Atom m_current;

        public ArrayAtomEnumerator (ArrayAtom col)
        {
            m_collection = col;
            // A cursor of -1 places the enumerator before the first element, so the first MoveNext
            // reads index 0.
            m_cursor = -1;
            // This snapshot of the count is compared with the live count on every MoveNext.
            m_size = m_collection.Count;
            m_current = null; // clear cache
        }

        void IDisposable.Dispose()
        {
        }

        public Atom Current
        {
            get {
                // The indexer never yields null, so a null cache means MoveNext has not run, has
                // passed the end, or Reset was called.
                if (m_current == null) throw new System.InvalidOperationException();
                return m_current;
            }
        }

        Object IEnumerator.Current
        {
            get { return Current; }
        }

        public Boolean MoveNext()
        {
            m_cursor++;
            m_current = null; // clear cache
            // A change in the element count since construction (an add or a remove) makes MoveNext
            // throw instead of skipping or repeating items.
            if (m_size != m_collection.Count) throw new InvalidOperationException();
            if (m_cursor < 0 || m_cursor >= m_size) return false;
            // Each step reads through the indexer, so every Current is a new wrapper over the
            // native entry.
            m_current = m_collection[m_cursor];
            return true;
        }

        /// <summary>
        /// Reset does not refresh m_size, so if the array's length changed, the next MoveNext still
        /// throws.
        /// </summary>
        public void Reset()
        {
            m_cursor = -1;
            m_current = null; // clear cache
        }
    }
}
