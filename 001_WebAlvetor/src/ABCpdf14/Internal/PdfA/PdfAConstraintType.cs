/*
 * Kinds of PDF/A constraint, with fixed values from None = 0 to Defined = 3.
 */
namespace WebAlvetor.ABCpdf14.Internal.PdfA;

internal enum PdfAConstraintType
{
    None = 0,
    UniqueObject = 1,
    Text = 2,
    Defined = 3
}
