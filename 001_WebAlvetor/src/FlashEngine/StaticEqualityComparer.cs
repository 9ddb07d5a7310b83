/*
 * Supplies one shared comparer for PointI and RatioPoint values, whose equality and hashing defer
 * to the types' own == operators and GetHashCode.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.FlashEngine;

internal static class StaticEqualityComparer<T>
{
  /// <summary>
  /// The as cast yields null for any T other than PointI or RatioPoint, so a comparer comes back
  /// only for those two.
  /// </summary>
  public static IEqualityComparer<T> Default => (object) PointComparer.Instance as IEqualityComparer<T>;

  private sealed class PointComparer : IEqualityComparer<PointI>, IEqualityComparer<RatioPoint>
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PointComparer Instance = new PointComparer();

    public bool Equals(PointI a, PointI b)
    {
      return a == b;
    }

    public int GetHashCode(PointI a)
    {
      return a.GetHashCode();
    }

    public bool Equals(RatioPoint a, RatioPoint b)
    {
      return a == b;
    }

    public int GetHashCode(RatioPoint a)
    {
      return a.GetHashCode();
    }
  }
}
