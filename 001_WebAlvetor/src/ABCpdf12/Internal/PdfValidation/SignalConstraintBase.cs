/*
 * Abstract layer between Constraint and SignalConstraint that adds no members and can only be
 * constructed by derived classes.
 */
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Internal.PdfValidation
{
    abstract class SignalConstraintBase : Constraint
    {
        //////////////////////////////////////////////////////////////////
        // protected
        //

        protected SignalConstraintBase()
        {
        }
    }
}
