/*
 * Fields holds a fixed array of Field entries plus a Hashtable from name to array index, and
 * FieldEnumerator walks that array by position. The name table is built only in the constructor.
 * Both mReadOnly and mFixedSize start true, and every mutating member throws NotSupportedException
 * while either flag is set. Foreach over Fields goes through GetEnumerator, so changing Count
 * during a loop makes the next MoveNext throw.
 */
using System.Collections;

namespace WebAlvetor.ABCpdf6.Objects
{
	/// <summary>
	/// Walks a Fields by index using the count taken when it was created, and fails if the
	/// collection's Count has changed since.
	/// </summary>
	internal class FieldEnumerator : IEnumerator
	{
		private Fields col;
		private int pos;
		private int count;
		private Field field;

		public FieldEnumerator(Fields col)
		{
			this.col = col;
			this.pos = -1;
			// The count is captured once here; MoveNext compares it with the live Count to detect
			// a changed collection.
			this.count = col.Count;
			this.field = null;
		}

		object IEnumerator.Current
		{
			get
			{
				// Before the first MoveNext, after the end, or after Reset, Current throws. A null
				// entry in the collection is returned as null.
				if (this.pos < 0 || this.pos >= this.count)
				{
					throw new System.InvalidOperationException();
				}

				return this.field;
			}
		}

		bool IEnumerator.MoveNext()
		{
			this.pos++;
			field = null;

			// Example: created over 3 entries, the collection then grows to 4, so the next
			// MoveNext throws instead of yielding a shifted entry.
			if (this.count != col.Count)
			{
				throw new System.InvalidOperationException();
			}

			// pos starts at -1, so the first MoveNext moves to 0; with count 0 it returns false at
			// once.
			if (this.pos >= 0 && this.pos < this.count)
			{
				field = col[this.pos];
				return true;
			}

			return false;
		}

		/// <summary>
		/// Reset does not re-read Count, so a collection changed before Reset still makes MoveNext
		/// throw.
		/// </summary>
		void IEnumerator.Reset()
		{
			this.pos = -1;
			this.field = null;
		}
	}

	/// <summary>
	/// Represents a collection of Fields.
	/// </summary>
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("A collection of Fields")]
	public class Fields : IList
	{
		internal Field[] mEntries;
		internal Hashtable mNames;
		/// <summary>
		/// Together with mFixedSize, this gates the setter, Add, Clear, Insert, Remove and
		/// RemoveAt.
		/// </summary>
		internal bool mReadOnly = true;
		internal bool mFixedSize = true;

		internal Fields(Field[] fields, string[] names)
		{
			// Both arrays are required; names[i] is taken as the name of fields[i].
			if (fields == null || names == null)
			{
				throw new System.NullReferenceException();
			}

			mEntries = fields;
			mNames = new Hashtable(fields.Length);
			// Null or empty names are skipped, and for a repeated name the first index wins: names
			// {"a", "", "a"} map only "a" to 0.
			for (int i = 0; i < names.Length; i++)
			{
				if (!string.IsNullOrEmpty(names[i]) && !mNames.ContainsKey(names[i]))
				{
					mNames.Add(names[i], i);
				}
			}
		}

		/// <summary>
		/// Gets the number of Fields in the Collection.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The number of Fields in the collection.")]
		public int Count
		{
			get
			{
				return mEntries.Length;
			}
		}

		/// <summary>
		/// Copies the Collection to an Array.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Copies the Fields into an array.")]
		public void CopyTo(Field[] array, int index)
		{
			// No bounds check is made up front; Array.SetValue throws when dest passes the end of
			// the target array.
			int end = Count;
			int dest = index;
			for (int i = 0; i < end; i++)
			{
				array.SetValue(mEntries[i], dest);
				dest++;
			}
		}

		/// <summary>
		/// Gets or sets a Field in the Collection.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Gets or sets the Field at the specified index.")]
		public Field this[int index]
		{
			get
			{
				if (index < 0 || index >= mEntries.Length)
				{
					throw new System.ArgumentOutOfRangeException("index");
				}
				return (Field)mEntries[index];
			}
			set
			{
				// Even when writable, the value goes through Insert, so Insert's fixed-size and
				// range checks also apply.
				if (mReadOnly)
				{
					throw new System.NotSupportedException();
				}
				if (index < 0 || index >= mEntries.Length)
				{
					throw new System.ArgumentOutOfRangeException("index");
				}
				Insert(index, value);
			}
		}

		/// <summary>
		/// Gets or sets a Field in the Collection using its name.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Gets or sets the Field of the specified name.")]
		public Field this[string name]
		{
			get
			{
				// A missing name gives null from the Hashtable, so the lookup returns null instead
				// of throwing; a null name makes Hashtable throw ArgumentNullException.
				object index = mNames[name];
				if (index == null)
				{
					return null;
				}

				// The stored index goes back through the int indexer, so it is range-checked
				// against the current entries.
				return this[(int)index];
			}
			set
			{
				throw new System.NotSupportedException();
			}
		}

		/// <summary>
		/// Add a new Field to the Collection.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Add a Field to the end of the list.")]
		public int Add(Field value)
		{
			if (mReadOnly || mFixedSize)
			{
				throw new System.NotSupportedException();
			}
			Insert(mEntries.Length, value);
			// Insert appended at the old length, so the new entry's index is the new length minus
			// one.
			return mEntries.Length - 1;
		}

		/// <summary>
		/// Removes all Fields in the Collection.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Removes all Fields.")]
		public void Clear()
		{
			if (mReadOnly || mFixedSize)
			{
				throw new System.NotSupportedException();
			}
			int end = mEntries.Length;
			for (int i = 0; i < end; i++)
			{
				// Removing at 0 once per original entry empties the array: 3 entries take 3
				// removals.
				RemoveAt(0);
			}
		}

		/// <summary>
		/// Determines whether the Collection contains a specific Field.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Determines whether the list contains a specific Field.")]
		public bool Contains(Field value)
		{
			return IndexOf(value) >= 0;
		}

		/// <summary>
		/// Determines the index of a specific Field in the Collection.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Determines the index of a specific Field.")]
		public int IndexOf(Field value)
		{
			if (value != null)
			{
				int end = Count;
				for (int i = 0; i < end; i++)
				{
					// Equals on IndirectObject is true only for the same runtime type wrapping the
					// same native object.
					if (this[i].Equals(value))
					{
						return i;
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Inserts a Field to the Collection at the specified position.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Inserts a Field into the list at the specified position.")]
		public void Insert(int index, Field value)
		{
			if (mReadOnly || mFixedSize)
			{
				throw new System.NotSupportedException();
			}
			if (index < 0 || index > mEntries.Length)
			{
				throw new System.ArgumentOutOfRangeException("index");
			}

			// Example: length 3, index 1 gives a new array of 4, with old[0] kept, value at 1 and
			// old[1..2] moved to 2..3.
			Field[] newArray = new Field[mEntries.Length + 1];

			System.Array.Copy(mEntries, 0, newArray, 0, index);
			newArray[index] = value;
			System.Array.Copy(mEntries, index, newArray, index + 1, mEntries.Length - index);
			mEntries = newArray;
		}

		/// <summary>
		/// Removes a Field from the Collection.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Removes a Field.")]
		public void Remove(Field value)
		{
			if (mReadOnly || mFixedSize)
			{
				throw new System.NotSupportedException();
			}
			int i = IndexOf(value);
			if (i >= 0)
			{
				RemoveAt(i);
			}
		}

		/// <summary>
		/// Removes a Field from the specified position.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Removes a Field at a specified position.")]
		public void RemoveAt(int index)
		{
			if (mReadOnly || mFixedSize)
			{
				throw new System.NotSupportedException();
			}
			if (index < 0 || index >= mEntries.Length)
			{
				throw new System.ArgumentOutOfRangeException("index");
			}

			// Example: length 3, index 1 gives a new array of 2 holding old[0] and old[2]; index 0
			// skips the prefix copy.
			Field[] newArray = new Field[mEntries.Length - 1];
			if (index > 0)
			{
				System.Array.Copy(mEntries, 0, newArray, 0, index);
			}
			System.Array.Copy(mEntries, index + 1, newArray, index, mEntries.Length - index - 1);
			mEntries = newArray;
		}

		/// <summary>
		/// Gets an IEnumerator for the Collection.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Gets an enumerator for the Collection.")]
		public IEnumerator GetEnumerator()
		{
			return new FieldEnumerator(this);
		}

		#region IList implementation

		bool IList.IsFixedSize
		{
			get
			{
				return mFixedSize;
			}
		}

		bool IList.IsReadOnly
		{
			get
			{
				return mReadOnly;
			}
		}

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

		int IList.Add(object value)
		{
			return Add((Field)value);
		}

		void IList.Clear()
		{
			Clear();
		}

		bool IList.Contains(object value)
		{
			// Non-Field objects answer false rather than failing the cast; null passes through and
			// IndexOf returns -1 for it.
			if (value != null && !(value is Field))
			{
				return false;
			}
			return Contains((Field)value);
		}

		int IList.IndexOf(object value)
		{
			if (value != null && !(value is Field))
			{
				return -1;
			}
			return IndexOf((Field)value);
		}

		void IList.Insert(int index, object value)
		{
			Insert(index, (Field)value);
		}

		void IList.Remove(object value)
		{
			// Objects that are not Fields are ignored silently instead of throwing.
			if (value == null || value is Field)
			{
				Remove((Field)value);
			}
		}

		void IList.RemoveAt(int index)
		{
			RemoveAt(index);
		}

		#endregion

		#region ICollection implementation

		int ICollection.Count
		{
			get
			{
				return Count;
			}
		}

		bool ICollection.IsSynchronized
		{
			get
			{
				return false;
			}
		}

		object ICollection.SyncRoot
		{
			get
			{
				return this;
			}
		}

		void ICollection.CopyTo(System.Array array, int index)
		{
			int end = Count;
			int dest = index;
			for (int i = 0; i < end; i++)
			{
				array.SetValue(this[i], dest);
				dest++;
			}
		}

		#endregion

		#region IEnumerable implementation

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion
	}
}
