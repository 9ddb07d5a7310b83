/*
 * Type-name strings for arrays and dictionaries, and for their abstract forms.
 */
namespace WebAlvetor.ABCpdf14.Internal.PdfValidation;

internal static class DATypeName
{
    public const string Array = "array";
    public const string Dictionary = "dictionary";
    public const string AbstractArray = "abstract array";
    public const string AbstractDictionary = "abstract dictionary";
}
