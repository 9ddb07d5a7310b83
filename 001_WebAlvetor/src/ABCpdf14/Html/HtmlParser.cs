/*
 * Rewrites a downloaded HTML page stored in the explorer's Visited map. Parse decodes the stored
 * response bytes with a detected encoding, can stamp a comment before the doctype, and records the
 * page title if the explorer has none yet. When saving as a web page, it also rewrites resource
 * tags and reports linked http resources back to the explorer. CurrentURI and ContentEncoding must
 * be set before Parse is called. MatchEvaluator runs once per tag match and relies on the mWebFile
 * and mUriBase values that Parse sets. Every read and write of Visited is made under its SyncRoot
 * lock.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Html
{
	/// <summary>
	/// HTML parser for Html component
	/// </summary>
	internal sealed class HtmlParser
	{
		#region Private Properties

		/// <summary>
		/// Entry taken from Visited for CurrentURI; Parse replaces its bytes and writes it back
		/// under the same key.
		/// </summary>
		private WebFile mWebFile;
		/// <summary>
		/// Base for resolving relative URLs; a base tag changes it for every match that follows it
		/// in the page.
		/// </summary>
		private Uri mUriBase;
		private UrlExplorer mUrlExplorer;
		#endregion

		public Uri CurrentURI;

		public string ContentEncoding = String.Empty;

		#region Constructors

		public HtmlParser(UrlExplorer explorer)
		{
			mUrlExplorer = explorer;
		}

		#endregion

		public void Parse()
		{
			mUriBase = new Uri(CurrentURI.GetLeftPart(System.UriPartial.Path));
			lock (((ICollection)mUrlExplorer.Visited).SyncRoot)
			{
				mUrlExplorer.Visited.TryGetValue(CurrentURI.AbsoluteUri, out mWebFile);
			}
			// With no entry or an empty body there is nothing to rewrite, and Visited is left as
			// it was.
			if (mWebFile == null || mWebFile.ResponseBytes.Length == 0)
			{
				return;
			}
			// The encoding is stored on the entry so that the same encoding turns the rewritten
			// text back into bytes at the end.
			mWebFile.DetectedEncoding = DetectEncoding(mWebFile.ResponseBytes);
			string responseString = mWebFile.DetectedEncoding.GetString(mWebFile.ResponseBytes);
			if (mUrlExplorer.AddWebMark)
			{
				responseString = AddXmlComment(responseString, mWebFile.ResponseBytes.Length);
			}
			// An empty title is retried on the next parsed page; the title found here later
			// prefixes every local file name.
			if (mUrlExplorer.Title.Length == 0)
			{
				mUrlExplorer.Title = HtmlRegex.Title.Match(responseString).Groups["title"].ToString().Trim();
			}

			if (mUrlExplorer.Action == UrlExplorer.ActionType.SaveToCompleteWebPage || mUrlExplorer.Action == UrlExplorer.ActionType.SaveToWebPage)
			{
				responseString = HtmlRegex.Tags.Replace(responseString, new MatchEvaluator(this.MatchEvaluator));
			}

			mWebFile.ResponseBytes = mWebFile.DetectedEncoding.GetBytes(responseString);
			lock (((ICollection)mUrlExplorer.Visited).SyncRoot)
			{
				mUrlExplorer.Visited[CurrentURI.AbsoluteUri] = mWebFile;
			}
		}

		/// <summary>
		/// Builds the replacement text for one tag match. A base tag is removed from the output.
		/// Another tag whose URL ends in a file name is renamed to a local name and, when its URL
		/// resolves, reported to the explorer. A tag without a file name is returned unchanged.
		/// </summary>
		private string MatchEvaluator(Match m)
		{
			var matchStr = m.ToString();
			var tag = m.Groups["tag"].ToString();
			var relativeUrl = m.Groups["url"].ToString();

			if (tag.Equals("base", StringComparison.OrdinalIgnoreCase))
			{
				mUriBase = new Uri(mUriBase, relativeUrl);
				return string.Empty;
			}
			// "css/site.css" gives "site.css"; a URL ending in "/" gives an empty name, so the tag
			// is kept as it is.
			string filename = System.IO.Path.GetFileName(relativeUrl);
			if (tag.Equals("link", StringComparison.OrdinalIgnoreCase))
			{
				// A link tag is only handled when the Rel pattern matches the whole tag.
				filename = HtmlRegex.Rel.IsMatch(matchStr) ? filename : string.Empty;
			}
			if (filename.Length > 0)
			{
				// The local name is the title with Filename matches replaced by "_", then "_",
				// then the file name.
				filename = HtmlRegex.Filename.Replace(mUrlExplorer.Title, "_") + "_" + filename;
				// In SaveToWebPage mode the tag text keeps its URL, which is made absolute below
				// instead.
				if (mUrlExplorer.Action != UrlExplorer.ActionType.SaveToWebPage)
				{
					if (tag.Equals("style", StringComparison.OrdinalIgnoreCase))
					{
						// A css page gets the bare file name, without the title prefix.
						if (mWebFile.ContentType.IndexOf("css", StringComparison.OrdinalIgnoreCase) != -1)
						{
							matchStr = HtmlRegex.Tags.Replace(matchStr, @"$1$2" + System.IO.Path.GetFileName(relativeUrl) + "$6");
						}
						else
						{
							matchStr = HtmlRegex.Tags.Replace(matchStr, @"$1$2" + filename + "$6");
						}
					}
					else if (tag.Equals("script", StringComparison.OrdinalIgnoreCase))
					{
						matchStr = HtmlRegex.Tags.Replace(matchStr, @"$1$2" + filename + "$6");
					}
					else
					{
						matchStr = HtmlRegex.Link.Replace(matchStr, @"$1$2$3$4" + filename + @"$5");
					}
				}
				// If the URL can't be resolved, the tag text built so far is returned and nothing
				// is reported.
				try
				{
					Uri absoluteUri = new Uri(mUriBase, relativeUrl);
					if (mUrlExplorer.Action == UrlExplorer.ActionType.SaveToWebPage)
					{
						matchStr = matchStr.Replace(relativeUrl, absoluteUri.AbsoluteUri);
					}
					// Only the http scheme is passed on for download, with the file name's numeric
					// references decoded.
					if (absoluteUri.Scheme.Equals(Uri.UriSchemeHttp))
					{
						mUrlExplorer.GotAHREF(absoluteUri, ConvertNCR(filename), mWebFile.DownloadAttempts);
					}
				}
				catch (UriFormatException)
				{
				}
			}
			return matchStr;
		}

		/// <summary>
		/// Tries the encoding sources in order: the forced encoding, the charset in
		/// ContentEncoding, the charset in the content type, a meta charset read from the bytes
		/// with Encoding.Default, and finally TextUtils.DefaultEncoding.
		/// </summary>
		private Encoding DetectEncoding(byte[] content)
		{
			if (mUrlExplorer.ForcedEncoding != null)
			{
				return mUrlExplorer.ForcedEncoding;
			}
			Encoding encode = GetEncoding(HtmlRegex.ContentEncodingCharset.Match(ContentEncoding).Groups["charset"].ToString().ToLowerInvariant());
			if (encode == null)
			{
				encode = GetEncoding(HtmlRegex.ContentTypeCharset.Match(mWebFile.ContentType).Groups["charset"].ToString().ToLowerInvariant());
			}
			if (encode == null)
			{
				encode = GetEncoding(HtmlRegex.MetaCharset.Match(Encoding.Default.GetString(content)).Groups["charset"].ToString().ToLowerInvariant());
			}
			if (encode == null)
			{
				encode = TextUtils.DefaultEncoding;
			}
			return encode;
		}

		/// <summary>
		/// Returns null for an empty or unknown name, so the caller moves on to its next source.
		/// </summary>
		private Encoding GetEncoding(string name)
		{
			if (name == string.Empty)
			{
				return null;
			}
			try
			{
				return CodePagesEncodingProvider.Instance.GetEncoding(name) ?? Encoding.GetEncoding(name);
			}
			catch (ArgumentException)
			{
				return null;
			}
		}

		/// <summary>
		/// Puts a comment with the byte size and page URL in place of the first Doctype match only;
		/// a page without a match gets no comment. The "#" format gives 12345 as "12,345" and 0 as
		/// an empty string.
		/// </summary>
		private string AddXmlComment(string content, int size)
		{
			StringBuilder xmlComment = new StringBuilder();
			xmlComment.Append(Environment.NewLine).Append("   Original page (").Append(String.Format("{0:###,###,###,###,###}", size)).Append(')').Append(CurrentURI.AbsoluteUri).Append(" ").Append(Environment.NewLine);
			return HtmlRegex.Doctype.Replace(content, @"<!--" + xmlComment.ToString() + @"-->", 1);
		}

		/// <summary>
		/// Decodes numeric character references, e.g. "&amp;#65;" and "&amp;#x41;" both become "A".
		/// A reference whose body is not a number becomes "?". Text after a "&amp;#" that has no
		/// ";" is copied unchanged.
		/// </summary>
		internal static string ConvertNCR(string str)
		{
			int i = 0;
			int start = 2; // skip the "&#" in the index
			int safeLen = str.Length;
			string substr;
			int sbase;
			StringBuilder sb = new StringBuilder();

			if (str.IndexOf("&#", System.StringComparison.Ordinal) == -1)
			{
				return str;
			}
			do
			{
				int index = str.IndexOf("&#", i, System.StringComparison.Ordinal);
				if (index == -1)
				{
					TextUtils.AppendSubstring(sb, str, i);
					break;
				}
				sb.Append(str, i, index - i);
				// i moves to the ";", and the increment below steps past it before the next
				// search.
				i = str.IndexOf(";", index, System.StringComparison.Ordinal);
				if (i == -1)
				{
					TextUtils.AppendSubstring(sb, str, index);
					break;
				}
				substr = str.Substring(index + start, i - (index + start));
				try
				{
					sbase = 10; // base ten by default
					// A leading "x", after trimming, switches to base 16.
					if (substr.Trim()[0] == 'x')
					{
						sbase = 16;
						substr = substr.Substring(1);
					}
					sb.Append((char)Convert.ToInt32(substr, sbase));
				}
				catch (FormatException)
				{
					sb.Append('?');
				}
				i++;
			} while (i < safeLen);
			return sb.ToString();
		}
	}
}
