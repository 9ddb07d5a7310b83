/*
 * Parses CMap text into tables of code ranges grouped by code length in bytes, then uses them to
 * split a byte string into character codes. Named CMaps come from embedded files through
 * Create(string) and are cached by name in a shared static dictionary. A font entry that is a
 * stream instead is decompressed and parsed without caching. Decode walks the bytes greedily,
 * trying one-byte codes first and longer ones after, against Ranges.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Operations
{
    internal class CMap
    {
        public readonly string Name;
        /// <summary>
        /// Ranges[n] holds the ranges whose codes are n + 1 bytes long; a list can be empty when
        /// only longer codes are defined, because lists are added up to the longest length seen.
        /// </summary>
        public readonly List<List<Range>> Ranges = new List<List<Range>>();

        /// <summary>
        /// Reads the text line by line, ignoring blank lines; errors, when not null, collects
        /// diagnostics while parsing still goes on.
        /// </summary>
        private CMap(string name, string data, List<string> errors) {
            Name = name;

            var data1 = new StringSegment(data);
            IEnumerator<StringSegment> lines = data1.Split('\r', '\n').GetEnumerator();
            while (lines.MoveNext()) {
                var token = lines.Current;
                StringSegment line = token.Trim();
                if (line.Length == 0) continue;

                // A line ending in this marker pulls in another CMap: the name runs from the
                // second character to the first space, and that map's ranges are appended length
                // by length to this map's lists.
                if (line.EndsWith(am.bkj(1513023197), StringSegment.ComparisonType.Ordinal)) {
                    var name1 = (string)line.Subsegment(1, line.IndexOf(' ') - 1);
                    var cmap = CMap.Create(name1, errors);
                    for (int i = 0; i < cmap.Ranges.Count; i++) {
                        if (i > this.Ranges.Count - 1) this.Ranges.Add(new List<Range>());
                        foreach (var range in cmap.Ranges[i])
                            this.Ranges[i].Add(range);
                    }
                }
                else if (line.EndsWith(am.bkj(1513023151), StringSegment.ComparisonType.Ordinal)) {
                    // Inside a range block, each non-blank line up to the closing marker gives a
                    // start and a stop code as its first two <...> hex groups.
                    while (lines.MoveNext()) {
                        var line1 = lines.Current;
                        line = line1.Trim();
                        if (line.Length == 0) continue;
                        if (line.EndsWith(am.bkj(1513023157), StringSegment.ComparisonType.Ordinal)) break;

                        int r0in = line.IndexOf('<', 0); int r0out = line.IndexOf('>', r0in);
                        int r1in = line.IndexOf('<', r0out); int r1out = line.IndexOf('>', r1in);

                        StringSegment start = line.Subsegment(r0in + 1, r0out - r0in - 1);
                        StringSegment stop = line.Subsegment(r1in + 1, r1out - r1in - 1);
                        if (errors != null) {
                            if (start.Length != stop.Length) errors.Add(am.bkj(1513023133) + name + am.bkj(1513023081) + data + am.bkj(1513023097) + start + am.bkj(1513023044) + stop + am.bkj(1513023062));
                            else if (start.Length <= 1 || (start.Length % 2) != 0) errors.Add(am.bkj(1513023133) + name + am.bkj(1513023081) + data + am.bkj(1513023097) + start + am.bkj(1513023044) + stop + am.bkj(1513023030));
                        }

                        // Int32.Parse throws on text that is not hexadecimal, which ends the whole
                        // parse.
                        int first = Int32.Parse((string)start, NumberStyles.HexNumber);
                        int last = Int32.Parse((string)stop, NumberStyles.HexNumber);
                        // With an error list, an inverted range is reported and left out; with no
                        // list, it is stored as read.
                        if (errors != null && last < first) errors.Add(am.bkj(1513023133) + name + am.bkj(1513023081) + data + am.bkj(1513023097) + start + am.bkj(1513023044) + stop + am.bkj(1513023471));
                        else {
                            // Code length comes from the stop code's hex digits, rounded up to
                            // whole bytes: <0000> <FFFF> has four digits, so the length is 2 and
                            // the range goes into Ranges[1].
                            int length = (stop.Length + 1) / 2;
                            if (errors != null && length > 4) errors.Add(am.bkj(1513023133) + name + am.bkj(1513023434) + data + am.bkj(1513023097) + start + am.bkj(1513023044) + stop + am.bkj(1513023431));
                            while (Ranges.Count < length) Ranges.Add(new List<Range>());
                            Ranges[length - 1].Add(new Range(first, last, length));
                        }
                    }
                }
            }
        }

        public struct Range
        {
            public readonly int First;
            public readonly int Last;
            public readonly int Bytes;
            public Range(int first, int last, int bytes)
            {
                First = first;
                Last = last;
                Bytes = bytes;
            }
            public bool Contains(int v)
            {
                return (v >= First && v <= Last);
            }
            public override string ToString()
            {
                string fmt = am.bkj(1512994397) + (Bytes * 2);
                return am.bkj(1513023183) + First.ToString(fmt) + am.bkj(1513023175) + Last.ToString(fmt) + am.bkj(1512985274);
            }
        }

        static Dictionary<string, CMap> _cmaps = new Dictionary<string, CMap>();



        /// <summary>
        /// Looks up an entry of the font's atom; if it resolves to a name the named CMap is used,
        /// otherwise the value is taken as a stream whose decompressed bytes are parsed as ASCII
        /// under an empty name.
        /// </summary>
        public static CMap Create(FontObject font, List<string> errors) {
            Atom val = font.Resolve(Atom.GetItem(font.Atom, am.bkj(1512964595)));
            string name = Atom.GetName(val);
            if (name != null) return Create(name, errors);

            StreamObject stream = (StreamObject)font.ResolveObj(val);
            // The first call, made with no buffer, supplies the size used to allocate the buffer
            // that the second call fills.
            byte[] data = new byte[stream.CopyDecompressedData(null, 0, Int32.MaxValue)];
            stream.CopyDecompressedData(data, 0, Int32.MaxValue);
            return new CMap(String.Empty, Encoding.ASCII.GetString(data), errors);
        }

        public static CMap Create(string name, List<string> errors) {
            CMap cmap = null;
            // The dictionary is locked only for the lookup and the store, not while parsing, so
            // two threads asking for the same name may each build it and the later store wins.
            lock (_cmaps) _cmaps.TryGetValue(name, out cmap);
            if (cmap != null) return cmap;

            var data = XSettings.GetEmbeddedFile(name, am.bkj(1512991710));
            // A missing embedded file raises an exception rather than adding an entry to the error
            // list.
            if (data == null) throw new Exception(am.bkj(1513023422) + name + am.bkj(1513023388));
            cmap = new CMap(name, Encoding.ASCII.GetString(data), errors);

            lock (_cmaps) _cmaps[name] = cmap;
            return cmap;
        }

        public override string ToString()
        {
            var s = new StringBuilder(Name);
            foreach (var list in Ranges) {
                foreach (var range in list) {
                    s.Append(' ');
                    s.Append(range.ToString());
                }
            }
            return s.ToString();
        }

        // returns an error string, or null
        public string Decode(byte[] text, List<int> chars) {
            string error = null;
            // Each start position i builds a big-endian value one byte at a time, checking
            // Ranges[length] after adding the byte at i + length. Example: with no one-byte ranges
            // and a two-byte range 0000-FFFF, bytes 01 41 give 0x01 (no match), then 0x0141
            // (match), which is added while i skips past both bytes.
            for (int i = 0; i < text.Length; i++) {
                int val = 0;
                // With no ranges at all, nothing is added and null is returned.
                for (int length = 0; length < Ranges.Count; length++) {
                    int end = i + length;
                    // Running out of bytes records an error and drops this position without adding
                    // a code; the outer loop then retries from the next byte.
                    if (end >= text.Length) {
                        error = am.bkj(1513023133) + Name + am.bkj(1513023381) + val.ToString(am.bkj(1512994397)) + am.bkj(1513023351);
                        break;
                    }
                    val = (val << 8) + text[end];
                    bool found = false;
                    var list = Ranges[length];
                    for (int j = 0; j < list.Count; j++) {
                        var range = list[j];
                        found = range.Contains(val);
                        if (found) break;
                    }
                    // At the longest length an unmatched value is still emitted, consuming
                    // Ranges.Count bytes, and the error is kept; only the last error is returned.
                    if (!found && length == Ranges.Count - 1) {
                        error = am.bkj(1513023133) + Name + am.bkj(1513023324) + val.ToString(am.bkj(1512994397)) + am.bkj(1513023276);
                        found = true; // still add the good chars
                    }
                    if (found) {
                        chars.Add(val);
                        i += length;
                        break;
                    }
                }
            }
            return error;
        }
    }

}
