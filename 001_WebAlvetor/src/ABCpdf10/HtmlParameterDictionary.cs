/*
 * Keeps a string-keyed set of HtmlParameter values that can be loaded from a native record list
 * and later reported back as record indices to drop and records to write. Each key maps to a
 * private Meta that holds the value, a DataState and the record's Index in the native list, or -1
 * for entries created here. Removing a loaded entry leaves a tombstone in the Unknown state
 * instead of deleting the key. emptyCount tracks those tombstones, so Count, lookups and
 * enumeration all skip them. The internal constructor fills this state, the public members edit
 * it, and GetModifications reads it to build the output arrays, while KeyCollection,
 * ValueCollection and the Enumerator structs are live views over the same inner Dictionary.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf10 {

    /// <summary>
    /// Represents a collection of HTML parameter names and values.
    /// </summary>
    [Category("Settings"), Description("The collection of HTML parameter names and values.")]
    public sealed partial class HtmlParameterDictionary : System.Collections.Generic.IDictionary<string, HtmlParameter>, System.Collections.IDictionary {
        /// <summary>
        /// Indices of native records that a later record with the same key has superseded,
        /// collected by the internal constructor. It stays null until the first duplicate, and
        /// GetModifications places its contents at the front of the remove array.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] List<int> removeList;
        /// <summary>
        /// Maps each key to its Meta and also keeps tombstone entries in the Unknown state, so its
        /// own Count can be larger than the public Count.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] Dictionary<string, Meta> dictionary;
        /// <summary>
        /// Number of inner entries whose state is Unknown. Count subtracts it from the inner count,
        /// so 5 stored keys of which 2 are tombstones give a Count of 3. Every path that moves an
        /// entry into or out of Unknown adjusts it, and GetModifications sizes its remove array
        /// from it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] int emptyCount;

        /// <summary>
        /// Initializes a new instance of the HtmlParameterDictionary class that is empty, has the default initial capacity, and uses the default equality comparer for the key type.
        /// </summary>
        [Category("Settings"), Description("Initializes a new instance that is empty, has the default initial capacity, and uses the default equality comparer for the key type.")]
        public HtmlParameterDictionary() { dictionary = new Dictionary<string, Meta>(); }

        /// <summary>
        /// Initializes a new instance of the HtmlParameterDictionary class that is empty, has the specified initial capacity, and uses the default equality comparer for the key type.
        /// </summary>
        /// <param name="capacity">The initial number of elements that the HtmlParameterDictionary can contain.</param>
        [Category("Settings"), Description("Initializes a new instance that is empty, has the specified initial capacity, and uses the default equality comparer for the key type.")]
        public HtmlParameterDictionary(int capacity) { dictionary = new Dictionary<string, Meta>(capacity); }

        /// <summary>
        /// Initializes a new instance of the HtmlParameterDictionary class that is empty, has the default initial capacity, and uses the specified System.Collections.Generic.IEqualityComparer.
        /// </summary>
        /// <param name="comparer">The System.Collections.Generic.IEqualityComparer implementation to use when comparing keys, or null to use the default System.Collections.Generic.EqualityComparer for the type of the key.</param>
        [Category("Settings"), Description("Initializes a new instance that is empty, has the default initial capacity, and uses the specified IEqualityComparer.")]
        public HtmlParameterDictionary(IEqualityComparer<string> comparer) { dictionary = new Dictionary<string, Meta>(comparer); }

        /// <summary>
        /// Initializes a new empty instance of the HtmlParameterDictionary class that has the specified initial capacity, and uses the specified System.Collections.Generic.IEqualityComparer.
        /// </summary>
        /// <param name="capacity">The initial number of elements that the HtmlParameterDictionary can contain.</param>
        /// <param name="comparer">The System.Collections.Generic.IEqualityComparer implementation to use when comparing keys, or null to use the default System.Collections.Generic.EqualityComparer for the type of the key.</param>
        [Category("Settings"), Description("Initializes a new empty instance that has the specified initial capacity, and uses the specified IEqualityComparer.")]
        public HtmlParameterDictionary(int capacity, IEqualityComparer<string> comparer) { dictionary = new Dictionary<string, Meta>(capacity, comparer); }

        /// <summary>
        /// Initializes a new instance of the HtmlParameterDictionary class that contains elements copied from the specified System.Collections.Generic.IDictionary and uses the default equality comparer for the key type.
        /// </summary>
        /// <param name="dictionary">The System.Collections.Generic.IDictionary whose elements are copied to the new HtmlParameterDictionary.</param>
        [Category("Settings"), Description("Initializes a new instance that contains elements copied from the specified IDictionary and uses the default equality comparer for the key type.")]
        public HtmlParameterDictionary(IDictionary<string, HtmlParameter> dictionary) : this(dictionary, EqualityComparer<string>.Default) { }

        /// <summary>
        /// Initializes a new instance of the HtmlParameterDictionary class that contains elements copied from the specified System.Collections.Generic.IDictionary and uses the specified System.Collections.Generic.IEqualityComparer.
        /// </summary>
        /// <param name="dictionary">The System.Collections.Generic.IDictionary whose elements are copied to the new HtmlParameterDictionary.</param>
        /// <param name="comparer">The System.Collections.Generic.IEqualityComparer implementation to use when comparing keys, or null to use the default System.Collections.Generic.EqualityComparer for the type of the key.</param>
        [Category("Settings"), Description("Initializes a new instance that contains elements copied from the specified IDictionary and uses the specified IEqualityComparer.")]
        public HtmlParameterDictionary(IDictionary<string, HtmlParameter> dictionary, IEqualityComparer<string> comparer) {
            // Rejects a null source before its Count is read to size the inner dictionary. A null
            // comparer is passed through, and Dictionary then falls back to its default string
            // comparer.
            if (dictionary == null) throw new ArgumentNullException(am.bkj(1512967508));
            this.dictionary = new Dictionary<string, Meta>(dictionary.Count,comparer);
            // Copies through Add, so keys that are distinct in the source but equal under the
            // chosen comparer fail. Copying an ordinal source holding "A" and "a" with
            // StringComparer.OrdinalIgnoreCase throws ArgumentException on the second key. Every
            // copied entry carries Index -1 and the Replace state.
            foreach (System.Collections.Generic.KeyValuePair<string, HtmlParameter> item in dictionary) this.Add(item.Key, item.Value);
        }

        /// <summary>
        /// Builds the dictionary from count native records read from list. caseSensitive picks
        /// ordinal or ordinal-ignore-case matching, and that choice decides which names count as
        /// duplicates below.
        /// </summary>
        internal HtmlParameterDictionary(int size, IntPtr list, int count, bool caseSensitive) {
            this.dictionary = new Dictionary<string, Meta>(caseSensitive ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < count; i++) {
                // Reads the record at position i. Its Name, its State and, for non-empty records,
                // its own Index feed the Meta below.
                WebAlvetor.ABCpdf14.Internal.HtmlParameterStruct hp = WebAlvetor.ABCpdf14.Internal.HtmlParameterStruct.FromSourcePtr(size, list, i);
                Meta buf;
                // First occurrence of a name. A record with a real state becomes a Meta that keeps
                // that state and the record's own Index. A record in the Unknown state becomes a
                // tombstone keyed by its position i and adds one to emptyCount.
                if (!this.dictionary.TryGetValue(hp.Name, out buf)) {
                    if (hp.State != (int)DataState.Unknown) {
                        this.dictionary[hp.Name] = new Meta(hp);
                    } else {
                        this.dictionary[hp.Name] = new Meta(i);
                        this.emptyCount++;
                    }
                } else {
                    // A name already seen, for example "width" twice, or "Width" and "width" when
                    // matching ignores case. The earlier entry's Index goes to removeList. If the
                    // earlier entry was a tombstone, it is taken out of emptyCount first, so
                    // reusing the same Meta does not count it twice.
                    if (this.removeList == null) this.removeList = new List<int>();
                    this.removeList.Add(buf.Index);
                    if (buf.dataState == DataState.Unknown) this.emptyCount--;
                    // The later record is applied to the existing Meta through Set, and it is
                    // counted as empty again when its state is Unknown.
                    if (hp.State != (int)DataState.Unknown) {
                        buf.Set(hp);
                    } else {
                        buf.Set(i);
                        this.emptyCount++;
                    }
                }
            }
        }

        /// <summary>
        /// Produces the changes to apply back to the native list. outRemoveList holds record
        /// indices to drop, sorted ascending, and outModifyList holds one record per Replace or
        /// Changed entry. Either output is null when it would be empty.
        /// </summary>
        internal void GetModifications(out int[] outRemoveList, out WebAlvetor.ABCpdf14.Internal.HtmlParameterStruct[] outModifyList) {
            // The remove array needs one slot per tombstone plus one per superseded duplicate.
            int c = this.emptyCount;
            int arrayEnd = 0;
            if (this.removeList != null) {
                arrayEnd = this.removeList.Count;
                c += this.removeList.Count;
            }
            // removeArray stays null when c is 0. The loop below writes into it only for Unknown
            // entries, so its size depends on emptyCount matching the number of Unknown entries in
            // the inner dictionary.
            int[] removeArray = null;
            if (c > 0) {
                removeArray = new int[c];
                // Duplicate indices are copied first, and tombstone indices are appended after
                // them starting at arrayEnd.
                if (this.removeList != null) this.removeList.CopyTo(removeArray);
            }
            List<WebAlvetor.ABCpdf14.Internal.HtmlParameterStruct> modifyList = null;
            foreach (System.Collections.Generic.KeyValuePair<string, Meta> item in this.dictionary) {
                // A tombstone adds its record index to the remove array and nothing to the modify
                // list.
                if (item.Value.dataState == DataState.Unknown) { // empty space
                    removeArray[arrayEnd] = item.Value.Index;
                    arrayEnd++;
                    continue;
                }
                // NotFound entries are left out, so only Replace and Changed entries are written
                // back. Get turns the Meta and its key into a record.
                if (item.Value.dataState != DataState.NotFound) {
                    if (modifyList == null) modifyList = new List<WebAlvetor.ABCpdf14.Internal.HtmlParameterStruct>();
                    modifyList.Add(item.Value.Get(item.Key));
                }
            }
            // Sorts the combined indices: removeList [3] plus tombstones with indices 5 and 1
            // gives [3, 5, 1], which is returned as [1, 3, 5].
            if (removeArray != null) Array.Sort(removeArray);
            outRemoveList = removeArray;
            outModifyList = modifyList == null ? null : modifyList.ToArray();
        }

        /// <summary>
        /// Gets the IEqualityComparer that is used to determine equality of keys for the dictionary.
        /// </summary>
        [Category("Settings"), Description("Gets the IEqualityComparer that is used to determine equality of keys for the dictionary.")]
        public IEqualityComparer<string> Comparer { get { return this.dictionary.Comparer; } }

        /// <summary>
        /// Gets a KeyCollection containing the keys of the HtmlParameterDictionary.
        /// </summary>
        [Category("Settings"), Description("Gets a collection containing the keys.")]
        public KeyCollection Keys { get { if (this.keys == null) this.keys = new KeyCollection(this); return this.keys; } }
        /// <summary>
        /// Cached key view, created on the first read of Keys. It reads the live inner dictionary,
        /// so one instance stays current however the contents change.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] KeyCollection keys;

        /// <summary>
        /// Gets a ValueCollection containing the values of the HtmlParameterDictionary.
        /// </summary>
        [Category("Settings"), Description("Gets a collection containing the values.")]
        public ValueCollection Values { get { if (this.values == null) this.values = new ValueCollection(this); return this.values; } }
        /// <summary>
        /// Cached value view, created on the first read of Values, and just as live as the key
        /// view.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] ValueCollection values;

        /// <summary>
        /// Determines whether a HtmlParameterDictionary contains a specific value. This method performs a linear search - therefore this method may be an O(n) operation.
        /// </summary>
        /// <param name="value">The value to locate in the HtmlParameterDictionary.</param>
        [Category("Settings"), Description("Determines whether the HtmlParameterDictionary contains a specific value.")]
        public bool ContainsValue(HtmlParameter value) {
            // Skips the scan when there are no live entries. Otherwise it walks every stored Meta
            // linearly, ignores tombstones and compares with value.Equals, so value is the
            // receiver of each comparison.
            if (this.Count <= 0) return false;
            foreach (Meta item in this.dictionary.Values) {
                if (item.dataState == DataState.Unknown) continue;
                if (value.Equals(item.par)) return true;
            }
            return false;
        }

        /// <summary>
        /// The generic interface properties return the same cached views as the public Keys and
        /// Values.
        /// </summary>
        System.Collections.Generic.ICollection<string> System.Collections.Generic.IDictionary<string, HtmlParameter>.Keys { get { return this.Keys; } }

        System.Collections.Generic.ICollection<HtmlParameter> System.Collections.Generic.IDictionary<string, HtmlParameter>.Values { get { return this.Values; } }

        /// <summary>
        /// Gets or sets the value associated with the specified key.
        /// </summary>
        /// <param name="key">The key of the value to get or set.</param>
        [Category("Settings"), Description("Gets or sets the value associated with the specified key.")]
        public HtmlParameter this[string key] {
            // A missing key and a tombstone both throw KeyNotFoundException, so a removed loaded
            // entry reads as absent even though its key is still stored.
            get {
                // With no live entries the inner lookup is skipped, so a null key is checked here
                // to still raise ArgumentNullException. On the other path, the inner Dictionary
                // raises it itself for a null key.
                if (this.Count <= 0) {
                    if (key == null) throw new ArgumentNullException(am.bkj(1512967459));
                    throw new System.Collections.Generic.KeyNotFoundException(am.bkj(1512966322));
                }
                Meta buf;
                if (!this.dictionary.TryGetValue(key, out buf)) throw new System.Collections.Generic.KeyNotFoundException(am.bkj(1512966322));
                if (buf.dataState == DataState.Unknown) throw new System.Collections.Generic.KeyNotFoundException(am.bkj(1512966322));
                return buf.par;
            }
            // A new key is stored as a Replace entry with Index -1. A tombstone is revived as
            // Replace and leaves emptyCount. A NotFound entry becomes Changed. Meta is a class, so
            // changing its fields updates the stored entry without writing to the inner
            // dictionary.
            set {
                Meta buf;
                if (!this.dictionary.TryGetValue(key, out buf)) {
                    this.dictionary[key] = new Meta(value);
                    return;
                }
                buf.par = value;
                if (buf.dataState == DataState.Unknown) {
                    buf.dataState = DataState.Replace;
                    this.emptyCount--;
                    return;
                }
                // Replace is kept rather than turned into Changed, so an entry that was created or
                // revived still reaches Get with the Replace state.
                if (buf.dataState != DataState.Replace) buf.dataState = DataState.Changed;
            }
        }

        /// <summary>
        /// Determines whether a HtmlParameterDictionary contains the specified key.
        /// </summary>
        /// <param name="key">The key to locate in the HtmlParameterDictionary.</param>
        [Category("Settings"), Description("Determines whether the HtmlParameterDictionary contains the specified key.")]
        public bool ContainsKey(string key) {
            // Returns false on an empty dictionary without consulting the key, so a null key
            // throws only when live entries exist. Tombstones count as absent.
            if (this.Count <= 0) return false;
            Meta buf;
            if (!this.dictionary.TryGetValue(key, out buf)) return false;
            return (buf.dataState != DataState.Unknown);
        }

        /// <summary>
        /// Gets the value associated with the specified key.
        /// </summary>
        /// <param name="key">The key whose value to get.</param>
        /// <param name="value">When this method returns, contains the value associated with the specified key, if the key is found; otherwise, the default value for the type of the value parameter. This parameter is passed uninitialized.</param>
        [Category("Settings"), Description("Gets the value associated with the specified key.")]
        public bool TryGetValue(string key, out HtmlParameter value) {
            // Mirrors ContainsKey: an empty dictionary, a missing key and a tombstone each produce
            // false, with value set to default.
            if (this.Count <= 0) {
                value = default(HtmlParameter);
                return false;
            }
            Meta buf;
            if (!this.dictionary.TryGetValue(key, out buf)) {
                value = default(HtmlParameter);
                return false;
            }
            if (buf.dataState == DataState.Unknown) {
                value = default(HtmlParameter);
                return false;
            }
            value = buf.par;
            return true;
        }

        /// <summary>
        /// Adds the specified key and value to the dictionary.
        /// </summary>
        /// <param name="key">The key of the element to add.</param>
        /// <param name="value">The HtmlParameter value of the element to add.</param>
        [Category("Settings"), Description("Adds the specified key and value to the dictionary.")]
        public void Add(string key, HtmlParameter value) {
            // Tests the inner count rather than Count. An inner count of 0 means no tombstones
            // exist either, so the key can be added straight away.
            if (this.dictionary.Count <= 0) {
                this.dictionary.Add(key, new Meta(value));
                return;
            }
            Meta buf;
            if (!this.dictionary.TryGetValue(key, out buf)) {
                this.dictionary.Add(key, new Meta(value));
                return;
            }
            // A live entry under the key is a duplicate and throws ArgumentException. A tombstone
            // is revived in place as a Replace entry and keeps its record Index, so the tombstone
            // loop of GetModifications no longer lists it.
            if (buf.dataState != DataState.Unknown) {
                throw new System.ArgumentException(am.bkj(1512967486), am.bkj(1512964838));
            }
            buf.dataState = DataState.Replace;
            buf.par = value;
            this.emptyCount--;
        }

        /// <summary>
        /// Removes the value with the specified key from the HtmlParameterDictionary.
        /// </summary>
        /// <param name="key">The key of the element to remove.</param>
        [Category("Settings"), Description("Removes the value with the specified key.")]
        public bool Remove(string key) {
            // An entry with Index below 0 was created here and has no native record, so its key is
            // deleted outright. A loaded entry becomes a tombstone: its value is dropped and
            // emptyCount rises, so GetModifications can report its index for removal.
            if (this.Count <= 0) return false;
            Meta buf;
            if (!this.dictionary.TryGetValue(key, out buf)) return false;
            if (buf.dataState == DataState.Unknown) return false;
            if (buf.Index<0) return this.dictionary.Remove(key);
            buf.dataState = DataState.Unknown;
            buf.par = default(HtmlParameter);
            this.emptyCount++;
            return true;
        }

        /// <summary>
        /// Gets the number of key/value pairs contained in the HtmlParameterDictionary.
        /// </summary>
        [Category("Settings"), Description("Gets the number of key/value pairs contained.")]
        public int Count { get { return this.dictionary.Count - this.emptyCount; } }

        /// <summary>
        /// Reports the dictionary as writable through the generic collection interface.
        /// </summary>
        bool System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<string, HtmlParameter>>.IsReadOnly { get { return false; } }

        /// <summary>
        /// Matches only a live entry whose key is found and whose stored value equals item.Value
        /// under item.Value.Equals.
        /// </summary>
        bool System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<string, HtmlParameter>>.Contains(System.Collections.Generic.KeyValuePair<string, HtmlParameter> item) {
            if (this.Count <= 0) return false;
            Meta buf;
            if (!this.dictionary.TryGetValue(item.Key, out buf)) return false;
            if (buf.dataState == DataState.Unknown) return false;
            return item.Value.Equals(buf.par);
        }

        /// <summary>
        /// Goes through Add, so an existing live key throws and a tombstone is revived.
        /// </summary>
        void System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<string, HtmlParameter>>.Add(System.Collections.Generic.KeyValuePair<string, HtmlParameter> item) { this.Add(item.Key, item.Value); }

        /// <summary>
        /// Removes all keys and values from the HtmlParameterDictionary.
        /// </summary>
        [Category("Settings"), Description("Removes all keys and values.")]
        public void Clear() {
            // Loaded entries are tombstoned in place. Entries created here are collected and
            // deleted after the loop, because deleting keys from a Dictionary while enumerating it
            // breaks the enumeration. removeKeys is allocated at the first such entry, when Count
            // equals the live entries not yet tombstoned, which bounds how many keys can still be
            // collected.
            if (this.Count <= 0) return;
            int removeCount = 0;
            string[] removeKeys = null;
            foreach (System.Collections.Generic.KeyValuePair<string, Meta> item in this.dictionary) {
                if (item.Value.dataState == DataState.Unknown) continue;
                if (item.Value.Index < 0) {
                    if (removeKeys == null) removeKeys = new string[this.Count];
                    removeKeys[removeCount] = item.Key;
                    removeCount++;
                    continue;
                }
                item.Value.dataState = DataState.Unknown;
                this.emptyCount++;
            }
            // Only the first removeCount slots of removeKeys are filled, so only those are
            // deleted.
            for (int i = 0; i < removeCount; i++) this.dictionary.Remove(removeKeys[i]);
        }

        /// <summary>
        /// Works like Remove, but only when the stored value equals item.Value. Entries created
        /// here are deleted, and loaded ones are tombstoned.
        /// </summary>
        bool System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<string, HtmlParameter>>.Remove(System.Collections.Generic.KeyValuePair<string, HtmlParameter> item) {
            if (this.Count <= 0) return false;
            Meta buf;
            if (!this.dictionary.TryGetValue(item.Key, out buf)) return false;
            if (buf.dataState == DataState.Unknown) return false;
            if (!item.Value.Equals(buf.par)) return false;
            if (buf.Index<0) return this.dictionary.Remove(item.Key);
            buf.dataState = DataState.Unknown;
            buf.par = default(HtmlParameter);
            this.emptyCount++;
            return true;
        }

        /// <summary>
        /// Validates before copying. arrayIndex may equal array.Length only when nothing is copied.
        /// An array of length 5 with arrayIndex 3 cannot take 3 live entries, since 3 + 3 &gt; 5.
        /// Tombstones are skipped, so exactly Count pairs are written, in inner enumeration order.
        /// </summary>
        void System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<string, HtmlParameter>>.CopyTo(System.Collections.Generic.KeyValuePair<string, HtmlParameter>[] array, int arrayIndex) {
            if (array == null) throw new ArgumentNullException(am.bkj(1512964861));
            if ((arrayIndex < 0) || (arrayIndex > array.Length)) throw new ArgumentOutOfRangeException(am.bkj(1512964808));
            if (arrayIndex + this.Count > array.Length) throw new ArgumentException(am.bkj(1512966684));
            if (this.Count <= 0) return;
            foreach (System.Collections.Generic.KeyValuePair<string, Meta> item in this.dictionary) {
                if (item.Value.dataState == DataState.Unknown) continue;
                array[arrayIndex] = new System.Collections.Generic.KeyValuePair<string, HtmlParameter>(item.Key,item.Value.par);
                arrayIndex++;
            }
        }

        /// <summary>
        /// Neither fixed-size nor read-only for the non-generic IDictionary interface.
        /// </summary>
        bool System.Collections.IDictionary.IsFixedSize { get { return false; } }

        bool System.Collections.IDictionary.IsReadOnly { get { return false; } }

        /// <summary>
        /// The non-generic views return the same cached collections as Keys and Values.
        /// </summary>
        System.Collections.ICollection System.Collections.IDictionary.Keys { get { return this.Keys; } }

        System.Collections.ICollection System.Collections.IDictionary.Values { get { return this.Values; } }

        object System.Collections.IDictionary.this[object key] {
            // The non-generic getter returns null instead of throwing for a missing key, a
            // tombstone or a key that is not a string. Only a null key throws.
            get {
                string skey = key as string;
                if (skey == null) {
                    if (key == null) throw new ArgumentNullException(am.bkj(1512964807));
                    return null;
                }
                Meta buf;
                if (!this.dictionary.TryGetValue(skey, out buf)) return null;
                if (buf.dataState == DataState.Unknown) return null;
                return buf.par;
            }
            // Checks that key is a string and value is an HtmlParameter before delegating to the
            // typed indexer, so the same state rules apply. A null value fails the is test and
            // throws ArgumentException.
            set {
                string skey = key as string;
                if (skey == null) {
                    if (key == null) throw new ArgumentNullException(am.bkj(1512964818));
                    throw new ArgumentException(string.Format(am.bkj(1512964777), key, typeof(string), typeof(HtmlParameterDictionary)), am.bkj(1512964705));
                }
                if (!(value is HtmlParameter)) throw new ArgumentException(string.Format(am.bkj(1512964777), value, typeof(HtmlParameter), typeof(HtmlParameterDictionary)), am.bkj(1512964732));
                this[skey] = (HtmlParameter)value;
            }
        }

        /// <summary>
        /// A non-string key is reported as not contained, and a null key throws.
        /// </summary>
        bool System.Collections.IDictionary.Contains(object key) {
            string skey = key as string;
            if (skey == null) {
                if (key == null) throw new ArgumentNullException(am.bkj(1512964683));
                return false;
            }
            return this.ContainsKey(skey);
        }

        /// <summary>
        /// Makes the same type checks as the setter, then calls Add, so a duplicate live key
        /// throws.
        /// </summary>
        void System.Collections.IDictionary.Add(object key, object value) {
            string skey = key as string;
            if (skey == null) {
                if (key == null) throw new ArgumentNullException(am.bkj(1512964678));
                throw new ArgumentException(string.Format(am.bkj(1512964777), key, typeof(string), typeof(HtmlParameterDictionary)), am.bkj(1512964701));
            }
            if (!(value is HtmlParameter)) throw new ArgumentException(string.Format(am.bkj(1512964777), value, typeof(HtmlParameter), typeof(HtmlParameterDictionary)), am.bkj(1512964648));
            this.Add(skey, (HtmlParameter)value);
        }

        /// <summary>
        /// Non-string keys are ignored, and the bool from Remove is discarded because the interface
        /// method returns void.
        /// </summary>
        void System.Collections.IDictionary.Remove(object key) {
            string skey = key as string;
            if (skey == null) {
                if (key == null) throw new ArgumentNullException(am.bkj(1512964647));
                return;
            }
            this.Remove(skey);
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool System.Collections.ICollection.IsSynchronized { get { return false; } }
        /// <summary>
        /// SyncRoot is the dictionary itself, and the key and value views return it too, so locking
        /// any of them locks one object. IsSynchronized is false, and no member here takes a lock.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        object System.Collections.ICollection.SyncRoot { get { return this; } }
        /// <summary>
        /// Array.SetValue boxes each KeyValuePair, so the target must accept that type, such as
        /// object[] or KeyValuePair&lt;string, HtmlParameter&gt;[], or SetValue throws. The early
        /// return tests the inner count, so a dictionary holding only tombstones still loops but
        /// writes nothing.
        /// </summary>
        void System.Collections.ICollection.CopyTo(Array array, int index) {
            if (array == null) throw new ArgumentNullException(am.bkj(1512964658));
            if ((index < 0) || (index > array.Length)) throw new ArgumentOutOfRangeException(am.bkj(1512964617));
            if (index + this.Count > array.Length) throw new ArgumentException(am.bkj(1512966684));
            if (this.dictionary.Count <= 0) return;
            foreach (System.Collections.Generic.KeyValuePair<string, Meta> item in this.dictionary) {
                if (item.Value.dataState == DataState.Unknown) continue;
                array.SetValue(new System.Collections.Generic.KeyValuePair<string, HtmlParameter>(item.Key,item.Value.par), index);
                index++;
            }
        }

        /// <summary>
        /// Returns an enumerator that iterates through the HtmlParameterDictionary.
        /// </summary>
        [Category("Settings"), Description("Returns an enumerator that iterates through the HtmlParameterDictionary.")]
        public Enumerator GetEnumerator() {
            // Wraps a lazy iterator, so tombstones are filtered as MoveNext runs. Entries removed
            // or revived during enumeration are judged by their state at that moment. Adding a new
            // key changes the inner Dictionary and invalidates the enumeration underneath.
            return new Enumerator(GetEnum(this.dictionary));
        }

        /// <summary>
        /// Yields a fresh KeyValuePair for each entry not in the Unknown state, in the inner
        /// Dictionary's order.
        /// </summary>
        static IEnumerator<System.Collections.Generic.KeyValuePair<string, HtmlParameter>> GetEnum(Dictionary<string, Meta> dictionary) {
            foreach (System.Collections.Generic.KeyValuePair<string, Meta> item in dictionary) {
                if (item.Value.dataState == DataState.Unknown) continue;
                yield return new System.Collections.Generic.KeyValuePair<string, HtmlParameter>(item.Key, item.Value.par);
            }
        }

        /// <summary>
        /// The interface versions return the Enumerator struct boxed.
        /// </summary>
        IEnumerator<System.Collections.Generic.KeyValuePair<string, HtmlParameter>> System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, HtmlParameter>>.GetEnumerator() {
            return this.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return this.GetEnumerator();
        }

        System.Collections.IDictionaryEnumerator System.Collections.IDictionary.GetEnumerator() {
            return this.GetEnumerator();
        }

        /// <summary>
        /// A struct wrapper around the generic iterator, so foreach on the concrete type binds to
        /// the public GetEnumerator without boxing.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        [Category("Settings"), Description("Enumerates the elements of a HtmlParameterDictionary.")]
        public struct Enumerator : IEnumerator<System.Collections.Generic.KeyValuePair<string, HtmlParameter>>, System.Collections.IEnumerator, IDisposable, IDictionaryEnumerator {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            IEnumerator<System.Collections.Generic.KeyValuePair<string, HtmlParameter>> enumerator;
            internal Enumerator(IEnumerator<System.Collections.Generic.KeyValuePair<string, HtmlParameter>> enumerator) { this.enumerator = enumerator; }
            [Category("Settings"), Description("Releases all resources used by the HtmlParameterDictionary.Enumerator.")]
            public void Dispose() { this.enumerator.Dispose(); }
            [Category("Settings"), Description("Gets the element at the current position of the enumerator.")]
            public System.Collections.Generic.KeyValuePair<string, HtmlParameter> Current { get { return this.enumerator.Current; } }
            [Category("Settings"), Description("Advances the enumerator to the next element of the HtmlParameterDictionary.")]
            public bool MoveNext() { return this.enumerator.MoveNext(); }
            /// <summary>
            /// The non-generic Current and Entry return a DictionaryEntry rather than the boxed
            /// KeyValuePair, which is the element type IDictionary consumers expect from an
            /// IDictionaryEnumerator.
            /// </summary>
            object System.Collections.IEnumerator.Current { get { System.Collections.Generic.KeyValuePair<string, HtmlParameter> buf = this.enumerator.Current; return new System.Collections.DictionaryEntry(buf.Key, buf.Value); } }
            System.Collections.DictionaryEntry IDictionaryEnumerator.Entry { get { System.Collections.Generic.KeyValuePair<string, HtmlParameter> buf = this.enumerator.Current; return new System.Collections.DictionaryEntry(buf.Key, buf.Value); } }
            /// <summary>
            /// Reset is forwarded to the iterator from GetEnum, and C# iterator blocks throw
            /// NotSupportedException from Reset.
            /// </summary>
            void System.Collections.IEnumerator.Reset() { this.enumerator.Reset(); }
            /// <summary>
            /// Key and Value read the current pair directly, without building a DictionaryEntry.
            /// </summary>
            object IDictionaryEnumerator.Key { get { return this.enumerator.Current.Key; } }
            object IDictionaryEnumerator.Value { get { return this.enumerator.Current.Value; } }
        }

        /// <summary>
        /// A read-only, live view of the parent's live keys. It holds the parent and reads its
        /// private inner dictionary, so it reflects the contents at the moment of each call.
        /// </summary>
        [Category("Settings"), Description("The collection of parameter names in a HtmlParameterDictionary.")]
        public sealed class KeyCollection : System.Collections.Generic.ICollection<string>, System.Collections.ICollection {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] HtmlParameterDictionary dictionary;

            /// <summary>
            /// Initializes a new instance of the KeyCollection class that reflects the keys in the specified HtmlParameterDictionary.
            /// </summary>
            /// <param name="dictionary">The HtmlParameterDictionary whose keys are reflected in the new HtmlParameterDictionary.KeyCollection.</param>
            [Category("Settings"), Description("Initializes a new instance that reflects the keys in the specified HtmlParameterDictionary.")]
            public KeyCollection(HtmlParameterDictionary dictionary) { this.dictionary = dictionary; }

            /// <summary>
            /// Gets the number of elements contained in the HtmlParameterDictionary.KeyCollection.
            /// </summary>
            [Category("Settings"), Description("Gets the number of elements contained.")]
            public int Count { get { return this.dictionary.Count; } }

            /// <summary>
            /// Reports itself read-only, and the Add, Clear and Remove members below throw
            /// NotSupportedException.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            bool System.Collections.Generic.ICollection<string>.IsReadOnly { get { return true; } }
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            bool System.Collections.ICollection.IsSynchronized { get { return false; } }
            /// <summary>
            /// Shares the parent's SyncRoot, which is the parent itself.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            object System.Collections.ICollection.SyncRoot { get { return ((System.Collections.ICollection)this.dictionary).SyncRoot; } }

            /// <summary>
            /// Delegates to ContainsKey, so tombstoned keys are not contained.
            /// </summary>
            bool System.Collections.Generic.ICollection<string>.Contains(string item) { return this.dictionary.ContainsKey(item); }

            void System.Collections.Generic.ICollection<string>.Clear() { throw new NotSupportedException(am.bkj(1512966780)); }

            void System.Collections.Generic.ICollection<string>.Add(string item) { throw new NotSupportedException(am.bkj(1512966780)); }

            bool System.Collections.Generic.ICollection<string>.Remove(string item) { throw new NotSupportedException(am.bkj(1512966780)); }

            /// <summary>
            /// Copies the HtmlParameterDictionary.KeyCollection elements to an existing one-dimensional Array, starting at the specified array index.
            /// </summary>
            /// <param name="array">The one-dimensional array that is the destination of the elements copied from the System.Collections.Generic.ICollection. The array must have zero-based indexing.</param>
            /// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
            [Category("Settings"), Description("Copies the HtmlParameterDictionary.KeyCollection elements to an existing one-dimensional Array, starting at the specified array index.")]
            public void CopyTo(string[] array, int arrayIndex) {
                // The size checks use the parent's Count, which excludes tombstones and so matches
                // the number of keys written.
                if (array == null) throw new ArgumentNullException(am.bkj(1512967564));
                if (arrayIndex < 0 || arrayIndex > array.Length) throw new ArgumentOutOfRangeException(am.bkj(1512967579));
                if (arrayIndex + this.dictionary.Count > array.Length) throw new ArgumentException(am.bkj(1512966684));
                if (this.dictionary.Count <= 0) return;
                // Walks the parent's inner dictionary and skips Unknown entries.
                foreach (System.Collections.Generic.KeyValuePair<string, Meta> item in this.dictionary.dictionary) {
                    if (item.Value.dataState == DataState.Unknown) continue;
                    array[arrayIndex] = item.Key;
                    arrayIndex++;
                }
            }

            /// <summary>
            /// Array.SetValue needs a target element type that accepts string.
            /// </summary>
            void System.Collections.ICollection.CopyTo(Array array, int index) {
                if (array == null) throw new ArgumentNullException(am.bkj(1512967574));
                if (index < 0 || index > array.Length) throw new ArgumentOutOfRangeException(am.bkj(1512967533));
                if (index + this.dictionary.Count > array.Length) throw new ArgumentException(am.bkj(1512966684));
                if (this.dictionary.Count <= 0) return;
                foreach (System.Collections.Generic.KeyValuePair<string, Meta> item in this.dictionary.dictionary) {
                    if (item.Value.dataState == DataState.Unknown) continue;
                    array.SetValue(item.Key, index);
                    index++;
                }
            }

            /// <summary>
            /// Returns an enumerator that iterates through the HtmlParameterDictionary.KeyCollection.
            /// </summary>
            [Category("Settings"), Description("Returns an enumerator that iterates through the HtmlParameterDictionary.KeyCollection.")]
            public Enumerator GetEnumerator() { return new Enumerator(GetEnum(this.dictionary.dictionary)); }

            /// <summary>
            /// Yields keys of non-Unknown entries in inner order, the same order the parent's own
            /// enumeration gives for unchanged contents.
            /// </summary>
            static IEnumerator<string> GetEnum(Dictionary<string, Meta> dictionary) {
                foreach (System.Collections.Generic.KeyValuePair<string, Meta> buf in dictionary) {
                    if (buf.Value.dataState == DataState.Unknown) continue;
                    yield return buf.Key;
                }
            }

            IEnumerator<string> System.Collections.Generic.IEnumerable<string>.GetEnumerator() {
                return this.GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
                return this.GetEnumerator();
            }

            /// <summary>
            /// Enumerates the elements of a HtmlParameterDictionary.KeyCollection.
            /// </summary>
            [StructLayout(LayoutKind.Auto)]
            [Category("Settings"), Description("Enumerates the elements of a HtmlParameterDictionary.KeyCollection.")]
            public struct Enumerator : IEnumerator<string>, System.Collections.IEnumerator, IDisposable {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                IEnumerator<string> enumerator;
                internal Enumerator(IEnumerator<string> enumerator) { this.enumerator = enumerator; }
                [Category("Settings"), Description("Releases all resources used by the HtmlParameterDictionary.KeyCollection.Enumerator.")]
                public void Dispose() { this.enumerator.Dispose(); }
                [Category("Settings"), Description("Gets the element at the current position of the enumerator.")]
                public string Current { get { return this.enumerator.Current; } }
                [Category("Settings"), Description("Advances the enumerator to the next element of the HtmlParameterDictionary.KeyCollection.")]
                public bool MoveNext() { return this.enumerator.MoveNext(); }
                object System.Collections.IEnumerator.Current { get { return this.enumerator.Current; } }
                void System.Collections.IEnumerator.Reset() { this.enumerator.Reset(); }
            }
        }

        /// <summary>
        /// The value counterpart of KeyCollection. It is live and read-only, and lists the values
        /// of non-Unknown entries in the same inner order as the keys.
        /// </summary>
        [Category("Settings"), Description("The collection of parameter values in a HtmlParameterDictionary.")]
        public sealed class ValueCollection : System.Collections.Generic.ICollection<HtmlParameter>, System.Collections.ICollection {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] HtmlParameterDictionary dictionary;

            /// <summary>
            /// Initializes a new instance of the ValueCollection class that reflects the values in the specified HtmlParameterDictionary.
            /// </summary>
            /// <param name="dictionary">The HtmlParameterDictionary whose values are reflected in the new HtmlParameterDictionary.ValueCollection.</param>
            [Category("Settings"), Description("Initializes a new instance that reflects the values in the specified HtmlParameterDictionary.")]
            public ValueCollection(HtmlParameterDictionary dictionary) { this.dictionary = dictionary; }

            /// <summary>
            /// Gets the number of elements contained in the HtmlParameterDictionary.ValueCollection.
            /// </summary>
            [Category("Settings"), Description("Gets the number of elements contained.")]
            public int Count { get { return this.dictionary.Count; } }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            bool System.Collections.Generic.ICollection<HtmlParameter>.IsReadOnly { get { return true; } }
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            bool System.Collections.ICollection.IsSynchronized { get { return false; } }
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            object System.Collections.ICollection.SyncRoot { get { return ((System.Collections.ICollection)this.dictionary).SyncRoot; } }

            /// <summary>
            /// Delegates to ContainsValue, a linear scan that uses item.Equals.
            /// </summary>
            bool System.Collections.Generic.ICollection<HtmlParameter>.Contains(HtmlParameter item) { return this.dictionary.ContainsValue(item); }

            void System.Collections.Generic.ICollection<HtmlParameter>.Clear() { throw new NotSupportedException(am.bkj(1512967060)); }

            void System.Collections.Generic.ICollection<HtmlParameter>.Add(HtmlParameter item) { throw new NotSupportedException(am.bkj(1512967060)); }

            bool System.Collections.Generic.ICollection<HtmlParameter>.Remove(HtmlParameter item) { throw new NotSupportedException(am.bkj(1512967060)); }

            /// <summary>
            /// Copies the HtmlParameterDictionary.ValueCollection elements to an existing one-dimensional Array, starting at the specified array index.
            /// </summary>
            /// <param name="array">The one-dimensional array that is the destination of the elements copied from the System.Collections.Generic.ICollection. The array must have zero-based indexing.</param>
            /// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
            [Category("Settings"), Description("Copies the HtmlParameterDictionary.ValueCollection elements to an existing one-dimensional Array, starting at the specified array index.")]
            public void CopyTo(HtmlParameter[] array, int arrayIndex) {
                // Makes the same checks as KeyCollection.CopyTo, with the parent's Count bounding
                // the copy.
                if (array == null) throw new ArgumentNullException(am.bkj(1512967544));
                if (arrayIndex < 0 || arrayIndex > array.Length) throw new ArgumentOutOfRangeException(am.bkj(1512967543));
                if (arrayIndex + this.dictionary.Count > array.Length) throw new ArgumentException(am.bkj(1512966684));
                if (this.dictionary.Count <= 0) return;
                foreach (Meta item in this.dictionary.dictionary.Values) {
                    if (item.dataState == DataState.Unknown) continue;
                    array[arrayIndex] = item.par;
                    arrayIndex++;
                }
            }

            /// <summary>
            /// The target must accept HtmlParameter values through SetValue.
            /// </summary>
            void System.Collections.ICollection.CopyTo(Array array, int index) {
                if (array == null) throw new ArgumentNullException(am.bkj(1512967490));
                if (index < 0 || index > array.Length) throw new ArgumentOutOfRangeException(am.bkj(1512967513));
                if (index + this.dictionary.Count > array.Length) throw new ArgumentException(am.bkj(1512966684));
                if (this.dictionary.Count <= 0) return;
                foreach (Meta item in this.dictionary.dictionary.Values) {
                    if (item.dataState == DataState.Unknown) continue;
                    array.SetValue(item.par, index);
                    index++;
                }
            }

            /// <summary>
            /// Returns an enumerator that iterates through the HtmlParameterDictionary.ValueCollection.
            /// </summary>
            [Category("Settings"), Description("Returns an enumerator that iterates through the HtmlParameterDictionary.ValueCollection.")]
            public Enumerator GetEnumerator() { return new Enumerator(GetEnum(this.dictionary.dictionary)); }

            /// <summary>
            /// Walks the inner dictionary's Values and skips tombstones.
            /// </summary>
            static IEnumerator<HtmlParameter> GetEnum(Dictionary<string, Meta> dictionary) {
                foreach (Meta item in dictionary.Values) {
                    if (item.dataState == DataState.Unknown) continue;
                    yield return item.par;
                }
            }

            IEnumerator<HtmlParameter> System.Collections.Generic.IEnumerable<HtmlParameter>.GetEnumerator() {
                return this.GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
                return this.GetEnumerator();
            }

            /// <summary>
            /// Enumerates the elements of a HtmlParameterDictionary.ValueCollection.
            /// </summary>
            [StructLayout(LayoutKind.Auto)]
            [Category("Settings"), Description("Enumerates the elements of a HtmlParameterDictionary.ValueCollection.")]
            public struct Enumerator : IEnumerator<HtmlParameter>, System.Collections.IEnumerator, IDisposable {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                IEnumerator<HtmlParameter> enumerator;
                internal Enumerator(IEnumerator<HtmlParameter> enumerator) { this.enumerator = enumerator; }
                [Category("Settings"), Description("Releases all resources used by the HtmlParameterDictionary.ValueCollection.Enumerator.")]
                public void Dispose() { this.enumerator.Dispose(); }
                [Category("Settings"), Description("Gets the element at the current position of the enumerator.")]
                public HtmlParameter Current { get { return this.enumerator.Current; } }
                [Category("Settings"), Description("Advances the enumerator to the next element of the HtmlParameterDictionary.ValueCollection.")]
                public bool MoveNext() { return this.enumerator.MoveNext(); }
                object System.Collections.IEnumerator.Current { get { return this.enumerator.Current; } }
                void System.Collections.IEnumerator.Reset() { this.enumerator.Reset(); }
            }
        }

        /// <summary>
        /// Meta casts the native record's integer State straight to this enum, and the internal
        /// constructor compares against (int)Unknown, so member order fixes the numeric values and
        /// must match the native states. Unknown marks a tombstone that GetModifications reports
        /// for removal. Replace and Changed entries go to the modify list. NotFound entries are
        /// reported in neither.
        /// </summary>
        enum DataState {
            NotFound,
            Unknown,
            Replace,
            Changed,
        }

        sealed partial class Meta {
            /// <summary>
            /// Decides how lookups, enumeration and GetModifications treat the entry.
            /// </summary>
            public DataState dataState;
            /// <summary>
            /// Position of the backing native record, or -1 for an entry created through the public
            /// members. Remove and Clear delete the key when this is negative, instead of
            /// tombstoning it.
            /// </summary>
            public int Index;
            /// <summary>
            /// The current value. Remove resets it to default when it tombstones the entry.
            /// </summary>
            public HtmlParameter par;
            /// <summary>
            /// Tombstone for record position index, with no value.
            /// </summary>
            public Meta(int index) { this.dataState = DataState.Unknown; this.Index = index; }
            /// <summary>
            /// Loaded entry: its state, its index and a new HtmlParameter all come from the native
            /// record.
            /// </summary>
            public Meta(WebAlvetor.ABCpdf14.Internal.HtmlParameterStruct par) { this.dataState = (DataState)par.State; this.Index = par.Index; this.par = new HtmlParameter(par); }
            /// <summary>
            /// Entry created here, with the Replace state and Index -1, so no native record is tied
            /// to it.
            /// </summary>
            public Meta(HtmlParameter par) { this.dataState = DataState.Replace; this.Index = -1; this.par = par; }
        }
    }
}
