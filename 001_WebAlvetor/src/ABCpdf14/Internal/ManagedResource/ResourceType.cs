/*
 * Kinds of managed resource, with fixed values from None = 0 to Internet = 11, so their numbers
 * stay stable.
 */
namespace WebAlvetor.ABCpdf14.Internal.ManagedResource;

internal enum ResourceType {
    None           = 0,
    Random         = 1,
    FormatProvider = 2,
    AppConfig      = 3,
    GC             = 4,
    Permission     = 5,
    PdfValidator   = 6,
    PdfConformer   = 7,
    Stream         = 8,
    Handle         = 9,
    Uri            = 10,
    Internet       = 11,
};
