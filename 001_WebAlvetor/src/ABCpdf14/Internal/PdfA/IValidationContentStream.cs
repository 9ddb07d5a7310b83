/*
 * Exposes the validation object that a content stream is currently checking.
 */
namespace WebAlvetor.ABCpdf14.Internal.PdfA;

internal interface IValidationContentStream
{
    ValidationObject CurrentValidationObject { get; }
}
