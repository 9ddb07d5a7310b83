/*
 * Swaps composite Identity-H or Identity-V fonts for a substitute-named font when the text they
 * show fits the Latin collection or one of the CJK collections. It then re-encodes that text
 * inside the content streams. Unembed runs the steps in a fixed order: optional repair of simple
 * fonts into Type0, candidate selection, parsing each page's text XML, collecting each candidate's
 * code points, matching them to a language, queuing edits, rewriting the font dictionaries, and
 * splicing the new text into the streams. The steps share state through the m_ maps, which Unembed
 * recreates on each call, so each step only sees fonts that passed the earlier ones. Repaired
 * fonts that never get a language have their saved Type restored in a finally block. Listeners on
 * the operation can cancel single fonts or streams, and edited pages are flagged in the caller's
 * map.
 */
namespace WebAlvetor.ABCpdf9.Operations {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Xml;
    using System.Runtime.InteropServices;
    using System.Diagnostics.CodeAnalysis;
    using System.Diagnostics;
    
    using WebAlvetor.ABCpdf9;
    using WebAlvetor.ABCpdf9.Atoms;
    using WebAlvetor.ABCpdf9.Objects;
    using WebAlvetor.ABCpdf14.Internal;

    /// <summary>
    /// One instance holds all working state for a run; Unembed resets that state, so the public
    /// step methods only make sense when called in Unembed's order.
    /// </summary>
    internal sealed class UnembedComplexFonts {
        #region FontCandidate

        /// <summary>
        /// Pairs a selected font with its substitute name. The same object is passed to
        /// FindSubstituteFont before Font and SubstituteName are set, and a non-null
        /// DoubleByteLanguages sets which CJK languages IdentifyLanguage tries after Latin, and in
        /// what order.
        /// </summary>
        internal sealed class FontCandidate {
            public FontObject Font;
            public string SubstituteName;
            public IList<LanguageType> DoubleByteLanguages;
        } // FontCandidate

        #endregion

        /// <summary>
        /// The fonts array and the invalidPages map belong to the caller: FixCorruptFonts replaces
        /// array elements in place and PerformTextReplacements writes into the map, so both changes
        /// are visible outside this object.
        /// </summary>
        public UnembedComplexFonts(ReduceSizeOperation op, FontObject[] fonts, IDictionary<int, bool> invalidPages) {
            this.m_op = op;
            this.m_fonts = fonts;
            this.m_invalidPages = invalidPages;
        } // UnembedComplexFonts

        public void Unembed() {
            // The maps are rebuilt before the try block, so RestoreUnfixableFonts in the finally
            // can use m_fontLang and m_corruptFonts even when a step inside the try throws or
            // returns early.
            m_corruptFonts = new SortedDictionary<int, string>();
            m_candidates = new SortedDictionary<int, FontCandidate>();
            m_pageXml = new SortedDictionary<int, List<XmlNode>>();
            m_fontIdCache = new Dictionary<FontAndPage, int>();
            m_textByFontId = new SortedDictionary<int, SortedSet<int>>();
            m_fontLang = new SortedDictionary<int, LanguageType>();
            m_fontEncodings = new SortedDictionary<int, IDictionary<int, char>>();
            m_replacementLookup = new SortedDictionary<int, List<ReplacementText>>();
            m_replacementText = new Dictionary<ReplacementText, bool>();

            // Repair runs before selection because it swaps transcoded objects into m_fonts, which
            // SelectCandidates then reads.
            if (this.m_op.UnembedCorruptFonts) {
                this.FixCorruptFonts();
            } // if
            try {
                // No candidates means nothing to rewrite; the finally block still restores any
                // repaired fonts.
                if (this.SelectCandidates() <= 0) {
                        return;
                } // if

                this.LoadPages();
                this.LoadFontText();
                // Zero means no candidate's text fits any language tried. m_fontLang is then
                // empty, so the finally block restores every repaired font.
                if (this.IdentifyLanguage() == 0) {
                    return;
                } // if
                // Edits are read from the XML before UpdateFonts rewrites the font dictionaries,
                // and the streams are rewritten only after the fonts carry their new encodings.
                this.GetTextReplacements();
                this.UpdateFonts();
                this.PerformTextReplacements();
            } finally {
                this.RestoreUnfixableFonts();
            } // try/finally
        } // Unembed

        /// <summary>
        /// Converts each qualifying simple font into a Type0 font that wraps a new descendant
        /// object, and stores the transcoded object in m_fonts at the same index.
        /// </summary>
        public void FixCorruptFonts() {
            for (int i = 0; i < this.m_fonts.Length; i++) {
                Doc doc = m_op.PageContents.Doc;
                FontObject candidateFont = this.m_fonts[i];
                // Qualifying means: a Type value equal to TxtVal.Font, no Descendant entry, a
                // nonzero Objnum, an EmbeddedFont, FirstChar at most 255, LastChar between
                // FirstChar and 255, and a non-empty Widths entry.
                if (
                    doc.GetInfo(candidateFont.ID, TxtKey.Type) == TxtVal.Font
                    && string.IsNullOrEmpty(doc.GetInfo(candidateFont.ID, TxtKey.Descendant))
                    ) {
                    int embeddedId = doc.GetInfoInt(candidateFont.ID, Key.Objnum);
                    if (embeddedId != 0 && candidateFont.EmbeddedFont != null) {
                        int firstChar = doc.GetInfoInt(candidateFont.ID, Key.FirstChar);
                        if (firstChar <= 255) {
                            int lastChar = doc.GetInfoInt(candidateFont.ID, Key.LastChar);
                            if (
                                lastChar >= firstChar
                                && lastChar <= 255
                                && doc.GetInfo(candidateFont.ID, TxtKey.Widths) != string.Empty
                            ) {
                                // remember broken version in case we can't fix
                                this.m_corruptFonts[candidateFont.ID] = doc.GetInfo(candidateFont.ID, TxtKey.Type);

                                // ToUnicode and BaseFont are read now because the dictionary is
                                // overwritten and later reset to TxtVal.None before BaseFont is
                                // written back.
                                string tounicode = doc.GetInfo(candidateFont.ID, TxtKey.ToUnicode);
                                string basefont = candidateFont.BaseFont;
                                // build new widths array
                                int[] newWidths = new int[lastChar - firstChar + 1];
                                // Builds a CID-style range. For example, FirstChar 32, LastChar 34
                                // and widths 250, 333, 408 give "[32[250 333 408 ]]". newWidths is
                                // used only for its length; each width is read by index from the
                                // existing Widths array.
                                StringBuilder newWidthsSb = new StringBuilder("[" + firstChar.ToString() + "[");
                                for (int newWidthId = 0; newWidthId < newWidths.Length; newWidthId++) {
                                    int newWidth = doc.GetInfoInt(candidateFont.ID, $"{TxtKey.Widths}[{newWidthId}]");
                                    newWidthsSb.Append(newWidth.ToString());
                                    newWidthsSb.Append(' ');
                                } // for i
                                newWidthsSb.Append("]]");

                                // create a new Type0 font with the same encoding
                                doc.SetInfo(candidateFont.ID, Key.Type, TxtVal.Font);
                                doc.SetInfo(candidateFont.ID, Key.Subtype, TxtVal.Type0);
                                doc.SetInfo(candidateFont.ID, Key.Widths, newWidthsSb.ToString());
                                if (!string.IsNullOrEmpty(tounicode)) {
                                    doc.SetInfo(candidateFont.ID, Key.ToUnicode, tounicode.ToString());
                                } // if
                                doc.SetInfo(candidateFont.ID, Key.FirstChar, string.Empty);
                                doc.SetInfo(candidateFont.ID, Key.LastChar, string.Empty);
                                doc.SetInfo(candidateFont.ID, Key.SubType, string.Empty);

                                // The rewritten dictionary text is copied into a new object that
                                // becomes the descendant. The original is then reset and rebuilt
                                // with only BaseFont, Objnum and a Descendant[0] reference to that
                                // copy.
                                string fontText = doc.GetInfo(candidateFont.ID, TxtKey.Type);
                                int embeddedHolder = doc.AddObject(fontText);
                                doc.SetInfo(candidateFont.ID, Key.Type, TxtVal.None);
                                doc.SetInfo(candidateFont.ID, Key.Basefont, basefont);
                                doc.SetInfo(candidateFont.ID, Key.Objnum, embeddedId);
                                doc.SetInfo(candidateFont.ID, $"{Key.Descendant}[0]", embeddedHolder);

                                // The transcoded object replaces the old one at the same index, so
                                // SelectCandidates reads the repaired font.
                                FontObject newFontObject = candidateFont.Transcode() as FontObject;
                                this.m_fonts[i] = newFontObject;
                            }
                        }
                    }
                } // if
            } // for i
        } // FixCorruptFonts

        /// <summary>
        /// Returns how many fonts were queued. A font qualifies when it is composite, has an
        /// Identity-H or Identity-V subtype value, has nonzero Objfont and Objnum, is not cancelled
        /// by a listener, and gets a substitute name.
        /// </summary>
        public int SelectCandidates() {
            foreach (FontObject font in this.m_fonts) {
                if (!font.IsComposite) {
                    continue;
                } // if
                string subtype = m_op.PageContents.Doc.GetInfo(font.ID, TxtKey.Subtype);
                // only fonts with one of the supported encodings
                if (subtype != TxtVal.IdentityH && subtype != TxtVal.IdentityV) {
                    continue;
                } // if
                // the embedded font must be available
                if (m_op.PageContents.Doc.GetInfoInt(font.ID, Key.Objfont) == 0
                    || m_op.PageContents.Doc.GetInfoInt(font.ID, Key.Objnum) == 0) {
                    continue;
                } // if
                // signal
                ProcessingObjectEventArgs rop = new ProcessingObjectEventArgs(font, new ProcessingInfo(ProcessingSourceType.Font));
                // A cancelled font is skipped before FindSubstituteFont and gets no processed
                // notification. Every other font gets one, whether or not a substitute was found.
                this.m_op.OnProcessingObject(rop);
                if (rop.Cancel) {
                    continue;
                } // if

                FontCandidate candidate = new FontCandidate();
                // decide if appropriate
                string substituteName = ReduceSizeInternal.FindSubstituteFont(font.BaseFont, this.m_op.UnembedUnusualFonts, candidate);
                if (substituteName != null) {
                    candidate.Font = font;
                    candidate.SubstituteName = substituteName;
                    // This uses Add rather than the indexer, so a font ID that appears twice in
                    // m_fonts throws.
                    this.m_candidates.Add(font.ID, candidate);
                } // if

                ProcessedObjectEventArgs rpo = new ProcessedObjectEventArgs(font, true);
                rpo.Tag =  rop.Tag;
                this.m_op.OnProcessedObject(rpo);
            } // foreach

            return this.m_candidates.Count;
        } // SelectCandidates

        public void LoadPages() {
            // Keys are later assigned to doc.PageNumber, and the sorted map makes every later pass
            // visit pages in ascending order.
            foreach (KeyValuePair<int, CompressibleString> kp in this.m_op.PageContents.PageXml) {
                List<XmlNode> nodes = LoadXmlNodes(kp.Value);
                this.m_pageXml.Add(kp.Key, nodes);
            } // foreach
        } // LoadPages

        /// <summary>
        /// Records, for each candidate font, the distinct code points its text nodes show across
        /// all pages. A font with no text node gets no entry and so never gets a language.
        /// </summary>
        public void LoadFontText() {
            Doc doc = this.m_op.PageContents.Doc;
            foreach (KeyValuePair<int, List<XmlNode>> pr in this.m_pageXml) {
                // Setting PageNumber changes the document's current page; doc.Page then gives that
                // page's object ID for resource lookups.
                doc.PageNumber = pr.Key;
                int usePageId = doc.Page;
                foreach (XmlNode node in pr.Value) {
                    int fontId = GetFontId(doc, usePageId, node);
                    if (!this.m_candidates.ContainsKey(fontId)) {
                        continue;
                    } // if

                    SortedSet<int> chars;
                    if (!this.m_textByFontId.TryGetValue(fontId, out chars)) {
                        chars = new SortedSet<int>();
                        this.m_textByFontId.Add(fontId, chars);
                    } // if

                    int i = 0;
                    string text = node.InnerText;
                    while (i < text.Length) {
                        // A valid surrogate pair is folded into one code point, so U+D840 U+DC0B
                        // gives 0x2000B. A lone surrogate is stored as its own 16-bit value.
                        bool isCodePoint = (i + 1 < text.Length) && char.IsSurrogatePair(text, i);
                        int ch = (isCodePoint) ? char.ConvertToUtf32(text, i) : text[i];

                        chars.Add(ch);

                        i += (isCodePoint) ? 2 : 1;
                    } // while
                } // foreach
            } // foreach
        } // LoadFontText

        /// <summary>
        /// A font gets a language only when every one of its code points is a key in that
        /// language's UCS4 map. Fonts that match none are left out of m_fontLang and so out of
        /// every later step. Returns the number of matched fonts.
        /// </summary>
        public int IdentifyLanguage() {            
            foreach (KeyValuePair<int, SortedSet<int>> pr in this.m_textByFontId) {
                LanguageType[] types = new[] {
                    LanguageType.Latin,
                    LanguageType.Japanese,
                    LanguageType.ChineseS,
                    LanguageType.ChineseT,
                    LanguageType.Korean,
                }; // types
                // Only Latin is tried at first; the double-byte languages join the list only if
                // the candidate names them.
                int remaining = 1;
                FontCandidate candidate = this.m_candidates[pr.Key];

                for (int i = 0; i < remaining; i++) {
                    LanguageType type = types[i];
                    bool isVert = candidate.Font.IsVertical;
                    // Vertical fonts never match Latin: the map stays null, so match starts false.
                    // A font whose text set is empty matches the first language whose map exists.
                    bool skipLatin = type == LanguageType.Latin && isVert;
                    IDictionary<int, char> ucs4Encoding = skipLatin ? null : ABCpdf14.Internal.ObjectUtils.GetUcs4Encoding(type.ToString(), isVert);
                    bool match = ucs4Encoding != null;
                    foreach (int charCode in pr.Value) {
                        if (!match || !ucs4Encoding.ContainsKey(charCode)) {
                            // char from font not found in style
                            match = false;
                            break;
                        } // if
                    } // foreach

                    if (match) {
                        this.m_fontLang[pr.Key] = type;
                        this.m_fontEncodings[pr.Key] = ucs4Encoding;
                        break;
                    } else if (i == 0 && candidate.DoubleByteLanguages != null) {
                        // double byte style add preferred types to list to check
                        for (int j = 0; j < candidate.DoubleByteLanguages.Count; j++) {
                            // Each listed language is moved up to slot remaining and the others
                            // shift right. With Korean then Japanese listed, Korean is found at 4,
                            // slots 1-3 move to 2-4, and Korean lands in 1. Japanese is then found
                            // at 2 and stays, so i runs over Korean, then Japanese. A language not
                            // in types, or listed twice, is not found from remaining onward and is
                            // skipped.
                            type = candidate.DoubleByteLanguages[j];
                            int nextIndex = Array.IndexOf(types, type, remaining);
                            if (nextIndex >= 0) {
                                if (nextIndex > remaining) {
                                    Array.Copy(types, remaining, types, remaining + 1, nextIndex - remaining);
                                    types[remaining] = type;
                                } // if
                                if (++remaining >= types.Length) {
                                    break;
                                } // if
                            } // if
                        } // for
                    } // if
                } // for
            } // foreach

            return this.m_fontLang.Count;
        } // IdentifyLanguage

        /// <summary>
        /// Returns a map from codes in the target collection to values that are compared with the
        /// font's widths keys and the collected code points. Unicode throws a PDFException.
        /// </summary>
        public static IDictionary<char, int> GetToUnicodeEncoding(LanguageType type, bool vertical) {
            if (type == LanguageType.Unicode) {
                throw ABCpdf14.PDFException.Create("The Unicode language is not valid here.");
            }
            return ABCpdf14.Internal.ObjectUtils.GetToUcs4Encoding(type.ToString(), vertical);
        } // GetToUnicodeEncoding

        /// <summary>
        /// Queues one edit for each text node whose font got a language, grouped by the node's
        /// Objnum, which PerformTextReplacements uses as the content stream ID. Within a group,
        /// edits stay in page order, then document order.
        /// </summary>
        public void GetTextReplacements() {
            Doc doc = this.m_op.PageContents.Doc;
            foreach (KeyValuePair<int, List<XmlNode>> pr in this.m_pageXml) {
                // ParseTextXml reads doc.Page for its font lookup, so the page must be made
                // current before it is called.
                doc.PageNumber = pr.Key;
                int usePageId = doc.Page;
                foreach (XmlNode node in pr.Value) {
                    int fontId = GetFontId(doc, usePageId, node);
                    if (!this.m_fontLang.ContainsKey(fontId)) {
                        // font is not of interest
                        continue;
                    } // if

                    ReplacementText replacementText = this.ParseTextXml(node, pr.Key);
                    if (replacementText != null) {
                        List<ReplacementText> replacementList;
                        if (!this.m_replacementLookup.TryGetValue(replacementText.Id, out replacementList)) {
                            replacementList = new List<ReplacementText>();
                            this.m_replacementLookup[replacementText.Id] = replacementList;
                        } // if
                        replacementList.Add(replacementText);
                    } // if
                } // foreach
            } // foreach
        } // GetTextReplacements

        /// <summary>
        /// Returns null, queuing nothing, when Objnum, DebugPos or Length is missing or not an
        /// integer, when the same stream, position and length was already seen, or when DebugTag is
        /// missing.
        /// </summary>
        private ReplacementText ParseTextXml(XmlNode node, int pageNumber) {
            int id;
            if (!TryStringToInt(node.Attributes[TxtKey.Objnum], out id)) {
                return null;
            }
            int startPos;
            if (!TryStringToInt(node.Attributes[TxtKey.DebugPos], out startPos)) {
                return null;
            }
            int length;
            if (!TryStringToInt(node.Attributes[TxtKey.Length], out length)) {
                return null;
            }

            ReplacementText replacementText = new ReplacementText(id, startPos, length);
            if (this.m_replacementText.ContainsKey(replacementText)) {
                // we can't tell that the text was can't be edited successfully 
                // so we don't edit it at all
                return null;
            } // if
            // The key is recorded before the DebugTag check, so even a node rejected below blocks
            // later nodes with the same key. The first accepted node stays queued; only later
            // repeats return null.
            this.m_replacementText[replacementText] = true;
            replacementText.PageNumber = pageNumber;
            string operatorTag;
            if (!TryStringToString(node.Attributes[TxtKey.DebugTag], out operatorTag)) {
                return null;
            } // if
            // figure out the operator
            string[] tjTags = new[] { TxtVal.SingleText, TxtVal.NewLineText, TxtVal.SingleWhiteText, TxtVal.NewLineWhiteText };
            // The first operator that the tag ends with is used. If none matches, Operator stays
            // null and nothing is appended after the rewritten text.
            foreach (string tjTag in tjTags) {
                if (operatorTag.EndsWith(tjTag, StringComparison.InvariantCulture)) {
                    replacementText.Operator = tjTag;
                    break;
                } // if
            } // foreach

            // Texts gets one entry per child node's InnerText, or the node's own InnerText when it
            // has no children.
            if (node.ChildNodes.Count == 0) {
                replacementText.Texts = new[] { node.InnerText };
            } else {

                replacementText.Texts = new string[node.ChildNodes.Count];
                for (int i = 0; i < replacementText.Texts.Length; i++) {
                    replacementText.Texts[i] = node.ChildNodes[i].InnerText;
                }
            }

            // With at most one text, SpaceBetween stays null. The font lookup uses the document's
            // current page, which the caller has set.
            if (replacementText.Texts.Length <= 1) {

                int doc = m_op.PageContents.Doc.Page;
                replacementText.FontId = GetFontId(m_op.PageContents.Doc, doc, node);

                // not needed
                return replacementText;
            } // if


            // The tag is parsed as an array of atoms: strings mark where each text piece sits, and
            // the numbers around them are the spacing to reproduce.
            ArrayAtom textAtoms = (ArrayAtom)Atom.FromString(operatorTag);
            int ctar = textAtoms.Count;

            // further detail required in case spacing changes
            replacementText.SpaceBetween = new string[replacementText.Texts.Length + 1];
            // Slot r holds the spacing before Texts[r], and the last slot holds whatever follows
            // the final text. Tracing [-120 (A) 30 -50 (B)] with two texts: slot 0 gets "-120";
            // slot 1 sees 30 then -50, so it becomes their sum "-20"; the atoms then run out and
            // slot 2 stays null.
            for (int c = 0, r = 0; c < ctar && r < replacementText.SpaceBetween.Length; r++) {
                double preSpace = 0;
                bool postSpaceTrouble = false;
                while (c < ctar) {
                    Atom atom = textAtoms[c++];
                    // check for a string atom - we have already accounted for this in our separation
                    if (r < replacementText.Texts.Length && atom is StringAtom) {
                        break;
                    } // if
                    NumAtom numAtom = atom as NumAtom;
                    if (numAtom != null) {
                        preSpace += numAtom.Real;
                        if (replacementText.SpaceBetween[r] == null) {
                            replacementText.SpaceBetween[r] = numAtom.ToString();
                        } else {
                            postSpaceTrouble = true;
                        } // if
                    } // if
                } // while
                // A zero sum clears the slot even if numbers were seen. A single number keeps its
                // own text, while several are replaced by their invariant-culture sum with at most
                // four decimals.
                if (preSpace == 0) {
                    replacementText.SpaceBetween[r] = null;
                } else if (postSpaceTrouble) {
                    replacementText.SpaceBetween[r] = preSpace.ToString("0.####", System.Globalization.CultureInfo.InvariantCulture);
                } // if
            } // for

            Doc refDoc = m_op.PageContents.Doc;
            // Same page-dependent lookup as above; the GetFontId cache returns the ID that was
            // already used to queue this node.
            replacementText.FontId = GetFontId(refDoc, refDoc.Page, node);

            return replacementText;
        } // ParseTextXml

        /// <summary>
        /// For each font with a language, copies the object at its Objfont into a new holder,
        /// points the font's Objnum at that holder, names the holder with the substitute and
        /// unembeds it, then writes the encoding, ordering and widths for the language.
        /// </summary>
        public void UpdateFonts() {
            foreach (KeyValuePair<int, LanguageType> pr in this.m_fontLang) {
                int originalFontId = pr.Key;
                LanguageType language = pr.Value;
                FontCandidate candidate = this.m_candidates[originalFontId];
                Doc doc = this.m_op.PageContents.Doc;
                bool vertical = candidate.Font.IsVertical;
                IDictionary<char, int> widths = candidate.Font.Widths;

                int newFontHolder = doc.GetInfoInt(originalFontId, Key.Objfont);
                // add readable, editable font!
                newFontHolder = doc.AddObject(doc.GetInfo(newFontHolder, TxtKey.Type));
                doc.SetInfo(originalFontId, Key.SubType, string.Empty);
                doc.SetInfo(originalFontId, Key.Objnum, newFontHolder);
                doc.SetInfo(newFontHolder, Key.Basefont, candidate.SubstituteName);

                // write the unembeded font
                FontObject newFont = (FontObject)doc.ObjectSoup[newFontHolder];
                newFont.UnembedFontNoChecks();

                // Read after UnembedFontNoChecks so it reflects the holder's state afterwards.
                // Only the Latin branch uses it, for MissingWidth and as the new Objfont.
                int rootFontHolder = doc.GetInfoInt(newFontHolder, Key.Objfont);
                doc.SetInfo(originalFontId, Key.Objfont, string.Empty);
                doc.SetInfo(originalFontId, Key.Basefont, newFont.BaseFont);
                doc.SetInfo(newFontHolder, Key.Objfont, string.Empty);
                char c = (vertical) ? 'V' : 'H';
                // m_fontLang only holds the five languages listed in IdentifyLanguage, so every
                // entry meets a case. Each CJK case builds an encoding name from its prefix plus H
                // or V, clears Sysinfo and Registry, sets Ordering, and writes sparse widths with
                // a default of 1000.
                switch (language) {
                    case LanguageType.Korean:
                        doc.SetInfo(originalFontId, Key.Encoding, TxtVal.Cid + "Kor-" + c.ToString());
                        doc.SetInfo(newFontHolder, Key.Sysinfo, string.Empty);
                        doc.SetInfo(newFontHolder, Key.Ordering, TxtVal.Cid + "Korea1");
                        doc.SetInfo(newFontHolder, Key.Registry, string.Empty);
                        doc.SetInfo(newFontHolder, Key.Widths, GetFontWidths(language, vertical, widths, 1000, this.m_textByFontId[originalFontId]));
                        doc.GetInfo(originalFontId, Key.ToUnicode);
                        break;

                    case LanguageType.Japanese:
                        doc.SetInfo(originalFontId, Key.Encoding, TxtVal.Cid + "Jpn-" + c.ToString());
                        doc.SetInfo(newFontHolder, Key.Sysinfo, string.Empty);
                        doc.SetInfo(newFontHolder, Key.Ordering, TxtVal.Cid + "Japan1");
                        doc.SetInfo(newFontHolder, Key.Registry, string.Empty);
                        doc.SetInfo(newFontHolder, Key.Widths, GetFontWidths(language, vertical, widths, 1000, this.m_textByFontId[originalFontId]));
                        doc.GetInfo(originalFontId, Key.ToUnicode);
                        break;

                    case LanguageType.ChineseS:
                        doc.SetInfo(originalFontId, Key.Encoding, TxtVal.Cid + "GBK-" + c.ToString());
                        doc.SetInfo(newFontHolder, Key.Sysinfo, string.Empty);
                        doc.SetInfo(newFontHolder, Key.Ordering, TxtVal.Cid + "GB1");
                        doc.SetInfo(newFontHolder, Key.Registry, string.Empty);
                        doc.SetInfo(newFontHolder, Key.Widths, GetFontWidths(language, vertical, widths, 1000, this.m_textByFontId[originalFontId]));
                        doc.GetInfo(originalFontId, Key.ToUnicode);
                        break;

                    case LanguageType.ChineseT:
                        doc.SetInfo(originalFontId, Key.Encoding, TxtVal.Cid + "B5-" + c.ToString());
                        doc.SetInfo(newFontHolder, Key.Sysinfo, string.Empty);
                        doc.SetInfo(newFontHolder, Key.Ordering, TxtVal.Cid + "CNS1");
                        doc.SetInfo(newFontHolder, Key.Registry, string.Empty);
                        doc.SetInfo(newFontHolder, Key.Widths, GetFontWidths(language, vertical, widths, 1000, this.m_textByFontId[originalFontId]));
                        doc.GetInfo(originalFontId, Key.ToUnicode);
                        break;

                    // Latin turns the font itself into a simple WinAnsi TrueType font with
                    // FirstChar, LastChar and a dense widths array, using the root holder's
                    // MissingWidth as the default.
                    case LanguageType.Latin:
                        doc.SetInfo(originalFontId, Key.Encoding, TxtVal.WinAnsi);
                        doc.SetInfo(originalFontId, Key.Subtype, TxtVal.TrueType);
                        doc.SetInfo(originalFontId, Key.Sysinfo, string.Empty);
                        doc.SetInfo(originalFontId, Key.Basefont, newFont.BaseFont);
                        int missingWidth = doc.GetInfoInt(rootFontHolder, Key.MissingWidth);
                        int firstChar;
                        int lastChar;
                        String widthsStr = GetFontWidths(language, vertical, widths, missingWidth, out firstChar, out lastChar);
                        doc.SetInfo(originalFontId, Key.FirstChar, firstChar);
                        doc.SetInfo(originalFontId, Key.LastChar, lastChar);
                        doc.SetInfo(originalFontId, Key.Widths, widthsStr);

                        doc.SetInfo(originalFontId, Key.Objfont, rootFontHolder);
                        doc.GetInfo(originalFontId, Key.ToUnicode);
                        break;
                } // switch
            } // foreach fontObject
        } // UpdateFonts

        /// <summary>
        /// Computes widths for codes 0-255. A mapped code whose value lies in 0-0xFFFF takes the
        /// font's width; anything unmapped or absent falls back to defWidth. Example: defWidth 500,
        /// code 65 at 600, 66 unchanged, 67 at 700 gives firstChar 65, lastChar 67 and "[600 500
        /// 700]".
        /// </summary>
        private static string GetFontWidths(LanguageType language, bool vertical, IDictionary<char, int> widths, int defWidth, out int firstChar, out int lastChar) {
            IDictionary<char, int> charCodes = GetToUnicodeEncoding(language, vertical);
            int[] newWidths = new int[256];
            for (int i = 0; i <= 255; i++) {
                int width = defWidth;
                int charCode;
                if (charCodes.TryGetValue((char)i, out charCode)) {
                    if (charCode >= 0 && charCode <= 0xFFFF) {
                        if (!widths.TryGetValue((char)charCode, out width)) {
                            // char in target but not present in font so is missing
                            width = defWidth;
                        } // if
                    } // if
                } // if
                newWidths[i] = width;
            } // for

            // find first char in font
            firstChar = 255;
            lastChar = 0;
            for (int i = 0; i <= 255; i++) {
                if (newWidths[i] != defWidth) {
                    if (i < firstChar) {
                        firstChar = i;
                    } // if
                    lastChar = i;
                } // if
            } // for
            // With no code off the default width, the range is the single code 0.
            if (firstChar > lastChar) {
                firstChar = lastChar = 0;
            } // if

            // generate widths
            StringBuilder sb = new StringBuilder("[");
            for (int i = firstChar; i <= lastChar; i++) {
                sb.Append(newWidths[i].ToString());
                sb.Append((i < lastChar) ? " " : "]");
            } // for

            return sb.ToString();
        } // GetFontWidths

        /// <summary>
        /// Builds a sparse CID widths array over every code up to the largest key in the map. It
        /// lists only codes used by the font's text whose width differs from defWidth. Codes 5 and
        /// 6 at 500 and code 9 at 250 give "[5[500 500 ]9[250 ]]"; with no such codes the result is
        /// "[]".
        /// </summary>
        private static string GetFontWidths(LanguageType language, bool vertical, IDictionary<char, int> widths, int defWidth, SortedSet<int> textChars) {
            IDictionary<char, int> charCodes = GetToUnicodeEncoding(language, vertical);
            char maxChar = (char)0;
            foreach (KeyValuePair<char, int> pr in charCodes) {
                if (pr.Key > maxChar) {
                    maxChar = pr.Key;
                } // if
            } // for

            // maxChar is a char, so the array never exceeds 65536 entries; an empty map gives size
            // 1, covering only code 0.
            int[] newWidths = new int[maxChar + 1];
            for (int i = 0; i <= maxChar; i++) {
                int width = defWidth;
                int charCode;
                if (charCodes.TryGetValue((char)i, out charCode)) {
                    if (charCode >= 0 && charCode <= 0xFFFF) {
                        if (!textChars.Contains(charCode)) {
                            // no reason to change this one since it's not used
                            width = defWidth;
                        } else if (!widths.TryGetValue((char)charCode, out width)) {
                            // char in target but not present in font so is missing
                            width = defWidth;
                        } // if
                    } // if
                } // if
                newWidths[i] = width;
            } // for

            // A run opens at the first non-default code and closes at the next default one. A used
            // code whose width equals defWidth also ends a run.
            bool sequenceOpen = false;
            StringBuilder sb = new StringBuilder("[");
            for (int i = 0; i <= maxChar; i++) {
                if (newWidths[i] == defWidth) {
                    if (sequenceOpen) {
                        sb.Append("]");
                        sequenceOpen = false;
                    } // if
                } else {
                    if (!sequenceOpen) {
                        sb.Append(i.ToString());
                        sb.Append("[");
                        sequenceOpen = true;
                    } // if
                    sb.Append(newWidths[i].ToString());
                    sb.Append(" ");
                } // if
            } // for
            // Closes any open run and the outer array together.
            sb.Append((sequenceOpen) ? "]]" : "]");

            return sb.ToString();
        } // GetFontWidths

        public void RestoreUnfixableFonts() {
            // restore doc modifications from fonts that we couldn't fix but tried to
            foreach (KeyValuePair<int, LanguageType> pr in this.m_fontLang) {
                // Fonts that got a language were fully rewritten by UpdateFonts and keep their new
                // form. Every other repaired font gets back the Type value saved before its
                // repair.
                this.m_corruptFonts.Remove(pr.Key);
            } // foreach
            foreach (KeyValuePair<int, string> pr in this.m_corruptFonts) {
                this.m_op.PageContents.Doc.SetInfo(pr.Key, Key.Type, pr.Value);
            } // foreach
        } // RestoreUnfixableFonts

        /// <summary>
        /// Rewrites each content stream that has queued edits, in ascending stream ID. A listener
        /// can cancel a stream, which leaves it and its pages unflagged.
        /// </summary>
        public void PerformTextReplacements() {
            foreach (KeyValuePair<int, List<ReplacementText>> replacementLookup in this.m_replacementLookup) {
                int sourceContentId = replacementLookup.Key;
                List<ReplacementText> replacementList = replacementLookup.Value;

                StreamObject streamObject = (StreamObject)m_op.PageContents.Doc.ObjectSoup[sourceContentId];

                ProcessingObjectEventArgs stopEventArgs = new ProcessingObjectEventArgs(streamObject, new ProcessingInfo(ProcessingSourceType.Stream));
                this.m_op.OnProcessingObject(stopEventArgs);
                if (!stopEventArgs.Cancel) {
                    // perform the replacement work
                    streamObject.Decompress();
                    int de = 0;
                    byte[] data = streamObject.GetData();
                    // Bytes between edits are copied unchanged and each edit's span is replaced.
                    // With StartPos 100 and Length 20, bytes 0-99 are copied, the new text is
                    // written, and copying resumes at 120. Edits must arrive in ascending,
                    // non-overlapping StartPos order, or the count passed to Write goes negative
                    // and Write throws.
                    using (MemoryStream ms = new MemoryStream(data.Length * 2)) {
                        // edit the content         
                        foreach (ReplacementText item in replacementList) {
                            ms.Write(data, de, item.StartPos - de);
                            de = item.StartPos + item.Length;

                            // Only the NewLineWhiteText operator gets a bracketed array. Each text
                            // is preceded by its spacing slot, the final slot follows the last
                            // text, and a null slot appends nothing.
                            bool isArray = (item.Operator == TxtVal.NewLineWhiteText);
                            StringBuilder fix = new StringBuilder((isArray) ? "[" : string.Empty);
                            int stop;
                            for (stop = 0; stop < item.Texts.Length; stop++) {
                                if (item.SpaceBetween != null && stop < item.SpaceBetween.Length) {
                                    fix.Append(item.SpaceBetween[stop]);
                                }
                                this.EncodeText(item.FontId, item.Texts[stop], fix);
                            }
                            if (item.SpaceBetween != null && stop < item.SpaceBetween.Length) {
                                fix.Append(item.SpaceBetween[stop]);
                            }
                            if (isArray) {
                                fix.Append(']');
                            }
                            fix.Append(item.Operator);

                            byte[] fixBytes = ABCpdf14.Internal.ObjectUtils.ContentStreamToBytes(fix);
                            ms.Write(fixBytes, 0, fixBytes.Length);
                            // Each edited page is flagged in the caller's map.
                            this.m_invalidPages[item.PageNumber] = true;
                        } // foreach
                        ms.Write(data, de, data.Length - de);

                        // GetBuffer with Position passes only the bytes written, not the stream's
                        // spare capacity.
                        streamObject.SetData(ms.GetBuffer(), 0, (int)ms.Position);
                    } // using

                    // The stream was decompressed for editing and is compressed with Flate again
                    // before listeners are notified.
                    streamObject.CompressFlate();

                    // notify observer
                    ProcessedObjectEventArgs rope = new ProcessedObjectEventArgs(streamObject, true);
                    rope.Tag = stopEventArgs.Tag;
                    this.m_op.OnProcessedObject(rope);
                } // if
            } // foreach
        } // PerformTextReplacements

        /// <summary>
        /// Latin fonts are written as a PDF string through the UCS4 map kept by IdentifyLanguage;
        /// CJK fonts are written as a hex string without a map. fontId must be in m_fontLang, which
        /// holds for every queued edit because GetTextReplacements only queues identified fonts.
        /// </summary>
        public void EncodeText(int fontId, string text, StringBuilder sb) {
            if (this.m_fontLang[fontId] == LanguageType.Latin) {
                ABCpdf14.Internal.ObjectUtils.EncodeIntoPdfString(text, this.m_fontEncodings[fontId], sb);
            } else {
                ABCpdf14.Internal.ObjectUtils.EncodeIntoPdfHexString(text, null, sb);
            } // if
        } // EncodeText

        #region Helper

        /// <summary>
        /// Returns 0 when the node lacks a Font attribute or an integer Objnum; callers then look 0
        /// up like any other ID.
        /// </summary>
        public int GetFontId(Doc doc, int pageId, XmlNode node) {
            string fontName;
            if (!TryStringToString(node.Attributes[TxtKey.Font], out fontName)) {
                return 0;
            } // if
            int fontObjnum;
            if (!TryStringToInt(node.Attributes[TxtKey.Objnum], out fontObjnum)) {
                return 0;
            } // if
            return this.GetFontId(doc, pageId, fontObjnum, fontName);
        } // GetFontId

        /// <summary>
        /// Looks the font resource up first on the object named by Objnum, then on the page, and
        /// caches the result, zero included, per page, object and tag. FontAndPage has no Equals
        /// override, so the cache relies on default field-by-field struct equality.
        /// </summary>
        private int GetFontId(Doc doc, int pageId, int fontObjnum, string fontTag) {
            int value = 0;
            FontAndPage key = new FontAndPage(pageId, fontObjnum, fontTag);
            if (this.m_fontIdCache.TryGetValue(key, out value)) {
                return value;
            } // if
            value = doc.GetInfoInt(fontObjnum, Key.Font + fontTag + Key.Index);
            if (value == 0) {
                value = doc.GetInfoInt(pageId, Key.Font + fontTag + Key.Index);
            } // if
            this.m_fontIdCache[key] = value;
            return value;
        } // GetFontId

        /// <summary>
        /// Collects every element named TxtKey.Text under the Document element, in document order,
        /// including Text elements nested inside other Text elements. Without a Document element
        /// the list is empty.
        /// </summary>
        private static List<XmlNode> LoadXmlNodes(CompressibleString xmlStr) {
            List<XmlNode> nodes = new List<XmlNode>();
            XmlDocument doc;
            using (TextReader tr = xmlStr.NewTextReader()) {
                doc = new XmlDocument();
                doc.Load(tr);
            } // using

            XmlNode docNode = doc[TxtKey.Document]; // just grab the document node
            XmlNode node = (docNode == null) ? null : docNode.FirstChild;
            while (node != null && !object.ReferenceEquals(node, docNode)) {
                if (node.Name == TxtKey.Text) {
                    nodes.Add(node);
                } // if
                WalkDownTree(ref node, docNode);
            }
            return nodes;
        } // LoadXmlNodes

        /// <summary>
        /// Find next node to collect.
        /// </summary>
        /// <param name="node">Node to move from.</param>
        /// <param name="documentNode">Document node at which the walk ends.</param>
        private static void WalkDownTree(ref XmlNode node, XmlNode documentNode) {
            // Pre-order step: first child, else next sibling, else climb until an ancestor has a
            // next sibling. Reaching the document node leaves node there, which ends the caller's
            // loop.
            if (node.FirstChild != null) {
                node = node.FirstChild;
            } else if (node.NextSibling != null) {
                node = node.NextSibling;
            } else {
                do {
                    node = node.ParentNode;
                } while (node != documentNode && node.NextSibling == null);
                if (!ReferenceEquals(node, documentNode)) {
                    node = node.NextSibling;
                }
            }
        }

        /// <summary>
        /// A missing attribute parses the empty string, which fails and leaves i at 0. Present
        /// values parse with the invariant culture, allowing surrounding whitespace and a leading
        /// sign.
        /// </summary>
        private static bool TryStringToInt(XmlAttribute s, out int i) {
            return s == null ? Int32.TryParse(string.Empty, out i) : Int32.TryParse(s.Value, System.Globalization.NumberStyles.Integer, System.Globalization.NumberFormatInfo.InvariantInfo, out i);
        } // TryStringToInt

        /// <summary>
        /// Unlike the int parser, this succeeds for an attribute that is present but empty.
        /// </summary>
        private static bool TryStringToString(XmlAttribute s, out string t) {
            if (s == null) {
                t = string.Empty;
                return false;
            }
            else {
                t = s.Value;
                return true;
            }
        } // TryStringToString

        #region FontAndPage

        /// <summary>
        /// Key for m_fontIdCache: one lookup per page object, Objnum and font tag.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        private struct FontAndPage {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public int PageId;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public int FontObjnum;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public string FontTag;

            public FontAndPage(int pageId, int fontObjnum, string fontTag) {
                this.PageId = pageId;
                this.FontObjnum = fontObjnum;
                this.FontTag = fontTag;
            } // FontPage
        } // FontAndPage

        #endregion

        #region ReplacementText

        /// <summary>
        /// One queued edit of a content stream span. Identity is the stream ID, start position and
        /// length only. Dictionary's default comparer uses this IEquatable Equals, so
        /// m_replacementText detects repeats on those three fields.
        /// </summary>
        private sealed class ReplacementText : IEquatable<ReplacementText> {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public int Id;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public int StartPos;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public int Length;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public int PageNumber;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public string Operator;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public string[] Texts;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public string[] SpaceBetween;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public int FontId;

            public ReplacementText(int id, int startPos, int length) {
                this.Id = id;
                this.StartPos = startPos;
                this.Length = length;
            }

            public bool Equals(ReplacementText other) {
                if (other == null) {
                    return false;
                }
                return other.Id == this.Id && other.StartPos == this.StartPos && other.Length == this.Length;
            } // Equals

            public override int GetHashCode() {
                // Combines the same three fields as Equals. For example, Id 5, StartPos 100 and
                // Length 20 give (396*23+100)*23+20 = 211804. Overflow wraps in the default
                // unchecked context.
                return (((391 + this.Id.GetHashCode())*23 + this.StartPos.GetHashCode())*23 + this.Length.GetHashCode());
            }
        } // ReplacementText

        #endregion

        #endregion

        #region Members

        private ReduceSizeOperation m_op;
        private FontObject[] m_fonts;
        /// <summary>
        /// Page numbers whose content was edited; only true is ever written.
        /// </summary>
        private IDictionary<int, bool> m_invalidPages;

        /// <summary>
        /// Font ID to the Type value saved before FixCorruptFonts changed it.
        /// </summary>
        private IDictionary<int, string> m_corruptFonts;
        private IDictionary<int, FontCandidate> m_candidates;
        private IDictionary<int, List<XmlNode>> m_pageXml;
        private Dictionary<FontAndPage, int> m_fontIdCache;
        /// <summary>
        /// Font ID to the distinct code points its text shows; only candidate fonts appear.
        /// </summary>
        private IDictionary<int, SortedSet<int>> m_textByFontId;
        private IDictionary<int, LanguageType> m_fontLang;
        /// <summary>
        /// Font ID to the UCS4 map that matched it; EncodeText reads it for Latin fonts only.
        /// </summary>
        private IDictionary<int, IDictionary<int, char>> m_fontEncodings;
        /// <summary>
        /// Content stream ID to its edits, in the order they are written.
        /// </summary>
        private IDictionary<int, List<ReplacementText>> m_replacementLookup;
        /// <summary>
        /// Edits already queued, keyed by stream, position and length; the value is always true.
        /// </summary>
        private Dictionary<ReplacementText, bool> m_replacementText;

        #endregion
	} // UnembedComplexFonts
} // WebAlvetor.ABCpdf9.Operations
