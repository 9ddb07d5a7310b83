/*
 * Builds a tree of layout blocks over text paragraphs. Leaves made by FromParas hold one
 * TextParagraph and a null Kids list, while inner blocks hold children and a Rect grown to cover
 * them. Adopt grows a block one child at a time. It keeps a child only while at least one
 * alignment still holds on the block's axis and the grown Rect overlaps no other member of the
 * community. Sort then orders children recursively by position, and GetText and GetTextParagraphs
 * flatten the tree depth first, children before the block's own paragraph.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf9.Operations
{
    [DebuggerDisplay("Rect = {Rect} Text = {Text}")]
    internal sealed class TextBlock
    {
        public bool IsFloating;
        public TextParagraph Para;
        public TextBlock Parent;
        public XRectStruct Rect;
        /// <summary>
        /// A column orders its children by top edge and accepts them by horizontal alignment, while
        /// a row uses the left edge and vertical alignment.
        /// </summary>
        public bool IsColumn = true;
        public List<TextBlock> Kids = new List<TextBlock>();
        /// <summary>
        /// Each alignment flag starts true and is narrowed by every child tested, so it stays true
        /// only while all children so far line up that way.
        /// </summary>
        public bool HorizontalAlignmentLeft = true;
        public bool HorizontalAlignmentRight = true;
        public bool HorizontalAlignmentCenter = true;
        public bool VerticalAlignmentTop = true;
        public bool VerticalAlignmentBottom = true;
        public bool VerticalAlignmentCenter = true;

        private TextBlock()
        {
        }

        /// <summary>
        /// Starts with an empty Kids list and a default Rect, so Adopt can take a first child.
        /// </summary>
        public TextBlock(bool isColumn)
        {
            this.IsColumn = isColumn;
        }

        /// <summary>
        /// Uses the given list itself as Kids and sets each child's Parent. Rect accumulates the
        /// union of the children's Rects.
        /// </summary>
        public TextBlock(List<TextBlock> kids, bool isColumn)
        {
            this.Kids = kids;
            foreach (TextBlock child in Kids)
            {
                child.Parent = this;
                this.Rect.Union(child.Rect);
            }
            this.IsColumn = isColumn;
        }

        /// <summary>
        /// Makes one leaf for each paragraph from paras[startIndex] through paras[startIndex +
        /// length - 1]. Each leaf's Kids is null, which Sort, GetText, GetTextParagraphs and
        /// Measure treat as a leaf.
        /// </summary>
        public static List<TextBlock> FromParas(List<TextParagraph> paras, int startIndex, int length)
        {
            var list = new List<TextBlock>();
            for (int i = 0; i < length; i++)
            {
                var para = paras[i+ startIndex];
                var block = new TextBlock();
                block.Para = para;
                block.Rect = new XRectStruct(para.Rect);
                block.Kids = null;
                list.Add(block);
            }
            return list;
        }

        /// <summary>
        /// Without a paragraph, the block takes its first child's page, recursing down to a leaf. A
        /// block with no paragraph and an empty Kids list returns 0.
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
            get
            {
                if (Para == null) return 0;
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

        /// <summary>
        /// The tolerance is TagUtils.ArbitraryGroupAlignmentLeniency times the block's width. If
        /// that factor were 0.1 and Width were 200, a child whose left edge is 15 away from the
        /// block's would pass the left test. A flag that is already false is not retested, and the
        /// result says whether any horizontal alignment remains.
        /// </summary>
        public bool UpdateHorizontalAlignment(TextBlock kid)
        {
            double leather = TagUtils.ArbitraryGroupAlignmentLeniency * Rect.Width;
            if (HorizontalAlignmentLeft)
            {
                double leftDif = Math.Abs(kid.Rect.Left - Rect.Left);
                HorizontalAlignmentLeft = leftDif < leather;
            }
            if (HorizontalAlignmentRight)
            {
                double rightDif = Math.Abs(kid.Rect.Right - Rect.Right);
                HorizontalAlignmentRight = rightDif < leather;
            }
            if (HorizontalAlignmentCenter)
            {
                double kidCenter = kid.Rect.Left + kid.Rect.Width / 2;
                double rectCenter = Rect.Left + Rect.Width / 2;
                double centerDif = Math.Abs(kidCenter - rectCenter);
                HorizontalAlignmentCenter = centerDif < leather;
            }
            return (HorizontalAlignmentLeft || HorizontalAlignmentRight || HorizontalAlignmentCenter);
        }

        /// <summary>
        /// Mirrors the horizontal test, using the block's height and its top, bottom and vertical
        /// center.
        /// </summary>
        public bool UpdateVerticalAlignment(TextBlock kid)
        {
            double leather = TagUtils.ArbitraryGroupAlignmentLeniency * Rect.Height;
            if (VerticalAlignmentTop)
            {
                double topDif = Math.Abs(kid.Rect.Top - Rect.Top);
                VerticalAlignmentTop = topDif < leather;
            }
            if (VerticalAlignmentBottom)
            {
                double bottomDif = Math.Abs(kid.Rect.Bottom - Rect.Bottom);
                VerticalAlignmentBottom = bottomDif < leather;
            }
            if (VerticalAlignmentCenter)
            {
                double kidCenter = kid.Rect.Bottom + kid.Rect.Height / 2;
                double rectCenter = Rect.Bottom + Rect.Height / 2;
                double centerDif = Math.Abs(kidCenter - rectCenter);
                VerticalAlignmentCenter = centerDif < leather;
            }
            return (VerticalAlignmentTop || VerticalAlignmentBottom || VerticalAlignmentCenter);
        }

        /// <summary>
        /// Both alignment updates run, then the axis picks the result that counts: a column uses
        /// the horizontal result and a row the vertical one. The first child is taken without
        /// alignment or overlap tests. On rejection, all six flags return to their earlier values,
        /// so a failed attempt leaves the block as it was.
        /// </summary>
        public bool Adopt(TextBlock kid, List<TextBlock> community)
        {
            bool adopt = true;

            var oldHL = HorizontalAlignmentLeft;
            var oldHR = HorizontalAlignmentRight;
            var oldHC = HorizontalAlignmentCenter;
            var oldVT = VerticalAlignmentTop;
            var oldVB = VerticalAlignmentBottom;
            var oldVC = VerticalAlignmentCenter;

            if (adopt == true)
            {
                if (Kids.Count > 0)
                {
                    bool newV = UpdateHorizontalAlignment(kid);
                    bool newH = UpdateVerticalAlignment(kid);
                    adopt = IsColumn ? newV : newH;
                }
            }

            var newRect = Rect;
            if (adopt == true)
            {
                newRect.Union(kid.Rect);
            }

            if (adopt == true && Kids.Count > 0 && community != null) // if we are already a block that 
                                                                      // other things have adopted into
                                                                      // then check the overlap condition is satisfied.
            {
                foreach (TextBlock neighbour in community)
                {
                    if (neighbour.Parent == this) continue;  // can't overlap yourself!
                    if (neighbour == kid) continue;
                    // A single intersection is enough to reject the child, so the loop stops at
                    // the first one.
                    adopt = !newRect.IntersectsWith(neighbour.Rect);
                    if (!adopt)
                    {
                        break;
                    }
                }
            }
            if (adopt == true) // accept kid into fold
            {
                Kids.Add(kid);
                kid.Parent = this;
                Rect = newRect;
            }
            else // revert
            {
                HorizontalAlignmentLeft = oldHL;
                HorizontalAlignmentRight = oldHR;
                HorizontalAlignmentCenter = oldHC;
                VerticalAlignmentTop = oldVT;
                VerticalAlignmentBottom = oldVB;
                VerticalAlignmentCenter = oldVC;
            }
            return adopt;
        }

        /// <summary>
        /// Children are sorted before their parent, so the whole subtree ends up ordered, and
        /// leaves return at once.
        /// </summary>
        public void Sort(bool leftToRight, bool topToBottom)
        {
            if (Kids == null) return;

            foreach (var kid in Kids)
            {
                kid.Sort(leftToRight, topToBottom);
            }

            // Children of a column are ordered by their top edge, and children of a row by their
            // left edge.
            if (IsColumn)
            {
                // Descending Top puts the highest child first, and a false topToBottom reverses
                // that. List.Sort is not stable, so children with equal edges can come out in any
                // order.
                Kids.Sort((x, y) => y.Rect.Top.CompareTo(x.Rect.Top));
                if (topToBottom == false) Kids.Reverse();
            }
            else
            {
                Kids.Sort((x, y) => x.Rect.Left.CompareTo(y.Rect.Left));
                if (leftToRight == false) Kids.Reverse();
            }
        }

        /// <summary>
        /// Appends each descendant paragraph's text as its own line, children first and then this
        /// block's paragraph, and returns the same builder.
        /// </summary>
        public StringBuilder GetText(StringBuilder sb)
        {
            if (Kids != null)
            {
                foreach (var kid in Kids)
                {
                    kid.GetText(sb);
                }
            }
            if (Para != null)
            {
                sb.AppendLine(Para.Text);
            }
            return sb;
        }

        /// <summary>
        /// Collects paragraphs into the given list in the same order that GetText uses.
        /// </summary>
        public List<TextParagraph> GetTextParagraphs(List<TextParagraph> paras)
        {
            if (Kids != null)
            {
                foreach (var kid in Kids)
                {
                    kid.GetTextParagraphs(paras);
                }
            }
            if (Para != null)
            {
                paras.Add(Para);
            }
            return paras;
        }
        /// <summary>
        /// Counts levels on the longest path down: a lone leaf gives 0, and a block whose children
        /// are all leaves gives 1.
        /// </summary>
        public int Depth
        {
            get
            {
                int ret = 0;
                Measure(this, 0, ref ret);
                return ret;
            }
        }

        /// <summary>
        /// Carries the current depth d downward and keeps the largest value in m.
        /// </summary>
        private static void Measure(TextBlock t, int d, ref int m)
        {
            if (d > m) m = d;
            if (t.Kids != null)
            {
                foreach (var k in t.Kids)
                {
                    Measure(k, d + 1, ref m);
                }
            }
        }
    }
}
