/*
 * Declares public static lookup tables as string arrays, uint arrays and two dictionaries; none is
 * initialized here, so each is null until assigned.
 */
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf12.Internal
{
    internal sealed partial class CFFConstants
    {
        public static string[] StdStrings;

        public static string[] StandardEncoding;

        public static string[] ExpertEncoding;

        public static uint[] StandardEncodingMap;

        public static uint[] ExpertEncodingMap;

        public static string[] CharsetISOAdobe;

        public static string[] CharsetExpert;

        public static string[] CharsetExpertSubset;

        public static Dictionary<string, ulong> AdobeGlyphToUnicode;

        /// <summary>
        /// Its types mirror AdobeGlyphToUnicode in reverse, and each value is a list, so one ulong
        /// key can carry several strings.
        /// </summary>
        public static Dictionary<ulong, List<string>> AdobeUnicodeToGlyph;
    }
}
