/*
 * Keeps up to a configurable number of key/value pairs and evicts the least recently read ones in
 * batches. Each item records when it was added or last returned by TryGetValue. Add calls Purge
 * before inserting, and once the count is over the limit Purge sorts the items by that time and
 * removes a fixed fraction of them, oldest first. Dictionary access in TryGetValue, Add and the
 * removal pass runs under a lock on the instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Elements
{
  /*****************************************************************************/

  public class Cache<TKey, TVal>
  {
    /// <summary>
    /// The initializer is always overwritten by the constructor argument.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int mMaxItems = 1000;
    /// <summary>
    /// Fraction of the current count removed per purge: 0.2 removes a fifth, oldest first.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private double mPurgeAmountAsPercentage = 0.2;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private System.Collections.Generic.Dictionary<TKey, CacheItem> mCache = new System.Collections.Generic.Dictionary<TKey, CacheItem>();

    public Cache(int maxItems = 1000)
    {
      mMaxItems = maxItems;
    }
    public bool TryGetValue(TKey key, out TVal value)
    {
      lock (this)
      {
        CacheItem ci = null;
        mCache.TryGetValue(key, out ci);
        if (ci != null)
        {
          // A successful read refreshes the timestamp, so items read often survive purges.
          ci.Uses = DateTime.Now;
          value = ci.Value;
          return true;
        }
        value = default(TVal);
        return false;
      }
    }
    public void Add(TKey key, TVal value)
    {
      // Purging before inserting lets the cache briefly hold one item over the limit. With a limit
      // of 1000, Purge does nothing at 1000 items and the insert makes 1001. The next Add then
      // removes (int)(1001 * 0.2) = 200 items.
      Purge();
      lock (this)
      {
        // The indexer replaces an existing key, which also resets its timestamp.
        mCache[key] = new CacheItem(value);
      }
    }
    public void Purge()
    {
      if (mCache.Count <= mMaxItems) return;
      lock (this)
      {
        List<KeyValuePair<TKey, CacheItem>> purges = new List<KeyValuePair<TKey, CacheItem>>();
        foreach (var kvp in mCache) purges.Add(kvp);
        // Sorted ascending by last use, so the first entries are the least recently read.
        purges.Sort((a, b) => a.Value.Uses.CompareTo(b.Value.Uses));
        // The cast truncates, so with small limits the product can be zero; for example, 4 items
        // at 0.2 gives 0 removals.
        int purgeCount = (int)(mCache.Count * mPurgeAmountAsPercentage);
        for (int idx = 0; idx < purgeCount; ++idx)
        {
          mCache.Remove(purges[idx].Key);
        }
      }
    }
    private sealed class CacheItem
    {
      public TVal Value;
      public DateTime Uses;
      public CacheItem(TVal value)
      {
        Value = value;
        Uses = DateTime.Now;
      }
    }
  }
  /*****************************************************************************/
}
