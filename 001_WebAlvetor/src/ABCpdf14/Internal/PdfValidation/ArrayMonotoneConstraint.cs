/*
 * A monotone array constraint whose flags are fixed at creation. The constructor is private, so
 * NewLooseIncreasing, which sets Increasing, is the only way to make one, and IsWarning stays
 * false.
 */
namespace WebAlvetor.ABCpdf14.Internal.PdfValidation
{
    internal sealed class ArrayMonotoneConstraint : Constraint
    {
        public readonly MonotoneConstraintFlags Flags;

        private ArrayMonotoneConstraint(MonotoneConstraintFlags flags)
        {
            this.Flags = flags;
        }

        public override ConstraintType Type => ConstraintType.ArrayMonotone;

        public static ArrayMonotoneConstraint NewLooseIncreasing() =>
            new ArrayMonotoneConstraint(MonotoneConstraintFlags.Increasing);
    }
}
