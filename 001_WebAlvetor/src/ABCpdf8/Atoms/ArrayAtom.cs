using System;
using System.Diagnostics;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14;
using System.Collections;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf8.Atoms
{
	/// <summary>
	/// An Atom containing an array of other Atoms.
	/// </summary>
	[Category("Component")]
	[Description("An Atom containing an array of other Atoms.")]
	public sealed class ArrayAtom : Atom, IList<Atom>, IList
	{
		internal ArrayAtom(NAtom inAtom) : base(inAtom) {}

		/// <summary>
		/// ArrayAtom constructor.
		/// </summary>
		[Category("Settings"), Description("ArrayAtom constructor.")]
		public ArrayAtom()
		{
			// Built directly from a native array atom.
			mAtom = NAtom.NewFromType(AtomType.Array);
		}

		/// <summary>
		/// The number of Atoms in the array.
		/// </summary>
		[Category("Settings"), Description("The number of Atoms in the array.")]
		public int Count {
			// All count reads go to the native array, so the value reflects changes made through
			// any other reference.
			get { return XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)); }
		}

		/// <summary>
		/// Copies the Atoms into an array.
		/// </summary>
		[Category("Settings"), Description("Copies the Atoms into an array.")]
		public void CopyTo(Atom[] array, int index)
		{
			int k2 = this.Count;
			for (int i = 0; i < k2; i++)
			{
				// No bounds check is made up front; an array too short for the atoms throws
				// partway through, leaving earlier slots written.
				array.SetValue(this[i], index);
				index++;
			}
		}

		#region IList Members

		/// <summary>
		/// Gets or sets the Atom at the specified index.
		/// </summary>
		[Category("Settings"), Description("Gets or sets the Atom at the specified index.")]
		public Atom this[int index] {
			get {
				NAtom atom = mAtom.get_PropAtom(AtomMethod.Item, index);
				GC.KeepAlive(this);
				// The native getter returns a null atom for an index out of range, which becomes
				// ArgumentOutOfRangeException here.
				if (atom.IsNull)
					throw new ArgumentOutOfRangeException(am.bkj(1512669709));
				return Atom.CreateFromIntPtr(atom);
			}
			set {
				if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0))
					throw new ArgumentOutOfRangeException(am.bkj(1512669720));
				// The value is replaced by an insertable form before storing; both the array and
				// the stored atom are kept alive until the native call ends.
				value = Atom.GetInsertable(value);
				mAtom.set_PropAtom(AtomMethod.Item, index, value.mAtom);
				GC.KeepAlive(this);
				GC.KeepAlive(value);
			}
		}

		/// <summary>
		/// Gets or sets the integer at the specified index.
		/// </summary>
		[Category("Settings"), Description("Gets or sets the integer at the specified index.")]
		public int this[int index, int def] {
			get {
				// Int32.MinValue signals a missing or non-integer entry, so def is returned; a
				// stored Int32.MinValue is therefore indistinguishable from missing.
				int i = mAtom.get_PropInt32(AtomMethod.Integers, index);
				GC.KeepAlive(this);
				return i != Int32.MinValue ? i : def;
			}
			set {
				// Only existing slots may be set; appending goes through Add.
				if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0))
					throw new ArgumentOutOfRangeException(am.bkj(1512669719));
				mAtom.set_PropInt32(AtomMethod.Integers, index, value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Gets or sets the double at the specified index.
		/// </summary>
		[Category("Settings"), Description("Gets or sets the double at the specified index.")]
		public double this[int index, double def] {
			get {
				double d = mAtom.get_PropDouble(AtomMethod.Doubles, index);
				GC.KeepAlive(this);
				// Double.MaxValue is the native "not present" marker, so a stored Double.MaxValue
				// also comes back as def.
				return d != Double.MaxValue ? d : def;
			}
			set {
				if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0))
					throw new ArgumentOutOfRangeException(am.bkj(1512670178));
				mAtom.set_PropDouble(AtomMethod.Doubles, index, value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Gets or sets the string at the specified index.
		/// </summary>
		[Category("Settings"), Description("Gets or sets the string at the specified index.")]
		public string this[int index, string def] {
			get {
				string s = mAtom.get_PropString(AtomMethod.Strings, index);
				GC.KeepAlive(this);
				// A returned string equal to the marker value is read as "not present" and yields
				// def.
				return s != am.bkj(1512966897) ? s : def;
			}
			set {
				if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0))
					throw new ArgumentOutOfRangeException(am.bkj(1512670201));
				mAtom.set_PropString(AtomMethod.Strings, index, value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Inherited from ICollection.
		/// </summary>
		#pragma warning disable SA1202 // Elements should be ordered by access
		void ICollection<Atom>.Add(Atom value)
		#pragma warning restore SA1202 // Elements should be ordered by access
		{
			this.Add(value);
		}

		/// <summary>
		/// Inherited from ICollection.
		/// </summary>
		bool ICollection<Atom>.IsReadOnly => false;
		#endregion

		#region IList Members

		/// <summary>
		/// Inherited from IList.
		/// </summary>
		#pragma warning disable SA1202 // Elements should be ordered by access
		bool IList.IsFixedSize => false;

		/// <summary>
		/// Inherited from IList.
		/// </summary>
		bool IList.IsReadOnly => false;

		/// <summary>
		/// Inherited from IList.
		/// </summary>
		object IList.this[int index] {
		#pragma warning restore SA1202 // Elements should be ordered by access
			get { return this[index]; }
			set { this[index] = (Atom)value; }
		}

		/// <summary>
		/// Inherited from IList.
		/// </summary>
		int IList.Add(object value)
		{
			return this.Add((Atom)value);
		}

		/// <summary>
		/// Adds an Atom to the array.
		/// </summary>
		[Category("Settings"), Description("Add an Atom to the end of the array.")]
		public int Add(Atom value)
		{
			value = Atom.GetInsertable(value);
			mAtom.set_PropAtom(AtomMethod.Append, 0, value.mAtom);
			GC.KeepAlive(this);
			GC.KeepAlive(value);
			// The returned index is the count after the append, minus one; for a 3-item array it
			// returns 3.
			return this.Count - 1;
		}

		/// <summary>
		/// Adds an integer to the array.
		/// </summary>
		[Category("Settings"), Description("Add an integer to the end of the array.")]
		public int Add(int value)
		{
			// Int32.MaxValue as the index makes the native call append instead of overwrite.
			mAtom.set_PropInt32(AtomMethod.Integers, Int32.MaxValue, value);
			GC.KeepAlive(this);
			return this.Count - 1;
		}

		/// <summary>
		/// Adds a double to the array.
		/// </summary>
		[Category("Settings"), Description("Add a double to the end of the array.")]
		public int Add(double value)
		{
			mAtom.set_PropDouble(AtomMethod.Doubles, Int32.MaxValue, value);
			GC.KeepAlive(this);
			return this.Count - 1;
		}

		/// <summary>
		/// Adds a string to the array.
		/// </summary>
		[Category("Settings"), Description("Add a string to the end of the array.")]
		public int Add(string value)
		{
			mAtom.set_PropString(AtomMethod.Strings, Int32.MaxValue, value);
			GC.KeepAlive(this);
			return this.Count - 1;
		}

		/// <summary>
		/// Inherited from IList.
		/// </summary>
		bool IList.Contains(object value)
		{
			// A non-Atom yields false instead of an invalid cast; null passes through and finds
			// nothing.
			if (value != null && (value is Atom) == false)
				return false;
			return this.Contains((Atom)value);
		}
		
		/// <summary>
		/// Removes all Atoms from the array.
		/// </summary>
		[Category("Settings"), Description("Removes all Atoms from the array.")]
		public void Clear()
		{
			// A getter call used for its side effect: the native array is emptied and the result
			// ignored.
			mAtom.get_PropInt32(AtomMethod.ArrayClear, 0);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Determines whether the array contains a specific Atom.
		/// </summary>
		[Category("Settings"), Description("Determines whether the array contains a specific Atom.")]
		public bool Contains(Atom value)
		{
			return this.IndexOf(value) >= 0;
		}

		/// <summary>
		/// Inherited from IList.
		/// </summary>
		int IList.IndexOf(object value)
		{
			if (value != null && (value is Atom) == false)
				return -1;
			return this.IndexOf((Atom)value);
		}

		/// <summary>
		/// Determines the index of a specific Atom.
		/// </summary>
		[Category("Settings"), Description("Determines the index of a specific Atom.")]
		public int IndexOf(Atom value)
		{
			if (value != null)
			{
				int k2 = this.Count;
				for (int i = 0; i < k2; i++)
				{
					// Matches by Atom.Equals, so the first equal atom wins when there are
					// duplicates; null never matches.
					if (this[i].Equals(value))
						return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Inherited from IList.
		/// </summary>
		void IList.Insert(int index, object value)
		{
			this.Insert(index, (Atom)value);
		}

		/// <summary>
		/// Inherited from IList.
		/// </summary>
		void IList.Remove(object value)
		{
			if (value != null && (value is Atom) == false)
				return;
			this.Remove((Atom)value);
		}

		/// <summary>
		/// Inserts an Atom into the array at the specified position.
		/// </summary>
		[Category("Settings"), Description("Inserts an Atom into the array at the specified position.")]
		public void Insert(int index, Atom value)
		{
			// index may equal Count, which appends at the end.
			if (index < 0 || index > mAtom.get_PropInt32(AtomMethod.ArrayCount, 0))
				throw new ArgumentOutOfRangeException(am.bkj(1512670196));
			value = Atom.GetInsertable(value);
			mAtom.set_PropAtom(AtomMethod.Insert, index, value.mAtom);
			GC.KeepAlive(this);
			GC.KeepAlive(value);
		}

		/// <summary>
		/// Removes an Atom from the array.
		/// </summary>
		[Category("Settings"), Description("Removes an Atom from the array.")]
		public bool Remove(Atom value)
		{
			// Only the first matching atom is removed.
			int j = this.IndexOf(value);
			if (j < 0)
				return false;
			this.RemoveAt(j);
			return true;
		}

		/// <summary>
		/// Removes an Atom at a specified position from the array.
		/// </summary>
		[Category("Settings"), Description("Removes an Atom at a specified position from the array.")]
		public void RemoveAt(int index)
		{
			// The native call returns 0 when nothing was removed, as for an index out of range.
			int i = mAtom.get_PropInt32(AtomMethod.RemoveAt, index);
			GC.KeepAlive(this);
			if (i == 0)
				throw new ArgumentOutOfRangeException(am.bkj(1512670147));
		}

		#endregion

		#region IList Members Continued

		/// <summary>
		/// Gets an enumerator for the Collection.
		/// </summary>
		[Category("Settings"), Description("Gets an enumerator for the Collection.")]
		public IEnumerator<Atom> GetEnumerator()
		{
			return new ArrayAtomEnumerator(this);
		}

		/// <summary>
		/// Inherited from IList.
		/// </summary>
		bool ICollection.IsSynchronized => false;

		/// <summary>
		/// Inherited from IList.
		/// </summary>
		object ICollection.SyncRoot => this;

		/// <summary>
		/// Inherited from IList.
		/// </summary>
		void ICollection.CopyTo(Array array, int index)
		{
			int k2 = this.Count;
			for (int i = 0; i < k2; i++)
			{
				array.SetValue(this[i], index);
				index++;
			}
		}

		/// <summary>
		/// Inherited from IList.
		/// </summary>
		#pragma warning disable SA1202 // Elements should be ordered by access
		IEnumerator IEnumerable.GetEnumerator()
		#pragma warning restore SA1202 // Elements should be ordered by access
		{
			return this.GetEnumerator();
		}

		#endregion
	}

	internal sealed class ArrayAtomEnumerator : IEnumerator<Atom>
	{
		#region IEnumerator members
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ArrayAtom mArray;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mIndex;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mCount;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Atom mCurrent;

		public ArrayAtomEnumerator(ArrayAtom col)
		{
			mArray = col;
			mIndex = -1;
			// The count is captured once so MoveNext can detect a change in length during
			// iteration.
			mCount = mArray.Count;
			mCurrent = null;
		}

		void IDisposable.Dispose()
		{}

		public Atom Current {
			get {
				// Throws before the first MoveNext and after enumeration ends, since mCurrent is
				// null then.
				if (mCurrent == null)
					throw new InvalidOperationException();
				return mCurrent;
			}
		}

		object IEnumerator.Current {
			get {
				return this.Current;
			}
		}
		
		public bool MoveNext()
		{
			// The index advances even past the end, so repeated calls after the end keep returning
			// false.
			mIndex++;
			mCurrent = null;
			// Only changes in length are detected; replacing an item in place goes unnoticed.
			if (mCount != mArray.Count)
				throw new InvalidOperationException();
			if (mIndex < 0 || mIndex >= mCount)
				return false;
			mCurrent = mArray[mIndex];
			return true;
		}
		
		public void Reset()
		{
			// Count is not re-read, so after the array changes length the next MoveNext still
			// throws.
			mIndex = -1;
			mCurrent = null;
		}
		#endregion
	}
}
