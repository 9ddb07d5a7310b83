/*
 * Mirrors a native array atom with a list of managed wrapper objects, so repeated reads of an
 * index can return the same wrapper instead of making a new one. The cache may be shorter than the
 * native array and may hold null for slots never wrapped. arrayCount is read from the native array
 * once, then kept in step by each mutating method, which changes the native array and the cache
 * together. Reads go through GetItem, and the caller stores any wrapper it makes with CacheItem.
 * Each native call is followed by GC.KeepAlive so the managed owner is not collected while its
 * native pointer is in use.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal
{
    [StructLayout(LayoutKind.Auto)]
	struct ArrayAtomCache<AtomT, ArrayAtomT>
	    where AtomT : class, INPtrCapsule<NAtom>
        where ArrayAtomT : INPtrCapsule<NAtom>, IList<AtomT>
	{
        public readonly ArrayAtomT Arr;
        public readonly bool IsContentStream;
        /// <summary>
        /// Slot i holds the wrapper for native item i, or null if none has been made. Its Count can
        /// be below arrayCount.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        List<AtomT> cache;
        /// <summary>
        /// Native item count as last seen by this struct. Because the type is a struct, a copy
        /// shares the cache list but keeps its own arrayCount.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int arrayCount;

        public ArrayAtomCache(ArrayAtomT arr)
        {
            Arr = arr;

            var arrNative = arr.NPtr;
			arrayCount = arrNative.get_PropInt32(AtomMethod.ArrayCount, 0);
            IsContentStream = arrNative.get_PropInt32(AtomMethod.IsContentStream, 0) != 0;
            GC.KeepAlive(arr);

            // Capacity is reserved for every native item, but the list starts empty. Entries
            // appear only as items are cached.
            cache = new List<AtomT>(arrayCount);
        }

		public int Count
		{
			get { return arrayCount; }
		}

        public List<AtomT> Cache { get { return cache; } }

        /// <summary>
        /// Changes only the stored count; neither the native array nor the cache is touched.
        /// </summary>
        public void SetCount(int v)
        {
            this.arrayCount = v;
        }

		/// <summary>
		/// Returns the cached wrapper when one exists, with p left default. Otherwise it returns
		/// null and fetches the native item into p for the caller to wrap.
		/// </summary>
		public AtomT GetItem(int index, out NAtom p)
		{
			var r = index < cache.Count ? cache[index] : null;
			p = r == null ? Arr.NPtr.get_PropAtom(AtomMethod.Item, index) : default;
            GC.KeepAlive(Arr);
			return r;
		}

		/// <summary>
		/// Indices past the end of the cache are padded with nulls first. Example: with cache.Count
		/// 2 and index 5, nulls go in at 2, 3 and 4, then v at 5.
		/// </summary>
		public void CacheItem(int index, AtomT v, bool growing = false)
		{
            if(index < cache.Count)
            {
                cache[index] = v;
            }
            else
            {
                CacheInternalSetCapacity(index, index + 1, growing);
                cache.Add(v);
            }
        }

		public void SetItem(int index, in WTuple<AtomT, NAtom> v)
		{
		    Arr.NPtr.set_PropAtom(AtomMethod.Item, index, v.Item2);
            GC.KeepAlive(Arr);
            GC.KeepAlive(v.Item1);

            // When the slot lies past the cache and v.Item1 is null, nothing is cached. The slot
            // stays uncached and GetItem fetches it natively.
            if(index < cache.Count)
            {
                cache[index] = v.Item1;
            }
            else if(v.Item1 != null)
            {
                CacheItem(index, v.Item1);
            }
		}

		public void Grow(int size, bool growing)
		{
			if(size <= cache.Capacity)
				return;
			const int DefaultCapacity = 4;
			// Grows the way List does: a capacity of 2 or less jumps to 4, otherwise it doubles,
			// clamped at Array.MaxLength or int.MaxValue.
			int newcapacity = cache.Capacity <= 2 ? DefaultCapacity : (size <= System.Array.MaxLength && cache.Capacity > System.Array.MaxLength / 2) ? System.Array.MaxLength : (cache.Capacity > int.MaxValue / 2 ? int.MaxValue : cache.Capacity * 2);

			// This crazy thing trims the cached allocation back to the array count when the cache would otherwise exceed that size, hence saving memory when this occurs on a small array.
			if(!growing && newcapacity > arrayCount)
				newcapacity = arrayCount;

			// Example: capacity 8, size 9, growing false, arrayCount 10. Doubling gives 16,
			// trimming gives 10, and Max(10, 9) sets 10. The Max still meets size when arrayCount
			// is smaller.
			cache.Capacity = Math.Max(newcapacity, size);
		}

		void CacheInternalSetCapacity(int start, int end, bool growing)
		{
			Grow(end, growing);
			// Fills the gap before start with nulls so the next Add lands exactly at start.
			if(start > cache.Count)
				cache.AddRange(Enumerable.Repeat<AtomT>(null, start - cache.Count));
		}

        /// <summary>
        /// Walks the range in alternating runs. A run of uncached slots, including every slot past
        /// the end of the cache, is searched with one native GetIndexOfItem call. A following run
        /// of cached wrappers is compared one at a time with ValueEquals. Example: cache [A, null,
        /// null], arrayCount 5, index 0, count 5 compares A at 0, then searches natively from 1 for
        /// 4 items.
        /// </summary>
        public int IndexOf(AtomT v, int index, int count)
        {
            if(count <= 0 || index >= arrayCount || v == null)
                return -1;
            var vnp = v.NPtr;
            // end is exclusive and clipped to arrayCount.
            int end = count > arrayCount - index ? arrayCount : index + count;
            for(int listEnd; index < end;)
            {
                for(listEnd = index; listEnd < end && listEnd < cache.Count && cache[listEnd] == null;)
                    ++listEnd;
                if(listEnd >= cache.Count)
                    listEnd = end;
                if(index < listEnd)
                {
                    var nptr = Arr.NPtr;
                    if((index = nptr.GetIndexOfItem((int)SearchDirection.Forward, index, listEnd - index, vnp)) >= 0)
                        return index;
                }
                GC.KeepAlive(Arr);

                for(index = listEnd; index < end; ++index)
                {
                    var item = index < cache.Count ? cache[index] : null;
                    if(item == null)
                        break;
                    var item_native = item.NPtr;
                    if(item_native.ValueEquals(vnp))
                        return index;
                    GC.KeepAlive(item);
                }
            }
            GC.KeepAlive(v);
            return -1;
        }

        /// <summary>
        /// Uses the same run scheme as IndexOf, walking backward. end is an exclusive lower bound,
        /// set to -1 when count reaches past index 0, and the start is clipped to the last native
        /// item.
        /// </summary>
        public int LastIndexOf(AtomT v, int index, int count)
        {
            if(count <= 0 || index < 0 || arrayCount <= 0 || v == null)
                return -1;
            int listStart;
            var vnp = v.NPtr;
            int end = count > index ? -1 : index - count;
            for(index = Math.Min(index, arrayCount - 1); index > end;)
            {
                for(listStart = Math.Max(end, Math.Min(cache.Count - 1, index)); listStart > end && cache[listStart] == null;)
                    --listStart;
                if(index > listStart)
                {
                    var nptr = Arr.NPtr;
                    if((index = nptr.GetIndexOfItem((int)SearchDirection.Backward, listStart + 1, index - listStart, vnp)) >= 0)
                        return index;
                }
                GC.KeepAlive(Arr);
                
                for(index = listStart; index > end; --index)
                {
                    var item = cache[index];
                    if(item == null)
                        break;
                    var item_native = item.NPtr;
                    if(item_native.ValueEquals(vnp))
                        return index;
                    GC.KeepAlive(item);
                }
            }
            GC.KeepAlive(v);
            return -1;
        }

        public void Insert(int index, in WTuple<AtomT, NAtom> v)
        {
		    Arr.NPtr.set_PropAtom(AtomMethod.Insert, index, v.Item2);
            GC.KeepAlive(Arr);
            GC.KeepAlive(v.Item1);

            if(index < cache.Count)
            {
                cache.Insert(index, v.Item1);
            }
            else if(v.Item1 != null)
            {
                CacheItem(index, v.Item1, growing: true);
            }

            ++arrayCount;
        }

        /// <summary>
        /// Reports failure by returning the exception instead of throwing it, and returns null on
        /// success. When the native removal returns 0, the cache and arrayCount are left unchanged.
        /// </summary>
        public Exception RemoveAt(int index)
        {
			var tempNative = Arr.NPtr;
		    int rc = tempNative.get_PropInt32(AtomMethod.RemoveAt, index);
            GC.KeepAlive(Arr);
            if(rc == 0)
                return new ArgumentOutOfRangeException(StringConstants.IndexOutOfRange);

            if(index < cache.Count)
                cache.RemoveAt(index);
            --arrayCount;

            return null;
        }

        public void Add(in WTuple<AtomT, NAtom> v)
        {
		    Arr.NPtr.set_PropAtom(AtomMethod.Append, 0, v.Item2);
            GC.KeepAlive(Arr);
            GC.KeepAlive(v.Item1);

            if(v.Item1 != null)
            {
                // Caching at arrayCount pads the cache with nulls up to the new last slot.
                CacheItem(arrayCount, v.Item1, growing: true);
            }
            ++arrayCount;
        }

        public void Clear()
        {
			var tempNative = Arr.NPtr;
		    tempNative.get_PropInt32(AtomMethod.ArrayClear, 0);
            GC.KeepAlive(Arr);

            cache.Clear();
            arrayCount = 0;
        }

        /// <summary>
        /// Searches only the cache and compares references. An item that has never been wrapped is
        /// never found, even when it is in the native array.
        /// </summary>
        public int FindIndexByRef(int startIndex, int count, AtomT v)
        {
            if(count <= 0 || startIndex >= cache.Count || v == null)
                return -1;
            int end = count > cache.Count - startIndex ? cache.Count : startIndex + count;
            for(var i = startIndex; i < end; ++i)
            {
                if(ReferenceEquals(cache[i], v))
                    return i;
            }
            return -1;
        }

        public int FindLastIndexByRef(int startIndex, int count, AtomT v)
        {
            if(count <= 0 || startIndex < 0 || cache.Count <= 0 || v == null)
                return -1;
            int end = count > startIndex ? -1 : startIndex - count;
            for(var i = Math.Min(startIndex, cache.Count - 1); i > end; --i)
            {
                if(ReferenceEquals(cache[i], v))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Inserts into the cache only; neither the native array nor arrayCount changes here. c is
        /// the collection's count when known, -1 when not, and a known empty collection returns 0
        /// at once. Capacity is pre-grown to arrayCount plus c. When index lies past the cache, the
        /// gap is padded with nulls so InsertRange accepts the index. Returns how many entries were
        /// actually added.
        /// </summary>
        public int InsertRangeIntoCache(int index, IEnumerable<AtomT> collection)
        {
            int c;
            if (collection is ICollection<AtomT> coll)
            {
                c = Math.Max(0, coll.Count);
            }
            else if(collection is IReadOnlyCollection<AtomT> roColl)
            {
                c = Math.Max(0, roColl.Count);
            }
            else
            {
                c = -1;
            }
            if(c == 0)
                return 0;

            if(c > 0 || index > cache.Count)
                CacheInternalSetCapacity(index, c > 0 ? arrayCount + c : index, growing: true);

            var oldCount = cache.Count;
            cache.InsertRange(index, collection);
            return cache.Count - oldCount;
        }

        /// <summary>
        /// Does nothing when index is past the cache, since those slots already count as uncached.
        /// </summary>
        public void InsertNullIntoCache(int index, int count)
        {
            if(index < cache.Count)
            {
                Grow(cache.Count + count, growing: true);
                cache.InsertRange(index, Enumerable.Repeat<AtomT>(null, count));
            }
        }

        /// <summary>
        /// The cache removal is clipped to the entries that exist, but arrayCount is reduced by the
        /// full count.
        /// </summary>
        public void RemoveRange(int index, int count)
        {
            if(count <= 0)
                return;

            if(index < cache.Count)
                cache.RemoveRange(index, Math.Min(cache.Count - index, count));

	        var tempNative = Arr.NPtr;
		    tempNative.set_PropInt32(AtomMethod.RemoveRange, index, count);
	        GC.KeepAlive(Arr);

            arrayCount -= count;
        }
	}
}
