/*
 * A global signal constraint that carries a PdfSpec, always with the fixed index int.MaxValue - 1
 * and the given flags.
 */
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Internal.PdfValidation
{
    sealed class VersionConstraint : SignalConstraint
    {
        //////////////////////////////////////////////////////////////////
        // public
        //

        public readonly PdfSpec Spec;
        public VersionConstraint(PdfSpec spec, ConstraintFlags flags) : base(true, int.MaxValue - 1, flags)
        {
            Spec = spec;
        }
    }
}
