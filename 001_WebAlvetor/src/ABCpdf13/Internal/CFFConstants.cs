namespace WebAlvetor.ABCpdf13.Internal
{
    internal sealed partial class CFFConstants
    {
        /// <summary>
        /// Standard strings.
        /// </summary>
        public static string[] StdStrings;

        /// <summary>
        /// Standard encoding.
        /// </summary>
        public static string[] StandardEncoding;

        /// <summary>
        /// Expert encoding.
        /// </summary>
        public static string[] ExpertEncoding;

        /// <summary>
        /// Standard encoding, in map format (save creating one at runtime).
        /// </summary>
        public static uint[] StandardEncodingMap;

        /// <summary>
        /// Expert encoding, in map format (save creating one at runtime).
        /// </summary>
        public static uint[] ExpertEncodingMap;
        /// <summary>
        /// ISO Adobe character set.
        /// </summary>
        public static string[] CharsetISOAdobe;

        /// <summary>
        /// Expert character set.
        /// </summary>
        public static string[] CharsetExpert;

        /// <summary>
        /// Expert subset character set.
        /// </summary>
        public static string[] CharsetExpertSubset;
        /// <summary>
        /// Map of names to Unicodes, from the Adobe Glyph List.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, ulong> AdobeGlyphToUnicode;

        /// <summary>
        /// Map of Unicodes to names, from the Adobe Glyph List.
        /// </summary>
        public static System.Collections.Generic.Dictionary<ulong, System.Collections.Generic.List<string>> AdobeUnicodeToGlyph;
    }
}
