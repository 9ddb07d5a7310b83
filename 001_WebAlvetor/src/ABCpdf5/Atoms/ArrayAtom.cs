using System;
using System.Collections;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf5.Atoms
{
	/// <summary>
	/// Summary description for ArrayAtom.
	/// </summary>
	[Category("Component")]
	[Description("An Atom containing an array of other Atoms.")]
	public sealed class ArrayAtom : Atom, IList
	{
		internal ArrayAtom(NAtom inAtom) : base(inAtom) { }

		/// <summary>
		/// ArrayAtom constructor.
		/// </summary>
		[Category("Settings")]
		[Description("ArrayAtom constructor.")]
		public ArrayAtom()
		{
			// Creates an empty native array owned by this atom.
			mAtom = NAtom.NewFromType(AtomType.Array);
		}

		/// <summary>
		/// The number of Atoms in the array.
		/// </summary>
		[Category("Settings")]
		[Description("The number of Atoms in the array.")]
		public int Count
		{
			get { return XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.ArrayCount, 0));}
		}
		/// <summary>
		/// Copies the Atoms into an array.
		/// </summary>
		[Category("Settings")]
		[Description("Copies the Atoms into an array.")]
		public void CopyTo(Atom[] array, int index)
		{
			int en = Count;
			// Copies from array position index onward. If the target is too short, SetValue throws
			// partway through, and the earlier elements have already been written.
			for (int i = 0; i < en; i++, index++) array.SetValue(this[i], index);
		}

		/// <summary>
		/// Gets or sets the Atom at the specified index.
		/// </summary>
		[Category("Settings")]
		[Description("Gets or sets the Atom at the specified index.")]
		public Atom this[int index]
		{
			get 
			{
				NAtom inAtom = mAtom.get_PropAtom(AtomMethod.Item, index);
				GC.KeepAlive(this);
				// A null handle is how the native side reports an index outside the array. That
				// covers negative values and values at or past Count, and the enumerator relies on
				// this exception to stop.
				if (inAtom.IsNull) throw new ArgumentOutOfRangeException("index");
				return Atom.CreateFromIntPtr(inAtom);
			}
			set 
			{
				if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)) throw new ArgumentOutOfRangeException("index");
				// A null value is stored as a PDF null atom. An atom that is already attached
				// somewhere is cloned, so the same native object is never placed in two
				// containers.
				value = Atom.GetInsertable(value);
				mAtom.set_PropAtom(AtomMethod.Item, index, value.mAtom);
				GC.KeepAlive(this);
				// Keeps value alive past the native call, because it may be a fresh clone or a
				// NullAtom that nothing else references.
				GC.KeepAlive(value);
			}
		}

		/// <summary>
		/// Gets or sets the integer at the specified index.
		/// </summary>
		[Category("Settings")]
		[Description("Gets or sets the integer at the specified index.")]
		public int this[int index, int def]
		{
			get
			{
				int a = mAtom.get_PropInt32(AtomMethod.Integers, index);
				GC.KeepAlive(this);
				// Int32.MinValue is the sentinel for "not an integer at this index", so a stored
				// MinValue cannot be told apart from a miss and returns def.
				if (a != Int32.MinValue) return a;
				return def;
			}
			set {
				if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)) throw new ArgumentOutOfRangeException("index");
				mAtom.set_PropInt32(AtomMethod.Integers, index, value);
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// Gets or sets the double at the specified index.
		/// </summary>
		[Category("Settings")]
		[Description("Gets or sets the double at the specified index.")]
		public double this[int index, double def]
		{
			get
			{
				double a = mAtom.get_PropDouble(AtomMethod.Doubles, index);
				GC.KeepAlive(this);
				// Double.MaxValue is the sentinel for a miss, so a stored MaxValue also returns
				// def.
				if (a != Double.MaxValue) return a;
				return def;
			}
			set {
				if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)) throw new ArgumentOutOfRangeException("index");
				mAtom.set_PropDouble(AtomMethod.Doubles, index, value);
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// Gets or sets the string at the specified index.
		/// </summary>
		[Category("Settings")]
		[Description("Gets or sets the string at the specified index.")]
		public string this[int index, string def]
		{
			get
			{
				string a = mAtom.get_PropString(AtomMethod.Strings, index);
				GC.KeepAlive(this);
				// This one-character sentinel marks a miss. A stored string equal to it returns
				// def.
				if (a != "￾") return a;
				return def;
			}
			set {
				if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)) throw new ArgumentOutOfRangeException("index");
				mAtom.set_PropString(AtomMethod.Strings, index, value);
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// Add an Atom to the end of the array.
		/// </summary>
		[Category("Settings")]
		[Description("Add an Atom to the end of the array.")]
		public int Add(Atom value)
		{
			value = Atom.GetInsertable(value);
			// Appends at the end, so the new element's index is Count - 1 afterwards.
			mAtom.set_PropAtom(AtomMethod.Append, 0, value.mAtom);
			GC.KeepAlive(this);
			GC.KeepAlive(value);
			return Count - 1;
		}
		/// <summary>
		/// Add an integer to the end of the array.
		/// </summary>
		[Category("Settings")]
		[Description("Add an integer to the end of the array.")]
		public int Add(int value)
		{
			// Int32.MaxValue as the index tells the native side to append rather than overwrite.
			// The Doubles and Strings overloads use the same convention.
			mAtom.set_PropInt32(AtomMethod.Integers, Int32.MaxValue, value);
			GC.KeepAlive(this);
			return Count - 1;
		}
		/// <summary>
		/// Add a double to the end of the array.
		/// </summary>
		[Category("Settings")]
		[Description("Add a double to the end of the array.")]
		public int Add(double value)
		{
			mAtom.set_PropDouble(AtomMethod.Doubles, Int32.MaxValue, value);
			GC.KeepAlive(this);
			return Count - 1;
		}
		/// <summary>
		/// Add a string to the end of the array.
		/// </summary>
		[Category("Settings")]
		[Description("Add a string to the end of the array.")]
		public int Add(string value)
		{
			mAtom.set_PropString(AtomMethod.Strings, Int32.MaxValue, value);
			GC.KeepAlive(this);
			return Count - 1;
		}
		/// <summary>
		/// Removes all Atoms from the array.
		/// </summary>
		[Category("Settings")]
		[Description("Removes all Atoms from the array.")]
		public void Clear()
		{
			// The clear is carried out as a property read. The returned value is ignored.
			mAtom.get_PropInt32(AtomMethod.ArrayClear, 0);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Determines whether the array contains a specific Atom.
		/// </summary>
		[Category("Settings")]
		[Description("Determines whether the array contains a specific Atom.")]
		public bool Contains(Atom value)
		{
			return IndexOf(value) >= 0;
		}
		/// <summary>
		/// Determines the index of a specific Atom.
		/// </summary>
		[Category("Settings")]
		[Description("Determines the index of a specific Atom.")]
		public int IndexOf(Atom value)
		{
			if (value != null)
			{
				int en = Count;
				// Equality is by hash and PDF text, not identity, so this returns the first
				// element with equal content. Each this[i] creates a new wrapper.
				for (int i = 0; i < en; i++) if (this[i].Equals(value)) return i;
			}
			return -1;
		}
		/// <summary>
		/// Inserts an Atom into the array at the specified position.
		/// </summary>
		[Category("Settings")]
		[Description("Inserts an Atom into the array at the specified position.")]
		public void Insert(int index, Atom value)
		{
			// Unlike the setters, index == Count is allowed here and appends at the end.
			if (index < 0 || index > mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)) throw new ArgumentOutOfRangeException("index");
			value = Atom.GetInsertable(value);
			mAtom.set_PropAtom(AtomMethod.Insert, index, value.mAtom);
			GC.KeepAlive(this);
			GC.KeepAlive(value);
		}
		/// <summary>
		/// Removes an Atom from the array.
		/// </summary>
		[Category("Settings")]
		[Description("Removes an Atom from the array.")]
		public void Remove(Atom value)
		{
			int ix = IndexOf(value);
			if (ix >= 0) RemoveAt(ix);
		}
		/// <summary>
		/// Removes an Atom at a specified position from the array.
		/// </summary>
		[Category("Settings")]
		[Description("Removes an Atom at a specified position from the array.")]
		public void RemoveAt(int index)
		{
			int a = mAtom.get_PropInt32(AtomMethod.RemoveAt, index);
			GC.KeepAlive(this);
			// The native call returns 0 when nothing was removed, which covers any index that is
			// out of range.
			if (a == 0) throw new ArgumentOutOfRangeException("index");
		}
		/// <summary>
		/// Gets an enumerator for the Collection.
		/// </summary>
		[Category("Settings")]
		[Description("Gets an enumerator for the Collection.")]
		public IEnumerator GetEnumerator()
		{
			return new ArrayAtomEnumerator(this);
		}

		bool IList.IsFixedSize
		{
			get { return false; }
		}

		bool IList.IsReadOnly
		{
			get { return false; }
		}

		object IList.this[int index]
		{
			get	{ return this[index]; }
			set	{ this[index] = (Atom)value; }
		}

		int IList.Add(object value)
		{
			return Add((Atom)value);
		}

		void IList.Clear()
		{
			Clear();
		}

		bool IList.Contains(object value)
		{
			// A non-Atom cannot be in the array, so this returns false instead of throwing on the
			// cast. A null value falls through and returns false in IndexOf.
			if (value != null && value is Atom == false) return false;
			return Contains((Atom)value);
		}

		int IList.IndexOf(object value)
		{
			if (value != null && value is Atom == false) return -1;
			return IndexOf((Atom)value);
		}

		void IList.Insert(int index, object value)
		{
			Insert(index, (Atom)value); 
		}

		void IList.Remove(object value)
		{
			// Values that are not Atoms are ignored, matching the non-throwing behaviour of
			// Contains and IndexOf.
			if (value == null || value is Atom)	Remove((Atom)value);
		}

		void IList.RemoveAt(int index)
		{
			RemoveAt(index);
		}

		int ICollection.Count
		{
			get { return Count; }			
		}

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		object ICollection.SyncRoot
		{
			// Not synchronized. Callers that lock on this only exclude each other, and the native
			// array itself is not locked.
			get { return this; }
		}

		void ICollection.CopyTo(System.Array array, int index)
		{
			int en = Count;
			for (int i = 0; i < en; i++, index++) array.SetValue(this[i], index);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
