/*
 * Builds and queries a tree of text regions on a page. Leaves wrap a single TextParagraph with its
 * rectangle, and inner blocks group kids stacked vertically (a column) or horizontally (a row),
 * with Rect grown by union as kids join. Grouping code calls the Adopt variants to try adding a
 * block to a parent. The community-aware variants check alignment, overlap or shared tab lines,
 * then test the grown rectangle against a caller-supplied community list of other blocks, and
 * leave the parent's kids unchanged when they refuse. Once built, the tree is ordered with Sort
 * and read back depth-first by GetText, GetLeafNodes, Flatten and GetTextTables. Depth, Paras and
 * IsValid rescan the subtree with a cap of 1000 levels so that a cyclic tree cannot recurse
 * without end.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace WebAlvetor.ABCpdf13.Operations
{
    using WebAlvetor.ABCpdf13;
    using Atom;

    [DebuggerDisplay("Rect = {Rect.ToString(\"N1\")} Text = {Text}")]
    internal sealed class TextBlock
    {
        /// <summary>
        /// Used by FromPara and by GetTextTables for table groups; it leaves IsColumn true and Kids
        /// as an empty list until FromPara overwrites it.
        /// </summary>
        private TextBlock() { }
        public TextBlock(bool isColumn) { IsColumn = isColumn; }
        public TextBlock(List<TextBlock> kids, bool isColumn)
        {
            // The caller's list becomes Kids itself, so later Adopt calls add to that same list.
            Kids = kids;
            IsColumn = isColumn;
            foreach (TextBlock kid in Kids)
            {
                kid.Parent = this;
                Rect.Union(kid.Rect);
            }
        }

        /// <summary>
        /// Wraps paras[startIndex] through paras[startIndex + length - 1] as leaf blocks, in order;
        /// a length of zero gives an empty list, and a range past the end throws from the list
        /// indexer.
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
        /// Leaves get Kids set to null, not an empty list, which is how Sort, GetText, GetLeafNodes
        /// and MeanKidSize tell them apart from an inner block that has no kids yet.
        /// </summary>
        public static TextBlock FromPara(TextParagraph para)
        {
            // now create the actual block
            TextBlock block = new TextBlock() { Para = para, Rect = new XRectStruct(para.Rect), Kids = null };
            return block;
        }

        /// <summary>
        /// A leaf reports its paragraph's page and an inner block reports its first kid's page,
        /// found recursively; a block with no kids reports 0, which Adopt(TextBlock) treats as
        /// matching any page.
        /// </summary>
        public int PageID
        {
            get
            {
                if (Para != null) return Para.PageID;
                else if (Kids.Count > 0) return Kids[0].PageID;
                return 0;
            }
        }

        public int TabCount
        {
            get
            {
                // Only leaves carry a tab count; inner blocks report 0 rather than summing their
                // kids.
                if (Para == null) return 0;
                return Para.TabCount;
            }
        }

        public string Text
        {
            get
            {
                // Builds a new string on each read by walking the whole subtree, so it is costly
                // to call in a loop.
                return GetText(new StringBuilder()).ToString();
            }
        }

        public TagUtils.ListType ListType
        {
            get
            {
                // Follows Kids[0] down to a leaf, so a group takes the list type of whichever kid
                // is first in the current order.
                if (Para != null) return Para.ListType;
                else if (Kids.Count > 0) return Kids[0].ListType;
                return TagUtils.ListType.None;
            }
        }

        public double Measure
        {
            get
            {
                // Extent along the stacking direction: a column stacks kids vertically so its
                // height counts, and a row stacks them horizontally so its width counts.
                if (!IsColumn) return Rect.Width;
                return Rect.Height;
            }
        }

        public double MeanKidSize
        {
            get
            {
                // if this is a paragraph then kids is null and we must return something that will not trigger block merging
                if (Kids == null || Kids.Count == 0) return double.MaxValue;
                // For example, a column 300 high holding 6 kids gives 50 per kid.
                return Measure / Kids.Count;
            }
        }

        /// <summary>
        /// Narrows the three horizontal alignment flags against one candidate kid, comparing it
        /// with the group's current Rect, which Adopt has not yet grown to include the kid. A
        /// cleared flag never returns to true, so each flag records whether every kid tested so far
        /// shares that edge or centre. If the leniency were 0.1, a 200-wide group would accept
        /// edges within 20 units. Returns whether any alignment still holds.
        /// </summary>
        public bool UpdateHorizontalAlignment(TextBlock kid)
        {
            double threshold = TagUtils.ArbitraryGroupAlignmentLeniency * Rect.Width;
            if (HorizontalAlignmentLeft)
            {
                double diff = Math.Abs(kid.Rect.Left - Rect.Left);
                HorizontalAlignmentLeft = diff < threshold;
            }
            if (HorizontalAlignmentRight)
            {
                double diff = Math.Abs(kid.Rect.Right - Rect.Right);
                HorizontalAlignmentRight = diff < threshold;
            }
            if (HorizontalAlignmentCenter)
            {
                // Despite the names, these are horizontal centres: left plus half the width.
                double kidRight = kid.Rect.Left + kid.Rect.Width / 2d;
                double thisRight = Rect.Left + Rect.Width / 2d;
                double diff = Math.Abs(kidRight - thisRight);
                HorizontalAlignmentCenter = diff < threshold;
            }
            return HorizontalAlignmentLeft || HorizontalAlignmentRight || HorizontalAlignmentCenter;
        }

        /// <summary>
        /// Vertical counterpart of UpdateHorizontalAlignment, with the tolerance scaled by the
        /// group's height instead of its width.
        /// </summary>
        public bool UpdateVerticalAlignment(TextBlock kid)
        {
            double threshold = TagUtils.ArbitraryGroupAlignmentLeniency * Rect.Height;
            if (VerticalAlignmentTop)
            {
                double diff = Math.Abs(kid.Rect.Top - Rect.Top);
                VerticalAlignmentTop = diff < threshold;
            }
            if (VerticalAlignmentBottom)
            {
                double diff = Math.Abs(kid.Rect.Bottom - Rect.Bottom);
                VerticalAlignmentBottom = diff < threshold;
            }
            if (VerticalAlignmentCenter)
            {
                // Despite the names, these are vertical centres: bottom plus half the height.
                double kidBottom = kid.Rect.Bottom + kid.Rect.Height / 2d;
                double thisBottom = Rect.Bottom + Rect.Height / 2d;
                double diff = Math.Abs(kidBottom - thisBottom);
                VerticalAlignmentCenter = diff < threshold;
            }
            return VerticalAlignmentTop || VerticalAlignmentBottom || VerticalAlignmentCenter;
        }

        /// <summary>
        /// Tries to add kid as a column or row member and returns whether it did; the first kid is
        /// accepted without any alignment or overlap test.
        /// </summary>
        public bool Adopt(TextBlock kid, List<TextBlock> community)
        {
            bool adopted = true;
            bool save_HorizontalAlignmentLeft = HorizontalAlignmentLeft;
            bool save_HorizontalAlignmentRight = HorizontalAlignmentRight;
            bool save_HorizontalAlignmentCenter = HorizontalAlignmentCenter;
            bool save_VerticalAlignmentTop = VerticalAlignmentTop;
            bool save_VerticalAlignmentBottom = VerticalAlignmentBottom;
            bool save_VerticalAlignmentCenter = VerticalAlignmentCenter;

            if (adopted && Kids.Count > 0)
            {
                // Both axes are updated though only one decides, so an accepted kid also narrows
                // the other axis's flags.
                bool horizontal_ok = UpdateHorizontalAlignment(kid);
                bool vertical_ok = UpdateVerticalAlignment(kid);
                // A column needs kids that line up left, right or centre; a row needs kids that
                // line up top, bottom or centre.
                adopted = IsColumn ? horizontal_ok : vertical_ok;
            }

            if (adopted)
            {
                XRectStruct save_Rect = Rect;
                Rect.Union(kid.Rect);
                // Kids.Count is read before the kid is added, so the first kid skips this test
                // too; the grown Rect must not overlap any community block other than this group,
                // its direct kids and the candidate.
                if (Kids.Count > 0 && community != null)
                {
                    adopted = Intersects(community, kid) == null;
                }
                if (adopted)
                {
                    Kids.Add(kid);
                    kid.Parent = this;
                }
                else
                {
                    // Undoes the union so a refused kid leaves the bounds as they were.
                    Rect = save_Rect;
                }
            }

            // The alignment updates cleared flags while testing, so they are put back whichever
            // test refused the kid.
            if (!adopted)
            {
                HorizontalAlignmentLeft = save_HorizontalAlignmentLeft;
                HorizontalAlignmentRight = save_HorizontalAlignmentRight;
                HorizontalAlignmentCenter = save_HorizontalAlignmentCenter;
                VerticalAlignmentTop = save_VerticalAlignmentTop;
                VerticalAlignmentBottom = save_VerticalAlignmentBottom;
                VerticalAlignmentCenter = save_VerticalAlignmentCenter;
            }
            return adopted;
        }

        /// <summary>
        /// Returns the first community block whose rectangle overlaps this Rect, or null; this
        /// block, its direct kids and ignore are skipped, but deeper descendants are not.
        /// </summary>
        public TextBlock Intersects(IEnumerable<TextBlock> community, TextBlock ignore)
        {
            foreach (TextBlock block in community)
            {
                if (block != this && block.Parent != this && block != ignore)
                {
                    if (Rect.IntersectsWith(block.Rect)) return block;
                }
            }
            return null;
        }

        /// <summary>
        /// Adds kid as a row of a column; the first kid is taken without tests. While the grown
        /// rectangle is checked, any other community block holding fewer paragraphs than
        /// TagUtils.ArbitraryMinimumTableHeight is swept into the column and widens the rectangle
        /// instead of blocking it, while every larger block must not intersect. On success the
        /// swept blocks become kids too and are removed from community, so a caller iterating
        /// community must expect it to shrink.
        /// </summary>
        public bool AdoptAsColumnRow(TextBlock kid, List<TextBlock> community)
        {
            bool adopted = true;
            if (adopted && Kids.Count > 0)
            {
                // Refused only when the kid lies wholly to the left or wholly to the right of the
                // column.
                adopted = !(Rect.Left > kid.Rect.Right || Rect.Right < kid.Rect.Left);
            }

            if (adopted)
            {
                XRectStruct newRect = Rect;
                newRect.Union(kid.Rect);

                HashSet<TextBlock> additions = null;
                if (Kids.Count > 0 && community != null)
                {
                    for (int blocki = 0; blocki < community.Count; blocki++)
                    {
                        TextBlock block = community[blocki];
                        if (block != this && block != kid && 
                            (additions == null || !additions.Contains(block)))
                        {
                            // this block has not been added in another plausible sub-block
                            // might it be one of those tiny blocks that used to be a standalone (ie not an adopted kid) paragraph
                            if (block.Paras < TagUtils.ArbitraryMinimumTableHeight)
                            {
                                if (additions == null)
                                    additions = new HashSet<TextBlock>();
                                additions.Add(block);
                                newRect.Union(block.Rect);
                                // The rectangle has grown, so the index is reset and earlier
                                // blocks are tested again against it.
                                blocki = 0;
                                continue;
                            }
                            adopted = !newRect.IntersectsWith(block.Rect);
                            if (!adopted)
                                break;
                        }
                    }
                }
                if (adopted)
                {
                    Kids.Add(kid);
                    kid.Parent = this;
                    if (additions != null)
                    {
                        foreach (TextBlock addition in additions)
                        {
                            Kids.Add(addition);
                            addition.Parent = this;
                            community.Remove(addition);
                        }
                    }
                    Rect = newRect;
                }
            }
            return adopted;
        }

        /// <summary>
        /// Adds kid as a further column of a table when the vertical spans overlap, the grown
        /// rectangle hits no community block outside this table, and the kid's rows share enough
        /// tab lines with those recorded for this table in tabLines, a caller-owned dictionary this
        /// method fills. The first kid skips all three tests and its lines become the table's set.
        /// </summary>
        public bool AdoptAsTableColumn(TextBlock kid, List<TextBlock> community, Dictionary<TextBlock, HashSet<int>> tabLines)
        {
            bool adopted = true;
            if (adopted && Kids.Count > 0)
            {
                // With Top above Bottom, this passes when the vertical ranges overlap or touch:
                // Top 500 and Bottom 400 against a kid spanning 350 to 450 passes.
                adopted = !(Rect.Top < kid.Rect.Bottom || Rect.Bottom > kid.Rect.Top);
            }
            if (adopted)
            {
                XRectStruct newRect = Rect;
                newRect.Union(kid.Rect);

                if (Kids.Count > 0 && community != null)
                {
                    for (int blocki = 0; blocki < community.Count; blocki++)
                    {
                        TextBlock block = community[blocki];
                        if (block.Parent != this && block != kid)
                        {
                            adopted = !newRect.IntersectsWith(block.Rect);
                            if (!adopted)
                                break;
                        }
                    }
                }

                HashSet<int> thisLines = null;
                HashSet<int> kidsLines = null;
                if (adopted)
                {
                    // Gathers the tab lines of the kid's direct kids; a kid without a paragraph,
                    // or with a negative TabLine, adds nothing.
                    kidsLines = new HashSet<int>();
                    foreach (TextBlock b in kid.Kids)
                    {
                        int tabline = b.Para == null ? -1 : b.Para.TabLine;
                        if (tabline >= 0)
                            kidsLines.Add(tabline);
                    }

                    tabLines.TryGetValue(this, out thisLines);
                    if (Kids.Count > 0)
                    {
                        adopted = thisLines != null;
                        if (adopted)
                        {
                            // Intersects in place, leaving only the shared lines. A kid with 4
                            // rows needs more than 4 times
                            // TagUtils.ArbitraryMinimumTabGroupOverlap shared lines; with a factor
                            // of 0.5 that means at least 3.
                            kidsLines.IntersectWith(thisLines);
                            adopted = kidsLines.Count > kid.Kids.Count * TagUtils.ArbitraryMinimumTabGroupOverlap;
                        }
                    }
                }
                if (adopted)
                {
                    Kids.Add(kid);
                    kid.Parent = this;
                    Rect = newRect;
                    if (thisLines == null)
                    {
                        // The first column's full set of lines is the set later columns are
                        // measured against.
                        tabLines[this] = kidsLines;
                    }
                    else
                    {
                        thisLines.UnionWith(kidsLines);
                    }
                }
            }
            return adopted;
        }

        /// <summary>
        /// Adopts without geometry or alignment tests. The only refusal is a kid on a nonzero page
        /// different from that of the first existing kid, so a group with no kids accepts anything.
        /// </summary>
        public bool Adopt(TextBlock kid)
        {
            // we must have the same pageID
            if (kid.PageID != 0 && Kids.Count > 0 && Kids[0].PageID != kid.PageID) return false;

            // adopt the child
            XRectStruct newRect = Rect;
            newRect.Union(kid.Rect);
            Rect = newRect;
            Kids.Add(kid);
            kid.Parent = this;
            return true;
        }

        /// <summary>
        /// Creates an empty row block, attaches it here and returns it for the caller to fill; its
        /// page is 0, so Adopt never refuses it.
        /// </summary>
        public TextBlock AddKid()
        {
            // add to the immediate children of this TagBlock
            TextBlock block = new TextBlock(false);
            Adopt(block);
            return block;
        }

        public void ClearKids()
        {
            Rect = new XRectStruct();
            // The removed kids keep their Parent links.
            Kids.Clear();
        }

        /// <summary>
        /// Looks only at direct kids, so their own rectangles must already be current.
        /// </summary>
        public void UpdateRectFromImmediateKids()
        {
            Rect = new XRectStruct();
            foreach (TextBlock kid in Kids)
            {
                Rect.Union(kid.Rect);
            }
        }

        public void Sort(bool leftToRight, bool topToBottom)
        {
            Sort(leftToRight, topToBottom, true);
        }

        public void Sort(bool leftToRight, bool topToBottom, bool recursive)
        {
            // Leaves return here because their Kids is null.
            if (Kids == null) return;

            if (recursive)
            {
                foreach (TextBlock block in Kids)
                {
                    // Kids are ordered before this block's list; the nested call uses the
                    // two-argument overload, so it always recurses.
                    block.Sort(leftToRight, topToBottom);
                }
            }

            if (IsColumn)
            {
                // Higher Top comes first, so with Y rising up the page kids run downwards. Kids
                // sharing a Top are ordered by Left, rising or falling with leftToRight. Reversing
                // for bottom-to-top also reverses that tie order.
                Kids.Sort((lhs, rhs)
                           => rhs.Rect.Top != lhs.Rect.Top
                                ? rhs.Rect.Top.CompareTo(lhs.Rect.Top)
                                : leftToRight ? lhs.Rect.Left.CompareTo(rhs.Rect.Left) : rhs.Rect.Left.CompareTo(lhs.Rect.Left));
                if (!topToBottom) Kids.Reverse();
            }
            else
            {
                // Rows are ordered by Left alone and reversed when leftToRight is false.
                Kids.Sort((lhs, rhs)
                           => lhs.Rect.Left.CompareTo(rhs.Rect.Left));
                if (!leftToRight) Kids.Reverse();
            }
        }

        /// <summary>
        /// Orders blocks line by line: Tops less than epsilon apart count as one line and are
        /// ordered by Left, otherwise the higher Top comes first. With epsilon 2, Tops of 100 and
        /// 99 give topDiff 0.5, so Left 10 precedes Left 50. The Left difference is cast to int, so
        /// Lefts less than one unit apart compare as equal.
        /// </summary>
        public static void SortTopToBottomLeftToRight(List<TextBlock> blocks, double epsilon, bool invertHorizontalOrder)
        {
            blocks.Sort((lhs, rhs) =>
            {
                var topDiff = ( lhs.Rect.Top - rhs.Rect.Top ) / epsilon;
                if (Math.Abs(topDiff) < 1)
                {
                    return (int)((lhs.Rect.Left - rhs.Rect.Left) * (invertHorizontalOrder ? -1 : 1));
                }
                else if (topDiff < 0)
                {
                    // A negative topDiff of at least one epsilon means lhs sits lower, so it sorts
                    // after rhs.
                    return 1;
                }
                else
                {
                    return -1;
                }
            });
        }

        public StringBuilder GetText(StringBuilder sb)
        {
            return GetText(sb, 1000);
        }

        /// <summary>
        /// Appends kids' text depth-first before this block's own paragraph, one line per
        /// paragraph. maxDepth drops by one per level, so nesting deeper than 1000 levels, as a
        /// cycle in the Kids links would give, throws StackOverflowException instead of overflowing
        /// the real stack.
        /// </summary>
        public StringBuilder GetText(StringBuilder sb, int maxDepth)
        {
            if (maxDepth-- <= 0) throw new StackOverflowException();
            if (Kids != null)
            {
                foreach (TextBlock block in Kids)
                {
                    block.GetText(sb, maxDepth);
                }
            }
            if (Para != null)
            {
                sb.AppendLine(Para.Text);
            }
            return sb;
        }

        /// <summary>
        /// Returns the first paragraph in depth-first order, this block's own before any kid's, or
        /// null when the subtree has none.
        /// </summary>
        public TextParagraph GetTextParagraph()
        {
            if (Para != null) return Para;
            for (int i = 0; i < Kids.Count; i++)
            {
                TextParagraph para = Kids[i].GetTextParagraph();
                if (para != null) return para;
            }
            return null;
        }

        /// <summary>
        /// Appends every leaf paragraph in depth-first order to the given list, which is also
        /// returned.
        /// </summary>
        public List<TextParagraph> GetTextParagraphs(List<TextParagraph> paras)
        {
            GetLeafNodes(paras, null);
            return paras;
        }

        /// <summary>
        /// Replaces the kids with every leaf block in the subtree, in depth-first order, and
        /// re-parents them here; the inner blocks in between drop out of the tree.
        /// </summary>
        public void Flatten()
        {
            List<TextBlock> kids = new List<TextBlock>();
            GetLeafNodes(null, kids);
            Kids = kids;
            for (int i = 0; i< Kids.Count; i++) Kids[i].Parent = this;
        }

        /// <summary>
        /// Visits kids before this block's own paragraph; either list may be null to skip gathering
        /// it.
        /// </summary>
        public void GetLeafNodes(List<TextParagraph> paras, List<TextBlock> blocks)
        {
            if (Kids != null)
            {
                foreach (TextBlock block in Kids)
                {
                    block.GetLeafNodes(paras, blocks);
                }
            }
            if (Para != null)
            {
                if (paras != null) paras.Add(Para);
                if (blocks != null) blocks.Add(this);
            }
        }

        /// <summary>
        /// Splits the subtree's leaves into lists keyed by PageID: runs of consecutive tabbed
        /// paragraphs become table groups in tables, and all other leaves go to paras. Both
        /// dictionaries are filled in place and may already hold entries from earlier calls.
        /// </summary>
        public void GetTextTables(Dictionary<int, List<TextBlock>> tables, Dictionary<int, List<TextBlock>> paras)
        {
            bool inTabGroupSequence = false;
            GetTextTables(tables, paras, ref inTabGroupSequence);
        }

        /// <summary>
        /// inTabGroupSequence is passed by reference so a run of tabbed paragraphs carries on
        /// across sibling subtrees in depth-first order.
        /// </summary>
        public void GetTextTables(Dictionary<int, List<TextBlock>> tables, Dictionary<int, List<TextBlock>> paras, ref bool inTabGroupSequence)
        {
            if (Kids != null)
            {
                foreach (TextBlock block in Kids)
                {
                    block.GetTextTables(tables, paras, ref inTabGroupSequence);
                }
            }
            if (Para != null)
            {
                List<TextBlock> tableList = null;
                                tables.TryGetValue(PageID, out tableList);
                if (tableList == null)
                {
                    tableList = new List<TextBlock>();
                    tables[PageID] = tableList;
                    // A page seen for the first time starts outside any tab run.
                    inTabGroupSequence = false;
                }

                bool added = false;
                bool isTab = Para.Tabbed;
                
                if (!inTabGroupSequence & isTab) // beginning of a tab sequence, create a new column
                {
                    tableList.Add(new TextBlock());
                    inTabGroupSequence = true;
                    added = true;
                }
                if (inTabGroupSequence & isTab)
                {
                    // Adopt re-points this leaf's Parent at the table group while the leaf stays
                    // in its original parent's Kids. If the group refuses the leaf because its
                    // first kid is on another page, a new group is started.
                    if (!tableList[tableList.Count - 1].Adopt(this))
                    {
                        tableList.Add(new TextBlock());
                        tableList[tableList.Count - 1].Adopt(this);
                    }
                    added = true;
                }

                // A non-tabbed paragraph ends the run, so the next tabbed one opens a new group.
                inTabGroupSequence = isTab;

                if (!added)
                {
                    List<TextBlock> paraList = null;
                                        paras.TryGetValue(PageID, out paraList);
                    if (paraList == null)
                    {
                        paraList = new List<TextBlock>();
                        paras[PageID] = paraList;
                    }
                    paraList.Add(this);
                }
            }
        }

        /// <summary>
        /// Levels below this block, 0 for a leaf; each read rescans the whole subtree.
        /// </summary>
        public int Depth
        {
            get
            {
                int depth = 0;
                int paras = 0;
                ScanInfo(this, 0, ref depth, ref paras, 1000);
                return depth;
            }
        }

        /// <summary>
        /// Counts descendant blocks that carry a paragraph, not counting this block's own, so a
        /// lone leaf reports 0.
        /// </summary>
        public int Paras
        {
            get
            {
                int depth = 0;
                int paras = 0;
                ScanInfo(this, 0, ref depth, ref paras, 1000);
                return paras;
            }
        }

        /// <summary>
        /// ScanInfo stops at 1000 levels, so a depth reaching 1000, as a cycle would give, marks
        /// the tree invalid.
        /// </summary>
        public bool IsValid
        {
            get
            {
                int depth = 0;
                int paras = 0;
                ScanInfo(this, 0, ref depth, ref paras, 1000);
                return depth < 1000;
            }
        }

        /// <summary>
        /// Walks the subtree, raising depth to the deepest level reached and adding one to paras
        /// for each kid with a paragraph; it stops descending once dabove reaches maximum.
        /// </summary>
        private static void ScanInfo(TextBlock block, int dabove, ref int depth, ref int paras, int maximum)
        {
            if (dabove > depth) depth = dabove;
            if (dabove >= maximum) return;
            if (block.Kids != null)
            {
                foreach (TextBlock b in block.Kids)
                {
                    ScanInfo(b, dabove + 1, ref depth, ref paras, maximum);
                    if (b.Para != null) paras = paras + 1;
                }
            }
        }

        // support
        public List<TextBlock> Kids = new List<TextBlock>();
        public int BlockID;
        public TextParagraph Para;
        /// <summary>
        /// Set by every adoption and by Flatten.
        /// </summary>
        public TextBlock Parent;
        /// <summary>
        /// Grown by union as kids are adopted; UpdateRectFromImmediateKids and ClearKids reset it.
        /// </summary>
        public XRectStruct Rect;
        public XRectStruct[] TableColumns;
        public int TableHeaderRows;
        /// <summary>
        /// True stacks kids vertically, so Measure uses height and Sort orders by Top; false makes
        /// a row.
        /// </summary>
        public bool IsColumn = true;
        public string CustomTag;

        // alignment
        public bool HorizontalAlignmentLeft = true;
        /// <summary>
        /// These six alignment flags start true, only the Update*Alignment methods clear them, and
        /// Adopt restores them after a refusal.
        /// </summary>
        public bool HorizontalAlignmentRight = true;
        public bool HorizontalAlignmentCenter = true;
        public bool VerticalAlignmentTop = true;
        public bool VerticalAlignmentBottom = true;
        public bool VerticalAlignmentCenter = true;
    }
}
