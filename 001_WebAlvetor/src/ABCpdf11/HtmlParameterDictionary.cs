/*
 * Keeps a name-keyed set of HtmlParameter values as a change-tracking view over items read from a
 * native list, so that later only the differences have to be sent back. Each name maps to an Entry
 * that records a state (Unchanged, Added, Modified or Removed), the item's source index and its
 * current parameter. Removed source items stay in the map as tombstones so their index can still
 * be reported, while entries added locally carry index -1 and are deleted outright. The public
 * dictionary, collection and enumerator members hide tombstones and derive Count from
 * removedCount, and GetModifications turns the tracked states into a sorted remove list and a
 * modify list.
 */
namespace WebAlvetor.ABCpdf11
{
    [global::System.ComponentModel.Category("Settings")]
    [global::System.ComponentModel.Description("The collection of HTML parameter names and values.")]
    public sealed partial class HtmlParameterDictionary : global::System.Collections.Generic.IDictionary<string, HtmlParameter>, global::System.Collections.Generic.ICollection<global::System.Collections.Generic.KeyValuePair<string, HtmlParameter>>, global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<string, HtmlParameter>>, global::System.Collections.IEnumerable, global::System.Collections.IDictionary, global::System.Collections.ICollection
    {
        /// <summary>
        /// Source indexes of items that were overwritten by a later item with the same name while
        /// the native list was loaded; GetModifications reports them as removals. Stays null until
        /// the first duplicate name is seen.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::System.Collections.Generic.List<int> replacedIndexes;
        /// <summary>
        /// Backing map from parameter name to tracked Entry, holding live entries and Removed
        /// tombstones together; the comparer chosen at construction decides which names count as
        /// the same key.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::System.Collections.Generic.Dictionary<global::System.String, Entry> entries;
        /// <summary>
        /// Number of entries in the map whose state is Removed, so Count is entries.Count minus
        /// this. Every change into or out of the Removed state adjusts it, and GetModifications
        /// relies on it to size the remove list.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int removedCount = 0;
        /// <summary>
        /// Created on the first read of Keys and reused afterwards; it holds no copy of the keys,
        /// only a reference back to this dictionary.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private HtmlParameterDictionary.KeyCollection keyCollection;
        /// <summary>
        /// Created on the first read of Values and reused afterwards, reading straight from the
        /// same entries map as the dictionary.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private HtmlParameterDictionary.ValueCollection valueCollection;
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("Initializes a new instance that is empty, has the default initial capacity, and uses the default equality comparer for the key type.")]
        public HtmlParameterDictionary()
        {
            // With no comparer given, the Dictionary uses the default string comparer, which is
            // ordinal and case-sensitive.
            this.entries = new global::System.Collections.Generic.Dictionary<System.String, Entry>();
        }
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("Initializes a new instance that is empty, has the specified initial capacity, and uses the default equality comparer for the key type.")]
        public HtmlParameterDictionary(int capacity)
        {
            // The capacity only pre-sizes the backing map; a negative capacity is rejected by the
            // Dictionary constructor with ArgumentOutOfRangeException.
            this.entries = new global::System.Collections.Generic.Dictionary<System.String, Entry>(capacity);
        }
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("Initializes a new instance that is empty, has the default initial capacity, and uses the specified IEqualityComparer.")]
        public HtmlParameterDictionary(global::System.Collections.Generic.IEqualityComparer<global::System.String> comparer)
        {
            // A null comparer makes the Dictionary fall back to the default string comparer.
            this.entries = new global::System.Collections.Generic.Dictionary<System.String, Entry>(comparer);
        }
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("Initializes a new empty instance that has the specified initial capacity, and uses the specified IEqualityComparer.")]
        public HtmlParameterDictionary(int capacity, global::System.Collections.Generic.IEqualityComparer<global::System.String> comparer)
        {
            // Combines a pre-sized map with the given comparer; both arguments are handed straight
            // to the backing Dictionary.
            this.entries = new global::System.Collections.Generic.Dictionary<System.String, Entry>(capacity, comparer);
        }
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("Initializes a new instance that contains elements copied from the specified IDictionary and uses the default equality comparer for the key type.")]
        public HtmlParameterDictionary(global::System.Collections.Generic.IDictionary<System.String, HtmlParameter> dictionary)
            : this(dictionary, global::System.Collections.Generic.EqualityComparer<string>.Default)
        {
        }
        /// <summary>
        /// Copies every pair through Add, so each copied entry starts in the Added state with index
        /// -1 and nothing is marked as coming from a source list.
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("Initializes a new instance that contains elements copied from the specified IDictionary and uses the specified IEqualityComparer.")]
        public HtmlParameterDictionary(global::System.Collections.Generic.IDictionary<System.String, HtmlParameter> dictionary, global::System.Collections.Generic.IEqualityComparer<global::System.String> comparer)
        {
            // The null check must come before dictionary.Count is read for the capacity below.
            if (dictionary == null) {
                throw new global::System.ArgumentNullException(am.bkj(1513014209));
            }
            this.entries = new global::System.Collections.Generic.Dictionary<System.String, Entry>(dictionary.Count, comparer);
            // Keys that are distinct in the source but equal under the new comparer make Add throw
            // ArgumentException; for example "A" and "a" copied with
            // StringComparer.OrdinalIgnoreCase fail on the second one.
            foreach (global::System.Collections.Generic.KeyValuePair<System.String, HtmlParameter> current in dictionary)
            {
                this.Add(current.Key, current.Value);
            }
        }
        /// <summary>
        /// Loads count items from the native list, reading each with FromSourcePtr using size and
        /// the item position i. The first item with a given name creates the entry; any later item
        /// with the same name takes it over and the earlier source index is recorded in
        /// replacedIndexes so it will be reported as removed.
        /// </summary>
        internal HtmlParameterDictionary(int size, global::System.IntPtr list, int count, bool caseSensitive)
        {
            // Names are compared ordinally, case-sensitively or ignoring case as caseSensitive
            // says; with ignore-case, "Width" and "WIDTH" in the list are treated as one name and
            // the second counts as a duplicate.
            this.entries = new global::System.Collections.Generic.Dictionary<global::System.String, Entry>(caseSensitive ? global::System.StringComparer.Ordinal : global::System.StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < count; i++)
            {
                WebAlvetor.ABCpdf14.Internal.HtmlParameterStruct htmlParameterStruct = WebAlvetor.ABCpdf14.Internal.HtmlParameterStruct.FromSourcePtr(size, list, i);
                Entry existing;
                // A name not yet seen gets a fresh Entry; a name already present goes to the
                // duplicate branch below.
                if (!this.entries.TryGetValue(htmlParameterStruct.Name, out existing))
                {
                    // A source state of 1 is stored as a Removed tombstone that keeps the item's
                    // position i, so it stays hidden from lookups but can still be reported by
                    // GetModifications.
                    if (htmlParameterStruct.State == 1)
                    {
                        this.entries[htmlParameterStruct.Name] = new Entry(i);
                        // Each tombstone created here is counted so Count excludes it straight
                        // away.
                        this.removedCount++;
                    }
                    else
                    {
                        // Any other source state is copied into the entry along with the item's
                        // own Index and a parameter built from the struct.
                        this.entries[htmlParameterStruct.Name] = new Entry(htmlParameterStruct);
                    }
                }
                else
                {
                    // The list is only allocated when a duplicate name actually occurs, so a list
                    // without duplicates leaves replacedIndexes null.
                    if (this.replacedIndexes == null)
                    {
                        this.replacedIndexes = new global::System.Collections.Generic.List<System.Int32>();
                    }
                    // The index held by the earlier occurrence is queued for removal, because the
                    // later occurrence now owns the name.
                    this.replacedIndexes.Add(existing.Index);
                    // If the earlier occurrence was a tombstone, its count is undone first, since
                    // the entry's state is about to be decided by the later item; otherwise
                    // removedCount would count one entry twice.
                    if (existing.State == ItemState.Removed)
                    {
                        this.removedCount--;
                    }
                    // Example: items 0 "a" (normal) and 1 "a" (state 1) leave replacedIndexes
                    // holding the first entry's index, the entry updated to position 1 and
                    // removedCount at 1.
                    if (htmlParameterStruct.State == 1)
                    {
                        existing.Update(i);
                        this.removedCount++;
                    }
                    else
                    {
                        // A later non-removed occurrence updates the existing entry from its
                        // struct, so the entry ends up reflecting the last item with that name.
                        existing.Update(htmlParameterStruct);
                    }
                }
            }
        }
        /// <summary>
        /// Produces what must change in the native list: outRemoveList holds source indexes to
        /// delete, ascending, and outModifyList holds a struct for each Added or Modified entry.
        /// Either output is null when it has nothing to carry.
        /// </summary>
        internal void GetModifications(out int[] outRemoveList, out WebAlvetor.ABCpdf14.Internal.HtmlParameterStruct[] outModifyList)
        {
            // The remove list needs one slot per tombstone plus one per replaced duplicate;
            // position starts after the replaced indexes, which are copied in first.
            int removeCount = this.removedCount;
            int position = 0;
            if (this.replacedIndexes != null)
            {
                position = this.replacedIndexes.Count;
                // Example: removedCount 2 and replacedIndexes [4] give removeCount 3 and position
                // 1, so the array starts as [4, 0, 0] before the tombstones fill slots 1 and 2.
                removeCount += this.replacedIndexes.Count;
            }
            int[] removeList = null;
            // With nothing to remove the array is left null rather than created empty.
            if (removeCount > 0)
            {
                removeList = new int[removeCount];
                if (this.replacedIndexes != null)
                {
                    this.replacedIndexes.CopyTo(removeList);
                }
            }
            global::System.Collections.Generic.List<WebAlvetor.ABCpdf14.Internal.HtmlParameterStruct> modifyList = null;
            // Each Removed entry takes the next free slot; removeList is non-null here because
            // every tombstone is counted in removedCount, which made removeCount at least 1.
            foreach (global::System.Collections.Generic.KeyValuePair<string, Entry> current in this.entries)
            {
                if (current.Value.State == ItemState.Removed)
                {
                    removeList[position] = current.Value.Index;
                    position++;
                }
                else
                {
                    // Unchanged entries are skipped, so only Added and Modified entries are turned
                    // into structs, each built from its key through ToStruct.
                    if (current.Value.State != ItemState.Unchanged)
                    {
                        if (modifyList == null)
                        {
                            modifyList = new global::System.Collections.Generic.List<WebAlvetor.ABCpdf14.Internal.HtmlParameterStruct>();
                        }
                        modifyList.Add(current.Value.ToStruct(current.Key));
                    }
                }
            }
            if (removeList != null)
            {
                // Sorting puts replaced indexes and tombstone indexes into one ascending order,
                // whatever order the map enumerated them in.
                global::System.Array.Sort<int>(removeList);
            }
            outRemoveList = removeList;
            // The modify list is copied to an array only when at least one entry was added or
            // modified.
            outModifyList = ((modifyList == null) ? null : modifyList.ToArray());
        }
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("Gets the IEqualityComparer that is used to determine equality of keys for the dictionary.")]
        public global::System.Collections.Generic.IEqualityComparer<global::System.String> Comparer
        {
            get
            {
                return this.entries.Comparer;
            }
        }
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("Gets a collection containing the keys.")]
        public HtmlParameterDictionary.KeyCollection Keys
        {
            get
            {
                if (this.keyCollection == null)
                {
                    this.keyCollection = new HtmlParameterDictionary.KeyCollection(this);
                }
                return this.keyCollection;
            }
        }
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("Gets a collection containing the values.")]
        public HtmlParameterDictionary.ValueCollection Values
        {
            get
            {
                if (this.valueCollection == null)
                {
                    this.valueCollection = new HtmlParameterDictionary.ValueCollection(this);
                }
                return this.valueCollection;
            }
        }
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("Determines whether the HtmlParameterDictionary contains a specific value.")]
        public bool ContainsValue(HtmlParameter value)
        {
            if (this.Count <= 0)
            {
                return false;
            }
            foreach (Entry current in this.entries.Values)
            {
                if (current.State != ItemState.Removed && value.Equals(current.Parameter))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Lets the generic IDictionary interface hand out the same lazily created KeyCollection.
        /// </summary>
        global::System.Collections.Generic.ICollection<global::System.String> global::System.Collections.Generic.IDictionary<string, HtmlParameter>.Keys
        {
            get
            {
                return this.Keys;
            }
        }
        /// <summary>
        /// Lets the generic IDictionary interface hand out the same lazily created ValueCollection.
        /// </summary>
        global::System.Collections.Generic.ICollection<HtmlParameter> global::System.Collections.Generic.IDictionary<string, HtmlParameter>.Values
        {
            get
            {
                return this.Values;
            }
        }
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("Gets or sets the value associated with the specified key.")]
        public HtmlParameter this[global::System.String key]
        {
            get
            {
                // When the dictionary is empty no map lookup happens, so a null key is checked
                // here to still give ArgumentNullException rather than KeyNotFoundException.
                if (this.Count <= 0)
                {
                    if (key == null)
                    {
                        throw new global::System.ArgumentNullException(am.bkj(1513014236));
                    }
                    throw new global::System.Collections.Generic.KeyNotFoundException(am.bkj(1512966322));
                }
                else
                {
                    Entry entry;
                    // With entries present, a null key reaches the Dictionary lookup, which throws
                    // ArgumentNullException itself.
                    if (!this.entries.TryGetValue(key, out entry))
                    {
                        throw new global::System.Collections.Generic.KeyNotFoundException(am.bkj(1512966322));
                    }
                    // A tombstone looks like a missing key to callers even though its name is
                    // still in the map.
                    if (entry.State == ItemState.Removed)
                    {
                        throw new global::System.Collections.Generic.KeyNotFoundException(am.bkj(1512966322));
                    }
                    return entry.Parameter;
                }
            }
            // A new key becomes an Added entry with index -1. A tombstone is revived as Added,
            // keeping its source index, and leaves the removed count. An Unchanged or Modified
            // entry becomes Modified, and an Added entry stays Added.
            set
            {
                Entry entry;
                if (!this.entries.TryGetValue(key, out entry))
                {
                    // Assigning through the map's indexer also creates the key when the map is
                    // empty, so this branch needs no separate empty check.
                    this.entries[key] = new Entry(value);
                    return;
                }
                entry.Parameter = value;
                if (entry.State == ItemState.Removed)
                {
                    // Example: removing source item "w" then setting it again leaves state Added
                    // with its original index and removedCount back where it was, so
                    // GetModifications sends it in the modify list and not the remove list.
                    entry.State = ItemState.Added;
                    this.removedCount--;
                    return;
                }
                // An entry already Added keeps that state, so a parameter added locally never
                // turns into Modified.
                if (entry.State != ItemState.Added)
                {
                    entry.State = ItemState.Modified;
                }
            }
        }
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("Determines whether the HtmlParameterDictionary contains the specified key.")]
        public bool ContainsKey(string key)
        {
            if (this.Count <= 0)
            {
                return false;
            }
            Entry entry;
            if (!this.entries.TryGetValue(key, out entry))
            {
                return false;
            }
            return entry.State != ItemState.Removed;
        }
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("Gets the value associated with the specified key.")]
        public bool TryGetValue(string key, out HtmlParameter value)
        {
            if (this.Count <= 0)
            {
                value = default(HtmlParameter);
                return false;
            }
            Entry entry;
            if (!this.entries.TryGetValue(key, out entry))
            {
                value = default(HtmlParameter);
                return false;
            }
            if (entry.State == ItemState.Removed)
            {
                value = default(HtmlParameter);
                return false;
            }
            value = entry.Parameter;
            return true;
        }
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("Adds the specified key and value to the dictionary.")]
        public void Add(string key, HtmlParameter value)
        {
            // The empty-map path skips the lookup; here and below entries.Add throws
            // ArgumentNullException for a null key.
            if (this.entries.Count <= 0)
            {
                this.entries.Add(key, new Entry(value));
                return;
            }
            Entry entry;
            if (!this.entries.TryGetValue(key, out entry))
            {
                this.entries.Add(key, new Entry(value));
                return;
            }
            // Only a live entry with this key is a duplicate; a tombstone may be reused.
            if (entry.State != ItemState.Removed)
            {
                throw new global::System.ArgumentException(am.bkj(1512967486), am.bkj(1513014187));
            }
            // Reviving keeps the tombstone's source index, so the item goes back as an Added
            // struct instead of a removal; the decrement keeps Count in step.
            entry.State = ItemState.Added;
            entry.Parameter = value;
            this.removedCount--;
        }
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("Removes the value with the specified key.")]
        public bool Remove(string key)
        {
            if (this.Count <= 0)
            {
                return false;
            }
            Entry entry;
            if (!this.entries.TryGetValue(key, out entry))
            {
                return false;
            }
            if (entry.State == ItemState.Removed)
            {
                return false;
            }
            // An index below zero marks an entry created locally, so it is dropped from the map
            // outright; there is no source item to report as removed.
            if (entry.Index < 0)
            {
                return this.entries.Remove(key);
            }
            // An entry from the source list becomes a tombstone so GetModifications can report its
            // index; its parameter is cleared and it is counted as removed.
            entry.State = ItemState.Removed;
            entry.Parameter = default(HtmlParameter);
            this.removedCount++;
            return true;
        }
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("Gets the number of key/value pairs contained.")]
        public int Count
        {
            // Example: 5 stored entries of which 2 are tombstones give a Count of 3.
            get
            {
                return this.entries.Count - this.removedCount;
            }
        }
        bool global::System.Collections.Generic.ICollection<global::System.Collections.Generic.KeyValuePair<string, HtmlParameter>>.IsReadOnly
        {
            // Always false: the dictionary can be changed through its ICollection interface.
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Matches only when the key is live and its stored parameter equals the pair's value under
        /// item.Value.Equals.
        /// </summary>
        bool global::System.Collections.Generic.ICollection<global::System.Collections.Generic.KeyValuePair<string, HtmlParameter>>.Contains(global::System.Collections.Generic.KeyValuePair<string, HtmlParameter> item)
        {
            if (this.Count <= 0)
            {
                return false;
            }
            Entry entry;
            if (!this.entries.TryGetValue(item.Key, out entry))
            {
                return false;
            }
            if (entry.State == ItemState.Removed)
            {
                return false;
            }
            return item.Value.Equals(entry.Parameter);
        }
        /// <summary>
        /// Goes through Add(key, value), so the same duplicate and tombstone rules apply.
        /// </summary>
        void global::System.Collections.Generic.ICollection<global::System.Collections.Generic.KeyValuePair<string, HtmlParameter>>.Add(global::System.Collections.Generic.KeyValuePair<string, HtmlParameter> item)
        {
            this.Add(item.Key, item.Value);
        }
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("Removes all keys and values.")]
        public void Clear()
        {
            if (this.Count <= 0)
            {
                return;
            }
            int count = 0;
            string[] keysToRemove = null;
            // Entry is a class, so changing its State inside the loop updates the stored entry
            // without changing the map's structure.
            foreach (global::System.Collections.Generic.KeyValuePair<string, Entry> current in this.entries)
            {
                if (current.Value.State != ItemState.Removed)
                {
                    if (current.Value.Index >= 0)
                    {
                        current.Value.State = ItemState.Removed;
                        this.removedCount++;
                    }
                    else
                    {
                        if (keysToRemove == null)
                        {
                            // Sized by the live count, which is an upper bound on how many locally
                            // added entries can be found in this loop.
                            keysToRemove = new string[this.Count];
                        }
                        keysToRemove[count] = current.Key;
                        count++;
                    }
                }
            }
            // Local entries are deleted only after the loop, because removing keys from the
            // Dictionary while enumerating it is not allowed.
            for (int i = 0; i < count; i++)
            {
                this.entries.Remove(keysToRemove[i]);
            }
        }
        /// <summary>
        /// Removes the pair only when the key is live and the stored parameter equals the pair's
        /// value, then follows the same delete-or-tombstone rule as Remove(key).
        /// </summary>
        bool global::System.Collections.Generic.ICollection<global::System.Collections.Generic.KeyValuePair<string, HtmlParameter>>.Remove(global::System.Collections.Generic.KeyValuePair<string, HtmlParameter> item)
        {
            if (this.Count <= 0)
            {
                return false;
            }
            Entry entry;
            if (!this.entries.TryGetValue(item.Key, out entry))
            {
                return false;
            }
            if (entry.State == ItemState.Removed)
            {
                return false;
            }
            if (!item.Value.Equals(entry.Parameter))
            {
                return false;
            }
            if (entry.Index < 0)
            {
                return this.entries.Remove(item.Key);
            }
            entry.State = ItemState.Removed;
            entry.Parameter = default(HtmlParameter);
            this.removedCount++;
            return true;
        }
        /// <summary>
        /// Writes the live pairs from arrayIndex onward in the map's enumeration order. Example: an
        /// array of length 5 with arrayIndex 3 and a Count of 3 needs 6 slots and throws
        /// ArgumentException.
        /// </summary>
        void global::System.Collections.Generic.ICollection<global::System.Collections.Generic.KeyValuePair<string, HtmlParameter>>.CopyTo(global::System.Collections.Generic.KeyValuePair<string, HtmlParameter>[] array, int arrayIndex)
        {
            if (array == null)
            {
                throw new global::System.ArgumentNullException(am.bkj(1513014182));
            }
            // arrayIndex may equal array.Length, which is accepted when nothing needs to be
            // copied.
            if (arrayIndex < 0 || arrayIndex > array.Length)
            {
                throw new global::System.ArgumentOutOfRangeException(am.bkj(1513014205));
            }
            if (arrayIndex + this.Count > array.Length)
            {
                throw new global::System.ArgumentException(am.bkj(1512966684));
            }
            // The empty check comes after the argument checks, so bad arguments are reported even
            // when there is nothing to copy.
            if (this.Count <= 0)
            {
                return;
            }
            foreach (global::System.Collections.Generic.KeyValuePair<string, Entry> current in this.entries)
            {
                if (current.Value.State != ItemState.Removed)
                {
                    array[arrayIndex] = new global::System.Collections.Generic.KeyValuePair<System.String, HtmlParameter>(current.Key, current.Value.Parameter);
                    arrayIndex++;
                }
            }
        }
        /// <summary>
        /// Always false: keys can still be added and removed.
        /// </summary>
        bool global::System.Collections.IDictionary.IsFixedSize
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Always false, matching the generic ICollection IsReadOnly.
        /// </summary>
        bool global::System.Collections.IDictionary.IsReadOnly
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Returns the same KeyCollection as the public Keys property.
        /// </summary>
        global::System.Collections.ICollection global::System.Collections.IDictionary.Keys
        {
            get
            {
                return this.Keys;
            }
        }
        /// <summary>
        /// Returns the same ValueCollection as the public Values property.
        /// </summary>
        global::System.Collections.ICollection global::System.Collections.IDictionary.Values
        {
            get
            {
                return this.Values;
            }
        }
        /// <summary>
        /// The non-generic getter returns null instead of throwing for keys that are not strings,
        /// are unknown or are tombstones; only a null key throws.
        /// </summary>
        object global::System.Collections.IDictionary.this[object key]
        {
            get
            {
                string text = key as string;
                if (text == null)
                {
                    if (key == null)
                    {
                        throw new global::System.ArgumentNullException(am.bkj(1513014152));
                    }
                    return null;
                }
                else
                {
                    Entry entry;
                    if (!this.entries.TryGetValue(text, out entry))
                    {
                        return null;
                    }
                    if (entry.State == ItemState.Removed)
                    {
                        return null;
                    }
                    return entry.Parameter;
                }
            }
            // The non-generic setter checks both types before delegating to the typed indexer, so
            // revival and state changes happen just as in the typed setter.
            set
            {
                string text = key as string;
                if (text != null)
                {
                    // A null value fails this type test as well, so it throws ArgumentException.
                    if (!(value is HtmlParameter))
                    {
                        throw new global::System.ArgumentException(string.Format(am.bkj(1512964777), value, typeof(HtmlParameter), typeof(HtmlParameterDictionary)), am.bkj(1513014121));
                    }
                    this[text] = (HtmlParameter)value;
                    return;
                }
                else
                {
                    // A null key gets ArgumentNullException; a key of any other type gets
                    // ArgumentException naming the expected string type.
                    if (key == null)
                    {
                        throw new global::System.ArgumentNullException(am.bkj(1513014151));
                    }
                    throw new global::System.ArgumentException(string.Format(am.bkj(1512964777), key, typeof(string), typeof(HtmlParameterDictionary)), am.bkj(1513014162));
                }
            }
        }
        /// <summary>
        /// A key that is not a string cannot be present, so it answers false; only a null key
        /// throws.
        /// </summary>
        bool global::System.Collections.IDictionary.Contains(object key)
        {
            string text = key as string;
            if (text == null)
            {
                if (key == null)
                {
                    throw new global::System.ArgumentNullException(am.bkj(1513014116));
                }
                return false;
            }
            else
            {
                return this.ContainsKey(text);
            }
        }
        /// <summary>
        /// Rejects null keys, keys that are not strings and values that are not HtmlParameter, then
        /// applies the typed Add with its duplicate and tombstone rules.
        /// </summary>
        void global::System.Collections.IDictionary.Add(object key, object value)
        {
            string text = key as string;
            if (text == null)
            {
                if (key == null)
                {
                    throw new global::System.ArgumentNullException(am.bkj(1513014131));
                }
                throw new global::System.ArgumentException(string.Format(am.bkj(1512964777), key, typeof(string), typeof(HtmlParameterDictionary)), am.bkj(1513014094));
            }
            else
            {
                if (!(value is HtmlParameter))
                {
                    throw new global::System.ArgumentException(string.Format(am.bkj(1512964777), value, typeof(HtmlParameter), typeof(HtmlParameterDictionary)), am.bkj(1513014085));
                }
                this.Add(text, (HtmlParameter)value);
            }
        }
        /// <summary>
        /// A key that is not a string is ignored without error, and the result of the typed Remove
        /// is discarded.
        /// </summary>
        void global::System.Collections.IDictionary.Remove(object key)
        {
            string text = key as string;
            if (text == null)
            {
                if (key == null)
                {
                    throw new global::System.ArgumentNullException(am.bkj(1513014096));
                }
                return;
            }
            else
            {
                this.Remove(text);
                return;
            }
        }
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        bool global::System.Collections.ICollection.IsSynchronized
        {
            get
            {
                return false;
            }
        }
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        object global::System.Collections.ICollection.SyncRoot
        {
            // The dictionary itself is the sync root, and the key and value collections hand out
            // this same object.
            get
            {
                return this;
            }
        }
        /// <summary>
        /// Stores each live pair as a boxed KeyValuePair through Array.SetValue, so an array of an
        /// unsuitable element type makes SetValue throw InvalidCastException.
        /// </summary>
        void global::System.Collections.ICollection.CopyTo(global::System.Array array, int index)
        {
            if (array == null)
            {
                throw new global::System.ArgumentNullException(am.bkj(1513014063));
            }
            if (index < 0 || index > array.Length)
            {
                throw new global::System.ArgumentOutOfRangeException(am.bkj(1513014074));
            }
            if (index + this.Count > array.Length)
            {
                throw new global::System.ArgumentException(am.bkj(1512966684));
            }
            // This checks the number of stored entries rather than Count, so when only tombstones
            // remain the loop runs but writes nothing.
            if (this.entries.Count <= 0)
            {
                return;
            }
            foreach (global::System.Collections.Generic.KeyValuePair<string, Entry> current in this.entries)
            {
                if (current.Value.State != ItemState.Removed)
                {
                    array.SetValue(new global::System.Collections.Generic.KeyValuePair<System.String, HtmlParameter>(current.Key, current.Value.Parameter), index);
                    index++;
                }
            }
        }
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("Returns an enumerator that iterates through the HtmlParameterDictionary.")]
        public HtmlParameterDictionary.Enumerator GetEnumerator()
        {
            return new HtmlParameterDictionary.Enumerator(EnumeratePairs(this.entries));
        }
        /// <summary>
        /// The iterator reads entries only as MoveNext is called, so state changes made meanwhile
        /// decide what the rest of the enumeration yields.
        /// </summary>
        private static global::System.Collections.Generic.IEnumerator<global::System.Collections.Generic.KeyValuePair<string, HtmlParameter>> EnumeratePairs(global::System.Collections.Generic.Dictionary<string, Entry> entries)
        {
            foreach (global::System.Collections.Generic.KeyValuePair<string, Entry> current in entries)
            {
                if (current.Value.State != ItemState.Removed)
                {
                    yield return new global::System.Collections.Generic.KeyValuePair<System.String, HtmlParameter>(current.Key, current.Value.Parameter);
                }
            }
        }
        /// <summary>
        /// Boxes the struct enumerator for callers using the generic interface.
        /// </summary>
        global::System.Collections.Generic.IEnumerator<global::System.Collections.Generic.KeyValuePair<string, HtmlParameter>> global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<string, HtmlParameter>>.GetEnumerator()
        {
            return this.GetEnumerator();
        }
        /// <summary>
        /// Boxes the struct enumerator; its non-generic Current yields DictionaryEntry values.
        /// </summary>
        global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
        /// <summary>
        /// The same struct serves IDictionaryEnumerator, exposing Key, Value and Entry from the
        /// current pair.
        /// </summary>
        global::System.Collections.IDictionaryEnumerator global::System.Collections.IDictionary.GetEnumerator()
        {
            return this.GetEnumerator();
        }
        private sealed partial class Entry
        {
            /// <summary>
            /// Change state for the entry; Removed entries are tombstones that lookups, counts and
            /// enumerations skip.
            /// </summary>
            public ItemState State;
            /// <summary>
            /// Position of the item in the source list, or -1 for entries added locally; Remove and
            /// Clear use the sign to choose between deleting and tombstoning.
            /// </summary>
            public int Index;
            /// <summary>
            /// Current parameter value; Remove sets it to default when the entry becomes a
            /// tombstone.
            /// </summary>
            public HtmlParameter Parameter;
            /// <summary>
            /// Builds a tombstone for a source item that was already removed, keeping only its
            /// position.
            /// </summary>
            public Entry(int pos)
            {
                this.State = ItemState.Removed;
                this.Index = pos;
            }
            /// <summary>
            /// Copies state, index and parameter from a struct read from the source list; the
            /// numeric state is cast straight to ItemState.
            /// </summary>
            public Entry(WebAlvetor.ABCpdf14.Internal.HtmlParameterStruct parm)
            {
                this.State = (ItemState)parm.State;
                this.Index = parm.Index;
                this.Parameter = new HtmlParameter(parm);
            }
            /// <summary>
            /// Builds an entry for a parameter added through this dictionary; index -1 shows there
            /// is no source item behind it.
            /// </summary>
            public Entry(HtmlParameter param)
            {
                this.State = ItemState.Added;
                this.Index = -1;
                this.Parameter = param;
            }
        }
        /// <summary>
        /// Struct wrapper around the pair iterator; all calls forward to the wrapped iterator.
        /// </summary>
        [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Auto)]
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("Enumerates the elements of a HtmlParameterDictionary.")]
        public struct Enumerator : global::System.Collections.Generic.IEnumerator<global::System.Collections.Generic.KeyValuePair<string, HtmlParameter>>, global::System.Collections.IEnumerator, global::System.IDisposable, global::System.Collections.IDictionaryEnumerator
        {
            /// <summary>
            /// The iterator produced by EnumeratePairs; a default-constructed Enumerator leaves it
            /// null.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private global::System.Collections.Generic.IEnumerator<global::System.Collections.Generic.KeyValuePair<string, HtmlParameter>> enumerator;
            internal Enumerator(global::System.Collections.Generic.IEnumerator<global::System.Collections.Generic.KeyValuePair<string, HtmlParameter>> enumerator)
            {
                this.enumerator = enumerator;
            }
            [global::System.ComponentModel.Category("Settings")]
            [global::System.ComponentModel.Description("Releases all resources used by the HtmlParameterDictionary.Enumerator.")]
            public void Dispose()
            {
                // Disposing releases the wrapped iterator, which also ends its walk over the map.
                this.enumerator.Dispose();
            }
            [global::System.ComponentModel.Category("Settings")]
            [global::System.ComponentModel.Description("Gets the element at the current position of the enumerator.")]
            public global::System.Collections.Generic.KeyValuePair<System.String, HtmlParameter> Current
            {
                // Returns the pair last produced by MoveNext.
                get
                {
                    return this.enumerator.Current;
                }
            }
            [global::System.ComponentModel.Category("Settings")]
            [global::System.ComponentModel.Description("Advances the enumerator to the next element of the HtmlParameterDictionary.")]
            public bool MoveNext()
            {
                // Advances past tombstones to the next live pair, returning false once the map is
                // exhausted.
                return this.enumerator.MoveNext();
            }
            /// <summary>
            /// Non-generic consumers get a DictionaryEntry built from the current pair, matching
            /// what IDictionary enumeration expects.
            /// </summary>
            object global::System.Collections.IEnumerator.Current
            {
                get
                {
                    global::System.Collections.Generic.KeyValuePair<System.String, HtmlParameter> current = this.enumerator.Current;
                    return new global::System.Collections.DictionaryEntry(current.Key, current.Value);
                }
            }
            /// <summary>
            /// Same DictionaryEntry as the non-generic Current, built fresh on each read.
            /// </summary>
            global::System.Collections.DictionaryEntry global::System.Collections.IDictionaryEnumerator.Entry
            {
                get
                {
                    global::System.Collections.Generic.KeyValuePair<System.String, HtmlParameter> current = this.enumerator.Current;
                    return new global::System.Collections.DictionaryEntry(current.Key, current.Value);
                }
            }
            /// <summary>
            /// The wrapped object comes from an iterator method, whose Reset throws
            /// NotSupportedException.
            /// </summary>
            void global::System.Collections.IEnumerator.Reset()
            {
                this.enumerator.Reset();
            }
            /// <summary>
            /// Key of the current pair, boxed as object.
            /// </summary>
            object global::System.Collections.IDictionaryEnumerator.Key
            {
                get
                {
                    return this.enumerator.Current.Key;
                }
            }
            /// <summary>
            /// Value of the current pair, boxed as object.
            /// </summary>
            object global::System.Collections.IDictionaryEnumerator.Value
            {
                get
                {
                    return this.enumerator.Current.Value;
                }
            }
        }
        /// <summary>
        /// Live read-only view of the live keys; every member reads through to the owning
        /// dictionary, so its contents change with it.
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("The collection of parameter names in a HtmlParameterDictionary.")]
        public sealed class KeyCollection : global::System.Collections.Generic.ICollection<string>, global::System.Collections.Generic.IEnumerable<string>, global::System.Collections.IEnumerable, global::System.Collections.ICollection
        {
            /// <summary>
            /// The dictionary this view reads from; it is never replaced after construction.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private HtmlParameterDictionary dictionary;
            [global::System.ComponentModel.Category("Settings")]
            [global::System.ComponentModel.Description("Initializes a new instance that reflects the keys in the specified HtmlParameterDictionary.")]
            public KeyCollection(HtmlParameterDictionary dictionary)
            {
                this.dictionary = dictionary;
            }
            [global::System.ComponentModel.Category("Settings")]
            [global::System.ComponentModel.Description("Gets the number of elements contained.")]
            public int Count
            {
                // Follows the owning dictionary's Count, so tombstones are excluded.
                get
                {
                    return this.dictionary.Count;
                }
            }
            /// <summary>
            /// The view is read-only; changes must go through the dictionary itself.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            bool global::System.Collections.Generic.ICollection<System.String>.IsReadOnly
            {
                get
                {
                    return true;
                }
            }
            /// <summary>
            /// Always false, like the owning dictionary.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            bool global::System.Collections.ICollection.IsSynchronized
            {
                get
                {
                    return false;
                }
            }
            /// <summary>
            /// Shares the owning dictionary's sync root, which is the dictionary itself.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            object global::System.Collections.ICollection.SyncRoot
            {
                get
                {
                    return ((global::System.Collections.ICollection)this.dictionary).SyncRoot;
                }
            }
            /// <summary>
            /// Key membership uses ContainsKey, so removed keys are reported as absent.
            /// </summary>
            bool global::System.Collections.Generic.ICollection<System.String>.Contains(string item)
            {
                return this.dictionary.ContainsKey(item);
            }
            /// <summary>
            /// Clear, Add and Remove are rejected with NotSupportedException because the view is
            /// read-only.
            /// </summary>
            void global::System.Collections.Generic.ICollection<System.String>.Clear()
            {
                throw new global::System.NotSupportedException(am.bkj(1512966780));
            }
            void global::System.Collections.Generic.ICollection<System.String>.Add(string item)
            {
                throw new global::System.NotSupportedException(am.bkj(1512966780));
            }
            bool global::System.Collections.Generic.ICollection<System.String>.Remove(string item)
            {
                throw new global::System.NotSupportedException(am.bkj(1512966780));
            }
            [global::System.ComponentModel.Category("Settings")]
            [global::System.ComponentModel.Description("Copies the HtmlParameterDictionary.KeyCollection elements to an existing one-dimensional Array, starting at the specified array index.")]
            public void CopyTo(string[] array, int arrayIndex)
            {
                if (array == null)
                {
                    throw new global::System.ArgumentNullException(am.bkj(1513013817));
                }
                if (arrayIndex < 0 || arrayIndex > array.Length)
                {
                    throw new global::System.ArgumentOutOfRangeException(am.bkj(1513013812));
                }
                if (arrayIndex + this.dictionary.Count > array.Length)
                {
                    throw new global::System.ArgumentException(am.bkj(1512966684));
                }
                if (this.dictionary.Count <= 0)
                {
                    return;
                }
                // Reading the private entries map directly is allowed because this class is nested
                // inside the dictionary.
                foreach (global::System.Collections.Generic.KeyValuePair<string, HtmlParameterDictionary.Entry> current in this.dictionary.entries)
                {
                    if (current.Value.State != ItemState.Removed)
                    {
                        array[arrayIndex] = current.Key;
                        arrayIndex++;
                    }
                }
            }
            /// <summary>
            /// Non-generic copy that stores each live key through Array.SetValue, which throws
            /// InvalidCastException when the array cannot hold strings.
            /// </summary>
            void global::System.Collections.ICollection.CopyTo(global::System.Array array, int index)
            {
                if (array == null)
                {
                    throw new global::System.ArgumentNullException(am.bkj(1513013763));
                }
                if (index < 0 || index > array.Length)
                {
                    throw new global::System.ArgumentOutOfRangeException(am.bkj(1513013790));
                }
                if (index + this.dictionary.Count > array.Length)
                {
                    throw new global::System.ArgumentException(am.bkj(1512966684));
                }
                // The empty check uses the live count, so a map holding only tombstones returns
                // before the loop.
                if (this.dictionary.Count <= 0)
                {
                    return;
                }
                foreach (global::System.Collections.Generic.KeyValuePair<string, HtmlParameterDictionary.Entry> current in this.dictionary.entries)
                {
                    if (current.Value.State != ItemState.Removed)
                    {
                        array.SetValue(current.Key, index);
                        index++;
                    }
                }
            }
            [global::System.ComponentModel.Category("Settings")]
            [global::System.ComponentModel.Description("Returns an enumerator that iterates through the HtmlParameterDictionary.KeyCollection.")]
            public HtmlParameterDictionary.KeyCollection.Enumerator GetEnumerator()
            {
                return new HtmlParameterDictionary.KeyCollection.Enumerator(EnumerateKeys(this.dictionary.entries));
            }
            /// <summary>
            /// Yields keys only as MoveNext is called, in the backing map's enumeration order.
            /// </summary>
            private static global::System.Collections.Generic.IEnumerator<string> EnumerateKeys(global::System.Collections.Generic.Dictionary<string, HtmlParameterDictionary.Entry> entries)
            {
                foreach (global::System.Collections.Generic.KeyValuePair<string, HtmlParameterDictionary.Entry> current in entries)
                {
                    if (current.Value.State != ItemState.Removed)
                    {
                        yield return current.Key;
                    }
                }
            }
            /// <summary>
            /// Boxes the struct enumerator for callers using the generic interface.
            /// </summary>
            global::System.Collections.Generic.IEnumerator<string> global::System.Collections.Generic.IEnumerable<System.String>.GetEnumerator()
            {
                return this.GetEnumerator();
            }
            /// <summary>
            /// Boxes the struct enumerator for non-generic callers.
            /// </summary>
            global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator();
            }
            /// <summary>
            /// Struct wrapper around the key iterator; every member forwards to it.
            /// </summary>
            [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Auto)]
            [global::System.ComponentModel.Category("Settings")]
            [global::System.ComponentModel.Description("Enumerates the elements of a HtmlParameterDictionary.KeyCollection.")]
            public struct Enumerator : global::System.Collections.Generic.IEnumerator<string>, global::System.Collections.IEnumerator, global::System.IDisposable
            {
                /// <summary>
                /// The iterator produced by EnumerateKeys.
                /// </summary>
                [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
                private global::System.Collections.Generic.IEnumerator<string> enumerator;
                internal Enumerator(global::System.Collections.Generic.IEnumerator<string> enumerator)
                {
                    this.enumerator = enumerator;
                }
                [global::System.ComponentModel.Category("Settings")]
                [global::System.ComponentModel.Description("Releases all resources used by the HtmlParameterDictionary.KeyCollection.Enumerator.")]
                public void Dispose()
                {
                    // Disposing releases the wrapped key iterator.
                    this.enumerator.Dispose();
                }
                [global::System.ComponentModel.Category("Settings")]
                [global::System.ComponentModel.Description("Gets the element at the current position of the enumerator.")]
                public string Current
                {
                    get
                    {
                        // Returns the key last produced by MoveNext.
                        return this.enumerator.Current;
                    }
                }
                [global::System.ComponentModel.Category("Settings")]
                [global::System.ComponentModel.Description("Advances the enumerator to the next element of the HtmlParameterDictionary.KeyCollection.")]
                public bool MoveNext()
                {
                    // Advances past tombstones to the next live key.
                    return this.enumerator.MoveNext();
                }
                object global::System.Collections.IEnumerator.Current
                {
                    get
                    {
                        // Returns the current key as an object.
                        return this.enumerator.Current;
                    }
                }
                /// <summary>
                /// The wrapped iterator comes from an iterator method, so Reset throws
                /// NotSupportedException.
                /// </summary>
                void global::System.Collections.IEnumerator.Reset()
                {
                    this.enumerator.Reset();
                }
            }
        }
        /// <summary>
        /// Live read-only view of the live values, built the same way as KeyCollection and reading
        /// from the same map.
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("The collection of parameter values in a HtmlParameterDictionary.")]
        public sealed class ValueCollection : global::System.Collections.Generic.ICollection<HtmlParameter>, global::System.Collections.Generic.IEnumerable<HtmlParameter>, global::System.Collections.IEnumerable, global::System.Collections.ICollection
        {
            /// <summary>
            /// The dictionary this view reads from; it is set once in the constructor.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private HtmlParameterDictionary dictionary;
            [global::System.ComponentModel.Category("Settings")]
            [global::System.ComponentModel.Description("Initializes a new instance that reflects the values in the specified HtmlParameterDictionary.")]
            public ValueCollection(HtmlParameterDictionary dictionary)
            {
                this.dictionary = dictionary;
            }
            [global::System.ComponentModel.Category("Settings")]
            [global::System.ComponentModel.Description("Gets the number of elements contained.")]
            public int Count
            {
                // Follows the owning dictionary's Count, so removed parameters are not counted.
                get
                {
                    return this.dictionary.Count;
                }
            }
            /// <summary>
            /// The view is read-only; values change only through the dictionary.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            bool global::System.Collections.Generic.ICollection<HtmlParameter>.IsReadOnly
            {
                get
                {
                    return true;
                }
            }
            /// <summary>
            /// Always false, like the owning dictionary.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            bool global::System.Collections.ICollection.IsSynchronized
            {
                get
                {
                    return false;
                }
            }
            /// <summary>
            /// Shares the owning dictionary's sync root, which is the dictionary itself.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            object global::System.Collections.ICollection.SyncRoot
            {
                get
                {
                    return ((global::System.Collections.ICollection)this.dictionary).SyncRoot;
                }
            }
            /// <summary>
            /// Delegates to ContainsValue, a linear scan that skips tombstones.
            /// </summary>
            bool global::System.Collections.Generic.ICollection<HtmlParameter>.Contains(HtmlParameter item)
            {
                return this.dictionary.ContainsValue(item);
            }
            /// <summary>
            /// Clear, Add and Remove are rejected with NotSupportedException because the view is
            /// read-only.
            /// </summary>
            void global::System.Collections.Generic.ICollection<HtmlParameter>.Clear()
            {
                throw new global::System.NotSupportedException(am.bkj(1512967060));
            }
            void global::System.Collections.Generic.ICollection<HtmlParameter>.Add(HtmlParameter item)
            {
                throw new global::System.NotSupportedException(am.bkj(1512967060));
            }
            bool global::System.Collections.Generic.ICollection<HtmlParameter>.Remove(HtmlParameter item)
            {
                throw new global::System.NotSupportedException(am.bkj(1512967060));
            }
            [global::System.ComponentModel.Category("Settings")]
            [global::System.ComponentModel.Description("Copies the HtmlParameterDictionary.ValueCollection elements to an existing one-dimensional Array, starting at the specified array index.")]
            public void CopyTo(HtmlParameter[] array, int arrayIndex)
            {
                if (array == null)
                {
                    throw new global::System.ArgumentNullException(am.bkj(1513013781));
                }
                if (arrayIndex < 0 || arrayIndex > array.Length)
                {
                    throw new global::System.ArgumentOutOfRangeException(am.bkj(1513014240));
                }
                if (arrayIndex + this.dictionary.Count > array.Length)
                {
                    throw new global::System.ArgumentException(am.bkj(1512966684));
                }
                if (this.dictionary.Count <= 0)
                {
                    return;
                }
                // Iterating entries.Values reads entries only, since the key is not needed for the
                // copy.
                foreach (HtmlParameterDictionary.Entry current in this.dictionary.entries.Values)
                {
                    if (current.State != ItemState.Removed)
                    {
                        array[arrayIndex] = current.Parameter;
                        arrayIndex++;
                    }
                }
            }
            /// <summary>
            /// Non-generic copy through Array.SetValue; an array whose element type cannot hold
            /// HtmlParameter makes SetValue throw InvalidCastException.
            /// </summary>
            void global::System.Collections.ICollection.CopyTo(global::System.Array array, int index)
            {
                if (array == null)
                {
                    throw new global::System.ArgumentNullException(am.bkj(1513014271));
                }
                if (index < 0 || index > array.Length)
                {
                    throw new global::System.ArgumentOutOfRangeException(am.bkj(1513014218));
                }
                if (index + this.dictionary.Count > array.Length)
                {
                    throw new global::System.ArgumentException(am.bkj(1512966684));
                }
                // The empty check uses the live count, so nothing is written when only tombstones
                // remain.
                if (this.dictionary.Count <= 0)
                {
                    return;
                }
                foreach (HtmlParameterDictionary.Entry current in this.dictionary.entries.Values)
                {
                    if (current.State != ItemState.Removed)
                    {
                        array.SetValue(current.Parameter, index);
                        index++;
                    }
                }
            }
            [global::System.ComponentModel.Category("Settings")]
            [global::System.ComponentModel.Description("Returns an enumerator that iterates through the HtmlParameterDictionary.ValueCollection.")]
            public HtmlParameterDictionary.ValueCollection.Enumerator GetEnumerator()
            {
                return new HtmlParameterDictionary.ValueCollection.Enumerator(EnumerateValues(this.dictionary.entries));
            }
            /// <summary>
            /// Yields parameters only as MoveNext is called, skipping Removed entries.
            /// </summary>
            private static global::System.Collections.Generic.IEnumerator<HtmlParameter> EnumerateValues(global::System.Collections.Generic.Dictionary<string, HtmlParameterDictionary.Entry> entries)
            {
                foreach (HtmlParameterDictionary.Entry current in entries.Values)
                {
                    if (current.State != ItemState.Removed)
                    {
                        yield return current.Parameter;
                    }
                }
            }
            /// <summary>
            /// Boxes the struct enumerator for callers using the generic interface.
            /// </summary>
            global::System.Collections.Generic.IEnumerator<HtmlParameter> global::System.Collections.Generic.IEnumerable<HtmlParameter>.GetEnumerator()
            {
                return this.GetEnumerator();
            }
            /// <summary>
            /// Boxes the struct enumerator for non-generic callers.
            /// </summary>
            global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator();
            }
            /// <summary>
            /// Struct wrapper around the value iterator; every member forwards to it.
            /// </summary>
            [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Auto)]
            [global::System.ComponentModel.Category("Settings")]
            [global::System.ComponentModel.Description("Enumerates the elements of a HtmlParameterDictionary.ValueCollection.")]
            public struct Enumerator : global::System.Collections.Generic.IEnumerator<HtmlParameter>, global::System.Collections.IEnumerator, global::System.IDisposable
            {
                /// <summary>
                /// The iterator produced by EnumerateValues.
                /// </summary>
                [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
                private global::System.Collections.Generic.IEnumerator<HtmlParameter> enumerator;
                internal Enumerator(global::System.Collections.Generic.IEnumerator<HtmlParameter> enumerator)
                {
                    this.enumerator = enumerator;
                }
                [global::System.ComponentModel.Category("Settings")]
                [global::System.ComponentModel.Description("Releases all resources used by the HtmlParameterDictionary.ValueCollection.Enumerator.")]
                public void Dispose()
                {
                    // Disposing releases the wrapped value iterator.
                    this.enumerator.Dispose();
                }
                [global::System.ComponentModel.Category("Settings")]
                [global::System.ComponentModel.Description("Gets the element at the current position of the enumerator.")]
                public HtmlParameter Current
                {
                    get
                    {
                        // Returns the parameter last produced by MoveNext.
                        return this.enumerator.Current;
                    }
                }
                [global::System.ComponentModel.Category("Settings")]
                [global::System.ComponentModel.Description("Advances the enumerator to the next element of the HtmlParameterDictionary.ValueCollection.")]
                public bool MoveNext()
                {
                    // Advances past tombstones to the next live parameter.
                    return this.enumerator.MoveNext();
                }
                object global::System.Collections.IEnumerator.Current
                {
                    get
                    {
                        // Returns the current parameter as an object.
                        return this.enumerator.Current;
                    }
                }
                /// <summary>
                /// The wrapped iterator comes from an iterator method, so Reset throws
                /// NotSupportedException.
                /// </summary>
                void global::System.Collections.IEnumerator.Reset()
                {
                    this.enumerator.Reset();
                }
            }
        }
    }
}
