/*
 * Names PDF/A conformity rules with 32-bit codes that pack four ASCII characters, with the first
 * character in the top byte. For example, 'N','o','J','s' gives 0x4E000000 + 0x6F0000 + 0x4A00 +
 * 0x73 = 0x4E6F4A73.
 */
namespace WebAlvetor.ABCpdf14.Internal.PdfA;

internal enum PdfAConformityName
{
    NoJavaScriptAction = ('N' << 24) + ('o' << 16) + ('J' << 8) + 's',
    NoDocMetadataWithUnknownNamespace = ('N' << 24) + ('o' << 16) + ('X' << 8) + 'N',
    HasDocXMP = ('H' << 24) + ('a' << 16) + ('D' << 8) + 'X',
    DocInfoFromXMP = ('D' << 24) + ('I' << 16) + ('F' << 8) + 'X',
    DocXMPFromInfo = ('D' << 24) + ('X' << 16) + ('F' << 8) + 'I',
    DocInfoXMPIntersect = ('D' << 24) + ('I' << 16) + ('X' << 8) + 'I',
    DocInfoXMPMask = ('D' << 24) + ('I' << 16) + ('X' << 8) + 'M',
    KeepDocModDate = ('K' << 24) + ('D' << 16) + ('M' << 8) + 'D',
    EmbedFont = ('E' << 24) + ('m' << 16) + ('F' << 8) + 'o',
    FontHasToUnicode = ('T' << 24) + ('o' << 16) + ('U' << 8) + 'n',
    FontWidthsAgreesWithEmbedded = ('A' << 24) + ('g' << 16) + ('W' << 8) + 'i'
}
