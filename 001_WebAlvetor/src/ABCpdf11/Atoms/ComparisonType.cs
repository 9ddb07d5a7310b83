using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf11.Atoms
{
    /// <summary>
    /// ComparisonType Enumeration.
    /// </summary>
    [Category("Settings")]
    [Description("ComparisonType Enumeration.")]
    [Flags()]
    public enum ComparisonType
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
        Atom = Int32.MinValue,
    }

}
