/*
 * Parses a CFF font program from a seekable stream and can return the file's bytes with the
 * charstrings of unwanted glyphs overwritten by GID 0's charstring, keeping every offset and the
 * total length unchanged. The constructor reads the header and the Name, Top DICT, String and
 * Global Subr INDEXes in sequence, relying on each read to leave the stream just past what it
 * consumed, then loads the first font. Load decodes that font's Top DICT into a CFFDecoder and
 * reads its CharStrings INDEX, charset and, for non-CID fonts, encoding into the shared name, GID
 * and code dictionaries. The lookup methods and Subset work from those dictionaries, so a Load
 * must have run before them; Subset re-reads the whole stream into a byte array and does its
 * blanking there.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Internal
{
    /// <summary>
    /// Subsets FreeType compatible CFFs
    /// </summary>
    internal sealed partial class CFFSubsetter
    {
        private Stream Stream;
        private CFFHeader Header;
        private INDEXData Names;
        private INDEXData Top;
        private INDEXData Strings;
        private INDEXData GSubr;
        private CFFDecoder Decoder;
        private INDEXData CharStrings;
        /// <summary>
        /// GIDToName and NameToGID are rebuilt by ReadCharset on each Load, and GID 0 is present in
        /// both afterwards.
        /// </summary>
        private Dictionary<uint, string> GIDToName;
        private Dictionary<string, uint> NameToGID;
        /// <summary>
        /// Keyed by one-byte character code; both encoding maps stay null until a non-CID font is
        /// loaded.
        /// </summary>
        private Dictionary<uint, string> EncodingToSID;
        private Dictionary<uint, uint> EncodingToGID;
        private string[] PrincipalNames;
        /// <summary>
        /// Created only in the constructor, so each Load adds code points to the same set and
        /// nothing removes them.
        /// </summary>
        HashSet<ulong> Unicodes;

        private CFFSubsetter() { }

        public CFFSubsetter(Stream stream)
        {
            Unicodes = new HashSet<ulong>();

            this.Stream = stream;

            // These reads must stay in this order: each INDEX starts where the previous structure
            // ended, and the constructor never seeks between them.
            Header = new CFFHeader(stream);
            Names = new INDEXData(stream);
            Top = new INDEXData(stream);
            Strings = new INDEXData(stream);
            GSubr = new INDEXData(stream);

            // One name per Top DICT, taken from the Name INDEX entry at the same position;
            // FontNames keeps these even when Load later switches fonts.
            PrincipalNames = new string[Top.Chunks.Length];
            for (uint i = 0; i < PrincipalNames.Length; i++)
                PrincipalNames[i] = Names.GetString(stream, i);

            // A file with no Top DICT leaves Decoder null, and Subset and
            // RegistryOrderingSupplement dereference it, so they need a successful Load first.
            if (PrincipalNames.Length > 0)
                Load(0);
        }

        public string[] FontNames { get { return PrincipalNames; } }

        public void Load(int index)
        {
            // An index outside Top.Chunks throws here, before Decoder or any dictionary is
            // replaced.
            var topDict = ReadTopDict(Stream, Top.Chunks[index].Offset, Top.Chunks[index].Length);
            Decoder = new CFFDecoder();
            Decoder.Initialize(topDict);

            // The CharStrings offset is absolute; this constructor restores the stream position
            // afterwards, and the count of its chunks is the glyph count that bounds every later
            // glyph loop.
            CharStrings = new INDEXData(Stream, Decoder.CharStringOffset);

            // Make glyph to name and name to glyph dictionary.
            ReadCharset(out GIDToName, out NameToGID);

            // CID-keyed fonts skip the encoding read.
            if (!Decoder.IsCID)
                ReadEncoding(out EncodingToSID, out EncodingToGID);

            // All glyphs in font may in use after being served here.
            for (uint i = 0; i < CharStrings.Chunks.Length; i++)
            {
                string name = null;
                ulong unicode = 0;

                // A glyph contributes only when its charset name is a key of AdobeGlyphToUnicode;
                // glyphs with other names, or with no name, add nothing.
                if (GIDToName.TryGetValue(i, out name) && CFFConstants.AdobeGlyphToUnicode.TryGetValue(name, out unicode))
                {
                    Unicodes.Add(unicode);
                }
            }
        }

        public string UnicodeCharacterString
        {
            get
            {
                // Each stored value becomes one char, appended in the set's enumeration order,
                // which is not sorted.
                StringBuilder stringBuilder = new StringBuilder();
                foreach (ulong unicode in Unicodes)
                {
                    stringBuilder.Append((char)unicode);
                }
                return stringBuilder.ToString();
            }
        }

        public string RegistryOrderingSupplement
        {
            get
            {
                // A font whose Top DICT had no ROS entry is not CID-keyed, so it gets null.
                if (!Decoder.IsCID)
                    return null;
                // Registry and ordering are SIDs, so one past the String INDEX gives an empty
                // part; the supplement is appended as a plain number.
                var registry = GetSID(Decoder.ROSRegistry);
                var ordering = GetSID(Decoder.ROSOrdering);
                var supplement = Decoder.ROSSupplement.ToString();
                return registry + am.bkj(1512986946) + ordering + am.bkj(1512986946) + supplement;
            }
        }

        /// <summary>
        /// Looks up each UTF-16 char of the string on its own, unions every glyph name listed for
        /// it and skips chars with no entry; an empty string gives an empty set.
        /// </summary>
        public HashSet<string> UnicodeToGlyphNames(string unicode)
        {
            int i;
            var set = new HashSet<string>();
            for (i = 0; i < unicode.Length; i++)
            {
                List<string> glyphNames = null;
                CFFConstants.AdobeUnicodeToGlyph.TryGetValue(unicode[i], out glyphNames);
                if (glyphNames != null)
                {
                    foreach (string glyphName in glyphNames)
                        set.Add(glyphName);
                }
            }
            return set;
        }

        /// <summary>
        /// Resolves each char of encodings as a character code, trying three sources in turn: a
        /// non-empty differences entry, the font's code-to-name map, then the name of the GID the
        /// code maps to. E.g. code 65 with differences[65] = "Alpha" adds "Alpha" and never
        /// consults the font's tables. The set stays empty while the encoding maps are null.
        /// </summary>
        public HashSet<string> EncodingToGlyphNames(string encodings, string[] differences)
        {
            var set = new HashSet<string>();
            if (EncodingToSID != null && EncodingToGID != null)
            {
                for (int i = 0; i < encodings.Length; i++)
                {
                    char enc = encodings[i];

                    // Codes at or beyond the differences length, and null or empty entries, fall
                    // through to the font's own tables.
                    string diff = differences != null && enc < differences.Length ? differences[enc] : null;
                    if (string.IsNullOrEmpty(diff))
                        diff = null;
                    if (diff != null)
                    {
                        set.Add(diff);
                        continue;
                    }

                    EncodingToSID.TryGetValue(enc, out diff);
                    if (diff != null)
                    {
                        set.Add(diff);
                        continue;
                    }

                    // GID 0 is also what TryGetValue leaves on a miss, so a code mapped to GID 0
                    // adds nothing here.
                    uint gid = 0;
                    EncodingToGID.TryGetValue(enc, out gid);
                    if (gid != 0)
                    {
                        GIDToName.TryGetValue(gid, out diff);
                        if (diff != null)
                        {
                            set.Add(diff);
                        }
                    }
                }
            }
            return set;
        }

        /// <summary>
        /// glyphNames selects glyphs by charset name and glyphCIDs by CID; the result is always a
        /// full copy of the file, with excluded charstrings overwritten in place, so its length and
        /// every offset match the input.
        /// </summary>
        public byte[] Subset(HashSet<string> glyphNames, HashSet<uint> glyphCIDs)
        {
            byte[] bytes = new byte[Stream.Length];
            {
                // Reads from the start, repeating Read until the array is full or a call returns
                // 0, because one Read may return fewer bytes than asked.
                Stream.Position = 0;
                int n = Stream.Read(bytes, 0, bytes.Length);
                int sp;
                for (sp = n; sp < bytes.Length && n > 0; sp += n)
                {
                    n = Stream.Read(bytes, sp, bytes.Length - sp);
                }
            }
            // A CID-keyed font is not subset unless glyphCIDs is given, and with neither set there
            // is nothing to drop, so the unchanged bytes come back.
            if (Decoder.IsCID && glyphCIDs == null)
                return bytes;

            if (glyphNames == null && glyphCIDs == null)
                return bytes;

            var included = new List<uint>();
            var excluded = new List<uint>();
            // Starts at GID 1, so GID 0 is never excluded; its charstring is the filler written
            // over excluded glyphs below.
            for (uint i = 1; i < CharStrings.Chunks.Length; i++)
            {
                // When both sets are given, glyphNames decides and glyphCIDs is ignored.
                if (glyphNames != null)
                {
                    string name = null;
                    // A GID with no charset name lands in neither list and so is kept. Names that
                    // are not keys of AdobeGlyphToUnicode are always kept; e.g. a glyph named "A"
                    // that is a key is kept only if glyphNames contains "A".
                    if (GIDToName.TryGetValue(i, out name))
                    {
                        bool use = true;
                        if (CFFConstants.AdobeGlyphToUnicode.ContainsKey(name))
                            use = glyphNames.Contains(name);
                        if (use)
                            included.Add(i);
                        else
                            excluded.Add(i);
                    }
                }
                else if (glyphCIDs != null)
                {
                    // ReadCharset stores each CID of a CID-keyed font as its decimal text, so
                    // parsing the name recovers the CID; a glyph whose name is not a number, or
                    // that has no name, is kept.
                    string cidAsString = null;
                    bool isCID = false;
                    uint cid = 0;
                    if (GIDToName.TryGetValue(i, out cidAsString))
                        isCID = uint.TryParse(cidAsString, out cid);
                    if (!isCID || glyphCIDs.Contains(cid))
                        included.Add(i);
                    else
                        excluded.Add(i);
                }
            }
            // A Type 2 charstring that reports itself composite names two parts by
            // StandardEncoding code; the loop after this one takes those parts back out of
            // excluded. Charstrings of other types are not parsed, so they rescue no parts.
            var composites = new HashSet<int>();
            foreach (uint glyphIndex in included)
            {
                if (Decoder.CharStringType == 2)
                {
                    var cs = new Type2Glyph();
                    var chunk = CharStrings.Chunks[glyphIndex];
                    // A glyph whose chunk runs past the end of the file is not parsed.
                    if (!IsWithin(chunk, bytes.Length))
                        continue;
                    // This MemoryStream is a view onto the shared array, limited to this glyph's
                    // bytes, so nothing is copied.
                    var stream = new MemoryStream(bytes, (int)chunk.Offset, (int)chunk.Length);
                    cs.Read(stream);
                    if (cs.IsCompositeCharacter)
                    {
                        composites.Add(cs.CompositeCharacterPartA);
                        composites.Add(cs.CompositeCharacterPartB);
                    }
                }
            }
            foreach (int compositeGlyph in composites)
            {
                uint index = 0;
                // Part codes outside StandardEncoding are ignored, and a code whose name has no
                // GID in this font rescues nothing.
                if (compositeGlyph < 0 || compositeGlyph >= CFFConstants.StandardEncoding.Length)
                    continue;
                string compositeName = CFFConstants.StandardEncoding[compositeGlyph];
                if (NameToGID.TryGetValue(compositeName, out index))
                {
                    excluded.Remove(index);
                }
            }

            // GID 0's charstring is the filler; without a usable one the bytes come back unchanged
            // even though glyphs were excluded.
            var firstChunk = CharStrings.Chunks.Length > 0 ? CharStrings.Chunks[0] : null;
            if (firstChunk == null || !IsWithin(firstChunk, bytes.Length))
                return bytes;
            foreach (uint glyphIndex in excluded)
            {
                var chunk = CharStrings.Chunks[glyphIndex];
                // Only excluded charstrings at least as long as GID 0's are overwritten; shorter
                // ones keep their outline. E.g. with a 5-byte GID 0 and an 8-byte excluded glyph,
                // bytes 0 to 4 become a copy of GID 0 and bytes 5 to 7 become zero.
                if (chunk.Length >= firstChunk.Length && IsWithin(chunk, bytes.Length))
                {
                    uint i;
                    for (i = 0; i < chunk.Length; i++)
                    {
                        bytes[chunk.Offset + i] = i < firstChunk.Length ? bytes[firstChunk.Offset + i] : (byte)0;
                    }
                }
            }

            return bytes;
        }

        private static bool IsWithin(Chunk chunk, int length)
        {
            // Widens to ulong so the sum cannot wrap around; in uint, 0xFFFFFFF0 + 0x20 would come
            // out as 0x10 and pass the check.
            return (ulong)chunk.Offset + chunk.Length <= (ulong)length;
        }

        /// <summary>
        /// Reads size bytes as a big-endian unsigned number, e.g. 0x01 0x02 gives 258; size 0
        /// returns 0 without reading, and running out of data throws EndOfStreamException.
        /// </summary>
        public static uint ReadNumber(Stream stream, uint size)
        {
            uint retValue = 0;
            for (uint i = 0; i < size; i++)
            {
                int next = stream.ReadByte();
                if (next < 0)
                {
                    throw new EndOfStreamException(am.bkj(1512857901));
                }
                retValue *= 256;
                retValue += (uint)next;
            }
            return retValue;
        }

        /// <summary>
        /// Decodes entries until the position reaches offset + length; each TopDictData consumes
        /// its operands and its operator, so for well-formed data the loop ends on an entry
        /// boundary.
        /// </summary>
        private List<TopDictData> ReadTopDict(Stream stream, long offset, long length)
        {
            var tdds = new List<TopDictData>();
            stream.Position = offset;
            while (stream.Position < offset + length)
            {
                var tdd = new TopDictData();
                tdd.Read(stream);
                tdds.Add(tdd);
            }
            return tdds;
        }

        /// <summary>
        /// Reads glyph name data from CFF. 
        /// </summary>        
        public void ReadCharset(out Dictionary<uint, string> GIDToName, out Dictionary<string, uint> NameToGID)
        {
            // Both maps are filled from GID 1 up to the last glyph. When a name repeats, NameToGID
            // keeps the GID written last while GIDToName keeps every GID.
            GIDToName = new Dictionary<uint, string>();
            NameToGID = new Dictionary<string, uint>();

            var charsetValue = (int)Decoder.CharSetOffset;
            // CharSetOffset values 0 to 3 choose a built-in table instead of a file offset; table
            // entry k names GID k + 1, and filling stops at the table's end or at the glyph count.
            if (charsetValue >= 0 && charsetValue <= 3)
            {
                string[] fixedSID = charsetValue == 1 ? CFFConstants.CharsetExpert :
                                    charsetValue == 0 ? CFFConstants.CharsetISOAdobe :
                                    CFFConstants.CharsetExpertSubset;

                uint GID;
                int maxGID = System.Math.Min(CharStrings.Chunks.Length - 1, fixedSID.Length);
                for (GID = 0; GID < maxGID; GID++)
                {
                    GIDToName[GID + 1] = fixedSID[GID];
                    NameToGID[fixedSID[GID]] = (GID + 1);
                }
            }
            else
            {
                // Any other value is an absolute file offset to the charset, whose first byte is
                // its format.
                Stream.Position = charsetValue;

                int format = (int)ReadNumber(Stream, 1);
                if (format == 0)
                {
                    // Format 0 holds one 2-byte SID per glyph from GID 1 on; in CID-keyed fonts
                    // the value is a CID and is kept as decimal text instead of going through
                    // GetSID.
                    for (uint i = 1; i < CharStrings.Chunks.Length; i++)
                    {
                        int sid = (int)ReadNumber(Stream, 2);
                        string name = !Decoder.IsCID ? GetSID(sid) : sid.ToString();
                        GIDToName[i] = name;
                        NameToGID[name] = i;
                    }
                }
                else if (format == 1 || format == 2)
                {
                    // Formats 1 and 2 are ranges of a first SID plus a count of further glyphs,
                    // that count taking 1 byte in format 1 and 2 bytes in format 2, so format
                    // doubles as the read size. E.g. SID 100 with count 2 names GIDs 1, 2 and 3 as
                    // SIDs 100, 101 and 102.
                    uint GID = 1;
                    do
                    {
                        int sid = (int)ReadNumber(Stream, 2);
                        int n = (int)ReadNumber(Stream, (uint)format);

                        for (uint i = 0; i <= n; i++)
                        {
                            string name = !Decoder.IsCID ? GetSID(sid++) : sid++.ToString();
                            GIDToName[GID] = name;
                            NameToGID[name] = GID++;
                            // Stops mid-range once the glyph count is reached, so a range longer
                            // than the remaining glyphs is cut short and the outer loop ends too.
                            if (GID >= CharStrings.Chunks.Length)
                                break;
                        }
                    }
                    while (GID < CharStrings.Chunks.Length);
                }
            }

            // Set after the loops, so this fixed name maps to GID 0 even if a glyph above had the
            // same name.
            GIDToName[0] = am.bkj(1513053848);
            NameToGID[am.bkj(1513053848)] = 0;
        }

        /// <summary>
        /// Encoding in CFF is a table that helps to map charstring GID to Encoding.
        /// </summary>        
        public void ReadEncoding(out Dictionary<uint, string> encodingToSID, out Dictionary<uint, uint> encodingToGID)
        {
            // Offsets 0 and 1 select the predefined Standard and Expert encodings; anything else
            // is an absolute file offset.
            int encodingOffset = (int)Decoder.EncodingOffset;
            encodingToSID = new Dictionary<uint, string>();
            encodingToGID = new Dictionary<uint, uint>();
            // Code 0 is seeded with a fixed name and GID 0 before any branch, so both maps hold it
            // whatever follows.
            encodingToSID[0u] = am.bkj(1513053848);
            encodingToGID[0u] = 0u;
            if (encodingOffset >= 0 && encodingOffset <= 1)
            {
                // A predefined encoding fills only the code-to-name map, one entry per table
                // position, and returns without a supplement; the code-to-GID map then holds only
                // code 0.
                var encoding = (encodingOffset == 0 ? CFFConstants.StandardEncoding : CFFConstants.ExpertEncoding);
                for (uint i = 0; i < encoding.Length; i++)
                    encodingToSID[i] = encoding[i];
                return;
            }

            Stream.Position = encodingOffset;

            int format = (int)ReadNumber(Stream, 1);
            // The format byte's high bit flags a supplement after the main table; masking it
            // leaves the base format 0 or 1, and any other format reads no codes but still honours
            // the flag.
            bool hasSupplement = (format & 0x80) != 0;
            format &= 0x7f;
            if (format == 0)
            {
                // Format 0 lists one code per glyph in GID order, so the i-th code read belongs to
                // GID i + 1; a repeated code keeps the later GID.
                uint nCodes = ReadNumber(Stream, 1);
                for (uint i = 0; i < nCodes; i++)
                {
                    uint encoding = ReadNumber(Stream, 1);
                    encodingToGID[encoding] = i + 1;
                }
            }
            else if (format == 1)
            {
                // Format 1 lists ranges of a first code and a count of further codes, mapped to
                // consecutive GIDs from 1. E.g. ranges (65, 2) then (97, 0) give codes 65, 66 and
                // 67 GIDs 1, 2 and 3, and code 97 GID 4.
                uint gid = 1;
                uint nRanges = ReadNumber(Stream, 1);
                for (uint i = 0; i < nRanges; i++)
                {
                    uint firstEncoding = ReadNumber(Stream, 1);
                    uint nLeft = ReadNumber(Stream, 1);

                    for (uint j = 0; j <= nLeft; j++)
                        encodingToGID[firstEncoding + j] = gid++;
                }
            }

            // Each supplement pairs a code with a SID name in the code-to-name map;
            // EncodingToGlyphNames checks that map before the GID map, so such a code resolves to
            // this name.
            if (hasSupplement)
            {
                uint nSups = ReadNumber(Stream, 1);
                for (uint i = 0; i < nSups; i++)
                {
                    uint encoding = ReadNumber(Stream, 1);
                    int sid = (int)ReadNumber(Stream, 2);
                    encodingToSID[encoding] = GetSID(sid);
                }
            }
        }

        /// <summary>
        /// Maps Standard SID to string.
        /// </summary>        
        public string GetSID(int sid)
        {
            // SIDs below the standard string count index the built-in table; larger ones index the
            // String INDEX after that count is subtracted, e.g. with N standard strings SID N + 2
            // reads String INDEX entry 2. A SID beyond both yields an empty string.
            if (sid < CFFConstants.StdStrings.Length)
            {
                return CFFConstants.StdStrings[sid];
            }
            else
            {
                sid -= CFFConstants.StdStrings.Length;
                if (sid < Strings.Chunks.Length)
                    return Strings.GetString(Stream, (uint)sid);
                return string.Empty;
            }
        }

        private sealed partial class TopDictData
        {
            /// <summary>
            /// Set when Read reaches the operator byte; the operands decoded before it stay in
            /// Arguments in file order.
            /// </summary>
            public int OperatorValue;
            public List<Argument> Arguments;

            /// <summary>Whether an operand was read as ArgumentValue or ArgumentNumber.</summary>
            public enum TopDictArgumentType { Integer, Real }

            /// <summary>
            /// Reads one DICT entry (CFF, Adobe TN 5176): the operands up to and including the
            /// operator. An escaped operator 12 b1 is kept as 1200 + b1.
            /// </summary>
            public void Read(Stream stream)
            {
                Arguments = new List<Argument>();
                while (true)
                {
                    // Bytes 0 to 21 are operators and end the entry; any higher byte starts an
                    // operand.
                    int b0 = ReadByte(stream);
                    if (b0 <= 21)
                    {
                        OperatorValue = b0 == 12 ? 1200 + ReadByte(stream) : b0;
                        return;
                    }
                    Argument argument = new Argument { ArgumentType = TopDictArgumentType.Integer };
                    if (b0 == 30)
                    {
                        argument.ArgumentType = TopDictArgumentType.Real;
                        argument.ArgumentNumber = ReadReal(stream);
                    }
                    else
                    {
                        // Multi-byte operands are read high byte first, which relies on C#
                        // evaluating the shifts left to right; 28 sign-extends 16 bits through the
                        // short cast and 29 takes 32 bits. Single bytes 32 to 246 give -107 to
                        // 107, bytes 247 to 250 with one more byte give 108 to 1131 (247 0 is
                        // 108), and 251 to 254 give -108 to -1131.
                        if (b0 == 28) argument.ArgumentValue = (short)((ReadByte(stream) << 8) | ReadByte(stream));
                        else if (b0 == 29) argument.ArgumentValue = (ReadByte(stream) << 24) | (ReadByte(stream) << 16) | (ReadByte(stream) << 8) | ReadByte(stream);
                        else if (b0 >= 32 && b0 <= 246) argument.ArgumentValue = b0 - 139;
                        else if (b0 >= 247 && b0 <= 250) argument.ArgumentValue = (b0 - 247) * 256 + ReadByte(stream) + 108;
                        else if (b0 >= 251 && b0 <= 254) argument.ArgumentValue = -(b0 - 251) * 256 - ReadByte(stream) - 108;
                        else throw new InvalidDataException("Bad CFF DICT operand " + b0);
                        // Integer operands also fill ArgumentNumber, so array entries can convert
                        // every operand as a double; a real operand leaves ArgumentValue at 0.
                        argument.ArgumentNumber = argument.ArgumentValue;
                    }
                    Arguments.Add(argument);
                }
            }

            /// <summary>
            /// Throws at end of stream, so a truncated DICT cannot keep looping on the -1 that
            /// ReadByte returns there.
            /// </summary>
            private static int ReadByte(Stream stream)
            {
                int b = stream.ReadByte();
                if (b < 0) throw new EndOfStreamException();
                return b;
            }

            /// <summary>
            /// A real is written as nibbles: digits, '.', 'E', 'E-', '-', ended by 0xf.
            /// </summary>
            private static double ReadReal(Stream stream)
            {
                // Each byte holds two nibbles, high first, and parsing stops at the first 0xf
                // nibble in either half. E.g. bytes 0xE2 0xA2 0x5F give "-2.25"; nibble 0xd adds
                // nothing, and the invariant culture makes '.' the decimal point under every
                // locale.
                System.Text.StringBuilder text = new System.Text.StringBuilder();
                while (true)
                {
                    int b = ReadByte(stream);
                    foreach (int nibble in new int[] { b >> 4, b & 0xf })
                    {
                        if (nibble == 0xf) return double.Parse(text.ToString(), System.Globalization.CultureInfo.InvariantCulture);
                        text.Append(nibble <= 9 ? ((char)('0' + nibble)).ToString() : nibble == 0xa ? "." : nibble == 0xb ? "E" : nibble == 0xc ? "E-" : nibble == 0xe ? "-" : "");
                    }
                }
            }

            /// <summary>
            /// One operand; ArgumentType tells which of the two numbers was decoded from the file.
            /// </summary>
            public sealed class Argument
            {
                public int ArgumentValue;
                public double ArgumentNumber;
                public TopDictArgumentType ArgumentType;
            }
        }

        private sealed partial class CFFDecoder
        {
            /// <summary>
            /// SID fields start at -1 to mark an absent entry; the other fields start at the values
            /// used when the Top DICT omits them.
            /// </summary>
            public int VersionSID = -1;
            public int NoticeSID = -1;
            public int CopyrightSID = -1;
            public int FullNameSID = -1;
            public int FamilyNameSID = -1;
            public int WeightSID = -1;
            public int IsFixedPitch;
            public int ItalicAngle;
            public int UnderlinePosition = -100;
            public int UnderlineThickness = 50;
            public int PaintType;
            /// <summary>
            /// Subset looks for composite parts only when this is 2.
            /// </summary>
            public int CharStringType = 2;

            public double[] FontMatrix = new double[] { 0.001, 0, 0, 0.001, 0, 0 };
            public int UniqueID = -1;
            public double[] FontBBox = new double[4];
            public int StrokeWidth;
            public List<TopDictData.Argument> XUID;

            /// <summary>
            /// An absent charset or encoding entry leaves 0, which ReadCharset and ReadEncoding
            /// take as the first predefined table rather than an offset.
            /// </summary>
            public uint CharSetOffset;
            public uint EncodingOffset;
            public uint CharStringOffset;
            public uint[] PrivateDict = new uint[2];

            public int SyntheticBase = -1;
            public int PostScript = -1;
            public int BaseFontName = -1;
            public List<TopDictData.Argument> BaseFontBlend;

            /// <summary>
            /// Only a ROS entry sets IsCID; otherwise the three ROS fields stay -1.
            /// </summary>
            public bool IsCID = false;
            public int ROSRegistry = -1;
            public int ROSOrdering = -1;
            public int ROSSupplement = -1;

            /// <summary>
            /// Takes the values of the Top DICT entries by operator; entries it does not know are
            /// left out. A ROS entry marks the font as CID-keyed.
            /// </summary>
            public void Initialize(List<TopDictData> topDict)
            {
                foreach (TopDictData entry in topDict)
                {
                    List<TopDictData.Argument> a = entry.Arguments;
                    // Scalar entries take the first operand's integer value, or 0 when the entry
                    // has none; a repeated operator overwrites the earlier value.
                    int first = a.Count > 0 ? a[0].ArgumentValue : 0;
                    switch (entry.OperatorValue)
                    {
                        case 0: VersionSID = first; break;
                        case 1: NoticeSID = first; break;
                        case 1200: CopyrightSID = first; break;
                        case 2: FullNameSID = first; break;
                        case 3: FamilyNameSID = first; break;
                        case 4: WeightSID = first; break;
                        case 1201: IsFixedPitch = first; break;
                        case 1202: ItalicAngle = first; break;
                        case 1203: UnderlinePosition = first; break;
                        case 1204: UnderlineThickness = first; break;
                        case 1205: PaintType = first; break;
                        case 1206: CharStringType = first; break;
                        // FontMatrix and FontBBox take every operand as a double, so their array
                        // length follows the operand count instead of being fixed at 6 or 4.
                        case 1207: FontMatrix = a.ConvertAll(x => x.ArgumentNumber).ToArray(); break;
                        case 13: UniqueID = first; break;
                        case 5: FontBBox = a.ConvertAll(x => x.ArgumentNumber).ToArray(); break;
                        case 1208: StrokeWidth = first; break;
                        case 14: XUID = a; break;
                        case 15: CharSetOffset = (uint)first; break;
                        case 16: EncodingOffset = (uint)first; break;
                        case 17: CharStringOffset = (uint)first; break;
                        // The two Private operands keep file order, size then offset in the CFF
                        // layout, and a missing second one becomes 0.
                        case 18: PrivateDict = new uint[] { (uint)first, a.Count > 1 ? (uint)a[1].ArgumentValue : 0 }; break;
                        case 1220: SyntheticBase = first; break;
                        case 1221: PostScript = first; break;
                        case 1222: BaseFontName = first; break;
                        case 1223: BaseFontBlend = a; break;
                        case 1230:
                            IsCID = true;
                            ROSRegistry = first;
                            ROSOrdering = a.Count > 1 ? a[1].ArgumentValue : -1;
                            ROSSupplement = a.Count > 2 ? a[2].ArgumentValue : -1;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// A file consists of a header, followed by a body of data.
        /// The first 3 entries (header, Name INDEX, Top DICT INDEX) in the file
        /// are referred to as its fixed structure.
        /// </summary>        
        public sealed class CFFHeader
        {
            public byte major;
            public byte minor;
            public byte hdrSize;
            public byte offSize;

            public CFFHeader(Stream stream)
            {
                Read(stream);
            }

            public void Read(Stream stream)
            {
                // Reads the four one-byte fields in file order and leaves the stream just after
                // them.
                major = (byte)ReadNumber(stream, 1);
                minor = (byte)ReadNumber(stream, 1);
                hdrSize = (byte)ReadNumber(stream, 1);
                offSize = (byte)ReadNumber(stream, 1);
            }
        }

        [DebuggerDisplayAttribute("\\{ Offset = {Offset} Length = {Length} \\}")]
        public sealed class Chunk : IComparable<Chunk>
        {
            /// <summary>
            /// Absolute file position once INDEXData.Read has adjusted it; Length is in bytes.
            /// </summary>
            public uint Offset;
            public uint Length;

            public Chunk()
            {
            }

            public Chunk(uint offset, uint length)
            {
                Offset = offset;
                Length = length;
            }

            /// <summary>
            /// Orders by Offset alone, while Equals also compares Length, so two chunks can compare
            /// as 0 without being equal.
            /// </summary>
            public int CompareTo(Chunk other)
            {
                return Offset.CompareTo(other.Offset);
            }

            public bool Equals(Chunk other)
            {
                if (other == null) return false;
                if (ReferenceEquals(this, other)) return true;
                return object.Equals(other.Offset, Offset) && object.Equals(other.Length, Length);
            }

            public override bool Equals(object obj)
            {
                if (obj == null) return false;
                if (ReferenceEquals(this, obj)) return true;
                if (obj.GetType() != typeof(Chunk)) return false;
                return Equals((Chunk)obj);
            }

            public override int GetHashCode()
            {
                unchecked
                {
                    // Multiplying one field before the XOR means swapped offset and length usually
                    // hash differently; unchecked lets the product wrap instead of throwing.
                    return (Offset.GetHashCode() * 397) ^ Length.GetHashCode();
                }
            }

            /// <summary>
            /// object.Equals handles null on either side and otherwise calls the Equals(object)
            /// override.
            /// </summary>
            public static bool operator ==(Chunk left, Chunk right)
            {
                return object.Equals(left, right);
            }

            public static bool operator !=(Chunk left, Chunk right)
            {
                return !object.Equals(left, right);
            }
        }

        public sealed class INDEXData
        {
            /// <summary>
            /// One entry per INDEX item, in file order, with offsets already made absolute.
            /// </summary>
            public Chunk[] Chunks;

            public INDEXData(Stream stream)
            {
                Read(stream);
            }

            /// <summary>
            /// Reads an INDEX at an absolute offset and then restores the caller's position, so it
            /// can run in the middle of sequential reading.
            /// </summary>
            public INDEXData(Stream stream, long offset)
            {
                long p = stream.Position;
                stream.Position = offset;
                Read(stream);
                stream.Position = p;
            }

            public void Read(Stream stream)
            {
                int i;
                // An empty INDEX is only its 2-byte count, with no offset size or offset array, so
                // the stream is left right after the count.
                uint count = ReadNumber(stream, 2);
                if (count == 0)
                {
                    Chunks = new Chunk[0];
                    return;
                }
                int n;
                uint offSize = ReadNumber(stream, 1);
                // Rejects an offset array that could not fit in the stream before count chunks are
                // allocated.
                if ((count * offSize) > stream.Length)
                {
                    throw new Exception(am.bkj(1512858005));
                }

                Chunks = new Chunk[count];
                // The array holds count + 1 offsets; the extra one, read after this loop, marks
                // the end of the last item.
                for (n = 0; n < count; n++)
                {
                    var chunk = new Chunk();
                    chunk.Offset = ReadNumber(stream, offSize);
                    Chunks[n] = chunk;
                }
                uint last = ReadNumber(stream, offSize);
                for (i = 0; i < count; i++)
                {
                    // Lengths come from raw offsets, and a chunk is shifted only after its own
                    // length is taken, so Chunks[i + 1].Offset is still raw here. Offsets count
                    // from 1 at the first data byte, which sits at the current position; e.g.
                    // offsets 1, 4, 6 with data starting at 10 give chunks at 10 (length 3) and 13
                    // (length 2).
                    uint next = (uint)(i + 1 < Chunks.Length ? (i + 1 < count ? Chunks[i + 1].Offset : last) : last);
                    Chunks[i].Length = next - Chunks[i].Offset;
                    Chunks[i].Offset += (uint)stream.Position - 1;
                }

                if (Chunks.Length > 0)
                {
                    // Moves past the last item's data so the next INDEX can be read in sequence.
                    stream.Position = Chunks[Chunks.Length - 1].Offset + Chunks[Chunks.Length - 1].Length;
                }
            }

            public string GetString(Stream stream, uint index)
            {
                // ASCII decoding turns any byte above 0x7F into '?'.
                return Encoding.ASCII.GetString(GetData(stream, index));
            }

            public byte[] GetData(Stream stream, uint index)
            {
                // Saves and restores the position, so lookups can run between sequential INDEX
                // reads; the loop copes with streams that return fewer bytes per Read.
                long p = stream.Position;
                stream.Position = Chunks[index].Offset;
                byte[] retValue = new byte[Chunks[index].Length];
                int n = stream.Read(retValue, 0, retValue.Length);
                int sp;
                for (sp = n; sp < retValue.Length && n > 0; sp += n)
                {
                    n = stream.Read(retValue, sp, retValue.Length - sp);
                }
                stream.Position = p;
                return retValue;
            }
        }
    }
}
