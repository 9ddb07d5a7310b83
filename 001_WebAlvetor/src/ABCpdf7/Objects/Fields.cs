using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;

using AM = WebAlvetor.ABCpdf14.Internal.Attributes;
using W = WebAlvetor.ABCpdf14.Internal.WorkQueue;
using X = WebAlvetor.ABCpdf14.Internal.XUtils;

namespace WebAlvetor.ABCpdf7.Objects
{
	//-----------------------------------------------------------------------
	// Fields
	//-----------------------------------------------------------------------

	/// <summary>
	/// A collection of <see cref="Field"/>s.
	/// </summary>
	[Category("Component"), Description("A collection of Fields")]
	public class Fields : IList<Field>, IList, ICollection {

		// internal
		internal Field[] mEntries;
		/// <summary>
		/// Maps each name to the index it had when the list was built; it is not updated by Insert
		/// or RemoveAt.
		/// </summary>
		internal Dictionary<string, int> mNames;
		
		/// <summary>
		/// Both flags start true and are never cleared in this class, so every mutating member
		/// throws NotSupportedException by default.
		/// </summary>
		internal bool mReadOnly = true;
		internal bool mFixedSize = true;

		// internal
		internal Fields(Field[] fields, string[] names) {
			// Null inputs throw NullReferenceException rather than ArgumentNullException.
			if (fields == null || names == null) {
				throw new NullReferenceException(); // consistent with native
			}
			mEntries = fields;
			mNames = new Dictionary<string, int>(fields.Length);
			for (int i = 0; i < names.Length; i++) {
				// Empty names are skipped, and for a duplicate name only the first index is kept.
				if (string.IsNullOrEmpty(names[i])) {
					continue;
				}
				if (mNames.ContainsKey(names[i])) {
					continue;
				}
				mNames.Add(names[i], i);
			}
		}

		#region Public

		/// <summary>
		/// The number of Fields in the collection.
		/// </summary>
		[Category("Settings"), Description("The number of Fields in the collection.")]
		public int Count { get { return mEntries.Length; } }

		/// <summary>
		/// Copies the Fields into an array.
		/// </summary>
		[Category("Settings"), Description("Copies the Fields into an array.")]
		public void CopyTo(Field[] array, int index) {
			int count = Count;
			for (int i = 0; i < count; i++) {
				// SetValue lets the copy go through the same code path as the non-generic CopyTo.
				array.SetValue(mEntries[i], index);
				index++;
			}
		}

		/// <inheritdoc/>
		[Category("Settings"), Description("Gets or sets the Field at the specified index.")]
		public Field this[int index]
		{
			get {
				if (index < 0 || index >= mEntries.Length) {
					throw new ArgumentOutOfRangeException(ps.s2(2504));
				}
				return mEntries[index];
			}
			set {
				if (mReadOnly) {
					throw new NotSupportedException();
				}
				if (index < 0 || index >= mEntries.Length) {
					throw new ArgumentOutOfRangeException(ps.s2(2501));
				}
				// Insert shifts later entries up rather than replacing the one at index.
				Insert(index, value);
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="Field"/> of the specified name.
		/// </summary>
		[Category("Settings"), Description("Gets or sets the Field of the specified name.")]
		public Field this[string name] {
			get {
				int idx;
				// A name maps to a stored index; the indexer then checks that index is still in
				// range.
				if (mNames.TryGetValue(name, out idx)) {
					return this[idx];
				}
				return null;
			}
			set {
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Add a Field to the end of the list.
		/// </summary>
		/// <param name="value">The <see cref="Field"/> to add.</param>
		/// <returns>The index at which value is added.</returns>
		[Category("Settings"), Description("Add a Field to the end of the list.")]
		public int Add(Field value) {
			if (mReadOnly || mFixedSize) {
				throw new NotSupportedException();
			}
			Insert(mEntries.Length, value);
			return mEntries.Length - 1;
		}

		/// <summary>
		/// Removes all Fields.
		/// </summary>
		[Category("Settings"), Description("Removes all Fields.")]
		public void Clear() {
			if (mReadOnly || mFixedSize) {
				throw new NotSupportedException();
			}
			int count = mEntries.Length;
			// Always removes the first element, since each removal shifts the rest down; count is
			// captured beforehand because Length shrinks.
			for (int i = 0; i < count; i++) {
				RemoveAt(0);
			}
		}

		/// <summary>
		/// Determines whether the list contains a specific <see cref="Field"/>.
		/// </summary>
		/// <param name="value">The <see cref="Field"/>.</param>
		/// <returns><see langword="true"/> if the Field is found in the collection; otherwise, <see langword="false"/>.</returns>
		[Category("Settings"), Description("Determines whether the list contains a specific Field.")]
		public bool Contains(Field value) {
			return IndexOf(value) >= 0;
		}

		/// <summary>
		/// Determines the index of a specific <see cref="Field"/>.
		/// </summary>
		[Category("Settings"), Description("Determines the index of a specific Field.")]
		public int IndexOf(Field value) {
			// A null value is never found, even if the list holds null slots.
			if (value != null) { // match native api
				int count = Count;
				for (int i = 0; i < count; i++) {
					// This throws if an earlier slot is null, because Equals is called on the
					// stored entry.
					if (this[i].Equals(value)) {
						return i;
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Inserts a <see cref="Field"/> into the list at the specified position.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="value">The <see cref="Field"/>.</param>
		[Category("Settings"), Description("Inserts a Field into the list at the specified position.")]
		public void Insert(int index, Field value) {
			if (mReadOnly || mFixedSize) {
				throw new NotSupportedException();
			}
			if (index < 0 || index > mEntries.Length) {
				throw new ArgumentOutOfRangeException(ps.s2(2500));
			}
			// Grows by copying into a new array one longer; for example, inserting at 1 into [a,b]
			// gives [a,value,b].
			Field[] newEntries = new Field[mEntries.Length + 1];
			Array.Copy(mEntries, 0, newEntries, 0, index);
			newEntries[index] = value;
			Array.Copy(mEntries, index, newEntries, index + 1, mEntries.Length - index);
			mEntries = newEntries;
		}

		/// <summary>
		/// Removes a <see cref="Field"/>.
		/// </summary>
		/// <param name="value">The <see cref="Field"/>.</param>
		[Category("Settings"), Description("Removes a Field.")]
		public bool Remove(Field value) {
			if (mReadOnly || mFixedSize) {
				throw new NotSupportedException();
			}
			int index = IndexOf(value);
			if (index < 0) {
				return false;
			}
			RemoveAt(index);
			return true;
		}

		/// <summary>
		/// Removes a <see cref="Field"/> at a specified position.
		/// </summary>
		/// <param name="index">The index.</param>
		[Category("Settings"), Description("Removes a Field at a specified position.")]
		public void RemoveAt(int index) {
			if (mReadOnly || mFixedSize) {
				throw new NotSupportedException();
			}
			if (index < 0 || index >= mEntries.Length) {
				throw new ArgumentOutOfRangeException(ps.s2(2502));
			}
			Field[] newEntries = new Field[mEntries.Length - 1];
			// Nothing precedes index 0, so the leading copy is only needed when index > 0.
			if (index > 0) {
				Array.Copy(mEntries, 0, newEntries, 0, index);
			}
			Array.Copy(mEntries, index + 1, newEntries, index, mEntries.Length - index - 1);
			mEntries = newEntries;
		}

		/// <summary>
		/// Gets an enumerator for the Collection.
		/// </summary>
		/// <returns>An enumerator for each element of the list.</returns>
		[Category("Settings"), Description("Gets an enumerator for the Collection.")]
		public IEnumerator<Field> GetEnumerator() {
			return new FieldEnumerator(this);
		}

		/// <summary>
		/// Whether the collection is read-only.
		/// </summary>
		bool ICollection<Field>.IsReadOnly {
			get {
				return mReadOnly;
			}
		}

		/// <summary>
		/// Adds an item to the collection.
		/// </summary>
		/// <exception cref="NotSupportedException"></exception>
		void ICollection<Field>.Add(Field value) {
			Add(value);
		}

		#endregion

		#region Private

		//-----------------------------------------------------------------------
		// IList
		//-----------------------------------------------------------------------

		/// <inheritdoc/>
		bool IList.IsFixedSize {
			get { return mFixedSize; }
		}

		/// <inheritdoc/>
		bool IList.IsReadOnly {
			get { return mReadOnly; }
		}

		object IList.this[int index] {
			get {
				return this[index];
			}
			set {
				this[index] = (Field)value;
			}
		}

		int IList.Add(object value) {
			return Add((Field)value);
		}

		bool IList.Contains(object value) {
			// A non-Field value is treated as not found rather than causing a cast exception.
			if (value != null && !(value is Field)) {
				return false;
			}
			return Contains((Field)value);
		}

		int IList.IndexOf(object value) {
			if (value != null && !(value is Field)) { // match native api
				return -1;
			}
			return IndexOf((Field)value);
		}

		void IList.Insert(int index, object value) {
			Insert(index, (Field)value);
		}

		void IList.Remove(object value) {
			// Values of other types are ignored silently instead of throwing.
			if (value == null || value is Field) { // match native api
				Remove((Field)value);
			}
		}

		//-----------------------------------------------------------------------
		// ICollection
		//-----------------------------------------------------------------------

		/// <inheritdoc/>
		bool ICollection.IsSynchronized {
			get { return false; }
		}

		object ICollection.SyncRoot {
			get { return this; }
		}

		void ICollection.CopyTo(Array array, int index) {
			int count = Count;
			for (int i = 0; i < count; i++) {
				array.SetValue(this[i], index); index++;
			}
		}

		//-----------------------------------------------------------------------
		// IEnumerable Interface
		//-----------------------------------------------------------------------

		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}
		#endregion
	}
}
