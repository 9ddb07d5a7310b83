/*
 * Cyclic comparer for sbyte values: Compare, CompareAdjacent and Subtract all return the plain
 * signed difference widened to int. Add converts the int offset to sbyte before adding and
 * converts the sum back to sbyte.
 */
using System.Diagnostics.CodeAnalysis;
using System.Numerics;

namespace WebAlvetor.ABCpdf14.Internal
{
    [SuppressMessage("Layout", "CPL0034:Class declaration should be structured consistently", Justification = "")]
    internal sealed class SByteCyclicComparer : CyclicComparer<sbyte>
    {
        public SByteCyclicComparer()
        {
        }
        public override int Compare( sbyte v0, sbyte v1 )
        {
            // The difference of two sbytes lies between -255 and 255, so it always fits in int.
            return v0 - v1;
        }
        public override int CompareAdjacent( sbyte v0, sbyte v1 )
        {
            return v0 - v1;
        }
        public override int Subtract( sbyte v0, sbyte v1 )
        {
            return v0 - v1;
        }
        public override sbyte Add( sbyte v, int diff )
        {
            return (sbyte)( v + (sbyte)diff );
        }
    }
}
