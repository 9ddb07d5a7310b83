/*
 * Base for validation constraints. Each constraint reports its ConstraintType and whether it is
 * only a warning, which the parameterless constructor sets to false.
 */
namespace WebAlvetor.ABCpdf14.Internal.PdfValidation
{
    internal abstract class Constraint 
    {
        public readonly bool IsWarning;

        public Constraint()
        {
            this.IsWarning = false;
        }

        public Constraint(bool warn)
        {
            this.IsWarning = warn;
        }

        abstract public ConstraintType Type
        {
            get;
        }
    }
}
