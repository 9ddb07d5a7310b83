/*
 * Orders IntPtr values as signed integers, for use wherever an IComparer<IntPtr> is taken.
 * NewInstance picks the 64-bit comparer when IntPtr.Size exceeds 4 and the 32-bit one otherwise,
 * since ToInt32 throws on a 64-bit value that does not fit. The private constructor leaves the two
 * nested classes as the only implementations.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace WebAlvetor.FlashWrite
{
    internal abstract class IntPtrComparer : IComparer<IntPtr>
    {
        public abstract int Compare(IntPtr v0, IntPtr v1);

        // ------

        private IntPtrComparer()
        {
        }

        // ------

        public static IntPtrComparer NewInstance()
        {
            if (IntPtr.Size > 4)
            {
                return new IntPtrComparerI64();
            }

            return new IntPtrComparerI32();
        }

        // ------

        private sealed class IntPtrComparerI32 : IntPtrComparer
        {
            public IntPtrComparerI32()
            {
            }

            // ------

            public override int Compare(IntPtr v0, IntPtr v1)
            {
                Int32 v0_ = v0.ToInt32();
                Int32 v1_ = v1.ToInt32();

                if (v0_ < v1_)
                {
                    return -1;
                }
                if (v0_ > v1_)
                {
                    return 1;
                }

                return 0;
            }

            // ------
        }

        private sealed class IntPtrComparerI64 : IntPtrComparer
        {
            public IntPtrComparerI64()
            {
            }

            // ------

            public override int Compare(IntPtr v0, IntPtr v1)
            {
                // The compare is signed, so a value with the top bit set sorts before every
                // non-negative value.
                Int64 v0_ = v0.ToInt64();
                Int64 v1_ = v1.ToInt64();

                if (v0_ < v1_)
                {
                    return -1;
                }
                if (v0_ > v1_)
                {
                    return 1;
                }

                return 0;
            }

            // ------
        }
    }
}
