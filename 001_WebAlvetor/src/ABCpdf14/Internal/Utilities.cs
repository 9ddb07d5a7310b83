/*
 * Collects static helpers for a PDF library: name packing and hash mixing, PDF and Unicode
 * character classes, Windows command-line argument quoting, binary search, char and byte
 * replacement, invariant-culture parsing, PDF date reading and writing, byte-pattern search, path
 * parsing, stream summaries, a delimiter escaping scheme, loose conversion of COM-style argument
 * values, and IP address ordering and formatting. Most helpers are independent and keep no state.
 * The EscapeString and Unescape methods share one format built on the U+001A control char, and
 * they let the caller keep the search-char array between calls through a ref parameter. The Com*
 * converters build on one another, with ComToStringEnum and ComToXRect going through ComToString.
 * The nested MonitorSettings binds Shcore.dll exports through the nested LoadLibrary wrapper, and
 * it caches the screen DPI in static fields on first read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using WebAlvetor.FlashEngine;

using SafePInvoke = WebAlvetor.TaskGarden.SafePInvoke;
namespace WebAlvetor.ABCpdf14.Internal
{
    internal static partial class Utilities
    {
        /// <summary>
        /// A pointer-sized -1 with every bit set; each read makes a new value, so nothing is
        /// shared.
        /// </summary>
        public static nint MinusOnePtr => new nint(-1);

        #region Hash computation

        /// <summary>
        /// Packs a four-char name into one int, first char in the top byte. For example, "ABCD"
        /// gives 0x41424344; a char above 0xFF spills into the byte of the char before it. A name
        /// of another length folds in every char, so that names sharing their first four chars
        /// ("Page", "Pages") get distinct codes.
        /// </summary>
        public static int GetCode(string inVal)
        {
            // For any length other than four, the chars are folded as h*31 + c, with overflow
            // wrapping; for example "AB" gives 65*31 + 66 = 2081, and the empty string gives 0.
            if (inVal.Length != 4) { int h = 0; unchecked { foreach (char c in inVal) h = h * 31 + c; } return h; }
            return (((int)inVal[0]) << 24) | (((int)inVal[1]) << 16) | (((int)inVal[2]) << 8) | (((int)inVal[3]));
        }

        /// <summary>
        /// Mixes v1 into the running hash v0 in place, so several fields can be chained into one
        /// code.
        /// </summary>
        public static void CombineHash(ref int v0, int v1) { v0 = CombineHash(v0, v1); }
        /// <summary>
        /// Multiplies the running value by 23, adds the new value, then adds back the top four bits
        /// of v0, which the multiply would otherwise push out; v0 = 1 and v1 = 2 give 25, while v0
        /// = -1 and v1 = 0 give -23 + 15 = -8.
        /// </summary>
        public static int CombineHash(int v0, int v1)
        {
            return (v0 * 23) + v1 + (int)(((uint)v0) >> 28);
        }

        /// <summary>
        /// These helpers call an interface member through a generic constraint on a by-ref value,
        /// so for a struct the call reaches the struct's own implementation on the caller's
        /// variable without boxing a copy.
        /// </summary>
        public static object InvokeITuple_Indexer<T>(ref T v, int index) where T : ITuple { return v[index]; }
        public static int InvokeIStructuralEquatable_GetHashCode<T>(ref T v, IEqualityComparer comparer) where T : struct, IStructuralEquatable { return v.GetHashCode(comparer); }
        public static bool InvokeIStructuralEquatable_Equals<T>(ref T v, object other, IEqualityComparer comparer) where T : struct, IStructuralEquatable { return v.Equals(other, comparer); }
        public static int InvokeIStructuralComparable_CompareTo<T>(ref T v, object other, IComparer comparer) where T : struct, IStructuralComparable { return v.CompareTo(other, comparer); }

        #endregion

        #region Int32 masking

        /// <summary>
        /// True only when v is above int.MaxValue; any negative value gives false.
        /// </summary>
        public static bool ExceedsClrLimit(long v)
        {
            return unchecked(v > int.MaxValue);
        }

        /// <summary>
        /// Tests whether v0 + v1 would pass int.MaxValue without forming the sum: v0 moves to the
        /// right-hand side instead. For example, v0 = 2,000,000,000 leaves room of 147,483,647, so
        /// v1 = 200,000,000 gives true.
        /// </summary>
        public static bool ExceedsClrLimit(long v0, long v1)
        {
            return unchecked(v0 > int.MaxValue || v1 > int.MaxValue - v0);
        }

        #endregion

        #region Character classification functions

        /// <summary>
        /// Covers exactly six chars: space, CR, LF, tab, NUL and form feed; IsPdfRegular treats
        /// each of them as the end of a token.
        /// </summary>
        public static bool IsPdfWhiteSpace(char ch)
        {
            return (ch == ' ' || ch == '\r' || ch == '\n' || ch == '\t' || ch == '\0' || ch == '\f');
        }

        // "When one of the delimiter characters is encountered, 
        // it serves to mark the beginning or end of a token"
        public static bool IsPdfDelimiter(char ch)
        {
            // Ten chars: the four bracket pairs plus '%' and '/'; each of them ends whatever token
            // came before it.
            return (ch == '(' || ch == ')' ||
                ch == '<' || ch == '>' ||
                ch == '{' || ch == '}' ||
                ch == '[' || ch == ']' ||
                ch == '%' || ch == '/');
        }

        // "White space character or delimiter marks the end of the token;..."
        public static bool IsPdfRegular(char ch)
        {
            // Anything that is neither white space nor delimiter is regular, so letters, digits,
            // '#', '+', '-' and '.' all continue a token, and so does any char above U+00FF.
            return !IsPdfWhiteSpace(ch) && !IsPdfDelimiter(ch);
        }

        #endregion

        #region Whitespace

        /// <summary>
        /// Space plus the five control chars U+0009 through U+000D; unlike IsPdfWhiteSpace it
        /// leaves out NUL and includes vertical tab. ParsePdfDate uses it to skip white space after
        /// a Z.
        /// </summary>
        public static bool IsParsedWhite(char c)
        {
            return c == ' ' || (c >= '\x009' && c <= '\x00D');
        }

        /// <summary>
        /// A wider set than IsParsedWhite: it adds next line, no-break space, the Unicode space
        /// separators, line and paragraph separators, zero-width space, U+180E and the byte order
        /// mark U+FEFF.
        /// </summary>
        public static bool IsTrimmed(char c)
        {
            switch (c)
            {
                case ' ':
                case '\x0009':
                case '\x000A':
                case '\x000B':
                case '\x000C':
                case '\x000D':
                case '\x0085':
                case '\x00A0':
                case '\x1680':
                case '\x180E':
                case '\x2000':
                case '\x2001':
                case '\x2002':
                case '\x2003':
                case '\x2004':
                case '\x2005':
                case '\x2006':
                case '\x2007':
                case '\x2008':
                case '\x2009':
                case '\x200A':
                case '\x200B':
                case '\x2028':
                case '\x2029':
                case '\x202F':
                case '\x205F':
                case '\x3000':
                case '\xFEFF': return true;
            }
            return false;
        }

        /// <summary>
        /// Scans forward from i and returns the first index whose char IsTrimmed rejects; when the
        /// rest is all trimmable, or i is at or past the end, it returns -1. For example, two
        /// spaces, a no-break space and 'x' give 3 when scanned from 0.
        /// </summary>
        public static int IndexOfNotTrimmed(string s, int i)
        {
            for (; i < s.Length; i++)
            {
                if (!IsTrimmed(s[i]))
                {
                    return i;
                }
            }

            return -1;
        }

        #endregion

        #region Command-line string-form arg escaping

        /// <summary>
        /// Returns the string the worker hands back, which is arg unchanged or in plain quotes;
        /// when the worker returns null, it returns the text of the builder the worker created.
        /// </summary>
        public static string EscapeCommandLineArgWindows(string arg, bool useCmd)
        {
            StringBuilder builder = null;
            string result = EscapeCommandLineArgWindows(ref builder, arg, useCmd);
            if (result == null)
            {
                return builder.ToString();
            }

            return result;
        }

        /// <summary>
        /// Writes arg so that a Windows program parsing its command line reads it back as one
        /// argument, and so does cmd.exe when useCmd is set. It returns a string when no builder
        /// was needed, either arg itself or arg in plain quotes. Otherwise it appends the result to
        /// builder, creating builder when the caller passed null, and returns null. Text already in
        /// builder stays in place, and the argument goes after it.
        /// </summary>
        public static string EscapeCommandLineArgWindows(ref StringBuilder builder, string arg, bool useCmd)
        {
            int i, back, start;
            // destLen marks where this argument's output starts in builder; while builder.Length
            // still equals it, nothing has been written and the opening quote is still due.
            int destLen = builder == null ? 0 : builder.Length;
            bool wildcard = false;
            start = 0;
            // back holds the index of the first backslash in the current unbroken run, or -1.
            // Every other char resets it, so only backslashes directly before a quote or the end
            // of arg are doubled.
            back = -1;
            for (i = 0; i < arg.Length; i++)
            {
                // Scan forward for anything that needs escaping
                switch (arg[i])
                {
                // Only the first backslash of a run is recorded; later ones in the same run leave
                // back unchanged, so back..i spans the whole run.
                case '\\':
                    // Remember the backslash position
                    // If the string ends in a backslash, Windows requires it to be escaped
                    // to stop the terminating quote being, uh, escaped.
                    if (back >= 0)
                    {
                        continue;
                    }

                    back = i;
                    continue;
                case '"':
                    {
                        // Backslashes are literal except when preceding a quote
                        // If they precede a quote, they need to be escaped to stop the quote
                        // being escaped also. We provide enough space to escape every
                        // character in the string with a backslash just to keep it O(n).
                        if (builder == null)
                        {
                            builder = new StringBuilder(arg.Length + (useCmd ? 6 : 3));
                        }

                        // The first write for this argument opens the quotes; under cmd the opener
                        // is ^", where the caret makes cmd pass the quote through literally.
                        if (destLen >= builder.Length)
                        {
                            builder.Append(useCmd ? "^\"" : "\"");
                        }

                        builder.Append(arg, start, i - start);
                        if (back >= 0)
                        {
                            // Writes the backslash run a second time, doubling it, before the
                            // escaped quote. For example, a, two backslashes, a quote and b come
                            // out as a, four backslashes, backslash-quote and b, which the Windows
                            // parser reads back as two backslashes and a quote.
                            builder.Append(arg, back, i - back);
                            back = -1;
                        }

                        builder.Append(useCmd ? "\\^\"" : "\\\"");
                        // start is set past the current position, because the quote at i has
                        // already been written in its escaped form.
                        start = i + 1;
                        continue;
                    }
                // Under cmd a newline gets a caret before it; in either mode the argument is
                // marked as needing quotes.
                case '\n':
                    if (useCmd)
                    {
                        if (builder == null)
                        {
                            builder = new StringBuilder(arg.Length + 6);
                        }

                        if (destLen >= builder.Length)
                        {
                            builder.Append("^\"");
                        }

                        builder.Append(arg, start, i - start);
                        builder.Append('^').Append(arg[i]);
                        start = i + 1;
                    }

                    wildcard = true;
                    back = -1;
                    continue;
                case '\r':
                    if (useCmd)
                    {
                        // A CR that is not followed by LF is handled like a lone newline; a CR LF
                        // pair gets one caret before both chars, and the loop skips the LF.
                        if (i + 1 >= arg.Length || arg[i + 1] != '\n')
                        {
                            goto case '\n';
                        }

                        if (builder == null)
                        {
                            builder = new StringBuilder(arg.Length + 7);
                        }

                        if (destLen >= builder.Length)
                        {
                            builder.Append("^\"");
                        }

                        builder.Append(arg, start, i - start);
                        builder.Append('^').Append(arg, i, 2);
                        start = i + 2;
                        i++;
                    }

                    wildcard = true;
                    back = -1;
                    continue;
                case '(':
                case ')':
                case '%':
                case '!':
                case '^':
                case '<':
                case '>':
                case '&':
                case '|':
                    // Under cmd, each of these cmd metacharacters gets a caret in front, and start
                    // stays at i so the char itself is copied by the next append. Outside cmd they
                    // are ordinary chars and need neither escaping nor quotes.
                    if (useCmd)
                    {
                        if (builder == null)
                        {
                            builder = new StringBuilder(arg.Length + 5);
                        }

                        if (destLen >= builder.Length)
                        {
                            builder.Append("^\"");
                        }

                        builder.Append(arg, start, i - start);
                        builder.Append('^');
                        start = i;
                    }

                    back = -1;
                    continue;
                case ' ':
                case '\t':
                case '\v':
                case '\f':
                case '\u00a0':
                    // White space forces the argument into quotes but needs no escaping of its
                    // own, so it only sets the wildcard flag.
                    wildcard = true;
                    back = -1;
                    continue;
                default:
                    // Any other char ends a backslash run, so those backslashes are copied once.
                    back = -1;
                    break;
                } // switch
            } // for

            // prefix
            if (builder == null)
            {
                // Nothing needed escaping: an argument without white space or newlines is returned
                // unchanged, even when it ends in backslashes.
                if (!wildcard)
                {
                    return arg;
                }

                // White space but no trailing backslashes: plain quotes are enough, so my file
                // becomes "my file".
                if (back < 0)
                {
                    return '"' + arg + '"';
                }

                // unable to fix in place
                useCmd = false;
                // Trailing backslashes inside quotes must be doubled, so a builder is needed. It
                // always uses plain quotes here and is sized for arg, the repeated backslashes and
                // two quotes; C:\my dir\ becomes "C:\my dir\\".
                builder = new StringBuilder(arg.Length + (arg.Length - back) + 2);
                builder.Append('"');
            }
            else
            {
                // When the caller's builder has nothing written for this argument and no quotes
                // are needed, arg is simply appended.
                if (destLen >= builder.Length && !wildcard)
                {
                    builder.Append(arg);
                    return null;
                }

                // Reserves room for the rest of arg and the repeated trailing backslashes, plus
                // quote chars. That is two when an opening plain quote is still due or the closer
                // is cmd's ^", and one for a lone closing quote. The total is capped at
                // int.MaxValue instead of wrapping.
                int append = arg.Length - start + (back < 0 ? 0 : arg.Length - back)
                        + (destLen >= builder.Length | useCmd ? 2 : 1);
                append = builder.Length > int.MaxValue - append ? int.MaxValue : builder.Length + append;
                if (builder.Capacity < append)
                {
                    builder.Capacity = append;
                }

                // When the caller's builder has nothing written yet but white space is present,
                // plain quotes are used, and useCmd is cleared so the closing quote matches.
                if (destLen >= builder.Length)
                {
                    useCmd = false;
                    builder.Append('"');
                }
            }

            // Copies the tail after the last escape, then repeats any trailing backslash run so
            // that the closing quote is not read as escaped.
            builder.Append(arg, start, arg.Length - start);
            if (back >= 0)
            {
                builder.Append(arg, back, arg.Length - back);
            }

            builder.Append(useCmd ? "^\"" : "\"");
            return null;
        }

        // Tries to interpret the program exit code
        public static string ExitCodeToError(uint code)
        {
            // Returns a short label for a fixed set of exception and status codes a process can
            // exit with; any other code, such as 0 or 1, gives null.
            switch (code)
            {
            case 0x00000080U: return "Wait abandoned";
            case 0x000000C0U: return "User APC";
            case 0x00000102U: return "Timeout";
            case 0x00000103U: return "Pending";
            case 0x00010001U: return "Debugger handled exception";
            case 0x00010002U: return "Debugger continue";
            case 0x40000005U: return "Segment notification";
            case 0x40000015U: return "Fatal application exit";
            case 0x40010003U: return "Debugger terminated thread";
            case 0x40010004U: return "Debugger terminated process";
            case 0x40010005U: return "Control-C exit";
            case 0x40010006U: return "Debugger printed exception";
            case 0x40010007U: return "Debugger RIP exception";
            case 0x40010008U: return "Control-Break exit";
            case 0x40010009U: return "Debugger command exception";
            case 0x80000001U: return "Guard page violation";
            case 0x80000002U: return "Datatype misalignment";
            case 0x80000003U: return "Breakpoint";
            case 0x80000004U: return "Single step";
            case 0x80000026U: return "Long jump";
            case 0x80000029U: return "Unwind consolidate";
            case 0x80010001U: return "Debugger did not handle exception";
            case 0xC0000005U: return "Access violation";
            case 0xC0000006U: return "In-page error";
            case 0xC0000008U: return "Invalid handle";
            case 0xC000000DU: return "Invalid parameter";
            case 0xC0000017U: return "Out of memory";
            case 0xC000001DU: return "Illegal instruction";
            case 0xC0000025U: return "Noncontinuable exception";
            case 0xC0000026U: return "Invalid disposition";
            case 0xC000008CU: return "Array bounds exceeded";
            case 0xC000008DU: return "Floating-point denormal operand";
            case 0xC000008EU: return "Integer overflow";
            case 0xC000008FU: return "Floating-point inexact result";
            case 0xC0000090U: return "Floating-point invalid operation";
            case 0xC0000091U: return "Floating-point overflow";
            case 0xC0000092U: return "Floating-point stack check";
            case 0xC0000093U: return "Floating-point underflow";
            case 0xC0000094U: return "Integer divide-by-zero";
            case 0xC0000095U: return "Integer overflow";
            case 0xC0000096U: return "Privileged instruction";
            case 0xC00000FDU: return "Stack overflow";
            case 0xC0000135U: return "DLL not found";
            case 0xC0000138U: return "Ordinal not found";
            case 0xC0000139U: return "Entry point not found";
            case 0xC000013AU: return "Application terminated by Control-C";
            case 0xC0000142U: return "DLL initialization failed";
            case 0xC00002B4U: return "Multiple floating-point faults";
            case 0xC00002B5U: return "Multiple floating-point traps";
            case 0xC00002C9U: return "Register NaT consumption";
            case 0xC0000374U: return "Heap corruption";
            case 0xC0000409U: return "Stack buffer overrun";
            case 0xC0000417U: return "Invalid C runtime parameter";
            case 0xC0000420U: return "Assertion failure";
            case 0xC015000FU: return "Activation context early deactivation";
            case 0xC0150010U: return "Activation context invalid deactivation";
            default:        return null;
            }
        }

        #endregion

        #region Binary search

        /// <summary>
        /// Binary search over s[index..index+count), whose chars must be in ascending order. It
        /// returns the match index, or the bitwise complement of where ch would be inserted; for s
        /// = "aceg" and ch = 'd', the probes hit 'c' then 'e' and the result is ~2 = -3. An empty
        /// range gives ~index.
        /// </summary>
        public static int BinarySearch(string s, int index, int count, char ch)
        {
            if (count <= 0)
                return ~index;

            var lo = index;
            var hi = index + count - 1;

            do
            {
                var i = (lo + hi) / 2;

                if (ch > s[i])
                {
                    lo = i + 1;
                    continue;
                }

                if (ch < s[i])
                {
                    hi = i - 1;
                    continue;
                }

                return i;
            }
            while (lo <= hi);

            return ~lo;
        }
        
        #endregion

        #region Extension methods

        /// <summary>
        /// Uses the same return convention as the string overload: the index found, or the
        /// complement of the insertion point, so an empty list gives -1. The list must be sorted by
        /// the comparer in use, and among equal items any one may be returned.
        /// </summary>
        public static int BinarySearch<T>(this IList<T> list, T value, Func<T, T, int> comparer = null)
        {
            var low = 0;
            var high = list.Count - 1;

            if (low > high)
                return ~low;
                        
            int index, c;
            // Comparer<T>.Default is fetched only when no comparer was given, and each probe
            // checks comparer to pick which one to call.
            var defaultComparer = comparer == null ? Comparer<T>.Default : null;

            do
            {
                index = (low + high) / 2;

                c = comparer == null ? defaultComparer.Compare(value, list[index]) : comparer(value, list[index]);

                if (c == 0)
                    return index;

                if (c < 0)
                {
                    high = index - 1;
                    continue;
                }

                if (c > 0)
                {
                    low = index + 1;
                    continue;
                }

                return index;
            }
            while (low <= high);

            return ~low;
        }

        #endregion

        #region Character replacement

        /// <summary>
        /// Replaces every char from oldChars with newChar and returns s itself when none occurs.
        /// The work is limited to the span between the first and last match; for "a-b_c" with
        /// oldChars {'-', '_'} and a space, the span is indexes 1 to 3 and the result is "a b c".
        /// </summary>
        public static string Replace(string s, char[] oldChars, char newChar)
        {
            if (oldChars.Length == 0)
            {
                return s;
            }

            if (oldChars.Length == 1)
            {
                return s.Replace(oldChars[0], newChar);
            }

            var lastIndex = s.LastIndexOfAny(oldChars);
            if (lastIndex < 0)
            {
                return s;
            }

            // Searches only before lastIndex. Finding nothing means the char at lastIndex is the
            // only match in the string, so a single-char Replace covers it.
            var firstIndex = s.IndexOfAny(oldChars, 0, lastIndex);
            if (firstIndex < 0)
            {
                return s.Replace(s[lastIndex], newChar);
            }

            StringBuilder builder = new StringBuilder(s);
            var len = lastIndex + 1 - firstIndex;

            foreach (var oldChar in oldChars)
            {
                builder.Replace(oldChar, newChar, firstIndex, len);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Returns the substring s[index..index+count) with every char of oldChars replaced by
        /// newChar; with no oldChars or a zero count, the substring is only cut out.
        /// </summary>
        public static string ReplaceSubstring(string s, int index, int count, char[] oldChars, char newChar)
        {
            if (oldChars.Length == 0 || count <= 0 || index < 0 || index + count > s.Length)
            {
                return s.Substring(index, count);
            }

            if (oldChars.Length == 1)
            {
                return s.Substring(index, count).Replace(oldChars[0], newChar);
            }

            // Searches backward from the range's last char over count chars, so matches outside
            // the range are ignored.
            var lastIndex = s.LastIndexOfAny(oldChars, index + count - 1, count);
            if (lastIndex < 0)
            {
                return s.Substring(index, count);
            }

            var firstIndex = s.IndexOfAny(oldChars, index, lastIndex - index);
            if (firstIndex < 0)
            {
                return s.Substring(index, count).Replace(s[lastIndex], newChar);
            }

            // The builder holds only the substring, so the match span is shifted by index into its
            // coordinates. For "xx a-b_c" with index 3 and count 5, the matches sit at 4 and 6,
            // and the span becomes start 1, length 3 in "a-b_c". The result is "a b c".
            StringBuilder builder = new StringBuilder(s, index, count, count);
            count = lastIndex + 1 - firstIndex;
            firstIndex -= index;

            foreach (var oldChar in oldChars)
            {
                builder.Replace(oldChar, newChar, firstIndex, count);
            }

            return builder.ToString();
        }

        #endregion

        #region Byte array replacement

        /// <summary>
        /// Replaces each non-overlapping occurrence of search, scanning left to right; an empty
        /// replace deletes the matches. When search is empty or longer than data, data itself comes
        /// back; otherwise the result is a new array, even when nothing matched.
        /// </summary>
        public static byte[] Replace(byte[] data, byte[] search, byte[] replace)
        {
            if (data.Length < search.Length || search.Length == 0)
            {
                return data;
            }

            List<byte> outData = new List<byte>((int)(data.Length * 1.1));

            int i, j;
            i = 0;
            
            // lastIndex is one past the last position where search can still start; the tail loop
            // copies the bytes from there on.
            var lastIndex = data.Length - search.Length + 1;
            i = 0;

            while (i < lastIndex)
            {
                bool matched = true;
                for (j = 0; j < search.Length; j++)
                {
                    matched = data[i + j] == search[j];
                    if (!matched)
                        break;
                }

                if (matched)
                {
                    outData.AddRange(replace);
                    // Skips past the match, and the i++ below adds the last step. For data
                    // {1,2,3,2,3}, search {2,3} and replace {9}, the matches at 1 and 3 give
                    // {1,9,9}.
                    i += search.Length - 1;
                }
                else
                {
                    outData.Add(data[i]);
                }

                i++;
            }

            for (; i < data.Length; i++)
            {
                outData.Add(data[i]);
            }

            return outData.ToArray();
        }
        
        #endregion

        #region Misc

        /// <summary>
        /// Transforms each point in place with the matrix's own TransformPoint.
        /// </summary>
        public static void TransformPoints(MatrixD matrix, PointD[] points)
        {
            var c = points.Length;

            for (int i = 0; i < c; i++)
            {
                points[i] = matrix.TransformPoint(points[i]);
            }
        }

        /// <summary>
        /// Applies the transform in place as x' = m11*x + m21*y + dx and y' = m12*x + m22*y + dy;
        /// with m11 = 2, m22 = 3, dx = 10 and the rest zero, (1, 1) becomes (12, 3).
        /// </summary>
        public static void TransformPoints(NTransform trans, PointD[] points)
        {
            // The loop uses these identity starting values for any coefficient that GetTransform
            // leaves unchanged.
            double m11 = 1, m12 = 0, m21 = 0, m22 = 1, dx = 0, dy = 0;
            double x, y;
            trans.GetTransform(ref m11, ref m12, ref m21, ref m22, ref dx, ref dy);

            var c = points.Length;

            for (int i = 0; i < c; i++)
            {
                // x and y are copied first because X is overwritten before Y is computed from the
                // old X.
                x = points[i].X;
                y = points[i].Y;
                points[i].X = m11 * x + m21 * y + dx;
                points[i].Y = m12 * x + m22 * y + dy;
            }
        }

        /// <summary>
        /// All these parsers use the invariant culture, so '.' is always the decimal point. The
        /// Integer style allows surrounding white space and a leading sign, but no thousands
        /// separators or decimal point. The Float style used for doubles also allows a decimal
        /// point and an exponent.
        /// </summary>
        public static bool TryParseInt32(string s, out int outV)
        {
            return int.TryParse(s, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out outV);
        }

        public static bool TryParseUInt32(string s, out uint outV)
        {
            return uint.TryParse(s, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out outV);
        }

        public static bool TryParseInt64(string s, out long outV)
        {
            return long.TryParse(s, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out outV);
        }

        public static bool TryParseDouble(string s, out double outV)
        {
            return double.TryParse(s, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out outV);
        }

        /// <summary>
        /// Matches s against the enum's names ignoring case; Enum.TryParse also accepts numeric
        /// text. If that fails, it compares s with the alias keys, ordinal and ignoring case, and
        /// takes the first alias that matches.
        /// </summary>
        public static bool TryParseEnum<T>(string s, KeyValuePair<string, T>[] aliasList, ref T outV) where T : struct, IConvertible
        {
            // Enum.TryParse writes outV even when it fails, so after a false return outV holds
            // default(T), not the value it had on entry.
            if (Enum.TryParse<T>(s, true, out outV))
            {
                return true;
            }
            if (aliasList != null)
            {
                for (int i = 0; i < aliasList.Length; i++)
                {
                    if (s.Equals(aliasList[i].Key, StringComparison.OrdinalIgnoreCase))
                    {
                        outV = aliasList[i].Value;
                        return true;
                    }
                }
            }

            return false;
        }

        public static bool TryParseInt32(ReadOnlySpan<char> s, out int outV)
        {
            return int.TryParse(s, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out outV);
        }

        public static bool TryParseUInt32(ReadOnlySpan<char> s, out uint outV)
        {
            return uint.TryParse(s, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out outV);
        }

        public static bool TryParseInt64(ReadOnlySpan<char> s, out long outV)
        {
            return long.TryParse(s, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out outV);
        }

        public static bool TryParseDouble(ReadOnlySpan<char> s, out double outV)
        {
            return double.TryParse(s, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out outV);
        }

        /// <summary>
        /// Span form of the overload above, with the same order of name match then alias match and
        /// the same effect on outV.
        /// </summary>
        public static bool TryParseEnum<T>(ReadOnlySpan<char> s, KeyValuePair<string, T>[] aliasList, ref T outV) where T : struct, IConvertible
        {
            if (Enum.TryParse<T>(s, true, out outV))
            {
                return true;
            }
            if (aliasList != null)
            {
                for (int i = 0; i < aliasList.Length; i++)
                {
                    if (s.Equals(aliasList[i].Key.AsSpan(), StringComparison.OrdinalIgnoreCase))
                    {
                        outV = aliasList[i].Value;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Reads a PDF date string into a DateTime; null, empty or rejected input gives
        /// default(DateTime). When allowLocal is false, a date carrying an offset is converted to
        /// UTC. When it is true, such a date is converted to local time, as the framework's parse
        /// does by default.
        /// </summary>
        public static DateTime ParsePdfDate(string s, bool allowLocal)
        {
            if (string.IsNullOrEmpty(s))
            {
                return new DateTime();
            }

            // The PDF date is supposedly in this format:
            // (D:YYYYMMDDHHmmSSOHH'mm)
            // where:
            //
            // YYYY is the year
            // MM is the month
            // DD is the day (01-31)
            // HH is the hour (00-23)
            // mm is the minute (00-59)
            // SS is the second (00-59)
            // O is the relationship of local time to Universal Time, and is either
            // the + sign, the - sign, or the letter Z, indicating that local time is
            // later than, earlier than, or equal to Universal Time, respectively
            // (the Z indicates Zulu time, which is another way of expressing
            // Greenwich Mean Time).
            // HH' is the absolute value of the offset from Universal Time in hours (00-23)
            // mm  is the absolute value of the offset from Universal Time in minutes (00-59)
            //
            // Date strings are inconsistent, could have a timezone on the end, or could be a
            // different format.  Try to test each possibility, if it fits, return it.
            
            // If there are any "<" characters in the datestring, return a
            // default datetime and don't do any further processing on this string,
            // because who knows what it is.

            if (s.IndexOf("<", StringComparison.Ordinal) >= 0)
            {
                return new DateTime();
            }

            // We cannot do anything about ":" chars that aren't preceded by a D.
            // And they crash DateTime.  So they will be removed.
            int pt = 0;
            // The search starts at index 1, so a colon at index 0 is never tested; any later colon
            // must directly follow 'D', or the whole string is rejected.
            while ((pt = s.IndexOf(':', pt + 1)) >= 1)
            {
                if (s[pt - 1] != 'D')
                {
                    return new DateTime();
                }
            }

            // This runs after the colon check, so the apostrophe in an offset such as +01'00
            // becomes a colon, giving the +01:00 form that the zzz pattern reads.
            s = s.Replace('\'', ':');

            // Strip the Z off the end if it's there.
            int end = s.IndexOf('Z');

            DateTime result;
            // With a Z, only white space, digits and colons may follow it. The Z and everything
            // after it are then dropped, and the second pattern list reads the rest as UTC.
            // Without a Z, the first list tries every precision from year down to second, each
            // with or without an offset. For example, a string ending 030405+01'00 read with
            // allowLocal false has the time 03:04:05 at +01:00 and comes back as 02:04:05 UTC.
            if (end >= 0)
            {
                // Mustn't end any differently after the Z.
                for (int i = end; ++i < s.Length; )
                {
                    if (!IsParsedWhite(s[i]))
                    {
                        if ((s[i] < '0' || s[i] > '9') 
                            && s[i] != ':')
                        {
                            return new DateTime();
                        }
                    }
                }

                s = s.Substring(0, end);
            }
            else
            {
                // Check for all the different date formats.
                if (DateTime.TryParseExact(s, new string[]
                    {
                        "yyyyMMddHHmmsszzz",
                        "yyyyMMddHHmmsszz",
                        "yyyyMMddHHmmssz",
                        "yyyyMMddHHmmss",
                        "yyyyMMddHHmmzzz",
                        "yyyyMMddHHmmzz",
                        "yyyyMMddHHmmz",
                        "yyyyMMddHHmm",
                        "yyyyMMddHHzzz",
                        "yyyyMMddHHzz",
                        "yyyyMMddHHz",
                        "yyyyMMddHH",
                        "yyyyMMddzzz",
                        "yyyyMMddzz",
                        "yyyyMMddz",
                        "yyyyMMdd",
                        "yyyyMMzzz",
                        "yyyyMMzz",
                        "yyyyMMz",
                        "yyyyMM",
                        "yyyyzzz",
                        "yyyyzz",
                        "yyyyz",
                        "yyyy"
                    }, DateTimeFormatInfo.InvariantInfo, allowLocal ? (DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.NoCurrentDateDefault) : 
                    (DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.NoCurrentDateDefault | DateTimeStyles.AdjustToUniversal), 
                    out result))
                {
                    return result;
                }
            }

            // Runs for Z strings and for strings the first list rejected. It allows a fraction
            // after the seconds, written straight on or after a dot, and assumes UTC only when a Z
            // was present. When this parse fails too, TryParseExact leaves result as
            // default(DateTime).
            DateTime.TryParseExact(s, new string[] 
                {
                    "yyyyMMddHHmmssFFFFFFFFFF", 
                    "yyyyMMddHHmmssFFFFFFFFF", 
                    "yyyyMMddHHmmssFFFFFFFF", 
                    "yyyyMMddHHmmssFFFFFFF", 
                    "yyyyMMddHHmmssFFFFFF", 
                    "yyyyMMddHHmmssFFFFF", 
                    "yyyyMMddHHmmssFFFF", 
                    "yyyyMMddHHmmssFFF", 
                    "yyyyMMddHHmmssFF", 
                    "yyyyMMddHHmmssF", 
                    "yyyyMMddHHmmss.FFFFFFFFFF", 
                    "yyyyMMddHHmmss.FFFFFFFFF" 
                }, CultureInfo.InvariantCulture, (end < 0) ? 
                    (DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.NoCurrentDateDefault) : 
                    (DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.NoCurrentDateDefault | DateTimeStyles.AssumeUniversal), 
                    out result);

            return result;
        }
        
        /// <summary>
        /// Writes the DateTime as a PDF date string in the invariant culture. UTC gives
        /// D:yyyyMMddHHmmssZ, and an unspecified kind gives the digits with no zone.
        /// </summary>
        public static string FormatPdfDate(DateTime date)
        {
            // Possibilities for a date:
            // Utc:     D:YYYYMMDDHHmmssZ
            // Local:   D:YYYYMMDDHHmmssOHH'mm'
            // maybe different depending on kind
            DateTimeKind kind = date.Kind;
            switch (kind)
            {
            case DateTimeKind.Utc:
                return string.Format(DateTimeFormatInfo.InvariantInfo, "D:{0:yyyyMMddHHmmssZ}", date);

            case DateTimeKind.Local:
                // The local offset is the difference between the value and its UTC form; a zero
                // offset is written with Z, just like a UTC time.
                TimeSpan ts = date.Subtract(date.ToUniversalTime());
                if (ts == TimeSpan.Zero)
                {
                    return string.Format(DateTimeFormatInfo.InvariantInfo, "D:{0:yyyyMMddHHmmssZ}", date);
                }

                // Hours take a sign from the +00;-00 pattern, while minutes print without one; an
                // offset of -5:30 gives ts.Hours = -5 and ts.Minutes = -30 and is written -05'30'.
                return string.Format(
                    CultureInfo.InvariantCulture, "D:{0:yyyyMMddHHmmss}{1:+00;-00}'{2:00;00}'", date, ts.Hours, ts.Minutes);

            default:
                return string.Format(DateTimeFormatInfo.InvariantInfo, "D:{0:yyyyMMddHHmmss}", date);
            }
        }

        #endregion

        #region Native pointer compare

        /// <summary>
        /// Compares the first value.Length bytes at data with the chars of value, each byte against
        /// a char code, so only chars up to U+00FF can match. len is the number of bytes the caller
        /// says can be read at data; a len shorter than value returns false before any read.
        /// </summary>
        public static bool StartsWith(nint data, uint len, string value)
        {
            if (len < value.Length)
                return false;
            for (int i = 0; i < value.Length; i++)
            {
                if (SafeUtils.Marshal_ReadByte(data, i) != value[i])
                    return false;
            }
            return true;
        }

        #endregion

        /// <summary>
        /// Same byte-against-char test, on a managed array.
        /// </summary>
        public static bool StartsWith(byte[] data, string value)
        {
            if (data.Length < value.Length)
            {
                return false;
            }

            for (int i = 0; i < value.Length; i++)
            {
                if (data[i] != value[i])
                {
                    return false;
                }
            }

            return true;
        }

        public static int IndexOf(byte[] data, string value)
        {
            return IndexOf(data, value, 0, data.Length);
        }

        // Be careful with char vs. byte in String.IndexOf
        public static int IndexOf(byte[] data, string value, int index, int count)
        {
            // An empty value matches at 0, whatever index is; a range shorter than value cannot
            // match.
            if (value.Length <= 0)
                return 0;
            if (count < value.Length)
                return -1;

            // lastIndex is one past the last start position where value still fits inside the
            // range.
            var lastIndex = index + count - value.Length + 1;
            // The first char is cast to byte, which keeps only its low eight bits, and
            // Array.IndexOf finds candidate starts by that byte.
            var bFirst = (byte)value[0];
            var pos = Array.IndexOf(data, bFirst, index, lastIndex - index);

            // nothing found
            if (pos < 0)
                return -1;

            // single character 
            if (value.Length == 1)
                return pos;

            // didn't match first character, try again
            for (; ; )
            {
                // Each candidate is checked char by char; on a mismatch the search resumes one
                // byte later. For data "abcabd" and value "abd", the candidate at 0 fails at 'c'
                // and the one at 3 matches, giving 3.
                var j = 1;
                for (; j < value.Length; j++)
                {
                    if (data[pos + j] != value[j])
                        break;
                }

                if (j >= value.Length)
                    return pos;

                pos = pos + 1;
                pos = Array.IndexOf(data, bFirst, pos, lastIndex - pos);

                // nothing found
                if (pos < 0)
                    return -1;
            }
        }
                
        /// <summary>
        /// Compares the extension of path with the extension of each entry, ignoring case, so
        /// entries may be written "x.pdf" or ".pdf". A bare "pdf" has no dot and gives an empty
        /// extension, so it matches only paths that have none.
        /// </summary>
        public static bool HasFileExtension(string path, params string[] extensions)
        {
            var ext = FindFileExtension(path);

            for (int i = 0; i < extensions.Length; i++)
            {
                if (FindFileExtension(extensions[i]).Equals(ext, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the text after the last dot, but only when no slash, backslash or colon comes
        /// after that dot. For example, "dir.v2/file" gives "" and "a.tar.gz" gives "gz". Null
        /// gives null.
        /// </summary>
        /// <summary>
        /// The file extensions, without the dot, that ExporterFactory saves through an exporter.
        /// </summary>
        public const string ExportTypeXPS = "xps";
        public const string ExportTypeDocX = "docx";
        public const string ExportTypeHTM = "htm";
        public const string ExportTypeHTML = "html";
        /// <summary>
        /// Exported pages name their images by paths relative to the page's own folder.
        /// </summary>
        public const string ImagePathRoot = "./";

        /// <summary>
        /// Two more cases: ".hidden" gives "hidden", and "file." gives an empty string.
        /// </summary>
        public static string FindFileExtension(string inPath)
        {
            if (inPath == null)
            {
                return null;
            }

            // check for the last dot after the last backslash (or first colon if no backslash)
            var dot = inPath.LastIndexOfAny(new char[] { '.', '\\', '/', ':' });

            if (dot >= 0 && (inPath[dot] == '.'))
            {
                return inPath.Substring(dot + 1);
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the text after the last backslash, slash or colon, or the whole string when none
        /// occurs; "C:file" gives "file", and a path ending in a separator gives an empty string.
        /// </summary>
        public static string FindFileName(string inPath)
        {
            if (inPath == null)
            {
                return null;
            }

            // check for the last dot after the last backslash (or first colon if no backslash)
            var lastBack = inPath.LastIndexOfAny(new char[] { '\\', '/', ':' });

            if (lastBack >= 0)
            {
                return inPath.Substring(lastBack + 1);
            }

            return inPath;
        }

        /// <summary>
        /// Splits the same way as FindFileName and does not remove a query or fragment, so
        /// "h/a.pdf?x=1" gives "a.pdf?x=1".
        /// </summary>
        public static string FindURLFileName(string inURL)
        {
            if (inURL == null)
            {
                return null;
            }

            // check for the last dot after the last slash (or first colon if no backslash)
            var lastBack = inURL.LastIndexOfAny(new char[] { '\\', '/', ':' });

            if (lastBack >= 0)
            {
                return inURL.Substring(lastBack + 1);
            }

            return inURL;
        }

        /// <summary>
        /// Wraps the array in a MemoryStream so that the stream summary can describe it.
        /// </summary>
        public static string ArraySummary(byte[] inArray)
        {
            string result = string.Empty;

            using (MemoryStream s = new MemoryStream(inArray))
            {
                result = StreamSummary(s);
            }

            return result;
        }

        // Special summary functions for debugging and error messages
        public static string StreamSummary(Stream inStream)
        {
            return StreamSummary(inStream, 16);
        }

        /// <summary>
        /// Builds a debug message with the stream's position and length and the first theNum byte
        /// values, read from the start; it then puts the position back, so the stream must be
        /// seekable. A stream of bytes 1, 2, 3 gives "Stream is at position 0, of length 3. Array =
        /// [ 1, 2, 3 ]", and a longer stream ends its list with ", ...".
        /// </summary>
        public static string StreamSummary(Stream inStream, int theNum)
        {
            string result = string.Empty;
            long oldPos = inStream.Position;
            int b = 0;
                
            string msg = string.Empty;
            result = string.Empty;

            // Code
            msg = "Stream is at position " + oldPos.ToString() + ", of length " + inStream.Length.ToString() + ".";
            inStream.Position = 0;

            if (inStream.Length < theNum)
            {
                theNum = (int)inStream.Length;
            }

            for (int i = 1; i <= theNum; i++)
            {
                b = inStream.ReadByte();
                result += b.ToString();
                
                if (i != theNum) 
                { 
                    result += ", "; 
                }
            }

            inStream.Position = oldPos;

            if (theNum == inStream.Length)
            {
                return msg + " Array = [ " + result + " ]";
            }

            return msg + " Array = [ " + result + ", ... ]";            
        }

        // Special equal function for debugging and error messages
        public static string EqualStream(Stream inS1, Stream inS2)
        {
            // Returns an empty string when both streams hold the same bytes; otherwise it returns
            // a message with the two lengths or the offset of the first differing byte. Both
            // streams are read from the start, so both must be seekable.
            if (inS1.Length != inS2.Length)
            {
                return "Lengths don't match: " + inS1.Length + ", " + inS2.Length + ".";
            }

            long theByte;

            long oldPos1 = inS1.Position;
            long oldPos2 = inS2.Position;                
            long oldLen = inS1.Length;

            Stream s1 = inS1, s2 = inS2;

            s2.Position = s1.Position = 0;

            for (theByte = 0; theByte < oldLen; theByte++)
            {
                if ((s1.ReadByte() != s2.ReadByte()))
                {
                    return "Streams differ at byte " + theByte.ToString() + ".";
                }
            }

            inS1.Position = oldPos1;
            inS2.Position = oldPos2;

            return string.Empty;
        }

        // This function converts a stream to a string
        public static string StreamToString(Stream inStream, int inCodePage)
        {
            // Decodes everything from the current position to the end with the given code page,
            // then restores the position. When one read returns the whole remainder, it is decoded
            // in a single call. Otherwise a Decoder runs over chunks of up to 32768 bytes, so a
            // multi-byte char split across two chunks still decodes.
            long originalPosition = inStream.Position;
            long remaining = inStream.Length - originalPosition;
            int bufferLen = (int)Math.Min(32768, remaining);
            byte[] buffer = new byte[bufferLen];
            int bytesRead = inStream.Read(buffer, 0, buffer.Length);

            Encoding encoding = CodePagesEncodingProvider.Instance.GetEncoding(inCodePage);

            if (bytesRead >= remaining)
            {
                inStream.Position = originalPosition;
                return encoding.GetString(buffer, 0, bytesRead);
            }

            // A read that returns nothing before the remainder is used up raises PDFException. An
            // empty remainder reads 0 bytes and has already returned an empty string at the check
            // above.
            if (bytesRead <= 0)
                throw PDFException.Create("Failed to read from the XStream stream.");

            // this code is necessary for input streams
            char[] chars = new char[encoding.GetMaxCharCount(buffer.Length)];

            Decoder decoder = encoding.GetDecoder();
            StringBuilder sb = new StringBuilder();
            while (bytesRead > 0)
            {
                // The flush flag is set only on the final chunk, so the decoder keeps a partial
                // char across reads.
                int charsRead = decoder.GetChars(buffer, 0, bytesRead, chars, 0, bytesRead >= remaining);
                sb.Append(chars, 0, charsRead);

                if (bytesRead >= remaining)
                {
                    inStream.Position = originalPosition;
                    return sb.ToString();
                }

                remaining -= bytesRead;
                bytesRead = inStream.Read(buffer, 0, buffer.Length);
            }

            throw PDFException.Create("Failed to read from the XStream stream.");
        }

        public static string PtrToStringUTF8(nint p)
        {
            return SafeUtils.Marshal_PtrToStringUTF8(p);
        }

        /// <summary>
        /// Encodes text as UTF-8. With includeHeader, the three-byte UTF-8 byte order mark is
        /// added, but only when some char is above 127. "abc" gives three bytes either way, while
        /// "é" with a header gives the mark plus two bytes.
        /// </summary>
        public static byte[] StringToData(string text, bool includeHeader)
        {
            if (includeHeader)
            {
                bool ascii = true;

                var c = text.Length;
                for (int i = 0; i < c; i++)
                {
                    if (text[i] > 127)
                    {
                        ascii = false;
                        break;
                    }
                }

                if (ascii)
                {
                    includeHeader = false;
                }
            }

            byte[] result;

            if (!includeHeader)
            {
                result = Encoding.UTF8.GetBytes(text);
            }
            else
            {
                byte[] header = Encoding.UTF8.GetPreamble();

                result = new byte[header.Length + Encoding.UTF8.GetByteCount(text)];
                Array.Copy(header, result, header.Length);
                Encoding.UTF8.GetBytes(text, 0, text.Length, result, header.Length);
            }

            return result;
        }

        /// <summary>
        /// Writes the same bytes as StringToData to dest, the mark first when it applies.
        /// </summary>
        public static void StringToStream(string text, bool includeHeader, Stream dest)
        {
            if (includeHeader)
            {
                bool ascii = true;
    
                var c = text.Length;
                for (int i = 0; i < c; i++)
                {
                    if (text[i] > 127)
                    {
                        ascii = false;
                        break;
                    }
                }

                if (ascii)
                {
                    includeHeader = false;
                }
            }

            if (includeHeader)
            {
                byte[] header = Encoding.UTF8.GetPreamble();
                dest.Write(header, 0, header.Length);
            }

            byte[] result = Encoding.UTF8.GetBytes(text);
            dest.Write(result, 0, result.Length);
        }

        /// <summary>
        /// Formats the pointer as lower-case hex with no prefix or padding; 0x1A2B gives "1a2b".
        /// </summary>
        public static string GetAddressString(nint p)
        {
            return p.ToString("x", NumberFormatInfo.InvariantInfo);
        }

        /// <summary>
        /// A null delegate gives a zero pointer.
        /// </summary>
        public static nint GetFuncPtr(Delegate callback)
        {
            if (callback != null)
            {
                return SafeUtils.Marshal_GetFunctionPointerForDelegate(callback);
            }

            return nint.Zero;
        }

        // Function to display delegates in a string
        public static string GetFuncPtrString(Delegate callback)
        {
            // Shows the delegate's function pointer as hex, or "(empty)" for null.
            if (callback != null)
            {
                return GetAddressString(SafeUtils.Marshal_GetFunctionPointerForDelegate(callback));
            }

            return "(empty)";
        }

        /// <summary>
        /// Reads s[i..i+count) as unsigned hex with no prefix or sign, the form GetAddressString
        /// writes; a bad range or any non-hex char returns false with a zero pointer. "1a2b" gives
        /// 6699, and digits beyond sixteen shift the oldest ones out of the 64-bit value.
        /// </summary>
        public static bool ParseAddress(String s, int i, int count, out IntPtr outP)
        {
            int max = i + count;

            if (s == null || i < 0 || count <= 0 || max > s.Length)
            {
                outP = nint.Zero;
                return false;
            }

            ulong result = 0;

            while (i < max)
            {
                var c = s[i];

                if (c >= '0' && c <= '9')
                {
                    result = (result << 4) | ((ulong)(c - '0'));
                }
                else if (c >= 'A' && c <= 'F')
                {
                    result = (result << 4) | ((ulong)(c - 'A') + 10);
                }
                else if (c >= 'a' && c <= 'f')
                {
                    result = (result << 4) | ((ulong)(c - 'a') + 10);
                }
                else
                {
                    outP = nint.Zero;
                    return false;
                }

                i++;
            }

            outP = new nint((long)result);
            return true;
        }

        /// <summary>
        /// Escapes s so that it no longer contains delimiter and can be joined with other strings
        /// by it. The whole string is escaped when it contains delimiter or starts with the U+001A
        /// marker; otherwise it comes back unchanged.
        /// </summary>
        public static string EscapeString(string s, char delimiter, ref char[] escArr)
        {
            return EscapeString(s, 0, s.Length, delimiter, ref escArr);
        }

        /// <summary>
        /// Returns the escaped slice, or the plain slice when no escaping is needed.
        /// </summary>
        public static string EscapeString(string s, int index, int count, char delimiter, ref char[] escArr)
        {
            var result = EscapeStringInternal(null, s, index, count, delimiter, ref escArr);

            if (result != null)
            {
                return result.ToString();
            }

            return s.Substring(index, count);
        }

        public static void AppendEscapeString(StringBuilder builder, string s, char delimiter, ref char[] escArr)
        {
            AppendEscapeString(builder, s, 0, s.Length, delimiter, ref escArr);
        }

        /// <summary>
        /// Appends the escaped slice to builder, or the plain slice when no escaping is needed.
        /// </summary>
        public static void AppendEscapeString(StringBuilder builder, string s, int index, int count, char delimiter, ref char[] escArr)
        {
            var result = EscapeStringInternal(builder, s, index, count, delimiter, ref escArr);

            if (result == null)
            {
                builder.Append(s, index, count);
            }
        }

        /// <summary>
        /// Builds the escaped form: a leading U+001A marker, then the text with each delimiter
        /// written as two markers and each marker char kept as one. For "a,b" with ',' this gives a
        /// marker, "a", two markers and "b", with no comma left. It returns null without appending
        /// when no escaping is needed; otherwise it returns the builder it appended to, creating
        /// one when increment is null.
        /// </summary>
        private static StringBuilder EscapeStringInternal(StringBuilder increment, string s, int index, int count, char delimiter, ref char[] escArr)
        {
            const string EscArgPrefix = "\x001a";

            int end = index + count;

            if (s.Length < end)
            {
                return null;
            }

            // escArr is built once from this call's delimiter and then reused by the caller, so
            // one cached array serves a single delimiter; it holds both chars the loop must find.
            if (escArr == null)
            {
                escArr = new char[] { delimiter, EscArgPrefix[0] };
            }

            var delim = s.IndexOfAny(escArr, index, count);

            // The conditional binds after the ||. When the first find is at index 0 or is a
            // delimiter, escaping goes ahead if anything was found; when it is a marker further
            // in, escaping goes ahead only if a delimiter follows it.
            if ((delim <= 0 || s[delim] == delimiter ? delim : s.IndexOf(delimiter, delim + 1, end - delim - 1)) < 0)
            {
                return null;
            }

            if (increment == null)
            {
                increment = new StringBuilder();
            }

            increment.Append(EscArgPrefix[0]);

            for (; ; )
            {
                increment.Append(s, index, delim - index);

                // The found char is dropped and replaced: a delimiter by two markers, a marker by
                // one.
                increment.Append(s[delim] == delimiter ? "\x001a\x001a" : "\x001a");

                index = delim + 1;
                delim = s.IndexOfAny(escArr, index, end - index);

                if (delim < 0)
                {
                    break;
                }
            }

            increment.Append(s, index, end - index);

            return increment;
        }

        /// <summary>
        /// Reverses EscapeStringInternal for one piece, and returns text that does not start with
        /// the marker as it is. Splitting on the marker puts an empty string at index 0. Each
        /// delimiter written as two markers leaves an empty string at an even index from 2 on, and
        /// that is swapped back for delimiter. For the escaped "a,b", the pieces are "", "a", "",
        /// "b", and joining them gives "a,b".
        /// </summary>
        private static string UnescapeStringInternal(string s, string delimiter, ref char[] escArr)
        {
            const string EscArgPrefix = "\x001a";

            if (s.Length <= 0 || (s[0] != EscArgPrefix[0]))
            {
                return s;
            }

            // The array cached here holds only the marker, unlike the two-char array that
            // EscapeStringInternal caches.
            if (escArr == null)
            {
                escArr = new char[] { EscArgPrefix[0] };
            }

            var args = s.Split(escArr);

            // The scanning is arranged to start at the first delimiter.  So the zero index is always empty
            // and the argument list alternates going forwards.
            var count = args.Length;

            for (int i = 2; i < count; i += 2)
            {
                s = args[i];
                if (s.Length <= 0)
                {
                    args[i] = delimiter;
                }
                else
                { 
                    args[i] = EscArgPrefix;
                }
            }

            return string.Concat(args);
        }

        /// <summary>
        /// Lazily splits s on the first char of delimiter and yields each piece unescaped, caching
        /// the marker array in escArr[iEsc] while it runs. An empty s yields nothing, and a
        /// trailing delimiter yields a last empty piece, so "a,b," gives "a", "b" and "".
        /// </summary>
        public static IEnumerable<string> UnescapeStringToStringEnumerable(string s, string delimiter, char[][] escArr, int iEsc)
        {
            if (s.Length > 0)
            {
                int prev;
                int next = -1;

                do
                {
                    prev = next + 1;
                    next = s.IndexOf(delimiter[0], prev);
                    string arg = next < 0 ? s.Substring(prev) : s.Substring(prev, next - prev);
                    yield return UnescapeStringInternal(arg, delimiter, ref escArr[iEsc]);
                }
                while (next >= 0);
            }
        }

        /// <summary>
        /// Eager form of the enumerable above: an empty s gives an empty array, and the marker
        /// array is cached only for this call.
        /// </summary>
        public static string[] UnescapeStringToStringArray(string s, string delimiter)
        {
            if (s.Length <= 0)
                return new string[0];

            char[] EscArg = null;

            var args = s.Split(delimiter[0]);

            var count = args.Length;

            for (int i = 0; i < count; i++)
            {
                args[i] = UnescapeStringInternal(args[i], delimiter, ref EscArg);
            }

            return args;
        }

        /// <summary>
        /// Reads alternating number and text pieces separated by the first char of delimiter;
        /// "3,abc,7,de" gives num {3, 7} and txt {"abc", "de"}. An odd last piece is dropped
        /// because the pair count is half the piece count. A number that fails to parse, including
        /// an empty one, becomes 0.
        /// </summary>
        public static void UnescapeStringToIntStringArray(string s, string delimiter, out int[] num, out string[] txt)
        {
            string[] args = null;
            int count = 0;

            if (s.Length > 0)
            {
                args = s.Split(delimiter[0]);
                count = args.Length / 2;
            }

            num = new int[count];
            txt = new string[count];

            if (count > 0)
            {
                char[] anEscArg = null;
                for (int i = 0; i < count; i++)
                {
                    try
                    {
                        num[i] = Convert.ToInt32(args[i * 2], CultureInfo.InvariantCulture);
                    }
                    catch (FormatException)
                    {
                        num[i] = 0;
                    }

                    txt[i] = UnescapeStringInternal(args[i * 2 + 1], delimiter, ref anEscArg);
                }
            }
        }

        // Constructs a new int array from elements in the comma-separated list in the string
        public static int[] StringToIntArray(string s)
        {
            // Splits on commas and converts each piece in the invariant culture. An unparsable or
            // empty piece becomes 0, so "1,,x,4" gives {1, 0, 0, 4}, and an empty string gives an
            // empty array.
            if (s.Length <= 0)
                return new int[0];

            var pages = s.Split(',');
            var count = pages.Length;
            var num = new int[count];

            for (int i = 0; i < count; i++)
            {
                try
                {
                    num[i] = Convert.ToInt32(pages[i], CultureInfo.InvariantCulture);
                }
                catch (FormatException)
                {
                    num[i] = 0;
                }
            }

            return num;
        }

        /// <summary>
        /// Splits on spaces, commas and semicolons and drops empty pieces, so "1, 2;3" gives {1, 2,
        /// 3}; unlike StringToIntArray, a bad piece throws from int.Parse.
        /// </summary>
        public static int[] StringParamToIntArray(string s)
        {
            string[] args = s.Split(new char[] { ' ', ',', ';' }, System.StringSplitOptions.RemoveEmptyEntries);
            int[] vals = new int[args.Length];
            for (int i = 0; i < vals.Length; i++)
            {
                vals[i] = int.Parse(args[i], NumberFormatInfo.InvariantInfo);
            }

            return vals;
        }

        /// <summary>
        /// Splits the same way as the int version and reads each piece with double.Parse in the
        /// invariant culture.
        /// </summary>
        public static double[] StringParamToDoubleArray(string s)
        {
            string[] args = s.Split(new char[] { ' ', ',', ';' }, System.StringSplitOptions.RemoveEmptyEntries);
            double[] vals = new double[args.Length];
            for (int i = 0; i < vals.Length; i++)
            {
                vals[i] = double.Parse(args[i], NumberFormatInfo.InvariantInfo);
            }

            return vals;
        }

        /// <summary>
        /// Reads numbers in x, y pairs after the same split; "0 0, 10 5" gives (0, 0) and (10, 5),
        /// and an odd last number is dropped.
        /// </summary>
        public static PointD[] StringParamToPointDArray(string s)
        {
            string[] args = s.Split(new char[] { ' ', ',', ';' }, System.StringSplitOptions.RemoveEmptyEntries);
            PointD[] points = new PointD[args.Length / 2];
            for (int i = 0; i < points.Length; i++)
            {
                points[i].X = double.Parse(args[i * 2], NumberFormatInfo.InvariantInfo);
                points[i].Y = double.Parse(args[i * 2 + 1], NumberFormatInfo.InvariantInfo);
            }

            return points;
        }

        /// <summary>
        /// Equal when both hold the same keys with equal values, and null values count as equal to
        /// each other. With nullIsEmpty a null dictionary equals an empty one; without it, null
        /// equals only null. Since keys are unique, equal counts plus every key of dict1 being
        /// found in dict2 prove the key sets match. Lookups use dict2's comparer.
        /// </summary>
        public static bool DictsEqual<T,U>(Dictionary<T,U> dict1, Dictionary<T,U> dict2, bool nullIsEmpty = false) where T : System.IEquatable<T> where U : System.IEquatable<U>
        {
            int c1, c2;

            if (nullIsEmpty)
            {
                c1 = dict1 == null ? 0 : dict1.Count;
                c2 = dict2 == null ? 0 : dict2.Count;
                if (c1 != c2)
                {
                    return false;
                }

                if (c1 == 0)
                {
                    return true;
                }
            }
            else
            { 
                if (dict1 == null && dict2 == null)
                {
                    return true;
                }

                if (dict1 == null || dict2 == null)
                {
                    return false;
                }

                if (dict1.Count != dict2.Count)
                {
                    return false;
                }

                if (dict1.Count == 0)
                {
                    return true;
                }

            }

            foreach (KeyValuePair<T,U> pair in dict1)
            {
                U obj;
                if (!dict2.TryGetValue(pair.Key, out obj))
                {
                    return false;
                }

                U varValue = pair.Value;
                if (obj != null || varValue != null)
                {
                    if (obj == null || varValue == null)
                    {
                        return false;
                    }

                    if (!obj.Equals(varValue))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Equal when both are null, or when both have the same length and equal elements in order;
        /// a null element matches only null.
        /// </summary>
        public static bool ListsEqual<T>(List<T> list1, List<T> list2) where T : System.IEquatable<T>
        {
            if (list1 == null && list2 == null)
            {
                return true;
            }

            if (list1 == null || list2 == null)
            {
                return false;
            }

            if (list1.Count != list2.Count)
            {
                return false;
            }

            for (int i = 0; i < list1.Count; i++)
            {
                if (list1[i] != null || list2[i] != null)
                {
                    if (list1[i] == null || list2[i] == null)
                    {
                        return false;
                    }

                    if (!list1[i].Equals(list2[i]))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Drops later repeats and keeps first occurrences in order, using the default equality
        /// comparer. The result list is built only at the first repeat, by copying the items before
        /// it, so an array with no repeats comes back as the same instance; {3, 1, 3, 2, 1} gives
        /// {3, 1, 2}.
        /// </summary>
        public static T[] RemoveDuplicates<T>(T[] items)
        {
            if (items.Length <= 1)
            {
                return items;
            }

            List<T> itemList = null;
            HashSet<T> set = new HashSet<T>();
            for (int i = 0; i < items.Length; i++)
            {
                if (set.Add(items[i]))
                {
                    if (null != itemList)
                    {
                        itemList.Add(items[i]);
                    }

                    continue;
                }

                if (null == itemList)
                {
                    itemList = new List<T>(i);
                    for (int j = 0; j < i; j++)
                    {
                        itemList.Add(items[j]);
                    }
                }
            }

            if (null == itemList)
            {
                return items;
            }

            return itemList.ToArray();
        }

        /// <summary>
        /// The code analysis rule that the public classes without a default constructor suppress.
        /// </summary>
        public const string MessageCategory = "Microsoft.Design";
        public const string NoDefaultCtorMessageId = "NoDefaultCtor";

        /// <summary>
        /// Copies each element into an object array, boxing value types; null gives null.
        /// </summary>
        public static object[] ToObjectArray(Array array)
        {
            if (array == null)
                return null;
            object[] arr = new object[array.Length];
            Array.Copy(array, arr, array.Length);
            return arr;
        }

        public static object[] ToObjectArray(System.Collections.ICollection list)
        {
            return ToObjectArray(list, list == null ? 0 : list.Count);
        }

        /// <summary>
        /// Copies at most count items and leaves trailing slots null when the sequence is shorter;
        /// a null list gives null, and a count of zero gives an empty array. An array source is
        /// copied with Array.Copy, so count must not exceed its length.
        /// </summary>
        public static object[] ToObjectArray(System.Collections.IEnumerable list, int count)
        {
            if (list == null)
                return null;
            object[] arr = new object[count];
            if (count <= 0)
                return arr;
            if (list is Array)
            {
                Array.Copy((Array)list, arr, count);
            }
            else
            {
                int i = 0;
                foreach (object v in list)
                {
                    arr[i] = v;
                    if (++i >= count)
                        break;
                }
            }

            return arr;
        }

        /// <summary>
        /// Converts a loosely typed argument. Type.Missing, which marks an omitted argument,
        /// returns false and leaves result alone. null sets 0 and returns true. An IConvertible is
        /// converted in the invariant culture, and any failure returns false with result unchanged.
        /// The string "12" gives 12, a double 2.5 rounds to even and gives 2, and the string "1.5"
        /// fails.
        /// </summary>
        public static bool ComToInt32(object value, ref int result)
        {
            if (value == System.Type.Missing)
            {
                return false;
            }

            if (value == null)
            {
                result = 0;
                return true;
            }

            IConvertible ic = value as IConvertible;
            if (ic == null)
            {
                return false;
            }

            try
            {
                result = ic.ToInt32(CultureInfo.InvariantCulture);
                return true;
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Returns def when the value is Missing or cannot be converted; otherwise it returns the
        /// converted number.
        /// </summary>
        public static int ComToInt32(object value, int def)
        {
            ComToInt32(value, ref def);
            return def;
        }

        /// <summary>
        /// Same rules as ComToInt32, converting to double.
        /// </summary>
        public static bool ComToDouble(object value, ref double result)
        {
            if (value == System.Type.Missing)
            {
                return false;
            }

            if (value == null)
            {
                result = 0;
                return true;
            }

            IConvertible ic = value as IConvertible;
            if (ic == null)
            {
                return false;
            }

            try
            {
                result = ic.ToDouble(CultureInfo.InvariantCulture);
                return true;
            }
            catch
            {
            }

            return false;
        }

        public static double ComToDouble(object value, double def)
        {
            ComToDouble(value, ref def);
            return def;
        }

        /// <summary>
        /// Same rules, converting to bool: null gives false, a string must read "true" or "false"
        /// in any case, and a nonzero number gives true.
        /// </summary>
        public static bool ComToBoolean(object value, ref bool result)
        {
            if (value == System.Type.Missing)
            {
                return false;
            }

            if (value == null)
            {
                result = false;
                return true;
            }

            IConvertible ic = value as IConvertible;
            if (ic == null)
            {
                return false;
            }

            try
            {
                result = ic.ToBoolean(CultureInfo.InvariantCulture);
                return true;
            }
            catch
            {
            }

            return false;
        }

        public static bool ComToBoolean(object value, bool def)
        {
            ComToBoolean(value, ref def);
            return def;
        }

        /// <summary>
        /// Turns any value into text. null gives a null string and true, and an IConvertible is
        /// formatted in the invariant culture. Other values try a custom formatter that the
        /// invariant culture offers for their type. Each failure falls through to ToString, so only
        /// Type.Missing or a ToString that throws returns false.
        /// </summary>
        public static bool ComToString(object value, ref string result)
        {
            if (value == System.Type.Missing)
            {
                return false;
            }

            if (value == null)
            {
                result = null;
                return true;
            }

            IConvertible ic;
            ICustomFormatter icf;

            if ((ic = value as IConvertible) != null)
            {
                try
                {
                    result = ic.ToString(CultureInfo.InvariantCulture);
                    return true;
                }
                catch
                {
                }
            }
            else if ((icf = CultureInfo.InvariantCulture.GetFormat(value.GetType()) as ICustomFormatter) != null)
            {
                try
                {
                    result = icf.Format(null, value, CultureInfo.InvariantCulture);
                    return true;
                }
                catch
                {
                }
            }

            try
            {
                result = value.ToString();
                return true;
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Returns def only for Type.Missing or a failing ToString; null comes back as null, not
        /// def.
        /// </summary>
        public static string ComToString(object value, string def)
        {
            ComToString(value, ref def);
            return def;
        }

        /// <summary>
        /// Reads the value as text, then as an enum name or alias; Missing, null and empty text
        /// return false before TryParseEnum is called.
        /// </summary>
        public static bool ComToStringEnum<T>(object value, KeyValuePair<string, T>[] aliasList, ref T result) where T : struct, IConvertible
        {
            string enumStr = null;
            return ComToString(value, ref enumStr) && !string.IsNullOrEmpty(enumStr) && TryParseEnum(enumStr, aliasList, ref result);
        }

        /// <summary>
        /// Returns def unchanged when the value never reaches TryParseEnum; otherwise it returns
        /// whatever TryParseEnum left in it.
        /// </summary>
        public static T ComToStringEnum<T>(object value, KeyValuePair<string, T>[] aliasList, T def) where T : struct, IConvertible
        {
            ComToStringEnum(value, aliasList, ref def);
            return def;
        }

        /// <summary>
        /// null gives a null rectangle and true, and an IXRect is passed through. Anything else
        /// with a text form becomes a new XRect parsed from that text. Type.Missing has no text
        /// form under ComToString, so it returns false.
        /// </summary>
        public static bool ComToXRect(object value, ref IXRect result)
        {
            if (value == null)
            {
                result = null;
                return true;
            }

            IXRect r;
            if ((r = value as IXRect) != null)
            {
                result = r;
                return true;
            }

            string str;
            if ((str = ComToString(value, (string)null)) != null)
            {
                result = new XRect(str);
                return true;
            }

            return false;
        }

        public static IXRect ComToXRect(object value, IXRect def)
        {
            ComToXRect(value, ref def);
            return def;
        }

        /// <summary>
        /// Orders two addresses of the same family byte by byte in network order and returns -1, 0
        /// or 1. An address whose third byte is lower gives -1 at that byte, even when its later
        /// bytes are higher. Addresses of different families throw.
        /// </summary>
        public static int Compare(System.Net.IPAddress low, System.Net.IPAddress high)
        {
            var lowBytes = low.GetAddressBytes();
            var highBytes = high.GetAddressBytes();

            if (lowBytes.Length != highBytes.Length
                || low.AddressFamily != high.AddressFamily)
            {
                throw new System.Exception("IP addresses must be the same family");
            }

            int result = 0;
            for (int i = 0; i < lowBytes.Length; i += 1)
            {
                if (lowBytes[i] < highBytes[i])
                {
                    result = -1;
                    break;
                }

                if (lowBytes[i] > highBytes[i])
                {
                    result = 1;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// IPv4 and any family other than IPv6 use the framework's text form. IPv6 is written as
        /// eight groups of four upper-case hex digits, keeping leading zeros, with no :: shortening
        /// and no scope id; an address with only its last byte set to 1 gives seven 0000 groups
        /// followed by 0001.
        /// </summary>
        public static string Format(System.Net.IPAddress ip)
        {
            if (ip.AddressFamily != System.Net.Sockets.AddressFamily.InterNetworkV6)
            {
                return ip.ToString();
            }

            byte[] addr = ip.GetAddressBytes();
            return $"{ addr[0]:X2}{ addr[1]:X2}:{ addr[2]:X2}{ addr[3]:X2}:{ addr[4]:X2}{ addr[5]:X2}:{ addr[6]:X2}{ addr[7]:X2}:{ addr[8]:X2}{ addr[9]:X2}:{ addr[10]:X2}{ addr[11]:X2}:{ addr[12]:X2}{ addr[13]:X2}:{ addr[14]:X2}{ addr[15]:X2}";
        }

        public sealed partial class LoadLibrary : IDisposable
        {
            /// <summary>
            /// Set once the handle has been released, so a second Dispose, or the finalizer after
            /// Dispose, does nothing.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private bool disposedValue;
            /// <summary>
            /// The module handle; it is zero when loading failed or after disposal, and both
            /// Dispose and GetDelegate check for zero first.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private nint mM_hLibraryHandle = System.IntPtr.Zero;
        
            private LoadLibrary()
            {
            }
        
            /// <summary>
            /// Loads the named module through SafePInvoke.LoadLibrary; the handle it returns is
            /// freed with NativeLibrary.Free on dispose.
            /// </summary>
            public LoadLibrary(string library)
            {
                mM_hLibraryHandle = SafePInvoke.LoadLibrary(library);
            }
        
            /// <summary>
            /// Frees the handle when the object is collected without Dispose.
            /// </summary>
            ~LoadLibrary()
            {
                Dispose(false);
            }
        
            public void Dispose()
            {
                Dispose(true);
                System.GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Frees a nonzero handle once and zeroes it; the flag makes repeated calls harmless.
            /// </summary>
            private void Dispose(bool disposing)
            {
                if (disposedValue) return;
                if (mM_hLibraryHandle != System.IntPtr.Zero) NativeLibrary.Free(mM_hLibraryHandle);
                mM_hLibraryHandle = System.IntPtr.Zero;
                disposedValue = true;
            }

            /// <summary>
            /// The exported function as a delegate of the given type, or null when the library or
            /// the function is missing.
            /// </summary>
            public System.Delegate GetDelegate(string name, System.Type type)
            {
                nint address;
                // Looks up the export by name. A delegate from here calls into the module, so it
                // can be used only while this object is undisposed and the module stays loaded.
                if (mM_hLibraryHandle == System.IntPtr.Zero || !NativeLibrary.TryGetExport(mM_hLibraryHandle, name, out address)) return null;
                return Marshal.GetDelegateForFunctionPointer(address, type);
            }
        }

        public sealed partial class MonitorSettings
        {
            /// <summary>
            /// Set after the first DPI read; the cached values below are not refreshed after that.
            /// </summary>
            private static bool mM_bDwmInitialized;

            /// <summary>
            /// Screen DPI per axis, taken at the first read.
            /// </summary>
            private static PointD mM_dDwmDefaultDpi;

            /// <summary>
            /// Horizontal DPI as a percentage of 96, rounded.
            /// </summary>
            private static int mM_iDwmScalePercentage;

            #region DPI awarness
            /// <summary>
            /// The values are passed unchanged to the Shcore awareness functions and read back from
            /// them.
            /// </summary>
            public enum PROCESS_DPI_AWARENESS
            {
                PROCESS_DPI_UNAWARE = 0,
                PROCESS_SYSTEM_DPI_AWARE = 1,
                PROCESS_PER_MONITOR_DPI_AWARE = 2
            }

            /// <summary>
            /// Delegate types for calling Shcore exports found by name at run time.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Winapi)]
            internal delegate int ProcessDpiAwareness_Getter(IntPtr hprocess, ref MonitorSettings.PROCESS_DPI_AWARENESS value);
            [UnmanagedFunctionPointer(CallingConvention.Winapi)]
            internal delegate int SetProcessDpiAwareness(MonitorSettings.PROCESS_DPI_AWARENESS value);
            [UnmanagedFunctionPointer(CallingConvention.Winapi)]
            internal delegate int LogicalToPhysicalPointForPerMonitorDPI(nint hWnd, nint lpPoint);
            [UnmanagedFunctionPointer(CallingConvention.Winapi)]
            internal delegate IntPtr MonitorFromPointDelegte(IntPtr x);
            [UnmanagedFunctionPointer(CallingConvention.Winapi)]
            internal delegate int GetDpiForMonitorDelegate(IntPtr hmonitor, int dpiType);

            /// <summary>
            /// Reads or sets the process DPI awareness through Shcore.dll. The library is loaded
            /// and freed on each access, so the property does nothing where the library or the
            /// export is absent.
            /// </summary>
            public static PROCESS_DPI_AWARENESS ProcessDpiAwareness
            {
                [System.Security.SuppressUnmanagedCodeSecurity]
                get
                {
                    var value = PROCESS_DPI_AWARENESS.PROCESS_DPI_UNAWARE;

                    using (var lib = new LoadLibrary("Shcore.dll"))
                    {
                        // A zero process handle asks about the current process. The call's result
                        // code is not checked, and value stays PROCESS_DPI_UNAWARE when the export
                        // is missing.
                        var get = (ProcessDpiAwareness_Getter)lib.GetDelegate("GetProcessDpiAwareness", typeof(ProcessDpiAwareness_Getter));
                        if (get != null)
                        {
                            get(nint.Zero, ref value);
                        }
                    }

                    return value;
                }
                // Does nothing when the export is absent; the call's result code is not checked.
                set
                {
                    using (var lib = new LoadLibrary("Shcore.dll"))
                    {
                        var set = (SetProcessDpiAwareness)lib.GetDelegate("SetProcessDpiAwareness", typeof(SetProcessDpiAwareness));
                        if (null == set)
                        {
                            return;
                        }

                        set(value);
                    }
                }
            }
            #endregion

            public MonitorSettings()
            {
            }

            /// <summary>
            /// Reads the screen's DPI once; the scale percentage is relative to 96 DPI.
            /// </summary>
            private static void _Initialize()
            {
                // The DPI is read from a Graphics made for the zero window handle, which is the
                // screen; once this has run, later DPI changes are not seen.
                if (mM_bDwmInitialized) return;
                using (var graphics = System.Drawing.Graphics.FromHwnd(System.IntPtr.Zero))
                    mM_dDwmDefaultDpi = new PointD(graphics.DpiX, graphics.DpiY);
                // Only the horizontal DPI sets the percentage: 144 DPI gives 150, and 120 gives
                // 125.
                mM_iDwmScalePercentage = (int)System.Math.Round(mM_dDwmDefaultDpi.X * 100 / 96);
                mM_bDwmInitialized = true;
            }

            #region DPI Awareness

            public static PointD DefaultDpi
            {
                get
                {
                    _Initialize();

                    return mM_dDwmDefaultDpi;
                }
            }

            public static int ScalePercentage
            {
                get
                {
                    _Initialize();

                    return mM_iDwmScalePercentage;
                }
            }

            public static PointD DefaultScale
            {
                get
                {
                    // Scale relative to 96 DPI on each axis; 144 by 120 DPI gives 1.5 by 1.25.
                    var scale = DefaultDpi;
                    scale.X /= 96;
                    scale.Y /= 96;

                    return scale;
                }
            }

            #endregion
        }

    }
}
