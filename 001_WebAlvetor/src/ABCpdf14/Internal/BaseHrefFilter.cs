/*
 * Produces at most one edit that inserts text built around the stored URL into a byte buffer, by
 * running regexes over its first 1024 characters through ReplaceRegexFilter.
 */
using System.Text;
using WebAlvetor.ABCpdf14.Internal.BinaryFilter;
using System.Text.RegularExpressions;
namespace WebAlvetor.ABCpdf14.Internal {
	internal sealed class BaseHrefFilter : IBinaryFilter {
		public BaseHrefFilter(string url) {
			this.mUrl = url;
		}

		private static Regex[] BodyBaseHrefRegexProvider() {
			return new Regex[] { new Regex(ae.amy(-1439009287), RegexOptions.IgnoreCase) };
		}

		private static Regex[] FrameBaseHrefRegexProvider() {
			return new Regex[] { new Regex(ae.amy(-1439009520), RegexOptions.IgnoreCase) };
		}

		private static Regex HeaderBaseHrefRegexProvider() {
			return new Regex(ae.amy(-1439009525), RegexOptions.IgnoreCase);
		}

		/// <summary>
		/// Returns null, meaning no change, when the header regex already matches. The frame regex
		/// is tried only if the body regex finds nothing, and wraps href in extra text.
		/// </summary>
		public FilterResult Filter(byte[] data, Encoding encoding) {
			var header = FilterUtils.Take(data, 1024, encoding);
			if (HeaderBaseHrefRegexProvider().Match(header).Success) {
				return null;
			}
			var href = ae.amy(-1439009497) + this.mUrl + ae.amy(-1439009444);
			var filter = new ReplaceRegexFilter(BodyBaseHrefRegexProvider(), href);
			var result = filter.Filter(data, encoding);
			if (result != null) {
				return result;
			}
			filter = new ReplaceRegexFilter(FrameBaseHrefRegexProvider(), ae.amy(-1438961124) + href + ae.amy(-1438958152));
			return filter.Filter(data, encoding);
		}
		
		private string mUrl;
	}
}
