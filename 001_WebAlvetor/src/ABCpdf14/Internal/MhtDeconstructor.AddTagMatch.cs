using System;
using System.Text.RegularExpressions;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal sealed partial class MhtDeconstructor
	{
		sealed partial class AddTagMatch
		{
			/// <summary>
			/// Makes the matched address absolute against the part's location, notes it among the new
			/// links and gives back the match with the absolute address.
			/// </summary>
			public string Expand(Match m)
			{
				string url = m.Groups["url"].Value;
				Uri absolute;
				if (url.Length == 0 || !Uri.TryCreate(_locationUri, url, out absolute)) {
					return m.Value;
				}
				_newLinks.Add(absolute.AbsoluteUri);
				return m.Value.Replace(url, absolute.AbsoluteUri);
			}
		}
	}
}
