/*
 * Declares shared, mutable static lookup tables for this partial class; each starts out null until
 * something assigns it, so any reader must check for null or make sure the table has been set
 * first.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal
{
    internal sealed partial class CFFConstants
    {
        public static string[]? StdStrings;
        public static string[]? StandardEncoding;
        public static string[]? ExpertEncoding;
        public static uint[]? StandardEncodingMap;
        public static uint[]? ExpertEncodingMap;
        public static string[]? CharsetISOAdobe;
        public static string[]? CharsetExpert;
        public static string[]? CharsetExpertSubset;
        public static Dictionary<string, UInt64>? AdobeGlyphToUnicode;
        /// <summary>
        /// Has the inverse shape of the dictionary above, with a UInt64 key mapping to a list, so
        /// several strings can share one value.
        /// </summary>
        public static Dictionary<UInt64, List<string>>? AdobeUnicodeToGlyph;
    }
}
