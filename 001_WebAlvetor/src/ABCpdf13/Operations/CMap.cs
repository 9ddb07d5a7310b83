/*
 * Parses PDF CMap text into three tables, each indexed by code length in bytes minus one:
 * codespace byte ranges, single code-to-CID entries and code-range-to-CID entries. A "usecmap"
 * line loads another named CMap through Create and merges its tables into this one. Create takes
 * either a font's Encoding entry or a name; named maps come from embedded resources and are cached
 * in a shared dictionary. Decode splits a byte string into codes using the codespace ranges, and
 * MapToCID then turns each code and its byte length into a CID. MapToCID's binary search relies on
 * the range lists being sorted by start, which happens at the end of parsing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
#pragma warning disable CS0169, CS1591
namespace WebAlvetor.ABCpdf13.Operations {
	internal class CMap {
		public readonly string Name;
		/// <summary>
		/// Index n-1 holds the ranges for n-byte codes; lengths with no ranges of their own are
		/// empty lists, so Count is the longest code length seen.
		/// </summary>
		public readonly List<List<ByteRange>> ByteRanges = new List<List<ByteRange>>();
		private CMap(string name, string text, List<string> errors) {
			Name = name;
			StringSegment text1 = new StringSegment(text);
			StringTokenizer tokenizer = text1.Split('\r', '\n');
			IEnumerator<StringSegment> lines = tokenizer.GetEnumerator();
			while (lines.MoveNext()) {
				StringSegment text2 = lines.Current;
				StringSegment tt = text2.Trim();
				if (tt.Length == 0) continue;
				
				if (tt.EndsWith("usecmap", StringSegment.ComparisonType.Ordinal)) {
					// The name starts after the first character and ends at the first space, so
					// "/Foo usecmap" yields "Foo". Byte and range entries from the source are
					// appended, but a char entry is copied only when this map has no entry for
					// that code.
					CMap source = Create((string)tt.Subsegment(1,tt.IndexOf(' ')-1), errors);
					for (int a = 0; a < source.ByteRanges.Count; a++) {
						if (a > ByteRanges.Count-1) ByteRanges.Add(new List<ByteRange>());
						foreach (ByteRange byteRange in source.ByteRanges[a]) ByteRanges[a].Add(byteRange);
					}
					for (int a = 0; a < source.CharMaps.Count; a++) {
						// CharMaps and RangeMaps are declared further down, but field initializers
						// run before the constructor body, so they already exist here.
						if (a > CharMaps.Count-1) CharMaps.Add(new Dictionary<int,int>());
						foreach (KeyValuePair<int,int> pair in source.CharMaps[a]) if (!CharMaps[a].ContainsKey(pair.Key)) CharMaps[a][pair.Key] = pair.Value;
					}
					for (int a = 0; a < source.RangeMaps.Count; a++) {
						if (a > RangeMaps.Count-1) RangeMaps.Add(new List<ValueRange>());
						RangeMaps[a].AddRange(source.RangeMaps[a]);
					}
				}
				else if (tt.EndsWith("begincodespacerange", StringSegment.ComparisonType.Ordinal)) {
					while (lines.MoveNext()) {
						StringSegment t2 = lines.Current;
						tt = t2.Trim();
						if (tt.Length == 0) continue;
						if (tt.EndsWith("endcodespacerange", StringSegment.ComparisonType.Ordinal)) break;
						
						// Each line is expected to hold two hex tokens, such as "<00> <80>"; the
						// second search starts from the first '>' so it finds the second '<'.
						int h0 = tt.IndexOf('<', 0);
						int h1 = tt.IndexOf('>', h0);
						int h2 = tt.IndexOf('<', h1);
						int h3 = tt.IndexOf('>', h2);
						StringSegment t0 = tt.Subsegment(h0+1, h1-h0-1);
						StringSegment t1 = tt.Subsegment(h2+1, h3-h2-1);
						if (errors!=null) {
							if (t0.Length != t1.Length) errors.Add($"CMap {name}, {text} {t0} {t1}, hex string lengths differ");
							else if (t0.Length <= 1 || t0.Length % 2 != 0) errors.Add($"CMap {name}, {text} {t0} {t1}, source hex string must have an even length");
						}
						// The validation below runs only when an errors list is passed.
						bool p0 = int.TryParse((string)t0, NumberStyles.HexNumber, null, out int i0);
						bool p1 = int.TryParse((string)t1, NumberStyles.HexNumber, null, out int i1);
						if (errors!=null) {
							if (!p0 || !p1) {
								errors.Add($"CMap {name}, {text} {t0} {t1}, bad numbers");
								continue;
							}
							if (i1 < i0) {
								errors.Add($"CMap {name}, {text} {t0} {t1}, end wrong way round");
								continue;
							}
						}
						
						// The code length comes from the end token's digit count, so "<0000>
						// <FFFF>" gives n = 2 and is stored in ByteRanges[1].
						int n = t1.Length / 2;
						if (errors != null && n > 4) errors.Add($"CMap {name}, {text} {t0} {t1}, CMap codes longer than 4 bytes unlikely");
						// Lengths above 10 throw whether or not errors are being collected;
						// lengths of zero are skipped.
						if (n > 10) throw new ArgumentOutOfRangeException($"Value of {n} range is unreasonable");
						if (n < 1) continue;
						//Add bytes
						while (ByteRanges.Count < n) ByteRanges.Add(new List<ByteRange>());
						ByteRanges[n - 1].Add(new ByteRange(i0, i1, n));
					}
				}
				else if (tt.EndsWith("begincidchar", StringSegment.ComparisonType.Ordinal)) {
					while (lines.MoveNext()) {
						StringSegment t2 = lines.Current;
						tt = t2.Trim();
						if (tt.Length == 0) continue;
						if (tt.EndsWith("endcidchar", StringSegment.ComparisonType.Ordinal)) break;
						
						int h0 = tt.IndexOf('<', 0);
						int h1 = tt.IndexOf('>', h0);
						StringSegment t0 = tt.Subsegment(h0+1, h1-h0-1);
						// The CID is the decimal text after the hex code, so "<20> 1" maps code
						// 0x20 in CharMaps[0] to CID 1. NumberStyles.Integer accepts the leading
						// space.
						StringSegment t1 = (StringSegment)tt.Subsegment(h1+1);
						bool p0 = int.TryParse((string)t0, NumberStyles.HexNumber, null, out int i0);
						bool p1 = int.TryParse((string)t1, NumberStyles.Integer, null, out int i1);
						if (errors != null && (!p0 || !p1)) {
								errors.Add($"CMap {name}, {text} {tt} bad numbers");
								continue;
						}
						int n = t0.Length / 2;
						if (errors != null && n > 4) errors.Add($"CMap {name}, {text} {tt} CMap codes longer than 4 bytes unlikely");
						if (n > 10) throw new ArgumentOutOfRangeException($"Value of {n} range is unreasonable");
						if (n < 1) continue;
						//Add chars
						while (CharMaps.Count < n) CharMaps.Add(new Dictionary<int,int>());
						// A repeated code keeps the last value given.
						CharMaps[n-1][i0] = i1;
					}
				}
				else if (tt.EndsWith("begincidrange", StringSegment.ComparisonType.Ordinal)) {
					while (lines.MoveNext()) {
						StringSegment t2 = lines.Current;
						tt = t2.Trim();
						if (tt.Length == 0) continue;
						if (tt.EndsWith("endcidrange", StringSegment.ComparisonType.Ordinal)) break;
						
						int h0 = tt.IndexOf('<', 0);
						int h1 = tt.IndexOf('>', h0);
						int h2 = tt.IndexOf('<', h1);
						int h3 = tt.IndexOf('>', h2);
						StringSegment t0 = tt.Subsegment(h0+1, h1-h0-1);
						StringSegment t1 = tt.Subsegment(h2+1, h3-h2-1);
						StringSegment t2a = tt.Subsegment(h3+1);
						bool p0 = int.TryParse((string)t0, NumberStyles.HexNumber, null, out int i0);
						bool p1 = int.TryParse((string)t1, NumberStyles.HexNumber, null, out int i1);
						// "<0020> <007E> 1" becomes ValueRange(0x20, 0x7E, 1) in RangeMaps[1]; the
						// length comes from the start token.
						bool p2 = int.TryParse((string)t2a, NumberStyles.Integer, null, out int v0);
						if (errors!=null && (!p0 || !p1 || !p2)) {
								errors.Add($"CMap {name}, {text} {tt} bad numbers");
								continue;
						}
						int n = t0.Length / 2;
						if (errors != null && n > 4) errors.Add($"CMap {name}, {text} {tt} CMap codes longer than 4 bytes unlikely");
						if (errors != null && t0.Length != t1.Length) errors.Add($"CMap {name}, {text} {tt} digit pairs differ in length");
						if (n > 10) throw new ArgumentOutOfRangeException($"Value of {n} range is unreasonable");
						if (n < 1) continue;
						//Add ranges
						while (RangeMaps.Count < n) RangeMaps.Add(new List<ValueRange>());
						RangeMaps[n - 1].Add(new ValueRange(i0, i1, v0));
					}
				}
			}
			foreach (List<ValueRange> ranges in RangeMaps) {
				// Ranges are sorted by First so MapToCID can binary search them. The overlap check
				// then compares each range's Last with the next range's First.
				ranges.Sort((a, b) => a.First.CompareTo(b.First));
				if (errors != null) {
					//Check mapping
					for (int a = 0; a < ranges.Count-1; a++) {
						var low = ranges[a].Last;
						var high = ranges[a+1].First;
						if (low >= high) errors.Add($"CMap {name}, {text}, overlapping ranges {low} to {high}, proceeding regardless");
					}
				}
			}
		}
		/// <summary>
		/// Shared by all threads and guarded by locks. Two threads missing on the same name may
		/// both parse it, and the later store replaces the earlier.
		/// </summary>
		static Dictionary<string,CMap> _cmaps = new Dictionary<string,CMap>();

		public static CMap Create(FontObject font, List<string> errors) {
			Atom target = Atom.GetItem(font.Atom, Names.ENCODING);
			// A name entry goes through the cache. An embedded stream is parsed on every call,
			// with an empty name, and is not cached.
			if (font.Resolve(target) is NameAtom nameAtom) return Create(nameAtom.Text, errors);
			StreamObject stream = (StreamObject)font.ResolveObj(target);
			// The first call, with no buffer, supplies the array size; the second call fills the
			// array.
			byte[] bytes = new byte[stream.CopyDecompressedData(null, 0, int.MaxValue)];
			stream.CopyDecompressedData(bytes, 0, int.MaxValue);
			return new CMap(string.Empty, Encoding.ASCII.GetString(bytes), errors);
		}
		public static CMap Create(string name, List<string> errors) {
			CMap cmap = null;
			lock (_cmaps) _cmaps.TryGetValue(name, out cmap);
			if (cmap != null) return cmap;
			byte[] bytes = XSettings.GetEmbeddedFile(name, ".cmap");
			if (bytes == null) throw new Exception($"CMap {name}.cmap missing");
			cmap = new CMap(name, Encoding.ASCII.GetString(bytes), errors); 
			lock (_cmaps) _cmaps[name] = cmap;
			return cmap;
		}

		public override string ToString() {
			StringBuilder text = new StringBuilder(Name);
			foreach (List<ByteRange> ranges in ByteRanges) foreach (ByteRange r in ranges) { text.Append(' '); text.Append(r.ToString()); }
			return text.ToString();
		}

		/// <summary>
		/// At each position bytes are added to the code one at a time, and after k bytes the code
		/// is checked against the k-byte ranges, so the shortest match wins. For example, with
		/// &lt;00&gt;-&lt;80&gt; as one-byte and &lt;8140&gt;-&lt;9FFC&gt; as two-byte ranges,
		/// bytes 41 81 40 give codes 0x41 (width 1) and 0x8140 (width 2). Only the last error is
		/// returned, or null if there was none.
		/// </summary>
		public string Decode(byte[] text, List<int> chars, List<int> widths) {
			string error = null;
			//Iterate through the array
			for (int a0 = 0; a0 < text.Length; a0++) {
				int code = 0;
				int n = 0;
				for (int a1 = 0; a1 < ByteRanges.Count; a1++) {
					int a2 = a0 + a1;
					// At the end of the input the partial code is dropped and the outer loop moves
					// on by one byte.
					if (a2 >= text.Length) {
						error = $"CMap {Name}, text of {code:X} truncated";
						break;
					}
					code = (code << 8) | text[a2];
					n++;
					bool matched = false;
					List<ByteRange> r0s = ByteRanges[a1];
					for (int r0 = 0; r0 < r0s.Count; r0++) {
						ByteRange r0i = r0s[r0];
						matched = r0i.Contains(code);
						if (matched) break;
					} 
					// If no length matches, the code built from the longest length is accepted
					// anyway and an error is noted.
					if (!matched && a1 == ByteRanges.Count - 1) {
						error = $"CMap {Name}, no range contains 0x{code:X}, may lead to incorrect positions or fonts";
						matched = true;
					}
					if (matched) {
						chars.Add(code);
						// Skips the extra bytes this code used; the loop's increment then steps
						// past its last byte.
						a0 += a1;
						if (widths == null) break;
						widths.Add(n);
						break;
					}
				}
			}
			return error;
		}
	
		public readonly List<Dictionary<int,int>> CharMaps = new List<Dictionary<int, int>>();
		public readonly List<List<ValueRange>> RangeMaps = new List<List<ValueRange>>();

		/// <summary>
		/// Single-code entries are tried before ranges, and 0 is returned when neither maps the
		/// code.
		/// </summary>
		public int MapToCID(int code, int bytes) {
			if (bytes < 1) throw new ArgumentException("bytes cannot be less than 1");
			if (bytes <= CharMaps.Count) {
				if (CharMaps[bytes - 1].TryGetValue(code, out int cid)) return cid;
			}
			if (bytes <= RangeMaps.Count) {
				List<ValueRange> ranges = RangeMaps[bytes - 1];
				int index = Utilities.BinarySearch(ranges, new ValueRange(code, code, 0), (a,b) => a.First.CompareTo(b.First));
				// A negative result is taken as the complement of the insertion point, so ~index-1
				// is the last range starting below code. For ranges starting at 0x20 and 0x100,
				// code 0x50 gives index 0. With range <20>-<7E> valued 1, that returns 1 + 0x50 -
				// 0x20 = 49.
				if (index < 0) index = ~index - 1;
				if (index >= 0 && index < ranges.Count) {
					ValueRange r = ranges[index];
					if (!r.Contains(code)) return 0;
					return r.Value + code - r.First;
				}
			}
			return 0;
		}
		/// <summary>
		/// A codespace range of codes that are Bytes long, inclusive at both ends.
		/// </summary>
		public struct ByteRange {
			public readonly int First, Last, Bytes;
			public ByteRange(int first, int last, int bytes) {
				First = first;
				Last = last;
				Bytes = bytes;
			}
			public bool Contains(int v) {
				return (v < First) ? false : !(v > Last);
			}
			public override string ToString() {
				// Pads to two hex digits per byte, so with Bytes 2 First 0x20 prints as "<0020>".
				string format = $"X{Bytes * 2}";
				return $"<{First.ToString(format)}> <{Last.ToString(format)}>";
			}
		}
		/// <summary>
		/// Maps the inclusive code range First..Last to consecutive CIDs, with Value being the CID
		/// of First.
		/// </summary>
		public struct ValueRange {
			public readonly int First, Last, Value;
			public ValueRange(int first, int last, int value) {
				First = first;
				Last = last;
				Value = value;
			}
			public bool Contains(int v) {
				return (v < First) ? false : !(v > Last);
			}
			public override string ToString() {
				return $"<{First.ToString("X")}> <{Last.ToString("X")}> {Value}";
				}
		}
	}
}
