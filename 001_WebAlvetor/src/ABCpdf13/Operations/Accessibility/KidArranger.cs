/*
 * Reorders the kid array of a structure element by where each kid sits on the page. Construction
 * wraps each kid in a Position holding its original index, page, bounding box and the layout area
 * it overlaps most. One of two comparisons orders those positions, and Sort rewrites the kid array
 * in that order. GetPageLayout builds the area list used for the overlap test.
 */
namespace WebAlvetor.ABCpdf13.Operations.Accessibility
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;
  using WebAlvetor.ABCpdf13.Atoms;
  using WebAlvetor.ABCpdf13.Objects;
  using WebAlvetor.ABCpdf14.Internal;
  using WebAlvetor.ABCpdf13.Elements;

  public class KidArranger
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    List<Position> mPositions;

    private KidArranger()
    {
    }

    private KidArranger(Structure structure, ArrayElement<Element> kid, List<XRect> areas)
    {
      mPositions = new List<Position>();
      int i = 0;
      // Kids that are not StructureElementElement get a null element, so they keep page 0 and an
      // empty box.
      foreach (Element obj in kid)
        mPositions.Add(new Position(structure, i++, obj as StructureElementElement, areas));
    }

    public static void SortTopToBottom(Structure structure, StructureElementElement parent, List<XRect> areas)
    {
      var sorter = new KidArranger(structure, parent.EntryK, areas);
      sorter.SortTopToBottom();
      sorter.Sort(parent.EntryK);
    }

    public static void SortLeftToRight(Structure structure, StructureElementElement parent, List<XRect> areas)
    {
      var sorter = new KidArranger(structure, parent.EntryK, areas);
      sorter.SortLeftToRight();
      sorter.Sort(parent.EntryK);
    }

    public static List<XRect> GetPageLayout(XRect page, double marginV, double marginH, int columns)
    {
      int i;
      XRect col;
      // Area indexes follow list order: 0 is the top strip of height marginV, 1 to columns are the
      // body columns, and the last is the bottom strip.
      XRect full_w = XRect.FromSides(page.Left, page.Top - marginV, page.Right, page.Top);
      XRect foot_w = XRect.FromSides(page.Left, page.Bottom, page.Right, page.Bottom + marginV);
      XRect body_w = XRect.FromSides(page.Left, page.Bottom + marginV, page.Right, page.Top - marginV);
      var ret = new List<XRect> { full_w };
      // A 600-wide page with marginH 50 and two columns gives columns 250 wide; with zero columns
      // only the two strips are returned.
      double w = (body_w.Width - (2 * marginH)) / columns;
      for (i = 0; i < columns; i++)
      {
        col = new XRect(body_w.String);
        col.Width = w;
        col.Move(i * col.Width + marginH, 0);
        // Outer columns are stretched to the body's edges; a single column gets only its left edge
        // stretched.
        if (i == 0) col.Left = body_w.Left;
        else if (i == columns - 1) col.Right = body_w.Right;
        ret.Add(col);
      }
      ret.Add(foot_w);
      return ret;
    }

    void Sort(ArrayElement<Element> kid)
    {
      // Kids are copied out first because the array is cleared and then refilled by original index
      // in sorted order.
      var oldItems = new Element[kid.Count];
      kid.CopyTo(oldItems, 0);
      var kidArray = kid.ArrayAtom;
      kidArray.Clear();
      int n;
      Element obj;
      foreach (var position in mPositions)
      {
        n = position.Index;
        obj = oldItems[n];
        kidArray.Add(obj.RefOrAtom);
      }
    }

    void SortTopToBottom()
    {
      // Tops of 700 and 698 are within 3 units, so they compare by Left. List.Sort is not stable,
      // so kids equal on every key may swap.
      mPositions.Sort(delegate (Position obj1, Position obj2)
      {
        if (obj1.PageNumber != obj2.PageNumber)
          return obj1.PageNumber.CompareTo(obj2.PageNumber);

        if (obj1.Area != obj2.Area)
          return obj1.Area.CompareTo(obj2.Area);

        if (Math.Abs(obj1.BBox.Top - obj2.BBox.Top) > 3D)
          return obj2.BBox.Top.CompareTo(obj1.BBox.Top);

        return obj1.BBox.Left.CompareTo(obj2.BBox.Left);
      });
    }

    void SortLeftToRight()
    {
      mPositions.Sort(delegate (Position obj1, Position obj2)
      {
        if (obj1.PageNumber != obj2.PageNumber)
          return obj1.PageNumber.CompareTo(obj2.PageNumber);

        if (obj1.Area != obj2.Area)
          return obj1.Area.CompareTo(obj2.Area);

        // Lefts more than 3 units apart put the smaller left first; within 3 units the lower top
        // comes first.
        if (Math.Abs(obj1.BBox.Left - obj2.BBox.Left) > 3D)
          return obj1.BBox.Left.CompareTo(obj2.BBox.Left);

        return obj1.BBox.Top.CompareTo(obj2.BBox.Top);
      });
    }

    [DebuggerDisplay(@"\{ Index = {Index} Page = {PageNumber} BBox = {BBox} \}")]
    internal class Position
    {

      int mIndex;
      StructureElementElement mElement;
      int mPageNumber;
      int mArea;
      XRect mBBox;

      public Position(Structure structure, int index, StructureElementElement element, List<XRect> areas)
      {
        Index = index;
        Area = 0;
        Element = element;
        if (element != null)
        {
          PageNumber = structure.GetPageNumber(element.GetPage());
          BBox = element.GetBBox();
          // The first standard layout attribute with a BBox entry replaces the box from GetBBox.
          foreach (Element obj in element.EntryA)
            if (obj is StandardLayoutAttributesElement)
            {
              var e = ((StandardLayoutAttributesElement)obj).EntryBBox;
              if (e != null)
              {
                BBox = XRect.FromNums(e.Elements);
                break;
              }
            }
        }
        if (BBox == null)
          BBox = new XRect();

        if (areas == null)
          return;

        // Keeps the area with the largest positive overlap and stops once one fully contains the
        // box. A 2000-unit box overlapping area 1 by 500 and area 2 by 1500 ends in area 2; with
        // no overlap, Area stays 0.
        var best = 0D;
        var area1 = BBox.Height * BBox.Width;
        for (int i = 0; i < areas.Count; i++)
        {
          var clone = BBox.Clone();
          clone.Intersect(areas[i]);
          var area2 = clone.Height * clone.Width;
          if (!(area2 > 0 && area2 > best))
            continue;
          Area = i;
          if (area2 == area1)
            break;
          best = area2;
        }
      }

      public int Index
      {
        get { return mIndex; }
        set { mIndex = value; }
      }

      public StructureElementElement Element
      {
        get { return mElement; }
        set { mElement = value; }
      }

      public int PageNumber
      {
        get { return mPageNumber; }
        set { mPageNumber = value; }
      }

      public int Area
      {
        get { return mArea; }
        set { mArea = value; }
      }

      public XRect BBox
      {
        get { return mBBox; }
        set { mBBox = value; }
      }
    }

  }
}
