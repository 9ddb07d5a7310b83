/*
 * Builds and queries a tree of text layout blocks, where leaves wrap a single TextParagraph and
 * inner nodes are columns or rows whose Rect covers their children. Grouping code grows a block
 * one kid at a time through the Adopt variants. Each variant unions the kid's rectangle into a
 * copy or into Rect and rejects the kid when alignment, overlap or shared tab lines fail. The
 * intersection checks read a shared community list of sibling blocks. Once a tree is built, Sort
 * orders it, GetText and GetLeafNodes walk it depth-first, and GetTextTables splits the leaves
 * into runs of tabbed paragraphs and plain paragraphs per page.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace WebAlvetor.ABCpdf11.Operations
{
    [System.Diagnostics.DebuggerDisplay("Rect = {Rect.ToString(\"N1\")} Text = {Text}")]
    sealed class TextBlock
    {
        /// <summary>
        /// Used by FromPara and GetTextTables, which fill fields directly; IsColumn stays at its
        /// default of true and Kids is an empty list.
        /// </summary>
        private TextBlock()
        {

        }


        public TextBlock(bool isColumn)
        {
            IsColumn = isColumn;
        }


        /// <summary>
        /// Takes ownership of the given list rather than copying it, reparents every kid to this
        /// block and grows Rect, which starts as a default struct, by each kid's rectangle.
        /// </summary>
        public TextBlock(List<TextBlock> kids, bool isColumn)
        {
            Kids = kids;
            IsColumn = isColumn;
            foreach (TextBlock kid in Kids)
            {
                kid.Parent = this;
                Rect.Union(kid.Rect);
            }
        }


        /// <summary>
        /// Wraps paras[startIndex] through paras[startIndex + length - 1] as leaf blocks in list
        /// order; a range past the end of the list throws.
        /// </summary>
        public static List<TextBlock> FromParas(List<TextParagraph> paras, int startIndex, int length)
        {
            List<TextBlock> boxes = new List<TextBlock>();

            for (int i = 0; i < length; i++)
            {
                TextBlock block = FromPara(paras[i + startIndex]);
                boxes.Add(block);
            }

            return boxes;
        }


        /// <summary>
        /// Leaf blocks carry Kids = null, so code that walks kids must test for null, as Sort,
        /// GetText and GetLeafNodes do.
        /// </summary>
        public static TextBlock FromPara(TextParagraph para)
        {
            TextBlock block = new TextBlock
                {
                    Para = para,
                    Rect = new XRectStruct(para.Rect),
                    Kids = null
                };

            return block;
        }

        public int BlockID;
        public TextParagraph Para;
        public TextBlock Parent;
        /// <summary>
        /// Null for leaves made by FromPara and an empty list for every other block, including the
        /// grouping blocks built in GetTextTables.
        /// </summary>
        public List<TextBlock> Kids = new List<TextBlock>();
        public XRectStruct Rect;
        public bool IsColumn = true;
        public XRectStruct[] TableColumns;
        public int TableHeaderRows;
        public string CustomTag;

        /// <summary>
        /// Falls back to the first kid's page, recursively, so a group reports the page of its
        /// first leaf; a block with no paragraph and no kids reports 0, which Adopt(TextBlock)
        /// treats as no page.
        /// </summary>
        public int PageID
        {
            get
            {
                if (Para != null)
                {
                    return Para.PageID;
                }
                else if (Kids.Count > 0)
                {
                    return Kids[0].PageID;
                }

                return 0;
            }
        }

        public int TabCount
        {
            get
            {
                if (Para == null)
                {
                    return 0;
                }
                return Para.TabCount;
            }
        }

        public string Text
        {
            get
            {
                return GetText(new StringBuilder()).ToString();
            }
        }

        public TagUtils.ListType ListType
        {
            get
            {
                if (Para != null)
                {
                    return Para.ListType;
                }
                else if (Kids.Count > 0)
                {
                    return Kids[0].ListType;
                }
                else
                {
                    return TagUtils.ListType.None;
                }
            }
        }

        /// <summary>
        /// The extent along the stacking direction: height for a column and width for a row.
        /// </summary>
        public double Measure
        {
            get
            {
                return (IsColumn ? Rect.Height : Rect.Width);
            }
        }

        /// <summary>
        /// For example, a column 300 units tall with 3 kids gives 100; a block with no kids gives
        /// double.MaxValue, so it never falls below a size threshold.
        /// </summary>
        public double MeanKidSize
        {
            get
            {
                if (Kids == null || Kids.Count == 0)
                {
                    return double.MaxValue;
                }
                return Measure / Kids.Count;
            }
        }

        /// <summary>
        /// Compares the kid against the block's current Rect, before the kid is unioned in. The
        /// flags only ever go from true to false, so the result says whether at least one alignment
        /// has held for every kid so far. For example, if the leniency factor were 0.1 and Rect
        /// were 200 wide, left edges would have to be within 20 units.
        /// </summary>
        public bool UpdateHorizontalAlignment(TextBlock kid)
        {
            double alignmentLeniency = TagUtils.ArbitraryGroupAlignmentLeniency * Rect.Width;
            if (HorizontalAlignmentLeft)
            {
                double leftEdgeDiff = Math.Abs(kid.Rect.Left - Rect.Left);
                HorizontalAlignmentLeft = (leftEdgeDiff < alignmentLeniency);
            }
            if (HorizontalAlignmentRight)
            {
                double rightEdgeDiff = Math.Abs(kid.Rect.Right - Rect.Right);
                HorizontalAlignmentRight = (rightEdgeDiff < alignmentLeniency);
            }
            if (HorizontalAlignmentCenter)
            {
                double KidCenter = kid.Rect.Left + kid.Rect.Width / 2.0;
                double AveCenter = Rect.Left + Rect.Width / 2.0;
                double centerDiff = Math.Abs(KidCenter - AveCenter);
                HorizontalAlignmentCenter = centerDiff < alignmentLeniency;
            }

            return HorizontalAlignmentLeft || HorizontalAlignmentRight || HorizontalAlignmentCenter;
        }


        /// <summary>
        /// Vertical counterpart of UpdateHorizontalAlignment; leniency scales with Rect.Height and
        /// the center is taken from Bottom plus half the height.
        /// </summary>
        public bool UpdateVerticalAlignment(TextBlock kid)
        {
            double alignmentLeniency = TagUtils.ArbitraryGroupAlignmentLeniency * Rect.Height;
            if (VerticalAlignmentTop)
            {
                double tEdgeDiff = Math.Abs(kid.Rect.Top - Rect.Top);
                VerticalAlignmentTop = tEdgeDiff < alignmentLeniency;
            }
            if (VerticalAlignmentBottom)
            {
                double bEdgeDiff = Math.Abs(kid.Rect.Bottom - Rect.Bottom);
                VerticalAlignmentBottom = bEdgeDiff < alignmentLeniency;
            }
            if (VerticalAlignmentCenter)
            {
                double KidReferencePointCentral = kid.Rect.Bottom + kid.Rect.Height / 2.0;
                double averageCentral = Rect.Bottom + Rect.Height / 2.0;
                double centerPointDifference = Math.Abs(KidReferencePointCentral - averageCentral);
                VerticalAlignmentCenter = centerPointDifference < alignmentLeniency;
            }

            return VerticalAlignmentTop || VerticalAlignmentBottom || VerticalAlignmentCenter;
        }

        // Adopt a kid - check for intersection
        public bool Adopt(TextBlock kid, List<TextBlock> community)
        {
            bool success = true;

            // store old alignment state (in case we fail - XRectStruct is a structure so we'll be keeping the old value)
            bool halL = HorizontalAlignmentLeft;
            bool halR = HorizontalAlignmentRight;
            bool halC = HorizontalAlignmentCenter;
            bool vala = VerticalAlignmentTop;
            bool valb = VerticalAlignmentBottom;
            bool valc = VerticalAlignmentCenter;

            // The first kid is always accepted, since there is nothing to align against. Both
            // alignment updates run, but a column only needs a shared horizontal alignment, since
            // its kids are stacked, and a row only needs a shared vertical one.
            if (success && Kids.Count > 0)
            {
                // if we've just encountered this kid test to see if everything so far is left aligned, if so this kid should be as well
                bool whal = UpdateHorizontalAlignment(kid);
                bool wval = UpdateVerticalAlignment(kid);
                success = (IsColumn ? whal : wval);
            }

            if (success)
            {
                // Rect is a struct, so this saves a full copy that can be put back if the grown
                // rectangle collides with a neighbour.
                XRectStruct oldrc = Rect;

                Rect.Union(kid.Rect);
                if (Kids.Count > 0 && community != null)
                {
                    // The test uses the already grown Rect and ignores the kid itself, so the kid
                    // is refused if taking it in would make this block overlap any other block in
                    // the community.
                    success = (Intersects(community, kid) == null);
                }

                if (success)
                {
                    Kids.Add(kid);
                    kid.Parent = this;
                }
                else
                {
                    Rect = oldrc;
                }
            }

            if (!success)
            {
                // restore this group's old alignment state if the adopt failed
                HorizontalAlignmentLeft = halL;
                HorizontalAlignmentRight = halR;
                HorizontalAlignmentCenter = halC;
                VerticalAlignmentTop = vala;
                VerticalAlignmentBottom = valb;
                VerticalAlignmentCenter = valc;
            }

            return success;
        }


        /// <summary>
        /// Returns the first block in the community that overlaps Rect, skipping this block, its
        /// own direct kids and the ignored block, or null when there is none.
        /// </summary>
        public TextBlock Intersects(IEnumerable<TextBlock> community, TextBlock ignore)
        {
            foreach (TextBlock p in community)
            {
                if (p != this)
                {
                    if (p.Parent != this)
                    {
                        if (p != ignore)
                        {
                            if (Rect.IntersectsWith(p.Rect))
                            {
                                return p;
                            }
                        }
                    }
                }
            }
            return null;
        }

        public bool HorizontalAlignmentLeft = true;
        public bool HorizontalAlignmentRight = true;
        public bool HorizontalAlignmentCenter = true;

        public bool VerticalAlignmentTop = true;
        public bool VerticalAlignmentBottom = true;
        public bool VerticalAlignmentCenter = true;



        /// <summary>
        /// Grows a block across a row. A kid is accepted only if its horizontal span overlaps the
        /// block's.
        /// </summary>
        public bool AdoptAsColumnRow(TextBlock kid, List<TextBlock> community)
        {
            bool success = true;

            if (success && Kids.Count > 0)
            {
                success = !(Rect.Left > kid.Rect.Right || Rect.Right < kid.Rect.Left);
            }

            if (success)
            {
                XRectStruct newrc = Rect;
                newrc.Union(kid.Rect);
                HashSet<TextBlock> paddItems = null;
                // Blocks smaller than the table height threshold (see Paras) are absorbed into the
                // candidate rectangle instead of blocking it. Each absorption grows newrc, so the
                // scan restarts to recheck blocks that were passed before. Blocks already absorbed
                // are skipped through paddItems so they are not counted twice.
                if (Kids.Count > 0 && community != null)
                {
                    for (int i = 0; i < community.Count; i++)
                    {
                        TextBlock otherBlock = community[i];
                        if (otherBlock != this)
                        {
                            if (otherBlock != kid)
                            {
                                if (paddItems == null || !paddItems.Contains(otherBlock))
                                {
                                    if (otherBlock.Paras < TagUtils.ArbitraryMinimumTableHeight)
                                    {
                                        if (paddItems == null)
                                        {
                                            paddItems = new HashSet<TextBlock>();
                                        }
                                        paddItems.Add(otherBlock);
                                        newrc.Union(otherBlock.Rect);
                                        i = 0;
                                    }
                                    else
                                    {
                                        // Any remaining block of normal size that the grown
                                        // rectangle touches rejects the whole adoption; nothing
                                        // has been changed yet at this point.
                                        success = !newrc.IntersectsWith(otherBlock.Rect);
                                        if (!success)
                                        {
                                            break;
                                        }
                                    }

                                }
                            }
                        }
                    }
                }

                if (success)
                {
                    Kids.Add(kid);
                    kid.Parent = this;
                    // Absorbed blocks become kids too and are removed from the caller's community
                    // list, so that list shrinks as a side effect of a successful adoption.
                    if (paddItems != null)
                    {
                        foreach (TextBlock b in paddItems)
                        {
                            Kids.Add(b);
                            b.Parent = this;
                            community.Remove(b);
                        }
                    }
                    Rect = newrc;
                }

            }


            return success;

        }



        // Adopt a kid as part of a table - check for intersection - but not normal intersects, which is too restrictive
        public bool AdoptAsTableColumn(TextBlock kid, List<TextBlock> community, Dictionary<TextBlock, HashSet<int>> tabLines)
        {
            bool success = true;

            if (success && Kids.Count > 0)
            {
                // The kid must touch or overlap the block vertically. With Top at or above Bottom,
                // as the descending-Top sort assumes, this requires Rect.Top >= kid.Bottom and
                // Rect.Bottom <= kid.Top.
                success = !(Rect.Top < kid.Rect.Bottom || Rect.Bottom > kid.Rect.Top);
            }

            if (success)
            {
                XRectStruct newrc = Rect;
                newrc.Union(kid.Rect);
                if (Kids.Count > 0 && community != null)
                {
                    for (int i = 0; i < community.Count; i++)
                    {
                        TextBlock otherBlock = community[i];
                        // Unlike Adopt, blocks already parented here are skipped by parent rather
                        // than by identity, and the block itself is not excluded explicitly.
                        if (otherBlock.Parent != this)
                        {
                            if (otherBlock != kid)
                            {
                                success = !newrc.IntersectsWith(otherBlock.Rect);
                                if (!success)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }

                HashSet<int> oldLines = null;
                HashSet<int> newLines = null;
                if (success)
                {
                    // Gathers the tab line numbers of the kid's own children; children without a
                    // paragraph report -1 and are left out.
                    newLines = new HashSet<int>();
                    foreach (var kidBlock in kid.Kids)
                    {
                        var lineNum = (kidBlock.Para != null ? kidBlock.Para.TabLine : -1);
                        if (lineNum >= 0)
                        {
                            newLines.Add(lineNum);
                        }
                    }

                    tabLines.TryGetValue(this, out oldLines);
                    // After the first kid, a new kid must share enough tab lines with those
                    // already recorded for this block in tabLines. With an overlap factor f, a kid
                    // with 4 children needs more than 4f shared line numbers.
                    if (Kids.Count > 0)
                    {
                        success = (oldLines != null);
                        if (success)
                        {
                            newLines.IntersectWith(oldLines);
                            success = (newLines.Count > kid.Kids.Count * TagUtils.ArbitraryMinimumTabGroupOverlap);
                        }
                    }
                }

                if (success)
                {
                    Kids.Add(kid);
                    kid.Parent = this;
                    Rect = newrc;
                    // The first successful kid stores its line set in tabLines; later kids merge
                    // theirs into the stored set in place.
                    if (oldLines == null)
                    {
                        tabLines[this] = newLines;
                    }
                    else
                    {
                        oldLines.UnionWith(newLines);
                    }
                }
            }


            return success;
        }


        // Adopt a kid without a check for intersection

        public bool Adopt(TextBlock kid)
        {
            // don't adopt children from another page - this wreaks enough havoc to be worth protecting
            if (kid.PageID != 0 && Kids.Count > 0 && Kids[0].PageID != kid.PageID)
            {
                return false;
            }
            // Grows a copy and writes it back, which for a struct field has the same effect as
            // unioning in place.
            XRectStruct oldrc = Rect;
            oldrc.Union(kid.Rect);
            Rect = oldrc;
            Kids.Add(kid);
            kid.Parent = this;
            return true;
        }


        /// <summary>
        /// Creates an empty row block (IsColumn false) as the newest kid; its empty Rect is unioned
        /// into this block's Rect.
        /// </summary>
        public TextBlock AddKid()
        {
            TextBlock kid = new TextBlock(false);
            Adopt(kid);
            return kid;
        }

        /// <summary>
        /// Resets Rect as well, so the block can be refilled through Adopt from a clean rectangle.
        /// </summary>
        public void ClearKids()
        {
            Kids.Clear();
            Rect = new XRectStruct();
        }

        /// <summary>
        /// Only direct kids are used, so any deeper kid whose rectangle changed must be updated
        /// first.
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

        /// <summary>
        /// Sorts the children before their parent. A column is ordered by Top and a row by
        /// ascending Left, and the flags reverse those orders. Leaves with null Kids stop the
        /// recursion.
        /// </summary>
        public void Sort(bool leftToRight, bool topToBottom, bool recursive)
        {
            if (Kids == null)
            {
                return;
            }

            if (recursive)
            {
                foreach (TextBlock k in Kids)
                {
                    k.Sort(leftToRight, topToBottom);
                }
            }

            if (IsColumn)
            {
                // A column is ordered by descending Top. Passing topToBottom as false reverses that
                // order.
                Kids.Sort((a, b) => { return b.Rect.Top.CompareTo(a.Rect.Top); });
                if (!topToBottom)
                {
                    Kids.Reverse();
                }
            }
            else
            {
                Kids.Sort((a, b) => { return a.Rect.Left.CompareTo(b.Rect.Left); });
                if (!leftToRight)
                {
                    Kids.Reverse();
                }
            }
        }

        /// <summary>
        /// Orders blocks into reading order. Top plus Bottom is twice the vertical midpoint, so
        /// epsilon is compared against double the midpoint gap. For example, a spanning 100 to 90
        /// and b spanning 98 to 88 give 190 - 186 = 4; with an epsilon of 5 they count as one line
        /// and are ordered by Left, while a larger gap puts the higher block first.
        /// </summary>
        public static void SortTopToBottomLeftToRight(List<TextBlock> blocks, double epsilon, bool invertHorizontalOrder)
        {
            blocks.Sort((a, b) => 
            {
                var mids = (a.Rect.Top + a.Rect.Bottom) - (b.Rect.Top + b.Rect.Bottom);
                if (Math.Abs(mids) > epsilon)
                {
                    if (mids > 0)
                    {
                        return -1;
                    }
                    else
                    {
                        return 1;
                    }
                }
                var starts = a.Rect.Left.CompareTo(b.Rect.Left);
                if (invertHorizontalOrder)
                {
                    starts = -starts;
                }
                return starts;
            });
        }


        // retrieve text from tree
        public StringBuilder GetText(StringBuilder sb)
        {
            return GetText(sb, 1000);
        }

        // retrieve text from tree
        public StringBuilder GetText(StringBuilder sb, int maxDepth)
        {
            // The check uses the value before the decrement, so a call with 1 proceeds and its
            // children, called with 0, throw; the default 1000 bounds the recursion on deep or
            // cyclic trees.
            if (maxDepth-- <= 0)
            {
                throw new StackOverflowException();
            }

            // Children come before the block's own paragraph, so for trees where only leaves carry
            // a paragraph the text reads in kid order, one line per paragraph.
            if (Kids != null)
            {
                foreach (TextBlock c in Kids)
                {
                    c.GetText(sb, maxDepth);
                }
            }
            if (Para != null)
            {
                sb.AppendLine(Para.Text);
            }

            return sb;
        }

        // retrieve the first paragraph in the tree
        public TextParagraph GetTextParagraph()
        {
            if (Para != null)
            {
                return Para;
            }
            for (int i = 0; i < Kids.Count; i++)
            {
                var par = Kids[i].GetTextParagraph();
                if (par != null)
                {
                    return par;
                }
            }
            return null;
        }



        /// <summary>
        /// Appends to the caller's list and returns that same list.
        /// </summary>
        public List<TextParagraph> GetTextParagraphs(List<TextParagraph> paras)
        {
            GetLeafNodes(paras, null);

            return paras;
        }

        /// <summary>
        /// Replaces the kid tree with the paragraph-bearing blocks found depth-first, dropping
        /// intermediate groups; Rect is left as it was.
        /// </summary>
        public void Flatten()
        {
            List<TextBlock> blocks = new List<TextBlock>();
            GetLeafNodes(null, blocks);
            this.Kids = blocks;
            for (int i = 0; i < Kids.Count; i++)
            {
                Kids[i].Parent = this;
            }
        }

        /// <summary>
        /// Either output list may be null. Leaves are collected after their descendants, in the
        /// same order that GetText uses.
        /// </summary>
        public void GetLeafNodes(List<TextParagraph> paras, List<TextBlock> blocks)
        {
            if (Kids != null)
            {
                foreach (TextBlock k in Kids)
                {
                    k.GetLeafNodes(paras, blocks);
                }
            }
            if (Para != null)
            {
                if (paras != null)
                {
                    paras.Add(Para);
                }
                if (blocks != null)
                {
                    blocks.Add(this);
                }
            }
        }

        // get children to sort themselves into tables
        public void GetTextTables(Dictionary<int, List<TextBlock>> tables, Dictionary<int, List<TextBlock>> paras)
        {
            // recursive entry point
            bool inTabGroupSequence = false;
            // The flag is shared by reference across the whole walk, so a run of tabbed paragraphs
            // can continue across sibling and cousin blocks.
            GetTextTables(tables, paras, ref inTabGroupSequence);
        }

        // get children to sort themselves into tables
        public void GetTextTables(Dictionary<int, List<TextBlock>> tables, Dictionary<int, List<TextBlock>> paras, ref bool inTabGroupSequence)
        {
            // recurse into children
            if (Kids != null)
            {
                foreach (TextBlock t in Kids)
                {
                    t.GetTextTables(tables, paras, ref inTabGroupSequence);
                }
            }

            if (Para != null)
            {
                // get column list for this page
                List<TextBlock> tab;
                // The first paragraph seen for a page creates that page's list and ends any run
                // left over from the previous page.
                tables.TryGetValue(this.PageID, out tab);
                if (tab == null)
                {
                    tab = new List<TextBlock>();
                    tables[PageID] = tab;
                    inTabGroupSequence = false;
                }

                // add to tab list
                bool added = false;
                bool needsTab = Para.Tabbed;

                // A tabbed paragraph that starts a run opens a new grouping block. The next test
                // then adopts the paragraph into the newest group. Adopt only refuses a kid from
                // another page, and in that case a fresh group is opened.
                if (!inTabGroupSequence & needsTab)
                {
                    tab.Add(new TextBlock());
                    inTabGroupSequence = true;
                    added = true;
                }
                if (inTabGroupSequence & needsTab)
                {
                    if (!tab[tab.Count - 1].Adopt(this))
                    {
                        tab.Add(new TextBlock());
                        tab[tab.Count - 1].Adopt(this);
                    }
                    added = true;
                }
                // A non-tabbed paragraph ends the run, so the next tabbed paragraph starts a new
                // group.
                inTabGroupSequence = needsTab;

                // add to page list
                if (!added)
                {
                    List<TextBlock> pag;
                    paras.TryGetValue(PageID, out pag);
                    if (pag == null)
                    {
                        pag = new List<TextBlock>();
                        paras[PageID] = pag;
                    }

                    pag.Add(this);
                }
            }

        }

        /// <summary>
        /// Depth, Paras and IsValid each walk the whole tree again, so repeated reads during
        /// grouping cost a full traversal each time.
        /// </summary>
        public int Depth
        {
            get
            {
                int md = 0;
                int pr = 0;
                MaxDepthAndParaPrivate(this, 0, ref md, ref pr, 1000);
                return md;
            }
        }

        /// <summary>
        /// Counts descendants that carry a paragraph; the block itself is not counted, so a single
        /// leaf reports 0.
        /// </summary>
        public int Paras
        {
            get
            {
                int md = 0;
                int pr = 0;
                MaxDepthAndParaPrivate(this, 0, ref md, ref pr, 1000);
                return pr;
            }
        }

        public bool IsValid
        {
            get
            {
                int md = 0;
                int pr = 0;
                MaxDepthAndParaPrivate(this, 0, ref md, ref pr, 1000);
                // True when the walk never reached the 1000-level limit.
                return md < 1000;
            }
        }


        /// <summary>
        /// Records the deepest level reached, with the root at 0. The walk stops descending at
        /// paraLimit, so paragraphs below that level are not counted. Paragraphs are counted per
        /// kid after its subtree, so each paragraph-bearing descendant is counted exactly once.
        /// </summary>
        static void MaxDepthAndParaPrivate(TextBlock me, int level, ref int maxDepth, ref int paras, int paraLimit)
        {
            if (level > maxDepth)
            {
                maxDepth = level;
            }
            if (level >= paraLimit)
            {
                return;
            }


            if (me.Kids != null)
            {
                foreach (TextBlock k in me.Kids)
                {
                    MaxDepthAndParaPrivate(k, level + 1, ref maxDepth, ref paras, paraLimit);
                    if (k.Para != null)
                    {
                        paras++;
                    }
                }
            }
        }

    }
}
