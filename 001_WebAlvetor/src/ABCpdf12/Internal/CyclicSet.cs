using System.Collections;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf12.Internal;

#region System Using

using System;

#endregion

/// <summary>
/// Holds a set of values as sorted, non-overlapping intervals over a cyclic domain, so that runs of
/// adjacent values take one slot each; Count counts values and IntervalCount counts slots.
/// </summary>
sealed class CyclicSet<T>: ICollection<T> where T: struct, IConvertible {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ICyclicComparer<T> _comparer;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly IComparer<Interval<T>> _minComparer;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int _count;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int _intervalCount;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Interval<T>[] _intervals;

    public CyclicSet():
        this((ICyclicComparer<T>)CyclicComparer<T>.Default)
        {}
    public CyclicSet(ICyclicComparer<T> comparer) {
        _comparer = comparer;
        // Intervals are ordered by their Min alone, so a binary search finds either an exact Min
        // or the slot just after the interval that could hold the value.
        _minComparer = new Interval<T>.MinComparer(comparer);
    }

    public CyclicSet(int capacity):
        this((ICyclicComparer<T>)CyclicComparer<T>.Default, capacity)
        {}
    public CyclicSet(ICyclicComparer<T> comparer, int capacity) {
        if (capacity < 0)
            throw new ArgumentOutOfRangeException("capacity", capacity, AMS.LR(7046));
        
        _comparer = comparer;
        _minComparer = new Interval<T>.MinComparer(comparer);
        // With a capacity of zero the array stays null until the first Include allocates it.
        if (capacity > 0)
            _intervals = new Interval<T>[capacity];
    }

    /// <summary>
    /// Gets the comparer used for comparing elements.
    /// </summary>
    public ICyclicComparer<T> Comparer {
        get { return _comparer; }
    }

    /// <summary>
    /// Gets the number of elements in the set.
    /// </summary>
    public int Count {
        get { return _count; }
    }

    /// <summary>
    /// Determines whether the set is read-only.
    /// </summary>
    bool ICollection<T>.IsReadOnly {
        get { return false; }
    }

    /// <summary>
    /// Gets the number of intervals in the set. This will be at most <c>Count</c>.
    /// </summary>
    public int IntervalCount {
        get { return _intervalCount; }
    }

    /// <summary>
    /// Gets or sets the maximum number of intervals the set can contain without resizing.
    /// </summary>
    public int IntervalCapacity {
        get {
            if (_intervals != null)
                return _intervals.Length;
            return 0;
        }
        set {
            if (_intervals != null && _intervals.Length == value)
                return;

            // Shrinking below the intervals in use would drop data, so that request is refused.
            if (value < _intervalCount)
                throw new ArgumentOutOfRangeException("value", value, AMS.LR(2146));

            // With no intervals in use nothing needs copying, and a value of zero releases the
            // array.
            if (_intervalCount <= 0) {
                _intervals = value > 0 ? new Interval<T>[value] : null;
                return;
            }

            Interval<T>[] items = new Interval<T>[value];
            Array.Copy(_intervals, items, _intervalCount);
            _intervals = items;
        }
    }

    /// <summary>
    /// Gets the minimum and maximum values of a given interval.
    /// </summary>
    /// <param name="index">The index of the interval to retrieve.</param>
    /// <param name="max">Receives the maximum value of the interval.</param>
    /// <returns>
    /// The minimum value of the interval.
    /// </returns>
    public T GetInterval(int index, out T max) {
        if (index >= _intervalCount)
            throw new ArgumentOutOfRangeException("index", index, AMS.LR(28508));

        max = _intervals[index].Max;
        return _intervals[index].Min;
    }

    /// <summary>
    /// Removes all elements from the set.
    /// </summary>
    public void Clear() {
        if (_intervalCount <= 0)
            return;

        System.Array.Clear(_intervals, 0, _intervalCount);
        _intervalCount = 0;
        _count = 0;
    }

    /// <summary>
    /// Copies the elements of the set to an array, starting at the specified array index.
    /// </summary>
    /// <param name="array">The array to be populated with the elements of the set.</param>
    /// <param name="arrayIndex">The index of <paramref name="array"/> at which to begin inserting elements.</param>
    /// <remarks>
    /// <para>
    /// The elements are written one interval after another, in the order in which the
    /// intervals are held, starting at <paramref name="arrayIndex"/>.
    /// </para>
    /// </remarks>
    public void CopyTo(T[] array, int arrayIndex) {
        if (array == null)
            throw new ArgumentNullException("array");

        // The check uses Count, not IntervalCount, because every value of every interval is
        // written out.
        if (arrayIndex < 0 || array.Length - arrayIndex < _count)
            throw new ArgumentOutOfRangeException("arrayIndex", arrayIndex, AMS.LR(28508));

        for (int i = 0; i < _intervalCount; ++i) {
            Interval<T> d = _intervals[i];
            array[arrayIndex] = d.Min;

            // CompareAdjacent returns -1 when Max directly follows Min and less than -1 when there
            // is a gap, so values are stepped up one at a time until only Max remains.
            int cmp = _comparer.CompareAdjacent(d.Min, d.Max);
            if (cmp < 0) {
                while (cmp < -1) {
                    d.Min = _comparer.Add(d.Min, 1);
                    array[++arrayIndex] = d.Min;

                    cmp = _comparer.CompareAdjacent(d.Min, d.Max);
                }

                array[++arrayIndex] = d.Max;
            }
            ++arrayIndex;
        }
    }

    /// <summary>
    /// Copies the intervals of the set to an array, starting at the specified array index.
    /// </summary>
    /// <param name="array">The array to be populated with the intervals of the set.</param>
    /// <param name="arrayIndex">The index of <paramref name="array"/> at which to begin inserting intervals.</param>
    /// <remarks>
    /// <para>
    /// Each interval is written as its minimum followed by its maximum, so that
    /// twice <see cref="IntervalCount"/> values are copied.
    /// </para>
    /// </remarks>
    public void CopyIntervalsTo(T[] array, int arrayIndex) {
        // Each interval takes two slots, so three intervals need six free elements after
        // arrayIndex.
        if (arrayIndex < 0 || array.Length - arrayIndex < 2 * _intervalCount)
            throw new ArgumentOutOfRangeException("arrayIndex", arrayIndex, AMS.LR(28508));

        for (int i = 0; i < _intervalCount; ++i) {
            array[arrayIndex] = _intervals[i].Min;
            array[++arrayIndex] = _intervals[i].Max;
            ++arrayIndex;
        }
    }

    /// <summary>
    /// Adds an element to the set.
    /// </summary>
    /// <param name="item">The value to add.</param>
    /// <exception cref="System.ArgumentException">
    /// The value already exists in set.
    /// </exception>
    public void Add(T item) {
        if (!Include(item))
            throw new ArgumentException(AMS.LR(3709), AMS.LR(15854));
    }

    /// <summary>
    /// Adds an element to the set.
    /// </summary>
    /// <param name="item">The value to add.</param>
    /// <returns>
    /// <c>true</c> if the value was added to the set;
    /// <c>false</c> if the value already existed in the set.
    /// </returns>
    public bool Include(T item) {
        // The first value opens a single interval and allocates four slots if none exist yet.
        if (_intervalCount <= 0) {

            if (_intervals == null)
                _intervals = new Interval<T>[4];

            _intervals[0].Assign(item, item);

            _intervalCount = 1;
            _count = 1;
            return true;
        }

        int i = Array.BinarySearch(_intervals, 0, _intervalCount, new Interval<T>(item, item), _minComparer);

        // A non-negative result means the value is some interval's Min and is already present.
        if (i >= 0)
            return false;

        int cmp = 2;

        i = ~i;
        if (i > 0) {
            // A cmp of zero or less means the item lies inside the previous interval; 1 means it
            // directly follows that interval's Max.
            cmp = _comparer.CompareAdjacent(item, _intervals[i - 1].Max);
            if (cmp <= 0)
                return false;
        }

        // Past the last interval cmpN is set to -2 so that no merge with a following interval is
        // attempted.
        int cmpN = (i >= _intervalCount) ? -2 : _comparer.CompareAdjacent(item, _intervals[i].Min);

        // The item touches the next interval's Min; if it also touches the previous Max, both
        // intervals join into one, e.g. [1,3] and [5,7] with 4 become [1,7].
        if (cmpN >= -1) {
            if (cmp > 1) {
                _intervals[i].Min = item;
            } else {
                _intervals[i - 1].Max = _intervals[i].Max;
                System.Array.Copy(_intervals, i + 1, _intervals, i, _intervalCount - (i + 1));
                --_intervalCount;
                _intervals[_intervalCount].Clear();
            }
        } else if (cmp <= 1) {
            // The item only extends the previous interval upward by one.
            _intervals[i - 1].Max = item;
        } else {
            // The item is isolated and becomes a new single-value interval at its sorted position,
            // doubling the array when it is full.
            if (_intervalCount < _intervals.Length) {
                System.Array.Copy(_intervals, i, _intervals, i + 1, _intervalCount - i);
                _intervals[i].Assign(item, item);
            } else {
                Interval<T>[] newItems = new Interval<T>[_intervalCount * 2];
                System.Array.Copy(_intervals, newItems, i);
                newItems[i].Assign(item, item);
                System.Array.Copy(_intervals, i, newItems, i + 1, _intervalCount - i);
                _intervals = newItems;
            }
            ++_intervalCount;
        }

        ++_count;
        return true;
    }

    /// <summary>
    /// Removes an element from the set.
    /// </summary>
    /// <param name="item">The value to remove.</param>
    /// <returns>
    /// <c>true</c> if the value was removed from the set;
    /// <c>false</c> if the value was not found in the set.
    /// </returns>
    public bool Remove(T item) {
        if (_intervalCount <= 0)
            return false;

        int i = Array.BinarySearch(_intervals, 0, _intervalCount, new Interval<T>(item, item), _minComparer);
        int cmp;        

        if (i >= 0) {
            // Removing an interval's Min either moves the Min up by one, collapses the interval to
            // its Max, or drops the whole interval when it held one value.
            cmp = _comparer.CompareAdjacent(item, _intervals[i].Max);
            if (cmp < 0) {
                ref Interval<T> interval = ref _intervals[i];
                interval.Min = cmp < -1 ? _comparer.Add(item, 1) : _intervals[i].Max;
            } else {
                System.Array.Copy(_intervals, i + 1, _intervals, i, _intervalCount - (i + 1));
                --_intervalCount;
                _intervals[_intervalCount].Clear();
            }
            --_count;
            return true;
        }

        i = ~i;
        if (i <= 0)
            return false;

        // A positive cmp means the item lies beyond the previous interval's Max and is not in the
        // set.
        cmp = _comparer.CompareAdjacent(item, _intervals[i - 1].Max);
        if (cmp > 0)
            return false;
        
        // Removing the Max only lowers the Max by one.
        if (cmp >= 0) {
            _intervals[i - 1].Max = _comparer.Add(item, -1);
        } else {
            // Removing an inner value splits the interval in two, e.g. [1,7] without 4 gives [1,3]
            // and [5,7].
            T oldMin = cmp < -1 ? _comparer.Add(item, 1) : _intervals[i - 1].Max;
            T newMax = _comparer.Add(item, -1);

            if (_intervalCount < _intervals.Length) {
                System.Array.Copy(_intervals, i, _intervals, i + 1, _intervalCount - i);
                _intervals[i].Assign(oldMin, _intervals[i - 1].Max);
                _intervals[i - 1].Max = newMax;
            } else {
                Interval<T>[] newItems = new Interval<T>[2 * _intervalCount];
                Array.Copy(_intervals, newItems, i - 1);
                newItems[i - 1].Assign(_intervals[i - 1].Min, newMax);
                newItems[i].Assign(oldMin, _intervals[i - 1].Max);
                Array.Copy(_intervals, i, newItems, i + 1, _intervalCount - i);
                _intervals = newItems;
            }

            ++_intervalCount;
        }

        --_count;
        return true;
    }
    
    /// <summary>
    /// Determines whether a given value is in the set. 
    /// </summary>
    /// <param name="item">The value to search for.</param>
    /// <returns>
    /// <c>true</c> if the value is in the set;
    /// <c>false</c> otherwise.
    /// </returns>
    public bool Contains(T item) {
        if (_intervalCount <= 0)
            return false;

        int i = Array.BinarySearch(_intervals, 0, _intervalCount, new Interval<T>(item, item), _minComparer);

        if (i >= 0)
            return true;

        i = ~i;
        // The value is present when it lies between the Min and Max of the interval just before
        // its insertion point.
        return i > 0 && _comparer.Compare(item, _intervals[i - 1].Max) <= 0;
    }

    /// <summary>
    /// Gets an enumeration of the elements of the set.
    /// </summary>
    /// <returns>An <see cref="IEnumerator{T}"/> that can be used to iterate
    /// the collection.</returns>
    /// <remarks>
    /// The elements are enumerated one interval after another, in the order in which the
    /// intervals are held, each interval from its minimum to its maximum.
    /// </remarks>
    public IEnumerator<T> GetEnumerator() {
        for (int i = 0; i < _intervalCount; ++i) {
            Interval<T> cur = _intervals[i];
            yield return cur.Min;

            int cmp = _comparer.CompareAdjacent(cur.Min, cur.Max);
            // A single-value interval has already been yielded in full.
            if (cmp >= 0)
                continue;

            while (cmp < -1) {
                cur.Min = _comparer.Add(cur.Min, 1);
                yield return cur.Min;

                cmp = _comparer.CompareAdjacent(cur.Min, cur.Max);
            }

            yield return cur.Max;
        }
    }

    IEnumerator IEnumerable.GetEnumerator() {
        return GetEnumerator();
    }
}
