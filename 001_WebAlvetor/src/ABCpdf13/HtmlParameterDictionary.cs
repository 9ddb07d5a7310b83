/*
 * Wraps an ordinary Dictionary of name-to-Capsule entries so that a list of HTML parameters can be
 * edited as a standard string-keyed dictionary, while the changes are tracked for writing back.
 * The internal constructor loads entries from a native block, and each entry remembers its source
 * index and an edit state. Public edits never delete a loaded entry; they mark it Ignored and
 * adjust _ignoreCount, so Count, lookups and every enumerator skip it. GetModifications then turns
 * the tracked states into a sorted array of source indexes to remove and an array of entries to
 * add or change. The key, value and enumerator types are live, read-only views over the same inner
 * dictionary.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13
{
	[Category("Settings")]
	[Description("The collection of HTML parameter names and values.")]
	public sealed partial class HtmlParameterDictionary : IDictionary<string, HtmlParameter>, IDictionary, ICollection, ICollection<KeyValuePair<string, HtmlParameter>>, IEnumerable<KeyValuePair<string, HtmlParameter>>, IEnumerable
	{
		/// <summary>
		/// Source indexes of entries that were replaced by a later entry with the same name during
		/// loading. It is created on the first duplicate only, so it stays null when the loaded
		/// list has no repeated names.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<int> _removeList;

		/// <summary>
		/// Backing store keyed by parameter name. It holds visible entries and Ignored tombstones
		/// alike, so its own Count can be larger than the public Count.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Dictionary<string, Capsule> _dictionary;

		/// <summary>
		/// Number of capsules in _dictionary whose state is Ignored. Count and the size of the
		/// remove array in GetModifications both depend on this staying equal to that number, so
		/// each state change to or from Ignored adjusts it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _ignoreCount;

		/// <summary>
		/// Created on first access to Keys and then reused; it reads the live inner dictionary, so
		/// one instance stays correct after later edits.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private KeyCollection _keyCollection;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ValueCollection _valueCollection;

		[Category("Settings")]
		[Description("Initializes a new instance that is empty, has the default initial capacity, and uses the default equality comparer for the key type.")]
		public HtmlParameterDictionary()
		{
			_dictionary = new Dictionary<string, Capsule>();
		}

		[Category("Settings")]
		[Description("Initializes a new instance that is empty, has the specified initial capacity, and uses the default equality comparer for the key type.")]
		public HtmlParameterDictionary(int capacity)
		{
			_dictionary = new Dictionary<string, Capsule>(capacity);
		}

		[Category("Settings")]
		[Description("Initializes a new instance that is empty, has the default initial capacity, and uses the specified IEqualityComparer.")]
		public HtmlParameterDictionary(IEqualityComparer<string> comparer)
		{
			_dictionary = new Dictionary<string, Capsule>(comparer);
		}

		[Category("Settings")]
		[Description("Initializes a new empty instance that has the specified initial capacity, and uses the specified IEqualityComparer.")]
		public HtmlParameterDictionary(int capacity, IEqualityComparer<string> comparer)
		{
			_dictionary = new Dictionary<string, Capsule>(capacity, comparer);
		}

		[Category("Settings")]
		[Description("Initializes a new instance that contains elements copied from the specified IDictionary and uses the default equality comparer for the key type.")]
		public HtmlParameterDictionary(IDictionary<string, HtmlParameter> dictionary)
		: this(dictionary, EqualityComparer<string>.Default)
		{
		}

		/// <summary>
		/// Entries are copied one at a time through Add, so the comparer applies to the copied
		/// keys. With a case-insensitive comparer, a source holding both "A" and "a" makes the
		/// second Add throw ArgumentException.
		/// </summary>
		[Category("Settings")]
		[Description("Initializes a new instance that contains elements copied from the specified IDictionary and uses the specified IEqualityComparer.")]
		public HtmlParameterDictionary(IDictionary<string, HtmlParameter> dictionary, IEqualityComparer<string> comparer)
		{
			if(dictionary == null) {
				throw new ArgumentNullException("dictionary");
			}

			// Sizing to the source count avoids rehashing while the copy runs.
			_dictionary = new Dictionary<string, Capsule>(dictionary.Count, comparer);
			foreach(KeyValuePair<string, HtmlParameter> pair in dictionary) {
				this.Add(pair.Key, pair.Value);
			}
		}

		/// <summary>
		/// Builds the dictionary from count native records starting at list, each read with the
		/// given element size. For a repeated name, the last record wins, and the index of the
		/// record it replaces is queued for removal.
		/// </summary>
		internal HtmlParameterDictionary(int size, IntPtr list, int count, bool caseSensitive)
		{
			// The case flag picks the key comparer. When it is false, "Src" and "src" count as the
			// same name and take the duplicate branch below.
			_dictionary = new Dictionary<string, Capsule>(caseSensitive ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase);
			for(int i = 0; i < count; i++) {
				// The record's State of 1 is treated as "ignore", which matches
				// CapsuleState.Ignored = 1. The struct-based Capsule constructor casts State
				// straight to CapsuleState, so these numbers must stay aligned.
				HtmlParameterStruct html_parameter_struct = HtmlParameterStruct.FromSourcePtr(size, list, i);
				Capsule capsule;
				if(!_dictionary.TryGetValue(html_parameter_struct.Name, out capsule)) {
					// not found
					if(html_parameter_struct.State != 1) {
						// not an 'ignore'
						_dictionary[html_parameter_struct.Name] = new Capsule(html_parameter_struct);
					} else {
						// an 'ignore' - note that there was originally a value here
						_dictionary[html_parameter_struct.Name] = new Capsule(i);
						// An ignore record is kept as a tombstone with its position so that
						// GetModifications can list it for removal, and it is counted so that
						// Count excludes it.
						_ignoreCount++;
					}
				} else {
					// found already - note that there was originally a value here
					if(_removeList == null) {
						_removeList = new List<int>();
					}
					// The capsule's old Index is recorded before Update replaces it. For example,
					// with "a" at 0 and "a" at 2, index 0 goes to _removeList and the capsule then
					// describes record 2.
					_removeList.Add(capsule.Index);

					// we're overwriting an attribute that was previously ignored
					if(capsule.State == CapsuleState.Ignored) {
						// The tombstone being replaced no longer counts as ignored. If the new
						// record is also an ignore, the branch below adds it back, so the count
						// stays balanced.
						_ignoreCount--;
					}

					// As in the not-found branch, only State 1 makes the entry a tombstone; any
					// other state replaces the capsule's content from the record.
					if(html_parameter_struct.State != 1) {
						// not an 'ignore'
						capsule.Update(html_parameter_struct);
					} else {
						// an 'ignore'
						capsule.Update(i);
						_ignoreCount++;
					}
				}
			}
		}

		/// <summary>
		/// Produces the edits to apply to the source list: outRemoveList holds sorted source
		/// indexes to delete, and outModifyList holds entries whose state is Added or Modified.
		/// Each output is null when there is nothing of that kind. Unchanged entries appear in
		/// neither array.
		/// </summary>
		internal void GetModifications(out int[] outRemoveList, out HtmlParameterStruct[] outModifyList)
		{
			// we *always* remove ignored attributes as their purpose if fulfilled once their effect is applied
			// we can remove attributes that were overwritten if they weren't out of range in the first place
			int remove_count = _ignoreCount;

			// Indexes from _removeList fill the front of the array, and ignored capsules fill the
			// slots after them. For example, with _removeList [4] and two ignored capsules, the
			// array has 3 slots: [4] is copied in and the offset starts at 1.
			int remove_list_offset = 0;
			if(_removeList != null) {
				remove_list_offset = _removeList.Count;
				remove_count += _removeList.Count;
			}

			// allocate the amount of memory we need (unless there is nothing to do)
			int[] remove_list = null;
			// When remove_count is 0, remove_list stays null. The loop below writes into it only
			// for Ignored capsules, and those exist only when _ignoreCount, and so remove_count,
			// is above zero.
			if(remove_count > 0) {
				remove_list = new int[remove_count];

				if(_removeList != null) {
					_removeList.CopyTo(remove_list);
				}
			}

			List<HtmlParameterStruct> modify_list = null;
			foreach(KeyValuePair<string, Capsule> pair in _dictionary) {
				// The state check here covers every capsule, including added entries that were
				// never in the source and have Index -1. Those can be Added but never Ignored,
				// because Remove and Clear delete them outright.
				if(pair.Value.State == CapsuleState.Ignored) {
					// ignored - add to the remove list
					remove_list[remove_list_offset] = pair.Value.Index;
					remove_list_offset++;
				} else if(pair.Value.State != CapsuleState.Unchanged) {
					// we're changing the value (regardless of whether it was there or not to begin with) - add to the modify list
					if(modify_list == null) {
						modify_list = new List<HtmlParameterStruct>();
					}

					// The key is passed in because the capsule holds only the value and state, not
					// the name.
					modify_list.Add(pair.Value.ToHtmlParameterStruct(pair.Key));
				}
			}

			// sort the remove list if it's necessary (don't try to sort if it's null)
			if(remove_list != null) {
				// The sort mixes the duplicate indexes with the ignored ones. For example, [4, 7,
				// 1] becomes [1, 4, 7].
				Array.Sort(remove_list);
			}

			// return the arrays
			outRemoveList = remove_list;
			outModifyList = (modify_list == null ? null : modify_list.ToArray());
		}

		[Category("Settings")]
		[Description("Gets the IEqualityComparer that is used to determine equality of keys for the dictionary.")]
		public IEqualityComparer<string> Comparer
		{
			// This is the comparer given at construction, or Ordinal/OrdinalIgnoreCase from the
			// internal constructor, so case handling for lookups is fixed once the dictionary is
			// built.
			get { return (_dictionary.Comparer); }
		}

		[Category("Settings")]
		[Description("Gets a collection containing the keys.")]
		public KeyCollection Keys
		{
			get
			{
				// The view is created lazily on first access and then cached. Values does the
				// same.
				if(_keyCollection == null) {
					_keyCollection = new KeyCollection(this);
				}
				return (_keyCollection);
			}
		}

		[Category("Settings")]
		[Description("Gets a collection containing the values.")]
		public ValueCollection Values
		{
			get
			{
				if(_valueCollection == null) {
					_valueCollection = new ValueCollection(this);
				}
				return (_valueCollection);
			}
		}

		[Category("Settings")]
		[Description("Determines whether the HtmlParameterDictionary contains a specific value.")]
		public bool ContainsValue(HtmlParameter value)
		{
			// This is a linear scan over all capsules. Tombstones are skipped because their Value
			// is either cleared or stale.
			if(Count <= 0) {
				return (false);
			}

			foreach(Capsule capsule in _dictionary.Values) {
				if(capsule.State != CapsuleState.Ignored && value.Equals(capsule.Value)) {
					return (true);
				}
			}
			return (false);
		}

		ICollection<string> IDictionary<string, HtmlParameter>.Keys
		{
			get { return this.Keys; }
		}

		ICollection<HtmlParameter> IDictionary<string, HtmlParameter>.Values
		{
			get { return this.Values; }
		}

		[Category("Settings")]
		[Description("Gets or sets the value associated with the specified key.")]
		public HtmlParameter this[string key]
		{
			get
			{
				// On an empty dictionary a null key still gets ArgumentNullException, matching
				// what the inner dictionary's lookup would raise. Any other key gets
				// KeyNotFoundException.
				if(Count <= 0) {
					if(key == null) {
						throw new ArgumentNullException("key");
					}

					throw new KeyNotFoundException("key");
				}

				Capsule capsule;
				if(!_dictionary.TryGetValue(key, out capsule)) {
					throw new KeyNotFoundException("key");
				}

				// A tombstone counts as absent, so reading a removed or ignored name throws just
				// as an unknown name does.
				if(capsule.State == CapsuleState.Ignored) {
					throw new KeyNotFoundException("key");
				}

				return capsule.Value;
			}
			set
			{
				// A new name becomes an Added capsule with Index -1. An existing capsule is
				// updated in place, so its source index is kept for the write-back.
				Capsule capsule;
				if(!_dictionary.TryGetValue(key, out capsule)) {
					_dictionary[key] = new Capsule(value);
					return;
				}

				capsule.Value = value;
				// Reviving a tombstone makes it Added and lowers the ignore count. An Unchanged
				// entry becomes Modified, and an entry already Added keeps that state so
				// GetModifications still reports it.
				if(capsule.State == CapsuleState.Ignored) {
					capsule.State = CapsuleState.Added;
					_ignoreCount--;
				} else if(capsule.State != CapsuleState.Added) {
					capsule.State = CapsuleState.Modified;
				}
			}
		}

		[Category("Settings")]
		[Description("Determines whether the HtmlParameterDictionary contains the specified key.")]
		public bool ContainsKey(string key)
		{
			// These checks treat tombstones as absent, so ContainsKey agrees with the indexer
			// getter and TryGetValue.
			if(Count <= 0) {
				return (false);
			}

			Capsule capsule;
			if(!_dictionary.TryGetValue(key, out capsule)) {
				return (false);
			}

			return (capsule.State != CapsuleState.Ignored);
		}

		[Category("Settings")]
		[Description("Gets the value associated with the specified key.")]
		public bool TryGetValue(string key, out HtmlParameter value)
		{
			// Every miss, including a tombstone, returns false with the default value and does not
			// throw.
			if(Count <= 0) {
				value = default(HtmlParameter);
				return (false);
			}

			Capsule capsule;
			if(!_dictionary.TryGetValue(key, out capsule)) {
				value = default(HtmlParameter);
				return (false);
			}

			if(capsule.State == CapsuleState.Ignored) {
				value = default(HtmlParameter);
				return (false);
			}

			value = capsule.Value;
			return (true);
		}

		[Category("Settings")]
		[Description("Adds the specified key and value to the dictionary.")]
		public void Add(string key, HtmlParameter value)
		{
			// This uses the inner count, not Count, because a dictionary holding only tombstones
			// is still non-empty inside. Going through the lookup lets a tombstone be revived
			// instead of calling Dictionary.Add on a key it already has.
			if(_dictionary.Count <= 0) {
				_dictionary.Add(key, new Capsule(value));
				return;
			}

			Capsule capsule;
			if(!_dictionary.TryGetValue(key, out capsule)) {
				_dictionary.Add(key, new Capsule(value));
				return;
			}

			// Only a visible entry blocks Add. A tombstone is reused in place, with its source
			// index kept and its state set to Added.
			if(capsule.State != CapsuleState.Ignored) {
				throw new ArgumentException("A value for key already exists.", nameof(key));
			} else {
				capsule.State = CapsuleState.Added;
				capsule.Value = value;
				_ignoreCount--;
			}
		}

		[Category("Settings")]
		[Description("Removes the value with the specified key.")]
		public bool Remove(string key)
		{
			// Entries that came from the source (Index 0 or more) are kept as Ignored tombstones
			// so that their index reaches the remove list. Entries added after loading have no
			// source position and are deleted outright.
			if(Count <= 0) {
				return (false);
			}

			Capsule capsule;
			if(!_dictionary.TryGetValue(key, out capsule)) {
				return (false);
			}

			if(capsule.State == CapsuleState.Ignored) {
				return (false);
			} else if(capsule.Index < 0) {
				return (_dictionary.Remove(key));
			} else {
				capsule.State = CapsuleState.Ignored;
				capsule.Value = default(HtmlParameter);
				_ignoreCount++;
				return (true);
			}
		}

		[Category("Settings")]
		[Description("Gets the number of key/value pairs contained.")]
		public int Count
		{
			// This is visible entries only. For example, 5 stored capsules with 2 tombstones give
			// a Count of 3.
			get { return _dictionary.Count - _ignoreCount; }
		}

		bool ICollection<KeyValuePair<string, HtmlParameter>>.IsReadOnly
		{
			get { return (false); }
		}

		/// <summary>
		/// A pair matches only when the key is visible and its value is equal by Equals.
		/// </summary>
		bool ICollection<KeyValuePair<string, HtmlParameter>>.Contains(KeyValuePair<string, HtmlParameter> item)
		{
			if(Count <= 0) {
				return (false);
			}

			Capsule capsule;
			if(!_dictionary.TryGetValue(item.Key, out capsule)) {
				return (false);
			}

			if(capsule.State == CapsuleState.Ignored) {
				return (false);
			}

			return (item.Value.Equals(capsule.Value));
		}

		void ICollection<KeyValuePair<string, HtmlParameter>>.Add(KeyValuePair<string, HtmlParameter> item)
		{
			this.Add(item.Key, item.Value);
		}

		[Category("Settings")]
		[Description("Removes all keys and values.")]
		public void Clear()
		{
			// Added entries with Index below 0 are deleted, and loaded entries become tombstones.
			// Unlike Remove, tombstoned entries keep their Value, but no read path exposes a
			// tombstone's value.
			if(Count <= 0) {
				return;
			}

			int size = 0;
			string[] remove_list = null;

			// go through everything
			foreach(KeyValuePair<string, Capsule> pair in _dictionary) {
				if(pair.Value.State != CapsuleState.Ignored) {
					if(pair.Value.Index < 0) {
						// add to the remove list
						if(remove_list == null) {
							// The array is sized from Count when the first deletable entry is
							// found. Count has already dropped by any tombstones marked earlier in
							// the same loop.
							remove_list = new string[Count];
						}
						remove_list[size] = pair.Key;
						size++;
					} else {
						// mark as ignored
						pair.Value.State = CapsuleState.Ignored;
						// Each newly marked tombstone lowers Count, which keeps Count equal to the
						// visible entries left during the loop.
						_ignoreCount++;
					}
				}
			}

			// do the removal in a second pass as deleting from within a foreach is not allowed
			for(int i = 0; i < size; i++) {
				_dictionary.Remove(remove_list[i]);
			}
		}

		bool ICollection<KeyValuePair<string, HtmlParameter>>.Remove(KeyValuePair<string, HtmlParameter> item)
		{
			// The pair is removed only when the key is visible and its stored value equals the
			// given one. The rest follows the same tombstone-or-delete rule as Remove(string).
			if(Count <= 0) {
				return (false);
			}

			Capsule capsule;
			if(!_dictionary.TryGetValue(item.Key, out capsule)) {
				return (false);
			}

			if(capsule.State == CapsuleState.Ignored || !item.Value.Equals(capsule.Value)) {
				return (false);
			}

			if(capsule.Index < 0) {
				return (_dictionary.Remove(item.Key));
			} else {
				capsule.State = CapsuleState.Ignored;
				capsule.Value = default(HtmlParameter);
				_ignoreCount++;
				return (true);
			}
		}

		void ICollection<KeyValuePair<string, HtmlParameter>>.CopyTo(KeyValuePair<string, HtmlParameter>[] array, int arrayIndex)
		{
			// Space is checked against the visible Count, and only visible pairs are written,
			// starting at arrayIndex.
			if(array == null) {
				throw new ArgumentNullException(nameof(array));
			}

			if(arrayIndex < 0 || arrayIndex > array.Length) {
				throw new ArgumentOutOfRangeException(nameof(arrayIndex));
			}

			// For example, Count 3 and arrayIndex 8 need an array of at least 11 elements.
			if(arrayIndex + Count > array.Length) {
				throw new ArgumentException(null);
			}

			if(Count <= 0) {
				return;
			}

			foreach(KeyValuePair<string, Capsule> pair in _dictionary) {
				if(pair.Value.State != CapsuleState.Ignored) {
					array[arrayIndex] = new KeyValuePair<string, HtmlParameter>(pair.Key, pair.Value.Value);
					arrayIndex++;
				}
			}
		}

		bool IDictionary.IsFixedSize
		{
			get { return (false); }
		}

		bool IDictionary.IsReadOnly
		{
			get { return (false); }
		}

		ICollection IDictionary.Keys
		{
			get { return this.Keys; }
		}

		ICollection IDictionary.Values
		{
			get { return this.Values; }
		}

		object IDictionary.this[object key]
		{
			get
			{
				// This follows the non-generic IDictionary convention: a null key throws, while a
				// key of the wrong type or a missing key returns null instead of throwing.
				string key_string = key as string;
				if(key_string == null) {
					if(key == null) {
						throw new ArgumentNullException(nameof(key));
					}

					return (null);
				}

				Capsule capsule;
				if(!_dictionary.TryGetValue(key_string, out capsule)) {
					return (null);
				}

				if(capsule.State == CapsuleState.Ignored) {
					return (null);
				}

				return (capsule.Value);
			}
			set
			{
				// Both the key and the value must have the right types before the call is handed
				// to the typed indexer, which does the state tracking.
				string key_string = key as string;
				if(key_string == null) {
					if(key == null) {
						throw new ArgumentNullException(nameof(key));
					}
					throw new ArgumentException(string.Format("Expected a ({0}) but got a ({1}) for property key; possible usage by ({2}) detected", key, typeof(string), typeof(HtmlParameterDictionary)), nameof(key));
				}

				if(!(value is HtmlParameter)) {
					throw new ArgumentException(string.Format("Expected a ({0}) but got a ({1}) for property value; possible usage by ({2}) detected", value, typeof(HtmlParameter), typeof(HtmlParameterDictionary)), nameof(value));
				}

				this[key_string] = (HtmlParameter)value;
			}
		}

		bool IDictionary.Contains(object key)
		{
			// A key that is not a string cannot be present, so the result is false rather than an
			// exception. Only null throws.
			string key_string = key as string;
			if(key_string == null) {
				if(key == null) {
					throw new ArgumentNullException(nameof(key));
				}

				return (false);
			}

			return (this.ContainsKey(key_string));
		}

		void IDictionary.Add(object key, object value)
		{
			string key_string = key as string;
			if(key_string == null) {
				if(key == null) {
					throw new ArgumentNullException(nameof(key));
				}
				throw new ArgumentException(string.Format("Expected a ({0}) but got a ({1}) for key parameter; possible usage by ({2}) detected", key, typeof(string), typeof(HtmlParameterDictionary)), nameof(key));
			}

			if(!(value is HtmlParameter)) {
				throw new ArgumentException(string.Format("Expected a ({0}) but got a ({1}) for key parameter; possible usage by ({2}) detected", value, typeof(HtmlParameter), typeof(HtmlParameterDictionary)), nameof(value));
			}

			this.Add(key_string, (HtmlParameter)value);
		}

		void IDictionary.Remove(object key)
		{
			// A non-string key is ignored silently, and the bool result of the typed Remove is
			// dropped.
			string key_string = key as string;
			if(key_string == null) {
				if(key == null) {
					throw new ArgumentNullException(nameof(key));
				}

				return;
			}

			this.Remove(key_string);
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool ICollection.IsSynchronized
		{
			get { return (false); }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		object ICollection.SyncRoot
		{
			// The dictionary itself is the lock object, and both view collections return the same
			// object, so locking any of them locks one shared object.
			get { return this; }
		}

		void ICollection.CopyTo(Array array, int index)
		{
			if(array == null) {
				throw new ArgumentNullException(nameof(array));
			}

			if(index < 0 || index > array.Length) {
				throw new ArgumentOutOfRangeException(nameof(index));
			}

			if(index + Count > array.Length) {
				throw new ArgumentException(null);
			}

			// The bound check above uses the visible Count, while this early return looks at the
			// inner count. With tombstones only, the loop runs but writes nothing.
			if(_dictionary.Count <= 0) {
				return;
			}

			foreach(KeyValuePair<string, Capsule> pair in _dictionary) {
				if(pair.Value.State != CapsuleState.Ignored) {
					array.SetValue(new KeyValuePair<string, HtmlParameter>(pair.Key, pair.Value.Value), index);
					index++;
				}
			}
		}

		[Category("Settings")]
		[Description("Returns an enumerator that iterates through the HtmlParameterDictionary.")]
		public Enumerator GetEnumerator()
		{
			// The returned struct wraps an iterator over the inner dictionary. Adding or deleting
			// inner entries during enumeration makes the Dictionary enumerator throw, and the
			// wrapper passes that on.
			return new Enumerator(IntAdapter(_dictionary));
		}

		/// <summary>
		/// This filters out tombstones lazily as the caller advances.
		/// </summary>
		static IEnumerator<KeyValuePair<string, HtmlParameter>> IntAdapter(Dictionary<string, Capsule> dict)
		{
			foreach(KeyValuePair<string, Capsule> pair in dict) {
				if(pair.Value.State != CapsuleState.Ignored) {
					yield return new KeyValuePair<string, HtmlParameter>(pair.Key, pair.Value.Value);
				}
			}
		}

		IEnumerator<KeyValuePair<string, HtmlParameter>> IEnumerable<KeyValuePair<string, HtmlParameter>>.GetEnumerator()
		{
			return (this.GetEnumerator());
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return (this.GetEnumerator());
		}

		IDictionaryEnumerator IDictionary.GetEnumerator()
		{
			// The typed enumerator also serves the non-generic interfaces. IEnumerator.Current and
			// Entry give the caller DictionaryEntry values.
			return (this.GetEnumerator());
		}

		/// <summary>
		/// The numbers are shared with the native record's State field: the loaders cast it
		/// directly and treat 1 as Ignored.
		/// </summary>
		private enum CapsuleState
		{
			Unchanged = 0,
			Ignored = 1,
			Added = 2,
			Modified = 3
		}

		private sealed partial class Capsule
		{
			/// <summary>
			/// State drives visibility and write-back. Index is the source position, or -1 for
			/// entries created after loading. Value is the parameter, cleared on Remove.
			/// </summary>
			public CapsuleState State;
			public int Index;
			public HtmlParameter Value;

			/// <summary>
			/// This builds a tombstone for an ignore record at source position index, with no
			/// value.
			/// </summary>
			public Capsule(int index)
			{
				State = CapsuleState.Ignored;
				Index = index;
			}

			/// <summary>
			/// State and Index are copied from the record, so a loaded entry starts in whatever
			/// state the record carries, usually Unchanged.
			/// </summary>
			public Capsule(HtmlParameterStruct source)
			{
				State = (CapsuleState)source.State;
				Index = source.Index;
				Value = new HtmlParameter(source);
			}

			/// <summary>
			/// Index -1 marks a capsule with no source entry, so Remove and Clear delete it instead
			/// of making it a tombstone.
			/// </summary>
			public Capsule(HtmlParameter value)
			{
				State = CapsuleState.Added;
				Index = -1;
				Value = value;
			}
		}

		/// <summary>
		/// The public struct enumerator delegates every call to the wrapped filtering iterator.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		[Category("Settings")]
		[Description("Enumerates the elements of a HtmlParameterDictionary.")]
		public struct Enumerator : IEnumerator<KeyValuePair<string, HtmlParameter>>, IEnumerator, IDisposable, IDictionaryEnumerator
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private IEnumerator<KeyValuePair<string, HtmlParameter>> _enumerator;

			internal Enumerator(IEnumerator<KeyValuePair<string, HtmlParameter>> enumerator)
			{
				_enumerator = enumerator;
			}

			[Category("Settings")]
			[Description("Releases all resources used by the HtmlParameterDictionary.Enumerator.")]
            public void Dispose()
			{
				_enumerator.Dispose();
			}

			[Category("Settings")]
			[Description("Gets the element at the current position of the enumerator.")]
			[SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
			public KeyValuePair<string, HtmlParameter> Current
			{
				get { return (_enumerator.Current); }
			}

			[Category("Settings")]
			[Description("Advances the enumerator to the next element of the HtmlParameterDictionary.")]
			public bool MoveNext()
			{
				return (_enumerator.MoveNext());
			}

			object IEnumerator.Current
			{
				get
				{
					KeyValuePair<string, HtmlParameter> pair = _enumerator.Current;
					return (new DictionaryEntry(pair.Key, pair.Value));
				}
			}

			DictionaryEntry IDictionaryEnumerator.Entry
			{
				get
				{
					KeyValuePair<string, HtmlParameter> pair = _enumerator.Current;
					return (new DictionaryEntry(pair.Key, pair.Value));
				}
			}

			void IEnumerator.Reset()
			{
				// The wrapped enumerator comes from a yield iterator method, and those throw
				// NotSupportedException from Reset.
				_enumerator.Reset();
			}

			object IDictionaryEnumerator.Key
			{
				get { return this.Current.Key; }
			}

			object IDictionaryEnumerator.Value
			{
				get { return this.Current.Value; }
			}
		}

		/// <summary>
		/// This is a read-only, live view of the visible keys: Count, Contains, CopyTo and
		/// enumeration all read the parent on each call.
		/// </summary>
		[Category("Settings")]
		[Description("The collection of parameter names in a HtmlParameterDictionary.")]
		public sealed class KeyCollection : ICollection, IEnumerable<string>, IEnumerable, ICollection<string>
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private HtmlParameterDictionary _dictionary;

			[Category("Settings")]
			[Description("Initializes a new instance that reflects the keys in the specified HtmlParameterDictionary.")]
			public KeyCollection(HtmlParameterDictionary dictionary)
			{
				// Only the reference is stored and no keys are copied, so later edits to the
				// parent show up through this view.
				_dictionary = dictionary;
			}

			[Category("Settings")]
			[Description("Gets the number of elements contained.")]
			public int Count
			{
				get { return (_dictionary.Count); }
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			bool ICollection<string>.IsReadOnly
			{
				// The view reports read-only, and the mutating members below throw
				// NotSupportedException. Edit through the parent instead.
				get { return (true); }
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			bool ICollection.IsSynchronized
			{
				get { return (false); }
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			object ICollection.SyncRoot
			{
				// Returns the parent's SyncRoot, so locking the view and locking the dictionary
				// use the same object.
				get { return (((ICollection)_dictionary).SyncRoot); }
			}

			bool ICollection<string>.Contains(string item)
			{
				return (_dictionary.ContainsKey(item));
			}

			void ICollection<string>.Clear()
			{
				throw new NotSupportedException();
			}

			void ICollection<string>.Add(string item)
			{
				throw new NotSupportedException();
			}

			bool ICollection<string>.Remove(string item)
			{
				throw new NotSupportedException();
			}

			[Category("Settings")]
			[Description("Copies the HtmlParameterDictionary.KeyCollection elements to an existing one-dimensional Array, starting at the specified array index.")]
			public void CopyTo(string[] array, int arrayIndex)
			{
				if(array == null) {
					throw new ArgumentNullException(nameof(array));
				}

				if(arrayIndex < 0 || arrayIndex > array.Length) {
					throw new ArgumentOutOfRangeException(nameof(arrayIndex));
				}

				// _dictionary here is the parent, so its Count is the visible count, which matches
				// the number of keys written below.
				if(arrayIndex + _dictionary.Count > array.Length) {
					throw new ArgumentException(null);
				}

				if(_dictionary.Count <= 0) {
					return;
				}

				// This reads the parent's private inner dictionary directly and skips tombstones,
				// as the parent's own CopyTo does.
				foreach(KeyValuePair<string, Capsule> pair in _dictionary._dictionary) {
					if(pair.Value.State != CapsuleState.Ignored) {
						array[arrayIndex] = pair.Key;
						arrayIndex++;
					}
				}
			}

			void ICollection.CopyTo(Array array, int index)
			{
				if(array == null) {
					throw new ArgumentNullException(nameof(array));
				}

				if(index < 0 || index > array.Length) {
					throw new ArgumentOutOfRangeException(nameof(index));
				}

				if(index + _dictionary.Count > array.Length) {
					throw new ArgumentException(null);
				}

				if(_dictionary.Count <= 0) {
					return;
				}

				foreach(KeyValuePair<string, Capsule> pair in _dictionary._dictionary) {
					if(pair.Value.State != CapsuleState.Ignored) {
						array.SetValue(pair.Key, index);
						index++;
					}
				}
			}

			[Category("Settings")]
			[Description("Returns an enumerator that iterates through the HtmlParameterDictionary.KeyCollection.")]
			public Enumerator GetEnumerator()
			{
				// Keys are yielded lazily, so the same rules about changes during enumeration
				// apply as for the parent.
				return new Enumerator(IntAdaptor(_dictionary._dictionary));
			}

			/// <summary>
			/// Yields only the names of capsules that are not Ignored.
			/// </summary>
			static IEnumerator<string> IntAdaptor(Dictionary<string, Capsule> dictionary)
			{
				foreach(KeyValuePair<string, Capsule> pair in dictionary) {
					if(pair.Value.State != CapsuleState.Ignored) {
						yield return pair.Key;
					}
				}
			}

			IEnumerator<string> IEnumerable<string>.GetEnumerator()
			{
				return (this.GetEnumerator());
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return (this.GetEnumerator());
			}

			[StructLayout(LayoutKind.Auto)]
			[Category("Settings")]
			[Description("Enumerates the elements of a HtmlParameterDictionary.KeyCollection.")]
			public struct Enumerator : IEnumerator<string>, IEnumerator, IDisposable
			{
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				private IEnumerator<string> _enumerator;

				internal Enumerator(IEnumerator<string> enumerator)
				{
					_enumerator = enumerator;
				}

				[Category("Settings")]
				[Description("Releases all resources used by the HtmlParameterDictionary.KeyCollection.Enumerator.")]
				public void Dispose()
				{
					_enumerator.Dispose();
				}

				[Category("Settings")]
				[Description("Gets the element at the current position of the enumerator.")]
				public string Current
				{
					get { return (_enumerator.Current); }
				}

				[Category("Settings")]
				[Description("Advances the enumerator to the next element of the HtmlParameterDictionary.KeyCollection.")]
				public bool MoveNext()
				{
					return (_enumerator.MoveNext());
				}

				object IEnumerator.Current
				{
					get { return (_enumerator.Current); }
				}

				void IEnumerator.Reset()
				{
					// The wrapped iterator comes from a yield method, so Reset throws
					// NotSupportedException.
					_enumerator.Reset();
				}
			}
		}

		/// <summary>
		/// This is a read-only, live view of the visible values, built the same way as
		/// KeyCollection.
		/// </summary>
		[Category("Settings")]
		[Description("The collection of parameter values in a HtmlParameterDictionary.")]
		public sealed class ValueCollection : ICollection, IEnumerable<HtmlParameter>, IEnumerable, ICollection<HtmlParameter>
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private HtmlParameterDictionary _dictionary;

			[Category("Settings")]
			[Description("Initializes a new instance that reflects the values in the specified HtmlParameterDictionary.")]
			public ValueCollection(HtmlParameterDictionary dictionary)
			{
				_dictionary = dictionary;
			}

			[Category("Settings")]
			[Description("Gets the number of elements contained.")]
			public int Count
			{
				get { return (_dictionary.Count); }
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			bool ICollection<HtmlParameter>.IsReadOnly
			{
				get { return (true); }
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			bool ICollection.IsSynchronized
			{
				get { return (false); }
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			object ICollection.SyncRoot
			{
				get { return (((ICollection)_dictionary).SyncRoot); }
			}

			bool ICollection<HtmlParameter>.Contains(HtmlParameter item)
			{
				// Delegates to the parent's linear ContainsValue scan, which uses Equals and skips
				// tombstones.
				return (_dictionary.ContainsValue(item));
			}

			void ICollection<HtmlParameter>.Clear()
			{
				throw new NotSupportedException();
			}

			void ICollection<HtmlParameter>.Add(HtmlParameter item)
			{
				throw new NotSupportedException();
			}

			bool ICollection<HtmlParameter>.Remove(HtmlParameter item)
			{
				throw new NotSupportedException();
			}

			[Category("Settings")]
			[Description("Copies the HtmlParameterDictionary.ValueCollection elements to an existing one-dimensional Array, starting at the specified array index.")]
			public void CopyTo(HtmlParameter[] array, int arrayIndex)
			{
				if(array == null) {
					throw new ArgumentNullException(nameof(array));
				}

				if(arrayIndex < 0 || arrayIndex > array.Length) {
					throw new ArgumentOutOfRangeException(nameof(arrayIndex));
				}

				if(arrayIndex + _dictionary.Count > array.Length) {
					throw new ArgumentException(null);
				}

				if(_dictionary.Count <= 0) {
					return;
				}

				// Values are written in the inner dictionary's value order, skipping tombstones.
				foreach(Capsule capsule in _dictionary._dictionary.Values) {
					if(capsule.State != CapsuleState.Ignored) {
						array[arrayIndex] = capsule.Value;
						arrayIndex++;
					}
				}
			}

			void ICollection.CopyTo(Array array, int index)
			{
				if(array == null) {
					throw new ArgumentNullException(nameof(array));
				}

				if(index < 0 || index > array.Length) {
					throw new ArgumentOutOfRangeException(nameof(index));
				}

				if(index + _dictionary.Count > array.Length) {
					throw new ArgumentException(null);
				}

				if(_dictionary.Count <= 0) {
					return;
				}

				foreach(Capsule capsule in _dictionary._dictionary.Values) {
					if(capsule.State != CapsuleState.Ignored) {
						array.SetValue(capsule.Value, index);
						index++;
					}
				}
			}

			[Category("Settings")]
			[Description("Returns an enumerator that iterates through the HtmlParameterDictionary.ValueCollection.")]
			public Enumerator GetEnumerator()
			{
				return new Enumerator(IntAdaptor(_dictionary._dictionary));
			}

			/// <summary>
			/// Yields each visible capsule's Value, in the same order the key view yields names, as
			/// long as no entries are added or deleted in between.
			/// </summary>
			static IEnumerator<HtmlParameter> IntAdaptor(Dictionary<string, Capsule> dictionary)
			{
				foreach(Capsule capsule in dictionary.Values) {
					if(capsule.State != CapsuleState.Ignored) {
						yield return capsule.Value;
					}
				}
			}

			IEnumerator<HtmlParameter> IEnumerable<HtmlParameter>.GetEnumerator()
			{
				return (this.GetEnumerator());
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return (this.GetEnumerator());
			}

			[StructLayout(LayoutKind.Auto)]
			[Category("Settings")]
			[Description("Enumerates the elements of a HtmlParameterDictionary.ValueCollection.")]
			public struct Enumerator : IEnumerator<HtmlParameter>, IEnumerator, IDisposable
			{
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				private IEnumerator<HtmlParameter> _enumerator;

				internal Enumerator(IEnumerator<HtmlParameter> enumerator)
				{
					_enumerator = enumerator;
				}

				[Category("Settings")]
				[Description("Releases all resources used by the HtmlParameterDictionary.ValueCollection.Enumerator.")]
				public void Dispose()
				{
					_enumerator.Dispose();
				}

				[Category("Settings")]
				[Description("Gets the element at the current position of the enumerator.")]
				public HtmlParameter Current
				{
					get { return (_enumerator.Current); }
				}

				[Category("Settings")]
				[Description("Advances the enumerator to the next element of the HtmlParameterDictionary.ValueCollection.")]
				public bool MoveNext()
				{
					return (_enumerator.MoveNext());
				}

				object IEnumerator.Current
				{
					get { return (_enumerator.Current); }
				}

				void IEnumerator.Reset()
				{
					// The wrapped iterator comes from a yield method, so Reset throws
					// NotSupportedException.
					_enumerator.Reset();
				}
			}
		}
	}
}
