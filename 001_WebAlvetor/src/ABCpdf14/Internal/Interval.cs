/*
 * A mutable pair of bounds of any type, where Assign overwrites both ends and Clear resets both to
 * default(T). MinComparer orders intervals by Min alone through the supplied IComparer<T>, so Max
 * plays no part in the order.
 */
namespace WebAlvetor.ABCpdf14.Internal {
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Auto)]
    internal struct Interval<T>
    {
        public T Min;
        public T Max;

        public Interval( T min, T max )
        {
            Min = min;
            Max = max;
        }

        public void Clear()
        {
            Min = default(T);
            Max = default(T);
        }

        public void Assign( T min, T max )
        {
            Min = min;
            Max = max;
        }

        public sealed class MinComparer : IComparer<Interval<T>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private IComparer<T> comparer;

            public MinComparer( IComparer<T> comparer )
            {
                this.comparer = comparer;
            }

            /// <summary>
            /// Two intervals with equal Min compare as 0 whatever their Max values are.
            /// </summary>
            public int Compare( Interval<T> v0, Interval<T> v1 )
            {
                return comparer.Compare( v0.Min, v1.Min );
            }
        }
    }
}
