/*
 * Keeps HTML parameters keyed by name and records, for each entry, whether it is unchanged, added,
 * modified or removed compared with a native list it may have been loaded from. The internal
 * constructor reads records from that list, collapses repeated names and keeps removed records as
 * tombstones. Public edits then move entries between states, and mDictionaryRemoved counts the
 * tombstones so that Count and every lookup, copy and enumeration hide them. GetModifications
 * turns the tracked state into a sorted array of source indices to drop and an array of records to
 * write back. The key and value collections and all enumerators are live views over the same inner
 * dictionary.
 */
namespace WebAlvetor.MineVio8
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
	using System.ComponentModel;
	using WebAlvetor.MineVio14.Internal;

	/// <include file='Api.xdoc' path='api/file[@name="HtmlParameterDictionary.cs"]/class[@name="HtmlParameterDictionary"]/docs/*' />
	[Category("Settings")]
	[Description("The collection of HTML parameter names and values.")]
	public sealed partial class HtmlParameterDictionary : IDictionary<string, HtmlParameter>, IDictionary
	{
		/// <summary>
		/// Source indices of records hidden by a later record with the same name. The list is
		/// created lazily, only the native-list constructor fills it, and GetModifications merges
		/// it into the remove array.
		/// </summary>
		private List<int> mRemoveList;
		/// <summary>
		/// Holds every name still known, including tombstones in Removed state that keep their
		/// source index. Because of this, a name that is removed and then set again is revived in
		/// place and not added a second time.
		/// </summary>
		private Dictionary<string, ParameterEntry> mDictionary;
		/// <summary>
		/// Number of entries in mDictionary that are currently in Removed state. Count subtracts
		/// it, so every change into or out of Removed has to adjust it by exactly one.
		/// </summary>
		private int mDictionaryRemoved;
		/// <summary>
		/// Created on first access of Keys or Values and reused afterwards; neither view holds a
		/// snapshot of the data.
		/// </summary>
		private KeyCollection mKeys;
		private ValueCollection mValues;

		/// <include file='Api.xdoc' path='api/file[@name="HtmlParameterDictionary.cs"]/class[@name="HtmlParameterDictionary"]/constructor[@name="default"]/*' />
		[Category("Settings")]
		[Description("Initializes a new instance that is empty, has the default initial capacity, and uses the default equality comparer for the key type.")]
		public HtmlParameterDictionary()
		{
			mDictionary = new Dictionary<string, ParameterEntry>();
		}

		/// <include file='Api.xdoc' path='api/file[@name="HtmlParameterDictionary.cs"]/class[@name="HtmlParameterDictionary"]/constructor[@name="int"]/*' />
		[Category("Settings")]
		[Description("Initializes a new instance that is empty, has the specified initial capacity, and uses the default equality comparer for the key type.")]
		public HtmlParameterDictionary(int capacity)
		{
			mDictionary = new Dictionary<string, ParameterEntry>(capacity);
		}

		/// <include file='Api.xdoc' path='api/file[@name="HtmlParameterDictionary.cs"]/class[@name="HtmlParameterDictionary"]/constructor[@name="IEqualityComparerOfHtmlParameterDictionary"]/*' />
		[Category("Settings")]
		[Description("Initializes a new instance that is empty, has the default initial capacity, and uses the specified IEqualityComparer.")]
		public HtmlParameterDictionary(IEqualityComparer<string> comparer)
		{
			mDictionary = new Dictionary<string, ParameterEntry>(comparer);
		}

		/// <include file='Api.xdoc' path='api/file[@name="HtmlParameterDictionary.cs"]/class[@name="HtmlParameterDictionary"]/constructor[@name="IntInt"]/*' />
		[Category("Settings")]
		[Description("Initializes a new empty instance that has the specified initial capacity, and uses the specified IEqualityComparer.")]
		public HtmlParameterDictionary(int capacity, IEqualityComparer<string> comparer)
		{
			mDictionary = new Dictionary<string, ParameterEntry>(capacity, comparer);
		}

		/// <include file='Api.xdoc' path='api/file[@name="HtmlParameterDictionary.cs"]/class[@name="HtmlParameterDictionary"]/constructor[@name="IDictionaryOfHtmlParameterDictionary"]/*' />
		[Category("Settings")]
		[Description("Initializes a new instance that contains elements copied from the specified IDictionary and uses the default equality comparer for the key type.")]
		public HtmlParameterDictionary(IDictionary<string, HtmlParameter> dictionary)
			: this(dictionary, EqualityComparer<string>.Default)
		{
		}

		/// <include file='Api.xdoc' path='api/file[@name="HtmlParameterDictionary.cs"]/class[@name="HtmlParameterDictionary"]/constructor[@name="IDictionaryOfHtmlParameterDictionaryIEqualityComparerOfHtmlParameterDictionary"]/*' />
		[Category("Settings")]
		[Description("Initializes a new instance that contains elements copied from the specified IDictionary and uses the specified IEqualityComparer.")]
		public HtmlParameterDictionary(IDictionary<string, HtmlParameter> dictionary, IEqualityComparer<string> comparer)
		{
			if (dictionary == null)
				throw new ArgumentNullException("dictionary");
			// Copies through Add, so each item becomes an Added entry with index -1. Two keys that
			// the comparer treats as equal make Add throw ArgumentException.
			mDictionary = new Dictionary<string, ParameterEntry>(dictionary.Count, comparer);
			foreach (KeyValuePair<string, HtmlParameter> item in dictionary)
				this.Add(item.Key, item.Value);
		}

		/// <summary>
		/// Loads count records from the native list, reading record i through
		/// HtmlParameterStruct.FromSourcePtr with the given record size. Names compare ordinally
		/// and ignore case unless caseSensitive is set. When a name repeats, the later record wins:
		/// the earlier entry's index is queued in mRemoveList and the same entry object is updated.
		/// </summary>
		internal  HtmlParameterDictionary(int size, IntPtr list, int count, bool caseSensitive)
		{
            mDictionary = new Dictionary<string, ParameterEntry>(caseSensitive ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase);
			// Example: live a at 0, removed b at 1, live a at 2. The first a is stored; b becomes
			// a tombstone at 1, so the removed count is 1. The second a queues the first a's index
			// and updates that entry, leaving two inner entries and a Count of 1.
			for (int i = 0; i < count; i++)
			{
				HtmlParameterStruct parameter = HtmlParameterStruct.FromSourcePtr(size, list, i);
				ParameterEntry inner;
				if (!mDictionary.TryGetValue(parameter.Name, out inner))
				{
					// A live record keeps the state and index it carries. A removed one becomes a
					// tombstone that holds position i and is counted in mDictionaryRemoved.
					if ((int)parameter.State != (int)ParameterState.Removed)
						mDictionary[parameter.Name] = new ParameterEntry(parameter);
					else
					{
						mDictionary[parameter.Name] = new ParameterEntry(i);
						mDictionaryRemoved++;
					}
				}
				else
				{
					if (mRemoveList == null)
						mRemoveList= new List<int>();
					// If the hidden entry was a tombstone, its count is undone first. This way the
					// counter reflects only the entry's final state after the update below.
					mRemoveList.Add(inner.mIndex);
					if ((int)inner.mState == (int)ParameterState.Removed)
						mDictionaryRemoved--;
					// The reused entry is then given the later record through set, or turned back
					// into a tombstone at position i, which adds it to the count again.
					if ((int)parameter.State != (int)ParameterState.Removed)
						inner.set(parameter);
					else
					{
						inner.set(i);
						mDictionaryRemoved++;
					}
				}
			}
		}

        /// <summary>
        /// Reports pending changes. outRemoveList gets source indices to delete in ascending order,
        /// and outModifyList gets one record for each Added or Modified entry. Either output is
        /// null when there is nothing of that kind.
        /// </summary>
        internal void GetModifications(out int[] outRemoveList, out HtmlParameterStruct[] outModifyList)
        {
		    // The remove array is sized to fit every tombstone plus every hidden duplicate.
		    // Duplicate indices fill its front, removeIndex starts just after them, and tombstone
		    // indices are appended during the scan below.
		    int removeCount = mDictionaryRemoved;
		    int removeIndex = 0;
		    if (mRemoveList != null)
		    {
			    removeIndex = mRemoveList.Count;
			    removeCount += mRemoveList.Count;
		    }

		    int[] removeList = null;
		    if (removeCount > 0)
		    {
			    removeList = new int[removeCount];
			    if (mRemoveList != null)
				    mRemoveList.CopyTo(removeList);
		    }

            List<HtmlParameterStruct> modifyList = null;
		    // Unmodified entries are skipped. Added and Modified entries are rebuilt as records
		    // through toPara together with their key.
		    foreach (KeyValuePair<string, ParameterEntry> item in mDictionary)
		    {
			    if ((int)item.Value.mState == (int)ParameterState.Removed)
			    {
				    // Writing here relies on mDictionaryRemoved matching the number of Removed
				    // entries, because that count sized the array.
				    removeList[removeIndex] = item.Value.mIndex;
				    removeIndex++;
			    }
			    else if ((int)item.Value.mState != (int)ParameterState.Unmodified)
			    {
				    if (modifyList== null)
					    modifyList= new List<HtmlParameterStruct>();
				    modifyList.Add(item.Value.toPara(item.Key));
			    }
		    }

		    // Sorting merges duplicate and tombstone indices into one ascending sequence. For
		    // example, duplicates [4] plus tombstones 7 and 1 give [1, 4, 7].
		    if (removeList != null)
			    Array.Sort(removeList);
		    outRemoveList = removeList;
		    outModifyList = modifyList == null ? null : modifyList.ToArray();
        }

		/// <include file='Api.xdoc' path='api/file[@name="HtmlParameterDictionary.cs"]/class[@name="HtmlParameterDictionary"]/property[@name="Comparer"]/*' />
		[Category("Settings")]
		[Description("Gets the IEqualityComparer that is used to determine equality of keys for the dictionary.")]
		public IEqualityComparer<string> Comparer
		{
			get { return mDictionary.Comparer; }
		}

		/// <include file='Api.xdoc' path='api/file[@name="HtmlParameterDictionary.cs"]/class[@name="HtmlParameterDictionary"]/property[@name="Keys"]/*' />
		[Category("Settings")]
		[Description("Gets a collection containing the keys.")]
		public KeyCollection Keys
		{
			get
			{
				if (mKeys == null)
					mKeys = new KeyCollection(this);
				return mKeys;
			}
		}

		/// <include file='Api.xdoc' path='api/file[@name="HtmlParameterDictionary.cs"]/class[@name="HtmlParameterDictionary"]/property[@name="Values"]/*' />
		[Category("Settings")]
		[Description("Gets a collection containing the values.")]
		public ValueCollection Values
		{
			get
			{
				if (mValues == null)
					mValues = new ValueCollection(this);
				return mValues;
			}
		}

		/// <include file='Api.xdoc' path='api/file[@name="HtmlParameterDictionary.cs"]/class[@name="HtmlParameterDictionary"]/method[@name="ContainsValue"]/*' />
		[Category("Settings")]
		[Description("Determines whether the HtmlParameterDictionary contains a specific value.")]
		public bool ContainsValue(HtmlParameter value)
		{
			// Linear scan using value.Equals over the inner entries. Tombstones are skipped, since
			// Remove resets their stored value to default.
			if (Count <= 0)
				return false;
			foreach (ParameterEntry itor in mDictionary.Values)
			{
				if ((int)itor.mState != (int)ParameterState.Removed && value.Equals(itor.mPara))
					return true;
			}
			return false;
		}

		ICollection<string> IDictionary<string, HtmlParameter>.Keys
		{
			get { return this.Keys; }
		}

		ICollection<HtmlParameter> IDictionary<string, HtmlParameter>.Values
		{
			get { return this.Values; }
		}

		/// <include file='Api.xdoc' path='api/file[@name="HtmlParameterDictionary.cs"]/class[@name="HtmlParameterDictionary"]/property[@name="this"]/*' />
		[Category("Settings")]
		[Description("Gets or sets the value associated with the specified key.")]
		public HtmlParameter this[string key]
		{
			get
			{
				// With nothing live, a null key is rejected explicitly so it still raises
				// ArgumentNullException, as the inner lookup does when entries exist.
				if (Count <= 0)
				{
					if (key == null)
						throw new ArgumentNullException("key");
					throw new KeyNotFoundException();
				}
				ParameterEntry itor;
				if (!mDictionary.TryGetValue(key, out itor))
					throw new KeyNotFoundException();
				// A tombstone is reported exactly like a name that was never present.
				if ((int)itor.mState == (int)ParameterState.Removed)
					throw new KeyNotFoundException();
				return itor.mPara;
			}
			set
			{
				// For an unknown name, a new Added entry with index -1 is stored. For a known name
				// the value is replaced and the state moves on: a tombstone is revived as Added
				// and leaves the removed count, Unmodified becomes Modified, and Added or Modified
				// stay as they are.
				ParameterEntry itor;
				if (!mDictionary.TryGetValue(key, out itor))
				{
					mDictionary[key] = new ParameterEntry(value);
					return;
				}
				itor.mPara = value;
				if ((int)itor.mState == (int)ParameterState.Removed)
				{
					itor.mState = ParameterState.Added;
					mDictionaryRemoved--;
				}
				else if ((int)itor.mState != (int)ParameterState.Added)
					itor.mState= ParameterState.Modified;
			}
		}

		/// <include file='Api.xdoc' path='api/file[@name="HtmlParameterDictionary.cs"]/class[@name="HtmlParameterDictionary"]/method[@name="ContainsKey"]/*' />
		[Category("Settings")]
		[Description("Determines whether the HtmlParameterDictionary contains the specified key.")]
		public bool ContainsKey(string key)
		{
			// Only live entries count. When nothing is live the method answers false without a
			// lookup, so a null key does not throw in that case.
			if (Count <= 0)
				return false;
			ParameterEntry itor;
			if (!mDictionary.TryGetValue(key, out itor))
				return false;
			return !((int)itor.mState == (int)ParameterState.Removed);
		}

		/// <include file='Api.xdoc' path='api/file[@name="HtmlParameterDictionary.cs"]/class[@name="HtmlParameterDictionary"]/method[@name="TryGetValue"]/*' />
		[Category("Settings")]
		[Description("Gets the value associated with the specified key.")]
		public bool TryGetValue(string key, out HtmlParameter value)
		{
			// Every miss, including a tombstone, sets value to default and returns false.
			if (Count <= 0)
			{
				value = default;
				return false;
			}
			ParameterEntry itor;
			if (!mDictionary.TryGetValue(key, out itor))
			{
				value = default;
				return false;
			}
			if ((int)itor.mState == (int)ParameterState.Removed)
			{
				value = default;
				return false;
			}
			value = itor.mPara;
			return true;
		}

		/// <include file='Api.xdoc' path='api/file[@name="HtmlParameterDictionary.cs"]/class[@name="HtmlParameterDictionary"]/method[@name="Add"]/*' />
		[Category("Settings")]
		[Description("Adds the specified key and value to the dictionary.")]
		public void Add(string key, HtmlParameter value)
		{
			// Tests the raw inner count rather than Count. When only tombstones exist, Count is 0
			// but the lookup is still needed, so a removed name is revived and not passed to the
			// inner Add, which would throw.
			if (mDictionary.Count <= 0)
			{
				mDictionary.Add(key, new ParameterEntry(value));
				return;
			}
			ParameterEntry itor;
			if (!mDictionary.TryGetValue(key, out itor))
				mDictionary.Add(key, new ParameterEntry(value));
			else
			{
				// A live entry with this name is a duplicate and throws. A tombstone is reused: it
				// keeps its source index, becomes Added and leaves the removed count.
				if ((int)itor.mState != (int)ParameterState.Removed)
					throw new ArgumentException("", "key");
				itor.mState = ParameterState.Added;
				itor.mPara = value;
				mDictionaryRemoved--;
			}
		}

		/// <include file='Api.xdoc' path='api/file[@name="HtmlParameterDictionary.cs"]/class[@name="HtmlParameterDictionary"]/method[@name="Remove"]/*' />
		[Category("Settings")]
		[Description("Removes the value with the specified key.")]
		public bool Remove(string key)
		{
			if (Count <= 0)
				return false;
			ParameterEntry itor;
			if (!mDictionary.TryGetValue(key, out itor))
				return false;
			if ((int)itor.mState == (int)ParameterState.Removed)
				return false;
			// A negative index marks an entry that never came from the source list, so it is
			// deleted outright. A source entry becomes a tombstone with its value reset, so that
			// GetModifications can still report its index.
			if (itor.mIndex < 0)
				return mDictionary.Remove(key);
			itor.mState = ParameterState.Removed;
			itor.mPara = default;
			mDictionaryRemoved++;
			return true;
		}

		/// <include file='Api.xdoc' path='api/file[@name="HtmlParameterDictionary.cs"]/class[@name="HtmlParameterDictionary"]/property[@name="Count"]/*' />
		[Category("Settings")]
		[Description("Gets the number of key/value pairs contained.")]
		public int Count
		{
			get
			{
				// Example: 5 inner entries, 2 of them tombstones, give a Count of 3.
				return mDictionary.Count - mDictionaryRemoved;
			}
		}

		bool ICollection<KeyValuePair<string, HtmlParameter>>.IsReadOnly
		{
			get { return false; }
		}

		/// <summary>
		/// Matches only when the key is live and its stored value Equals the pair's value.
		/// </summary>
		bool ICollection<KeyValuePair<string, HtmlParameter>>.Contains(KeyValuePair<string, HtmlParameter> item)
		{
			if (Count <= 0)
				return false;
			ParameterEntry itor;
			if (!mDictionary.TryGetValue(item.Key, out itor))
				return false;
			if ((int)itor.mState == (int)ParameterState.Removed)
				return false;
			return item.Value.Equals(itor.mPara);
		}

		void ICollection<KeyValuePair<string, HtmlParameter>>.Add(KeyValuePair<string, HtmlParameter> item)
		{
			Add(item.Key, item.Value);
		}

		/// <include file='Api.xdoc' path='api/file[@name="HtmlParameterDictionary.cs"]/class[@name="HtmlParameterDictionary"]/method[@name="Clear"]/*' />
		[Category("Settings")]
		[Description("Removes all keys and values.")]
		public void Clear()
		{
			// Tombstones are left as they are. Live local entries (index below 0) are collected
			// for deletion, and live source entries are turned into tombstones in place.
			if (Count <= 0)
				return;

			int i = 0;
			string[] keys = null;

			// Changing an entry's fields inside the loop does not alter the inner dictionary,
			// because entries are objects. Deletions wait until after the loop so that the
			// enumeration is not disturbed.
			foreach (KeyValuePair<string, ParameterEntry> kvp in mDictionary)
			{
				if ((int)kvp.Value.mState != (int)ParameterState.Removed)
				{
					if (kvp.Value.mIndex < 0)
					{
						if (keys == null)
							keys = new string[Count];
						keys[i] = kvp.Key;
						i++;
					}
					else
					{
						kvp.Value.mState = ParameterState.Removed;
						mDictionaryRemoved++;
					}
				}

			}

			// Only the first i slots were filled; this pass also removes the entries from the
			// inner dictionary completely.
			for (int j = 0; j < i; j++)
				mDictionary.Remove(keys[j]);
		}

		/// <summary>
		/// Works like Remove(key), but only when the stored value Equals the pair's value.
		/// </summary>
		bool ICollection<KeyValuePair<string, HtmlParameter>>.Remove(KeyValuePair<string, HtmlParameter> item)
		{
			if (Count <= 0)
				return false;
			ParameterEntry itor;
			if (!mDictionary.TryGetValue(item.Key, out itor))
				return false;
			if ((int)itor.mState == (int)ParameterState.Removed)
				return false;
			if (!item.Value.Equals(itor.mPara))
				return false;
			if (itor.mIndex < 0)
				return mDictionary.Remove(item.Key);
			itor.mState = ParameterState.Removed;
			itor.mPara = default;
			mDictionaryRemoved++;
			return true;
		}

		void ICollection<KeyValuePair<string, HtmlParameter>>.CopyTo(KeyValuePair<string, HtmlParameter>[] array, int arrayIndex)
		{
			if (array == null)
				throw new ArgumentNullException("array");
			if (arrayIndex < 0 || arrayIndex > array.Length)
				throw new ArgumentOutOfRangeException("arrayIndex");
			// Space is checked against the number of live entries. Tombstones are skipped while
			// copying, so exactly Count slots are written starting at arrayIndex.
			if (arrayIndex + Count > array.Length)
				throw new ArgumentException("Array is too small.");
			if (Count <= 0)
				return;
			foreach (KeyValuePair<string, ParameterEntry> kvp in mDictionary)
			{
				if ((int)kvp.Value.mState != (int)ParameterState.Removed)
				{
					array[arrayIndex] = new KeyValuePair<string, HtmlParameter>(kvp.Key, kvp.Value.mPara);
					arrayIndex++;
				}
			}
		}

		bool IDictionary.IsFixedSize
		{
			get { return false; }
		}

		bool IDictionary.IsReadOnly
		{
			get { return false; }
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
				// Unlike the typed indexer, this returns null for a non-string key or a missing or
				// removed name. Only a null key throws.
				string skey = key as string;
				if (skey == null)
				{
					if (key == null)
						throw new ArgumentNullException("key");
					return null;
				}
				ParameterEntry itor;
				if (!mDictionary.TryGetValue(skey, out itor))
					return null;
				if ((int)itor.mState == (int)ParameterState.Removed)
					return null;
				return itor.mPara;
			}
			set
			{
				// Rejects a non-string key, or a value that is not an HtmlParameter (null
				// included), with ArgumentException. It then delegates to the typed indexer, which
				// applies the state changes.
				string skey = key as string;
				if (skey == null)
				{
					if (key == null)
						throw new ArgumentNullException("key");
					throw new ArgumentException();
				}
				if (!(value is HtmlParameter))
					throw new ArgumentException();
				this[skey] = (HtmlParameter)value;
			}
		}

		bool IDictionary.Contains(object key)
		{
			string skey = key as string;
			if (skey == null)
			{
				if (key == null)
					throw new ArgumentNullException("key");
				// A non-string key can never match, so the answer is false without a lookup.
				return false;
			}
			return this.ContainsKey(skey);
		}
		
		void IDictionary.Add(object key, object value)
		{
			string skey = key as string;
			if (skey == null)
			{
				if (key == null)
					throw new ArgumentNullException("key");
				// A non-string key or a value of another type throws before anything is stored.
				throw new ArgumentException();
			}
			if (!(value is HtmlParameter))
				throw new ArgumentException();
			Add(skey, (HtmlParameter)value);
		}

		void IDictionary.Remove(object key)
		{
			string skey = key as string;
			if (skey == null)
			{
				if (key == null)
					throw new ArgumentNullException("key");
				// A non-string key is ignored silently, and the bool result of Remove is
				// discarded.
				return;
			}
			Remove(skey);
		}

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		object ICollection.SyncRoot
		{
			// The key and value collections return this same object, so locking any of the three
			// shares one lock.
			get { return this; }
		}
		
		void ICollection.CopyTo(Array array, int index)
		{
			if (array == null)
				throw new ArgumentNullException("array");
			if (index < 0 || index > array.Length)
				throw new ArgumentOutOfRangeException("index");
			if (index + Count > array.Length)
				throw new ArgumentException("Array is too small.");
			// Unlike the generic CopyTo, this tests the raw inner count. With only tombstones
			// present, the loop simply writes nothing.
			if (mDictionary.Count <= 0)
				return;
			foreach (KeyValuePair<string, ParameterEntry> kvp in mDictionary)
			{
				if ((int)kvp.Value.mState != (int)ParameterState.Removed)
				{
					// Array.SetValue throws if the array's element type cannot hold a
					// KeyValuePair.
					array.SetValue(new KeyValuePair<string, HtmlParameter>(kvp.Key, kvp.Value.mPara), index);
					index++;
				}
			}
		}

		/// <include file='Api.xdoc' path='api/file[@name="HtmlParameterDictionary.cs"]/class[@name="HtmlParameterDictionary"]/method[@name="GetEnumerator"]/*' />
		[Category("Settings")]
		[Description("Returns an enumerator that iterates through the HtmlParameterDictionary.")]
		public Enumerator GetEnumerator()
		{
			// Wraps a lazy iterator over the inner dictionary that skips tombstones. Nothing is
			// copied, so entries are read as the enumeration advances.
			return new Enumerator(getEnumerable(this.mDictionary));
		}

		System.Collections.Generic.IEnumerator<KeyValuePair<string, HtmlParameter>> IEnumerable<KeyValuePair<string, HtmlParameter>>.GetEnumerator()
		{
			// Casting the struct to the interface boxes it; the boxed copy still drives the same
			// iterator.
			return (IEnumerator<KeyValuePair<string, HtmlParameter>>)this.GetEnumerator();
		}

		System.Collections.IEnumerator IEnumerable.GetEnumerator()
		{
			return (IEnumerator)this.GetEnumerator();
		}

		IDictionaryEnumerator IDictionary.GetEnumerator()
		{
			return (IDictionaryEnumerator)this.GetEnumerator();
		}

		/// <summary>
		/// Runs only as MoveNext is called and yields a new pair for each entry that is not
		/// Removed.
		/// </summary>
		private static System.Collections.Generic.IEnumerator<KeyValuePair<string, HtmlParameter>> getEnumerable(Dictionary<string, ParameterEntry> dict)
		{
			foreach (KeyValuePair<string, ParameterEntry> kvp in dict)
			{
				if ((int)kvp.Value.mState != (int)ParameterState.Removed)
					yield return new KeyValuePair<string, HtmlParameter>(kvp.Key, kvp.Value.mPara);
			}
			yield break;
		}

        private sealed partial class ParameterEntry
		{
			/// <summary>
			/// State relative to the source list. It is compared as an int with, and cast from, the
			/// source record states.
			/// </summary>
			public ParameterState mState;
			/// <summary>
			/// Position in the native source list, or -1 for entries created through the public
			/// API. Remove and Clear delete entries with a negative index outright instead of
			/// keeping a tombstone.
			/// </summary>
			public int mIndex;
			/// <summary>
			/// The parameter exposed to callers; Remove resets it to default when the entry becomes
			/// a tombstone.
			/// </summary>
			public HtmlParameter mPara;

			/// <summary>
			/// Tombstone for a source record that already arrives removed; mPara keeps its default
			/// value.
			/// </summary>
			public ParameterEntry(int index)
			{
				mState = ParameterState.Removed;
				mIndex = index;
			}

			/// <summary>
			/// Entry loaded from a source record. It keeps that record's state number and index and
			/// wraps the record in a new HtmlParameter.
			/// </summary>
			public ParameterEntry(HtmlParameterStruct para)
			{
				mState = (ParameterState)para.State;
				mIndex = para.Index;
				mPara = new HtmlParameter(para);
			}

			/// <summary>
			/// Entry created through the public API: Added state with index -1, which marks it as
			/// local.
			/// </summary>
			public ParameterEntry(HtmlParameter para)
			{
				mState = ParameterState.Added;
				mIndex = -1;
				mPara = para;
			}
		}

		/// <summary>
		/// The numbers matter. They are compared as ints with, and cast from, the source record
		/// states, so they must keep matching that numbering.
		/// </summary>
		private enum ParameterState
		{
			Unmodified = 0,
			Removed = 1,
			Added = 2,
			Modified = 3
		}

		/// <include file='Api.xdoc' path='api/file[@name="HtmlParameterDictionary.cs"]/class[@name="HtmlParameterDictionary.Enumerator"]/docs/*' />
		[Category("Settings")]
		[Description("Enumerates the elements of a HtmlParameterDictionary.")]
		public struct Enumerator : IEnumerator<KeyValuePair<string, HtmlParameter>>, IDictionaryEnumerator
		{
			private IEnumerator<KeyValuePair<string, HtmlParameter>> mSource;

			internal Enumerator(IEnumerator<KeyValuePair<string, HtmlParameter>> enumerator)
			{
				mSource = enumerator;
			}

			/// <include file='Api.xdoc' path='api/file[@name="HtmlParameterDictionary.cs"]/class[@name="HtmlParameterDictionary.Enumerator"]/method[@name="Dispose"]/*' />
			[Category("Settings")]
			[Description("Releases all resources used by the HtmlParameterDictionary.Enumerator.")]
			public void Dispose()
			{
				mSource.Dispose();
			}

			/// <include file='Api.xdoc' path='api/file[@name="HtmlParameterDictionary.cs"]/class[@name="HtmlParameterDictionary.Enumerator"]/property[@name="Current"]/*' />
			[Category("Settings")]
			[Description("Gets the element at the current position of the enumerator.")]
			public KeyValuePair<string, HtmlParameter> Current
			{
				get { return mSource.Current; }
			}

			/// <include file='Api.xdoc' path='api/file[@name="HtmlParameterDictionary.cs"]/class[@name="HtmlParameterDictionary.Enumerator"]/method[@name="MoveNext"]/*' />
			[Category("Settings")]
			[Description("Advances the enumerator to the next element of the HtmlParameterDictionary.")]
			public bool MoveNext()
			{
				return mSource.MoveNext();
			}
			
			object IEnumerator.Current
			{
				get 
				{
					// Non-generic enumeration yields boxed DictionaryEntry values built from the
					// current pair, which is the form IDictionaryEnumerator users expect.
					KeyValuePair<string, HtmlParameter> kvp = mSource.Current;
					return new DictionaryEntry(kvp.Key, kvp.Value);  
				}
			}

			DictionaryEntry IDictionaryEnumerator.Entry
			{
				get
				{
					KeyValuePair<string, HtmlParameter> kvp = mSource.Current;
					return new DictionaryEntry(kvp.Key, kvp.Value);
				}
			}

			/// <summary>
			/// Forwards to an iterator written with yield, and such iterators throw
			/// NotSupportedException from Reset.
			/// </summary>
			void IEnumerator.Reset()
			{
				mSource.Reset();
			}
			
			object IDictionaryEnumerator.Key
			{
				get
				{
					return mSource.Current.Key;
				}
			}

			object IDictionaryEnumerator.Value
			{
				get
				{
					return mSource.Current.Value;
				}
			}
		}

		/// <include file='Api.xdoc' path='api/file[@name="HtmlParameterDictionary.cs"]/class[@name="HtmlParameterDictionary.KeyCollection"]/docs/*' />
		[Category("Settings")]
		[Description("The collection of parameter names in a HtmlParameterDictionary.")]
		public sealed class KeyCollection : ICollection<string>, ICollection
		{
			/// <summary>
			/// Owning dictionary. Count, Contains, CopyTo and enumeration all read it at call time,
			/// so the view always shows the current live keys.
			/// </summary>
			private HtmlParameterDictionary mDictionary;

			/// <include file='Api.xdoc' path='api/file[@name="HtmlParameterDictionary.cs"]/class[@name="HtmlParameterDictionary.KeyCollection"]/constructor[@name="HtmlParameterDictionary"]/*' />
			[Category("Settings")]
			[Description("Initializes a new instance that reflects the keys in the specified HtmlParameterDictionary.")]
			public KeyCollection(HtmlParameterDictionary dictionary)
			{
				mDictionary = dictionary;
			}

			/// <include file='Api.xdoc' path='api/file[@name="HtmlParameterDictionary.cs"]/class[@name="HtmlParameterDictionary.KeyCollection"]/property[@name="Count"]/*' />
			[Category("Settings")]
			[Description("Gets the number of elements contained.")]
			public int Count
			{
				get
				{
					return mDictionary.Count;
				}
			}

			bool ICollection<string>.IsReadOnly
			{
				get 
				{ 
					// The view cannot be changed through this interface: Clear, Add and Remove
					// below throw NotSupportedException.
					return true; 
				}
			}

			bool ICollection.IsSynchronized
			{
				get { return false; }
			}

			object ICollection.SyncRoot
			{
				get { return ((ICollection)mDictionary).SyncRoot; }
			}

			bool ICollection<string>.Contains(string item)
			{
				// Uses ContainsKey, so it follows the owner's comparer and ignores tombstones.
				return mDictionary.ContainsKey(item);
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

			/// <include file='Api.xdoc' path='api/file[@name="HtmlParameterDictionary.cs"]/class[@name="HtmlParameterDictionary.KeyCollection"]/method[@name="CopyTo"]/*' />
			[Category("Settings")]
			[Description("Copies the HtmlParameterDictionary.KeyCollection elements to an existing one-dimensional Array, starting at the specified array index.")]
			public void CopyTo(string[] array, int arrayIndex)
			{
				if (array == null)
					throw new ArgumentNullException("array");
				if (arrayIndex < 0 || arrayIndex > array.Length)
					throw new ArgumentOutOfRangeException("arrayIndex");
				// Bounds use the live count. The loop reads the owner's inner dictionary directly
				// so it can skip tombstones.
				if (arrayIndex + mDictionary.Count > array.Length)
					throw new ArgumentException("Array is too small.");
				if (mDictionary.Count <= 0)
					return;
				foreach (KeyValuePair<string, ParameterEntry> kvp in mDictionary.mDictionary)
				{
					if ((int)kvp.Value.mState != (int)ParameterState.Removed)
					{
						array[arrayIndex] = kvp.Key;
						arrayIndex++;
					}
				}
			}

			void ICollection.CopyTo(Array array, int index)
			{
				if (array == null)
					throw new ArgumentNullException("array");
				if (index < 0 || index > array.Length)
					throw new ArgumentOutOfRangeException("index");
				if (index + mDictionary.Count > array.Length)
					throw new ArgumentException("Array is too small.");
				if (mDictionary.Count <= 0)
					return;
				// Array.SetValue throws if the array's element type cannot hold a string.
				foreach (KeyValuePair<string, ParameterEntry> kvp in mDictionary.mDictionary)
				{
					if ((int)kvp.Value.mState != (int)ParameterState.Removed)
					{
						array.SetValue(kvp.Key, index);
						index++;
					}
				}
			}

			/// <include file='Api.xdoc' path='api/file[@name="HtmlParameterDictionary.cs"]/class[@name="HtmlParameterDictionary.KeyCollection"]/method[@name="GetEnumerator"]/*' />
			[Category("Settings")]
			[Description("Returns an enumerator that iterates through the HtmlParameterDictionary.KeyCollection.")]
			public Enumerator GetEnumerator()
			{
				return new Enumerator(getEnumerable(mDictionary.mDictionary));
			}

			/// <summary>
			/// Lazy iterator over the keys of entries not in Removed state.
			/// </summary>
			private static System.Collections.Generic.IEnumerator<string> getEnumerable(Dictionary<string, ParameterEntry> dict)
			{
				foreach (KeyValuePair<string, ParameterEntry> kvp in dict)
				{
					if ((int)kvp.Value.mState != (int)ParameterState.Removed)
						yield return kvp.Key;
				}
				yield break;
			}

			System.Collections.Generic.IEnumerator<string> IEnumerable<string>.GetEnumerator()
			{
				// Boxes the struct enumerator; the iterator inside is shared.
				return (System.Collections.Generic.IEnumerator<string>)this.GetEnumerator();
			}

			System.Collections.IEnumerator IEnumerable.GetEnumerator()
			{
				return (System.Collections.IEnumerator)this.GetEnumerator();
			}
			
			/// <include file='Api.xdoc' path='api/file[@name="HtmlParameterDictionary.cs"]/class[@name="HtmlParameterDictionary.KeyCollection.Enumerator"]/docs/*' />
			[Category("Settings")]
			[Description("Enumerates the elements of a HtmlParameterDictionary.KeyCollection.")]
			public struct Enumerator : IEnumerator<string>
			{
				private IEnumerator<string> mSource;

				internal Enumerator(IEnumerator<string> enumerator)
				{
					mSource = enumerator;
				}

				/// <include file='Api.xdoc' path='api/file[@name="HtmlParameterDictionary.cs"]/class[@name="HtmlParameterDictionary.KeyCollection.Enumerator"]/method[@name="Dispose"]/*' />
				[Category("Settings")]
				[Description("Releases all resources used by the HtmlParameterDictionary.KeyCollection.Enumerator.")]
				public void Dispose()
				{
					mSource.Dispose();
				}

				/// <include file='Api.xdoc' path='api/file[@name="HtmlParameterDictionary.cs"]/class[@name="HtmlParameterDictionary.KeyCollection.Enumerator"]/property[@name="Current"]/*' />
				[Category("Settings")]
				[Description("Gets the element at the current position of the enumerator.")]
				public string Current
				{
					get 
					{
						return mSource.Current;
					}
				}

				/// <include file='Api.xdoc' path='api/file[@name="HtmlParameterDictionary.cs"]/class[@name="HtmlParameterDictionary.KeyCollection.Enumerator"]/method[@name="MoveNext"]/*' />
				[Category("Settings")]
				[Description("Advances the enumerator to the next element of the HtmlParameterDictionary.KeyCollection.")]
				public bool MoveNext()
				{
					return mSource.MoveNext();
				}

				object IEnumerator.Current
				{
					get
					{
						return mSource.Current;
					}
				}

				void IEnumerator.Reset()
				{
					// Reset throws NotSupportedException, since the source is an iterator written
					// with yield.
					mSource.Reset();
				}
			}
		}

		/// <include file='Api.xdoc' path='api/file[@name="HtmlParameterDictionary.cs"]/class[@name="HtmlParameterDictionary.ValueCollection"]/docs/*' />
		[Category("Settings")]
		[Description("The collection of parameter values in a HtmlParameterDictionary.")]
		public sealed class ValueCollection : ICollection<HtmlParameter>, ICollection
		{
			/// <summary>
			/// Owning dictionary, read at call time, so this view always shows the current live
			/// values.
			/// </summary>
			private HtmlParameterDictionary mDictionary;

			/// <include file='Api.xdoc' path='api/file[@name="HtmlParameterDictionary.cs"]/class[@name="HtmlParameterDictionary.ValueCollection"]/constructor[@name="HtmlParameterDictionary"]/*' />
			[Category("Settings")]
			[Description("Initializes a new instance that reflects the values in the specified HtmlParameterDictionary.")]
			public ValueCollection(HtmlParameterDictionary dictionary)
			{
				mDictionary = dictionary;
			}

			/// <include file='Api.xdoc' path='api/file[@name="HtmlParameterDictionary.cs"]/class[@name="HtmlParameterDictionary.ValueCollection"]/property[@name="Count"]/*' />
			[Category("Settings")]
			[Description("Gets the number of elements contained.")]
			public int Count
			{
				get
				{
					return mDictionary.Count;
				}
			}

			bool ICollection<HtmlParameter>.IsReadOnly
			{
				get
				{
					// The view cannot be changed through this interface: Clear, Add and Remove
					// below throw NotSupportedException.
					return true;
				}
			}

			bool ICollection.IsSynchronized
			{
				get { return false; }
			}

			object ICollection.SyncRoot
			{
				get { return ((ICollection)mDictionary).SyncRoot; }
			}

			bool ICollection<HtmlParameter>.Contains(HtmlParameter item)
			{
				// Linear search through ContainsValue, which skips tombstones.
				return mDictionary.ContainsValue(item);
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

			/// <include file='Api.xdoc' path='api/file[@name="HtmlParameterDictionary.cs"]/class[@name="HtmlParameterDictionary.ValueCollection"]/method[@name="CopyTo"]/*' />
			[Category("Settings")]
			[Description("Copies the HtmlParameterDictionary.ValueCollection elements to an existing one-dimensional Array, starting at the specified array index.")]
			public void CopyTo(HtmlParameter[] array, int arrayIndex)
			{
				if (array == null)
					throw new ArgumentNullException("array");
				if (arrayIndex < 0 || arrayIndex > array.Length)
					throw new ArgumentOutOfRangeException("arrayIndex");
				if (arrayIndex + mDictionary.Count > array.Length)
					throw new ArgumentException("Array is too small.");
				if (mDictionary.Count <= 0)
					return;
				// Walks the inner values in the same order that the key view walks the keys, so
				// keys and values copied separately line up by position.
				foreach (ParameterEntry itor in mDictionary.mDictionary.Values)
				{
					if ((int)itor.mState != (int)ParameterState.Removed)
					{
						array[arrayIndex] = itor.mPara;
						arrayIndex++;
					}
				}
			}

			void ICollection.CopyTo(Array array, int index)
			{
				if (array == null)
					throw new ArgumentNullException("array");
				if (index < 0 || index > array.Length)
					throw new ArgumentOutOfRangeException("index");
				if (index + mDictionary.Count > array.Length)
					throw new ArgumentException("Array is too small.");
				if (mDictionary.Count <= 0)
					return;
				foreach (ParameterEntry itor in mDictionary.mDictionary.Values)
				{
					if ((int)itor.mState != (int)ParameterState.Removed)
					{
						// Array.SetValue throws if the array's element type cannot hold an
						// HtmlParameter.
						array.SetValue(itor.mPara, index);
						index++;
					}
				}
			}

			/// <include file='Api.xdoc' path='api/file[@name="HtmlParameterDictionary.cs"]/class[@name="HtmlParameterDictionary.ValueCollection"]/method[@name="GetEnumerator"]/*' />
			[Category("Settings")]
			[Description("Returns an enumerator that iterates through the HtmlParameterDictionary.ValueCollection.")]
			public Enumerator GetEnumerator()
			{
				return new Enumerator(getEnumerable(mDictionary.mDictionary));
			}

			/// <summary>
			/// Lazy iterator over the stored values of entries not in Removed state.
			/// </summary>
			private static System.Collections.Generic.IEnumerator<HtmlParameter> getEnumerable(Dictionary<string, ParameterEntry> dict)
			{
				foreach (ParameterEntry itor in dict.Values)
				{
					if ((int)itor.mState != (int)ParameterState.Removed)
						yield return itor.mPara;
				}
				yield break;
			}

			System.Collections.Generic.IEnumerator<HtmlParameter> IEnumerable<HtmlParameter>.GetEnumerator()
			{
				// Boxes the struct enumerator; the iterator inside is shared.
				return (System.Collections.Generic.IEnumerator<HtmlParameter>)this.GetEnumerator();
			}

			System.Collections.IEnumerator IEnumerable.GetEnumerator()
			{
				return (System.Collections.IEnumerator)this.GetEnumerator();
			}
		
			/// <include file='Api.xdoc' path='api/file[@name="HtmlParameterDictionary.cs"]/class[@name="HtmlParameterDictionary.ValueCollection.Enumerator"]/docs/*' />
			[Category("Settings")]
			[Description("Enumerates the elements of a HtmlParameterDictionary.ValueCollection.")]
			public struct Enumerator : IEnumerator<HtmlParameter>
			{
				private IEnumerator<HtmlParameter> mSource;

				internal Enumerator(IEnumerator<HtmlParameter> enumerator)
				{
					mSource = enumerator;
				}

				/// <include file='Api.xdoc' path='api/file[@name="HtmlParameterDictionary.cs"]/class[@name="HtmlParameterDictionary.ValueCollection.Enumerator"]/method[@name="Dispose"]/*' />
				[Category("Settings")]
				[Description("Releases all resources used by the HtmlParameterDictionary.ValueCollection.Enumerator.")]
				public void Dispose()
				{
					mSource.Dispose();
				}

				/// <include file='Api.xdoc' path='api/file[@name="HtmlParameterDictionary.cs"]/class[@name="HtmlParameterDictionary.ValueCollection.Enumerator"]/property[@name="Current"]/*' />
				[Category("Settings")]
				[Description("Gets the element at the current position of the enumerator.")]
				public HtmlParameter Current
				{
					get
					{
						return mSource.Current;
					}
				}

				/// <include file='Api.xdoc' path='api/file[@name="HtmlParameterDictionary.cs"]/class[@name="HtmlParameterDictionary.ValueCollection.Enumerator"]/method[@name="MoveNext"]/*' />
				[Category("Settings")]
				[Description("Advances the enumerator to the next element of the HtmlParameterDictionary.ValueCollection.")]
				public bool MoveNext()
				{
					return mSource.MoveNext();
				}
				
				object IEnumerator.Current
				{
					get
					{
						return mSource.Current;
					}
				}

				void IEnumerator.Reset()
				{
					// Reset throws NotSupportedException, since the source is an iterator written
					// with yield.
					mSource.Reset();
				}
			}
		}
	}
}
