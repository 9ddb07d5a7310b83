using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf10.Objects
{
	/// <summary>
	/// A collection of <see cref="Field"/>s within a <see cref="Doc"/>.
	/// </summary>
	[Category("Component"), Description("A collection of Fields")]
	public class Fields : IList<Field>, IList
	{
		/// <summary>
		/// The Fields held in the collection.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Field[] mEntries;

		/// <summary>
		/// The index of each named Field.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Dictionary<string, int> mNames;

		/// <summary>
		/// Whether the collection is read-only.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool mReadOnly = true;

		/// <summary>
		/// Whether the collection has a fixed size.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool mFixedSize = true;

		/// <summary>
		/// Create a new Fields collection. This should not generally be used. Normally, the collections are created by something else.
		/// </summary>
		internal Fields(Field[] fields, string[] names)
		{
			// Both arrays are required, but names may be shorter than fields; fields with no
			// matching name are reachable only by index.
			if (fields == null || names == null)
			{
				throw new NullReferenceException();
			}

			mEntries = fields;

			// Sized from fields rather than names, since at most one name per field is expected to
			// be stored.
			mNames = new Dictionary<string, int>(fields.Length);

			for (int ii = 0; ii < names.Length; ii++)
			{
				// Empty names are skipped, and for a duplicate name only the first index is kept,
				// so a later field with the same name is reachable only by position.
				if (!string.IsNullOrEmpty(names[ii]) && !mNames.ContainsKey(names[ii]))
				{
					mNames.Add(names[ii], ii);
				}
			}
		}

		/// <summary>
		/// The number of Fields in the collection.
		/// </summary>
		[Category("Settings"), Description("The number of Fields in the collection.")]
		public int Count
		{
			get
			{
				return mEntries.Length;
			}
		}

		/// <summary>
		/// A read-only list of Fields.
		/// </summary>
		internal System.Collections.ObjectModel.ReadOnlyCollection<Field> Items
		{
			get
			{
				// A fresh wrapper on each call that reads through this collection, so later
				// changes to mEntries show up in it.
				return new System.Collections.ObjectModel.ReadOnlyCollection<Field>(this);
			}
		}

		/// <summary>
		/// Copies the contents of the Fields into a standard array.
		/// </summary>
		[Category("Settings"), Description("Copies the Fields into an array.")]
		public void CopyTo(Field[] array, int index)
		{
			// Count is read once before the loop, and the target is filled from index upward; the
			// array must hold at least index plus Count slots.
			for (int ii = Count, jj = 0; jj < ii; jj++)
			{
				array.SetValue(this.mEntries[jj], index);
				index++;
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="Field"/> at a particular index.
		/// </summary>
		[Category("Settings"), Description("Gets or sets the Field at the specified index.")]
		public Field this[int index]
		{
			get
			{
				if (index < 0 || index >= this.mEntries.Length)
				{
					throw new ArgumentOutOfRangeException(WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980449));
				}
				return this.mEntries[index];
			}
			set
			{
				if (this.mReadOnly)
				{
					throw new NotSupportedException();
				}
				if (index < 0 || index >= this.mEntries.Length)
				{
					throw new ArgumentOutOfRangeException(WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980476));
				}
				this.mEntries[index] = value;
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="Field"/> of a particular name.
		/// </summary>
		[Category("Settings"), Description("Gets or sets the Field of the specified name.")]
		public Field this[string name]
		{
			get
			{
                // A null name makes the dictionary lookup throw; an unknown name gives null rather
                // than an exception.
                if (mNames.TryGetValue(name, out int index))
				{
					// The stored index goes back through the bounds-checked indexer, so an index
					// left stale by a remove or insert throws instead of returning a wrong field.
					return this[index];
				}
				return null;
			}
			set
			{
				// Lookup by name is read-only even when the collection is not, because mNames is
				// built only in the constructor.
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Add a <see cref="Field"/> to the end of the list.
		/// </summary>
		[Category("Settings"), Description("Add a Field to the end of the list.")]
		public int Add(Field value)
		{
			if (this.mReadOnly || this.mFixedSize)
			{
				throw new NotSupportedException();
			}
			// Inserting at Length appends, so the new field's index is the new Length minus one;
			// for a list of 3 fields the return value is 3.
			Insert(this.mEntries.Length, value);
			return this.mEntries.Length - 1;
		}

		/// <summary>
		/// Removes all the <see cref="Field"/>s from the list.
		/// </summary>
		[Category("Settings"), Description("Removes all Fields.")]
		public void Clear()
		{
			// Both flags must be clear, as with Add, Insert, Remove and RemoveAt.
			if (this.mReadOnly || this.mFixedSize)
			{
				throw new NotSupportedException();
			}
			// The length is taken once, because each RemoveAt(0) shrinks mEntries; with 4 fields
			// the loop runs exactly 4 times.
			int ii = this.mEntries.Length;
            for (int jj = 0; jj < ii; jj++)
            {
                RemoveAt(0);
            }
		}

		/// <summary>
		/// Determines whether the list contains a <see cref="Field"/>.
		/// </summary>
		[Category("Settings"), Description("Determines whether the list contains a specific Field.")]
		public bool Contains(Field value)
		{
			return IndexOf(value) >= 0;
		}

		/// <summary>
		/// Determines the index of a <see cref="Field"/> in the list of <see cref="Field"/>s.
		/// </summary>
		[Category("Settings"), Description("Determines the index of a specific Field.")]
		public int IndexOf(Field value)
		{
			// A null value is never found, even though the setter can store null; a null entry in
			// the list would make Equals throw here.
			if (value != null)
			{
				int ii = Count;
				for (int jj = 0; jj < ii; jj++)
				{
					// The first match by Equals wins, so with duplicate fields Remove takes out
					// only the earliest one.
					if (this[jj].Equals(value))
					{
						return jj;
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Inserts a <see cref="Field"/> into the list at a particular position.
		/// </summary>
		[Category("Settings"), Description("Inserts a Field into the list at the specified position.")]
		public void Insert(int index, Field value)
		{
			if (this.mReadOnly || this.mFixedSize)
			{
				throw new NotSupportedException();
			}
			// index may equal Length, which appends; anything above it is rejected.
			if (index < 0 || index > this.mEntries.Length)
			{
				throw new ArgumentOutOfRangeException(WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980427));
			}
			// The array is copied on every insert, so it grows by exactly one slot each time.
			Field[] array = new Field[this.mEntries.Length + 1];
			Array.Copy(this.mEntries, 0, array, 0, index);
			array[index] = value;
			// The tail moves up by one; for Length 3 and index 1, entries 1 and 2 go to slots 2
			// and 3.
			Array.Copy(this.mEntries, index, array, index + 1, this.mEntries.Length - index);
			this.mEntries = array;
		}

		/// <summary>
		/// Removes a specific <see cref="Field"/> from the list.
		/// </summary>
		[Category("Settings"), Description("Removes a Field.")]
		public bool Remove(Field value)
		{
			if (this.mReadOnly || this.mFixedSize)
			{
				throw new NotSupportedException();
			}
			int num = IndexOf(value);
			if (num < 0)
			{
				return false;
			}
			RemoveAt(num);
			return true;
		}

		/// <summary>
		/// Removes a <see cref="Field"/> at a particular position from the list.
		/// </summary>
		[Category("Settings"), Description("Removes a Field at a specified position.")]
		public void RemoveAt(int index)
		{
			if (this.mReadOnly || this.mFixedSize)
			{
				throw new NotSupportedException();
			}
			if (index < 0 || index >= this.mEntries.Length)
			{
				throw new ArgumentOutOfRangeException(WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980422));
			}
			// Removing the last remaining field leaves an empty array, not null, so Count stays 0.
			Field[] array = new Field[this.mEntries.Length - 1];
			if (index > 0)
			{
				Array.Copy(this.mEntries, 0, array, 0, index);
			}
			// The tail moves down by one; for Length 4 and index 1, three entries are copied back
			// to slots 1 to 3.
			Array.Copy(this.mEntries, index + 1, array, index, this.mEntries.Length - index - 1);
			this.mEntries = array;
		}

		/// <summary>
		/// Returns an enumerator that can iterate through a collection via foreach.
		/// </summary>
		[Category("Settings"), Description("Gets an enumerator for the Collection.")]
		public IEnumerator<Field> GetEnumerator()
		{
			return new FieldEnumerator(this);
		}

		#region ICollection members
		/// <summary>
		/// Gets a value indicating whether the <see cref="System.Collections.Generic.ICollection`1"/> is read-only.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		bool System.Collections.Generic.ICollection<Field>.IsReadOnly
		{
			get
			{
				return this.mReadOnly;
			}
		}

		/// <summary>
		/// Adds an item to the <see cref="System.Collections.Generic.ICollection`1"/>.
		/// </summary>
		void System.Collections.Generic.ICollection<Field>.Add(Field value)
		{
			Add(value);
		}

		#endregion

		#region IList members
		/// <summary>
		/// Gets whether the collection has a fixed size.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		bool IList.IsFixedSize
		{
			get
			{
				return this.mFixedSize;
			}
		}

		/// <summary>
		/// Gets whether the collection is read only.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		bool IList.IsReadOnly
		{
			get
			{
				return this.mReadOnly;
			}
		}

		/// <summary>
		/// Gets or sets the value of an item in the collection.
		/// </summary>
		object IList.this[int index]
		{
			get
			{
				return this[index];
			}
			set
			{
				this[index] = (Field)value;
			}
		}

		/// <summary>
		/// Adds an item to the <see cref="System.Collections.IList"/>. 
		/// </summary>
		int IList.Add(object value)
		{
			return Add((Field)value);
		}

		/// <summary>
		/// Determines whether the <see cref="System.Collections.IList"/> contains a specific value.
		/// </summary>
		bool IList.Contains(object value)
		{
			// A non-Field value is answered as not present rather than failing on the cast, while
			// null still goes through to IndexOf.
			if (value != null && !(value is Field))
			{
				return false;
			}
			return Contains((Field)value);
		}

		/// <summary>
		/// Determines the index of a specific item in the <see cref="System.Collections.IList"/>. 
		/// </summary>
		int IList.IndexOf(object value)
		{
			if (value != null && !(value is Field))
			{
				return -1;
			}
			return IndexOf((Field)value);
		}

		/// <summary>
		/// Inserts an item to the <see cref="System.Collections.IList"/> at the specified index. 
		/// </summary>
		void IList.Insert(int index, object value)
		{
			Insert(index, (Field)value);
		}

		/// <summary>
		/// Removes the first occurrence of a specific object from the <see cref="System.Collections.IList"/>.
		/// </summary>
		void IList.Remove(object value)
		{
			// A value of another type is ignored silently instead of throwing an invalid cast.
			if (value == null || value is Field)
			{
				Remove((Field)value);
			}
		}
		#endregion

		#region ICollection members
		/// <summary>
		/// Gets a value indicating whether the collection is synchronized.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		bool ICollection.IsSynchronized
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets an object that can be used to synchronize access to the collection.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		object ICollection.SyncRoot
		{
			get
			{
				// The collection itself serves as the sync root; IsSynchronized is always false,
				// so callers must do their own locking.
				return this;
			}
		}

		/// <summary>
		/// Copies the elements of the collection to an Array, starting at a particular Array index.
		/// </summary>
		void ICollection.CopyTo(Array array, int index)
		{
			int ii = Count;
			for (int jj = 0; jj < ii; jj++)
			{
				array.SetValue(this[jj], index);
				index++;
			}
		}
		#endregion

		#region IEnumerable
		/// <summary>
		/// Returns an enumerator that can iterate through a collection. 
		/// </summary>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		#endregion
	}
}
