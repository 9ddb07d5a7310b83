/*
 * Presents a list of stored values as an IList<T> by converting through the factory. FromStored is
 * used when reading elements, and ToStored is used when writing an item or searching for one.
 * Nothing is cached, so every read converts the stored element again. Count, IsReadOnly, Clear and
 * RemoveAt forward directly to the stored list. All searches depend on the stored list's equality
 * applied to the converted item.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal
{
    /// <summary>
    /// The struct holds no state beyond the factory and the list.
    /// </summary>
    internal struct ConvertList<T, StoredT, StoredListT, FactoryT>: IList<T> where StoredListT:IList<StoredT> where FactoryT:IConvertFactory<T, StoredT>
    {
        public readonly FactoryT Factory;
        public readonly StoredListT List;
        public ConvertList(FactoryT factory, StoredListT list)
        {
            Factory= factory;
            List= list;
        }
        public int Count
        {
            get
            {
                return List.Count;
            }
        }
        public bool IsReadOnly
        {
            get
            {
                return List.IsReadOnly;
            }
        }
        public T this[int index]
        {
            get
            {
                return Factory.FromStored(List[index]);
            }
            set
            {
                List[index]= Factory.ToStored(value);
            }
        }
        public void Add(T item)
        {
            List.Add(Factory.ToStored(item));
        }
        public void Clear()
        {
            List.Clear();
        }
        public bool Contains(T item)
        {
            // The item is converted to its stored form before the search, so a match depends on
            // equality between stored values.
            return List.Contains(Factory.ToStored(item));
        }
        public void CopyTo(T[] array, int index)
        {
            if(array== null)
                throw new ArgumentNullException(nameof(array));
            // For example, an array of length 10 with index 7 leaves 3 slots, which throws when
            // Count is 4.
            if(index< 0 || array.Length- index< List.Count)
                throw new ArgumentOutOfRangeException(nameof(index),
                    index,
                    "Supplied array cannot hold the size of the collection starting at index.");
            // Each stored element is converted as it is copied.
            for(int i= 0; i< List.Count; i++)
                array[index+ i]= Factory.FromStored(List[i]);
        }
        public int IndexOf(T item)
        {
            return List.IndexOf(Factory.ToStored(item));
        }
        public void Insert(int index, T item)
        {
            // Conversion happens before insertion, so the stored list only ever receives stored
            // values.
            List.Insert(index, Factory.ToStored(item));
        }
        public bool Remove(T item)
        {
            return List.Remove(Factory.ToStored(item));
        }
        public void RemoveAt(int index)
        {
            List.RemoveAt(index);
        }
        public IEnumerator<T> GetEnumerator()
        {
            // List.Count is read on every step, so removing elements during enumeration shortens
            // the loop rather than raising an error.
            for(int i= 0; i< List.Count; i++)
                yield return Factory.FromStored(List[i]);
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
