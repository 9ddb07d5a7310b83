/*
 * Parses CMap text that maps character codes in PDF strings to CIDs, and keeps its results in
 * tables indexed by code length in bytes: codespace ranges, single-code mappings and range
 * mappings. Instances come from the two Create factories, which either load a named CMap from
 * embedded files and cache it for the whole process, or parse a font's own encoding stream. A
 * usecmap line pulls in another named CMap through the same cache and merges its tables. Decode
 * splits a byte string into codes using the codespace ranges, and the byte count it can record per
 * code is the bytes argument MapToCID needs to pick the right table. Problems are appended to the
 * caller's error list when one is supplied.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations
{
    internal class CMap
    {
        // https://adobe-type-tools.github.io/font-tech-notes/pdfs/5099.CMapResources.pdf
        readonly public string Name;
        /// <summary>
        /// Inclusive span of codes that are all Bytes long; Contains compares the code assembled
        /// from those bytes as one integer.
        /// </summary>
        public struct ByteRange
        {
            public readonly int First;
            public readonly int Last;
            public readonly int Bytes;
            public ByteRange(int first, int last, int bytes)
            {
                First = first;
                Last = last;
                Bytes = bytes;
            }
            public bool Contains(int v)
            {
                return v >= First && v <= Last;
            }
            public override string ToString()
            {
                // Pads to two hex digits per byte, so a two-byte range from 0x8140 to 0x9FFC
                // prints as (8140,9FFC).
                string fmt = $"X{Bytes * 2}";
                return $"({First.ToString(fmt)},{Last.ToString(fmt)})";
            }
        }
        /// <summary>
        /// Index i holds the codespace ranges for codes of i+1 bytes; a length with no ranges can
        /// still have an empty list when a longer length was added.
        /// </summary>
        public readonly List<List<ByteRange>> ByteRanges = new();
        /// <summary>
        /// Index i maps codes of i+1 bytes to CIDs from cidchar sections; a code given twice keeps
        /// the later CID.
        /// </summary>
        public readonly List<Dictionary<int, int>> CharMaps = new();
        /// <summary>
        /// One cidrange entry: the code First maps to Value and each following code up to Last maps
        /// to the next CID.
        /// </summary>
        public struct ValueRange
        {
            public readonly int First;
            public readonly int Last;
            public readonly int Value;
            public ValueRange(int first, int last, int value)
            {
                First = first;
                Last = last;
                Value = value;
            }
            public bool Contains(int v)
            {
                return v >= First && v <= Last;
            }
            public override string ToString()
            {
                return $"({First:X4},{Last:X4}){Value}";
            }
        }
        /// <summary>
        /// Index i holds the cidrange entries for codes of i+1 bytes, sorted by First when the
        /// constructor ends, which the binary search in MapToCID relies on.
        /// </summary>
        public readonly List<List<ValueRange>> RangeMaps = new();
        /// <summary>
        /// Shared by all threads and guarded by locking on the dictionary itself; only CMaps loaded
        /// by name are stored here.
        /// </summary>
        static readonly Dictionary<string, CMap> _cache = new();
        /// <summary>
        /// Sections are found by the keyword a trimmed line ends with. Each section loop advances
        /// the same enumerator up to its end keyword, so the outer loop resumes after the section,
        /// and lines outside any section are ignored. Checks and the skipping of unparsable entries
        /// happen only when errors is not null, but a code longer than 10 bytes throws either way.
        /// </summary>
        private CMap(string name, string cmapText, List<string> errors)
        {
            Name = name;
            StringSegment text = cmapText;
            StringTokenizer lines = text.Split(new char[] { '\r', '\n' });
            var enumerator = lines.GetEnumerator();
            while (enumerator.MoveNext())
            {
                StringSegment ss, seg, line = enumerator.Current;
                ss = line.Trim();
                if (ss.Length == 0) continue;
                // The child's name starts after the leading character of the line and runs up to
                // the first space. The child's codespace ranges and mappings are merged, each into
                // the slot for the same byte length.
                if (ss.EndsWith(" usecmap", StringSegment.ComparisonType.Ordinal))
                {
                    string childCMapName = ss.Subsegment(1, ss.IndexOf(' ') - 1);
                    CMap child = Create(childCMapName, errors);
                    for (int i = 0; i < child.ByteRanges.Count; ++i)
                    {
                        if (i > ByteRanges.Count - 1) ByteRanges.Add(new List<ByteRange>());
                        foreach (var range in child.ByteRanges[i])
                        {
                            ByteRanges[i].Add(range);
                        }
                    }
                    for (int i = 0; i < child.CharMaps.Count; ++i)
                    {
                        if (i > CharMaps.Count - 1) CharMaps.Add(new Dictionary<int, int>());
                        foreach (var pair in child.CharMaps[i])
                        {
                            // Entries already set by cidchar lines above the usecmap line keep
                            // their value over the child's; cidchar lines below it overwrite the
                            // child's entries.
                            if (!CharMaps[i].ContainsKey(pair.Key)) CharMaps[i][pair.Key] = pair.Value;
                        }
                    }
                    for (int i = 0; i < child.RangeMaps.Count; ++i)
                    {
                        if (i > RangeMaps.Count - 1) RangeMaps.Add(new List<ValueRange>());
                        // Appended in any order, since the sort after parsing orders the merged
                        // list and reports overlaps between parent and child ranges.
                        RangeMaps[i].AddRange(child.RangeMaps[i]);
                    }
                }
                else if (ss.EndsWith("begincodespacerange", StringSegment.ComparisonType.Ordinal))
                {
                    while (enumerator.MoveNext())
                    {
                        line = enumerator.Current;
                        ss = line.Trim();
                        if (ss.Length == 0) continue;
                        if (ss.EndsWith("endcodespacerange", StringSegment.ComparisonType.Ordinal)) break;
                        // For a line such as "<8140> <9FFC>" these four positions bracket the two
                        // hex codes.
                        int start = ss.IndexOf('<', 0);
                        int lastBracket = ss.IndexOf('>', start);
                        int end = ss.IndexOf('<', lastBracket);
                        int finish = ss.IndexOf('>', end);
                        StringSegment startCodeRange = ss.Subsegment(start + 1, lastBracket - start - 1);
                        StringSegment finishCodeRange = ss.Subsegment(end + 1, finish - end - 1);
                        if (errors is not null)
                        {
                            if (startCodeRange.Length != finishCodeRange.Length)
                            {
                                errors.Add($@"CMap error. CMap ""{Name}"" in ""{cmapText}"" bad range ({startCodeRange},{finishCodeRange})");
                            }
                            else if (startCodeRange.Length <= 1 || (startCodeRange.Length & 1) != 0)
                            {
                                errors.Add($@"CMap error. CMap ""{Name}"" in ""{cmapText}"" bad range ({startCodeRange},{finishCodeRange})");
                            }
                        }
                        bool firstParsed = int.TryParse(startCodeRange, System.Globalization.NumberStyles.HexNumber, null, out int first);
                        bool lastParsed = int.TryParse(finishCodeRange, System.Globalization.NumberStyles.HexNumber, null, out int last);
                        if (errors is not null)
                        {
                            if (!firstParsed || !lastParsed)
                            {
                                errors.Add($@"CMap error. CMap ""{Name}"" in ""{cmapText}"" bad range ({startCodeRange},{finishCodeRange})");
                                continue;
                            }
                            else if (last < first)
                            {
                                errors.Add($@"CMap error. CMap ""{Name}"" in ""{cmapText}"" bad range ({startCodeRange},{finishCodeRange})");
                                continue;
                            }
                        }
                        // Hex digits are halved with rounding up: four digits give 2 bytes and
                        // three give 2 as well.
                        int len = (finishCodeRange.Length + 1) / 2;
                        if (errors is not null && len > 4)
                        {
                            errors.Add($@"CMap error. CMap ""{Name}"" unsupported len in ""{cmapText}"" range ({startCodeRange},{finishCodeRange})");
                        }
                        if (len > 10) throw new ArgumentOutOfRangeException($"Len error {len}");
                        while (ByteRanges.Count < len) ByteRanges.Add(new List<ByteRange>());
                        ByteRanges[len - 1].Add(new ByteRange(first, last, len));
                    }
                }
                else if (ss.EndsWith("begincidchar", StringSegment.ComparisonType.Ordinal))
                {
                    while (enumerator.MoveNext())
                    {
                        line = enumerator.Current;
                        ss = line.Trim();
                        if (ss.Length == 0) continue;
                        if (ss.EndsWith("endcidchar", StringSegment.ComparisonType.Ordinal)) break;
                        int start = ss.IndexOf('<', 0);
                        int lastBracket = ss.IndexOf('>', start);
                        StringSegment codeStr = ss.Subsegment(start + 1, lastBracket - start - 1);
                        // The CID is the decimal text after the closing bracket, so "<20> 1" maps
                        // code 0x20 to CID 1.
                        StringSegment cidStr = ss.Subsegment(lastBracket + 1);
                        bool codeParsed = int.TryParse(codeStr, System.Globalization.NumberStyles.HexNumber, null, out int code);
                        bool cidParsed = int.TryParse(cidStr, System.Globalization.NumberStyles.Integer, null, out int cid);
                        if (errors is not null)
                        {
                            if (!codeParsed || !cidParsed)
                            {
                                errors.Add($@"CMap error. CMap ""{Name}"" in ""{cmapText}"" bad char ""{ss}""");
                                continue;
                            }
                        }
                        // Byte length comes from the code's hex digit count; two digits put the
                        // entry in slot 0.
                        int len = codeStr.Length / 2;
                        if (errors is not null && len > 4)
                        {
                            errors.Add($@"CMap error. CMap ""{Name}"" unsupported len in ""{cmapText}"" char ""{ss}""");
                        }
                        if (len > 10) throw new ArgumentOutOfRangeException($"Len error {len}");
                        while (CharMaps.Count < len) CharMaps.Add(new Dictionary<int, int>());
                        CharMaps[len - 1][code] = cid;
                    }
                }
                else if (ss.EndsWith("begincidrange", StringSegment.ComparisonType.Ordinal))
                {
                    while (enumerator.MoveNext())
                    {
                        line = enumerator.Current;
                        ss = line.Trim();
                        if (ss.Length == 0) continue;
                        if (ss.EndsWith("endcidrange", StringSegment.ComparisonType.Ordinal)) break;
                        int start = ss.IndexOf('<', 0);
                        int end = ss.IndexOf('>', start);
                        int start2 = ss.IndexOf('<', end);
                        int end2 = ss.IndexOf('>', start2);
                        StringSegment startStr = ss.Subsegment(start + 1, end - start - 1);
                        StringSegment endStr = ss.Subsegment(start2 + 1, end2 - start2 - 1);
                        // For "<8140> <817E> 633" this is "633", with First 0x8140 and Last
                        // 0x817E.
                        StringSegment cidStr = ss.Subsegment(end2 + 1);
                        bool firstParsed = int.TryParse(startStr, System.Globalization.NumberStyles.HexNumber, null, out int first);
                        bool lastParsed = int.TryParse(endStr, System.Globalization.NumberStyles.HexNumber, null, out int last);
                        bool cidParsed = int.TryParse(cidStr, System.Globalization.NumberStyles.Integer, null, out int value);
                        if (errors is not null)
                        {
                            if (!firstParsed || !lastParsed || !cidParsed)
                            {
                                errors.Add($@"CMap error. CMap ""{Name}"" in ""{cmapText}"" bad range ""{ss}""");
                                continue;
                            }
                        }
                        // The length is taken from the start code only; a mismatched end code is
                        // reported but the entry is still stored.
                        int len = startStr.Length / 2;
                        if (errors is not null && len > 4)
                        {
                            errors.Add($@"CMap error. CMap ""{Name}"" unsupported len in ""{cmapText}"" range ""{ss}""");
                        }
                        if (errors is not null && startStr.Length != endStr.Length)
                        {
                            errors.Add($@"CMap error. CMap ""{Name}"" in ""{cmapText}"" bad range ""{ss}""");
                        }
                        if (len > 10) throw new ArgumentOutOfRangeException($"Len error {len}");
                        while (RangeMaps.Count < len) RangeMaps.Add(new List<ValueRange>());
                        RangeMaps[len - 1].Add(new ValueRange(first, last, value));
                    }
                }
            }
            foreach (var ranges in RangeMaps)
            {
                // Sorting by First lets MapToCID find the candidate range for a code by binary
                // search.
                ranges.Sort((a, b) => { return a.First - b.First; });
                if (errors is not null)
                {
                    for (int i = 0; i < ranges.Count - 1; ++i)
                    {
                        int last = ranges[i].Last, nextFirst = ranges[i + 1].First;
                        // Overlaps are only reported and stay in the list; lookup then picks the
                        // range with the largest First not above the code.
                        if (last >= nextFirst)
                        {
                            errors.Add($@"CMap error. CMap ""{Name}"" in ""{cmapText}"" range overlaps ""{last}"" ""{nextFirst}""");
                        }
                    }
                }
            }
        }
        public static CMap Create(FontObject font, List<string> errors)
        {
            // The Encoding entry is either a name of a predefined CMap or a reference to a stream
            // holding CMap text.
            Atom encoding = Atom.GetItem(font.Atom, "Encoding");
            NameAtom cmapName = font.Resolve(encoding) as NameAtom;
            if (cmapName != null)
            {
                return Create(cmapName.Text, errors);
            }
            StreamObject cmapStream = (StreamObject)font.ResolveObj(encoding);
            // The first call with no buffer gives the decompressed size, and the second fills an
            // array of that size.
            byte[] cmapBytes = new byte[cmapStream.CopyDecompressedData(null, 0, int.MaxValue)];
            cmapStream.CopyDecompressedData(cmapBytes, 0, int.MaxValue);
            // Stream CMaps get an empty name and are not cached, so each call parses the stream
            // again.
            return new CMap(string.Empty, Encoding.ASCII.GetString(cmapBytes), errors);
        }
        /// <summary>
        /// Looks up the cache under the lock but parses outside it, so two threads can both build
        /// the same CMap; the one stored last is kept. Errors are collected only by the call that
        /// builds it, and later cache hits add none.
        /// </summary>
        public static CMap Create(string name, List<string> errors)
        {
            CMap cmap = null;
            lock (_cache)
            {
               _cache.TryGetValue(name, out cmap);
               if (cmap != null) return cmap;
            }
            byte[] cmapBytes = XSettings.GetEmbeddedFile(name, ".cmap");
            // A name with no matching embedded file throws instead of returning null.
            if (cmapBytes == null) throw new Exception($@"Unable to find CMap ""{name}.cmap""");
            cmap = new CMap(name, Encoding.ASCII.GetString(cmapBytes), errors);
            lock (_cache)
            {
                _cache[name] = cmap;
            }
            return cmap;
        }
        public override string ToString()
        {
            // Gives the name followed by every codespace range, shortest byte length first.
            StringBuilder sb = new StringBuilder(Name);
            foreach (var ranges in ByteRanges)
            {
                foreach (var range in ranges)
                {
                    sb.Append(' ');
                    sb.Append(range.ToString());
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// Reads codes from text by growing a candidate one byte at a time until it falls in a
        /// codespace range of that length, adding each code to chars and, when widths is not null,
        /// its byte count to widths. Only the last warning is returned, or null when there were
        /// none.
        /// </summary>
        public string Decode(byte[] text, List<int> chars, List<int> widths)
        {
            string warning = null;
            for (int i = 0; i < text.Length; ++i)
            {
                int code = 0;
                int bytes = 0;
                // With one-byte range 00 to 80 and two-byte range 8140 to 9FFC, byte 0x41 matches
                // at j 0, while bytes 0x81 0x40 miss at j 0 and give code 0x8140 at j 1.
                for (int j = 0; j < ByteRanges.Count; ++j)
                {
                    int k = i + j;
                    // When the string ends in mid-code, no code is added for this position and the
                    // outer loop retries from the next byte.
                    if (k >= text.Length)
                    {
                        warning = $@"CMap error. CMap ""{Name}"" character code=0x{code:X} at end of an insufficiently long string";
                        break;
                    }
                    // Bytes are combined big-endian, so 0x81 then 0x40 become 0x8140.
                    code = (code << 8) | text[k];
                    ++bytes;
                    bool foundMatch = false;
                    var range = ByteRanges[j];
                    for (int r = 0; r < range.Count; ++r)
                    {
                        var byteRange = range[r];
                        foundMatch = byteRange.Contains(code);
                        if (foundMatch) break;
                    }
                    // A code that fits no range even at the longest length is still emitted with
                    // all those bytes, with a warning.
                    if (!foundMatch && j == ByteRanges.Count - 1)
                    {
                        warning = $@"CMap error. CMap ""{Name}"" character code=0x{code:X} not found";
                        foundMatch = true;
                    }
                    if (foundMatch)
                    {
                        chars.Add(code);
                        // Skips the extra bytes this code used; the loop's own increment moves
                        // past the first.
                        i += j;
                        if (widths == null) break;
                        widths.Add(bytes);
                        break;
                    }
                }
            }
            return warning;
        }
        /// <summary>
        /// Maps a code of the given byte length to a CID, looking first at single-code entries and
        /// then at ranges, and returns 0 when neither holds the code.
        /// </summary>
        public int MapToCID(int code, int bytes)
        {
            if (bytes < 1) throw new ArgumentException("Bytes too small");
            if (bytes <= CharMaps.Count && CharMaps[bytes - 1].TryGetValue(code, out int cid)) return cid;
            if (bytes <= RangeMaps.Count)
            {
                var ranges = RangeMaps[bytes - 1];
                int index = Utilities.BinarySearch(ranges, new ValueRange(code, code, 0), (a, b) => { return a.First - b.First; });
                // A negative result is the complement of the insertion point; the range that can
                // hold the code is the one before it.
                if (index < 0) index = ~index - 1;
                if (index < 0 || index >= ranges.Count) return 0;
                var range = ranges[index];
                if (!range.Contains(code)) return 0;
                // For range 8140 to 817E with Value 633, code 0x8145 gives 633 + 5 = 638.
                return range.Value + code - range.First;
            }
            // Also reached when the CMap has no range table for this byte length.
            return 0;
        }
    }
}
