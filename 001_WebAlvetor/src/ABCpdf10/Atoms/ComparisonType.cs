using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf10.Atoms
{
    /// <summary>
    /// Atom is int.MinValue, the sign bit alone, so it never overlaps Object; this enum is
    /// internal.
    /// </summary>
    enum ComparisonType
    {
        /// <summary>
        /// Nothing.
        /// </summary>
        [Category("Settings"), Description("Nothing.")]
        None = 0,
        /// <summary>
        /// Consider Atom Object.
        /// </summary>
        [Category("Settings"), Description("Consider Atom Object.")]
        Object = 1,
        /// <summary>
        /// Consider Atom Value.
        /// </summary>
        [Category("Settings"), Description("Consider Atom Value.")]
        Atom = -2147483648
    };
}
