/*
 * A constraint of type Signal that records whether it is global, an index and constraint flags,
 * all set once at construction.
 */
using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Internal.PdfValidation
{
    class SignalConstraint : SignalConstraintBase
    {
        //////////////////////////////////////////////////////////////////
        // public
        //

        public readonly bool Global;
        public readonly int Index;
        public readonly ConstraintFlags Flags;
        /// <summary>
        /// Public construction always gives a non-global constraint; only derived classes can set
        /// Global, through the protected constructor.
        /// </summary>
        public SignalConstraint(int index, ConstraintFlags flags) : this(false, index, flags) { }
        protected SignalConstraint(bool global, int index, ConstraintFlags flags)
        {
            Global = global;
            Index = index;
            Flags = flags;
        }

        public override ConstraintType Type { get { return ConstraintType.Signal; } }
    }
}
