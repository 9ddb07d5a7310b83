/*
 * Builds a per-CID table of vertical metrics from the descendant of a given font and answers
 * lookups by code. The constructor reads a default position/displacement pair from one array of
 * the descendant, then parses a second array into CidRange entries, sorted by first CID. GetMetric
 * binary-searches those ranges. On a miss it returns the default metric with Position.X set to
 * half the code's width on the original font. If the descendant is not a FontObject, there are no
 * ranges and the default metric stays zeroed.
 */
namespace WebAlvetor.ABCpdf12.Objects
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf12.Atoms;

    sealed class VerticalMetrics
    {
        /// <summary>
        /// Covers CIDs First..Last inclusive with one metric; ordering uses First only, which is
        /// what GetMetric's binary search relies on.
        /// </summary>
        sealed class CidRange : IComparable<CidRange>
        {
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            internal int First;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            internal int Last;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            internal FontObject.VerticalMetric Metric;
            internal CidRange(int first, int last, FontObject.VerticalMetric metric)
            {
                First = first;
                Last = last;
                Metric = metric;
            }
            public int CompareTo(CidRange other)
            {
                return First.CompareTo(other.First);
            }
            public override string ToString()
            {
                return $"{First}{am.bkj(1513014311)}{Last}{am.bkj(1513014322)}{Metric.Position.X}{am.bkj(1512986946)}{Metric.Position.Y}{am.bkj(1513014281)}{Metric.Displacement.X}{am.bkj(1512986946)}{Metric.Displacement.Y}{am.bkj(1512969485)}";
            }
        }
        FontObject mFont;
        FontObject.VerticalMetric mDefaultMetric;
        /// <summary>
        /// Stays null when the descendant or its width array is missing or empty; sorted by First
        /// once built.
        /// </summary>
        List<CidRange> mRanges;
        public VerticalMetrics(FontObject font)
        {
            mFont = font;
            // From here font is the descendant, while mFont keeps the original font, whose widths
            // GetMetric uses.
            if ((font = font.Doc.ObjectSoup[font.Descendent] as FontObject) == null)
                return;
            int i, n, wlen, olen;
            WebAlvetor.ABCpdf12.Atoms.ArrayAtom widths, origs;
            Atom descendent = font.Atom;
            if ((origs = font.Resolve(Atom.GetItem(descendent, am.bkj(1512991274))) as WebAlvetor.ABCpdf12.Atoms.ArrayAtom) == null)
            {
                mDefaultMetric.Position.Y = 880;
                mDefaultMetric.Displacement.Y = -1000;
            }
            else
            {
                olen = origs.Count;
                // Missing elements read as 0; for example, a one-element array sets Position.Y and
                // leaves Displacement.Y at 0.
                mDefaultMetric.Position.Y = 0 >= olen ? 0 : Atom.GetInt(font.Resolve(origs[0]));
                mDefaultMetric.Displacement.Y = 1 >= olen ? 0 : Atom.GetInt(font.Resolve(origs[1]));
            }
            widths = font.Resolve(Atom.GetItem(descendent, am.bkj(1512991325))) as WebAlvetor.ABCpdf12.Atoms.ArrayAtom;
            if ((n = widths == null ? 0 : widths.Count) > 0)
            {
                mRanges = new List<CidRange>();
                for (i = 0; i < n;)
                {
                    NumAtom cid;
                    // A non-number where a CID is expected is skipped, since i has already moved
                    // past it.
                    if ((cid = font.Resolve(widths[i++]) as WebAlvetor.ABCpdf12.Atoms.NumAtom) != null)
                    {
                        int j, k, l, lo, hi;
                        FontObject.VerticalMetric dm = default;
                        lo = hi = cid.Num;
                        // If the CID is the last element, b is null, neither branch runs, and a
                        // single-CID entry with a zeroed metric is added.
                        Atom b = i >= n ? null : font.Resolve(widths[i++]);
                        j = k = l = 0;
                        // Two forms: "first last w1y vx vy" covers a run of CIDs, while "cid [w1y
                        // vx vy ...]" gives each CID from cid upwards one triple.
                        if (b is NumAtom)
                        {
                            // Range form, e.g. 10 20 -1000 500 880 gives one entry 10..20 with
                            // Displacement.Y -1000, Position.X 500, Position.Y 880; missing
                            // trailing values become 0.
                            hi = (b as NumAtom).Num;
                            j = i >= n ? 0 : Atom.GetInt(font.Resolve(widths[i++]));
                            k = i >= n ? 0 : Atom.GetInt(font.Resolve(widths[i++]));
                            l = i >= n ? 0 : Atom.GetInt(font.Resolve(widths[i++]));
                        }
                        else if ((b as WebAlvetor.ABCpdf12.Atoms.ArrayAtom) != null)
                        {
                            wlen = (b as WebAlvetor.ABCpdf12.Atoms.ArrayAtom).Count;
                            // Each triple applies to the next code; the last one is added below.
                            int t = 0;
                            // Stops while the current triple is still unconsumed. With six values,
                            // CID lo gets the first triple here and lo+1 gets the second below;
                            // with seven, the lone seventh value forms the last entry with X and Y
                            // at 0.
                            for (; t + 3 < wlen; t += 3, lo++)
                            {
                                FontObject.VerticalMetric sm = default;
                                sm.Displacement.Y = Atom.GetInt(font.Resolve((b as WebAlvetor.ABCpdf12.Atoms.ArrayAtom)[t]));
                                sm.Position.X = Atom.GetInt(font.Resolve((b as WebAlvetor.ABCpdf12.Atoms.ArrayAtom)[t + 1]));
                                sm.Position.Y = Atom.GetInt(font.Resolve((b as WebAlvetor.ABCpdf12.Atoms.ArrayAtom)[t + 2]));
                                mRanges.Add(new CidRange(lo, lo, sm));
                            }
                            hi = lo;
                            j = t >= wlen ? 0 : Atom.GetInt(font.Resolve((b as WebAlvetor.ABCpdf12.Atoms.ArrayAtom)[t]));
                            k = t + 1 >= wlen ? 0 : Atom.GetInt(font.Resolve((b as WebAlvetor.ABCpdf12.Atoms.ArrayAtom)[t + 1]));
                            l = t + 2 >= wlen ? 0 : Atom.GetInt(font.Resolve((b as WebAlvetor.ABCpdf12.Atoms.ArrayAtom)[t + 2]));
                        }
                        dm.Displacement.X = 0;
                        dm.Displacement.Y = j;
                        dm.Position.X = k;
                        dm.Position.Y = l;
                        mRanges.Add(new CidRange(lo, hi, dm));
                    }
                }
                // Entries sharing a First may end up in any order, since List.Sort is not stable.
                mRanges.Sort();
            }
            return;
        }
        public FontObject.VerticalMetric GetMetric(int code)
        {
            int i;
            if (mRanges != null)
            {
                CidRange k = new CidRange(code, code, default);
                if ((i = mRanges.BinarySearch(k)) >= 0)
                    return mRanges[i].Metric;
                // ~i is the insertion point; only the entry just before it can contain code. For
                // example, with ranges 10..20 and 30..30, code 15 matches 10..20, while code 25
                // falls through to the default.
                if (~i > 0)
                {
                    CidRange cid = mRanges[i = (~i) - 1];
                    if (code >= cid.First && code <= cid.Last)
                        return cid.Metric;
                }
            }
            if (!mFont.NativeWidths.TryGetValue(code, out i))
                i = mFont.DefaultWidth;
            FontObject.VerticalMetric mmetric = mDefaultMetric;
            // Integer division truncates, so a width of 1001 gives 500.
            mmetric.Position.X = i / 2;
            return mmetric;
        }
    }
}
