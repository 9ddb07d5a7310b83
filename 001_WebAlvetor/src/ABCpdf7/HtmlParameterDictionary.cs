/*
 * Keeps HTML parameters keyed by name, loads them from a record list given by pointer, and later
 * reports what changed against that list. Each name maps to an Entry that holds a state, the
 * record's position in the source list and the parameter value. Removing a loaded entry leaves a
 * tombstone in Removed state and keeps the key, while an entry added locally (Index -1) is deleted
 * outright. removedCount tracks the tombstones, so Count, lookups, copies and enumerations all
 * leave them out. The internal constructor builds the starting state, and GetModifications turns
 * the current state into sorted removal positions plus records for added or changed entries, so it
 * belongs after the caller's edits.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System;
using System.Collections;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf7 {
   [Category("Settings")]
   [Description("The collection of HTML parameter names and values.")]
   public sealed partial class HtmlParameterDictionary : IDictionary<String, HtmlParameter>, IDictionary { 
#region Internal members and methods
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private List<Int32> removedIndices;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
      private Dictionary<String, Entry> entries;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
      private Int32 removedCount;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
      private KeyCollection keys;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
      private ValueCollection values;

      [Category("Settings")]
      [Description("Initializes a new instance that is empty, has the default initial capacity, and uses the default equality comparer for the key type.")]
      public HtmlParameterDictionary() { 
         entries = new Dictionary<String, Entry>();
      }
      [Category("Settings")]
      [Description("Initializes a new instance that is empty, has the specified initial capacity, and uses the default equality comparer for the key type.")]
      public HtmlParameterDictionary(Int32 capacity) { 
         entries = new Dictionary<String, Entry>(capacity);
      }
      [Category("Settings")]
      [Description("Initializes a new instance that is empty, has the default initial capacity, and uses the specified IEqualityComparer.")]
      public HtmlParameterDictionary(IEqualityComparer<String> comparer) { 
         // A null comparer makes Dictionary fall back to the default string equality comparer.
         entries = new Dictionary<String, Entry>(comparer);
      }
      [Category("Settings")]
      [Description("Initializes a new empty instance that has the specified initial capacity, and uses the specified IEqualityComparer.")]
      public HtmlParameterDictionary(Int32 capacity, IEqualityComparer<String> comparer) {
         entries = new Dictionary<String, Entry>(capacity, comparer);
      }
      [Category("Settings")]
      [Description("Initializes a new instance that contains elements copied from the specified IDictionary and uses the default equality comparer for the key type.")]
      public HtmlParameterDictionary(IDictionary<String, HtmlParameter> dictionary) : this(dictionary, EqualityComparer<String>.Default) { }
      [Category("Settings")]
      [Description("Initializes a new instance that contains elements copied from the specified IDictionary and uses the specified IEqualityComparer.")]
      public HtmlParameterDictionary(IDictionary<String, HtmlParameter> dictionary, IEqualityComparer<String> comparer) { 
         if (dictionary == null) 
            throw new ArgumentNullException(ResourceStrings.Get(1512672762)); 
         // The map is presized to the source's count and uses the given comparer.
         entries = new Dictionary<String, Entry>(dictionary.Count, comparer);
         // Every pair goes through Add, so each copied entry starts as Added with Index -1. Keys
         // the source holds apart but comparer treats as equal, such as "A" and "a" under an
         // ignore-case comparer, make Add throw ArgumentException.
         foreach (KeyValuePair<String, HtmlParameter> pair in dictionary) 
            Add(pair.Key, pair.Value);
      }
      /// <summary>
      /// Reads count records from list, each fetched by HtmlParameterStruct.FromSourcePtr from size
      /// and its position, and caseSensitive picks ordinal or ordinal ignore-case name matching. A
      /// record whose State is 1 is kept only as a tombstone. When a name repeats, the earlier
      /// entry's Index is queued for removal and the same Entry is updated from the later record.
      /// </summary>
      internal HtmlParameterDictionary(Int32 size, IntPtr list, Int32 count, Boolean caseSensitive) {
         entries = new Dictionary<String, Entry>((caseSensitive ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase));
         for (Int32 index = 0; index < count; index++) {
            HtmlParameterStruct par = HtmlParameterStruct.FromSourcePtr(size, list, index);
            // First record with this name. A live record keeps its own state, Index and value,
            // while state 1 becomes a tombstone whose Index is the loop position.
            if (!entries.TryGetValue(par.Name, out Entry entry)) { 
               if (par.State != 1) entries[par.Name] = new Entry(par);
               else {
                  entries[par.Name] = new Entry(index);
                  removedCount++;
               }
               continue;
            }
            // Repeated name: the earlier record's position goes to the removal list, so only the
            // last record for a name stays tied to the entry. Example: record 0 named "a" with
            // state 0, then record 1 named "a" with state 1. removedIndices gets the first entry's
            // Index, entry.Update is called with 1 and removedCount becomes 1, so Count is 1 - 1 =
            // 0.
            if (removedIndices == null) removedIndices = new List<Int32>();
            removedIndices.Add(entry.Index);
            // The tombstone count is undone first because the later record replaces this entry's
            // state. The branch below adds it back if the later record is itself removed.
            if (entry.State == EntryState.Removed) removedCount--;
            if (par.State != 1) entry.Update(par);
            else {
               entry.Update(index);
               removedCount++;
            }
         }
      }
      /// <summary>
      /// outRemoveList gets source-list positions to drop, sorted ascending. outModifyList gets one
      /// record from entry.Update(key) for each entry that is neither Unchanged nor Removed. Either
      /// output is null when it would be empty. Example: removedIndices [4] plus one tombstone with
      /// Index 2 give total 2, fill the array as [4, 2] and sort it to [2, 4].
      /// </summary>
      internal void GetModifications(out Int32[] outRemoveList, out HtmlParameterStruct[] outModifyList) { 
         // The size is tombstones plus superseded duplicates. The duplicates are copied to the
         // front and position starts just after them, so tombstone indices are appended behind.
         Int32 total = removedCount;
         Int32 position = 0;
         if (removedIndices != null) { 
            position = removedIndices.Count;
            total += removedIndices.Count;
         }
         Int32[] array = null;
         if (total > 0) { 
            array = new Int32[total];
            removedIndices?.CopyTo(array, 0);
         }
         List<HtmlParameterStruct> modified = null;
         foreach (KeyValuePair<String, Entry> kvp in entries) {
            // Remove and Clear delete locally added entries rather than tombstoning them, so a
            // tombstone's Index refers to the source list.
            if (kvp.Value.State == EntryState.Removed) { 
               array[position] = kvp.Value.Index;
               position++;
               continue;
            }
            if (kvp.Value.State != EntryState.Unchanged) {
               if (modified == null) modified = new List<HtmlParameterStruct>();
               modified.Add(kvp.Value.Update(kvp.Key));
            }
         }
         // Sorting gives one ascending order whatever order the duplicates and the map's
         // enumeration produced.
         if (array != null) Array.Sort(array);
         outRemoveList = array;
         outModifyList = modified?.ToArray();
      }
      #endregion
      #region Dictionary<TKey,TValue> (partial)
      [Category("Settings")]
      [Description("Gets the IEqualityComparer that is used to determine equality of keys for the dictionary.")]
      public IEqualityComparer<String> Comparer => entries.Comparer; 
      [Category("Settings")]
      [Description("Gets a collection containing the keys.")]
      public KeyCollection Keys { 
         get {
            // The same view instance is returned on every call after the first.
            keys ??= new KeyCollection(this); 
            return keys;
         }
      }
      [Category("Settings")]
      [Description("Gets a collection containing the values.")]
      public ValueCollection Values { 
         get {
            values ??= new ValueCollection(this); 
            return values;
         }
      }
      
      [Category("Settings")]
      [Description("Determines whether the HtmlParameterDictionary contains a specific value.")]
      public Boolean ContainsValue(HtmlParameter value) { 
         // Scans every entry linearly with value.Equals and skips tombstones. The Count guard also
         // covers a map that holds only tombstones.
         if (Count <= 0) return false;
         foreach (Entry entry in entries.Values) {
            if (entry.State != EntryState.Removed && value.Equals(entry.Parameter)) return true;
         }
         return false;
      }
      ICollection<String> IDictionary<String, HtmlParameter>.Keys => Keys;
      ICollection<HtmlParameter> IDictionary<String, HtmlParameter>.Values => Values;
      [Category("Settings")]
      [Description("Gets or sets the value associated with the specified key.")]
      public HtmlParameter this[String key] { 
         get {
            // With no live entries the map is never consulted, so a null key is checked here by
            // hand. Past this point Dictionary.TryGetValue itself throws ArgumentNullException for
            // a null key.
            if (Count <= 0) {
               if (key == null) 
                  throw new ArgumentNullException(ResourceStrings.Get(1512672753));
               throw new KeyNotFoundException(ResourceStrings.Get(1512966322));
            }
            // A tombstone reads as a missing key.
            if (!entries.TryGetValue(key, out Entry entry) || entry.State == EntryState.Removed) 
               throw new KeyNotFoundException(ResourceStrings.Get(1512966322));
            return entry.Parameter;
         }
         set {
            // An unknown name becomes a new Added entry with Index -1.
            if (!entries.TryGetValue(key, out Entry entry)) {
               entries[key] = new Entry(value);
               return;
            }
            // Reviving a tombstone makes it Added and lowers removedCount. An Added entry stays
            // Added and any other state becomes Modified, so GetModifications emits a record
            // either way.
            entry.Parameter = value;
            if (entry.State == EntryState.Removed) {
               entry.State = EntryState.Added;
               removedCount--;
            } else if (entry.State != EntryState.Added) 
               entry.State = EntryState.Modified;
         }
      }
      [Category("Settings")]
      [Description("Determines whether the HtmlParameterDictionary contains the specified key.")]
      public Boolean ContainsKey(String key) { 
         // The Count guard returns false even for a null key. Past it, a null key reaches
         // Dictionary.TryGetValue, which throws.
         if (Count <= 0) return false;
         if (!entries.TryGetValue(key, out Entry entry)) return false;
         return entry.State != EntryState.Removed;
      }
      [Category("Settings")]
      [Description("Gets the value associated with the specified key.")]
      public Boolean TryGetValue(String key, out HtmlParameter value) { 
         // Tombstones and unknown names both come back as false with a default value.
         if (Count <= 0) {
            value = default;
            return false;
         }
         if (!entries.TryGetValue(key, out Entry entry)) {
            value = default;
            return false;
         }
         if (entry.State == EntryState.Removed) {
            value = default;
            return false;
         }
         value = entry.Parameter;
         return true;
      }
      [Category("Settings")]
      [Description("Adds the specified key and value to the dictionary.")]
      public void Add(String key, HtmlParameter value) {
         // Both direct paths create an Added entry with Index -1 through Dictionary.Add.
         if (entries.Count <= 0) {
            entries.Add(key, new Entry(value));
            return;
         }
         if (!entries.TryGetValue(key, out Entry entry)) {
            entries.Add(key, new Entry(value));
            return;
         }
         // A live duplicate throws. A tombstone with the same name is revived as Added and keeps
         // its source Index, so a later Remove tombstones it again instead of deleting it.
         if (entry.State != EntryState.Removed) 
            throw new ArgumentException(ResourceStrings.Get(1512967486), ResourceStrings.Get(1512672716));
         entry.State = EntryState.Added;
         entry.Parameter = value;
         removedCount--;
      }
      [Category("Settings")]
      [Description("Removes the value with the specified key.")]
      public Boolean Remove(String key) { 
         if (Count <= 0) return false;
         if (!entries.TryGetValue(key, out Entry entry)) return false;
         if (entry.State == EntryState.Removed) return false;
         // A locally added entry (Index below 0) has no source record, so it is simply deleted
         // from the map. A loaded entry becomes a tombstone with its value cleared, so
         // GetModifications can report its position.
         if (entry.Index < 0) return entries.Remove(key);
         entry.State = EntryState.Removed;
         entry.Parameter = default;
         removedCount++;
         return true;
      }
      [Category("Settings")]
      [Description("Gets the number of key/value pairs contained.")]
      public Int32 Count => entries.Count - removedCount;
      Boolean ICollection<KeyValuePair<String, HtmlParameter>>.IsReadOnly => false;
      Boolean ICollection<KeyValuePair<String, HtmlParameter>>.Contains(KeyValuePair<String, HtmlParameter> item) { 
         if (Count <= 0) return false;
         if (!entries.TryGetValue(item.Key, out Entry entry)) return false;
         if (entry.State == EntryState.Removed) return false;
         // The pair matches only when the key is live and item.Value.Equals returns true for the
         // stored parameter.
         return item.Value.Equals(entry.Parameter);
      }
      void ICollection<KeyValuePair<String, HtmlParameter>>.Add(KeyValuePair<String, HtmlParameter> item) => Add(item.Key, item.Value);
      [Category("Settings")]
      [Description("Removes all keys and values.")]
      public void Clear() {
         // Loaded entries are tombstoned in place, which leaves the map's keys untouched. Locally
         // added keys are collected and deleted only after the loop, so the map is not changed
         // under its own enumeration. The array is sized by Count, which bounds how many live keys
         // can be collected.
         if (Count <= 0) return;
         Int32 position = 0;
         String[] array = null;
         foreach (KeyValuePair<String, Entry> kvp in entries) {
            if (kvp.Value.State != EntryState.Removed) { 
               if (kvp.Value.Index < 0) {
                  if (array == null) array = new String[Count];
                  array[position] = kvp.Key;
                  position++;
               } else {
                  kvp.Value.State = EntryState.Removed;
                  removedCount++;
               }
            }
         }
         // Example: live entries x (Index -1) and y (Index 3) end with y tombstoned, removedCount
         // up by one and x deleted, so Count becomes 0.
         for (Int32 i = 0; i < position; i++) entries.Remove(array[i]);
      }
      /// <summary>
      /// Works like Remove, but only when the stored parameter equals item.Value.
      /// </summary>
      Boolean ICollection<KeyValuePair<String, HtmlParameter>>.Remove(KeyValuePair<String, HtmlParameter> item) { 
         if (Count <= 0) return false;
         if (!entries.TryGetValue(item.Key, out Entry entry)) return false;
         if (entry.State == EntryState.Removed) return false;
         if (!item.Value.Equals(entry.Parameter)) return false;
         if (entry.Index < 0) return entries.Remove(item.Key);
         entry.State = EntryState.Removed;
         entry.Parameter = default;
         removedCount++;
         return true;
      }
      /// <summary>
      /// Rejects a null array, a start outside 0..Length, or too little room for Count items, then
      /// writes live pairs in the map's enumeration order. Example: Length 5, arrayIndex 3 and
      /// Count 3 throw, since 3 + 3 &gt; 5.
      /// </summary>
      void ICollection<KeyValuePair<String, HtmlParameter>>.CopyTo(KeyValuePair<String, HtmlParameter>[] array, Int32 arrayIndex) {
         if (array == null) 
            throw new ArgumentNullException(ResourceStrings.Get(1512672731));
         if (arrayIndex < 0 || arrayIndex > array.Length) 
            throw new ArgumentOutOfRangeException(ResourceStrings.Get(1512672726));
         if ((arrayIndex + Count) > array.Length) 
            throw new ArgumentException(ResourceStrings.Get(1512966684));
         if (Count <= 0) return;
         foreach (KeyValuePair<String, Entry> kvp in entries) {
            if (kvp.Value.State != EntryState.Removed) { 
               array[arrayIndex] = new KeyValuePair<String, HtmlParameter>(kvp.Key, kvp.Value.Parameter);
               arrayIndex++;
            }
         }
      }
      #endregion
      #region IDictionary
      Boolean IDictionary.IsFixedSize => false;
      Boolean IDictionary.IsReadOnly => false;
      ICollection IDictionary.Keys => Keys;
      ICollection IDictionary.Values => Values;
      /// <summary>
      /// A key that is not a string reads as absent and returns null, and only a null key throws.
      /// </summary>
      Object IDictionary.this[Object key] {
         get {
            if (!(key is String name)) {
               if (key == null) 
                  throw new ArgumentNullException(ResourceStrings.Get(1512672685));
               return null;
            }
            if (!entries.TryGetValue(name, out Entry entry)) return null;
            if (entry.State == EntryState.Removed) return null;
            return entry.Parameter;
         }
         set {
            // The key must be a string and the value an HtmlParameter; a null value fails the type
            // test and is rejected as well. Both then go through the typed setter, so the state
            // bookkeeping is shared.
            if (!(key is String name)) {
               if (key == null) 
                  throw new ArgumentNullException(ResourceStrings.Get(1512672696));
               throw new ArgumentException(String.Format(ResourceStrings.Get(1512964777), key, typeof(String), typeof(HtmlParameterDictionary)), ResourceStrings.Get(1512672695));
            }
            if (!(value is HtmlParameter htmlParam)) 
               throw new ArgumentException(String.Format(ResourceStrings.Get(1512964777), value, typeof(HtmlParameter), typeof(HtmlParameterDictionary)), ResourceStrings.Get(1512672642));
            this[name] = htmlParam;
         }
      }
      /// <summary>
      /// Keys that are not strings are reported as absent rather than rejected; only null throws.
      /// </summary>
      Boolean IDictionary.Contains(Object key) { 
         if (!(key is String name)) {
            if (key == null) 
               throw new ArgumentNullException(ResourceStrings.Get(1512672665));
            return false;
         }
         return ContainsKey(name);
      }
      /// <summary>
      /// The same type checks as the indexer setter apply, then the typed Add handles duplicates
      /// and tombstones.
      /// </summary>
      void IDictionary.Add(Object key, Object value) {
         if (!(key is String name)) {
            if (key == null) 
               throw new ArgumentNullException(ResourceStrings.Get(1512672660));
            throw new ArgumentException(String.Format(ResourceStrings.Get(1512964777), key, typeof(String), typeof(HtmlParameterDictionary)), ResourceStrings.Get(1512672611));
         }
         if (!(value is HtmlParameter htmlParam)) 
            throw new ArgumentException(String.Format(ResourceStrings.Get(1512964777), value, typeof(HtmlParameter), typeof(HtmlParameterDictionary)), ResourceStrings.Get(1512672638));
         Add(name, htmlParam);
      }
      /// <summary>
      /// A key that is not a string is ignored without error.
      /// </summary>
      void IDictionary.Remove(Object key) { 
         if (!(key is String name)) {
            if (key == null) 
               throw new ArgumentNullException(ResourceStrings.Get(1512672629));
            return;
         }
         Remove(name);
      }
      Boolean ICollection.IsSynchronized => false;
      /// <summary>
      /// The key and value views return this same object as their SyncRoot.
      /// </summary>
      Object ICollection.SyncRoot => this;
      /// <summary>
      /// Items are boxed KeyValuePair values, so Array.SetValue throws when the target's element
      /// type cannot hold them.
      /// </summary>
      void ICollection.CopyTo(Array array, Int32 index) { 
         if (array == null) 
            throw new ArgumentNullException(ResourceStrings.Get(1512672576));
         if (index < 0 || index > array.Length) 
            throw new ArgumentOutOfRangeException(ResourceStrings.Get(1512672607));
         if ((index + Count) > array.Length) 
            throw new ArgumentException(ResourceStrings.Get(1512966684));
         if (entries.Count <= 0) return;
         foreach (KeyValuePair<String, Entry> kvp in entries) {
            if (kvp.Value.State != EntryState.Removed) { 
               array.SetValue(new KeyValuePair<String, HtmlParameter>(kvp.Key, kvp.Value.Parameter), index);
               index++;
            }
         }
      }
      #endregion
      #region Dictionary<TKey,TValue>.Enumerator (partial)
      [Category("Settings")]
      [Description("Returns an enumerator that iterates through the HtmlParameterDictionary.")]
      public Enumerator GetEnumerator() => new Enumerator(EnumerateEntries(entries));
      /// <summary>
      /// Reads the map at the time of each MoveNext, so state changes made between calls show up in
      /// later items.
      /// </summary>
      private static IEnumerator<KeyValuePair<String, HtmlParameter>> EnumerateEntries(Dictionary<String, Entry> source) {
         foreach (KeyValuePair<String, Entry> kvp in source) {
            if (kvp.Value.State == EntryState.Removed) continue;
            yield return new KeyValuePair<String, HtmlParameter>(kvp.Key, kvp.Value.Parameter);
         }
      }
      IEnumerator<KeyValuePair<String, HtmlParameter>> IEnumerable<KeyValuePair<String, HtmlParameter>>.GetEnumerator() => GetEnumerator();
      IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
      IDictionaryEnumerator IDictionary.GetEnumerator() => GetEnumerator();

      private sealed partial class Entry {
         /// <summary>
         /// Removed marks a tombstone. The other states tell GetModifications whether to emit a
         /// record for the entry.
         /// </summary>
         public EntryState State;
         /// <summary>
         /// Position in the source list for loaded entries and -1 for entries created from an
         /// HtmlParameter. Remove and Clear use its sign to choose between deleting and
         /// tombstoning.
         /// </summary>
         public Int32 Index;
         public HtmlParameter Parameter;

         /// <summary>
         /// Tombstone for a source record whose value is not kept; Parameter stays default.
         /// </summary>
         public Entry(Int32 index) { State = EntryState.Removed; Index = index; }
         public Entry(HtmlParameterStruct par) { 
            // The record's numeric state is cast straight to EntryState, and its Index and value
            // are taken from the same record.
            State = (EntryState) par.State;
            Index = par.Index;
            Parameter = new HtmlParameter(par);
         }
         public Entry(HtmlParameter par) { 
            // Locally created entry: Added, with Index -1 because it has no source record.
            State = EntryState.Added;
            Index = -1;
            Parameter = par;
         }
      }
      
      /// <summary>
      /// Struct over a reference-type iterator, so copies of one enumerator share a single
      /// position. The non-generic Current and Entry box the pair as a DictionaryEntry.
      /// </summary>
      [Category("Settings")]
      [Description("Enumerates the elements of a HtmlParameterDictionary.")]
      [StructLayout(LayoutKind.Auto)]
      public struct Enumerator : IEnumerator<KeyValuePair<String, HtmlParameter>>, IDictionaryEnumerator {
         [DebuggerBrowsable(DebuggerBrowsableState.Never)]
         private IEnumerator<KeyValuePair<String, HtmlParameter>> inner;
         internal Enumerator(IEnumerator<KeyValuePair<String, HtmlParameter>> enumerator) => inner = enumerator;
         [Category("Settings")]
         [Description("Releases all resources used by the HtmlParameterDictionary.Enumerator.")]
         public void Dispose() => inner.Dispose();
         [Category("Settings")]
         [Description("Gets the element at the current position of the enumerator.")]
         public KeyValuePair<String, HtmlParameter> Current => inner.Current;
         [Category("Settings")]
         [Description("Advances the enumerator to the next element of the HtmlParameterDictionary.")]
         public Boolean MoveNext() => inner.MoveNext();
         Object IEnumerator.Current { 
            get {
               KeyValuePair<String, HtmlParameter> entry = inner.Current;
               return new DictionaryEntry(entry.Key, entry.Value);
            }
         }
         DictionaryEntry IDictionaryEnumerator.Entry { 
            get {
               KeyValuePair<String, HtmlParameter> entry = inner.Current;
               return new DictionaryEntry(entry.Key, entry.Value);
            }
         }
         /// <summary>
         /// C# iterator blocks throw NotSupportedException from Reset, so this throws for
         /// enumerators made by GetEnumerator.
         /// </summary>
         void IEnumerator.Reset() => inner.Reset();
         Object IDictionaryEnumerator.Key => inner.Current.Key;
         Object IDictionaryEnumerator.Value => inner.Current.Value;
      }
      #endregion
      #region Dictionary<TKey,TValue>.KeyCollection (partial)
      /// <summary>
      /// Read-only live view of the owner's keys: Count and contents follow the owner, tombstones
      /// are skipped, and the mutators throw NotSupportedException.
      /// </summary>
      [Category("Settings")]
      [Description("The collection of parameter names in a HtmlParameterDictionary.")]
      public sealed class KeyCollection : ICollection<String>, ICollection {

         [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
         private HtmlParameterDictionary owner;
         [Category("Settings")]
         [Description("Initializes a new instance that reflects the keys in the specified HtmlParameterDictionary.")]
         public KeyCollection(HtmlParameterDictionary dictionary) => owner = dictionary;
         [Category("Settings")]
         [Description("Gets the number of elements contained.")]
         public Int32 Count => owner.Count;
         Boolean ICollection<String>.IsReadOnly => true;
         Boolean ICollection.IsSynchronized => false;
         Object ICollection.SyncRoot => ((ICollection)owner).SyncRoot;

         /// <summary>
         /// Delegates to ContainsKey, so a tombstoned name counts as absent.
         /// </summary>
         Boolean ICollection<String>.Contains(String item) => owner.ContainsKey(item);
         void ICollection<String>.Clear() => throw new NotSupportedException(ResourceStrings.Get(1512966780));
         void ICollection<String>.Add(String item) => throw new NotSupportedException(ResourceStrings.Get(1512966780));
         Boolean ICollection<String>.Remove(String item) => throw new NotSupportedException(ResourceStrings.Get(1512966780));
         [Category("Settings")]
         [Description("Copies the HtmlParameterDictionary.KeyCollection elements to an existing one-dimensional Array, starting at the specified array index.")]
         public void CopyTo(String[] array, Int32 arrayIndex) {
            if (array == null) 
               throw new ArgumentNullException(ResourceStrings.Get(1512672338));
            if (arrayIndex < 0 || arrayIndex > array.Length) 
               throw new ArgumentOutOfRangeException(ResourceStrings.Get(1512672297));
            if ((arrayIndex + owner.Count) > array.Length) 
               throw new ArgumentException(ResourceStrings.Get(1512966684));
            if (owner.Count <= 0) return;
            foreach (KeyValuePair<String, Entry> kvp in owner.entries) {
               if (kvp.Value.State != EntryState.Removed) { 
                  array[arrayIndex] = kvp.Key;
                  arrayIndex++;
               }
            }
         }
         /// <summary>
         /// Each key is stored through Array.SetValue, which throws if the array's element type
         /// cannot hold a string.
         /// </summary>
         void ICollection.CopyTo(Array array, Int32 index) {
            if (array == null) 
               throw new ArgumentNullException(ResourceStrings.Get(1512672292));
            if (index < 0 || index > array.Length) 
               throw new ArgumentOutOfRangeException(ResourceStrings.Get(1512672307));
            if ((index + owner.Count) > array.Length) 
               throw new ArgumentException(ResourceStrings.Get(1512966684));
            if (owner.Count <= 0) return;
            foreach (KeyValuePair<String, Entry> kvp in owner.entries) {
               if (kvp.Value.State != EntryState.Removed) { 
                  array.SetValue(kvp.Key, index);
                  index++;
               }
            }
         }
         [Category("Settings")]
         [Description("Returns an enumerator that iterates through the HtmlParameterDictionary.KeyCollection.")]
         public Enumerator GetEnumerator() => new Enumerator(EnumerateKeys(owner.entries));
         private static IEnumerator<String> EnumerateKeys(Dictionary<String, Entry> source) {
            foreach (KeyValuePair<String, Entry> kvp in source) {
               if (kvp.Value.State == EntryState.Removed) continue;
               yield return kvp.Key;
            }
         }
         IEnumerator<String> IEnumerable<String>.GetEnumerator() => GetEnumerator();
         IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
         /// <summary>
         /// Struct wrapper over a string iterator; copies share one position.
         /// </summary>
         [Category("Settings")]
         [Description("Enumerates the elements of a HtmlParameterDictionary.KeyCollection.")]
         [StructLayout(LayoutKind.Auto)]
         public struct Enumerator : IEnumerator<String> {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private IEnumerator<String> inner;
            internal Enumerator(IEnumerator<String> enumerator) => inner = enumerator;
            [Category("Settings")]
            [Description("Releases all resources used by the HtmlParameterDictionary.KeyCollection.Enumerator.")]
            public void Dispose() => inner.Dispose();
            [Category("Settings")]
            [Description("Gets the element at the current position of the enumerator.")]
            public String Current => inner.Current;
            [Category("Settings")]
            [Description("Advances the enumerator to the next element of the HtmlParameterDictionary.KeyCollection.")]
            public Boolean MoveNext() => inner.MoveNext();
            Object IEnumerator.Current => inner.Current;
            /// <summary>
            /// Throws NotSupportedException for iterator-backed enumerators, as C# iterator blocks
            /// do.
            /// </summary>
            void IEnumerator.Reset() => inner.Reset();
         }
      }
      #endregion
      #region Dictionary<TKey,TValue>.ValueCollection (partial)
      /// <summary>
      /// Read-only live view of the owner's values: Count and contents follow the owner, tombstones
      /// are skipped, and the mutators throw NotSupportedException.
      /// </summary>
      [Category("Settings")]
      [Description("The collection of parameter values in a HtmlParameterDictionary.")]
      public sealed class ValueCollection : ICollection<HtmlParameter>, ICollection {

         [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
         private HtmlParameterDictionary owner;
         [Category("Settings")]
         [Description("Initializes a new instance that reflects the values in the specified HtmlParameterDictionary.")]
         public ValueCollection(HtmlParameterDictionary dictionary) => owner = dictionary;
         [Category("Settings")]
         [Description("Gets the number of elements contained.")]
         public Int32 Count => owner.Count;
         Boolean ICollection<HtmlParameter>.IsReadOnly => true;
         Boolean ICollection.IsSynchronized => false;
         Object ICollection.SyncRoot => ((ICollection)owner).SyncRoot;

         /// <summary>
         /// Delegates to ContainsValue, which is a linear scan using value.Equals.
         /// </summary>
         Boolean ICollection<HtmlParameter>.Contains(HtmlParameter item) => owner.ContainsValue(item);
         void ICollection<HtmlParameter>.Clear() => throw new NotSupportedException(ResourceStrings.Get(1512967060));
         void ICollection<HtmlParameter>.Add(HtmlParameter item) => throw new NotSupportedException(ResourceStrings.Get(1512967060));
         Boolean ICollection<HtmlParameter>.Remove(HtmlParameter item) => throw new NotSupportedException(ResourceStrings.Get(1512967060));
         [Category("Settings")]
         [Description("Copies the HtmlParameterDictionary.ValueCollection elements to an existing one-dimensional Array, starting at the specified array index.")]
         public void CopyTo(HtmlParameter[] array, Int32 arrayIndex) {
            if (array == null) 
               throw new ArgumentNullException(ResourceStrings.Get(1512672270));
            if (arrayIndex < 0 || arrayIndex > array.Length) 
               throw new ArgumentOutOfRangeException(ResourceStrings.Get(1512672261));
            if ((arrayIndex + owner.Count) > array.Length) 
               throw new ArgumentException(ResourceStrings.Get(1512966684));
            if (owner.Count <= 0) return;
            foreach (Entry entry in owner.entries.Values) {
               if (entry.State != EntryState.Removed) { 
                  array[arrayIndex] = entry.Parameter;
                  arrayIndex++;
               }
            }
         }
         /// <summary>
         /// Each parameter is stored through Array.SetValue, which throws if the array's element
         /// type cannot hold it.
         /// </summary>
         void ICollection.CopyTo(Array array, Int32 index) { 
            if (array == null) 
               throw new ArgumentNullException(ResourceStrings.Get(1512672272));
            if (index < 0 || index > array.Length) 
               throw new ArgumentOutOfRangeException(ResourceStrings.Get(1512672751));
            if ((index + owner.Count) > array.Length) 
               throw new ArgumentException(ResourceStrings.Get(1512966684));
            if (owner.Count <= 0) return;
            foreach (Entry entry in owner.entries.Values) {
               if (entry.State != EntryState.Removed) { 
                  array.SetValue(entry.Parameter, index);
                  index++;
               }
            }
         }
         [Category("Settings")]
         [Description("Returns an enumerator that iterates through the HtmlParameterDictionary.ValueCollection.")]
         public Enumerator GetEnumerator() => new Enumerator(EnumerateValues(owner.entries));
         /// <summary>
         /// Skips tombstones, whose Parameter was cleared to default when they were removed.
         /// </summary>
         private static IEnumerator<HtmlParameter> EnumerateValues(Dictionary<String, Entry> source) {
            foreach (Entry entry in source.Values) {
               if (entry.State == EntryState.Removed) continue;
               yield return entry.Parameter;
            }
         }
         IEnumerator<HtmlParameter> IEnumerable<HtmlParameter>.GetEnumerator() => GetEnumerator();
         IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
         /// <summary>
         /// Struct wrapper over a parameter iterator; copies share one position.
         /// </summary>
         [Category("Settings")]
         [Description("Enumerates the elements of a HtmlParameterDictionary.ValueCollection.")]
         [StructLayout(LayoutKind.Auto)]
         public struct Enumerator : IEnumerator<HtmlParameter> {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private IEnumerator<HtmlParameter> inner;
            internal Enumerator(IEnumerator<HtmlParameter> enumerator) => inner = enumerator;
            [Category("Settings")]
            [Description("Releases all resources used by the HtmlParameterDictionary.ValueCollection.Enumerator.")]
            public void Dispose() => inner.Dispose();
            [Category("Settings")]
            [Description("Gets the element at the current position of the enumerator.")]
            public HtmlParameter Current => inner.Current;
            [Category("Settings")]
            [Description("Advances the enumerator to the next element of the HtmlParameterDictionary.ValueCollection.")]
            public Boolean MoveNext() => inner.MoveNext();
            Object IEnumerator.Current => inner.Current;
            /// <summary>
            /// Throws NotSupportedException for iterator-backed enumerators, as C# iterator blocks
            /// do.
            /// </summary>
            void IEnumerator.Reset() => inner.Reset();
         }
      }
      #endregion
   }
}
