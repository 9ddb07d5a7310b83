/*
 * Finds a font object that has a character for every character of a given text, locking on the
 * document while it searches. Cached fonts are tried first. Next come the built-in language
 * encodings, first without embedding and then with embedding, and last the installed fonts from
 * XFont.FindAll. Only the font added for a non-embedded encoding match goes into the cache list.
 * Null is returned when nothing covers the text.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Operations.Convert;
using WebAlvetor.ABCpdf13.Tokens;
using WebAlvetor.ABCpdf13.Internal;
using WebAlvetor.ABCpdf13.Operations.Accessibility;

namespace WebAlvetor.ABCpdf13.Operations
{
    class FontCache
    {
        Doc Doc;
        List<FontObject> Fonts = new List<FontObject>();

        public FontCache(Doc doc)
        {
            Doc = doc;
        }

        public FontObject GetFont(string text)
        {
            lock(Doc)
            {
                // Texts over 20 characters are cut down to their distinct characters in first-seen
                // order, since the coverage checks need each character only once. Example: "hello
                // hello hello hello" (23 characters) becomes "helo ".
                if (text.Length > 20)
                {
                    var sb = new StringBuilder();
                    var set = new HashSet<char>();
                    foreach (char chr in text)
                    {
                        if (!set.Contains(chr)) sb.Append(chr);
                        set.Add(chr);
                    }
                    text = sb.ToString();
                }
                // Empty text passes every KnowsText check, so the first cached font is returned.
                foreach (var item in Fonts)
                {
                    if (KnowsText(item, text)) return item;
                }
                bool embed = false;
                LanguageType lang = LanguageType.Unicode;
                // Step 0 tries non-embedded encodings and step 1 embedded ones. The loop stops
                // after the first step that matches, so a step 0 match is kept.
                for (int step = 0; step < 2 && lang == LanguageType.Unicode; ++step)
                {
                    foreach (var item in new[] { LanguageType.Latin, LanguageType.Japanese, LanguageType.Korean, LanguageType.ChineseS, LanguageType.ChineseT })
                    {
                        if (KnowsText(item, step == 1, text))
                        {
                            embed = step == 1;
                            lang = item;
                            break;
                        }
                    }
                }
                // When a non-embedded encoding covers the text, the fixed font is added with that
                // encoding and cached.
                if (lang != LanguageType.Unicode && !embed)
                {
                    int id = Doc.AddFont(Constants.FONT_CONSOLA, lang, false);
                    var fontObj = (FontObject)Doc.ObjectSoup[id];
                    Fonts.Add(fontObj);
                    return fontObj;
                }
                // Reached when no encoding matched or only an embedded one did; in the first case
                // lang is still Unicode.
                foreach (var xFont in XFont.FindAll())
                {
                    if (KnowsText(xFont, text))
                    {
                        // The first installed font whose widths cover the text is used with the
                        // lang and embed values from the loop above; it is not added to the cache
                        // list.
                        int id = lang != LanguageType.Unicode && !embed ? Doc.AddFont(xFont.PostScriptName, lang, false) : Doc.EmbedFont(xFont.PostScriptName, lang, false, true);
                        return (FontObject)Doc.ObjectSoup[id];
                    }
                }
            }
            return null;
        }

        private bool KnowsText(LanguageType lang, bool embed, string text)
        {
            // The text counts as covered only when every character is a key in this encoding's
            // map.
            var dict = FontObject.GetEncoding(lang, embed);
            foreach (char chr in text)
            {
                if (!dict.ContainsKey(chr))
                {
                    return false;
                }
            }
            return true;
        }

        private bool KnowsText(FontObject font, string text)
        {
            // The Widths map must have a key for every character of the text.
            var widths = font.Widths;
            foreach (char chr in text)
            {
                if (!widths.ContainsKey(chr))
                {
                    return false;
                }
            }
            return true;
        }

        private bool KnowsText(XFont font, string text)
        {
            var widths = font.Widths;
            foreach (char chr in text)
            {
                // Characters past the end of the widths table count as missing, as do entries of
                // -1, so no index outside the table is read.
                if (chr >= widths.Length || widths[chr] == -1)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
