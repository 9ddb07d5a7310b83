using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf9
{
    /// <summary>
    /// The collection of HTML parameter names and values.
    /// </summary>
    [Category("Settings")]
    [Description("The collection of HTML parameter names and values.")]
    public sealed partial class HtmlParameterDictionary : IDictionary<string, HtmlParameter>, IDictionary
    {
        /// <summary>
        /// Indexes of records that a later record with the same name overrode during loading. It is
        /// allocated at the first duplicate only, so it stays null when the list had none.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<int> supersededIndexes;
        /// <summary>
        /// Holds live entries and tombstones alike. Every read must skip entries whose State is
        /// ItemState.remove.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<string, Entry> entries;
        /// <summary>
        /// Number of entries whose State is ItemState.remove. Those tombstones stay in entries, so every
        /// change of an entry into or out of the remove state must adjust this count. Otherwise
        /// Count goes wrong, and so does the size of the remove list in GetModifications.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int removedCount;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private KeyCollection keys;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValueCollection values;

        /// <summary>
        /// Initializes a new instance that is empty, has the default initial capacity, and uses the default equality comparer for the key type.
        /// </summary>
        [Category("Settings")]
        [Description("Initializes a new instance that is empty, has the default initial capacity, and uses the default equality comparer for the key type.")]
        public HtmlParameterDictionary()
        {
            entries = new Dictionary<string, Entry>();
        }

        /// <summary>
        /// Initializes a new instance that is empty, has the specified initial capacity, and uses the default equality comparer for the key type.
        /// </summary>
        /// <param name="capacity">The number of elements that the new dictionary is initially capable of storing.</param>
        [Category("Settings")]
        [Description("Initializes a new instance that is empty, has the specified initial capacity, and uses the default equality comparer for the key type.")]
        public HtmlParameterDictionary(int capacity)
        {
            entries = new Dictionary<string, Entry>(capacity);
        }

        /// <summary>
        /// Initializes a new instance that is empty, has the default initial capacity, and uses the specified IEqualityComparer. 
        /// </summary>
        /// <param name="comparer">The IEqualityComparer to use when comparing keys, or null to use the default for the type of the key.</param>
        [Category("Settings")]
        [Description("Initializes a new instance that is empty, has the default initial capacity, and uses the specified IEqualityComparer.")]
        public HtmlParameterDictionary(IEqualityComparer<string> comparer)
        {
            entries = new Dictionary<string, Entry>(comparer);
        }

        /// <summary>
        /// Initializes a new empty instance that has the specified initial capacity, and uses the specified IEqualityComparer. 
        /// </summary>
        /// <param name="capacity">The number of elements that the new dictionary is initially capable of storing.</param>
        /// <param name="comparer">The IEqualityComparer to use when comparing keys, or null to use the default for the type of the key.</param>
        [Category("Settings")]
        [Description("Initializes a new empty instance that has the specified initial capacity, and uses the specified IEqualityComparer.")]
        public HtmlParameterDictionary(int capacity, IEqualityComparer<string> comparer)
        {
            entries = new Dictionary<string, Entry>(capacity, comparer);
        }

        /// <summary>
        /// Initializes a new instance that contains elements copied from the specified IDictionary and uses the default equality comparer for the key type.
        /// </summary>
        /// <param name="dictionary">The IDictionary which elements are copied to the new dictionary.</param>
        [Category("Settings")]
        [Description("Initializes a new instance that contains elements copied from the specified IDictionary and uses the default equality comparer for the key type.")]
        public HtmlParameterDictionary(IDictionary<string, HtmlParameter> dictionary)
            : this(dictionary, EqualityComparer<string>.Default)
        {
        }

        /// <summary>
        /// Initializes a new instance that contains elements copied from the specified IDictionary and uses the specified IEqualityComparer.
        /// </summary>
        /// <param name="dictionary">The IDictionary which elements are copied to the new dictionary.</param>
        /// <param name="comparer">The IEqualityComparer to use when comparing keys, or <c>null</c> to use the default for the type of the key.</param>
        [Category("Settings")]
        [Description("Initializes a new instance that contains elements copied from the specified IDictionary and uses the specified IEqualityComparer.")]
        public HtmlParameterDictionary(IDictionary<string, HtmlParameter> dictionary, IEqualityComparer<string> comparer)
        {
            if (dictionary == null)
                throw new ArgumentNullException(am.bkj(1512671082));
            // Entries are copied through Add, so each one becomes newValue with Index -1. If
            // comparer treats two source keys as equal, as a case-insensitive comparer does with
            // "A" and "a", Add throws ArgumentException on the second.
            entries = new Dictionary<string, Entry>(dictionary.Count, comparer);
            foreach (KeyValuePair<string, HtmlParameter> item in dictionary)
                Add(item.Key, item.Value);
        }

        /// <summary>
        /// Builds the dictionary from count records read from list through
        /// HtmlParameterStruct.FromSourcePtr. Names may repeat. A later record for a name already
        /// seen goes to the existing entry, and that entry's earlier Index is first kept in
        /// supersededIndexes so GetModifications reports it for removal. A removal record still
        /// leaves an entry behind as a tombstone in the remove state, so Count excludes it while
        /// its index stays on hand.
        /// </summary>
        internal HtmlParameterDictionary(int size, IntPtr list, int count, bool caseSensitive)
        {
            // Keys compare ordinally and ignore case only when caseSensitive is false. In that
            // case "Width" and "width" are one name, and the second record supersedes the first.
            entries = new Dictionary<string, Entry>(caseSensitive ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < count; i++)
            {
                HtmlParameterStruct mod = HtmlParameterStruct.FromSourcePtr(size, list, i);
                Entry item;
                if (entries.TryGetValue(mod.Name, out item))
                {
                    if (supersededIndexes == null)
                        supersededIndexes = new List<int>();
                    supersededIndexes.Add(item.Index);
                    // The earlier entry was a tombstone counted in removedCount, so it leaves the
                    // count here. The branch below counts it again only if the new record is also
                    // a removal. This keeps removedCount equal to the number of tombstones.
                    if (item.State == ItemState.remove)
                        removedCount--;
                    if (mod.State != (int)ItemState.remove)
                        item.Update(mod);
                    else
                    {
                        // A removal record makes the entry a tombstone at loop position i, not at
                        // the record's own Index.
                        item.Update(i);
                        removedCount++;
                    }
                }
                else // we don't know about this at all...
                {
                    if (mod.State != (int)ItemState.remove)
                        entries[mod.Name] = new Entry(mod);
                    else
                    {
                        // A removal for a name not seen before still creates a tombstone at
                        // position i, so that index is reported in the remove list.
                        entries[mod.Name] = new Entry(i);
                        removedCount++;
                    }
                }

            }
        }

        /// <summary>
        /// Reports what changed since loading. outRemoveList holds the indexes of superseded
        /// records and of tombstones, sorted ascending. outModifyList holds the entries whose State
        /// is neither remove nor clean. Each is null, never an empty array, when it has nothing to
        /// hold.
        /// </summary>
        internal void GetModifications(out int[] outRemoveList, out HtmlParameterStruct[] outModifyList)
        {
            // Sized for every superseded index plus one slot per tombstone. Example:
            // supersededIndexes {7} and two tombstones with indexes 2 and 9 give a length of 3.
            // The array is filled as {7, 2, 9} and sorted to {2, 7, 9}.
            int ptrCount = removedCount;
            int i = 0;
            if (supersededIndexes != null)
            {
                i = supersededIndexes.Count;
                ptrCount += supersededIndexes.Count;
            }
            int[] ptr = null;
            if (ptrCount > 0)
            {
                ptr = new int[ptrCount];
                if (supersededIndexes != null)
                    supersededIndexes.CopyTo(ptr);
            }
            List<HtmlParameterStruct> mList = null;

            foreach (KeyValuePair<string, Entry> item in entries)
            {
                // ptr cannot be null here, because each tombstone is counted in removedCount and
                // so ptrCount was at least 1. Writing starts at i, just after the superseded
                // indexes.
                if (item.Value.State == ItemState.remove)
                {
                    ptr[i] = item.Value.Index;
                    ++i;
                }
                else if (item.Value.State != ItemState.clean)
                {
                    if (mList == null)
                        mList = new List<HtmlParameterStruct>();
                    mList.Add(item.Value.ToStruct(item.Key));
                }
            }

            // Neither the superseded indexes nor the tombstones arrive in index order. Sorting
            // hands the caller ascending indexes.
            if (ptr != null)
                Array.Sort(ptr);
            outRemoveList = ptr;
            outModifyList = mList == null ? null : mList.ToArray();
        }

        /// <summary>
        /// Gets the IEqualityComparer that is used to determine equality of keys for the dictionary.
        /// </summary>
        [Category("Settings")]
        [Description("Gets the IEqualityComparer that is used to determine equality of keys for the dictionary.")]
        public IEqualityComparer<string> Comparer
        {
            get
            {
                return entries.Comparer;
            }
        }

        /// <summary>
        /// Gets a collection containing the keys.
        /// </summary>
        [Category("Settings")]
        [Description("Gets a collection containing the keys.")]
        public KeyCollection Keys
        {
            get
            {
                // The view is made once and cached. It reads entries on every call, so it follows
                // later changes without being rebuilt.
                if (keys == null)
                    keys = new KeyCollection(this);
                return keys;
            }
        }

        /// <summary>
        /// Gets a collection containing the values.
        /// </summary>
        [Category("Settings")]
        [Description("Gets a collection containing the values.")]
        public ValueCollection Values
        {
            get
            {
                if (values == null)
                    values = new ValueCollection(this);
                return values;
            }
        }

        /// <summary>
        /// Determines whether the HtmlParameterDictionary contains a specific value.
        /// </summary>
        /// <param name="value">The HtmlParameter value to locate in the dictionary.</param>
        /// <returns><c>true</c> if the dictionary contains an element with the specified key, otherwise <c>false</c>.</returns>
        [Category("Settings")]
        [Description("Determines whether the HtmlParameterDictionary contains a specific value.")]
        public bool ContainsValue(HtmlParameter value)
        {
            if (Count <= 0)
                return false;
            foreach (Entry item in entries.Values)
                if (item.State != ItemState.remove && value.Equals(item.Parameter))
                    return true;
            return false;
        }

        ICollection<string> IDictionary<string, HtmlParameter>.Keys
        {
            get
            {
                return Keys;
            }
        }
        ICollection<HtmlParameter> IDictionary<string, HtmlParameter>.Values
        {
            get
            {
                return Values;
            }
        }

        /// <summary>
        /// Gets or sets the value associated with the specified key.
        /// </summary>
        /// <param name="key">The key whose value to get or set.</param>
        /// <returns>The value associated with the specified key.</returns>
        [Category("Settings")]
        [Description("Gets or sets the value associated with the specified key.")]
        public HtmlParameter this[string key]
        {
            get
            {
                // Even with no live entries, a null key gets ArgumentNullException, as the lookup
                // below would give it on a non-empty dictionary.
                if (Count <= 0)
                {
                    if (key == null)
                        throw new ArgumentNullException(am.bkj(1512671073));
                    throw new KeyNotFoundException(am.bkj(1512966322));
                }
                Entry val;
                if (!entries.TryGetValue(key, out val))
                    throw new KeyNotFoundException(am.bkj(1512966322));
                // A tombstoned key reads as missing.
                if (val.State == ItemState.remove)
                    throw new KeyNotFoundException(am.bkj(1512966322));
                return val.Parameter;
            }
            set
            {
                Entry val;
                if (!entries.TryGetValue(key, out val))
                    entries[key] = new Entry(value);
                else
                {
                    // These writes reach the stored entry only because Entry is a class. As a
                    // struct, the copy from TryGetValue would take the changes and the dictionary
                    // would keep the old state.
                    val.Parameter = value;
                    if (val.State == ItemState.remove)
                    {
                        // Setting a removed key revives its tombstone with its native Index kept,
                        // and takes it out of removedCount.
                        val.State = ItemState.newValue;
                        removedCount--;
                    }
                    else if (val.State != ItemState.newValue)
                        val.State = ItemState.update;
                }
            }
        }

        /// <summary>
        /// Determines whether the HtmlParameterDictionary contains the specified key.
        /// </summary>
        /// <param name="key">The key to locate in the HtmlParameterDictionary.</param>
        /// <returns><c>true</c> if the dictionary contains an element with the specified key, otherwise <c>false</c>.</returns>
        [Category("Settings")]
        [Description("Determines whether the HtmlParameterDictionary contains the specified key.")]
        public bool ContainsKey(string key)
        {
            if (Count <= 0)
                return false;
            Entry val;
            if (!entries.TryGetValue(key, out val))
                return false;
            return val.State != ItemState.remove;
        }

        /// <summary>
        /// Gets the value associated with the specified key.
        /// </summary>
        /// <param name="key">The key whose value to get.</param>
        /// <param name="value">When this method returns, contains the value associated with the specified key, if the key is found; otherwise, the default value for the type of the value parameter. This parameter is passed uninitialized.</param>
        /// <returns><c>true</c> if the dictionary contains an element with the specified key, otherwise <c>false</c>.</returns>
        [Category("Settings")]
        [Description("Gets the value associated with the specified key.")]
        public bool TryGetValue(string key, out HtmlParameter value)
        {
            if (Count <= 0)
            {
                value = default(HtmlParameter);
                return false;
            }
            Entry val;
            if (!entries.TryGetValue(key, out val))
            {
                value = default(HtmlParameter);
                return false;
            }
            if (val.State == ItemState.remove)
            {
                value = default(HtmlParameter);
                return false;
            }
            value = val.Parameter;
            return true;
        }

        /// <summary>
        /// Adds the specified key and value to the dictionary.
        /// </summary>
        /// <param name="key">The key of the element to add.</param>
        /// <param name="value">The value of the element to add. It can be <c>null</c>.</param>
        [Category("Settings")]
        [Description("Adds the specified key and value to the dictionary.")]
        public void Add(string key, HtmlParameter value)
        {
            if (entries.Count <= 0)
                entries.Add(key, new Entry(value));
            else
            {
                Entry val;
                if (!entries.TryGetValue(key, out val))
                    entries.Add(key, new Entry(value));
                else if (val.State != ItemState.remove)
                    throw new ArgumentException(am.bkj(1512967486), am.bkj(1512671100));
                else
                {
                    // Adding over a tombstone revives it instead of throwing as a duplicate, the
                    // same revival the indexer setter performs.
                    val.State = ItemState.newValue;
                    val.Parameter = value;
                    removedCount--;
                }
            }
        }

        /// <summary>
        /// Removes the value with the specified key.
        /// </summary>
        /// <param name="key">The key of the element to remove.</param>
        /// <returns><c>true</c> if the element is successfully removed, otherwise <c>false</c>.</returns>
        [Category("Settings")]
        [Description("Removes the value with the specified key.")]
        public bool Remove(string key)
        {
            if (Count <= 0)
                return false;
            Entry val;
            if (!entries.TryGetValue(key, out val))
                return false;
            if (val.State == ItemState.remove)
                return false;
            // An entry with Index below zero was added here and the native list does not know it.
            // It is deleted instead of tombstoned, and nothing is reported for it.
            if (val.Index < 0)
                return entries.Remove(key);
            val.State = ItemState.remove;
            // A tombstone keeps only its Index, and its value is dropped.
            val.Parameter = default(HtmlParameter);
            removedCount++;
            return true;
        }

        /// <summary>
        /// Gets the number of key/value pairs contained.
        /// </summary>
        [Category("Settings")]
        [Description("Gets the number of key/value pairs contained.")]
        public int Count
        {
            get
            {
                // Tombstones stay in entries, so they are subtracted. Example: 5 entries of which
                // 2 are removed give a Count of 3.
                return entries.Count - removedCount;
            }
        }

        bool ICollection<KeyValuePair<string, HtmlParameter>>.IsReadOnly
        {
            get
            {
                return false;
            }
        }
        bool ICollection<KeyValuePair<string, HtmlParameter>>.Contains(KeyValuePair<string, HtmlParameter> item)
        {
            if (Count <= 0)
                return false;
            Entry val;
            if (!entries.TryGetValue(item.Key, out val))
                return false;
            if (val.State == ItemState.remove)
                return false;
            return item.Value.Equals(val.Parameter);
        }
        void ICollection<KeyValuePair<string, HtmlParameter>>.Add(KeyValuePair<string, HtmlParameter> item)
        {
            Add(item.Key, item.Value);
        }

        /// <summary>
        /// Removes all keys and values.
        /// </summary>
        [Category("Settings")]
        [Description("Removes all keys and values.")]
        public void Clear()
        {
            if (Count <= 0)
                return;
            // Loaded entries become tombstones in place. Entries added here are collected and
            // deleted after the loop, so the loop never changes the dictionary it walks.
            int removePtr = 0;
            string[] removeArray = null;
            foreach (KeyValuePair<string, Entry> item in entries)
                if (item.Value.State != ItemState.remove)
                {
                    if (item.Value.Index < 0)
                    {
                        // Count is read when the first added entry turns up, in whatever order the
                        // loop visits entries. It still covers every added entry, because those
                        // are never tombstoned. Example: three loaded entries visited before two
                        // added ones leave Count at 2 after the three tombstones, which fits both
                        // keys.
                        if (removeArray == null)
                            removeArray = new string[Count];
                        removeArray[removePtr] = item.Key;
                        removePtr++;
                    }
                    else
                    {
                        item.Value.State = ItemState.remove;
                        removedCount++;
                    }
                }
            for (int i = 0; i < removePtr; i++)
                entries.Remove(removeArray[i]);
        }
        bool ICollection<KeyValuePair<string, HtmlParameter>>.Remove(KeyValuePair<string, HtmlParameter> item)
        {
            if (Count <= 0)
                return false;
            Entry value;
            if (!entries.TryGetValue(item.Key, out value))
                return false;
            // The pair is removed only when the key is live and its stored value Equals
            // item.Value.
            if (value.State == ItemState.remove || !item.Value.Equals(value.Parameter))
                return false;
            if (value.Index < 0)
                return entries.Remove(item.Key);
            value.State = ItemState.remove;
            value.Parameter = default(HtmlParameter);
            removedCount++;
            return true;
        }

        void ICollection<KeyValuePair<string, HtmlParameter>>.CopyTo(KeyValuePair<string, HtmlParameter>[] array, int arrayIndex)
        {
            if (array == null)
                throw new ArgumentNullException(am.bkj(1512671051));
            if (arrayIndex < 0 || arrayIndex > array.Length)
                throw new ArgumentOutOfRangeException(am.bkj(1512671046));
            // arrayIndex may equal array.Length only when there is nothing to copy. Example: an
            // array of length 5 with arrayIndex 3 fits 2 live entries, and 3 live entries throw.
            if (arrayIndex + Count > array.Length)
                throw new ArgumentException(am.bkj(1512966684));
            if (Count <= 0)
                return;
            foreach (KeyValuePair<string, Entry> item in entries)
                if (item.Value.State != ItemState.remove)
                {
                    array[arrayIndex] = new KeyValuePair<string, HtmlParameter>(item.Key, item.Value.Parameter);
                    arrayIndex++;
                }
        }

        bool IDictionary.IsFixedSize
        {
            get
            {
                return false;
            }
        }
        bool IDictionary.IsReadOnly
        {
            get
            {
                return false;
            }
        }
        ICollection IDictionary.Keys
        {
            get
            {
                return Keys;
            }
        }
        ICollection IDictionary.Values
        {
            get
            {
                return Values;
            }
        }
        object IDictionary.this[object key]
        {
            get
            {
                // The non-generic lookup returns null for a missing, removed or non-string key
                // instead of throwing. Only a null key throws.
                string s = key as string;
                if (s == null)
                {
                    if (key == null)
                        throw new ArgumentNullException(am.bkj(1512671069));
                    return null;
                }
                Entry val;
                if (!entries.TryGetValue(s, out val))
                    return null;
                if (val.State == ItemState.remove)
                    return null;
                return val.Parameter;
            }
            set
            {
                string s = key as string;
                if (s == null)
                {
                    if (key == null)
                        throw new ArgumentNullException(am.bkj(1512671016));
                    throw new ArgumentException(String.Format(am.bkj(1512964777), key, typeof(string), typeof(HtmlParameterDictionary)), am.bkj(1512671015));
                }
                // A null value fails this check and is rejected, although the typed indexer
                // accepts null.
                if (!(value is HtmlParameter))
                    throw new ArgumentException(String.Format(am.bkj(1512964777), value, typeof(HtmlParameter), typeof(HtmlParameterDictionary)), am.bkj(1512671026));
                // Going through the typed indexer keeps State and removedCount up to date.
                this[s] = (HtmlParameter)value;
            }
        }

        bool IDictionary.Contains(object key)
        {
            string s = key as string;
            if (s == null)
            {
                if (key == null)
                    throw new ArgumentNullException(am.bkj(1512670985));
                return false;
            }
            return ContainsKey(s);
        }
        void IDictionary.Add(object key, object value)
        {
            string s = key as string;
            if (s == null)
            {
                if (key == null)
                    throw new ArgumentNullException(am.bkj(1512670980));
                throw new ArgumentException(String.Format(am.bkj(1512964777), key, typeof(string), typeof(HtmlParameterDictionary)), am.bkj(1512670995));
            }
            if (!(value is HtmlParameter))
                throw new ArgumentException(String.Format(am.bkj(1512964777), value, typeof(HtmlParameter), typeof(HtmlParameterDictionary)), am.bkj(1512670446));
            Add(s, (HtmlParameter)value);
        }
        void IDictionary.Remove(object key)
        {
            string s = key as string;
            if (s == null)
            {
                if (key == null)
                    throw new ArgumentNullException(am.bkj(1512670437));
                // A non-string key is never stored, so removing it does nothing.
                return;
            }
            Remove(s);
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool ICollection.IsSynchronized
        {
            get
            {
                return false;
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        object ICollection.SyncRoot
        {
            get
            {
                return this;
            }
        }
        void ICollection.CopyTo(Array array, int index)
        {
            if (array == null)
                throw new ArgumentNullException(am.bkj(1512670448));
            if (index < 0 || index > array.Length)
                throw new ArgumentOutOfRangeException(am.bkj(1512670415));
            if (index + Count > array.Length)
                throw new ArgumentException(am.bkj(1512966684));
            if (Count <= 0)
                return;
            foreach (KeyValuePair<string, Entry> item in entries)
                if (item.Value.State != ItemState.remove)
                {
                    array.SetValue(new KeyValuePair<string, HtmlParameter>(item.Key, item.Value.Parameter), index);
                    index++;
                }
        }

        /// <summary>
        /// Returns an enumerator that iterates through the HtmlParameterDictionary.
        /// </summary>
        /// <returns>A HtmlParameterDictionary.Enumerator for the HtmlParameterDictionary.</returns>
        [Category("Settings")]
        [Description("Returns an enumerator that iterates through the HtmlParameterDictionary.")]
        public Enumerator GetEnumerator()
        {
            return new Enumerator(EnumeratePairs(entries));
        }

        /// <summary>
        /// Skips tombstones. Being an iterator, it walks entries lazily, so adding a new key during
        /// enumeration makes the next MoveNext throw InvalidOperationException.
        /// </summary>
        private static IEnumerator<KeyValuePair<string, HtmlParameter>> EnumeratePairs(Dictionary<string, Entry> a)
        {
            foreach (KeyValuePair<string, Entry> item in a)
                if (item.Value.State != ItemState.remove)
                    yield return new KeyValuePair<string, HtmlParameter>(item.Key, item.Value.Parameter);
        }

        IEnumerator<KeyValuePair<string, HtmlParameter>> IEnumerable<KeyValuePair<string, HtmlParameter>>.GetEnumerator()
        {
            return GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        IDictionaryEnumerator IDictionary.GetEnumerator()
        {
            return GetEnumerator();
        }

        private sealed partial class Entry
        {
            /// <summary>
            /// Index is the record's position in the native list, or -1 for an entry added in this
            /// instance that the list never held.
            /// </summary>
            public ItemState State;
            public int Index;
            public HtmlParameter Parameter;

            /// <summary>
            /// Tombstone for a removal record at position i. Parameter stays null.
            /// </summary>
            public Entry(int i)
            {
                State = ItemState.remove;
                Index = i;
            }

            /// <summary>
            /// An entry loaded from the list takes its state and index from the record itself.
            /// </summary>
            public Entry(HtmlParameterStruct mod)
            {
                State = (ItemState)mod.State;
                Index = mod.Index;
                Parameter = new HtmlParameter(mod);
            }

            /// <summary>
            /// Index -1 marks an entry that exists only here. Remove and Clear delete such entries
            /// outright instead of making them tombstones.
            /// </summary>
            public Entry(HtmlParameter value)
            {
                State = ItemState.newValue;
                Index = -1;
                Parameter = value;
            }
        }

        /// <summary>
        /// Enumerates the elements of a HtmlParameterDictionary.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        [Category("Settings")]
        [Description("Enumerates the elements of a HtmlParameterDictionary.")]
        public struct Enumerator : IEnumerator<KeyValuePair<string, HtmlParameter>>, IDictionaryEnumerator
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private IEnumerator<KeyValuePair<string, HtmlParameter>> enumerator;

            internal Enumerator(IEnumerator<KeyValuePair<string, HtmlParameter>> enumerator)
            {
                this.enumerator = enumerator;
            }

            /// <summary>
            /// Releases all resources used by the HtmlParameterDictionary.Enumerator.
            /// </summary>
            [Category("Settings")]
            [Description("Releases all resources used by the HtmlParameterDictionary.Enumerator.")]
            public void Dispose()
            {
                enumerator.Dispose();
            }

            /// <summary>
            /// Gets the element at the current position of the enumerator.
            /// </summary>        
            [Category("Settings")]
            [Description("Gets the element at the current position of the enumerator.")]
            public KeyValuePair<string, HtmlParameter> Current
            {
                get
                {
                    return enumerator.Current;
                }
            }

            /// <summary>
            /// Advances the enumerator to the next element of the HtmlParameterDictionary.
            /// </summary>
            /// <returns><c>true</c> if the enumerator was successfully advanced to the next element, <c>false</c> if the enumerator has passed the end of the collection.</returns>
            [Category("Settings")]
            [Description("Advances the enumerator to the next element of the HtmlParameterDictionary.")]
            public bool MoveNext()
            {
                return enumerator.MoveNext();
            }

            object IEnumerator.Current
            {
                get
                {
                    KeyValuePair<string, HtmlParameter> item = enumerator.Current;
                    // Non-generic callers get a DictionaryEntry, the element type that IDictionary
                    // enumeration uses.
                    return new DictionaryEntry(item.Key, item.Value);
                }
            }
            DictionaryEntry IDictionaryEnumerator.Entry
            {
                get
                {
                    KeyValuePair<string, HtmlParameter> item = enumerator.Current;
                    return new DictionaryEntry(item.Key, item.Value);
                }
            }
            void IEnumerator.Reset()
            {
                // The wrapped enumerator comes from a C# iterator method, and its Reset throws
                // NotSupportedException.
                enumerator.Reset();
            }
            object IDictionaryEnumerator.Key
            {
                get
                {
                    return enumerator.Current.Key;
                }
            }
            object IDictionaryEnumerator.Value
            {
                get
                {
                    return enumerator.Current.Value;
                }
            }
        }

        /// <summary>
        /// The collection of parameter names in a HtmlParameterDictionary.
        /// </summary>
        [Category("Settings")]
        [Description("The collection of parameter names in a HtmlParameterDictionary.")]
        public sealed class KeyCollection : ICollection<String>, ICollection
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private HtmlParameterDictionary dictionary;

            /// <summary>
            /// Initializes a new instance that reflects the keys in the specified HtmlParameterDictionary.
            /// </summary>
            /// <param name="dictionary">The HtmlParameterDictionary with the keys to be included in the values.</param>
            [Category("Settings")]
            [Description("Initializes a new instance that reflects the keys in the specified HtmlParameterDictionary.")]
            public KeyCollection(HtmlParameterDictionary dictionary)
            {
                // Keeps a reference to the dictionary, not a copy, so Count and enumeration follow
                // later changes.
                this.dictionary = dictionary;
            }

            /// <summary>
            /// Gets the number of elements contained.
            /// </summary> 
            [Category("Settings")]
            [Description("Gets the number of elements contained.")]
            public int Count
            {
                get
                {
                    return dictionary.Count;
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            bool ICollection<String>.IsReadOnly
            {
                get
                {
                    // The view is read-only, and the Add, Remove and Clear below always throw
                    // NotSupportedException. Changes go through the dictionary.
                    return true;
                }
            }
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            bool ICollection.IsSynchronized
            {
                get
                {
                    return false;
                }
            }
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            object ICollection.SyncRoot
            {
                get
                {
                    // Returns the dictionary's SyncRoot, so a lock taken through the view is the
                    // same lock as one taken on the dictionary.
                    return ((ICollection)dictionary).SyncRoot;
                }
            }
            bool ICollection<String>.Contains(String item)
            {
                return dictionary.ContainsKey(item);
            }
            void ICollection<String>.Clear()
            {
                throw new NotSupportedException(am.bkj(1512966780));
            }
            void ICollection<String>.Add(String item)
            {
                throw new NotSupportedException(am.bkj(1512966780));
            }
            bool ICollection<String>.Remove(String item)
            {
                throw new NotSupportedException(am.bkj(1512966780));
            }

            /// <summary>
            /// Copies the HtmlParameterDictionary.KeyCollection elements to an existing one-dimensional Array, starting at the specified array index.
            /// </summary>
            /// <param name="array">The one-dimensional Array that is the destination of the elements copied from HtmlParameterDictionary.KeyCollection. The Array must have zero-based indexing.</param>
            /// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
            [Category("Settings")]
            [Description("Copies the HtmlParameterDictionary.KeyCollection elements to an existing one-dimensional Array, starting at the specified array index.")]
            public void CopyTo(String[] array, int arrayIndex)
            {
                if (array == null)
                    throw new ArgumentNullException(am.bkj(1512671170));
                if (arrayIndex < 0 || arrayIndex > array.Length)
                    throw new ArgumentOutOfRangeException(am.bkj(1512671193));
                if (arrayIndex + dictionary.Count > array.Length)
                    throw new ArgumentException(am.bkj(1512966684));
                if (dictionary.Count <= 0)
                    return;
                foreach (KeyValuePair<string, Entry> item in dictionary.entries)
                    if (item.Value.State != ItemState.remove)
                    {
                        array[arrayIndex] = item.Key;
                        arrayIndex++;
                    }
            }

            void ICollection.CopyTo(Array array, int index)
            {
                if (array == null)
                    throw new ArgumentNullException(am.bkj(1512671188));
                if (index < 0 || index > array.Length)
                    throw new ArgumentOutOfRangeException(am.bkj(1512671139));
                if (index + dictionary.Count > array.Length)
                    throw new ArgumentException(am.bkj(1512966684));
                if (dictionary.Count <= 0)
                    return;
                foreach (KeyValuePair<string, Entry> item in dictionary.entries)
                    if (item.Value.State != ItemState.remove)
                    {
                        array.SetValue(item.Key, index);
                        index++;
                    }
            }

            /// <summary>
            /// Returns an enumerator that iterates through the HtmlParameterDictionary.KeyCollection.
            /// </summary>
            /// <returns>A HtmlParameterDictionary.KeyCollection.Enumerator for the HtmlParameterDictionary.KeyCollection.</returns>
            [Category("Settings")]
            [Description("Returns an enumerator that iterates through the HtmlParameterDictionary.KeyCollection.")]
            public Enumerator GetEnumerator()
            {
                return new Enumerator(EnumerateKeys(dictionary.entries));
            }

            private static IEnumerator<String> EnumerateKeys(Dictionary<string, Entry> a)
            {
                foreach (KeyValuePair<string, Entry> item in a)
                    if (item.Value.State != ItemState.remove)
                        yield return item.Key;
            }

            IEnumerator<String> IEnumerable<String>.GetEnumerator()
            {
                return GetEnumerator();
            }
            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            /// <summary>
            /// Enumerates the elements of a HtmlParameterDictionary.KeyCollection.
            /// </summary>
            [StructLayout(LayoutKind.Auto)]
            [Category("Settings")]
            [Description("Enumerates the elements of a HtmlParameterDictionary.KeyCollection.")]
            public struct Enumerator : IEnumerator<String>
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                private IEnumerator<String> enumerator;

                internal Enumerator(IEnumerator<String> enumerator)
                {
                    this.enumerator = enumerator;
                }

                /// <summary>
                /// Releases all resources used by the HtmlParameterDictionary.KeyCollection.Enumerator.
                /// </summary>
                [Category("Settings")]
                [Description("Releases all resources used by the HtmlParameterDictionary.KeyCollection.Enumerator.")]
                public void Dispose()
                {
                    enumerator.Dispose();
                }

                /// <summary>
                /// Gets the element at the current position of the enumerator.
                /// </summary>        
                [Category("Settings")]
                [Description("Gets the element at the current position of the enumerator.")]
                public String Current
                {
                    get
                    {
                        return enumerator.Current;
                    }
                }

                /// <summary>
                /// Advances the enumerator to the next element of the HtmlParameterDictionary.KeyCollection.
                /// </summary>
                /// <returns><c>true</c> if the enumerator was successfully advanced to the next element, <c>false</c> if the enumerator has passed the end of the collection.</returns>
                [Category("Settings")]
                [Description("Advances the enumerator to the next element of the HtmlParameterDictionary.KeyCollection.")]
                public bool MoveNext()
                {
                    return enumerator.MoveNext();
                }
                object IEnumerator.Current
                {
                    get
                    {
                        return enumerator.Current;
                    }
                }
                void IEnumerator.Reset()
                {
                    enumerator.Reset();
                }
            }
        }

        /// <summary>
        /// The collection of parameter values in a HtmlParameterDictionary.
        /// </summary>
        [Category("Settings")]
        [Description("The collection of parameter values in a HtmlParameterDictionary.")]
        public sealed class ValueCollection : ICollection<HtmlParameter>, ICollection
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private HtmlParameterDictionary dictionary;

            /// <summary>
            /// Initializes a new instance that reflects the values in the specified HtmlParameterDictionary.
            /// </summary>
            /// <param name="dictionary">The HtmlParameterDictionary with the values to be included in the values.</param>
            [Category("Settings")]
            [Description("Initializes a new instance that reflects the values in the specified HtmlParameterDictionary.")]
            public ValueCollection(HtmlParameterDictionary dictionary)
            {
                this.dictionary = dictionary;
            }

            /// <summary>
            /// Gets the number of elements contained.
            /// </summary>
            [Category("Settings")]
            [Description("Gets the number of elements contained.")]
            public int Count
            {
                get
                {
                    return dictionary.Count;
                }
            }
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            bool ICollection<HtmlParameter>.IsReadOnly
            {
                get
                {
                    return true;
                }
            }
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            bool ICollection.IsSynchronized
            {
                get
                {
                    return false;
                }
            }
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            object ICollection.SyncRoot
            {
                get
                {
                    return ((ICollection)dictionary).SyncRoot;
                }
            }
            bool ICollection<HtmlParameter>.Contains(HtmlParameter item)
            {
                return dictionary.ContainsValue(item);
            }
            void ICollection<HtmlParameter>.Clear()
            {
                throw new NotSupportedException(am.bkj(1512967060));
            }
            void ICollection<HtmlParameter>.Add(HtmlParameter item)
            {
                throw new NotSupportedException(am.bkj(1512967060));
            }
            bool ICollection<HtmlParameter>.Remove(HtmlParameter item)
            {
                throw new NotSupportedException(am.bkj(1512967060));
            }

            /// <summary>
            /// Copies the HtmlParameterDictionary.ValueCollection elements to an existing one-dimensional Array, starting at the specified array index.
            /// </summary>
            /// <param name="array">The one-dimensional Array that is the destination of the elements copied from HtmlParameterDictionary.ValueCollection. The Array must have zero-based indexing.</param>
            /// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
            [Category("Settings")]
            [Description("Copies the HtmlParameterDictionary.ValueCollection elements to an existing one-dimensional Array, starting at the specified array index.")]
            public void CopyTo(HtmlParameter[] array, int arrayIndex)
            {
                if (array == null)
                    throw new ArgumentNullException(am.bkj(1512671166));
                if (arrayIndex < 0 || arrayIndex > array.Length)
                    throw new ArgumentOutOfRangeException(am.bkj(1512671157));
                if (arrayIndex + dictionary.Count > array.Length)
                    throw new ArgumentException(am.bkj(1512966684));
                if (dictionary.Count <= 0)
                    return;
                foreach (Entry item in dictionary.entries.Values)
                    if (item.State != ItemState.remove)
                    {
                        array[arrayIndex] = item.Parameter;
                        arrayIndex++;
                    }
            }

            void ICollection.CopyTo(Array array, int index)
            {
                if (array == null)
                    throw new ArgumentNullException(am.bkj(1512671104));
                if (index < 0 || index > array.Length)
                    throw new ArgumentOutOfRangeException(am.bkj(1512671135));
                if (index + dictionary.Count > array.Length)
                    throw new ArgumentException(am.bkj(1512966684));
                if (dictionary.Count <= 0)
                    return;
                foreach (Entry item in dictionary.entries.Values)
                    if (item.State != ItemState.remove)
                    {
                        array.SetValue(item.Parameter, index);
                        index++;
                    }
            }

            /// <summary>
            /// Returns an enumerator that iterates through the HtmlParameterDictionary.ValueCollection.
            /// </summary>
            /// <returns>A HtmlParameterDictionary.ValueCollection.Enumerator for the HtmlParameterDictionary.ValueCollection.</returns>
            [Category("Settings")]
            [Description("Returns an enumerator that iterates through the HtmlParameterDictionary.ValueCollection.")]
            public Enumerator GetEnumerator()
            {
                return new Enumerator(EnumerateValues(dictionary.entries));
            }

            private static IEnumerator<HtmlParameter> EnumerateValues(Dictionary<string, Entry> a)
            {
                foreach (Entry item in a.Values)
                    if (item.State != ItemState.remove)
                        yield return item.Parameter;
            }

            IEnumerator<HtmlParameter> IEnumerable<HtmlParameter>.GetEnumerator()
            {
                return GetEnumerator();
            }
            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            /// <summary>
            /// Enumerates the elements of a HtmlParameterDictionary.ValueCollection.
            /// </summary>
            [StructLayout(LayoutKind.Auto)]
            [Category("Settings")]
            [Description("Enumerates the elements of a HtmlParameterDictionary.ValueCollection.")]
            public struct Enumerator : IEnumerator<HtmlParameter>
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                private IEnumerator<HtmlParameter> enumerator;

                internal Enumerator(IEnumerator<HtmlParameter> enumerator)
                {
                    this.enumerator = enumerator;
                }

                /// <summary>
                /// Releases all resources used by the HtmlParameterDictionary.ValueCollection.Enumerator.
                /// </summary>
                [Category("Settings")]
                [Description("Releases all resources used by the HtmlParameterDictionary.ValueCollection.Enumerator.")]
                public void Dispose()
                {
                    enumerator.Dispose();
                }

                /// <summary>
                /// Gets the element at the current position of the enumerator.
                /// </summary>        
                [Category("Settings")]
                [Description("Gets the element at the current position of the enumerator.")]
                public HtmlParameter Current
                {
                    get
                    {
                        return enumerator.Current;
                    }
                }

                /// <summary>
                /// Advances the enumerator to the next element of the HtmlParameterDictionary.ValueCollection.
                /// </summary>
                /// <returns><c>true</c> if the enumerator was successfully advanced to the next element, <c>false</c> if the enumerator has passed the end of the collection.</returns>
                [Category("Settings")]
                [Description("Advances the enumerator to the next element of the HtmlParameterDictionary.ValueCollection.")]
                public bool MoveNext()
                {
                    return enumerator.MoveNext();
                }

                object IEnumerator.Current
                {
                    get
                    {
                        return enumerator.Current;
                    }
                }

                void IEnumerator.Reset()
                {
                    enumerator.Reset();
                }
            }
        }
    }
}
