/*
 * Basic PDF atom kinds, numbered implicitly from None = 0 through Dictionary = 7.
 */
namespace WebAlvetor.ABCpdf14.Internal.PdfValidation;

internal enum PdfAtomType
{
    None = 0,
    Null,
    Boolean,
    Number,
    String,
    Name,
    Array,
    Dictionary
}
