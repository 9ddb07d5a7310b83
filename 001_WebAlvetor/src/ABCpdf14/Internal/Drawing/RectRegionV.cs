/*
 * Holds a region as a set of axis-aligned rectangles. The first rectangle sits in its own field,
 * the rest in a list created on demand, and a bounding box is kept alongside. Union adds a
 * rectangle, first trying to fold it into an existing one through RectV.TrueUnion so that aligned
 * pieces which touch or overlap collapse into one. Containment of a rectangle is worked out
 * lazily. ContainsCore merges list entries into earlier ones with MergeIntersections, derives
 * L-shaped strips with AddSpanningInterior and caches them, and keeps three indices so that later
 * calls resume rather than repeat the work. That work lives in the struct's fields, so it stays
 * only in the copy it ran on; the IList mutators other than Clear throw NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using WebAlvetor.FlashEngine;
using am = WebAlvetor.ABCpdf14.am;

namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
    /// <summary>
    /// Region index 0 is singleRect and index i maps to multipleRects[i - 1]; startIndex,
    /// splitIndex and extraIndex are list indices, with singleRect treated as 0 where they are
    /// compared with it.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    internal struct RectRegionV : IList<RectV>, ICollection<RectV>, IEnumerable<RectV>, IEnumerable
    {
        /// <summary>
        /// Bounding box of singleRect and the list entries, used for quick rejection; while
        /// multipleRects is null it equals singleRect.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private RectV bounds;

        /// <summary>
        /// First rectangle of the region, reported at index 0; while it is empty the indexer throws
        /// for index 0.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private RectV singleRect;

        /// <summary>
        /// Remaining rectangles, created by the first Union that cannot fold into singleRect; Clear
        /// and Assign empty it but keep the instance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<RectV> multipleRects;

        /// <summary>
        /// L-shaped strips found by AddSpanningInterior, keyed by the extraIndex in force when they
        /// were found, so ContainsCore can drop those from a given index on once their source
        /// entries may have changed.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private KeyValueList<int, RectV> extraRects;

        /// <summary>
        /// First list index not yet merged against earlier entries; Union moves it back to any
        /// entry it replaces or appends, and ContainsCore advances it to the list count.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int startIndex;

        /// <summary>
        /// Lowest index that MergeIntersections saw change or intersect a processed rectangle;
        /// entries below it have not changed since ContainsCore last tested them.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int splitIndex;

        /// <summary>
        /// Next list entry whose spanning interiors against earlier entries still need computing.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int extraIndex;

        /// <summary>
        /// An empty rect gives a region whose Count is 0 and IsEmpty is true.
        /// </summary>
        public RectRegionV(in RectV rect)
        {
            this.multipleRects = null;
            this.extraRects = null;
            this.startIndex = 0;
            this.splitIndex = 0;
            this.extraIndex = 0;
            this.singleRect = rect;
            this.bounds = rect;
        }

        /// <summary>
        /// Without a list the count is 0 or 1 depending on whether singleRect is empty; with a
        /// list, singleRect is counted as one element.
        /// </summary>
        public int Count
        {
            get
            {
                if (this.multipleRects == null)
                    return (this.singleRect.IsEmpty ? 0 : 1);
                return this.multipleRects.Count + 1;
            }
        }

        bool ICollection<RectV>.IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Index 0 yields singleRect only when it is non-empty; other indices go to
        /// multipleRects[index - 1] and its own range check, and with no list entries every other
        /// index reaches the exception.
        /// </summary>
        public RectV this[int index]
        {
            get
            {
                if (index == 0)
                {
                    if (!this.singleRect.IsEmpty)
                        return this.singleRect;
                }
                else if (this.multipleRects != null && this.multipleRects.Count > 0)
                    return this.multipleRects[index - 1];
                throw new IndexOutOfRangeException(am.bkj(1512881596));
            }
        }

        /// <summary>
        /// Reads forward to the public indexer; writes are refused.
        /// </summary>
        RectV IList<RectV>.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Tests only the bounding box, which Union grows only with non-empty rectangles.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return this.bounds.IsEmpty;
            }
        }

        public RectV Bounds
        {
            get
            {
                return this.bounds;
            }
        }
        
        /// <summary>
        /// Unlike Contains(in RectV), this asks whether item is stored as one of the rectangles,
        /// not whether it lies inside the region.
        /// </summary>
        public bool ContainsItem(in RectV item)
        {
            return this.IndexOf(item) >= 0;
        }

        bool ICollection<RectV>.Contains(RectV item)
        {
            return this.IndexOf(item) >= 0;
        }

        /// <summary>
        /// singleRect is compared with IsSame, which treats any two empty rectangles as equal, so
        /// an empty item against an empty singleRect returns -1 without scanning the list; list
        /// entries match field by field and their position is shifted by one.
        /// </summary>
        public int IndexOf(RectV item)
        {
            if (this.singleRect.IsSame(in item))
            {
                if (!this.singleRect.IsEmpty)
                    return 0;
                return -1;
            }
            if (this.multipleRects != null)
            {
                for (int index = 0; index < this.multipleRects.Count; ++index)
                {
                    if (this.multipleRects[index].ValueEquals(in item))
                        return index + 1;
                }
            }
            return -1;
        }

        /// <summary>
        /// Uses the same layout as the indexer: singleRect at arrayIndex, list entries after it;
        /// the caller must provide room for all of them.
        /// </summary>
        public void CopyTo(RectV[] array, int arrayIndex)
        {
            if (this.multipleRects != null && this.multipleRects.Count > 0)
            {
                array[arrayIndex] = this.singleRect;
                this.multipleRects.CopyTo(array, arrayIndex + 1);
            }
            else
            {
                if (this.singleRect.IsEmpty)
                    return;
                array[arrayIndex] = this.singleRect;
            }
        }

        /// <summary>
        /// As an iterator on a struct it runs over a copy of the struct taken when called, though
        /// multipleRects is still the same list; with list entries present, singleRect is yielded
        /// first even if empty.
        /// </summary>
        public IEnumerator<RectV> GetEnumerator()
        {
            if (this.multipleRects != null && this.multipleRects.Count > 0)
            {
                RectV rect = this.singleRect;
                yield return rect;
                for (int i = 0; i < this.multipleRects.Count; ++i)
                {
                    rect = this.multipleRects[i];
                    yield return rect;
                }
            }
            else
            {
                RectV rect = this.singleRect;
                if (rect.IsEmpty)
                    yield break;
                yield return rect;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        void IList<RectV>.Insert(int index, RectV item)
        {
            throw new NotSupportedException();
        }

        void IList<RectV>.RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        void ICollection<RectV>.Add(RectV item)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Resets the rectangles and all three lazy-merge indices; existing collections are
        /// emptied, not released.
        /// </summary>
        public void Clear()
        {
            this.singleRect = new RectV();
            this.bounds = new RectV();
            if (this.multipleRects != null)
                this.multipleRects.Clear();
            if (this.extraRects != null)
                this.extraRects.Clear();
            this.startIndex = 0;
            this.splitIndex = 0;
            this.extraIndex = 0;
        }

        bool ICollection<RectV>.Remove(RectV item)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Same reset as Clear, except the region then consists of rect alone.
        /// </summary>
        public void Assign(in RectV rect)
        {
            this.singleRect = rect;
            this.bounds = rect;
            if (this.multipleRects != null)
                this.multipleRects.Clear();
            if (this.extraRects != null)
                this.extraRects.Clear();
            this.startIndex = 0;
            this.splitIndex = 0;
            this.extraIndex = 0;
        }

        /// <summary>
        /// Tries to fold item into an existing rectangle, walking the list from last to first, then
        /// tries singleRect, and only appends when no exact union exists. For example, with no list
        /// entries, item (0, 0, 10, 5) against singleRect (0, 5, 10, 5) shares X and width and
        /// touches at Y 5, so TrueUnion returns 1 and the grown item replaces singleRect.
        /// </summary>
        public void Union(RectV item)
        {
            // An empty rectangle adds no area.
            if (item.IsEmpty)
                return;
            if (this.multipleRects != null && this.multipleRects.Count > 0)
            {
                int index = this.multipleRects.Count;
                while (index-- > 0)
                {
                    RectV multipleRect = this.multipleRects[index];
                    // Already covered by an entry, so nothing changes.
                    if (multipleRect.Contains(in item))
                        return;
                    // TrueUnion grows item to the exact union and returns 0 or 1 when possible; 2
                    // means aligned but separated by a gap, 3 means not aligned.
                    int outcome = item.TrueUnion(in multipleRect);
                    if (outcome < 2)
                    {
                        // Entries after index, which this pass has already compared, are removed
                        // and item takes the merged entry's place.
                        if (index + 1 < this.multipleRects.Count)
                            this.multipleRects.RemoveRange(index + 1, this.multipleRects.Count - (index + 1));
                        this.multipleRects[index] = item;
                        // The replaced entry must be merged again by ContainsCore, so startIndex
                        // moves back to it.
                        if (this.startIndex > index)
                            this.startIndex = index;
                        this.bounds.Union(in item);
                        return;
                    }
                    // For unaligned neighbours item is stretched across multipleRect where
                    // MaximizeIntersection allows, so later comparisons see the larger rectangle.
                    if (outcome != 2)
                        item.MaximizeIntersection(in multipleRect);
                }
                this.multipleRects.Clear();
            }
            if (this.singleRect.Contains(in item))
                return;
            // Same outcome codes as above, now against singleRect.
            int singleOutcome = item.TrueUnion(in this.singleRect);
            if (singleOutcome < 2)
            {
                this.singleRect = item;
                this.startIndex = 0;
                // The list is empty here, so the bounding box is just the new singleRect.
                this.bounds = this.singleRect;
            }
            else
            {
                if (singleOutcome != 2)
                    item.MaximizeIntersection(in this.singleRect);
                if (this.multipleRects == null)
                    this.multipleRects = new List<RectV>();
                int count = this.multipleRects.Count;
                this.multipleRects.Add(item);
                // The new entry is the first one ContainsCore must merge unless an earlier one is
                // already pending.
                if (this.startIndex > count)
                    this.startIndex = count;
                this.bounds.Union(in item);
            }
        }

        /// <summary>
        /// Uses the half-open edges of RectV.Contains. When multipleRects is null, bounds equals
        /// singleRect, so the bounds test returns before the loop reads the list.
        /// </summary>
        public bool Contains(PointV pt)
        {
            if (this.singleRect.Contains(pt))
                return true;
            if (!this.bounds.Contains(pt))
                return false;
            for (int index = 0; index < this.multipleRects.Count; ++index)
            {
                if (this.multipleRects[index].Contains(pt))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Same walk as Contains(PointV), with points on an edge counted as inside.
        /// </summary>
        public bool LooselyContains(PointV pt)
        {
            if (this.singleRect.LooselyContains(pt))
                return true;
            if (!this.bounds.LooselyContains(pt))
                return false;
            for (int index = 0; index < this.multipleRects.Count; ++index)
            {
                if (this.multipleRects[index].LooselyContains(pt))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// True when rect fits inside one stored rectangle, one grown by merging, or one cached
        /// L-shaped strip; a rect that needs several pieces together to cover it yields false. The
        /// call updates the cached merge state.
        /// </summary>
        public bool Contains(in RectV rect)
        {
            return this.ContainsCore(in rect, false);
        }

        /// <summary>
        /// The caller must pass a non-empty rect; the empty-rect shortcut is skipped.
        /// </summary>
        public bool ContainsNonEmpty(in RectV rect)
        {
            return this.ContainsCore(in rect, true);
        }

        private bool ContainsCore(in RectV rect, bool assumeNonEmpty)
        {
            // With no list entries there is nothing to merge, so singleRect answers directly.
            if (multipleRects == null || multipleRects.Count <= 0)
            {
                if (!assumeNonEmpty)
                {
                    return singleRect.Contains(in rect);
                }

                return singleRect.ContainsNonEmpty(in rect);
            }

            // An empty rect counts as contained, matching RectV.Contains.
            if (!assumeNonEmpty && rect.IsEmpty)
            {
                return true;
            }

            // Anything outside the bounding box cannot lie inside any piece.
            if (!bounds.ContainsNonEmpty(in rect))
            {
                return false;
            }

            // restarted becomes true once a strip grew an entry below startIndex; later passes
            // then merge only from splitIndex and skip the full first-pass test.
            bool restarted = false;
            bool again;
            do
            {
                again = false;
                if (startIndex < multipleRects.Count)
                {
                    // On a fresh pass splitIndex is parked at the list end so MergeIntersections
                    // can lower it to the first index it actually touches.
                    if (!restarted && splitIndex >= startIndex)
                    {
                        splitIndex = multipleRects.Count;
                    }

                    // Spanning interiors computed for entries at or after startIndex are stale,
                    // since those entries are about to be merged again.
                    if (extraIndex > startIndex)
                    {
                        extraIndex = startIndex;
                    }

                    // Each pending entry is merged into earlier ones, and if the entry itself
                    // grew, the grown copy is stored back.
                    for (; startIndex < multipleRects.Count; startIndex++)
                    {
                        RectV current = multipleRects[startIndex];
                        int lowerIndex = (restarted ? splitIndex : 0);
                        if (MergeIntersections(ref current, lowerIndex) < 0)
                        {
                            multipleRects[startIndex] = current;
                        }
                    }

                    // Cached strips keyed at or after extraIndex came from entries that may have
                    // changed, so they are removed: the last key is checked first, then a search
                    // on the keys gives the cut point, a negative result being complemented into a
                    // position.
                    if (extraRects != null && extraRects.Count > 0)
                    {
                        if (extraIndex <= 0)
                        {
                            extraRects.Clear();
                        }
                        else if (extraRects.GetKey(extraRects.Count - 1) >= extraIndex)
                        {
                            int rangeStart = extraRects.BinarySearchForKeyRangeStart(extraIndex);
                            if (rangeStart < 0)
                            {
                                rangeStart = ~rangeStart;
                            }

                            if (rangeStart < extraRects.Count)
                            {
                                extraRects.RemoveRange(rangeStart, extraRects.Count - rangeStart);
                            }
                        }
                    }

                    // Entries below splitIndex were untouched by merging, so strip computation
                    // resumes no lower than splitIndex.
                    if (extraIndex < splitIndex)
                    {
                        extraIndex = splitIndex;
                    }
                }

                // The first pass tests every stored rectangle once; after a restart only entries
                // from splitIndex on can have changed, and they are retested after the loop.
                if (!restarted)
                {
                    if (singleRect.ContainsNonEmpty(in rect))
                    {
                        return true;
                    }

                    for (int i = 0; i < multipleRects.Count; i++)
                    {
                        RectV candidate = multipleRects[i];
                        if (candidate.ContainsNonEmpty(in rect))
                        {
                            return true;
                        }
                    }
                }

                // Each remaining entry is paired with singleRect and with the entries from
                // splitIndex up to it, collecting the strips inside each L-shaped overlap.
                if (extraIndex < multipleRects.Count)
                {
                    RectV rect0 = new RectV();
                    RectV rect1 = new RectV();
                    while (!again && extraIndex < multipleRects.Count)
                    {
                        RectV current = multipleRects[extraIndex];
                        int restartIndex = AddSpanningInterior(current, in singleRect, ref rect0, ref rect1);

                        for (int j = splitIndex; restartIndex < 0 && j < extraIndex; j++)
                        {
                            RectV other = multipleRects[j];
                            restartIndex = AddSpanningInterior(current, in other, ref rect0, ref rect1);
                        }

                        // A strip grew an earlier entry, so merging restarts from that entry and
                        // the outer loop runs again.
                        if (restartIndex >= 0)
                        {
                            restarted = true;
                            startIndex = restartIndex;
                            again = true;
                        }
                        else
                        {
                            extraIndex++;
                        }
                    }
                }
            }
            while (again);

            // Only entries at or above splitIndex can have changed since the first-pass test, so
            // only they are retested, with singleRect counting as index 0.
            if (restarted)
            {
                if (splitIndex <= 0 && singleRect.ContainsNonEmpty(in rect))
                {
                    return true;
                }

                for (int k = splitIndex; k < multipleRects.Count; k++)
                {
                    RectV candidate = multipleRects[k];
                    if (candidate.ContainsNonEmpty(in rect))
                    {
                        return true;
                    }
                }
            }

            // Last resort: the cached strips.
            if (extraRects != null)
            {
                for (int l = 0; l < extraRects.Count; l++)
                {
                    RectV extra = extraRects.GetValue(l);
                    if (extra.ContainsNonEmpty(in rect))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Adds the spanning interior of rect and other to the extra rectangles.
        /// Returns the index at which processing must restart, or -1 if none.
        /// </summary>
        private int AddSpanningInterior(RectV rect, in RectV other, ref RectV rect0, ref RectV rect1)
        {
            if (!rect.GetSpanningInterior(in other, ref rect0, ref rect1))
            {
                return -1;
            }

            // Each strip is merged into existing entries from splitIndex on; a complemented result
            // only signals that the strip itself grew, so it is turned back into an index.
            int index = MergeIntersections(ref rect0, splitIndex);
            if (index < 0)
            {
                index = ~index;
            }

            // rect1 is merged only when rect0 left every earlier entry unchanged.
            if (index >= startIndex)
            {
                index = MergeIntersections(ref rect1, splitIndex);
                if (index < 0)
                {
                    index = ~index;
                }
            }

            // An entry below startIndex grew, so the caller must re-merge from there; the strips
            // are not cached.
            if (index < startIndex)
            {
                return index;
            }

            if (extraRects == null)
            {
                extraRects = new KeyValueList<int, RectV>();
            }

            // Both strips are cached under the current extraIndex, so ContainsCore can discard
            // them if that entry changes.
            extraRects.Add(extraIndex, rect0);
            extraRects.Add(extraIndex, rect1);
            return -1;
        }

        /// <summary>
        /// Compares rect with list entries from startIndex - 1 down to lowerIndex, then with
        /// singleRect, growing whichever of each pair MaximizeIntersection can extend; it only
        /// extends one rectangle into the other's area, so the region's union is unchanged. The
        /// result is the lowest index of a grown entry (0 for singleRect) or startIndex if none
        /// grew, complemented when rect itself grew.
        /// </summary>
        private int MergeIntersections(ref RectV rect, int lowerIndex)
        {
            bool grown = false;
            int result = this.startIndex;
            int index = this.startIndex;
            while (index-- > lowerIndex)
            {
                RectV other = this.multipleRects[index];
                if (other.MaximizeIntersection(in rect))
                {
                    this.multipleRects[index] = other;
                    result = index;
                    if (this.splitIndex > index)
                    {
                        this.splitIndex = index;
                    }
                    if (this.extraIndex > index)
                    {
                        this.extraIndex = index;
                    }
                }
                else if (rect.MaximizeIntersection(in other))
                {
                    if (this.splitIndex > index)
                    {
                        this.splitIndex = index;
                    }
                    grown = true;
                }
                else if (this.splitIndex > index && rect.IntersectsWith(in other))
                {
                    this.splitIndex = index;
                }
            }
            RectV single = this.singleRect;
            if (single.MaximizeIntersection(in rect))
            {
                this.singleRect = single;
                result = 0;
                this.splitIndex = (this.extraIndex = 0);
            }
            else if (rect.MaximizeIntersection(in this.singleRect))
            {
                this.splitIndex = 0;
                grown = true;
            }
            else if (this.splitIndex > 0 && rect.IntersectsWith(in this.singleRect))
            {
                this.splitIndex = 0;
            }
            if (!grown)
            {
                return result;
            }
            return ~result;
        }
    }
}
