/*
 * Maps a PDF font encoding name to a language and a writing direction. A null, empty or
 * "WinAnsiEncoding" name gives horizontal Latin. A known prefix followed by a single 'H' or 'V'
 * gives that prefix's language, horizontal or vertical. A known prefix with any other ending
 * throws, and a name with no known prefix gives null.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;

namespace WebAlvetor.ABCpdf12.Internal
{
    sealed class EncodingInfo
    {
        public LanguageType Language;
        public bool IsVertical;

        /// <summary>
        /// Prefixes are tested in array order with an ordinal StartsWith. None is a prefix of
        /// another, so at most one entry can match.
        /// </summary>
        private static readonly KeyValuePair<String, LanguageType>[] _kvp = new KeyValuePair<String, LanguageType>[]
        {
            new KeyValuePair<String, LanguageType>("Identity-",		LanguageType.Unicode),
            new KeyValuePair<String, LanguageType>("UniCNS-UCS2-",	LanguageType.ChineseT),
            new KeyValuePair<String, LanguageType>("UniJIS-UCS2-",	LanguageType.Japanese),
            new KeyValuePair<String, LanguageType>("UniKS-UCS2-",	LanguageType.Korean),
            new KeyValuePair<String, LanguageType>("UniGB-UCS2-",	LanguageType.ChineseS),
        };
        public static EncodingInfo GetInfo(String encoding)
        {
            if (String.IsNullOrEmpty(encoding) || encoding == "WinAnsiEncoding") // WinAnsiEncoding for some as yet unknown reason - we don't appear to get the actual flags that distinguish it as winansi?!
            {
                return new EncodingInfo(LanguageType.Latin, false);
            }
            foreach (var kvp in _kvp)
            {
                if (encoding.StartsWith(kvp.Key, StringComparison.Ordinal))
                {
                    // Exactly one character must follow the prefix. "UniJIS-UCS2-V" gives Japanese
                    // vertical, while "UniJIS-UCS2-HW-H" has four characters after the prefix and
                    // throws.
                    if (encoding.Length != kvp.Key.Length + 1)
                    {
                        throw PDFException.Create("Can't determine cmap from encoding: " + encoding);
                    }
                    Char vh = encoding[encoding.Length - 1];
                    if (vh == 'H')
                    {
                        return new EncodingInfo(kvp.Value, false);
                    }
                    else if (vh == 'V')
                    {
                        return new EncodingInfo(kvp.Value, true);
                    }
                    throw PDFException.Create("Can't determine cmap from encoding: " + encoding);
                }
            }
            // Returns null rather than Latin for names such as "MacRomanEncoding" that match no
            // prefix, so callers must handle a null result.
            return null;
        }
        public EncodingInfo(LanguageType anInfo, bool anIsVertical)
        {
            Language = anInfo;
            IsVertical = anIsVertical;
        }
    }
}
