/*
 * Stores key/value pairs in two parallel arrays that share one count, so slot i of keys always
 * pairs with slot i of values, and every mutation moves both arrays together. Add, Insert and the
 * removal methods keep the arrays in step, grow them by doubling from an initial four slots, and
 * reset vacated slots to default; nothing rejects a repeated key or pair. Lookups are of two
 * kinds: linear scans through the equality comparers, and binary searches that assume the pairs
 * were first ordered, for example with SortByKey or SortByValue. Those searches use an equality
 * comparer as the ordering when it also implements IComparer, and otherwise the default comparer.
 * The nested KeyList and ValueList views read and write the owner's arrays directly instead of
 * copying them, and they accept structural changes only once a factory for the missing half of
 * each pair is set.
 */
using am = WebAlvetor.ABCpdf14.am;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace WebAlvetor.FlashEngine
{
    /// <summary>
    /// Invariant kept by every mutator: keys and values are either both null or both arrays of the
    /// same length of at least one. Slots from size up to that length hold default values, and only
    /// slots below size are live.
    /// </summary>
    internal sealed class KeyValueList<TKey, TValue> : IList<KeyValuePair<TKey, TValue>>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TKey[] keys;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TValue[] values;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int size;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IEqualityComparer<TKey> keyComparer;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IEqualityComparer<TValue> valueComparer;

        /// <summary>
        /// Leaves both arrays null; the first Add or Insert allocates four slots.
        /// </summary>
        public KeyValueList()
        {
            keyComparer = EqualityComparer<TKey>.Default;
            valueComparer = EqualityComparer<TValue>.Default;
        }
        /// <summary>
        /// A capacity of zero leaves the arrays null, which matches the parameterless constructor.
        /// Any positive value preallocates both arrays at that length.
        /// </summary>
        public KeyValueList(int capacity)
        {
            if (capacity < 0)
            {
                throw new ArgumentOutOfRangeException(am.bkj(1512683720), (object)capacity, am.bkj(1512683719));
            }
            if (capacity > 0)
            {
                keys = new TKey[capacity];
                values = new TValue[capacity];
            }
            keyComparer = EqualityComparer<TKey>.Default;
            valueComparer = EqualityComparer<TValue>.Default;
        }

        public int Capacity
        {
            get
            {
                // Reports 0 while the arrays are unallocated, and values.Length otherwise, which
                // always equals keys.Length.
                return values?.Length ?? 0;
            }
            set
            {
                // Asking for the current length is a no-op, so no arrays are reallocated or
                // copied.
                if (values != null && values.Length == value)
                {
                    return;
                }
                // Shrinking below the live count is refused, because no live pair may be dropped
                // here.
                if (value < size)
                {
                    throw new ArgumentOutOfRangeException(am.bkj(1512683707), (object)value, am.bkj(1512683719));
                }
                // With no live pairs there is nothing to copy. A value of zero frees the arrays
                // rather than keeping zero-length ones, so doubling in AppendCore and Insert never
                // starts from an empty array.
                if (size <= 0)
                {
                    if (value <= 0)
                    {
                        keys = null;
                        values = null;
                    }
                    else
                    {
                        keys = new TKey[value];
                        values = new TValue[value];
                    }
                }
                else
                {
                    // Copies only the live prefix. For example, size 3 and a new value of 10 give
                    // two 10-slot arrays whose first three slots hold the old pairs and whose
                    // other slots are default.
                    TKey[] array = new TKey[value];
                    Array.Copy(keys, array, size);
                    TValue[] array2 = new TValue[value];
                    Array.Copy(values, array2, size);
                    keys = array;
                    values = array2;
                }
            }
        }
        public int Count
        {
            get
            {
                return size;
            }
        }
        bool ICollection<KeyValuePair<TKey, TValue>>.IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Rejects null. A replacement affects only later lookups; pairs already ordered under
        /// another comparer may no longer be ordered for the binary searches.
        /// </summary>
        public IEqualityComparer<TKey> KeyComparer
        {
            get
            {
                return keyComparer;
            }
            set
            {
                keyComparer = value ?? throw new ArgumentNullException(am.bkj(1512683702));
            }
        }
        public IEqualityComparer<TValue> ValueComparer
        {
            get
            {
                return valueComparer;
            }
            set
            {
                valueComparer = value ?? throw new ArgumentNullException(am.bkj(1512683661));
            }
        }

        /// <summary>
        /// Reading builds a fresh pair from the two slots, and writing replaces both halves. Only
        /// the upper bound is tested against size, so spare capacity past the live pairs can't be
        /// reached.
        /// </summary>
        public KeyValuePair<TKey, TValue> this[int index]
        {
            get
            {
                if (index >= size)
                {
                    throw new ArgumentOutOfRangeException(am.bkj(1512683672), (object)index, am.bkj(1512967264));
                }
                return new KeyValuePair<TKey, TValue>(keys[index], values[index]);
            }
            set
            {
                if (index >= size)
                {
                    throw new ArgumentOutOfRangeException(am.bkj(1512683671), (object)index, am.bkj(1512967264));
                }
                keys[index] = value.Key;
                values[index] = value.Value;
            }
        }
        /// <summary>
        /// Each call returns a new view bound to this list, not a snapshot; later changes to the
        /// list show through it.
        /// </summary>
        public IList<TKey> Keys
        {
            get
            {
                return new KeyList(this);
            }
        }
        /// <summary>
        /// Each call returns a new view over the values that reads the live arrays of this list.
        /// </summary>
        public IList<TValue> Values
        {
            get
            {
                return new ValueList(this);
            }
        }
        /// <summary>
        /// The same key view, typed so its NewHiddenDefault factory can be set. The factory belongs
        /// to that view object only, and views returned by later calls start without one.
        /// </summary>
        public IListEx<TKey, TValue> KeysEx
        {
            get
            {
                return new KeyList(this);
            }
        }
        /// <summary>
        /// The same value view, typed so its NewHiddenDefault factory for keys can be set on the
        /// returned object.
        /// </summary>
        public IListEx<TValue, TKey> ValuesEx
        {
            get
            {
                return new ValueList(this);
            }
        }
        /// <summary>
        /// Returns a reference into the current keys array, so writes through it change the stored
        /// key in place. A reference taken before an Add or Insert that grows the arrays keeps
        /// pointing at the old array, and later writes through it don't reach the list.
        /// </summary>
        public ref TKey GetKey(int index)
        {
            if (index >= size)
            {
                throw new ArgumentOutOfRangeException(am.bkj(1512683618), (object)index, am.bkj(1512967264));
            }
            return ref keys[index];
        }
        /// <summary>
        /// Works like GetKey but on the values array, with the same rule that growth detaches
        /// earlier references.
        /// </summary>
        public ref TValue GetValue(int index)
        {
            if (index >= size)
            {
                throw new ArgumentOutOfRangeException(am.bkj(1512683641), (object)index, am.bkj(1512967264));
            }
            return ref values[index];
        }
        /// <summary>
        /// Resets only the live slots so the arrays hold no stale keys or values, and keeps the
        /// arrays themselves, so Capacity is unchanged.
        /// </summary>
        public void Clear()
        {
            if (size <= 0)
            {
                return;
            }
            Array.Clear(keys, 0, size);
            Array.Clear(values, 0, size);
            size = 0;
        }
        /// <summary>
        /// Checks room for all size pairs before writing anything, so a too-small target throws
        /// without being partly filled. For example, a target of length 5 with index 2 takes at
        /// most 3 pairs.
        /// </summary>
        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int index)
        {
            if (array == null)
            {
                throw new ArgumentNullException(am.bkj(1512683636));
            }
            if (index < 0 || array.Length - index < size)
            {
                throw new ArgumentOutOfRangeException(am.bkj(1512683587), (object)index, am.bkj(1512967264));
            }
            for (int i = 0; i < size; i++)
            {
                array[index + i] = new KeyValuePair<TKey, TValue>(keys[i], values[i]);
            }
        }

        public void Add(KeyValuePair<TKey, TValue> item)
        {
            Add(item.Key, item.Value);
        }
        /// <summary>
        /// The null test covers a list that never allocated or whose Capacity was set to zero. In
        /// that case four slots are allocated and the pair goes into slot 0, since size must be 0
        /// then.
        /// </summary>
        public void Add(TKey key, TValue value)
        {
            if (keys != null)
            {
                AppendCore(ref key, ref value);
                return;
            }
            keys = new TKey[4];
            keys[0] = key;
            values = new TValue[4];
            values[0] = value;
            size++;
        }
        /// <summary>
        /// Takes the pair by value so AppendCore can be handed references to local copies.
        /// </summary>
        private void Append(TKey key, TValue value)
        {
            AppendCore(ref key, ref value);
        }
        /// <summary>
        /// Requires keys to be non-null. When full, both arrays double: size 4 in 4 slots becomes 8
        /// slots, the old four are copied, and the new pair lands in slot 4. Doubling stays
        /// positive because a non-null array always has at least one slot.
        /// </summary>
        private void AppendCore(ref TKey key, ref TValue value)
        {
            if (size < keys.Length)
            {
                keys[size] = key;
                values[size] = value;
            }
            else
            {
                TKey[] array = new TKey[2 * size];
                Array.Copy(keys, array, size);
                array[size] = key;
                TValue[] array2 = new TValue[2 * size];
                Array.Copy(values, array2, size);
                array2[size] = value;
                keys = array;
                values = array2;
            }
            size++;
        }
        /// <summary>
        /// The first pair goes through Add, which allocates arrays when they are null. Every later
        /// pair can then use Append, which assumes the arrays exist. An empty sequence leaves the
        /// list untouched.
        /// </summary>
        public void AddRange(IEnumerable<KeyValuePair<TKey, TValue>> collection)
        {
            if (collection == null)
            {
                throw new ArgumentNullException(am.bkj(1512683614));
            }
            IEnumerator<KeyValuePair<TKey, TValue>> enumerator = collection.GetEnumerator();
            if (!enumerator.MoveNext())
            {
                return;
            }
            Add(enumerator.Current);
            while (enumerator.MoveNext())
            {
                KeyValuePair<TKey, TValue> keyValuePair = enumerator.Current;
                Append(keyValuePair.Key, keyValuePair.Value);
            }
        }

        public void Insert(int index, KeyValuePair<TKey, TValue> item)
        {
            Insert(index, item.Key, item.Value);
        }
        /// <summary>
        /// Accepts any index from 0 to size; index == size appends at the end.
        /// </summary>
        public void Insert(int index, TKey key, TValue value)
        {
            if (index < 0 || index > size)
            {
                throw new ArgumentOutOfRangeException(am.bkj(1512683605), (object)index, am.bkj(1512967264));
            }
            // With no arrays, size is 0, so the range check has already forced index to 0 and the
            // pair goes into slot 0 of four new slots.
            if (keys == null)
            {
                keys = new TKey[4];
                keys[0] = key;
                values = new TValue[4];
                values[0] = value;
            }
            else if (size < keys.Length)
            {
                // There is room. At the end the pair just fills the spare slot; otherwise the live
                // tail shifts one slot right first, and Array.Copy handles the overlap within the
                // same array.
                if (index >= size)
                {
                    keys[index] = key;
                    values[index] = value;
                }
                else
                {
                    Array.Copy(keys, index, keys, index + 1, size - index);
                    keys[index] = key;
                    Array.Copy(values, index, values, index + 1, size - index);
                    values[index] = value;
                }
            }
            else
            {
                // The arrays are full, so a doubled array is built in pieces. For example, size 4,
                // index 1: slot 0 is copied, the new pair goes to slot 1, and old slots 1 to 3
                // move to slots 2 to 4 of the 8-slot array.
                TKey[] array = new TKey[2 * size];
                if (index > 0)
                {
                    Array.Copy(keys, array, index);
                }
                array[index] = key;
                if (index < size)
                {
                    Array.Copy(keys, index, array, index + 1, size - index);
                }
                TValue[] array2 = new TValue[2 * size];
                if (index > 0)
                {
                    Array.Copy(values, array2, index);
                }
                array2[index] = value;
                if (index < size)
                {
                    Array.Copy(values, index, array2, index + 1, size - index);
                }
                keys = array;
                values = array2;
            }
            size++;
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            return Remove(item.Key, item.Value);
        }
        /// <summary>
        /// Removes only the first pair whose key and value both match; later duplicates stay.
        /// Returns false when no pair matches.
        /// </summary>
        public bool Remove(TKey key, TValue value)
        {
            int num = FindPair(ref key, ref value, 0, size);
            if (num < 0)
            {
                return false;
            }
            RemoveAtCore(num);
            return true;
        }
        public void RemoveAt(int index)
        {
            if (index < 0 || index >= size)
            {
                throw new ArgumentOutOfRangeException(am.bkj(1512683552), (object)index, am.bkj(1512967264));
            }
            RemoveAtCore(index);
        }
        /// <summary>
        /// Callers guarantee 0 &lt;= index &lt; size. Decrementing size first makes it the index of
        /// the last live slot, which is then reset to default so the arrays keep no reference to
        /// the removed pair.
        /// </summary>
        private void RemoveAtCore(int index)
        {
            size--;
            if (index >= size)
            {
                keys[index] = default(TKey);
                values[index] = default(TValue);
                return;
            }
            // Shifts the tail left over the removed slot. For example, size 5 and index 1: size
            // becomes 4, slots 2 to 4 move to 1 to 3, and slot 4 is cleared.
            Array.Copy(keys, index + 1, keys, index, size - index);
            keys[size] = default(TKey);
            Array.Copy(values, index + 1, values, index, size - index);
            values[size] = default(TValue);
        }
        /// <summary>
        /// Zero count returns before the count and range checks, so any non-negative index is
        /// accepted for an empty removal.
        /// </summary>
        public void RemoveRange(int index, int count)
        {
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException(am.bkj(1512683583), (object)index, am.bkj(1512967264));
            }
            if (count == 0)
            {
                return;
            }
            if (count < 0)
            {
                throw new ArgumentOutOfRangeException(am.bkj(1512683530), (object)count, am.bkj(1512967257));
            }
            int num = index + count;
            if (num > size)
            {
                throw new ArgumentException(am.bkj(1512967227), am.bkj(1512967185));
            }
            // When the range reaches the end, the range is cleared and nothing shifts.
            if (num >= size)
            {
                Array.Clear(keys, index, count);
                Array.Clear(values, index, count);
            }
            else
            {
                // For example, size 6, index 1, count 2: num is 3, slots 3 to 5 move to 1 to 3,
                // slots 4 and 5 are cleared, and size becomes 4.
                Array.Copy(keys, num, keys, index, size - num);
                Array.Clear(keys, size - count, count);
                Array.Copy(values, num, values, index, size - num);
                Array.Clear(values, size - count, count);
            }
            size -= count;
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            return IndexOf(item.Key, item.Value) >= 0;
        }
        public bool Contains(TKey key, TValue value)
        {
            return FindPair(ref key, ref value, 0, size) >= 0;
        }
        public int IndexOf(KeyValuePair<TKey, TValue> item)
        {
            return IndexOf(item.Key, item.Value);
        }
        public int IndexOf(TKey key, TValue value)
        {
            return FindPair(ref key, ref value, 0, size);
        }
        /// <summary>
        /// Searches from index to the end; index == size is allowed and finds nothing.
        /// </summary>
        public int IndexOf(KeyValuePair<TKey, TValue> item, int index)
        {
            if (index < 0 || index > size)
            {
                throw new ArgumentOutOfRangeException(am.bkj(1512683521), (object)index, am.bkj(1512967264));
            }
            return IndexOf(item.Key, item.Value, index, size - index);
        }
        public int IndexOf(TKey key, TValue value, int index)
        {
            if (index < 0 || index > size)
            {
                throw new ArgumentOutOfRangeException(am.bkj(1512683548), (object)index, am.bkj(1512967264));
            }
            return FindPair(ref key, ref value, index, size - index);
        }
        /// <summary>
        /// Validates the window against size before delegating; the overload it calls checks the
        /// same conditions again.
        /// </summary>
        public int IndexOf(KeyValuePair<TKey, TValue> item, int index, int count)
        {
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException(am.bkj(1512684011), (object)index, am.bkj(1512967264));
            }
            if (count < 0)
            {
                throw new ArgumentOutOfRangeException(am.bkj(1512684006), (object)count, am.bkj(1512967257));
            }
            if (index + count > size)
            {
                throw new ArgumentException(am.bkj(1512967227), am.bkj(1512967185));
            }
            return IndexOf(item.Key, item.Value, index, count);
        }
        public int IndexOf(TKey key, TValue value, int index, int count)
        {
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException(am.bkj(1512684029), (object)index, am.bkj(1512967264));
            }
            if (count < 0)
            {
                throw new ArgumentOutOfRangeException(am.bkj(1512683976), (object)count, am.bkj(1512967257));
            }
            if (index + count > size)
            {
                throw new ArgumentException(am.bkj(1512967227), am.bkj(1512967185));
            }
            return FindPair(ref key, ref value, index, count);
        }
        /// <summary>
        /// Linear scan of slots index to index + count - 1. A slot matches only when both comparers
        /// agree, and the first match wins. A non-positive count returns -1 without touching the
        /// arrays, so null arrays are never read.
        /// </summary>
        private int FindPair(ref TKey key, ref TValue value, int index, int count)
        {
            if (count <= 0)
            {
                return -1;
            }
            int num = index + count;
            for (int i = index; i < num; i++)
            {
                if (keyComparer.Equals(key, keys[i]) && valueComparer.Equals(value, values[i]))
                {
                    return i;
                }
            }
            return -1;
        }

        public bool ContainsKey(TKey key)
        {
            return FindKey(ref key, 0, size) >= 0;
        }
        public bool ContainsValue(TValue value)
        {
            return FindValue(ref value, 0, size) >= 0;
        }
        public int IndexOfKey(TKey key)
        {
            return FindKey(ref key, 0, size);
        }
        public int IndexOfValue(TValue value)
        {
            return FindValue(ref value, 0, size);
        }
        public int IndexOfKey(TKey key, int index)
        {
            if (index < 0 || index > size)
            {
                throw new ArgumentOutOfRangeException(am.bkj(1512683975), (object)index, am.bkj(1512967264));
            }
            return FindKey(ref key, index, size - index);
        }
        public int IndexOfValue(TValue value, int index)
        {
            if (index < 0 || index > size)
            {
                throw new ArgumentOutOfRangeException(am.bkj(1512683986), (object)index, am.bkj(1512967264));
            }
            return FindValue(ref value, index, size - index);
        }
        public int IndexOfKey(TKey key, int index, int count)
        {
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException(am.bkj(1512683945), (object)index, am.bkj(1512967264));
            }
            if (count < 0)
            {
                throw new ArgumentOutOfRangeException(am.bkj(1512683940), (object)count, am.bkj(1512967257));
            }
            if (index + count > size)
            {
                throw new ArgumentException(am.bkj(1512967227), am.bkj(1512967185));
            }
            return FindKey(ref key, index, count);
        }
        public int IndexOfValue(TValue value, int index, int count)
        {
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException(am.bkj(1512683955), (object)index, am.bkj(1512967264));
            }
            if (count < 0)
            {
                throw new ArgumentOutOfRangeException(am.bkj(1512683918), (object)count, am.bkj(1512967257));
            }
            if (index + count > size)
            {
                throw new ArgumentException(am.bkj(1512967227), am.bkj(1512967185));
            }
            return FindValue(ref value, index, count);
        }
        /// <summary>
        /// Returns the first index whose key equals key0. Failing that, it returns the complement
        /// of an index holding key1, and int.MinValue when neither key occurs. Every ~i is
        /// negative, so the num &lt; 0 test passes on each key1 match and the last one is reported.
        /// Example: keys [b, x, b], key0 absent, key1 b sets -1 and then -3, and ~(-3) gives back
        /// index 2.
        /// </summary>
        public int IndexOfKeyPrioritized(TKey key0, TKey key1)
        {
            int num = int.MinValue;
            for (int i = 0; i < size; i++)
            {
                if (keyComparer.Equals(key0, keys[i]))
                {
                    return i;
                }
                if (num < 0 && keyComparer.Equals(key1, keys[i]))
                {
                    num = ~i;
                }
            }
            return num;
        }
        /// <summary>
        /// Same linear scan as FindPair but on keys only; it returns -1 for a non-positive count or
        /// no match.
        /// </summary>
        private int FindKey(ref TKey key, int index, int count)
        {
            if (count <= 0)
            {
                return -1;
            }
            int num = index + count;
            for (int i = index; i < num; i++)
            {
                if (keyComparer.Equals(key, keys[i]))
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Linear scan on values only, using valueComparer; the first match wins.
        /// </summary>
        private int FindValue(ref TValue value, int index, int count)
        {
            if (count <= 0)
            {
                return -1;
            }
            int num = index + count;
            for (int i = index; i < num; i++)
            {
                if (valueComparer.Equals(value, values[i]))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Reads size and the array fields again on every step instead of capturing them, so
        /// changes made during enumeration show up in later items.
        /// </summary>
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            for (int i = 0; i < size; i++)
            {
                yield return new KeyValuePair<TKey, TValue>(keys[i], values[i]);
            }
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        /// <summary>
        /// Backs KeyList.GetEnumerator; it reads the live arrays the same way the pair enumerator
        /// does.
        /// </summary>
        private IEnumerator<TKey> EnumerateKeys()
        {
            for (int index = 0; index < size; index++)
            {
                yield return keys[index];
            }
        }
        private IEnumerator<TValue> EnumerateValues()
        {
            for (int index = 0; index < size; index++)
            {
                yield return values[index];
            }
        }

        public int BinarySearch(KeyValuePair<TKey, TValue> item)
        {
            return BinarySearch(item.Key, item.Value);
        }
        /// <summary>
        /// Assumes the pairs are ordered by key, and by value among equal keys, under the comparers
        /// chosen below. It returns the index of a matching pair, or the complement of the
        /// insertion point.
        /// </summary>
        public int BinarySearch(TKey key, TValue value)
        {
            if (size <= 0)
            {
                return -1;
            }
            // If the equality comparer also implements the ordering interface, it supplies the
            // order; otherwise the type's default comparer does.
            IComparer<TKey> comparer = keyComparer as IComparer<TKey> ?? Comparer<TKey>.Default;
            IComparer<TValue> comparer2 = valueComparer as IComparer<TValue> ?? Comparer<TValue>.Default;
            int num = 0;
            int num2 = size - 1;
            int num3;
            int num4;
            do
            {
                num3 = (num + num2) / 2;
                num4 = comparer.Compare(key, keys[num3]);
                if (num4 > 0)
                {
                    num = num3 + 1;
                    continue;
                }
                if (num4 < 0)
                {
                    num2 = num3 - 1;
                    continue;
                }
                // The keys tie, so the value decides the direction; a match on both halves returns
                // the slot.
                num4 = comparer2.Compare(value, values[num3]);
                if (num4 > 0)
                {
                    num = num3 + 1;
                }
                else
                {
                    if (num4 >= 0)
                    {
                        return num3;
                    }
                    num2 = num3 - 1;
                }
            }
            while (num <= num2);
            // num is now the first slot whose pair sorts after the sought one. For example, keys
            // [1, 3, 5] and key 4 end with num 2 and return ~2 = -3.
            return ~num;
        }
        public int BinarySearchForKey(TKey key)
        {
            return BinarySearchForKey(0, size, ref key);
        }
        /// <summary>
        /// Validates the window against size and then runs the reference overload, which does no
        /// such checks.
        /// </summary>
        public int BinarySearchForKey(int index, int count, TKey key)
        {
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException(am.bkj(1512683909), (object)index, am.bkj(1512967264));
            }
            if (count < 0)
            {
                throw new ArgumentOutOfRangeException(am.bkj(1512683920), (object)count, am.bkj(1512967257));
            }
            if (index + count > size)
            {
                throw new ArgumentException(am.bkj(1512967227), am.bkj(1512967185));
            }
            return BinarySearchForKey(index, count, ref key);
        }
        /// <summary>
        /// Searches keys[index] to keys[index + count - 1], which must be ordered. Any matching
        /// slot may be returned when keys repeat. An empty window returns ~index, the insertion
        /// point at its start.
        /// </summary>
        public int BinarySearchForKey(int index, int count, ref TKey key)
        {
            if (count <= 0)
            {
                return ~index;
            }
            IComparer<TKey> comparer = keyComparer as IComparer<TKey> ?? Comparer<TKey>.Default;
            int num = index;
            int num2 = index + count - 1;
            int num3;
            int num4;
            do
            {
                num3 = (num + num2) / 2;
                num4 = comparer.Compare(key, keys[num3]);
                if (num4 > 0)
                {
                    num = num3 + 1;
                    continue;
                }
                if (num4 < 0)
                {
                    num2 = num3 - 1;
                    continue;
                }
                return num3;
            }
            while (num <= num2);
            return ~num;
        }
        /// <summary>
        /// Same search as BinarySearchForKey but over values, ordered by valueComparer when it
        /// implements the ordering interface, else by the default comparer.
        /// </summary>
        public int BinarySearchForValue(int index, int count, TValue value)
        {
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException(am.bkj(1512683887), (object)index, am.bkj(1512967264));
            }
            if (count < 0)
            {
                throw new ArgumentOutOfRangeException(am.bkj(1512683898), (object)count, am.bkj(1512967257));
            }
            if (index + count > size)
            {
                throw new ArgumentException(am.bkj(1512967227), am.bkj(1512967185));
            }
            if (count == 0)
            {
                return ~index;
            }
            IComparer<TValue> comparer = valueComparer as IComparer<TValue> ?? Comparer<TValue>.Default;
            int num = index;
            int num2 = index + count - 1;
            int num3;
            int num4;
            do
            {
                num3 = (num + num2) / 2;
                num4 = comparer.Compare(value, values[num3]);
                if (num4 > 0)
                {
                    num = num3 + 1;
                    continue;
                }
                if (num4 < 0)
                {
                    num2 = num3 - 1;
                    continue;
                }
                return num3;
            }
            while (num <= num2);
            return ~num;
        }
        /// <summary>
        /// Returns the first slot holding key, with outCount set to the number of consecutive equal
        /// keys. A missing key returns the complement of the insertion point with outCount 0. The
        /// keys must be ordered.
        /// </summary>
        public int BinarySearchForKeyRange(TKey key, out int outCount)
        {
            return SearchKeyRange(key, out outCount, 0);
        }
        /// <summary>
        /// Mode 2 widens only toward the start, so the result is the first slot holding key; the
        /// count from that mode is discarded.
        /// </summary>
        public int BinarySearchForKeyRangeStart(TKey key)
        {
            return SearchKeyRange(key, out _, 2);
        }
        /// <summary>
        /// Mode 1 widens only toward the end. The returned lower bound plus the count equals one
        /// past the last equal key, even though the lower bound alone need not be the first equal
        /// slot. Example: keys [1, 2, 3, 4, 5] and key 3 give 0 and 3, so the result is 3.
        /// </summary>
        public int BinarySearchForKeyRangeEnd(TKey key)
        {
            int num = SearchKeyRange(key, out var outCount, 1);
            if (num >= 0)
            {
                return num + outCount;
            }
            return num;
        }
        /// <summary>
        /// The mode bits select widening: bit 1 set skips widening toward the start, and bit 2 set
        /// skips widening toward the end. An empty list returns -1, which is ~0, with a count of 0.
        /// </summary>
        private int SearchKeyRange(TKey key, out int outCount, int mode)
        {
            if (size <= 0)
            {
                outCount = 0;
                return -1;
            }
            IComparer<TKey> comparer = keyComparer as IComparer<TKey> ?? Comparer<TKey>.Default;
            int num = 0;
            int num2 = size - 1;
            do
            {
                int num3 = (num + num2) / 2;
                int num4 = comparer.Compare(key, keys[num3]);
                if (num4 > 0)
                {
                    num = num3 + 1;
                    continue;
                }
                if (num4 < 0)
                {
                    num2 = num3 - 1;
                    continue;
                }
                // Widening toward the start. If the left neighbour differs, the hit is the first
                // equal slot. Otherwise a second binary search over num to num3 - 2, which holds
                // only keys at most equal to key, moves num to the first equal slot.
                if ((mode & 1) == 0 && num3 > num)
                {
                    if (comparer.Compare(key, keys[num3 - 1]) != 0)
                    {
                        num = num3;
                    }
                    else
                    {
                        int num5 = num3 - 2;
                        while (num <= num5)
                        {
                            int num6 = (num + num5) / 2;
                            if (comparer.Compare(key, keys[num6]) == 0)
                            {
                                num5 = num6 - 1;
                            }
                            else
                            {
                                num = num6 + 1;
                            }
                        }
                    }
                }
                // Widening toward the end mirrors the start side, leaving num2 on the last equal
                // slot.
                if ((mode & 2) == 0 && num3 < num2)
                {
                    if (comparer.Compare(key, keys[num3 + 1]) != 0)
                    {
                        num2 = num3;
                    }
                    else
                    {
                        int num7 = num3 + 2;
                        while (num7 <= num2)
                        {
                            int num6 = (num7 + num2) / 2;
                            if (comparer.Compare(key, keys[num6]) == 0)
                            {
                                num7 = num6 + 1;
                            }
                            else
                            {
                                num2 = num6 - 1;
                            }
                        }
                    }
                }
                // For example, keys [1, 2, 2, 2, 3] and key 2 in mode 0 give num 1 and num2 3, so
                // the count is 3 and the result is 1.
                outCount = 1 + num2 - num;
                return num;
            }
            while (num <= num2);
            outCount = 0;
            return ~num;
        }
        public void SortByKey()
        {
            SortByKey(0, size);
        }
        /// <summary>
        /// Sorts the keys in the window and moves each value with its key, so pairs stay together.
        /// Array.Sort is not stable, so pairs with equal keys may change their relative order.
        /// Windows of fewer than two pairs are skipped, which also avoids passing null arrays.
        /// </summary>
        public void SortByKey(int index, int count)
        {
            if (count > 1)
            {
                Array.Sort(keys, values, index, count, keyComparer as IComparer<TKey> ?? Comparer<TKey>.Default);
            }
        }
        public void SortByKey(int index, int count, IComparer<TKey> comparer)
        {
            if (count > 1)
            {
                Array.Sort(keys, values, index, count, comparer);
            }
        }
        public void SortByValue()
        {
            SortByValue(0, size);
        }
        /// <summary>
        /// Orders by value and carries each key with its value, with the same lack of stability as
        /// the key sort.
        /// </summary>
        public void SortByValue(int index, int count)
        {
            if (count > 1)
            {
                Array.Sort(values, keys, index, count, valueComparer as IComparer<TValue> ?? Comparer<TValue>.Default);
            }
        }
        public void SortByValue(int index, int count, IComparer<TValue> comparer)
        {
            if (count > 1)
            {
                Array.Sort(values, keys, index, count, comparer);
            }
        }

        /// <summary>
        /// Base for the key and value views. It holds the owning list rather than a copy, so Count
        /// and the contents always reflect the owner.
        /// </summary>
        private abstract class ListView<T2> : IList<T2>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            protected KeyValueList<TKey, TValue> owner;
            public abstract bool IsReadOnly { get; }
            public int Count
            {
                get
                {
                    return owner.size;
                }
            }
            public abstract T2 this[int index] { get; set; }
            public abstract bool Contains(T2 item);
            public abstract int IndexOf(T2 item);
            public abstract void CopyTo(T2[] array, int index);
            public abstract IEnumerator<T2> GetEnumerator();
            public abstract void Insert(int index, T2 item);
            public abstract void RemoveAt(int index);
            public abstract void Add(T2 item);
            public abstract void Clear();
            public abstract bool Remove(T2 item);
            protected ListView(KeyValueList<TKey, TValue> s)
            {
                owner = s;
            }
            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }

        /// <summary>
        /// Exposes the keys as a list. Adding, inserting, removing or clearing through it needs
        /// NewHiddenDefault to supply a value for each new key; removing a key removes its whole
        /// pair from the owner.
        /// </summary>
        private sealed class KeyList : ListView<TKey>, IListEx<TKey, TValue>, IList<TKey>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Func<TValue> newHiddenValue;

            public Func<TValue> NewHiddenDefault
            {
                get
                {
                    return newHiddenValue;
                }
                set
                {
                    newHiddenValue = value;
                }
            }
            /// <summary>
            /// The view counts as read-only until a value factory is set, which matches the
            /// NotSupportedException thrown by the structural methods.
            /// </summary>
            public override bool IsReadOnly
            {
                get
                {
                    return newHiddenValue == null;
                }
            }
            /// <summary>
            /// The setter doesn't consult the factory, so keys can be replaced in place whether or
            /// not the view accepts structural changes.
            /// </summary>
            public override TKey this[int index]
            {
                get
                {
                    if (index >= owner.size)
                    {
                        throw new ArgumentOutOfRangeException(am.bkj(1512684452), (object)index, am.bkj(1512967264));
                    }
                    return owner.keys[index];
                }
                set
                {
                    if (index >= owner.size)
                    {
                        throw new ArgumentOutOfRangeException(am.bkj(1512684467), (object)index, am.bkj(1512967264));
                    }
                    owner.keys[index] = value;
                }
            }

            public KeyList(KeyValueList<TKey, TValue> s)
                : base(s)
            {
            }

            public override bool Contains(TKey item)
            {
                return owner.FindKey(ref item, 0, owner.size) >= 0;
            }
            public override int IndexOf(TKey item)
            {
                return owner.FindKey(ref item, 0, owner.size);
            }
            /// <summary>
            /// With live keys, Array.Copy performs the argument checks. With none, no copy runs, so
            /// the target and index are validated here; an index equal to the target's length is
            /// allowed.
            /// </summary>
            public override void CopyTo(TKey[] array, int arrayIndex)
            {
                if (owner.size > 0)
                {
                    Array.Copy(owner.keys, 0, array, arrayIndex, owner.size);
                }
                else
                {
                    if (array == null)
                    {
                        throw new ArgumentNullException(am.bkj(1512684430));
                    }
                    if (arrayIndex < 0 || arrayIndex > array.Length)
                    {
                        throw new ArgumentOutOfRangeException(am.bkj(1512684421), (object)arrayIndex, am.bkj(1512967264));
                    }
                }
            }
            public override IEnumerator<TKey> GetEnumerator()
            {
                return owner.EnumerateKeys();
            }
            /// <summary>
            /// The factory is called once per inserted key, and its result becomes that key's value
            /// in the owner.
            /// </summary>
            public override void Insert(int index, TKey item)
            {
                if (newHiddenValue == null)
                {
                    throw new NotSupportedException(am.bkj(1512684432));
                }
                owner.Insert(index, item, newHiddenValue());
            }
            public override void RemoveAt(int index)
            {
                if (newHiddenValue == null)
                {
                    throw new NotSupportedException(am.bkj(1512684432));
                }
                owner.RemoveAt(index);
            }
            public override void Add(TKey item)
            {
                if (newHiddenValue == null)
                {
                    throw new NotSupportedException(am.bkj(1512684432));
                }
                owner.Add(item, newHiddenValue());
            }
            public override void Clear()
            {
                if (newHiddenValue == null)
                {
                    throw new NotSupportedException(am.bkj(1512684432));
                }
                owner.Clear();
            }
            /// <summary>
            /// Removes the first pair whose key matches, whatever its value. The index comes from
            /// FindKey and is within range, so the unchecked RemoveAtCore is used.
            /// </summary>
            public override bool Remove(TKey item)
            {
                if (newHiddenValue == null)
                {
                    throw new NotSupportedException(am.bkj(1512684432));
                }
                int num = owner.FindKey(ref item, 0, owner.size);
                if (num < 0)
                {
                    return false;
                }
                owner.RemoveAtCore(num);
                return true;
            }
        }

        /// <summary>
        /// Mirror of KeyList over the values. NewHiddenDefault here supplies a key for each value
        /// added or inserted through the view.
        /// </summary>
        private sealed class ValueList : ListView<TValue>, IListEx<TValue, TKey>, IList<TValue>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Func<TKey> newHiddenKey;

            public Func<TKey> NewHiddenDefault
            {
                get
                {
                    return newHiddenKey;
                }
                set
                {
                    newHiddenKey = value;
                }
            }
            public override bool IsReadOnly
            {
                get
                {
                    return newHiddenKey == null;
                }
            }
            public override TValue this[int index]
            {
                get
                {
                    if (index >= owner.size)
                    {
                        throw new ArgumentOutOfRangeException(am.bkj(1512684316), (object)index, am.bkj(1512967264));
                    }
                    return owner.values[index];
                }
                set
                {
                    if (index >= owner.size)
                    {
                        throw new ArgumentOutOfRangeException(am.bkj(1512683755), (object)index, am.bkj(1512967264));
                    }
                    owner.values[index] = value;
                }
            }

            public ValueList(KeyValueList<TKey, TValue> s)
                : base(s)
            {
            }

            public override bool Contains(TValue item)
            {
                return owner.FindValue(ref item, 0, owner.size) >= 0;
            }
            public override int IndexOf(TValue item)
            {
                return owner.FindValue(ref item, 0, owner.size);
            }
            /// <summary>
            /// Validates the target and index itself only when there are no values to copy, as
            /// KeyList.CopyTo does.
            /// </summary>
            public override void CopyTo(TValue[] array, int arrayIndex)
            {
                if (owner.size > 0)
                {
                    Array.Copy(owner.values, 0, array, arrayIndex, owner.size);
                }
                else
                {
                    if (array == null)
                    {
                        throw new ArgumentNullException(am.bkj(1512683750));
                    }
                    if (arrayIndex < 0 || arrayIndex > array.Length)
                    {
                        throw new ArgumentOutOfRangeException(am.bkj(1512683773), (object)arrayIndex, am.bkj(1512967264));
                    }
                }
            }
            public override IEnumerator<TValue> GetEnumerator()
            {
                return owner.EnumerateValues();
            }
            public override void Insert(int index, TValue item)
            {
                if (newHiddenKey == null)
                {
                    throw new NotSupportedException(am.bkj(1512684432));
                }
                // The factory supplies the key half of the new pair, which goes into the owner at
                // index.
                owner.Insert(index, newHiddenKey(), item);
            }
            public override void RemoveAt(int index)
            {
                if (newHiddenKey == null)
                {
                    throw new NotSupportedException(am.bkj(1512684432));
                }
                owner.RemoveAt(index);
            }
            public override void Add(TValue item)
            {
                if (newHiddenKey == null)
                {
                    throw new NotSupportedException(am.bkj(1512684432));
                }
                owner.Add(newHiddenKey(), item);
            }
            public override void Clear()
            {
                if (newHiddenKey == null)
                {
                    throw new NotSupportedException(am.bkj(1512684432));
                }
                owner.Clear();
            }
            /// <summary>
            /// Removes the first pair whose value matches, whatever its key, and returns false when
            /// no value matches.
            /// </summary>
            public override bool Remove(TValue item)
            {
                if (newHiddenKey == null)
                {
                    throw new NotSupportedException(am.bkj(1512684432));
                }
                int num = owner.FindValue(ref item, 0, owner.size);
                if (num < 0)
                {
                    return false;
                }
                owner.RemoveAtCore(num);
                return true;
            }
        }
    }
}
