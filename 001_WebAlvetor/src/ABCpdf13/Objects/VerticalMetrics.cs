/*
 * Holds vertical metrics for a font's character codes, built once from its descendant font and
 * queried by code. The constructor reads a two-number default array and a list of ranges and
 * per-code entries. It stores them as Metric records sorted by starting code, which GetMetric
 * binary-searches. Codes outside every record fall back to the default, with horizontal position
 * set to half the font's width for that code.
 */
namespace WebAlvetor.ABCpdf13.Objects
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;
  using WebAlvetor.ABCpdf13.Atoms;
  using WebAlvetor.ABCpdf14.Internal;

  internal sealed class VerticalMetrics
  {
    /// <summary>
    /// Covers codes From through To inclusive; ordering compares From alone, which GetMetric's
    /// binary search relies on.
    /// </summary>
    private sealed class Metric : IComparable<Metric>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] public int From;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] public int To;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] public FontObject.VerticalMetric Values;

      public Metric(int from, int to, FontObject.VerticalMetric values)
      {
        From = from;
        To = to;
        Values = values;
      }

      public int CompareTo(Metric other)
      {
        return From.CompareTo(other.From);
      }

      public override string ToString()
      {
        return $"{From} - {To} : (pX = {Values.Position.X}, pY = {Values.Position.Y}, dX = {Values.Displacement.X}, dY = {Values.Displacement.Y} )";
      }
    }

    FontObject mFont;
    FontObject.VerticalMetric mDefault;
    List<Metric> mMetrics;

    public VerticalMetrics(FontObject font)
    {
      mFont = font;

      // If the descendant is not a FontObject the constructor stops with no records, so every
      // lookup takes the fallback path.
      font = mFont.Doc.ObjectSoup[mFont.Descendent] as FontObject;
      if (font == null)
        return;

      int i;
      int len;
      int len2;
      ArrayAtom dBase;
      ArrayAtom dArray;
      NumAtom dItemNum;
      Atom dItemAtom;
      ArrayAtom dItemArray;
      int vmY;
      int vmX;
      int vmH;

      var atom = font.Atom;

      len = 0;
      dArray = font.Resolve(atom.GetItem(ObjectMethod.W2)) as ArrayAtom;
      if (dArray != null)
      {
        len = dArray.Count;
        // Missing items count as 0, so a one-item array sets Position.Y and leaves Displacement.Y
        // at 0.
        mDefault.Position.Y = 0 >= len ? 0 : Atom.GetInt(font.Resolve(dArray[0]));
        mDefault.Displacement.Y = 1 >= len ? 0 : Atom.GetInt(font.Resolve(dArray[1]));
      }
      else
      {
        mDefault.Position.Y = 880;
        mDefault.Displacement.Y = -1000;
      }

      dBase = font.Resolve(atom.GetItem(ObjectMethod.W)) as ArrayAtom;
      len = dBase != null ? dBase.Count : 0;
      if (len > 0)
      {
        mMetrics = new List<Metric>();
        for (i = 0; i < len; )
        {
          // An item that is not a number is skipped, i having already moved past it.
          dItemNum = font.Resolve(dBase[i++]) as NumAtom;
          if (dItemNum != null)
          {
            var loBound = dItemNum.Num;
            var hiBound = loBound;

            dItemAtom = i >= len ? null : font.Resolve(dBase[i++]);
            vmH = 0;
            vmX = 0;
            vmY = 0;

            dItemNum = dItemAtom as NumAtom;
            // Range form: first code, last code, then displacement Y, position X and position Y
            // for every code between; items past the end count as 0.
            if (dItemNum != null)
            {
              hiBound = dItemNum.Num;
              vmH = i >= len ? 0 : Atom.GetInt(font.Resolve(dBase[i++]));
              vmX = i >= len ? 0 : Atom.GetInt(font.Resolve(dBase[i++]));
              vmY = i >= len ? 0 : Atom.GetInt(font.Resolve(dBase[i++]));
            }
            else
            {
              dItemArray = dItemAtom as ArrayAtom;
              if (dItemArray != null)
              {
                len2 = dItemArray.Count;
                // Each triple applies to the next code; the last one is added below.
                int t = 0;
                // For example 10 [a b c d e f] gives code 10 the metric (a,b,c) here and leaves
                // loBound at 11, so the triple d e f becomes the 11-11 record.
                for (; t + 3 < len2; t += 3, loBound++)
                {
                  var single = new FontObject.VerticalMetric();
                  single.Displacement.Y = Atom.GetInt(font.Resolve(dItemArray[t]));
                  single.Position.X = Atom.GetInt(font.Resolve(dItemArray[t + 1]));
                  single.Position.Y = Atom.GetInt(font.Resolve(dItemArray[t + 2]));
                  mMetrics.Add(new Metric(loBound, loBound, single));
                }
                hiBound = loBound;
                vmH = t >= len2 ? 0 : Atom.GetInt(font.Resolve(dItemArray[t]));
                vmX = t + 1 >= len2 ? 0 : Atom.GetInt(font.Resolve(dItemArray[t + 1]));
                vmY = t + 2 >= len2 ? 0 : Atom.GetInt(font.Resolve(dItemArray[t + 2]));
              }
            }
            // If the item after the first code is neither a number nor an array, a single-code
            // record of zeros is still added.
            var vm = new FontObject.VerticalMetric();
            vm.Displacement.X = 0;
            vm.Displacement.Y = vmH;
            vm.Position.X = vmX;
            vm.Position.Y = vmY;

            mMetrics.Add(new Metric(loBound, hiBound, vm));
          }
        }
        mMetrics.Sort();
      }
    }

    public FontObject.VerticalMetric GetMetric(int code)
    {
      int index;
      if (mMetrics != null)
      {
        var findMe = new Metric(code, code, new FontObject.VerticalMetric());
        index = mMetrics.BinarySearch(findMe);
        if (index >= 0)
          return mMetrics[index].Values;
        // A miss gives the complement of the insertion point, and only the record before it can
        // contain the code. With records 10-10 and 11-20, code 15 gives insertion point 2 and
        // matches 11-20; code 25 fails the range test and falls back.
        if (~index > 0)
        {
          index = ~index - 1;
          var m = mMetrics[index];
          if (code >= m.From && code <= m.To)
            return m.Values;
        }
      }
      int nativeWidth;
      if (!mFont.NativeWidths.TryGetValue(code, out nativeWidth))
        nativeWidth = mFont.DefaultWidth;

      var ret = mDefault;
      // Integer division: a native width of 555 gives 277.
      ret.Position.X = nativeWidth / 2;
      return ret;
    }
  }
}
