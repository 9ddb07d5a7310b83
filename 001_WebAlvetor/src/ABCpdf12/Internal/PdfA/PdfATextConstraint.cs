/*
 * Defines a PDF/A constraint of the Text kind, which stores a list of text values next to the
 * index, flags and clause passed to the base.
 */
using WebAlvetor.ABCpdf12.Internal.PdfValidation;

namespace WebAlvetor.ABCpdf12.Internal.PdfA
{
	internal sealed class PdfATextConstraint : PdfAConstraint
	{
		public readonly string[] Texts;
		public PdfATextConstraint(int index, ConstraintFlags flags, PdfAClause clause, params string[] texts)
			: base(index, flags, clause)
		{
			Texts = texts;
		}
		public override PdfAConstraintType PdfAType => PdfAConstraintType.Text;
	}
}
