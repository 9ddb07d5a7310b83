using System.Text.RegularExpressions;

namespace WebAlvetor.ABCpdf14.Html
{
	/// <summary>
	/// The patterns the web page saver reads pages with. Tags: groups 1 and 2 are what stands before
	/// a tag's address, "url" the address and 6 what follows it, so "$1$2" + name + "$6" gives the tag
	/// another address. Link: groups 1 to 4 stand before a link's href value and 5 after it.
	/// </summary>
	internal static class HtmlRegex
	{
		const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant | RegexOptions.Compiled;

		public static readonly Regex Title = new Regex(@"<title[^>]*>(?<title>[^<]*)</title>", Options);
		public static readonly Regex Tags = new Regex(@"(<)((?<tag>base|link|script|style|img|a|frame|iframe|input|body)\b[^>]*?\b(?:href|src|background)\s*=\s*[""']?)(((?<url>[^""'\s>]+)))()([^>]*>)", Options);
		public static readonly Regex Link = new Regex(@"(<)(link\b[^>]*?)(\bhref\s*=\s*)([""']?)[^""'\s>]+([""']?[^>]*>)", Options);
		public static readonly Regex Rel = new Regex(@"\brel\s*=\s*[""']?stylesheet", Options);
		public static readonly Regex Filename = new Regex(@"[\\/:*?""<>|\s]", Options);
		public static readonly Regex ContentEncodingCharset = new Regex(@"charset\s*=\s*[""']?(?<charset>[^""';\s]+)", Options);
		public static readonly Regex ContentTypeCharset = new Regex(@"charset\s*=\s*[""']?(?<charset>[^""';\s]+)", Options);
		public static readonly Regex MetaCharset = new Regex(@"<meta[^>]+charset\s*=\s*[""']?(?<charset>[^""';\s/>]+)", Options);
		/// <summary>The place just after the document type declaration, or the start when there is none.</summary>
		public static readonly Regex Doctype = new Regex(@"(?<=^\s*<!DOCTYPE[^>]*>)|^(?!\s*<!DOCTYPE)", Options);
	}
}
