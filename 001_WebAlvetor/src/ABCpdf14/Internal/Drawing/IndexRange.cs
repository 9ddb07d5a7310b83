/*
 * Pairs a Start and an End index, with value equality through ValueEquals and Equals and an
 * ordering on Start first, then End.
 */
namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
    using System;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Auto)]
    internal struct IndexRange : IComparable<IndexRange>, IEquatable<IndexRange>
    {
        public int Start;
        public int End;
        public IndexRange(int start, int end)
        {
            Start = start;
            End = end;
        }
        public bool ValueEquals([In] ref IndexRange v)
        {
            return Start == v.Start && End == v.End;
        }
        public override int GetHashCode()
        {
            int hash = 0;
            NumAlgorithm.CombineHash(ref hash, Start.GetHashCode());
            NumAlgorithm.CombineHash(ref hash, End.GetHashCode());
            return hash;
        }
        public int CompareTo(IndexRange v)
        {
            // Start decides the order and End breaks ties, e.g. (2,5) sorts after (1,9) and before
            // (2,7).
            int diff = Start.CompareTo(v.Start);
            if (diff == 0)
            {
                diff = End.CompareTo(v.End);
            }
            return diff;
        }
        /// <summary>
        /// Equality uses both fields, which are also the fields the hash combines.
        /// </summary>
        public bool Equals(IndexRange v)
        {
            return ValueEquals(ref v);
        }
    }
}
