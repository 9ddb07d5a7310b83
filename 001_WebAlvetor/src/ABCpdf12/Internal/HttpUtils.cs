/*
 * Provides URL encoding, decoding, path encoding and HTML encoding helpers. Each encoder scans the
 * string once and copies untouched runs in bulk from the last cut point. It creates a
 * StringBuilder only at the first character that needs escaping, and returns the input itself when
 * nothing changed.
 */
using System;
using System.Globalization;
using System.Text;

namespace WebAlvetor.ABCpdf12.Internal {
    internal static class HttpUtils {

        /// <summary>
        /// Writes '%' and the character code as at least two uppercase hex digits, so '/' (47)
        /// becomes "%2F".
        /// </summary>
        static void IntToHex(StringBuilder aSB, char aC) {
            aSB.Append('%');
            aSB.Append(((int)aC).ToString("X2", NumberFormatInfo.InvariantInfo));
        }

        /// <summary>Identical to System.Web.HttpUtility.</summary>
        public static string? UrlEncode(string? s) {
            int num;
            int cStart = 0;
            StringBuilder sb = null!;
            // Null and empty strings are returned as given.
            if (string.IsNullOrEmpty(s)) return s;
            // Letters, digits and !'()*-._ pass through, a space becomes '+', and any other ASCII
            // character becomes %XX.
            for (num = 0; num < s.Length; num++) {
                if (s[num] >= '0' && s[num] <= '9') {
                    continue;
                }
                if (s[num] >= 'A' && s[num] <= 'Z') {
                    continue;
                }
                if (s[num] >= 'a' && s[num] <= 'z') {
                    continue;
                }
                switch (s[num]) {
                    case '!':
                    case '\'':
                    case '(':
                    case ')':
                    case '*':
                    case '-':
                    case '.':
                    case '_':
                        break;
                    case ' ':
                        if (sb is null) sb = new StringBuilder();
                        sb.Append(s, cStart, num - cStart);
                        sb.Append('+');
                        cStart = num + 1;
                        break;
                    default:
                        if (sb is null) sb = new StringBuilder();
                        sb.Append(s, cStart, num - cStart);
                        if (s[num] < 128) {
                            IntToHex(sb, s[num]);
                            cStart = num + 1;
                        }
                        else {
                            // At the first non-ASCII character, the rest of the string from that
                            // point is encoded as UTF-8 and escaped byte by byte, and the method
                            // returns from inside the loop. For example, 'é' becomes the bytes C3
                            // A9 and is written "%C3%A9".
                            byte[] bytes;
                            if (num <= 0) {
                                bytes = Encoding.UTF8.GetBytes(s);
                            }
                            else {
                                // Every earlier character is ASCII and so takes one UTF-8 byte,
                                // which makes the total byte count minus num the length of the
                                // tail.
                                bytes = new byte[Encoding.UTF8.GetByteCount(s) - num];
                                Encoding.UTF8.GetBytes(s, num, (s.Length - num), bytes, 0);
                            }
                            // cStart now indexes bytes, and each unreserved run is turned back
                            // into text before the next escape.
                            cStart = 0;
                            for (int i = 0; i < bytes.Length; i++) {
                                if (bytes[i] >= 0x30 && bytes[i] <= 0x39) {
                                    continue;
                                }

                                if (bytes[i] >= 0x41 && bytes[i] <= 0x5a) {
                                    continue;
                                }

                                if (bytes[i] >= 0x61 && bytes[i] <= 0x7a) {
                                    continue;
                                }
                                switch (bytes[i]) {
                                    case 0x21:
                                    case 0x27:
                                    case 0x28:
                                    case 0x29:
                                    case 0x2a:
                                    case 0x2d:
                                    case 0x2e:
                                    case 0x5f:
                                        break;
                                    case 0x20:
                                        sb.Append(Encoding.UTF8.GetString(bytes, cStart, i - cStart));
                                        sb.Append('+');
                                        cStart = i + 1;
                                        break;
                                    default:
                                        sb.Append(Encoding.UTF8.GetString(bytes, cStart, i - cStart));
                                        IntToHex(sb, (char)bytes[i]);
                                        cStart = i + 1;
                                        break;
                                }
                            }
                            sb.Append(Encoding.UTF8.GetString(bytes, cStart, bytes.Length - cStart));
                            return sb.ToString();
                        }
                        break;
                }
            }
            // cStart is still 0 only if nothing was escaped, because each escape moves it to at
            // least 1.
            if (cStart <= 0) {
                return s;
            }
            sb.Append(s, cStart, s.Length - cStart);
            return sb.ToString();
        }

        /// <summary>Identical to System.Web.HttpUtility.</summary>
        public static string UrlDecode(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));

        /// <summary>Identical to System.Web.HttpRequest.Path.</summary>
        public static string? UrlPathEncode(string? s) {
            int cStart = 0;
            StringBuilder sb = null!;
            if (string.IsNullOrEmpty(s)) return s;
            // Only control characters and space, codes below 33, are escaped, so a space becomes
            // "%20". Everything else, non-ASCII included, is kept.
            for (int i = 0; i < s.Length; i++) {
                if (s[i] < 33) {
                    if (sb is null) sb = new StringBuilder();
                    sb.Append(s, cStart, i - cStart);
                    IntToHex(sb, s[i]);
                    cStart = i + 1;
                }
            }
            if (cStart <= 0) {
                return s;
            }
            sb.Append(s, cStart, s.Length - cStart);
            return sb.ToString();
        }

        /// <summary>Identical to System.Web.HttpUtility with unnecessary branches removed.</summary>
        public static string? HtmlEncode(string? s, bool raw = false) {
            string htmlEncoded;
            int cStart = 0;
            StringBuilder sb = null!;
            if (String.IsNullOrEmpty(s)) return s;
            for (int i = 0; i < s.Length; i++) {
                switch (s[i]) {
                    case '<': htmlEncoded = "&lt;"; break;
                    case '>': htmlEncoded = "&gt;"; break;
                    // With raw set, '"' is left as it is, while <, > and & are always replaced.
                    case '"': htmlEncoded = !raw ? "&quot;" : null!; break;
                    case '&': htmlEncoded = "&amp;"; break;
                    default: {
                        htmlEncoded = null!;
                        // Latin-1 characters 160 to 255 become decimal references, e.g. 'é' (233)
                        // becomes "&#233;".
                        if (s[i] >= 160 && s[i] <= 255) {
                            if (sb is null) sb = new StringBuilder(s.Length);
                            sb.Append(s, cStart, i - cStart);
                            sb.Append("&#");
                            sb.Append(((uint)s[i]).ToString(NumberFormatInfo.InvariantInfo));
                            sb.Append(';');
                            cStart = i + 1;
                        }
                        break;
                    }
                }
                // Characters handled by the Latin-1 branch leave htmlEncoded null, so they are not
                // appended a second time here.
                if (htmlEncoded is object) {
                    if (sb is null) sb = new StringBuilder(s.Length);
                    sb.Append(s, cStart, i - cStart);
                    sb.Append(htmlEncoded);
                    cStart = i + 1;
                }
            }
            if (cStart <= 0)
                return s;
            sb.Append(s, cStart, s.Length - cStart);
            return sb.ToString();
        }
    }
}
