using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf12.Atoms
{
#if !MINIMAL && !PYTHON
	/// <summary>
	/// Object containing an array of other Atoms.
	/// </summary>

	[
	Category("Component"),
	Description("An Atom containing an array of other Atoms."),
	DebuggerDisplay("{ToString()}")
	]
#endif
	public sealed class ArrayAtom : Atom, System.Collections.Generic.IList<Atom>, System.Collections.IList, System.Collections.ICollection, IEquatable<ArrayAtom>, IComparable<ArrayAtom>
	{
		#region ctors

		internal ArrayAtom(WebAlvetor.ABCpdf14.Internal.NAtom inAtom) : base(inAtom) { }

#if !MINIMAL && !PYTHON
		/// <summary>
		/// ArrayAtom constructor.
		/// </summary>
		[
		Category("Settings"),
		Description("ArrayAtom constructor.")
		]
#endif
		public ArrayAtom()
		{
			mAtom = WebAlvetor.ABCpdf14.Internal.NAtom.NewFromType(AtomType.Array);
		}

#if !MINIMAL && !PYTHON
		/// <summary>
		/// Create an ArrayAtom from a XRect representation.
		/// </summary>
		[
		Category("Settings"),
		Description("Create an ArrayAtom from a XRect representation.")
		]
#endif
		public static ArrayAtom FromXRect(XRect value)
		{
			return FromString("[" + value.ToString() + "]") as ArrayAtom;
		}

#if !MINIMAL && !PYTHON
		/// <summary>
		/// Create an ArrayAtom from a XTransform representation.
		/// </summary>
		[
		Category("Settings"),
		Description("Create an ArrayAtom from a XTransform representation.")
		]
#endif
		public static ArrayAtom FromXTransform(XTransform value)
		{
			return FromString("[" + value.ToString() + "]") as ArrayAtom;
		}

#if !MINIMAL && !PYTHON
		/// <summary>
		/// Create an array of Atoms from a string containing a sequence of PDF objects.
		/// </summary>
		[
		Category("Settings"),
		Description("Create an array of Atoms from a string containing a sequence of PDF objects.")
		]
#endif
		public static ArrayAtom FromContentStream(string value)
		{
			return FromContentStream(ObjectUtils.ContentStreamToBytes(value));
		}

#if !MINIMAL && !PYTHON
		/// <summary>
		/// Create an array of Atoms from a byte array containing a sequence of PDF objects.
		/// </summary>
		[
		Category("Settings"),
		Description("Create an array of Atoms from a byte array containing a sequence of PDF objects.")
		]
#endif
		public static ArrayAtom FromContentStream(byte[] value)
		{
			// create the atom, setting properties accordingly
			ArrayAtom a = (ArrayAtom)Atom.CreateFromIntPtr(WebAlvetor.ABCpdf14.Internal.NAtom.NewArrayFromStream(value, value.Length));
			a.IsContentStream = true;
			a.ItemsPerLine = 20;
			return a;
		}

#if !MINIMAL && !PYTHON
		/// <summary>
		/// Create an array of Atoms from a byte array containing a sequence of PDF objects.
		/// </summary>
		[
		Category("Settings"),
		Description("Create an array of Atoms from a byte array containing a sequence of PDF objects.")
		]
#endif
		public static ArrayAtom FromContentStream(byte[] value, out IList<int> offsets)
		{
			// create the atom, setting properties accordingly and retrieving the offsets
			ArrayAtom a = (ArrayAtom)Atom.CreateFromIntPtr(WebAlvetor.ABCpdf14.Internal.NAtom.NewArrayFromStream(value, value.Length, out offsets));
			a.IsContentStream = true;
			a.ItemsPerLine = 20;
			return a;
		}

#if !MINIMAL && !PYTHON
		/// <summary>
		/// Create an array of NameAtoms from an array containing a list of strings.
		/// </summary>
		[
		Category("Settings"),
		Description("Create an array of NameAtoms from an array containing a list of strings.")
		]
#endif
		public static ArrayAtom FromNames(IList<string> items)
		{
			// put the array of strings into an array of NameAtoms
			if (items == null) return null;
			ArrayAtom arr = new ArrayAtom();
			foreach (string str in items) arr.Add(new NameAtom(str));
			return arr;
		}

#if !MINIMAL && !PYTHON
		/// <summary>
		/// Create an array of StringAtoms from an array containing a list of strings.
		/// </summary>
		[
		Category("Settings"),
		Description("Create an array of StringAtoms from an array containing a list of strings.")
		]
#endif
		public static ArrayAtom FromStrings(IList<string> items)
		{
			// put the array of strings into an array of StringAtoms
			if (items == null) return null;
			ArrayAtom arr = new ArrayAtom();
			foreach (string str in items) arr.Add(new StringAtom(str));
			return arr;
		}

#if !MINIMAL && !PYTHON
		/// <summary>
		/// Create an array of NumAtoms from an array containing a list of integers.
		/// </summary>
		[
		Category("Settings"),
		Description("Create an array of NumAtoms from an array containing a list of integers.")
		]
#endif
		public static ArrayAtom FromNums(IList<int> items)
		{
			// put the array of integers into an array of NumAtoms
			if (items == null) return null;
			ArrayAtom arr = new ArrayAtom();
			foreach (int value in items) arr.Add(new NumAtom(value));
			return arr;
		}

#if !MINIMAL && !PYTHON
		/// <summary>
		/// Create an array of NumAtoms from an array containing a list of doubles.
		/// </summary>
		[
		Category("Settings"),
		Description("Create an array of NumAtoms from an array containing a list of doubles.")
		]
#endif
		public static ArrayAtom FromNums(IList<double> items)
		{
			// put the array of doubles into an array of NumAtoms
			if (items == null) return null;
			ArrayAtom arr = new ArrayAtom();
			foreach (double value in items) arr.Add(new NumAtom(value));
			return arr;
		}

		#endregion

		#region ICollection methods

#if !MINIMAL && !PYTHON
		/// <summary>
		/// The number of Atoms in the array.
		/// </summary>
		[
		Category("Settings"),
		Description("The number of Atoms in the array.")
		]
#endif
		public int Count { get { return XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)); } }
		internal ReadOnlyCollection<Atom> Items { get { return new ReadOnlyCollection<Atom>(this); } }

#if !MINIMAL && !PYTHON
		/// <summary>
		/// Copies the Atoms into an array.
		/// </summary>
		[
		Category("Settings"),
		Description("Copies the Atoms into an array.")
		]
#endif
		public void CopyTo(Atom[] array, int index)
		{
			int max = Count;
			for (int i = 0; i < max; i++)
			{
				array.SetValue(this[i], index);
				index++;
			}
		}

		#endregion

		#region IList methods

#if !MINIMAL && !PYTHON
		/// <summary>
		/// Gets or sets the Atom at the specified index.
		/// </summary>
		[
		Category("Settings"),
		Description("Gets or sets the Atom at the specified index.")
		]
#endif
		public Atom this[int index]
		{
			get
			{
				WebAlvetor.ABCpdf14.Internal.NAtom inAtom = mAtom.get_PropAtom(AtomMethod.Item, index);
				GC.KeepAlive(this);
				if (inAtom.IsNull) throw new ArgumentOutOfRangeException(WebAlvetor.ABCpdf12.Localization.Strings.OutOfRange);
				bool isContentStream = IsContentStream;
				return CreateFromIntPtr(inAtom, isContentStream, isContentStream);
			}
			set
			{
				if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)) throw new ArgumentOutOfRangeException(WebAlvetor.ABCpdf12.Localization.Strings.OutOfRange);
				value = GetInsertable(value);
				mAtom.set_PropAtom(AtomMethod.Item, index, value.mAtom);
				GC.KeepAlive(this);
				GC.KeepAlive(value);
			}
		}

#if !MINIMAL && !PYTHON
		/// <summary>
		/// Gets or sets the integer at the specified index.
		/// </summary>
		[
		Category("Settings"),
		Description("Gets or sets the integer at the specified index.")
		]
#endif
		public int this[int index, int def]
		{
			get
			{
				int ret = mAtom.get_PropInt32(AtomMethod.Integers, index);
				GC.KeepAlive(this);
				return ret == int.MinValue ? def : ret;
			}
			set
			{
				if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)) throw new ArgumentOutOfRangeException(WebAlvetor.ABCpdf12.Localization.Strings.OutOfRange);
				mAtom.set_PropInt32(AtomMethod.Integers, index, value);
				GC.KeepAlive(this);
			}
		}

#if !MINIMAL && !PYTHON
		/// <summary>
		/// Gets or sets the double at the specified index.
		/// </summary>
		[
		Category("Settings"),
		Description("Gets or sets the double at the specified index.")
		]
#endif
		public double this[int index, double def]
		{
			get
			{
				double ret = mAtom.get_PropDouble(AtomMethod.Doubles, index);
				GC.KeepAlive(this);
				return ret == double.MaxValue ? def : ret;
			}
			set
			{
				if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)) throw new ArgumentOutOfRangeException(WebAlvetor.ABCpdf12.Localization.Strings.OutOfRange);
				mAtom.set_PropDouble(AtomMethod.Doubles, index, value);
				GC.KeepAlive(this);
			}
		}

#if !MINIMAL && !PYTHON
		/// <summary>
		/// Gets or sets the string at the specified index.
		/// </summary>
		[
		Category("Settings"),
		Description("Gets or sets the string at the specified index.")
		]
#endif
		public string this[int index, string def]
		{
			get
			{
				string ret = mAtom.get_PropString(AtomMethod.Strings, index);
				GC.KeepAlive(this);
				return ret == Const.None ? def : ret;
			}
			set
			{
				if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)) throw new ArgumentOutOfRangeException(WebAlvetor.ABCpdf12.Localization.Strings.OutOfRange);
				mAtom.set_PropString(AtomMethod.Strings, index, value);
				GC.KeepAlive(this);
			}
		}

#if !MINIMAL && !PYTHON
		/// <summary>
		/// Gets or sets the name at the specified index.
		/// </summary>
		[
		Category("Settings"),
		Description("Gets or sets the name at the specified index.")
		]
#endif
		public string this[int index, System.Enum def]
		{
			get
			{
				string ret = mAtom.get_PropString(AtomMethod.Names, index);
				GC.KeepAlive(this);
				return ret == Const.None ? (def != null ? def.ToString() : null) : ret;
			}
			set
			{
				if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)) throw new ArgumentOutOfRangeException(WebAlvetor.ABCpdf12.Localization.Strings.OutOfRange);
				mAtom.set_PropString(AtomMethod.Names, index, value);
				GC.KeepAlive(this);
			}
		}

#if !MINIMAL && !PYTHON
		/// <summary>
		/// Gets or sets the data at the specified index.
		/// </summary>
		[
		Category("Settings"),
		Description("Gets or sets the data at the specified index.")
		]
#endif
		public byte[] this[int index, byte[] def]
		{
			get
			{
				byte[] ret = ObjectUtils.GetPropData(mAtom, AtomMethod.Text, index, 0, 0);
				GC.KeepAlive(this);
				return ret != null ? ret : def;
			}
			set
			{
				if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)) throw new ArgumentOutOfRangeException(WebAlvetor.ABCpdf12.Localization.Strings.OutOfRange);
				mAtom.set_PropData(AtomMethod.Text, index, value, value.Length);
				GC.KeepAlive(this);
			}
		}

#if !MINIMAL && !PYTHON
		/// <summary>
		/// Add an Atom to the end of the array.
		/// </summary>
		[
		Category("Settings"),
		Description("Add an Atom to the end of the array.")
		]
#endif
		public int Add(Atom value)
		{
			value = GetInsertable(value);
			mAtom.set_PropAtom(AtomMethod.Append, 0, value.mAtom);
			GC.KeepAlive(this);
			GC.KeepAlive(value);
			return Count - 1;
		}

#if !MINIMAL && !PYTHON
		/// <summary>
		/// Add an integer to the end of the array.
		/// </summary>
		[
		Category("Settings"),
		Description("Add an integer to the end of the array.")
		]
#endif
		public int Add(int value)
		{
			mAtom.set_PropInt32(AtomMethod.Integers, int.MaxValue, value);
			GC.KeepAlive(this);
			return Count - 1;
		}

#if !MINIMAL && !PYTHON
		/// <summary>
		/// Add a double to the end of the array.
		/// </summary>
		[
		Category("Settings"),
		Description("Add a double to the end of the array.")
		]
#endif
		public int Add(double value)
		{
			mAtom.set_PropDouble(AtomMethod.Doubles, int.MaxValue, value);
			GC.KeepAlive(this);
			return Count - 1;
		}

#if !MINIMAL && !PYTHON
		/// <summary>
		/// Add a string to the end of the array.
		/// </summary>
		[
		Category("Settings"),
		Description("Add a string to the end of the array.")
		]
#endif
		public int Add(string value)
		{
			mAtom.set_PropString(AtomMethod.Strings, int.MaxValue, value);
			GC.KeepAlive(this);
			return Count - 1;
		}

#if !MINIMAL && !PYTHON
		/// <summary>
		/// Removes all Atoms from the array.
		/// </summary>
		[
		Category("Settings"),
		Description("Removes all Atoms from the array.")
		]
#endif
		public void Clear()
		{
			mAtom.get_PropInt32(AtomMethod.ArrayClear, 0);
			GC.KeepAlive(this);
		}

#if !MINIMAL && !PYTHON
		/// <summary>
		/// Determines whether the array contains a specific Atom.
		/// </summary>
		[
		Category("Settings"),
		Description("Determines whether the array contains a specific Atom.")
		]
#endif
		public bool Contains(Atom value) { return IndexOf(value) >= 0; }

#if !MINIMAL && !PYTHON
		/// <summary>
		/// Determines the index of a specific Atom.
		/// </summary>
		[
		Category("Settings"),
		Description("Determines the index of a specific Atom.")
		]
#endif
		public int IndexOf(Atom value)
		{
			// search for the atom
			if (value != null)
			{
				int max = Count;
				for (int i = 0; i < max; i++) if (this[i].Equals(value)) return i;
			}
			return -1;
		}

#if !MINIMAL && !PYTHON
		/// <summary>
		/// Inserts an Atom into the array at the specified position.
		/// </summary>
		[
		Category("Settings"),
		Description("Inserts an Atom into the array at the specified position.")
		]
#endif
		public void Insert(int index, Atom value)
		{
			if (index < 0 || index > mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)) throw new ArgumentOutOfRangeException(WebAlvetor.ABCpdf12.Localization.Strings.OutOfRange);
			value = GetInsertable(value);
			mAtom.set_PropAtom(AtomMethod.Insert, index, value.mAtom);
			GC.KeepAlive(this);
			GC.KeepAlive(value);
		}

#if !MINIMAL && !PYTHON
		/// <summary>
		/// Removes an Atom from the array.
		/// </summary>
		[
		Category("Settings"),
		Description("Removes an Atom from the array.")
		]
#endif
		public bool Remove(Atom value)
		{
			int i = IndexOf(value);
			if (i < 0) return false;
			RemoveAt(i);
			return true;
		}

#if !MINIMAL && !PYTHON
		/// <summary>
		/// Removes an Atom at a specified position from the array.
		/// </summary>
		[
		Category("Settings"),
		Description("Removes an Atom at a specified position from the array.")
		]
#endif
		public void RemoveAt(int index)
		{
			int removed = mAtom.get_PropInt32(AtomMethod.RemoveAt, index);
			GC.KeepAlive(this);
			if (removed == 0) throw new ArgumentOutOfRangeException(WebAlvetor.ABCpdf12.Localization.Strings.OutOfRange);
		}
		#endregion

		#region IEnumerable methods

#if !MINIMAL && !PYTHON
		/// <summary>
		/// Gets an enumerator for the Collection.
		/// </summary>
		[
		Category("Settings"),
		Description("Gets an enumerator for the Collection.")
		]
#endif
		public new IEnumerator<Atom> GetEnumerator()
		{
			return new ArrayAtomEnumerator(this);
		}

		#endregion

		#region ICollection methods (adding)

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			bool ICollection<Atom>.IsReadOnly { get { return false; } }
		void ICollection<Atom>.Add(Atom value) { Add(value); }

		#endregion

		#region IList methods (adding)

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			bool IList.IsFixedSize { get { return false; } }
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			bool IList.IsReadOnly { get { return false; } }
		object IList.this[int index]
		{
			get { return this[index]; }
			set { this[index] = (Atom)value; }
		}
		int IList.Add(object value) { return Add((Atom)value); }
		bool IList.Contains(object value) { return value != null && !(value is Atom) ? false : Contains((Atom)value); }
		int IList.IndexOf(object value) { return value != null && !(value is Atom) ? -1 : IndexOf((Atom)value); }
		void IList.Insert(int index, object value) { Insert(index, (Atom)value); }
		void IList.Remove(object value) { if (value == null || value is Atom) Remove((Atom)value); }

		#endregion

		#region ICollection methods (adding)

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			bool ICollection.IsSynchronized { get { return false; } }
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			object ICollection.SyncRoot { get { return this; } }
		void ICollection.CopyTo(Array array, int index)
		{
			int max = Count;
			for (int i = 0; i < max; i++)
			{
				array.SetValue(this[i], index);
				index++;
			}
		}

		#endregion

		#region IEnumerable methods (adding)

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		#region IEquatable<ArrayAtom> methods

#if !MINIMAL && !PYTHON
		/// <summary>
		/// Test whether the two ArrayAtoms are the same.
		/// </summary>
		[
		Category("Settings"),
		Description("Test whether the two ArrayAtoms are the same.")
		]
#endif
		public bool Equals(ArrayAtom other) { return base.Equals(other); }

		#endregion

		#region IComparable<ArrayAtom> methods

		public int CompareTo(ArrayAtom other) { return base.CompareTo(other); }

		#endregion

		#region Methods

		/// <summary>
		/// Inserts the elements of an ArrayAtom into this ArrayAtom at the specified position.
		/// </summary>
		/// <param name="index">The index at which the new elements should be inserted.</param>
		/// <param name="array">The ArrayAtom to insert.</param>
		public void InsertRange(int index, ArrayAtom array)
		{
			if (array == null) throw new ArgumentNullException(WebAlvetor.ABCpdf12.Localization.Strings.ArgNull);
			if (index < 0 || index > Count) throw new ArgumentOutOfRangeException(WebAlvetor.ABCpdf12.Localization.Strings.OutOfRange);

			mAtom.InsertRange(index, array.mAtom, 0, array.Count);
			GC.KeepAlive(this);
			GC.KeepAlive(array);
		}

		/// <summary>
		/// Adds the elements of an ArrayAtom to the end of this ArrayAtom.
		/// </summary>
		/// <param name="array">The array to be added to the end of the list.</param>
		public void AddRange(ArrayAtom array) { InsertRange(Count, array); }

		/// <summary>
		/// Creates a copy of a range of elements in the source ArrayAtom.
		/// </summary>
		/// <param name="index">The zero-based ArrayAtom index at which the range starts.</param>
		/// <param name="count">The number of elements in the range.</param>
		/// <returns>A copy of a range of elements from the source ArrayAtom.</returns>
		public ArrayAtom GetRange(int index, int count)
		{
			if (index < 0 || count < 0) throw new ArgumentOutOfRangeException();
			if (index + count > Count) throw new ArgumentException();

			ArrayAtom range = new ArrayAtom();
			range.mAtom.InsertRange(0, mAtom, index, count);
			GC.KeepAlive(this);
			return range;
		}

		/// <summary>
		/// Removes a range of elements from the ArrayAtom.
		/// </summary>
		/// <param name="index">The zero-based starting index of the range of elements to remove.</param>
		/// <param name="count">The number of elements to remove.</param>
		public void RemoveRange(int index, int count)
		{
			if (index < 0 || count < 0) throw new ArgumentOutOfRangeException();
			if (index + count > Count) throw new ArgumentException();

			mAtom.set_PropInt32(AtomMethod.RemoveRange, index, count);
			GC.KeepAlive(this);
		}

		#endregion

		#region ToString

#if !MINIMAL && !PYTHON
		/// <summary>
		/// The string representation of the Atom as it would appear in a PDF.
		/// </summary>
		[
		Category("Settings"),
		Description("The string representation of the Atom as it would appear in a PDF.")
		]
#endif
		public override string ToString(string format)
		{
			// check for newlines
			int itemsPerLine = 0;
			if (format != null)
			{
				// convert to lower
				format = format.ToLowerInvariant();

				// see if we have itemsPerLine specified
				int i = format.IndexOf('n');
				if (i >= 0)
				{
					// get past the n
					i++;
					// scan chars not separated by white space
					int j = 0;
					for (int k = i; k < format.Length; k++)
					{
						if (!char.IsDigit(format[k])) break;
						j++;
					}
					if (j > 0)
					{
						// looks like we have a number of newlines specified
						int t = 0;
						if (int.TryParse(format.Substring(i, j), out t)) itemsPerLine = t;
					}
				}
			}
			return XUtils.KeepAlive(this, mAtom.get_PropString(AtomMethod._ToString, itemsPerLine));
		}
		#endregion

		#region Internal properties

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal bool IsContentStream { get { return XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.IsContentStream, 0)) != 0; } set { mAtom.set_PropInt32(AtomMethod.IsContentStream, 0, value ? 1 : 0); GC.KeepAlive(this); } }
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal int ItemsPerLine { get { return XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.ItemsPerLine, 0)); } set { mAtom.set_PropInt32(AtomMethod.ItemsPerLine, 0, value); GC.KeepAlive(this); } }

		#endregion
	}
}
