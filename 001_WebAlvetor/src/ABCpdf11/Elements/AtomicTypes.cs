/*
 * Bit flags for kinds of atomic value, which can be combined: Names|Numbers is 5.
 */
using System;

namespace WebAlvetor.ABCpdf11.Elements
{
    [Flags]
    public enum AtomicTypes
    {
        None = 0,
        Names = 1,
        Strings = 2,
        Numbers = 4,
        Booleans = 8,
    }
}
