using System;
using System.ComponentModel;
using System.Collections;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf4.Atoms
{
	/// <summary>
	/// An Atom containing an array of other Atoms.
	/// </summary>
	[Category("Component"),Description("An Atom containing an array of other Atoms.")]
	public sealed class ArrayAtom : Atom, IList
	{
		/// <summary>
		/// Wraps native data that already exists, such as an element returned from a parent; the
		/// public constructor allocates a new empty array instead.
		/// </summary>
		internal ArrayAtom(NAtom inAtom) : 
			base(inAtom)
		{
		}

		/// <summary>
		/// ArrayAtom constructor.
		/// </summary>
		[Category("Settings"),Description("ArrayAtom constructor.")]
		public ArrayAtom()
		{
			mAtom = NAtom.NewFromType(AtomType.Array);
		}

		/// <summary>
		/// The number of Atoms in the array.
		/// </summary>
		[Category("Settings"),Description("The number of Atoms in the array.")]
		public int Count {
			// KeepAlive holds this wrapper until the native call has returned, so the finalizer
			// cannot free mAtom while it is still being read.
			get { return XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)); }}

		/// <summary>
		/// Copies the Atoms into an array.
		/// </summary>
		[Category("Settings"),Description("Copies the Atoms into an array.")]
		public void CopyTo(Atom[] array, int index)
		{
			// Count is read once, so the copy fills exactly that many slots starting at index; the
			// target must have room for them or SetValue throws.
			int count = this.Count;
			for (int i = 0; i < count; i++)
			{
				array.SetValue(this[i], index);
				index++;
			}
		}

		/// <summary>
		/// Gets or sets the Atom at the specified index.
		/// </summary>
		[Category("Settings"),Description("Gets or sets the Atom at the specified index.")]
		public Atom this[int index]
		{
			get 
			{
				// No bounds check is made here; an index out of range comes back as a null native
				// handle and is reported below.
				NAtom atom = mAtom.get_PropAtom(AtomMethod.Item, index);
				GC.KeepAlive(this);
				if (atom.IsNull)
					throw new ArgumentOutOfRangeException("index");
				return CreateFromIntPtr(atom);
			}
			set 
			{
				// Setting only replaces an existing slot. Use Add or Insert to grow the array,
				// since index == Count is rejected.
				if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0))
					throw new ArgumentOutOfRangeException("index");
				// A null value becomes a NullAtom, and an atom that already belongs to a container
				// is cloned first, so one native atom is never shared by two parents.
				value = GetInsertable(value);
				mAtom.set_PropAtom(AtomMethod.Item, index, value.mAtom);
				GC.KeepAlive(this);
				// Both wrappers must outlive the native call, because either finalizer would
				// otherwise free data the call is still using.
				GC.KeepAlive(value);
			}
		}

		/// <summary>
		/// Gets or sets the integer at the specified index.
		/// </summary>
		[Category("Settings"),Description("Gets or sets the integer at the specified index.")]
		public int this[int index, int def]
		{
			get 
			{
				// int.MinValue is the native marker for a missing or non-integer entry, so a
				// stored int.MinValue also yields def.
				int result = mAtom.get_PropInt32(AtomMethod.Integers, index);
				GC.KeepAlive(this);
				if (result != int.MinValue)
					return result;
				return def;
			}
			set 
			{
				if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0))
					throw new ArgumentOutOfRangeException("index");
				mAtom.set_PropInt32(AtomMethod.Integers, index, value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Gets or sets the double at the specified index.
		/// </summary>
		[Category("Settings"),Description("Gets or sets the double at the specified index.")]
		public double this[int index, double def]
		{
			get 
			{
				double result = mAtom.get_PropDouble(AtomMethod.Doubles, index);
				GC.KeepAlive(this);
				// double.MaxValue is the marker for a missing or non-numeric entry; a stored
				// double.MaxValue also yields def.
				if (result != double.MaxValue)
					return result;
				return def;
			}
			set 
			{
				if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0))
					throw new ArgumentOutOfRangeException("index");
				mAtom.set_PropDouble(AtomMethod.Doubles, index, value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Gets or sets the string at the specified index.
		/// </summary>
		[Category("Settings"),Description("Gets or sets the string at the specified index.")]
		public string this[int index, string def]
		{
			get 
			{
				string result = mAtom.get_PropString(AtomMethod.Strings, index);
				GC.KeepAlive(this);
				// A null result means the slot is missing or is not a string, and def is returned
				// in its place.
				if (result != null)
					return result;
				return def;
			}
			set 
			{
				if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0))
					throw new ArgumentOutOfRangeException("index");
				mAtom.set_PropString(AtomMethod.Strings, index, value);
				GC.KeepAlive(this);
			}
		}
		
		/// <summary>
		/// Add an Atom to the end of the array.
		/// </summary>
		[Category("Settings"),Description("Add an Atom to the end of the array.")]
		public int Add(Atom value)
		{
			value = GetInsertable(value);
			// Append ignores the index argument, so 0 is passed.
			this.mAtom.set_PropAtom(AtomMethod.Append, 0, value.mAtom);
			GC.KeepAlive(this);
			GC.KeepAlive(value);
			// The new element is the last one, so its index is Count - 1; for example, an array of
			// 3 returns 3 after the add.
			return this.Count - 1;
		}

		/// <summary>
		/// Add an integer to the end of the array.
		/// </summary>
		[Category("Settings"),Description("Add an integer to the end of the array.")]
		public int Add(int value)
		{
			// An index of int.MaxValue lies past any real slot, so the value is appended to the
			// end rather than overwriting an element.
			this.mAtom.set_PropInt32(AtomMethod.Integers, int.MaxValue, value);
			GC.KeepAlive(this);
			return this.Count - 1;
		}

		/// <summary>
		/// Add a double to the end of the array.
		/// </summary>
		[Category("Settings"),Description("Add a double to the end of the array.")]
		public int Add(double value)
		{
			mAtom.set_PropDouble(AtomMethod.Doubles, int.MaxValue, value);
			GC.KeepAlive(this);
			return this.Count - 1;
		}

		/// <summary>
		/// Add a string to the end of the array.
		/// </summary>
		[Category("Settings"),Description("Add a string to the end of the array.")]
		public int Add(string value)
		{
			mAtom.set_PropString(AtomMethod.Strings, int.MaxValue, value);
			GC.KeepAlive(this);
			return this.Count - 1;
		}
		
		/// <summary>
		/// Removes all Atoms from the array.
		/// </summary>
		[Category("Settings"),Description("Removes all Atoms from the array.")]
		public void Clear()
		{
			// The clear is triggered through a getter call, and its return value carries no
			// meaning.
			this.mAtom.get_PropInt32(AtomMethod.ArrayClear, 0);
			GC.KeepAlive(this);
		}
		
		/// <summary>
		/// Determines whether the array contains a specific Atom.
		/// </summary>
		[Category("Settings"),Description("Determines whether the array contains a specific Atom.")]
		public bool Contains(Atom value)
		{
			return (this.IndexOf(value) >= 0);
		}

		/// <summary>
		/// Determines the index of a specific Atom.
		/// </summary>
		[Category("Settings"),Description("Determines the index of a specific Atom.")]
		public int IndexOf(Atom value)
		{
			if (value != null)
			{
				int count = this.Count;
				for (int i = 0; i < count; i++)
				{
					// Matching uses Atom.Equals, which compares the PDF text, so an equal copy is
					// found even when it is a different wrapper; the first match wins.
					if (this[i].Equals(value))
						return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Inserts an Atom into the array at the specified position.
		/// </summary>
		[Category("Settings"),Description("Inserts an Atom into the array at the specified position.")]
		public void Insert(int index, Atom value)
		{
			// Unlike the setter, index == Count is allowed here, which appends to the end.
			if (index < 0 || index > mAtom.get_PropInt32(AtomMethod.ArrayCount, 0))
				throw new ArgumentOutOfRangeException("index");
			value = GetInsertable(value);
			mAtom.set_PropAtom(AtomMethod.Insert, index, value.mAtom);
			GC.KeepAlive(this);
			GC.KeepAlive(value);
		}
		
		/// <summary>
		/// Removes an Atom from the array.
		/// </summary>
		[Category("Settings"),Description("Removes an Atom from the array.")]
		public void Remove(Atom value)
		{
			// Only the first match is removed; if nothing matches, nothing happens.
			int index = this.IndexOf(value);
			if (index >= 0)
				this.RemoveAt(index);
		}

		/// <summary>
		/// Removes an Atom at a specified position from the array.
		/// </summary>
		[Category("Settings"),Description("Removes an Atom at a specified position from the array.")]
		public void RemoveAt(int index)
		{
			// The native call reports failure as 0, for example when the index is out of range.
			int result = this.mAtom.get_PropInt32(AtomMethod.RemoveAt, index);
			GC.KeepAlive(this);
			if (result == 0)
				throw new ArgumentOutOfRangeException("index");
		}

		/// <summary>
		/// Gets an enumerator for the Collection.
		/// </summary>
		[Category("Settings"),Description("Gets an enumerator for the Collection.")]
		public IEnumerator GetEnumerator()
		{
			return new ArrayAtomEnumerator(this);
		}

		bool IList.IsFixedSize {
			get { return false; }}
		bool IList.IsReadOnly {
			get { return false; }}
		/// <summary>
		/// A value that is not an Atom throws InvalidCastException; null is stored as a NullAtom.
		/// </summary>
		object IList.this[int index] {
			get { return this[index]; }
			set { this[index] = (Atom)value; }}

		int IList.Add(object value)
		{
			return this.Add((Atom)value);
		}

		void IList.Clear()
		{
			this.Clear();
		}

		bool IList.Contains(object value)
		{
			// A non-Atom can never be an element, so the result is false instead of a cast
			// failure.
			if (value != null && !(value is Atom))
				return false;
			return this.Contains((Atom)value);
		}

		int IList.IndexOf(object value)
		{
			if (value != null && !(value is Atom))
				return -1;
			return this.IndexOf((Atom)value);
		}

		void IList.Insert(int index, object value)
		{
			this.Insert(index, (Atom)value);
		}

		void IList.Remove(object value)
		{
			if (value == null || value is Atom)
				this.Remove((Atom)value);
		}

		void IList.RemoveAt(int index)
		{
			this.RemoveAt(index);
		}

		int ICollection.Count {
			get { return this.Count; }}
		bool ICollection.IsSynchronized {
			get { return false; }}
		object ICollection.SyncRoot {
			get { return this; }}

		void ICollection.CopyTo(Array array, int index)
		{
			int count = this.Count;
			for (int i = 0; i < count; i++)
			{
				array.SetValue(this[i], index);
				index++;
			}
		}

		IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	/// <summary>
	/// Each step reads the array live through the indexer, so changes made during enumeration are
	/// seen rather than causing an error.
	/// </summary>
	internal sealed class ArrayAtomEnumerator : IEnumerator
	{
		private ArrayAtom mArray;
		private int mIndex;
		private Atom mCurrent;
		
		public ArrayAtomEnumerator(ArrayAtom col)
		{
			mArray = col;
			mIndex = -1;
			mCurrent = null;
		}
		
		object IEnumerator.Current { 
			get {
				// Current is null before the first MoveNext and after the end has been reached.
				if (mCurrent == null)
					throw new InvalidOperationException();
				return mCurrent;
			}}
		
		bool IEnumerator.MoveNext()
		{
			mIndex++;
			mCurrent = null;
			try
			{
				// The end is found when the indexer throws at the first out-of-range index.
				mCurrent = mArray[mIndex];
			}
			catch (ArgumentOutOfRangeException)
			{
				return false;
			}
			return true;
		}
		
		void IEnumerator.Reset()
		{
			mIndex = -1;
			mCurrent = null;
		}
	}
}
