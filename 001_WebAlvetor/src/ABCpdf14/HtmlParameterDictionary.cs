/*
 * Keeps a string-keyed set of HtmlParameter values that can be loaded from a native array of
 * HtmlParameterStruct records and later reports what changed relative to that array. Each key maps
 * to a mutable Meta record holding a value, an ItemState and a native index, or -1 for entries
 * added in managed code. Removing a native-backed entry leaves a Removed tombstone in the inner
 * Dictionary and raises the removed counter, so Count, lookups, copies and the enumerators skip
 * tombstones, while managed-only entries are dropped outright. GetModifications turns tombstones
 * and superseded duplicates into a sorted index list, and Added and Modified records into structs.
 * KeyCollection and ValueCollection are live, read-only views over the same inner Dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;

using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14 {

/// <summary>
/// The collection of HTML parameter names and values.
/// </summary>
[Category("Settings"), 
Description("The collection of HTML parameter names and values.")]	
public sealed partial class HtmlParameterDictionary : IDictionary<string, HtmlParameter>, IDictionary {
    
    /// <summary>
    /// Native indices of earlier occurrences of a name that a later occurrence replaced during
    /// native loading. It stays null until the first duplicate, and GetModifications places these
    /// indices first in its removal list.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    List<Int32> remove;
    /// <summary>
    /// Every known name, live or tombstoned, under the comparer chosen at construction. Count is
    /// items.Count minus removed.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Dictionary<string, Meta> items;
    /// <summary>
    /// Number of Meta records in items whose State is Removed. Every path that sets or clears that
    /// state adjusts it, and GetModifications sizes its removal array from it, so it must stay
    /// equal to the real tombstone count.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    int removed;
    /// <summary>
    /// Created on first use of Keys and then reused. It reads items live, so the one instance stays
    /// current.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    KeyCollection    keys;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ValueCollection  values;
    
    /// <summary>
    /// Initializes a new instance that is empty, has the default initial capacity, and uses the default equality comparer for the key type.
    /// </summary>
    [Category("Settings"), Description("Initializes a new instance that is empty, has the default initial capacity, and uses the default equality comparer for the key type.")]
    	public HtmlParameterDictionary() {
    	items = new Dictionary<string, Meta>();
    }
    
    /// <summary>
    /// Initializes a new instance that is empty, has the specified initial capacity, and uses the default equality comparer for the key type.
    /// </summary>
    [Category("Settings"), Description("Initializes a new instance that is empty, has the specified initial capacity, and uses the default equality comparer for the key type.")]
    	public HtmlParameterDictionary(int capacity) {
    	items = new Dictionary<string, Meta>(capacity);
    }
    
    /// <summary>
    /// Initializes a new instance that is empty, has the default initial capacity, and uses the specified IEqualityComparer.
    /// </summary>
    [Category("Settings"), Description("Initializes a new instance that is empty, has the default initial capacity, and uses the specified IEqualityComparer.")]
    	public HtmlParameterDictionary(IEqualityComparer<string> comparer) {
    	// The comparer decides key equality for every lookup, so a case-insensitive comparer
    	// merges keys that differ only in case.
    	items = new Dictionary<string, Meta>(comparer);
    }
    
    /// <summary>
    /// Initializes a new empty instance that has the specified initial capacity, and uses the specified IEqualityComparer.
    /// </summary>
    [Category("Settings"), Description("Initializes a new empty instance that has the specified initial capacity, and uses the specified IEqualityComparer.")]
    	public HtmlParameterDictionary(int capacity, IEqualityComparer<string> comparer) {
    	items = new Dictionary<string, Meta>(capacity, comparer);
    }
    
    /// <summary>
    /// Initializes a new instance that contains elements copied from the specified IDictionary and uses the default equality comparer for the key type.
    /// </summary>
    [Category("Settings"), Description("Initializes a new instance that contains elements copied from the specified IDictionary and uses the default equality comparer for the key type.")]
    	public HtmlParameterDictionary(IDictionary<string, HtmlParameter> dictionary)
    : this(dictionary, EqualityComparer<string>.Default) {}
    
    /// <summary>
    /// Initializes a new instance that contains elements copied from the specified IDictionary and uses the specified IEqualityComparer.
    /// </summary>
    [Category("Settings"), Description("Initializes a new instance that contains elements copied from the specified IDictionary and uses the specified IEqualityComparer.")]
    	public HtmlParameterDictionary(IDictionary<string, HtmlParameter> dictionary, IEqualityComparer<string> comparer) {
    	// Entries go through Add, so each becomes Added with index -1. A key that repeats under
    	// the chosen comparer, such as "A" and "a" with a case-insensitive one, makes Add throw
    	// ArgumentException.
    	if (dictionary == null)
    		throw new ArgumentNullException(StringTable.Get(1513041443));
    	items = new Dictionary<string, Meta>(dictionary.Count, comparer);
    	foreach (KeyValuePair<string, HtmlParameter> item in dictionary)
    		Add(item.Key, item.Value);
    }

    /// <summary>
    /// Reads count records of the given byte size from native memory at list and keeps one Meta per
    /// name. When a name repeats, the later record wins, and the earlier record's index goes into
    /// remove so GetModifications reports it.
    /// </summary>
    internal HtmlParameterDictionary(Int32 size, IntPtr list, Int32 count, bool caseSensitive) {
    	// Decides whether names like "Width" and "width" are one key. With OrdinalIgnoreCase the
    	// second of these is handled as a duplicate below.
    	items = new Dictionary<string, Meta>(caseSensitive ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase);
    	for (Int32 i = 0000; i < count; i++) {
    		HtmlParameterStruct item = HtmlParameterStruct.FromSourcePtr(size, list, i);
    		Meta existing;
    		if (!items.TryGetValue(item.Name, out existing)) {
    			// A record marked Removed natively becomes a tombstone that stores the loop
    			// position i rather than a value, and it counts toward removed.
    			if (item.State != (int)ItemState.Removed) {
    				items[item.Name] = new Meta(item);
    			} else {
    				items[item.Name] = new Meta(i);
    				removed ++;
    			}
    		} else {
    			// Example: record 0 "a" Unchanged followed by record 2 "a" Modified leaves remove
    			// = [0] and a single Meta that takes its state and Index from record 2, while
    			// Count stays 1.
    			if (remove == null)
    				remove = new List<int>();
    			remove.Add(existing.Index);
    			// The earlier occurrence stops counting as a tombstone before the later one is
    			// applied. Example: two removed "a" records give removed 1, then 0, then 1, which
    			// matches the single tombstone that remains.
    			if (existing.State == ItemState.Removed)
    				removed --;
    			if (item.State != (int)ItemState.Removed) {
    				existing.Update(item);
    			} else {
    				existing.Update(i);
    				removed ++;
    			}
    		}
    	}
    }

    /// <summary>
    /// outRemoveList holds the superseded duplicate indices plus the native index of every
    /// tombstone, sorted ascending, or null when there are none. outModifyList holds one struct per
    /// Added or Modified record, or null when there are none. Unchanged records appear in neither
    /// list.
    /// </summary>
    internal void GetModifications(out Int32[] outRemoveList, out HtmlParameterStruct[] outModifyList) {
    	// The length is the tombstone count plus the duplicate count. The copied duplicates fill
    	// the front, and the loop below fills exactly removed slots after them. Example: remove =
    	// [0] and tombstones at 5 and 3 give length 3, which ends as [0, 3, 5] after sorting.
    	Int32 arrayLength = removed;
    	Int32 removeTail = 0000;
    	if (remove != null) {
    		removeTail = remove.Count;
    		arrayLength += remove.Count;
    	}
    	Int32[] removeArray = null;
    	if (arrayLength > 0000) {
    		removeArray = new Int32[ arrayLength ];
    		if (remove != null)
    			remove.CopyTo(removeArray);
    	}
    	List<HtmlParameterStruct> modifyList = null;
    	foreach (KeyValuePair<string, Meta> item in items) {
    		if (item.Value.State == ItemState.Removed) {
    			// removeArray is non-null here, because a Removed record means removed > 0 and
    			// therefore arrayLength > 0.
    			removeArray[removeTail] = item.Value.Index;
    			removeTail ++;
    		} else if (item.Value.State != ItemState.Unchanged) {
    			if (modifyList == null)
    				modifyList = new List<HtmlParameterStruct>();
    			// ToStruct carries both the state and the index. An Added record therefore reaches
    			// the output with index -1, or with its native index if it was a revived
    			// tombstone.
    			modifyList.Add( item.Value.ToStruct(item.Key) );
    		}
    	}
    	// Dictionary order is not index order, so duplicates and tombstones are merged into one
    	// ascending sequence here.
    	if (removeArray != null)
    		Array.Sort(removeArray);
    	outRemoveList = removeArray;
    	outModifyList = modifyList != null ? modifyList.ToArray() : null;
    }

    /// <summary>
    /// Gets the IEqualityComparer that is used to determine equality of keys for the dictionary.
    /// </summary>
    [Category("Settings"), Description("Gets the IEqualityComparer that is used to determine equality of keys for the dictionary.")]
    public IEqualityComparer<string> Comparer { get { return items.Comparer; } }

    /// <summary>
    /// Gets a collection containing the keys.
    /// </summary>
    [Category("Settings"), Description("Gets a collection containing the keys.")]
    public KeyCollection Keys { get {
    	if (keys == null)
    		keys = new KeyCollection(this);
    	return keys;
    } }

    /// <summary>
    /// Gets a collection containing the values.
    /// </summary>
    [Category("Settings"), Description("Gets a collection containing the values.")]
    public ValueCollection Values { get {
    	// Created on first use and reused, like the keys view.
    	if (values == null)
    		values = new ValueCollection(this);
    	return values;
    } }

    /// <summary>
    /// Determines whether the HtmlParameterDictionary contains a specific value.
    /// </summary>
    [Category("Settings"), Description("Determines whether the HtmlParameterDictionary contains a specific value.")]
    public bool ContainsValue(HtmlParameter value) {
    	// Values are not indexed, so this scans every record linearly. Tombstones are skipped so
    	// that a removed entry never matches, and Equals is called on the argument.
    	if (this.Count <= 0 )
    		return false;
    	foreach (Meta item in items.Values)
    		if (item.State != ItemState.Removed
    			&& value.Equals(item.Value))
    			return true;
    	return false;
    }

    /// <summary>
    /// The generic interface views return the same cached KeyCollection and ValueCollection
    /// objects.
    /// </summary>
    ICollection<string> IDictionary<string, HtmlParameter>.Keys { get { return Keys; } }

    ICollection<HtmlParameter> IDictionary<string, HtmlParameter>.Values { get { return Values; } }

    /// <summary>
    /// Gets or sets the value associated with the specified key.
    /// </summary>
    [Category("Settings"), Description("Gets or sets the value associated with the specified key.")]
    public HtmlParameter this[string key] {
    	get {
    		// With no live entries, a null key throws ArgumentNullException and any other key
    		// throws KeyNotFoundException, without consulting items.
    		if (this.Count <= 0 ) {
    			if (key == null)
    				throw new ArgumentNullException(StringTable.Get(1513041470));
    			else
    				throw new KeyNotFoundException(StringTable.Get(1512966322));
    		}
    		Meta found;
    		if (!items.TryGetValue(key, out found))
    			throw new KeyNotFoundException(StringTable.Get(1512966322));
    		// A key that is present only as a tombstone throws the same KeyNotFoundException as
    		// one never seen.
    		if (found.State == ItemState.Removed)
    			throw new KeyNotFoundException(StringTable.Get(1512966322));
    		return found.Value;
    	}

    	// Setting never throws for an existing key. A new key becomes Added with index -1, a
    	// tombstone is revived as Added, an Unchanged record becomes Modified, and Added or
    	// Modified records keep their state.
    	set {
    		Meta item;
    		if (!items.TryGetValue(key, out item)) {
    			items[key] = new Meta(value);
    		} else {
    			item.Value = value;
    			// Reviving keeps the native Index. GetModifications then sends the record as an
    			// Added struct at that index instead of listing the index as removed.
    			if (item.State == ItemState.Removed) {
    				item.State = ItemState.Added;
    				removed --;
    				return;
    			}
    			// Added stays Added, so a managed-only entry is never reported as a change to a
    			// native record.
    			if (item.State != ItemState.Added)
    				item.State = ItemState.Modified;
    		}
    	}
    }

    /// <summary>
    /// Determines whether the HtmlParameterDictionary contains the specified key.
    /// </summary>
    [Category("Settings"), Description("Determines whether the HtmlParameterDictionary contains the specified key.")]
    public bool ContainsKey( string key ) {
    	// Uses Count rather than items.Count, so a dictionary holding only tombstones answers
    	// false without a lookup.
    	if (this.Count <= 0 )
    		return false;
    	Meta item;
    	if (!items.TryGetValue(key, out item))
    		return false;
    	return item.State != ItemState.Removed;
    }
    
    /// <summary>
    /// Gets the value associated with the specified key.
    /// </summary>
    [Category("Settings"), Description("Gets the value associated with the specified key.")]
    public bool TryGetValue(string key, out HtmlParameter value) {
    	// Every failure path, including a tombstoned key, sets value to default(HtmlParameter) and
    	// returns false.
    	if ( this.Count <= 0 ) {
    		value = default(HtmlParameter);
    		return false;
    	}
    	Meta item;
    	if (!items.TryGetValue(key, out item)) {
    		value = default(HtmlParameter);
    		return false;
    	}
    	if (item.State == ItemState.Removed) {
    		value = default(HtmlParameter);
    		return false;
    	}
    	value = item.Value;
    	return true;
    }
    
    /// <summary>
    /// Adds the specified key and value to the dictionary.
    /// </summary>
    [Category("Settings"), Description("Adds the specified key and value to the dictionary.")]
    public void Add(string key, HtmlParameter value) {
    	// This checks items.Count and not Count, so the fast path runs only when items is truly
    	// empty. With Count, a key held as a tombstone would reach items.Add, and the inner
    	// Dictionary would throw.
    	if ( items.Count <= 0 ) {
    		items.Add(key, new Meta(value));
    		return;
    	}
    	Meta item;
    	if (!items.TryGetValue(key, out item)) {
    		items.Add(key, new Meta(value));
    		return;
    	}
    	// A live key is a duplicate and throws ArgumentException. A tombstone is revived as Added
    	// with its native index kept, the same as the indexer setter does.
    	if (item.State != ItemState.Removed)
    		throw new ArgumentException(StringTable.Get(1512967486), StringTable.Get(1513041461));
    	item.State = ItemState.Added;
    	item.Value = value;
    	removed --;
    }
    
    /// <summary>
    /// Removes the value with the specified key.
    /// </summary>
    [Category("Settings"), Description("Removes the value with the specified key.")]
    public bool Remove(string key) {
    	if ( this.Count <= 0 )
    		return false;
    	Meta item;
    	if (!items.TryGetValue(key, out item))
    		return false;
    	if (item.State == ItemState.Removed)
    		return false;
    	// Index below zero marks an entry that never came from native memory. There is nothing to
    	// report for it, so the record is deleted outright and removed is not touched.
    	if (item.Index < 0000)
    		return items.Remove(key);
    	// A native-backed entry stays as a tombstone so GetModifications can list its index. Its
    	// value is cleared and removed grows by one.
    	item.State = ItemState.Removed;
    	item.Value = default(HtmlParameter);
    	removed ++;
    	return true;
    }
    
    /// <summary>
    /// Gets the number of key/value pairs contained.
    /// </summary>
    [Category("Settings"), Description("Gets the number of key/value pairs contained.")]
    public int Count { get { return items.Count - removed; } }
    
    bool ICollection<KeyValuePair<string, HtmlParameter>>.IsReadOnly { get { return false; } }

    
    /// <summary>
    /// Matches only a live entry whose stored value Equals the pair's value. The key lookup uses
    /// the dictionary's comparer.
    /// </summary>
    bool ICollection<KeyValuePair<string, HtmlParameter>>.Contains(KeyValuePair<string, HtmlParameter> item) {
    	if (this.Count <= 0 )
    		return false;
    	Meta found;
    	if (!items.TryGetValue(item.Key, out found))
    		return false;
    	if (found.State == ItemState.Removed)
    		return false;
    	return item.Value.Equals(found.Value);
    }

    
    /// <summary>
    /// Goes through Add, so a pair whose key is already live throws ArgumentException.
    /// </summary>
    void ICollection<KeyValuePair<string, HtmlParameter>>.Add(KeyValuePair<string, HtmlParameter> item) {
    	Add(item.Key, item.Value);
    }
    
    /// <summary>
    /// Removes all keys and values.
    /// </summary>
    [Category("Settings"), Description("Removes all keys and values.")]
    public void Clear() {
    	// Native-backed entries become tombstones in place during the loop, which only changes
    	// Meta objects and not the Dictionary. Managed-only keys are gathered and removed after
    	// the loop, because a Dictionary cannot be changed while it is being enumerated.
    	if ( this.Count <= 0 )
    		return;
    	Int32 removeTail = 0000;
    	string[] removeList = null;
    	foreach (KeyValuePair<string, Meta> item in items) {
    		if (item.Value.State != ItemState.Removed) {
    			if (item.Value.Index < 0000) {
    				if (removeList == null)
    					removeList = new string[this.Count];
    				removeList[removeTail] = item.Key;
    				removeTail ++;
    			} else {
    				item.Value.State = ItemState.Removed;
    				removed ++;
    			}
    		}
    	}
    	for (Int32 i = 0000; i < removeTail; i++)
    		items.Remove(removeList[i]);
    }

    
    /// <summary>
    /// Removes only when the stored value Equals the pair's value. Otherwise it follows the same
    /// tombstone-or-delete rule as Remove(string).
    /// </summary>
    bool ICollection<KeyValuePair<string, HtmlParameter>>.Remove(KeyValuePair<string, HtmlParameter> item) {
    	if (this.Count <= 0 )
    		return false;
    	Meta found;
    	if (!items.TryGetValue(item.Key, out found))
    		return false;
    	if (found.State == ItemState.Removed)
    		return false;
    	if (!item.Value.Equals(found.Value))
    		return false;
    	if (found.Index < 0000)
    		return items.Remove(item.Key);
    	found.State = ItemState.Removed;
    	found.Value = default(HtmlParameter);
    	removed ++;
    	return true;
    }

    
    /// <summary>
    /// The checks run before the empty case, so a null array or a bad index throws even when
    /// nothing would be copied. Example: length 5, arrayIndex 3 and Count 3 need slots 3 to 5, so
    /// ArgumentException is thrown.
    /// </summary>
    void ICollection<KeyValuePair<string, HtmlParameter>>.CopyTo(KeyValuePair<string, HtmlParameter>[] array, int arrayIndex) {
    	if (array == null)
    		throw new ArgumentNullException(StringTable.Get(1513041408));
    	if (arrayIndex < 0000 || arrayIndex > array.Length)
    		throw new ArgumentOutOfRangeException(StringTable.Get(1513041439));
    	if (arrayIndex + this.Count > array.Length)
    		throw new ArgumentException(StringTable.Get(1512966684));
    	if (this.Count <= 0 )
    		return;
    	// Entries are written in the inner Dictionary's enumeration order, with tombstones
    	// skipped.
    	foreach (KeyValuePair<string, Meta> item in items) {
    		if (item.Value.State != ItemState.Removed) {
    			array[arrayIndex] = new KeyValuePair<string, HtmlParameter>(item.Key, item.Value.Value);
    			arrayIndex ++;
    		}
    	}
    }
    
    bool IDictionary.IsFixedSize { get { return false; } }
    
    bool IDictionary.IsReadOnly { get { return false; } }
    
    ICollection IDictionary.Keys { get { return Keys; } }
    
    ICollection IDictionary.Values { get { return Values; } }
    
    /// <summary>
    /// Unlike the generic indexer, the get side returns null for a non-string key, a missing key or
    /// a tombstone. Only a null key throws.
    /// </summary>
    object IDictionary.this[object key] { 
    	get {
    		string item = key as string;
    		if (item == null) {
    			if (key == null)
    				throw new ArgumentNullException(StringTable.Get(1513041898));
    			else
    				return null;
    		}
    		Meta found;
    		if (!items.TryGetValue(item, out found))
    			return null;
    		if (found.State == ItemState.Removed)
    			return null;
    		return found.Value;
    	}
    	// The set side requires a string key and an HtmlParameter value, then defers to the
    	// generic setter so state tracking is the same.
    	set  {
    		string item = key as string;
    		if (item == null) {
    			if (key == null)
    				throw new ArgumentNullException(StringTable.Get(1513041889));
    			else
    				throw new ArgumentException(string.Format(StringTable.Get(1512964777), key, typeof(string), typeof(HtmlParameterDictionary)), StringTable.Get(1513041916));
    		}
    		// A null value fails the is test, so it is rejected here with ArgumentException.
    		if (!(value is HtmlParameter))
    			throw new ArgumentException(string.Format(StringTable.Get(1512964777), value, typeof(HtmlParameter), typeof(HtmlParameterDictionary)), StringTable.Get(1513041867));
    		this[item] = (HtmlParameter)value;
    	}
    }

    /// <summary>
    /// A non-string key returns false rather than throwing, but a null key throws
    /// ArgumentNullException.
    /// </summary>
    bool IDictionary.Contains(object key) {
    	string item = key as string;
    	if (item == null) {
    		if (key == null)
    			throw new ArgumentNullException(StringTable.Get(1513041862));
    		else
    			return false;
    	}
    	return ContainsKey(item);
    }
    
    /// <summary>
    /// Applies the same key and value type checks as the indexer setter, then Add applies its
    /// duplicate rule.
    /// </summary>
    void IDictionary.Add(object key, object value) {
    	string item = key as string;
    	if (item == null) {
    		if (key == null)
    			throw new ArgumentNullException(StringTable.Get(1513041885));
    		else
    			throw new ArgumentException(string.Format(StringTable.Get(1512964777), key, typeof(string), typeof(HtmlParameterDictionary)), StringTable.Get(1513041832));
    	}
    	if (!(value is HtmlParameter))
    		throw new ArgumentException(string.Format(StringTable.Get(1512964777), value, typeof(HtmlParameter), typeof(HtmlParameterDictionary)), StringTable.Get(1513041831));
    	Add(item, (HtmlParameter)value);
    }
    
    /// <summary>
    /// A non-string key is ignored silently, and a null key throws.
    /// </summary>
    void IDictionary.Remove(object key) {
    	string item = key as string;
    	if (item == null) {
    		if (key == null)
    			throw new ArgumentNullException(StringTable.Get(1513041842));
    		else
    			return;
    	}
    	Remove(item);
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    bool ICollection.IsSynchronized { get { return false; } }

    /// <summary>
    /// KeyCollection and ValueCollection return this same object, so all three share one lock root.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    object ICollection.SyncRoot { get { return this; } }

    /// <summary>
    /// SetValue stores boxed KeyValuePair&lt;string, HtmlParameter&gt; items, so the target array's
    /// element type must accept that type or SetValue throws.
    /// </summary>
    void ICollection.CopyTo(Array array, int index) {
    	if (array == null)
    		throw new ArgumentNullException(StringTable.Get(1513041801));
    	if (index < 0000 || index > array.Length)
    		throw new ArgumentOutOfRangeException(StringTable.Get(1513041796));
    	if (index + this.Count > array.Length)
    		throw new ArgumentException(StringTable.Get(1512966684));
    	if (this.Count <= 0 )
    		return;
    	foreach (KeyValuePair<string, Meta> item in items) {
    		if (item.Value.State != ItemState.Removed) {
    			array.SetValue(new KeyValuePair<string, HtmlParameter>(item.Key, item.Value.Value), index);
    			index ++;
    		}
    	}
    }

    /// <summary>
    /// Returns an enumerator that iterates through the HtmlParameterDictionary.
    /// </summary>
    [Category("Settings"), Description("Returns an enumerator that iterates through the HtmlParameterDictionary.")]
    public Enumerator GetEnumerator() {
    	// The enumerator wraps a lazy iterator over items and takes no snapshot. It reads each
    	// record's state when MoveNext reaches it.
    	return new Enumerator(Enumerate(items));
    }
    
    private static IEnumerator<KeyValuePair<string, HtmlParameter>> Enumerate(Dictionary<string, Meta> items) {
    	foreach (KeyValuePair<string, Meta> item in items) {
    		if (item.Value.State != ItemState.Removed)
    			yield return new KeyValuePair<string, HtmlParameter>(item.Key, item.Value.Value);
    	}
    }
    
    /// <summary>
    /// All three interface enumerators return this same struct boxed. The non-generic ones expose
    /// DictionaryEntry values through it.
    /// </summary>
    IEnumerator<KeyValuePair<string, HtmlParameter>> IEnumerable<KeyValuePair<string,HtmlParameter>>.GetEnumerator() {
    	return GetEnumerator();
    }
    
    IEnumerator IEnumerable.GetEnumerator() {
    	return GetEnumerator();
    }

    IDictionaryEnumerator IDictionary.GetEnumerator() {
    	return GetEnumerator();
    }

    /// <summary>
    /// These numbers are compared with HtmlParameterStruct.State and written back through ToStruct
    /// via int casts, so renumbering changes what those structs carry.
    /// </summary>
    private enum ItemState {
    	Unchanged = 0,
    	Removed = 1,
    	Added = 2,
    	Modified = 3
    }
    
    private sealed partial class Meta {
    	/// <summary>
    	/// Meta is a class, so the record TryGetValue returns is the one stored in items. The
    	/// methods above change State and Value in place without writing the record back.
    	/// </summary>
    	public ItemState State;
    	/// <summary>
    	/// -1 for managed-only entries, otherwise an index into the native array.
    	/// </summary>
    	public int Index;
    	public HtmlParameter Value;
    
    	/// <summary>
    	/// Tombstone built during native loading. Value stays default.
    	/// </summary>
    	public Meta(int index) {
    		State = ItemState.Removed;
    		Index = index;
    	}
    	public Meta(HtmlParameterStruct value) {
    		// The int state is cast without a range check. A value outside ItemState is kept as it
    		// is and matches none of the named states.
    		State = (ItemState)value.State;
    		Index = value.Index;
    		Value = new HtmlParameter(value);
    	}
    	public Meta(HtmlParameter value) {
    		// Managed-only entry: Remove and Clear delete it outright, and GetModifications
    		// reports it as Added with index -1.
    		State = ItemState.Added;
    		Index = -0001;
    		Value = value;
    	}
    	/// <summary>
    	/// A later native occurrence of the key takes over the record.
    	/// </summary>
    	public void Update(HtmlParameterStruct value) {
    		State = (ItemState)value.State;
    		Index = value.Index;
    		Value = new HtmlParameter(value);
    	}
    	/// <summary>
    	/// A later removed occurrence makes the record a tombstone at that native index.
    	/// </summary>
    	public void Update(int index) {
    		State = ItemState.Removed;
    		Index = index;
    	}
    	/// <summary>
    	/// Passes the name, int state and index so the struct can be matched back to its native
    	/// slot.
    	/// </summary>
    	public HtmlParameterStruct ToStruct(string name) {
    		return Value.ToStruct((int)State, Index, name);
    	}
    }

    /// <summary>
    /// Enumerates the elements of a HtmlParameterDictionary.
    /// </summary>
    [Category("Settings"), Description("Enumerates the elements of a HtmlParameterDictionary.")]
    [StructLayout(LayoutKind.Auto)]
    public struct Enumerator : IEnumerator<KeyValuePair<string, HtmlParameter>>, IDictionaryEnumerator {
    	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
    	IEnumerator<KeyValuePair<string, HtmlParameter>> enumerator;
    	
    	/// <summary>
    	/// The enumerator wraps the iterator produced by Enumerate.
    	/// </summary>
    	internal Enumerator(IEnumerator<KeyValuePair<string, HtmlParameter>> enumerator) {
    		this.enumerator = enumerator;
    	}
    
    	/// <summary>
    	/// Releases all resources used by the HtmlParameterDictionary.Enumerator.
    	/// </summary>
    	[Category("Settings"), Description("Releases all resources used by the HtmlParameterDictionary.Enumerator.")]
    	public void Dispose() {
    		// Passes Dispose through to the wrapped iterator.
    		enumerator.Dispose();
    	}
    	
    	/// <summary>
    	/// Gets the element at the current position of the enumerator.
    	/// </summary>
    	[Category("Settings"), Description("Gets the element at the current position of the enumerator.")]
    	public KeyValuePair<string, HtmlParameter> Current { get { return enumerator.Current; } }
    	
    	/// <summary>
    	/// Advances the enumerator to the next element of the HtmlParameterDictionary.
    	/// </summary>
    	[Category("Settings"), Description("Advances the enumerator to the next element of the HtmlParameterDictionary.")]
    	public bool MoveNext() {
    		return enumerator.MoveNext();
    	}
    
    	/// <summary>
    	/// Non-generic Current returns a boxed DictionaryEntry instead of the KeyValuePair, which
    	/// matches what IDictionary consumers expect.
    	/// </summary>
    	object IEnumerator.Current { get {
    		KeyValuePair<string, HtmlParameter> current = enumerator.Current;
    		return new DictionaryEntry(current.Key, current.Value);
    	} }
    
    	DictionaryEntry IDictionaryEnumerator.Entry { get {
    		KeyValuePair<string, HtmlParameter> current = enumerator.Current;
    		return new DictionaryEntry(current.Key, current.Value);
    	} }
    
    	/// <summary>
    	/// Enumerate is a C# iterator method, and those throw NotSupportedException on Reset.
    	/// </summary>
    	void IEnumerator.Reset() {
    		enumerator.Reset();
    	}
    
    	object IDictionaryEnumerator.Key { get {
    		return enumerator.Current.Key;
    	} }
    
    	object IDictionaryEnumerator.Value { get {
    		return enumerator.Current.Value;
    	} }
    }

    /// <summary>
    /// The collection of parameter names in a HtmlParameterDictionary.
    /// </summary>
    [Category("Settings"), Description("The collection of parameter names in a HtmlParameterDictionary.")]	
    public sealed class KeyCollection : ICollection<string>, ICollection {
    	/// <summary>
    	/// The collection holds a reference to the dictionary, not a copy, so it always reflects
    	/// the dictionary's current keys.
    	/// </summary>
    	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
    	HtmlParameterDictionary dictionary;
    
    	/// <summary>
    	/// Initializes a new instance that reflects the keys in the specified HtmlParameterDictionary.
    	/// </summary>
    	[Category("Settings"), Description("Initializes a new instance that reflects the keys in the specified HtmlParameterDictionary.")]
    	public KeyCollection(HtmlParameterDictionary dictionary) {
    		this.dictionary = dictionary;
    	}
    
    	/// <summary>
    	/// Gets the number of elements contained.
    	/// </summary>
    	[Category("Settings"), Description("Gets the number of elements contained.")]
    	public int Count { get { return dictionary.Count; } }
    
    	/// <summary>
    	/// The collection is read-only: Add, Remove and Clear below throw NotSupportedException.
    	/// </summary>
    	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
    	bool ICollection<string>.IsReadOnly { get { return true; } }
    
    	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
    	bool ICollection.IsSynchronized { get { return false; } }
    
    	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
    	object ICollection.SyncRoot { get { return ((ICollection)dictionary).SyncRoot; } }
    
    	bool ICollection<string>.Contains(string item) {
    		return dictionary.ContainsKey(item);
    	}
        
    	void ICollection<string>.Clear() {
    		throw new NotSupportedException(StringTable.Get(1512966780));
    	}
    
    	void ICollection<string>.Add(string item) {
    		throw new NotSupportedException(StringTable.Get(1512966780));
    	}
    
    	bool ICollection<string>.Remove(string item) {
    		throw new NotSupportedException(StringTable.Get(1512966780));
    	}
    
    	/// <summary>
    	/// Copies the HtmlParameterDictionary.KeyCollection elements to an existing one-dimensional Array, starting at the specified array index.
    	/// </summary>
    	[Category("Settings"), Description("Copies the HtmlParameterDictionary.KeyCollection elements to an existing one-dimensional Array, starting at the specified array index.")]
    	public void CopyTo(string[] array, int arrayIndex) {
    		// Reads the owner's private items directly. The argument checks are the same as the
    		// dictionary's own CopyTo, and tombstones are skipped.
    		if (array == null)
    			throw new ArgumentNullException(StringTable.Get(1513041563));
    		if (arrayIndex < 0000 || arrayIndex > array.Length)
    			throw new ArgumentOutOfRangeException(StringTable.Get(1513041558));
    		if (arrayIndex + dictionary.Count > array.Length)
    			throw new ArgumentException(StringTable.Get(1512966684));
    		if (dictionary.Count <= 0 )
    			return;
    		foreach (KeyValuePair<string, Meta> item in dictionary.items) {
    			if (item.Value.State != ItemState.Removed) {
    				array[arrayIndex] = item.Key;
    				arrayIndex ++;
    			}
    		}
    	}
    
    	void ICollection.CopyTo(Array array, int index) {
    		if (array == null)
    			throw new ArgumentNullException(StringTable.Get(1513041517));
    		if (index < 0000 || index > array.Length)
    			throw new ArgumentOutOfRangeException(StringTable.Get(1513041528));
    		if (index + dictionary.Count > array.Length)
    			throw new ArgumentException(StringTable.Get(1512966684));
    		if (dictionary.Count <= 0 )
    			return;
    		foreach (KeyValuePair<string, Meta> item in dictionary.items) {
    			if (item.Value.State != ItemState.Removed) {
    				array.SetValue(item.Key, index);
    				index ++;
    			}
    		}
    	}
    
    	/// <summary>
    	/// Returns an enumerator that iterates through the HtmlParameterDictionary.KeyCollection.
    	/// </summary>
    	[Category("Settings"), Description("Returns an enumerator that iterates through the HtmlParameterDictionary.KeyCollection.")]
    	public Enumerator GetEnumerator() {
    		// Lazy like the dictionary's enumerator, so no snapshot of the keys is taken.
    		return new Enumerator(Enumerate(dictionary.items));
    	}
    
    	static IEnumerator<string> Enumerate(Dictionary<string, Meta> dic) {
    		foreach (KeyValuePair<string, Meta> item in dic) {
    			if (item.Value.State != ItemState.Removed) {
    				yield return item.Key;
    			}
    		}
    	}
    
    	IEnumerator<string> IEnumerable<string>.GetEnumerator() {
    		return GetEnumerator();
    	}
    
    	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
    		return GetEnumerator();
    	}
    
    	/// <summary>
    	/// Enumerates the elements of a HtmlParameterDictionary.KeyCollection.
    	/// </summary>
    	[Category("Settings"), Description("Enumerates the elements of a HtmlParameterDictionary.KeyCollection.")]
    	[StructLayout(LayoutKind.Auto)]
    	public struct Enumerator : IEnumerator<string> {
    		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
    		IEnumerator<string> enumerator;
    		
    		internal Enumerator(IEnumerator<string> enumerator) {
    			this.enumerator = enumerator;
    		}
    
    		/// <summary>
    		/// Releases all resources used by the HtmlParameterDictionary.KeyCollection.Enumerator.
    		/// </summary>
    		[Category("Settings"), Description("Releases all resources used by the HtmlParameterDictionary.KeyCollection.Enumerator.")]		
    		public void Dispose() {
    			enumerator.Dispose();
    		}
    		
    		/// <summary>
    		/// Gets the element at the current position of the enumerator.
    		/// </summary>
    		[Category("Settings"), Description("Gets the element at the current position of the enumerator.")]
    		public string Current { get { return enumerator.Current; } }
    		
    		/// <summary>
    		/// Advances the enumerator to the next element of the HtmlParameterDictionary.KeyCollection.
    		/// </summary>
    		[Category("Settings"), Description("Advances the enumerator to the next element of the HtmlParameterDictionary.KeyCollection.")]
    		public bool MoveNext() {
    			return enumerator.MoveNext();
    		}
    
    		object IEnumerator.Current { get { return enumerator.Current; } }
    
    		/// <summary>
    		/// Resetting passes to an iterator method, which throws NotSupportedException.
    		/// </summary>
    		void IEnumerator.Reset() {
    			enumerator.Reset();
    		}
    	}
    }

    /// <summary>
    /// The collection of parameter values in a HtmlParameterDictionary.
    /// </summary>
    [Category("Settings"), Description("The collection of parameter values in a HtmlParameterDictionary.")]	
    public sealed class ValueCollection : ICollection<HtmlParameter>, ICollection {
    	/// <summary>
    	/// The collection holds a reference to the dictionary, not a copy, so it always reflects
    	/// the dictionary's current values.
    	/// </summary>
    	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
    	HtmlParameterDictionary dictionary;
    
    	/// <summary>
    	/// Initializes a new instance that reflects the values in the specified HtmlParameterDictionary.
    	/// </summary>
    	[Category("Settings"), Description("Initializes a new instance that reflects the values in the specified HtmlParameterDictionary.")]
    	public ValueCollection(HtmlParameterDictionary dictionary) {
    		this.dictionary = dictionary;
    	}
    
    	/// <summary>
    	/// Gets the number of elements contained.
    	/// </summary>
    	[Category("Settings"), Description("Gets the number of elements contained.")]
    	public int Count { get { return dictionary.Count; } }
    
    	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
    	bool ICollection<HtmlParameter>.IsReadOnly { get { return true; } }
    
    	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
    	bool ICollection.IsSynchronized { get { return false; } }
    
    	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
    	object ICollection.SyncRoot { get { return ((ICollection)dictionary).SyncRoot; } }
    
    	/// <summary>
    	/// Delegates to ContainsValue, which is a linear scan.
    	/// </summary>
    	bool ICollection<HtmlParameter>.Contains(HtmlParameter item) {
    		return dictionary.ContainsValue(item);
    	}
        
    	void ICollection<HtmlParameter>.Clear() {
    		throw new NotSupportedException(StringTable.Get(1512967060));
    	}
    
    	void ICollection<HtmlParameter>.Add(HtmlParameter item) {
    		throw new NotSupportedException(StringTable.Get(1512967060));
    	}
    
    	bool ICollection<HtmlParameter>.Remove(HtmlParameter item) {
    		throw new NotSupportedException(StringTable.Get(1512967060));
    	}
    
    	/// <summary>
    	/// Copies the HtmlParameterDictionary.ValueCollection elements to an existing one-dimensional Array, starting at the specified array index.
    	/// </summary>
    	[Category("Settings"), Description("Copies the HtmlParameterDictionary.ValueCollection elements to an existing one-dimensional Array, starting at the specified array index.")]
    	public void CopyTo(HtmlParameter[] array, int arrayIndex) {
    		if (array == null)
    			throw new ArgumentNullException(StringTable.Get(1513041527));
    		if (arrayIndex < 0000 || arrayIndex > array.Length)
    			throw new ArgumentOutOfRangeException(StringTable.Get(1513041474));
    		if (arrayIndex + dictionary.Count > array.Length)
    			throw new ArgumentException(StringTable.Get(1512966684));
    		if (dictionary.Count <= 0 )
    			return;
    		// A Dictionary enumerates its Values in the same order as its Keys, so this output
    		// lines up slot by slot with KeyCollection.CopyTo.
    		foreach (Meta item in dictionary.items.Values) {
    			if (item.State != ItemState.Removed) {
    				array[arrayIndex] = item.Value;
    				arrayIndex ++;
    			}
    		}
    	}
    
    	void ICollection.CopyTo(Array array, int index) {
    		if (array == null)
    			throw new ArgumentNullException(StringTable.Get(1513041497));
    		if (index < 0000 || index > array.Length)
    			throw new ArgumentOutOfRangeException(StringTable.Get(1513041492));
    		if (index + dictionary.Count > array.Length)
    			throw new ArgumentException(StringTable.Get(1512966684));
    		if (dictionary.Count <= 0 )
    			return;
    		foreach (Meta item in dictionary.items.Values) {
    			if (item.State != ItemState.Removed) {
    				array.SetValue(item.Value, index);
    				index ++;
    			}
    		}
    	}
    
    	/// <summary>
    	/// Returns an enumerator that iterates through the HtmlParameterDictionary.ValueCollection.
    	/// </summary>
    	[Category("Settings"), Description("Returns an enumerator that iterates through the HtmlParameterDictionary.ValueCollection.")]
    	public Enumerator GetEnumerator() {
    		return new Enumerator(Enumerate(dictionary.items));
    	}
    
    	/// <summary>
    	/// Values are yielded in the inner Dictionary's order, with tombstones skipped and no
    	/// snapshot taken.
    	/// </summary>
    	static IEnumerator<HtmlParameter> Enumerate(Dictionary<string, Meta> dic) {
    		foreach (Meta item in dic.Values) {
    			if (item.State != ItemState.Removed)
    				yield return item.Value;
    		}
    	}
    
    	IEnumerator<HtmlParameter> IEnumerable<HtmlParameter>.GetEnumerator() {
    		return GetEnumerator();
    	}
    
    	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
    		return GetEnumerator();
    	}
    
    	/// <summary>
    	/// Enumerates the elements of a HtmlParameterDictionary.ValueCollection.
    	/// </summary>
    	[Category("Settings"), Description("Enumerates the elements of a HtmlParameterDictionary.ValueCollection.")]	
    	[StructLayout(LayoutKind.Auto)]
    	public struct Enumerator : IEnumerator<HtmlParameter> {
    		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
    		IEnumerator<HtmlParameter> enumerator;
    		
    		internal Enumerator(IEnumerator<HtmlParameter> enumerator) {
    			this.enumerator = enumerator;
    		}
    
    		/// <summary>
    		/// Releases all resources used by the HtmlParameterDictionary.ValueCollection.Enumerator.
    		/// </summary>
    		[Category("Settings"), Description("Releases all resources used by the HtmlParameterDictionary.ValueCollection.Enumerator.")]	
    		public void Dispose() {
    			enumerator.Dispose();
    		}
    		
    		/// <summary>
    		/// Gets the element at the current position of the enumerator.
    		/// </summary>
    		[Category("Settings"), Description("Gets the element at the current position of the enumerator.")]
    		public HtmlParameter Current { get { return enumerator.Current; } }
    		
    		/// <summary>
    		/// Advances the enumerator to the next element of the HtmlParameterDictionary.ValueCollection.
    		/// </summary>
    		[Category("Settings"), Description("Advances the enumerator to the next element of the HtmlParameterDictionary.ValueCollection.")]
    		public bool MoveNext() {
    			return enumerator.MoveNext();
    		}
    
    		object IEnumerator.Current { get { return enumerator.Current; } }
    
    		/// <summary>
    		/// Resetting passes to an iterator method, which throws NotSupportedException.
    		/// </summary>
    		void IEnumerator.Reset() {
    			enumerator.Reset();
    		}
    	}
    }
}

}
