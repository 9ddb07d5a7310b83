/*
 * Maps keys to values and records when each entry was last added or read. Each Add first calls
 * Purge, which trims the least recently used entries once the count passes the limit. Lookups and
 * insertions lock on the instance.
 */
namespace WebAlvetor.ABCpdf12.Elements
{
    using System.Diagnostics;
    using System.Collections.Generic;
    using System;

    // small LRU cache, bad performance if it is full
    public class Cache<TKey, TVal>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int iMaxItems = 1000;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double iPurgePerc = 0.2;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<TKey, CacheEntry> iVals = new Dictionary<TKey, CacheEntry>();
        /// <summary>
        /// Purge runs before the insert and only when Count exceeds maxItems, so the cache can hold
        /// up to maxItems + 1 entries.
        /// </summary>
        public Cache(int maxItems = 1000) { iMaxItems = maxItems; }
        public bool TryGetValue(TKey key, out TVal value)
        {
            lock (this)
            {
                CacheEntry ce = null;
                iVals.TryGetValue(key, out ce);
                if (ce != null)
                {
                    // Refreshing the timestamp on a hit is what keeps frequently read entries from
                    // being purged.
                    ce.iDate = DateTime.Now;
                    value = ce.iVal;
                    return true;
                }
                value = default(TVal);
                return false;
            }
        }
        public void Add(TKey key, TVal value)
        {
            Purge();
            lock (this) iVals[key] = new CacheEntry(value);
        }
        public void Purge()
        {
            if (iVals.Count <= iMaxItems) return;
            lock (this)
            {
                int count, i;
                List<KeyValuePair<TKey, CacheEntry>> sorter = new List<KeyValuePair<TKey, CacheEntry>>();
                foreach (KeyValuePair<TKey, CacheEntry> pair in iVals) sorter.Add(pair);
                // Ascending order puts the oldest timestamps first, so they are removed first.
                sorter.Sort((a, b) => a.Value.iDate.CompareTo(b.Value.iDate));
                // With the default limit of 1000, a purge at 1001 entries removes (int)(1001 *
                // 0.2) = 200, leaving 801.
                for (count = (int)(iVals.Count * iPurgePerc), i = 0; i < count; i++) iVals.Remove(sorter[i].Key);
            }
        }
        private class CacheEntry
        {
            public TVal iVal;
            public DateTime iDate;
            public CacheEntry(TVal val) { iVal = val; iDate = DateTime.Now; }
        }
    }
}
