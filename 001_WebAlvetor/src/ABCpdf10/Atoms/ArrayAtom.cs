using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf10.Atoms
{
	/// <summary>
	/// An <see cref="Atom"/> containing an array of other Atoms.
	/// </summary>
	[Category("Component"), Description("An Atom containing an array of other Atoms."), DebuggerDisplay("{ToString()}")]
	public sealed class ArrayAtom : Atom, IList<Atom>, IList, IComparable<ArrayAtom>, IEquatable<ArrayAtom>
	{
		#region ctor
		///<exclude/>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool IsContentStream;
		///<exclude/>
		internal ArrayAtom(NAtom inAtom) : base(inAtom) {}
		/// <summary>
		/// Creates a new <see cref="ArrayAtom"/>.
		/// </summary>
		[Category("Settings"), Description("ArrayAtom constructor.")]
		public ArrayAtom()
		{
			// Every public constructor wraps a freshly made native array, so a new ArrayAtom
			// starts empty and detached; Add then appends to it without a clone.
			mAtom = NAtom.NewFromType(AtomType.Array);
		}
		#endregion
		#region helpers
		/// <summary>
		/// Create an <see cref="ArrayAtom"/> from a <see cref="XRect"/> representation.
		/// </summary>
		[Category("Settings"), Description("Create an ArrayAtom from a XRect representation.")]
		public static ArrayAtom FromXRect(XRect value) { return FromString("[" + value.ToString() + "]") as ArrayAtom; }
		/// <summary>
		/// Create an <see cref="ArrayAtom"/> from a <see cref="XTransform"/> representation.
		/// </summary>
		[Category("Settings"), Description("Create an ArrayAtom from a XTransform representation.")]
		public static ArrayAtom FromXTransform(XTransform value) { return FromString("[" + value.ToString() + "]") as ArrayAtom; }
		/// <summary>
		/// Create an <see cref="ArrayAtom"/> from a string containing a sequence of PDF objects.
		/// </summary>
		[Category("Settings"), Description("Create an array of Atoms from a string containing a sequence of PDF objects.")]
		public static ArrayAtom FromContentStream(string value)
		{
			return FromContentStream(ObjectUtils.ContentStreamToBytes(value));
		}
		/// <summary>
		/// Create an <see cref="ArrayAtom"/> from a byte array containing a sequence of PDF objects.
		/// </summary>
		[Category("Settings"), Description("Create an array of Atoms from a byte array containing a sequence of PDF objects.")]
		public static ArrayAtom FromContentStream(byte[] value)
		{
			// The parse happens natively, and the length is passed explicitly alongside the
			// buffer. A null array throws here on value.Length.
			ArrayAtom aa = (ArrayAtom)CreateFromIntPtr(NAtom.NewArrayFromStream(value, value.Length));
			// Marking the array as a content stream makes the indexer wrap elements with operators
			// and streams allowed, so operator tokens come back as OpAtom rather than NullAtom.
			aa.IsContentStream = true;
			return aa;
		}
		/// <summary>
		/// Create an <see cref="ArrayAtom"/> of <see cref="NameAtom"/> from an array containing a list of strings.
		/// </summary>
		[Category("Settings"), Description("Create an array of NameAtoms from an array containing a list of strings.")]
		public static ArrayAtom FromNames(IList<string> items)
		{
			// A null list yields a null result rather than an empty array. An empty list yields an
			// empty ArrayAtom.
			if (items == null) return null;
			ArrayAtom aa = new ArrayAtom();
			foreach (string s in items) aa.Add(new NameAtom(s));
			return aa;
		}
		/// <summary>
		/// Create an <see cref="ArrayAtom"/> of <see cref="StringAtom"/> from an array containing a list of strings.
		/// </summary>
		[Category("Settings"), Description("Create an array of StringAtoms from an array containing a list of strings.")]
		public static ArrayAtom FromStrings(IList<string> items)
		{
			if (items == null) return null;
			ArrayAtom aa = new ArrayAtom();
			foreach (string s in items) aa.Add(new StringAtom(s));
			return aa;
		}
		/// <summary>
		/// Create an <see cref="ArrayAtom"/> of <see cref="NumAtom"/> from an array containing a list of integers.
		/// </summary>
		[Category("Settings"), Description("Create an array of NumAtoms from an array containing a list of integers.")]
		public static ArrayAtom FromNums(IList<int> items)
		{
			if (items == null) return null;
			ArrayAtom aa = new ArrayAtom();
			foreach (int i in items) aa.Add(new NumAtom(i));
			return aa;
		}
		/// <summary>
		/// Create an <see cref="ArrayAtom"/> of <see cref="NumAtom"/> from an array containing a list of doubles.
		/// </summary>
		[Category("Settings"), Description("Create an array of NumAtoms from an array containing a list of doubles.")]
		public static ArrayAtom FromNums(IList<double> items)
		{
			if (items == null) return null;
			ArrayAtom aa = new ArrayAtom();
			foreach (double d in items) aa.Add(new NumAtom(d));
			return aa;
		}
		#endregion
		#region public properties
		/// <summary>
		/// Gets the number of items in the array.
		/// </summary>
		[Category("Settings"), Description("The number of Atoms in the array.")]
		public int Count { get { return XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)); } }
		/// <summary>
		/// This is a read-only view over this live array, not a snapshot, so later edits show
		/// through it.
		/// </summary>
		internal ReadOnlyCollection<Atom> Items { get { return new ReadOnlyCollection<Atom>(this); } }
		#endregion
		#region public methods
		/// <summary>
		/// Copies the Atoms to an array.
		/// </summary>
		[Category("Settings"), Description("Copies the Atoms into an array.")]
		public void CopyTo(Atom[] array, int index)
		{
			// Count is read once, so each element is written at index, index+1 and so on. The
			// target must have room for Count slots from index, or SetValue throws.
			int c = Count;
			for (int n = 0; n < c; n++)
			{
				array.SetValue(this[n], index);
				index++;
			}
		}
		#endregion
		#region public indexers
		/// <summary>
		/// Obtains an <see cref="Atom"/> from the array.
		/// </summary>
		/// <remarks>
		/// <p>This is a zero-based index.</p>
		/// <p>Throws an <see cref="ArgumentOutOfRangeException"/> if the index is out of range.</p>
		/// </remarks>
		[Category("Settings"), Description("Gets or sets the Atom at the specified index.")]
		public Atom this [int index]
		{
			get
			{
				// The native lookup returns a null handle for an index out of range, and that is
				// turned into ArgumentOutOfRangeException below.
				NAtom na = mAtom.get_PropAtom(AtomMethod.Item, index);
				// The native handle is used after the last managed reference to this. KeepAlive
				// stops the finalizer from deleting the native array mid-call; the same pattern
				// recurs after every native call.
				GC.KeepAlive(this);
				if (na.IsNull) throw new ArgumentOutOfRangeException("index");
				// Elements of a content-stream array may be operators or streams, so both are
				// allowed only when the flag is set.
				bool a = IsContentStream;
				return CreateFromIntPtr(na, a, a);
			}
			set
			{
				// Count is checked up front because the native setter has no shown bounds check.
				// Valid indexes are 0 to Count-1, and appending needs Add.
				if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)) throw new ArgumentOutOfRangeException("index");
				// An attached atom is cloned and null becomes NullAtom, so the stored element
				// never shares a native node with another container.
				value = GetInsertable(value);
				mAtom.set_PropAtom(AtomMethod.Item, index, value.mAtom);
				GC.KeepAlive(this);
				GC.KeepAlive(value);
			}
		}
		/// <summary>
		/// Obtains a Integer from the array.
		/// </summary>
		/// <remarks>
		/// <p>This is a zero-based index.</p>
		/// <p>If the index is out of range or a non-default value is returned.</p>
		/// </remarks>
		[Category("Settings"), Description("Gets or sets the integer at the specified index.")]
		public int this[int index, int def]
		{
			get
			{
				// The native call signals "absent or not an integer" with int.MinValue. A stored
				// int.MinValue is therefore indistinguishable from absent and also yields def.
				int i = mAtom.get_PropInt32(AtomMethod.Integers, index);
				GC.KeepAlive(this);
				return (i != int.MinValue) ? i : def;
			}
			set
			{
				if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)) throw new ArgumentOutOfRangeException("index");
				mAtom.set_PropInt32(AtomMethod.Integers, index, value);
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// Obtains a Double from the array.
		/// </summary>
		/// <remarks>
		/// <p>This is a zero-based index.</p>
		/// <p>If the index is out of range or a non-default value is returned.</p>
		/// </remarks>
		[Category("Settings"), Description("Gets or sets the double at the specified index.")]
		public double this[int index, double def]
		{
			get
			{
				double d = mAtom.get_PropDouble(AtomMethod.Doubles, index);
				GC.KeepAlive(this);
				// double.MaxValue is the native "absent or not a number" marker, so a stored
				// double.MaxValue also yields def.
				return (d != double.MaxValue) ? d : def;
			}
			set
			{
				if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)) throw new ArgumentOutOfRangeException("index");
				mAtom.set_PropDouble(AtomMethod.Doubles, index, value);
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// Obtains a String from the array.
		/// </summary>
		/// <remarks>
		/// <p>This is a zero-based index.</p>
		/// <p>If the index is out of range or a non-default value is returned.</p>
		/// </remarks>
		[Category("Settings"), Description("Gets or sets the string at the specified index.")]
		public string this[int index, string def]
		{
			get
			{
				string s = mAtom.get_PropString(AtomMethod.Strings, index);
				GC.KeepAlive(this);
				// An empty string is treated as absent, so a stored empty string also returns def.
				return (s != "") ? s : def;
			}
			set
			{
				if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)) throw new ArgumentOutOfRangeException("index");
				mAtom.set_PropString(AtomMethod.Strings, index, value);
				GC.KeepAlive(this);
			}
		}
		#endregion
		#region IList
		/// <summary>
		/// Adds an <see cref="Atom"/> to the array.
		/// </summary>
		[Category("Settings"), Description("Add an Atom to the end of the array.")]
		public int Add(Atom value)
		{
			// The clone made by GetInsertable is what gets appended, not the caller's object.
			// Later edits to the caller's atom do not affect the array.
			value = GetInsertable(value);
			mAtom.set_PropAtom(AtomMethod.Append, 0, value.mAtom);
			GC.KeepAlive(this);
			GC.KeepAlive(value);
			// The returned index assumes no other thread appended in between. For an array of 3 it
			// returns 3.
			return Count - 1;
		}
		/// <summary>
		/// Adds a Integer to the array.
		/// </summary>
		[Category("Settings"), Description("Add an integer to the end of the array.")]
		public int Add(int value)
		{
			// An index of int.MaxValue tells the native setter to append rather than overwrite.
			mAtom.set_PropInt32(AtomMethod.Integers, int.MaxValue, value);
			GC.KeepAlive(this);
			return Count - 1;
		}
		/// <summary>
		/// Adds a Double to the array.
		/// </summary>
		[Category("Settings"), Description("Add a double to the end of the array.")]
		public int Add(double value)
		{
			mAtom.set_PropDouble(AtomMethod.Doubles, int.MaxValue, value);
			GC.KeepAlive(this);
			return Count - 1;
		}
		/// <summary>
		/// Adds a String to the array.
		/// </summary>
		[Category("Settings"), Description("Add a string to the end of the array.")]
		public int Add(string value)
		{
			mAtom.set_PropString(AtomMethod.Strings, int.MaxValue, value);
			GC.KeepAlive(this);
			return Count - 1;
		}
		/// <summary>
		/// Removes all items from the array.
		/// </summary>
		[Category("Settings"), Description("Removes all Atoms from the array.")]
		public void Clear() { mAtom.get_PropInt32(AtomMethod.ArrayClear, 0); GC.KeepAlive(this); }
		/// <summary>
		/// Determines whether the array contains a specific value.
		/// </summary>
		[Category("Settings"), Description("Determines whether the array contains a specific Atom.")]
		public bool Contains(Atom value) { return (IndexOf(value) >= 0); }
		/// <summary>
		/// Determines the index of a specific item in the array.
		/// </summary>
		[Category("Settings"), Description("Determines the index of a specific Atom.")]
		public int IndexOf(Atom value)
		{
			// A null value is never found, even though Add(null) stores a NullAtom; that NullAtom
			// only matches by value against a NullAtom argument.
			if (value != null)
			{
				int c = Count;
				for (int n = 0; n < c; n++)
				{
					// Matching is by PDF value, not identity, and returns the first match. Each
					// step creates a wrapper, so the search is O(n) native lookups.
					if (this[n].Equals(value)) return n;
				}
			}
			return -1;
		}
		/// <summary>
		/// Inserts an item to the array at the specified index.
		/// </summary>
		/// <remarks>
		/// <p>This is a zero-based index.</p>
		/// <p>Throws an <see cref="ArgumentOutOfRangeException"/> if the index is out of range.</p>
		/// </remarks>
		[Category("Settings"), Description("Inserts an Atom into the array at the specified position.")]
		public void Insert(int index, Atom value)
		{
			// Here index == Count is allowed, which appends, unlike the indexer setter.
			if (index < 0 || index > mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)) throw new ArgumentOutOfRangeException("index");
			value = GetInsertable(value);
			mAtom.set_PropAtom(AtomMethod.Insert, index, value.mAtom);
			GC.KeepAlive(this);
			GC.KeepAlive(value);
		}
		/// <summary>
		/// Gets a value indicating  whether the array is read-only.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool ICollection<Atom>.IsReadOnly { get { return false; } }
		/// <summary>
		/// The explicit ICollection member discards the returned index, so the class satisfies both
		/// ICollection&lt;Atom&gt; and the int-returning public Add.
		/// </summary>
		void ICollection<Atom>.Add(Atom value) { this.Add(value); }
		/// <summary>
		/// Removes an item from the array.
		/// </summary>
		[Category("Settings"), Description("Removes an Atom from the array.")]
		public bool Remove(Atom value)
		{
			// Only the first element equal in value is removed.
			int i = IndexOf(value);
			if (i < 0) return false;
			RemoveAt(i);
			return true;
		}
		/// <summary>
		/// Removes an item at a given position from the array.
		/// </summary>
		/// <remarks>
		/// <p>This is a zero-based index.</p>
		/// <p>Throws an <see cref="ArgumentOutOfRangeException"/> if the index is out of range.</p>
		/// </remarks>
		[Category("Settings"), Description("Removes an Atom at a specified position from the array.")]
		public void RemoveAt(int index)
		{
			// The native call returns 0 when the index is invalid, and that becomes the exception.
			int i = mAtom.get_PropInt32(AtomMethod.RemoveAt, index);
			GC.KeepAlive(this);
			if (i == 0) throw new ArgumentOutOfRangeException("index");
		}
		#endregion
		#region IEnumerator
		/// <summary>
		/// Gets an enumerator for the <see cref="ArrayAtom"/>.
		/// </summary>
		[Category("Settings"), Description("Gets an enumerator for the Collection.")]
		public IEnumerator<Atom> GetEnumerator() { return new ArrayAtomEnumerator(this); }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool ICollection.IsSynchronized { get { return false; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		object ICollection.SyncRoot { get { return this; } }
		void ICollection.CopyTo(Array array, int index)
		{
			int c = Count;
			for (int n = 0; n < c; n++)
			{
				array.SetValue(this[n], index);
				index++;
			}
		}
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IList.IsFixedSize { get { return false; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IList.IsReadOnly { get { return false; } }
		Object IList.this[int index] { get { return this[index]; } set { this[index] = (Atom)value; } }
		int IList.Add(Object value) { return Add((Atom)value); }
		/// <summary>
		/// A non-Atom object is simply absent. Null passes through so it behaves like
		/// Contains(null), which is false.
		/// </summary>
		bool IList.Contains(Object value) { return (value is Atom || value == null) ? Contains((Atom)value) : false; }
		int IList.IndexOf(Object value) { return (value is Atom || value == null) ? IndexOf((Atom)value) : -1; }
		void IList.Insert(int index, Object value) { Insert(index, (Atom)value); }
		void IList.Remove(Object value) { if (value is Atom || value == null) Remove((Atom)value); }
		#endregion
		#region IEquatable
		/// <summary>
		/// Test whether the two <see cref="ArrayAtom"/>s are the same.
		/// </summary>
		[Category("Settings"), Description("Test whether the two ArrayAtoms are the same.")]
		public bool Equals(ArrayAtom other) { return base.Equals(other); }
		#endregion
		#region IComparable
		///<exclude/>
		public int CompareTo(ArrayAtom other) { return base.CompareTo(other); }
		#endregion
		#region helpers
		///<exclude/>
		public void InsertRange(int index, ArrayAtom array)
		{
			if (array == null) throw new ArgumentNullException();
			if (index < 0 || index > Count) throw new ArgumentOutOfRangeException("index");
			// The whole source array is inserted. The source is read, not emptied.
			mAtom.InsertRange(index, array.mAtom, 0, array.Count);
			GC.KeepAlive(this);
			GC.KeepAlive(array);
		}
		///<exclude/>
		public void AddRange(ArrayAtom array) { InsertRange(Count, array); }
		///<exclude/>
		public ArrayAtom GetRange(int index, int count)
		{
			// The bounds are checked before allocating. For example, index 2 and count 3 need
			// Count >= 5, otherwise ArgumentException is thrown.
			if (index < 0 || count < 0) throw new ArgumentOutOfRangeException();
			if (index + count > Count) throw new ArgumentException();
			ArrayAtom aa = new ArrayAtom();
			// The copy goes into a new detached array, so editing the result leaves this one
			// unchanged.
			aa.mAtom.InsertRange(0, mAtom, index, count);
			GC.KeepAlive(this);
			return aa;
		}
		///<exclude/>
		public void RemoveRange(int index, int count)
		{
			if (index < 0 || count < 0) throw new ArgumentOutOfRangeException();
			// The same rule as GetRange applies: index + count may equal Count, which removes
			// through the end.
			if (index + count > Count) throw new ArgumentException();
			mAtom.set_PropInt32(AtomMethod.RemoveRange, index, count);
			GC.KeepAlive(this);
		}
		#endregion
	}
	internal sealed class ArrayAtomEnumerator : IEnumerator<Atom>
	{
		#region data
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ArrayAtom mArr;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mPos = -1;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mCount;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Atom mCurrent = null;
		#endregion
		#region ctor
		public ArrayAtomEnumerator(ArrayAtom col)
		{
			mArr = col;
			mPos = -1;
			// The count is captured so that MoveNext can detect a size change during enumeration.
			// An edit that keeps the size the same goes undetected.
			mCount = mArr.Count;
			mCurrent = null;
		}
		#endregion
		#region IEnumerator
		void IDisposable.Dispose() { }
		public Atom Current
		{
			get
			{
				// Current is null before the first MoveNext, after the end, and after Reset, and
				// reading it in those states throws.
				if (mCurrent == null) throw new InvalidOperationException();
				return mCurrent;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		object IEnumerator.Current { get { return Current; } }
		public bool MoveNext()
		{
			mPos++;
			mCurrent = null;
			// The check runs on every step, including past the end, so shrinking or growing the
			// array throws even on the final MoveNext.
			if (mCount != mArr.Count) throw new InvalidOperationException();
			if (mPos < 0 || mPos >= mCount) return false;
			mCurrent = mArr[mPos];
			return true;
		}
		public void Reset()
		{
			mPos = -1;
			mCurrent = null;
		}
		#endregion
	}
}
