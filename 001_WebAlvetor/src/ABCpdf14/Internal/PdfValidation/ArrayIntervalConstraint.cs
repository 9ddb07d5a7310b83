/*
 * Holds an array interval constraint, consisting of the warning flag kept by the base Constraint
 * and an index difference fixed at construction.
 */
namespace WebAlvetor.ABCpdf14.Internal.PdfValidation
{
    internal sealed class ArrayIntervalConstraint : Constraint
    {
        public readonly int BoundIndexDiff;

        public ArrayIntervalConstraint(bool warn,
                                       int indexDiff) : base(warn)
        {
            this.BoundIndexDiff = indexDiff;
        }

        public override ConstraintType Type => ConstraintType.ArrayInterval;
    }
}
