/*
 * Splits a URL at its first '?', so 'a?b=1#x' gives query 'b=1#x' and remainder 'a'; without a '?'
 * the query is empty and the URL is returned whole.
 */
using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static class UrlParser
	{
		public static string GetQueryParams(string url)
		{			
			//-1 means no parameters exist 
			if (url.IndexOf('?') == -1)
			{
				return string.Empty;
			}

			return url.Substring(url.IndexOf('?') + 1);
		}

		public static string RemoveQueryParams(string url)
		{
			//-1 means no parameters exist
			if (url.IndexOf('?') == -1)
			{
				return url;
			}
			
			return url.Substring(0, url.IndexOf('?'));
		}
	}
}
