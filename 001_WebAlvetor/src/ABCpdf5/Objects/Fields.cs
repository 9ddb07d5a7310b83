/*
 * Fields holds an array of Field entries and a name-to-index table that is built once at
 * construction, and exposes them through IList, ICollection and IEnumerable. A lookup by name
 * finds an index in the table and then goes through the range-checked integer indexer. The
 * read-only and fixed-size flags both start true, and the constructor leaves them that way. While
 * either flag is set, every add, insert, remove or clear throws NotSupportedException.
 * FieldEnumerator walks the collection by index and reads each entry from the live array as it
 * advances.
 */
namespace WebAlvetor.ABCpdf5.Objects
{
	using System;
	using System.ComponentModel;
	using System.Collections;
	using System.Diagnostics;
	

	/// <summary>
	/// The enumerator starts one place before the first entry, so MoveNext must be called before
	/// Current is valid. Each MoveNext reads the entry at that moment, so changes made to the
	/// collection during a walk are seen.
	/// </summary>
	internal class FieldEnumerator : System.Collections.IEnumerator
	{
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Fields mCollection;
	
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mIndex;
	
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Field mField;
		

		// construction
		public FieldEnumerator(Fields col)
		{
			mCollection = col;
			mIndex = -1;
			mField = null;
		}


		// System.Collections.IEnumerator implementation
		object System.Collections.IEnumerator.Current
		{
			// Current is invalid before the first MoveNext and after the end, so reading it then
			// throws; a null element inside the range is returned as null.
			get { if (mIndex < 0 || mIndex >= mCollection.Count) {throw new System.InvalidOperationException();} return mField; }
		}
		bool System.Collections.IEnumerator.MoveNext()
		{
			mIndex++;
			mField = null;
			// Once past the end, MoveNext keeps returning false and Current stays invalid until
			// Reset is called.
			if (mIndex < 0 || mIndex >= mCollection.Count) {return false;}
			mField = mCollection[mIndex];
			return true;
		}
		void System.Collections.IEnumerator.Reset()
		{
			mIndex = -1;
			mField = null;
		}
	}

	[Category("Component")]
	[Description("A collection of Fields")]
	public class Fields : IList, ICollection, IEnumerable
	{
		// members
		///@cond INTERNAL
		internal Field[] mEntries;
		/// <summary>
		/// Maps each usable name to the position it had in mEntries when the collection was
		/// constructed.
		/// </summary>
		internal Hashtable mNames;
		internal bool mReadOnly = true;
		internal bool mFixedSize = true;
		///@endcond
	

		///@cond INTERNAL
		// internal member functions
		// constructors
		internal Fields(Field[] fields, string[] names)
		{
			// Both arrays are required; if either is null, the constructor throws before any state
			// is set.
			if (fields == null || names == null) {throw new System.NullReferenceException();}
			mEntries = fields;
			mNames = new Hashtable(fields.Length);
			for (int index = 0; index < names.Length; index++)
			{
				// Null and empty names are skipped, and for a repeated name the first index wins.
				// Example: names {"A", "", "A", "B"} give the table A→0, B→3. The table holds one
				// slot per accepted name.
				if (!((names[index] == null) ? string.IsNullOrEmpty(null) : string.IsNullOrEmpty(names[index])) && !mNames.ContainsKey(names[index])) {mNames.Add(names[index], index);}
			}
		}
		///@endcond
	

		// public member functions and properties
		[Category("Settings")]
		[Description("The number of Fields in the collection.")]
		public int Count
		{
			get { return mEntries.Length; }
		}
		[Category("Settings")]
		[Description("Copies the Fields into an array.")]
		public void CopyTo(Field[] array, int index)
		{
			// No bounds checks of its own: array.SetValue throws when the target runs out of room.
			// Example: with Count 3 and index 2, the entries land in array[2], array[3] and
			// array[4].
			int len = Count;
			for (int i = 0; i < len; i++)
			{
				array.SetValue(mEntries[i], index);
				index++;
			}
		}
		[Category("Settings")]
		[Description("Gets or sets the Field at the specified index.")]
		public Field this[int index]
		{
			get { if (index < 0 || index >= mEntries.Length) {throw new System.ArgumentOutOfRangeException(am.bkj(1512672943));} return mEntries[index]; }
			// Checks only the read-only flag here; Insert then applies both flags and its own
			// range check.
			set { if (mReadOnly) {throw new System.NotSupportedException();} if (index < 0 || index >= mEntries.Length) {throw new System.ArgumentOutOfRangeException(am.bkj(1512672954));} Insert(index, value); }
		}
		[Category("Settings")]
		[Description("Gets or sets the Field of the specified name.")]
		public Field this[string name]
		{
			// An unknown name returns null rather than throwing. A known name whose stored index
			// is at or beyond Count throws ArgumentOutOfRangeException from the integer indexer.
			get { object val = mNames[name]; if (val == null) {return null;} return this[(int)val]; }
			set { throw new System.NotSupportedException(); }
		}
		[Category("Settings")]
		[Description("Add a Field to the end of the list.")]
		public int Add(Field value)
		{
			if (mReadOnly || mFixedSize) {throw new System.NotSupportedException();}
			// Appending is an Insert at the current length, so the new entry's index equals the
			// old Count.
			Insert(mEntries.Length, value);
			return mEntries.Length - 1;
		}
		[Category("Settings")]
		[Description("Removes all Fields.")]
		public void Clear()
		{
			if (mReadOnly || mFixedSize) {throw new System.NotSupportedException();}
			int count = mEntries.Length;
			for (int i = 0; i < count; i++)
			{
				 // Always removes the first entry, so each pass works on the shrunken array. The
				 // count is taken beforehand because mEntries.Length drops on every pass.
				 RemoveAt(0);
			}
		}
		[Category("Settings")]
		[Description("Determines whether the list contains a specific Field.")]
		public bool Contains(Field value)
		{
			return IndexOf(value) >= 0;
		}
		[Category("Settings")]
		[Description("Determines the index of a specific Field.")]
		public int IndexOf(Field value)
		{
			// A null value is never matched and returns -1. Otherwise entries are compared in
			// order with Field.Equals, and the first match wins.
			if (value != null)
			{
				for (int i = 0; i < this.Count; i++)
				{
					if (this[i].Equals(value))
					{
						return i;
					}
				}
			}
			return -1;
		}
		[Category("Settings")]
		[Description("Inserts a Field into the list at the specified position.")]
		public void Insert(int index, Field value)
		{
			if (mReadOnly || mFixedSize) {throw new System.NotSupportedException();}
			if (index < 0 || index > mEntries.Length) {throw new System.ArgumentOutOfRangeException(am.bkj(1512672945));}
			// Builds a new array one longer. Example: with 3 entries and index 1, entry 0 is
			// copied, the value goes at 1, and old entries 1 and 2 move to 2 and 3. An index equal
			// to the length appends.
			Field[] ents = new Field[mEntries.Length + 1];
			System.Array.Copy(mEntries, 0, ents, 0, index);
			ents[index] = value;
			System.Array.Copy(mEntries, index, ents, index + 1, mEntries.Length - index);
			mEntries = ents;
		}
		[Category("Settings")]
		[Description("Removes a Field.")]
		public void Remove(Field value)
		{
			if (mReadOnly || mFixedSize) {throw new System.NotSupportedException();}
			int index = IndexOf(value);
			if (index >= 0) {RemoveAt(index);}
		}
		[Category("Settings")]
		[Description("Removes a Field at a specified position.")]
		public void RemoveAt(int index)
		{
			if (mReadOnly || mFixedSize) {throw new System.NotSupportedException();}
			if (index < 0 || index >= mEntries.Length) {throw new System.ArgumentOutOfRangeException(am.bkj(1512672908));}
			Field[] ents = new Field[mEntries.Length - 1];
			// Builds a new array one shorter. Example: with 3 entries and index 1, entry 0 is
			// copied, and old entry 2 moves down to 1.
			if (index > 0) {System.Array.Copy(mEntries, 0, ents, 0, index);}
			System.Array.Copy(mEntries, index + 1, ents, index, mEntries.Length - index - 1);
			mEntries = ents;
		}
		[Category("Settings")]
		[Description("Gets an enumerator for the Collection.")]
		public System.Collections.IEnumerator GetEnumerator()
		{
			return new FieldEnumerator(this);
		}
		

		// explicit interface implementations
		bool IList.IsFixedSize
		{
			get { return mFixedSize; }
		}
		bool IList.IsReadOnly
		{
			get { return mReadOnly; }
		}
		object IList.this[int index]
		{
			get { return this[index]; }
			set { this[index] = (Field)value;}
		}
		int IList.Add(object value)
		{
			return this.Add((Field)value);
		}
		void IList.Clear()
		{
			this.Clear();
		}
		bool IList.Contains(object value)
		{
			// A non-Field object is reported as absent rather than causing a cast error; null is
			// passed through to Contains, which returns false.
			if (value != null && !(value is Field))
			{
				return false;
			}
			return this.Contains((Field)value);
		}
		int IList.IndexOf(object value)
		{
			if (value != null && !(value is Field))
			{
				return -1;
			}
			return this.IndexOf((Field)value);
		}
		void IList.Insert(int index, object value)
		{
			this.Insert(index, (Field)value);
		}
		void IList.Remove(object value)
		{
			// Values that are not Field objects are ignored without error.
			if (value == null || value is Field)
			{
				this.Remove((Field)value);
			}
		}
		void IList.RemoveAt(int index)
		{
			this.RemoveAt(index);
		}
		int ICollection.Count
		{
			get { return this.Count; }
		}
		bool ICollection.IsSynchronized
		{
			// Reports no synchronization; SyncRoot is the collection itself.
			get { return false; }
		}
		object ICollection.SyncRoot
		{
			get { return this; }
		}
		void ICollection.CopyTo(Array array, int index)
		{
			int count = this.Count;
			for (int i = 0; i < count; i++)
			{
				// Uses the range-checked indexer but places entries the same way as the typed
				// CopyTo.
				array.SetValue(this[i], index);
				index++;
			}
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}
