/*
 * Lets filters each propose at most one edit to a byte buffer, then writes the buffer with the
 * edits applied. A FilterResult names a span from Start to an exclusive End plus replacement
 * bytes, and a filter returns null for no edit. Writer sorts the results by Start, copies the
 * bytes between spans and writes each replacement in place of its span.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;
namespace WebAlvetor.ABCpdf14.Internal.BinaryFilter {

	internal class AppendStringFilter : IBinaryFilter {
		public AppendStringFilter(string toAppend) {
			this.mToAppend = toAppend;
		}

		/// <summary>
		/// An empty span at the very end, so this text is only appended.
		/// </summary>
		public FilterResult Filter(byte[] data, Encoding encoding) {
			return new FilterResult(data.Length, data.Length, encoding.GetBytes(this.mToAppend));
		}

		string mToAppend;
	}
}
namespace WebAlvetor.ABCpdf14.Internal.BinaryFilter {
using System;
	internal sealed class FilterResult : IComparable<FilterResult> {
		public FilterResult(int start, int end, byte[] replacement) {
			this.Start = start;
			this.End = end;
			this.Replacement = replacement;
		}

		/// <summary>
		/// Orders by Start only; a null other sorts after this one.
		/// </summary>
		public int CompareTo(FilterResult other) {
			if (other == null) {
				return -1;
			}
			return this.Start.CompareTo(other.Start);
		}

		public byte[] Replacement;
		public int Start;
		public int End;
	}
}
namespace WebAlvetor.ABCpdf14.Internal.BinaryFilter {
	using System.Text;
	internal static class FilterUtils {
		public static string Take(byte[] data, int charCount, Encoding encoding) {
			// Data no longer than charCount is taken whole. Otherwise the cut is charCount times
			// the byte length of one fixed string in this encoding, capped at the data length.
			var byteCount = data.Length <= charCount ? data.Length : Math.Min(charCount * encoding.GetByteCount(EncodedStrings.Get(-1438934449)), data.Length);
			return encoding.GetString(data, 0, byteCount);
		}
	}
}
namespace WebAlvetor.ABCpdf14.Internal.BinaryFilter {
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
	internal sealed class ReplaceRegexFilter : IBinaryFilter {
		public ReplaceRegexFilter(IEnumerable<Regex> matchRegexes, string replacement) {
			this.mMatchRegexes = matchRegexes;
			this.mReplacement = replacement;
		}

		public FilterResult Filter(byte[] data, Encoding encoding) {
			var header = FilterUtils.Take(data, 1024, encoding);
			foreach (var matchRegex in this.mMatchRegexes) {
				var match = matchRegex.Match(header);
				if (match.Success) {
					// Character offsets become byte offsets through the encoding. Start is the
					// byte length before group 1, and End lies one character past the start of
					// group 2. In ASCII, group 1 at 10 and group 2 at 25 give the span 10 to 26.
					// The first regex that matches wins.
					var chars = header.ToCharArray(0, match.Groups[2].Index + 1);
					int zero = encoding.GetByteCount(chars, 0, match.Groups[1].Index);
					int once = encoding.GetByteCount(chars, match.Groups[1].Index, match.Groups[2].Index + 1 - match.Groups[1].Index);
					return new FilterResult(zero, zero + once, this.mReplacement == null ? null : encoding.GetBytes(this.mReplacement));
				}
			}
			return null;
		}

		string mReplacement;
		IEnumerable<Regex> mMatchRegexes;
	}
}
namespace WebAlvetor.ABCpdf14.Internal.BinaryFilter {
using System.Collections.Generic;
using System.Text;
using System.IO;
	internal static class Writer {
		public static void WriteWithFilters(BinaryWriter writer, byte[] data, IEnumerable<IBinaryFilter> filters, Encoding encoding) {
			var results = new List<FilterResult>();
			foreach (var mFilter in filters) {
				var tmp = mFilter.Filter(data, encoding);
				if (tmp != null) {
					results.Add(tmp);
				}
			}
			if (results.Count <= 0) {
				writer.Write(data);
				return;
			}
			results.Sort();
			int position = 0;
			foreach (var result in results) {
				// For example, 10 bytes with a [3, 5) edit "XY" and an appended "Z" at [10, 10)
				// give bytes 0-2, XY, bytes 5-9, Z.
				if (position < result.Start && position < data.Length) {
					writer.Write(data, position, result.Start - position);
				}
				if (result.Replacement != null) {
					writer.Write(result.Replacement);
				}
				position = result.End;
			}
			if (position < data.Length) {
				writer.Write(data, position, data.Length - position);
			}
		}
	}
}
