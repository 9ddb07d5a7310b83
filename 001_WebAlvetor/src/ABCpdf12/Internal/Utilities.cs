/*
 * Static helpers shared across the library: character classification for PDF and trimming, string
 * and byte replacement, command-line escaping, PDF date parsing and formatting, byte-sequence
 * search, stream and native-string decoding, and loose conversion of script-supplied values.
 * EscapeString and the Unescape methods form a pair: text escaped with a quote character can later
 * be split on that character and restored. Several of these methods take a ref char[] store so the
 * small search array they need is built once and reused by the caller. The nested LoadLibrary type
 * is meant for using blocks, and MonitorSettings uses it to reach per-process DPI functions by
 * name. MonitorSettings caches DPI values in static fields that its properties fill through Init
 * before reading them.
 */
using System;
using System.Reflection;
using System.Security;
using System.IO;
using System.Text;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using WebAlvetor.FlashEngine;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Internal
{
	internal static partial class Utilities
	{
		/// <summary>
		/// A new IntPtr holding -1 is built on each read. IntPtr is a value type, so callers
		/// compare by value and there is no shared instance.
		/// </summary>
		public static IntPtr MinusOnePtr
		{
			get { return new IntPtr(-1);  }
		}

		/// <summary>
		/// Packs the first four characters into one int, with the first character in the top byte.
		/// For example, "abcd" gives 0x61626364. The string needs at least four characters, and a
		/// character above 0xFF spills into the neighbouring byte field.
		/// </summary>
		public static int GetCode(string code)
		{
			return (code[0] << 24) | (code[1] << 16) | (code[2] << 8) | code[3];
		}

		/// <summary>
		/// Folds newVal into val in place by delegating to the value-returning overload.
		/// </summary>
		public static void CombineHash(ref int val, int newVal)
		{
			val = CombineHash(val, newVal);
		}
		/// <summary>
		/// Multiplies by 23, adds the new value, and adds val's top four bits shifted down, so high
		/// bits keep affecting the result after overflow. For example, val=1 and newVal=2 give
		/// 1*23+2+0=25.
		/// </summary>
		public static int CombineHash(int val, int newVal)
		{
			return val * 23 + newVal + (int)((uint)val >> 28);
		}

		/// <summary>
		/// True when a 64-bit size cannot be held as a CLR int length.
		/// </summary>
		public static bool ExceedsClrLimit(long val) { return val > Int32.MaxValue; }
		/// <summary>
		/// Also checks that index+val fits in an int, by comparing index against MaxValue-val so
		/// the test itself cannot overflow. For example, val=10 and index=MaxValue-5 give true.
		/// </summary>
		public static bool ExceedsClrLimit(long val, long index) { return val > Int32.MaxValue || index > Int32.MaxValue - val; }

		/// <summary>
		/// The six PDF white-space bytes: space, CR, LF, tab, NUL and form feed.
		/// </summary>
		public static bool IsPdfWhiteSpace(char ch) { return ch == ' ' || ch == '\r' || ch == '\n' || ch == '\t' || ch == '\0' || ch == '\f'; }
		public static bool IsPdfDelimiter(char ch) { return ch == '(' || ch == ')' || ch == '<' || ch == '>' || ch == '{' || ch == '}' || ch == '[' || ch == ']' || ch == '%' || ch == '/'; }
		/// <summary>
		/// A regular PDF character is anything that is neither white space nor a delimiter, so
		/// letters, digits and most punctuation qualify.
		/// </summary>
		public static bool IsPdfRegular(char ch) { return !IsPdfWhiteSpace(ch) && !IsPdfDelimiter(ch); }

		/// <summary>
		/// Accepts space plus the contiguous control range from tab to CR, which covers tab, LF,
		/// VT, FF and CR. ParsePdfDate uses this to check what follows a Z.
		/// </summary>
		public static bool IsParsedWhite(char ch) { return ch == ' ' || (ch >= '\t' && ch <= '\r'); }

		public static bool IsTrimmed(char ch)
		{
			switch (ch)
			{
				case '\u0009': // \t
				case '\u000a': // \n
				case '\u000b': // \v
				case '\u000c': // \f
				case '\u000d': // \r
				case '\u0020': // Space
				case '\u0085': // Next Line
				case '\u00a0': // Non-breaking Space
				case '\u1680': // Ogham Space Mark
				case '\u180e': // Mongolian Vowel Separator
				case '\u2028': // Line Separator
				case '\u2029': // Paragraph Separator
				case '\u202f': // Narrow Non-breaking Space
				case '\u205f': // Medium Mathematical Space
				case '\u3000': // Ideographic Space
				case '\ufeff': // Zero Width No-Break Space
					return true;
			}
			// Everything from U+2000 to U+200B falls into this range check, so those characters
			// need no case labels.
			return ch >= '\u2000' && ch <= '\u200b'; // En Quad..Zero Width Space
		}

		/// <summary>
		/// Returns the first position at or after index whose character IsTrimmed rejects. Returns
		/// -1 when the rest of the text is all trimmable or index is already at or past the end.
		/// </summary>
		public static int IndexOfNotTrimmed(string text, int index)
		{
			while (index < text.Length)
			{
				if (!IsTrimmed(text[index])) return index;
				++index;
			}
			return -1;
		}

		/// <summary>
		/// Makes one argument ready to append to a command line. Backslashes are tracked as a run
		/// starting at lastBackslash and reset by any other character, so only backslashes directly
		/// before a quote, or at the very end, get doubled. The builder sb is created lazily, so an
		/// argument with nothing special comes back unchanged. With exe set, a created builder
		/// wraps the result in backslash-quote pairs and puts a caret before shell metacharacters
		/// and line breaks.
		/// </summary>
		public static string EscapeCommandLineArg(string arg, bool exe)
		{
			StringBuilder sb = null;
			bool quote = false;
			int x = 0;
			int lastBackslash = -1;
			for (int i = 0; i < arg.Length; ++i)
			{
				switch (arg[i])
				{
					case '\\':
						if (lastBackslash < 0) lastBackslash = i;
						break;

					// Text since x is flushed, then a backslash run right before this quote is
					// appended a second time to double it. Then the escape sequence is added; x is
					// set to i, so the quote itself is copied again with the next flush.
					case '"':
						if (sb == null)
						{
							sb = new StringBuilder(arg.Length + (exe ? 6 : 3));
							sb.Append(exe ? "\\\"" : "\"");
						}
						sb.Append(arg, x, i - x);
						if (lastBackslash >= 0)
						{
							sb.Append(arg, lastBackslash, i - lastBackslash); // double the backslashes
							lastBackslash = -1;
						}
						sb.Append(exe ? "\\^\"" : "\"\"");
						x = i;
						break;

					case '!': case '%': // %VAR%, !VAR!
					case '&': case '|': // Chain Commands
					case '(': case ')': // Block Expressions
					case '<': case '>': // Redirection
					case '^': // Escape Character
						// Only exe mode escapes these characters, by flushing pending text and
						// inserting a caret. Otherwise they pass through in the final copy.
						if (exe)
						{
							if (sb == null)
							{
								sb = new StringBuilder(arg.Length + 5);
								sb.Append("\\\"");
							}
							sb.Append(arg, x, i - x);
							sb.Append('^');
							x = i;
						}
						lastBackslash = -1;
						break;

					// A line break forces quoting. In exe mode it is emitted after a caret and
					// skipped via x = i + 1, so it is not copied twice.
					case '\n':
						if (exe)
						{
							if (sb == null)
							{
								sb = new StringBuilder(arg.Length + 6);
								sb.Append("\\\"");
							}
							sb.Append(arg, x, i - x);
							sb.Append('^').Append(arg[i]);
							x = i + 1;
						}
						quote = true;
						lastBackslash = -1;
						break;
					
					case '\r':
						if (exe)
						{
							// A CR not followed by LF is handled exactly like a lone LF. A CR LF
							// pair gets one caret and is consumed as a unit, which is why i is
							// advanced an extra step.
							if (i + 1 >= arg.Length || arg[i + 1] != '\n') goto case '\n';
							if (sb == null)
							{
								sb = new StringBuilder(arg.Length + 7);
								sb.Append("\\\"");
							}
							sb.Append(arg, x, i - x);
							sb.Append('^').Append(arg, i, 2);
							x = i + 2;
							++i;
						}
						quote = true;
						lastBackslash = -1;
						break;

					// White space never needs escaping, only surrounding quotes, so it just sets
					// quote.
					case ' ':
					case '\t':
					case '\v':
					case '\f':
					case '\u00a0': // Non-breaking Space
						quote = true;
						lastBackslash = -1;
						break;

					default:
						lastBackslash = -1;
						break;
				}
			}
			// When nothing forced a builder, quotes are added only if white space or a line break
			// was seen. For example, "a b\" has a trailing backslash run starting at 3. It becomes
			// "\"a b\\\"", with the run doubled so it cannot escape the closing quote. exe is
			// cleared here because the plain-quote form is used.
			if (sb == null)
			{
				if (!quote) return arg;
				if (lastBackslash < 0) return "\"" + arg + "\"";
				exe = false;
				sb = new StringBuilder(arg.Length + (arg.Length - lastBackslash) + 2);
				sb.Append('"');
			}
			sb.Append(arg, x, arg.Length - x);
			// A trailing run of backslashes is appended again to double it, because it sits right
			// before the closing quote.
			if (lastBackslash >= 0)
			{
				sb.Append(arg, lastBackslash, arg.Length - lastBackslash);
				sb.Append(exe ? "\\\"" : "\""); // double the backslashes
			}
			else sb.Append(exe ? "\\\"" : "\"");
			return sb.ToString();
		}

		/// <summary>
		/// Maps a process exit code to the symbolic name in the switch, or returns null when the
		/// code is not listed. Two different codes map to DBG_CONTROL_C and two map to
		/// DBG_CONTROL_BREAK.
		/// </summary>
		public static string ExitCodeToError(uint val)
		{
			switch (val)
			{
				case 0x00000080: return "ERROR_WAIT_NO_CHILDREN";
				case 0x000000C0: return "ERROR_CHILD_NOT_COMPLETE";
				case 0x00000102: return "WAIT_TIMEOUT";
				case 0x00000103: return "STILL_ACTIVE";
				case 0x00010001: return "DBG_CONTROL_C";
				case 0x00010002: return "DBG_CONTROL_BREAK";
				case 0x40000005: return "STATUS_SEGMENT_NOTIFICATION";
				case 0x40000015: return "STATUS_FATAL_APP_EXIT";
				case 0x40010003: return "DBG_TERMINATE_THREAD";
				case 0x40010004: return "DBG_TERMINATE_PROCESS";
				case 0x40010005: return "DBG_CONTROL_C";
				case 0x40010006: return "DBG_PRINTEXCEPTION_C";
				case 0x40010007: return "DBG_RIPEXCEPTION";
				case 0x40010008: return "DBG_CONTROL_BREAK";
				case 0x40010009: return "DBG_COMMAND_EXCEPTION";
				case 0x80000001: return "STATUS_GUARD_PAGE_VIOLATION";
				case 0x80000002: return "STATUS_DATATYPE_MISALIGNMENT";
				case 0x80000003: return "STATUS_BREAKPOINT";
				case 0x80000004: return "STATUS_SINGLE_STEP";
				case 0x80000026: return "STATUS_LONGJUMP";
				case 0x80000029: return "STATUS_UNWIND_CONSOLIDATE";
				case 0x80010001: return "DBG_EXCEPTION_NOT_HANDLED";
				case 0xC0000005: return "STATUS_ACCESS_VIOLATION";
				case 0xC0000006: return "STATUS_IN_PAGE_ERROR";
				case 0xC0000008: return "STATUS_INVALID_HANDLE";
				case 0xC000000D: return "STATUS_INVALID_PARAMETER";
				case 0xC0000017: return "STATUS_NO_MEMORY";
				case 0xC000001D: return "STATUS_ILLEGAL_INSTRUCTION";
				case 0xC0000025: return "STATUS_NONCONTINUABLE_EXCEPTION";
				case 0xC0000026: return "STATUS_INVALID_DISPOSITION";
				case 0xC000008C: return "STATUS_ARRAY_BOUNDS_EXCEEDED";
				case 0xC000008D: return "STATUS_FLOAT_DENORMAL_OPERAND";
				case 0xC000008E: return "STATUS_FLOAT_DIVIDE_BY_ZERO";
				case 0xC000008F: return "STATUS_FLOAT_INEXACT_RESULT";
				case 0xC0000090: return "STATUS_FLOAT_INVALID_OPERATION";
				case 0xC0000091: return "STATUS_FLOAT_OVERFLOW";
				case 0xC0000092: return "STATUS_FLOAT_STACK_CHECK";
				case 0xC0000093: return "STATUS_FLOAT_UNDERFLOW";
				case 0xC0000094: return "STATUS_INTEGER_DIVIDE_BY_ZERO";
				case 0xC0000095: return "STATUS_INTEGER_OVERFLOW";
				case 0xC0000096: return "STATUS_PRIVILEGED_INSTRUCTION";
				case 0xC00000FD: return "STATUS_STACK_OVERFLOW";
				case 0xC0000135: return "STATUS_DLL_NOT_FOUND";
				case 0xC0000138: return "STATUS_ORDINAL_NOT_FOUND";
				case 0xC0000139: return "STATUS_ENTRYPOINT_NOT_FOUND";
				case 0xC000013A: return "STATUS_CONTROL_C_EXIT";
				case 0xC0000142: return "STATUS_DLL_INIT_FAILED";
				case 0xC00002B4: return "STATUS_FLOAT_MULTIPLE_FAULTS";
				case 0xC00002B5: return "STATUS_FLOAT_MULTIPLE_TRAPS";
				case 0xC00002C9: return "STATUS_REG_NAT_CONSUMPTION";
				case 0xC0000374: return "STATUS_HEAP_CORRUPTION";
				case 0xC0000409: return "STATUS_STACK_BUFFER_OVERRUN";
				case 0xC0000417: return "STATUS_INVALID_CRUNTIME_PARAMETER";
				case 0xC0000420: return "STATUS_ASSERTION_FAILURE";
				case 0xC015000F: return "STATUS_SXS_EARLY_DEACTIVATION";
				case 0xC0150010: return "STATUS_SXS_INVALID_DEACTIVATION";
			}
			return null;
		}

		/// <summary>
		/// For example, text "a-b_c" with oldChars {'-','_'} has lastOld=3 and firstOld=1.
		/// Replacement then runs only over positions 1 to 3 rather than the whole string.
		/// </summary>
		public static string Replace(string text, char[] oldChars, char newChar)
		{
			if (oldChars.Length == 0) return text;														// If there are no oldChars to replace, then return the input string.
			if (oldChars.Length == 1) return text.Replace(oldChars[0], newChar);						// If there is only one char to be replaced, replace it and return the result.
			int lastOld = text.LastIndexOfAny(oldChars);												// Scan backwards for an old character.
			if (lastOld < 0) return text;																// If there are no old characters in the original, return it unchanged.
			int firstOld = text.IndexOfAny(oldChars, 0, lastOld);										// Scan forwards for an old character.
			if (firstOld < 0) return text.Replace(text[lastOld], newChar);								// If there is only one old character in the original, replace it and return it.
			StringBuilder sb = new StringBuilder(text);													// Build a mutable copy of the original.
			int count = lastOld + 1 - firstOld;															// Record the replaceable range.
			foreach (char old in oldChars) sb.Replace(old, newChar, firstOld, count);					// Iterate the range over the old characters using mutable-string-replace.
			return sb.ToString();																		// Return the result.
		}

		/// <summary>
		/// Same approach as Replace, but limited to the slice [index, index+count) and returning
		/// only that slice.
		/// </summary>
		public static string ReplaceSubstring(string text, int index, int count, char[] oldChars, char newChar)
		{
			if (oldChars.Length == 0 || count <= 0 || index < 0 || index + count > text.Length)	    // Optimize cases where parameters ask for identity.
			{
				return text.Substring(index, count); 												//   Return a copy of the input string.
			}
			if (oldChars.Length == 1) return text.Substring(index, count).Replace(oldChars[0], newChar); // If there is only one char to be replaced, replace it and return the result.
			// This overload of LastIndexOfAny scans backwards from the slice's last character over
			// count characters, so it stays inside the slice.
			int lastOld = text.LastIndexOfAny(oldChars, index + count - 1, count);						// Scan backwards for an old character.
			if (lastOld < 0) return text.Substring(index, count);										// If there are no old characters in the original, return it unchanged.
			int firstOld = text.IndexOfAny(oldChars, index, lastOld - index);							// Scan forwards for an old character.
			if (firstOld < 0) return text.Substring(index, count).Replace(text[lastOld], newChar);		// If there is only one old character in the original, replace it and return it.
			StringBuilder sb = new StringBuilder(text, index, count, count);							// Build a mutable copy of the original.
			count = lastOld + 1 - firstOld;																// Record the replaceable range.
			firstOld -= index;																			// Account for offset in the builder.
			foreach (char old in oldChars) sb.Replace(old, newChar, firstOld, count);					// Iterate the range over the old characters using mutable-string-replace.
			return sb.ToString();																		// Return the result.
		}

		/// <summary>
		/// Replaces every non-overlapping occurrence of oldBytes, scanning left to right. The
		/// output starts with roughly 10% spare capacity. For example, bytes {1,2,3,1,2} with old
		/// {1,2} and new {9} give {9,3,9}. Input shorter than oldBytes, or an empty oldBytes,
		/// returns the same array instance.
		/// </summary>
		public static byte[] Replace(byte[] bytes, byte[] oldBytes, byte[] newBytes)
		{
			if (bytes.Length < oldBytes.Length || oldBytes.Length == 0) return bytes;

			int i, j;
			List<byte> newBytesList = new List<byte>((int)(bytes.Length * 1.1));

			i = 0;

			bool foundOld;
			// stop is the last start position where a full match still fits. Bytes from there on
			// cannot begin a match.
			int stop = bytes.Length - oldBytes.Length + 1;
			for (i = 0; i < stop; ++i)
			{
				foundOld = true;
				for (j = 0; j < oldBytes.Length; ++j)
				{
					foundOld = bytes[i + j] == oldBytes[j];
					if (!foundOld) break;
				}
				if (foundOld)
				{
					newBytesList.AddRange(newBytes);
					// Skips the rest of the match; the loop's ++i then moves past its final byte.
					i += oldBytes.Length - 1;
				}
				else
				{
					newBytesList.Add(bytes[i]);
				}
			}

			// Copies the tail that was too short to start a match. If the last match ended at the
			// array end, i is already past it and nothing is added.
			for (; i < bytes.Length; ++i)
				newBytesList.Add(bytes[i]);

			return newBytesList.ToArray();
		}

		/// <summary>
		/// Transforms each point in place through the matrix, overwriting the caller's array.
		/// </summary>
		public static void TransformPoints(MatrixD m, PointD[] pts)
		{
			for (int i = 0, l = pts.Length; i < l; ++i)
				pts[i] = m.TransformPoint(pts[i]);
		}

		public static void TransformPoints(NTransform m, PointD[] pts)
		{
			// The locals start as the identity matrix before they are passed by ref into
			// GetTransform.
			double m11 = 1, m21 = 0, m12 = 0, m22 = 1, offsetX = 0, offsetY = 0;
			m.GetTransform(ref m11, ref m21, ref m12, ref m22, ref offsetX, ref offsetY);
			double tempX, tempY;
			for (int i = 0, l = pts.Length; i < l; ++i)
			{
				tempX = pts[i].X;
				tempY = pts[i].Y;
				// The affine map is x' = m11*x + m12*y + offsetX and y' = m21*x + m22*y + offsetY.
				// For example, scale 2 with offset (5,0) maps (1,1) to (7,2). Both coordinates are
				// saved first, so Y is computed from the original X.
				pts[i].X = m11 * tempX + m12 * tempY + offsetX;
				pts[i].Y = m21 * tempX + m22 * tempY + offsetY;
			}
		}

		#region Parse

		/// <summary>
		/// The parse helpers use invariant number formatting so results do not depend on the thread
		/// culture. Integer styles allow surrounding white space and a leading sign. Float
		/// additionally allows a decimal point and an exponent.
		/// </summary>
		public static bool TryParseInt32(string value, out int result)
		{
			return Int32.TryParse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out result);
		}
		public static bool TryParseUInt32(string value, out uint result)
		{
			return UInt32.TryParse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out result);
		}
		public static bool TryParseInt64(string value, out long result)
		{
			return Int64.TryParse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out result);
		}
		public static bool TryParseDouble(string value, out double result)
		{
			return Double.TryParse(value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out result);
		}

		/// <summary>
		/// Enum.TryParse here ignores case and also accepts numeric text. Synonyms are compared
		/// ordinally ignoring case, and the first match wins. Enum.TryParse writes result through
		/// its out parameter even when it fails.
		/// </summary>
		public static bool TryParseEnum<T>(string value, KeyValuePair<string, T>[] synonyms, ref T result) where T : struct, IConvertible
		{
			// If the value is a valid index, convert it to the matching constant.
			if (Enum.TryParse(value, true, out result))
			{
				return true;
			}

			// Otherwise check the synonyms.
			if (synonyms != null)
			{
				for (int i = 0; i < synonyms.Length; i++)
				{
					if (value.Equals(synonyms[i].Key, StringComparison.OrdinalIgnoreCase))
					{
						result = synonyms[i].Value;
						return true;
					}
				}
			}

			return false;
		}

		public static DateTime ParsePdfDate(string s, bool localTimeZone)
		{
			// Null or empty input, or any string containing "D:", yields the default DateTime
			// rather than an exception.
			if (String.IsNullOrEmpty(s) || s.IndexOf("D:", StringComparison.Ordinal) >= 0) return new DateTime();
			int c = 0;
			// A colon directly after 'D' causes rejection. Colons in the time part are accepted
			// by this loop, which starts after position 0.
			while ((c = s.IndexOf(':', c + 1)) >= 1)
				if (s[c - 1] == 'D') return new DateTime();
			// Apostrophes become colons, so an offset written with apostrophes can be read as a
			// colon-separated time.
			s = s.Replace('\'', ':');
			// c records whether a Z was present. It also decides the styles of the final parse and
			// whether the first format list is tried at all.
			c = s.IndexOf('Z');
			DateTime u;
			if (c >= 0)
			{
				int tc = c;
				while (++tc < s.Length)
				{
					// After Z only white space, digits or apostrophes (now colons) may follow. The
					// tail is then cut off and the value is treated as UTC by the second parse.
					if (!IsParsedWhite(s[tc]) && (s[tc] < '0' || s[tc] > '9') && s[tc] != ':') return new DateTime();
				}
				// The Z and everything after it are dropped. Because of the else-if below, only
				// the day-first format list is then tried, with AssumeUniversal.
				s = s.Substring(0, c);
			}
			else if (DateTime.TryParseExact(s, new string[]
			{
				"%h:%m",
				"yyyy-MM-dd*HH:mm:ss", "yyyy-MM-dd*HH:mm:ss.FF", "yyyy-MM-dd*HH:mm:ss.FFF", "yyyy-MM-dd*HH:mm:ss.FFFF", "yyyy-MM-dd*HH:mm:ss.FFFFF", "yyyy-MM-dd*HH:mm:ss.FFFFFF", "yyyy-MM-dd*HH:mm:ss.FFFFFFF",
				"yyyy-MM-dd*h:mm:ss am", "yyyy-MM-dd*h:mm:ss.F am", "yyyy-MM-dd*h:mm:ss.FF am", "yyyy-MM-dd*h:mm:ss.FFF am", "yyyy-MM-dd*h:mm:ss.FFFF am", "yyyy-MM-dd*h:mm:ss.FFFFF am", "yyyy-MM-dd*h:mm:ss.FFFFFF am", "yyyy-MM-dd*h:mm:ss.FFFFFFF am",
				"yyyy-MM-dd*H:mm:ss", "yyyy-MM-dd*H:mm:ss.F", "yyyy-MM-dd*H:mm:ss.FF", "yyyy-MM-dd*H:mm:ss.FFF", "yyyy-MM-dd*H:mm:ss.FFFF", "yyyy-MM-dd*H:mm:ss.FFFFF", "yyyy-MM-dd*H:mm:ss.FFFFFF", "yyyy-MM-dd*H:mm:ss.FFFFFFF",
			}, DateTimeFormatInfo.InvariantInfo, localTimeZone ? (DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.NoCurrentDateDefault) : (DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.NoCurrentDateDefault | DateTimeStyles.AdjustToUniversal), out u)) return u;
			// The second list tries day-first layouts. Every layout uses a literal '*' between
			// date and time, the same separator FormatPdfDate writes. On failure the result is the
			// default DateTime.
			return DateTime.TryParseExact(s, new string[]
			{
				"dd-MM-yyyy*HH:mm:ss", "dd-MM-yyyy*HH:mm:ss.F", "dd-MM-yyyy*HH:mm:ss.FF", "dd-MM-yyyy*HH:mm:ss.FFF", "dd-MM-yyyy*HH:mm:ss.FFFF", "dd-MM-yyyy*HH:mm:ss.FFFFF", "dd-MM-yyyy*HH:mm:ss.FFFFFF", "dd-MM-yyyy*HH:mm:ss.FFFFFFF",
				"dd-MM-yyyy*h:mm:ss am", "dd-MM-yyyy*h:mm:ss.F am", "dd-MM-yyyy*h:mm:ss.FF am", "dd-MM-yyyy*h:mm:ss.FFF am",
			}, CultureInfo.InvariantCulture, c < 0 ? (DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.NoCurrentDateDefault) : (DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.NoCurrentDateDefault | DateTimeStyles.AssumeUniversal), out u) ? u : new DateTime();
		}

		/// <summary>
		/// Writes a date with '*' between date and time and seven optional fraction digits. UTC
		/// values end in a literal Z. Unspecified values use zzz, which takes the machine's local
		/// offset.
		/// </summary>
		public static string FormatPdfDate(DateTime d)
		{
			switch (d.Kind)
			{
				case DateTimeKind.Utc:
				{
					return String.Format(DateTimeFormatInfo.InvariantInfo, "{0:yyyy-MM-dd*HH:mm:ss.FFFFFFFZ}", d);
				}
				case DateTimeKind.Local:
				{
					// The local offset is recovered by subtracting the UTC form. A zero offset
					// falls back to the Z form; otherwise the hours and minutes are appended again
					// in apostrophes after the zzz offset.
					TimeSpan local = d.Subtract(d.ToUniversalTime());
					if (local == TimeSpan.Zero) return String.Format(DateTimeFormatInfo.InvariantInfo, "{0:yyyy-MM-dd*HH:mm:ss.FFFFFFFZ}", d);
					else return String.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd*HH:mm:sszzz}'{1:00}:{2:00}'", d, local.Hours, local.Minutes );
				}
				default:
				{
					return String.Format(DateTimeFormatInfo.InvariantInfo, "{0:yyyy-MM-dd*HH:mm:sszzz}", d);
				}
			}
		}

		#endregion

		#region Delimiters

		/// <summary>
		/// Compares count bytes at an unmanaged address with the string's characters, each
		/// character as its numeric value. A match is only possible for characters up to 0xFF.
		/// </summary>
		public static bool StartsWith(IntPtr array, uint count, string seq)
		{
			if (count < seq.Length) return false;
			for (int i = 0; i < seq.Length; ++i)
			{
				if (SafeUtils.Marshal_ReadByte(array, i) != seq[i]) return false;
			}
			return true;
		}
		public static bool StartsWith(byte[] array, string seq)
		{
			if (array.Length < seq.Length) return false;
			for (int i = 0; i < seq.Length; ++i) if (array[i] != seq[i]) return false;
			return true;
		}
		public static int IndexOf(byte[] array, string seq)
		{
			return IndexOf(array, seq, 0, array.Length);
		}
		/// <summary>
		/// Finds seq as bytes within [index, index+count). It jumps between occurrences of the
		/// first byte with Array.IndexOf, then checks the rest. For example, searching "ab" in
		/// {x,a,c,a,b} tries 1, fails, and then finds 3. An empty seq returns 0.
		/// </summary>
		public static int IndexOf(byte[] array, string seq, int index, int count)
		{
			if (seq.Length <= 0) return 0;
			if (count < seq.Length) return -1;
			// stop is one past the last start position where the whole sequence still fits inside
			// the range.
			int stop = index + count - seq.Length + 1;
			byte find = (byte)(seq[0]);
			int found = Array.IndexOf(array, find, index, stop - index);
			if (seq.Length <= 1) return found;
			while (found >= 0)
			{
				int i = 1;
				for (; i < seq.Length; ++i) if (array[found + i] != seq[i]) break;
				if (i >= seq.Length) return found;
				++found;
				found = Array.IndexOf(array, find, found, stop - found);
			}
			return -1;
		}

		#endregion

		#region Utility

		/// <summary>
		/// Each candidate passes through FindFileExtension too, so a candidate must contain a dot.
		/// "x.pdf" or ".pdf" works, while a bare "pdf" yields an empty extension that matches only
		/// files that have none.
		/// </summary>
		public static bool HasFileExtension(string fileName, string[] extensions)
		{
			string fileExtension = FindFileExtension(fileName);
			for (int i = 0; i < extensions.Length; ++i)
			{
				if (FindFileExtension(extensions[i]).Equals(fileExtension, StringComparison.OrdinalIgnoreCase)) return true;
			}
			return false;
		}

		public static string FindFileExtension(string path)
		{
			if (path == null) return null;
			// Only a dot after the last path separator or colon counts. For example, "a.tar.gz"
			// gives "gz", while "dir.v2/file" gives an empty string.
			int index = path.LastIndexOfAny(new char[] { '.', '\\', '/', ':' });
			return index >= 0 && path[index] == '.' ? path.Substring(index + 1) : string.Empty;
		}
		/// <summary>
		/// Returns the text after the last backslash, slash or colon, or the whole path when none
		/// is present.
		/// </summary>
		public static string FindFileName(string path)
		{
			if (path == null) return null;
			int index = path.LastIndexOfAny(new char[] { '\\', '/', ':' });
			return index >= 0 ? path.Substring(index + 1) : path;
		}
		/// <summary>
		/// Uses the same separators as FindFileName, so a URL ending in a slash yields an empty
		/// string.
		/// </summary>
		public static string FindURLFileName(string path)
		{
			if (path == null) return null;
			int index = path.LastIndexOfAny(new char[] { '\\', '/', ':' });
			return index >= 0 ? path.Substring(index + 1) : path;
		}

		/// <summary>
		/// Wraps the array in a MemoryStream so StreamSummary can describe it, and disposes the
		/// stream afterwards.
		/// </summary>
		public static string ArraySummary(byte[] value)
		{
			MemoryStream mem = new MemoryStream(value);
			try
			{
				return StreamSummary(mem);
			}
			finally
			{
				mem.Dispose();
			}
		}

		public static string StreamSummary(Stream value) 
		{ 
			return StreamSummary(value, 16); 
		}
		/// <summary>
		/// Builds a short description: the position, the length, and up to count leading byte
		/// values. The stream must be seekable, since it rewinds to 0 and restores the saved
		/// position afterwards. "..." marks that the stream holds more bytes than were listed.
		/// </summary>
		public static string StreamSummary(Stream value, int count) 
		{
			long position = value.Position;
			int b = 0;
			string values = string.Empty;
			string info = string.Empty;
			
			info = "Position=" + position.ToString() + ", Length=" + value.Length.ToString();
			value.Position = 0;
			if (value.Length < count) count = (int)value.Length;
			for (int i = 1; i <= count; i++)
			{
				b = value.ReadByte();
				values += b.ToString();
				if (i != count) values += ",";
			}
			value.Position = position;
			if (count == value.Length)
				return info + ", Bytes = {" + values + "}";
			else 
				return info + ", Bytes = {" + values + "...}";  
		}
		/// <summary>
		/// Returns an empty string when both streams have the same length and bytes, otherwise a
		/// message naming the length mismatch or the first differing offset. Positions are restored
		/// only when the streams match; a mismatch leaves both just past the differing byte.
		/// </summary>
		public static string EqualStream(Stream m1, Stream m2) 
		{
			if (m1.Length != m2.Length)
				return "Stream sizes do not match: Lengths=" + m1.Length.ToString() + " and " + m2.Length.ToString();
			long offset = m1.Position;
			long offset2 = m2.Position;
			long length = m1.Length;
			m1.Position = m2.Position = 0;
			long i;
			for (i = 0; i < length; i++)
			{
				if (m1.ReadByte() != m2.ReadByte())
					return "Stream values do not match at " + i.ToString();					
			}
			m1.Position = offset;
			m2.Position = offset2;
			return string.Empty;
		}

		/// <summary>
		/// This method reads all of the bytes from a stream into a string, ending at the end of the 
		/// stream, leaving the position unchanged.
		/// Memory-efficient.
		/// </summary>
		public static string StreamToString(Stream stream, int encoding)
		{
			// The buffer is capped at 32 KB and shrinks to the remaining length. An empty
			// remainder gives a zero-length read that takes the fast path and returns an empty
			// string.
			long offset = stream.Position;
			long remaining = stream.Length - offset;
			byte[] buffer = new byte[ Math.Min(32768L, remaining) ];
			int read = stream.Read(buffer, 0, buffer.Length);
			Encoding enc = Encoding.GetEncoding(encoding);

			if (read >= remaining)
			{
				stream.Position = offset;
				return enc.GetString(buffer, 0, read);
			}
			else if (read <= 0) throw PDFException.Create("EncodingUnknown");

			// One Decoder is kept across chunks so a multi-byte character split between two reads
			// is still decoded correctly. flush is true only on the chunk that reaches the end.
			char[] data = new char[ enc.GetMaxCharCount(buffer.Length) ];
			Decoder decoder = enc.GetDecoder();
			StringBuilder sb = new StringBuilder();
			do
			{
				int chars = decoder.GetChars(buffer, 0, read, data, 0, read >= remaining);
				sb.Append(data, 0, chars);

				// remaining counts down by what was read. A read that returns 0 before it reaches
				// zero ends the loop and throws.
				if (read >= remaining)
				{
					stream.Position = offset;
					return sb.ToString();
				}
				else remaining -= read;

				read = stream.Read(buffer, 0, buffer.Length);
			}
			while (read > 0);

			throw PDFException.Create("EncodingUnknown");

		}
		/// <summary>
		/// ansi = 1252, utf8bom = 65001
		/// </summary>
		public static string PtrToStringA(IntPtr ptr, Encoding encoding) // All callers internal.  encoding must be a trivial conversion, or fail at the first multi-byte character.
		{
			if (ptr == IntPtr.Zero) return null;

			byte[] block;
			int chars, i;
			char[] data;
			Decoder decoder;
			StringBuilder sb;

			// Reads a NUL-terminated byte string from unmanaged memory. A NUL in the first 256
			// bytes takes the single GetString path; longer strings are decoded block by block
			// with a Decoder.
			byte first = SafeUtils.Marshal_ReadByte(ptr);
			if (first == 0) return string.Empty;

			block = new byte[256];
			block[0] = first;
			for (i = 1; i < block.Length; ++i)
			{
				block[i] = SafeUtils.Marshal_ReadByte(ptr, i);
				if (block[i] == 0) return encoding.GetString(block, 0, i);
			}
			decoder = encoding.GetDecoder();
			chars = decoder.GetCharCount(block, 0, block.Length);
			data = new char[chars];
			decoder.GetChars(block, 0, block.Length, data, 0);
			sb = new StringBuilder();
			sb.Append(data, 0, chars);

			// pos keeps the absolute offset from ptr across blocks. data only grows when a block
			// needs more characters than it can hold.
			int pos = block.Length;
			while (true)
			{
				for (i = 0; i < block.Length; ++i)
				{
					block[i] = SafeUtils.Marshal_ReadByte(ptr, pos++);
					if (block[i] == 0)
					{
						// A terminator at the start of a block means the previous full block ended
						// the text exactly, so there is nothing left to decode.
						if (i <= 0) return sb.ToString();
						chars = decoder.GetCharCount(block, 0, i);
						if (data.Length < chars) data = new char[chars];
						decoder.GetChars(block, 0, i, data, 0);
						sb.Append(data, 0, chars);
						return sb.ToString();
					}
				}
				chars = decoder.GetCharCount(block, 0, block.Length);
				if (data.Length < chars) data = new char[chars];
				decoder.GetChars(block, 0, block.Length, data, 0);
				sb.Append(data, 0, chars);
			}
		}

		/// <summary>
		/// The UTF-8 preamble is written only when requested and the text holds a character above
		/// U+007F. Pure ASCII text never gets a BOM.
		/// </summary>
		public static byte[] StringToData(string value, bool bom)
		{
			if (bom)
			{
				bool ascii = true;
				foreach (char c in value) { if (c > '\u007f') { ascii = false; break; } }
				if (ascii) bom = false;
			}
			if (!bom) return Encoding.UTF8.GetBytes(value);
			byte[] prefix = Encoding.UTF8.GetPreamble();
			byte[] data = new byte[prefix.Length + Encoding.UTF8.GetByteCount(value)];
			Array.Copy(prefix, data, prefix.Length);
			Encoding.UTF8.GetBytes(value, 0, value.Length, data, prefix.Length);
			return data;
		}
		/// <summary>
		/// Applies the same BOM rule as StringToData, writing straight to the stream instead of
		/// building one array.
		/// </summary>
		public static void StringToStream(string value, bool bom, Stream stream)
		{
			if (bom)
			{
				bool ascii = true;
				foreach (char c in value) { if (c > '\u007f') { ascii = false; break; } }
				if (ascii) bom = false;
			}
			if (bom)
			{
				byte[] prefix = Encoding.UTF8.GetPreamble();
				stream.Write(prefix, 0, prefix.Length);
			}
			byte[] data = Encoding.UTF8.GetBytes(value);
			stream.Write(data, 0, data.Length);
		}

		#region Coding

		/// <summary>
		/// Uppercase hex with no prefix or padding, the form that ParseAddress reads back.
		/// </summary>
		public static string GetAddressString(IntPtr address) { return address.ToString("X", NumberFormatInfo.InvariantInfo); }

		/// <summary>
		/// A null delegate gives IntPtr.Zero, and GetFuncPtrString then gives the text "Zero".
		/// </summary>
		public static IntPtr GetFuncPtr(Delegate value) { return value != null ? SafeUtils.Marshal_GetFunctionPointerForDelegate(value) : IntPtr.Zero; }
		public static string GetFuncPtrString(Delegate value) { return value != null ? GetAddressString(SafeUtils.Marshal_GetFunctionPointerForDelegate(value)) : "Zero"; }

		/// <summary>
		/// Parses plain hex digits in either case, with no "0x" prefix, into a pointer. For
		/// example, "1A" gives 26. Any other character, a null text, or a range outside the string
		/// gives false with IntPtr.Zero.
		/// </summary>
		public static bool ParseAddress(string text, int index, int count, out IntPtr ptr)
		{
			int stop = index + count;
			if (text == null || index < 0 || count <= 0 || stop > text.Length) { ptr = IntPtr.Zero; return false; }
			UInt64 value = 0;
			while (index < stop)
			{
				char cur = text[index];
				if (cur >= '0' && cur <= '9')
				{
					value = ((UInt32)(cur - '0') + 0x00000010 * value);
				}
				else if (cur >= 'A' && cur <= 'F')
				{
					value = ((UInt32)(cur - 'A' + 0x0000000a) + 0x00000010 * value);
				}
				else if (cur >= 'a' && cur <= 'f')
				{
					value = ((UInt32)(cur - 'a' + 0x0000000a) + 0x00000010 * value);
				}
				else
				{
					ptr = IntPtr.Zero;
					return false;
				}
				++index;
			}
			ptr = new IntPtr((long)value);
			return true;
		}

		public static string EscapeString(string text, char quote, ref char[] store)
		{
			return EscapeString(text, 0, text.Length, quote, ref store);
		}
		/// <summary>
		/// Returns the slice unchanged when no escaping is needed, so no builder is allocated.
		/// </summary>
		public static string EscapeString(string text, int index, int count, char quote, ref char[] store)
		{
			StringBuilder sb = InternalEscapeString(null, text, index, count, quote, ref store);
			return sb != null ? sb.ToString() : text.Substring(index, count);
		}
		/// <param name="sb">The string-builder to append the escaped text to.</param>
		/// <param name="text">The text value to escape.</param>
		/// <param name="quote">The escape value.</param>
		/// <param name="store">A reusable array of quote characters and escape characters.</param>
		public static void AppendEscapeString(StringBuilder sb, string text, char quote, ref char[] store)
		{
			AppendEscapeString(sb, text, 0, text.Length, quote, ref store);
		}
		/// <summary>
		/// Appends the raw slice when InternalEscapeString reports that nothing needed escaping.
		/// </summary>
		public static void AppendEscapeString(StringBuilder sb, string text, int index, int count, char quote, ref char[] store)
		{
			if (InternalEscapeString(sb, text, index, count, quote, ref store) == null) sb.Append(text, index, count);
		}
		/// <summary>
		/// Escaped text starts with one \x1a marker. Each quote becomes \x1a\x1a and each existing
		/// \x1a becomes \x1a$. store caches {quote, \x1a} for reuse across calls. For example, with
		/// quote ',' the text "a,b" becomes \x1a a \x1a\x1a b with no spaces.
		/// </summary>
		private static StringBuilder InternalEscapeString(StringBuilder sb, string text, int index, int count, char quote, ref char[] store)
		{
			int bound = index + count;
			if (count <= 0) return null; // Short-circuit no allocation.
			if (store == null) store = new char[] { quote, '\x1a' };
			int first = text.IndexOfAny(store, index, count);
			// Escaping is skipped unless the slice holds a quote, or holds \x1a at position 0,
			// where it would look like the marker. A \x1a elsewhere with no quote present is left
			// unescaped.
			if ((first <= 0 || text[first] == quote ? first : text.IndexOf(quote, first + 1, bound - (first + 1))) < 0) return null; // Short-circuit no allocation.
			if (sb == null) sb = new StringBuilder();
			sb.Append('\x1a'); // 1a substitute for ctrl+z
			do
			{
				sb.Append(text, index, first - index);
				sb.Append(text[first] == quote ? "\x1a\x1a" : "\x1a$");
				index = first + 1;
				first = text.IndexOfAny(store, index, bound - index);
			}
			while (first >= 0);
			sb.Append(text, index, bound - index);
			return sb;
		}
		/// <summary>
		/// Text not starting with \x1a is returned unchanged. Otherwise it is split on \x1a, and
		/// each even-numbered piece from index 2 becomes who when empty or a single \x1a when not.
		/// For example, \x1a a \x1a\x1a b splits to ["","a","","b"], and piece 2 becomes "," to
		/// give "a,b".
		/// </summary>
		private static string UnescapeString(string text, string who, ref char[] store)
		{
			if (text.Length <= 0 || text[0] != '\x1a') return text;
			if (store == null) store = new char[] { '\x1a' };
			string[] items = text.Split(store);
			for (int i = 2; i < items.Length; i += 2)
			{
				text = items[i];
				if (text.Length <= 0) items[i] = who;
				else items[i] = "\x1a";
			}
			return string.Concat(items);
		}

		/// <summary>
		/// Lazily yields each piece of list, split on prefix[0] and unescaped. stores[storeIndex]
		/// is the reusable search array. When no separator remains, next is -1, so start becomes 0
		/// and the loop ends.
		/// </summary>
		public static IEnumerable<string> UnescapeStringToStringEnumerable(string list, string prefix, char[][] stores, int storeIndex)
		{
			if (list.Length <= 0) yield break;

			int start = 0;
			int next;
			do
			{
				next = list.IndexOf(prefix[0], start);
				yield return Utilities.UnescapeString(next < 0 ? list.Substring(start) : list.Substring(start, next - start), prefix, ref stores[storeIndex]);
				start = next + 1;
			}
			while (start > 0);
		}

		/// <summary>
		/// Eager version of the enumerable: splits on the first character of prefix and unescapes
		/// each piece. An empty list gives an empty array.
		/// </summary>
		public static string[] UnescapeStringToStringArray(string list, string prefix)
		{
			if (list.Length <= 0) return new string[0];

			char[] t = null;
			string[] values = list.Split(prefix[0]);
			for (int i = 0; i < values.Length; ++i) values[i] = UnescapeString(values[i], prefix, ref t);
			return values;
		}

		/// <summary>
		/// Items alternate key, value. An odd trailing item is ignored, and a key that is not an
		/// integer becomes 0.
		/// </summary>
		public static void UnescapeStringToIntStringArray(string list, string prefix, out int[] keys, out string[] values)
		{
			string[] items = null;
			int count = 0;
			if (list.Length > 0)
			{
				items = list.Split(prefix[0]);
				count = items.Length / 2;
			}
			keys = new int[count];
			values = new string[count];
			if (count > 0)
			{
				char[] t = null;
				for (int i = 0; i < count; ++i)
				{
					try
					{
						keys[i] = Convert.ToInt32(items[i * 2], CultureInfo.InvariantCulture);
					}
					catch (FormatException)
					{
						keys[i] = 0;
					}
					values[i] = UnescapeString(items[i * 2 + 1], prefix, ref t);
				}
			}
		}

		/// <summary>
		/// Splits on commas. An entry that fails to parse as an integer, including an empty one
		/// from ",,", becomes 0 rather than throwing.
		/// </summary>
		public static int[] StringToIntArray(string list)
		{
			if (list.Length <= 0) return new int[0];

			string[] items = list.Split(',');
			int count = items.Length;
			int[] array = new int[count];
			for (int i = 0; i < count; ++i)
			{
				try
				{
					array[i] = Convert.ToInt32(items[i], CultureInfo.InvariantCulture);
				}
				catch (FormatException)
				{
					array[i] = 0;
				}
			}
			return array;
		}
		/// <summary>
		/// Spaces, commas and semicolons all separate values, and empty entries are dropped. Unlike
		/// StringToIntArray, a bad number throws.
		/// </summary>
		public static int[] StringParamToIntArray(string text)
		{
			string[] items = text.Split(new char[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
			int[] array = new int[items.Length];
			for (int i = 0; i < array.Length; ++i) array[i] = int.Parse(items[i], NumberFormatInfo.InvariantInfo);
			return array;
		}
		public static double[] StringParamToDoubleArray(string text)
		{
			string[] items = text.Split(new char[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
			double[] array = new double[items.Length];
			for (int i = 0; i < array.Length; ++i) array[i] = double.Parse(items[i], NumberFormatInfo.InvariantInfo);
			return array;
		}
		/// <summary>
		/// Values are taken in X,Y pairs. For example, "1 2;3,4" gives (1,2) and (3,4), and an odd
		/// last value is ignored.
		/// </summary>
		public static PointD[] StringParamToPointDArray(string text)
		{
			string[] items = text.Split(new char[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
			PointD[] array = new PointD[items.Length / 2];
			for (int i = 0; i < array.Length; ++i)
			{
				array[i].X = double.Parse(items[i * 2], NumberFormatInfo.InvariantInfo);
				array[i].Y = double.Parse(items[i * 2 + 1], NumberFormatInfo.InvariantInfo);
			}
			return array;
		}
		#endregion

		/// <summary>
		/// Keeps the first occurrence of each value, in order. The list is created only at the
		/// first duplicate, seeded with the elements before it. Without duplicates the same array
		/// instance is returned. For example, {3,1,3,2} gives {3,1,2}.
		/// </summary>
		public static T[] RemoveDuplicates<T>(T[] array)
		{
			if (array.Length <= 1) return array;

			List<T> unique = null;
			HashSet<T> set = new HashSet<T>();

			for (int i = 0; i < array.Length; ++i)
			{
				if (set.Add(array[i]))
				{
					if (unique != null) unique.Add(array[i]);
				}
				else
				{
					if (unique == null)
					{
						unique = new List<T>(i);
						for (int j = 0; j < i; ++j) unique.Add(array[j]);
					}
				}
			}

			return unique != null ? unique.ToArray() : array;
		}

		public static object[] ToObjectArray(Array items)
		{
			if (items == null) return null;
			object[] values = new object[items.Length];
			Array.Copy(items, values, items.Length);
			return values;
		}
		public static object[] ToObjectArray(ICollection items)
		{
			return ToObjectArray(items, items == null ? 0 : items.Count);
		}
		/// <summary>
		/// Copies at most count items. If the enumeration ends early, the remaining slots stay
		/// null. Arrays go through Array.Copy, which boxes value-type elements.
		/// </summary>
		public static object[] ToObjectArray(IEnumerable items, int count)
		{
			if (items == null) return null;
			object[] values = new object[count];
			if (count <= 0) return values;

			Array src = items as Array;
			if (src != null)
			{
				Array.Copy(src, values, count);
				return values;
			}

			int w = -1;
			foreach (object item in items)
			{
				values[w = w + 1] = item;
				if (w + 1 >= count) break;
			}

			return values;
		}

		/// <summary>
		/// Missing or non-convertible values, and conversions that throw, return false and leave
		/// into unchanged. A null value counts as success with into set to 0.
		/// </summary>
		public static bool ComToInt32(object value, ref int into)
		{
			if (value == Type.Missing) return false;
			if (value == null) { into = 0; return true; }
			IConvertible convert = value as IConvertible;
			if (convert == null) return false;
			try
			{
				into = convert.ToInt32(CultureInfo.InvariantCulture);
			}
			// Dynamic values in JScript can throw non-CLS InvalidCastException.
			catch { return false; }
			return true;
		}
		/// <summary>
		/// The fallback is passed by ref, so it survives only when the conversion reports failure.
		/// For example, ("12", -1) gives 12, (Type.Missing, -1) gives -1, and (null, -1) gives 0.
		/// </summary>
		public static int ComToInt32(object value, int fail)
		{
			ComToInt32(value, ref fail);
			return fail;
		}

		public static bool ComToDouble(object value, ref double into)
		{
			if (value == Type.Missing) return false;
			if (value == null) { into = 0.0; return true; }
			IConvertible convert = value as IConvertible;
			if (convert == null) return false;
			try
			{
				into = convert.ToDouble(CultureInfo.InvariantCulture);
			}
			// Dynamic values in JScript can throw non-CLS InvalidCastException.
			catch { return false; }
			return true;
		}
		public static double ComToDouble(object value, double fail)
		{
			ComToDouble(value, ref fail);
			return fail;
		}

		public static bool ComToBoolean(object value, ref bool into)
		{
			if (value == Type.Missing) return false;
			if (value == null) { into = false; return true; }
			IConvertible convert = value as IConvertible;
			if (convert == null) return false;
			try
			{
				into = convert.ToBoolean(CultureInfo.InvariantCulture);
			}
			// Dynamic values in JScript can throw non-CLS InvalidCastException.
			catch { return false; }
			return true;
		}
		public static bool ComToBoolean(object value, bool fail)
		{
			ComToBoolean(value, ref fail);
			return fail;
		}

		/// <summary>
		/// Tries three ways in order: IConvertible, then an ICustomFormatter from the invariant
		/// culture, then plain ToString. Any exception in one step moves on to the next. A null
		/// value sets into to null and returns true.
		/// </summary>
		public static bool ComToString(object value, ref string into)
		{
			if (value == Type.Missing) return false;
			if (value == null) { into = null; return true; }
			IConvertible convert = value as IConvertible;
			if (convert != null) { try { into = convert.ToString(CultureInfo.InvariantCulture); return true; } catch { } }
			else
			{
				ICustomFormatter custom = CultureInfo.InvariantCulture.GetFormat(value.GetType()) as ICustomFormatter;
				if (custom != null) { try { into = custom.Format(null, value, CultureInfo.InvariantCulture); return true; } catch { } }
			}
			try { into = value.ToString(); return true; } catch { }
			return false;
		}
		public static string ComToString(object value, string fail)
		{
			ComToString(value, ref fail);
			return fail;
		}

		/// <summary>
		/// Empty or non-string-convertible values fail before TryParseEnum runs.
		/// </summary>
		public static bool ComToStringEnum<T>(object value, KeyValuePair<string, T>[] synonyms, ref T result) where T : struct, IConvertible
		{
			// Ensure the value is not null, empty, or non-convertible.
			string text = null;
			return ComToString(value, ref text) && !String.IsNullOrEmpty(text) && TryParseEnum<T>(text, synonyms, ref result);
		}
		public static T ComToStringEnum<T>(object value, KeyValuePair<string, T>[] synonyms, T result) where T : struct, IConvertible
		{
			ComToStringEnum(value, synonyms, ref result);
			return result;
		}

		/// <summary>
		/// Accepts null, an existing IXRect, or anything ComToString can turn into text, which is
		/// handed to the XRect constructor. Type.Missing fails because ComToString returns null for
		/// it.
		/// </summary>
		public static bool ComToXRect(object value, ref IXRect into)
		{
			if (value == null) { into = null; return true; }

			// If already a rect, accept and return.
			IXRect r = value as IXRect;
			if (r != null) { into = r; return true; }

			// If it is a string, parse into a rect.
			string text = ComToString(value, null); // Already passed null checks.
			if (text != null) { into = new XRect(text); return true; }

			return false;
		}
		public static IXRect ComToXRect(object value, IXRect fail)
		{
			ComToXRect(value, ref fail);
			return fail;
		}

		#region Address

		/// <summary>
		/// Compares byte by byte from the most significant byte, which gives numeric order for
		/// addresses of one family. Mixing IPv4 and IPv6 throws.
		/// </summary>
		public static int Compare(IPAddress left, IPAddress right)
		{
			byte[] leftBytes = left.GetAddressBytes();
			byte[] rightBytes = right.GetAddressBytes();
			if (leftBytes.Length != rightBytes.Length || left.AddressFamily != right.AddressFamily)
				throw new Exception("Addresses are not of the same family.");
			int result = 0;
			for (int i = 0; i < leftBytes.Length; ++i)
			{
				if (leftBytes[i] < rightBytes[i]) { result = -1; break; }
				if (leftBytes[i] > rightBytes[i]) { result = 1; break; }
			}
			return result;
		}

		/// <summary>
		/// IPv6 is written as eight full four-digit lowercase hex groups without zero compression,
		/// so "::1" becomes seven "0000" groups and then "0001". Other families use the standard
		/// ToString.
		/// </summary>
		public static string Format(IPAddress address)
		{
			if (address.AddressFamily != AddressFamily.InterNetworkV6) return address.ToString();
			byte[] b = address.GetAddressBytes();
			return $"{b[0]:x2}{b[1]:x2}:{b[2]:x2}{b[3]:x2}:{b[4]:x2}{b[5]:x2}:{b[6]:x2}{b[7]:x2}:{b[8]:x2}{b[9]:x2}:{b[10]:x2}{b[11]:x2}:{b[12]:x2}{b[13]:x2}:{b[14]:x2}{b[15]:x2}";
		}

		#endregion

		#region Native DLL

		public sealed partial class LoadLibrary : IDisposable
		{
			/// <summary>
			/// instance holds the module handle returned by SafePInvoke.LoadLibrary for the given
			/// path. The finalizer calls Dispose(false) when the object was never disposed
			/// explicitly.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private IntPtr instance = IntPtr.Zero;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private bool disposed = false;

			#region Construct

			private LoadLibrary() { }

			public LoadLibrary(string path) { this.instance = SafePInvoke.LoadLibrary(path); }

			~LoadLibrary() { Dispose(false); }

			#endregion

			#region IDisposable

			/// <summary>
			/// Explicit disposal suppresses the finalizer, so release runs only once through this
			/// path.
			/// </summary>
			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			#endregion
		}

		#endregion

		#region Monitor

		public sealed partial class MonitorSettings
		{
			/// <summary>
			/// These delegate types match native DPI functions that are looked up by name with
			/// GetDelegate.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Winapi)] internal delegate IntPtr GetThreadDpiAwarenessContext(IntPtr p0);
			[UnmanagedFunctionPointer(CallingConvention.Winapi)] internal delegate int AreDpiAwarenessContextsEqual(IntPtr p0, int p1);
			public enum PROCESS_DPI_AWARENESS
			{
				PROCESS_DPI_UNAWARE = 0,
				PROCESS_SYSTEM_DPI_AWARE = 1,
				PROCESS_PER_MONITOR_DPI_AWARE = 2
			}
			[UnmanagedFunctionPointer(CallingConvention.Winapi)] internal delegate int GetProcessDpiAwareness(IntPtr p0, ref PROCESS_DPI_AWARENESS p1);
			[UnmanagedFunctionPointer(CallingConvention.Winapi)] internal delegate int SetProcessDpiAwareness(PROCESS_DPI_AWARENESS p0);
			[UnmanagedFunctionPointer(CallingConvention.Winapi)] internal delegate int MonitorFromPoint(IntPtr p0, IntPtr p1);
		
			/// <summary>
			/// init, dpi and scale are static caches filled by Init, which DefaultDpi and
			/// ScalePercentage call before reading them.
			/// </summary>
			private static bool init = false;
			private static PointF dpi;
			private static int scale;

			public static PROCESS_DPI_AWARENESS ProcessDpiAwareness
			{
				[SuppressUnmanagedCodeSecurity]
				get
				{
					// Loads Shcore.dll on every read and passes IntPtr.Zero as the process handle.
					// When the export cannot be found, the result stays PROCESS_DPI_UNAWARE.
					PROCESS_DPI_AWARENESS	dpiAwareness					= PROCESS_DPI_AWARENESS.PROCESS_DPI_UNAWARE;

					using (LoadLibrary wm = new LoadLibrary("Shcore.dll"))
					{
						GetProcessDpiAwareness getProcessDpiAwareness = (GetProcessDpiAwareness)wm.GetDelegate("GetProcessDpiAwareness",	typeof(GetProcessDpiAwareness));

						if (getProcessDpiAwareness != null)
						{
							getProcessDpiAwareness(IntPtr.Zero, ref dpiAwareness);
						}
					}

					return dpiAwareness;
				}
				set
				{
					// If the export is missing, the set is silently skipped.
					using (LoadLibrary wm = new LoadLibrary("Shcore.dll"))
					{
						SetProcessDpiAwareness setProcessDpiAwareness = (SetProcessDpiAwareness)wm.GetDelegate("SetProcessDpiAwareness", typeof(SetProcessDpiAwareness));

						if (setProcessDpiAwareness != null)
						{
							setProcessDpiAwareness(value);
						}
					}
				}
			}

			/// <summary>
			/// Gets the monitor DPI where (0, 0) is undefined by layout units.
			/// </summary>
			public static PointF DefaultDpi { get { Init(); return dpi; } }

			/// <summary>
			/// Gets the monitor scale in percent or 0 if undefined.
			/// </summary>
			public static int ScalePercentage { get { Init(); return scale; } }
			
			/// <summary>
			/// Gets the monitor scale relative to 96 DPI.
			/// </summary>
			public static PointF DefaultScale { get { PointF normal = DefaultDpi; normal.X /= 96f; normal.Y /= 96f; return normal; } }
		}

		#endregion

		#endregion
	}
}
