/*
 * Range is an inclusive pair of ints ordered by Start, then End. Its equality, comparison
 * operators and hash all follow from that order. Ranges collects them unsorted and sorts lazily on
 * the first Find after any Add. It then scans for the first stored range that encloses the query.
 */
namespace WebAlvetor.ABCpdf14.Internal;

using System;
using System.Diagnostics;

[DebuggerDisplay(@"\{ {" + nameof(Start) + @"} to {" + nameof(End) + @"} \}")]
internal struct Range : IComparable<Range>, IEquatable<Range>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _start;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _end;

    public Range(
        int start,
        int end)
    {
        Start = start;
        End = end;
    }

    public int Start
    {
        readonly get => _start;
        set => _start = value;
    }

    public int End
    {
        readonly get => _end;
        set => _end = value;
    }

    /// <summary>
    /// Both ends are inclusive, so {2 to 5} contains 2 and 5.
    /// </summary>
    internal bool Contains(int pos) =>
        pos >= Start && pos <= End;

    internal bool Contains(Range range) =>
        Contains(range.Start) && Contains(range.End);

    /// <summary>
    /// Orders by Start, then End: {2 to 5} &lt; {2 to 7} &lt; {3 to 4}.
    /// </summary>
    public static int CompareTo(
        Range left,
        Range right)
    {
        if (left.Start == right.Start)
        {
            return left.End.CompareTo(right.End);
        }
        return left.Start.CompareTo(right.Start);
    }

    public int CompareTo(Range other) =>
        CompareTo(this, other);

    public bool Equals(Range left) =>
        CompareTo(this, left) == 0;

    public static bool operator <(Range left, Range right) =>
        CompareTo(left, right) < 0;

    public static bool operator >(Range left, Range right) =>
        CompareTo(left, right) > 0;

    public static bool operator <=(Range left, Range right) =>
        CompareTo(left, right) <= 0;

    public static bool operator >=(Range left, Range right) =>
        CompareTo(left, right) >= 0;

    public static bool operator ==(Range left, Range right) =>
        CompareTo(left, right) == 0;

    public static bool operator !=(Range left, Range right) =>
        CompareTo(left, right) != 0;

    public override bool Equals(object obj) =>
        obj is Range && CompareTo(this, (Range)obj) == 0;

    /// <summary>
    /// Ranges that compare equal have the same Start and End, so they hash alike.
    /// </summary>
    public override int GetHashCode() => unchecked(
        ((391 + Start.GetHashCode()) * 23)
        + End.GetHashCode());
}

internal sealed class Ranges
{
    /// <summary>
    /// Add clears this flag, so Find re-sorts only after the list has changed.
    /// </summary>
    private bool _readSorted;
    private readonly System.Collections.Generic.List<Range> _list = new System.Collections.Generic.List<Range>();

    public Ranges()
    {
    }

    public void Add(Range r)
    {
        _list.Add(r);
        _readSorted = false;
    }

    public bool Contains(Range r) =>
        Find(r).HasValue;

    public Range? Find(Range r)
    {
        if (!_readSorted)
        {
            _list.Sort();
            _readSorted = true;
        }
        // Any range ordered before r may still enclose it, so the scan starts at zero.
        for (int i = 0; i < _list.Count; i++)
        {
            // The list is sorted by Start, so once a range starts after r.End no later range can
            // enclose r. Among the ranges that enclose r, the one with the smallest Start, then
            // End, is returned.
            if (_list[i].Start > r.End)
            {
                return null;
            }
            if (_list[i].Contains(r))
            {
                return _list[i];
            }
        }
        return null;
    }
}
