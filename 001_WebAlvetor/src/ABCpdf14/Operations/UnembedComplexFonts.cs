/*
 * Replaces embedded composite fonts with non-embedded substitutes and rewrites the page text drawn
 * with them. Unembed runs the steps in a fixed order: an optional repair pass, candidate
 * selection, parsing each page's SVG into text areas, gathering the code points each candidate
 * shows, matching those codes to a language table, building content-stream replacements, rewriting
 * the font dictionaries, and finally splicing re-encoded text into the streams. All working
 * dictionaries are created in Unembed and shared by the later steps, so each step relies on state
 * filled by the ones before it. A finally block puts back saved encodings for fonts that were not
 * converted, and every page whose stream changes is flagged in the caller's invalidPages
 * dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection.Emit;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;
using Microsoft.Win32;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations
{
    /// <summary>
    /// Each step reads and writes the instance fields created in Unembed, so one instance carries
    /// out one run at a time.
    /// </summary>
    internal sealed class UnembedComplexFonts
    {
        #region Fields
        //  Parent
        ReduceSizeOperation operation;

        //  Caller values
        FontObject[] fonts;
        /// <summary>
        /// Owned by the caller; PerformTextReplacements sets the entry for a page id to true
        /// whenever a stream on that page is rewritten.
        /// </summary>
        IDictionary<int, bool> invalidPages;

        //  Working data
        IDictionary<int, string> originalEncodings;
        /// <summary>
        /// Keyed by font object id; holds only fonts for which a substitute font name was found.
        /// </summary>
        IDictionary<int, FontCandidate> candidates;
        /// <summary>
        /// Page id to the text areas read from that page's SVG, kept in document order so stream
        /// offsets come out ascending.
        /// </summary>
        IDictionary<int, List<TextArea>> pageAreas;
        /// <summary>
        /// Cache for SVGLocateStream keyed by page, stream and resource name; misses are stored as
        /// 0 so they are not looked up again.
        /// </summary>
        Dictionary<FontKey, int> fontLookup;
        /// <summary>
        /// Resolves resource names by walking a scope list from innermost owner to outermost.
        /// </summary>
        Resorcerer resorcerer;
        /// <summary>
        /// Page id to a map from each reachable form XObject id to its resource scope, which lists
        /// the XObject first and ends with the page.
        /// </summary>
        Dictionary<int, Dictionary<int, List<IndirectObject>>> xObjectScopes;
        /// <summary>
        /// Per candidate font, every code point found in its text, with surrogate pairs joined into
        /// one value.
        /// </summary>
        IDictionary<int, SortedSet<int>> fontCodes;
        /// <summary>
        /// Only fonts whose entire code set fits one language table get an entry; this key set
        /// decides which fonts UpdateFonts changes and which encodings are restored.
        /// </summary>
        IDictionary<int, LanguageType> fontLanguages;
        /// <summary>
        /// Code point to encoding char table for each font in fontLanguages; EncodeText uses it to
        /// write the new text.
        /// </summary>
        IDictionary<int, IDictionary<int, char>> fontEncodings;
        /// <summary>
        /// Content stream id to its replacements, in the order the text areas were read.
        /// </summary>
        IDictionary<int, List<TextReplacement>> streamJobs;
        /// <summary>
        /// Records each stream, offset and length span already turned into a replacement so a span
        /// shared by several areas is rewritten only once.
        /// </summary>
        Dictionary<TextReplacement, bool> seenReplacements;
        /// <summary>
        /// Optional sink for messages; when null, warnings are dropped.
        /// </summary>
        List<string> warnings;
        #endregion

        #region Constructor
        /// <summary>
        /// Only stores the arguments; no work is done until Unembed is called.
        /// </summary>
        public UnembedComplexFonts(ReduceSizeOperation op, FontObject[] fonts, IDictionary<int, bool> invalidPages)
        {
            operation = op;
            this.fonts = fonts;
            this.invalidPages = invalidPages;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The caller must assign a list here to receive warnings from UpdateFonts.
        /// </summary>
        public List<string> Warnings
        {
            get => warnings;
            set => warnings = value;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns early when no font has a substitute or when no font's text fits any language;
        /// the finally block still runs, so encodings saved by the repair pass are restored on
        /// those exits and when a step throws.
        /// </summary>
        public void Unembed()
        {
            // The working state is rebuilt on each call; sorted dictionaries make fonts, pages and
            // streams come out in ascending id order.
            originalEncodings = new SortedDictionary<int, string>();
            candidates = new SortedDictionary<int, FontCandidate>();
            pageAreas = new SortedDictionary<int, List<TextArea>>();
            fontLookup = new Dictionary<FontKey, int>();
            resorcerer = new Resorcerer();

            xObjectScopes = new Dictionary<int, Dictionary<int, List<IndirectObject>>>();
            fontCodes = new SortedDictionary<int, SortedSet<int>>();
            fontLanguages = new SortedDictionary<int, LanguageType>();
            fontEncodings = new SortedDictionary<int, IDictionary<int, char>>();
            streamJobs = new SortedDictionary<int, List<TextReplacement>>();
            seenReplacements = new Dictionary<TextReplacement, bool>();

            // Repair comes first so that fonts swapped into the array by transcoding are the ones
            // SelectCandidates examines.
            if (operation.UnembedCorruptFonts)
            {
                FixCorruptFonts();
            }

            try
            {
                // With no candidate there is no text to rewrite.
                if (SelectCandidates() <= 0)
                {
                    return;
                }

                // Every page is parsed here, because the replacement spans come from the SVG areas
                // and not from the fonts.
                LoadPages();

                LoadFontText();

                // A count of zero means no candidate's text could be expressed in any table, so no
                // font or stream is touched.
                if (IdentifyLanguage() == 0)
                {
                    return;
                }

                // Replacements are collected from the original stream offsets before any stream is
                // changed; the fonts are updated before the text is re-encoded through
                // fontEncodings.
                GetTextReplacements();

                UpdateFonts();

                PerformTextReplacements();
            }
            finally
            {
                // Runs on success, early return or exception, putting back only the encodings of
                // fonts that did not get a language.
                RestoreUnfixableFonts();
            }
        }

        /// <summary>
        /// Selects fonts that pass every check below: the queried type matches, there is no current
        /// encoding, the list count is non-zero, an embedded program exists, and the first and last
        /// char codes lie within 0 to 255 with last not below first. It then rewrites their
        /// settings and transcodes each into a new FontObject. A second pass points the program
        /// entry of fonts whose name starts with the prefix at one shared stream.
        /// </summary>
        public void FixCorruptFonts()
        {
            StreamObject stream = null;
            for (int fx = 0; fx < fonts.Length; ++fx)
            {
                Doc doc = operation.PageContents.Doc;
                FontObject font = fonts[fx];

                if (doc.GetInfo(font.ID, am.bkj(1512977069)) != am.bkj(1512984484))        //  type != 'CIDFontType2'
                {
                    continue;
                }
                if (!string.IsNullOrEmpty(doc.GetInfo(font.ID, am.bkj(1512979748))))        //  encoding != ''
                {
                    continue;
                }

                // A count of zero means there is no embedded list to rebuild, so the font is left
                // alone.
                int count = doc.GetInfoInt(font.ID, am.bkj(1512984503));                        //  withList, embedded list count

                if (count == 0)
                {
                    continue;
                }
                if (font.EmbeddedFont == null)
                {
                    continue;
                }

                // Codes above 255 cannot be held in the single-byte range the rebuilt list covers.
                int firstCharCode = doc.GetInfoInt(font.ID, am.bkj(1512984472));                //  firstCharCode
                if (firstCharCode > 255)
                {
                    continue;
                }

                // Example: first 32 and last 126 pass and give 95 entries; last 31 with first 32
                // is skipped.
                int lastCharCode = doc.GetInfoInt(font.ID, am.bkj(1512984418));                 //  lastCharCode
                if (lastCharCode < firstCharCode || lastCharCode > 255)
                {
                    continue;
                }

                // An empty style tag skips the font.
                string styleTag = doc.GetInfo(font.ID, am.bkj(1512984439));                     //  style tag
                if (styleTag == string.Empty)
                {
                    continue;
                }

                //  Collect font information

                originalEncodings[font.ID] = doc.GetInfo(font.ID, am.bkj(1512977363));                                //  undo encoding

                // Read before the settings below are overwritten, so it can be written back
                // afterwards.
                string cff = doc.GetInfo(font.ID, am.bkj(1512984409));                          //  windows 'CFF ' table, original or converted
                string baseFont = font.BaseFont;

                // Its length, last minus first plus one, sets how many width entries are read into
                // the list.
                int[] widths = new int[lastCharCode - firstCharCode + 1];
                // The list text opens with the first char code between two copies of the same
                // separator string; each width follows with a trailing space.
                StringBuilder sb = new StringBuilder(am.bkj(1512969525) + firstCharCode.ToString() + am.bkj(1512969525));
                for (int i = 0; i < widths.Length; ++i)
                {
                    // Each width is read by index with a key built from a prefix, the index and a
                    // closing string, and is written as its integer text.
                    int width = doc.GetInfoInt(font.ID, am.bkj(1512984369)    //  original widths array
                        + i.ToString() + am.bkj(1512976751));                            //  ']'
                    sb.Append(width.ToString());
                    sb.Append(' ');
                }
                // Closes the list that is stored on the font below.
                sb.Append(am.bkj(1512984320));  //  for H font state: Encoding Identity-H /ToUnicode

                //  Set temporary encoding and cid to gid map of identity

                doc.SetInfo(font.ID, am.bkj(1512979206), am.bkj(1512984345));                   //  H encoding
                // A temporary encoding and an identity code-to-glyph map are set before the list
                // is stored, so the list is read against them.
                doc.SetInfo(font.ID, am.bkj(1512983789), am.bkj(1512983798));                   //  Identity cid2gid map

                //  Put in the embedded list

                doc.SetInfo(font.ID, am.bkj(1512987383), sb.ToString());                        //  embedded list

                // The table is written back only when the earlier read found one.
                if (!string.IsNullOrEmpty(cff))
                {
                    doc.SetInfo(font.ID, am.bkj(1512983735), cff);                              //  windows 'CFF ' table, original or converted
                }

                // Clearing upem, ascent and descent leaves those values to be worked out again for
                // the transcoded font.
                doc.SetInfo(font.ID, am.bkj(1512983693), string.Empty);                         //  font upem
                doc.SetInfo(font.ID, am.bkj(1512983702), string.Empty);                         //  font ascent
                doc.SetInfo(font.ID, am.bkj(1512983674), string.Empty);                         //  font descent

                //  Undo encoding to discover indirect object of original font program data

                string originalProgram = doc.GetInfo(font.ID, am.bkj(1512977363));              //  data
                // The program data becomes its own object so that its id can be linked back onto
                // the font after the entry is cleared.
                int originalProgramId = doc.AddObject(originalProgram);

                // Cleared only after the data has been copied into the new object.
                doc.SetInfo(font.ID, am.bkj(1512977363), am.bkj(1512983624));                   //  data = null

                // The name, list count and program object id captured earlier are put back after
                // the clearing above.
                doc.SetInfo(font.ID, am.bkj(1512977122), baseFont);                             //  original name
                doc.SetInfo(font.ID, am.bkj(1512984503), count);                                //  list count
                doc.SetInfo(font.ID, am.bkj(1512983562), originalProgramId);                    //  font program object id

                // Transcode yields a font object that takes the old one's place in the array.
                FontObject result = font.Transcode() as FontObject;
                fonts[fx] = result;
            }

            //  Change any non_embedded ABCpdf font program data to point at the same object

            for (int fx = 0; fx < fonts.Length; ++fx)
            {
                // Second pass over the possibly replaced array.
                FontObject constFont = fonts[fx];
                // Fonts whose entry does not resolve to a name starting with the prefix are
                // skipped.
                string name = Atom.GetName(constFont.Resolve(Atom.GetItem(constFont.Atom, am.bkj(1512979679))));      //  /one of the ABCpdf font names
                if (name == null || !name.StartsWith(am.bkj(1512983572)))           //  /ABCpdf.
                {
                    continue;
                }

                // The stream is built lazily, once, and every matching font refers to the same
                // object.
                if (stream == null)
                {
                    //  Not saved!
                    stream = new StreamObject(operation.PageContents.Doc.ObjectSoup);
                    stream.SetText(am.bkj(1512984039));             //  This stream is not embedded
                    stream.CompressFlate();
                }

                // Overwrites the entry with a reference to the shared stream.
                Atom.SetItem(constFont.Atom,
                                 am.bkj(1512979679), //  /FontFile2
                                 new RefAtom(stream)
                                 );
            }
        }

        /// <summary>
        /// Keeps composite fonts with a non-zero queried value. From those, an identity font needs
        /// a non-zero list count, and a non-identity font needs an embedded program; identity with
        /// count zero and non-embedded non-identity fonts are skipped. A handler can cancel each
        /// font. A font becomes a candidate only when a substitute name is found. Returns the
        /// number of candidates.
        /// </summary>
        public int SelectCandidates()
        {
            foreach (FontObject font in fonts)
            {
                if (!(font.IsComposite && operation.PageContents.Doc.GetInfoInt(font.ID, am.bkj(1512981157)) != 0))   //  pass we have not yet subsetted the font
                {
                    continue;
                }

                bool isIdentity = font.IsIdentity;
                // The list count is read for every font, but the check below uses it only for
                // identity fonts.
                int withList = operation.PageContents.Doc.GetInfoInt(font.ID, am.bkj(1512984503));                     //  with list count

                if (!isIdentity || withList != 0)
                {
                    if (isIdentity || font.EmbeddedFont != null)    //  the embedded list will not work for embedded non identity fonts
                    {
                        // The processing event goes out before the substitute lookup; the
                        // processed event is raised whenever the font was not cancelled, even if
                        // no substitute was found, and carries the handler's Tag.
                        var processingArgs = new ProcessingObjectEventArgs((IndirectObject)font, new ProcessingInfo(ProcessingSourceType.Font));
                        operation.OnProcessingObject(processingArgs);

                        if (!processingArgs.Cancel)
                        {
                            FontCandidate candidate = new FontCandidate();
                            // The new candidate is passed in before its Font and SubstituteName
                            // are set; a null result means no substitute.
                            string fontName = ReduceSizeInternal.FindSubstituteFont(font.BaseFont, operation.UnembedUnusualFonts, candidate);

                            if (fontName != null)   //  a substitute font exists
                            {
                                candidate.Font = font;
                                candidate.SubstituteName = fontName;
                                candidates.Add(font.ID, candidate);
                            }

                            var processedArgs = new ProcessedObjectEventArgs(font, true);
                            processedArgs.Tag = processingArgs.Tag;
                            operation.OnProcessedObject(processedArgs);
                        }
                    }
                }
            }
            return candidates.Count;
        }

        /// <summary>
        /// Builds one list of text areas per entry in the page XML, whether or not a given page
        /// uses a candidate font.
        /// </summary>
        public void LoadPages()
        {
            Doc doc = operation.PageContents.Doc;

            //  Pages need looking at regardless of the number of candidates
            foreach (var item in operation.PageContents.PageXml)
            {
                List<TextArea> pageJob = SVGUnembedDoc(doc, item.Value);
                pageAreas.Add(item.Key, pageJob);
            }
        }

        /// <summary>
        /// For each area drawn with a candidate font, adds every code point of its text pieces to
        /// that font's set. Example: the pair U+D83D U+DE00 is added as the single value 0x1F600,
        /// and a lone surrogate is added as its own value.
        /// </summary>
        public void LoadFontText()
        {
            Doc doc = operation.PageContents.Doc;

            foreach (KeyValuePair<int, List<TextArea>> pageItem in pageAreas)
            {
                // The page is selected on the document before its areas are handled, matching
                // GetTextReplacements.
                doc.PageNumber = pageItem.Key;
                _ = doc.Page;

                foreach (TextArea area in pageItem.Value)
                {
                    if (candidates.ContainsKey(area.Font))
                    {
                        //  The text is the same for identity or non identity
                        if (!fontCodes.TryGetValue(area.Font, out SortedSet<int> candidateCodes))
                        {
                            candidateCodes = new SortedSet<int>();
                            fontCodes.Add(area.Font, candidateCodes);
                        }
                        for (int i = 0; i < area.Text.Length; ++i)
                        {
                            string text = area.Text[i];
                            for (int tx = 0; tx < text.Length; ++tx)
                            {
                                // The bound check stops a high surrogate at the end of a piece
                                // from being paired with a char past the end.
                                bool isSurrogatePair = tx + 1 < text.Length && char.IsSurrogatePair(text, tx);
                                int code = isSurrogatePair ? Char.ConvertToUtf32(text, tx) : text[tx];
                                candidateCodes.Add(code);
                                // Skips the low half of a pair that has just been joined.
                                tx += isSurrogatePair ? 1 : 0;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each font with codes, tries languages in order and keeps the first whose table has
        /// every code as a key. Only Latin is tried at first; after it fails, languages from the
        /// candidate's DoubleByteLanguages are moved into the tried range in their given order.
        /// Example: with [Korean, Japanese] the array becomes Latin, Korean, Japanese, ChineseS,
        /// ChineseT with three tried. Languages not listed are never tried. An empty code set takes
        /// the first table found. Returns the number of fonts given a language.
        /// </summary>
        public int IdentifyLanguage()
        {
            foreach (KeyValuePair<int, SortedSet<int>> textItem in fontCodes)
            {
                // Rebuilt for each font because the loop below reorders it in place.
                LanguageType[] languages = { LanguageType.Latin, LanguageType.Japanese, LanguageType.ChineseS, LanguageType.ChineseT, LanguageType.Korean };
                int languageCount = 1;
                FontCandidate fontInfo = candidates[textItem.Key];
                for (int i = 0; i < languageCount; ++i)
                {
                    LanguageType language = languages[i];
                    bool writingMode = fontInfo.Font.IsVertical;
                    // Vertical fonts never take Latin: the table is left null, so the check below
                    // fails at once.
                    bool skipLatin = language == LanguageType.Latin && writingMode;
                    IDictionary<int, char> encoding = skipLatin ? null : ObjectUtils.GetUcs4Encoding(language.ToString(), writingMode);
                    bool has = encoding != null;
                    foreach (int code in textItem.Value)
                    {
                        if (!has || !encoding.ContainsKey(code))
                        {
                            has = false;
                            break;
                        }
                    }
                    if (has)    //  all the text is contained in the encoding for the current language
                    {
                        fontLanguages[textItem.Key] = language;
                        fontEncodings[textItem.Key] = encoding;
                        break;  //  stop searching for possible language
                    }
                    // The tried range is widened only once, after the first language fails.
                    if (i == 0 && fontInfo.DoubleByteLanguages != null)
                    {
                        for (int lx = 0; lx < fontInfo.DoubleByteLanguages.Count; ++lx)
                        {
                            language = fontInfo.DoubleByteLanguages[lx];
                            // Searching from languageCount means a language already in the tried
                            // range, Latin included, is not added twice.
                            int ofLang = Array.IndexOf(languages, language, languageCount);
                            if (ofLang >= 0)    //  the font provider consider that language as possible candidate
                            {
                                if (ofLang > languageCount)
                                {
                                    // Shifts the entries between the tried range and the found
                                    // language up by one, then puts the found language at the next
                                    // tried slot.
                                    Array.Copy(languages, languageCount, languages, languageCount + 1, ofLang - languageCount);
                                    languages[languageCount] = language;
                                }
                                // Stops once all five languages are in the tried range.
                                if (++languageCount >= languages.Length)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return fontLanguages.Count;
        }

        /// <summary>
        /// Maps each code of the language's encoding to its UCS-4 value; Unicode has no such table,
        /// so it throws.
        /// </summary>
        static IDictionary<char, int> ForwardUcs4Map(LanguageType language, bool vert)
        {
            if (language == LanguageType.Unicode)
            {
                throw PDFException.Create(am.bkj(1512977257));         //  Cannot encode from unicode to unicode
            }
            return ObjectUtils.GetToUcs4Encoding(language.ToString(), vert);
        }

        /// <summary>
        /// The reverse of ForwardUcs4Map: a UCS-4 value to the language's code, as IdentifyLanguage
        /// uses it with code points as keys.
        /// </summary>
        static IDictionary<int, char> ReverseUcs4Map(LanguageType language, bool vert)
        {
            if (language == LanguageType.Unicode)
            {
                throw PDFException.Create(am.bkj(1512977257));         //  Cannot encode from unicode to unicode
            }
            return ObjectUtils.GetUcs4Encoding(language.ToString(), vert);
        }

        /// <summary>
        /// Turns each area drawn with a font that got a language into at most one replacement and
        /// groups them by content stream; areas keep their page order inside each group.
        /// </summary>
        public void GetTextReplacements()
        {
            Doc doc = operation.PageContents.Doc;

            foreach (KeyValuePair<int, List<TextArea>> pageItem in pageAreas)
            {
                doc.PageNumber = pageItem.Key;
                _ = doc.Page;

                foreach (TextArea area in pageItem.Value)
                {
                    if (fontLanguages.ContainsKey(area.Font))
                    {
                        TextReplacement replacement = SVGGetTextReplacement(area, pageItem.Key);

                        if (replacement != null)
                        {
                            if (!streamJobs.TryGetValue(replacement.Stream, out List<TextReplacement> job))
                            {
                                job = new List<TextReplacement>();
                                streamJobs[replacement.Stream] = job;
                            }
                            job.Add(replacement);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the area has no stream, an offset below zero or no length; when its
        /// span was already taken; or when it has no Image. The span is marked seen before the
        /// Image check. The operator is the first of four strings that Image ends with; otherwise
        /// it stays null. For multi-piece text, Spaces gets one slot before each piece and one
        /// after the last, holding the numbers found between pieces.
        /// </summary>
        TextReplacement SVGGetTextReplacement(TextArea area, int pageId)
        {
            if (area.Stream == 0 || area.Offset < 0 || area.Length <= 0)  //  unsupported glyphs come back from SVG with odd stream, -1 offset
            {
                return null;
            }

            TextReplacement replacement = new TextReplacement(area.Stream, area.Offset, area.Length);

            if (seenReplacements.ContainsKey(replacement))   //  ignore duplicate glyphs
            {
                return null;
            }
            seenReplacements[replacement] = true;

            // Set only on the first area for a span, so the page of that area is the one
            // invalidated.
            replacement.Page = pageId;

            if (area.Image == null) //  this should never be null... but stuff happens
            {
                return null;
            }

            string[] operators = { 
                am.bkj(1512966541),
                am.bkj(1512982711),
                am.bkj(1512982719),
                am.bkj(1512966554),
            };
            for (int i = 0; i < operators.Length; ++i)
            {
                string op = operators[i];
                if (area.Image.EndsWith(op, StringComparison.InvariantCulture))
                {
                    replacement.Operator = op;
                    break;
                }
            }

            replacement.Replacement = area.Text;
            // A single piece needs no spacing, so Spaces stays null.
            if (replacement.Replacement.Length > 1)     //  get the array output
            {
                ArrayAtom parsedImage = (ArrayAtom)Atom.FromString(area.Image);
                int count = parsedImage.Count;
                // Example: two pieces give three slots; with Image items (A) -120 -30 (B), slot 0
                // stays null, slot 1 gets the encoded sum -150, and slot 2 stays null.
                replacement.Spaces = new string[replacement.Replacement.Length + 1];
                int ix, spaceIndex;
                ix = spaceIndex = 0;
                while (ix < count && spaceIndex < replacement.Spaces.Length)
                {
                    double total = 0.0;
                    bool combined = false;
                    while (ix < count)
                    {
                        Atom item = parsedImage[ix];
                        ++ix;
                        // While a piece is still expected, a string ends the current slot; once
                        // the last slot is reached, strings are skipped and all remaining numbers
                        // are added into it.
                        if (spaceIndex < replacement.Replacement.Length && item is StringAtom)
                        {
                            break;
                        }
                        if (item is NumAtom number)
                        {
                            total += number.Real;
                            // The first number's own text is kept as written, and a second number
                            // marks the slot as combined.
                            if (replacement.Spaces[spaceIndex] == null)
                            {
                                replacement.Spaces[spaceIndex] = number.ToString();
                            }
                            else
                            {
                                combined = true;
                            }
                        }
                    }
                    // Numbers that add up to zero leave no spacing at all.
                    if (total == 0.0)
                    {
                        replacement.Spaces[spaceIndex] = null;
                    }
                    else if (combined)
                    {
                        replacement.Spaces[spaceIndex] = NumAtom.Encode(total);
                    }
                    ++spaceIndex;
                }
            }

            // Holds the font id; EncodeText uses it to find the language and table.
            replacement.NewFont = area.Font;

            return replacement;
        }

        /// <summary>
        /// For each font with a language: copies the program data of the object named by the
        /// queried id into a new object, links it to the font, names it with the substitute and
        /// unembeds it, with a warning when that returns zero or less. Widths are then cleared and
        /// the name copied from the subset. The four CJK languages set a CMap-style encoding and a
        /// width list; Latin instead gets a simple encoding with a width range, a chosen upem and
        /// nonsymbolic flags.
        /// </summary>
        public void UpdateFonts()
        {
            foreach (var fontInfo in fontLanguages)
            {
                int fontId = fontInfo.Key;
                LanguageType language = fontInfo.Value;
                FontCandidate origin = candidates[fontId];

                int ccid;
                Doc doc = operation.PageContents.Doc;

                bool vertical = origin.Font.IsVertical;
                // Widths of the original font keyed by code point as a char, so code points above
                // 65535 are never found and fall back to the default width.
                IDictionary<char, int> widths = origin.Font.Widths;
                // Only Latin uses this map, inside FindSimpleEncoding; the other languages leave
                // it null.
                IDictionary<char, char> reverseEncoding = language == LanguageType.Latin ? origin.Font.EncodingToChar : null;    //  only for a predefined ABCpdf encoding

                // The first query gives the id of the shared object; the second line copies that
                // object's program data into a new object, whose id replaces ccid.
                ccid = doc.GetInfoInt(fontId, am.bkj(1512981157));         //  get the cid font from name based dict entry that the subset shares
                ccid = doc.AddObject(doc.GetInfo(ccid, am.bkj(1512977363)));       //  get the font program from that object

                doc.SetInfo(fontId, am.bkj(1512979456), string.Empty);          //  clear toUnicode

                doc.SetInfo(fontId, am.bkj(1512983562), ccid);          //  relink the font descriptor to the new font program
                doc.SetInfo(ccid, am.bkj(1512977122), origin.SubstituteName);

                // The new object is expected to be a FontObject; the cast throws otherwise.
                FontObject subset = (FontObject)doc.ObjectSoup[ccid];
                {
                    int cnt = subset.UnembedSimpleFontNoChecks();
                    // A result of zero or less only produces a warning; the font is still
                    // rewritten below.
                    if (cnt <= 0)
                    {
                        if (Warnings != null)
                        {
                            Warnings.Add($"{am.bkj(1513036081)}{fontId}{am.bkj(1513036055)}");
                        }
                    }

                    // Read from the new object before its base font is cleared.
                    int fontdesc = doc.GetInfoInt(ccid, am.bkj(1512979912));           //  get the font descriptor

                    doc.SetInfo(fontId, am.bkj(1512981142), string.Empty);          //  clear /Widths

                    doc.SetInfo(fontId, am.bkj(1512977122), subset.BaseFont);       //  original = substitute

                    //  Clear the subset object

                    doc.SetInfo(ccid, am.bkj(1512981115), string.Empty);            //  clear basefont

                    // Appended to the encoding name in the CJK branches as the writing-mode
                    // suffix.
                    char writingMode = vertical ? 'V' : 'H';        //  this is best from the original font, only required for CMaps

                    // fontLanguages only holds the five languages tried in IdentifyLanguage, and
                    // each has a case. The four CJK cases differ only in the encoding-name prefix
                    // and ordering value.
                    switch (language)
                    {
                        case LanguageType.Korean:
                            doc.SetInfo(fontId, am.bkj(1512981058), am.bkj(1512981074) + writingMode.ToString());    //  cmap program /Encoding
                            doc.SetInfo(ccid, am.bkj(1512981025), string.Empty);                                 //  clear uri support because its unicode based only
                            doc.SetInfo(ccid, am.bkj(1512983789), am.bkj(1512981045));                                    //  set encoding to /Ordering
                            doc.SetInfo(ccid, am.bkj(1512981492), string.Empty);                                          //  clear /W
                            // A default width of 1000 leaves out every entry equal to 1000, so
                            // only the other widths are listed.
                            doc.SetInfo(ccid, am.bkj(1512987383), ForwardCmapWithList(   //  set compressed cmap /EmbeddedList
                                language,
                                vertical,
                                widths,
                                1000,
                                fontCodes[fontId]
                                ));
                            _ = doc.GetInfo(fontId, am.bkj(1512977345));                                    //  debug
                            break;
                        case LanguageType.Japanese:
                            doc.SetInfo(fontId, am.bkj(1512981058), am.bkj(1512981446) + writingMode.ToString());    //  cmap program /Encoding
                            doc.SetInfo(ccid, am.bkj(1512981025), string.Empty);                                 //  clear uri support because its unicode based only
                            doc.SetInfo(ccid, am.bkj(1512983789), am.bkj(1512981418));                                    //  set encoding to /Ordering
                            doc.SetInfo(ccid, am.bkj(1512981492), string.Empty);                                          //  clear /W
                            doc.SetInfo(ccid, am.bkj(1512987383), ForwardCmapWithList(   //  set compressed cmap /EmbeddedList
                                language,
                                vertical,
                                widths,
                                1000,
                                fontCodes[fontId]
                                ));
                            _ = doc.GetInfo(fontId, am.bkj(1512977345));                                    //  debug
                            break;
                        case LanguageType.ChineseS:
                            doc.SetInfo(fontId, am.bkj(1512981058), am.bkj(1512981397) + writingMode.ToString());    //  cmap program /Encoding
                            doc.SetInfo(ccid, am.bkj(1512981025), string.Empty);                                 //  clear uri support because its unicode based only
                            doc.SetInfo(ccid, am.bkj(1512983789), am.bkj(1512981368));                                    //  set encoding to /Ordering
                            doc.SetInfo(ccid, am.bkj(1512981492), string.Empty);                                          //  clear /W
                            doc.SetInfo(ccid, am.bkj(1512987383), ForwardCmapWithList(   //  set compressed cmap /EmbeddedList
                                language,
                                vertical,
                                widths,
                                1000,
                                fontCodes[fontId]
                                ));
                            _ = doc.GetInfo(fontId, am.bkj(1512977345));                                    //  debug
                            break;
                        case LanguageType.ChineseT:
                            doc.SetInfo(fontId, am.bkj(1512981058), am.bkj(1512981284)  //  cmap program /Encoding
                                            + writingMode.ToString());
                            doc.SetInfo(ccid, am.bkj(1512981025), string.Empty);                                 //  clear uri support because its unicode based only
                            doc.SetInfo(ccid, am.bkj(1512983789), am.bkj(1512981256));                                    //  set encoding to /Ordering
                            doc.SetInfo(ccid, am.bkj(1512981492), string.Empty);                                          //  clear /W
                            doc.SetInfo(ccid, am.bkj(1512987383), ForwardCmapWithList(   //  set compressed cmap /EmbeddedList
                                language,
                                vertical,
                                widths,
                                1000,
                                fontCodes[fontId]
                                ));
                            _ = doc.GetInfo(fontId, am.bkj(1512977345));                                    //  debug
                            break;
                        case LanguageType.Latin:
                            // Latin gets a single-byte encoding and a first-to-last width range
                            // instead of a width list.
                            doc.SetInfo(fontId, am.bkj(1512981058), am.bkj(1512980725));                                 //  latin native
                            doc.SetInfo(fontId, am.bkj(1512979206), am.bkj(1512980700));                                 //  latin encoding
                            doc.SetInfo(fontId, am.bkj(1512979456), string.Empty);                                      //  clear toUnicode
                            doc.SetInfo(fontId, am.bkj(1512977122), subset.BaseFont);                                   //  base font

                            //  Get the font UPEM
                            Utilities.TryParseInt32(doc.GetInfo(fontdesc, am.bkj(1512980652)), out int upem);    //  descriptors upem stored by FontObject 
                            {
                                int upem_subset = 1000;
                                // A subset upem that parses and differs from the descriptor wins
                                // and is written back onto the descriptor, so the widths built
                                // below use the same scale.
                                if (Utilities.TryParseInt32(doc.GetInfo(ccid, am.bkj(1512980660)), out upem_subset)    //  upem from subset font (saved by FontObject)
                                    && upem_subset != upem)
                                {
                                    //  Use the subset upem
                                    upem = upem_subset;
                                    doc.SetInfo(fontdesc, am.bkj(1512980652), upem);                                    //  store subset upem on the descriptor
                                }
                            }
                            {
                                //  Set the font program descriptors flags nonsymbolic
                                FontObject.FontFlags flags = (origin.Font.Flags & (~(FontObject.FontFlags.Symbolic))) | FontObject.FontFlags.Nonsymbolic;
                                doc.SetInfo(fontdesc, am.bkj(1513028663), (int)flags);                                //  flags

                                //  Get the font program data
                                int programId = doc.GetInfoInt(fontdesc, am.bkj(1512980614));
                                // A missing or non-stream program gives a null pointer and zero
                                // size, so FindSimpleEncoding skips its bit scan.
                                StreamObject program = programId == 0 ? null : doc.ObjectSoup[programId] as StreamObject;

                                string encoding;
                                int csIndexFirst, csIndexLast;
                                // The raw data is disposed only after FindSimpleEncoding returns,
                                // so the pointer is read while the data is alive.
                                using (DecompressedStream decompressed = program?.GetStreamRawData(false))
                                {
                                    encoding = FindSimpleEncoding(
                                        language,
                                        vertical,
                                        widths,
                                        upem,
                                        decompressed?.Data ?? IntPtr.Zero,
                                        decompressed?.Size ?? 0u,
                                        reverseEncoding,
                                        out csIndexFirst,
                                        out csIndexLast);
                                }

                                doc.SetInfo(fontId, am.bkj(1512977078), csIndexFirst);                      //  first char code
                                doc.SetInfo(fontId, am.bkj(1512977031), csIndexLast);                       //  last char code
                                doc.SetInfo(fontId, am.bkj(1512979728), encoding);                          //  new encoding = string of widths
                                doc.SetInfo(fontId, am.bkj(1512979912), fontdesc);                          //  object id of font descriptor

                                _ = doc.GetInfo(fontId, am.bkj(1512980628));                                //  debug
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Builds widths for byte codes 0 to 255: each code maps to a UCS-4 value and then to the
        /// original width, or to upem when either step fails. The first and last codes whose width
        /// differs from upem set the range. When that range misses byte 0 or 255 and program data
        /// is given, a bit scan can widen it. If nothing is found, a fallback string is returned
        /// with both codes at 0. Otherwise the widths from first to last are returned as a list.
        /// </summary>
        static string FindSimpleEncoding(LanguageType language, bool vertical, IDictionary<char, int> subsetMap, int upem, IntPtr pCff, uint nCff, IDictionary<char, char> reverse, out int firstCode, out int lastCode)
        {
            IDictionary<char, int> ucs4Map = ForwardUcs4Map(language, vertical);
            int[] widths = new int[256];
            //  Build up the encoding
            for (int i = 0; i <= 255; ++i)
            {
                int width = upem;
                if (ucs4Map.TryGetValue((char)i, out int ucs4Code) && ucs4Code >= 0 && ucs4Code <= 65535)
                {
                    if (!subsetMap.TryGetValue((char)ucs4Code, out width))
                    {
                        width = upem;
                    }
                }
                widths[i] = width;
            }
            // Starting values are reversed, so first staying above last means no code was found.
            firstCode = 255;
            lastCode = 0;
            int dx_;
            for (dx_ = 0; dx_ <= 255; ++dx_)
            {
                // Example: non-default widths only at 65 and 90 give first 65 and last 90, a list
                // of 26 widths.
                if (widths[dx_] != upem)
                {
                    if (dx_ < firstCode)
                    {
                        firstCode = dx_;
                    }
                    lastCode = dx_;
                }
            }
            if (firstCode > 0 || lastCode < 255)    //  only scan if we have not got everything using the font's accepted encoding
            {
                if (nCff > 0)  //  and we have some result to compare
                {
                    IDictionary<int, char> reverseUcs4Map = ReverseUcs4Map(language, vertical);
                    //  Use the known encoding to discover the possible bits
                    int n = nCff >= 8192 ? 8192 : (int)nCff;
                    for (int kx = 0; kx < n; ++kx)
                    {
                        int code = kx * 8;      //  the cff is stored with 8 bits per offset
                        // Bits are tested from the most significant down; the loop stops once the
                        // remaining bits are zero. Example: byte 0x41 at offset 2 tests codes 17
                        // and 23.
                        for (byte bits = SafeUtils.Marshal_ReadByte(pCff, kx); bits != 0; bits <<= 1)
                        {
                            if ((bits & 128) != 0)
                            {
                                //  This bit is set
                                if (reverse.TryGetValue((char)code, out char bitCode) && reverseUcs4Map.TryGetValue(bitCode, out char bitWidthIndex))
                                {
                                    if (bitWidthIndex < firstCode)
                                    {
                                        firstCode = bitWidthIndex;
                                    }
                                    if (bitWidthIndex > lastCode)
                                    {
                                        // The upper end is capped at 255, so the range stays
                                        // within the widths array.
                                        lastCode = Math.Min(255, (int)bitWidthIndex);
                                    }
                                }
                            }
                            ++code;
                        }
                    }
                }
            }
            if (firstCode > lastCode)
            {
                firstCode = lastCode;
                //  Fallback
                return am.bkj(1513028608);
            }
            // Each width is followed by a separator, and the last one is followed by the closing
            // string.
            StringBuilder sb = new StringBuilder(am.bkj(1512969525));
            for (int i = firstCode; i <= lastCode; ++i)
            {
                sb.Append(widths[i].ToString());
                sb.Append(i < lastCode ? am.bkj(1512986946) : am.bkj(1512969485));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Uses the highest code in the language table as the loop limit. A code keeps its original
        /// width only when its UCS-4 value is one of the code points seen in the font's text;
        /// otherwise it gets upem. Non-default widths are written as runs: the start code, '[',
        /// then each width and a space. A run is closed by a string at the next default entry, and
        /// the text ends with one of two closing strings, chosen by whether a run is still open.
        /// </summary>
        static string ForwardCmapWithList(LanguageType language, bool vertical, IDictionary<char, int> subsetMap, int upem, SortedSet<int> glyphList)
        {
            IDictionary<char, int> ucs4Map = ForwardUcs4Map(language, vertical);

            //  Get our max key, to limit any loops
            char limit = (char)0;
            // An empty table leaves the limit at 0, giving a single default entry.
            foreach (KeyValuePair<char, int> item in ucs4Map)
            {
                if (item.Key > limit)
                {
                    limit = item.Key;
                }
            }

            //  Build up the cmap
            int[] widths = new int[limit + 1];
            int i;
            for (i = 0; i <= limit; ++i)
            {
                int width = upem;
                if (ucs4Map.TryGetValue((char)i, out int ucs4Code) && ucs4Code >= 0 && ucs4Code <= 65535
                    && glyphList.Contains(ucs4Code))
                {
                    //  This item appears in the glyph list
                    if (!subsetMap.TryGetValue((char)ucs4Code, out width))
                    {
                        width = upem;
                    }
                }
                widths[i] = width;
            }
            bool mappedItems = false;
            StringBuilder sb = new StringBuilder(am.bkj(1512969525));
            for (int j = 0; j <= limit; ++j)
            {
                // Example: non-default widths at codes 5 and 6 with code 7 at default write "5["
                // and both widths, then close the run at 7.
                if (widths[j] == upem)
                {
                    //  Default
                    if (mappedItems)
                    {
                        sb.Append(am.bkj(1512980606));
                        mappedItems = false;
                    }
                }
                else
                {
                    if (!mappedItems)
                    {
                        //  Start the list
                        sb.Append(j.ToString());
                        sb.Append('[');
                        mappedItems = true;
                    }
                    sb.Append(widths[j].ToString());
                    sb.Append(' ');
                }
            }
            sb.Append(mappedItems ? am.bkj(1512984320) : am.bkj(1512969485));
            return sb.ToString();
        }

        /// <summary>
        /// Fonts that reached a language keep their new state; every other font saved by
        /// FixCorruptFonts gets its saved value back. Without the repair pass nothing was saved, so
        /// nothing is written.
        /// </summary>
        public void RestoreUnfixableFonts()
        {
            //  If we made it to byte per code, we don't need the encoding changes
            foreach (KeyValuePair<int, LanguageType> languageItem in fontLanguages)
            {
                originalEncodings.Remove(languageItem.Key);
            }
            //  Put back any remaining changes
            foreach (KeyValuePair<int, string> encodingItem in originalEncodings)
            {
                operation.PageContents.Doc.SetInfo(encodingItem.Key, am.bkj(1512977363), encodingItem.Value);    //  undo encoding
            }
        }

        /// <summary>
        /// For each stream not cancelled by a handler: decompresses it, copies the bytes up to each
        /// replacement's offset, writes the new operator text, and skips the old span. The tail is
        /// copied, then the stream is recompressed and marks the page. Offsets in a job must ascend
        /// and not overlap; a span starting before the previous end gives a negative count to
        /// Write.
        /// </summary>
        public void PerformTextReplacements()
        {
            foreach (KeyValuePair<int, List<TextReplacement>> streamJob in streamJobs)
            {
                int streamId = streamJob.Key;
                List<TextReplacement> job = streamJob.Value;

                StreamObject stream = (StreamObject)operation.PageContents.Doc.ObjectSoup[streamId];
                ProcessingObjectEventArgs processingArgs = new ProcessingObjectEventArgs(stream, new ProcessingInfo(ProcessingSourceType.Stream));
                operation.OnProcessingObject(processingArgs);
                if (!processingArgs.Cancel)
                {
                    stream.Decompress();

                    int offset = 0;
                    byte[] rawStream = stream.GetData();
                    // The capacity is only a starting size; the stream grows as needed.
                    using (MemoryStream msNew = new MemoryStream(rawStream.Length * 2))
                    {
                        foreach (TextReplacement replacement in job)
                        {
                            msNew.Write(rawStream, offset, replacement.Offset - offset);

                            offset = replacement.Offset + replacement.Length;

                            // Only for this operator is the text wrapped as an array, opened by
                            // the string below and closed with ']'.
                            bool isTJ = replacement.Operator == am.bkj(1512966554);

                            StringBuilder sb = new StringBuilder(isTJ ? am.bkj(1512969525) : string.Empty);
                            int i;
                            // Spacing slot i goes before piece i and the final slot after the last
                            // piece; null slots add nothing.
                            for (i = 0; i < replacement.Replacement.Length; ++i)
                            {
                                if (replacement.Spaces != null && i < replacement.Spaces.Length)
                                {
                                    sb.Append(replacement.Spaces[i]);
                                }
                                EncodeText(replacement.NewFont, replacement.Replacement[i], sb);
                            }
                            if (replacement.Spaces != null && i < replacement.Spaces.Length)
                            {
                                sb.Append(replacement.Spaces[i]);
                            }

                            if (isTJ)
                            {
                                sb.Append(']');
                            }
                            sb.Append(replacement.Operator);

                            byte[] bytes = ObjectUtils.ContentStreamToBytes(sb);

                            msNew.Write(bytes, 0, bytes.Length);

                            // Marks the page of the replacement's first area, set in
                            // SVGGetTextReplacement.
                            invalidPages[replacement.Page] = true;
                        }
                        msNew.Write(rawStream, offset, rawStream.Length - offset);

                        // GetBuffer can be longer than the data written, so the length comes from
                        // Position.
                        stream.SetData(msNew.GetBuffer(), 0, (int)msNew.Position);
                    }

                    stream.CompressFlate();

                    var processedArgs = new ProcessedObjectEventArgs(stream, true);
                    processedArgs.Tag = processingArgs.Tag;
                    operation.OnProcessedObject(processedArgs);
                }
            }
        }

        /// <summary>
        /// Both branches read the table chosen in IdentifyLanguage; replacements are only built for
        /// fonts that have one.
        /// </summary>
        public void EncodeText(int fontId, string text, StringBuilder sb)
        {
            // Latin fonts get a single-byte encoding through the chosen table. Other languages are
            // written as hex strings through theirs.
            if (fontLanguages[fontId] == LanguageType.Latin)
            {
                ObjectUtils.EncodeIntoPdfString(text, fontEncodings[fontId], sb);
            }
            else
            {
                ObjectUtils.EncodeIntoPdfHexString(text, fontEncodings[fontId], sb);
            }
        }
        #endregion

        #region Internal
        /// <summary>
        /// Resolves a resource name to a font object id for the given stream id, which arrives in
        /// the fontId parameter. It looks first on that object, then through the form XObject
        /// scopes of the page, then on the page itself. Every result, 0 included, is cached per
        /// page, stream and name.
        /// </summary>
        int SVGLocateStream(Doc doc, int pageId, int fontId, string operand)
        {
            if (fontLookup.TryGetValue(new FontKey(pageId, fontId, operand), out int streamId))
            {
                return streamId;
            }

            // The query key is the name wrapped between a prefix and a suffix string.
            streamId = doc.GetInfoInt(fontId, am.bkj(1512980596) + operand + am.bkj(1512967601));

            if (streamId == 0)
            {
                streamId = SVGLocateXStream(doc, pageId, fontId, operand);
            }

            if (streamId == 0)
            {
                streamId = doc.GetInfoInt(pageId, am.bkj(1512980596) + operand + am.bkj(1512967601));
            }

            fontLookup[new FontKey(pageId, fontId, operand)] = streamId;

            return streamId;
        }

        /// <summary>
        /// Works only when the stream id names a form XObject reachable from the page's content;
        /// the scope map is built once per page and reused.
        /// </summary>
        int SVGLocateXStream(Doc doc, int pageId, int fontId, string operand)
        {
            //  The operand belongs to a font in the resources of the XObject or its parents, find out which one

            Page page = doc.ObjectSoup[pageId] as Page;
            FormXObject xObj = doc.ObjectSoup[fontId] as FormXObject;
            if (page == null || xObj == null)
            {
                return 0;
            }

            if (!xObjectScopes.TryGetValue(pageId, out Dictionary<int, List<IndirectObject>> xObjectMap))
            {
                xObjectMap = new Dictionary<int, List<IndirectObject>>();

                //  Map all the reachable XObjects, since we need the resource path of the XObject

                List<IndirectObject> stack = new List<IndirectObject>();
                stack.Add(page);
                SVGMapXObjects(page, stack, xObjectMap);

                xObjectScopes[pageId] = xObjectMap;
            }

            if (!xObjectMap.TryGetValue(xObj.ID, out List<IndirectObject> resourceScope))
            {
                return 0;
            }

            // The scope lists the XObject first, then its parents, ending with the page, so the
            // nearest definition of the name is found first.
            AtomAndObject aao = resorcerer.GetResource(resourceScope, ResourceType.Font, operand);

            return aao == null || aao.Object == null ? 0 : aao.Object.ID;
        }

        /// <summary>
        /// Walks the content depth first, recording each form XObject invoked by name once per
        /// page, with a scope made of the XObject followed by its parent's scope. Skipping ids
        /// already in the map ends repeats and cycles, so the first path found wins.
        /// </summary>
        void SVGMapXObjects(IndirectObject owner, List<IndirectObject> stack, Dictionary<int, List<IndirectObject>> map)
        {
            //  Find XObject references in page content

            byte[] data;
            if (owner is Page page)
            {
                data = page.GetContentData();
            }
            else
            {
                FormXObject form = (FormXObject)owner;
                // The first call with no buffer gives the size; the second fills the array.
                data = new byte[form.CopyDecompressedData(null, 0, int.MaxValue)];
                form.CopyDecompressedData(data, 0, int.MaxValue);
            }
            ArrayAtom parsed = ArrayAtom.FromContentStream(data);

            // Each occurrence of the operator is checked for a name parameter, which is resolved
            // against the current scope.
            foreach (Tuple<string, int> item in OpAtom.Find(parsed, new string[] { am.bkj(1512966638) }))             //  Do
            {
                NameAtom xObjectName = OpAtom.GetParameter(parsed, item.Item2) as NameAtom;
                if (xObjectName == null)
                {
                    continue;
                }

                AtomAndObject aao = resorcerer.GetResource(stack, ResourceType.XObject, xObjectName.Text);
                FormXObject xobject = aao?.Object as FormXObject;
                if (xobject == null || map.ContainsKey(xobject.ID))
                {
                    continue;   //  ignore doublets
                }

                List<IndirectObject> xObjectScope = new List<IndirectObject>(stack.Count + 1);
                xObjectScope.Add(xobject);
                xObjectScope.AddRange(stack);

                map[xobject.ID] = xObjectScope;

                SVGMapXObjects(xobject, xObjectScope, map);
            }
        }

        /// <summary>
        /// Loads the page's SVG with no resolver, so nothing external is fetched, and walks the
        /// elements in pre-order without recursion. Each element with the matching name becomes a
        /// text area: missing or unparsable offset gives -1, and the font is resolved only when
        /// both a stream and a font attribute are present, else it stays 0. Text is taken from each
        /// child, or from the element itself when it has none.
        /// </summary>
        List<TextArea> SVGUnembedDoc(Doc doc, PageContents.PageXmlData pageData)
        {
            List<TextArea> pageJob = new List<TextArea>();

            TextReader reader = pageData.Svg.NewTextReader();
            XmlDocument xmlDoc;
            using (reader)
            {
                xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(reader);
            }

            XmlNode svg = xmlDoc[am.bkj(1512972496)];

            XmlNode node = svg == null ? null : svg.FirstChild;
            // The walk ends on returning to the root or when there is no root element.
            while (node != null && node != svg)
            {
                if (node.Name == am.bkj(1512982837))
                {
                    TextArea area = new TextArea();

                    SVGAttribute(node.Attributes[am.bkj(1512972475)], out area.Stream);
                    if (!SVGAttribute(node.Attributes[am.bkj(1512972430)], out area.Offset))
                    {
                        area.Offset = -1;
                    }
                    SVGAttribute(node.Attributes[am.bkj(1512972433)], out area.Length);

                    string fontName;
                    if (area.Stream != 0 && SVGAttribute(node.Attributes[am.bkj(1512982802)], out fontName))
                    {
                        area.Font = SVGLocateStream(doc, pageData.PageId, area.Stream, fontName);
                    }

                    SVGAttribute(node.Attributes[am.bkj(1512972462)], out area.Image);

                    //  In Svg, single text runs appear as children including possibly whitespace padding
                    if (node.ChildNodes.Count == 0)
                    {
                        // With no children there is one piece, the element's own text.
                        area.Text = new string[] { node.InnerText };
                    }
                    else
                    {
                        area.Text = new string[node.ChildNodes.Count];
                        for (int cx = 0; cx < area.Text.Length; ++cx)
                        {
                            area.Text[cx] = node.ChildNodes[cx].InnerText;
                        }
                    }

                    pageJob.Add(area);
                }

                //  Tree stepping bit
                if (node.FirstChild != null)
                {
                    node = node.FirstChild;
                }
                else if (node.NextSibling != null)
                {
                    node = node.NextSibling;
                }
                else
                {
                    // Climbs until an ancestor has a next sibling or the root is reached.
                    do
                    {
                        node = node.ParentNode;
                    } while (node != svg && node.NextSibling == null);

                    if (node != svg)
                    {
                        node = node.NextSibling;
                    }
                }
            }

            return pageJob;
        }

        /// <summary>
        /// A missing attribute gives 0 and false; a value that does not parse as an invariant
        /// integer also gives false with 0.
        /// </summary>
        static bool SVGAttribute(XmlAttribute node, out int result)
        {
            if (node == null)
            {
                result = 0;
                return false;
            }
            return int.TryParse(node.Value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out result);
        }

        /// <summary>
        /// A missing attribute gives an empty string and false; any present value is returned as
        /// is.
        /// </summary>
        static bool SVGAttribute(XmlAttribute node, out string result)
        {
            if (node == null)
            {
                result = string.Empty;
                return false;
            }
            result = node.Value;
            return true;
        }
        #endregion

        #region Structs
        /// <summary>
        /// Cache key for SVGLocateStream; the default value-type equality compares all three
        /// fields, with the operand compared by string value.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        struct FontKey
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public int PageId;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public int StreamId;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public string Operand;

            public FontKey(int a, int b, string c)
            {
                PageId = a;
                StreamId = b;
                Operand = c;
            }
        }

        /// <summary>
        /// One span of a content stream and the text that replaces it. Equality and hash use only
        /// stream, offset and length, so two areas over the same span count as one. Example hash:
        /// stream 5, offset 10, length 3 gives 396, then 9118, then 209717.
        /// </summary>
        sealed class TextReplacement : IEquatable<TextReplacement>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public int Stream;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public int Offset;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public int Length;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public int Page;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public string Operator;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public string[] Replacement;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public string[] Spaces;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public int NewFont;

            public TextReplacement(int a, int b, int c)
            {
                Stream = a;
                Offset = b;
                Length = c;
            }

            public bool Equals(TextReplacement other)
            {
                if (other == null)
                {
                    return false;
                }
                return other.Stream == Stream && other.Offset == Offset && other.Length == Length;
            }

            public override int GetHashCode()
            {
                int num = 391;

                num = num + Stream.GetHashCode();
                num = num * 23 + Offset.GetHashCode();

                return num * 23 + Length.GetHashCode();
            }
        }

        /// <summary>
        /// One text run read from the SVG: the stream id, byte offset (-1 when unknown) and length
        /// of its operator, the resolved font id (0 when not found), the operator's original text,
        /// and the text pieces.
        /// </summary>
        sealed class TextArea
        {
            public int Stream;
            public int Offset;
            public int Length;
            public int Font;
            public string Image;
            public string[] Text;
        }
        #endregion

        /// <summary>
        /// A font chosen for substitution with the name of its replacement; DoubleByteLanguages,
        /// when set, decides which non-Latin languages IdentifyLanguage tries and in what order.
        /// </summary>
        internal sealed class FontCandidate
        {
            public FontObject Font;
            public string SubstituteName;
            public IList<LanguageType> DoubleByteLanguages;
        }
    }
}
