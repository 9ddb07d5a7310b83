/*
 * Kinds of validation constraint, with fixed values from None = 0 to ArrayMonotone = 4.
 */
namespace WebAlvetor.ABCpdf14.Internal.PdfValidation;

internal enum ConstraintType {
    None = 0,
    Signal = 1,
    AllSignal = 2,
    ArrayInterval = 3,
    ArrayMonotone = 4,
}
