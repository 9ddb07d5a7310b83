/*
 * Escapes strings for URL query text, URL paths and HTML, and unescapes query text. Each encoder
 * walks the input once. It keeps the start of the pending unchanged run in length and creates the
 * StringBuilder only at the first character that must change. When nothing changed, length is
 * still zero and the input string itself is returned. UrlEncodeChar is the shared helper that
 * writes a percent sign followed by the character code, in the format that am.bkj supplies.
 */
using System;
using System.Text;
using System.Globalization;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static class HttpUtils
	{
		/// <summary>
		/// Takes the code of c as a whole int, so callers pass single characters or single UTF-8
		/// bytes cast to char.
		/// </summary>
		private static void UrlEncodeChar(StringBuilder result, char c)
		{
			result.Append('%');
			result.Append(((int)c).ToString(am.bkj(1513025718), CultureInfo.InvariantCulture));
		}
	
		// alphanumeric and ! ' ( ) * - . _
		// space is converted to a +

		public static string UrlEncode(string s)
		{
			if (String.IsNullOrEmpty(s)) return s;
			int cnt;
			int length = 0;
			StringBuilder result = null;

			for (cnt = 0; cnt < s.Length; cnt++) {
				if (
					(s[cnt] >= '0' && s[cnt] <= '9') ||
					(s[cnt] >= 'A' && s[cnt] <= 'Z') ||
					(s[cnt] >= 'a' && s[cnt] <= 'z')
					) { }
				else switch (s[cnt]) {
					case '!':
					case '\'':
					case '(':
					case ')':
					case '*':
					case '-':
					case '.':
					case '_':
						break;
					// A space becomes '+'. For "a b" this copies "a", appends '+' and sets length
					// to 2, so the final copy adds "b" and gives "a+b".
					case ' ':
						if (result == null) result = new StringBuilder();
						result.Append(s, length, cnt - length);
						result.Append('+');
						length = cnt + 1;
						break;
					default:
						if (result == null) result = new StringBuilder();
						result.Append(s, length, cnt - length);
						// ASCII punctuation and control characters get one escape each. The first
						// character at 128 or above switches to the UTF-8 branch, which handles
						// the whole remaining tail and returns from inside the loop.
						if (s[cnt] < 128) {
							UrlEncodeChar(result, s[cnt]);
							length = cnt + 1;
						} else { //encode the rest as UTF-8
							byte[] utfBytes;
							// Every character before cnt is ASCII and so one UTF-8 byte, which is
							// why the tail's byte count is the total byte count minus cnt.
							if (cnt > 0) {
								utfBytes = new byte[Encoding.UTF8.GetByteCount(s) - cnt];
								Encoding.UTF8.GetBytes(s, cnt, s.Length - cnt, utfBytes, 0);
							} else utfBytes = Encoding.UTF8.GetBytes(s);
							// From here length indexes utfBytes, not s. Each byte of a multi-byte
							// sequence is 128 or more and lands in the default case, so a two-byte
							// character yields two escapes.
							length = 0;
						
							for (int i = 0; i < utfBytes.Length; i++) {
								if ( //safe characters ! ' ( ) * - . _
									(utfBytes[i] >= '0' && utfBytes[i] <= '9') ||
									(utfBytes[i] >= 'A' && utfBytes[i] <= 'Z') ||
									(utfBytes[i] >= 'a' && utfBytes[i] <= 'z')
									) { }
								else switch (utfBytes[i]) {
										case 33: // '!'
										case 39: // '\''
										case 40: // '('
										case 41: // ')'
										case 42: // '*'
										case 45: // '-'
										case 46: // '.'
										case 95: // '_'
											continue;
										case 32: // +
											result.Append(Encoding.UTF8.GetString(utfBytes, length, i - length));
											result.Append('+');
											length = i + 1;
											continue;
										default: //unsafe character
										{
											result.Append(Encoding.UTF8.GetString(utfBytes, length, i - length));
											UrlEncodeChar(result, (char)utfBytes[i]);
											length = i + 1;
											break;
										}
									}
							}
							result.Append(Encoding.UTF8.GetString(utfBytes, length, utfBytes.Length - length));

							return result.ToString();
						}
						break;
				}
			}
			if (length <= 0) return s;
			result.Append(s, length, s.Length - length);
			return result.ToString();
		}
		
		public static string UrlDecode(string s)
		{
			// '+' is turned back into a space before unescaping, so a literal plus survives only
			// if it arrives as a percent escape.
			return System.Uri.UnescapeDataString(s.Replace('+', ' '));
		}
		
		public static string UrlPathEncode(string s)
		{
			if (String.IsNullOrEmpty(s)) return s;
			int length = 0;
			StringBuilder result = null;

			//We are fine with all non control ascii characters
			for (int i = 0; i < s.Length; i++) { 
				// ' ' + 1 is 33, so control characters and the space itself are escaped, while
				// every other character, including non-ASCII, passes unchanged.
				if (s[i] < ' ' + 1) {
					if (result == null) result = new StringBuilder();
					result.Append(s, length, i - length);
					UrlEncodeChar(result, s[i]);
					length = i + 1;
				}
			}

			if (length <= 0) return s;
			result.Append(s, length, s.Length - length);
			return result.ToString();
		}


		public static string HtmlEncode(string s, bool keepQuot = false)
		{
			if (String.IsNullOrEmpty(s)) return s;

			int length = 0;
			StringBuilder result = null;

			for (int i = 0; i < s.Length; i++) {
				string replacement;
				// '<', '>', '&' and, unless keepQuot is true, '"' are replaced by fixed strings
				// from am.bkj. Characters 160 to 255 become a prefix from am.bkj, then the decimal
				// code, then ';', so code 233 gives the prefix followed by "233;".
				switch (s[i]) {
				case '<':
					replacement = am.bkj(1512789204);
					break;
				case '>':
					replacement = am.bkj(1512789155);
					break;
				case '"':
					replacement = (keepQuot ? null : am.bkj(1512789182));
					break;
				case '&':
					replacement = am.bkj(1512789131);
					break;
				default:
					replacement = null;
					if (s[i] >= 160 && s[i] <= 255)
					{
						if (result == null) result = new StringBuilder(s.Length);
						result.Append(s, length, i - length);
						result.Append(am.bkj(1512788446));
						result.Append(((uint)s[i]).ToString(CultureInfo.InvariantCulture));
						result.Append(';');
						length = i + 1;
					}
					break;
				}
				if (replacement != null)
				{
					if (result == null) result = new StringBuilder(s.Length);
					result.Append(s, length, i - length);
					result.Append(replacement);
					length = i + 1;
				}

			}

			if (length <= 0) return s;
			result.Append(s, length, s.Length - length);
			return result.ToString();
		}
	}
}
