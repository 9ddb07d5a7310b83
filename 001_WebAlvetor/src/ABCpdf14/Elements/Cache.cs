/*
 * Stores values by key with a last-used time that each hit refreshes, and trims the least recently
 * used items when Add finds too many. TryGetValue, Add and Purge's removal all lock the cache
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// A thread-safe cache that drops its least recently used items once it grows too large.
	/// </summary>
	public class Cache<TKey, TVal>
	{
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int maxItems = 1000;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double removeRatio = 0.2;
        class Item
        {
            public TVal val;
            public DateTime lastUsed;
            public Item(TVal val)
            {
                this.val = val;
                this.lastUsed = DateTime.Now;
            }
        }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<TKey, Item> items = new Dictionary<TKey, Item>();

		
        /// <summary>
        /// The limit is checked only before an insert, so after Add the count can be maxItems plus
        /// one.
        /// </summary>
        public Cache(int maxItems = 1000)
        {
            this.maxItems = maxItems;
        }

        public bool TryGetValue(TKey key, out TVal value)
        {
            lock (this)
            {
                Item item = null;
                items.TryGetValue(key, out item);

                if (item is Item)
                {
                    // A read counts as use, so often-read items sort late and survive a purge.
                    item.lastUsed = DateTime.Now;
                    value = item.val;
                    return true;
                }
                value = default(TVal);
                return false;
            }
        }

        public void Add(TKey key, TVal value)
        {
            Purge();
            lock (this)
            {
                // A duplicate key replaces the old item and resets its time.
                items[key] = new Item(value);
            }
        }

        public void Purge()
        {
            if (items.Count <= maxItems) return;

            lock (this)
            {
                var bits = new List<KeyValuePair<TKey, Item>>();
                foreach (var kvp in items) bits.Add(kvp);
                // Oldest lastUsed sorts first, so the loop below removes the stalest items.
                bits.Sort((a, b) => { return (a.Value.lastUsed.CompareTo(b.Value.lastUsed)); });

                // With 1001 items, (int)(1001 * 0.2) gives 200 removals, leaving 801.
                int count = (int)(items.Count * removeRatio);
                for (int i = 0; i < count; i++)
                {
                    items.Remove(bits[i].Key);
                }
            }
        }
	}
}
