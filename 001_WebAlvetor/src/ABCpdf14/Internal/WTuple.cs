/*
 * Two- and three-item value tuples with public, writable fields, built either from separate items
 * or from a built-in ValueTuple. Each constructor takes its items by readonly reference. Equality
 * and ordering go item by item with the default comparers, first item first, so later items only
 * break ties. Hashes chain Utilities.CombineHash from a fixed seed per arity. The explicitly
 * implemented structural interfaces use a comparer supplied by the caller and also accept a
 * ValueTuple or any ITuple of the same length, while ITuple exposes the items by zero-based index.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal
{
    /// <summary>
    /// Auto layout lets the runtime reorder the fields, so this struct cannot be marshalled as a
    /// fixed layout.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    internal struct WTuple<T1, T2> : IComparable<WTuple<T1, T2>>, IEquatable<WTuple<T1, T2>>, System.Collections.IStructuralComparable, System.Collections.IStructuralEquatable, ITuple
    {
        /// <summary>
        /// The fields are writable, so changing an item after the tuple has been hashed, for
        /// example as a dictionary key, changes its hash code.
        /// </summary>
        public T1 Item1;
        public T2 Item2;

        public WTuple(in T1 item1, in T2 item2)
        {
            this.Item1 = item1;
            this.Item2 = item2;
        }

        public WTuple(in (T1, T2) v)
        {
            this.Item1 = v.Item1;
            this.Item2 = v.Item2;
        }

        public override string ToString()
        {
            return "(" + Item1?.ToString() + ", " + Item2?.ToString() + ")";
        }

        public override int GetHashCode()
        {
            // A null item adds 0 to the chain instead of calling GetHashCode, so a null Item1
            // hashes the same as an Item1 whose own hash code is 0.
            return Utilities.CombineHash(Utilities.CombineHash(8, Item1 == null ? 0 : Item1!.GetHashCode()), Item2 == null ? 0 : Item2!.GetHashCode());
        }

        public override bool Equals(object? obj)
        {
            return obj is WTuple<T1, T2> o && Equals(o);
        }

        public bool Equals(WTuple<T1, T2> other)
        {
            // EqualityComparer.Default uses IEquatable<T> when the item type implements it, and it
            // treats two null items as equal.
            return EqualityComparer<T1?>.Default.Equals(Item1, other.Item1) && EqualityComparer<T2?>.Default.Equals(Item2, other.Item2);
        }

        public int CompareTo(WTuple<T1, T2> other)
        {
            // The comparison is lexicographic: for (1, "b") against (1, "a") the first compare
            // gives 0, so the result is that of "b" against "a", which is positive.
            int c = Comparer<T1?>.Default.Compare(Item1, other.Item1);
            if (c != 0) return c;
            return Comparer<T2?>.Default.Compare(Item2, other.Item2);
        }

        int System.Collections.IStructuralEquatable.GetHashCode(System.Collections.IEqualityComparer comparer)
        {
            // This is the same chain as GetHashCode, but the supplied comparer hashes each
            // non-null item, which keeps it consistent with the structural Equals below when both
            // use the same comparer.
            return Utilities.CombineHash(Utilities.CombineHash(8, Item1 == null ? 0 : comparer.GetHashCode(Item1!)), Item2 == null ? 0 : comparer.GetHashCode(Item2!));
        }

        bool System.Collections.IStructuralEquatable.Equals(object? other, System.Collections.IEqualityComparer comparer)
        {
            // Three shapes are accepted on the right-hand side; any other type, including null, is
            // simply unequal rather than an error.
            if (other is WTuple<T1, T2> o)
            {
                return comparer.Equals(Item1, o.Item1) && comparer.Equals(Item2, o.Item2);
            }
            else if (other is ValueTuple<T1, T2> vo)
            {
                return comparer.Equals(Item1, vo.Item1) && comparer.Equals(Item2, vo.Item2);
            }
            else if (other is ITuple to && to.Length == 2)
            {
                // Items read from an ITuple come back as boxed objects, so the comparer sees
                // object values, and the length must match exactly.
                return comparer.Equals(Item1, to[0]) && comparer.Equals(Item2, to[1]);
            }

            return false;
        }

        /// <summary>
        /// Unlike structural Equals, an unrelated non-null type throws ArgumentException, while
        /// null sorts before this tuple and yields 1.
        /// </summary>
        int System.Collections.IStructuralComparable.CompareTo(object? other, System.Collections.IComparer comparer)
        {
            if (other is WTuple<T1, T2> o)
            {
                int c = comparer.Compare(Item1, o.Item1);
                if (c != 0) return c;
                return comparer.Compare(Item2, o.Item2);
            }
            else if (other is ValueTuple<T1, T2> vo)
            {
                int c = comparer.Compare(Item1, vo.Item1);
                if (c != 0) return c;
                return comparer.Compare(Item2, vo.Item2);
            }
            else if (other is ITuple to && to.Length == 2)
            {
                int c = comparer.Compare(Item1, to[0]);
                if (c != 0) return c;
                return comparer.Compare(Item2, to[1]);
            }
            else if (other != null)
            {
                throw new ArgumentException("ArgumentException.TupleIncorrectType");
            }

            return 1;
        }

        int ITuple.Length
        {
            get { return 2; }
        }

        /// <summary>
        /// Index 0 maps to Item1 and index 1 to Item2, with value-type items boxed on each read;
        /// any other index throws IndexOutOfRangeException.
        /// </summary>
        object? ITuple.this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0: return Item1;
                    case 1: return Item2;
                    default: throw new IndexOutOfRangeException("IndexOutOfRange_ArgumentOutOfRange_Index");
                }
            }
        }
    }

    /// <summary>
    /// This has the same contract as the two-item struct, plus a third tie-breaking item and a hash
    /// seed of 9 instead of 8.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    internal struct WTuple<T1, T2, T3> : IComparable<WTuple<T1, T2, T3>>, IEquatable<WTuple<T1, T2, T3>>, System.Collections.IStructuralComparable, System.Collections.IStructuralEquatable, ITuple
    {
        public T1 Item1;
        public T2 Item2;
        public T3 Item3;

        public WTuple(in T1 item1, in T2 item2, in T3 item3)
        {
            this.Item1 = item1;
            this.Item2 = item2;
            this.Item3 = item3;
        }

        public WTuple(in (T1, T2, T3) v)
        {
            this.Item1 = v.Item1;
            this.Item2 = v.Item2;
            this.Item3 = v.Item3;
        }

        public override string ToString()
        {
            return "(" + Item1?.ToString() + ", " + Item2?.ToString() + ", " + Item3?.ToString() + ")";
        }

        public override int GetHashCode()
        {
            return Utilities.CombineHash(Utilities.CombineHash(Utilities.CombineHash(9, Item1 == null ? 0 : Item1!.GetHashCode()), Item2 == null ? 0 : Item2!.GetHashCode()), Item3 == null ? 0 : Item3!.GetHashCode());
        }

        public override bool Equals(object? obj)
        {
            return obj is WTuple<T1, T2, T3> o && Equals(o);
        }

        public bool Equals(WTuple<T1, T2, T3> other)
        {
            return EqualityComparer<T1?>.Default.Equals(Item1, other.Item1) && EqualityComparer<T2?>.Default.Equals(Item2, other.Item2) && EqualityComparer<T3?>.Default.Equals(Item3, other.Item3);
        }

        public int CompareTo(WTuple<T1, T2, T3> other)
        {
            int c = Comparer<T1?>.Default.Compare(Item1, other.Item1);
            // Item2 is compared only when Item1 ties, and Item3 only when both tie; for example,
            // (1, 2, 3) against (1, 2, 5) reaches the third compare and returns a negative result.
            if (c == 0) c = Comparer<T2?>.Default.Compare(Item2, other.Item2);
            if (c == 0) return Comparer<T3?>.Default.Compare(Item3, other.Item3);
            return c;
        }

        int System.Collections.IStructuralEquatable.GetHashCode(System.Collections.IEqualityComparer comparer)
        {
            // Null items again contribute 0, and the supplied comparer hashes each non-null item
            // in Item1, Item2, Item3 order.
            return Utilities.CombineHash(Utilities.CombineHash(Utilities.CombineHash(9, Item1 == null ? 0 : comparer.GetHashCode(Item1!)), Item2 == null ? 0 : comparer.GetHashCode(Item2!)), Item3 == null ? 0 : comparer.GetHashCode(Item3!));
        }

        bool System.Collections.IStructuralEquatable.Equals(object? other, System.Collections.IEqualityComparer comparer)
        {
            if (other is WTuple<T1, T2, T3> o)
            {
                return comparer.Equals(Item1, o.Item1) && comparer.Equals(Item2, o.Item2) && comparer.Equals(Item3, o.Item3);
            }
            else if (other is ValueTuple<T1, T2, T3> vo)
            {
                return comparer.Equals(Item1, vo.Item1) && comparer.Equals(Item2, vo.Item2) && comparer.Equals(Item3, vo.Item3);
            }
            else if (other is ITuple to && to.Length == 3)
            {
                // Only an ITuple of exactly length 3 qualifies; an ITuple of length 2 falls
                // through and returns false.
                return comparer.Equals(Item1, to[0]) && comparer.Equals(Item2, to[1]) && comparer.Equals(Item3, to[2]);
            }

            return false;
        }

        int System.Collections.IStructuralComparable.CompareTo(object? other, System.Collections.IComparer comparer)
        {
            if (other is WTuple<T1, T2, T3> o)
            {
                int c = comparer.Compare(Item1, o.Item1);
                if (c == 0) c = comparer.Compare(Item2, o.Item2);
                if (c == 0) return comparer.Compare(Item3, o.Item3);
                return c;
            }
            else if (other is ValueTuple<T1, T2, T3> vo)
            {
                int c = comparer.Compare(Item1, vo.Item1);
                if (c == 0) c = comparer.Compare(Item2, vo.Item2);
                if (c == 0) return comparer.Compare(Item3, vo.Item3);
                return c;
            }
            else if (other is ITuple to && to.Length == 3)
            {
                // The same tie-breaking order holds here as in the other branches, applied to the
                // boxed values the ITuple indexer returns.
                int c = comparer.Compare(Item1, to[0]);
                if (c == 0) c = comparer.Compare(Item2, to[1]);
                if (c == 0) return comparer.Compare(Item3, to[2]);
                return c;
            }
            else if (other != null)
            {
                throw new ArgumentException("ArgumentException.TupleIncorrectType");
            }

            // This is reached only when other is null, and it sorts this tuple after null.
            return 1;
        }

        int ITuple.Length
        {
            get { return 3; }
        }

        object? ITuple.this[int index]
        {
            get
            {
                // Indexes 0 to 2 map to Item1 through Item3; any other index throws
                // IndexOutOfRangeException.
                switch (index)
                {
                    case 0: return Item1;
                    case 1: return Item2;
                    case 2: return Item3;
                    default: throw new IndexOutOfRangeException("IndexOutOfRange_ArgumentOutOfRange_Index");
                }
            }
        }
    }
}
