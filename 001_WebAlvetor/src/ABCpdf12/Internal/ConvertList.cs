/*
 * Exposes a list of stored values as an IList<T>, converting elements through Factory on every
 * read and write instead of keeping converted copies. Contains, IndexOf and Remove first convert
 * the item to its stored form and then search the stored list, so matching follows the stored
 * type's equality. Because this is a struct, its copies refer to the same List and Factory when
 * those are reference types.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf12.Internal {
	internal struct ConvertList<T, StoredT, StoredListT, FactoryT> : IList<T>
		where StoredListT : IList<StoredT>
		where FactoryT : IConvertFactory<T, StoredT> {

		public readonly FactoryT Factory;
		public readonly StoredListT List;

		public ConvertList(FactoryT factory, StoredListT list) {
			Factory = factory;
			List = list;
		}

		#region IList<T> implementation
		public int Count { get { return List.Count; } }
		public bool IsReadOnly { get { return List.IsReadOnly; } }

		public T this[int index] {
			get { return Factory.FromStored(List[index]); }
			set { List[index] = Factory.ToStored(value); }
		}
		public void Add(T item) {
			List.Add(Factory.ToStored(item));
		}
		public void Clear() {
			List.Clear();
		}
		public bool Contains(T item) {
			return List.Contains(Factory.ToStored(item));
		}
		public void CopyTo(T[] array, int arrayIndex) {
			if (array == null)
				throw new ArgumentNullException(nameof(array));

			// Throws when fewer than Count slots remain from arrayIndex onward. For example, an
			// array of length 5 with index 3 and Count 3 throws.
			if (arrayIndex < 0 || (array.Length - arrayIndex) < List.Count)
				throw new ArgumentOutOfRangeException(nameof(arrayIndex), arrayIndex, string.Empty);

			for (int index = 0; index < List.Count; ++index) {
				array[arrayIndex + index] = Factory.FromStored(List[index]);
			}
		}
		public int IndexOf(T item) {
			return List.IndexOf(Factory.ToStored(item));
		}
		public void Insert(int index, T item) {
			List.Insert(index, Factory.ToStored(item));
		}
		public bool Remove(T item) {
			return List.Remove(Factory.ToStored(item));
		}
		public void RemoveAt(int index) {
			List.RemoveAt(index);
		}

		public IEnumerator<T> GetEnumerator() {
			// Count is read again on each step, so changes made to the list during enumeration are
			// seen rather than detected.
			for (int index = 0; index < List.Count; ++index) {
				yield return Factory.FromStored(List[index]);
			}
		}
		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}
		#endregion
	}
}
