using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>Simple implementation of a generic, key-value cache.</summary>
	/// <typeparam name="TKey">Key type.</typeparam>
	/// <typeparam name="TVal">Value type.</typeparam>
	public class Cache<TKey, TVal>
	{
		#region Object Model

		/// <summary>
		/// Create a new <see cref="Cache{TKey, TVal}"/>.
		/// </summary>
		/// <param name="maxItems">The maximum number of entries you'd like it to contain.</param>
		public Cache(int maxItems = 1000)
        {
			// The limit is not range-checked. Purging starts once the count goes above this value.
			this.mMaxItems = maxItems;
		}

		/// <summary>Attempts to get the value associated with a key.</summary>
		/// <param name="key">Key of the entry to look up.</param>
		/// <param name="value">Returned value of the entry if it is found.</param>
		/// <returns><c>true</c> if there is an entry associated with key.</returns>
		public bool TryGetValue(TKey key, out TVal value)
		{
			// All dictionary access that changes entries happens under this lock.
			lock (this)
			{
				Entry entry = null;
				this.mDictionary.TryGetValue(key, out entry);
				if (entry != null)
				{
					// A successful lookup refreshes the access time. Frequently read entries
					// therefore survive a purge.
					entry.mAccessed = DateTime.Now;
					value = entry.mValue;
					return true;
				}
				else
				{
					value = default(TVal);
					return false;
				}
			}
		}

		/// <summary>Adds an entry to the cache, or replaces it if it already exists.</summary>
		/// <param name="key">Key of the entry to add or replace.</param>
		/// <param name="value">Value of the entry to add or replace.</param>
		public void Add(TKey key, TVal value)
		{
			// Purging happens before the insert, so the count can end up one above the limit until
			// the next Add.
			this.Purge();
			lock (this)
			{
				// add or replace
				this.mDictionary[key] = new Entry(value);	
			}
		}

		/// <summary>Clears out pending old entries.</summary>
		public void Purge()
		{
			// No work is done until the count goes above the limit.
			if (this.mDictionary.Count <= this.mMaxItems)
			{
				return;
			}
			lock (this)
			{
				// copy them
				List<KeyValuePair<TKey, Entry>> list = new List<KeyValuePair<TKey, Entry>>();
				foreach (KeyValuePair<TKey, Entry> kvp in this.mDictionary)
					list.Add(kvp);
				// sort and remove the oldest %mPurgePercent
				list.Sort(delegate(KeyValuePair<TKey, Entry> a, KeyValuePair<TKey, Entry> b) 
				{
					return a.Value.mAccessed.CompareTo(b.Value.mAccessed);
				});
				// The product is truncated. With 1001 entries, 1001 × 0.2 = 200.2, so the 200
				// least recently accessed entries are removed.
				int oldest = (int)(this.mDictionary.Count * this.mPurgePercent);	// this many
				for (int i = 0; i < oldest; i++)
					this.mDictionary.Remove(list[i].Key);
			}
		}

		#endregion Object Model

		#region Implementation

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int mMaxItems = 1000;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private double mPurgePercent = 0.2;

		private class Entry
        {
			public Entry(TVal value)
            {
				this.mValue = value;
				// A new or replaced entry counts as just accessed.
				this.mAccessed = DateTime.Now;
            }
			public TVal mValue;
			public DateTime mAccessed;
        }

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Dictionary<TKey, Entry> mDictionary = new Dictionary<TKey, Entry>();

		#endregion Implementation
	}
}
