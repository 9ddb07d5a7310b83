/*
 * Fetches a page over HTTP, or reads a local file, as bytes, picks a text encoding for it, and
 * writes it through binary filters to an open file stream. The constructor sets the cache policy,
 * user agent, credentials and extra request headers. The GetWebRequest and GetWebResponse
 * overrides then carry cookies from each response into the next request through a shared
 * container. DownloadHtmlToFile is the entry point: it chooses the encoding from the Content-Type
 * header or by BOM and "<html" sniffing. It adds a BaseHrefFilter ahead of the caller's filters
 * only when "<html" appears in the sampled text.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Cache;
using System.Text;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Internal.BinaryFilter;

namespace WebAlvetor.ABCpdf12.Internal
{
	internal sealed class ABCWebClient : WebClient
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private CookieContainer _cookieContainer = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private CookieCollection _cookieCollection = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private WebResponse _webResponse = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private NHtmlOptions _nHtmlOptions = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _idebtifyHtml = false;

		public ABCWebClient( NHtmlOptions nHtmlOptions, string userAgent, string headers )
		{
			_nHtmlOptions = nHtmlOptions;
            if (_nHtmlOptions.UseNoCache)
            {
                CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.BypassCache);
            }
            else
            {
                CachePolicy = new RequestCachePolicy(RequestCacheLevel.Default);
            }
            Proxy = null;
            if (userAgent != null)
			{
                Headers.Add(HttpRequestHeader.UserAgent, userAgent);
			}

			string logonName = _nHtmlOptions.LogonName;
			if (!String.IsNullOrEmpty(logonName))
			{
				string logonPassword = _nHtmlOptions.LogonPassword;
				if (!String.IsNullOrEmpty(logonPassword))
				{
					this.Credentials = new NetworkCredential(logonName, logonPassword);
				}
			}

			// This starts true and is cleared only when the caller's headers include a
			// Content-Type line; while it stays true, GetWebRequest creates a cookie container
			// even before any cookies have arrived.
			_idebtifyHtml = true;
			if (!string.IsNullOrEmpty(headers))
			{
				// Headers are split on the text of BaseHrefFilter.HtmlNewline with empty entries
				// dropped, so each remaining line must be a complete "Name: value" header for
				// Headers.Add to accept it.
				foreach (string header in headers.Split(new string[] { PDFKit.NET.Common.Internal.TextConverter.GetString(BaseHrefFilter.HtmlNewline) }, StringSplitOptions.RemoveEmptyEntries))
				{
					Headers.Add(header);
					if (_idebtifyHtml && header.StartsWith("Content-Type:", StringComparison.OrdinalIgnoreCase))
					{
						_idebtifyHtml = false;
					}
				}
			}
		}

		public WebResponse Response
		{
			get
			{
				return _webResponse;
			}
		}

		public Uri ResponseUri
		{
			get
			{
				// This throws NullReferenceException until GetWebResponse has stored a response;
				// DownloadHtmlToFile reads it only on the web path, after the download.
				return _webResponse.ResponseUri;
			}
		}

		protected override WebRequest GetWebRequest( Uri address )
		{
			WebRequest webRequest = base.GetWebRequest( address );
			HttpWebRequest httpWebRequest = webRequest as HttpWebRequest;
			if (httpWebRequest != null)
			{
				if (_cookieContainer == null)
				{
					if (_idebtifyHtml || (_cookieCollection != null))
					{
						_cookieContainer = new CookieContainer();
					}
				}
				// Cookies held from the previous response are merged into the container once and
				// then cleared, so a later request does not add them again.
				if (_cookieCollection != null)
				{
					_cookieContainer.Add( _cookieCollection );
					_cookieCollection = null;
				}
				if (_cookieContainer != null)
				{
					httpWebRequest.CookieContainer = _cookieContainer;
				}
			}
			return webRequest;
		}

		protected override WebResponse GetWebResponse( WebRequest request )
		{
			_webResponse = base.GetWebResponse( request );
			HttpWebResponse httpWebResponse = _webResponse as HttpWebResponse;
			if (httpWebResponse != null)
			{
				// If a held collection was never consumed by a request, it is merged here so it is
				// not overwritten by the new response's cookies.
				if (_cookieCollection != null)
				{
					if (_cookieContainer == null)
					{
						_cookieContainer = new CookieContainer();
					}
					_cookieContainer.Add( _cookieCollection );
				}
				_cookieCollection = httpWebResponse.Cookies;
			}
			return _webResponse;
		}

		public static bool HasHeaders( string httpRequestHeaders )
		{
			if (( httpRequestHeaders == null )) 
			{ return false; }

			// Anything other than a run of CRLF pairs counts as headers
			if (( httpRequestHeaders.Length % 2 ) != 0)
			{ return true; }
			// Each pair of characters must be CR then LF: "\r\n\r\n" returns false, while "\r\n\n"
			// has odd length 3 and returns true.
			for (int i = 0; i < httpRequestHeaders.Length; i += 2)
			{
				if (( httpRequestHeaders[i] != '\r' ) || ( httpRequestHeaders[i + 1] != '\n' ))
				{ return true; }
			}

			return false;
		}

		private Encoding GetEncodingFromHeaders()
		{
			string contentType = this.ResponseHeaders.Get("Content-Type");
			if (string.IsNullOrEmpty(contentType)) {
				return null;
			}
			// Note that this will not handle the rare case where the content type is quoted.
			var pieces = contentType.Replace(" ", string.Empty).Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
			// Only a header with exactly one '=' yields a name: "text/html; charset=utf-8" becomes
			// "text/html;charset" and "utf-8", and the second piece is passed to GetEncoding. A
			// header with more parameters falls back to null.
			if (pieces.Length != 2) {
				return null;
			}

			try {
				// An unknown charset name throws ArgumentException, which is turned into null so
				// the caller falls back to DetectEncoding.
				return Encoding.GetEncoding(pieces[1]);
			} catch (ArgumentException) {
				return null;
			}
		}

		private static bool DetectsHtmlSearch(byte[] data, Encoding documentEncoding)
		{
			// Empty data returns false without sampling, so no filters are applied.
			return data.Length != 0 
				&& FilterUtils.Take(data, 1024, documentEncoding).IndexOf("<html", StringComparison.OrdinalIgnoreCase) >= 0;
		}

		public void DownloadHtmlToFile(string url, FileStream destination, IEnumerable<IBinaryFilter> filters)
		{
			BinaryWriter writer = new BinaryWriter(destination);

			byte[] data;
			Encoding dataEncoding;

			var uri = new Uri(url);

			// Local file bytes are written as read, with no preamble; downloaded bytes are
			// preceded by the preamble of the chosen encoding.
			if (uri.IsFile) {
				data = File.ReadAllBytes(uri.LocalPath);
				dataEncoding = DetectEncoding(data);
			}  else {
				data = DownloadHtmlFromUrl(url);

				dataEncoding = GetEncodingFromHeaders() ?? DetectEncoding(data);
				writer.Write(dataEncoding.GetPreamble());
			}

			// When no "<html" is found, this list stays empty and the caller's filters are
			// ignored.
			List<IBinaryFilter> currentFilters = new List<IBinaryFilter>();
			if (DetectsHtmlSearch(data, dataEncoding))
			{
				// For a download, ResponseUri is the final address after any redirects, so
				// relative links resolve against the page actually served.
				IBinaryFilter existingBaseFilter = new BaseHrefFilter(uri.IsFile ? uri.AbsoluteUri : ResponseUri.AbsoluteUri);
				currentFilters.Add(existingBaseFilter);
				if (filters != null) {
					currentFilters.AddRange(filters);
				}
			}

			Writer.WriteWithFilters(writer, data, currentFilters, dataEncoding);
			writer.Flush();
		}

		private static bool DetectsPreamble(byte[] data, Encoding encoding)
		{
			byte[] preamble = encoding.GetPreamble();
			// An encoding without a preamble, or data shorter than the preamble, never matches.
			if (preamble.Length == 0 || data.Length < preamble.Length)
			{
				return false;
			}
			for (int i = 0; i < preamble.Length; i++)
			{
				if (data[i] != preamble[i])
				{
					return false;
				}
			}
			return true;
		}
		private static Encoding DetectEncoding(byte[] data) 
		{
			Encoding varyingEncoding = null;
			if (data.Length > 0)
			{
				switch (data[0])
				{
					case 0xEF:
						if (DetectsPreamble(data, Encoding.UTF8)) { return Encoding.UTF8; }
						break;
					// The UTF-32 little-endian BOM FF FE 00 00 begins with the UTF-16
					// little-endian BOM FF FE, so UTF-32 must be tested first.
					case 0xFF:
						if (DetectsPreamble(data, Encoding.UTF32)) { return Encoding.UTF32; }
						if (DetectsPreamble(data, Encoding.Unicode)) { return Encoding.Unicode; }
						break;
					case 0xFE:
						if (DetectsPreamble(data, Encoding.BigEndianUnicode)) { return Encoding.BigEndianUnicode; }
						break;
					case 0x00:
						// UTF32Encoding(true, true) is big-endian UTF-32 with a BOM, whose
						// preamble is 00 00 FE FF.
						varyingEncoding = new UTF32Encoding(true, true);
						if (DetectsPreamble(data, varyingEncoding)) { return varyingEncoding; }
						break;
				}
			}
			// No BOM found: look for an html tag in each candidate encoding
			if (FilterUtils.Take(data, 1024, Encoding.UTF8).IndexOf("<html", StringComparison.OrdinalIgnoreCase) >= 0)
			{ return Encoding.UTF8; }

			if (FilterUtils.Take(data, 1024, Encoding.Unicode).IndexOf("<html", StringComparison.OrdinalIgnoreCase) >= 0)
			{ return Encoding.Unicode; }

			if (FilterUtils.Take(data, 1024, Encoding.BigEndianUnicode).IndexOf("<html", StringComparison.OrdinalIgnoreCase) >= 0)
			{ return Encoding.BigEndianUnicode; }

			if (FilterUtils.Take(data, 1024, Encoding.UTF32).IndexOf("<html", StringComparison.OrdinalIgnoreCase) >= 0)
			{ return Encoding.UTF32; }

			// This reuses the big-endian UTF-32 instance if the 0x00 case already created it.
			if (varyingEncoding == null) {
				varyingEncoding = new UTF32Encoding(true, true);
			}
			if (FilterUtils.Take(data, 1024, varyingEncoding).IndexOf("<html", StringComparison.OrdinalIgnoreCase) >= 0)
			{ return varyingEncoding; }

			// When neither a BOM nor "<html" is found under any candidate, UTF-8 is assumed.
			return Encoding.UTF8;
		}

		private byte[] DownloadHtmlFromUrl( string url )
		{
			switch ((UrlRequestMethodType)_nHtmlOptions.RequestMethod)
			{
			case UrlRequestMethodType.Get:
				return this.DownloadData(url);
			case UrlRequestMethodType.Post:
				// For POST, the query string of the url is sent as a UTF-8 form body to the same
				// url without its query.
				Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
				return this.UploadData( UrlParser.RemoveQueryParams( url ), Encoding.UTF8.GetBytes( UrlParser.GetQueryParams( url ) ) );
			default:
				throw PDFException.Create( "Unknown RequestMethod value." );
			}
		}
	}
}
