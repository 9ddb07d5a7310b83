/*
 * Reorders the kids of a structure element into reading order. Each kid is wrapped in a Position
 * recording its original index, page number, bounding box and the layout area it overlaps most.
 * The positions are sorted by page, then area, then box coordinates, and Arrange rewrites the
 * parent's kid array in that order. GetPageLayout builds a header, columns and footer list that
 * callers can pass as the areas argument.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;

namespace WebAlvetor.ABCpdf14.Operations.Accessibility
{
    /// <summary>
    /// A helper to sort arrays in reading order etc..
    /// </summary>
    public class KidArranger
    {
        /// <summary>
        /// Sort key for one kid; Index is the kid's slot in the original array, which Arrange uses
        /// to fetch the kid back after sorting.
        /// </summary>
        [DebuggerDisplay("\\{ Index = {Index} Page = {PageNumber} BBox = {BBox} \\}")]
        internal class Position
        {
            private int index_;
            private StructureElementElement element_;
            private int pageNumber_;
            private int area_ = 0;

            private XRect bbox_;

            /// <summary>
            /// Kids that are not structure elements get a null Element, page number 0, an empty box
            /// and area 0.
            /// </summary>
            public Position(Structure structure, int index, StructureElementElement element, List<XRect> areas)
            {
                this.Index = index; this.Area = 0;
                this.Element = element;
                if (element != null)
                {
                    this.PageNumber = structure.GetPageNumber(element.GetPage());
                    this.BBox = element.GetBBox();

                    // A BBox in the first standard layout attribute that has one overrides the box
                    // from GetBBox; later attributes are not checked.
                    foreach (Element inA in element.EntryA)
                    {
                        if (inA is StandardLayoutAttributesElement)
                        {
                            RectangleElement inside;
                            if ((inside = (((StandardLayoutAttributesElement)inA)).EntryBBox) != null)
                            {
                                this.BBox = XRect.FromNums(inside.Elements);
                                break;
                            }
                        }
                    }
                }
                if (this.BBox == null)
                    this.BBox = new XRect();
                else
                {
                    if (areas != null)
                    {
                        // Picks the area with the largest positive overlap; ties keep the earlier
                        // area, and a full overlap ends the search. With no overlap Area stays 0.
                        // Example: a 10 by 10 box overlapping area 1 by 30 and area 2 by 70 square
                        // units gets Area 2.
                        double max = 0.0, my = BBox.Height * BBox.Width;
                        for (int i = 0; i < areas.Count; i++)
                        {
                            XRect rect = BBox.Clone();
                            rect.Intersect(areas[i]);
                            double my2 = rect.Height * rect.Width;
                            if (my2 > 0 && my2 > max)
                            {
                                this.Area = i;
                                if (my2 == my)
                                    break;
                                max = my2;
                            }
                        }
                    }
                }
            }

            public int Index
            {
                get { return index_; }
                set { index_ = value; }
            }

            public StructureElementElement Element
            {
                get { return element_; }
                set { element_ = value; }
            }

            public int PageNumber
            {
                get { return pageNumber_; }
                set { pageNumber_ = value; }
            }

            public int Area
            {
                get { return area_; }
                set { area_ = value; }
            }



            public XRect BBox
            {
                get { return bbox_; }
                set { bbox_ = value; }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Position> positions_;

        private KidArranger()
        {
        }
        private KidArranger(Structure structure, ArrayElement<Element> kids, List<XRect> areas)
        {
            positions_ = new List<Position>();
            int count = 0;
            foreach (var item in kids)
            {

                positions_.Add(new Position(structure,
                count++,
                item as StructureElementElement,
                areas));
            }
        }

        /// <summary>
        /// Both public sorts reorder parent.EntryK in place; with a null areas list every kid has
        /// Area 0.
        /// </summary>
        public static void SortTopToBottom(Structure structure, StructureElementElement parent, List<XRect> areas)
        {
            KidArranger arranger = new KidArranger(structure, parent.EntryK, areas);
            arranger.SortTopToBottom();
            arranger.Arrange(parent.EntryK);
        }

        public static void SortLeftToRight(Structure structure, StructureElementElement parent, List<XRect> areas)
        {
            KidArranger arranger = new KidArranger(structure, parent.EntryK, areas);
            arranger.SortLeftToRight();
            arranger.Arrange(parent.EntryK);
        }

        /// <summary>
        /// Returns header, columns left to right, then footer, so area indexes rank the header
        /// first and the footer last. Example: a 600-wide page with marginH 50 and two columns
        /// gives width (600 - 100) / 2 = 250, moved by 50 and 300; the outer edges of the first and
        /// last columns are then widened to the core's edges.
        /// </summary>
        public static List<XRect> GetPageLayout(XRect page, double marginV, double marginH, int columns)
        {
            XRect header = XRect.FromSides(page.Left, page.Top - marginV, page.Right, page.Top);
            XRect footer = XRect.FromSides(page.Left, page.Bottom, page.Right, page.Bottom + marginV);
            XRect core = XRect.FromSides(page.Left, page.Bottom + marginV, page.Right, page.Top - marginV);

            List<XRect> result = new List<XRect>();

            result.Add(header);
            double columnWidth = (core.Width - (2.0 * marginH)) / columns;
            for (int i = 0; i < columns; i++)
            {
                XRect rect = new XRect(core.String);
                rect.Width = columnWidth;
                rect.Move((i * rect.Width) + marginH, 0.0);
                if (i == 0)
                    rect.Left = core.Left;
                if (i == columns - 1)
                    rect.Right = core.Right;
                result.Add(rect);
            }
            result.Add(footer);

            return result;
        }


        private void Arrange(ArrayElement<Element> kids)
        {
            // Copying before Clear keeps every kid reachable by its Index while the backing array
            // is emptied and refilled in sorted order.
            var originals = new Element[kids.Count];
            kids.CopyTo(originals, 0);
            var backing = kids.ArrayAtom;
            backing.Clear();
            foreach (var item in positions_)
            {
                var copy = originals[item.Index];
                backing.Add(copy.RefOrAtom);
            }
        }

        private void SortTopToBottom()
        {
            positions_.Sort(TopToBottomComparison);
        }

        private void SortLeftToRight()
        {
            positions_.Sort(LeftToRightComparison);
        }

        private static int TopToBottomComparison(Position p1, Position p2)
        {
            if (p1.PageNumber != p2.PageNumber) return p1.PageNumber.CompareTo(p2.PageNumber);
            if (p1.Area != p2.Area) return p1.Area.CompareTo(p2.Area);
            // Tops more than 3 units apart put the larger Top first; closer tops count as one line
            // and are ordered by Left.
            if (Math.Abs(p1.BBox.Top - p2.BBox.Top) > 3) return p2.BBox.Top.CompareTo(p1.BBox.Top);
            return p1.BBox.Left.CompareTo(p2.BBox.Left);
        }
        private static int LeftToRightComparison(Position p1, Position p2)
        {
            if (p1.PageNumber != p2.PageNumber) return p1.PageNumber.CompareTo(p2.PageNumber);
            if (p1.Area != p2.Area) return p1.Area.CompareTo(p2.Area);
            // Lefts within 3 units count as one column; otherwise a smaller Left comes first.
            if (Math.Abs(p1.BBox.Left - p2.BBox.Left) > 3) return p1.BBox.Left.CompareTo(p2.BBox.Left);
            // Within one column the smaller Top comes first.
            return p1.BBox.Top.CompareTo(p2.BBox.Top);
        }


    }
}
