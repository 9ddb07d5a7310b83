/*
 * Native point as two Int32 coordinates, as used by QueryHitPoint.
 */
using System;

namespace WebAlvetor.Ole.Interop
{
    internal struct POINT
    {
        public Int32 x;
        public Int32 y;
    };
}
