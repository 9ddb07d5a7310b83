/*
 * Rewrites one downloaded HTML page held in the explorer's Visited map. It decodes the bytes with
 * a detected encoding, optionally inserts a marker comment, and fills an empty explorer title from
 * the page. For the complete-page and web-capture actions it also rewrites tag references and
 * passes resolved http references to the explorer's GotAHREF. CurrentURI must be set before Parse.
 * Visited is read and written under its collection SyncRoot lock, and the rewritten text is
 * re-encoded with the same encoding and stored back.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace WebAlvetor.ABCpdf12.Internal {
    internal sealed class HtmlParser {
        private WebFile? file;
        public Uri? CurrentURI;
        private Uri? newRoot;
        private UrlExplorer Explorer;
        public string ContentEncoding = string.Empty;

        public HtmlParser(UrlExplorer aExplorer) {
            Explorer = aExplorer;
        }
        public void Parse() {
            // The root is the URI up to its path, without query or fragment. Relative references
            // resolve against it unless a BASE tag moves it.
            newRoot = new Uri(CurrentURI!.GetLeftPart(UriPartial.Path));
            lock (((System.Collections.ICollection)Explorer.Visited).SyncRoot) {
                Explorer.Visited.TryGetValue(CurrentURI.AbsoluteUri, out file);
            }

            // check if non-zero ResponseBytes to act on
            if (file is not null && file.ResponseBytes.Length > 0) {
                // Reached only for a visited page with a non-empty body. The detected encoding is
                // stored on the file so that the re-encoding below uses the same one.
                file.DetectedEncoding = GetEncoding(file.ResponseBytes); // set encoding
                var text = file.DetectedEncoding.GetString(file.ResponseBytes);
                if (Explorer.AddWebMark) text = InsertMark(text, file.ResponseBytes.Length);
                // Only the first page parsed while the title is empty sets it, and the title later
                // prefixes every rewritten file name.
                if (Explorer.Title.Length == 0) Explorer.Title = HtmlRegex.Title.Match(text).Groups["x"].ToString().Trim();
                if (Explorer.Action == UrlExplorer.ActionType.SaveToCompleteWebPage || Explorer.Action == UrlExplorer.ActionType.AddWebCapture) {
                    // Replace calls the evaluator for matches in left-to-right order, so a BASE
                    // tag changes the root only for references after it.
                    text = HtmlRegex.Tags.Replace(text, ReplaceEvaluator);
                }
                file.ResponseBytes = file.DetectedEncoding.GetBytes(text); // save new encoding
                lock (((System.Collections.ICollection)Explorer.Visited).SyncRoot) {
                    Explorer.Visited[CurrentURI.AbsoluteUri] = file; // update the file in the website
                }
            }
        }
        /// <summary>
        /// Returns the replacement text for one tag match. A BASE tag is removed from the output
        /// and only moves the root.
        /// </summary>
        string ReplaceEvaluator(Match aMatch) {
            string result;
            result = aMatch.ToString();
            string tag = aMatch.Groups["tag"].ToString();
            string hit = aMatch.Groups["hit"].ToString();
            if (string.Equals(tag, "BASE", StringComparison.OrdinalIgnoreCase)) {
                newRoot = new Uri(newRoot!, hit);
                return string.Empty;
            }
            string outFile = Path.GetFileName(hit);
            if (string.Equals(tag, "LINK", StringComparison.OrdinalIgnoreCase)) {
                // A LINK tag counts as a reference only when it passes the Rel pattern. Otherwise
                // it is returned unchanged and nothing is queued.
                outFile = HtmlRegex.Rel.IsMatch(result) ? outFile : string.Empty;
            }
            if (outFile.Length > 0) {
                // The local name is the title with Filename-pattern matches turned into
                // underscores, then '-', then the referenced file name, so a hit of img/a.png
                // gives a name ending in -a.png.
                outFile = HtmlRegex.Filename.Replace(Explorer.Title, "_").ToString() + "-" + outFile;
                if (Explorer.Action != UrlExplorer.ActionType.AddWebCapture) {
                    if (string.Equals(tag, "IMG", StringComparison.OrdinalIgnoreCase)) {
                        // The check uses the page's own content type. When it mentions svg, the
                        // image keeps its bare file name without the title prefix.
                        if (file!.ContentType.IndexOf("svg", StringComparison.OrdinalIgnoreCase) != -1) {
                            result = HtmlRegex.Tags.Replace(result, @"$1src=""" + Path.GetFileName(hit) + @""" ");
                        }
                        else {
                            result = HtmlRegex.Tags.Replace(result, @"$1src=""" + outFile + @""" ");
                        }
                    }
                    else if (string.Equals(tag, "SCRIPT", StringComparison.OrdinalIgnoreCase)) {
                        result = HtmlRegex.Tags.Replace(result, @"$1script type=""application/pdf"" src=""" + outFile + @""" ");
                    } 
                    else {
                        // Any other tag has its href pointed at the local name with the pdfjs
                        // fragment appended.
                        result = HtmlRegex.Link.Replace(result, @"$1href=""" + outFile + @"#pdfjs.action=addContent&pdfjs.sub=html"" ");
                    }
                }
                // A reference that cannot be resolved raises UriFormatException, which is ignored:
                // the rewritten tag is kept and nothing is queued.
                try {
                    Uri uri = new Uri(newRoot!, hit);
                    if (Explorer.Action == UrlExplorer.ActionType.AddWebCapture) {
                        result = result.Replace(hit, uri.AbsoluteUri);
                    }
                    // Uri.Scheme is lowercase, so only plain http references are queued, with the
                    // decoded local name and the page's download attempt count; https references
                    // are not queued.
                    if (string.Equals(uri.Scheme, "http")) {
                        Explorer.GotAHREF(uri, ConvertNCR(outFile), file!.DownloadAttempts);
                    }
                }
                catch (UriFormatException) {
                }
            }
            return result;
        }
        /// <summary>
        /// Picks the encoding in priority order: a forced encoding, then the charset in
        /// ContentEncoding, then the one in the file's content type, then a meta charset found by
        /// reading the bytes with Encoding.Default, and finally iso-8859-1.
        /// </summary>
        Encoding GetEncoding(byte[] aData) {
            if (Explorer.ForcedEncoding is object) {
                return Explorer.ForcedEncoding;
            }
            var charset = GetCharsetEncoding(HtmlRegex.ContentEncodingCharset.Match(ContentEncoding).Groups["result"].ToString()!.ToLowerInvariant());
            if (charset is null) {
                charset = GetCharsetEncoding(HtmlRegex.ContentTypeCharset.Match(file!.ContentType).Groups["result"].ToString()!.ToLowerInvariant());
            }
            if (charset is null) {
                charset = GetCharsetEncoding(HtmlRegex.MetaCharset.Match(Encoding.Default.GetString(aData)).Groups["result"].ToString()!.ToLowerInvariant());
            }
            if (charset is null) {
                charset = CodePagesEncodingProvider.Instance.GetEncoding("iso-8859-1") ?? Encoding.GetEncoding("iso-8859-1");
            }
            return charset;
        }
        Encoding? GetCharsetEncoding(string arString) {
            // An empty name, from a pattern that did not match, means no charset. A name no
            // provider knows throws ArgumentException and also yields null, so the next source is
            // tried.
            if (arString == string.Empty) return null;
            try {
                return CodePagesEncodingProvider.Instance.GetEncoding(arString) ?? Encoding.GetEncoding(arString);
            }
            catch (ArgumentException) {
                return null;
            }
        }
        string InsertMark(string arFile, int aSize) {
            StringBuilder sb = new StringBuilder();
            sb.Append(Environment.NewLine).Append("<!-- File size: ").Append(string.Format("{0}", aSize)). Append(')').Append(CurrentURI!.AbsoluteUri).
                Append(" -->").Append(Environment.NewLine);
            // Only the first Doctype match gets the comment, placed between its two groups, and
            // text with no match is returned unchanged.
            return HtmlRegex.Doctype.Replace(arFile, "$1" + sb.ToString() + "$2", 1);
        }
        /// <summary>
        /// Replaces decimal and hex numeric character references with their characters, so
        /// "a&amp;#65;b" gives "aAb" and "&amp;#x41;" gives "A".
        /// </summary>
        internal static string ConvertNCR(string arString) {
            int source;
            StringBuilder result;
            int pos;
            const int prefixLength = 2;
            int newSource;
            string num;
            int len = arString.Length;
            result = new StringBuilder();
            source = 0;
            if (arString.IndexOf("&#", StringComparison.Ordinal) == -1) return arString;
            while (source < len) {
                pos = arString.IndexOf("&#", source, StringComparison.Ordinal);
                if (pos == -1) {
                    result.Append(arString, source, len - source);
                    break;
                }
                result.Append(arString, source, pos - source);
                source = arString.IndexOf(";", pos, StringComparison.Ordinal);
                if (source == -1) {
                    // A reference with no closing ';' is copied as it stands and ends the scan.
                    result.Append(arString, pos, len - pos);
                    break;
                }
                num = arString.Substring(pos + prefixLength, source - (pos + prefixLength));
                try {
                    newSource = 10;
                    if (num.Trim().StartsWith("x", StringComparison.Ordinal)) {
                        newSource = 16;
                        num = num.Substring(1);
                    }
                    result.Append((char)Convert.ToInt32(num, newSource));
                }
                catch (FormatException) {
                    // Digits that fail to parse become a single '?'.
                    result.Append('?');
                }
                // Steps past the ';' so the next search starts after this reference.
                source++;
            }
            return result.ToString();
        }
    }
}
