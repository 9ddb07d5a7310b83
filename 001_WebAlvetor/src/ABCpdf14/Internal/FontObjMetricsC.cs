/*
 * Loads a font's metric tables from a PDF document through string-valued info queries and keeps
 * them as sorted maps: character to encoding code, encoding code to character, encoding code to
 * multi-character string, widths keyed by rune, optional native widths and kerning pairs.
 * LoadMetrics builds every map into locals, optionally prunes them against the embedded font's
 * glyph data in LoadCheckingMetrics, and only then assigns them to the fields, so AreLoaded turns
 * true only after a complete load. Changing ChecksGlyphs drops the loaded maps so the next load
 * follows the new mode. Widths come from FontObjMetricsSimple.GetFontWidths, which can also build
 * a char-keyed map for surrogate code units that cannot become runes. Rune conversions are
 * abstract, and FontObjMetricsForWRune supplies them for WRune.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal
{
    /// <summary>
    /// Holds the loaded maps for one font object and implements the rune conversions that the width
    /// and kerning maps depend on.
    /// </summary>
    internal abstract class FontObjMetricsBase<RuneT, RunePairT> : FontObjMetricsSimple<RuneT>, IRuneConvert<RuneT>
    {
        /// <summary>
        /// One entry of the glyph metric triples the document reports for a font: glyph ID, glyph
        /// width and a scale value.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        private struct GlyphMetrics
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public int GlyphID;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public int GlyphWidth;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public int ScaleAbs1000;

            public GlyphMetrics(int glyphID, int glyphWidth, int scaleAbs1000)
            {
                GlyphID = glyphID;
                GlyphWidth = glyphWidth;
                ScaleAbs1000 = scaleAbs1000;
            }
            /// <summary>
            /// A glyph counts as valid only when its scale is positive.
            /// </summary>
            public bool IsValid()
            {
                return ScaleAbs1000 > 0;
            }

            /// <summary>
            /// A zero-scale glyph is accepted only for whitespace, so it still serves ' ' but not
            /// 'A'. Otherwise a nonzero glyph ID is needed, except for the zero-width and joiner
            /// characters listed, which are accepted even when mapped to glyph 0.
            /// </summary>
            public bool IsUsableFor(char ch)
            {
                if (ScaleAbs1000 == 0)
                    return char.IsWhiteSpace(ch);
                return GlyphID != 0 || (ch == '\u200B' || ch == '\u200C' || ch == '\u200D' || ch == '\u2060' || ch == '\uFEFF');
            }
        }


        /// <summary>
        /// When true, LoadMetrics prunes the maps against the embedded font's glyphs.
        /// </summary>
        private bool mChecksGlyphs;
        /// <summary>
        /// Widths keyed by rune. Surrogate code units cannot be stored here and go to
        /// mMutableCharWidths_Cache instead.
        /// </summary>
        public SortedList<RuneT, int> mWidths;
        /// <summary>
        /// Widths keyed by native index, holding only entries that differ from mDefaultWidth. This
        /// is null unless LoadNativeWidths was requested.
        /// </summary>
        public SortedList<int, int> mNativeWidths;
        public SortedList<char, char> mCharToEncoding;
        public SortedList<char, char> mEncodingToChar;
        public SortedList<char, string> mEncodingToString;
        public int mDefaultWidth;
        /// <summary>
        /// Either the surrogate-aware map built during LoadMetrics or a lazily created char view
        /// over mWidths.
        /// </summary>
        private IDictionary<char, int> mMutableCharWidths_Cache;
        /// <summary>
        /// Kerning values keyed by rune pair. This stays null until LoadKernings runs.
        /// </summary>
        public SortedList<RunePairT, int> mKernings;

        #region Rune Utils

        public abstract RuneT ToRune(char ch);
        public abstract bool RuneIsChar(RuneT rune);
        public abstract bool RuneToChar(RuneT rune, out char ch);
        public abstract RuneT ToRune(int value);
        public abstract RuneT ToRune(char highSurrogate, char lowSurrogate);
        public abstract int GetRuneValue(RuneT rune);
        public abstract RunePairT ToRunePair(RuneT v0, RuneT v1);
        public abstract RunePairT ToRunePair(char v0, char v1);
        public abstract RunePairT ToRunePair(int v0, int v1);

        #endregion

        protected FontObjMetricsBase()
        {
        }

        /// <summary>
        /// The setter clears only the maps that glyph checking can prune. mNativeWidths, mKernings
        /// and mDefaultWidth are kept.
        /// </summary>
        public bool ChecksGlyphs
        {
            get => mChecksGlyphs;
            set
            {
                if (value != mChecksGlyphs)
                {
                    mWidths = null;
                    mCharToEncoding = null;
                    mEncodingToChar = null;
                    mEncodingToString = null;
                    mMutableCharWidths_Cache = null;
                    mChecksGlyphs = value;
                }
            }
        }

        /// <summary>
        /// mNativeWidths is not part of this test because it is legitimately null when native
        /// widths were not requested.
        /// </summary>
        public bool AreLoaded
        {
            get => (mWidths != null && mCharToEncoding != null && mEncodingToChar != null && mEncodingToString != null);
        }
        public bool KerningsAreLoaded
        {
            [MemberNotNullWhen(true, "mKernings")]
            get => (mKernings != null);
        }
        /// <summary>
        /// Returns the cached char map if one exists. Otherwise it wraps mWidths in a char-keyed
        /// view and caches that, or returns null when metrics are not loaded.
        /// </summary>
        public IDictionary<char, int> CharWidths
        {
            get => mMutableCharWidths_Cache ?? (mWidths == null ? null : (mMutableCharWidths_Cache = CreateCharRuneMap(mWidths, this)));
        }

        private static MapFromCharRune<MapT, RuneT, int> CreateCharRuneMap<MapT>(MapT map, IRuneConvert<RuneT> runeConvert) where MapT : class, IDictionary<RuneT, int>, System.Collections.IDictionary
        {
            return new MapFromCharRune<MapT, RuneT, int>(map, runeConvert);
        }

        /// <summary>
        /// Reads kerning data as a flat int array of triples (first code point, second code point,
        /// value). Zero values and code points that are not valid runes are skipped. When a pair
        /// repeats, the first value is kept. A font with no base font still gets an empty map, so
        /// KerningsAreLoaded becomes true.
        /// </summary>
        public void LoadKernings(LoadFlags flags, NDoc doc, NSoup soup, NIndirectObject font)
        {
            NFont baseFont = font.BaseFont;
            int[] allKerns = null;
            int numKerns = baseFont.IsNull ? 0 : baseFont.GetUnicodeKernings(out allKerns);
            SortedList<RunePairT, int> mutableKernings = new SortedList<RunePairT, int>(numKerns);
            // The loop needs a full triple; with 7 ints it reads offsets 0 and 3 and ignores the
            // trailing one.
            for (int loop = 0; loop + 3 <= numKerns; loop += 3)
            {
                if (allKerns[loop + 2] == 0 || !WRune.IsRune(allKerns[loop]) || !WRune.IsRune(allKerns[loop + 1]))
                    continue;
                RunePairT immutablePair = ToRunePair(allKerns[loop], allKerns[loop + 1]);
                if (mutableKernings.ContainsKey(immutablePair))
                    continue;
                mutableKernings.Add(immutablePair, allKerns[loop + 2]);
            }
            mKernings = mutableKernings;
        }

        public void LoadMetrics(LoadFlags flags, NDoc doc, NSoup soup, NIndirectObject font)
        {
            int fontID = font.ID;
            SortedList<char, char> encodingToChar = GetMutableEncodingToCharMap(doc, fontID);
            SortedList<char, string> encodingToString = GetMutableEncodingToStringMap(doc, fontID);
            SortedList<char, char> charToEncoding = GetMutableCharToEncodingMap(doc, fontID);

            int? defWidth_Optional = null;
            SortedList<char, int> charWidths;
            // defWidth_Optional goes by ref because GetFontWidths may already have read the
            // default width, and the value is then reused below instead of being queried again.
            SortedList<RuneT, int> mutableWidths = GetFontWidths(this, doc, fontID, ref defWidth_Optional, out charWidths);

            // The default width is fetched only when default or native widths are requested;
            // otherwise it stays 0.
            int defWidth = ((flags & (LoadFlags.LoadDefaultWidth | LoadFlags.LoadNativeWidths)) != 0 ? (defWidth_Optional ?? doc.GetInfoInt(fontID, am.bkj(1512879398), null)) : 0);
            SortedList<int, int> nativeWidths = (flags & LoadFlags.LoadNativeWidths) != 0 ? GetMutableNativeWidths(doc, fontID, defWidth) : null;

            // Pruning runs only in glyph-checking mode and only when the font has an embedded font
            // stream to check against.
            if (ChecksGlyphs && XUtils.IsStreamObj(soup, ObjectUtils.GetFontObjEmbeddedFont(doc, font)))
            {
                bool flagsSymbolic = ((ObjectUtils.GetFontObjFlags(doc, font) & Objects.FontObject.FontFlags.Symbolic) != 0);
                LoadCheckingMetrics(this, doc, fontID, flagsSymbolic, encodingToChar, encodingToString, charToEncoding, mutableWidths, charWidths);
            }

            // The fields are assigned last so a failure above leaves the earlier state in place.
            mCharToEncoding = charToEncoding;
            mEncodingToChar = encodingToChar;
            mEncodingToString = encodingToString;
            mNativeWidths = nativeWidths;
            mWidths = mutableWidths;
            mMutableCharWidths_Cache = charWidths;
            mDefaultWidth = defWidth;
        }

        /// <summary>
        /// Maps native index to width, skipping negative entries and entries equal to the default.
        /// For example, widths [500,-1,600] with default 500 give {2:600}.
        /// </summary>
        private static SortedList<int, int> GetMutableNativeWidths(NDoc doc, int fontID, int defWidth)
        {
            int[] widths = Utilities.StringToIntArray(doc.GetInfo(fontID, am.bkj(1512879413), null));
            SortedList<int, int> mutableNativeWidths = new SortedList<int, int>(widths.Length);
            for (int loop = 0; loop < widths.Length; loop++)
            {
                if (widths[loop] >= 0 && widths[loop] != defWidth)
                {
                    mutableNativeWidths.Add(loop, widths[loop]);
                }
            }
            return mutableNativeWidths;
        }

        /// <summary>
        /// The info value is a flat list of (character, encoding code) pairs. Each character must
        /// appear once, because SortedList.Add rejects duplicate keys.
        /// </summary>
        private static SortedList<char, char> GetMutableCharToEncodingMap(NDoc doc, int fontID)
        {
            int[] htToEncod = Utilities.StringToIntArray(doc.GetInfo(fontID, am.bkj(1512879384), null));
            SortedList<char, char> mutableCharToEncoding = new SortedList<char, char>(htToEncod.Length / 2);
            for (int loop = 0; loop < htToEncod.Length; loop += 2)
            {
                mutableCharToEncoding.Add((char)htToEncod[loop], (char)htToEncod[loop + 1]);
            }
            return mutableCharToEncoding;
        }

        /// <summary>
        /// The array index is the encoding code and the value is the character, so [0,65] gives
        /// {0:'\0', 1:'A'}. Zero values are kept.
        /// </summary>
        private static SortedList<char, char> GetMutableEncodingToCharMap(NDoc doc, int fontID)
        {
            int[] encodTohT = Utilities.StringToIntArray(doc.GetInfo(fontID, am.bkj(1512876768), null));
            SortedList<char, char> mutableEncodingToChar = new SortedList<char, char>(encodTohT.Length);
            for (int loop = 0; loop < encodTohT.Length; loop++)
            {
                mutableEncodingToChar.Add((char)loop, (char)encodTohT[loop]);
            }
            return mutableEncodingToChar;
        }

        /// <summary>
        /// The info value is a sequence of records: encoding code, length n, then n character
        /// values. For example, [5,2,102,105] yields {5:"fi"}. One StringBuilder is reused across
        /// records and grown only when needed.
        /// </summary>
        private static SortedList<char, string> GetMutableEncodingToStringMap(NDoc doc, int fontID)
        {
            StringBuilder sb;
            int loop, loop2;
            int[] encodToString = Utilities.StringToIntArray(doc.GetInfo(fontID, am.bkj(1512876744), null));
            SortedList<char, string> mutableEncodingToString = new SortedList<char, string>();

            sb = null;
            loop = 0;
            while (loop < encodToString.Length)
            {
                int item = encodToString[loop++];
                int value = encodToString[loop++];
                if (sb == null)
                {
                    sb = new StringBuilder(value);
                }
                else
                {
                    sb.Clear();
                    if (sb.Capacity < value)
                        sb.Capacity = value;
                }
                for (loop2 = 0; loop2 < value; loop2++)
                {
                    sb.Append((char)encodToString[loop++]);
                }
                mutableEncodingToString.Add((char)item, sb.ToString());
            }
            return mutableEncodingToString;
        }

        /// <summary>
        /// Returns true when the font, after following an optional redirect to another font ID, has
        /// an encoding stream, the expected encoding info value, a descendant font and at least one
        /// of three nonzero descendant entries. The maps are filled only when at least one is
        /// passed in; LoadCheckingMetrics passes neither and uses only the result.
        /// </summary>
        private static bool Load2ByteEncoding(NDoc doc, int fontID, Dictionary<char, char> charToEncoding, Dictionary<char, char> encodingToChar)
        {
            int newFontID, newStreamID;
            byte[] data;
            int codesSz;
            int loop, code, unicode;

            newFontID = doc.GetInfoInt(fontID, am.bkj(1512983562), null);
            if (newFontID != 0)
                fontID = newFontID;
            newStreamID = doc.GetInfoInt(fontID, am.bkj(1512876755), null);
            if (newStreamID == 0)
                return false;
            if (doc.GetInfo(fontID, am.bkj(1512977047), null) != am.bkj(1512979517))
                return false;

            int descendantFont = doc.GetInfoInt(fontID, am.bkj(1512979912), null);
            if (descendantFont == 0)
                return false;

            if ((doc.GetInfoInt(descendantFont, am.bkj(1512876730), null) == 0) &&
                (doc.GetInfoInt(descendantFont, am.bkj(1512876686), null) == 0) &&
                (doc.GetInfoInt(descendantFont, am.bkj(1512876691), null) == 0))
                return false;

            if (charToEncoding != null || encodingToChar != null)
            {
                data = Load2ByteEncodingStream(doc, newStreamID, true);
                {
                    // The stream is read as big-endian 16-bit values, and the key is the byte
                    // offset, not the pair index. Bytes 00 41 00 42 give code 0 → 'A' and code 2 →
                    // 'B'. Zero values are skipped, and later entries overwrite earlier ones.
                    codesSz = (data.Length / 2);
                    for (loop = 0; loop < codesSz; loop++)
                    {
                        code = (loop * 2);
                        unicode = (data[code] << 8 | data[code + 1]);
                        if (charToEncoding != null && unicode != 0)
                            charToEncoding[(char)code] = (char)unicode;
                        if (encodingToChar != null && unicode != 0)
                            encodingToChar[(char)unicode] = (char)code;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Copies a decompressed stream into a managed byte array. It returns null if the object or
        /// its stream is missing or the size exceeds int.MaxValue, and returns an empty array when
        /// the data pointer is zero.
        /// </summary>
        private static byte[] Load2ByteEncodingStream(NDoc doc, int streamID, bool isEncodingMap)
        {
            NIndirectObject encodingStreamObj = default;
            DecompressedStream decompressedStream = null;
            try
            {
                encodingStreamObj = XUtils.GetObjectOfType(doc.get_Soup(), streamID, true, true, null, 0);
                if (encodingStreamObj.IsNull)
                    return null;
                decompressedStream = encodingStreamObj.GetStreamRawData(true);
                if (decompressedStream == null)
                    return null;
                var data = decompressedStream.Data;
                var dataSize = ((data == IntPtr.Zero) ? 0u : decompressedStream.Size);
                if (dataSize > int.MaxValue)
                    return null;
                var byteArray = new byte[dataSize];
                if (dataSize > 0U)
                {
                    SafeUtils.Marshal_Copy(data, byteArray, 0, (int)dataSize);
                }
                return byteArray;
            }
            finally
            {
                decompressedStream?.Dispose();
                if (!encodingStreamObj.IsNull && !encodingStreamObj.IsMinusOne)
                {
                    encodingStreamObj.Delete();
                }
            }
        }

        /// <summary>
        /// Removes from the maps every entry whose glyph in the embedded font is missing or
        /// unusable. Glyph metrics are matched to characters in one of three ways, chosen by the
        /// font's encoding and symbolic flag. All three final pruning passes run only when that
        /// matching succeeded.
        /// </summary>
        private static void LoadCheckingMetrics(IRuneConvert<RuneT> runeConvert, NDoc doc, int fontID, bool flagsSymbolic, IDictionary<char, char> encodingToChar, IDictionary<char, string> encodingToString, IDictionary<char, char> charToEncoding, IDictionary<RuneT, int> mutableWidths, IDictionary<char, int> charWidths)
        {
            var glyphMetrics = GetEncodingGlyphMetrics(doc, fontID);
            // Without glyph metric data nothing is pruned and the maps stay as loaded.
            if (glyphMetrics.Length == 0)
                return;

            {
                var hasValidMetrics = true;
                // Entry 0 is forced to zero scale, so it is never valid and is usable only for
                // whitespace.
                glyphMetrics[0].ScaleAbs1000 = 0;
                var encodingToGlyphMetrics = new SortedDictionary<char, GlyphMetrics>();
                var stringToGlyphMetrics = new Dictionary<string, GlyphMetrics>();
                var encodingInfo = doc.GetInfo(fontID, am.bkj(1512979926), null);
                if (encodingInfo == am.bkj(1512964546) || encodingInfo == am.bkj(1512964563))
                {
                    // Two-byte encoded fonts are returned from unpruned.
                    if (Load2ByteEncoding(doc, fontID, null, null))
                        return;
                    // In this branch the metric index is taken as the encoding code. For a
                    // character, a positive-scale entry replaces an earlier zero-scale one, but
                    // not the other way round.
                    for (int loop = 0; loop < glyphMetrics.Length; loop++)
                    {
                        if (encodingToChar.TryGetValue((char)loop, out var getChar))
                        {
                            if (!encodingToGlyphMetrics.TryGetValue(getChar, out var glyphMetric) ||
                                glyphMetric.ScaleAbs1000 == 0)
                            {
                                encodingToGlyphMetrics[getChar] = glyphMetrics[loop];
                            }
                        }
                        if (encodingToString.TryGetValue((char)loop, out var getString))
                        {
                            stringToGlyphMetrics[getString] = glyphMetrics[loop];
                        }
                    }
                }
                else if (flagsSymbolic)
                {
                    // Symbolic fonts: the glyph IDs of all 256 single-byte codes are requested in
                    // one query.
                    var oneByte = new char[256];
                    {
                        for (int loop = 0; loop < 256; loop++)
                        {
                            oneByte[loop] = (char)loop;
                        }
                    }
                    var asString = new string(oneByte);
                    var glyphIDs = GetEncodingGlyphIDs(doc, fontID, asString);
                    // Pruning goes ahead only if there is one glyph ID per code.
                    hasValidMetrics = (glyphIDs != null && glyphIDs.Length >= asString.Length);
                    if (hasValidMetrics)
                    {
                        var toRemove = new List<char>();
                        {
                            for (int loop = 0; loop < asString.Length; loop++)
                            {
                                if (encodingToChar.TryGetValue((char)loop, out var getChar))
                                {
                                    // Codes whose glyph is invalid are dropped from
                                    // encodingToChar. Characters that no remaining code maps to
                                    // are then dropped from charToEncoding and from both width
                                    // maps.
                                    if (glyphMetrics[glyphIDs[loop]].IsValid())
                                    {
                                        if (!encodingToGlyphMetrics.TryGetValue(getChar, out var glyphMetric) ||
                                            !glyphMetric.IsValid())
                                        {
                                            encodingToGlyphMetrics[getChar] = glyphMetrics[glyphIDs[loop]];
                                        }
                                    }
                                    else
                                    {
                                        toRemove.Add((char)loop);
                                    }
                                }
                            }
                        }
                        foreach (char ch in toRemove)
                        {
                            encodingToChar.Remove(ch);
                        }

                        var hashSetValues = new HashSet<char>(encodingToChar.Values);
                        toRemove.Clear();
                        foreach (char ch in charToEncoding.Keys)
                        {
                            if (!hashSetValues.Contains(ch))
                                toRemove.Add(ch);
                        }
                        foreach (char key in toRemove)
                        {
                            _ = charToEncoding.Remove(key);
                            // Surrogate code units are never rune keys in mutableWidths, so they
                            // are removed only from charWidths.
                            if (!char.IsSurrogate(key))
                            {
                                _ = mutableWidths.Remove(runeConvert.ToRune((int)key));
                            }
                            _ = charWidths?.Remove(key);
                        }

                    }
                }
                else
                {
                    // Non-symbolic fonts: the glyph IDs of every mapped character are requested,
                    // in the map's sorted key order, so glyphIDs[i] belongs to stringVal[i].
                    var keys = new char[charToEncoding.Count];
                    {
                        int count = 0;
                        foreach (KeyValuePair<char, char> keyvalue in charToEncoding)
                            keys[count++] = keyvalue.Key;
                    }
                    var stringVal = new string(keys);
                    var glyphIDs = GetEncodingGlyphIDs(doc, fontID, stringVal);
                    hasValidMetrics = (glyphIDs != null && glyphIDs.Length >= stringVal.Length);
                    if (hasValidMetrics)
                    {
                        for (int loop = 0; loop < stringVal.Length; loop++)
                        {
                            encodingToGlyphMetrics[stringVal[loop]] = glyphMetrics[glyphIDs[loop]];
                        }
                        // A multi-character string takes the metrics of its first character's
                        // glyph, so "fi" uses the glyph of 'f'.
                        foreach (KeyValuePair<char, string> stringKeyValue in encodingToString)
                        {
                            if (stringKeyValue.Value.Length > 0)
                            {
                                var idxOf = stringVal.IndexOf(stringKeyValue.Value[0]);
                                if (idxOf >= 0)
                                    stringToGlyphMetrics[stringKeyValue.Value] = glyphMetrics[glyphIDs[idxOf]];
                            }
                        }
                    }
                }

                // charToEncoding keeps only characters whose glyph is usable for that character.
                if (hasValidMetrics)
                {
                    var toRemove = new List<char>();
                    foreach (KeyValuePair<char, char> keyValuePair in charToEncoding)
                    {
                        if (encodingToGlyphMetrics.TryGetValue(keyValuePair.Key, out var glyphMetrics2) &&
                            glyphMetrics2.IsUsableFor(keyValuePair.Key))
                            continue;
                        toRemove.Add(keyValuePair.Key);
                    }
                    foreach (char current2 in toRemove)
                    {
                        _ = charToEncoding.Remove(current2);
                    }
                }
                // Strings need a strictly positive scale, so a zero-scale glyph drops a string
                // even for whitespace.
                if (hasValidMetrics)
                {
                    var toRemove = new List<char>();
                    foreach (KeyValuePair<char, string> stringKeyValue in encodingToString)
                    {
                        if (stringToGlyphMetrics.TryGetValue(stringKeyValue.Value,
                                out var glyphMetrics3) && glyphMetrics3.IsValid())
                            continue;
                        toRemove.Add(stringKeyValue.Key);
                    }
                    foreach (char current3 in toRemove)
                    {
                        _ = encodingToString.Remove(current3);
                    }
                }
                // encodingToChar keeps a code only if the glyph of its target character is usable.
                if (hasValidMetrics)
                {
                    var toRemove = new List<char>();
                    foreach (KeyValuePair<char, char> keyValuePair in encodingToChar)
                    {
                        if (encodingToGlyphMetrics.TryGetValue(keyValuePair.Value, out var glyphMetrics4) &&
                            glyphMetrics4.IsUsableFor(keyValuePair.Value))
                            continue;
                        toRemove.Add(keyValuePair.Key);
                    }
                    foreach (char current5 in toRemove)
                    {
                        _ = encodingToChar.Remove(current5);
                    }
                }
                // Widths survive only for runes that are single chars still in charToEncoding.
                // Runes outside the BMP are therefore removed, and charWidths mirrors each
                // removal.
                if (hasValidMetrics)
                {
                    var toRemove = new List<RuneT>();

                    foreach (var keyValuePair in mutableWidths)
                    {
                        if (runeConvert.RuneToChar(keyValuePair.Key, out var getChar) && charToEncoding.ContainsKey(getChar))
                            continue;

                        if (runeConvert.RuneToChar(keyValuePair.Key, out var ch))
                            charWidths?.Remove(ch);
                        toRemove.Add(keyValuePair.Key);
                    }
                    foreach (RuneT current6 in toRemove)
                    {
                        _ = mutableWidths.Remove(current6);
                    }
                    // Surrogates live only in charWidths, so they are pruned in a separate pass
                    // against charToEncoding.
                    if (charWidths != null)
                    {
                        var surrogatesToRemove = new List<char>();
                        {
                            foreach (KeyValuePair<char, int> keyValuePair in charWidths)
                            {
                                if (char.IsSurrogate(keyValuePair.Key) && !charToEncoding.ContainsKey(keyValuePair.Key))
                                    surrogatesToRemove.Add(keyValuePair.Key);
                            }
                        }
                        foreach (char current7 in surrogatesToRemove)
                        {
                            _ = charWidths.Remove(current7);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Parses the reply as triples (glyph ID, width, scale), and a trailing partial triple is
        /// dropped by the integer division. A reply starting with a non-digit means no data, and
        /// the empty array makes LoadCheckingMetrics return early.
        /// </summary>
        private static GlyphMetrics[] GetEncodingGlyphMetrics(NDoc doc, int fontID)
        {
            var glyphMetricsStr = doc.GetInfo(fontID, am.bkj(1512876644), null);
            if (glyphMetricsStr.Length > 0 && !char.IsNumber(glyphMetricsStr[0]))
                return Array.Empty<GlyphMetrics>();

            var glyphIDs = Utilities.StringToIntArray(glyphMetricsStr);
            var ret = new GlyphMetrics[glyphIDs.Length / 3];
            for (int loop = 0; loop < ret.Length; loop++)
            {
                ret[loop] = new GlyphMetrics(glyphIDs[loop * 3], glyphIDs[loop * 3 + 1], glyphIDs[loop * 3 + 2]);
            }

            return ret;
        }

        /// <summary>
        /// The query key carries the text length and the text itself. A reply starting with a
        /// non-digit yields null, which callers treat as having no valid metrics.
        /// </summary>
        private static int[] GetEncodingGlyphIDs(NDoc doc, int fontID, string text)
        {
            var str = doc.GetInfo(fontID, am.bkj(1512876660) + text.Length.ToString() + am.bkj(1512986946) + text, null);
            if (str.Length > 0 && !char.IsNumber(str[0]))
                return null;
            return Utilities.StringToIntArray(str);
        }
    }

    /// <summary>
    /// Base of the hierarchy, holding only the load options.
    /// </summary>
    internal abstract class FontObjMetricsC
    {
        protected FontObjMetricsC()
        {
        }

        /// <summary>
        /// Extra tables LoadMetrics should read. Native widths also imply reading the default
        /// width.
        /// </summary>
        [Flags]
        public enum LoadFlags
        {
            None = 0,
            LoadDefaultWidth = 1,
            LoadNativeWidths = 2,
        }
    }

    internal abstract class FontObjMetricsSimple<RuneT> : FontObjMetricsC
    {
        protected FontObjMetricsSimple()
        {
        }

        /// <summary>
        /// Allows surrogates as runes and discards the char map and default width.
        /// </summary>
        public static SortedList<RuneT, int> GetFontWidths(IRuneFromChar<RuneT> runeConvert, NDoc doc, int fontID)
        {
            int? defWidth = null;
            return GetFontWidths(runeConvert, doc, fontID, ref defWidth, out var _, true);
        }

        /// <summary>
        /// Reads the per-code-unit width array, where negative means no width. Only the first
        /// 0x10000 entries are used. With allowSurrogates, every entry becomes a rune key.
        /// Otherwise surrogate code units need charWidths, which holds all widths keyed by char.
        /// Any default width read here is stored in defWidth for the caller.
        /// </summary>
        public static SortedList<RuneT, int> GetFontWidths(IRuneFromChar<RuneT> runeConvert, NDoc doc, int fontID, ref int? defWidth, out SortedList<char, int> charWidths, bool allowSurrogates = false)
        {
            int[] immutableWidths = Utilities.StringToIntArray(doc.GetInfo(fontID, am.bkj(1512876624), null));
            SortedList<RuneT, int> mutableWidths = new SortedList<RuneT, int>(immutableWidths.Length);
            // charWidths is created up front when the entry at 0xD800, the first surrogate, is
            // present and equals the default width.
            if (!allowSurrogates && immutableWidths.Length > 55296 && immutableWidths[55296] >= 0 && immutableWidths[55296] == (defWidth ??= doc.GetInfoInt(fontID, am.bkj(1512879398), null)))
                charWidths = new SortedList<char, int>(immutableWidths.Length);
            else
                charWidths = null;
            for (int loop = 0; loop < Math.Min(0x10000, immutableWidths.Length); loop++)
            {
                if (immutableWidths[loop] < 0)
                    continue;

                if (allowSurrogates || !char.IsSurrogate((char)loop))
                {
                    mutableWidths.Add(runeConvert.ToRune((char)loop), immutableWidths[loop]);
                }
                else if (charWidths == null &&
                         immutableWidths[loop] != (defWidth ??= doc.GetInfoInt(fontID, am.bkj(1512879398), null)))
                {
                    // Capacity is the entries so far plus the remaining indexes.
                    charWidths = new SortedList<char, int>(mutableWidths.Count + Math.Min(0x10000, immutableWidths.Length) - loop);
                    char ch;
                    foreach (KeyValuePair<RuneT, int> pair in mutableWidths)
                    {
                        if (runeConvert.RuneToChar(pair.Key, out ch))
                            charWidths.Add(ch, pair.Value);
                    }
                }

                // Once charWidths exists, every later non-negative entry is added to it, surrogate
                // or not.
                charWidths?.Add((char)loop, immutableWidths[loop]);
            }
            return mutableWidths;
        }
    }

    /// <summary>
    /// Concrete metrics using WRune for runes and WTuple pairs for kerning keys.
    /// </summary>
    internal sealed class FontObjMetricsForWRune : FontObjMetricsBase<WRune, WTuple<WRune, WRune>>
    {
        public FontObjMetricsForWRune()
        {
        }

        #region Rune Utils

        public override WRune ToRune(char ch) => new WRune(ch);
        public override bool RuneIsChar(WRune rune) => WRune.IsChar(rune);
        public override bool RuneToChar(WRune rune, out char ch) => WRune.ToChar(rune, out ch);
        public override WRune ToRune(int value) => new WRune(value);
        public override WRune ToRune(char high, char low) => new WRune(high, low);
        public override int GetRuneValue(WRune rune) => rune.Value;
        public override WTuple<WRune, WRune> ToRunePair(WRune v0, WRune v1) => new WTuple<WRune, WRune>(v0, v1);
        public override WTuple<WRune, WRune> ToRunePair(char v0, char v1) => new WTuple<WRune, WRune>(new WRune(v0), new WRune(v1));
        public override WTuple<WRune, WRune> ToRunePair(int v0, int v1) => new WTuple<WRune, WRune>(new WRune(v0), new WRune(v1));
        #endregion

    }
}
