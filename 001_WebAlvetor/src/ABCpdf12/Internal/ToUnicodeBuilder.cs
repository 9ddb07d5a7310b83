using System;
using System.Collections.Generic;
using System.Text;

namespace WebAlvetor.ABCpdf12.Internal {
	internal sealed class ToUnicodeBuilder {

		private sealed class CharRange {
			public char SrcBegin, DstBegin;
			public int Count;
			private CharRange() { }
			public CharRange(char srcBegin, char dstBegin)
				: this(srcBegin, dstBegin, 1) {
			}
			public CharRange(char srcBegin, char dstBegin, int count) {
				SrcBegin = srcBegin;
				DstBegin = dstBegin;
				Count = count;
			}
		}

		public ToUnicodeBuilder() {
		}

		/// <summary>
		/// Builds a ToUnicode CMap for the characters in text; runs of consecutive source chars
		/// mapping to consecutive targets become bfrange entries and everything else becomes bfchar
		/// entries.
		/// </summary>
		public static StringBuilder MakeToUnicode(string text, IDictionary<char, char> usedChars, IDictionary<char, string> usedLargeChars, bool fontHasExactlyOneByteCharCollections) {
			StringBuilder s;

			// first create a list of chars used (actual text)
			List<char> actualCharList = new List<char>(new HashSet<char>(text));
			if (actualCharList.Count == 0) {
				actualCharList.Add('\0'); //	always include char zero, else crop to size causes an infinite loop within viewers
			} else {
				// Sorting is required: range detection only compares each char with the end of the
				// last range.
				actualCharList.Sort();
			}

			// now find out the range of chars to map and have a list of all the chars that need to map other than directly
			List<char> otherCharList = new List<char>();
			List<CharRange> ranges = new List<CharRange>();
			foreach (char srcChar in actualCharList) {
				// Sorted order means every later char is also above 0xff, so stopping here drops
				// all of them.
				if (fontHasExactlyOneByteCharCollections && srcChar > 0xff) {
					//	we can easily assert that strings called from the viewer are not going to map above 0xff (255 in base 10)
					//	mapping above this limit, may cause the PDF viewer to fall over! (because of all the i++ loops they are doing)
					break;
				}

				char dstChar = ' ';
				if (usedLargeChars.ContainsKey(srcChar)) {
					otherCharList.Add(srcChar);
				} else {
					// A char missing from usedChars leaves dstChar as '\0' because TryGetValue
					// sets the out value to default on failure.
					usedChars.TryGetValue(srcChar, out dstChar);
					var srcRange = ranges.Count > 0 ? ranges[ranges.Count - 1] : null;
					if (srcRange != null && srcRange.SrcBegin + srcRange.Count == srcChar && srcRange.DstBegin + srcRange.Count == dstChar) {
						// source and destination char are adjacent to an existing range
						srcRange.Count++;
					} else if (srcRange != null && srcRange.Count == 1) {
						// previous char range consists of a single character, therefore the
						// previous range char is probably directly mapped
						otherCharList.Add(srcRange.SrcBegin);
						srcRange.SrcBegin = srcChar;
						srcRange.DstBegin = dstChar;
					} else {
						ranges.Add(new CharRange(srcChar, dstChar));
					}
				}
			}

			{
				var srcRange = ranges.Count > 0 ? ranges[ranges.Count - 1] : null;
				if (srcRange != null && srcRange.Count == 1) {
					otherCharList.Add(srcRange.SrcBegin); // add to OTHER list, since this is a range of 1
					ranges.RemoveAt(ranges.Count - 1); // remove from RANGES list
				}
			}

			// work through ranges and do the 256 split
			for (var n = 0; n < ranges.Count; n++) {
				var r = ranges[n];
				var usRangeLastChar = r.SrcBegin;
				var nRangeLastChar = r.SrcBegin + r.Count - 1;

				// A bfrange may not cross a 256 boundary. Example: SrcBegin 0x00FE, Count 4 gives
				// overlapChars 2, so 0xFE-0xFF and 0x100-0x101.
				if (usRangeLastChar >> 8 != nRangeLastChar >> 8) {
					// we have to split the range on the 256 boundary of the dest char
					var overlapChars = 255 - (r.SrcBegin & 255) + 1;
					var r1 = new CharRange(r.SrcBegin, r.DstBegin, overlapChars);
					var r2 = new CharRange((char)(r.SrcBegin + overlapChars), (char)(r.DstBegin + overlapChars), r.Count - overlapChars);

					// if either range is only one character, then move it to the 'other' list instead
					if (r1.Count == 1) otherCharList.Add(r1.SrcBegin);
					if (r2.Count == 1) otherCharList.Add(r2.SrcBegin);

					// if both are only one character, remove current range ie replace with just the other chars
					// if one is only one character, overwrite range with the non-single-character new range instead
					// else actually split range, and put second range in after current range
					if (r1.Count == 1 && r2.Count == 1) ranges.RemoveAt(n--);
					else if (r1.Count == 1 || r2.Count == 1) ranges[n--] = r1.Count != 1 ? r1 : r2;
					else {
						ranges[n] = r1;
						ranges.Insert(n + 1, r2);
					}
				}
			}

			// sort the otherCharArray, now we are done splitting
			otherCharList.Sort();

			// begin generating the ToUnicode CMap Program
			s = new StringBuilder("/CIDInit /ProcSet findresource begin\r\n"
												 + "12 dict begin\r\n"
												 + "begincmap\r\n"
												 + "/CIDSystemInfo << /Registry (Adobe) /Ordering (CMap) /Supplement (0) >> def\r\n"
												 + "/CMapName /CMap def\r\n"
												 + "/CMapType 2 def\r\n"
												 + "\r\n"
												 + "1 begincodespacerange\r\n"
				);
			// The code space spans the lowest to highest used char, including chars dropped by the
			// one-byte limit.
			append_hex(s, actualCharList[0], false);
			s.Append(' ');
			append_hex(s, actualCharList[actualCharList.Count - 1], false);
			s.AppendLine();
			s.AppendLine("endcodespacerange");

			int i = 0, n2;
			while (i < ranges.Count) {
				// A section holds at most 100 ranges, as the CMap format requires.
				n2 = Math.Min(ranges.Count - i, 100); // maximum number of ranges in one section
				s.Append(n2.ToString());
				s.AppendLine(" beginbfrange");
				for (int j = 0; j < n2; j++) {
					var r = ranges[i + j];
					append_hex(s, r.SrcBegin, fontHasExactlyOneByteCharCollections);
					s.Append(' ');
					append_hex(s, r.SrcBegin + r.Count - 1, fontHasExactlyOneByteCharCollections);
					s.Append(' ');
					char srcChar = ' ';
					// The range's target is looked up again here; it equals the DstBegin recorded
					// while building the range.
					usedChars.TryGetValue(r.SrcBegin, out srcChar);
					append_hex(s, srcChar, false);
					s.AppendLine();
				}
				s.AppendLine("endbfrange");
				i += n2;
			}

			//	add characters in 'otherCharArray' that weren't given a range above
			s.Append(otherCharList.Count.ToString());
			s.AppendLine(" beginbfchar");
			foreach (char srcChar in otherCharList) {
				append_hex(s, srcChar, fontHasExactlyOneByteCharCollections);
				s.Append(' ');
				string dflt = null;
				// Large mappings can be several UTF-16 units, each written as four hex digits.
				if (usedLargeChars.TryGetValue(srcChar, out dflt)) {
					append_hex(s, dflt);
				} else {
					char target = ' ';
					usedChars.TryGetValue(srcChar, out target);
					append_hex(s, target, false);
				}
				s.AppendLine();
			}
			s.AppendLine("endbfchar");

			s.AppendLine("endcmap");
			s.AppendLine("CMapName currentdict /CMap defineresource pop");
			s.AppendLine("end");
			s.AppendLine("end");

			return s;
		}

		private static void append_hex(StringBuilder s, int i, bool isSingleByteFont) {
			s.Append('<');
			if (isSingleByteFont) {
				s.Append(i.ToString("X02"));
			} else {
				s.Append(i.ToString("X4"));
			}
			s.Append('>');
		}

		private static void append_hex(StringBuilder s, string str) {
			s.Append('<');
			foreach (char c in str) {
				s.Append(((int)c).ToString("X4"));
			}
			s.Append('>');
		}
	}
}
