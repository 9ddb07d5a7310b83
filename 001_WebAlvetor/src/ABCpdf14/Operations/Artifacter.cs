/*
 * Finds runs of text in a page's content stream that lie wholly inside a header or footer
 * rectangle and wraps each run in marker content. Scan sets the two rectangles and a fresh range
 * list, then Process drives ProcessItem and ShowText: ShowText counts where each text run lands,
 * and ProcessItem records a range when a span closes. Compact then merges touching ranges, and
 * Artifact inserts the markers. The page's contents are replaced by one new stream only if
 * something was inserted.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations
{
    internal class Artifacter : ContentStreamScanner
    {
        /// <summary>
        /// Header rectangle; ShowText counts text inside it in inX, text inside contentY (footer)
        /// in inY, and text in neither in outX.
        /// </summary>
        XRect contentX;
        XRect contentY;
        int inX;
        int inY;
        int outX;
        List<Range> ranges;
        int rangeStart;

        public Artifacter()
        {
            // Only these operator groups are passed to the scanner. The copy constructor shares
            // the same set rather than building a new one.
            List<string> list = new List<string>();
            list.AddRange(OperatorCategories.SpecialGraphicsState);
            list.AddRange(OperatorCategories.TextObjects);
            list.AddRange(OperatorCategories.TextPositioning);
            list.AddRange(OperatorCategories.TextShowing);
            list.AddRange(OperatorCategories.TextState);
            this.Operators = new HashSet<string>(list);
        }

        public Artifacter(Artifacter parent)
          : base((ContentStreamScanner)parent)
        {
            this.Operators = parent.Operators;
        }

        public void Scan(Page page, XRect header, XRect footer)
        {
            bool flag1 = header != null && header.HasArea;
            bool flag2 = footer != null && footer.HasArea;
            if (!flag1 && !flag2)
                return;
            ArrayAtom contents = ArrayAtom.FromContentLayers((IList<StreamObject>)page.GetLayers());
            this.contentX = header;
            this.contentY = footer;
            this.ranges = new List<Range>();
            this.Process((IndirectObject)page, contents);
            // If the count is unchanged, nothing was wrapped and the page is left as it was.
            int count = contents.Count;
            Artifacter.Artifact(Artifacter.Compact(this.ranges), contents);
            if (count == contents.Count)
                return;
            byte[] data = contents.GetData();
            StreamObject so = new StreamObject(page.Soup);
            // Skips the first and last byte of the array's serialized data.
            so.SetData(data, 1, data.Length - 2);
            Atom.RemoveItem(page.Atom, ResourceStrings.GetString(1512994790));
            page.AddLayer(so);
        }

        public override void ProcessItem(IndirectObject owner, ArrayAtom contents, string op, int pos)
        {
            base.ProcessItem(owner, contents, op, pos);
            if (op == ResourceStrings.GetString(1512966230))
            {
                this.inX = this.inY = this.outX = 0;
                this.rangeStart = pos;
            }
            else
            {
                if (!(op == ResourceStrings.GetString(1512966191)))
                    return;
                // A range is kept only if every text run in the span fell in one area. A span with
                // both header and footer text but none outside is neither recorded nor aborted.
                if (this.inX > 0 && this.inY == 0 && this.outX == 0)
                    this.ranges.Add(new Range(this.rangeStart, pos, Artifacter.Range.AreaType.Header));
                if (this.inX == 0 && this.inY > 0 && this.outX == 0)
                    this.ranges.Add(new Range(this.rangeStart, pos, Artifacter.Range.AreaType.Footer));
                if (this.outX <= 0)
                    return;
                this.Abort();
            }
        }

        public override void ShowText(
          List<int> codes,
          List<int> widths,
          List<double> advances,
          double advanceTotal,
          StringBuilder text,
          List<string> strings,
          bool vertical)
        {
            // Builds a box one unit tall, as wide as the total advance (the sides are swapped for
            // vertical text), maps its corners through the text rendering matrix, and takes their
            // bounding rectangle. The footer is tested first, so text inside both rectangles
            // counts as footer.
            XRect sides = !vertical ? XRect.FromSides(0.0, 0.0, advanceTotal, 1.0) : XRect.FromSides(0.0, 0.0, 1.0, advanceTotal);
            XRect xrect = XRect.FromPoints(Text.GetTextRenderingMatrix(this.State).TransformPoints(sides.GetCorners()));
            if (this.contentY != null && this.contentY.Contains(xrect))
                ++this.inY;
            else if (this.contentX != null && this.contentX.Contains(xrect))
                ++this.inX;
            else
                ++this.outX;
        }

        public static List<Range> Compact(List<Range> items)
        {
            if (items == null)
                return (List<Range>)null;
            List<Range> rangeList = new List<Range>();
            foreach (Range range1 in items)
            {
                Range range2 = rangeList.Count > 0 ? rangeList[rangeList.Count - 1] : (Range)null;
                // Start and End are inclusive indices into contents. Header 3–7 followed by Header
                // 8–12 becomes Header 3–12, and the earlier Range object is changed in place.
                if (range2 != null && range1.Area == range2.Area && range1.Start == range2.End + 1)
                    range2.End = range1.End;
                else
                    rangeList.Add(range1);
            }
            return rangeList;
        }

        public static void Artifact(List<Range> items, ArrayAtom contents)
        {
            if (items == null)
                return;
            string str1 = ResourceStrings.GetString(1512988177);
            string str2 = ResourceStrings.GetString(1512988637);
            string str3 = ResourceStrings.GetString(1512966415);
            // Working from the last range back keeps the earlier indices valid. Inserting after
            // End before inserting at Start does the same for each range's own Start.
            items.Reverse();
            foreach (Range range in items)
            {
                contents.InsertRange(range.End + 1, ArrayAtom.FromContentStream(str3));
                string content = range.Area == Range.AreaType.Header ? str1 : str2;
                contents.InsertRange(range.Start, ArrayAtom.FromContentStream(content));
            }
        }

        [DebuggerDisplay("\\{ {Start} to {End} of {Area} \\}")]
        public class Range
        {
            public int Start;
            public int End;
            public Range.AreaType Area;

            public Range(int start, int end, Range.AreaType area)
            {
                this.Start = start;
                this.End = end;
                this.Area = area;
            }

            public enum AreaType
            {
                Header,
                Footer,
            }
        }
    }
}
