/*
 * Supplies char arithmetic for CyclicComparer, where comparisons and differences are the gap
 * between UTF-16 code units. For example, Compare('a','c') is -2 and Add('a', 2) gives 'c'.
 */
using System;

namespace WebAlvetor.ABCpdf12.Internal
{
    internal sealed class CharCyclicComparer : CyclicComparer<Char>
    {
        public CharCyclicComparer()
        {
        }

        public override int Compare(Char x, Char y)
        {
            return x - y;
        }

        public override int CompareAdjacent(Char x, Char y)
        {
            return x - y;
        }

        public override int Subtract(Char x, Char y)
        {
            return x - y;
        }

        public override Char Add(Char x, int y)
        {
            return (char)(x + y);
        }
    }

}
