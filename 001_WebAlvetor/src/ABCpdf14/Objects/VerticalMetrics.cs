using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Objects
{
    /// <summary>
    ///	VerticalMetrics holds all the metrics information held in the font dictionary.
    /// </summary>
    internal sealed class VerticalMetrics
    {
        #region Constructor

        /// <summary>
        /// Encapsulate all the metric information in the font passed in.
        /// </summary>
        public VerticalMetrics(FontObject font)
        {
        	mFont = font;
 
 			// Vertical metrics live on the descendant CID font; without one, only the default
 			// metric and the width fallback in GetMetric apply.
 			FontObject cid = font.Doc.ObjectSoup[font.Descendent] as FontObject;
 			if (cid == null)
 				return;

            ArrayAtom widths;
            int count;
            font = cid;  // descendent font

            // set defaults

           	mDefaultMetric.Position.X = 0; // na.
           	// The defaults hold when the font has no DW2 entry: position Y 880, displacement Y
           	// -1000.
           	mDefaultMetric.Position.Y = 880;  
           	mDefaultMetric.Displacement.X = 0; // na
           	mDefaultMetric.Displacement.Y = -1000;  

			Atom atom = font.Atom;
            // get default widths

			widths = font.Resolve(Atom.GetItem(atom, "DW2")) as ArrayAtom;
            if (widths != null)
            {
                count = widths.Count;

                // A short DW2 array fills the missing values with 0, not with the defaults above.
                mDefaultMetric.Position.Y = 0 < count ? Atom.GetInt(font.Resolve(widths[0])) : 0;
                mDefaultMetric.Displacement.Y = 1 < count ? Atom.GetInt(font.Resolve(widths[1])) : 0;
            }
            // get the bulk of the array if we can, it may or may not be there
            widths = font.Resolve(Atom.GetItem(atom, "W2")) as ArrayAtom;
            // With no W2 entry, mMetrics stays null and every lookup falls back to the default
            // metric.
            count = widths == null ? 0 : widths.Count;
            if (0 >= count)
                return;
            mMetrics = new List<MetricItem>();

            int index = 0;
            while (index < count)
            {
                // Non-numeric items are skipped, so a malformed array is scanned rather than
                // rejected.
                NumAtom na = font.Resolve(widths[index++]) as NumAtom;
                if (na == null)
                    continue;

                int start = na.Num;
                int end = start;
                Atom next = index >= count ? null : font.Resolve(widths[index++]);
                int x = 0;
                int y = 0;
                int rx = 0;
                // Two forms are handled: "start end x y rx" applies one metric to a whole code
                // range, and "start [x y rx ...]" gives one code a triple, from start upwards.
                if (next as NumAtom != null)
                {
                    end = ((NumAtom)next).Num;

                    x = index >= count ? 0 : Atom.GetInt(font.Resolve(widths[index++]));
                    y = index >= count ? 0 : Atom.GetInt(font.Resolve(widths[index++]));
                    rx = index >= count ? 0 : Atom.GetInt(font.Resolve(widths[index++]));
                }
                else if (next as ArrayAtom != null)
                {
                    ArrayAtom entries = (ArrayAtom)next;
                    int j = entries.Count;
                    // In the array form each triple applies to the next code; the last one is
                    // added below.
                    int k = 0;
                    for (; k + 3 < j; k += 3, start++)
                    {
                        FontObject.VerticalMetric single = new FontObject.VerticalMetric();
                        single.Displacement.Y = Atom.GetInt(font.Resolve(entries[k]));
                        single.Position.X = Atom.GetInt(font.Resolve(entries[k + 1]));
                        single.Position.Y = Atom.GetInt(font.Resolve(entries[k + 2]));
                        mMetrics.Add(new MetricItem(start, start, single));
                    }
                    end = start;
                    x = k >= j ? 0 : Atom.GetInt(font.Resolve(entries[k]));
                    y = k + 1 >= j ? 0 : Atom.GetInt(font.Resolve(entries[k + 1]));
                    rx = k + 2 >= j ? 0 : Atom.GetInt(font.Resolve(entries[k + 2]));
                }

                FontObject.VerticalMetric metric = new FontObject.VerticalMetric();
                metric.Displacement.X = 0;
                // The triple is stored as displacement Y first, then position X and Y; e.g. 120
                // [-1000 500 880] gives displacement Y -1000 and position (500, 880).
                metric.Displacement.Y = x;
                metric.Position.X = y;
                metric.Position.Y = rx;

                mMetrics.Add(new MetricItem(start, end, metric));
            }
            // The list is sorted by start code so GetMetric can binary-search it.
            mMetrics.Sort();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Get the width of the given character code.
        /// </summary>
        /// <param name="code">Character code value.</param>
        public FontObject.VerticalMetric GetMetric(int code)
        {
            if (mMetrics != null)
            {
                MetricItem item = new MetricItem(code, code, new FontObject.VerticalMetric());
                // Searching finds an exact start; otherwise the complement gives the insertion
                // point.
                int index = mMetrics.BinarySearch(item);

                if (index >= 0)
                    return mMetrics[index].Metric;
                // maybe we're in the range of a previous item
                index = ~index;
                // The item just before the insertion point is the only candidate range: e.g. for
                // code 15 with ranges starting at 10 and 20, the range starting at 10 matches only
                // if its end is at least 15.
                if (index > 0)
                {
                    index--;
                    item = mMetrics[index];
                    if (code >= item.Start && code <= item.End)
                        return item.Metric;
                }
            }
            int width;
            if (!mFont.NativeWidths.TryGetValue(code, out width))
            	width = mFont.DefaultWidth;
            // The default metric is a struct copy, so setting X here does not alter the stored
            // default.
            FontObject.VerticalMetric result = mDefaultMetric;
            // The X position is half the glyph's horizontal width; e.g. a width of 600 gives 300.
            result.Position.X = width / 2;
            return result;
        }

        #endregion

        #region Fields

        private FontObject mFont;
        private FontObject.VerticalMetric mDefaultMetric;
        private List<MetricItem> mMetrics = null;
        #endregion

        #region MetricItem

        /// <summary>
        /// Ordered by Start only, so overlapping or duplicate ranges compare equal and their order
        /// is not defined.
        /// </summary>
        private sealed class MetricItem : IComparable<MetricItem>
        {
            public MetricItem(int s, int e, FontObject.VerticalMetric m)
            {
                Start = s;
                End = e;
                Metric = m;
            }
            public int CompareTo(MetricItem item)
            {
                return Start.CompareTo(item.Start);
            }
            public override string ToString()
            {
                return $"{Start} {End} {Metric.Position.X} {Metric.Position.Y} {Metric.Displacement.X} {Metric.Displacement.Y})";
            }
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] public int Start;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] public int End;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] public FontObject.VerticalMetric Metric;
        }

        #endregion

    }
}
