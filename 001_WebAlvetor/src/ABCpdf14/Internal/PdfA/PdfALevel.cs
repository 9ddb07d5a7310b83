/*
 * PDF/A levels 0 to 8, numbered the same as the public PdfConformance values Pdf through PdfA3a.
 */
namespace WebAlvetor.ABCpdf14.Internal.PdfA;

internal enum PdfALevel {
    Pdf   = 0,
    Part1b  = 1,
    Part1a  = 2,
    Part2b  = 3,
    Part2u  = 4,
    Part2a  = 5,
    Part3b  = 6,
    Part3u  = 7,
    Part3a  = 8
};
