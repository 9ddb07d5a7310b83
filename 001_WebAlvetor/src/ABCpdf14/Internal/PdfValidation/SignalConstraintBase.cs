/*
 * Abstract Constraint subclass that SignalConstraint derives from; it adds no members.
 */
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Internal.PdfValidation
{
	internal abstract class SignalConstraintBase : Constraint
	{
		protected SignalConstraintBase()
		{
		}
	}
}
