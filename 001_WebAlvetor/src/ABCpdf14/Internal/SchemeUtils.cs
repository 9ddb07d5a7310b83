/*
 * Validates URL schemes against a semicolon-separated allow list. Normalize turns a caller's list
 * into a lowercase, de-duplicated form and falls back to Allowed when none is given. Check
 * normalizes the list on every call, takes the scheme of the URL and of the base URI, and throws
 * ArgumentException when either is not in the list. Scheme syntax is tested by hand against the
 * rule of a letter followed by letters, digits, plus, minus or dot.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal
{
    static class SchemeUtils
	{
		/// <summary>
		/// Default list that Normalize returns when no schemes are given.
		/// </summary>
		public const string Allowed = "http;https;file;data;blob";

        /// <summary>
        /// Example: " HTTP: ; https;http" becomes "http;https". Each entry is trimmed, lowercased
        /// and stripped of one trailing colon, empty entries are skipped, and repeats keep only
        /// their first place. An input such as ";;" is not blank, so it skips the fallback and
        /// throws because no entry survives.
        /// </summary>
        public static string Normalize(string schemes)
        {
            if (string.IsNullOrWhiteSpace(schemes))
                return Allowed;

            List<string> arr = new List<string>();
            foreach (string s in schemes.Split(';'))
            {
                string v = s.Trim().ToLowerInvariant();
                if (v.EndsWith(":"))
                    v = v.Substring(0, v.Length - 1);
                if (v.Length == 0)
                    continue;
                if (!IsScheme(v))
                    throw new ArgumentException("URLScheme{" + s.Trim() + "} is not a valid uniform resource identifier (URI) scheme.");
                if (arr.IndexOf(v) < 0)
                    arr.Add(v);
            }
            if (arr.Count == 0)
                throw new ArgumentException("URLScheme{} provides no valid uniform resource identifier (URI) scheme.");
            return string.Join(";", arr);
        }

        /// <summary>
        /// A null url skips the URL test, but a blank one reaches GetUrlScheme, gets null and
        /// throws. A base URI with no recognizable scheme, such as a relative path, passes.
        /// </summary>
        public static void Check(string url, string allowedSchemes, string baseUri)
        {
            string[] allowed = Normalize(allowedSchemes).Split(';');
            if (url != null)
            {
                string s = GetUrlScheme(url);
                if (s == null)
                    throw new ArgumentException("URLScheme{} could not be resolved from passed URL.");
                if (!IsScheme(s, allowed))
                    throw new ArgumentException("URLScheme{" + s + "} not in URLScheme{} list.");
            }
            if (!string.IsNullOrWhiteSpace(baseUri))
            {
                string s = GetSchemeFromUrl(baseUri);
                if ((s != null) && !IsScheme(s, allowed))
                    throw new ArgumentException("URLScheme{" + s + "} not in URLScheme{} list.");
            }
        }

        /// <summary>
        /// Checks syntax only; ASCII letters alone count, so accented letters fail.
        /// </summary>
        static bool IsScheme(string a)
        {
            if (string.IsNullOrEmpty(a))
                return false;
            // a=scheme=[letter][(letter|digit|-|+|.)...]
            for (int i = 0; i < a.Length; i++)
            {
                char c = a[i];
                if (i == 0)
                {
                    if (!IsLetter(c))
                        return false;
                }
                else if (!IsLetter(c) && !IsDigit(c) && (c != '+') && (c != '-') && (c != '.'))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns null when there is no colon or the colon is the first character. A one-letter
        /// scheme followed by a slash or backslash, as in C:\dir or C:/dir, is a Windows drive path
        /// and reports "file".
        /// </summary>
        static string GetSchemeFromUrl(string a)
        {
            if (a == null)
                return null;
            a = a.Trim();
            // match the RFC 3986 format: scheme:...
            int i = a.IndexOf(':');
            if (i <= 0)
                return null;
            string scheme = a.Substring(0, i);
            if (!IsScheme(scheme))
                return null;
            // drive letters can populate the scheme when an absolute path in a string. match:C:\ei C:/
            if ((scheme.Length == 1) && (i + 1 < a.Length) && ((a[i + 1] == '\\') || (a[i + 1] == '/')))
                return "file";
            return scheme.ToLowerInvariant();
        }

        static string GetUrlScheme(string a)
        {
            if (string.IsNullOrWhiteSpace(a))
                return null;
            try
            {
                // UriBuilder fills in http when the string has no scheme, so "example.com/a"
                // yields "http"; text it cannot parse falls back to the manual scan.
                return new UriBuilder(a).Scheme.ToLowerInvariant();
            }
            catch (UriFormatException)
            {
                return GetSchemeFromUrl(a);
            }
        }

        /// <summary>
        /// Exact, case-sensitive match; callers pass lowercase values to compare with the lowercase
        /// normalized list.
        /// </summary>
        static bool IsScheme(string a, string[] scheme)
        {
            if (string.IsNullOrEmpty(a))
                return false;
            return Array.IndexOf(scheme, a) >= 0;
        }

        static bool IsLetter(char a)
		{
			return (((a >= 'a') && (a <= 'z')) || ((a >= 'A') && (a <= 'Z')));
		}

        static bool IsDigit(char a)
		{
			return (a >= '0') && (a <= '9');
		}
	}
}
