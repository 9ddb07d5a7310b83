/*
 * Builds and queries a tree of text blocks on PDF pages. Leaves wrap one TextParagraph. Inner
 * nodes hold Kids arranged as a column (stacked vertically) or a row (side by side), and each
 * node's Rect grows by union as kids are adopted. The Adopt variants decide whether a candidate
 * may join a group by checking alignment, page, overlap with blocks in a shared community list, or
 * shared tab lines, and a rejected candidate leaves the group as it was. The finished tree is
 * sorted into reading order, flattened, and walked kids-first to pull out text, paragraphs and
 * per-page tab tables, with Parent links set on every adoption so a node can skip its own kids.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace WebAlvetor.ABCpdf12.Operations
{
    /// <summary>
    /// Vertical coordinates grow upward, with Top above Bottom, so top-to-bottom orderings put
    /// larger Top or Bottom values first.
    /// </summary>
    [DebuggerDisplay("Rect = {Rect.ToString(\"N1\")} Text = {Text}")]
    sealed internal class TextBlock
    {
        /// <summary>
        /// Used by FromPara and GetTextTables; leaves IsColumn true and Kids as the empty list from
        /// the field initialiser.
        /// </summary>
        private TextBlock() { }
        public TextBlock(bool isColumn)
        {
            IsColumn = isColumn;
        }
        /// <summary>
        /// The caller's list becomes Kids itself, and Rect is grown by union over every kid's Rect.
        /// </summary>
        public TextBlock(List<TextBlock> kids, bool isColumn)
        {
            Kids = kids;
            IsColumn = isColumn;
            foreach (var kid in Kids)
            {
                kid.Parent = this;
                Rect.Union(kid.Rect);
            }
        }
        /// <summary>
        /// Makes one leaf per entry from paras[startIndex] to paras[startIndex + length - 1]; a
        /// length of 0 gives an empty list, and a range past the end throws from the list indexer.
        /// </summary>
        public static List<TextBlock> FromParas(List<TextParagraph> paras, int startIndex, int length)
        {
            List<TextBlock> blocks = new List<TextBlock>();
            for (int i = 0; i < length; i++)
            {
                TextBlock block = FromPara(paras[i + startIndex]);
                blocks.Add(block);
            }
            return blocks;
        }
        /// <summary>
        /// Kids is set to null here, unlike every other constructor, so leaves are recognised by
        /// Para being set.
        /// </summary>
        public static TextBlock FromPara(TextParagraph para)
        {
            return new TextBlock
            {
                Para = para,
                Rect = new XRectStruct(para.Rect),
                Kids = null
            };
        }
        /// <summary>
        /// Takes the page from the paragraph or, failing that, recursively from the first kid; 0
        /// means no page is known, and Adopt(TextBlock) then accepts the block onto any page.
        /// </summary>
        public int PageID
        {
            get
            {
                if (Para != null) return Para.PageID;
                if (Kids.Count > 0) return Kids[0].PageID;
                return 0;
            }
        }
        public int TabCount
        {
            get { return (Para != null) ? Para.TabCount : 0; }
        }
        public string Text
        {
            get { return GetText(new StringBuilder()).ToString(); }
        }
        public TagUtils.ListType ListType
        {
            get
            {
                if (Para != null) return Para.ListType;
                if (Kids.Count > 0) return Kids[0].ListType;
                return TagUtils.ListType.None;
            }
        }
        public int BlockID;
        /// <summary>
        /// Extent along the stacking direction: height for a column, width for a row.
        /// </summary>
        public double Measure
        {
            get { return IsColumn ? Rect.Height : Rect.Width; }
        }
        /// <summary>
        /// A column 300 high with 4 kids gives 75; with no kids it returns double.MaxValue, so it
        /// compares larger than any real size.
        /// </summary>
        public double MeanKidSize
        {
            get
            {
                if (Kids == null || Kids.Count == 0)
                    return double.MaxValue;
                return Measure / Kids.Count;
            }
        }
        /// <summary>
        /// Called before the kid's rect is unioned in, so leniency scales with the group's current
        /// width. Flags only go from true to false: with a width of 200 and leniency of 10, a kid
        /// whose left edge is 4 off keeps Left, but one whose right edge is 15 off clears Right for
        /// good.
        /// </summary>
        public bool UpdateHorizontalAlignment(TextBlock kid)
        {
            double lenient = TagUtils.ArbitraryGroupAlignmentLeniency * Rect.Width;
            if (HorizontalAlignmentLeft)
            {
                double variance = Math.Abs(kid.Rect.Left - Rect.Left);
                HorizontalAlignmentLeft = variance < lenient;
            }
            if (HorizontalAlignmentRight)
            {
                double variance = Math.Abs(kid.Rect.Right - Rect.Right);
                HorizontalAlignmentRight = variance < lenient;
            }
            if (HorizontalAlignmentCenter)
            {
                double cl = kid.Rect.Left + (kid.Rect.Width / 2.0);
                double ce = Rect.Left + (Rect.Width / 2.0);
                double variance = Math.Abs(cl - ce);
                HorizontalAlignmentCenter = variance < lenient;
            }
            return HorizontalAlignmentLeft || HorizontalAlignmentRight || HorizontalAlignmentCenter;
        }
        /// <summary>
        /// Same test on the vertical axis, scaled by the current height, with the centre measured
        /// up from Bottom.
        /// </summary>
        public bool UpdateVerticalAlignment(TextBlock kid)
        {
            double lenient = TagUtils.ArbitraryGroupAlignmentLeniency * Rect.Height;
            if (VerticalAlignmentTop)
            {
                double variance = Math.Abs(kid.Rect.Top - Rect.Top);
                VerticalAlignmentTop = variance < lenient;
            }
            if (VerticalAlignmentBottom)
            {
                double variance = Math.Abs(kid.Rect.Bottom - Rect.Bottom);
                VerticalAlignmentBottom = variance < lenient;
            }
            if (VerticalAlignmentCenter)
            {
                double cb = kid.Rect.Bottom + (kid.Rect.Height / 2.0);
                double ce = Rect.Bottom + (Rect.Height / 2.0);
                double variance = Math.Abs(cb - ce);
                VerticalAlignmentCenter = variance < lenient;
            }
            return VerticalAlignmentTop || VerticalAlignmentBottom || VerticalAlignmentCenter;
        }
        public bool Adopt(TextBlock kid, List<TextBlock> community)
        {
            bool rv = true;
            // must be (roughly) geometrically aligned with existing kids
            bool leftState = HorizontalAlignmentLeft;
            bool rightState = HorizontalAlignmentRight;
            bool centerState = HorizontalAlignmentCenter;
            bool topState = VerticalAlignmentTop;
            bool bottomState = VerticalAlignmentBottom;
            bool centerHState = VerticalAlignmentCenter;
            // The first kid skips this check. Both axes are updated, but only the axis across the
            // stacking direction decides: a column needs horizontal alignment, a row needs
            // vertical.
            if (rv && Kids.Count > 0)
            {
                bool hv = UpdateHorizontalAlignment(kid);
                bool vv = UpdateVerticalAlignment(kid);
                rv = IsColumn ? hv : vv;
            }
            if (rv)
            {
                var originalRect = Rect;
                // Union happens before the overlap test, so Intersects checks the grown extent the
                // group would have.
                Rect.Union(kid.Rect);
                // kid must not (roughly) overlap any kid in the community
                if (rv && Kids.Count > 0 && community != null)
                {
                    // Intersects skips this node, its own kids and the candidate, so only outside
                    // blocks can veto; no overlap test is made for the first kid.
                    rv = Intersects(community, kid) == null;
                }
                if (rv)
                {
                    Kids.Add(kid);
                    kid.Parent = this;
                }
                else
                {
                    // Puts back the extent saved before the union, so a rejected kid does not
                    // enlarge the group.
                    Rect = originalRect;
                }
            }
            if (!rv)
            {
                HorizontalAlignmentLeft = leftState;
                HorizontalAlignmentRight = rightState;
                HorizontalAlignmentCenter = centerState;
                VerticalAlignmentTop = topState;
                VerticalAlignmentBottom = bottomState;
                VerticalAlignmentCenter = centerHState;
            }
            return rv;
        }
        /// <summary>
        /// Returns the first block in community whose Rect meets this node's Rect, ignoring this
        /// node, its kids and ignore; returns null when there is none or community is empty.
        /// </summary>
        public TextBlock Intersects(IEnumerable<TextBlock> community, TextBlock ignore)
        {
            foreach (var kid in community)
                if (kid != this && kid.Parent != this && kid != ignore && Rect.IntersectsWith(kid.Rect))
                    return kid;
            return null;
        }
        public bool AdoptAsColumnRow(TextBlock kid, List<TextBlock> community)
        {
            bool rv = true;
            if (rv && Kids.Count > 0)
            {
                // Requires horizontal overlap, with touching allowed: self spanning 100..200 and a
                // kid spanning 200..260 passes, since neither 100 > 260 nor 200 < 200 holds.
                rv = !(Rect.Left > kid.Rect.Right ||
                       Rect.Right < kid.Rect.Left);
            }
            if (rv)
            {
                // Changes collect in a local rect and reach Rect only on success, so rejection
                // leaves the node as it was.
                var rect = Rect;
                rect.Union(kid.Rect);
                HashSet<TextBlock> ignore = null;
                if (Kids.Count > 0 && community != null)
                {
                    for (int i = 0; i < community.Count; i++)
                    {
                        var b = community[i];
                        if (b == this || b == kid)
                            continue;
                        if (ignore != null && ignore.Contains(b))
                            continue;
                        // Blocks holding fewer paragraphs than ArbitraryMinimumTableHeight are
                        // absorbed rather than allowed to block the kid: rect grows over them and
                        // the scan starts again (resuming at index 1, since the increment runs
                        // after continue), so earlier blocks are retested against the larger rect.
                        if (b.Paras < TagUtils.ArbitraryMinimumTableHeight)
                        {
                            if (ignore == null)
                                ignore = new HashSet<TextBlock>();
                            ignore.Add(b);
                            rect.Union(b.Rect);
                            i = 0;
                            continue;
                        }
                        // Any other block touching the grown rect rejects the kid and stops the
                        // scan.
                        rv = !rect.IntersectsWith(b.Rect);
                        if (!rv)
                            break;
                    }
                }
                if (rv)
                {
                    Kids.Add(kid);
                    kid.Parent = this;
                    // Absorbed small blocks become kids too and are removed from the caller's
                    // community list.
                    if (ignore != null)
                    {
                        foreach (var i in ignore)
                        {
                            Kids.Add(i);
                            i.Parent = this;
                            community.Remove(i);
                        }
                    }
                    Rect = rect;
                }
            }
            return rv;
        }
        public bool AdoptAsTableColumn(TextBlock kid, List<TextBlock> community, Dictionary<TextBlock, HashSet<int>> tabLines)
        {
            bool rv = true;
            if (rv && Kids.Count > 0)
            {
                // Requires the kid's vertical range to overlap this node's range, given that Top
                // lies above Bottom.
                rv = !(Rect.Top < kid.Rect.Bottom ||
                       Rect.Bottom > kid.Rect.Top);
            }
            if (rv)
            {
                var rect = Rect;
                rect.Union(kid.Rect);
                if (Kids.Count > 0 && community != null)
                {
                    for (int i = 0; i < community.Count; i++)
                    {
                        var b = community[i];
                        // Blocks already parented here are skipped, so existing columns never veto
                        // the candidate.
                        if (b.Parent == this || b == kid)
                            continue;
                        rv = !rect.IntersectsWith(b.Rect);
                        if (!rv)
                            break;
                    }
                }
                HashSet<int> hTabLines = null;
                HashSet<int> vTabLines = null;
                if (rv)
                {
                    // Gathers the TabLine of each paragraph among the kid's direct kids, where a
                    // negative value means no tab line; kid.Kids is enumerated without a null
                    // check.
                    vTabLines = new HashSet<int>();
                    foreach (var k in kid.Kids)
                    {
                        var line = (k.Para != null) ? k.Para.TabLine : -1;
                        if (line >= 0)
                            vTabLines.Add(line);
                    }
                    tabLines.TryGetValue(this, out hTabLines);
                    // The first column is accepted with whatever lines it has. Later ones need a
                    // stored set for this node and strictly more shared lines than kid.Kids.Count
                    // times ArbitraryMinimumTabGroupOverlap; if that product is 3 for a
                    // 6-paragraph column, 4 shared lines are needed.
                    if (Kids.Count > 0)
                    {
                        rv = hTabLines != null;
                        if (rv)
                        {
                            // IntersectWith narrows vTabLines in place to the lines shared with
                            // hTabLines.
                            vTabLines.IntersectWith(hTabLines);
                            rv = vTabLines.Count > kid.Kids.Count * TagUtils.ArbitraryMinimumTabGroupOverlap;
                        }
                    }
                }
                if (rv)
                {
                    Kids.Add(kid);
                    kid.Parent = this;
                    Rect = rect;
                    // The first column's lines are stored under this node. For later columns
                    // vTabLines is already a subset of hTabLines, so the union adds nothing.
                    if (hTabLines == null)
                        tabLines[this] = vTabLines;
                    else
                        hTabLines.UnionWith(vTabLines);
                }
            }
            return rv;
        }
        /// <summary>
        /// Rejects only when the kid has a known page that differs from the first existing kid's
        /// page; otherwise it always grows Rect and adopts.
        /// </summary>
        public bool Adopt(TextBlock kid)
        {
            // must all be on same page
            if (kid.PageID != 0 && Kids.Count > 0 && Kids[0].PageID != kid.PageID)
                return false;
            // enlarge self to include kid
            var rect = Rect;
            rect.Union(kid.Rect);
            Rect = rect;
            // add kid
            Kids.Add(kid);
            kid.Parent = this;
            return true;
        }
        public TextBlock AddKid()
        {
            // A new row has no paragraph or kids, so its PageID is 0 and the page check always
            // passes.
            TextBlock kid = new TextBlock(false);
            Adopt(kid);
            return kid;
        }
        /// <summary>
        /// Parent links of the removed kids are left pointing at this node.
        /// </summary>
        public void ClearKids()
        {
            Rect = new XRectStruct();
            Kids.Clear();
        }
        /// <summary>
        /// Uses only the direct kids' current rects; deeper rects are not recomputed first.
        /// </summary>
        public void UpdateRectFromImmediateKids()
        {
            Rect = new XRectStruct();
            foreach (var kid in Kids)
                Rect.Union(kid.Rect);
        }
        public void Sort(bool leftToRight, bool topToBottom)
        {
            Sort(leftToRight, topToBottom, true);
        }
        /// <summary>
        /// The two-argument overload recurses again, so the whole subtree is sorted. Columns order
        /// kids by descending Bottom and rows by ascending Left, then reverse for bottom-to-top or
        /// right-to-left; List.Sort is unstable, so ties may change order.
        /// </summary>
        public void Sort(bool leftToRight, bool topToBottom, bool recursive)
        {
            if (Kids == null)
                return;
            if (recursive)
            {
                foreach (var kid in Kids)
                    kid.Sort(leftToRight, topToBottom);
            }
            if (IsColumn)
            {
                Kids.Sort((a, b) => b.Rect.Bottom.CompareTo(a.Rect.Bottom));
                if (!topToBottom)
                    Kids.Reverse();
            }
            else
            {
                Kids.Sort((a, b) => a.Rect.Left.CompareTo(b.Rect.Left));
                if (!leftToRight)
                    Kids.Reverse();
            }
        }
        /// <summary>
        /// With epsilon 2, tops of 500 and 501.5 count as one line and sort by Left; tops of 500
        /// and 480 put the 500 block first.
        /// </summary>
        public static void SortTopToBottomLeftToRight(List<TextBlock> blocks, double epsilon, bool invertHorizontalOrder)
        {
            blocks.Sort((a, b) =>
            {
                bool sameLine = Math.Abs(a.Rect.Top - b.Rect.Top) < epsilon;
                if (sameLine)
                    return invertHorizontalOrder ? -a.Rect.Left.CompareTo(b.Rect.Left) : a.Rect.Left.CompareTo(b.Rect.Left);
                return -a.Rect.Top.CompareTo(b.Rect.Top);
            });
        }
        public StringBuilder GetText(StringBuilder sb)
        {
            return GetText(sb, 1000);
        }
        /// <summary>
        /// Each level decrements maxDepth and throws once it is used up, which stops runaway
        /// recursion such as a cycle in Kids. Kids' text comes before the node's own paragraph, one
        /// line per paragraph.
        /// </summary>
        public StringBuilder GetText(StringBuilder sb, int maxDepth)
        {
            if (maxDepth-- <= 0)
                throw new StackOverflowException();
            if (Kids != null)
            {
                foreach (var kid in Kids)
                    kid.GetText(sb, maxDepth);
            }
            if (Para != null)
            {
                sb.AppendLine(Para.Text);
            }
            return sb;
        }
        /// <summary>
        /// Depth-first search that returns the first paragraph found, or null when no descendant
        /// has one.
        /// </summary>
        public TextParagraph GetTextParagraph()
        {
            if (Para != null)
                return Para;
            for (int i = 0; i < Kids.Count; i++)
            {
                TextParagraph para = Kids[i].GetTextParagraph();
                if (para != null)
                    return para;
            }
            return null;
        }
        public List<TextParagraph> GetTextParagraphs(List<TextParagraph> paras)
        {
            GetLeafNodes(paras, null);
            return paras;
        }
        /// <summary>
        /// Replaces Kids with every paragraph-bearing descendant in document order, dropping
        /// intermediate nodes and re-parenting the leaves here; Rect is left unchanged.
        /// </summary>
        public void Flatten()
        {
            List<TextBlock> blocks = new List<TextBlock>();
            GetLeafNodes(null, blocks);
            Kids = blocks;
            for (int i = 0; i < Kids.Count; i++)
            {
                Kids[i].Parent = this;
            }
        }
        /// <summary>
        /// Kids-first walk; pass null for either list to skip collecting it.
        /// </summary>
        public void GetLeafNodes(List<TextParagraph> paras, List<TextBlock> blocks)
        {
            if (Kids != null)
            {
                foreach (var kid in Kids)
                    kid.GetLeafNodes(paras, blocks);
            }
            if (Para != null)
            {
                if (paras != null)
                    paras.Add(Para);
                if (blocks != null)
                    blocks.Add(this);
            }
        }
        public void GetTextTables(Dictionary<int, List<TextBlock>> tables, Dictionary<int, List<TextBlock>> paras)
        {
            bool inTabGroupSequence = false;
            GetTextTables(tables, paras, ref inTabGroupSequence);
        }
        /// <summary>
        /// Walks paragraphs in tree order. inTabGroupSequence is shared by ref across the walk, so
        /// consecutive tabbed paragraphs on a page join the same table.
        /// </summary>
        public void GetTextTables(Dictionary<int, List<TextBlock>> tables, Dictionary<int, List<TextBlock>> paras, ref bool inTabGroupSequence)
        {
            if (Kids != null)
            {
                foreach (var kid in Kids)
                    kid.GetTextTables(tables, paras, ref inTabGroupSequence);
            }
            if (this.Para != null)
            {
                // tabs only apply to paragraphs
                List<TextBlock> blocks = null;
                // The first paragraph seen on a page creates that page's table list and breaks any
                // running sequence.
                tables.TryGetValue(PageID, out blocks);
                if (blocks == null)
                {
                    blocks = new List<TextBlock>();
                    tables[PageID] = blocks;
                    inTabGroupSequence = false;   // lost trail; new page
                }
                bool addedTo = false;
                bool tabbed = Para.Tabbed;
                // A tabbed paragraph that starts a sequence opens an empty table, and the next
                // branch then adds the paragraph to it.
                if (!inTabGroupSequence && tabbed)
                {
                    blocks.Add(new TextBlock()); // new table;
                    inTabGroupSequence = true;
                    addedTo = true;
                }
                if (inTabGroupSequence && tabbed)
                {
                    // Adopt(TextBlock) fails only on a page mismatch, in which case the paragraph
                    // starts another table.
                    if (!blocks[blocks.Count - 1].Adopt(this))
                    {
                        blocks.Add(new TextBlock()); // new table;
                        blocks[blocks.Count - 1].Adopt(this);
                    }
                    addedTo = true;
                }
                // An untabbed paragraph ends the sequence, so the next tabbed one opens a new
                // table.
                inTabGroupSequence = tabbed;
                // Paragraphs not placed in a table are collected per page in paras.
                if (!addedTo)
                {
                    List<TextBlock> tabbedParas = null;
                    paras.TryGetValue(PageID, out tabbedParas);
                    if (tabbedParas == null)
                    {
                        tabbedParas = new List<TextBlock>();
                        paras[PageID] = tabbedParas;
                    }
                    tabbedParas.Add(this);
                }
            }
        }
        /// <summary>
        /// Records the deepest level reached, stopping descent at iDepth, and counts every visited
        /// descendant that holds a Para; the starting node is never counted.
        /// </summary>
        static void MeasureDepth(TextBlock node, int cDepth, ref int mDepth, ref int mParas, int iDepth)
        {
            if (cDepth > mDepth)
                mDepth = cDepth;
            if (cDepth >= iDepth)
                return;
            if (node.Kids != null)
            {
                foreach (var kid in node.Kids)
                {
                    MeasureDepth(kid, cDepth + 1, ref mDepth, ref mParas, iDepth);
                    if (kid.Para != null)
                        mParas++;
                }
            }
        }
        /// <summary>
        /// 0 for a node with no kids, 1 for a node whose kids are all leaves.
        /// </summary>
        public int Depth
        {
            get
            {
                int mDepth = 0, mParas = 0, iDepth = 1000;
                MeasureDepth(this, 0, ref mDepth, ref mParas, iDepth);
                return mDepth;
            }
        }
        /// <summary>
        /// Counts paragraph-bearing descendants, so a lone leaf reports 0.
        /// </summary>
        public int Paras
        {
            get
            {
                int mDepth = 0, mParas = 0, iDepth = 1000;
                MeasureDepth(this, 0, ref mDepth, ref mParas, iDepth);
                return mParas;
            }
        }
        /// <summary>
        /// False when descent reaches the 1000-level cap, as a cycle in Kids would cause.
        /// </summary>
        public bool IsValid
        {
            get
            {
                int mDepth = 0, mParas = 0, iDepth = 1000;
                MeasureDepth(this, 0, ref mDepth, ref mParas, iDepth);
                return mDepth < iDepth;
            }
        }
        /// <summary>
        /// Empty by default; null only for leaves made by FromPara.
        /// </summary>
        public List<TextBlock> Kids = new List<TextBlock>();
        public bool IsColumn = true;
        public bool HorizontalAlignmentLeft = true; // also true for equally centered - used in adoption logic
        public bool HorizontalAlignmentRight = true; // also true for equally centered - used in adoption logic
        public bool HorizontalAlignmentCenter = true; // also true for equally left or right - used in adoption logic
        public bool VerticalAlignmentTop = true; // also true for equally middle - used in adoption logic
        public bool VerticalAlignmentBottom = true; // also true for equally middle - used in adoption logic
        public bool VerticalAlignmentCenter = true; // also true for equally top or bottom - used in adoption logic
        /// <summary>
        /// Set only on leaves; inner nodes take their text and page from their kids.
        /// </summary>
        public TextParagraph Para;
        public TextBlock Parent;
        /// <summary>
        /// Grown by union as kids are adopted; ClearKids and UpdateRectFromImmediateKids reset it.
        /// </summary>
        public XRectStruct Rect;
        public XRectStruct[] TableColumns;
        public int TableHeaderRows;
        public string CustomTag;
    }
}
