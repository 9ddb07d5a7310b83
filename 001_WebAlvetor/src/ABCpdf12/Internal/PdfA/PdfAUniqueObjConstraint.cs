/*
 * Defines a PDF/A constraint of the UniqueObject kind, which records the uniqueness slot it uses.
 * Its constants assign slot 0 to the output-intent destination profile and give a slot count of 1.
 */
using WebAlvetor.ABCpdf12.Internal.PdfValidation;

namespace WebAlvetor.ABCpdf12.Internal.PdfA
{
	internal sealed class PdfAUniqueObjConstraint : PdfAConstraint
	{
		public const int OutputIntent_DestOutputProfileSignalIndex = 0;
		public readonly int UniqueIndex;
		public const int UniqueSignalCount = 1;
		public PdfAUniqueObjConstraint(int index, ConstraintFlags flags, PdfAClause clause, int uniqueIndex)
			: base(index, flags, clause)
		{
			UniqueIndex = uniqueIndex;
		}
		public override PdfAConstraintType PdfAType => PdfAConstraintType.UniqueObject;
	}
}
