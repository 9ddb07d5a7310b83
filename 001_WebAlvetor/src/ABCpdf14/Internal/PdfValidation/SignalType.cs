/*
 * Kinds of validation signal, numbered implicitly from None = 0 to Def = 9.
 */
namespace WebAlvetor.ABCpdf14.Internal.PdfValidation;

internal enum SignalType
{
    None = 0,

    Conjunction,

    User,
    Existence,
    SkipValidation,

    Text,
    Number,
    IntegerFlag,
    RectangleEmpty,

    Def
}
